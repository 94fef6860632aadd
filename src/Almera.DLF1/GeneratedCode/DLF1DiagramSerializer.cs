/*
 * Reads and writes the diagram element of a diagram file. Reading starts with TryCreateInstance,
 * which calls CreateInstance to build an empty DLF1Diagram with the id from the file. Read then
 * fills that diagram: it takes attributes through the base class first, then child elements. Write
 * mirrors this order: the Id attribute, then attributes, then child elements. Every step stops
 * once the shared SerializationContext.Result has failed.
 */
namespace Almera.DLF1
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region DLF1DiagramSerializer
	/// <summary>
	/// Serializer for the DLF1Diagram, the root of the diagram file: its subject (the model root) and
	/// its nested shapes and connectors.
	/// </summary>
	public class DLF1DiagramSerializer : DiagramSerializer
	{
		/// <summary>
		/// Gets the name of the root XmlTag.
		/// </summary>
		public override string XmlTagName
		{
			// Read and write both use this local name: TryCreateInstance matches it against the
			// element under the reader, and Write emits it.
			[DebuggerStepThrough]
			get { return "dLF1Diagram"; }
		}

		/// <summary>
		/// Reads the diagram's bounds, subject and nested shapes.
		/// </summary>
		public override void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			// Each argument is checked twice: the assert fires in debug builds, and the throw
			// covers release builds.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");

			// Attributes must be read while the reader is still on the diagram element, because
			// moving to the children leaves them behind.
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			// An empty element such as <dLF1Diagram/> has no children, so the code goes straight
			// to the final Skip.
			if (!serializationContext.Result.Failed && !reader.IsEmptyElement)
			{
				SerializationUtilities.SkipToFirstChild(reader);
				// The base class consumes each child element it knows. If the reader still sits on
				// an element after that, the base class did not accept it. The loop ends at the
				// diagram's end tag, at the end of input, or once the result has failed.
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					base.ReadElements(serializationContext, element, reader);
					if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
					{
						// The Skip after the report is what moves the reader on. Without it, the
						// loop would meet the same element again on every pass.
						DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						SerializationUtilities.Skip(reader);
					}
				}
			}
			// Moves the reader past the whole diagram element, whether it was empty or not, so the
			// caller continues at the next node.
			SerializationUtilities.Skip(reader);
		}

		/// <summary>
		/// Creates a DLF1Diagram when the reader is on a "dLF1Diagram" element.
		/// </summary>
		public override ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(reader != null);
			if (reader == null) throw new ArgumentNullException("reader");
			Debug.Assert(partition != null);
			if (partition == null) throw new ArgumentNullException("partition");

			// Only the local name is compared; the namespace is not checked. Null tells the caller
			// that the element is not a diagram.
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element
				&& string.Compare(reader.LocalName, this.XmlTagName, StringComparison.CurrentCulture) == 0)
			{
				return this.CreateInstance(serializationContext, reader, partition);
			}
			return null;
		}

		/// <summary>
		/// Creates a DLF1Diagram with the id of the "Id" attribute.
		/// </summary>
		protected override ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			string id = reader.GetAttribute("Id");
			try
			{
				Guid instanceId;
				// A missing Id is only a warning. The diagram gets a fresh Guid, and the MissingId
				// message records which one.
				if (id == null)
				{
					instanceId = Guid.NewGuid();
					DLF1SerializationBehaviorSerializationMessages.MissingId(serializationContext, reader, instanceId);
				}
				else
				{
					// A malformed Id makes the Guid constructor throw. The catch blocks below turn
					// that into an InvalidPropertyValue message and a null result.
					instanceId = new Guid(id);
				}
				// Keeping the file's id means Write emits the same Id again after a load and save.
				return new DLF1Diagram(partition, new PropertyAssignment(ElementFactory.IdPropertyAssignment, instanceId));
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

		/// <summary>
		/// Writes the diagram with its Id, bounds, subject and nested shapes.
		/// </summary>
		public override void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			Debug.Assert(element != null);
			if (element == null) throw new ArgumentNullException("element");
			Debug.Assert(writer != null);
			if (writer == null) throw new ArgumentNullException("writer");

			writer.WriteStartElement(this.XmlTagName);
			writer.WriteAttributeString("Id", element.Id.ToString("D", CultureInfo.CurrentCulture));
			// Child elements are written only if writing the attributes did not fail. The end tag
			// below is written either way.
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			if (!serializationContext.Result.Failed)
			{
				base.WriteElements(serializationContext, element, writer);
			}
			writer.WriteEndElement();
		}
	}
	#endregion
}
