using System;
using System.Globalization;
using System.Xml;

using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Almera.DLF1
{
    /// <summary>
    /// GroupShapeSerializer provides an implementation of the XML deserialization logic as 
    /// defined by the overriden methods of the referenced DomainClassXmlSerializer base class.
    /// </summary>
    /// <seealso cref="DomainClassXmlSerializer"/>
    public class GroupShapeSerializer : NodeShapeSerializer
    {
        #region Constructors
        /// <summary>
        /// Construct an instance.
        /// </summary>
        public GroupShapeSerializer()
        {
        }
        #endregion // Constructors

        #region Overriden Methods
        #region Read and TryCreateInstance Methods
        /// <summary>
        /// Reads the XML contents of the referenced XmlReader to deserialize the properties and elements of
        /// the supplied ModelElement; completes the deserialization for the given element... the supplied 
        /// XmlReader must point to an element that this deserializer is capable of reading (ex: this type will 
        /// be deserialized from "&lt;groupShape Id=.../&gt;")
        /// </summary>
        public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
        {
            #region Parameter Validation
            // Each check asserts first so debug builds stop at the caller. Release builds still
            // throw.
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext"); 
            }
            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            Debug.Assert(reader != null);
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            #endregion // Parameter Validation
            #region Read Implementation
            base.ReadPropertiesFromAttributes(serializationContext, element, reader);
            // If reading the attributes failed, child elements are not read at all.
            if (!serializationContext.Result.Failed)
            {
                if (!reader.IsEmptyElement)
                {
                    // Only a non-empty element has children and an end tag, so an empty
                    // `<groupShape/>` goes straight to the final skip.
                    SerializationUtilities.SkipToFirstChild(reader);		
                    // Ends at the parent's end tag, at end of input or on failure. Each pass lets
                    // the base class take the child elements it recognises.
                    while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                    {
                        // read the elements under the root element
                        base.ReadElements(serializationContext, element, reader);
                        // The reader still sits on an element the base class did not recognise. It
                        // is reported and skipped so the loop goes on with the next sibling
                        // instead of stopping.
                        if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
                        {
                            DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
                            SerializationUtilities.Skip(reader);
                        }
                    }
                }
            }
            // Runs whether or not reading failed and whether the element was empty, so the reader
            // is moved on from this element before returning and the caller does not read it
            // again.
            SerializationUtilities.Skip(reader);
            #endregion // Read Implementation
        }
        /// <summary>
        /// Creates a model element from the deserialized XmlReader contents.
        /// </summary>
        public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            #region Parameter Validation
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }
            Debug.Assert(reader != null);
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            Debug.Assert(partition != null);
            if (partition == null)
            {
                throw new ArgumentNullException("partition");
            }
            #endregion
            ModelElement instance = null;
            if (!serializationContext.Result.Failed && !reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string tagName = reader.LocalName;
                    // Attempt to create an instance from the current XmlReader
                    if (String.Compare(tagName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
                    {
                        instance = this.CreateInstance(serializationContext, reader, partition);
                    }
                    else
                    {
                        // Attempt to find a serializer that can deserialize the current XmlReader...
                        if (derivedClasses == null)
                        {
                            // Built once per serializer instance, the first time a tag other than
                            // "groupShape" is seen, and then reused.
                            this.ConstructDerivedClassesLookupTable(serializationContext, partition.DomainDataDirectory);
                        }
                        Debug.Assert(derivedClasses != null);
                        DomainClassInfo derivedClass = null;
                        // An unknown tag leaves the result null and raises no message; null tells
                        // the caller this element is not one this serializer handles.
                        if (derivedClasses.TryGetValue(tagName, out derivedClass) && derivedClass != null)
                        {
                            // This routes us to the right serializer!!!!
                            GroupShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as GroupShapeSerializer;
                            Debug.Assert(serializer != null, String.Format(CultureInfo.CurrentCulture, "Cannot find serializer for {0}!", derivedClass.Name));
                            // CreateInstance is virtual, so the derived serializer builds its own
                            // derived shape type.
                            instance = serializer.CreateInstance(serializationContext, reader, partition);
                        }
                    }
                }
            }
            return instance;
        }
        /// <summary>
        /// Creates an instance of a moniker from the deserialized XmlReader contents.
        /// </summary>
        protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
        {
            String id = reader.GetAttribute("Id");
            try
            {
                Guid instanceId;
                // A missing Id does not stop loading. A fresh GUID is used and a message is
                // raised. A malformed Id is reported and null is returned instead.
                if (id == null)
                {
                    // If the Id is missing, we need to generate one.
                    instanceId = Guid.NewGuid();
                    //
                    // Raise a message to the error list indicating that the Id attribute
                    // is missing...
                    //
                    DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
                }
                else
                {
                    instanceId = new Guid(id);
                }
                // The persisted Id is given at construction, so monikers written against this
                // element's Id can resolve to it after loading.
                return new GroupShape(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, instanceId));
            }
            catch (ArgumentNullException)
            {
                DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
            }
            catch (FormatException)
            {
                DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
            }
            catch (OverflowException)
            {
                DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, "Id", typeof(Guid), id);
            }
            return null;
        }
        private void ConstructDerivedClassesLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Create the hash-table...
            Debug.Assert(derivedClasses == null);
            // Uses current-culture comparison, the same comparison used for the direct tag match,
            // so both routes agree on which tags are equal.
            derivedClasses = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo info = domainDataDirectory.GetDomainClass(GroupShape.DomainClassId);
            Debug.Assert(info != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> descendants = info.AllDescendants;
            if (descendants != null)
            {
                foreach (DomainClassInfo derivedClass in descendants)
                {
                    Type type = derivedClass.ImplementationClass;
                    // Abstract descendants are left out because no instance of them can be
                    // created.
                    if (!type.IsAbstract)
                    {
                        // We need to construct a new instance of this type, so we can get
                        // it's element moniker name...
                        DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                        if (serializer != null)
                        {
                            string tagName = serializer.XmlTagName;
                            // Descendants with no tag name are not registered and so can never be
                            // matched.
                            if (!String.IsNullOrEmpty(tagName))
                            {
                                // The assert checks only in debug builds. Dictionary.Add throws
                                // ArgumentException on a duplicate tag name in any build.
                                Debug.Assert(!this.derivedClasses.ContainsKey(tagName));
                                this.derivedClasses.Add(tagName, derivedClass);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the XML contents of the referenced XmlReader to deserialize the properties and elements of
        /// the supplied Moniker; completes the deserialization of the Monikers properties and returns a 
        /// Moniker instance.
        /// </summary>
        public override Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            #region Parameter Validation
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }
            Debug.Assert(reader != null);
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
            {
                throw new ArgumentNullException("sourceRolePlayer");
            }
            Debug.Assert(partition != null);
            if (partition == null)
            {
                throw new ArgumentNullException("partition");
            }
            #endregion
            Moniker moniker = null;
            if (!serializationContext.Result.Failed && !reader.EOF)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string tagName = reader.LocalName;
                    // Attempt to create an instance from the current XmlReader
                    if (String.Compare(tagName, this.MonikerTagName, StringComparison.CurrentCulture) == 0)
                    {
                        moniker = this.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                    }
                    else
                    {
                        // Attempt to find a serializer that can deserialize the current XmlReader...
                        if (derivedClassMonikers == null)
                        {
                            // Built once per serializer instance on the first unmatched moniker
                            // tag, separately from the element table.
                            this.ConstructDerivedClassMonikersLookupTable(serializationContext, partition.DomainDataDirectory);
                        }
                        Debug.Assert(derivedClassMonikers != null);
                        DomainClassInfo derivedClass = null;
                        if (derivedClassMonikers.TryGetValue(tagName, out derivedClass) && derivedClass != null)
                        {
                            // This routes us to the right serializer!!!!
                            GroupShapeSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id) as GroupShapeSerializer;
                            Debug.Assert(serializer != null, String.Format(CultureInfo.CurrentCulture, "Cannot find serializer for {0}!", derivedClass.Name));
                            moniker = serializer.CreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, partition);
                        }
                    }
                }
            }
            return moniker;
        }
        /// <summary>
        /// Creates an instance of a moniker from the deserialized XmlReader contents.
        /// </summary>
        protected override Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
        {
            String id = SerializationUtilities.UnescapeXmlString(reader.GetAttribute(this.MonikerAttributeName));
            // A missing moniker attribute is reported and no Moniker is made; the caller gets
            // null.
            if (id == null)
            {
                DLF1SerializationBehaviorSerializationMessages.MissingMoniker(serializationContext, reader, this.MonikerAttributeName);
                return null;
            }
            else
            {
                try
                {
                    // Convert from the string format to an Id (Guid).
                    Guid instanceId = new Guid(id);
                    // Create a moniker using the newly converted instanceId... we'll place this newly created
                    // moniker into the Monikers table, and it'll be fixed up when the owning element is 
                    // deserialized...
                    id = instanceId.ToString("D", CultureInfo.CurrentCulture);
                    // The key uses the "D" form (for example
                    // "{6F9619FF-8B86-D011-B42D-00C04FC964FF}" becomes
                    // "6f9619ff-8b86-d011-b42d-00c04fc964ff"). This is the same form
                    // CalculateQualifiedName writes, so keys match however the GUID was spelled in
                    // the file.
                    Moniker instance = new Moniker(new MonikerKey(id, relDomainClassId, GroupShape.DomainClassId, partition.Store), partition.Store);
                    // Location, line and column let problems found later, when the moniker is
                    // resolved, point back to the source. Line and column are set only when the
                    // reader exposes IXmlLineInfo.
                    instance.Location = serializationContext.Location;
                    // Check to see if we have Xml line information...
                    IXmlLineInfo lineInfo = reader as IXmlLineInfo;
                    if (lineInfo != null)
                    {
                        // Add the line info...
                        instance.Line = lineInfo.LineNumber;
                        instance.Column = lineInfo.LinePosition;
                    }
                    return instance;
                }
                catch (FormatException)
                {
                    // The id reported here is the unescaped text taken from the attribute.
                    DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), id);
                    return null;
                }
                catch (OverflowException)
                {
                    DLF1SerializationBehaviorSerializationMessages.InvalidPropertyValue(serializationContext, reader, this.MonikerAttributeName, typeof(Guid), id);
                    return null;
                }
            }
        }
        private void ConstructDerivedClassMonikersLookupTable(SerializationContext serializationContext, DomainDataDirectory domainDataDirectory)
        {
            // Create the hash-table...
            Debug.Assert(derivedClassMonikers == null);
            derivedClassMonikers = new Dictionary<string, DomainClassInfo>(StringComparer.CurrentCulture);
            DomainClassInfo info = domainDataDirectory.GetDomainClass(GroupShape.DomainClassId);
            Debug.Assert(info != null, "Cannot find DomainClassInfo for ModelRoot!");
            ReadOnlyCollection<DomainClassInfo> descendants = info.AllDescendants;
            if (descendants != null)
            {
                // Unlike the element table, abstract descendants are kept here, since only a
                // Moniker is built and never an instance of the class.
                foreach (DomainClassInfo derivedClass in descendants)
                {
                    DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(derivedClass.Id);
                    if (serializer != null)
                    {
                        string monikerTagName = serializer.MonikerTagName;
                        if (!String.IsNullOrEmpty(monikerTagName))
                        {
                            Debug.Assert(!this.derivedClassMonikers.ContainsKey(monikerTagName));
                            this.derivedClassMonikers.Add(monikerTagName, derivedClass);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Writes the XML contents to write the supplied ModelElement's Moniker to the referenced XmlWriter;
        /// this method is typically just implemented as a simple call to WriteQualifiedNameAttribute(...). This
        /// method must be defined if your model defines a relationship between two root elements (ex: File To 
        /// App).
        /// </summary>
        public override void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
        {
            #region Parameter Validation
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }
            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            Debug.Assert(writer != null);
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            Debug.Assert(sourceRolePlayer != null);
            if (sourceRolePlayer == null)
            {
                throw new ArgumentNullException("sourceRolePlayer");
            }
            Debug.Assert(relSerializer != null);
            if (relSerializer == null)
            {
                throw new ArgumentNullException("relSerializer");
            }
            #endregion // Parameter Validation
            #region WriteMoniker Implementation
            // The Id in "D" form, for example `<groupShapeMoniker
            // Id="6f9619ff-8b86-d011-b42d-00c04fc964ff"/>`. CreateMonikerInstance reads this back.
            string id = this.CalculateQualifiedName(serializationContext.Directory, element);
            Debug.Assert(!String.IsNullOrEmpty(id));
            // Write out the record..
            writer.WriteStartElement(this.MonikerTagName);
            // The value holds only hex digits and hyphens.
            writer.WriteAttributeString(this.MonikerAttributeName, id);
            writer.WriteEndElement();
            #endregion
        }
        #endregion
        #region Class Overrides
        /// <summary>
        /// Writes out the XML contents to persist the supplied ModelElement to the referenced XmlWriter.
        /// </summary>
        public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
        {
            #region Parameter Validation
            Debug.Assert(serializationContext != null);
            if (serializationContext == null)
            {
                throw new ArgumentNullException("serializationContext");
            }
            System.Diagnostics.Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            Debug.Assert(writer != null);
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            #endregion
            // Write out the start element...
            if (rootElementSettings != null && !String.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
                writer.WriteStartElement(this.XmlTagName, rootElementSettings.SchemaTargetNamespace);
            else
                writer.WriteStartElement(this.XmlTagName);
            // Now write out the attributes (the Id, property elements, etc....)
            if (rootElementSettings != null && rootElementSettings.Version != null)
                writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
            // Written under the same "Id" attribute that CreateInstance reads back when loading.
            writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
            base.WritePropertiesAsAttributes(serializationContext, element, writer);
            // If writing the attributes failed, child elements are left out. The end element below
            // is still written, so the start and end tags stay paired.
            if (!serializationContext.Result.Failed)
            {
                // Now write out the child and embedded elements...
                base.WriteElements(serializationContext, element, writer);
            }
            // Closeout the start element...
            writer.WriteEndElement();
        }
        /// <summary>
        /// Calculates the inner contents of the qualified name to use for the moniker; the element's Id is used.
        /// </summary>
        public override string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region Parameter Validation
            Debug.Assert(directory != null);
            if (directory == null)
            {
                throw new ArgumentNullException("directory"); 
            }
            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element"); 
            }
            #endregion // Parameter Validation
            // The element must be a GroupShape. For anything else the cast gives null and the Id
            // cannot be read.
            GroupShape instance = element as GroupShape; 
            Debug.Assert(instance != null, "Expecting an instance of GroupShape!");
            // The same "D" form CreateMonikerInstance uses for keys, so written and read monikers
            // compare equal.
            return instance.Id.ToString("D", CultureInfo.CurrentCulture);
        }
        public override string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
        {
            #region Parameter Validation
            Debug.Assert(directory != null);
            if (directory == null)
            {
                throw new ArgumentNullException("directory"); 
            }
            Debug.Assert(element != null);
            if (element == null)
            {
                throw new ArgumentNullException("element"); 
            }
            #endregion // Parameter Validation
            // In a simple model there is no need to qualify against file name.
            return string.Empty;
        }
        #endregion
        #region Class Members
        /// <summary>
        /// Both tables stay null until first needed. One maps element tag names and the other
        /// moniker tag names to the derived domain class.
        /// </summary>
        private Dictionary<string, DomainClassInfo> derivedClasses;
        private Dictionary<string, DomainClassInfo> derivedClassMonikers;
        #endregion
        #region Class Properties
        /// <summary>
        /// Gets the name of the root XmlTag.
        /// </summary>
        public override string XmlTagName
        {
            [DebuggerStepThrough]
            get
            {
                // Must match the tag looked for in TryCreateInstance and written by Write, or
                // saved files will not load back.
                return "groupShape";
            }
        }
        /// <summary>
        /// Gets the name of the attribute that holds the Moniker.
        /// </summary>
        public override string MonikerAttributeName
        {
            [DebuggerStepThrough]
            get
            {
                // Elements and their monikers use the same attribute name for the Id.
                return "Id";
            }
        }
        /// <summary>
        /// Gets the name of the XmlTag used for the monikers.
        /// </summary>
        public override string MonikerTagName
        {
            [DebuggerStepThrough]
            get
            {
                // Must differ from the element tag, so a moniker is never mistaken for a full
                // element.
                return "groupShapeMoniker";
            }
        }
        #endregion
    }
}
