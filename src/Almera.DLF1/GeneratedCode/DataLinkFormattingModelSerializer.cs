using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using Microsoft.VisualStudio.Modeling;

namespace Almera.DLF1
{
	#region DataLinkFormattingModelSerializer

	/// <summary>
	/// Serializer for DataLinkFormattingModel.
	/// This serializer wraps the standard DomainClassSerializer and adds special handling for derived classes.
	/// </summary>
	public class DataLinkFormattingModelSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Lookup table from xml tag name to derived domain classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;

		/// <summary>
		/// Lookup table from moniker tag name to derived domain classes.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		#region Construction
		/// <summary>
		/// DataLinkFormattingModelSerializer Constructor
		/// </summary>
		public DataLinkFormattingModelSerializer()
		{
		}

		/// <summary>
		/// Gets the XML tag name that should be used to represent this class. 
		/// </summary>
		/// <value>XML tag name for this class.</value>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "dataLinkFormattingModel";
			}
		}

		/// <summary>
		/// Gets the XML tag name that should be used to represent this class in a moniker. 
		/// </summary>
		/// <value>The XML tag name for this class in a moniker.</value>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get
			{
				return "dataLinkFormattingModelMoniker";
			}
		}

		/// <summary>
		/// Gets the name of the XML attribute that should be used to contain a serialized moniker.
		/// </summary>
		/// <value>XML attribute name for a monker encoded as part of this class.</value>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get
			{
				return "Id";
			}
		}
		#endregion Construction
		#region Deserialization
		/// <summary>
		/// Populates the provided <paramref name="element"/> based on the contents of the file using the <paramref name="reader"/>.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Domain model element to populate.</param>
		/// <param name="reader">XmlReader to read from.</param>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			#endregion
			// Attributes are read first. The child loop runs only if they produced no failure.
			ReadPropertiesFromAttributes(serializationContext, element, reader);

			// An empty element such as <dataLinkFormattingModel/> has no children. Control goes
			// straight to the final Skip.
			if (!serializationContext.Result.Failed)
				if (!reader.IsEmptyElement)
				{
					// This moves onto the first child element so the loop starts on it.
					SerializationUtilities.SkipToFirstChild(reader);
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						ReadElements(serializationContext, element, reader);
						// ReadElements returns while still on an element only when nothing claimed
						// it. Reporting it and then skipping it is what moves the loop forward.
						// Without the Skip, ReadElements would be handed the same element again
						// and the loop would never end.
						if (!(serializationContext.Result.Failed || reader.EOF) && reader.NodeType == XmlNodeType.Element)
						{
							// Unknown element; fire a serialization error.
							DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			// This advances past this element, whether or not it had children, so the caller
			// resumes at the following node.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Called to populate the element from attributes within the XML reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Domain model element to populate.</param>
		/// <param name="reader">XmlReader to read from.</param>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		/// <summary>
		/// Populates the element given (it already exists) from the reader.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Domain model element to populate.</param>
		/// <param name="reader">XmlReader to read from.</param>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			DataLinkFormattingModel elementOfThisType = element as DataLinkFormattingModel;
			Debug.Assert(elementOfThisType != null, "Expecting an instance of DataLinkFormattingModel!");
			// Children elements.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				ReadChildElements(serializationContext, elementOfThisType, reader);
		}

		/// <summary>
		/// Reads child elements from DataLinkFormattingModel.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">DataLinkFormattingModel to deserialize into.</param>
		/// <param name="reader">XmlReader to read from.</param>
		private static void ReadChildElements(SerializationContext serializationContext, DataLinkFormattingModel element, XmlReader reader)
		{
			// The loop accepts "groups" and "messages" in either order and more than once. Each
			// occurrence adds to the same collections.
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				switch (reader.LocalName)
				{
					case "groups":
						if (reader.IsEmptyElement)
							SerializationUtilities.Skip(reader);
						else
						{
							// Stepping into the wrapper lets the instance loop start on its first
							// child element.
							SerializationUtilities.SkipToFirstChild(reader);
							ReadDataLinkFormattingModelHasgroupsInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader); // Skip over children elements of role.
						}
						break;
					case "messages":
						if (reader.IsEmptyElement)
							SerializationUtilities.Skip(reader);
						else
						{
							// Stepping into the wrapper lets the instance loop start on its first
							// child element.
							SerializationUtilities.SkipToFirstChild(reader);
							ReadDataLinkFormattingModelHasmessagesInstances(serializationContext, element, reader);
							SerializationUtilities.Skip(reader); // Skip over children elements of role.
						}
						break;
					// Returning instead of skipping hands the unknown element back to Read. Read
					// reports it as unexpected, skips it, and then calls ReadElements again, so
					// known elements after it are still read.
					default: // Unknown element; ignore it.
						return;
				}
			}
		}

		/// <summary>
		/// Reads DataLinkFormattingModel elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">DataLinkFormattingModel to deserialize into.</param>
		/// <param name="reader">XmlReader to read from.</param>
		private static void ReadDataLinkFormattingModelHasgroupsInstances(SerializationContext serializationContext, DataLinkFormattingModel element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// We need to determine if we're dealing with long form or short form serializing by looking at the tag name.
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Group.DomainClassId);
				Debug.Assert(serializer != null, "Cannot find serializer for Group!");
				// A non-null Group means the tag denotes the element itself (long form). A null
				// result sends the element down the relationship path below.
				Group childInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as Group;
				if (childInstance != null)
				{
					// Long form serialized.
					element.groups.Add(childInstance);
					// The serializer is looked up again by the concrete domain class, so a derived
					// Group's own properties and children are read, not only the base ones.
					serializer = serializationContext.Directory.GetSerializer(childInstance.GetDomainClass().Id);
					Debug.Assert(serializer != null, "Cannot find serializer for " + childInstance.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, childInstance, reader);
				}
				else
				{
					// Short form serialized.
					Type expectedType = typeof(DataLinkFormattingModelHasgroups);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(DataLinkFormattingModelHasgroups.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert(relSerializer != null, "Cannot find serializer for DataLinkFormattingModelHasgroups!");
					DataLinkFormattingModelHasgroups childRel = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataLinkFormattingModelHasgroups;
					if (childRel != null)
					{
						// A link created here of exactly the base relationship type is reported
						// through ExpectingShortFormRelationship. It is still attached and read
						// afterwards.
						if(childRel.GetType() == expectedType)
						{
							DLF1SerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(DataLinkFormattingModelHasgroups));
						}
						// The link is attached to this model as its source role player before its
						// contents are read.
						DomainRoleInfo.SetRolePlayer(childRel, DataLinkFormattingModelHasgroups.DataLinkFormattingModelDomainRoleId, element);
						serializer = serializationContext.Directory.GetSerializer(childRel.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + childRel.GetDomainClass().Name + "!");
						serializer.Read(serializationContext, childRel, reader);
					}
					else
						SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Reads DataLinkFormattingModel elements.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">DataLinkFormattingModel to deserialize into.</param>
		/// <param name="reader">XmlReader to read from.</param>
		private static void ReadDataLinkFormattingModelHasmessagesInstances(SerializationContext serializationContext, DataLinkFormattingModel element, XmlReader reader)
		{
			while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				// We need to determine if we're dealing with long form or short form serializing by looking at the tag name.
				DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(Message.DomainClassId);
				Debug.Assert(serializer != null, "Cannot find serializer for Message!");
				Message childInstance = serializer.TryCreateInstance(serializationContext, reader, element.Partition) as Message;
				if (childInstance != null)
				{
					// Long form serialized.
					element.messages.Add(childInstance);
					serializer = serializationContext.Directory.GetSerializer(childInstance.GetDomainClass().Id);
					Debug.Assert(serializer != null, "Cannot find serializer for " + childInstance.GetDomainClass().Name + "!");
					serializer.Read(serializationContext, childInstance, reader);
				}
				else
				{
					// Short form serialized.
					Type expectedType = typeof(DataLinkFormattingModelHasmessages);
					DomainRelationshipXmlSerializer relSerializer = serializationContext.Directory.GetSerializer(DataLinkFormattingModelHasmessages.DomainClassId) as DomainRelationshipXmlSerializer;
					Debug.Assert(relSerializer != null, "Cannot find serializer for DataLinkFormattingModelHasmessages!");
					DataLinkFormattingModelHasmessages childRel = relSerializer.TryCreateInstance(serializationContext, reader, element.Partition) as DataLinkFormattingModelHasmessages;
					if (childRel != null)
					{
						if(childRel.GetType() == expectedType)
						{
							DLF1SerializationBehaviorSerializationMessages.ExpectingShortFormRelationship(serializationContext, reader, typeof(DataLinkFormattingModelHasmessages));
						}
						DomainRoleInfo.SetRolePlayer(childRel, DataLinkFormattingModelHasmessages.DataLinkFormattingModelDomainRoleId, element);
						serializer = serializationContext.Directory.GetSerializer(childRel.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + childRel.GetDomainClass().Name + "!");
						serializer.Read(serializationContext, childRel, reader);
					}
					else
						SerializationUtilities.Skip(reader);
				}
			}
		}

		/// <summary>
		/// Generate an instance of this element from the XML stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="partition">Partition for the new instance.</param>
		/// <returns>An instance of a DomainClassed derived from Almera.DLF1.DataLinkFormattingModel.</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");
			#endregion
			ModelElement newElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					// Base class.
					newElement = CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Derived classes.
					if (derivedClasses == null)
						ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);

					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;
					// An unrecognized tag yields null without a message. Callers treat null as
					// "not this element".
					if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						// A descendant's serializer must derive from this class. Otherwise the
						// cast fails and CreateInstance cannot be called on it.
						DataLinkFormattingModelSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DataLinkFormattingModelSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newElement = serializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newElement;
		}

		/// <summary>
		/// Generate an instance of this element from the XML stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="partition">Partition for the new instance.</param>
		/// <returns>An instance of DataLinkFormattingModel.</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string idString = reader.GetAttribute("Id");
			Guid id;
			try
			{
				// A missing Id does not stop creation. A fresh Guid is generated and reported, and
				// the element is still built with it.
				if (idString == null)
				{
					// Id is a mandatory attribute.
					id = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id);
				}
				else
					id = new Guid(idString);
				return new DataLinkFormattingModel(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				return null;
			}
			catch (FormatException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				return null;
			}
			catch (OverflowException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), idString);
				return null;
			}
		}

		/// <summary>
		/// For each derived class present in the specified domainDataDirectory, find its serializer using its xml tag and add it to the derivedClasses lookup table.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// The table uses a culture-sensitive comparer, matching the comparison applied to the
			// base tag name.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(DataLinkFormattingModel.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
			if (derivedDomainClasses != null)
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					Type implementationClass = derivedDomainClass.ImplementationClass;
					// Abstract descendants are left out, because no instance can be created for
					// their tags.
					if (!implementationClass.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (derivedSerializer != null)
						{
							string derivedXmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(derivedXmlTagName))
							{
								// A duplicate tag trips this assert only in debug builds. In
								// release builds Dictionary.Add throws ArgumentException.
								Debug.Assert(!derivedClasses.ContainsKey(derivedXmlTagName));
								derivedClasses.Add(derivedXmlTagName, derivedDomainClass);
							}
						}
					}
				}
		}

		/// <summary>
		/// Generates an instance of the moniker in this element from the XML stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="sourceRolePlayer">The source role player that the created Moniker instance belongs to.</param>
		/// <param name="relDomainClassId">Domain relationship id for this Moniker.</param>
		/// <param name="partition">Partition for the new instance.</param>
		/// <returns>An instance of Moniker.</returns>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");

			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");

			Debug.Assert(partition != null);
			if (partition == null)
				throw new ArgumentNullException("partition");
			#endregion
			Moniker newMoniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string tagName = reader.LocalName;
				if (string.Compare(tagName, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					// Base class.
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					// Derived classes.
					if (derivedClassMonikers == null)
						ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);

					// The moniker table is likewise built once and then reused.
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
					{
						DataLinkFormattingModelSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as DataLinkFormattingModelSerializer;
						Debug.Assert(serializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newMoniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Generates an instance of the moniker in this element from the XML stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="reader">XmlReader to read from.</param>
		/// <param name="sourceRolePlayer">The source role player that the created Moniker instance belongs to.</param>
		/// <param name="relDomainClassId">Domain relationship id for this Moniker.</param>
		/// <param name="partition">Partition for the new instance.</param>
		/// <returns>An instance of Moniker.</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// The attribute is unescaped before parsing. A missing attribute is reported as a
			// missing moniker and produces no Moniker.
			string qualifiedName = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			if(qualifiedName == null)
			{
				DLF1SerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			try
			{
				Guid id = new Guid(qualifiedName);
				// The Id is normalized to "D" form so moniker keys match the names
				// CalculateQualifiedName writes. For example,
				// "{6F9619FF-8B86-D011-B42D-00C04FC964FF}" becomes
				// "6f9619ff-8b86-d011-b42d-00c04fc964ff".
				qualifiedName = id.ToString("D", CultureInfo.CurrentCulture);
				Moniker newMoniker = new Moniker(new MonikerKey(qualifiedName, relDomainClassId, DataLinkFormattingModel.DomainClassId, partition.Store), partition.Store);
				newMoniker.Location = serializationContext.Location;
				// Line and column are copied only when the reader tracks line information;
				// otherwise they keep their defaults.
				IXmlLineInfo xmlLineInfo = reader as IXmlLineInfo;
				if (xmlLineInfo != null)
				{
					newMoniker.Line = xmlLineInfo.LineNumber;
					newMoniker.Column = xmlLineInfo.LinePosition;
				}
				return newMoniker;
			}
			catch(FormatException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), qualifiedName);
				return null;
			}
			catch (OverflowException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), qualifiedName);
				return null;
			}
		}

		/// <summary>
		/// For each derived class present in the specified domainDataDirectory, find its serializer using its xml tag and add it to the derivedClassMonikers lookup table.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="domainDataDirectory">DomainDataDirectory.</param>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(DataLinkFormattingModel.DomainClassId);
			Debug.Assert(domainClass != null, "Cannot find DomainClassInfo for ModelRoot!");
			ReadOnlyCollection<DomainClassInfo> derivedDomainClasses = domainClass.AllDescendants;
			if (derivedDomainClasses != null)
				foreach (DomainClassInfo derivedDomainClass in derivedDomainClasses)
				{
					// Unlike the instance table, abstract descendants are included here.
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (derivedSerializer != null)
					{
						string derivedMonikerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(derivedMonikerTagName))
						{
							// A duplicate moniker tag trips this assert only in debug builds. In
							// release builds Dictionary.Add throws ArgumentException.
							Debug.Assert(!derivedClassMonikers.ContainsKey(derivedMonikerTagName));
							derivedClassMonikers.Add(derivedMonikerTagName, derivedDomainClass);
						}
					}
				}
		}

		#endregion
		#region Serialization

		/// <summary>
		/// Writes a model element reference for the given element. A reference can be another link in the model, or a proxy link for 'this' partition. 
		/// A proxy link implements an IMonikerAliasResolver, and persists the Moniker to its source and role. 
		/// As such, a reference will look and feel like any standard Domain Property on the proxy's source DomainElement. 
		/// A reference must include enough information for a IMonikerAliasResolver to uniquely identify it. 
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="sourceRolePlayer">The source role player for this moniker.</param>
		/// <param name="relSerializer">Serializer for the relationship that contains this moniker.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");
			Debug.Assert(sourceRolePlayer != null);
			if (sourceRolePlayer == null)
				throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null)
				throw new ArgumentNullException("relSerializer");
			#endregion
			// The qualified name is the element's Id in "D" form. This is the same form
			// CreateMonikerInstance normalizes to when the reference is read back.
			string qualifiedName = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert(!string.IsNullOrEmpty(qualifiedName));
			writer.WriteStartElement(MonikerTagName);
			writer.WriteAttributeString(MonikerAttributeName, qualifiedName);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Write a DataLinkFormattingModel to the Xml stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		/// <param name="rootElementSettings">RootElementSettings to write.</param>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");
			#endregion
            // The namespace is applied only when the settings carry one.
            if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
                writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
            else
    			writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The Id is always written in "D" form, 32 hex digits with hyphens. CreateInstance
			// reads it back with new Guid.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);

			// The end tag below is written even after a failure, keeping the writer's element
			// nesting balanced.
			if (!serializationContext.Result.Failed)
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		/// <summary>
		/// Write properties of the element out as attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Write a single element into the xml stream.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to serialize.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			DataLinkFormattingModel elementOfThisType = element as DataLinkFormattingModel;
			Debug.Assert(elementOfThisType != null, "Expecting an instance of DataLinkFormattingModel!");
			if (!serializationContext.Result.Failed)
				WriteChildElements(serializationContext, elementOfThisType, writer);
		}

		/// <summary>
		/// Write all the child instances/links/roles inside a DataLinkFormattingModel instance.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">DataLinkFormattingModel to serialize.</param>
		/// <param name="writer">XmlWriter to write to.</param>
		private static void WriteChildElements(SerializationContext serializationContext, DataLinkFormattingModel element, XmlWriter writer)
		{
			ReadOnlyCollection<DataLinkFormattingModelHasgroups> groupsLinks = DataLinkFormattingModelHasgroups.GetLinksTogroups(element);
			// When there are no links, the wrapper element is omitted entirely. Reading tolerates
			// its absence, because ReadChildElements simply never sees the tag.
			if (!serializationContext.Result.Failed && groupsLinks.Count > 0)
			{
				writer.WriteStartElement("groups");
				Type expectedType = typeof(DataLinkFormattingModelHasgroups);
				foreach (DataLinkFormattingModelHasgroups instance in groupsLinks)
				{
					// Writing stops at the first failure, but the wrapper is still closed below so
					// the XML stays well-formed.
					if (serializationContext.Result.Failed)
						break;
					// This test mirrors the read side. A link whose type is a subclass of the
					// relationship is written as the link itself (short form). A link of exactly
					// the base relationship type writes only its Group, which the reader
					// recognizes by the Group tag (long form).
					if (instance.GetType() != expectedType)
					{
						// Short form serialization.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, instance, writer);
					}
					else
					{
						// Long form serialization.
						ModelElement rolePlayer = instance.Group;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, rolePlayer, writer);
					}
				}
				writer.WriteEndElement();
			}
			ReadOnlyCollection<DataLinkFormattingModelHasmessages> messagesLinks = DataLinkFormattingModelHasmessages.GetLinksTomessages(element);
			if (!serializationContext.Result.Failed && messagesLinks.Count > 0)
			{
				writer.WriteStartElement("messages");
				Type expectedType = typeof(DataLinkFormattingModelHasmessages);
				foreach (DataLinkFormattingModelHasmessages instance in messagesLinks)
				{
					if (serializationContext.Result.Failed)
						break;
					if (instance.GetType() != expectedType)
					{
						// Short form serialization.
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(instance.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + instance.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, instance, writer);
					}
					else
					{
						// Long form serialization.
						ModelElement rolePlayer = instance.Message;
						DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(rolePlayer.GetDomainClass().Id);
						Debug.Assert(serializer != null, "Cannot find serializer for " + rolePlayer.GetDomainClass().Name + "!");
						serializer.Write(serializationContext, rolePlayer, writer);
					}
				}
				writer.WriteEndElement();
			}
		}

        /// <summary>
        /// Serializer implementation for CalculateQualifiedName.
        /// </summary>
        /// <param name="directory">Serializer directory</param>
        /// <param name="element">ModelElement to serialize</param>
        /// <returns>Qualified name.</returns>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
			#region Assumptions and preconditions
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			#endregion
			DataLinkFormattingModel elementOfThisType = element as DataLinkFormattingModel;
			Debug.Assert(elementOfThisType != null, "Expecting an instance of DataLinkFormattingModel!");
            return elementOfThisType.Id.ToString("D", CultureInfo.CurrentCulture);
        }

		/// <summary>
		/// Gets any qualifier for this class and write it to the writer. This is typically used for monikers where the same name is used for elements of multiple 
		/// element types or by different versions of your DSL. While you are free to generate any value you need to uniquely identify your monikers, we suggest you use valid XML tag names.
		/// </summary>
		/// <param name="directory">Serializer directory</param>
		/// <param name="element">DomainClass instance that may require a moniker qualifier.</param>
		/// <returns>string moniker qualifier, null if no additional qualifier should be added</returns>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Assumptions and preconditions
			Debug.Assert(directory != null);
			if (directory == null)
				throw new ArgumentNullException("directory");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");
			#endregion
			return string.Empty;
		}
		#endregion
		#region Root element - Read and Write methods
		/// <summary>
		/// Overridden method to read a root element from the provided <paramref name="element" />.
		/// This code processes and validates the element's attributes.
		/// </summary>
		/// <param name="serializationContext">Serialization context.</param>
		/// <param name="element">Element to populate based on read data.</param>
		/// <param name="reader">XmlReader to read data from.</param>
		/// <param name="schemaResolver">Used for schema validation on the read data.</param>
		public override void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(reader != null);
			if (reader == null)
				throw new ArgumentNullException("reader");
			#endregion
			// The version is checked on the original reader before any validating wrapper exists.
			// A failure here skips reading altogether.
			CheckVersion(serializationContext, reader);
			if (!serializationContext.Result.Failed)
			{
				if (schemaResolver != null)
				{
					// Validation happens only when the root has a namespace and the resolver finds
					// a schema for it. With no namespace, the document is read plainly and no
					// message is produced.
					string namespaceUri = reader.NamespaceURI;
					if (!string.IsNullOrEmpty(namespaceUri))
					{
						IList<string> relevantSchemas = schemaResolver.ResolveSchema(namespaceUri);
						if (relevantSchemas != null && relevantSchemas.Count > 0)
						{
							// Only the first resolved schema is used. Extra matches are reported
							// as ambiguous, but reading continues.
							if (relevantSchemas.Count > 1)
							{
								DLF1SerializationBehaviorSerializationMessages.AmbiguousSchema(serializationContext, reader, namespaceUri, relevantSchemas[0]);
							}
							// Building the schema set on the source reader's NameTable lets both
							// readers share the same atomized names.
							XmlSchemaSet schemaSet = new XmlSchemaSet(reader.NameTable);
							schemaSet.Add(namespaceUri, relevantSchemas[0]);
							XmlReaderSettings rs = new XmlReaderSettings();
							// Auto conformance lets the validating reader wrap a reader that is
							// already positioned inside a document.
							rs.ConformanceLevel = ConformanceLevel.Auto;
							rs.ValidationType = ValidationType.Schema;
							rs.Schemas = schemaSet;
							DLF1SerializationBehaviorSchemaValidationCallback validationCallback = new DLF1SerializationBehaviorSchemaValidationCallback(serializationContext);
							rs.ValidationEventHandler += validationCallback.Handler;
							using (XmlReader validatingReader = XmlReader.Create(reader, rs))
							{
								// The callback reports positions from the validating reader, which
								// only exists after Create. It is therefore assigned here rather
								// than in the constructor.
								validationCallback.Reader = validatingReader;
								Read(serializationContext, element, validatingReader);
							}
							// The return prevents the plain Read below from running a second time
							// on the already consumed reader.
							return;
						}
						else
						{
							// With a namespace but no schema, the missing schema is reported and
							// the file is still read without validation.
							DLF1SerializationBehaviorSerializationMessages.NoSchema(serializationContext, reader, namespaceUri);
						}
					}
				}
				Read(serializationContext, element, reader);
			}
		}
		/// <summary>
		/// Validates and compares specified version to the domain models version.
		/// </summary>
		private static void CheckVersion(SerializationContext serializationContext, XmlReader reader)
		{
			System.Version compatibleVersion = new System.Version("1.0.0.0");
			string version = reader.GetAttribute("dslVersion");
			if (version != null)
			{
				try
				{
					// new Version(string) throws ArgumentException for fewer than two or more than
					// four parts, or for a negative part. It throws FormatException for
					// non-numeric text and OverflowException for a part beyond Int32. Each case
					// becomes an invalid-value message rather than an exception.
					System.Version fileVersion = new System.Version(version);
					if (fileVersion != compatibleVersion)
					{
						DLF1SerializationBehaviorSerializationMessages.VersionMismatch(serializationContext, reader, compatibleVersion, fileVersion);
					}
				}
				catch (ArgumentException)
				{
					DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), version);
				}
				catch (FormatException)
				{
					DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), version);
				}
				catch (OverflowException)
				{
					DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "dslVersion", typeof(System.Version), version);
				}
			}
		}

		/// <summary>
		/// Write the element as a root element. This function requires access to the XML document root node, so is only supported on
		/// meta classes that are containers. All child elements are guaranteed to be serialized inside the root node through
		/// calling WriteElements()
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to serialize</param>
		/// <param name="writer">XmlWriter to write to</param>
		public override void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			#region Assumptions and preconditions
			Debug.Assert(serializationContext != null);
			if (serializationContext == null)
				throw new ArgumentNullException("serializationContext");

			Debug.Assert(element != null);
			if (element == null)
				throw new ArgumentNullException("element");

			Debug.Assert(writer != null);
			if (writer == null)
				throw new ArgumentNullException("writer");
			#endregion
            RootElementSettings rootElementSettings = new RootElementSettings();
            rootElementSettings.SchemaTargetNamespace = "http://schemas.microsoft.com/dsltools/DLF1";
            rootElementSettings.Version = new System.Version("1.0.0.0");
			Write(serializationContext, element, writer, rootElementSettings);
		}

		/// <summary>
		/// Simple class used for validation during schema validation
		/// </summary>
		private sealed class DLF1SerializationBehaviorSchemaValidationCallback
		{
			private SerializationContext serializationContext;
			private XmlReader reader;

			internal DLF1SerializationBehaviorSchemaValidationCallback(SerializationContext serializationContext)
			{
				Debug.Assert(serializationContext != null);
				this.serializationContext = serializationContext;
			}

			internal XmlReader Reader
			{
				[DebuggerStepThrough]
				set
				{
					reader = value;
				}
			}
			/// <summary>
			/// Each schema validation event is forwarded as a serialization message, tagged with
			/// the validating reader's position.
			/// </summary>
			internal void Handler(object sender, ValidationEventArgs e)
			{
				Debug.Assert(serializationContext != null);
				if (serializationContext != null)
					DLF1SerializationBehaviorSerializationMessages.SchemaValidationError(serializationContext, reader, e.Message);
			}
		}
		#endregion
	}
	#endregion DataLinkFormattingModelSerializer
}
