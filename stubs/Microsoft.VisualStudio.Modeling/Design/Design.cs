// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Design): resource attributes
// of domain metadata and the toolbox item that carries an element group prototype.
namespace Microsoft.VisualStudio.Modeling.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class DisplayNameResourceAttribute : Attribute
	{
		public DisplayNameResourceAttribute(string resourceName, Type resourceType, string resourceBaseName)
		{
			this.ResourceName = resourceName;
		}

		public string ResourceName { get; private set; }
	}

	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public sealed class DescriptionResourceAttribute : Attribute
	{
		public DescriptionResourceAttribute(string resourceName, Type resourceType, string resourceBaseName)
		{
			this.ResourceName = resourceName;
		}

		public string ResourceName { get; private set; }
	}

	/// <summary>
	/// A toolbox item of a designer: its place in the toolbox, texts, bitmap, filters and the prototype
	/// that a drop merges into the target element.
	/// </summary>
	[Serializable]
	public class ModelingToolboxItem : ToolboxItem
	{
		public ModelingToolboxItem(string id, int position, string displayName, Bitmap bitmap, string tabNameId, string tabName, string f1Keyword, string tooltip, ElementGroupPrototype prototype, ToolboxItemFilterAttribute[] filters)
		{
			this.Id = id;
			this.Position = position;
			this.DisplayName = displayName;
			this.Bitmap = bitmap;
			this.TabNameId = tabNameId;
			this.TabName = tabName;
			this.F1Keyword = f1Keyword;
			this.Tooltip = tooltip;
			this.Prototype = prototype;
			this.Filter = filters;
		}

		public string Id { get; private set; }
		public int Position { get; private set; }
		public string TabNameId { get; private set; }
		public string TabName { get; private set; }
		public string F1Keyword { get; private set; }
		public string Tooltip { get; private set; }
		public ElementGroupPrototype Prototype { get; private set; }
	}
}
