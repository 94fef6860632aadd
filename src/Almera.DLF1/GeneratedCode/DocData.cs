/*
 * Loads and saves a model file together with a companion diagram file, whose name is the model's
 * full file name plus a diagram extension, inside the Visual Studio modeling shell. Load turns on
 * diagram rules and locks the diagram as a subordinate document when the project already has a
 * child item for it. It then reads both files, sends every serialization message to the error list
 * and sets the root element. Save writes model and diagram together when a diagram presentation
 * exists, then writes the model if nothing has failed, and reports messages the same way. A shared
 * lock-holder field ties the diagram document to this one: a rename releases it and sets a flag,
 * and running-document-table callbacks use that flag to lock the renamed diagram again.
 */
#pragma warning disable 219, 162
namespace Almera.DLF1
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Runtime.InteropServices;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Shell.Interop;
	/// <summary>
	/// Implements the running document table event interface so that, after a rename, the diagram
	/// lock can be restored from the after-attribute-change and after-save callbacks; the other
	/// four callbacks do nothing.
	/// </summary>
	internal abstract class DLF1DocDataBase : ModelingDocData, IVsRunningDocTableEvents
	{
		#region Constructor, destructor, cleanup
		protected DLF1DocDataBase(IServiceProvider serviceProvider, Guid editorFactoryId) :
				base(serviceProvider, editorFactoryId)
		{
		}
		#endregion
		#region File operations overrides
		protected override string FormatList
		{
			get { return DLF1DomainModel.SingletonResourceManager.GetString("FormatList"); }
		}
		/// <summary>
		/// For example, "Sample.model" pairs with "Sample.model.diagram".
		/// </summary>
		private const string DefaultDiagramExtension = ".diagram";
		/// <summary>
		/// Non-null while the diagram file is registered as a subordinate document; cleared on a
		/// failed load, on rename and on dispose.
		/// </summary>
		private SubordinateDocumentLockHolder diagramDocumentLockHolder;
		/// <summary>
		/// Zero means no events are advised, which is how Dispose decides whether to unadvise.
		/// </summary>
		private uint eventsCookie;
		/// <summary>
		/// Set by OnFileNameChanged and consumed once by RestoreSubordinateFile.
		/// </summary>
		private bool restoreSubordinateFile;
		protected override void Dispose(bool disposing)
		{
			// The finally block makes the base cleanup run even if releasing the lock or
			// unadvising throws.
			try
			{
				if (diagramDocumentLockHolder != null)
				{
					diagramDocumentLockHolder.Dispose();
					diagramDocumentLockHolder = null;
				}
				if (eventsCookie != 0)
				{
					SubordinateFileHelper.UnadviseRunningDocumentTableEvents(ServiceProvider, eventsCookie);
					eventsCookie = 0;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		protected override IList<Type> GetDomainModels()
		{
			// Both the core diagram surface model and this domain model must be loaded into the
			// store to read the model and its diagram.
			return new Type[] { typeof(CoreDesignSurfaceDomainModel), typeof(global::Almera.DLF1.DLF1DomainModel) };
		}
		protected override void Load(string fileName, bool isReload)
		{
			SerializationResult serializationResult = new SerializationResult();
			global::Almera.DLF1.DataLinkFormattingModel rootModelElement = null;
			ISchemaResolver schemaResolver = new ModelingSchemaResolver(ServiceProvider);
			// Diagram rules are switched on before loading so they are active while the store is
			// filled.
			global::Almera.DLF1.DLF1DomainModel.EnableDiagramRules(Store);
			string diagramFileName = fileName + DiagramExtension;
			if (Hierarchy != null)
			{
				// VSITEMID_NIL means the project has no child item with the diagram extension
				// under this document.
				uint childId = SubordinateFileHelper.GetChildProjectItemId(Hierarchy, ItemId, DiagramExtension);
				if (childId != VSConstants.VSITEMID_NIL)
				{
					// The child item's name is brought in line with the expected diagram file name
					// before it is locked.
					SubordinateFileHelper.EnsureChildFileName(ServiceProvider, Hierarchy, childId, diagramFileName);
					diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(ServiceProvider, this, diagramFileName, childId);
					if (diagramDocumentLockHolder == null)
					{
						throw new InvalidOperationException(global::Almera.DLF1.DLF1DomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
					}
				}
			}
			try
			{
				rootModelElement = DLF1SerializationHelper.Instance.LoadModelAndDiagram(serializationResult, Store, fileName, diagramFileName, schemaResolver, null);
			}
			finally
			{
				// When loading produced no root or failed, the diagram lock is dropped so that a
				// failed open does not keep the diagram registered.
				if (diagramDocumentLockHolder != null && (rootModelElement == null || serializationResult.Failed))
				{
					diagramDocumentLockHolder.UnregisterSubordinateDocument();
					diagramDocumentLockHolder = null;
				}
			}
			// Refresh is suspended while all messages are added in one batch and resumed in the
			// finally block even if adding throws.
			SuspendErrorListRefresh();
			try
			{
				foreach (SerializationMessage serializationMessage in serializationResult)
				{
					this.AddErrorListItem(new SerializationErrorListItem(ServiceProvider, serializationMessage));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			// Messages are listed before this throw so the user can see why opening failed.
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(global::Almera.DLF1.DLF1DomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
			}
			this.SetRootElement(rootModelElement);
			// The diagram file can exist on disk without a child item; it is then added to the
			// project and locked here.
			if (Hierarchy != null && File.Exists(diagramFileName))
			{
				SubordinateFileHelper.EnsureChildProjectItem(Hierarchy, ItemId, diagramFileName);
				if (diagramDocumentLockHolder == null)
				{
					uint childId = SubordinateFileHelper.GetChildProjectItemId(Hierarchy, ItemId, DiagramExtension);
					diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(ServiceProvider, this, diagramFileName, childId);
					if (diagramDocumentLockHolder == null)
					{
						throw new InvalidOperationException(global::Almera.DLF1.DLF1DomainModel.SingletonResourceManager.GetString("CannotOpenDocument"));
					}
				}
				// Events are advised only in this branch, so the rename restore path works only
				// when a diagram file existed at load.
				this.eventsCookie = SubordinateFileHelper.AdviseRunningDocumentTableEvents(ServiceProvider, this);
			}
		}
		protected override void OnDocumentLoaded(EventArgs e)
		{
			base.OnDocumentLoaded(e);
			// Load and reload both go through the same parameterless hook.
			OnDocumentLoaded();
		}
		protected override void OnDocumentReloaded(EventArgs e)
		{
			base.OnDocumentReloaded(e);
			OnDocumentLoaded();
		}
		/// <summary>
		/// Subscribes the compartment item events of the root's first presentation, and only when
		/// that presentation is a DLF1Diagram.
		/// </summary>
		protected virtual void OnDocumentLoaded()
		{
			global::Almera.DLF1.DataLinkFormattingModel rootElement = RootElement as global::Almera.DLF1.DataLinkFormattingModel;
			if (rootElement != null)
			{
				IList<PresentationElement> presentations = PresentationViewsSubject.GetPresentation(rootElement);
				if (presentations.Count > 0)
				{
					DLF1Diagram diagram = presentations[0] as DLF1Diagram;
					if (diagram != null)
					{
						diagram.SubscribeCompartmentItemsEvents();
					}
				}
			}
		}
		protected override void OnDocumentSaved(EventArgs e)
		{
			base.OnDocumentSaved(e);
			if (ServiceProvider != null)
			{
				// The diagram is written as part of this document's save, so the table is told
				// that the subordinate diagram document was saved too; a failing result becomes an
				// exception.
				IVsRunningDocumentTable runningDocumentTable = (IVsRunningDocumentTable)ServiceProvider.GetService(typeof(IVsRunningDocumentTable));
				if (runningDocumentTable != null && diagramDocumentLockHolder != null && diagramDocumentLockHolder.SubordinateDocData != null)
				{
					ErrorHandler.ThrowOnFailure(runningDocumentTable.NotifyOnAfterSave(diagramDocumentLockHolder.SubordinateDocData.Cookie));
				}
			}
		}
		protected override void Save(string fileName)
		{
			SerializationResult serializationResult = new SerializationResult();
			// The cast throws if the root element is not a DataLinkFormattingModel.
			global::Almera.DLF1.DataLinkFormattingModel modelRoot = (global::Almera.DLF1.DataLinkFormattingModel)RootElement;
			IList<PresentationElement> diagramRoots = PresentationViewsSubject.GetPresentation(RootElement);
			if (diagramRoots.Count > 0)
			{
				DLF1Diagram diagramRoot = diagramRoots[0] as DLF1Diagram;
				if (diagramRoot != null)
				{
					string diagramFileName = fileName + DiagramExtension;
					try
					{
						// Change notification for the diagram file is suspended so that this write
						// is not reported as an outside change; it is resumed in the finally
						// block.
						this.SuspendFileChangeNotification(diagramFileName);
						DLF1SerializationHelper.Instance.SaveModelAndDiagram(serializationResult, modelRoot, fileName, diagramRoot, diagramFileName, this.Encoding, false);
						// The child item is ensured only when saving under the document's current
						// name, compared case-insensitively, so "C:\A\m.model" matches
						// "c:\a\M.model", and not when saving to another name.
						if (!serializationResult.Failed && File.Exists(diagramFileName) && StringComparer.OrdinalIgnoreCase.Compare(fileName, FileName) == 0)
						{
							SubordinateFileHelper.EnsureChildProjectItem(Hierarchy, ItemId, diagramFileName);
						}
					}
					finally
					{
						this.ResumeFileChangeNotification(diagramFileName);
					}
				}
			}
			// When no diagram presentation exists, this is the only write.
			if (!serializationResult.Failed)
			{
				DLF1SerializationHelper.Instance.SaveModel(serializationResult, modelRoot, fileName, this.Encoding, false);
			}
			// Collect doc data messages into error list
			SuspendErrorListRefresh();
			try
			{
				foreach (SerializationMessage serializationMessage in serializationResult)
				{
					this.AddErrorListItem(new SerializationErrorListItem(ServiceProvider, serializationMessage));
				}
			}
			finally
			{
				ResumeErrorListRefresh();
			}
			if (serializationResult.Failed)
			{
				throw new InvalidOperationException(global::Almera.DLF1.DLF1DomainModel.SingletonResourceManager.GetString("CannotSaveDocument"));
			}
		}
		/// <summary>
		/// Virtual so a derived class can change the extension; every file name is built through
		/// this property rather than the constant.
		/// </summary>
		protected virtual string DiagramExtension
		{
			get { return DefaultDiagramExtension; }
		}
		protected override void OnFileNameChanged(EventArgs e)
		{
			base.OnFileNameChanged(e);
			// Acts only once the document is loaded and belongs to a project hierarchy.
			if (IsLoaded && Hierarchy != null)
			{
				uint childId = SubordinateFileHelper.GetChildProjectItemId(Hierarchy, ItemId, DiagramExtension);
				if (childId != VSConstants.VSITEMID_NIL)
				{
					// Releases the lock on the old diagram name, renames the child item to match
					// the new model name, and defers re-locking to a running document table
					// callback through the flag.
					diagramDocumentLockHolder.UnregisterSubordinateDocument();
					diagramDocumentLockHolder = null;
					SubordinateFileHelper.EnsureChildFileName(ServiceProvider, Hierarchy, childId, FileName + DiagramExtension);
					this.restoreSubordinateFile = true;
				}
			}
		}
		/// <summary>
		/// Runs its work at most once per rename: it re-adds the child item, locks it again by item
		/// id and clears the flag.
		/// </summary>
		private void RestoreSubordinateFile()
		{
			if (restoreSubordinateFile)
			{
				SubordinateFileHelper.EnsureChildProjectItem(Hierarchy, ItemId, FileName + DiagramExtension);
				uint childId = SubordinateFileHelper.GetChildProjectItemId(Hierarchy, ItemId, DiagramExtension);
				diagramDocumentLockHolder = SubordinateFileHelper.LockSubordinateDocument(ServiceProvider, this, childId);
				restoreSubordinateFile = false;
			}
		}
		/// <summary>
		/// One of the two callbacks that complete a pending rename.
		/// </summary>
		public int OnAfterAttributeChange(uint docCookie, uint grfAttribs)
		{
			RestoreSubordinateFile();
			return VSConstants.S_OK;
		}
		public int OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame)
		{
			return VSConstants.S_OK;
		}
		public int OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
		{
			return VSConstants.S_OK;
		}
		public int OnAfterSave(uint docCookie)
		{
			RestoreSubordinateFile();
			return VSConstants.S_OK;
		}
		public int OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame)
		{
			return VSConstants.S_OK;
		}
		public int OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
		{
			return VSConstants.S_OK;
		}
		#endregion
	}
	/// <summary>
	/// DocData class, defined for this document type
	/// </summary>
	[CLSCompliant(false)]
	internal class DLF1DocData : DLF1DocDataBase
	{
		#region Constructor, destructor, cleanup
		/// <summary>
		/// Adds nothing to the base class; it only forwards the service provider and editor factory
		/// id.
		/// </summary>
		public DLF1DocData(IServiceProvider serviceProvider, Guid editorFactoryId) :
				base(serviceProvider, editorFactoryId)
		{
		}
		#endregion
	}
}
#pragma warning restore 219, 162
