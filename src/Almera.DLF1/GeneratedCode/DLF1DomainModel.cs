/*
 * Registers the DLF1 domain model with a modeling Store. It lists the domain classes,
 * relationships, properties and roles for the store to reflect over, builds elements and links
 * from a runtime Type through two lookup tables, and serves one shared string ResourceManager.
 * Copy and delete operations get their walk rules from GetClosureFilter, which chains a DLF1
 * filter ahead of the core design-surface filter, and both DLF1 filters follow the same three
 * embedding roles. The static Enable and Disable methods switch the diagram rules on or off as one
 * set. Every cache here is static, created on first use and shared by all instances.
 */
namespace Almera.DLF1
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Resources;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	
	/// <summary>
	/// The domain model's class
	/// </summary>
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectIdAttribute("1e9edb70-b122-497a-81ac-ed60f14feafe")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DLF1DomainModel.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DLF1DomainModel.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	public class DLF1DomainModel : DomainModel
	{
		/// <summary>
		/// DomainModel GUID.
		/// </summary>
		public static readonly System.Guid DomainModelId = new System.Guid(0x1e9edb70, 0xb122, 0x497a, 0x81, 0xac, 0xed, 0x60, 0xf1, 0x4f, 0xea, 0xfe);
		
		/// <summary>
		/// The name of the base for the strings resource manager
		/// </summary>
		public const string ResourceBaseName = "Almera.DLF1.GeneratedCode.DomainModelResx";
		/// <summary>
		/// Maps each concrete domain class Type to a case number in the CreateElement switch. It is
		/// filled on the first CreateElement call and shared by every instance of the model.
		/// </summary>
		private static Dictionary<Type, int> createElementMap;
		/// <summary>
		/// Maps each relationship Type to a case number in the CreateElementLink switch. It is
		/// filled on the first call, like createElementMap.
		/// </summary>
		private static Dictionary<Type, int> createElementLinkMap;
		/// <summary>
		/// Backing field for SingletonResourceManager; it stays null until that getter first runs.
		/// </summary>
		private static ResourceManager resourceManager;
		/// <summary>
		/// Chained filter returned for ClosureType.CopyClosure, built once by the CopyClosure
		/// getter and then reused.
		/// </summary>
		private static IElementVisitorFilter copyClosure;
		/// <summary>
		/// Chained filter returned for ClosureType.DeleteClosure, built once by the DeleteClosure
		/// getter and then reused.
		/// </summary>
		private static IElementVisitorFilter deleteClosure;

		/// <summary>
		/// DLF1DomainModel domain model constructor.
		/// </summary>
		public DLF1DomainModel(Store store)
			: base(store, DomainModelId)
		{
		}
		
		#region Domain model reflection
		/// <summary>
		/// Returns an array of all implementation types in the domain model.
		/// </summary>
		protected sealed override System.Type[] GetGeneratedDomainModelTypes()
		{
			// Lists the four domain classes and four relationships first, then the diagram,
			// connector and shape types, and last the seven rule types that EnableDiagramRules and
			// DisableDiagramRules toggle.
			return new System.Type[] {
					typeof(global::Almera.DLF1.DataLinkFormattingModel), 
					typeof(global::Almera.DLF1.Group), 
					typeof(global::Almera.DLF1.Message), 
					typeof(global::Almera.DLF1.Field), 
					typeof(global::Almera.DLF1.DataLinkFormattingModelHasgroups), 
					typeof(global::Almera.DLF1.DataLinkFormattingModelHasmessages), 
					typeof(global::Almera.DLF1.GroupReferencesmessages), 
					typeof(global::Almera.DLF1.MessageHasfields), 
					typeof(global::Almera.DLF1.DLF1Diagram), 
					typeof(global::Almera.DLF1.MessageConnector), 
					typeof(global::Almera.DLF1.GroupShape), 
					typeof(global::Almera.DLF1.MessageShape), 
					typeof(global::Almera.DLF1.FixUpDiagram), 
					typeof(global::Almera.DLF1.ConnectorRolePlayerChanged), 
					typeof(global::Almera.DLF1.CompartmentItemAddRule), 
					typeof(global::Almera.DLF1.CompartmentItemDeleteRule), 
					typeof(global::Almera.DLF1.CompartmentItemRolePlayerChangeRule), 
					typeof(global::Almera.DLF1.CompartmentItemRolePlayerPositionChangeRule), 
					typeof(global::Almera.DLF1.CompartmentItemChangeRule)};
		}
		
		/// <summary>
		/// Returns an array of property metadata
		/// </summary>
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			// One entry per domain property: Group and Message each expose Name, and Field exposes
			// Name, Type, From and To. Each entry pairs the property's id with its nested handler
			// type.
			return new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo[] {
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Almera.DLF1.Group), "Name", global::Almera.DLF1.Group.NameDomainPropertyId, typeof(global::Almera.DLF1.Group.NamePropertyHandler)), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Almera.DLF1.Message), "Name", global::Almera.DLF1.Message.NameDomainPropertyId, typeof(global::Almera.DLF1.Message.NamePropertyHandler)), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Almera.DLF1.Field), "Name", global::Almera.DLF1.Field.NameDomainPropertyId, typeof(global::Almera.DLF1.Field.NamePropertyHandler)), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Almera.DLF1.Field), "Type", global::Almera.DLF1.Field.TypeDomainPropertyId, typeof(global::Almera.DLF1.Field.TypePropertyHandler)), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Almera.DLF1.Field), "From", global::Almera.DLF1.Field.FromDomainPropertyId, typeof(global::Almera.DLF1.Field.FromPropertyHandler)), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainMemberInfo(typeof(global::Almera.DLF1.Field), "To", global::Almera.DLF1.Field.ToDomainPropertyId, typeof(global::Almera.DLF1.Field.ToPropertyHandler))};
		}
		
		/// <summary>
		/// Returns an array of role type metadata
		/// </summary>
		protected sealed override global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			// Two entries per relationship, one for each end. The owning or source role comes
			// first and the owned or target role second, e.g. Message then Field for
			// MessageHasfields.
			return new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo[] {
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.DataLinkFormattingModelHasgroups), "DataLinkFormattingModel", global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.DataLinkFormattingModelHasgroups), "Group", global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.DataLinkFormattingModelHasmessages), "DataLinkFormattingModel", global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.DataLinkFormattingModelHasmessages), "Message", global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.GroupReferencesmessages), "Group", global::Almera.DLF1.GroupReferencesmessages.GroupDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.GroupReferencesmessages), "Message", global::Almera.DLF1.GroupReferencesmessages.MessageDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.MessageHasfields), "Message", global::Almera.DLF1.MessageHasfields.MessageDomainRoleId), 
					new global::Microsoft.VisualStudio.Modeling.DomainModel.DomainRolePlayerInfo(typeof(global::Almera.DLF1.MessageHasfields), "Field", global::Almera.DLF1.MessageHasfields.FieldDomainRoleId)};
		}
		#endregion

		#region Factory methods
		
		/// <summary>
		/// Creates an element of specified type
		/// </summary>
		public override sealed ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			// A null type is rejected here, before the lookup, because Dictionary.TryGetValue
			// would otherwise throw on the null key.
			if ((elementType == null))
			{
				throw new ArgumentNullException("elementType");
			}
			// The map is built on the first call only. Its numbers must match the case labels
			// below, e.g. Field maps to 3 and case 3 constructs a Field, so a new class needs both
			// an entry and a case.
			if ((createElementMap == null))
			{
				createElementMap = new Dictionary<Type,int>(8);
				createElementMap.Add(typeof(global::Almera.DLF1.DataLinkFormattingModel), 0);
				createElementMap.Add(typeof(global::Almera.DLF1.Group), 1);
				createElementMap.Add(typeof(global::Almera.DLF1.Message), 2);
				createElementMap.Add(typeof(global::Almera.DLF1.Field), 3);
				createElementMap.Add(typeof(global::Almera.DLF1.DLF1Diagram), 4);
				createElementMap.Add(typeof(global::Almera.DLF1.MessageConnector), 5);
				createElementMap.Add(typeof(global::Almera.DLF1.GroupShape), 6);
				createElementMap.Add(typeof(global::Almera.DLF1.MessageShape), 7);
			}
			int index;
			// The lookup matches exact types, so a subclass of a listed class or a relationship
			// type fails here with ArgumentException rather than reaching the switch.
			if ((createElementMap.TryGetValue(elementType, out index) == false))
			{
				throw new System.ArgumentException("elementType is not recognized as a type of domain class which belongs to this domain model.");
			}
			switch (index)
			{
				case 0:
					return new global::Almera.DLF1.DataLinkFormattingModel(partition, propertyAssignments);
				case 1:
					return new global::Almera.DLF1.Group(partition, propertyAssignments);
				case 2:
					return new global::Almera.DLF1.Message(partition, propertyAssignments);
				case 3:
					return new global::Almera.DLF1.Field(partition, propertyAssignments);
				case 4:
					return new global::Almera.DLF1.DLF1Diagram(partition, propertyAssignments);
				case 5:
					return new global::Almera.DLF1.MessageConnector(partition, propertyAssignments);
				case 6:
					return new global::Almera.DLF1.GroupShape(partition, propertyAssignments);
				case 7:
					return new global::Almera.DLF1.MessageShape(partition, propertyAssignments);
			}
			// Reached only when a mapped index has no case; with the map and switch in step, every
			// index from 0 to 7 returns above.
			return null;
		}
		
		/// <summary>
		/// Creates an element link of specified type
		/// </summary>
		public override sealed ElementLink CreateElementLink(Partition partition, System.Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			// The link type and the role assignments are required. This method does not check
			// propertyAssignments and passes it unchanged to the link constructor.
			if ((elementLinkType == null))
			{
				throw new ArgumentNullException("elementType");
			}
			if ((roleAssignments == null))
			{
				throw new ArgumentNullException("roleAssignments");
			}
			if ((createElementLinkMap == null))
			{
				// The four relationship types map to cases 0 to 3. As with createElementMap, the
				// numbers and the switch must stay in step.
				createElementLinkMap = new Dictionary<Type,int>(4);
				createElementLinkMap.Add(typeof(global::Almera.DLF1.DataLinkFormattingModelHasgroups), 0);
				createElementLinkMap.Add(typeof(global::Almera.DLF1.DataLinkFormattingModelHasmessages), 1);
				createElementLinkMap.Add(typeof(global::Almera.DLF1.GroupReferencesmessages), 2);
				createElementLinkMap.Add(typeof(global::Almera.DLF1.MessageHasfields), 3);
			}
			int index;
			// Only these exact relationship types are accepted; any other type, such as a domain
			// class Type, throws ArgumentException.
			if ((createElementLinkMap.TryGetValue(elementLinkType, out index) == false))
			{
				throw new System.ArgumentException("elementLinkType is not recognized as a type of domain relationship which belongs to this domain model.");
			}
			switch (index)
			{
				case 0:
					return new global::Almera.DLF1.DataLinkFormattingModelHasgroups(partition, roleAssignments, propertyAssignments);
				case 1:
					return new global::Almera.DLF1.DataLinkFormattingModelHasmessages(partition, roleAssignments, propertyAssignments);
				case 2:
					return new global::Almera.DLF1.GroupReferencesmessages(partition, roleAssignments, propertyAssignments);
				case 3:
					return new global::Almera.DLF1.MessageHasfields(partition, roleAssignments, propertyAssignments);
			}
			return null;
		}
		#endregion
		
		#region Utility methods
		/// <summary>
		/// The resource manager for the strings
		/// </summary>
		public override System.Resources.ResourceManager ResourceManager
		{
			// Routes the instance property to the static one, so every model instance reads its
			// strings from the same manager.
			[DebuggerStepThrough()]
			get
			{ return DLF1DomainModel.SingletonResourceManager; }
		}
		
		/// <summary>
		/// Shared ResourceManager over the DomainModelResx resources embedded in this assembly. The
		/// toolbox helper also reads its labels, bitmaps and tooltips through it.
		/// </summary>
		public static global::System.Resources.ResourceManager SingletonResourceManager
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// The manager is created on first access and then reused for every later call.
				if ((global::Almera.DLF1.DLF1DomainModel.resourceManager == null))
				{
					global::Almera.DLF1.DLF1DomainModel.resourceManager = new global::System.Resources.ResourceManager(ResourceBaseName, typeof(DLF1DomainModel).Assembly);
				}
				return global::Almera.DLF1.DLF1DomainModel.resourceManager;
			}
		}

		/// <summary>
		/// Gets an element visitor filter corresponding to the specified ClosureType
		/// </summary>
		/// <param name="type">A ClosureType applicable to the domain model.</param>
		/// <param name="rootElements">A collection of roots of the transitive closure.</param>
		/// <returns>A filter for the requested closure.</returns>
		public override IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			// Copy and delete closures get the cached DLF1 filters, and rootElements is ignored
			// for them. Any other closure type falls through to the base implementation together
			// with rootElements.
			switch (type)
			{
				case ClosureType.CopyClosure:
					return DLF1DomainModel.CopyClosure;
				case ClosureType.DeleteClosure:
					return DLF1DomainModel.DeleteClosure;
			}
			return base.GetClosureFilter(type, rootElements);
		}
		
		private static IElementVisitorFilter CopyClosure
		{
			get
			{
				if ((DLF1DomainModel.copyClosure == null))
				{
					// Puts the DLF1 copy filter in the chain first and the core design-surface
					// copy filter second, so both take part in deciding what a copy takes along.
					ChainingElementVisitorFilter copyFilter = new ChainingElementVisitorFilter();
					copyFilter.AddFilter(new DLF1CopyClosure());
					copyFilter.AddFilter(new Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceCopyClosure());
					DLF1DomainModel.copyClosure = copyFilter;
				}
				return DLF1DomainModel.copyClosure;
			}
		}
		
		private static IElementVisitorFilter DeleteClosure
		{
			get
			{
				if ((DLF1DomainModel.deleteClosure == null))
				{
					// Puts the DLF1 delete filter in the chain first and the core design-surface
					// delete filter second, so both take part in deciding what a delete removes.
					ChainingElementVisitorFilter deleteFilter = new ChainingElementVisitorFilter();
					deleteFilter.AddFilter(new DLF1DeleteClosure());
					deleteFilter.AddFilter(new Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDeleteClosure());
					DLF1DomainModel.deleteClosure = deleteFilter;
				}
				return DLF1DomainModel.deleteClosure;
			}
		}
		#endregion

		#region Enable/Disable rule methods
		/// <summary>
		/// Enables the DiagramRules
		/// </summary>
		public static void EnableDiagramRules(Store store)
		{
			// Enables the same seven rule types, in the same order, that DisableDiagramRules turns
			// off. A rule added to one method belongs in the other too.
			if ((store == null))
			{
				throw new ArgumentNullException("store");
			}
			RuleManager ruleManager = store.RuleManager;
			ruleManager.EnableRule(typeof(global::Almera.DLF1.FixUpDiagram));
			ruleManager.EnableRule(typeof(global::Almera.DLF1.ConnectorRolePlayerChanged));
			ruleManager.EnableRule(typeof(global::Almera.DLF1.CompartmentItemAddRule));
			ruleManager.EnableRule(typeof(global::Almera.DLF1.CompartmentItemDeleteRule));
			ruleManager.EnableRule(typeof(global::Almera.DLF1.CompartmentItemRolePlayerChangeRule));
			ruleManager.EnableRule(typeof(global::Almera.DLF1.CompartmentItemRolePlayerPositionChangeRule));
			ruleManager.EnableRule(typeof(global::Almera.DLF1.CompartmentItemChangeRule));
		}

		/// <summary>
		/// Disables the DiagramRules
		/// </summary>
		public static void DisableDiagramRules(Store store)
		{
			// Mirror of EnableDiagramRules over the same seven rule types; a null store throws
			// before the RuleManager is read.
			if ((store == null))
			{
				throw new ArgumentNullException("store");
			}
			RuleManager ruleManager = store.RuleManager;
			ruleManager.DisableRule(typeof(global::Almera.DLF1.FixUpDiagram));
			ruleManager.DisableRule(typeof(global::Almera.DLF1.ConnectorRolePlayerChanged));
			ruleManager.DisableRule(typeof(global::Almera.DLF1.CompartmentItemAddRule));
			ruleManager.DisableRule(typeof(global::Almera.DLF1.CompartmentItemDeleteRule));
			ruleManager.DisableRule(typeof(global::Almera.DLF1.CompartmentItemRolePlayerChangeRule));
			ruleManager.DisableRule(typeof(global::Almera.DLF1.CompartmentItemRolePlayerPositionChangeRule));
			ruleManager.DisableRule(typeof(global::Almera.DLF1.CompartmentItemChangeRule));
		}
		#endregion
	}
	
	#region DeleteClosure
	
	/// <summary>
	/// Decides what a delete walk reaches. Every relationship is visited, but a role player is
	/// taken in only when it plays one of three embedded roles: a Group or a Message under the
	/// DataLinkFormattingModel, or a Field under a Message.
	/// </summary>
	public class DLF1DeleteClosureBase : IElementVisitorFilter
	{
		
		/// <summary>
		/// Set of role ids to follow. Only the keys matter, and every value is true.
		/// </summary>
		private Dictionary<System.Guid, bool> domainRoles;
		
		public DLF1DeleteClosureBase()
		{
			// Add one entry for each role type this filter should traverse
			this.DomainRoles.Add(Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId, true);
			this.DomainRoles.Add(Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId, true);
			this.DomainRoles.Add(Almera.DLF1.MessageHasfields.FieldDomainRoleId, true);
		}
		
		/// <summary>
		/// Answers Yes for every link, so the walk always steps onto relationships. Whether it goes
		/// on to the element at the far end is left to ShouldVisitRolePlayer.
		/// </summary>
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return VisitorFilterResult.Yes;
		}
		
		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			// Traverse the DomainRoles collection
			if (this.DomainRoles.ContainsKey(targetDomainRole.Id))
			{
				return VisitorFilterResult.Yes;
			}
			// Any other role gets DoNotCare, e.g. the Message end of GroupReferencesmessages.
			// Through this filter, the Messages that a Group references are therefore not pulled
			// into its delete.
			return VisitorFilterResult.DoNotCare;
		}
		
		/// <summary>
		/// The dictionary is created on first access, which happens in the constructor, so it is
		/// not null once construction finishes.
		/// </summary>
		private Dictionary<System.Guid, bool> DomainRoles
		{
			get
			{
				if ((this.domainRoles == null))
				{
					this.domainRoles = new Dictionary<System.Guid, bool>();
				}
				return this.domainRoles;
			}
		}
	}
	
	/// <summary>
	/// Concrete delete filter that DLF1DomainModel.DeleteClosure puts in its chain. It adds nothing
	/// to the base, and overriding the base's virtual methods here would change the delete walk.
	/// </summary>
	[global::System.CLSCompliant(true)]
	public class DLF1DeleteClosure : Almera.DLF1.DLF1DeleteClosureBase, IElementVisitorFilter
	{
		
		public DLF1DeleteClosure() : 
				base()
		{
		}
	}
	#endregion
	
	#region CopyClosure
	
	/// <summary>
	/// Copy filter with the same three roles as the delete filter, but it also limits relationships
	/// instead of accepting every link.
	/// </summary>
	public class DLF1CopyClosureBase : IElementVisitorFilter
	{
		
		private Dictionary<System.Guid, bool> domainRoles;
		
		public DLF1CopyClosureBase()
		{
			// Add one entry for each role type this filter should traverse
			this.DomainRoles.Add(Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId, true);
			this.DomainRoles.Add(Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId, true);
			this.DomainRoles.Add(Almera.DLF1.MessageHasfields.FieldDomainRoleId, true);
		}
		
		/// <summary>
		/// A link is accepted only when the role the source element plays on it is in the set, e.g.
		/// a Group reached through DataLinkFormattingModelHasgroups. Any other link gets DoNotCare.
		/// </summary>
		public virtual VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			// Traverse the DomainRoles collection
			if (this.DomainRoles.ContainsKey(sourceRoleInfo.Id))
			{
				return VisitorFilterResult.Yes;
			}
			return VisitorFilterResult.DoNotCare;
		}
		
		/// <summary>
		/// Same rule as the delete filter: a target is accepted only when it plays one of the three
		/// embedded roles.
		/// </summary>
		public virtual VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			// Traverse the DomainRoles collection
			if (this.DomainRoles.ContainsKey(targetDomainRole.Id))
			{
				return VisitorFilterResult.Yes;
			}
			return VisitorFilterResult.DoNotCare;
		}
		
		private Dictionary<System.Guid, bool> DomainRoles
		{
			get
			{
				if ((this.domainRoles == null))
				{
					this.domainRoles = new Dictionary<System.Guid, bool>();
				}
				return this.domainRoles;
			}
		}
	}
	
	/// <summary>
	/// Concrete copy filter that DLF1DomainModel.CopyClosure puts in its chain; it adds nothing to
	/// the base.
	/// </summary>
	[global::System.CLSCompliant(true)]
	public class DLF1CopyClosure : Almera.DLF1.DLF1CopyClosureBase, IElementVisitorFilter
	{
		
		public DLF1CopyClosure() : 
				base()
		{
		}
	}
	#endregion
}
