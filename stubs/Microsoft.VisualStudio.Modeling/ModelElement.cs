// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): elements, links between
// them, property value handlers and linked element collections. Every change is recorded in the active
// transaction, so that a rollback undoes it and a commit fires the rules and events.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	public sealed class PropertyAssignment
	{
		public PropertyAssignment(Guid propertyId, object value)
		{
			this.PropertyId = propertyId;
			this.Value = value;
		}

		public Guid PropertyId { get; private set; }
		public object Value { get; private set; }
	}

	public sealed class RoleAssignment
	{
		public RoleAssignment(Guid domainRoleId, ModelElement rolePlayer)
		{
			this.DomainRoleId = domainRoleId;
			this.RolePlayer = rolePlayer;
		}

		/// <summary>
		/// A role player that is not read yet: the moniker is resolved at the end of the load.
		/// </summary>
		public RoleAssignment(Guid domainRoleId, Moniker rolePlayerMoniker)
		{
			this.DomainRoleId = domainRoleId;
			this.RolePlayerMoniker = rolePlayerMoniker;
		}

		public Guid DomainRoleId { get; private set; }
		public ModelElement RolePlayer { get; private set; }
		public Moniker RolePlayerMoniker { get; private set; }
	}

	/// <summary>
	/// An element of the store.
	/// </summary>
	[DomainObjectId("5e0a6c2b-11f4-4e0b-9b3e-2a7d8c1f0e01")]
	public abstract class ModelElement
	{
		public static readonly Guid DomainClassId = new Guid("5e0a6c2b-11f4-4e0b-9b3e-2a7d8c1f0e01");

		private readonly Dictionary<Guid, List<ElementLink>> linksByRole = new Dictionary<Guid, List<ElementLink>>();
		private DomainClassInfo domainClass;

		protected ModelElement(Partition partition, params PropertyAssignment[] propertyAssignments)
		{
			if (partition == null) throw new ArgumentNullException("partition");
			this.Partition = partition;
			this.Store.TransactionManager.RequireTransaction();
			this.domainClass = this.Store.DomainDataDirectory.GetDomainClass(this.GetType());
			this.Id = Guid.NewGuid();
			if (propertyAssignments != null)
			{
				foreach (PropertyAssignment assignment in propertyAssignments)
				{
					if (assignment.PropertyId == ElementFactory.IdPropertyAssignment)
					{
						this.Id = (Guid)assignment.Value;
					}
				}
			}
			this.Store.ElementDirectory.Add(this);
			this.Store.TransactionManager.Record(new Change
			{
				Subject = this,
				Args = new ElementAddedEventArgs(this),
				Undo = () => { this.Store.ElementDirectory.Remove(this); this.IsDeleted = true; }
			});
			if (propertyAssignments != null)
			{
				this.Store.SuppressChanges++;
				try
				{
					foreach (PropertyAssignment assignment in propertyAssignments)
					{
						if (assignment.PropertyId != ElementFactory.IdPropertyAssignment)
						{
							this.domainClass.FindDomainProperty(assignment.PropertyId).SetValue(this, assignment.Value);
						}
					}
				}
				finally
				{
					this.Store.SuppressChanges--;
				}
			}
		}

		public Guid Id { get; private set; }
		public Partition Partition { get; private set; }
		public bool IsDeleted { get; private set; }
		public bool IsDeleting { get; private set; }

		public Store Store
		{
			get { return this.Partition.Store; }
		}

		public DomainClassInfo GetDomainClass()
		{
			return this.domainClass;
		}

		internal IEnumerable<ElementLink> AllLinks
		{
			get
			{
				List<ElementLink> all = new List<ElementLink>();
				foreach (List<ElementLink> links in this.linksByRole.Values)
				{
					all.AddRange(links);
				}
				return all;
			}
		}

		internal List<ElementLink> LinksOf(DomainRoleInfo role)
		{
			List<ElementLink> links;
			if (!this.linksByRole.TryGetValue(role.Id, out links))
			{
				links = new List<ElementLink>();
				this.linksByRole.Add(role.Id, links);
			}
			return links;
		}

		#region Delete
		public void Delete()
		{
			this.Delete(new Guid[0]);
		}

		/// <summary>
		/// Deletes the element, every element that the domain models' delete closure reaches from it
		/// (except through the given roles), and every link to them.
		/// </summary>
		public void Delete(params Guid[] domainRoleIdsToNotPropagate)
		{
			if (this.IsDeleted)
			{
				return;
			}
			this.Store.TransactionManager.RequireTransaction();
			List<ModelElement> doomed = new ElementWalker(this.Store.GetClosureFilter(ClosureType.DeleteClosure, new ModelElement[] { this }), domainRoleIdsToNotPropagate).DoTraverse(this);
			for (int i = 0; i < doomed.Count; i++)
			{
				foreach (ElementLink link in doomed[i].AllLinks)
				{
					if (!doomed.Contains(link))
					{
						doomed.Add(link);
					}
				}
			}
			foreach (ModelElement element in doomed)
			{
				element.IsDeleting = true;
			}
			foreach (ModelElement element in doomed)
			{
				ElementLink link = element as ElementLink;
				if (link != null)
				{
					link.Detach();
					link.Remove();
				}
			}
			foreach (ModelElement element in doomed)
			{
				if (!(element is ElementLink))
				{
					element.Remove();
				}
			}
		}

		private void Remove()
		{
			this.IsDeleted = true;
			this.IsDeleting = false;
			this.Store.ElementDirectory.Remove(this);
			this.Store.TransactionManager.Record(new Change
			{
				Subject = this,
				Args = new ElementDeletedEventArgs(this),
				Undo = () => { this.Store.ElementDirectory.Add(this); this.IsDeleted = false; }
			});
		}
		#endregion

		#region Merge
		protected virtual bool CanMerge(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			return false;
		}

		protected virtual void MergeRelate(ModelElement sourceElement, ElementGroup elementGroup)
		{
		}

		protected virtual void MergeDisconnect(ModelElement sourceElement)
		{
		}

		internal bool CanMergeElement(ProtoElementBase rootElement, ElementGroupPrototype elementGroupPrototype)
		{
			return this.CanMerge(rootElement, elementGroupPrototype);
		}

		internal void MergeRelateElement(ModelElement sourceElement, ElementGroup elementGroup)
		{
			this.MergeRelate(sourceElement, elementGroup);
		}
		#endregion

		public override string ToString()
		{
			DomainPropertyInfo name = this.domainClass != null ? this.domainClass.NameDomainProperty : null;
			return name != null ? Convert.ToString(name.GetValue(this)) : this.GetType().Name + " " + this.Id;
		}
	}

	/// <summary>
	/// A link of a domain relationship: an element with a role player for each of the relationship's two roles.
	/// </summary>
	[DomainObjectId("5e0a6c2b-11f4-4e0b-9b3e-2a7d8c1f0e02")]
	public abstract class ElementLink : ModelElement
	{
		public static new readonly Guid DomainClassId = new Guid("5e0a6c2b-11f4-4e0b-9b3e-2a7d8c1f0e02");

		private readonly ModelElement[] rolePlayers = new ModelElement[2];

		protected ElementLink(Partition partition, params RoleAssignment[] roleAssignments)
			: this(partition, roleAssignments, null)
		{
		}

		protected ElementLink(Partition partition, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
			if (roleAssignments == null) throw new ArgumentNullException("roleAssignments");
			foreach (RoleAssignment assignment in roleAssignments)
			{
				DomainRoleInfo role = this.FindRole(assignment.DomainRoleId);
				if (assignment.RolePlayerMoniker != null)
				{
					assignment.RolePlayerMoniker.Attach(this, role);
				}
				else
				{
					this.SetRolePlayer(role, assignment.RolePlayer, true);
				}
			}
		}

		public DomainRelationshipInfo GetDomainRelationship()
		{
			return (DomainRelationshipInfo)this.GetDomainClass();
		}

		public ReadOnlyCollection<ModelElement> LinkedElements
		{
			get
			{
				List<ModelElement> players = new List<ModelElement>();
				foreach (ModelElement player in this.rolePlayers)
				{
					if (player != null)
					{
						players.Add(player);
					}
				}
				return players.AsReadOnly();
			}
		}

		private DomainRoleInfo FindRole(Guid domainRoleId)
		{
			DomainRoleInfo role = this.GetDomainRelationship().Roles.Find(r => r.Id == domainRoleId);
			if (role == null) throw new ArgumentException("The role " + domainRoleId + " is not a role of " + this.GetDomainRelationship().Name, "domainRoleId");
			return role;
		}

		internal ModelElement GetRolePlayer(DomainRoleInfo role)
		{
			return this.rolePlayers[role.Index];
		}

		internal DomainRoleInfo RoleOf(ModelElement element)
		{
			foreach (DomainRoleInfo role in this.GetDomainRelationship().Roles)
			{
				if (this.rolePlayers[role.Index] == element)
				{
					return role;
				}
			}
			return null;
		}

		/// <summary>
		/// Sets a role player; a silent change (a new link, a resolved moniker) raises no role player change.
		/// </summary>
		internal void SetRolePlayer(DomainRoleInfo role, ModelElement rolePlayer, bool silent)
		{
			this.Store.TransactionManager.RequireTransaction();
			ModelElement old = this.rolePlayers[role.Index];
			if (old == rolePlayer)
			{
				return;
			}
			if (old != null)
			{
				List<ElementLink> oldLinks = old.LinksOf(role);
				int index = oldLinks.IndexOf(this);
				oldLinks.RemoveAt(index);
				this.Store.TransactionManager.Record(new Change { Subject = this, Undo = () => oldLinks.Insert(index, this) });
			}
			this.rolePlayers[role.Index] = rolePlayer;
			if (rolePlayer != null)
			{
				List<ElementLink> newLinks = rolePlayer.LinksOf(role);
				newLinks.Add(this);
				this.Store.TransactionManager.Record(new Change { Subject = this, Undo = () => newLinks.Remove(this) });
			}
			this.Store.TransactionManager.Record(new Change
			{
				Subject = this,
				Args = silent ? null : new RolePlayerChangedEventArgs(this, role, old, rolePlayer),
				Undo = () => this.rolePlayers[role.Index] = old
			});
		}

		/// <summary>
		/// Takes the deleted link out of its role players' links; the link keeps its role players.
		/// </summary>
		internal void Detach()
		{
			foreach (DomainRoleInfo role in this.GetDomainRelationship().Roles)
			{
				ModelElement player = this.rolePlayers[role.Index];
				if (player != null)
				{
					List<ElementLink> links = player.LinksOf(role);
					int index = links.IndexOf(this);
					if (index >= 0)
					{
						links.RemoveAt(index);
						this.Store.TransactionManager.Record(new Change { Subject = this, Undo = () => links.Insert(index, this) });
					}
				}
			}
		}

		/// <summary>
		/// Moves the link within the links in which the source element plays the given role.
		/// </summary>
		internal static void Move(ModelElement source, DomainRoleInfo sourceRole, int oldIndex, int newIndex)
		{
			source.Store.TransactionManager.RequireTransaction();
			List<ElementLink> links = source.LinksOf(sourceRole);
			ElementLink link = links[oldIndex];
			if (oldIndex == newIndex)
			{
				return;
			}
			links.RemoveAt(oldIndex);
			links.Insert(newIndex, link);
			source.Store.TransactionManager.Record(new Change
			{
				Subject = link,
				Args = new RolePlayerOrderChangedEventArgs(source, sourceRole, link.GetRolePlayer(sourceRole.OppositeDomainRole), oldIndex, newIndex),
				Undo = () => { links.RemoveAt(newIndex); links.Insert(oldIndex, link); }
			});
		}
	}

	/// <summary>
	/// Reads and writes the value of a domain property.
	/// </summary>
	public abstract class DomainPropertyValueHandler
	{
		public abstract Guid DomainPropertyId { get; }

		internal abstract object GetValueAsObject(ModelElement element);

		internal abstract void SetValueAsObject(ModelElement element, object value);
	}

	/// <summary>
	/// Typed value handler of a domain property; ValueChanging and ValueChanged record the change.
	/// </summary>
	public abstract class DomainPropertyValueHandler<TElement, TValue> : DomainPropertyValueHandler where TElement : ModelElement
	{
		public abstract TValue GetValue(TElement element);

		public abstract void SetValue(TElement element, TValue newValue);

		internal override object GetValueAsObject(ModelElement element)
		{
			return this.GetValue((TElement)element);
		}

		internal override void SetValueAsObject(ModelElement element, object value)
		{
			this.SetValue((TElement)element, (TValue)value);
		}

		protected virtual void ValueChanging(TElement element, TValue oldValue, TValue newValue)
		{
			if (element.Store.SuppressChanges == 0)
			{
				element.Store.TransactionManager.RequireTransaction();
			}
		}

		protected virtual void ValueChanged(TElement element, TValue oldValue, TValue newValue)
		{
			if (element.Store.SuppressChanges > 0)
			{
				return;
			}
			DomainPropertyInfo property = element.GetDomainClass().FindDomainProperty(this.DomainPropertyId);
			element.Store.TransactionManager.Record(new Change
			{
				Subject = element,
				Args = new ElementPropertyChangedEventArgs(element, property, oldValue, newValue),
				Undo = () => this.SetValue(element, oldValue)
			});
		}
	}

	/// <summary>
	/// The elements at the other end of the links in which an element plays a role, in link order.
	/// </summary>
	public class LinkedElementCollection<T> : IList<T>, IList where T : ModelElement
	{
		private readonly ModelElement sourceElement;
		private readonly DomainRoleInfo sourceRole;

		public LinkedElementCollection(ModelElement sourceElement, Guid sourceDomainRoleId)
		{
			if (sourceElement == null) throw new ArgumentNullException("sourceElement");
			this.sourceElement = sourceElement;
			this.sourceRole = sourceElement.Store.DomainDataDirectory.GetDomainRole(sourceDomainRoleId);
		}

		private List<T> Items
		{
			get
			{
				List<T> items = new List<T>();
				foreach (ElementLink link in this.sourceElement.LinksOf(this.sourceRole))
				{
					T item = link.GetRolePlayer(this.sourceRole.OppositeDomainRole) as T;
					if (item != null)
					{
						items.Add(item);
					}
				}
				return items;
			}
		}

		public int Count
		{
			get { return this.Items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public T this[int index]
		{
			get { return this.Items[index]; }
			set { throw new NotSupportedException(); }
		}

		public void Add(T item)
		{
			if (item == null) throw new ArgumentNullException("item");
			this.sourceElement.Store.ElementFactory.CreateElementLink(this.sourceRole.DomainRelationship,
				new RoleAssignment(this.sourceRole.Id, this.sourceElement),
				new RoleAssignment(this.sourceRole.OppositeDomainRole.Id, item));
		}

		public void Insert(int index, T item)
		{
			this.Add(item);
			this.Move(this.Count - 1, index);
		}

		public bool Remove(T item)
		{
			bool removed = false;
			foreach (ElementLink link in this.sourceElement.LinksOf(this.sourceRole).ToArray())
			{
				if (link.GetRolePlayer(this.sourceRole.OppositeDomainRole) == item)
				{
					link.Delete();
					removed = true;
				}
			}
			return removed;
		}

		public void RemoveAt(int index)
		{
			this.Remove(this[index]);
		}

		public void Clear()
		{
			foreach (T item in this.Items)
			{
				this.Remove(item);
			}
		}

		public void Move(T item, int newIndex)
		{
			this.Move(this.IndexOf(item), newIndex);
		}

		public void Move(int oldIndex, int newIndex)
		{
			ElementLink.Move(this.sourceElement, this.sourceRole, oldIndex, newIndex);
		}

		public bool Contains(T item)
		{
			return this.Items.Contains(item);
		}

		public int IndexOf(T item)
		{
			return this.Items.IndexOf(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			this.Items.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#region IList
		object IList.this[int index]
		{
			get { return this[index]; }
			set { throw new NotSupportedException(); }
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		int IList.Add(object value)
		{
			this.Add((T)value);
			return this.Count - 1;
		}

		bool IList.Contains(object value)
		{
			return this.Contains(value as T);
		}

		int IList.IndexOf(object value)
		{
			return this.IndexOf(value as T);
		}

		void IList.Insert(int index, object value)
		{
			this.Insert(index, (T)value);
		}

		void IList.Remove(object value)
		{
			this.Remove((T)value);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)this.Items).CopyTo(array, index);
		}
		#endregion
	}
}
