using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Almera.DLF1
{
	/// <summary>
	/// A Message. Message layouts can contain Fields.
	/// </summary>
	[ValidationState(ValidationState.Enabled)]
	[DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[DomainObjectId("666308bd-c526-4483-8d0a-8136b82960fc")]
	[CLSCompliant(true)]
	[DisplayNameResource("Almera.DLF1.Message.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Almera.DLF1.Message.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	public class Message : ModelElement
	{
		#region Constructor

		/// <summary>
		/// DomainModel .ctor.
		/// </summary>
		/// <param name="store">Store in which to create the instance.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Message(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this(store != null ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// DomainModel .ctor.
		/// </summary>
		/// <param name="partition">Partition where the element is to be created</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public Message(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion

		#region MessageId domain class id

		/// <summary>
		/// MessageId: DomainClass 
		/// (Id: 666308bd-c526-4483-8d0a-8136b82960fc).
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x666308bd, 0xc526, 0x4483, 0x8d, 0xa, 0x81, 0x36, 0xb8, 0x29, 0x60, 0xfc);
		#endregion

		#region Name domain property code



		#region Name domain property id
		/// <summary>
		/// Name: DomainProperty 
		/// (Id: cf2a06be-ee75-4e46-808b-6741f7be4ce4).
		/// </summary>
		/// <value>Value for the domain property Name as a System.String.</value>
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0xcf2a06be, 0xee75, 0x4e46, 0x80, 0x8b, 0x67, 0x41, 0xf7, 0xbe, 0x4c, 0xe4);
		#endregion

		#region Name domain property handler
		/// <summary>
		/// Name: DomainProperty 
		/// (Id: cf2a06be-ee75-4e46-808b-6741f7be4ce4).
		/// </summary>
		internal sealed class NamePropertyHandler : DomainPropertyValueHandler<Message, string>
		{
			/// <summary>
			/// Private constructor; the Instance property implements the singleton pattern for this class.
			/// </summary>
			private NamePropertyHandler()
				: base()
			{
			}

			/// <summary>
			/// DomainPropertyHandler.DomainPropertyId implementation.
			/// </summary>
			public sealed override Guid DomainPropertyId
			{
				[System.Diagnostics.DebuggerStepThrough]
				get
				{
					// Ties this handler to the Name property id declared above; the two must stay
					// in step.
					return NameDomainPropertyId;
				}
			}

			/// <summary>
			/// DomainPropertyHandler.GetValue implementation.
			/// </summary>
			public sealed override string GetValue(Message element)
			{
				// A null element is rejected before its storage field is read.
				if (element == null) { throw new global::System.ArgumentNullException("element"); }
				return element.namePropertyStorage;
			}

			/// <summary>
			/// DomainPropertyHandler.SetValue implementation.
			/// </summary>
			public sealed override void SetValue(Message element, string newValue)
			{
				// The same null check runs before GetValue so the exception names this call's
				// argument.
				if (element == null) { throw new global::System.ArgumentNullException("element"); }
				string oldValue = this.GetValue(element);
				// Notifications fire only on a real change; assigning an equal string, compared by
				// value, leaves storage untouched and raises neither ValueChanging nor
				// ValueChanged.
				if (newValue != oldValue)
				{
					// ValueChanging is raised before the field is written and ValueChanged after,
					// so listeners see the old value in storage first and the new one afterwards;
					// reordering these three lines would break that sequence.
					ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					ValueChanged(element, oldValue, newValue);
				}
			}

			/// <summary>
			/// This HandlerInstance implements the 'singleton' pattern.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();
		}
		#endregion

		#region Private field and PropertyAccess



		/// <summary>
		/// Starts as an empty string rather than null, so a new Message reads as an empty Name
		/// until one is assigned.
		/// </summary>
		private string namePropertyStorage = string.Empty;

		/// <summary>
		/// Returns a string representing the value of the Name domain property.
		/// </summary>
		/// <returns>A string representing the value of the Name domain property.</returns>
		[DomainObjectId("cf2a06be-ee75-4e46-808b-6741f7be4ce4")]
		[DisplayNameResource("Almera.DLF1.Message/Name.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[DescriptionResource("Almera.DLF1.Message/Name.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[ElementName]
		public global::System.String Name
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writes go through the shared handler so change notifications are raised, while
				// the getter reads the field directly; assigning namePropertyStorage elsewhere
				// would skip those notifications.
				global::Almera.DLF1.Message.NamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion


		#endregion

		#region Opposite Side Finder Properties
		// Opposite finder for DomainRole 'Message' in domain relationship 'DataLinkFormattingModelHasmessages'

		/// <summary>
		/// Gets or sets DataLinkFormattingModel in DataLinkFormattingModelHasmessages.
		/// </summary>
		public virtual global::Almera.DLF1.DataLinkFormattingModel DataLinkFormattingModel
        {
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The as-cast yields null when no link exists or the linked element is not a
				// DataLinkFormattingModel.
				return DomainRoleInfo.GetLinkedElement(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId) as global::Almera.DLF1.DataLinkFormattingModel;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId, value);
			}
		}
		// Opposite finder for DomainRole 'Message' in domain relationship 'GroupReferencesmessages'

		/// <summary>
		/// Gets or sets Group in GroupReferencesmessages.
		/// </summary>
		public virtual global::Almera.DLF1.Group Group
        {
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null here is what ValidateMultiplicity reports as a missing Group.
				return DomainRoleInfo.GetLinkedElement(this, global::Almera.DLF1.GroupReferencesmessages.MessageDomainRoleId) as global::Almera.DLF1.Group;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				DomainRoleInfo.SetLinkedElement(this, global::Almera.DLF1.GroupReferencesmessages.MessageDomainRoleId, value);
			}
		}
		// Opposite finder for DomainRole 'Message' in domain relationship 'MessageHasfields'

		/// <summary>
		/// Gets collection of Field in MessageHasfields.
		/// </summary>
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Field> fields
        {
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// A new collection object is built on every call over the MessageHasfields links,
				// so changes made through it affect the links themselves.
				return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Field>(this, global::Almera.DLF1.MessageHasfields.MessageDomainRoleId);
			}
		}
		#endregion

		#region MergeRelationships

		/// <summary>
		/// ModelElement::CanMerge override. Determines whether a potential merge element group defeats any
		/// rules concerned with relationships between this model element type and the types of elements in
		/// the potential merge element group. This function must also call the base implementation to ensure
		/// all relationships are checked.
		/// </summary>
		/// <param name="rootElement">The root of the merge tree.</param>
		/// <param name="elementGroupPrototype">A prototype of the potential merge.</param>
		/// <returns>True if the given merge is valid with respect to the relationship rules, base.CanMerge(rootElement, elementGroupPrototype) if a new relationship instance would be created, false otherwise.</returns>
		protected override bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");
			if (rootElement != null)
			{
				DomainClassInfo elementClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				// IsDerivedFrom also matches subclasses of Field, so any Field-derived root is
				// accepted here without consulting the base rules.
				if (elementClass.IsDerivedFrom(global::Almera.DLF1.Field.DomainClassId))
				{
					return true;
				}
			}
			// A null root, or a root that is not a Field, falls back to the base relationship
			// checks.
			return base.CanMerge(rootElement, elementGroupPrototype);
		}

		/// <summary>
		/// Merges the relationships that this model element type participates in with the other model element type using the given element group. 
		/// This function must also call the base implementation to ensure all relationships are merged.
		/// </summary>
		/// <param name="sourceElement">Element being merged.  This should be cast to the this model element type in order to get access to its relationships.</param>
		/// <param name="elementGroup">Element group with which to relate the model element.</param>
		protected override void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			global::Almera.DLF1.Field sourceAsfields = sourceElement as global::Almera.DLF1.Field;
			if (sourceAsfields != null)
			{
				// Adding to fields creates the MessageHasfields link; the early return keeps the
				// base merge from also relating the same element.
				this.fields.Add(sourceAsfields);
				return;
			}
			// Elements that are not Fields are left to the base implementation.
			base.MergeRelate(sourceElement, elementGroup);
		}

		/// <summary>
		/// Disconnects this element from the source element in a merge.
		/// </summary>
		protected override void MergeDisconnect(ModelElement sourceElement)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			global::Almera.DLF1.Field sourceAsfields = sourceElement as global::Almera.DLF1.Field;
			if (sourceAsfields != null)
			{
				// Every MessageHasfields link between this message and the field is deleted, not
				// just the first, so duplicate links are all removed.
				foreach (global::Almera.DLF1.MessageHasfields link in global::Almera.DLF1.MessageHasfields.GetLinks(this, sourceAsfields))
				{
					// Both role ids are passed to Delete along with the link.
					link.Delete(global::Almera.DLF1.MessageHasfields.MessageDomainRoleId, global::Almera.DLF1.MessageHasfields.FieldDomainRoleId);
				}
				return;
			}
			base.MergeDisconnect(sourceElement);
		}
		#endregion
		#region Validation code

		#region Validation methods
		/// <summary>
		/// Validate the element to enforce the multiplicity and other structural constraints
		/// </summary>
		/// <param name="context">Validation context</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1811:AvoidUncalledPrivateCode", Justification = "Called by the generated code.")]
		[ValidationMethod(
			  ValidationCategories.Open
			| ValidationCategories.Save
			| ValidationCategories.Menu)]
		private void ValidateMultiplicity(ValidationContext context)
		{
			// Validate incoming multiplicity for 'Message'
			if (this.Group == null) // Minimum multiplicity is 1.
				{
				// A message with no Group is logged as an error under code DSL0001 during Open,
				// Save and Menu validation; the message's Name fills the resource format string
				// alongside the literals "Message" and "Group".
				context.LogViolation(
					ViolationType.Error,
					String.Format(
						global::System.Globalization.CultureInfo.CurrentCulture,
						global::Almera.DLF1.DLF1DomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"),
						"Message",
						this.Name,
						"Group"), // Name of the missing link.
					"DSL0001",
					this);
			}
		}
		#endregion	// Validation methods

		#endregion Validation code
	}
}
