// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): the store, its partitions,
// element directory, factory and transactions. Only what the DLF1 designer calls; written from its callers.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Holds the domain models, their metadata and the elements and links of a document.
	/// </summary>
	public class Store : IServiceProvider, IDisposable
	{
		private readonly IServiceProvider serviceProvider;
		private readonly List<DomainModel> domainModels = new List<DomainModel>();
		internal readonly List<Moniker> PendingMonikers = new List<Moniker>();
		internal int SuppressChanges;

		public Store() : this(null)
		{
		}

		public Store(IServiceProvider serviceProvider)
		{
			this.serviceProvider = serviceProvider;
			this.DomainDataDirectory = new DomainDataDirectory(this);
			this.ElementDirectory = new ElementDirectory();
			this.ElementFactory = new ElementFactory(this);
			this.TransactionManager = new TransactionManager(this);
			this.RuleManager = new RuleManager();
			this.EventManagerDirectory = new EventManagerDirectory();
			this.DefaultPartition = new Partition(this);
			this.LoadDomainModels(typeof(CoreDomainModel));
		}

		public Partition DefaultPartition { get; private set; }
		public DomainDataDirectory DomainDataDirectory { get; private set; }
		public ElementDirectory ElementDirectory { get; private set; }
		public ElementFactory ElementFactory { get; private set; }
		public TransactionManager TransactionManager { get; private set; }
		public RuleManager RuleManager { get; private set; }
		public EventManagerDirectory EventManagerDirectory { get; private set; }
		public bool Disposed { get; private set; }

		/// <summary>
		/// Creates the given domain models and reads their metadata.
		/// </summary>
		public void LoadDomainModels(params Type[] domainModelTypes)
		{
			if (domainModelTypes == null) throw new ArgumentNullException("domainModelTypes");
			foreach (Type type in domainModelTypes)
			{
				if (this.domainModels.Exists(m => m.GetType() == type))
				{
					continue;
				}
				DomainModel model = (DomainModel)Activator.CreateInstance(type, this);
				this.domainModels.Add(model);
				this.DomainDataDirectory.Register(model);
			}
		}

		internal IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> roots)
		{
			ChainingElementVisitorFilter filter = new ChainingElementVisitorFilter();
			foreach (DomainModel model in this.domainModels)
			{
				IElementVisitorFilter modelFilter = model.GetClosureFilter(type, roots);
				if (modelFilter != null)
				{
					filter.AddFilter(modelFilter);
				}
			}
			return filter;
		}

		public object GetService(Type serviceType)
		{
			return this.serviceProvider != null ? this.serviceProvider.GetService(serviceType) : null;
		}

		public void Dispose()
		{
			this.Disposed = true;
		}
	}

	/// <summary>
	/// A part of the store; elements are created in a partition.
	/// </summary>
	public class Partition
	{
		public Partition(Store store)
		{
			if (store == null) throw new ArgumentNullException("store");
			this.Store = store;
		}

		public Store Store { get; private set; }

		public DomainDataDirectory DomainDataDirectory
		{
			get { return this.Store.DomainDataDirectory; }
		}

		public ElementDirectory ElementDirectory
		{
			get { return this.Store.ElementDirectory; }
		}
	}

	/// <summary>
	/// All elements of the store, by id and in the order they were added.
	/// </summary>
	public class ElementDirectory
	{
		private readonly Dictionary<Guid, ModelElement> elements = new Dictionary<Guid, ModelElement>();
		private readonly List<ModelElement> ordered = new List<ModelElement>();

		public ReadOnlyCollection<ModelElement> AllElements
		{
			get { return this.ordered.AsReadOnly(); }
		}

		public ReadOnlyCollection<T> FindElements<T>() where T : ModelElement
		{
			List<T> found = new List<T>();
			foreach (ModelElement element in this.ordered)
			{
				T typed = element as T;
				if (typed != null)
				{
					found.Add(typed);
				}
			}
			return found.AsReadOnly();
		}

		internal void Add(ModelElement element)
		{
			if (this.elements.ContainsKey(element.Id))
			{
				throw new InvalidOperationException("An element with id " + element.Id + " is already in the store.");
			}
			this.elements.Add(element.Id, element);
			this.ordered.Add(element);
		}

		internal void Remove(ModelElement element)
		{
			this.elements.Remove(element.Id);
			this.ordered.Remove(element);
		}
	}

	/// <summary>
	/// Creates elements and links through the domain model that owns their class.
	/// </summary>
	public class ElementFactory
	{
		/// <summary>
		/// The property id that, in a PropertyAssignment, gives a new element its id.
		/// </summary>
		public static readonly Guid IdPropertyAssignment = new Guid("1f8c2a11-0d3b-4c55-9a2e-7b6f4d9e0a01");

		private readonly Store store;

		internal ElementFactory(Store store)
		{
			this.store = store;
		}

		public ModelElement CreateElement(Guid domainClassId, params PropertyAssignment[] propertyAssignments)
		{
			return this.CreateElement(this.store.DomainDataDirectory.GetDomainClass(domainClassId), propertyAssignments);
		}

		public ModelElement CreateElement(DomainClassInfo domainClass, params PropertyAssignment[] propertyAssignments)
		{
			if (domainClass == null) throw new ArgumentNullException("domainClass");
			return domainClass.DomainModel.Model.CreateElement(this.store.DefaultPartition, domainClass.ImplementationClass, propertyAssignments);
		}

		public ElementLink CreateElementLink(DomainRelationshipInfo relationship, params RoleAssignment[] roleAssignments)
		{
			if (relationship == null) throw new ArgumentNullException("relationship");
			return relationship.DomainModel.Model.CreateElementLink(this.store.DefaultPartition, relationship.ImplementationClass, roleAssignments, null);
		}
	}
}
