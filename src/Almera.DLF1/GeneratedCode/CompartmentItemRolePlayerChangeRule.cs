/*
 * Updates message shapes when one end of a MessageHasfields link is moved to another element. It
 * works out which Message is affected from the role that changed, then rebuilds that message's
 * field compartment through the helpers of CompartmentItemAddRule.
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


    #region CompartmentItemRolePlayerChangeRule class
    
	/// <summary>
    /// Updates the appropriate compartment items when the element change.
    /// </summary>
    [RuleOn(typeof(MessageHasfields), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled=true)] // MessageShape.FieldCompartment
    internal sealed class CompartmentItemRolePlayerChangeRule : RolePlayerChangeRule
    {
        #region CompartmentItemRolePlayerChangeRule
        /// <summary>
        /// RolePlayerChanged
        /// </summary>
        public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
        {
            // Calls from the rule framework always rebuild; the overload with repaintOnly set only
            // invalidates.
            RolePlayerChanged(e, false);
        }

        /// <summary>
        /// RolePlayerChanged
        /// </summary>
        internal static void RolePlayerChanged(RolePlayerChangedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // IsAssignableFrom also accepts relationship classes derived from MessageHasfields;
            // every other relationship is ignored.
            if (typeof(MessageHasfields).IsAssignableFrom(e.DomainRelationship.ImplementationClass))
            {
                // When the source role changed, the link itself now names the new Message, so the
                // message is read from the link.
                if (e.DomainRole.IsSource)
                {
                    IEnumerable elements = CompartmentItemAddRule.GetMessageForMessageShapeFieldCompartmentFromLastLink((MessageHasfields)e.ElementLink);
                    CompartmentItemAddRule.UpdateCompartments(elements, typeof(MessageShape), "FieldCompartment", repaintOnly);
                }
                else
                {
                    // When the other role changed, the new role player is cast to Field and its
                    // own Message is used; a field without a message gives an empty list.
                    IEnumerable elements = CompartmentItemAddRule.GetMessageForMessageShapeFieldCompartment((Field)e.NewRolePlayer);
                    CompartmentItemAddRule.UpdateCompartments(elements, typeof(MessageShape), "FieldCompartment", repaintOnly);
                }
            }
        }
        #endregion
    }

    #endregion // CompartmentItemRolePlayerChangeRule class
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
