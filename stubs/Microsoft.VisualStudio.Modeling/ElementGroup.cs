// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): closures (the walker and
// its visitor filters), element groups and their prototypes, and the merge of a prototype into a target
// element, the way Visual Studio merges a dropped toolbox item or a paste.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	public enum VisitorFilterResult
	{
		DoNotCare,
		Yes,
		Never
	}

	public interface IElementVisitorFilter
	{
		VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship);

		VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer);
	}

	/// <summary>
	/// Combines filters: Never if any says Never, else Yes if any says Yes.
	/// </summary>
	public class ChainingElementVisitorFilter : IElementVisitorFilter
	{
		private readonly List<IElementVisitorFilter> filters = new List<IElementVisitorFilter>();

		public void AddFilter(IElementVisitorFilter filter)
		{
			if (filter == null) throw new ArgumentNullException("filter");
			this.filters.Add(filter);
		}

		public VisitorFilterResult ShouldVisitRelationship(ElementWalker walker, ModelElement sourceElement, DomainRoleInfo sourceRoleInfo, DomainRelationshipInfo domainRelationshipInfo, ElementLink targetRelationship)
		{
			return Combine(f => f.ShouldVisitRelationship(walker, sourceElement, sourceRoleInfo, domainRelationshipInfo, targetRelationship));
		}

		public VisitorFilterResult ShouldVisitRolePlayer(ElementWalker walker, ModelElement sourceElement, ElementLink elementLink, DomainRoleInfo targetDomainRole, ModelElement targetRolePlayer)
		{
			return Combine(f => f.ShouldVisitRolePlayer(walker, sourceElement, elementLink, targetDomainRole, targetRolePlayer));
		}

		private VisitorFilterResult Combine(Func<IElementVisitorFilter, VisitorFilterResult> ask)
		{
			VisitorFilterResult result = VisitorFilterResult.DoNotCare;
			foreach (IElementVisitorFilter filter in this.filters)
			{
				VisitorFilterResult answer = ask(filter);
				if (answer == VisitorFilterResult.Never)
				{
					return answer;
				}
				if (answer == VisitorFilterResult.Yes)
				{
					result = answer;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Walks from root elements through their links: a link is visited unless the filter says Never,
	/// a role player only when the filter says Yes.
	/// </summary>
	public class ElementWalker
	{
		private readonly IElementVisitorFilter filter;
		private readonly ICollection<Guid> rolesToSkip;

		public ElementWalker(IElementVisitorFilter filter)
			: this(filter, new Guid[0])
		{
		}

		internal ElementWalker(IElementVisitorFilter filter, ICollection<Guid> rolesToSkip)
		{
			this.filter = filter;
			this.rolesToSkip = rolesToSkip;
		}

		public List<ModelElement> DoTraverse(params ModelElement[] roots)
		{
			List<ModelElement> visited = new List<ModelElement>();
			foreach (ModelElement root in roots)
			{
				this.Visit(root, visited);
			}
			return visited;
		}

		private void Visit(ModelElement element, List<ModelElement> visited)
		{
			if (visited.Contains(element))
			{
				return;
			}
			visited.Add(element);
			ElementLink asLink = element as ElementLink;
			if (asLink != null)
			{
				foreach (DomainRoleInfo role in asLink.GetDomainRelationship().Roles)
				{
					ModelElement player = asLink.GetRolePlayer(role);
					if (player != null && !this.rolesToSkip.Contains(role.Id) && this.filter.ShouldVisitRolePlayer(this, element, asLink, role, player) == VisitorFilterResult.Yes)
					{
						this.Visit(player, visited);
					}
				}
			}
			foreach (ElementLink link in element.AllLinks)
			{
				DomainRoleInfo sourceRole = link.RoleOf(element);
				if (!this.rolesToSkip.Contains(sourceRole.Id) && this.filter.ShouldVisitRelationship(this, element, sourceRole, link.GetDomainRelationship(), link) != VisitorFilterResult.Never)
				{
					this.Visit(link, visited);
				}
			}
		}
	}

	/// <summary>
	/// A set of elements, with the roots it was built from.
	/// </summary>
	public class ElementGroup
	{
		private readonly List<ModelElement> elements = new List<ModelElement>();
		private readonly List<ModelElement> roots = new List<ModelElement>();

		public ElementGroup(Store store)
			: this(store != null ? store.DefaultPartition : null)
		{
		}

		public ElementGroup(Partition partition)
		{
			if (partition == null) throw new ArgumentNullException("partition");
			this.Partition = partition;
		}

		public Partition Partition { get; private set; }

		public ReadOnlyCollection<ModelElement> Elements
		{
			get { return this.elements.AsReadOnly(); }
		}

		public ReadOnlyCollection<ModelElement> RootElements
		{
			get { return this.roots.AsReadOnly(); }
		}

		public void Add(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			if (!this.elements.Contains(element))
			{
				this.elements.Add(element);
			}
		}

		/// <summary>
		/// Adds the element as a root and, when asked, all that the domain models' copy closure reaches from it.
		/// </summary>
		public void AddGraph(ModelElement element, bool addClosure)
		{
			if (element == null) throw new ArgumentNullException("element");
			this.roots.Add(element);
			if (!addClosure)
			{
				this.Add(element);
				return;
			}
			IElementVisitorFilter copyClosure = element.Store.GetClosureFilter(ClosureType.CopyClosure, new ModelElement[] { element });
			foreach (ModelElement reached in new ElementWalker(copyClosure).DoTraverse(element))
			{
				this.Add(reached);
			}
		}

		public bool Contains(ModelElement element)
		{
			return this.elements.Contains(element);
		}

		public ElementGroupPrototype CreatePrototype()
		{
			return new ElementGroupPrototype(this);
		}
	}

	/// <summary>
	/// A proto element or link: a domain class and the id of the element it was taken from.
	/// </summary>
	public abstract class ProtoElementBase
	{
		internal readonly List<PropertyAssignment> Properties = new List<PropertyAssignment>();

		protected ProtoElementBase(ModelElement element)
		{
			this.DomainClassId = element.GetDomainClass().Id;
			this.ElementId = element.Id;
			foreach (DomainPropertyInfo property in element.GetDomainClass().AllDomainProperties)
			{
				this.Properties.Add(new PropertyAssignment(property.Id, property.GetValue(element)));
			}
		}

		public Guid DomainClassId { get; private set; }
		public Guid ElementId { get; private set; }
	}

	public class ProtoElement : ProtoElementBase
	{
		internal ProtoElement(ModelElement element)
			: base(element)
		{
		}
	}

	public class ProtoLink : ProtoElementBase
	{
		internal ProtoLink(ElementLink link)
			: base(link)
		{
			this.RolePlayers = new List<KeyValuePair<Guid, Guid>>();
			foreach (DomainRoleInfo role in link.GetDomainRelationship().Roles)
			{
				this.RolePlayers.Add(new KeyValuePair<Guid, Guid>(role.Id, link.GetRolePlayer(role).Id));
			}
		}

		internal List<KeyValuePair<Guid, Guid>> RolePlayers { get; private set; }
	}

	/// <summary>
	/// A copy of an element group that lives apart from the store: classes, property values and links.
	/// </summary>
	public class ElementGroupPrototype
	{
		private readonly List<ProtoElement> protoElements = new List<ProtoElement>();
		private readonly List<ProtoLink> protoLinks = new List<ProtoLink>();
		private readonly List<ProtoElement> rootProtoElements = new List<ProtoElement>();

		internal ElementGroupPrototype(ElementGroup group)
		{
			foreach (ModelElement element in group.Elements)
			{
				ElementLink link = element as ElementLink;
				if (link == null)
				{
					ProtoElement proto = new ProtoElement(element);
					this.protoElements.Add(proto);
					if (group.RootElements.Contains(element))
					{
						this.rootProtoElements.Add(proto);
					}
				}
			}
			foreach (ModelElement element in group.Elements)
			{
				ElementLink link = element as ElementLink;
				if (link != null && link.LinkedElements.Count == 2 && group.Contains(link.LinkedElements[0]) && group.Contains(link.LinkedElements[1]))
				{
					this.protoLinks.Add(new ProtoLink(link));
				}
			}
		}

		public ReadOnlyCollection<ProtoElement> ProtoElements
		{
			get { return this.protoElements.AsReadOnly(); }
		}

		public ReadOnlyCollection<ProtoLink> ProtoLinks
		{
			get { return this.protoLinks.AsReadOnly(); }
		}

		public ReadOnlyCollection<ProtoElement> RootProtoElements
		{
			get { return this.rootProtoElements.AsReadOnly(); }
		}
	}

	/// <summary>
	/// Merges prototypes into target elements, as Visual Studio does on a toolbox drop or a paste.
	/// </summary>
	public class ElementOperations
	{
		public ElementOperations(IServiceProvider serviceProvider, Partition partition)
		{
			if (partition == null) throw new ArgumentNullException("partition");
			this.ServiceProvider = serviceProvider;
			this.Partition = partition;
		}

		public IServiceProvider ServiceProvider { get; private set; }
		public Partition Partition { get; private set; }

		public virtual bool CanMerge(ModelElement targetElement, ElementGroupPrototype elementGroupPrototype)
		{
			if (targetElement == null) throw new ArgumentNullException("targetElement");
			if (elementGroupPrototype == null) throw new ArgumentNullException("elementGroupPrototype");
			if (elementGroupPrototype.RootProtoElements.Count == 0)
			{
				return false;
			}
			foreach (ProtoElement root in elementGroupPrototype.RootProtoElements)
			{
				if (!targetElement.CanMergeElement(root, elementGroupPrototype))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Creates new elements and links from the prototype and relates each new root to the target.
		/// </summary>
		public virtual ElementGroup Merge(ModelElement targetElement, ElementGroupPrototype elementGroupPrototype)
		{
			if (!this.CanMerge(targetElement, elementGroupPrototype))
			{
				throw new InvalidOperationException("The target element cannot merge the prototype.");
			}
			Store store = targetElement.Store;
			ElementGroup group = new ElementGroup(this.Partition);
			Dictionary<Guid, ModelElement> created = new Dictionary<Guid, ModelElement>();
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Merge"))
			{
				foreach (ProtoElement proto in elementGroupPrototype.ProtoElements)
				{
					ModelElement element = store.ElementFactory.CreateElement(proto.DomainClassId, proto.Properties.ToArray());
					created.Add(proto.ElementId, element);
					group.Add(element);
				}
				foreach (ProtoLink proto in elementGroupPrototype.ProtoLinks)
				{
					List<RoleAssignment> roles = proto.RolePlayers.ConvertAll(r => new RoleAssignment(r.Key, created[r.Value]));
					group.Add(store.ElementFactory.CreateElementLink(store.DomainDataDirectory.GetDomainRelationship(proto.DomainClassId), roles.ToArray()));
				}
				foreach (ProtoElement root in elementGroupPrototype.RootProtoElements)
				{
					targetElement.MergeRelateElement(created[root.ElementId], group);
				}
				foreach (ModelElement element in created.Values)
				{
					DomainPropertyInfo name = element.GetDomainClass().NameDomainProperty;
					if (name != null && string.IsNullOrEmpty(Convert.ToString(name.GetValue(element))))
					{
						DomainClassInfo.SetUniqueName(element);
					}
				}
				transaction.Commit();
			}
			return group;
		}
	}
}
