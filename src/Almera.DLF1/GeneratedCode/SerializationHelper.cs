/*
 * Loads and saves a model file and its diagram file. GetDirectory builds a single serializer
 * directory, shared by every caller, the first time it is asked for; loading and saving both look
 * up serializers in it by domain class id. LoadModelAndDiagram reads both files inside one
 * transaction and resolves each file's monikers right after reading it. It commits only if nothing
 * failed, then runs load validation. Saving first writes each root into a byte array. Only if the
 * shared SerializationResult has not failed are the files written to disk.
 */
namespace Almera.DLF1
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Text;
	using System.Xml;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Validation;

	#region DLF1SerializationHelper
	/// <summary>
	/// Loads and saves DLF1 models (X.dlf1) and their diagrams (X.dlf1.diagram) through the DLF1 serializers.
	/// </summary>
	public class DLF1SerializationHelper
	{
		/// <summary>
		/// Created lazily by Instance, and kept for the life of the process.
		/// </summary>
		private static DLF1SerializationHelper instance;
		/// <summary>
		/// Filled on the first GetDirectory call and then reused for every store.
		/// </summary>
		private DomainXmlSerializerDirectory directory;

		#region Singleton
		/// <summary>
		/// The single instance of the helper.
		/// </summary>
		public static DLF1SerializationHelper Instance
		{
			[DebuggerStepThrough]
			get
			{
				// The first access creates the instance; every later access returns the same
				// object.
				if (instance == null)
				{
					instance = new DLF1SerializationHelper();
				}
				return instance;
			}
		}
		#endregion

		#region Directory and monikers
		/// <summary>
		/// Gets the directory holding a serializer for each DLF1 domain class.
		/// </summary>
		public virtual DomainXmlSerializerDirectory GetDirectory(Store store)
		{
			// The store is only checked for null. The directory does not depend on it, so the one
			// built first serves every store.
			if (store == null) throw new ArgumentNullException("store");
			if (this.directory == null)
			{
				// Each of the twelve domain classes listed here gets its own serializer, keyed by
				// its domain class id. Load and Save find their root serializers here, and so do
				// the relationship serializers when they look up a target's serializer.
				DomainXmlSerializerDirectory newDirectory = new DomainXmlSerializerDirectory();
				newDirectory.AddSerializer(DataLinkFormattingModel.DomainClassId, new DataLinkFormattingModelSerializer());
				newDirectory.AddSerializer(Group.DomainClassId, new GroupSerializer());
				newDirectory.AddSerializer(Message.DomainClassId, new MessageSerializer());
				newDirectory.AddSerializer(Field.DomainClassId, new FieldSerializer());
				newDirectory.AddSerializer(DataLinkFormattingModelHasgroups.DomainClassId, new DataLinkFormattingModelHasgroupsSerializer());
				newDirectory.AddSerializer(DataLinkFormattingModelHasmessages.DomainClassId, new DataLinkFormattingModelHasmessagesSerializer());
				newDirectory.AddSerializer(GroupReferencesmessages.DomainClassId, new GroupReferencesmessagesSerializer());
				newDirectory.AddSerializer(MessageHasfields.DomainClassId, new MessageHasfieldsSerializer());
				newDirectory.AddSerializer(DLF1Diagram.DomainClassId, new DLF1DiagramSerializer());
				newDirectory.AddSerializer(GroupShape.DomainClassId, new GroupShapeSerializer());
				newDirectory.AddSerializer(MessageShape.DomainClassId, new MessageShapeSerializer());
				newDirectory.AddSerializer(MessageConnector.DomainClassId, new MessageConnectorSerializer());
				// The field is assigned only after every serializer is added, so it never holds a
				// partly filled directory.
				this.directory = newDirectory;
			}
			return this.directory;
		}

		/// <summary>
		/// Gets new moniker resolvers, by the id of the domain model whose monikers they resolve.
		/// </summary>
		public virtual IDictionary<Guid, IMonikerResolver> GetMonikerResolvers(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
			// Each call returns a new dictionary with one resolver for the DLF1 domain model. That
			// resolver looks up serializers in the shared directory.
			Dictionary<Guid, IMonikerResolver> result = new Dictionary<Guid, IMonikerResolver>();
			result.Add(DLF1DomainModel.DomainModelId, new SimpleMonikerResolver(store, DLF1DomainModel.DomainModelId, this.GetDirectory(store)));
			return result;
		}
		#endregion

		#region Load
		/// <summary>
		/// Loads the model and, when its file exists, the diagram; a model without a diagram file gets a new diagram.
		/// </summary>
		/// <returns>The model root, or null when the load failed.</returns>
		public virtual DataLinkFormattingModel LoadModelAndDiagram(SerializationResult serializationResult, Store store, string modelFileName, string diagramFileName, ISchemaResolver schemaResolver, ValidationController validationController)
		{
			if (serializationResult == null) throw new ArgumentNullException("serializationResult");
			if (store == null) throw new ArgumentNullException("store");
			// Empty file names are rejected with ArgumentNullException, just like null ones.
			if (string.IsNullOrEmpty(modelFileName)) throw new ArgumentNullException("modelFileName");
			if (string.IsNullOrEmpty(diagramFileName)) throw new ArgumentNullException("diagramFileName");
			DataLinkFormattingModel modelRoot;
			// Both files are read in one serializing transaction. An early return disposes the
			// transaction without committing it, so every element created during the load is
			// rolled back.
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Load model and diagram", true))
			{
				// The as-cast gives null when the file's root is not a DataLinkFormattingModel.
				modelRoot = this.Load(serializationResult, store.DefaultPartition, modelFileName, DataLinkFormattingModel.DomainClassId, schemaResolver) as DataLinkFormattingModel;
				if (serializationResult.Failed)
				{
					return null;
				}
				// A file that yields no root, without the result failing, still leaves the caller
				// with a new, empty model root.
				if (modelRoot == null)
				{
					modelRoot = new DataLinkFormattingModel(store.DefaultPartition);
				}
				DLF1Diagram diagram = null;
				// A missing diagram file is not an error; the code below creates a new diagram
				// instead.
				if (File.Exists(diagramFileName))
				{
					diagram = this.Load(serializationResult, store.DefaultPartition, diagramFileName, DLF1Diagram.DomainClassId, schemaResolver) as DLF1Diagram;
					if (serializationResult.Failed)
					{
						return null;
					}
				}
				// A new diagram is associated with the model root, so it shows that root as its
				// subject.
				if (diagram == null)
				{
					diagram = new DLF1Diagram(store.DefaultPartition);
					diagram.Associate(modelRoot);
				}
				// The transaction is committed only after both files have been read without
				// failure.
				transaction.Commit();
			}
			// Validation runs after the commit, with the Load category, and only if the caller
			// passed a validation controller.
			if (validationController != null)
			{
				validationController.Validate(store, ValidationCategories.Load);
			}
			return modelRoot;
		}

		/// <summary>
		/// Reads the root element of a file through the serializer of the given class and resolves the monikers read.
		/// </summary>
		private ModelElement Load(SerializationResult serializationResult, Partition partition, string fileName, Guid rootDomainClassId, ISchemaResolver schemaResolver)
		{
			// The context carries the file name and the caller's SerializationResult. Every
			// serializer reports into that result.
			DomainXmlSerializerDirectory serializerDirectory = this.GetDirectory(partition.Store);
			DomainClassXmlSerializer rootSerializer = serializerDirectory.GetSerializer(rootDomainClassId);
			SerializationContext serializationContext = new SerializationContext(serializerDirectory, fileName, serializationResult);
			ModelElement root = null;
			// The serializers' loops continue only while the node is an element. If whitespace,
			// comments or processing instructions reached them as nodes, those loops would stop
			// early.
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;
			settings.IgnoreProcessingInstructions = true;
			try
			{
				using (XmlReader reader = XmlReader.Create(fileName, settings))
				{
					// MoveToContent skips the prolog. A document with no root element gives a null
					// root and no message.
					if (reader.MoveToContent() == XmlNodeType.Element)
					{
						// TryCreateInstance gives null when the root's tag is not the one the
						// serializer expects; that case is reported as an unexpected element.
						root = rootSerializer.TryCreateInstance(serializationContext, reader, partition);
						if (root == null)
						{
							DLF1SerializationBehaviorSerializationMessages.UnexpectedXmlElement(serializationContext, reader);
						}
						else if (!serializationResult.Failed)
						{
							rootSerializer.ReadRootElement(serializationContext, root, reader, schemaResolver);
						}
					}
				}
			}
			catch (XmlException xmlException)
			{
				// Malformed XML does not escape as an exception; it is recorded as an error in the
				// result.
				SerializationUtilities.AddMessage(serializationContext, SerializationMessageKind.Error, xmlException);
			}
			// Monikers are resolved after each file. By the time the diagram is read, the model's
			// elements are already in the store.
			if (!serializationResult.Failed)
			{
				SerializationUtilities.ResolveMonikers(partition.Store, serializationContext, this.GetMonikerResolvers(partition.Store));
			}
			return root;
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the model and its diagram; neither file is written when the save fails.
		/// </summary>
		public virtual void SaveModelAndDiagram(SerializationResult serializationResult, DataLinkFormattingModel modelRoot, string modelFileName, DLF1Diagram diagram, string diagramFileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			if (diagram == null) throw new ArgumentNullException("diagram");
			if (string.IsNullOrEmpty(diagramFileName)) throw new ArgumentNullException("diagramFileName");
			// Both roots are serialized before either file is written, into the same result, so a
			// failure in either one keeps both files unchanged.
			byte[] model = this.Save(serializationResult, modelRoot, modelFileName, encoding);
			byte[] diagramContent = this.Save(serializationResult, diagram, diagramFileName, encoding);
			if (!serializationResult.Failed)
			{
				File.WriteAllBytes(modelFileName, model);
				File.WriteAllBytes(diagramFileName, diagramContent);
			}
		}

		/// <summary>
		/// Saves the model; the file is not written when the save fails.
		/// </summary>
		public virtual void SaveModel(SerializationResult serializationResult, DataLinkFormattingModel modelRoot, string fileName, Encoding encoding, bool writeOptionalPropertiesWithDefaultValue)
		{
			// Like SaveModelAndDiagram, this writes to memory first, so a failed save leaves an
			// existing file on disk untouched.
			byte[] model = this.Save(serializationResult, modelRoot, fileName, encoding);
			if (!serializationResult.Failed)
			{
				File.WriteAllBytes(fileName, model);
			}
		}

		/// <summary>
		/// Writes the element as the root element of a document, in memory.
		/// </summary>
		private byte[] Save(SerializationResult serializationResult, ModelElement root, string fileName, Encoding encoding)
		{
			// The model root and file name passed to SaveModelAndDiagram are checked here rather
			// than there.
			if (serializationResult == null) throw new ArgumentNullException("serializationResult");
			if (root == null) throw new ArgumentNullException("root");
			if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
			DomainXmlSerializerDirectory serializerDirectory = this.GetDirectory(root.Store);
			SerializationContext serializationContext = new SerializationContext(serializerDirectory, fileName, serializationResult);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			// A null encoding falls back to UTF-8.
			settings.Encoding = encoding ?? Encoding.UTF8;
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					// The inner using ends before ToArray, so the writer has flushed all of its
					// output into the stream.
					serializerDirectory.GetSerializer(root.GetDomainClass().Id).WriteRootElement(serializationContext, root, writer);
				}
				return stream.ToArray();
			}
		}
		#endregion
	}
	#endregion
}
