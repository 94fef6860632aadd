/*
 * Maps the DLF1 relationship links to XML and back. The abstract base class does the shared work;
 * each subclass supplies only a tag name, the id of its target role, and a way to build an empty
 * link with a given id. On reading, TryCreateInstance and CreateInstance create a link with its id
 * and no role players, and Read then sets only its target. For an embedding relationship the
 * target element is read inline. Otherwise the target is recorded as a moniker that is resolved
 * later. GroupReferencesmessagesSerializer also writes and reads monikers that name a link by its
 * group's and message's qualified names.
 */
namespace Almera.DLF1
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#region DLF1RelationshipSerializer
	/// <summary>
	/// Base of the serializers of the DLF1 relationships. The model file writes links in short form (the
	/// target, or a moniker of it, inside its source's role element); a link in full form is an element of
	/// the relationship's tag holding its target (embedding) or a moniker of its target (reference).
	/// </summary>
	public abstract class DLF1RelationshipSerializer : DomainRelationshipXmlSerializer
	{
		/// <summary>
		/// Gets the id of the relationship's target role.
		/// </summary>
		protected abstract Guid TargetDomainRoleId { get; }

		/// <summary>
		/// Creates a link with the given id and no role players yet.
		/// </summary>
		protected abstract ElementLink CreateLink(Partition partition, Guid id);

		/// <summary>
		/// Creates a link when the reader is on an element of the relationship's tag.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// Each argument is asserted for debug builds and throws in release builds.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			// Only the local name is compared with XmlTagName; any other node gives null and
			// leaves the reader where it was.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element
				&& string.Compare(reader.LocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
			{
				return this.CreateInstance(serializationContext, reader, partition);
			}
			return null;
		}

		/// <summary>
		/// Creates a link with the id of the "Id" attribute.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			try
			{
				Guid id;
				if (idString == null)
				{
					// A missing Id does not stop the load. The link gets a fresh Guid, and the
					// MissingId message reports it.
					id = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}
				// CreateLink builds the link without role players. Read sets the target
				// afterwards, and this class never sets the source.
				return this.CreateLink(partition, id);
			}
			catch (FormatException)
			{
				// A malformed Id string makes the Guid constructor throw. The exception is turned
				// into a message, and no link is created.
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			catch (OverflowException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
			}
			return null;
		}

		/// <summary>
		/// Reads the target role player of a link in full form.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// The cast requires an ElementLink; any other element throws InvalidCastException.
			ElementLink link = (ElementLink)element;
			// An empty link element holds no target, so the link keeps no target role player.
			if (!reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// Only the first child element is taken as the target role player.
				if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					this.ReadTargetRolePlayer(serializationContext, link, reader);
				}
				// This loop reports and skips every further child element. It also catches the
				// first child when ReadTargetRolePlayer left it unconsumed: for example, if its
				// tag did not match the target serializer, the reader is still on it and it is
				// reported here.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// Moves the reader past the link element itself, so the caller continues at its next
			// sibling.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Looks up the target role by the subclass's TargetDomainRoleId. It picks the serializer
		/// of that role's declared player class, not of any derived class.
		/// </summary>
		private void ReadTargetRolePlayer(SerializationContext serializationContext, ElementLink link, XmlReader reader)
		{
			DomainRoleInfo targetRole = link.Partition.DomainDataDirectory.GetDomainRole(this.TargetDomainRoleId);
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(targetRole.RolePlayer.Id);
			Debug.Assert(targetSerializer != null, "Cannot find serializer for " + targetRole.RolePlayer.Name + "!");
			// In an embedding relationship the target is written inline. It is therefore created,
			// attached to the link, and read in full; reading it also moves the reader past it.
			if (targetRole.DomainRelationship.IsEmbedding)
			{
				// Null here means the child is not a target element. Nothing is set, and the
				// reader stays on the child for Read's loop to report.
				ModelElement target = targetSerializer.TryCreateInstance(serializationContext, reader, link.Partition);
				if (target != null)
				{
					DomainRoleInfo.SetRolePlayer(link, this.TargetDomainRoleId, target);
					targetSerializer.Read(serializationContext, target, reader);
				}
				return;
			}
			// For a reference, only a moniker is read. It is attached with SetRolePlayerMoniker,
			// and the real target is filled in when the monikers are resolved after the load.
			Moniker targetMoniker = targetSerializer.TryCreateMonikerInstance(serializationContext, reader, link, link.GetDomainClass().Id, link.Partition);
			if (targetMoniker != null)
			{
				DomainRoleInfo.SetRolePlayerMoniker(link, this.TargetDomainRoleId, targetMoniker);
				// Only a non-null moniker leads to this Skip, which moves past the moniker
				// element. On null, the reader stays put and Read reports the element as
				// unexpected.
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Writes a link in full form.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// The full form is the relationship's tag with the link's Id, followed by its target.
			writer.WriteStartElement(this.XmlTagName);
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			// The link must already have a target, since its domain class selects the serializer
			// below.
			ModelElement target = DomainRoleInfo.GetRolePlayer((ElementLink)element, this.TargetDomainRoleId);
			// Unlike reading, writing picks the serializer from the target's actual domain class.
			DomainClassXmlSerializer targetSerializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
			Debug.Assert(targetSerializer != null, "Cannot find serializer for " + target.GetDomainClass().Name + "!");
			// An embedded target is written as a whole element. A referenced target is written as
			// a moniker, with the link passed as the source element and this serializer as the
			// relationship serializer.
			if (((ElementLink)element).GetDomainRelationship().IsEmbedding)
			{
				targetSerializer.Write(serializationContext, target, writer);
			}
			else
			{
				targetSerializer.WriteMoniker(serializationContext, target, writer, element, this);
			}
			writer.WriteEndElement();
		}
	}
	#endregion

	#region DataLinkFormattingModelHasgroupsSerializer
	/// <summary>
	/// Serializer for the DataLinkFormattingModelHasgroups relationship.
	/// </summary>
	public class DataLinkFormattingModelHasgroupsSerializer : DLF1RelationshipSerializer
	{
		/// <summary>
		/// The local name that TryCreateInstance matches when this relationship is read in full
		/// form.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "dataLinkFormattingModelHasgroups"; }
		}

		/// <summary>
		/// Read and Write take the link's target from the group role.
		/// </summary>
		protected override Guid TargetDomainRoleId
		{
			[DebuggerStepThrough]
			get { return DataLinkFormattingModelHasgroups.GroupDomainRoleId; }
		}

		/// <summary>
		/// The empty RoleAssignment array leaves both role players unset; only the id is assigned.
		/// </summary>
		protected override ElementLink CreateLink(Partition partition, Guid id)
		{
			return new DataLinkFormattingModelHasgroups(partition, new RoleAssignment[0], new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
		}
	}
	#endregion

	#region DataLinkFormattingModelHasmessagesSerializer
	/// <summary>
	/// Serializer for the DataLinkFormattingModelHasmessages relationship.
	/// </summary>
	public class DataLinkFormattingModelHasmessagesSerializer : DLF1RelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "dataLinkFormattingModelHasmessages"; }
		}

		/// <summary>
		/// For this relationship the target is the message role; everything else follows the base
		/// class.
		/// </summary>
		protected override Guid TargetDomainRoleId
		{
			[DebuggerStepThrough]
			get { return DataLinkFormattingModelHasmessages.MessageDomainRoleId; }
		}

		protected override ElementLink CreateLink(Partition partition, Guid id)
		{
			return new DataLinkFormattingModelHasmessages(partition, new RoleAssignment[0], new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
		}
	}
	#endregion

	#region MessageHasfieldsSerializer
	/// <summary>
	/// Serializer for the MessageHasfields relationship.
	/// </summary>
	public class MessageHasfieldsSerializer : DLF1RelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "messageHasfields"; }
		}

		/// <summary>
		/// For this relationship the target is the field role.
		/// </summary>
		protected override Guid TargetDomainRoleId
		{
			[DebuggerStepThrough]
			get { return MessageHasfields.FieldDomainRoleId; }
		}

		protected override ElementLink CreateLink(Partition partition, Guid id)
		{
			return new MessageHasfields(partition, new RoleAssignment[0], new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
		}
	}
	#endregion

	#region GroupReferencesmessagesSerializer
	/// <summary>
	/// Serializer for the GroupReferencesmessages relationship. A link has no id in the model file, so its
	/// moniker (the subject of its connector) names its group and its message: "groupId/messageId".
	/// </summary>
	public class GroupReferencesmessagesSerializer : DLF1RelationshipSerializer
	{
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "groupReferencesmessages"; }
		}

		/// <summary>
		/// TryCreateMonikerInstance matches this tag and WriteMoniker emits it.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return "groupReferencesmessagesMoniker"; }
		}

		/// <summary>
		/// This attribute holds the qualified name that CalculateQualifiedName builds.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// The target of this relationship is the message role. Whether Read expects it inline or
		/// as a moniker depends on the relationship's IsEmbedding flag.
		/// </summary>
		protected override Guid TargetDomainRoleId
		{
			[DebuggerStepThrough]
			get { return GroupReferencesmessages.MessageDomainRoleId; }
		}

		protected override ElementLink CreateLink(Partition partition, Guid id)
		{
			return new GroupReferencesmessages(partition, new RoleAssignment[0], new PropertyAssignment[] { new PropertyAssignment(ElementFactory.IdPropertyAssignment, id) });
		}

		/// <summary>
		/// Creates a moniker of a link when the reader is on a "groupReferencesmessagesMoniker" element.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// sourceRolePlayer is not checked for null; it is only passed on to
			// CreateMonikerInstance.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			// Null for any node other than a moniker element lets ReadTargetRolePlayer leave that
			// node for the caller to report.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element
				&& string.Compare(reader.LocalName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
			{
				return this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
			}
			return null;
		}

		/// <summary>
		/// Creates a moniker of a link from the "Id" attribute.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// If the unescaped attribute value is null, MissingMoniker is reported and no moniker
			// is made.
			string qualifiedName = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
			if (qualifiedName == null)
			{
				DLF1SerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
				return null;
			}
			// The key combines the qualified name, the relationship id passed in, and
			// GroupReferencesmessages as the class of the element the moniker names. The moniker
			// resolvers later match it against qualified names calculated from the store.
			Moniker moniker = new Moniker(new MonikerKey(qualifiedName, relDomainClassId, GroupReferencesmessages.DomainClassId, partition.Store), partition.Store);
			// Storing the file and the line and column lets messages about an unresolved moniker
			// point to where it was read.
			moniker.Location = serializationContext.Location;
			// The position is recorded only when the reader implements IXmlLineInfo; otherwise the
			// moniker keeps no line or column.
			IXmlLineInfo lineInfo = reader as IXmlLineInfo;
			if (lineInfo != null)
			{
				moniker.Line = lineInfo.LineNumber;
				moniker.Column = lineInfo.LinePosition;
			}
			return moniker;
		}

		/// <summary>
		/// Writes a "groupReferencesmessagesMoniker" element.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			writer.WriteStartElement(this.MonikerTagName);
			// Of the parameters, only element is used: its group and message give the attribute's
			// value.
			writer.WriteAttributeString(this.MonikerAttributeName, this.CalculateQualifiedName(serializationContext.Directory, element));
			writer.WriteEndElement();
		}

		/// <summary>
		/// Gets the qualified name of a link from those of its group and message; null while one is missing.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			// element must be a GroupReferencesmessages; the assert checks this only in debug
			// builds.
			GroupReferencesmessages link = element as GroupReferencesmessages;
			Debug.Assert(link != null, "Expecting an instance of GroupReferencesmessages!");
			// A link missing either end has no qualified name.
			if (link.Group == null || link.Message == null)
			{
				return null;
			}
			// The two ends' own qualified names are joined with "/". For example, a group named
			// "A" and a message named "B" give "A/B".
			return directory.GetSerializer(Group.DomainClassId).CalculateQualifiedName(directory, link.Group)
				+ "/" + directory.GetSerializer(Message.DomainClassId).CalculateQualifiedName(directory, link.Message);
		}
	}
	#endregion
}
