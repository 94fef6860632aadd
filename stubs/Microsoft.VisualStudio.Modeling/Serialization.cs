// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): the XML serialization
// plumbing that the generated serializers build on: serializer directory, context, result and messages,
// utilities, monikers and their resolution.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Xml;

	public enum SerializationMessageKind
	{
		Error,
		Warning
	}

	public class SerializationMessage
	{
		public SerializationMessage(SerializationMessageKind kind, string message, string location, int line, int column)
		{
			this.Kind = kind;
			this.Message = message;
			this.Location = location;
			this.Line = line;
			this.Column = column;
		}

		public SerializationMessageKind Kind { get; private set; }
		public string Message { get; private set; }
		public string Location { get; private set; }
		public int Line { get; private set; }
		public int Column { get; private set; }

		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0}({1},{2}): {3}: {4}", this.Location, this.Line, this.Column, this.Kind, this.Message);
		}
	}

	/// <summary>
	/// The messages of a load or save; it has failed once it holds an error.
	/// </summary>
	public class SerializationResult : IEnumerable<SerializationMessage>
	{
		private readonly List<SerializationMessage> messages = new List<SerializationMessage>();

		public bool Failed { get; private set; }

		public void AddMessage(SerializationMessage message)
		{
			if (message == null) throw new ArgumentNullException("message");
			this.messages.Add(message);
			this.Failed |= message.Kind == SerializationMessageKind.Error;
		}

		public IEnumerator<SerializationMessage> GetEnumerator()
		{
			return this.messages.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}

	public class SerializationContext
	{
		public SerializationContext(DomainXmlSerializerDirectory directory, string location, SerializationResult result)
		{
			this.Directory = directory;
			this.Location = location;
			this.Result = result;
		}

		public DomainXmlSerializerDirectory Directory { get; private set; }
		public string Location { get; private set; }
		public SerializationResult Result { get; private set; }
	}

	public class RootElementSettings
	{
		public string SchemaTargetNamespace { get; set; }
		public Version Version { get; set; }
	}

	public interface ISchemaResolver
	{
		IList<string> ResolveSchema(string targetNamespace);
	}

	/// <summary>
	/// The serializers of the loaded domain classes, by domain class id.
	/// </summary>
	public class DomainXmlSerializerDirectory
	{
		private readonly Dictionary<Guid, DomainClassXmlSerializer> serializers = new Dictionary<Guid, DomainClassXmlSerializer>();

		public void AddSerializer(Guid domainClassId, DomainClassXmlSerializer serializer)
		{
			if (serializer == null) throw new ArgumentNullException("serializer");
			this.serializers[domainClassId] = serializer;
		}

		public DomainClassXmlSerializer GetSerializer(Guid domainClassId)
		{
			DomainClassXmlSerializer serializer;
			return this.serializers.TryGetValue(domainClassId, out serializer) ? serializer : null;
		}

		internal IEnumerable<DomainClassXmlSerializer> Serializers
		{
			get { return this.serializers.Values; }
		}
	}

	/// <summary>
	/// Base of the serializer of a domain class.
	/// </summary>
	public abstract class DomainClassXmlSerializer
	{
		public virtual string XmlTagName
		{
			get { return string.Empty; }
		}

		public virtual string MonikerTagName
		{
			get { return string.Empty; }
		}

		public virtual string MonikerAttributeName
		{
			get { return string.Empty; }
		}

		public virtual void Read(SerializationContext serializationContext, ModelElement element, XmlReader reader)
		{
			SerializationUtilities.Skip(reader);
		}

		public virtual ModelElement TryCreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return null;
		}

		protected virtual ModelElement CreateInstance(SerializationContext serializationContext, XmlReader reader, Partition partition)
		{
			return null;
		}

		public virtual Moniker TryCreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return null;
		}

		protected virtual Moniker CreateMonikerInstance(SerializationContext serializationContext, XmlReader reader, ModelElement sourceRolePlayer, Guid relDomainClassId, Partition partition)
		{
			return null;
		}

		public virtual void WriteMoniker(SerializationContext serializationContext, ModelElement element, XmlWriter writer, ModelElement sourceRolePlayer, DomainRelationshipXmlSerializer relSerializer)
		{
		}

		public void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			this.Write(serializationContext, element, writer, null);
		}

		public virtual void Write(SerializationContext serializationContext, ModelElement element, XmlWriter writer, RootElementSettings rootElementSettings)
		{
		}

		public virtual string CalculateQualifiedName(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return element.Id.ToString("D", CultureInfo.CurrentCulture);
		}

		public virtual string GetMonikerQualifier(DomainXmlSerializerDirectory directory, ModelElement element)
		{
			return string.Empty;
		}

		public virtual void ReadRootElement(SerializationContext serializationContext, ModelElement element, XmlReader reader, ISchemaResolver schemaResolver)
		{
			this.Read(serializationContext, element, reader);
		}

		public virtual void WriteRootElement(SerializationContext serializationContext, ModelElement element, XmlWriter writer)
		{
			this.Write(serializationContext, element, writer, null);
		}
	}

	public abstract class DomainRelationshipXmlSerializer : DomainClassXmlSerializer
	{
	}

	public static class SerializationUtilities
	{
		/// <summary>
		/// Moves from the start tag of an element to its first child element, or past its end.
		/// </summary>
		public static void SkipToFirstChild(XmlReader reader)
		{
			if (reader.IsEmptyElement)
			{
				reader.Read();
			}
			else
			{
				reader.Read();
				SkipToNextElement(reader);
			}
		}

		/// <summary>
		/// Moves past the current element (or end tag) to the next element or end tag.
		/// </summary>
		public static void Skip(XmlReader reader)
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				reader.Skip();
			}
			else if (!reader.EOF)
			{
				reader.Read();
			}
			SkipToNextElement(reader);
		}

		private static void SkipToNextElement(XmlReader reader)
		{
			while (!reader.EOF && reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement)
			{
				reader.Read();
			}
		}

		/// <summary>
		/// Returns its argument unchanged, unlike the Modeling SDK's version, which undoes XML
		/// escaping.
		/// </summary>
		public static string UnescapeXmlString(string value)
		{
			return value;
		}

		public static bool TryGetValue<T>(string value, out T result)
		{
			result = default(T);
			if (value == null)
			{
				return false;
			}
			try
			{
				result = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
				return true;
			}
			catch (Exception e)
			{
				if (e is FormatException || e is NotSupportedException || e.InnerException is FormatException || e.InnerException is OverflowException)
				{
					return false;
				}
				throw;
			}
		}

		public static string GetElementName(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			return element.ToString();
		}

		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, string message, IXmlLineInfo lineInfo)
		{
			serializationContext.Result.AddMessage(new SerializationMessage(kind, message, serializationContext.Location, lineInfo != null ? lineInfo.LineNumber : 0, lineInfo != null ? lineInfo.LinePosition : 0));
		}

		public static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, XmlException exception)
		{
			serializationContext.Result.AddMessage(new SerializationMessage(kind, exception.Message, serializationContext.Location, exception.LineNumber, exception.LinePosition));
		}

		/// <summary>
		/// Resolves the monikers read since the last resolution; one that names no element is an error.
		/// </summary>
		public static void ResolveMonikers(Store store, SerializationContext serializationContext, IDictionary<Guid, IMonikerResolver> monikerResolvers)
		{
			foreach (Moniker moniker in store.PendingMonikers.ToArray())
			{
				DomainClassInfo domainClass = store.DomainDataDirectory.FindDomainClass(moniker.Key.DomainClassId);
				IMonikerResolver resolver;
				ModelElement element = null;
				if (domainClass != null && monikerResolvers.TryGetValue(domainClass.DomainModel.Id, out resolver) && resolver != null)
				{
					element = resolver.ResolveMoniker(moniker);
				}
				if (element != null)
				{
					moniker.Link.SetRolePlayer(moniker.Role, element, true);
				}
				else
				{
					serializationContext.Result.AddMessage(new SerializationMessage(SerializationMessageKind.Error,
						string.Format(CultureInfo.CurrentCulture, "Moniker '{0}' could not be resolved.", moniker.Key.QualifiedName),
						moniker.Location, moniker.Line, moniker.Column));
				}
				store.PendingMonikers.Remove(moniker);
			}
		}
	}

	public class MonikerKey
	{
		public MonikerKey(string qualifiedName, Guid domainRelationshipId, Guid domainClassId, Store store)
		{
			this.QualifiedName = qualifiedName;
			this.DomainRelationshipId = domainRelationshipId;
			this.DomainClassId = domainClassId;
			this.Store = store;
		}

		public string QualifiedName { get; private set; }
		public Guid DomainRelationshipId { get; private set; }
		public Guid DomainClassId { get; private set; }
		public Store Store { get; private set; }
	}

	/// <summary>
	/// A reference, read from a file, to an element that is resolved later; it stands in for a role player.
	/// </summary>
	public class Moniker
	{
		public Moniker(MonikerKey key, Store store)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (store == null) throw new ArgumentNullException("store");
			this.Key = key;
			this.Store = store;
		}

		public MonikerKey Key { get; private set; }
		public Store Store { get; private set; }
		public string Location { get; set; }
		public int Line { get; set; }
		public int Column { get; set; }
		internal ElementLink Link { get; private set; }
		internal DomainRoleInfo Role { get; private set; }

		internal void Attach(ElementLink link, DomainRoleInfo role)
		{
			this.Link = link;
			this.Role = role;
			this.Store.PendingMonikers.Add(this);
			this.Store.TransactionManager.Record(new Change { Subject = link, Undo = () => this.Store.PendingMonikers.Remove(this) });
		}

		public override string ToString()
		{
			return this.Key.QualifiedName;
		}
	}

	public interface IMonikerResolver
	{
		ModelElement ResolveMoniker(Moniker moniker);
	}

	public class AmbiguousMonikerException : Exception
	{
		public AmbiguousMonikerException(string moniker, ModelElement element)
			: base(string.Format(CultureInfo.CurrentCulture, "Moniker '{0}' names more than one element.", moniker))
		{
			this.Moniker = moniker;
			this.Element = element;
		}

		public string Moniker { get; private set; }
		public ModelElement Element { get; private set; }
	}

	/// <summary>
	/// Resolves monikers of one domain model by the qualified names that the serializers compute.
	/// </summary>
	public class SimpleMonikerResolver : IMonikerResolver, IDisposable
	{
		private readonly Store store;
		private readonly DomainXmlSerializerDirectory directory;
		private readonly Guid domainModelId;
		/// <summary>
		/// Keys are the domain class id and the qualified name, joined with "|". Only
		/// ProcessAddedElement fills this table, and only to detect a second element with the same
		/// moniker; ResolveMoniker never reads it.
		/// </summary>
		private readonly Dictionary<string, ModelElement> processed = new Dictionary<string, ModelElement>();

		public SimpleMonikerResolver(Store store, Guid domainModelId, DomainXmlSerializerDirectory directory)
		{
			if (store == null) throw new ArgumentNullException("store");
			if (directory == null) throw new ArgumentNullException("directory");
			this.store = store;
			this.domainModelId = domainModelId;
			this.directory = directory;
		}

		private string QualifiedName(ModelElement element)
		{
			DomainClassXmlSerializer serializer = this.directory.GetSerializer(element.GetDomainClass().Id);
			if (serializer == null || string.IsNullOrEmpty(serializer.MonikerTagName))
			{
				return null;
			}
			string qualifier = serializer.GetMonikerQualifier(this.directory, element);
			string name = serializer.CalculateQualifiedName(this.directory, element);
			return string.IsNullOrEmpty(qualifier) ? name : qualifier + "/" + name;
		}

		/// <summary>
		/// Registers an element's moniker; throws when another element of its class has the same one.
		/// </summary>
		public void ProcessAddedElement(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			string name = this.QualifiedName(element);
			if (name == null || element.GetDomainClass().DomainModel.Id != this.domainModelId)
			{
				return;
			}
			string key = element.GetDomainClass().Id + "|" + name;
			ModelElement existing;
			if (this.processed.TryGetValue(key, out existing) && existing != element)
			{
				throw new AmbiguousMonikerException(name, existing);
			}
			this.processed[key] = element;
		}

		public ModelElement ResolveMoniker(Moniker moniker)
		{
			if (moniker == null) throw new ArgumentNullException("moniker");
			// This scans every element in the store on each call instead of looking in the
			// processed table. An element therefore resolves even if it was never passed to
			// ProcessAddedElement. The Modeling SDK's resolver answers only from elements it has
			// processed. When several elements match, the first one found is returned and no
			// AmbiguousMonikerException is thrown.
			foreach (ModelElement element in this.store.ElementDirectory.AllElements)
			{
				if (element.GetDomainClass().IsDerivedFrom(moniker.Key.DomainClassId) && this.QualifiedName(element) == moniker.Key.QualifiedName)
				{
					return element;
				}
			}
			return null;
		}

		public void Dispose()
		{
			this.processed.Clear();
		}
	}
}
