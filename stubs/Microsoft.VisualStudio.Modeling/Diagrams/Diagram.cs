// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Diagrams): the diagram, the
// design surface domain model with its closures, and the view parts Visual Studio drives: the diagram view
// with its toolbox, the client view's mouse action, and the connect action. No windows, no drawing.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing.Design;

	/// <summary>
	/// The top shape: it shows the model root and holds a shape for each element shown.
	/// </summary>
	[DomainObjectId("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5d08")]
	public abstract class Diagram : NodeShape, IDisposable
	{
		protected Diagram(Partition partition, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		public virtual ICollection TargetToolboxItemFilterAttributes
		{
			get { return new ToolboxItemFilterAttribute[0]; }
		}

		public virtual bool ShouldAutoPlaceChildShapes
		{
			get { return false; }
		}

		/// <summary>
		/// The view that shows the diagram, when one is open.
		/// </summary>
		public DiagramView ActiveDiagramView { get; internal set; }

		/// <summary>
		/// Shows the new child element in every shape that presents its parent.
		/// </summary>
		public static void FixUpDiagram(ModelElement existingParent, ModelElement newChild)
		{
			if (existingParent == null) throw new ArgumentNullException("existingParent");
			if (newChild == null) throw new ArgumentNullException("newChild");
			foreach (PresentationElement presentation in PresentationViewsSubject.GetPresentation(existingParent))
			{
				ShapeElement parentShape = presentation as ShapeElement;
				if (parentShape != null)
				{
					parentShape.FixUpChildShapes(newChild);
				}
			}
		}

		/// <summary>
		/// Places a new shape to the right of the other shapes.
		/// </summary>
		internal void PlaceChildShape(NodeShape shape)
		{
			double right = 0;
			foreach (ShapeElement sibling in this.NestedChildShapes)
			{
				NodeShape node = sibling as NodeShape;
				if (node != null && node != shape)
				{
					right = Math.Max(right, node.AbsoluteBounds.Right);
				}
			}
			shape.Location = new PointD(right + 0.5, 0.5);
		}

		public virtual void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}

	#region Design surface domain model
	/// <summary>
	/// The domain model of the design surface: presentation elements, shapes and their relationships.
	/// </summary>
	public class CoreDesignSurfaceDomainModel : DomainModel
	{
		public static readonly Guid DomainModelId = new Guid("7a3f0c11-2d4e-4b6a-9c8d-1e2f3a4b5e01");

		public CoreDesignSurfaceDomainModel(Store store)
			: base(store, DomainModelId)
		{
		}

		protected override Type[] GetGeneratedDomainModelTypes()
		{
			return new Type[] {
				typeof(PresentationElement), typeof(ShapeElement), typeof(NodeShape), typeof(SwimlaneShape), typeof(CompartmentShape),
				typeof(LinkShape), typeof(BinaryLinkShape), typeof(Diagram),
				typeof(PresentationViewsSubject), typeof(ParentShapeHasNestedChildShapes), typeof(LinkConnectsToNode),
				typeof(ShapeInitializeRule) };
		}

		protected override DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			return new DomainRolePlayerInfo[] {
				new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Subject", PresentationViewsSubject.SubjectDomainRoleId),
				new DomainRolePlayerInfo(typeof(PresentationViewsSubject), "Presentation", PresentationViewsSubject.PresentationDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParentShapeHasNestedChildShapes), "ParentShape", ParentShapeHasNestedChildShapes.ParentShapeDomainRoleId),
				new DomainRolePlayerInfo(typeof(ParentShapeHasNestedChildShapes), "NestedChildShapes", ParentShapeHasNestedChildShapes.NestedChildShapesDomainRoleId),
				new DomainRolePlayerInfo(typeof(LinkConnectsToNode), "Link", LinkConnectsToNode.LinkDomainRoleId),
				new DomainRolePlayerInfo(typeof(LinkConnectsToNode), "Nodes", LinkConnectsToNode.NodesDomainRoleId) };
		}
	}

	/// <summary>
	/// At the commit that adds a shape, after the diagram rules: sets up the shape (diagrams first) and
	/// fixes up its bounds.
	/// </summary>
	[RuleOn(typeof(ShapeElement), Priority = int.MaxValue)]
	internal sealed class ShapeInitializeRule : AddRule
	{
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			ShapeElement shape = (ShapeElement)e.ModelElement;
			Diagram diagram = shape.Diagram;
			if (diagram != null && !diagram.Initialized && !diagram.IsDeleted)
			{
				diagram.Initialized = true;
				diagram.OnInitialize();
			}
			if (!shape.Initialized && !shape.IsDeleted)
			{
				shape.Initialized = true;
				shape.OnInitialize();
				shape.OnBoundsFixup(BoundsFixupState.ViewFixup, 0, false);
			}
		}
	}

	/// <summary>
	/// Copying an element takes none of its shapes.
	/// </summary>
	public class CoreDesignSurfaceCopyClosure : IElementVisitorFilter
	{
		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return VisitorFilterResult.DoNotCare;
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return VisitorFilterResult.DoNotCare;
		}
	}

	/// <summary>
	/// Deleting an element deletes its shapes, their nested shapes and the connectors at them.
	/// </summary>
	public class CoreDesignSurfaceDeleteClosure : IElementVisitorFilter
	{
		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return VisitorFilterResult.Yes;
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			if (targetDomainRole.Id == PresentationViewsSubject.PresentationDomainRoleId
				|| targetDomainRole.Id == ParentShapeHasNestedChildShapes.NestedChildShapesDomainRoleId
				|| targetDomainRole.Id == LinkConnectsToNode.LinkDomainRoleId)
			{
				return VisitorFilterResult.Yes;
			}
			return VisitorFilterResult.DoNotCare;
		}
	}
	#endregion

	#region View and mouse actions
	/// <summary>
	/// The toolbox of the view: the selected item, released once used.
	/// </summary>
	public class DiagramToolbox
	{
		public ToolboxItem SelectedToolboxItem { get; set; }

		public void SelectedToolboxItemUsed()
		{
			this.SelectedToolboxItem = null;
		}
	}

	/// <summary>
	/// The view that shows a diagram, with its client view and toolbox.
	/// </summary>
	public class DiagramView
	{
		public DiagramView(Diagram diagram, DiagramToolbox toolbox)
		{
			if (diagram == null) throw new ArgumentNullException("diagram");
			this.Diagram = diagram;
			this.Toolbox = toolbox;
			this.DiagramClientView = new DiagramClientView(this);
			diagram.ActiveDiagramView = this;
		}

		public Diagram Diagram { get; private set; }
		public DiagramToolbox Toolbox { get; private set; }
		public DiagramClientView DiagramClientView { get; private set; }

		public bool SelectedToolboxItemSupportsFilterString(string filterString)
		{
			if (this.Toolbox == null || this.Toolbox.SelectedToolboxItem == null)
			{
				return false;
			}
			foreach (ToolboxItemFilterAttribute filter in this.Toolbox.SelectedToolboxItem.Filter)
			{
				if (filter.FilterString == filterString)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The drawing area of a view; the host passes mouse presses over shapes to the active mouse action.
	/// </summary>
	public class DiagramClientView
	{
		private MouseAction activeMouseAction;

		internal DiagramClientView(DiagramView view)
		{
			this.DiagramView = view;
		}

		public DiagramView DiagramView { get; private set; }

		public MouseAction ActiveMouseAction
		{
			get { return this.activeMouseAction; }
			set
			{
				if (this.activeMouseAction == value)
				{
					return;
				}
				MouseAction old = this.activeMouseAction;
				this.activeMouseAction = value;
				if (old != null)
				{
					old.Deactivate(this);
				}
			}
		}

		public void MouseDown(ShapeElement shape)
		{
			if (this.activeMouseAction != null)
			{
				this.activeMouseAction.MouseDown(this, shape);
			}
		}

		public void MouseUp(ShapeElement shape)
		{
			if (this.activeMouseAction != null)
			{
				this.activeMouseAction.MouseUp(this, shape);
			}
		}
	}

	public class DiagramEventArgs : EventArgs
	{
		public DiagramEventArgs(DiagramClientView clientView)
		{
			this.DiagramClientView = clientView;
		}

		public DiagramClientView DiagramClientView { get; private set; }
	}

	public class DiagramPointEventArgs : DiagramEventArgs
	{
		public DiagramPointEventArgs(DiagramClientView clientView)
			: base(clientView)
		{
		}
	}

	public abstract class MouseAction : IDisposable
	{
		public delegate void MouseActionDeactivatedEventHandler(object sender, DiagramEventArgs e);

		protected MouseAction(Diagram diagram)
		{
			this.Diagram = diagram;
		}

		public Diagram Diagram { get; private set; }

		public event MouseActionDeactivatedEventHandler MouseActionDeactivated;

		internal virtual void MouseDown(DiagramClientView clientView, ShapeElement shape)
		{
		}

		internal virtual void MouseUp(DiagramClientView clientView, ShapeElement shape)
		{
		}

		internal void Deactivate(DiagramClientView clientView)
		{
			if (this.MouseActionDeactivated != null)
			{
				this.MouseActionDeactivated(this, new DiagramEventArgs(clientView));
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			this.MouseActionDeactivated = null;
		}
	}

	public class PaintFeedbackArgs
	{
	}

	/// <summary>
	/// A kind of connection the connect action can make between two shapes.
	/// </summary>
	public abstract class ConnectionType
	{
		public abstract bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning);

		public abstract void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs);
	}

	/// <summary>
	/// Drags a connection from the shape pressed to the shape released over, through the first
	/// connection type that accepts both; then hands the mouse back.
	/// </summary>
	public abstract class ConnectAction : MouseAction
	{
		private ShapeElement source;

		protected ConnectAction(Diagram diagram, bool requiresExternalMouseCapture)
			: base(diagram)
		{
		}

		protected virtual ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			return new ConnectionType[0];
		}

		internal override void MouseDown(DiagramClientView clientView, ShapeElement shape)
		{
			this.source = null;
			string warning = null;
			foreach (ConnectionType type in this.GetConnectionTypes(shape, null))
			{
				if (type.CanCreateConnection(shape, null, ref warning))
				{
					this.source = shape;
				}
			}
		}


		internal override void MouseUp(DiagramClientView clientView, ShapeElement shape)
		{
			try
			{
				if (this.source == null)
				{
					return;
				}
				string warning = null;
				foreach (ConnectionType type in this.GetConnectionTypes(this.source, shape))
				{
					if (type.CanCreateConnection(this.source, shape, ref warning))
					{
						using (Transaction transaction = this.source.Store.TransactionManager.BeginTransaction("Connect"))
						{
							type.CreateConnection(this.source, shape, new PaintFeedbackArgs());
							transaction.Commit();
						}
						break;
					}
				}
			}
			finally
			{
				this.source = null;
				clientView.ActiveMouseAction = null;
			}
		}
	}
	#endregion
}
