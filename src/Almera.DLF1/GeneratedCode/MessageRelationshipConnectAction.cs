namespace Almera.DLF1
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region MessageRelationshipConnectAction

	/// <summary>
	/// Connect action of the Message Relationship toolbox item: drags a GroupReferencesmessages link
	/// from a GroupShape to a MessageShape.
	/// </summary>
	internal class MessageRelationshipConnectAction : ConnectAction
	{
		/// <summary>
		/// Created on the first request and then reused, so every source and target pair gets the
		/// same array.
		/// </summary>
		private ConnectionType[] connectionTypes;

		/// <summary>
		/// Constructs a new MessageRelationshipConnectAction for the given Diagram.
		/// </summary>
		public MessageRelationshipConnectAction(Diagram diagram)
			: base(diagram, true)
		{
		}

		/// <summary>
		/// Returns the MessageRelationshipConnectionType associated with this action.
		/// </summary>
		protected override ConnectionType[] GetConnectionTypes(ShapeElement sourceShapeElement, ShapeElement targetShapeElement)
		{
			if (this.connectionTypes == null)
			{
				// A single connection type is offered whatever shapes are involved; all filtering
				// happens in GroupReferencesmessagesBuilder.
				this.connectionTypes = new ConnectionType[] { new MessageRelationshipConnectionType() };
			}
			return this.connectionTypes;
		}
	}
	#endregion

	#region MessageRelationshipConnectionType

	/// <summary>
	/// Connection type of the Message Relationship tool: asks GroupReferencesmessagesBuilder whether the
	/// shapes' elements can be connected, and connects them through it.
	/// </summary>
	public class MessageRelationshipConnectionType : ConnectionType
	{
		/// <summary>
		/// Called by the base ConnectAction to determine if the given shapes can be connected.
		/// </summary>
		/// <param name="sourceShapeElement">The source shape.</param>
		/// <param name="targetShapeElement">The target shape, null while only the source is known.</param>
		/// <param name="connectionWarning">A warning to show to the user.</param>
		public override bool CanCreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, ref string connectionWarning)
		{
			if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
			ModelElement sourceElement = sourceShapeElement.ModelElement;
			// While the drag has only a source, only the source element is checked. Once a target
			// exists, the pair is checked together.
			if (targetShapeElement == null)
			{
				return GroupReferencesmessagesBuilder.CanAcceptSource(sourceElement);
			}
			return GroupReferencesmessagesBuilder.CanAcceptSourceAndTarget(sourceElement, targetShapeElement.ModelElement);
		}

		/// <summary>
		/// Called by the base ConnectAction to create the underlying relationship between the shapes' elements.
		/// </summary>
		public override void CreateConnection(ShapeElement sourceShapeElement, ShapeElement targetShapeElement, PaintFeedbackArgs paintFeedbackArgs)
		{
			if (sourceShapeElement == null) throw new ArgumentNullException("sourceShapeElement");
			if (targetShapeElement == null) throw new ArgumentNullException("targetShapeElement");
			ModelElement sourceElement = sourceShapeElement.ModelElement;
			ModelElement targetElement = targetShapeElement.ModelElement;
			// Checked again when the connection is made. A refusal here breaks the agreement with
			// CanCreateConnection, so debug builds fail an assertion and every build throws.
			if (GroupReferencesmessagesBuilder.CanAcceptSourceAndTarget(sourceElement, targetElement))
			{
				GroupReferencesmessagesBuilder.Connect(sourceElement, targetElement);
			}
			else
			{
				global::System.Diagnostics.Debug.Fail("Having agreed that the connection can be accepted we should never fail to make one.");
				throw new InvalidOperationException();
			}
		}
	}
	#endregion
}
