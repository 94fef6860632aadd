using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Almera.DLF1
{
	/// <summary>
	/// GroupSerializer provides the serialization support for Group.
	/// </summary>
	public class GroupSerializer : DomainClassXmlSerializer
	{
		#region Member variables

		/// <summary>
		/// Maps the XML tag of each concrete descendant of Group to its class info. It is filled on
		/// the first tag that is not "group" and reused after that.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Maps moniker tags to class info in the same way as derivedClasses. It is filled on the
		/// first moniker tag that is not "groupMoniker".
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new GroupSerializer instance.
		/// </summary>
		public GroupSerializer()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// See DomainClassXmlSerializer.XmlTagName
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "group";
			}
		}

		/// <summary>
		/// See DomainClassXmlSerializer.MonikerTagName.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "groupMoniker";
			}
		}

		/// <summary>
		/// See DomainClassXmlSerializer.MonikerAttributeName.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				// This is the same "Id" attribute that Write puts on the element, so a moniker
				// resolves to the Group whose Guid it carries.
				return "Id";
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// See DomainClassXmlSerializer.Read(SerializationContext serializationContext, ModelElement element, XmlReader reader).
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Almera.DLF1.GroupSerializer.TryCreateInstance(Microsoft.VisualStudio.Modeling.SerializationContext,System.Xml.XmlReader,Microsoft.VisualStudio.Modeling.Partition)", Justification = "The element is initialized when the Element property is reset.")]
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			System.Diagnostics.Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			System.Diagnostics.Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			System.Diagnostics.Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Attributes are read first; if that fails, no children are read, but the Skip at the
			// end still moves the reader past this element.
			this.ReadPropertiesFromAttributes(serializationContext, element, reader);

			if (!serializationContext.Result.Failed)
			{
				if (!reader.IsEmptyElement)
				{
					// Skip the Group element.
					SerializationUtilities.SkipToFirstChild(reader);

					// Open each child element in turn and read in instances of the 
					// correct element type.
					while (!serializationContext.Result.Failed && !reader.EOF && (reader.NodeType == XmlNodeType.Element))
					{
						// Only a "messages" child is consumed here; any other child leaves the
						// reader where it was and is reported as unexpected just below. Several
						// "messages" elements are each read in turn.
						ReadElements(serializationContext, element, reader);
						
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// NOTE: We use an inline method here to get the unexpected element message inside the method, so
							//       that the generated source file will give the correct line number of this unexpected element message
							DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);

							// Skip this child element and move on to the next one.
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Need to skip reading this root element, to move the reader to the
			// next element.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Reads the property values from the attributes of the Group element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance</param>
		/// <param name="element">Element instance to deserialize information into.</param>
		/// <param name="reader">Xml reader to read serialized information from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Group instanceOfGroup = element as Group;
			System.Diagnostics.Debug.Assert(instanceOfGroup != null, "Expecting an instance of Group");

			if (!serializationContext.Result.Failed)
			{
				string nameString = reader.GetAttribute("name");
				if (nameString != null)
				{
					string nameValue;
					if (SerializationUtilities.TryGetValue<String>(SerializationUtilities.UnescapeXmlString(nameString), out nameValue)) 
					{
						instanceOfGroup.Name = nameValue;
					}
					else
					{
						DLF1SerializationBehaviorSerializationMessages.IgnoredPropertyValue(
							serializationContext, reader, 
							"name", 
							typeof(String), nameString);
					}
				}
			}
		}

		/// <summary>
		/// Reads the list of child elements of instances of type Group.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">Element instance to deserialize information into.</param>
		/// <param name="reader">Xml reader to read serialized information from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Group instanceOfGroup = element as Group;
			System.Diagnostics.Debug.Assert(instanceOfGroup != null, "Expecting an instance of Group!");

			// Loop while within first child point.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements(serializationContext, instanceOfGroup, reader);
		}

		/// <summary>
		/// Reads instances of elements embedded in the specified element.
		/// </summary>
		private static void ReadChildElements(SerializationContext serializationContext, Group element, XmlReader reader)
		{
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				if (string.Compare(reader.LocalName, "messages", StringComparison.CurrentCulture) == 0)
				{
					// An empty <messages/> element gives no links, the same as when it is absent.
					if (reader.IsEmptyElement)
					{
						SerializationUtilities.Skip(reader);
					}
					else
					{
						// The reader steps into the messages element, reads each link, and then
						// skips past its end tag.
						SerializationUtilities.SkipToFirstChild(reader);
						ReadGroupReferencesmessagesInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Reads instances of Message embedded within this instance of Group.
		/// </summary>
		private static void ReadGroupReferencesmessagesInstances(SerializationContext serializationContext, Group element, XmlReader reader)
		{
			// Loop while there are more child elements.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				DomainClassXmlSerializer serializerOfRolePlayer = serializationContext.Directory.GetSerializer(Message.DomainClassId);
				System.Diagnostics.Debug.Assert(serializerOfRolePlayer != null, "Cannot find serializer for Message!");
				Moniker targetRolePlayerMoniker = 
					serializerOfRolePlayer.TryCreateMonikerInstance(serializationContext, reader, element, GroupReferencesmessages.DomainClassId, element.Partition);
				// Short form: the link is created with the unresolved moniker as its Message end,
				// and the moniker element is then skipped.
				if (targetRolePlayerMoniker != null)
				{
					// Create a new element from a short form relationship.
					new GroupReferencesmessages(element.Partition, new RoleAssignment(GroupReferencesmessages.GroupDomainRoleId, element), new RoleAssignment(GroupReferencesmessages.MessageDomainRoleId, targetRolePlayerMoniker));
					SerializationUtilities.Skip(reader);
					continue;
				}
				// Full form: the child is read as a relationship element in its own right.
				Type instanceType = typeof(GroupReferencesmessages);
				DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(GroupReferencesmessages.DomainClassId) as DomainRelationshipXmlSerializer;
				System.Diagnostics.Debug.Assert(relationshipSerializer != null, "Cannot find serializer for GroupReferencesmessages!");
				GroupReferencesmessages relationshipInstance = relationshipSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as GroupReferencesmessages;
				if (relationshipInstance != null)
				{
					// The full form of exactly this relationship type is reported as unexpected,
					// but it is still read.
					if (relationshipInstance.GetType() == instanceType)
					{
						DLF1SerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(GroupReferencesmessages));
					}
					// The Group end is set before the relationship's own Read runs, so that Read
					// sees a link already attached to this group.
					DomainRoleInfo.SetRolePlayer(relationshipInstance, GroupReferencesmessages.GroupDomainRoleId, element);
					DomainClassXmlSerializer elementSerializer = serializationContext.Directory.GetSerializer(relationshipInstance.GetDomainClass().Id);
					System.Diagnostics.Debug.Assert(elementSerializer != null, "Cannot find serializer for " + relationshipInstance.GetDomainClass().Name + "!");
					elementSerializer.Read(serializationContext, relationshipInstance, reader);
				}
				else
				{
					// A child that is neither a moniker nor a relationship element is skipped
					// without a message.
					SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// See DomainClassXmlSerializer.TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition).
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			ModelElement newInstance = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tag = reader.LocalName;

				// Only the exact "group" tag is handled by this serializer; other tags are sent to
				// the serializer of the derived class that owns the tag.
				if (string.Compare(tag, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Concrete tag match, assume that the correct serializer is being used for this element.
					newInstance = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Searching for the correct serializer based on reader tag, note that the tags
					// should match since the tag of "this" serializer is overridable (ie., not final
					// and reimplemented).
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClasses != null);
					DomainClassInfo domainClassInfo = null;
					// An unknown tag returns null and leaves the reader where it was, for the
					// caller to handle.
					if (derivedClasses.TryGetValue(tag, out domainClassInfo) && domainClassInfo != null)
					{
						GroupSerializer serializerOfInstance = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as GroupSerializer;
						System.Diagnostics.Debug.Assert(serializerOfInstance != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						newInstance = serializerOfInstance.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return newInstance;
		}

		/// <summary>
		/// See DomainClassXmlSerializer.CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition).
		/// </summary>
		/// <returns>Group</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			Guid id;
			try
			{
				// A group without an Id still loads, under a fresh Guid, with a warning reporting
				// that Guid.
				if (idString == null)
				{
					id = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
				{
					id = new Guid(idString);
				}

				return new Group(
						partition,
						new PropertyAssignment(ElementFactory.IdPropertyAssignment, id)
					);
			}
			catch (Exception e)
			{
				// Only Guid parse errors are turned into a reported invalid value with a null
				// result; any other exception is passed on to the caller.
				if (!(e is ArgumentNullException || e is FormatException || e is OverflowException))
					throw; // Don't know what this is, so rethrow.
				
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(
					serializationContext, reader, 
					"Id", 
					typeof(Guid), idString);
				return null;
			}
		}

		#region Derived serializer class handling

		/// <summary>
		/// Constructs a hash table of partition serializers keyed on the tag.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory instance.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			// This must run only once for each serializer instance, since derivedClasses is filled
			// only while it is null.
			System.Diagnostics.Debug.Assert(derivedClasses == null);

			// Create a hash table keyed on the tag of a partition serializer.
			//
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

			// Create entries for all concrete serializers in the serialization list.
			//
			DomainClassInfo thisDomainClassRoot = domainDataDirectory.GetDomainClass(Group.DomainClassId);
			System.Diagnostics.Debug.Assert(thisDomainClassRoot != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> allDerivedDomainClasses = thisDomainClassRoot.AllDescendants;
			if (allDerivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedDomainClasses)
				{
					Type instanceType = derivedClass.ImplementationClass;

					// Abstract classes cannot be instantiated from XML, so their tags are not
					// registered.
					if (instanceType.IsAbstract)
								continue;

					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null)
					{
						string derivedClassXmlTag = derivedClassSerializer.XmlTagName;
						if (!string.IsNullOrEmpty(derivedClassXmlTag))
						{
							// Add concrete classes that implement this DomainClass or its descendents.
							System.Diagnostics.Debug.Assert(!derivedClasses.ContainsKey(derivedClassXmlTag));
							// Dictionary.Add throws ArgumentException if two classes share a tag,
							// so tags must be unique among the descendants.
							derivedClasses.Add(derivedClassXmlTag, derivedClass);
						}
					}
				}
			}
		}

		#endregion
		#region Monikers

		/// <summary>
		/// See DomainClassXmlSerializer.TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition).
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			Moniker moniker = null;

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tag = reader.LocalName;

				// Only "groupMoniker" is handled here; other moniker tags go to the serializer of
				// a derived class, and unknown tags give null.
				if (string.Compare(tag, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Concrete tag match, assume that the correct serializer is being used for this element.
					moniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo domainClassInfo = null;
					if (derivedClassMonikers.TryGetValue(tag, out domainClassInfo) && domainClassInfo != null)
					{
						GroupSerializer serializerOfMoniker = serializationContext.Directory.GetSerializer(domainClassInfo.Id) as GroupSerializer;
						System.Diagnostics.Debug.Assert(serializerOfMoniker != null, "Cannot find serializer for " + domainClassInfo.Name + "!");
						moniker = serializerOfMoniker.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// CreateMonikerInstance
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="reader">XmlReader instance.</param>
		/// <param name="sourceRolePlayer">Source role player.</param>
		/// <param name="relDomainClassId">Relationship class id.</param>
		/// <param name="partition">Partition instance.</param>
		/// <returns>Moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (monikerString == null) 
			{
				DLF1SerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					// Parsing and then formatting as "D" makes braced or upper-case Guids give the
					// same key that WriteMoniker writes, for example "{AB...}" becomes lower-case
					// hex with hyphens and no braces.
					Guid newId = new Guid(monikerString);
					monikerString = newId.ToString("D", CultureInfo.CurrentCulture);
					Moniker newInstance = new Moniker(new MonikerKey(monikerString, relDomainClassId, Group.DomainClassId, partition.Store),  partition.Store);
					// The file location, line and column are recorded so that a moniker which
					// cannot be resolved can be reported where it appears.
					newInstance.Location = serializationContext.Location;
					IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
					if (xmlLineInfo != null)
					{
						newInstance.Line = xmlLineInfo.LineNumber;
						newInstance.Column = xmlLineInfo.LinePosition;
					}
					return newInstance;
				}
				catch (Exception e)
				{
					// Only parse errors are reported as invalid values; any other exception is
					// passed on to the caller.
					if (!(e is FormatException || e is OverflowException))
						throw; // Don't know what this is, so rethrow.
				
					DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), monikerString);
					return null;
				}

			}
		}

		/// <summary>
		/// Constructs a hash table of partition serializers keyed on the Moniker tag.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory instance.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			System.Diagnostics.Debug.Assert(derivedClassMonikers == null);

			// Create a hash table keyed on the tag of a partition serializer.
			//
			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);

			// Create entries for all concrete serializers in the serialization list.
			//
			DomainClassInfo thisDomainClassRoot = domainDataDirectory.GetDomainClass(Group.DomainClassId);
			System.Diagnostics.Debug.Assert(thisDomainClassRoot != null, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> allDerivedDomainClasses = thisDomainClassRoot.AllDescendants;
			if (allDerivedDomainClasses != null)
			{
				foreach (DomainClassInfo derivedClass in allDerivedDomainClasses)
				{
					// Unlike the instance table, abstract classes are registered here as well.
					DomainClassXmlSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedClassSerializer != null)
					{
						string derivedClassMonikerTag = derivedClassSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedClassMonikerTag))
						{
							// Add concrete classes that implement this DomainClass or its descendents.
							System.Diagnostics.Debug.Assert(!derivedClassMonikers.ContainsKey(derivedClassMonikerTag));
							// Dictionary.Add throws ArgumentException on a duplicate moniker tag,
							// so moniker tags must be unique among the descendants.
							derivedClassMonikers.Add(derivedClassMonikerTag, derivedClass);
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// See DomainClassXmlSerializer.WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer).
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");
			
			// The value is the Group's Id in "D" form, which is the key that CreateMonikerInstance
			// builds when the file is read back.
			string value = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!String.IsNullOrEmpty(value));
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, value);
			writer.WriteEndElement();
		}
		#endregion

		#region Base overloads

		/// <summary>
		/// See DomainClassXmlSerializer.Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings).
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			// The namespace is written only when settings are given and the namespace is not
			// empty.
			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName,
					rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id is always written, because monikers in other elements refer to the Group by
			// it.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));

			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			// After a failure the children are left out, but the end element is still written so
			// the XML stays balanced.
			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes out the properties as XML attributes of the current element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer to output information to.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Group instanceOfGroup = element as Group;
			System.Diagnostics.Debug.Assert(instanceOfGroup != null, "Expecting an instance of Group");

			if (!serializationContext.Result.Failed)
			{
				string propertyValue = instanceOfGroup.Name;
				if (!serializationContext.Result.Failed)
				{
					// A null or empty Name is left out, and reading the file back then leaves Name
					// unchanged.
					if (!String.IsNullOrEmpty(propertyValue))
						writer.WriteAttributeString("name", propertyValue);
				}
			}
		}

		/// <summary>
		/// Writes out the Group element as an XML child element.
		/// </summary>
		/// <param name="serializationContext">SerializationContext instance.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">Xml writer to output information to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Group instanceOfGroup = element as Group;
			System.Diagnostics.Debug.Assert(instanceOfGroup != null, "Expecting an instance of Group!");

			// Loop while within first child point.
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, instanceOfGroup, writer);
		}

		/// <summary>
		/// Writes the child elements of this instance of Group to the specified writer.
		/// </summary>
		private static void WriteChildElements(SerializationContext serializationContext, Group element, XmlWriter writer)
		{
			
			// Get all Message elements linked through relationship GroupReferencesmessages to this instance of Group.
			System.Collections.ObjectModel.ReadOnlyCollection<GroupReferencesmessages> relationshipsOfmessages = GroupReferencesmessages.GetLinksTomessages(element);
			// Without links no "messages" element is written; the reader treats that the same as
			// an empty one.
			if (!serializationContext.Result.Failed && relationshipsOfmessages.Count > 0)
			{
				DomainRelationshipXmlSerializer relationshipSerializer = serializationContext.Directory.GetSerializer(GroupReferencesmessages.DomainClassId) as DomainRelationshipXmlSerializer;
				System.Diagnostics.Debug.Assert(relationshipSerializer != null, "Cannot find serializer for GroupReferencesmessages!");
				writer.WriteStartElement("messages");
				Type instanceType = typeof(GroupReferencesmessages);
				foreach (GroupReferencesmessages relationship in relationshipsOfmessages)
				{
					// The loop stops on failure, but the end tag below is still written.
					if (serializationContext.Result.Failed) break;
					// A derived relationship type is written in full form by its own serializer;
					// this exact type is written as a moniker of its Message, which is the short
					// form the reader expects.
					if (relationship.GetType() != instanceType) 
					{
						DomainClassXmlSerializer serializerOfInstance = serializationContext.Directory.GetSerializer(relationship.GetDomainClass().Id);
						System.Diagnostics.Debug.Assert(serializerOfInstance != null, "Cannot find serializer for " + relationship.GetDomainClass().Name + "!");
						serializerOfInstance.Write(serializationContext, relationship, writer);
						continue;
					}
					ModelElement targetRolePlayer = relationship.Message;
					DomainClassXmlSerializer serializerOfRolePlayer = serializationContext.Directory.GetSerializer(targetRolePlayer.GetDomainClass().Id);
					System.Diagnostics.Debug.Assert(serializerOfRolePlayer != null, "Cannot find serializer for " + targetRolePlayer.GetDomainClass().Name + "!");
					serializerOfRolePlayer.WriteMoniker(serializationContext, targetRolePlayer, writer, element, relationshipSerializer);
				}
				writer.WriteEndElement();
			}
		}

		#endregion
		/// <summary>
		/// See DomainClassXmlSerializer.CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element).
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			Group instanceOfGroup = element as Group;
			System.Diagnostics.Debug.Assert(instanceOfGroup != null, "Expecting an instance of Group!");

			// The same "D" form as the Id attribute, so monikers and Ids compare as equal strings.
			return instanceOfGroup.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// See DomainClassXmlSerializer.GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element).
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			// Group monikers carry no qualifier; the Guid alone identifies the element.
			return String.Empty;
		}
	}
}
