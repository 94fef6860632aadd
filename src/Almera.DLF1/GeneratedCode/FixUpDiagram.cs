namespace Almera.DLF1
{
	#pragma warning disable 105
	using System;
	using System.Collections.ObjectModel;
	using System.Diagnostics;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;

	#region FixUpDiagram class
    
	/// <summary>
	/// Fixes up the diagram in reaction to a new element being added to the model partition.
	/// The goal is to show the diagram element in each model diagram
	/// </summary>
	[RuleOn(typeof(Message), FireTime=TimeToFire.TopLevelCommit, Priority=300020, InitiallyDisabled=true)]
	[RuleOn(typeof(Group), FireTime=TimeToFire.TopLevelCommit, Priority=300020, InitiallyDisabled=true)]
	[RuleOn(typeof(GroupReferencesmessages), FireTime=TimeToFire.TopLevelCommit, Priority=300100, InitiallyDisabled=true)]
	internal sealed class FixUpDiagram : AddRule
	{
		#region AddRule Members
		/// <summary>
		/// Called when a new item has been added to the model.
		/// </summary>
		public override void ElementAdded(ElementAddedEventArgs e)
		{
			#region Check if Element is null
			// The rule is declared InitiallyDisabled, so this only runs once something has enabled
			// it in the store.
			if (e == null)
			{
				throw new ArgumentNullException("e");
			}
			#endregion
			//Gets the new element that was added
			ModelElement element = e.ModelElement;

			//This statement checks if the element has been deleted, if so, it returns
			if (element.IsDeleted)
			{
				return;
			}
			// Element types other than links, Message and Group leave this null, and nothing is
			// put on the diagram for them.
			ModelElement parentElement = null;
			if (element is ElementLink)
			{
				//gets the parent element for the relationship (Can happen if you Paste in a connection after deleting it)
				parentElement = GetParentForRelationship((ElementLink)element);
			}
			else if (element is Message)
			{
				//gets the parent element for Message
				parentElement = GetParentForMessage((Message)element);
			}
			else if (element is Group)
			{
				//gets the parent element for Group
				parentElement = GetParentForGroup((Group)element);
			}
			// A Message or Group with no DataLinkFormattingModel, or a link whose shapes cannot be
			// found, is not shown.
			if (parentElement != null)
			{
				//Show the element that was added on the diagram
				Diagram.FixUpDiagram(parentElement, element);
			}
		}
		#endregion

		#region Methods for getting the parent element for various shapes/connections
		#region GetParentForGroup
		/// <summary>
		/// Gets the GetParentForGroup
		/// </summary>
		/// <returns>The element that is the parent for the element</returns>
		public static DataLinkFormattingModel GetParentForGroup(Group  root)
		{
			return root.DataLinkFormattingModel;
		}
		#endregion

		#region GetParentForMessage
		/// <summary>
		/// Gets the GetParentForMessage
		/// </summary>
		/// <returns>The element that is the parent for the element</returns>
		public static DataLinkFormattingModel GetParentForMessage(Message  root)
		{
			return root.DataLinkFormattingModel;
		}
		#endregion

		#region GetParentForRelationship
		/// <summary>
		/// Gets the GetParentForRelationship
		/// </summary>
		/// <returns>The element that is the parent for the element</returns>
		private static ModelElement GetParentForRelationship(ElementLink elementLink)
		{
			ReadOnlyCollection<ModelElement> linkedElements = elementLink.LinkedElements;
			if(linkedElements.Count == 2) // This test needed when deleting links with single undo transaction
			{
				#region Find the common parent of the connected shapes
				ShapeElement shape1 = linkedElements[0] as ShapeElement;
				ShapeElement shape2 = linkedElements[1] as ShapeElement;

				// When a role player is a model element rather than a shape, its first shape
				// presentation stands in for it.
				if (shape1 == null)
				{
					LinkedElementCollection<PresentationElement> presentations = PresentationViewsSubject.GetPresentation(linkedElements[0]);
					foreach(PresentationElement element in presentations)
					{
						ShapeElement shape = element as ShapeElement;
						if (shape != null)
						{
							shape1 = shape;
							break;
						}
					}
				}
				if (shape2 == null)
				{
					LinkedElementCollection<PresentationElement> presentations = PresentationViewsSubject.GetPresentation(linkedElements[1]);
					foreach(PresentationElement element in presentations)
					{
						ShapeElement shape = element as ShapeElement;
						if (shape != null)
						{
							shape2 = shape;
							break;
						}
					}
				}
				if(null == shape1 || null == shape2)
				{
					Debug.Fail("Unable to find source and/or target shape for view fixup.");
					return null;
				}
				
				// The search starts from the parents, so a connection between two shapes inside
				// one swimlane is placed in that swimlane.
				ShapeElement p1 = shape1.ParentShape;
				ShapeElement p2 = shape2.ParentShape;

				// This walks p1 up until it is an ancestor of p2 or equal to it. For example, with
				// shape1 in swimlane S on diagram D and shape2 directly on D, p1 moves from S to D
				// and stops there.
				for (; p1 != p2 && p1 != null; p1 = p1.ParentShape)
				{
					ShapeElement tempP2 = p2;
					while (tempP2 != null && tempP2 != p1)
					{
						tempP2 = tempP2.ParentShape;
					}
					if (tempP2 == p1)
					{
						break;
					}
				}
				
				// The common parent is raised to the nearest Diagram or SwimlaneShape, because
				// only those give the model element that owns the connection.
				while(p1 != null && !(p1 is Diagram || p1 is SwimlaneShape))
				{
					p1 = p1.ParentShape;
				}
				
				Debug.Assert(p1 != null && p1.ModelElement != null, "Unable to find common parent for view fixup.");
				return p1.ModelElement;
				#endregion
			}
			return null;
		}
		#endregion

		#endregion
	}
	
	#endregion
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
