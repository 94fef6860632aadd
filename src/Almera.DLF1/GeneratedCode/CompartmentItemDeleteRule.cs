/*
 * Rebuilds the field compartment of a message shape after a MessageHasfields link is deleted, so
 * the removed field no longer appears. The lookup and rebuild are delegated to the static helpers
 * of CompartmentItemAddRule.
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

	#region CompartmentItemDeleteRule class
    
	/// <summary>
    /// Fixes up the diagram in reaction to a element being deleted.  In most
	/// cases this will only be relationships.
    /// </summary>
    [RuleOn(typeof(MessageHasfields), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled=true)] // MessageShape.FieldCompartment
    internal sealed class CompartmentItemDeleteRule : DeleteRule
    {

        #region CompartmentItemDeleteRule
        /// <summary>
        /// ElementDeleted
        /// </summary>
        public override void ElementDeleted(ElementDeletedEventArgs e)
        {
            // The framework path requests a full rebuild; the repaintOnly overload lets other
            // callers only invalidate the shapes.
            ElementDeleted(e, false);
        }

        /// <summary>
        /// ElementDeleted
        /// </summary>
        internal static void ElementDeleted(ElementDeletedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Unlike the add rule, this rule has no IsDeleted check, because the link is expected
            // to be deleted here. Its Message is read from the deleted link, and if that is null
            // the empty array leaves every shape untouched.
            if (e.ModelElement is MessageHasfields)
            {
                ICollection elements = CompartmentItemAddRule.GetMessageForMessageShapeFieldCompartmentFromLastLink((MessageHasfields)e.ModelElement);
                CompartmentItemAddRule.UpdateCompartments(elements, typeof(MessageShape), "FieldCompartment", repaintOnly);
            }
        }
        #endregion
    }

    #endregion // CompartmentItemDeleteRule class
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
