/*
 * Keeps the field compartment of message shapes in step with the model when a MessageHasfields
 * link is added. The rule resolves the link to its Message, finds every MessageShape presenting
 * that message, and rebuilds the shape's FieldCompartment. Its static helpers resolve a link or a
 * Field to its Message and then redraw or rebuild a named compartment. The change, delete,
 * role-player and position rules in this namespace reuse these helpers.
 */
namespace Almera.DLF1
{
	#pragma warning disable 105
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing.Drawing2D;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Microsoft.VisualStudio.Modeling;
    using Microsoft.VisualStudio.Modeling.Design;
    using Microsoft.VisualStudio.Modeling.Diagrams;
    using Microsoft.VisualStudio.Modeling.Shell;

    #region CompartmentItemAddRule class

	/// <summary>
    /// Fixes up the diagram in reaction to a new element being added to the model partition and shown on the diagram.
    /// </summary>
    [RuleOn(typeof(MessageHasfields), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled=true)] // MessageShape.FieldCompartment
    internal sealed class CompartmentItemAddRule : AddRule
    {
        #region CompartmentItemAddRule

        /// <summary>
        /// ElementAdded
        /// </summary>
        public override void ElementAdded(ElementAddedEventArgs e)
        {
            // The framework entry point always asks for a full rebuild; passing true instead only
            // invalidates the matching shapes.
            ElementAdded(e, false);
        }

        /// <summary>
        /// ElementAdded
        /// </summary>
        internal static void ElementAdded(ElementAddedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // The rule fires at top-level commit, so a link that was added and then deleted in the
            // same transaction arrives here already deleted and is ignored.
            if (e.ModelElement.IsDeleted)
            {
                return;
            }
            if (e.ModelElement is MessageHasfields)
            {
                IEnumerable elements = GetMessageForMessageShapeFieldCompartmentFromLastLink((MessageHasfields)e.ModelElement);
                UpdateCompartments(elements, typeof(MessageShape), "FieldCompartment", repaintOnly);
            }
        }

        internal static ICollection GetMessageForMessageShapeFieldCompartmentFromLastLink(MessageHasfields root)
		{
			Message result = root.Message;
			// A link with no Message gives an empty array, and UpdateCompartments then does
			// nothing.
			return (null != result) ? new ModelElement[]{result} : new ModelElement[0];
		}
        internal static ICollection GetMessageForMessageShapeFieldCompartment(Field root)
		{
			Message result = root.Message;
			return (null != result) ? new ModelElement[]{result} : new ModelElement[0];
		}
        internal static void UpdateCompartments(IEnumerable elements, Type shapeType, String compartmentName, bool repaintOnly)
		{
			foreach(ModelElement element in elements)
			{
				LinkedElementCollection<PresentationElement> presentationElements = PresentationViewsSubject.GetPresentation(element);
				foreach (PresentationElement presentationElement in presentationElements)
				{
					CompartmentShape compartmentShape = presentationElement as CompartmentShape;
					// IsAssignableFrom lets shapes derived from shapeType match as well;
					// connectors and other presentations that are not compartment shapes are
					// skipped.
					if (compartmentShape == null || !shapeType.IsAssignableFrom(compartmentShape.GetType()))
					{
						continue;
					}
					if(repaintOnly)
					{
						// Make sure the diagram updates the compartment info.
						compartmentShape.Invalidate();
					}
					else
					{
						CompartmentMapping[] mappings = compartmentShape.GetCompartmentMappings();
						for (int i = 0; i < mappings.Length; i++)
						{
							CompartmentMapping compartmentMapping = mappings[i];
							// Only the first mapping whose id equals compartmentName is rebuilt,
							// and the break stops the search there; if no mapping matches, the
							// shape is left unchanged.
							if (compartmentMapping.CompartmentId == compartmentName)
							{
								// Rebuild subshapes for compartment
								compartmentMapping.InitializeCompartmentShape(compartmentShape);
								break;
							}
						}
					}
				}
			}
		}
        #endregion
    }

    #endregion // CompartmentItemAddRule class
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
