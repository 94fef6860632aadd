/*
 * Builds the DLF1 toolbox entries: element tools for Group and Message and one connection tool,
 * each labelled from the shared DLF1DomainModel resources in the current UI culture. An element
 * tool carries a prototype, made by creating one element in a temporary Store inside a transaction
 * that is rolled back afterwards. DLF1ToolboxHelper is the concrete class and adds no behaviour of
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;

namespace Almera.DLF1
{
	
	public abstract class DLF1ToolboxHelperBase
	{
	
		
		/// <summary>
		/// Required filter that all three tool items carry.
		/// </summary>
		public const string ToolboxFilterString = "DLF1.1.0";
		
		
		/// <summary>
		/// Extra filter that only the connection tool carries.
		/// </summary>
		public const string MessageRelationshipFilterString = "MessageRelationship.1.0";
		
		
		private System.IServiceProvider serviceProvider;
		
		
		/// <summary>
		/// Rejects a null provider, because CreateToolboxItems passes it to the temporary Store it
		/// builds.
		/// </summary>
		protected DLF1ToolboxHelperBase(System.IServiceProvider serviceProvider)
		{
			if (serviceProvider == null)
			{
				throw new System.ArgumentNullException("serviceProvider");
			}
			this.serviceProvider = serviceProvider;
		}
		
		
		protected System.IServiceProvider ServiceProvider
		{
			get
			{
				return this.serviceProvider;
			}
		}
		
		
		public static string DefaultToolboxTabName
		{
			get
			{
				return DLF1DomainModel.SingletonResourceManager.GetString("DLF1ToolboxTab", System.Globalization.CultureInfo.CurrentUICulture);
			}
		}
		
		
		/// <summary>
		/// Fixed count that must match the number of items CreateToolboxItems adds, which is three.
		/// </summary>
		public static int DefaultToolboxTabToolboxItemsCount
		{
			get
			{
				return 3;
			}
		}
		
		
		public virtual IList<ModelingToolboxItem> CreateToolboxItems()
		{
			List<ModelingToolboxItem> toolboxItems = new List<ModelingToolboxItem>();
			// The temporary Store loads the core design-surface model and DLF1DomainModel so that
			// it knows the element classes used for the prototypes. The using block disposes it
			// once the items are built.
			using (Store tempStore = new Store(this.ServiceProvider))
			{
				tempStore.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(DLF1DomainModel));
				System.Resources.ResourceManager resourceManager = DLF1DomainModel.SingletonResourceManager;
				System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentUICulture;
				using (Transaction t = tempStore.TransactionManager.BeginTransaction("CreateToolboxItems"))
				{
					// Group tool, at position 1; its prototype comes from
					// CreateElementToolPrototype for the Group domain class.
					toolboxItems.Add(new ModelingToolboxItem("GroupElementToolboxItem", 1, resourceManager.GetString("GroupElementToolboxItem", culture), ((System.Drawing.Bitmap)(Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resourceManager.GetObject("GroupElementToolboxBitmap", culture)))), "DLF1ToolboxTab", resourceManager.GetString("DLF1ToolboxTab", culture), "CreateExampleClassF1Keyword", resourceManager.GetString("GroupElementToolboxTooltip", culture), this.CreateElementToolPrototype(tempStore, Almera.DLF1.Group.DomainClassId), new System.ComponentModel.ToolboxItemFilterAttribute[] {new System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, System.ComponentModel.ToolboxItemFilterType.Require)}));
					// The connection tool passes null for the prototype and takes the
					// MessageRelationship filter in addition to the required one.
					toolboxItems.Add(new ModelingToolboxItem("MessageRelationshipToolboxItem", 2, resourceManager.GetString("MessageRelationshipToolboxItem", culture), ((System.Drawing.Bitmap)(Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resourceManager.GetObject("MessageRelationshipToolboxBitmap", culture)))), "DLF1ToolboxTab", resourceManager.GetString("DLF1ToolboxTab", culture), "ConnectExampleRelationF1Keyword", resourceManager.GetString("MessageRelationshipToolboxTooltip", culture), null, new System.ComponentModel.ToolboxItemFilterAttribute[] {new System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, System.ComponentModel.ToolboxItemFilterType.Require), new System.ComponentModel.ToolboxItemFilterAttribute(MessageRelationshipFilterString)}));
					toolboxItems.Add(new ModelingToolboxItem("MessageElementToolboxItem", 3, resourceManager.GetString("MessageElementToolboxItem", culture), ((System.Drawing.Bitmap)(Microsoft.VisualStudio.Modeling.Diagrams.ImageHelper.GetImage(resourceManager.GetObject("MessageElementToolboxBitmap", culture)))), "DLF1ToolboxTab", resourceManager.GetString("DLF1ToolboxTab", culture), "MessageElement", resourceManager.GetString("MessageElementToolboxTooltip", culture), this.CreateElementToolPrototype(tempStore, Almera.DLF1.Message.DomainClassId), new System.ComponentModel.ToolboxItemFilterAttribute[] {new System.ComponentModel.ToolboxItemFilterAttribute(ToolboxFilterString, System.ComponentModel.ToolboxItemFilterType.Require)}));
					// Rolling back discards the elements made for the prototypes. The prototypes
					// were already built before this point and are kept in the returned items.
					t.Rollback();
				}
			}
			return toolboxItems;
		}
		
		
		protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, System.Guid domainClassId)
		{
			// Creates one element of the given class in the store, adds it to an ElementGroup in
			// the default partition and turns that group into the prototype that the toolbox item
			// carries.
			ModelElement newElement = store.ElementFactory.CreateElement(domainClassId);
			ElementGroup group = new ElementGroup(store.DefaultPartition);
			group.AddGraph(newElement, true);
			return group.CreatePrototype();
		}
	}
	
	/// <summary>
	/// Concrete helper that only forwards the service provider to the base class.
	/// </summary>
	public class DLF1ToolboxHelper : Almera.DLF1.DLF1ToolboxHelperBase
	{
	
		
		public DLF1ToolboxHelper(System.IServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
		}
	}
}
