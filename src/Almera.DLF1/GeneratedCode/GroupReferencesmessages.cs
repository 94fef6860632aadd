/*
 * Defines the relationship that links each Message to exactly one Group, while a Group can point
 * to any number of Messages. Each link is an ElementLink in the modeling store with two ends,
 * identified by GroupDomainRoleId and MessageDomainRoleId. Every accessor and navigator reaches
 * the store through DomainRoleInfo or LinkedElementCollection using one of these ids, so the Guid
 * fields must equal the ones in the DomainObjectId attributes. The Group and Message properties
 * read or move the ends of one link instance. The static helpers start from an element instead:
 * from a Group they walk the Group role, and from a Message they walk the Message role. GetLinks
 * and GetLink reuse GetLinksTomessages and filter its result by target.
 */
namespace Almera.DLF1
{
	#region GroupReferencesmessages link
	/// <summary>
	/// The relationship is not marked as embedding, so a Group refers to its Messages without
	/// owning them. This attribute's Guid is the same value that DomainClassId builds from its
	/// parts: 0x9d17cd66, 0x6a3d, 0x4d67, then the bytes ab 46 2b 7b 16 9f d7 94.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.DomainObjectId("9d17cd66-6a3d-4d67-ab46-2b7b169fd794")]
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.GroupReferencesmessages.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.GroupReferencesmessages.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainRelationship()]
	public class GroupReferencesmessages : Microsoft.VisualStudio.Modeling.ElementLink
	{
		/// <summary>
		/// GroupReferencesmessages domain relationship id.
		/// </summary>
		public static readonly new System.Guid DomainClassId = new System.Guid(0x9d17cd66, 0x6a3d, 0x4d67, 0xab, 0x46, 0x2b, 0x7b, 0x16, 0x9f, 0xd7, 0x94);
		#region Constructor, domain role and targets properties
		/// <summary>
		/// Deserialization constructor for GroupReferencesmessages
		/// </summary>
		public GroupReferencesmessages(global::Almera.DLF1.Group source, global::Almera.DLF1.Message target) : 
                base(((source != null) ? source.Partition : null),
					new Microsoft.VisualStudio.Modeling.RoleAssignment[] {
							new Microsoft.VisualStudio.Modeling.RoleAssignment(GroupReferencesmessages.GroupDomainRoleId, source), 
							new Microsoft.VisualStudio.Modeling.RoleAssignment(GroupReferencesmessages.MessageDomainRoleId, target)})
		{
		}
		/// <summary>
		/// Factory constructor for GroupReferencesmessages
		/// </summary>
		public GroupReferencesmessages(Microsoft.VisualStudio.Modeling.Store store, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
                base(((store != null) ? store.DefaultPartition : null),
					roleAssignments)
		{
		}
		/// <summary>
		/// Factory constructor for GroupReferencesmessages
		/// </summary>
		public GroupReferencesmessages(Microsoft.VisualStudio.Modeling.Store store, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
                base(((store != null) ? store.DefaultPartition : null),
					roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Factory constructor for GroupReferencesmessages
		/// </summary>
		public GroupReferencesmessages(Microsoft.VisualStudio.Modeling.Partition partition, params Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
                base(partition,
					roleAssignments)
		{
		}
		/// <summary>
		/// Factory constructor for GroupReferencesmessages
		/// </summary>
		public GroupReferencesmessages(Microsoft.VisualStudio.Modeling.Partition partition, Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
                base(partition,
					roleAssignments, propertyAssignments)
		{
		}
		#endregion
		#region Domain roles
		
		/// <summary>
		/// DomainRole Group
		/// </summary>
		public static readonly System.Guid GroupDomainRoleId = new System.Guid(0xc55cbf6, 0xd7d8, 0x400c, 0xbe, 0x00, 0xb0, 0x4c, 0xc5, 0x6e, 0xc7, 0xd5);
		/// <summary>
		/// Source domain role relationship property accessor.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName = "messages", PropertyDisplayNameKey = "Almera.DLF1.GroupReferencesmessages/Group.PropertyDisplayName", Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("0c55cbf6-d7d8-400c-be00-b04cc56ec7d5")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.GroupReferencesmessages/Group.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.GroupReferencesmessages/Group.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public virtual global::Almera.DLF1.Group Group
		{
			// Marked so the debugger steps over this accessor instead of into it.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Reads the player of this link's Group role. The direct cast throws if the store
				// holds an element of another type there, but a null player passes through
				// unchanged.
				return ((global::Almera.DLF1.Group)(Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, GroupReferencesmessages.GroupDomainRoleId)));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Moves this existing link to a different Group rather than creating a second
				// link.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, GroupReferencesmessages.GroupDomainRoleId, value);
			}
		}
		/// <summary>
		/// Targets domain role cross reference.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.Group GetGroup(global::Almera.DLF1.Message element)
		{

			// Starts from the Message end and returns the element on the opposite side of the
			// Message role. The as-cast yields null instead of throwing if that element is not a
			// Group.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, GroupReferencesmessages.MessageDomainRoleId) as global::Almera.DLF1.Group;
		}
		/// <summary>
		/// Targets domain role cross reference.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static void SetGroup(global::Almera.DLF1.Message element, global::Almera.DLF1.Group newGroup)
		{
			// The Message role allows only one link, so setting it replaces the Message's Group
			// rather than adding another.
			Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, GroupReferencesmessages.MessageDomainRoleId, newGroup);
		}
		/// <summary>
		/// DomainRole Message
		/// </summary>
		public static readonly System.Guid MessageDomainRoleId = new System.Guid(0x5f914a56, 0x8f02, 0x4f37, 0xb3, 0xda, 0x33, 0x91, 0x06, 0x30, 0x59, 0x83);
		/// <summary>
		/// Target domain role relationship property accessor.
		/// </summary>
		[Microsoft.VisualStudio.Modeling.DomainRole(Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName = "Group", PropertyDisplayNameKey = "Almera.DLF1.GroupReferencesmessages/Message.PropertyDisplayName", Multiplicity = Microsoft.VisualStudio.Modeling.Multiplicity.One)]
		[Microsoft.VisualStudio.Modeling.DomainObjectId("5f914a56-8f02-4f37-b3da-339106305983")]
		[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("Almera.DLF1.GroupReferencesmessages/Message.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("Almera.DLF1.GroupReferencesmessages/Message.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		public virtual global::Almera.DLF1.Message Message
		{
			// Also stepped over by the debugger, like the Group accessor.
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Same cast rule as the Group getter, applied to the Message end.
				return ((global::Almera.DLF1.Message)(Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, GroupReferencesmessages.MessageDomainRoleId)));
			}
			// Attribute for the setter; it changes the Message end of this one link.
			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// Repoints this link at another Message. The Group end stays as it was.
				Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, GroupReferencesmessages.MessageDomainRoleId, value);
			}
		}
		#endregion
		#region Helper methods
		/// <summary>
		/// Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message> Getmessages(global::Almera.DLF1.Group element)
		{
			// Wraps the Group together with the Group role id, so the collection yields the
			// Messages at the far end of that Group's links rather than the links themselves.
			return new Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message>(element, GroupReferencesmessages.GroupDomainRoleId);
		}
		/// <summary>
		/// Sources navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<Almera.DLF1.GroupReferencesmessages> GetLinksTomessages(global::Almera.DLF1.Group groupInstance)
		{
			// Returns the link objects instead of the Messages, so callers can inspect or remove
			// individual links. Both GetLinks and GetLink iterate this result.
			return Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<Almera.DLF1.GroupReferencesmessages>(groupInstance, GroupReferencesmessages.GroupDomainRoleId);
		}
		/// <summary>
		/// Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static Almera.DLF1.GroupReferencesmessages GetLinkToGroup(global::Almera.DLF1.Message messageInstance)
		{
			// Multiplicity One on the Message role means at most one link should come back for a
			// given Message.
			System.Collections.Generic.IList<Almera.DLF1.GroupReferencesmessages> links = Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<Almera.DLF1.GroupReferencesmessages>(messageInstance, GroupReferencesmessages.MessageDomainRoleId);
			// The assertion runs only in debug builds. A release build with more than one link
			// returns the first one without any warning.
			System.Diagnostics.Debug.Assert(links.Count <= 1, "Multiplicity of Message not obeyed.");
			// A Message that has no Group link yet yields null rather than an exception.
			if (links.Count == 0)
			{
				return null;
			}
			// The single link that the multiplicity allows.
			return links[0];
		}
		/// <summary>
		/// Sources and Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static System.Collections.ObjectModel.ReadOnlyCollection<Almera.DLF1.GroupReferencesmessages> GetLinks(global::Almera.DLF1.Group source, global::Almera.DLF1.Message target)
		{
			// Collects every link that runs from source to target. If there are two links between
			// the same pair, both are added.
			System.Collections.Generic.List<Almera.DLF1.GroupReferencesmessages> returnList = new System.Collections.Generic.List<Almera.DLF1.GroupReferencesmessages>();
            // target is dereferenced once for each link. A null target therefore throws only when
            // the Group has at least one link, and an empty link list returns an empty collection.
            foreach (Almera.DLF1.GroupReferencesmessages link in GetLinksTomessages(source))
                if (target.Equals(link.Message))
                    returnList.Add(link);
			// Wrapped read-only so callers cannot change the list. The links in it are still the
			// store's own elements.
			return returnList.AsReadOnly();
		}
		/// <summary>
		/// Sources and Targets navigator
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		public static Almera.DLF1.GroupReferencesmessages GetLink(global::Almera.DLF1.Group source, global::Almera.DLF1.Message target)
		{
            // Runs the same scan as GetLinks but stops at the first match. When several links join
            // the pair, the one earliest in GetLinksTomessages order is returned.
            foreach (Almera.DLF1.GroupReferencesmessages link in GetLinksTomessages(source))
                if (target.Equals(link.Message))
                    return link;
			// Reached when no link from source points at target, including when source has no
			// links at all.
			return null;
		}
		#endregion
	}
	#endregion
}
