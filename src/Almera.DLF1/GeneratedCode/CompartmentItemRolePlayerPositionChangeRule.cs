/*
 * Rebuilds a message shape's field compartment when the order of role players in a
 * MessageHasfields link changes, so the compartment lists the fields in their new order. The
 * lookup and the rebuild come from CompartmentItemAddRule.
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

	#region CompartmentItemRolePlayerPositionChangeRule class
    
	/// <summary>
    /// Fixes up the diagram in reaction to the ordering of the RolePlayer changing
    /// </summary>
    [RuleOn(typeof(MessageHasfields), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled=true)] // MessageShape.FieldCompartment
    internal sealed class CompartmentItemRolePlayerPositionChangeRule : RolePlayerPositionChangeRule
    {

        #region CompartmentItemRolePlayerPositionChangeRule
        /// <summary>
        /// RolePlayerPositionChanged
        /// </summary>
        public override void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e)
        {
            // The framework entry point always performs a full rebuild, not just an invalidate.
            RolePlayerPositionChanged(e, false);
        }

        /// <summary>
        /// RolePlayerPositionChanged
        /// </summary>
        internal static void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Only MessageHasfields links, or classes derived from it, are handled.
            if (typeof(MessageHasfields).IsAssignableFrom(e.DomainRelationship.ImplementationClass))
            {
                // The rebuild runs only when the counterpart role is not the source, which is the
                // case where the role player is cast to Field. When the counterpart is the source,
                // no shape is updated.
                if (!e.CounterpartDomainRole.IsSource)
                {
                    // The moved Field's Message identifies the shape; a field without a message
                    // gives an empty list and no update.
                    IEnumerable elements = CompartmentItemAddRule.GetMessageForMessageShapeFieldCompartment((Field)e.CounterpartRolePlayer);
                    CompartmentItemAddRule.UpdateCompartments(elements, typeof(MessageShape), "FieldCompartment", repaintOnly);
                }
            }
        }
        #endregion
    }

    #endregion // CompartmentItemRolePlayerPositionChangeRule class
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
