namespace Almera.DLF1
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#region FieldSerializer
	/// <summary>
	/// Xml serializer for the Field domain class: Name, Type, From and To are the attributes
	/// "name", "type", "from" and "to" of a "field" element.
	/// </summary>
	public class FieldSerializer : DomainClassXmlSerializer
	{
		#region Public overrides
		/// <summary>
		/// Gets the XML tag name for the domain class.
		/// </summary>
		public override string XmlTagName
		{
			[DebuggerStepThrough]
			get { return "field"; }
		}

		/// <summary>
		/// Reads XML data in to the passed element.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");

			// Attributes are read before the body is looked at, so a failure reported here stops
			// the child loop below from running.
			ReadPropertiesFromAttributes(serializationContext, element, reader);
			// A self-closing field element has no body to step into, so only the final Skip runs
			// for it.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				// A field has no child elements: each one is unexpected.
				SerializationUtilities.SkipToFirstChild(reader);
				// Every child element is reported as unexpected and skipped; the loop ends on the
				// field's end tag, or at once once the result has failed.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
					SerializationUtilities.Skip(reader);
				}
			}
			// This runs in every case, including failure and empty elements, so the reader always
			// ends just past this field element.
			SerializationUtilities.Skip(reader);
		}
		#endregion

		#region ReadHelper methods
		/// <summary>
		/// Reads properties as attributes.
		/// </summary>
		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			Field fieldElement = element as Field;
			Debug.Assert(null != fieldElement, "Expecting an instance of Field");

			string nameValue;
			if (ReadAttribute(serializationContext, reader, "name", out nameValue))
				fieldElement.Name = nameValue;
			string typeValue;
			if (ReadAttribute(serializationContext, reader, "type", out typeValue))
				fieldElement.Type = typeValue;
			int fromValue;
			if (ReadAttribute(serializationContext, reader, "from", out fromValue))
				fieldElement.From = fromValue;
			int toValue;
			if (ReadAttribute(serializationContext, reader, "to", out toValue))
				fieldElement.To = toValue;
		}

		/// <summary>
		/// Reads one attribute as a property value; a value of the wrong type is ignored with a warning.
		/// </summary>
		private static bool ReadAttribute<T>(SerializationContext serializationContext, XmlReader reader, string attributeName, out T value)
		{
			// The out value stays at its default whenever false is returned, and the caller then
			// leaves the property unchanged.
			value = default(T);
			string attributeString = reader.GetAttribute(attributeName);
			// A missing attribute is not an error: the property keeps its current value and no
			// message is reported.
			if (serializationContext.Result.Failed || null == attributeString)
			{
				return false;
			}
			// For example from="12" sets From to 12, while from="x" reports an ignored value and
			// leaves From as it was.
			if (SerializationUtilities.TryGetValue<T>(SerializationUtilities.UnescapeXmlString(attributeString), out value))
			{
				return true;
			}
			DLF1SerializationBehaviorSerializationMessages.IgnoredPropertyValue(serializationContext, reader, attributeName, typeof(T), attributeString);
			return false;
		}
		#endregion

		#region Instance Creation
		/// <summary>
		/// Creates a Field when the reader is on a "field" element.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != reader);
			if (null == reader) throw new ArgumentNullException("reader");
			Debug.Assert(null != partition);
			if (null == partition) throw new ArgumentNullException("partition");

			// Only an exact "field" tag creates an instance; for any other tag null is returned
			// and the caller handles the element.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element
				&& 0 == String.Compare(reader.LocalName, XmlTagName, StringComparison.CurrentCulture))
			{
				return CreateInstance(serializationContext, reader, partition);
			}
			return null;
		}

		/// <summary>
		/// Creates a new instance of Field with the id of the "Id" attribute.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid newGuid;
				// A field without an Id still loads, under a fresh Guid, with a warning reporting
				// that Guid.
				if (null == id)
				{
					newGuid = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, newGuid);
				}
				else
				{
					// Text that is not a Guid throws FormatException here; it is reported below
					// and no Field is created.
					newGuid = new Guid(id);
				}
				return new Field(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, newGuid));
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
		#endregion

		#region Write methods
		/// <summary>
		/// Writes a "field" element with the Id and the properties as attributes.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(null != serializationContext);
			if (null == serializationContext) throw new ArgumentNullException("serializationContext");
			Debug.Assert(null != element);
			if (null == element) throw new ArgumentNullException("element");
			Debug.Assert(null != writer);
			if (null == writer) throw new ArgumentNullException("writer");

			if (null != rootElementSettings && false == string.IsNullOrEmpty(rootElementSettings.SchemaTargetNamespace))
				writer.WriteStartElement(XmlTagName, rootElementSettings.SchemaTargetNamespace);
			else
				writer.WriteStartElement(XmlTagName);
			if (null != rootElementSettings && rootElementSettings.Version != null)
				writer.WriteAttributeString("dslVersion", rootElementSettings.Version.ToString(4));
			// The Id is always written, so reading the file back keeps the element's identity.
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			WritePropertiesAsAttributes(serializationContext, element, writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes properties as XML attributes to passed XmlWriter.
		/// </summary>
		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			Field fieldElement = element as Field;
			Debug.Assert(null != fieldElement, "Expecting an instance of Field");

			// After a failure no attributes are written, but Write still closes the element.
			if (!serializationContext.Result.Failed)
			{
				// An empty Name or Type is left out, and reading then leaves the property at its
				// current value.
				if (false == string.IsNullOrEmpty(fieldElement.Name))
					writer.WriteAttributeString("name", fieldElement.Name);
				if (false == string.IsNullOrEmpty(fieldElement.Type))
					writer.WriteAttributeString("type", fieldElement.Type);
				// From and To are always written, in the invariant culture, so a value such as -5
				// is written as "-5" whatever the current culture.
				writer.WriteAttributeString("from", fieldElement.From.ToString(CultureInfo.InvariantCulture));
				writer.WriteAttributeString("to", fieldElement.To.ToString(CultureInfo.InvariantCulture));
			}
		}
		#endregion
	}
	#endregion
}
