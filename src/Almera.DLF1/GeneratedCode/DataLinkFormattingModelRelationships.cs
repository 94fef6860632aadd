namespace Almera.DLF1
{
	/// <summary>
	/// DomainRelationship DataLinkFormattingModelHasgroups.
	/// Domain Path:   Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModel
	/// Domain Path:   Almera.DLF1.DataLinkFormattingModelHasgroups.Group
	/// </summary>
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("965779e9-e0b8-4cec-aee2-05aac3274c81")]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasgroups.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasgroups.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	public class DataLinkFormattingModelHasgroups : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain properties, domain role properties, link creation

		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasgroups.
		/// </summary>
		public DataLinkFormattingModelHasgroups(global::Almera.DLF1.DataLinkFormattingModel source, global::Almera.DLF1.Group target) : 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId, target) }, null)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasgroups.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		public DataLinkFormattingModelHasgroups(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasgroups.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		/// <param name="propertyAssignments">Property assignments for the new link.</param>
		public DataLinkFormattingModelHasgroups(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasgroups.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		public DataLinkFormattingModelHasgroups(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasgroups.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		/// <param name="propertyAssignments">Property assignments for the new link.</param>
		public DataLinkFormattingModelHasgroups(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Gets the value of the 'DataLinkFormattingModel' reference property of the 'DataLinkFormattingModelHasgroups' 
		/// domain relationship. 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("ca7f4f1a-97f3-4582-8718-2bd818a8020c")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasgroups/DataLinkFormattingModel.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasgroups/DataLinkFormattingModel.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="groups", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany, PropertyDisplayNameKey="Almera.DLF1.DataLinkFormattingModelHasgroups/DataLinkFormattingModel.PropertyDisplayName")]
		public virtual global::Almera.DLF1.DataLinkFormattingModel DataLinkFormattingModel
		{
			// DebuggerStepThrough makes the debugger step over these accessors, so a breakpoint on
			// the role player has to go in the caller.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The direct cast throws InvalidCastException if the role player is not a
				// DataLinkFormattingModel. GetDataLinkFormattingModel below uses "as" and returns
				// null in that case instead.
				return (global::Almera.DLF1.DataLinkFormattingModel) global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This re-points the existing link to another model. It does not create a new
				// link, so the link keeps its identity.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets the 'DataLinkFormattingModel' that the supplied 'Group' is linked to
		/// in the 'DataLinkFormattingModelHasgroups' domain relationship.
		/// </summary>
		/// <returns>Linked model element or null if not found or not a 'DataLinkFormattingModel'.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.DataLinkFormattingModel GetDataLinkFormattingModel(global::Almera.DLF1.Group element)
		{
			// This looks up the link from the Group side using GroupDomainRoleId. Passing the
			// model-side role id would search the wrong end of the relationship.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId) as global::Almera.DLF1.DataLinkFormattingModel;
		}
		/// <summary>
		/// Sets the 'DataLinkFormattingModel' that the supplied 'Group' is linked to.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetDataLinkFormattingModel(global::Almera.DLF1.Group element, global::Almera.DLF1.DataLinkFormattingModel newDataLinkFormattingModel)
		{
			// The Group role allows only one model, so this sets which model owns the group rather
			// than adding a second owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId, newDataLinkFormattingModel);
		}
		/// <summary>
		/// Gets the value of the 'Group' reference property of the 'DataLinkFormattingModelHasgroups' 
		/// domain relationship. 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("ba18471c-c86e-454e-9e24-cb8952cc24d9")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasgroups/Group.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasgroups/Group.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="DataLinkFormattingModel", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropagatesDelete=true, PropagatesCopy=true, PropertyDisplayNameKey="Almera.DLF1.DataLinkFormattingModelHasgroups/Group.PropertyDisplayName")]
		public virtual global::Almera.DLF1.Group Group
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The Group role is declared with PropagatesDelete and PropagatesCopy. Groups are
				// therefore deleted and copied along with the model that embeds them.
				return (global::Almera.DLF1.Group) global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This re-points the existing link to another group. The group that played the
				// role before is no longer attached through this link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets the 'groups' target links in the 'DataLinkFormattingModelHasgroups' domain relationship.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Group> Getgroups(global::Almera.DLF1.DataLinkFormattingModel element)
		{
			// The collection is bound to the element and role id rather than copied, so it follows
			// later changes to the links. Adding to or removing from it changes links in the
			// store, and like any store change this needs an open transaction.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Group>(element, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId);
		}
		/// <summary>
		/// Gets the element links in the 'DataLinkFormattingModelHasgroups' domain relationship for the supplied role player.
		/// </summary>
		/// <param name="dataLinkFormattingModelInstance">Role instance for the 'DataLinkFormattingModel' role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Almera.DLF1.DataLinkFormattingModelHasgroups> GetLinksTogroups(global::Almera.DLF1.DataLinkFormattingModel dataLinkFormattingModelInstance)
		{
			// Because this uses the model's role id, it returns every link whose source is the
			// given model, one link per group.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasgroups>(dataLinkFormattingModelInstance, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId);
		}
		/// <summary>
		/// Gets the element link in the 'DataLinkFormattingModelHasgroups' domain relationship for the supplied role player.
		/// </summary>
		/// <param name="groupInstance">Role instance for the 'Group' role.</param>
		/// <returns>ElementLink or Null if there is none.</returns>
		/// <remarks>Since the multiplicity of the role is One, there will be no more than one element in the return list.</remarks>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.DataLinkFormattingModelHasgroups GetLinkToDataLinkFormattingModel(global::Almera.DLF1.Group groupInstance)
		{
			global::System.Collections.Generic.IList<global::Almera.DLF1.DataLinkFormattingModelHasgroups> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasgroups>(groupInstance, global::Almera.DLF1.DataLinkFormattingModelHasgroups.GroupDomainRoleId);
			// Debug.Assert only fires in debug builds. In a release build, a Group with two or
			// more links would return the first one here without any warning. The limit of one
			// comes from Multiplicity.One on the Group role attribute.
			global::System.Diagnostics.Debug.Assert(linksList.Count <= 1, "Multiplicity of Group not obeyed.");
			// An empty list means the group is not embedded in any model, so the method returns
			// null rather than throwing.
			return (linksList.Count == 0) ? null : linksList[0];
		}
		/// <summary>
		/// Gets the links in the 'DataLinkFormattingModelHasgroups' domain relationship between the
		/// given 'DataLinkFormattingModel' instance and 'Group' instance.
		/// </summary>
		/// <param name="source">Role instance for the 'DataLinkFormattingModel' role instance.</param>
		/// <param name="target">Role instance for the 'Group' role instance.</param>
		/// <returns>DataLinkFormattingModelHasgroups</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Almera.DLF1.DataLinkFormattingModelHasgroups> GetLinks(global::Almera.DLF1.DataLinkFormattingModel source, global::Almera.DLF1.Group target)
		{
			// Each Group may have only one link in this relationship, so this list ends with zero
			// or one entries for a given pair. It still returns a collection so the signature
			// matches GetLinks on other relationships.
			System.Collections.Generic.List<global::Almera.DLF1.DataLinkFormattingModelHasgroups> returnLinkList = new global::System.Collections.Generic.List<global::Almera.DLF1.DataLinkFormattingModelHasgroups>();
			// The scan starts from the source side, so its cost grows with how many groups this
			// one model holds, not with the number of groups in the store.
			global::System.Collections.Generic.IList<global::Almera.DLF1.DataLinkFormattingModelHasgroups> linkList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasgroups>(source, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId);
			foreach (global::Almera.DLF1.DataLinkFormattingModelHasgroups link in linkList)
			{
    			// A null target throws NullReferenceException here, but only once the source has
    			// at least one link. A source with no groups returns an empty collection and never
    			// touches target.
    			if (target.Equals(link.Group))
    			{
    				returnLinkList.Add(link);
    			}
			}
			// The list is built fresh on each call, so the result is a snapshot. Links added or
			// deleted afterwards do not show up in it, and AsReadOnly stops callers from adding to
			// it.
			return returnLinkList.AsReadOnly();
		}
		/// <summary>
		/// Gets the link in the 'DataLinkFormattingModelHasgroups' domain relationship between the 
		/// given 'DataLinkFormattingModel' instance and 'Group' instance.
		/// </summary>
		/// <param name="source">Source role player instance for the 'DataLinkFormattingModel' role instance.</param>
		/// <param name="target">Target role player instance for the 'Group' role instance.</param>
		/// <returns>DataLinkFormattingModelHasgroups</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.DataLinkFormattingModelHasgroups GetLink(global::Almera.DLF1.DataLinkFormattingModel source, global::Almera.DLF1.Group target)
		{
			global::System.Collections.Generic.IList<global::Almera.DLF1.DataLinkFormattingModelHasgroups> linkList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasgroups>(source, global::Almera.DLF1.DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId);
			foreach (global::Almera.DLF1.DataLinkFormattingModelHasgroups link in linkList)
			{
    			// A null target throws NullReferenceException as soon as the source has any link.
    			// With no links, the method returns null without reading target.
    			if (target.Equals(link.Group))
    			{
    				// This returns the first match. Multiplicity One on the Group role means there
    				// should be no second one.
    				return link;
    			}
			}
			return null;
		}

		// domain class id
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasgroups domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0x965779e9, 0xe0b8, 0x4cec, 0xae, 0xe2, 0x05, 0xaa, 0xc3, 0x27, 0x4c, 0x81);
		// domain role ids
		/// <summary>
		/// DomainRoleId for DataLinkFormattingModel.
		/// </summary>
		public static readonly global::System.Guid DataLinkFormattingModelDomainRoleId = new global::System.Guid(0xca7f4f1a, 0x97f3, 0x4582, 0x87, 0x18, 0x2b, 0xd8, 0x18, 0xa8, 0x02, 0x0c);
		/// <summary>
		/// DomainRoleId for Group.
		/// </summary>
		public static readonly global::System.Guid GroupDomainRoleId = new global::System.Guid(0xba18471c, 0xc86e, 0x454e, 0x9e, 0x24, 0xcb, 0x89, 0x52, 0xcc, 0x24, 0xd9);
		#endregion
	}
	/// <summary>
	/// DomainRelationship DataLinkFormattingModelHasmessages.
	/// Domain Path:   Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModel
	/// Domain Path:   Almera.DLF1.DataLinkFormattingModelHasmessages.Message
	/// </summary>
	[global::System.CLSCompliant(true)]
	[global::Microsoft.VisualStudio.Modeling.DomainObjectId("e5a5ca1e-c0da-4169-aadb-7135afdfd8d5")]
	[global::Microsoft.VisualStudio.Modeling.DomainRelationshipAttribute(IsEmbedding = true)]
	[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasmessages.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasmessages.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	public class DataLinkFormattingModelHasmessages : global::Microsoft.VisualStudio.Modeling.ElementLink
	{
		#region Constructor, domain properties, domain role properties, link creation

		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasmessages.
		/// </summary>
		public DataLinkFormattingModelHasmessages(global::Almera.DLF1.DataLinkFormattingModel source, global::Almera.DLF1.Message target) : 
				base((source != null ? source.Partition : null), new global::Microsoft.VisualStudio.Modeling.RoleAssignment[] { new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId, source), new global::Microsoft.VisualStudio.Modeling.RoleAssignment(global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId, target) }, null)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasmessages.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		public DataLinkFormattingModelHasmessages(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base((store != null ? store.DefaultPartition : null), roleAssignments, null)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasmessages.
		/// </summary>
		/// <param name="store">Store where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		/// <param name="propertyAssignments">Property assignments for the new link.</param>
		public DataLinkFormattingModelHasmessages(global::Microsoft.VisualStudio.Modeling.Store store, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base((store != null ? store.DefaultPartition : null), roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasmessages.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		public DataLinkFormattingModelHasmessages(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments) : 
				base(partition, roleAssignments, null)
		{
		}
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasmessages.
		/// </summary>
		/// <param name="partition">Partition where the relationship is to be created.</param>
		/// <param name="roleAssignments">Role assignments for the new link.</param>
		/// <param name="propertyAssignments">Property assignments for the new link.</param>
		public DataLinkFormattingModelHasmessages(global::Microsoft.VisualStudio.Modeling.Partition partition, global::Microsoft.VisualStudio.Modeling.RoleAssignment[] roleAssignments, global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments) : 
				base(partition, roleAssignments, propertyAssignments)
		{
		}
		/// <summary>
		/// Gets the value of the 'DataLinkFormattingModel' reference property of the 'DataLinkFormattingModelHasmessages' 
		/// domain relationship. 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("958d9893-0637-4550-90a7-941741cd6213")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasmessages/DataLinkFormattingModel.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasmessages/DataLinkFormattingModel.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Source, PropertyName="messages", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.ZeroMany, PropertyDisplayNameKey="Almera.DLF1.DataLinkFormattingModelHasmessages/DataLinkFormattingModel.PropertyDisplayName")]
		public virtual global::Almera.DLF1.DataLinkFormattingModel DataLinkFormattingModel
		{
			// DebuggerStepThrough makes the debugger step over these accessors, so a breakpoint on
			// the role player has to go in the caller.
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The direct cast throws InvalidCastException if the role player is not a
				// DataLinkFormattingModel. GetDataLinkFormattingModel below uses "as" and returns
				// null in that case instead.
				return (global::Almera.DLF1.DataLinkFormattingModel) global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This re-points the existing link to another model. It does not create a new
				// link, so the link keeps its identity.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets the 'DataLinkFormattingModel' that the supplied 'Message' is linked to
		/// in the 'DataLinkFormattingModelHasmessages' domain relationship.
		/// </summary>
		/// <returns>Linked model element or null if not found or not a 'DataLinkFormattingModel'.</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.DataLinkFormattingModel GetDataLinkFormattingModel(global::Almera.DLF1.Message element)
		{
			// This looks up the link from the Message side using MessageDomainRoleId. Passing the
			// model-side role id would search the wrong end of the relationship.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetLinkedElement(element, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId) as global::Almera.DLF1.DataLinkFormattingModel;
		}
		/// <summary>
		/// Sets the 'DataLinkFormattingModel' that the supplied 'Message' is linked to.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static void SetDataLinkFormattingModel(global::Almera.DLF1.Message element, global::Almera.DLF1.DataLinkFormattingModel newDataLinkFormattingModel)
		{
			// The Message role allows only one model, so this sets which model owns the message
			// rather than adding a second owner.
			global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetLinkedElement(element, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId, newDataLinkFormattingModel);
		}
		/// <summary>
		/// Gets the value of the 'Message' reference property of the 'DataLinkFormattingModelHasmessages' 
		/// domain relationship. 
		/// </summary>
		[global::Microsoft.VisualStudio.Modeling.DomainObjectId("fc1dcbb5-c18a-47ba-8f38-9f6947100928")]
		[global::Microsoft.VisualStudio.Modeling.Design.DescriptionResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasmessages/Message.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.Design.DisplayNameResourceAttribute("Almera.DLF1.DataLinkFormattingModelHasmessages/Message.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
		[global::Microsoft.VisualStudio.Modeling.DomainRoleAttribute(global::Microsoft.VisualStudio.Modeling.DomainRoleOrder.Target, PropertyName="DataLinkFormattingModel", Multiplicity=global::Microsoft.VisualStudio.Modeling.Multiplicity.One, PropagatesDelete=true, PropagatesCopy=true, PropertyDisplayNameKey="Almera.DLF1.DataLinkFormattingModelHasmessages/Message.PropertyDisplayName")]
		public virtual global::Almera.DLF1.Message Message
		{
			[global::System.Diagnostics.DebuggerStepThrough]
			get
			{
				// The Message role is declared with PropagatesDelete and PropagatesCopy. Messages
				// are therefore deleted and copied along with the model that embeds them.
				return (global::Almera.DLF1.Message) global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId);
			}
			[global::System.Diagnostics.DebuggerStepThrough]
			set
			{
				// This re-points the existing link to another message. The message that played the
				// role before is no longer attached through this link.
				global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.SetRolePlayer(this, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId, value);
			}
		}
		/// <summary>
		/// Gets the 'messages' target links in the 'DataLinkFormattingModelHasmessages' domain relationship.
		/// </summary>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message> Getmessages(global::Almera.DLF1.DataLinkFormattingModel element)
		{
			// The collection is bound to the element and role id rather than copied, so it follows
			// later changes to the links. Adding to or removing from it changes links in the
			// store, and like any store change this needs an open transaction.
			return new global::Microsoft.VisualStudio.Modeling.LinkedElementCollection<global::Almera.DLF1.Message>(element, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId);
		}
		/// <summary>
		/// Gets the element links in the 'DataLinkFormattingModelHasmessages' domain relationship for the supplied role player.
		/// </summary>
		/// <param name="dataLinkFormattingModelInstance">Role instance for the 'DataLinkFormattingModel' role.</param>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Almera.DLF1.DataLinkFormattingModelHasmessages> GetLinksTomessages(global::Almera.DLF1.DataLinkFormattingModel dataLinkFormattingModelInstance)
		{
			// Because this uses the model's role id, it returns every link whose source is the
			// given model, one link per message.
			return global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasmessages>(dataLinkFormattingModelInstance, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId);
		}
		/// <summary>
		/// Gets the element link in the 'DataLinkFormattingModelHasmessages' domain relationship for the supplied role player.
		/// </summary>
		/// <param name="messageInstance">Role instance for the 'Message' role.</param>
		/// <returns>ElementLink or Null if there is none.</returns>
		/// <remarks>Since the multiplicity of the role is One, there will be no more than one element in the return list.</remarks>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.DataLinkFormattingModelHasmessages GetLinkToDataLinkFormattingModel(global::Almera.DLF1.Message messageInstance)
		{
			global::System.Collections.Generic.IList<global::Almera.DLF1.DataLinkFormattingModelHasmessages> linksList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasmessages>(messageInstance, global::Almera.DLF1.DataLinkFormattingModelHasmessages.MessageDomainRoleId);
			// Debug.Assert only fires in debug builds. In a release build, a Message with two or
			// more links would return the first one here without any warning. The limit of one
			// comes from Multiplicity.One on the Message role attribute.
			global::System.Diagnostics.Debug.Assert(linksList.Count <= 1, "Multiplicity of Message not obeyed.");
			// An empty list means the message is not embedded in any model, so the method returns
			// null rather than throwing.
			return (linksList.Count == 0) ? null : linksList[0];
		}
		/// <summary>
		/// Gets the links in the 'DataLinkFormattingModelHasmessages' domain relationship between the
		/// given 'DataLinkFormattingModel' instance and 'Message' instance.
		/// </summary>
		/// <param name="source">Role instance for the 'DataLinkFormattingModel' role instance.</param>
		/// <param name="target">Role instance for the 'Message' role instance.</param>
		/// <returns>DataLinkFormattingModelHasmessages</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::System.Collections.ObjectModel.ReadOnlyCollection<global::Almera.DLF1.DataLinkFormattingModelHasmessages> GetLinks(global::Almera.DLF1.DataLinkFormattingModel source, global::Almera.DLF1.Message target)
		{
			// Each Message may have only one link in this relationship, so this list ends with
			// zero or one entries for a given pair. It still returns a collection so the signature
			// matches GetLinks on other relationships.
			System.Collections.Generic.List<global::Almera.DLF1.DataLinkFormattingModelHasmessages> returnLinkList = new global::System.Collections.Generic.List<global::Almera.DLF1.DataLinkFormattingModelHasmessages>();
			// The scan starts from the source side, so its cost grows with how many messages this
			// one model holds, not with the number of messages in the store.
			global::System.Collections.Generic.IList<global::Almera.DLF1.DataLinkFormattingModelHasmessages> linkList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasmessages>(source, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId);
			foreach (global::Almera.DLF1.DataLinkFormattingModelHasmessages link in linkList)
			{
    			// A null target throws NullReferenceException here, but only once the source has
    			// at least one link. A source with no messages returns an empty collection and
    			// never touches target.
    			if (target.Equals(link.Message))
    			{
    				returnLinkList.Add(link);
    			}
			}
			// The list is built fresh on each call, so the result is a snapshot. Links added or
			// deleted afterwards do not show up in it, and AsReadOnly stops callers from adding to
			// it.
			return returnLinkList.AsReadOnly();
		}
		/// <summary>
		/// Gets the link in the 'DataLinkFormattingModelHasmessages' domain relationship between the 
		/// given 'DataLinkFormattingModel' instance and 'Message' instance.
		/// </summary>
		/// <param name="source">Source role player instance for the 'DataLinkFormattingModel' role instance.</param>
		/// <param name="target">Target role player instance for the 'Message' role instance.</param>
		/// <returns>DataLinkFormattingModelHasmessages</returns>
		[global::System.Diagnostics.DebuggerStepThrough]
		public static global::Almera.DLF1.DataLinkFormattingModelHasmessages GetLink(global::Almera.DLF1.DataLinkFormattingModel source, global::Almera.DLF1.Message target)
		{
			global::System.Collections.Generic.IList<global::Almera.DLF1.DataLinkFormattingModelHasmessages> linkList = global::Microsoft.VisualStudio.Modeling.DomainRoleInfo.GetElementLinks<global::Almera.DLF1.DataLinkFormattingModelHasmessages>(source, global::Almera.DLF1.DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId);
			foreach (global::Almera.DLF1.DataLinkFormattingModelHasmessages link in linkList)
			{
    			// A null target throws NullReferenceException as soon as the source has any link.
    			// With no links, the method returns null without reading target.
    			if (target.Equals(link.Message))
    			{
    				// This returns the first match. Multiplicity One on the Message role means
    				// there should be no second one.
    				return link;
    			}
			}
			return null;
		}

		// domain class id
		/// <summary>
		/// DomainRelationship DataLinkFormattingModelHasmessages domain class Id.
		/// </summary>
		public static readonly global::System.Guid DomainClassId = new global::System.Guid(0xe5a5ca1e, 0xc0da, 0x4169, 0xaa, 0xdb, 0x71, 0x35, 0xaf, 0xdf, 0xd8, 0xd5);
		// domain role ids
		/// <summary>
		/// DomainRoleId for DataLinkFormattingModel.
		/// </summary>
		public static readonly global::System.Guid DataLinkFormattingModelDomainRoleId = new global::System.Guid(0x958d9893, 0x0637, 0x4550, 0x90, 0xa7, 0x94, 0x17, 0x41, 0xcd, 0x62, 0x13);
		/// <summary>
		/// DomainRoleId for Message.
		/// </summary>
		public static readonly global::System.Guid MessageDomainRoleId = new global::System.Guid(0xfc1dcbb5, 0xc18a, 0x47ba, 0x8f, 0x38, 0x9f, 0x69, 0x47, 0x10, 0x09, 0x28);
		#endregion
	}
}
