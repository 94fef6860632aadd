namespace Almera.DLF1
{
	using System;
	using System.Diagnostics;
	using System.Globalization;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;

	#region DLF1SerializationBehaviorSerializationMessages
	/// <summary>
	/// The messages that the DLF1 serializers add to the result of a load or save.
	/// </summary>
	public static class DLF1SerializationBehaviorSerializationMessages
	{
		/// <summary>
		/// Adds a message, with its text from the resources and the reader's position, to the result.
		/// </summary>
		private static void AddMessage(SerializationContext serializationContext, SerializationMessageKind kind, XmlReader reader, string resourceName, params object[] arguments)
		{
			#region Check Parameters
			// The assert fires only in debug builds; the throw covers release builds too.
			Debug.Assert(serializationContext != null);
			if (serializationContext == null) throw new ArgumentNullException("serializationContext");
			#endregion
			// The resource text is a format string whose placeholders take the arguments in the
			// order passed, formatted with the current culture. The reader gives the line and
			// position only when it implements IXmlLineInfo; otherwise, or with no reader, the
			// message has no position.
			SerializationUtilities.AddMessage(serializationContext, kind,
				string.Format(CultureInfo.CurrentCulture, DLF1DomainModel.SingletonResourceManager.GetString(resourceName), arguments),
				reader as IXmlLineInfo);
		}

		/// <summary>
		/// Warning: an element that the serializer does not know was found and skipped.
		/// </summary>
		public static void UnexpectedXmlElement(SerializationContext serializationContext, XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			// The element's local name fills the first placeholder.
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "UnexpectedXmlElement", reader.LocalName);
		}

		/// <summary>
		/// Warning: a relationship was written in full form where the short form was expected.
		/// </summary>
		public static void ExpectingShortFormRelationship(SerializationContext serializationContext, XmlReader reader, Type relationshipType)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (relationshipType == null) throw new ArgumentNullException("relationshipType");
			// Placeholder order: relationship type name, then element name.
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "ExpectingShortFormRelationship", relationshipType.Name, reader.LocalName);
		}

		/// <summary>
		/// Warning: an element has no Id attribute; it was given a new one.
		/// </summary>
		public static void MissingId(SerializationContext serializationContext, XmlReader reader, Guid newId)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			// Placeholder order: element name, then the newly assigned id.
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "MissingId", reader.LocalName, newId);
		}

		/// <summary>
		/// Error: a property has a value that cannot be read as its type.
		/// </summary>
		public static void InvalidPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (propertyType == null) throw new ArgumentNullException("propertyType");
			// An error, while IgnoredPropertyValue reports the same kind of bad value only as a
			// warning.
			AddMessage(serializationContext, SerializationMessageKind.Error, reader, "InvalidPropertyValue", propertyName, propertyType.Name, value);
		}

		/// <summary>
		/// Warning: a property value cannot be read as its type and is ignored.
		/// </summary>
		public static void IgnoredPropertyValue(SerializationContext serializationContext, XmlReader reader, string propertyName, Type propertyType, string value)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (propertyType == null) throw new ArgumentNullException("propertyType");
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "IgnoredPropertyValue", propertyName, propertyType.Name, value);
		}

		/// <summary>
		/// Error: a moniker element has no moniker attribute.
		/// </summary>
		public static void MissingMoniker(SerializationContext serializationContext, XmlReader reader, string monikerAttributeName)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			AddMessage(serializationContext, SerializationMessageKind.Error, reader, "MissingMoniker", reader.LocalName, monikerAttributeName);
		}

		/// <summary>
		/// Error: the file was written by another version of the DLF1 language.
		/// </summary>
		public static void VersionMismatch(SerializationContext serializationContext, XmlReader reader, Version expectedVersion, Version actualVersion)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			// Placeholder order: the expected version first, then the version found in the file.
			AddMessage(serializationContext, SerializationMessageKind.Error, reader, "VersionMismatch", expectedVersion, actualVersion);
		}

		/// <summary>
		/// Warning: several schemas are known for the namespace; the first is used.
		/// </summary>
		public static void AmbiguousSchema(SerializationContext serializationContext, XmlReader reader, string xmlNamespace, string schemaFile)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "AmbiguousSchema", xmlNamespace, schemaFile);
		}

		/// <summary>
		/// Warning: no schema is known for the namespace; the file is read without schema validation.
		/// </summary>
		public static void NoSchema(SerializationContext serializationContext, XmlReader reader, string xmlNamespace)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "NoSchema", xmlNamespace);
		}

		/// <summary>
		/// Warning: the file does not follow its schema.
		/// </summary>
		public static void SchemaValidationError(SerializationContext serializationContext, XmlReader reader, string message)
		{
			// The reader is not checked here and may be null; the message then carries no
			// position.
			AddMessage(serializationContext, SerializationMessageKind.Warning, reader, "SchemaValidationError", message);
		}

		/// <summary>
		/// Error: an element was asked to be written as a moniker, which its class cannot be.
		/// </summary>
		public static void CannotMonikerizeElement(SerializationContext serializationContext, string elementName)
		{
			// Writing has no reader, so this message carries no position.
			AddMessage(serializationContext, SerializationMessageKind.Error, null, "CannotMonikerizeElement", elementName);
		}
	}
	#endregion
}
