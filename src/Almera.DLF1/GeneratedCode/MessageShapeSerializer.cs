namespace Almera.DLF1
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	/// <summary>
	/// An XML serializer specific to the MessageShape business class.
	/// </summary>
	public class MessageShapeSerializer : CompartmentShapeSerializer
	{
		/// <summary>
		/// Both tables map XML tag names to derived domain classes. Each is built on first use and
		/// then kept for the life of this serializer.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// Constructor
		/// </summary>
		public MessageShapeSerializer() 
			: base()
		{
		}

		#region IDomainClassMoniker Members

		/// <summary>
		/// Retrieves the name of the XML tag associated with this
		/// class
		/// </summary>
		public override string XmlTagName
		{
			// Changing any of these three names stops files written with the old name from
			// loading, because reading matches them exactly.
			[DebuggerStepThrough]
			get { return @"messageShape"; }
		}

		/// <summary>
		/// Retrieves the tag name under which to store monikers of this class.
		/// </summary>
		public override string MonikerTagName
		{
			[DebuggerStepThrough]
			get { return @"messageShapeMoniker"; }
		}

		/// <summary>
		/// Gets the XML attribute name used to represent the Moniker on elements of this type.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return @"Id"; }
		}

		#endregion

		#region Reader-Related members

		/// <summary>
		/// Reads the XML representation of an instance of MessageShape and populates
		/// the instance of MessageShape with that XML.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Instance of the MessageShape to be populated</param>
		/// <param name="reader">XML representation of the instance</param>
		/// <seealso cref="Read(SerializationContext, ModelElement, XmlReader)"/>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// Child elements are read only if attribute reading did not fail. For a self-closing
			// element the skip below consumes the whole element.
			if ( !serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// Move onto the first child instead of probing the empty element at first
				SerializationUtilities.SkipToFirstChild(reader);

				while ( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ReadElements(serializationContext, element, reader);

					// If nothing has been read by ReadElement, we NEED to skip it now ourselves.
					// If EOF, we don't have start tag by definition
					if( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						// ReadElements did not consume this element, so it is reported and skipped
						// here; without the skip the loop would see the same start tag again and
						// never end.
						SerializationUtilities.Skip(reader);						
					}
				}
			}

			// Read and discard the end tag.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Creates an instance of MessageShape from an XML representation.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML representation of the instance</param>
		/// <param name="partition"></param>
		/// <returns>new instance of MessageShape</returns>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if(partition == null) throw new ArgumentNullException("partition");

			ModelElement newInstance = null;
			if( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				// Only the exact primary tag creates a MessageShape here; any other tag goes
				// through the derived-class table. Tags match ordinally under the current culture.
				if( string.Compare(name, XmlTagName, StringComparison.CurrentCulture) == 0)
				{
					newInstance = CreateInstance(serializationContext, reader, partition);
				}
				else // name doesn't match the primary XML tag name
				{
					// Lazily construct the lookup table
					if( derivedClasses == null) ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClasses != null);
					DomainClassInfo derivedClass = null;
					// Unknown tags give null, so the caller decides how to treat the element;
					// nothing is consumed from the reader here.
					if (derivedClasses.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						// The derived class's serializer must derive from MessageShapeSerializer;
						// if it does not, the cast yields null and the call below throws.
						MessageShapeSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as MessageShapeSerializer;
						Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newInstance = derivedClassSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}
			return newInstance;
		}

		/// <summary>
		/// Creates a new root instance with a constructor with only a partition.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML representation of the instance</param>
		/// <param name="partition"></param>
		/// <returns>new instance of the MessageShape</returns>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Guid id;
			string idProp = reader.GetAttribute(@"Id");
			try
			{
				// A missing Id is not an error. A fresh Guid is generated and a message is
				// reported, so the element loads with an identity that differs on every load.
				if (idProp == null)
				{
					id = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, id) ;
				}
				else
				{
					id  = new Guid(idProp);
				}

				// The parsed Id is given to the new element, so monikers written from
				// CalculateQualifiedName resolve to it.
				return new MessageShape( partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, id));
			}
			catch (ArgumentNullException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), idProp);
			}
			catch (FormatException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), idProp);
			}
			catch (OverflowException)
			{
				DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, @"Id", typeof(Guid), idProp);
			}
			// This is reached only after an invalid Id has been reported; the caller gets null and
			// no element is created.
			return null;
		}

		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClasses == null);
			// The table is assigned before it is filled; if filling throws, the partly filled
			// table stays cached.
			derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// root is at the top of the hierarchy
			DomainClassInfo root = domainDataDirectory.GetDomainClass(MessageShape.DomainClassId);
			Debug.Assert(root != null, "Cannot find DomainClassInfo for ModelRoot!");

			// All descendent classes in the domain class hierarchy
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = root.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					Type implClass = derivedClass.ImplementationClass;
					// Abstract classes cannot be instantiated, so their tags are left out. The
					// moniker table below has no such check, because a moniker can refer to an
					// element of any class in the hierarchy.
					if( !implClass.IsAbstract)
					{
						// find the serializer of derived class
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
						if (derivedSerializer != null)
						{
							string tagName = derivedSerializer.XmlTagName;
							if( !string.IsNullOrEmpty(tagName))
							{
								// Two derived classes with the same tag name fail this assert in
								// debug builds; in release builds Dictionary.Add throws
								// ArgumentException.
								Debug.Assert(!derivedClasses.ContainsKey(tagName));
								derivedClasses.Add(tagName, derivedClass);
							}
						}					
					}
				}
			}
		}

		/// <summary>
		/// Tries to create an instance of MessageShape from the 
		/// XML moniker. Only try to create it if the tag matches 
		/// exactly the expected tag name. If not, you can't 
		/// be sure there's an instance ready for this moniker 
		/// and you would be wrong to create it.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML representation of the moniker instance</param>
		/// <param name="sourceRolePlayer">The element at one end of the relationship</param>
		/// <param name="relDomainClassId">The relationship being serialized</param>
		/// <param name="partition">The Partition className for the moniker</param>
		/// <returns>new instance of the MessageShape  moniker</returns>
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

			Moniker newMoniker = null;
			if( !serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string name = reader.LocalName;
				if( string.Compare(name, MonikerTagName, StringComparison.CurrentCulture) == 0)
				{
					newMoniker = CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else // name doesn't match the primary XML tag name
				{
					// Lazily construct the lookup table
					if( derivedClassMonikers == null) ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(derivedClassMonikers != null);
					DomainClassInfo derivedClass = null;
					if (derivedClassMonikers.TryGetValue(name, out derivedClass) && derivedClass != null)
					{
						// The same rule applies to monikers; a serializer of another type makes
						// this call throw.
						MessageShapeSerializer derivedClassSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as MessageShapeSerializer;
						Debug.Assert(derivedClassSerializer != null, "Cannot find serializer for " + derivedClass.Name + "!");
						newMoniker = derivedClassSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}
			return newMoniker;
		}

		/// <summary>
		/// Creates an instance of MessageShape moniker
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="reader">XML representation of the instance</param>
		/// <param name="sourceRolePlayer">Source to the relationship</param>
		/// <param name="partition">Partition the instance goes</param>
		/// <param name="relDomainClassId"></param>
		/// <returns>new instance of a MessageShape moniker</returns>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			string name = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(MonikerAttributeName));
			// no name ? bomb
			if (name == null)
			{
				DLF1SerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, MonikerAttributeName);
				return null;
			}
			else
			{
				try
				{
					Guid guidName = new Guid(name);
					// Re-formatting the parsed Guid as "D" gives the same text that
					// CalculateQualifiedName writes. For example, "{0A1B...}" in braces and upper
					// case becomes the 36-character lower-case hyphenated form, so equal Ids give
					// equal moniker keys.
					name = guidName.ToString(@"D", CultureInfo.CurrentCulture);
					//Moniker can not has name empty, so we use only one key string.
					Moniker monikerResult = new Moniker(new MonikerKey(name, relDomainClassId, MessageShape.DomainClassId, partition.Store), partition.Store);
					// Location, line and column are copied from the reader so that an unresolved
					// moniker can be reported at its place in the file.
					monikerResult.Location = serializationContext.Location;
					IXmlLineInfo lineInfo = reader as IXmlLineInfo;
					if (lineInfo != null)
					{
						monikerResult.Line = lineInfo.LineNumber;
						monikerResult.Column = lineInfo.LinePosition;
					}
					return monikerResult;
				}
				catch (FormatException)
				{
					DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), name);
					return null;
				}
				catch (OverflowException)
				{
					DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, MonikerAttributeName, typeof(Guid), name);
					return null;
				}
			}
		}

		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(derivedClassMonikers == null);
			derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			// root is at the top of the hierarchy
			DomainClassInfo root = domainDataDirectory.GetDomainClass(MessageShape.DomainClassId);
			Debug.Assert(root != null, "Cannot find DomainClassInfo for ModelRoot!");

			// All descendent classes in the domain class hierarchy
			System.Collections.ObjectModel.ReadOnlyCollection<DomainClassInfo> allDescendants = root.AllDescendants;
			if (allDescendants != null)
			{
				foreach (DomainClassInfo derivedClass in allDescendants)
				{
					// find the serializer of derived class
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
					if (derivedSerializer != null)
					{
						string monikerTagName = derivedSerializer.MonikerTagName;
						if( !string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!derivedClassMonikers.ContainsKey(monikerTagName));
							derivedClassMonikers.Add(monikerTagName, derivedClass);
						}
					}					
				}
			}
		}

		#endregion

		#region WriteMoniker, WriteToXml Member
		/// <summary>
		/// Serialize a moniker given an instance of Model.  This
		/// is a normal moniker, and not a moniker where we don't get
		/// any properties or anyaggregated element.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">Element to write out.</param>
		/// <param name="writer">XmlWriter opened and ready for write.</param>
		/// <param name="sourceRolePlayer">Element on the otherside of the relationship.</param>
		/// <param name="relSerializer">Serializer for relationship between these two elements.</param>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			Debug.Assert( serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert( element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert( writer != null);
			if (writer == null) throw new ArgumentNullException("writer");
			Debug.Assert( sourceRolePlayer != null);
			if (sourceRolePlayer == null) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(relSerializer != null);
			if (relSerializer == null) throw new ArgumentNullException("relSerializer");

			// The moniker is the element's Id text, so the referenced element must be saved with
			// the same Id.
			string moniker = CalculateQualifiedName(serializationContext.Directory, element);
			Debug.Assert( !string.IsNullOrEmpty(moniker));
			writer.WriteStartElement( MonikerTagName);
			writer.WriteAttributeString( MonikerAttributeName, moniker);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Persist an instance of the MessageShape in Xml form.
		/// </summary>
		/// <param name="serializationContext">Serialization context</param>
		/// <param name="element">element to write as an instance of MessageShape</param>
		/// <param name="writer">XmlWriter opened and ready for write.</param>
		/// <param name="rootElementSettings">Root element setting if this is the root element</param>
		/// <remarks>This function must be called without any property locks being held
		/// or in read-only state.</remarks>
 		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
 		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			if (rootElementSettings != null && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);

			if (rootElementSettings != null && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// The element should be assigned if serializers are working properly.
			writer.WriteAttributeString(@"Id", element.Id.ToString(@"D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			// Child elements are skipped once attribute writing fails, but the end element is
			// still written so the XML stays well formed.
			if ( !serializationContext.Result.Failed )	//if WritePropertiesAsAttributes occurred error, then we stop write Elements on this element
			{
				WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
		#endregion // Write Member 

		#region Qualified name calculation
		/// <summary>
		/// Calculate a qualified name for the given element.
		/// </summary>
		/// <param name="directory">Directory to lookup serializers by DomainClass Id.</param>
		/// <param name="element">Element to save.</param>
		/// <returns>Qualified name of the element.</returns>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert(directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");

			MessageShape modelElement = element as MessageShape;
			Debug.Assert(modelElement != null, "Expecting an instance of MessageShape!");
			// This must stay the same format as the Id attribute and the re-formatting in
			// CreateMonikerInstance, or written monikers will not match on load.
			return modelElement.Id.ToString(@"D", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Get the moniker qualifier given the element;
		/// this is a normal moniker, and not a moniker where we don't get
		/// any properties or anyaggregated element.
		/// </summary>
		/// <param name="directory">Directory to lookup serializers by DomainClass Id.</param>
		/// <param name="element">Element to save.</param>
		/// <returns>The qualifier of the element's Moniker.</returns>
		public override string GetMonikerQualifier(Microsoft.VisualStudio.Modeling.DomainXmlSerializerDirectory directory, ModelElement element)
		{
			Debug.Assert( directory != null);
			if (directory == null) throw new ArgumentNullException("directory");
			Debug.Assert( element != null);
			if (element == null) throw new ArgumentNullException("element");
			
			// Monikers of this class carry no qualifier; the Guid alone identifies the element.
			return string.Empty;
		}
		#endregion
	}
}
