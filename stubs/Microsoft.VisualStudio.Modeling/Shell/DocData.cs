// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Shell): the document of a
// designer without windows, its editor factory, the error list, and the plain stand-ins of Visual Studio's
// project system (subordinate files) and schema catalog. The host opens, validates and saves documents
// through OpenDocument, LoadDocData, ValidationController and SaveDocData.
namespace Microsoft.VisualStudio.Modeling.Shell
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Text;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Shell.Interop;

	public enum ErrorCategory
	{
		Error,
		Warning,
		Message
	}

	/// <summary>
	/// An entry of the error list: text, file, line and column.
	/// </summary>
	public class ErrorListItem
	{
		public ErrorListItem(ErrorCategory category, string text, string document, int line, int column)
		{
			this.Category = category;
			this.Text = text;
			this.Document = document;
			this.Line = line;
			this.Column = column;
		}

		public ErrorCategory Category { get; private set; }
		public string Text { get; private set; }
		public string Document { get; private set; }
		public int Line { get; private set; }
		public int Column { get; private set; }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}({1},{2}): {3}: {4}", this.Document, this.Line, this.Column, this.Category, this.Text);
		}
	}

	public class SerializationErrorListItem : ErrorListItem
	{
		public SerializationErrorListItem(IServiceProvider serviceProvider, SerializationMessage message)
			: base(message.Kind == SerializationMessageKind.Error ? ErrorCategory.Error : ErrorCategory.Warning, message.Message, message.Location, message.Line, message.Column)
		{
		}
	}

	/// <summary>
	/// Validates a document's store and puts what it reports in the document's error list.
	/// </summary>
	public class VsValidationController : ValidationController
	{
		private readonly ModelingDocData docData;

		public VsValidationController(ModelingDocData docData)
		{
			this.docData = docData;
		}

		protected override void OnValidationMessage(ValidationMessage message)
		{
			ErrorCategory category = message.Type == ViolationType.Error ? ErrorCategory.Error : message.Type == ViolationType.Warning ? ErrorCategory.Warning : ErrorCategory.Message;
			this.docData.AddErrorListItem(new ErrorListItem(category, message.Code + ": " + message.Description, this.docData.FileName, 0, 0));
		}
	}

	/// <summary>
	/// The document of a designer: a store with the document's domain models, loaded from and saved to a file.
	/// </summary>
	public abstract class ModelingDocData : IDisposable
	{
		private readonly List<ErrorListItem> errorListItems = new List<ErrorListItem>();

		protected ModelingDocData(IServiceProvider serviceProvider, Guid editorFactoryId)
		{
			this.ServiceProvider = serviceProvider;
			this.EditorFactoryId = editorFactoryId;
			this.Encoding = new UTF8Encoding(true);
			this.ItemId = VSConstants.VSITEMID_NIL;
			this.ValidationController = new VsValidationController(this);
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Guid EditorFactoryId { get; private set; }
		public Store Store { get; private set; }
		public string FileName { get; private set; }
		public bool IsLoaded { get; private set; }
		public ModelElement RootElement { get; private set; }
		public Encoding Encoding { get; set; }
		public ValidationController ValidationController { get; private set; }

		/// <summary>
		/// The project item of the document; null outside a project.
		/// </summary>
		public IVsHierarchy Hierarchy { get; private set; }
		public uint ItemId { get; private set; }

		public ReadOnlyCollection<ErrorListItem> ErrorListItems
		{
			get { return this.errorListItems.AsReadOnly(); }
		}

		protected virtual string FormatList
		{
			get { return string.Empty; }
		}

		protected abstract IList<Type> GetDomainModels();

		protected abstract void Load(string fileName, bool isReload);

		protected abstract void Save(string fileName);

		/// <summary>
		/// Loads the document into a new store, then runs Open validation.
		/// </summary>
		public void LoadDocData(string fileName)
		{
			if (fileName == null) throw new ArgumentNullException("fileName");
			this.errorListItems.Clear();
			this.Store = new Store(this.ServiceProvider);
			this.Store.LoadDomainModels(new List<Type>(this.GetDomainModels()).ToArray());
			this.FileName = fileName;
			this.Load(fileName, false);
			this.IsLoaded = true;
			this.ValidationController.Validate(this.Store, ValidationCategories.Open);
			this.OnDocumentLoaded(EventArgs.Empty);
		}

		/// <summary>
		/// Runs Save validation, then saves the document under the given name.
		/// </summary>
		public void SaveDocData(string fileName)
		{
			if (fileName == null) throw new ArgumentNullException("fileName");
			this.ValidationController.Validate(this.Store, ValidationCategories.Save);
			this.Save(fileName);
			if (!string.Equals(fileName, this.FileName, StringComparison.OrdinalIgnoreCase))
			{
				this.FileName = fileName;
				this.OnFileNameChanged(EventArgs.Empty);
			}
			this.OnDocumentSaved(EventArgs.Empty);
		}

		protected void SetRootElement(ModelElement rootElement)
		{
			this.RootElement = rootElement;
		}

		public void AddErrorListItem(ErrorListItem item)
		{
			if (item == null) throw new ArgumentNullException("item");
			this.errorListItems.Add(item);
		}

		protected void SuspendErrorListRefresh()
		{
		}

		protected void ResumeErrorListRefresh()
		{
		}

		protected void SuspendFileChangeNotification(string fileName)
		{
		}

		protected void ResumeFileChangeNotification(string fileName)
		{
		}

		protected virtual void OnDocumentLoaded(EventArgs e)
		{
		}

		protected virtual void OnDocumentReloaded(EventArgs e)
		{
		}

		protected virtual void OnDocumentSaved(EventArgs e)
		{
		}

		protected virtual void OnFileNameChanged(EventArgs e)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && this.Store != null)
			{
				this.Store.Dispose();
			}
		}
	}

	/// <summary>
	/// The editor factory of a designer; the host opens a document through it.
	/// </summary>
	public abstract class ModelingEditorFactory
	{
		protected ModelingEditorFactory(IServiceProvider serviceProvider)
		{
			this.ServiceProvider = serviceProvider;
		}

		public IServiceProvider ServiceProvider { get; private set; }

		protected abstract ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);

		/// <summary>
		/// Creates the document for the file, outside any project, and loads it.
		/// </summary>
		public ModelingDocData OpenDocument(string fileName)
		{
			ModelingDocData docData = this.CreateDocData(fileName, null, VSConstants.VSITEMID_NIL);
			docData.LoadDocData(fileName);
			return docData;
		}
	}

	/// <summary>
	/// Resolves XML schemas from Visual Studio's schema catalog, which this host does not have: no schema is found.
	/// </summary>
	public class ModelingSchemaResolver : ISchemaResolver
	{
		public ModelingSchemaResolver(IServiceProvider serviceProvider)
		{
		}

		public IList<string> ResolveSchema(string targetNamespace)
		{
			return new List<string>();
		}
	}

	/// <summary>
	/// The subordinate (diagram) document held open beside its main document.
	/// </summary>
	public class SubordinateDocData
	{
		internal SubordinateDocData(string fileName)
		{
			this.FileName = fileName;
		}

		public string FileName { get; private set; }
		public uint Cookie { get; internal set; }
	}

	public class SubordinateDocumentLockHolder : IDisposable
	{
		internal SubordinateDocumentLockHolder(SubordinateDocData subordinateDocData)
		{
			this.SubordinateDocData = subordinateDocData;
		}

		public SubordinateDocData SubordinateDocData { get; private set; }

		public void UnregisterSubordinateDocument()
		{
			this.SubordinateDocData = null;
		}

		public void Dispose()
		{
			this.UnregisterSubordinateDocument();
		}
	}

	/// <summary>
	/// Visual Studio's project system for a document's subordinate files. Outside a project (this host has
	/// none) there is no child project item to find or add; the running document table is used when the
	/// host serves one.
	/// </summary>
	public static class SubordinateFileHelper
	{
		public static uint GetChildProjectItemId(IVsHierarchy hierarchy, uint itemId, string extension)
		{
			return VSConstants.VSITEMID_NIL;
		}

		public static void EnsureChildFileName(IServiceProvider serviceProvider, IVsHierarchy hierarchy, uint childItemId, string fileName)
		{
		}

		public static void EnsureChildProjectItem(IVsHierarchy hierarchy, uint itemId, string fileName)
		{
		}

		public static SubordinateDocumentLockHolder LockSubordinateDocument(IServiceProvider serviceProvider, ModelingDocData parentDocData, string fileName, uint childItemId)
		{
			return new SubordinateDocumentLockHolder(new SubordinateDocData(fileName));
		}

		public static SubordinateDocumentLockHolder LockSubordinateDocument(IServiceProvider serviceProvider, ModelingDocData parentDocData, uint childItemId)
		{
			return new SubordinateDocumentLockHolder(new SubordinateDocData(null));
		}

		public static uint AdviseRunningDocumentTableEvents(IServiceProvider serviceProvider, IVsRunningDocTableEvents events)
		{
			IVsRunningDocumentTable table = serviceProvider != null ? serviceProvider.GetService(typeof(IVsRunningDocumentTable)) as IVsRunningDocumentTable : null;
			uint cookie = 0;
			if (table != null)
			{
				ErrorHandler.ThrowOnFailure(table.AdviseRunningDocTableEvents(events, out cookie));
			}
			return cookie;
		}

		public static void UnadviseRunningDocumentTableEvents(IServiceProvider serviceProvider, uint cookie)
		{
			IVsRunningDocumentTable table = serviceProvider != null ? serviceProvider.GetService(typeof(IVsRunningDocumentTable)) as IVsRunningDocumentTable : null;
			if (table != null)
			{
				ErrorHandler.ThrowOnFailure(table.UnadviseRunningDocTableEvents(cookie));
			}
		}
	}
}
