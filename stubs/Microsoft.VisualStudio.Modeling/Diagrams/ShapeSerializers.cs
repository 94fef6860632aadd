// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling.Diagrams): the serializer
// bases of shapes, which read and write a shape's subject, bounds, nested shapes and a connector's two ends.
namespace Microsoft.VisualStudio.Modeling.Diagrams
{
	using System;
	using System.Globalization;
	using System.Xml;

	public abstract class ShapeElementSerializer : DomainClassXmlSerializer
	{
		/// <summary>
		/// Passed as the relationship serializer when a shape writes the moniker of its subject or ends.
		/// </summary>
		private sealed class ShapeRelationshipSerializer : DomainRelationshipXmlSerializer
		{
		}

		private static readonly DomainRelationshipXmlSerializer relationshipSerializer = new ShapeRelationshipSerializer();

		protected virtual void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
		}

		protected virtual void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
		}

		/// <summary>
		/// Reads the subject moniker and the nested child shapes.
		/// </summary>
		protected virtual void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			ShapeElement shape = (ShapeElement)element;
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && shape.ModelElement == null)
			{
				Moniker subject = ReadMoniker(serializationContext, reader, shape, PresentationViewsSubject.DomainClassId);
				if (subject != null)
				{
					new PresentationViewsSubject(shape.Partition, new RoleAssignment(PresentationViewsSubject.SubjectDomainRoleId, subject), new RoleAssignment(PresentationViewsSubject.PresentationDomainRoleId, shape));
					SerializationUtilities.Skip(reader);
				}
			}
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && reader.LocalName == "nestedChildShapes")
			{
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
					return;
				}
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					ModelElement child = null;
					foreach (DomainClassXmlSerializer serializer in serializationContext.Directory.Serializers)
					{
						if (serializer.XmlTagName == reader.LocalName && serializer is ShapeElementSerializer)
						{
							child = serializer.TryCreateInstance(serializationContext, reader, shape.Partition);
							if (child != null)
							{
								shape.NestedChildShapes.Add((ShapeElement)child);
								serializer.Read(serializationContext, child, reader);
							}
							break;
						}
					}
					if (child == null)
					{
						SerializationUtilities.Skip(reader);
					}
				}
				SerializationUtilities.Skip(reader);
			}
		}

		/// <summary>
		/// Reads a moniker through the serializer whose moniker tag the reader is on.
		/// </summary>
		protected static Moniker ReadMoniker(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId)
		{
			foreach (DomainClassXmlSerializer serializer in serializationContext.Directory.Serializers)
			{
				if (!string.IsNullOrEmpty(serializer.MonikerTagName) && serializer.MonikerTagName == reader.LocalName)
				{
					return serializer.TryCreateMonikerInstance(serializationContext, reader, sourceRolePlayer, relDomainClassId, sourceRolePlayer.Partition);
				}
			}
			return null;
		}

		protected virtual void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			ShapeElement shape = (ShapeElement)element;
			if (shape.ModelElement != null)
			{
				WriteMoniker(serializationContext, shape.ModelElement, writer, shape);
			}
			if (shape.NestedChildShapes.Count > 0)
			{
				writer.WriteStartElement("nestedChildShapes");
				foreach (ShapeElement child in shape.NestedChildShapes)
				{
					DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(child.GetDomainClass().Id);
					if (serializer != null)
					{
						serializer.Write(serializationContext, child, writer);
					}
				}
				writer.WriteEndElement();
			}
		}

		protected static void WriteMoniker(SerializationContext serializationContext, ModelElement target, XmlWriter writer, ModelElement sourceRolePlayer)
		{
			DomainClassXmlSerializer serializer = serializationContext.Directory.GetSerializer(target.GetDomainClass().Id);
			if (serializer != null)
			{
				serializer.WriteMoniker(serializationContext, target, writer, sourceRolePlayer, relationshipSerializer);
			}
		}
	}

	public abstract class NodeShapeSerializer : ShapeElementSerializer
	{
		/// <summary>
		/// Reads the "absoluteBounds" attribute: x, y, width, height.
		/// </summary>
		protected override void ReadPropertiesFromAttributes(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadPropertiesFromAttributes(serializationContext, element, reader);
			string value = reader.GetAttribute("absoluteBounds");
			if (value == null)
			{
				return;
			}
			string[] parts = value.Split(',');
			double[] numbers = new double[4];
			for (int i = 0; i < parts.Length && parts.Length == 4; i++)
			{
				if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
				{
					parts = null;
					break;
				}
			}
			if (parts == null || parts.Length != 4)
			{
				SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Warning, "Ignored invalid absoluteBounds '" + value + "'.", reader as IXmlLineInfo);
				return;
			}
			((NodeShape)element).AbsoluteBounds = new RectangleD(numbers[0], numbers[1], numbers[2], numbers[3]);
		}

		protected override void WritePropertiesAsAttributes(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WritePropertiesAsAttributes(serializationContext, element, writer);
			RectangleD bounds = ((NodeShape)element).AbsoluteBounds;
			writer.WriteAttributeString("absoluteBounds", string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", bounds.X, bounds.Y, bounds.Width, bounds.Height));
		}
	}

	public abstract class CompartmentShapeSerializer : NodeShapeSerializer
	{
	}

	public abstract class DiagramSerializer : NodeShapeSerializer
	{
	}

	/// <summary>
	/// Reads and writes a connector's subject and its two end shapes ("nodes").
	/// </summary>
	public abstract class BinaryLinkShapeSerializer : ShapeElementSerializer
	{
		protected override void ReadElements(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			base.ReadElements(serializationContext, element, reader);
			if (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element && reader.LocalName == "nodes")
			{
				if (reader.IsEmptyElement)
				{
					SerializationUtilities.Skip(reader);
					return;
				}
				SerializationUtilities.SkipToFirstChild(reader);
				while (!serializationContext.Result.Failed && !reader.EOF && reader.NodeType == XmlNodeType.Element)
				{
					Moniker node = ReadMoniker(serializationContext, reader, element, LinkConnectsToNode.DomainClassId);
					if (node != null)
					{
						new LinkConnectsToNode(element.Partition, new RoleAssignment[] { new RoleAssignment(LinkConnectsToNode.LinkDomainRoleId, element), new RoleAssignment(LinkConnectsToNode.NodesDomainRoleId, node) }, null);
					}
					SerializationUtilities.Skip(reader);
				}
				SerializationUtilities.Skip(reader);
			}
		}

		protected override void WriteElements(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			base.WriteElements(serializationContext, element, writer);
			BinaryLinkShape link = (BinaryLinkShape)element;
			writer.WriteStartElement("nodes");
			foreach (NodeShape node in link.Nodes)
			{
				WriteMoniker(serializationContext, node, writer, link);
			}
			writer.WriteEndElement();
		}
	}
}
