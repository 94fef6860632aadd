namespace Almera.DLF1
{
	using System;
	using System.Runtime.InteropServices;
	using Microsoft.VisualStudio.Modeling.Shell;
	using Microsoft.VisualStudio.Shell.Interop;

	/// <summary>
	/// Editor factory of the DLF1 designer: Visual Studio calls it to open a .dlf1 document.
	/// </summary>
	[Guid("6b1e3f2a-9c47-4d8e-a5b0-2f7c1d9e8a64")]
	internal class DLF1EditorFactory : ModelingEditorFactory
	{
		#region Constructor
		/// <summary>
		/// Constructs a new DLF1EditorFactory.
		/// </summary>
		public DLF1EditorFactory(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
		#endregion

		#region Document creation
		/// <summary>
		/// Creates the document of a .dlf1 file, with this factory's id.
		/// </summary>
		protected override ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId)
		{
			// The document is given the Guid from this class's Guid attribute, so changing that
			// attribute changes which editor id every document opened here carries.
			return new DLF1DocData(this.ServiceProvider, typeof(DLF1EditorFactory).GUID);
		}
		#endregion
	}
}
