using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Almera.DLF1
{
	/// <summary>
	/// Diagram to highlight the Data Link Formatting Model (DLF1 DSL)
	/// </summary>
	[DomainObjectId("53dd61ec-3029-4347-8b31-a18690059c88")]
	[DisplayNameResource("Almera.DLF1.DLF1Diagram.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Almera.DLF1.DLF1Diagram.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[CLSCompliant(true)]
	public class DLF1Diagram : Diagram
	{
		/// <summary>
		/// With ToolboxItemFilterType.Require, only toolbox items carrying the "DLF1.1.0" filter
		/// string are offered for this diagram.
		/// </summary>
		private static ToolboxItemFilterAttribute[] toolboxFilters = new ToolboxItemFilterAttribute[]{
			new ToolboxItemFilterAttribute("DLF1.1.0", ToolboxItemFilterType.Require)};

		#region Properties

		#region DomainClassId
		/// <summary>
		/// Diagram class id.
		/// </summary>
		public static readonly Guid DomainClassId = new Guid(0x53dd61ec, 0x3029, 0x4347, 0x8b, 0x31, 0xa1, 0x86, 0x90, 0x05, 0x9c, 0x88);
		#endregion

		#region ClassStyleSet

		// Cached style set for this class
		private static StyleSet classStyleSet;

		/// <summary>
		/// Gets the collection of style settings that the class exposes.
		/// </summary>
		protected override StyleSet ClassStyleSet
		{
			get
			{
				// The style set is static, so every DLF1Diagram shares one instance, built by
				// whichever diagram asks first. Concurrent first calls may each build one, and the
				// last assignment is kept.
				StyleSet styleSet = classStyleSet;
				if (styleSet == null)
				{
					classStyleSet = styleSet = this.CreateClassStyleSet();
				}
				return styleSet;
			}
		}

		#endregion

		#region ShapeFields

		private static IList<ShapeField> shapeFields;

		/// <summary>
		/// DiagramModel::ShapeFields implementation
		/// </summary>
		public override IList<ShapeField> ShapeFields
		{
			get
			{
				// The list is static and shared by all diagrams, built on first access. Concurrent
				// first calls may each build a list, and the last assignment is kept.
				IList<ShapeField> shapes = shapeFields;

				if (shapes == null)
				{
					shapeFields = shapes = this.CreateShapeFields();
				}

				return shapes;
			}
		}
		#endregion

		/// <summary>
		/// DomainModel::TargetToolboxItemFilterProperties implementation
		/// </summary>
		public override System.Collections.ICollection TargetToolboxItemFilterAttributes
		{
			get { return toolboxFilters; }
		}

		#region CompartmentItemsManagement

		private bool subscribedCompartmentItemsEvents;

		/// <summary>
		/// DomainModel::ShouldAutoPlaceChildShapes implementation.
		/// A diagram will auto-position any child shapes added, ignoring
		/// placement information from the file.
		/// </summary>
		public override bool ShouldAutoPlaceChildShapes
		{
			get
			{
				return true;
			}
		}
		#region SubscribeCompartmentItemsEvents
		/// <summary>
		/// Subscribes to element events in the store to drive diagram behavior related to CompartmentItems.
		/// </summary>
		public void SubscribeCompartmentItemsEvents()
		{
			// The flag makes repeated calls do nothing. Without it each handler would be
			// registered again and every store change would be processed twice. Nothing happens
			// while the diagram has no Store.
			if (subscribedCompartmentItemsEvents || Store == null)
			{
				return;
			}

			// The flag is set before the handlers are added, so a re-entrant call during
			// subscription returns early.
			subscribedCompartmentItemsEvents = true;
			Store.EventManagerDirectory.ElementAdded.Add(new EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
			Store.EventManagerDirectory.ElementDeleted.Add(new EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
			Store.EventManagerDirectory.ElementPropertyChanged.Add(new EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
			Store.EventManagerDirectory.RolePlayerChanged.Add(new EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
			Store.EventManagerDirectory.RolePlayerOrderChanged.Add(new EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
		}
		#endregion
		#region UnsubscribeCompartmentItemsEvents
		/// <summary>
		///  Handles unsubscribing for element events.  Listeners subscribed in <see cref="SubscribeCompartmentItemsEvents"/> are removed.
		/// </summary>
		public void UnsubscribeCompartmentItemsEvents()
		{
			if (subscribedCompartmentItemsEvents)
			{
				// Fresh delegates remove the earlier ones because delegate equality compares
				// target and method. Nothing is touched unless a subscription is recorded, so
				// calling this without a prior subscribe does nothing.
				Store.EventManagerDirectory.ElementAdded.Remove(new EventHandler<ElementAddedEventArgs>(CompartmentItemAdded));
				Store.EventManagerDirectory.ElementDeleted.Remove(new EventHandler<ElementDeletedEventArgs>(CompartmentItemDeleted));
				Store.EventManagerDirectory.ElementPropertyChanged.Remove(new EventHandler<ElementPropertyChangedEventArgs>(CompartmentItemPropertyChanged));
				Store.EventManagerDirectory.RolePlayerChanged.Remove(new EventHandler<RolePlayerChangedEventArgs>(CompartmentItemRolePlayerChanged));
				Store.EventManagerDirectory.RolePlayerOrderChanged.Remove(new EventHandler<RolePlayerOrderChangedEventArgs>(CompartmentItemRolePlayerOrderChanged));
				subscribedCompartmentItemsEvents = false;
			}
		}
		#endregion

		#region CompartmentItemAdded
		/// <summary>
		/// Handler for compartment item added. Drives autosizing for compartment items
		/// and special rule behavior when a attribute item is added.
		/// </summary>
		private void CompartmentItemAdded(object sender, ElementAddedEventArgs e)
		{
			// All five store event handlers pass repaintOnly as true, whereas the rule classes'
			// own overrides pass false.
			CompartmentItemAddRule.ElementAdded(e, true);
		}
		#endregion
		#region CompartmentItemDeleted
		/// <summary>
		/// Handler for compartment item deleted. Drives autosizing for compartment items.
		/// </summary>
		private void CompartmentItemDeleted(object sender, ElementDeletedEventArgs e)
		{
			CompartmentItemDeleteRule.ElementDeleted(e, true);
		}
		#endregion
		#region CompartmentItemPropertyChanged
		/// <summary>
		/// Handler for property changed. Drives autosizing for compartment items.
		/// </summary>
		private void CompartmentItemPropertyChanged(object sender, ElementPropertyChangedEventArgs e)
		{
			CompartmentItemChangeRule.ElementPropertyChanged(e, true);
		}
		#endregion
		#region CompartmentItemRolePlayerChanged
		/// <summary>
		/// Handler for compartment item role changed. Drives updating of linked
		/// shapes for compartment items.
		/// </summary>
		private void CompartmentItemRolePlayerChanged(object sender, RolePlayerChangedEventArgs e)
		{
			CompartmentItemRolePlayerChangeRule.RolePlayerChanged(e, true);
		}
		#endregion
		#region CompartmentItemRolePlayerOrderChanged
		/// <summary>
		/// Handler for compartment item role position changed. Drives updating of linked
		/// shapes for compartment item if the items are reordered.
		/// </summary>
		private void CompartmentItemRolePlayerOrderChanged(object sender, RolePlayerOrderChangedEventArgs e)
		{
			CompartmentItemRolePlayerPositionChangeRule.RolePlayerPositionChanged(e, true);
		}
		#endregion
		#endregion
		#endregion

		#region Overrides

		/// <summary>
		/// Override to specify if an element should have a shape in the diagram
		/// </summary>
		/// <param name="element">The element to be checked</param>
		/// <returns>True if the element should get a corresponding shape</returns>
		protected override bool ShouldAddShapeForElement(ModelElement element)
		{
			return true;
		}

		#region OnChildConfiguring
		/// <summary>
		/// Called when a new child shape is created.
		/// </summary>
		/// <param name="child">The new child.</param>
		/// <param name="createdDuringViewFixup">Whether the shape was created during view fixup, which happens
		/// when a file is loaded.</param>
		protected override void OnChildConfiguring(ShapeElement child, bool createdDuringViewFixup)
		{
			// Connectors are attached to their end shapes here. All other child shapes get the
			// base configuration.
			BinaryLinkShape connector = child as BinaryLinkShape;
			if (connector != null)
			{
				NodeShape sourceShape;
				NodeShape targetShape;

				// Find the ends, and connect the connector.
				this.GetSourceAndTargetForConnector(connector, out sourceShape, out targetShape);
				// The assert is compiled out of release builds. There, Connect receives a null end
				// when a linked element has no NodeShape on this diagram.
				Debug.Assert(sourceShape != null && targetShape != null, "Unable to find source and target shapes for connector.");

				connector.Connect(sourceShape, targetShape);
			}
			else
			{
				base.OnChildConfiguring(child, createdDuringViewFixup);
			}
		}
		#endregion // OnChildConfiguring
		#region GetSourceAndTargetForConnector
		/// <summary>
		/// Get the source and target shapes for a connector.
		/// A diagram will call this method on OnChildConfiguring when a connector without embedded shape layout information is added to
		/// the diagram.
		/// </summary>
		internal void GetSourceAndTargetForConnector(BinaryLinkShape connector, out global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape sourceShape, out global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape targetShape)
		{
			// Both outs start null, so both ends always come from GetEndShapesForConnector.
			sourceShape = null;
			targetShape = null;
			if (sourceShape == null || targetShape == null)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape[] connectedShapes = GetEndShapesForConnector(connector);
				if (sourceShape == null)
				{
					// Index 0 is the source and index 1 the target, matching the order of the
					// link's LinkedElements.
					sourceShape = connectedShapes[0];
				}
				if (targetShape == null)
				{
					targetShape = connectedShapes[1];
				}
			}
		}
		#endregion // GetSourceAndTargetForConnector.
		#region GetEndShapesForConnector
		/// <summary>
		/// Determines the end shapes for a connector in the absence of embedded shape layout.
		/// </summary>
		private global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape[] GetEndShapesForConnector(global::Microsoft.VisualStudio.Modeling.Diagrams.BinaryLinkShape connector)
		{
			// Ends come only from the connector's ElementLink. If there is no link, or the link
			// does not have exactly two linked elements, both entries stay null.
			global::Microsoft.VisualStudio.Modeling.ElementLink element = connector.ModelElement as global::Microsoft.VisualStudio.Modeling.ElementLink;
			global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape sourceShape = null;
			global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape targetShape = null;

			if (element != null)
			{
				ReadOnlyCollection<ModelElement> linkedElements = element.LinkedElements;
				if (linkedElements.Count == 2)
				{
					Diagram currentDiagram = Diagram;
					// The first NodeShape of the element that lies on this diagram wins. Shapes of
					// the same element on other diagrams are skipped.
					foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement pe in global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(linkedElements[0]))
					{
						global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape nodeShape = pe as global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape;
						if (nodeShape != null && nodeShape.Diagram == currentDiagram)
						{
							sourceShape = nodeShape;
							break;
						}
					}

					foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement pe in global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(linkedElements[1]))
					{
						global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape nodeShape = pe as global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape;
						if (nodeShape != null && nodeShape.Diagram == currentDiagram)
						{
							targetShape = nodeShape;
							break;
						}
					}
				}
			}
			// The result always has two entries, and either may be null.
			return new NodeShape[2] { sourceShape, targetShape };
		}
		#endregion

		#region CreateChildShape
		/// <summary>
		/// Called when a new child shape is created for an existing element.  This gives the diagram an
		/// opportunity to customize the type of shape that is created for an element.
		/// </summary>
		/// <param name="element">The element to represent with a shape.</param>
		/// <returns>A new shape to represent the element.  If the return value is null, then
		/// no shape should be displayed for the element.</returns>
		protected override ShapeElement CreateChildShape(ModelElement element)
		{
			// Groups and messages get node shapes set to their default size, and
			// GroupReferencesmessages links get a MessageConnector. Any other element falls
			// through to the base.
			if (element is Group)
			{
				GroupShape newShape = new GroupShape(this.Partition, new PropertyAssignment[0]);
				if (newShape != null) newShape.Size = newShape.DefaultSize;
				return newShape;
			}
			if (element is Message)
			{
				MessageShape newShape = new MessageShape(this.Partition, new PropertyAssignment[0]);
				if (newShape != null) newShape.Size = newShape.DefaultSize;
				return newShape;
			}
			if (element is GroupReferencesmessages)
			{
				return new MessageConnector(this.Partition, new PropertyAssignment[0]);
			}
			return base.CreateChildShape(element);
		}
		#endregion

		#region InitializeShapeFields
		/// <summary>
		/// Initializes the map of the shape decorators associated with diagram.
		/// </summary>
		/// <param name="shapeFields">The list of shape fields for the diagram to be populated.</param>
		protected override void InitializeShapeFields(IList<ShapeField> shapeFields)
		{
			base.InitializeShapeFields(shapeFields);
			// These are static events, so each handler runs for every GroupShape or MessageShape,
			// whichever diagram holds it. Each run of this method adds the handlers again.
			GroupShape.DecoratorsInitialized += GroupShapeDecoratorMap.OnDecoratorsInitialized;
			MessageShape.DecoratorsInitialized += MessageShapeDecoratorMap.OnDecoratorsInitialized;
		}
		#region GroupShapeDecoratorMap
		internal static class GroupShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Binds the shape's "NameDecorator" to Group.Name. The string must match the
				// decorator name the shape defines.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement element = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo namePropertyInfo = new AssociatedPropertyInfo(global::Almera.DLF1.Group.NameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(element.Decorators, "NameDecorator").AssociateValueWith(element.Store, namePropertyInfo);
			}
		}
		#endregion
		#region MessageShapeDecoratorMap
		internal static class MessageShapeDecoratorMap
		{
			public static void OnDecoratorsInitialized(object sender, EventArgs e)
			{
				// Binds the shape's "NameDecorator" to Message.Name. The string must match the
				// decorator name the shape defines.
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement element = (global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement)sender;
				global::Microsoft.VisualStudio.Modeling.Diagrams.AssociatedPropertyInfo namePropertyInfo = new AssociatedPropertyInfo(global::Almera.DLF1.Message.NameDomainPropertyId);
				global::Microsoft.VisualStudio.Modeling.Diagrams.ShapeElement.FindDecorator(element.Decorators, "NameDecorator").AssociateValueWith(element.Store, namePropertyInfo);
			}
		}
		#endregion
		#endregion
		#endregion

		#region Constructor, Load
		/// <summary>
		/// DomainModel .ctor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public DLF1Diagram(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// DomainModel .ctor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public DLF1Diagram(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region MouseActions

		/// <summary>
		/// Created on the first mouse enter while a MessageRelationship tool is selected, then
		/// reused. It is released in Dispose.
		/// </summary>
		private MessageRelationshipConnectAction messageRelationshipConnectAction;
		/// <summary>
		/// OnViewMouseEnter implementation
		/// </summary>
		/// <param name="pointArgs">Diagram point event args</param>
		public override void OnViewMouseEnter(DiagramPointEventArgs pointArgs)
		{
			if (pointArgs == null) throw new ArgumentNullException("pointArgs");

			DiagramView view = ActiveDiagramView;
			if (view != null)
			{
				MouseAction action = null;

				// Only a toolbox item carrying "MessageRelationship.1.0" activates the connect
				// action. Any other selection sets the active action to null.
				if (view.SelectedToolboxItemSupportsFilterString("MessageRelationship.1.0"))
				{
					if (messageRelationshipConnectAction == null)
					{
						messageRelationshipConnectAction = new MessageRelationshipConnectAction(this);
						// Subscribed once, since the action object is created once per diagram.
						messageRelationshipConnectAction.MouseActionDeactivated += new MouseAction.MouseActionDeactivatedEventHandler(OnConnectActionDeactivated);
					}

					action = messageRelationshipConnectAction;
				}
				else
				{
					action = null;
				}

				// The action is assigned only when it differs, so an action that is already active
				// is not reassigned on every mouse enter.
				if (pointArgs.DiagramClientView.ActiveMouseAction != action)
				{
					pointArgs.DiagramClientView.ActiveMouseAction = action;
				}
			}
		}

		/// <summary>
		/// Called from toolbox connect action
		/// Used to release the current diagram tool in the toolbox
		/// </summary>
		private void OnConnectActionDeactivated(object sender, DiagramEventArgs e)
		{
			DiagramView view = ActiveDiagramView;
			if (!((view == null) || (view.Toolbox == null)))
			{
				view.Toolbox.SelectedToolboxItemUsed();
			}
		}
		#endregion

		#region Clean up

		/// <summary>
		/// Dispose(bool disposing) executes in two distinct scenarios.
		/// If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
		/// If disposing equals false, the method has been called by the runtime from inside the finalizer and you should not reference other objects. Only unmanaged resources can be disposed.
		/// </summary>
		/// <param name="disposing">Indicates whether called via IDisposable.Dispose() or from the finalizer</param>
		protected override void Dispose(bool disposing)
		{
			// The finally block makes base.Dispose run even if disposing the action or
			// unsubscribing throws.
			try
			{
				if (disposing)
				{
					if (messageRelationshipConnectAction != null)
					{
						messageRelationshipConnectAction.Dispose();
						messageRelationshipConnectAction = null;
					}
					// This runs only on explicit disposal, because it reaches into Store. In the
					// finalizer path the handlers are left alone.
					UnsubscribeCompartmentItemsEvents();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion

	}
}
