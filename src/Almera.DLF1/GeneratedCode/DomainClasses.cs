#pragma warning disable 1591

namespace Almera.DLF1
{
	#region Field

	/// <summary>
	/// DomainClass Field
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("9fde3e81-2e18-4d37-aaa8-8144436aadb7")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Field.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Field.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[global::System.Diagnostics.DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public class Field : Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor, domain properties

		#region Stored properties

		/// <summary>
		/// Strings start empty rather than null and the ints start at zero, so a new Field has From
		/// equal to To and passes ValidateFromTo.
		/// </summary>
		private string namePropertyStorage = string.Empty;
		private string typePropertyStorage = string.Empty;
		private int fromPropertyStorage;
		private int toPropertyStorage;
		#endregion // Stored properties

		#region Constructor

		/// <summary>
		/// DomainClass Field was defined with an explicit constructor.&lt;tag editable='false'&gt;The constructor signature matches the Microsoft created constructor imposed by inheritance, and you may append additional parameters, but do not change the order or types of the existing parameters.&lt;/tag&gt;
		/// </summary>
		/// <param name="store">Store in which this element is to be created</param>
		/// <param name="propertyAssignments">Optional property values to set</param>
		public Field(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null) ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// DomainClass Field was defined with an explicit constructor.&lt;tag editable='false'&gt;The constructor signature matches the Microsoft created constructor imposed by inheritance, and you may append additional parameters, but do not change the order or types of the existing parameters.&lt;/tag&gt;
		/// </summary>
		/// <param name="partition">Partition in which this element is to be created</param>
		/// <param name="propertyAssignments">Optional property values to set</param>
		public Field(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion // Constructor

		#region Domain Properties
		/// <summary>
		/// DomainClass Field.Name domain property.
		/// </summary>
		/// <remarks>
		/// If you need to monitor whenever this domain property is modified, you may use the attribute:
		/// 	<example><![CDATA[[SubscribeToDomainProperty(FieldMetaClass.Name, typeof(TestMessage), DomainPropertyNotificationType.Both)]]></example>
		/// and then implement the <see cref="FieldMetaClass.OnNameChanged(ModelElement, PropertyValueChangedEventArgs)"/> method to respond to the event.
		/// &lt;tag editable='false'&gt;You can target additional DomainProperty.Changing and DomainProperty.Changing events by overriding the <see cref="FieldMetaClass.OnDomainPropertyValueChanged(DomainPropertyInfo,ModelElement,PropertyValueChangedEventArgs)"/> or <see cref="FieldMetaClass.OnDomainPropertyValueChanging(DomainPropertyInfo,ModelElement,CancelableDomainPropertyValueChangingEventArgs)"/> method.&lt;/tag&gt;
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("e01d93cb-1e77-4bc8-9077-79f2eb3fa864")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Field/Name.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Field/Name.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.ElementName]
		public string Name
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writing through the handler raises ValueChanging and ValueChanged around the
				// change. Assigning namePropertyStorage directly would skip both.
				NamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// DomainClass Field.Type domain property.
		/// </summary>
		/// <remarks>
		/// If you need to monitor whenever this domain property is modified, you may use the attribute:
		/// 	<example><![CDATA[[SubscribeToDomainProperty(FieldMetaClass.Type, typeof(TestMessage), DomainPropertyNotificationType.Both)]]></example>
		/// and then implement the <see cref="FieldMetaClass.OnTypeChanged(ModelElement, PropertyValueChangedEventArgs)"/> method to respond to the event.
		/// &lt;tag editable='false'&gt;You can target additional DomainProperty.Changing and DomainProperty.Changing events by overriding the <see cref="FieldMetaClass.OnDomainPropertyValueChanged(DomainPropertyInfo,ModelElement,PropertyValueChangedEventArgs)"/> or <see cref="FieldMetaClass.OnDomainPropertyValueChanging(DomainPropertyInfo,ModelElement,CancelableDomainPropertyValueChangingEventArgs)"/> method.&lt;/tag&gt;
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("42692367-6da8-4104-b36a-c0e2e91d5878")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Field/Type.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Field/Type.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public string Type
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.typePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				TypePropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// DomainClass Field.From domain property.
		/// </summary>
		/// <remarks>
		/// If you need to monitor whenever this domain property is modified, you may use the attribute:
		/// 	<example><![CDATA[[SubscribeToDomainProperty(FieldMetaClass.From, typeof(TestMessage), DomainPropertyNotificationType.Both)]]></example>
		/// and then implement the <see cref="FieldMetaClass.OnFromChanged(ModelElement, PropertyValueChangedEventArgs)"/> method to respond to the event.
		/// &lt;tag editable='false'&gt;You can target additional DomainProperty.Changing and DomainProperty.Changing events by overriding the <see cref="FieldMetaClass.OnDomainPropertyValueChanged(DomainPropertyInfo,ModelElement,PropertyValueChangedEventArgs)"/> or <see cref="FieldMetaClass.OnDomainPropertyValueChanging(DomainPropertyInfo,ModelElement,CancelableDomainPropertyValueChangingEventArgs)"/> method.&lt;/tag&gt;
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("fd283d33-7895-4db5-a8d2-7cf92d72a143")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Field/From.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Field/From.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public int From
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.fromPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				FromPropertyHandler.Instance.SetValue(this, value);
			}
		}
		/// <summary>
		/// DomainClass Field.To domain property.
		/// </summary>
		/// <remarks>
		/// If you need to monitor whenever this domain property is modified, you may use the attribute:
		/// 	<example><![CDATA[[SubscribeToDomainProperty(FieldMetaClass.To, typeof(TestMessage), DomainPropertyNotificationType.Both)]]></example>
		/// and then implement the <see cref="FieldMetaClass.OnToChanged(ModelElement, PropertyValueChangedEventArgs)"/> method to respond to the event.
		/// &lt;tag editable='false'&gt;You can target additional DomainProperty.Changing and DomainProperty.Changing events by overriding the <see cref="FieldMetaClass.OnDomainPropertyValueChanged(DomainPropertyInfo,ModelElement,PropertyValueChangedEventArgs)"/> or <see cref="FieldMetaClass.OnDomainPropertyValueChanging(DomainPropertyInfo,ModelElement,CancelableDomainPropertyValueChangingEventArgs)"/> method.&lt;/tag&gt;
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("b572a2cc-179c-4769-b1fc-8979be950582")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Field/To.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Field/To.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public int To
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.toPropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				ToPropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion // Domain Properties

		#region Association Properties
		/// <summary>
		/// Message property accessor.
		/// </summary>
		/// <summary>Matching domain model relationship property: MessageHasfields.Message</summary>
		/// <summary>Domain relationship to Message which this Field participates in.</summary>
		/// <remarks>This is a reference property accessor to the <see cref="MessageHasfields"/> relationship.<p>This relationship's behavior is described in the help topic <topic href="DslDefinition/relationship.htm">Relationships</topic>.</p><p>You may also use the <see cref="MessageHasfields.GetMessage"/> static method.</p></remarks>
		public virtual global::Almera.DLF1.Message Message
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null when this Field has no MessageHasfields link, or when the linked element is
				// not a Message.
				return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Almera.DLF1.MessageHasfields.FieldDomainRoleId) as global::Almera.DLF1.Message;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Links through the Field role of MessageHasfields rather than through a stored
				// field, so the relationship is the only place this value lives.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Almera.DLF1.MessageHasfields.FieldDomainRoleId, value);
			}
		}
		#endregion // Association Properties
		#endregion // Constructor, domain properties

		#region Validation
		/// <summary>
		/// Called by the framework during validation, this method ensures "From" less than or equal to "To".
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Menu | Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open)]
		private void ValidateFromTo(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// Equal bounds pass: From 3, To 3 is valid, while From 5, To 2 logs "FromToError".
			// This check runs only for the Menu and Open validation categories.
			if (this.From > this.To) context.LogError("From must be less than or equals than To", "FromToError", this);
		}
		#endregion // Validation

		#region DomainClassId

		/// <summary>
		/// DomainClass Field domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x9fde3e81, 0x2e18, 0x4d37, 0xaa, 0xa8, 0x81, 0x44, 0x43, 0x6a, 0xad, 0xb7);

		/// <summary>
		/// Domain Property Name Guids
		/// </summary>
		// Domain properties
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0xe01d93cb, 0x1e77, 0x4bc8, 0x90, 0x77, 0x79, 0xf2, 0xeb, 0x3f, 0xa8, 0x64);
		/// <summary>
		/// Each Guid must match the DomainObjectId string on its property, e.g.
		/// "42692367-6da8-4104-b36a-c0e2e91d5878" for Type. Change both together or neither.
		/// </summary>
		public static readonly global::System.Guid TypeDomainPropertyId = new global::System.Guid(0x42692367, 0x6da8, 0x4104, 0xb3, 0x6a, 0xc0, 0xe2, 0xe9, 0x1d, 0x58, 0x78);
		public static readonly global::System.Guid FromDomainPropertyId = new global::System.Guid(0xfd283d33, 0x7895, 0x4db5, 0xa8, 0xd2, 0x7c, 0xf9, 0x2d, 0x72, 0xa1, 0x43);
		public static readonly global::System.Guid ToDomainPropertyId = new global::System.Guid(0xb572a2cc, 0x179c, 0x4769, 0xb1, 0xfc, 0x89, 0x79, 0xbe, 0x95, 0x05, 0x82);
		#endregion // DomainClassId

		#region ISerializable Implementation

		#region Fixup support
		#endregion // Fixup support
		#endregion // ISerializable Implementation
		#region Domain Property Value Handlers

		#region NamePropertyHandler

		/// <summary>
		/// Stateless singleton for Field.Name. The private constructor keeps Instance the only
		/// object, and every setter goes through it.
		/// </summary>
		internal sealed class NamePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Almera.DLF1.Field, string>
		{
			private NamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton value property handler for the Name domain property.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			/// <summary>
			/// Gets the Id of the underlying domain property (Field.Name).
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Field.NameDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the underlying domain property (Field.Name).
			/// </summary>
			public sealed override string GetValue(global::Almera.DLF1.Field element)
			{
				// A null element throws instead of yielding a default value, and this is the same
				// in every handler here.
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.namePropertyStorage;
			}
			/// <summary>
			/// Sets the value of the underlying domain property (Field.Name).
			/// </summary>
			public sealed override void SetValue(global::Almera.DLF1.Field element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				// An equal value does nothing and raises no events; the string comparison is
				// ordinal, and null versus empty counts as a change. ValueChanging runs before the
				// field is written and ValueChanged after, both given the old and new values.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region TypePropertyHandler

		internal sealed class TypePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Almera.DLF1.Field, string>
		{
			private TypePropertyHandler() { }

			/// <summary>
			/// Gets the singleton value property handler for the Type domain property.
			/// </summary>
			public static readonly TypePropertyHandler Instance = new TypePropertyHandler();

			/// <summary>
			/// Gets the Id of the underlying domain property (Field.Type).
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Field.TypeDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the underlying domain property (Field.Type).
			/// </summary>
			public sealed override string GetValue(global::Almera.DLF1.Field element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.typePropertyStorage;
			}
			/// <summary>
			/// Sets the value of the underlying domain property (Field.Type).
			/// </summary>
			public sealed override void SetValue(global::Almera.DLF1.Field element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				// Same no-op rule as Name: an equal Type raises no events, and null differs from
				// empty.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.typePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region FromPropertyHandler

		internal sealed class FromPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Almera.DLF1.Field, int>
		{
			private FromPropertyHandler() { }

			/// <summary>
			/// Gets the singleton value property handler for the From domain property.
			/// </summary>
			public static readonly FromPropertyHandler Instance = new FromPropertyHandler();

			/// <summary>
			/// Gets the Id of the underlying domain property (Field.From).
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Field.FromDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the underlying domain property (Field.From).
			/// </summary>
			public sealed override int GetValue(global::Almera.DLF1.Field element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.fromPropertyStorage;
			}
			/// <summary>
			/// Sets the value of the underlying domain property (Field.From).
			/// </summary>
			public sealed override void SetValue(global::Almera.DLF1.Field element, int newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				int oldValue = GetValue(element);
				// Integer values are compared by value; setting the current From again raises no
				// events.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.fromPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}

		#endregion

		#region ToPropertyHandler

		internal sealed class ToPropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Almera.DLF1.Field, int>
		{
			private ToPropertyHandler() { }

			/// <summary>
			/// Gets the singleton value property handler for the To domain property.
			/// </summary>
			public static readonly ToPropertyHandler Instance = new ToPropertyHandler();

			/// <summary>
			/// Gets the Id of the underlying domain property (Field.To).
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Field.ToDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the underlying domain property (Field.To).
			/// </summary>
			public sealed override int GetValue(global::Almera.DLF1.Field element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.toPropertyStorage;
			}
			/// <summary>
			/// Sets the value of the underlying domain property (Field.To).
			/// </summary>
			public sealed override void SetValue(global::Almera.DLF1.Field element, int newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				int oldValue = GetValue(element);
				// Same as From: only a real change to To fires ValueChanging and ValueChanged.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.toPropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // ToPropertyHandler

		#endregion // Domain Property Value Handlers
	}
	#endregion // Field

	/// <summary>
	/// A root domain element which is the main container for other visual elements.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("e6ab0fb9-9bf0-4d12-a7dc-86ca69c4e791")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.DataLinkFormattingModel.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.DataLinkFormattingModel.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[global::System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.Validation.ValidationState(Microsoft.VisualStudio.Modeling.Validation.ValidationState.Enabled)]
	public class DataLinkFormattingModel : Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor, domain properties

		#region Constructor

		/// <summary>
		/// DomainClass DataLinkFormattingModel was defined with an explicit constructor.&lt;tag editable='false'&gt;The constructor signature matches the Microsoft created constructor imposed by inheritance, and you may append additional parameters, but do not change the order or types of the existing parameters.&lt;/tag&gt;
		/// </summary>
		/// <param name="store">Store in which this element is to be created</param>
		/// <param name="propertyAssignments">Optional property values to set</param>
		public DataLinkFormattingModel(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null) ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// DomainClass DataLinkFormattingModel was defined with an explicit constructor.&lt;tag editable='false'&gt;The constructor signature matches the Microsoft created constructor imposed by inheritance, and you may append additional parameters, but do not change the order or types of the existing parameters.&lt;/tag&gt;
		/// </summary>
		/// <param name="partition">Partition in which this element is to be created</param>
		/// <param name="propertyAssignments">Optional property values to set</param>
		public DataLinkFormattingModel(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			
		}

		#endregion // Constructor

		#region Association Properties
		/// <summary>
		/// groups collection accessor.
		/// </summary>
		/// <summary>Matching domain model relationship property: DataLinkFormattingModelHasgroups.groups</summary>
		/// <summary>Domain relationship to Groups which this DataLinkFormattingModel participates in through the <see cref="DataLinkFormattingModelHasgroups"/> domain relationship.</summary>
		/// <remarks>You may also use the <b>GetAllDataLinkFormattingModelHasgroupsLinks</b> method, passing it this DataLinkFormattingModel, to
		/// get the ElementLink objects associating this DataLinkFormattingModel to all matching Groups targets.</remarks>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "groups")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Group> groups
		{
			// A new collection object is built on every access over the model's role in
			// DataLinkFormattingModelHasgroups. Reuse one instance when adding many groups in a
			// loop.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Group>(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId);
			}
		}

		/// <summary>
		/// messages collection accessor.
		/// </summary>
		/// <summary>Matching domain model relationship property: DataLinkFormattingModelHasmessages.messages</summary>
		/// <summary>Domain relationship to Messages which this DataLinkFormattingModel participates in through the <see cref="DataLinkFormattingModelHasmessages"/> domain relationship.</summary>
		/// <remarks>You may also use the <b>GetAllDataLinkFormattingModelHasmessagesLinks</b> method, passing it this DataLinkFormattingModel, to
		/// get the ElementLink objects associating this DataLinkFormattingModel to all matching Messages targets.</remarks>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "messages")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message> messages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Like groups, a fresh collection over DataLinkFormattingModelHasmessages on each
				// access; MergeRelate adds merged messages through it.
				return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message>(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId);
			}
		}
		#endregion // Association Properties
		#endregion // Constructor, domain properties

		#region CustomMerge

		/// <summary>
		/// Called during Merge of a ModelElement with this ModelElement as the merge root.
		/// </summary>
		/// <param name="rootElement">The root element of the proto-element hierarchy being merged</param>
		/// <param name="elementGroupPrototype">An ElementGroupPrototype containing rootElement, and all
		/// proto-elements related to it through embedding relationships, that should all be merged with this
		/// ModelElement.</param>
		/// <returns>true to indicate that this ModelElement is engaging in custom merging for the indicated
		/// hierarchy of proto-elements</returns>
		protected override bool CanMerge(global::Microsoft.VisualStudio.Modeling.ProtoElementBase rootElement, global::Microsoft.VisualStudio.Modeling.ElementGroupPrototype elementGroupPrototype)
		{
			if (elementGroupPrototype == null) throw new global::System.ArgumentNullException("elementGroupPrototype");
			if (rootElement != null)
			{
				// Message and Group roots are accepted, including classes derived from them. Any
				// other class, or a null root, is left to the base. A null prototype throws even
				// when the root is null.
				global::Microsoft.VisualStudio.Modeling.DomainClassInfo rootElementDomainClass = this.Partition.DomainDataDirectory.GetDomainClass(rootElement.DomainClassId);
				if (rootElementDomainClass.IsDerivedFrom(global::Almera.DLF1.Message.DomainClassId))
				{
					return true;
				}
				if (rootElementDomainClass.IsDerivedFrom(global::Almera.DLF1.Group.DomainClassId))
				{
					return true;
				}
			}
			return base.CanMerge(rootElement, elementGroupPrototype);
		}
		/// <summary>
		/// Creates an appropriate relationship between this ModelElement and a ModelElement that
		/// was merged into the Partition. This method is called for each element that was created as a result of the merge, and is related to
		/// the merge root.
		/// </summary>
		/// <param name="sourceElement">An element that was merged into the parent Partition. Guaranteed not to be null.</param>
		/// <param name="elementGroup">The ElementGroup containing sourceElement and its associated ModelElements (merged in via an embedding relationship). Can be ignored in cases where recreating associated ModelElements is not required.</param>
		protected override void MergeRelate(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement, global::Microsoft.VisualStudio.Modeling.ElementGroup elementGroup)
		{
			if (sourceElement == null) throw new global::System.ArgumentNullException("sourceElement");
			// Message is checked before Group, and each branch returns after adding, so an element
			// gets one link from this model at most per call. An element of neither class falls
			// through to the base.
			global::Almera.DLF1.Message sourceAsMessage = sourceElement as global::Almera.DLF1.Message;
			if (sourceAsMessage != null)
			{
				this.messages.Add(sourceAsMessage);
				return;
			}
			global::Almera.DLF1.Group sourceAsGroup = sourceElement as global::Almera.DLF1.Group;
			if (sourceAsGroup != null)
			{
				this.groups.Add(sourceAsGroup);
				return;
			}
			base.MergeRelate(sourceElement, elementGroup);
		}
		/// <summary>
		/// Removes all relationships between this ModelElement and the given ModelElement. This method is called for each
		/// element that was created as a result of the merge, and is related to this merge root.
		/// </summary>
		/// <param name="sourceElement">An element that is being merged (as a result of an embedding
		/// relationship with the other merge root). Guaranteed not to be null.</param>
		protected override void MergeDisconnect(global::Microsoft.VisualStudio.Modeling.ModelElement sourceElement)
		{
			if (sourceElement == null) throw new global::System.ArgumentNullException("sourceElement");
			global::Almera.DLF1.Message sourceAsMessage = sourceElement as global::Almera.DLF1.Message;
			if (sourceAsMessage != null)
			{
				// Every link between this model and the message is deleted, so duplicate links are
				// removed too. If there are none, nothing changes, but the method still returns
				// without calling the base.
				foreach (global::Almera.DLF1.DataLinkFormattingModelHasmessages link in global::Almera.DLF1.DataLinkFormattingModelHasmessages.GetLinks(this, sourceAsMessage))
				{
					link.Delete(global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId,
						global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId);
				}
				return;
			}
			global::Almera.DLF1.Group sourceAsGroup = sourceElement as global::Almera.DLF1.Group;
			if (sourceAsGroup != null)
			{
				// Same as for messages: all group links to this element are deleted, and the base
				// is not consulted for a Group.
				foreach (global::Almera.DLF1.DataLinkFormattingModelHasgroups link in global::Almera.DLF1.DataLinkFormattingModelHasgroups.GetLinks(this, sourceAsGroup))
				{
					link.Delete(global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId,
						global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId);
				}
				return;
			}
			base.MergeDisconnect(sourceElement);
		}

		#endregion // CustomMerge
		#region Validation
		/// <summary>
		/// Called by the framework when elements are merged to check whether any monikers
		/// have collided with existing elements.
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.Validation.ValidationMethod(global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Open | global::Microsoft.VisualStudio.Modeling.Validation.ValidationCategories.Load)]
		private void ValidateMonikerAmbiguity(global::Microsoft.VisualStudio.Modeling.Validation.ValidationContext context)
		{
			// Resolvers are keyed by domain model Id. An element whose model has no resolver, or
			// one that is not a SimpleMonikerResolver, is not checked. This runs for the Open and
			// Load categories.
			System.Collections.Generic.IDictionary<System.Guid, Microsoft.VisualStudio.Modeling.IMonikerResolver> monikerResolvers = global::Almera.DLF1.DLF1SerializationHelper.Instance.GetMonikerResolvers(this.Store);
			// Re-seed all of the moniker resolvers with the elements in the Dsl partition
			foreach (Microsoft.VisualStudio.Modeling.ModelElement element in this.Store.ElementDirectory.AllElements)
			{
				System.Guid resolverId = element.GetDomainClass().DomainModel.Id;
				Microsoft.VisualStudio.Modeling.IMonikerResolver resolver = null;
				if (monikerResolvers.TryGetValue(resolverId, out resolver) && resolver != null)
				{
					Microsoft.VisualStudio.Modeling.SimpleMonikerResolver smr = resolver as Microsoft.VisualStudio.Modeling.SimpleMonikerResolver;
					if (smr != null)
					{
						try
						{
							smr.ProcessAddedElement(element);
						}
						catch (Microsoft.VisualStudio.Modeling.AmbiguousMonikerException ex)
						{
							// Each collision logs one error naming the moniker and both elements,
							// then the loop goes on, so every collision in the store is reported,
							// not only the first.
							context.LogError(
								string.Format(
									System.Globalization.CultureInfo.CurrentCulture,
									global::Almera.DLF1.DLF1DomainModel.SingletonResourceManager.GetString("AmbiguousMoniker"),
									ex.Moniker,
									Microsoft.VisualStudio.Modeling.SerializationUtilities.GetElementName(element),
									Microsoft.VisualStudio.Modeling.SerializationUtilities.GetElementName(ex.Element)),
								"AmbiguousMoniker",
								this,
								ex.Element);
						}
					}
				}
			}

			// Cleanup, as we're creating simplemonikerresolvers that are not used by the serializer.
			foreach (Microsoft.VisualStudio.Modeling.IMonikerResolver r in monikerResolvers.Values)
			{
				// Only SimpleMonikerResolver instances are disposed; others are just dropped by
				// the Clear below.
				Microsoft.VisualStudio.Modeling.SimpleMonikerResolver smr = r as Microsoft.VisualStudio.Modeling.SimpleMonikerResolver;
				if (smr != null)
					smr.Dispose();
			}
			// Emptying the dictionary means the resolvers used here are not left reachable through
			// it after validation.
			monikerResolvers.Clear();
		}
		#endregion // Validation

		#region DomainClassId

		/// <summary>
		/// DomainClass DataLinkFormattingModel domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xe6ab0fb9, 0x9bf0, 0x4d12, 0xa7, 0xdc, 0x86, 0xca, 0x69, 0xc4, 0xe7, 0x91);

		#endregion // DomainClassId

		#region ISerializable Implementation

		#region Fixup support
		#endregion // Fixup support
		#endregion // ISerializable Implementation
	}
	#region Group

	/// <summary>
	/// DomainClass Group
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("f5f8b553-353e-4dbb-ad5f-470c7ba1eaca")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Group.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Group.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[global::System.Diagnostics.DebuggerDisplay("{GetType().Name,nq} (Name = {namePropertyStorage})")]
	[global::System.CLSCompliant(true)]
	public class Group : Microsoft.VisualStudio.Modeling.ModelElement
	{
		#region Constructor, domain properties

		#region Stored properties

		/// <summary>
		/// Starts empty, not null, so a new Group's name is never null until something assigns
		/// null.
		/// </summary>
		private string namePropertyStorage = string.Empty;
		#endregion // Stored properties

		#region Constructor

		/// <summary>
		/// DomainClass Group was defined with an explicit constructor.&lt;tag editable='false'&gt;The constructor signature matches the Microsoft created constructor imposed by inheritance, and you may append additional parameters, but do not change the order or types of the existing parameters.&lt;/tag&gt;
		/// </summary>
		/// <param name="store">Store in which this element is to be created</param>
		/// <param name="propertyAssignments">Optional property values to set</param>
		public Group(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null) ? store.DefaultPartition : null, propertyAssignments)
		{
		}

		/// <summary>
		/// DomainClass Group was defined with an explicit constructor.&lt;tag editable='false'&gt;The constructor signature matches the Microsoft created constructor imposed by inheritance, and you may append additional parameters, but do not change the order or types of the existing parameters.&lt;/tag&gt;
		/// </summary>
		/// <param name="partition">Partition in which this element is to be created</param>
		/// <param name="propertyAssignments">Optional property values to set</param>
		public Group(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}
		#endregion // Constructor

		#region Domain Properties
		/// <summary>
		/// DomainClass Group.Name domain property.
		/// </summary>
		/// <remarks>
		/// If you need to monitor whenever this domain property is modified, you may use the attribute:
		/// 	<example><![CDATA[[SubscribeToDomainProperty(GroupMetaClass.Name, typeof(TestMessage), DomainPropertyNotificationType.Both)]]></example>
		/// and then implement the <see cref="GroupMetaClass.OnNameChanged(ModelElement, PropertyValueChangedEventArgs)"/> method to respond to the event.
		/// &lt;tag editable='false'&gt;You can target additional DomainProperty.Changing and DomainProperty.Changing events by overriding the <see cref="GroupMetaClass.OnDomainPropertyValueChanged(DomainPropertyInfo,ModelElement,PropertyValueChangedEventArgs)"/> or <see cref="GroupMetaClass.OnDomainPropertyValueChanging(DomainPropertyInfo,ModelElement,CancelableDomainPropertyValueChangingEventArgs)"/> method.&lt;/tag&gt;
		/// </remarks>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("69ab0bf7-4ee5-4c4a-b222-874dfaa4f0c9")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.Group/Name.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.Group/Name.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.ElementName]
		public string Name
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.namePropertyStorage;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Writing through the handler raises change events; assigning namePropertyStorage
				// directly would not.
				NamePropertyHandler.Instance.SetValue(this, value);
			}
		}
		#endregion // Domain Properties

		#region Association Properties
		/// <summary>
		/// DataLinkFormattingModel property accessor.
		/// </summary>
		/// <summary>Matching domain model relationship property: DataLinkFormattingModelHasgroups.DataLinkFormattingModel</summary>
		/// <summary>Domain relationship to DataLinkFormattingModel which this Group participates in.</summary>
		/// <remarks>This is a reference property accessor to the <see cref="DataLinkFormattingModelHasgroups"/> relationship.<p>This relationship's behavior is described in the help topic <topic href="DslDefinition/relationship.htm">Relationships</topic>.</p><p>You may also use the <see cref="DataLinkFormattingModelHasgroups.GetDataLinkFormattingModel"/> static method.</p></remarks>
		public virtual global::Almera.DLF1.DataLinkFormattingModel DataLinkFormattingModel
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Null when the group is not linked to a model through
				// DataLinkFormattingModelHasgroups.
				return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId) as global::Almera.DLF1.DataLinkFormattingModel;
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Sets the model through the Group role of DataLinkFormattingModelHasgroups;
				// passing null targets that same role.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId, value);
			}
		}

		/// <summary>
		/// messages collection accessor.
		/// </summary>
		/// <summary>Matching domain model relationship property: GroupReferencesmessages.messages</summary>
		/// <summary>Domain relationship to Messages which this Group participates in through the <see cref="GroupReferencesmessages"/> domain relationship.</summary>
		/// <remarks>You may also use the <b>GetAllGroupReferencesmessagesLinks</b> method, passing it this Group, to
		/// get the ElementLink objects associating this Group to all matching Messages targets.</remarks>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "messages")]
		public virtual global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message> messages
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Uses GroupReferencesmessages, a different relationship from
				// DataLinkFormattingModel.messages, so the two collections are kept apart.
				return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message>(this, global::Almera.DLF1.GroupReferencesmessages.GroupDomainRoleId);
			}
		}
		#endregion // Association Properties
		#endregion // Constructor, domain properties

		#region DomainClassId

		/// <summary>
		/// DomainClass Group domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xf5f8b553, 0x353e, 0x4dbb, 0xad, 0x5f, 0x47, 0x0c, 0x7b, 0xa1, 0xea, 0xca);

		/// <summary>
		/// Domain Property Name Guids
		/// </summary>
		// Domain properties
		public static readonly global::System.Guid NameDomainPropertyId = new global::System.Guid(0x69ab0bf7, 0x4ee5, 0x4c4a, 0xb2, 0x22, 0x87, 0x4d, 0xfa, 0xa4, 0xf0, 0xc9);
		#endregion // DomainClassId

		#region ISerializable Implementation

		#region Fixup support
		#endregion // Fixup support
		#endregion // ISerializable Implementation
		#region Domain Property Value Handlers

		#region NamePropertyHandler

		/// <summary>
		/// Separate from Field.NamePropertyHandler. It keeps the same rules: null element throws,
		/// equal values raise no events, Changing comes before the write and Changed after.
		/// </summary>
		internal sealed class NamePropertyHandler : Microsoft.VisualStudio.Modeling.DomainPropertyValueHandler<global::Almera.DLF1.Group, string>
		{
			private NamePropertyHandler() { }

			/// <summary>
			/// Gets the singleton value property handler for the Name domain property.
			/// </summary>
			public static readonly NamePropertyHandler Instance = new NamePropertyHandler();

			/// <summary>
			/// Gets the Id of the underlying domain property (Group.Name).
			/// </summary>
			public sealed override global::System.Guid DomainPropertyId
			{
				[global::System.Diagnostics.DebuggerStepThrough]
				get { return Group.NameDomainPropertyId; }
			}

			/// <summary>
			/// Gets the value of the underlying domain property (Group.Name).
			/// </summary>
			public sealed override string GetValue(global::Almera.DLF1.Group element)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				return element.namePropertyStorage;
			}
			/// <summary>
			/// Sets the value of the underlying domain property (Group.Name).
			/// </summary>
			public sealed override void SetValue(global::Almera.DLF1.Group element, string newValue)
			{
				if (element == null) throw new global::System.ArgumentNullException("element");
				string oldValue = GetValue(element);
				// Ordinal comparison: "a" and "A" differ, and null differs from empty, so either
				// raises events.
				if (newValue != oldValue)
				{
					this.ValueChanging(element, oldValue, newValue);
					element.namePropertyStorage = newValue;
					this.ValueChanged(element, oldValue, newValue);
				}
			}
		}
		#endregion // NamePropertyHandler

		#endregion // Domain Property Value Handlers
	}
	#endregion // Group
}
#pragma warning restore 1591
