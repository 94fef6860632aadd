// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Diagrams): presentation
// elements linked to their subjects, shapes with bounds and nested children, diagrams with view fixup,
// connectors joined to their end shapes, compartments and decorators. No drawing.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	#region Geometry
	public struct PointD
	{
		public static readonly PointD Empty = new PointD(0, 0);

		public PointD(double x, double y)
			: this()
		{
			this.X = x;
			this.Y = y;
		}

		public double X { get; set; }
		public double Y { get; set; }
	}

	public struct SizeD
	{
		public SizeD(double width, double height)
			: this()
		{
			this.Width = width;
			this.Height = height;
		}

		public double Width { get; set; }
		public double Height { get; set; }
	}

	public struct RectangleD
	{
		public RectangleD(double x, double y, double width, double height)
			: this()
		{
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }

		public double Right
		{
			get { return this.X + this.Width; }
		}
	}

	public enum BoundsFixupState
	{
		Invalid,
		ViewFixup,
		NeedsBoundsFixup
	}
	#endregion

	#region Relationships of the design surface
	/// <summary>
	/// Links a presentation element to the model element it shows.
	/// </summary>
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c01")]
	[DomainRelationship]
	public class PresentationViewsSubject : ElementLink
	{
		public static new readonly Guid DomainClassId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c01");
		public static readonly Guid SubjectDomainRoleId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c02");
		public static readonly Guid PresentationDomainRoleId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c03");

		public PresentationViewsSubject(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		public PresentationViewsSubject(Partition partition, params RoleAssignment[] roleAssignments)
			: base(partition, roleAssignments, null)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "PresentationColl", Multiplicity = Multiplicity.ZeroMany)]
		public ModelElement Subject
		{
			get { return DomainRoleInfo.GetRolePlayer(this, SubjectDomainRoleId); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "Subject", Multiplicity = Multiplicity.ZeroOne)]
		public PresentationElement Presentation
		{
			get { return (PresentationElement)DomainRoleInfo.GetRolePlayer(this, PresentationDomainRoleId); }
		}

		public static LinkedElementCollection<PresentationElement> GetPresentation(ModelElement element)
		{
			return new LinkedElementCollection<PresentationElement>(element, SubjectDomainRoleId);
		}

		public static ReadOnlyCollection<PresentationViewsSubject> GetLinksToPresentation(ModelElement subject)
		{
			return DomainRoleInfo.GetElementLinks<PresentationViewsSubject>(subject, SubjectDomainRoleId);
		}
	}

	/// <summary>
	/// Embeds a shape's nested child shapes.
	/// </summary>
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c11")]
	[DomainRelationship(IsEmbedding = true)]
	public class ParentShapeHasNestedChildShapes : ElementLink
	{
		public static new readonly Guid DomainClassId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c11");
		public static readonly Guid ParentShapeDomainRoleId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c12");
		public static readonly Guid NestedChildShapesDomainRoleId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c13");

		public ParentShapeHasNestedChildShapes(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "NestedChildShapes", Multiplicity = Multiplicity.ZeroMany)]
		public ShapeElement ParentShape
		{
			get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, ParentShapeDomainRoleId); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "ParentShape", Multiplicity = Multiplicity.ZeroOne, PropagatesDelete = true)]
		public ShapeElement NestedChildShapes
		{
			get { return (ShapeElement)DomainRoleInfo.GetRolePlayer(this, NestedChildShapesDomainRoleId); }
		}
	}

	/// <summary>
	/// Joins a connector to the shapes at its ends, in order: from, then to.
	/// </summary>
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c21")]
	[DomainRelationship]
	public class LinkConnectsToNode : ElementLink
	{
		public static new readonly Guid DomainClassId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c21");
		public static readonly Guid LinkDomainRoleId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c22");
		public static readonly Guid NodesDomainRoleId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5c23");

		public LinkConnectsToNode(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, roleAssignments, propertyAssignments)
		{
		}

		[DomainRole(DomainRoleOrder.Source, PropertyName = "Nodes", Multiplicity = Multiplicity.ZeroMany)]
		public LinkShape Link
		{
			get { return (LinkShape)DomainRoleInfo.GetRolePlayer(this, LinkDomainRoleId); }
		}

		[DomainRole(DomainRoleOrder.Target, PropertyName = "Link", Multiplicity = Multiplicity.ZeroMany)]
		public NodeShape Nodes
		{
			get { return (NodeShape)DomainRoleInfo.GetRolePlayer(this, NodesDomainRoleId); }
		}
	}
	#endregion

	#region Presentation elements and shapes
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d01")]
	public abstract class PresentationElement : ModelElement
	{
		protected PresentationElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		/// <summary>
		/// The model element this presentation element shows.
		/// </summary>
		public ModelElement ModelElement
		{
			get { return DomainRoleInfo.GetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId); }
			set { DomainRoleInfo.SetLinkedElement(this, PresentationViewsSubject.PresentationDomainRoleId, value); }
		}

		public void Associate(ModelElement subject)
		{
			this.ModelElement = subject;
		}
	}

	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d02")]
	public abstract class ShapeElement : PresentationElement
	{
		protected ShapeElement(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public LinkedElementCollection<ShapeElement> NestedChildShapes
		{
			get { return new LinkedElementCollection<ShapeElement>(this, ParentShapeHasNestedChildShapes.ParentShapeDomainRoleId); }
		}

		public ShapeElement ParentShape
		{
			get { return (ShapeElement)DomainRoleInfo.GetLinkedElement(this, ParentShapeHasNestedChildShapes.NestedChildShapesDomainRoleId); }
		}

		public Diagram Diagram
		{
			get
			{
				Diagram diagram = this as Diagram;
				return diagram != null ? diagram : this.ParentShape != null ? this.ParentShape.Diagram : null;
			}
		}

		#region Styles, shape fields and decorators
		protected virtual StyleSet ClassStyleSet
		{
			get { return this.CreateClassStyleSet(); }
		}

		protected StyleSet CreateClassStyleSet()
		{
			StyleSet styleSet = new StyleSet();
			this.InitializeResources(styleSet);
			return styleSet;
		}

		protected virtual void InitializeResources(StyleSet classStyleSet)
		{
		}

		public virtual IList<ShapeField> ShapeFields
		{
			get { return this.CreateShapeFields(); }
		}

		protected IList<ShapeField> CreateShapeFields()
		{
			List<ShapeField> shapeFields = new List<ShapeField>();
			this.InitializeShapeFields(shapeFields);
			return shapeFields;
		}

		protected virtual void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
		}

		public virtual IList<Decorator> Decorators
		{
			get { return this.CreateDecorators(); }
		}

		protected IList<Decorator> CreateDecorators()
		{
			List<Decorator> decorators = new List<Decorator>();
			this.InitializeDecorators(this.ShapeFields, decorators);
			return decorators;
		}

		protected virtual void InitializeDecorators(IList<ShapeField> shapeFields, IList<Decorator> decorators)
		{
		}

		public static ShapeField FindShapeField(IList<ShapeField> shapeFields, string shapeFieldName)
		{
			foreach (ShapeField field in shapeFields)
			{
				if (field.Name == shapeFieldName)
				{
					return field;
				}
			}
			return null;
		}

		public static Decorator FindDecorator(IList<Decorator> decorators, string decoratorName)
		{
			foreach (Decorator decorator in decorators)
			{
				if (decorator.Field.Name == decoratorName)
				{
					return decorator;
				}
			}
			return null;
		}

		public virtual bool HasBackgroundGradient
		{
			get { return false; }
		}

		public virtual LinearGradientMode BackgroundGradientMode
		{
			get { return LinearGradientMode.Horizontal; }
		}
		#endregion

		#region Initialization and fixup
		internal bool Initialized;

		/// <summary>
		/// Called once, at the commit that adds the shape, to set up its fields, decorators and compartments.
		/// </summary>
		public virtual void OnInitialize()
		{
			IList<ShapeField> shapeFields = this.ShapeFields;
			IList<Decorator> decorators = this.Decorators;
		}

		public virtual void OnBoundsFixup(BoundsFixupState fixupState, int iteration, bool createdDuringViewFixup)
		{
		}

		/// <summary>
		/// Marks the shape for repainting; without a view nothing is painted.
		/// </summary>
		public virtual void Invalidate()
		{
		}

		protected virtual bool ShouldAddShapeForElement(ModelElement element)
		{
			return false;
		}

		protected virtual ShapeElement CreateChildShape(ModelElement element)
		{
			return null;
		}

		protected virtual void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
		}

		/// <summary>
		/// Gets the nested shape of the given element, creating and configuring it when there is none.
		/// </summary>
		public virtual ShapeElement FixUpChildShapes(ModelElement childElement)
		{
			if (childElement == null) throw new ArgumentNullException("childElement");
			foreach (ShapeElement existing in this.NestedChildShapes)
			{
				if (existing.ModelElement == childElement)
				{
					return existing;
				}
			}
			if (!this.ShouldAddShapeForElement(childElement))
			{
				return null;
			}
			ShapeElement child = this.CreateChildShape(childElement);
			if (child == null)
			{
				return null;
			}
			child.Associate(childElement);
			this.NestedChildShapes.Add(child);
			this.OnChildConfiguring(child, false);
			NodeShape node = child as NodeShape;
			Diagram diagram = this as Diagram;
			if (node != null && diagram != null && diagram.ShouldAutoPlaceChildShapes)
			{
				diagram.PlaceChildShape(node);
			}
			return child;
		}
		#endregion
	}

	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d03")]
	public abstract class NodeShape : ShapeElement
	{
		/// <summary>
		/// Bounds live in a plain field here, so setting them needs no transaction and undo does
		/// not restore them; in the Modeling SDK, AbsoluteBounds is a domain property held in the
		/// store.
		/// </summary>
		private RectangleD bounds;

		protected NodeShape(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public virtual SizeD DefaultSize
		{
			get { return new SizeD(1, 1); }
		}

		public RectangleD AbsoluteBounds
		{
			get { return this.bounds; }
			set { this.bounds = value; }
		}

		public SizeD Size
		{
			get { return new SizeD(this.bounds.Width, this.bounds.Height); }
			set { this.bounds = new RectangleD(this.bounds.X, this.bounds.Y, value.Width, value.Height); }
		}

		/// <summary>
		/// Location and Size here both read and write the absolute bounds. In the Modeling SDK,
		/// Location is relative to the parent shape, so for nested shapes the two values differ
		/// there.
		/// </summary>
		public PointD Location
		{
			get { return new PointD(this.bounds.X, this.bounds.Y); }
			set { this.bounds = new RectangleD(value.X, value.Y, this.bounds.Width, this.bounds.Height); }
		}
	}

	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d04")]
	public abstract class SwimlaneShape : NodeShape
	{
		protected SwimlaneShape(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
	}

	/// <summary>
	/// A shape with element list compartments.
	/// </summary>
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d05")]
	public abstract class CompartmentShape : NodeShape
	{
		/// <summary>
		/// Compartments are kept in this private list rather than as nested child shapes. In the
		/// Modeling SDK, element list compartments are shapes of their own, nested under the
		/// compartment shape.
		/// </summary>
		private readonly List<ElementListCompartment> compartments = new List<ElementListCompartment>();

		protected CompartmentShape(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public virtual bool IsSingleCompartmentHeaderVisible
		{
			get { return false; }
		}

		public virtual CompartmentDescription[] GetCompartmentDescriptions()
		{
			return null;
		}

		protected virtual CompartmentMapping[] GetCompartmentMappings(Type melType)
		{
			return null;
		}

		public CompartmentMapping[] GetCompartmentMappings()
		{
			return this.GetCompartmentMappings(this.ModelElement.GetType());
		}

		public ReadOnlyCollection<ElementListCompartment> Compartments
		{
			get { return this.compartments.AsReadOnly(); }
		}

		public ElementListCompartment FindCompartment(string name)
		{
			return this.compartments.Find(c => c.Name == name);
		}

		/// <summary>
		/// Creates the described compartments and fills them through their mappings.
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize();
			foreach (CompartmentDescription description in this.GetCompartmentDescriptions())
			{
				if (this.FindCompartment(description.Name) == null)
				{
					this.compartments.Add(new ElementListCompartment(description.Name, description.Title));
				}
			}
			if (this.ModelElement != null)
			{
				foreach (CompartmentMapping mapping in this.GetCompartmentMappings())
				{
					mapping.InitializeCompartmentShape(this);
				}
			}
		}
	}

	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d06")]
	public abstract class LinkShape : ShapeElement
	{
		protected LinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public LinkedElementCollection<NodeShape> Nodes
		{
			get { return new LinkedElementCollection<NodeShape>(this, LinkConnectsToNode.LinkDomainRoleId); }
		}
	}

	/// <summary>
	/// A connector between two node shapes.
	/// </summary>
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d07")]
	public abstract class BinaryLinkShape : LinkShape
	{
		protected BinaryLinkShape(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public NodeShape FromShape
		{
			get { return this.Nodes.Count > 0 ? this.Nodes[0] : null; }
			set { this.SetEnd(0, value); }
		}

		public NodeShape ToShape
		{
			get { return this.Nodes.Count > 1 ? this.Nodes[1] : null; }
			set { this.SetEnd(1, value); }
		}

		public void Connect(NodeShape fromShape, NodeShape toShape)
		{
			if (fromShape == null) throw new ArgumentNullException("fromShape");
			if (toShape == null) throw new ArgumentNullException("toShape");
			this.Nodes.Clear();
			this.Nodes.Add(fromShape);
			this.Nodes.Add(toShape);
		}

		private void SetEnd(int index, NodeShape shape)
		{
			List<NodeShape> ends = new List<NodeShape>(this.Nodes);
			while (ends.Count < 2)
			{
				ends.Add(null);
			}
			// Null ends are dropped when the list is rebuilt, so setting only ToShape on an
			// unconnected link puts that shape at index 0, where FromShape reads it. The Modeling
			// SDK keeps the from and to ends apart.
			ends[index] = shape;
			this.Nodes.Clear();
			foreach (NodeShape end in ends)
			{
				if (end != null)
				{
					this.Nodes.Add(end);
				}
			}
		}
	}
	#endregion

	#region Compartments
	public abstract class CompartmentDescription
	{
		protected CompartmentDescription(string name, string title)
		{
			this.Name = name;
			this.Title = title;
		}

		public string Name { get; private set; }
		public string Title { get; private set; }
	}

	public class ElementListCompartmentDescription : CompartmentDescription
	{
		/// <summary>
		/// Only the name and title are kept; the colors, font settings and collapsed state are
		/// ignored, unlike the Modeling SDK, which stores them on the description.
		/// </summary>
		public ElementListCompartmentDescription(string name, string title, Color titleFillColor, bool allowCustomTitleFillColor, Color compartmentFillColor, bool allowCustomCompartmentFillColor, FontSettings titleFontSettings, FontSettings itemFontSettings, bool isDefaultCollapsed)
			: base(name, title)
		{
		}
	}

	public class FontSettings
	{
	}

	/// <summary>
	/// A compartment of a shape: the elements it lists and the text shown for each.
	/// </summary>
	public class ElementListCompartment
	{
		private readonly List<ModelElement> items = new List<ModelElement>();
		private readonly List<string> itemTexts = new List<string>();

		internal ElementListCompartment(string name, string title)
		{
			this.Name = name;
			this.Title = title;
		}

		public string Name { get; private set; }
		public string Title { get; private set; }

		public ReadOnlyCollection<ModelElement> Items
		{
			get { return this.items.AsReadOnly(); }
		}

		public ReadOnlyCollection<string> ItemTexts
		{
			get { return this.itemTexts.AsReadOnly(); }
		}

		internal void Fill(IEnumerable elements, Func<ModelElement, string> text)
		{
			this.items.Clear();
			this.itemTexts.Clear();
			foreach (ModelElement element in elements)
			{
				this.items.Add(element);
				this.itemTexts.Add(text(element));
			}
		}
	}

	public delegate IList ElementListGetter(ModelElement rootElement);

	public delegate ModelElement PropertyElementGetter(ModelElement listItem);

	public delegate string DisplayStringGetter(ModelElement listItem);

	public delegate Image DisplayImageGetter(ModelElement listItem);

	public abstract class CompartmentMapping
	{
		protected CompartmentMapping(string compartmentId)
		{
			this.CompartmentId = compartmentId;
		}

		public string CompartmentId { get; private set; }

		public abstract void InitializeCompartmentShape(CompartmentShape compartmentShape);
	}

	/// <summary>
	/// Fills a compartment with the elements that the getter returns, shown by the mapped property.
	/// </summary>
	public class ElementListCompartmentMapping : CompartmentMapping
	{
		private readonly Guid sourcePropertyId;
		private readonly ElementListGetter getList;
		private readonly DisplayStringGetter getDisplayString;

		/// <summary>
		/// The source domain class, the property element getter and the image getter are ignored,
		/// so the mapped property is always read from the list item itself and no item images are
		/// produced.
		/// </summary>
		public ElementListCompartmentMapping(string compartmentId, Guid sourcePropertyId, Guid sourceDomainClassId, ElementListGetter getList, PropertyElementGetter getPropertyElement, DisplayStringGetter getDisplayString, DisplayImageGetter getDisplayImage)
			: base(compartmentId)
		{
			this.sourcePropertyId = sourcePropertyId;
			this.getList = getList;
			this.getDisplayString = getDisplayString;
		}

		public override void InitializeCompartmentShape(CompartmentShape compartmentShape)
		{
			if (compartmentShape == null) throw new ArgumentNullException("compartmentShape");
			ElementListCompartment compartment = compartmentShape.FindCompartment(this.CompartmentId);
			ModelElement subject = compartmentShape.ModelElement;
			if (compartment == null || subject == null)
			{
				return;
			}
			DomainPropertyInfo property = subject.Store.DomainDataDirectory.GetDomainProperty(this.sourcePropertyId);
			compartment.Fill(this.getList(subject), item => this.getDisplayString != null ? this.getDisplayString(item) : Convert.ToString(property.GetValue(item)));
		}
	}
	#endregion

	#region Shape fields and decorators
	public class AnchoringBehavior
	{
		public double MinimumHeightInLines { get; set; }
		public double MinimumWidthInCharacters { get; set; }
	}

	public class AssociatedPropertyInfo
	{
		public AssociatedPropertyInfo(Guid propertyId)
		{
			this.PropertyId = propertyId;
		}

		public Guid PropertyId { get; private set; }
	}

	/// <summary>
	/// A field of a shape class; when associated with a domain property it shows that property's value.
	/// </summary>
	public abstract class ShapeField
	{
		protected ShapeField(string name)
		{
			this.Name = name;
			this.AnchoringBehavior = new AnchoringBehavior();
		}

		public string Name { get; private set; }
		public AnchoringBehavior AnchoringBehavior { get; private set; }
		public Guid AssociatedPropertyId { get; private set; }

		public void AssociateValueWith(Store store, Guid domainPropertyId)
		{
			this.AssociatedPropertyId = domainPropertyId;
		}

		public virtual string GetDisplayText(ShapeElement parentShape)
		{
			if (parentShape == null) throw new ArgumentNullException("parentShape");
			ModelElement subject = parentShape.ModelElement;
			if (this.AssociatedPropertyId == Guid.Empty || subject == null)
			{
				return null;
			}
			return Convert.ToString(subject.Store.DomainDataDirectory.GetDomainProperty(this.AssociatedPropertyId).GetValue(subject));
		}
	}

	public class TextField : ShapeField
	{
		public TextField(string fieldName)
			: base(fieldName)
		{
		}

		public string DefaultText { get; set; }
		public bool DefaultFocusable { get; set; }
		public bool DefaultAutoSize { get; set; }
		public System.Windows.Forms.AccessibleStates DefaultAccessibleState { get; set; }

		public override string GetDisplayText(ShapeElement parentShape)
		{
			return base.GetDisplayText(parentShape) ?? this.DefaultText;
		}
	}

	public enum ShapeDecoratorPosition
	{
		Center,
		InnerTopLeft,
		InnerTopCenter,
		InnerTopRight,
		OuterTopLeft
	}

	public abstract class Decorator
	{
		protected Decorator(ShapeField field)
		{
			this.Field = field;
		}

		public ShapeField Field { get; private set; }

		public virtual bool RequiresHost
		{
			get { return false; }
		}

		public virtual void ConfigureHostShape(ShapeElement parentShape)
		{
		}

		public virtual ShapeElement GetHostShape(ShapeElement parentShape)
		{
			return parentShape;
		}

		public virtual void RepositionHostShape(ShapeElement hostShape)
		{
		}

		public void AssociateValueWith(Store store, AssociatedPropertyInfo propertyInfo)
		{
			if (propertyInfo == null) throw new ArgumentNullException("propertyInfo");
			this.Field.AssociateValueWith(store, propertyInfo.PropertyId);
		}
	}

	public class ShapeDecorator : Decorator
	{
		public ShapeDecorator(ShapeField field, ShapeDecoratorPosition position, PointD offset)
			: base(field)
		{
			this.Position = position;
			this.Offset = offset;
		}

		public ShapeDecoratorPosition Position { get; private set; }
		public PointD Offset { get; private set; }
	}
	#endregion

	#region Styles
	public sealed class StyleSetResourceId
	{
		internal StyleSetResourceId(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }
	}

	public static class DiagramPens
	{
		public static readonly StyleSetResourceId ShapeOutline = new StyleSetResourceId("ShapeOutline");
	}

	public static class DiagramBrushes
	{
		public static readonly StyleSetResourceId ShapeBackground = new StyleSetResourceId("ShapeBackground");
	}

	public class PenSettings
	{
		public Color Color { get; set; }
	}

	public class BrushSettings
	{
		public Color Color { get; set; }
	}

	/// <summary>
	/// The pens and brushes of a shape class.
	/// </summary>
	public class StyleSet
	{
		private readonly Dictionary<StyleSetResourceId, PenSettings> pens = new Dictionary<StyleSetResourceId, PenSettings>();
		private readonly Dictionary<StyleSetResourceId, BrushSettings> brushes = new Dictionary<StyleSetResourceId, BrushSettings>();

		public void OverridePen(StyleSetResourceId penId, PenSettings settings)
		{
			this.pens[penId] = settings;
		}

		public void OverrideBrush(StyleSetResourceId brushId, BrushSettings settings)
		{
			this.brushes[brushId] = settings;
		}
	}

	public static class ImageHelper
	{
		public static Image GetImage(object imageObject)
		{
			return imageObject as Image;
		}
	}
	#endregion
}
