/*
 * Refreshes the field compartment of message shapes when a Field is renamed, so the shape shows
 * the new name. It reuses the lookup and update helpers of CompartmentItemAddRule.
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

    #region CompartmentItemChangeRule class

	/// <summary>
    /// Updates the appropriate compartment items when the element change.
    /// </summary>
    [RuleOn(typeof(Field), FireTime = TimeToFire.TopLevelCommit, InitiallyDisabled=true)] // Field.Name
    internal sealed class CompartmentItemChangeRule : ChangeRule
    {
        #region CompartmentItemChangeRule
        /// <summary>
        /// ElementPropertyChanged
        /// </summary>
        public override void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
        {
            // Called from the rule framework, this path always rebuilds the compartment rather
            // than only repainting it.
            ElementPropertyChanged(e, false);
        }

        /// <summary>
        /// ElementPropertyChanged
        /// </summary>
        internal static void ElementPropertyChanged(ElementPropertyChangedEventArgs e, bool repaintOnly)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Changes to any property other than Name are ignored. A Field with no Message yields
            // an empty list, so nothing is updated.
            if (e.ModelElement is Field && e.DomainProperty.Id == Field.NameDomainPropertyId)
            {
                // The renamed field's own Message picks the shape: renaming a field of message M
                // rebuilds only the FieldCompartment of M's shapes.
                IEnumerable elements = CompartmentItemAddRule.GetMessageForMessageShapeFieldCompartment((Field)e.ModelElement);
                CompartmentItemAddRule.UpdateCompartments(elements, typeof(MessageShape), "FieldCompartment", repaintOnly);
            }
        }
        #endregion
    }

    #endregion // CompartmentItemChangeRule class
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
