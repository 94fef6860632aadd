/*
 * Defines the embedding relationship in which a Message owns any number of Fields and each Field
 * belongs to exactly one Message. The Field role is marked to propagate delete and copy, so an
 * embedded Field follows its Message when that Message is deleted or copied. Both ends are
 * identified by MessageDomainRoleId and FieldDomainRoleId, which every accessor and navigator
 * passes to DomainRoleInfo or LinkedElementCollection. The instance properties read or move the
 * ends of one link. The static helpers navigate from a Message (down to its Fields) or from a
 * Field (up to its owner). GetLinks and GetLink filter the result of GetLinksTofields by Field.
 */
namespace Almera.DLF1
{
	#region MessageHasfields link
	/// <summary>
	/// IsEmbedding=true makes this a parent-to-child relationship, unlike the plain reference from
	/// Group to Message. The Guid here matches DomainClassId: 0x0e84528f with its leading zero
	/// dropped in the hex literal.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("0e84528f-5b4b-4f73-b7b0-b111b65313ae")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.MessageHasfields.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.MessageHasfields.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainRelationship(IsEmbedding=true)]
	public class MessageHasfields : Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// MessageHasfields domain relationship id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0xe84528f, 0x5b4b, 0x4f73, 0xb7, 0xb0, 0xb1, 0x11, 0xb6, 0x53, 0x13, 0xae);
		#region Constructor, domain role and targets properties
		/// <summary>
		/// Deserialization constructor for MessageHasfields
		/// </summary>
		public MessageHasfields(global::Almera.DLF1.Message source, global::Almera.DLF1.Field target) : 
                base(((source != null) ? source.Partition : null),
					new Microsoft.VisualStudio.Modeling.RoleAssignment[] {
							new Microsoft.VisualStudio.Modeling.RoleAssignment(MessageHasfields.MessageDomainRoleId, source), 
							new Microsoft.VisualStudio.Modeling.RoleAssignment(MessageHasfields.FieldDomainRoleId, target)})
		{
		}
		/// <summary>
		/// Factory constructor for MessageHasfields
		/// </summary>
		public MessageHasfields(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
                base(((store != null) ? store.DefaultPartition : null),
					roleAssignments)
		{
		}
		/// <summary>
		/// Factory constructor for MessageHasfields
		/// </summary>
		public MessageHasfields(Microsoft.VisualStudio.Modeling.Store store, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
                base(((store != null) ? store.DefaultPartition : null),
					roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Factory constructor for MessageHasfields
		/// </summary>
		public MessageHasfields(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
                base(partition,
					roleAssignments)
		{
		}
		/// <summary>
		/// Factory constructor for MessageHasfields
		/// </summary>
		public MessageHasfields(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
                base(partition,
					roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain roles
		
		/// <summary>
		/// DomainRole Message
		/// </summary>
		public static readonly System.Guid MessageDomainRoleId = new System.Guid(0x15ed22ce, 0x55c5, 0x499c, 0x80, 0x3a, 0xe4, 0x16, 0x65, 0x76, 0xe3, 0x89);
		/// <summary>
		/// Source domain role relationship property accessor.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = "fields", PropertyDisplayNameKey = "Almera.DLF1.MessageHasfields/Message.PropertyDisplayName", Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("15ed22ce-55c5-499c-803a-e4166576e389")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.MessageHasfields/Message.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.MessageHasfields/Message.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public virtual global::Almera.DLF1.Message Message
		{
			// Debugger steps over this accessor.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the owning Message of this link. The direct cast throws for a player of
				// another type, and a null player passes through.
				return ((global::Almera.DLF1.Message)(Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, MessageHasfields.MessageDomainRoleId)));
			}
			// Attribute for the setter, which moves the link to another owner.
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Gives this existing link a new owning Message, which moves the Field under that
				// Message.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, MessageHasfields.MessageDomainRoleId, value);
			}
		}
		/// <summary>
		/// Targets domain role cross reference.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.Message GetMessage(global::Almera.DLF1.Field element)
		{

			// Starts from a Field and returns the element on the opposite side of the Field role,
			// that is, its owner. The as-cast gives null instead of throwing if that element is
			// not a Message.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, MessageHasfields.FieldDomainRoleId) as global::Almera.DLF1.Message;
		}
		/// <summary>
		/// Targets domain role cross reference.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static void SetMessage(global::Almera.DLF1.Field element, global::Almera.DLF1.Message newMessage)
		{
			// The Field role allows only one link, so this replaces the Field's owning Message
			// rather than giving it a second one.
			Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, MessageHasfields.FieldDomainRoleId, newMessage);
		}
		/// <summary>
		/// DomainRole Field
		/// </summary>
		public static readonly System.Guid FieldDomainRoleId = new System.Guid(0xb250cee1, 0x56a2, 0x4cb5, 0xb0, 0x6a, 0x3c, 0x10, 0x82, 0x04, 0xe7, 0xab);
		/// <summary>
		/// Target domain role relationship property accessor.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropagatesDelete=true, PropagatesCopy=true, PropertyName = "Message", PropertyDisplayNameKey = "Almera.DLF1.MessageHasfields/Field.PropertyDisplayName", Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("b250cee1-56a2-4cb5-b06a-3c108204e7ab")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.MessageHasfields/Field.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.MessageHasfields/Field.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public virtual global::Almera.DLF1.Field Field
		{
			// Debugger steps over this accessor too.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the embedded Field end of this link, using the same cast rule as the
				// Message getter.
				return ((global::Almera.DLF1.Field)(Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, MessageHasfields.FieldDomainRoleId)));
			}
			// Attribute for the setter of the Field end.
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Puts a different Field under this link's Message. The Message end is unchanged.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, MessageHasfields.FieldDomainRoleId, value);
			}
		}
		#endregion
		#region Helper methods
		/// <summary>
		/// Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Field> Getfields(global::Almera.DLF1.Message element)
		{
			// Wraps the Message with the Message role id, so enumerating the collection yields the
			// Fields the Message owns.
			return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Field>(element, MessageHasfields.MessageDomainRoleId);
		}
		/// <summary>
		/// Sources navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<Almera.DLF1.MessageHasfields> GetLinksTofields(global::Almera.DLF1.Message messageInstance)
		{
			// Returns the embedding links themselves, one per owned Field. GetLinks and GetLink
			// scan this list.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<Almera.DLF1.MessageHasfields>(messageInstance, MessageHasfields.MessageDomainRoleId);
		}
		/// <summary>
		/// Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static Almera.DLF1.MessageHasfields GetLinkToMessage(global::Almera.DLF1.Field fieldInstance)
		{
			// A Field has one owner (multiplicity One on the Field role), so this list should hold
			// at most one link.
			System.Collections.Generic.IList<Almera.DLF1.MessageHasfields> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<Almera.DLF1.MessageHasfields>(fieldInstance, MessageHasfields.FieldDomainRoleId);
			// Checked only in debug builds. In release the first of several links is returned
			// without any warning.
			System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of Field not obeyed.");
			// A Field that is not embedded in any Message gives null.
			if (links.Count == 0)
			{
				return null;
			}
			// The only owning link the multiplicity allows.
			return links[0];
		}
		/// <summary>
		/// Sources and Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<Almera.DLF1.MessageHasfields> GetLinks(global::Almera.DLF1.Message source, global::Almera.DLF1.Field target)
		{
			// Collects every link from source to target. Duplicate links between the pair would
			// each appear.
			System.Collections.Generic.List<Almera.DLF1.MessageHasfields> returnList = new System.Collections.Generic.List<Almera.DLF1.MessageHasfields>();
            // target has Equals called on it once per link, so a null target throws only when the
            // Message owns at least one Field. A Message with no links returns an empty
            // collection.
            foreach (Almera.DLF1.MessageHasfields link in GetLinksTofields(source))
                if (target.Equals(link.Field))
                    returnList.Add(link);
			// Read-only wrapper over a new list, so callers cannot add to it. The links inside are
			// still the store's elements.
			return returnList.AsReadOnly();
		}
		/// <summary>
		/// Sources and Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static Almera.DLF1.MessageHasfields GetLink(global::Almera.DLF1.Message source, global::Almera.DLF1.Field target)
		{
            // Same scan as GetLinks, but it returns on the first match in GetLinksTofields order.
            foreach (Almera.DLF1.MessageHasfields link in GetLinksTofields(source))
                if (target.Equals(link.Field))
                    return link;
			// Reached when source owns no link to target, including when source has no Fields.
			return null;
		}
		#endregion
	}
	#endregion
}
