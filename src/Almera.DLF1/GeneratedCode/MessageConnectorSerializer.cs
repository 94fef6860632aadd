/*
 * Reads and writes MessageConnector link shapes as XML elements tagged "messageConnector", as part
 * of DSL model serialization. Read takes properties from the start tag's attributes, then loops
 * over the child elements through ReadElements, reporting and skipping any child it does not
 * recognise. TryCreateInstance chooses which class to build from the element name, handing
 * descendant tags to their own serializers through a lookup table that is built lazily and cached.
 * Connectors cannot be referenced by moniker: WriteMoniker only reports an error and
 * CreateMonikerInstance throws. Qualified names and moniker qualifiers come from the serializer of
 * the element that embeds the connector.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Almera.DLF1
{
	#region MessageConnectorSerializer
	/// <summary>
	/// Serializer MessageConnectorSerializer for DomainClass MessageConnector.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("DslAuthoringPackage", "1.0.0.0")]
	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Generated code.")]
	public class MessageConnectorSerializer : BinaryLinkShapeSerializer
	{
		#region Constructor, State

		/// <summary>
		/// Maps a descendant class's XML tag name to its DomainClassInfo. It stays null until
		/// TryCreateInstance first meets a tag other than this class's own; it is then built once
		/// and reused for the life of this serializer instance.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClasses;
		/// <summary>
		/// Works like derivedClasses but is keyed by moniker tag names and built lazily by
		/// TryCreateMonikerInstance. Descendants whose serializer reports an empty moniker tag get
		/// no entry.
		/// </summary>
		private Dictionary<string, DomainClassInfo> derivedClassMonikers;

		/// <summary>
		/// MessageConnectorSerializer Constructor
		/// </summary>
		public MessageConnectorSerializer()
		{
		}

		#endregion

		#region Type-specific

		/// <summary>
		/// Serializer.XmlTagName implementation.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return @"messageConnector"; }
		}

		/// <summary>
		/// Serializer.MonikerTagName implementation.
		/// </summary>
		public override string MonikerTagName
		{
			// Empty, so MessageConnector has no moniker element of its own; see
			// TryCreateMonikerInstance and WriteMoniker.
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Serializer.MonikerAttributeName implementation.
		/// </summary>
		public override string MonikerAttributeName
		{
			[DebuggerStepThrough]
			get { return string.Empty; }
		}

		/// <summary>
		/// Serializer.Read implementation.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			#region Check Parameter Assertions
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");
			#endregion

			// Attribute properties are read first, while the reader is still on the start tag;
			// moving to the children before this step would make them unreachable.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);

			// A failure recorded while reading attributes stops further parsing, but the element
			// is still skipped below so the reader ends up past it.
			if (!serializationContext.Result.Failed)
			{
				// A self-closing element such as <messageConnector ... /> has no children, so the
				// child loop is bypassed.
				if (!reader.IsEmptyElement)
				{
					SerializationUtilities.SkipToFirstChild(reader);

					// Loops until a failure, end of input, or a non-element node such as this
					// element's end tag. ReadElements should consume the children it recognises,
					// so an element still under the reader afterwards is unknown.
					while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						this.ReadElements(serializationContext, element, reader);
						if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
						{
							// An unknown child is reported as a message and skipped rather than
							// failing the read, so the loop can go on to the next sibling.
							DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
							SerializationUtilities.Skip(reader);
						}
					}
				}
			}

			// Consume the end tag of this element.
			SerializationUtilities.Skip(reader);
		}

		#region TryCreateInstance

		/// <summary>
		/// Serializer.TryCreateInstance implementation.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(null != partition);
			if (null == partition) throw new ArgumentNullException("partition");

			// Stays null when the context has already failed, the reader is at EOF or not on an
			// element, or the tag matches neither this class nor any registered descendant.
			// Callers get null, not an exception.
			ModelElement modelElement = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// The comparison is culture-sensitive and case-sensitive, so only
				// "messageConnector" creates a MessageConnector directly.
				if (0 == string.Compare(localName, this.XmlTagName, StringComparison.CurrentCulture))
				{
					modelElement = this.CreateInstance(serializationContext, reader, partition);
				}
				else
				{
					// Built here rather than in the constructor because it needs the partition's
					// DomainDataDirectory, which is only available at call time.
					if (null == this.derivedClasses)
						this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(null != this.derivedClasses);

					DomainClassInfo derivedDomainClass = null;
					if (this.derivedClasses.TryGetValue(localName, out derivedDomainClass) && null != derivedDomainClass)
					{
						// The derived class's serializer is cast to this type so that its
						// CreateInstance override can be called. A registered serializer of any
						// other type yields null here.
						MessageConnectorSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as MessageConnectorSerializer;
						Debug.Assert(null != derivedSerializer, "Cannot find serializer for " + derivedDomainClass.Name + "!");
						modelElement = derivedSerializer.CreateInstance(serializationContext, reader, partition);
					}
				}
			}

			return modelElement;
		}

		/// <summary>
		/// Serializer.CreateInstance implementation.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			// The reader is not used and no XML is consumed; the new element's properties must be
			// filled in by Read.
			return new MessageConnector(partition);
		}

		/// <summary>
		/// Fills derivedClasses with one entry for each non-abstract descendant of MessageConnector
		/// whose serializer has a non-empty XmlTagName. The assert below requires derivedClasses to
		/// be null on entry.
		/// </summary>
		private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(null == this.derivedClasses);
			this.derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(MessageConnector.DomainClassId);
			Debug.Assert(null != domainClass, "Cannot find DomainClassInfo for ModelRoot!");

			// AllDescendants covers the whole subtree, so the tag of a grandchild class also
			// resolves in a single lookup.
			ReadOnlyCollection<DomainClassInfo> descendants = domainClass.AllDescendants;
			if (null != descendants)
			{
				foreach (DomainClassInfo derivedDomainClass in descendants)
				{
					Type implType = derivedDomainClass.ImplementationClass;
					// Abstract classes cannot be instantiated, so their tags are left out, and
					// TryCreateInstance returns null when it meets them.
					if (!implType.IsAbstract)
					{
						DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
						if (null != derivedSerializer)
						{
							string xmlTagName = derivedSerializer.XmlTagName;
							if (!string.IsNullOrEmpty(xmlTagName))
							{
								// If two descendants share a tag, this assert fires in debug
								// builds; in release builds Dictionary.Add throws
								// ArgumentException on the duplicate key.
								Debug.Assert(!this.derivedClasses.ContainsKey(xmlTagName));
								this.derivedClasses.Add(xmlTagName, derivedDomainClass);
							}
						}
					}
				}
			}
		}

		#endregion

		#region TryCreateMonikerInstance

		/// <summary>
		/// Serializer.TryCreateMonikerInstance implementation.
		/// </summary>
		public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(null != sourceRolePlayer);
			if (null == sourceRolePlayer) throw new ArgumentNullException("sourceRolePlayer");
			Debug.Assert(null != partition);
			if (null == partition) throw new ArgumentNullException("partition");

			Moniker moniker = null;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
			{
				string localName = reader.LocalName;

				// MonikerTagName is empty, so this branch is taken only when localName is also
				// empty. For any real element name the derived moniker table is consulted instead.
				if (0 == string.Compare(localName, this.MonikerTagName, StringComparison.CurrentCulture))
				{
					moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
				}
				else
				{
					if (null == this.derivedClassMonikers)
						this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
					Debug.Assert(null != this.derivedClassMonikers);

					DomainClassInfo derivedDomainClass = null;
					if (this.derivedClassMonikers.TryGetValue(localName, out derivedDomainClass) && null != derivedDomainClass)
					{
						MessageConnectorSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id) as MessageConnectorSerializer;
						Debug.Assert(null != derivedSerializer, "Cannot find serializer for " + derivedDomainClass.Name + "!");
						moniker = derivedSerializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
					}
				}
			}

			return moniker;
		}

		/// <summary>
		/// Serializer.CreateMonikerInstance implementation.
		/// </summary>
		protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			// MessageConnector itself has no moniker form, so any call that reaches this override
			// throws.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the instance table, this one does not filter out abstract descendants. Any
		/// descendant whose serializer gives a non-empty MonikerTagName qualifies.
		/// </summary>
		private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
		{
			Debug.Assert(null == this.derivedClassMonikers);
			this.derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);

			DomainClassInfo domainClass = domainDataDirectory.GetDomainClass(MessageConnector.DomainClassId);
			Debug.Assert(null != domainClass, "Cannot find DomainClassInfo for ModelRoot!");

			ReadOnlyCollection<DomainClassInfo> descendants = domainClass.AllDescendants;
			if (null != descendants)
			{
				foreach (DomainClassInfo derivedDomainClass in descendants)
				{
					DomainClassXmlSerializer derivedSerializer = serializationContext.Directory.GetSerializer(derivedDomainClass.Id);
					if (null != derivedSerializer)
					{
						string monikerTagName = derivedSerializer.MonikerTagName;
						if (!string.IsNullOrEmpty(monikerTagName))
						{
							Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
							this.derivedClassMonikers.Add(monikerTagName, derivedDomainClass);
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Serializer.WriteMoniker implementation.
		/// </summary>
		public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
			// Writes no XML. It only records a CannotMonikerizeElement message in the context, so
			// any attempt to reference a MessageConnector by moniker is reported to the caller.
			DLF1SerializationBehaviorSerializationMessages.CannotMonikerizeElement(serializationContext, "MessageConnector");
		}

		/// <summary>
		/// Serializer.Write implementation.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			#region Check Parameter Assertions
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(null != writer);
			if (null == writer) throw new ArgumentNullException("writer");
			#endregion

			// The target namespace is applied only when settings are given and their namespace is
			// non-empty; otherwise the element is written without an explicit namespace.
			if (null != rootElementSettings && !string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(this.XmlTagName);

			if (null != rootElementSettings && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));

			// Attributes must be written before any child element, because XmlWriter cannot add
			// attributes to a start tag once content follows. This matches the
			// attributes-then-children order in Read.
			this.WritePropertiesAsAttributes(serializationContext, element, writer);

			if (!serializationContext.Result.Failed)
			{
				this.WriteElements(serializationContext, element, writer);
			}

			// Runs even after a failure, so the start tag opened above is always closed.
			writer.WriteEndElement();
		}

		/// <summary>
		/// DomainClassXmlSerializer.CalculateQualifiedName implementation.
		/// </summary>
		public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameter Assertions
			Debug.Assert(null != directory);
			if (null == directory) throw new ArgumentNullException("directory");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			#endregion

			MessageConnector instance = element as MessageConnector;

			Debug.Assert(null != instance, "Expecting an instance of MessageConnector!");
			// The connector adds no name segment of its own. The result is whatever the embedding
			// parent's serializer returns, which may itself recurse further up the embedding
			// chain.
			ModelElement parentElement = DomainClassInfo.FindEmbeddingElement(instance);
			if (null != parentElement)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(parentElement.GetDomainClass().Id);
				Debug.Assert(null != parentSerializer, "Cannot find serializer for " + parentElement.GetDomainClass().Name + "!");
				return parentSerializer.CalculateQualifiedName(directory, parentElement);
			}
			// A connector with no embedding parent gets an empty qualified name.
			return string.Empty;
		}

		/// <summary>
		/// DomainClassXmlSerializer.GetMonikerQualifier implementation.
		/// </summary>
		public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			#region Check Parameter Assertions
			Debug.Assert(null != directory);
			if (null == directory) throw new ArgumentNullException("directory");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			#endregion

			MessageConnector instance = element as MessageConnector;

			Debug.Assert(null != instance, "Expecting an instance of MessageConnector!");
			// Delegates to the embedding parent in the same way as CalculateQualifiedName.
			ModelElement parentElement = DomainClassInfo.FindEmbeddingElement(instance);
			if (null != parentElement)
			{
				DomainClassXmlSerializer parentSerializer = directory.GetSerializer(parentElement.GetDomainClass().Id);
				Debug.Assert(null != parentSerializer, "Cannot find serializer for " + parentElement.GetDomainClass().Name + "!");
				return parentSerializer.GetMonikerQualifier(directory, parentElement);
			}
			// A connector with no embedding parent gets an empty qualifier.
			return string.Empty;
		}

		#endregion
	}
	#endregion
}
