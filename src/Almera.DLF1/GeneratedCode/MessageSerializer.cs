using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Microsoft.VisualStudio.Modeling;

namespace Almera.DLF1
{
	/// <summary>
	/// Xml serializer for Message domain class.
	/// </summary>
	public class MessageSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Lazily built map from XML tag name to each non-abstract descendant of Message, filled
		/// the first time TryCreateInstance meets a tag other than "message".
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Lazily built map from moniker tag name to each descendant of Message, filled on the
		/// first moniker tag other than "messageMoniker".
		/// </summary>
		private Dictionary<String, DomainClassInfo> derivedClassMonikers;

		#region Constructor
		/// <summary>
		/// MessageSerializer Constructor
		/// </summary>
		public MessageSerializer()
			: base()
		{
		}
		#endregion

		#region Public overrides
		/// <summary>
		/// Gets the XML tag name for the domain class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "message"; }
		}

		/// <summary>
		/// Gets the reference tag name for domain class.
		/// </summary>
		public override string MonikerTagName
		{
			// References to a Message are written as a messageMoniker element whose Id attribute
			// holds the element's Guid in "D" format; see WriteMoniker and CalculateQualifiedName.
			[DebuggerStepThrough]
			get { return "messageMoniker"; }
		}

		/// <summary>
		/// Gets the moniker attribute name for the domain class.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return "Id"; }
		}

		/// <summary>
		/// Reads XML data in to the passed  element.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Message element.</param>
		/// <param name="reader">Reader to read the XML from, reader.NodeType should be node type element and reader.LocalName is same as this.XmlTagName</param>
		/// <remarks>Reader is positioned at the start of the element when this method is called.</remarks>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");

			// Read properties from the attributes
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// If reading attributes failed, child elements are not visited, but the end tag below
			// is still consumed.
			if (!serializationContext.Result.Failed)
			{
				// Process element only if it is not an empty element
				if (false == reader.IsEmptyElement)
				{
					// read till we find start element 
					SerializationUtilities.SkipToFirstChild(reader);

					// Loop as long as we see child elements.
					while (!serializationContext.Result.Failed &&
						!reader.EOF &&
						reader.NodeType == XmlNodeType.Element)
					{
						// ReadElements consumes the children it recognises. A node still on an
						// element afterwards is unknown; it is reported and skipped so the loop
						// advances.
						ReadElements(serializationContext, element, reader);

						if (!serializationContext.Result.Failed &&
							!reader.EOF &&
							reader.NodeType == XmlNodeType.Element)
						{
							// we didn't read the element. skip it
							DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}
			// Consumes the end tag, or the whole element when it is empty, leaving the reader on
			// the next sibling for the caller.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region ReadHelper methods
		/// <summary>
		/// Reads properties as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Message element.</param>
		/// <param name="reader">Reader to read the XML from.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext,
			ModelElement element, XmlReader reader)
		{
			Message messageElement = element as Message;
			Debug.Assert(null != messageElement, "Expecting an instance of Message");

			// Read property: Name
			if (!serializationContext.Result.Failed)
			{
				// A missing name attribute leaves Name untouched. A value that cannot be converted
				// is reported and ignored and does not fail the read.
				string nameString = reader.GetAttribute("name");
				if (null != nameString)
				{
					string nameValue;
					if (SerializationUtilities.TryGetValue<string>(
						SerializationUtilities.UnescapeXmlString(nameString), out nameValue))
					{
						messageElement.Name = nameValue;
					}
					else
					{
						DLF1SerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext,
							reader, "name", typeof(string), nameString);
					}
				}
			}
		}

		/// <summary>
		/// Reads element properties.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Message element.</param>
		/// <param name="reader">Reader to read the XML from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext,
			ModelElement element, XmlReader reader)
		{
			Message messageInstance = element as Message;
			Debug.Assert(null != messageInstance, "Expecting an instance of Message!");

			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements(serializationContext, messageInstance, reader);
		}

		private static void ReadChildElements(SerializationContext serializationContext, Message element, XmlReader reader)
		{
			if (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				// Only a "fields" child is recognised. Any other tag is left unread, so Read
				// reports and skips it.
				if (String.Compare(reader.LocalName, "fields", StringComparison.CurrentCulture) == 0)
				{
					// A fields element with no children adds nothing; it is skipped whole.
					if (reader.IsEmptyElement)
					{
						// This is an empty "collection" element, skip it.
						SerializationUtilities.Skip(reader);
					}
					else
					{
						// Steps into the collection. The Skip after the loop consumes the closing
						// fields tag.
						SerializationUtilities.SkipToFirstChild(reader);

						ReadMessageHasfieldsInstances(serializationContext, element, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}

		/// <summary>
		/// Each child of fields is either a Field element in full form (the short form of the link)
		/// or a relationship element (the long form). Anything neither serializer recognises is
		/// skipped.
		/// </summary>
		private static void ReadMessageHasfieldsInstances(SerializationContext serializationContext, Message element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed &&
				!reader.EOF &&
				reader.NodeType == XmlNodeType.Element)
			{
				// The Field serializer is tried first. A Field is added to the message, which
				// creates the embedding link, before its own content is read.
				DomainClassXmlSerializer fieldSerializer = serializationContext.Directory.GetSerializer(Field.DomainClassId);
				Debug.Assert(null != fieldSerializer, "Cannot find serializer for Field!");
				DomainClassXmlSerializer serializer;
				Field fieldInstance = fieldSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as Field;
				if (null != fieldInstance)
				{
					// Add the field to the collection
					element.fields.Add(fieldInstance);

					// Get serializer for the field
					serializer = serializationContext.Directory.GetSerializer(fieldInstance.GetDomainClass().Id);
					Debug.Assert(null != serializer, "Cannot find serializer for " + fieldInstance.GetDomainClass().Name + "!");

					// Let the serializer deal with the node
					serializer.Read(serializationContext, fieldInstance, reader);
					continue;
				}
				else
				{
					// Look for a short form relationship name
					Type relType = typeof(MessageHasfields);
					DomainRelationshipXmlSerializer relSerializer =
						serializationContext.Directory.GetSerializer(MessageHasfields.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert(null != relSerializer, "Cannot find serializer for MessageHasfields!");
					// Long form: the link's role player is set to this message before the
					// relationship serializer reads its content. The plain MessageHasfields type
					// is still read, but a warning is logged because it is expected in short form;
					// derived link types get no warning.
					MessageHasfields relInstance = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as MessageHasfields;
					if (null != relInstance)
					{
						if (relInstance.GetType() == relType)
						{
							DLF1SerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext,
								reader, typeof(MessageHasfields));
						}

						// Set the role player
						DomainRoleInfo.SetRolePlayer(relInstance, MessageHasfields.MessageDomainRoleId, element);

						// Get serializer for relationship
						serializer = serializationContext.Directory.GetSerializer(relInstance.GetDomainClass().Id);
						Debug.Assert(null != serializer, "Cannot find serializer for " + relInstance.GetDomainClass().Name + "!");

						// Let the serializer deal with the node
						serializer.Read(serializationContext, relInstance, reader);
					}
					else
					{
						// not expecting anything, read till we find start element 
						SerializationUtilities.Skip(reader);
					}
				}
			}
		}
		#endregion

		#region Instance Creation
		/// <summary>
		/// Tries to create an instance of a class derived from Message.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader positioned at the Message element.</param>
		/// <param name="partition">Partition into which the new Message instance will be added.</param>
		/// <returns>A new instance of a class derived from Message or null</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext,
			XmlReader reader, Partition partition)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(null != partition);
			if (null == partition) throw new ArgumentNullException("partition");

			ModelElement element = null;
			// Make sure we do not process an empty element
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				String name = reader.LocalName;

				// An exact "message" tag creates a Message; other tags are resolved through the
				// derived-class table. The comparison is culture-sensitive, like the table's
				// comparer.
				if (0 == String.Compare(name, XmlTagName, StringComparison.CurrentCulture))
				{
					element = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Construct derived class lookup table
					if (null == derivedClasses) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(null != derivedClasses);
					// Lookup the class from its derived classes.
					DomainClassInfo classInfo = null;
					// An unknown tag returns null so the caller can try other serializers.
					if (derivedClasses.TryGetValue(name, out classInfo) && null != classInfo)
					{
						// Derived classes must have serializers deriving from MessageSerializer,
						// because CreateInstance is protected; only the assertion checks that.
						MessageSerializer derivedSerializer = serializationContext.Directory.GetSerializer(classInfo.Id) as MessageSerializer;
						Debug.Assert(null != derivedSerializer, "Cannot find serializer for " + classInfo.Name + "!");
						element = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return element;
		}

		/// <summary>
		/// Creates a new instance of Message.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">Reader positioned at the Message element.</param>
		/// <param name="partition">Partition into which the new Message instance will be added.</param>
		/// <returns>A new instance of Message or null</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The Id attribute becomes the element's Guid, so monikers elsewhere in the file
			// resolve to it. With no Id, a new Guid is generated, a MissingId message is logged
			// and the element is still created.
			string id = reader.GetAttribute("Id");
			Guid newGuid;
			try
			{
				if (null == id)
				{
					newGuid = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newGuid);
				}
				else
				{
					// Malformed text makes the Guid constructor throw. The exception is caught
					// below, reported as an invalid Id, and no element is created (null is
					// returned).
					newGuid = new Guid(id);
				}
				return new Message(partition,
					new PropertyAssignment(ElementFactory.IdPropertyAssignment, newGuid));
			}
			catch (ArgumentNullException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, "Id", typeof(Guid), id);
			}
			catch (FormatException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, "Id", typeof(Guid), id);
			}
			catch (OverflowException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, "Id", typeof(Guid), id);
			}
			return null;
		}
		#endregion

		#region Derived Classes
		/// <summary>
		/// Fills derivedClasses from all descendants of Message. Abstract ones are skipped because
		/// they cannot be instantiated. A duplicate tag asserts in debug builds, and Add then
		/// throws.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext,
			DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(null == derivedClasses);

			// A culture-sensitive comparer, so lookups agree with the String.Compare test in
			// TryCreateInstance.
			derivedClasses = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo messageClassInfo = domainDataDirectory.GetDomainClass(Message.DomainClassId);
			Debug.Assert(null != messageClassInfo, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendants = messageClassInfo.AllDescendants;

			if (null != descendants)
			{
				foreach (DomainClassInfo childClassInfo in descendants)
				{
					// Ignore abstract classes.
					Type instanceType = childClassInfo.ImplementationClass;
					if (instanceType.IsAbstract) continue;

					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childClassInfo.Id);
					if (null != serializer)
					{
						String tagName = serializer.XmlTagName;
						if (false == String.IsNullOrEmpty(tagName))
						{
							Debug.Assert(false == derivedClasses.ContainsKey(tagName));
							derivedClasses.Add(tagName, childClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region Create Monikers
		/// <summary>
		/// Tries to create a DomainModel Moniker from the passed xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">Source Role Player.</param>
		/// <param name="relDomainClassId">related DomainClassId.</param>
		/// <param name="partition">Partition where moniker will be placed.</param>
		/// <returns>Model Element Moniker if successful else null.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(null != sourceRolePlayer);
			if (null == sourceRolePlayer) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(null != partition);
			if (null == partition) throw new ArgumentNullException("partition");

			Moniker newMoniker = null;
			// Make sure we do not process an empty element
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				String name = reader.LocalName;

				// An exact "messageMoniker" tag is handled here; other tags go to derived
				// serializers, and unknown ones yield null.
				if (0 == String.Compare(name, MonikerTagName, StringComparison.CurrentCulture))
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Construct derived class lookup table
					if (null == derivedClassMonikers) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(null != derivedClassMonikers);
					// Lookup the class from its derived classes.
					DomainClassInfo classInfo = null;
					if (derivedClassMonikers.TryGetValue(name, out classInfo) && null != classInfo)
					{
						MessageSerializer derivedSerializer = serializationContext.Directory.GetSerializer(classInfo.Id) as MessageSerializer;
						Debug.Assert(null != derivedSerializer, "Cannot find serializer for " + classInfo.Name + "!");
						newMoniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Moniker instance creator.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader.</param>
		/// <param name="sourceRolePlayer">Source Role Player.</param>
		/// <param name="relDomainClassId">related DomainClassId.</param>
		/// <param name="partition">Partition where moniker will be placed.</param>
		/// <returns>Model Element Moniker if successful else null.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext,
			XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is unescaped before being parsed as a Guid. A missing attribute is
			// reported and yields no moniker.
			string monikerString = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if (null == monikerString)
			{
				DLF1SerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				// Normalised to "D" format so different spellings of the same Guid (braces, letter
				// case) produce the same moniker key as the Id written by CalculateQualifiedName.
				Guid elementGuid = new Guid(monikerString);
				// Normalize the guid, use the "D" format
				monikerString = elementGuid.ToString("D", CultureInfo.CurrentCulture);

				// Create a new Moniker based on the key
				Moniker messageMoniker = new Moniker(
					new MonikerKey(monikerString, relDomainClassId, Message.DomainClassId, partition.Store),
					partition.Store);

				// Add line and column numbers to the moniker
				messageMoniker.Location = serializationContext.Location;
				// Line and column are recorded only when the reader exposes IXmlLineInfo;
				// otherwise only the location is set.
				IXmlLineInfo lineInfo = reader as IXmlLineInfo;
				if (null != lineInfo)
				{
					messageMoniker.Line = lineInfo.LineNumber;
					messageMoniker.Column = lineInfo.LinePosition;
				}
				return messageMoniker;
			}
			catch (FormatException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, MonikerAttributeName, typeof(Guid), monikerString);
			}
			catch (OverflowException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext,
					reader, MonikerAttributeName, typeof(Guid), monikerString);
			}
			return null;
		}
		#endregion

		#region Derived Monikers
		/// <summary>
		/// Unlike the element table, abstract descendants are kept; only a serializer with a
		/// non-empty moniker tag is required. Duplicate tags assert, then Add throws.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext,
			DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(null == derivedClassMonikers);

			derivedClassMonikers = new Dictionary<String, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo messageClassInfo = domainDataDirectory.GetDomainClass(Message.DomainClassId);
			Debug.Assert(null != messageClassInfo, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendants = messageClassInfo.AllDescendants;

			if (null != descendants)
			{
				foreach (DomainClassInfo childClassInfo in descendants)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(childClassInfo.Id);
					if (null != serializer)
					{
						String tagName = serializer.MonikerTagName;
						if (false == String.IsNullOrEmpty(tagName))
						{
							Debug.Assert(false == derivedClassMonikers.ContainsKey(tagName));
							derivedClassMonikers.Add(tagName, childClassInfo);
						}
					}
				}
			}
		}
		#endregion

		#region Write Monikers
		/// <summary>
		/// Writes a reference moniker to the passed xml.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized. An instance of Message.</param>
		/// <param name="writer">XmlWriter to write serialized xml.</param>
		/// <param name="sourceRolePlayer">Role player for "source" role.</param>
		/// <param name="relSerializer">DomainRelationshipInfo for call back into
		/// its relationship serializer to base type serializers.</param>
		/// <remarks>If this method is called, the serializer must support writing of
		/// element references using Monikers.</remarks>
		public override void WriteMoniker(SerializationContext serializationContext,
			ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer,
			DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(null != writer);
			if (null == writer) throw new ArgumentNullException("writer");
			Debug.Assert(null != sourceRolePlayer);
			if (null == sourceRolePlayer) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(null != relSerializer);
			if (null == relSerializer) throw new ArgumentNullException("relSerializer");

			// The moniker value is the element's Guid from CalculateQualifiedName and must be
			// non-empty for the reference to resolve.
			String monikerValue = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(monikerValue));
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, monikerValue);
			writer.WriteEndElement();
		}
		#endregion

		#region Write methods
		/// <summary>
		/// Writes a new Message instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to be serialized. An instance of Message.</param>
		/// <param name="writer">XmlWriter to write serialized xml.</param>
		/// <param name="rootElementSettings">Root element settings.</param>
		public override void Write(SerializationContext serializationContext,
			ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element)
				throw new ArgumentNullException("element");
			Debug.Assert(null != writer);
			if (null == writer)
				throw new ArgumentNullException("writer");

			if (null != rootElementSettings && false == string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
			// dslVersion is written only when a version is given, as four parts, e.g. 1.0.0.0.
			// After it, the Id attribute is always written so monikers can resolve to this
			// element.
			if (null != rootElementSettings && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			
			// Write Id
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			
			// Write Properties as attributes
			WritePropertiesAsAttributes(serializationContext, element, writer);
			
			// Write elements if there is no failure
			if (!serializationContext.Result.Failed) 
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes properties as XML attributes to passed XmlWriter.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Message instance to be serialized.</param>
		/// <param name="writer">XmlWriter to write serialized xml.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext,
			ModelElement element, XmlWriter writer)
		{
			Message messageElement = element as Message;
			Debug.Assert(null != messageElement, "Expecting an instance of Message");

			// Write property: Name
			if (!serializationContext.Result.Failed)
			{
				string nameValue = messageElement.Name;
				if (!serializationContext.Result.Failed)
				{
					// A null or empty Name writes no attribute. Reading such a file back leaves
					// Name unassigned.
					if (false == string.IsNullOrEmpty(nameValue))
						writer.WriteAttributeString("name", nameValue);
				}
			}
		}

		/// <summary>
		/// Writes child elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Message instance to be serialized.</param>
		/// <param name="writer">XmlWriter to write serialized xml.</param>
		protected virtual void WriteElements(SerializationContext serializationContext,
			ModelElement element, XmlWriter writer)
		{
			Message messageElement = element as Message;
			Debug.Assert(null != messageElement, "Expecting an instance of Message!");

			if (!serializationContext.Result.Failed) WriteChildElements(serializationContext, messageElement, writer);
		}

		private static void WriteChildElements(SerializationContext serializationContext, Message element, XmlWriter writer)
		{
			// The fields wrapper is written only when there is at least one link, so a Message
			// without fields has no fields element.
			ReadOnlyCollection<MessageHasfields> fieldsLinks = MessageHasfields.GetLinksTofields(element);
			if (!serializationContext.Result.Failed && fieldsLinks.Count > 0)
			{
				writer.WriteStartElement("fields");

				Type relType = typeof(MessageHasfields);
				foreach (MessageHasfields link in fieldsLinks)
				{
					// Stops at the first failure but still closes the fields element below.
					if (serializationContext.Result.Failed)
						break;
					// Plain MessageHasfields links are written in short form, as just the Field
					// element. Subtypes are written in long form through their own serializer,
					// matching the two paths in ReadMessageHasfieldsInstances.
					if (link.GetType() != relType)
					{
						// Write the relationship out using its Serializer
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(link.GetDomainClass().Id);
						Debug.Assert(null != serializer, "Cannot find serializer for " + link.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, link, writer);
					}
					else
					{
						ModelElement target = link.Field;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
						Debug.Assert(null != serializer, "Cannot find serializer for " + target.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, target, writer);
					}
				}
				writer.WriteEndElement();
			}
		}

		#endregion

		#region Qualified Name
		/// <summary>
		/// Gets the qualified name for an element. This method does NOT have to
		/// be implemented if the element does not support IMonikerResolver and
		/// the method call semantics change. The behavior for non-moniker supporting element is
		/// currently treated as a failure to resolve a moniker.
		/// </summary>
		/// <param name="directory">DomainClassXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Guid for the passed element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(null != directory);
			if (null == directory) throw new ArgumentNullException("directory");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");

			Message messageElement = element as Message;
			Debug.Assert(null != messageElement, "Expecting an instance of Message!");

			// The qualified name is the bare Guid in "D" format, with no parent path, which is
			// exactly what CreateMonikerInstance parses back.
			return messageElement.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Gets the qualifier for "GetQualified name" method. The "qualifier" is moniker specific.
		/// </summary>
		/// <param name="directory">DomainClassXmlSerializerDirectory.</param>
		/// <param name="element">ModelElement instance.</param>
		/// <returns>Qualifier string.</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(null != directory);
			if (null == directory) throw new ArgumentNullException("directory");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");

			// Message monikers carry no qualifier; the Guid alone identifies the element.
			return string.Empty;
		}
		#endregion
	}
}
