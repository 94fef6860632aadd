// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): domain models and the
// metadata read from their tables (types, properties, roles) and from the attributes on their classes.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Reflection;

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class DomainObjectIdAttribute : Attribute
	{
		public DomainObjectIdAttribute(string id)
		{
			this.Id = new Guid(id);
		}

		public Guid Id { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class DomainRelationshipAttribute : Attribute
	{
		public bool IsEmbedding { get; set; }
	}

	public enum DomainRoleOrder
	{
		Source = 0,
		Target = 1
	}

	public enum Multiplicity
	{
		ZeroMany,
		One,
		ZeroOne,
		OneMany
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class DomainRoleAttribute : Attribute
	{
		public DomainRoleAttribute(DomainRoleOrder order)
		{
			this.Order = order;
		}

		public DomainRoleOrder Order { get; private set; }
		public string PropertyName { get; set; }
		public string PropertyDisplayNameKey { get; set; }
		public Multiplicity Multiplicity { get; set; }
		public bool PropagatesDelete { get; set; }
		public bool PropagatesCopy { get; set; }
	}

	/// <summary>
	/// Marks the domain property that names an element.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class ElementNameAttribute : Attribute
	{
	}

	public enum ClosureType
	{
		CopyClosure,
		DeleteClosure
	}

	/// <summary>
	/// Base of a domain model: lists its classes, properties and roles and creates its elements.
	/// </summary>
	public abstract class DomainModel
	{
		protected DomainModel(Store store, Guid id)
		{
			if (store == null) throw new ArgumentNullException("store");
			this.Store = store;
			this.Id = id;
		}

		public Guid Id { get; private set; }

		public Store Store { get; private set; }

		public virtual System.Resources.ResourceManager ResourceManager
		{
			get { return null; }
		}

		protected virtual Type[] GetGeneratedDomainModelTypes()
		{
			return new Type[0];
		}

		protected virtual DomainMemberInfo[] GetGeneratedDomainProperties()
		{
			return new DomainMemberInfo[0];
		}

		protected virtual DomainRolePlayerInfo[] GetGeneratedDomainRoles()
		{
			return new DomainRolePlayerInfo[0];
		}

		internal Type[] DomainModelTypes
		{
			get { return this.GetGeneratedDomainModelTypes(); }
		}

		internal DomainMemberInfo[] DomainProperties
		{
			get { return this.GetGeneratedDomainProperties(); }
		}

		internal DomainRolePlayerInfo[] DomainRoles
		{
			get { return this.GetGeneratedDomainRoles(); }
		}

		public virtual ModelElement CreateElement(Partition partition, Type elementType, PropertyAssignment[] propertyAssignments)
		{
			return (ModelElement)Activator.CreateInstance(elementType, partition, propertyAssignments ?? new PropertyAssignment[0]);
		}

		public virtual ElementLink CreateElementLink(Partition partition, Type elementLinkType, RoleAssignment[] roleAssignments, PropertyAssignment[] propertyAssignments)
		{
			return (ElementLink)Activator.CreateInstance(elementLinkType, partition, roleAssignments, propertyAssignments ?? new PropertyAssignment[0]);
		}

		public virtual IElementVisitorFilter GetClosureFilter(ClosureType type, ICollection<ModelElement> rootElements)
		{
			return null;
		}

		/// <summary>
		/// A domain property of the model: its class, name, id and value handler.
		/// </summary>
		public sealed class DomainMemberInfo
		{
			public DomainMemberInfo(Type implementationClass, string propertyName, Guid id, Type handlerType)
			{
				this.ImplementationClass = implementationClass;
				this.PropertyName = propertyName;
				this.Id = id;
				this.HandlerType = handlerType;
			}

			public Type ImplementationClass { get; private set; }
			public string PropertyName { get; private set; }
			public Guid Id { get; private set; }
			public Type HandlerType { get; private set; }
		}

		/// <summary>
		/// A role of a relationship of the model: the relationship, the role property's name and the role id.
		/// </summary>
		public sealed class DomainRolePlayerInfo
		{
			public DomainRolePlayerInfo(Type implementationClass, string propertyName, Guid id)
			{
				this.ImplementationClass = implementationClass;
				this.PropertyName = propertyName;
				this.Id = id;
			}

			public Type ImplementationClass { get; private set; }
			public string PropertyName { get; private set; }
			public Guid Id { get; private set; }
		}
	}

	/// <summary>
	/// The classes every store has: ModelElement and ElementLink.
	/// </summary>
	[DomainObjectId("2b0e1d55-3c7a-4f2e-8d11-6a5e3c9b7f10")]
	internal sealed class CoreDomainModel : DomainModel
	{
		public CoreDomainModel(Store store)
			: base(store, new Guid("2b0e1d55-3c7a-4f2e-8d11-6a5e3c9b7f10"))
		{
		}

		protected override Type[] GetGeneratedDomainModelTypes()
		{
			return new Type[] { typeof(ModelElement), typeof(ElementLink) };
		}
	}

	public class DomainModelInfo
	{
		internal DomainModelInfo(DomainModel model)
		{
			this.Model = model;
		}

		internal DomainModel Model { get; private set; }

		public Guid Id
		{
			get { return this.Model.Id; }
		}
	}

	/// <summary>
	/// Metadata of a domain class.
	/// </summary>
	public class DomainClassInfo
	{
		private readonly List<DomainClassInfo> children = new List<DomainClassInfo>();
		internal readonly List<DomainPropertyInfo> LocalProperties = new List<DomainPropertyInfo>();
		internal readonly List<DomainRoleInfo> LocalRolesPlayed = new List<DomainRoleInfo>();

		internal DomainClassInfo(DomainModelInfo model, Type implementationClass, Guid id, DomainClassInfo baseClass)
		{
			this.DomainModel = model;
			this.ImplementationClass = implementationClass;
			this.Id = id;
			this.BaseDomainClass = baseClass;
			if (baseClass != null)
			{
				baseClass.children.Add(this);
			}
		}

		public Guid Id { get; private set; }
		public DomainModelInfo DomainModel { get; private set; }
		public Type ImplementationClass { get; private set; }
		public DomainClassInfo BaseDomainClass { get; private set; }

		public string Name
		{
			get { return this.ImplementationClass.Name; }
		}

		public ReadOnlyCollection<DomainClassInfo> AllDescendants
		{
			get
			{
				List<DomainClassInfo> result = new List<DomainClassInfo>();
				foreach (DomainClassInfo child in this.children)
				{
					result.Add(child);
					result.AddRange(child.AllDescendants);
				}
				return result.AsReadOnly();
			}
		}

		public ReadOnlyCollection<DomainPropertyInfo> AllDomainProperties
		{
			get
			{
				List<DomainPropertyInfo> result = new List<DomainPropertyInfo>();
				for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
				{
					result.InsertRange(0, info.LocalProperties);
				}
				return result.AsReadOnly();
			}
		}

		public ReadOnlyCollection<DomainRoleInfo> AllDomainRolesPlayed
		{
			get
			{
				List<DomainRoleInfo> result = new List<DomainRoleInfo>();
				for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
				{
					result.AddRange(info.LocalRolesPlayed);
				}
				return result.AsReadOnly();
			}
		}

		/// <summary>
		/// The property marked [ElementName], or null.
		/// </summary>
		public DomainPropertyInfo NameDomainProperty
		{
			get { return this.AllDomainProperties.Count == 0 ? null : new List<DomainPropertyInfo>(this.AllDomainProperties).Find(p => p.IsElementName); }
		}

		public bool IsDerivedFrom(Guid domainClassId)
		{
			for (DomainClassInfo info = this; info != null; info = info.BaseDomainClass)
			{
				if (info.Id == domainClassId)
				{
					return true;
				}
			}
			return false;
		}

		public DomainPropertyInfo FindDomainProperty(Guid id)
		{
			foreach (DomainPropertyInfo property in this.AllDomainProperties)
			{
				if (property.Id == id)
				{
					return property;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the element that embeds the given element, or null.
		/// </summary>
		public static ModelElement FindEmbeddingElement(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			foreach (ElementLink link in element.AllLinks)
			{
				DomainRoleInfo role = link.RoleOf(element);
				if (role != null && !role.IsSource && link.GetDomainRelationship().IsEmbedding)
				{
					return link.GetRolePlayer(role.OppositeDomainRole);
				}
			}
			return null;
		}

		public static bool HasNameProperty(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			return element.GetDomainClass().NameDomainProperty != null;
		}

		/// <summary>
		/// Names the element after its class, numbered so that no element embedded beside it has the same name.
		/// </summary>
		public static void SetUniqueName(ModelElement element)
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainClassInfo domainClass = element.GetDomainClass();
			DomainPropertyInfo nameProperty = domainClass.NameDomainProperty;
			if (nameProperty == null)
			{
				return;
			}
			HashSet<string> names = new HashSet<string>();
			foreach (ModelElement other in element.Store.ElementDirectory.AllElements)
			{
				if (other != element && other.GetDomainClass() == domainClass && FindEmbeddingElement(other) == FindEmbeddingElement(element))
				{
					names.Add(Convert.ToString(nameProperty.GetValue(other)));
				}
			}
			int number = 1;
			while (names.Contains(domainClass.Name + number))
			{
				number++;
			}
			nameProperty.SetValue(element, domainClass.Name + number);
		}
	}

	/// <summary>
	/// Metadata of a domain relationship: a domain class with two roles.
	/// </summary>
	public class DomainRelationshipInfo : DomainClassInfo
	{
		internal DomainRelationshipInfo(DomainModelInfo model, Type implementationClass, Guid id, DomainClassInfo baseClass, bool isEmbedding)
			: base(model, implementationClass, id, baseClass)
		{
			this.IsEmbedding = isEmbedding;
			this.Roles = new List<DomainRoleInfo>();
		}

		public bool IsEmbedding { get; private set; }
		internal List<DomainRoleInfo> Roles { get; private set; }

		public ReadOnlyCollection<DomainRoleInfo> DomainRoles
		{
			get { return this.Roles.AsReadOnly(); }
		}
	}

	/// <summary>
	/// Metadata of a domain property, which reads and writes values through the property's handler.
	/// </summary>
	public class DomainPropertyInfo
	{
		internal DomainPropertyInfo(DomainClassInfo domainClass, string name, Guid id, DomainPropertyValueHandler handler, PropertyInfo clrProperty)
		{
			this.DomainClass = domainClass;
			this.Name = name;
			this.Id = id;
			this.Handler = handler;
			this.PropertyType = clrProperty.PropertyType;
			this.IsElementName = clrProperty.IsDefined(typeof(ElementNameAttribute), false);
		}

		public DomainClassInfo DomainClass { get; private set; }
		public string Name { get; private set; }
		public Guid Id { get; private set; }
		public Type PropertyType { get; private set; }
		internal DomainPropertyValueHandler Handler { get; private set; }
		internal bool IsElementName { get; private set; }

		public object GetValue(ModelElement element)
		{
			return this.Handler.GetValueAsObject(element);
		}

		public void SetValue(ModelElement element, object value)
		{
			this.Handler.SetValueAsObject(element, value);
		}
	}

	/// <summary>
	/// Metadata of one role of a domain relationship.
	/// </summary>
	public class DomainRoleInfo
	{
		internal DomainRoleInfo(DomainRelationshipInfo relationship, string name, Guid id, DomainClassInfo rolePlayer, DomainRoleAttribute attribute)
		{
			this.DomainRelationship = relationship;
			this.Name = name;
			this.Id = id;
			this.RolePlayer = rolePlayer;
			this.IsSource = attribute.Order == DomainRoleOrder.Source;
		}

		public DomainRelationshipInfo DomainRelationship { get; private set; }
		public string Name { get; private set; }
		public Guid Id { get; private set; }
		public DomainClassInfo RolePlayer { get; private set; }
		public bool IsSource { get; private set; }

		internal int Index
		{
			get { return this.IsSource ? 0 : 1; }
		}

		public DomainRoleInfo OppositeDomainRole
		{
			get { return this.DomainRelationship.Roles[this.IsSource ? 1 : 0]; }
		}

		#region Navigation
		private static DomainRoleInfo Find(ModelElement element, Guid domainRoleId)
		{
			if (element == null) throw new ArgumentNullException("element");
			DomainRoleInfo role = element.Store.DomainDataDirectory.GetDomainRole(domainRoleId);
			if (role == null) throw new ArgumentException("Unknown domain role " + domainRoleId, "domainRoleId");
			return role;
		}

		/// <summary>
		/// Gets the element at the other end of the link in which the element plays the given role.
		/// </summary>
		public static ModelElement GetLinkedElement(ModelElement element, Guid domainRoleId)
		{
			DomainRoleInfo role = Find(element, domainRoleId);
			foreach (ElementLink link in element.LinksOf(role))
			{
				return link.GetRolePlayer(role.OppositeDomainRole);
			}
			return null;
		}

		/// <summary>
		/// Replaces the link in which the element plays the given role by one to the given element.
		/// </summary>
		public static void SetLinkedElement(ModelElement element, Guid domainRoleId, ModelElement linkedElement)
		{
			DomainRoleInfo role = Find(element, domainRoleId);
			foreach (ElementLink link in element.LinksOf(role).ToArray())
			{
				if (link.GetRolePlayer(role.OppositeDomainRole) == linkedElement)
				{
					return;
				}
				link.Delete(role.Id, role.OppositeDomainRole.Id);
			}
			if (linkedElement != null)
			{
				element.Store.ElementFactory.CreateElementLink(role.DomainRelationship, new RoleAssignment(role.Id, element), new RoleAssignment(role.OppositeDomainRole.Id, linkedElement));
			}
		}

		public static ModelElement GetRolePlayer(ElementLink link, Guid domainRoleId)
		{
			if (link == null) throw new ArgumentNullException("link");
			return link.GetRolePlayer(Find(link, domainRoleId));
		}

		public static void SetRolePlayer(ElementLink link, Guid domainRoleId, ModelElement rolePlayer)
		{
			if (link == null) throw new ArgumentNullException("link");
			link.SetRolePlayer(Find(link, domainRoleId), rolePlayer, false);
		}

		/// <summary>
		/// Gives the link a role player that is read later, as a moniker resolved at the end of the load.
		/// </summary>
		public static void SetRolePlayerMoniker(ElementLink link, Guid domainRoleId, Moniker moniker)
		{
			if (link == null) throw new ArgumentNullException("link");
			if (moniker == null) throw new ArgumentNullException("moniker");
			moniker.Attach(link, Find(link, domainRoleId));
		}

		public static ReadOnlyCollection<T> GetElementLinks<T>(ModelElement element, Guid domainRoleId) where T : ElementLink
		{
			List<T> result = new List<T>();
			foreach (ElementLink link in element.LinksOf(Find(element, domainRoleId)))
			{
				T typed = link as T;
				if (typed != null)
				{
					result.Add(typed);
				}
			}
			return result.AsReadOnly();
		}
		#endregion
	}

	/// <summary>
	/// All metadata of the loaded domain models.
	/// </summary>
	public class DomainDataDirectory
	{
		private readonly Store store;
		private readonly Dictionary<Guid, DomainClassInfo> classes = new Dictionary<Guid, DomainClassInfo>();
		private readonly Dictionary<Type, DomainClassInfo> classesByType = new Dictionary<Type, DomainClassInfo>();
		private readonly Dictionary<Guid, DomainPropertyInfo> properties = new Dictionary<Guid, DomainPropertyInfo>();
		private readonly Dictionary<Guid, DomainRoleInfo> roles = new Dictionary<Guid, DomainRoleInfo>();

		internal DomainDataDirectory(Store store)
		{
			this.store = store;
		}

		public DomainClassInfo GetDomainClass(Guid domainClassId)
		{
			DomainClassInfo info = this.FindDomainClass(domainClassId);
			if (info == null) throw new ArgumentException("Unknown domain class " + domainClassId, "domainClassId");
			return info;
		}

		public DomainClassInfo FindDomainClass(Guid domainClassId)
		{
			DomainClassInfo info;
			return this.classes.TryGetValue(domainClassId, out info) ? info : null;
		}

		public DomainClassInfo GetDomainClass(Type implementationClass)
		{
			DomainClassInfo info;
			if (!this.classesByType.TryGetValue(implementationClass, out info))
			{
				throw new ArgumentException(implementationClass.Name + " is no class of a loaded domain model.", "implementationClass");
			}
			return info;
		}

		public DomainRelationshipInfo GetDomainRelationship(Guid domainRelationshipId)
		{
			return (DomainRelationshipInfo)this.GetDomainClass(domainRelationshipId);
		}

		public DomainPropertyInfo GetDomainProperty(Guid domainPropertyId)
		{
			DomainPropertyInfo info;
			// An unknown id gives null in this stub, unlike the Modeling SDK, which throws.
			return this.properties.TryGetValue(domainPropertyId, out info) ? info : null;
		}

		public DomainRoleInfo GetDomainRole(Guid domainRoleId)
		{
			DomainRoleInfo info;
			// An unknown id gives null in this stub, unlike the Modeling SDK, which throws; Find
			// above turns that null into an ArgumentException.
			return this.roles.TryGetValue(domainRoleId, out info) ? info : null;
		}

		internal void Register(DomainModel model)
		{
			DomainModelInfo modelInfo = new DomainModelInfo(model);
			List<Type> types = new List<Type>();
			foreach (Type type in model.DomainModelTypes)
			{
				if (typeof(Rule).IsAssignableFrom(type))
				{
					this.store.RuleManager.Register(type);
				}
				else
				{
					types.Add(type);
				}
			}
			while (types.Count > 0)
			{
				Type type = types.Find(t => !types.Contains(t.BaseType));
				types.Remove(type);
				DomainClassInfo baseClass = null;
				for (Type baseType = type.BaseType; baseType != null && baseClass == null; baseType = baseType.BaseType)
				{
					this.classesByType.TryGetValue(baseType, out baseClass);
				}
				DomainObjectIdAttribute id = (DomainObjectIdAttribute)Attribute.GetCustomAttribute(type, typeof(DomainObjectIdAttribute), false);
				DomainRelationshipAttribute relationship = (DomainRelationshipAttribute)Attribute.GetCustomAttribute(type, typeof(DomainRelationshipAttribute), false);
				DomainClassInfo info = relationship != null || type == typeof(ElementLink)
					? new DomainRelationshipInfo(modelInfo, type, id.Id, baseClass, relationship != null && relationship.IsEmbedding)
					: new DomainClassInfo(modelInfo, type, id.Id, baseClass);
				this.classes.Add(info.Id, info);
				this.classesByType.Add(type, info);
			}
			foreach (DomainModel.DomainMemberInfo member in model.DomainProperties)
			{
				DomainClassInfo owner = this.classesByType[member.ImplementationClass];
				DomainPropertyValueHandler handler = (DomainPropertyValueHandler)member.HandlerType.GetField("Instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				DomainPropertyInfo property = new DomainPropertyInfo(owner, member.PropertyName, member.Id, handler, member.ImplementationClass.GetProperty(member.PropertyName));
				owner.LocalProperties.Add(property);
				this.properties.Add(property.Id, property);
			}
			foreach (DomainModel.DomainRolePlayerInfo member in model.DomainRoles)
			{
				DomainRelationshipInfo relationship = (DomainRelationshipInfo)this.classesByType[member.ImplementationClass];
				PropertyInfo roleProperty = member.ImplementationClass.GetProperty(member.PropertyName);
				DomainRoleAttribute attribute = (DomainRoleAttribute)Attribute.GetCustomAttribute(roleProperty, typeof(DomainRoleAttribute));
				DomainRoleInfo role = new DomainRoleInfo(relationship, member.PropertyName, member.Id, this.GetDomainClass(roleProperty.PropertyType), attribute);
				relationship.Roles.Add(role);
				relationship.Roles.Sort((a, b) => a.Index.CompareTo(b.Index));
				role.RolePlayer.LocalRolesPlayed.Add(role);
				this.roles.Add(role.Id, role);
			}
		}
	}
}
