// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): rules, their registration
// from [RuleOn], the rule manager, the change event arguments and the store's event managers.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections.Generic;

	public enum TimeToFire
	{
		Inline,
		LocalCommit,
		TopLevelCommit
	}

	/// <summary>
	/// Names the domain class or relationship whose changes fire the rule.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RuleOnAttribute : Attribute
	{
		public RuleOnAttribute(Type typeRuleIsDefinedOn)
		{
			this.TypeRuleIsDefinedOn = typeRuleIsDefinedOn;
			this.FireTime = TimeToFire.TopLevelCommit;
		}

		public Type TypeRuleIsDefinedOn { get; private set; }
		public TimeToFire FireTime { get; set; }
		public int Priority { get; set; }
		public bool InitiallyDisabled { get; set; }
	}

	public abstract class Rule
	{
	}

	public abstract class AddRule : Rule
	{
		public virtual void ElementAdded(ElementAddedEventArgs e)
		{
		}
	}

	public abstract class DeleteRule : Rule
	{
		public virtual void ElementDeleted(ElementDeletedEventArgs e)
		{
		}
	}

	public abstract class ChangeRule : Rule
	{
		public virtual void ElementPropertyChanged(ElementPropertyChangedEventArgs e)
		{
		}
	}

	public abstract class RolePlayerChangeRule : Rule
	{
		public virtual void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
		}
	}

	public abstract class RolePlayerPositionChangeRule : Rule
	{
		public virtual void RolePlayerPositionChanged(RolePlayerOrderChangedEventArgs e)
		{
		}
	}

	/// <summary>
	/// A binding keeps only the rule, its target and its priority; FireTime from [RuleOn] is
	/// dropped, so rule selection here never depends on it. In the Modeling SDK, Inline rules fire
	/// at the change itself and the others fire at local or top-level commit.
	/// </summary>
	internal sealed class RuleBinding
	{
		internal Rule Rule;
		internal Type Target;
		internal int Priority;
	}

	/// <summary>
	/// Holds the rules of the loaded domain models and which of them are enabled.
	/// </summary>
	public class RuleManager
	{
		private readonly List<RuleBinding> bindings = new List<RuleBinding>();
		private readonly Dictionary<Type, bool> enabled = new Dictionary<Type, bool>();

		public void EnableRule(Type ruleType)
		{
			this.SetEnabled(ruleType, true);
		}

		public void DisableRule(Type ruleType)
		{
			this.SetEnabled(ruleType, false);
		}

		public bool IsRuleEnabled(Type ruleType)
		{
			bool value;
			return this.enabled.TryGetValue(ruleType, out value) && value;
		}

		private void SetEnabled(Type ruleType, bool value)
		{
			if (ruleType == null) throw new ArgumentNullException("ruleType");
			if (!this.enabled.ContainsKey(ruleType))
			{
				throw new ArgumentException("The rule " + ruleType.Name + " belongs to no loaded domain model.");
			}
			this.enabled[ruleType] = value;
		}

		internal void Register(Type ruleType)
		{
			if (this.enabled.ContainsKey(ruleType))
			{
				return;
			}
			Rule rule = (Rule)Activator.CreateInstance(ruleType, true);
			bool initiallyDisabled = false;
			foreach (RuleOnAttribute ruleOn in ruleType.GetCustomAttributes(typeof(RuleOnAttribute), false))
			{
				this.bindings.Add(new RuleBinding { Rule = rule, Target = ruleOn.TypeRuleIsDefinedOn, Priority = ruleOn.Priority });
				initiallyDisabled |= ruleOn.InitiallyDisabled;
			}
			this.enabled[ruleType] = !initiallyDisabled;
		}

		internal List<RuleBinding> RulesFor(Change change)
		{
			List<RuleBinding> result = new List<RuleBinding>();
			Type ruleKind = change.Args is ElementAddedEventArgs ? typeof(AddRule)
				: change.Args is ElementDeletedEventArgs ? typeof(DeleteRule)
				: change.Args is ElementPropertyChangedEventArgs ? typeof(ChangeRule)
				: change.Args is RolePlayerChangedEventArgs ? typeof(RolePlayerChangeRule)
				: typeof(RolePlayerPositionChangeRule);
			// Matching rules come back in registration order. Priority is stored but never used to
			// sort them, unlike the Modeling SDK, where a rule's priority sets the order in which
			// rules run.
			foreach (RuleBinding binding in this.bindings)
			{
				if (ruleKind.IsInstanceOfType(binding.Rule) && binding.Target.IsInstanceOfType(change.Subject) && this.IsRuleEnabled(binding.Rule.GetType()))
				{
					result.Add(binding);
				}
			}
			return result;
		}
	}

	public class ElementAddedEventArgs : EventArgs
	{
		public ElementAddedEventArgs(ModelElement element)
		{
			this.ModelElement = element;
		}

		public ModelElement ModelElement { get; private set; }
	}

	public class ElementDeletedEventArgs : EventArgs
	{
		public ElementDeletedEventArgs(ModelElement element)
		{
			this.ModelElement = element;
		}

		public ModelElement ModelElement { get; private set; }
	}

	public class ElementPropertyChangedEventArgs : EventArgs
	{
		public ElementPropertyChangedEventArgs(ModelElement element, DomainPropertyInfo domainProperty, object oldValue, object newValue)
		{
			this.ModelElement = element;
			this.DomainProperty = domainProperty;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		public ModelElement ModelElement { get; private set; }
		public DomainPropertyInfo DomainProperty { get; private set; }
		public object OldValue { get; private set; }
		public object NewValue { get; private set; }
	}

	public class RolePlayerChangedEventArgs : EventArgs
	{
		public RolePlayerChangedEventArgs(ElementLink link, DomainRoleInfo domainRole, ModelElement oldRolePlayer, ModelElement newRolePlayer)
		{
			this.ElementLink = link;
			this.DomainRole = domainRole;
			this.OldRolePlayer = oldRolePlayer;
			this.NewRolePlayer = newRolePlayer;
		}

		public ElementLink ElementLink { get; private set; }
		public DomainRoleInfo DomainRole { get; private set; }
		public ModelElement OldRolePlayer { get; private set; }
		public ModelElement NewRolePlayer { get; private set; }

		public DomainRelationshipInfo DomainRelationship
		{
			get { return this.DomainRole.DomainRelationship; }
		}
	}

	public class RolePlayerOrderChangedEventArgs : EventArgs
	{
		public RolePlayerOrderChangedEventArgs(ModelElement sourceElement, DomainRoleInfo sourceDomainRole, ModelElement counterpartRolePlayer, int oldOrdinal, int newOrdinal)
		{
			this.SourceElement = sourceElement;
			this.SourceDomainRole = sourceDomainRole;
			this.CounterpartRolePlayer = counterpartRolePlayer;
			this.OldOrdinal = oldOrdinal;
			this.NewOrdinal = newOrdinal;
		}

		public ModelElement SourceElement { get; private set; }
		public DomainRoleInfo SourceDomainRole { get; private set; }
		public ModelElement CounterpartRolePlayer { get; private set; }
		public int OldOrdinal { get; private set; }
		public int NewOrdinal { get; private set; }

		public DomainRoleInfo CounterpartDomainRole
		{
			get { return this.SourceDomainRole.OppositeDomainRole; }
		}

		public DomainRelationshipInfo DomainRelationship
		{
			get { return this.SourceDomainRole.DomainRelationship; }
		}
	}

	/// <summary>
	/// Handlers of one kind of store event, raised after a top-level commit.
	/// </summary>
	public class EventManager<TEventArgs> where TEventArgs : EventArgs
	{
		private readonly List<EventHandler<TEventArgs>> handlers = new List<EventHandler<TEventArgs>>();

		public void Add(EventHandler<TEventArgs> handler)
		{
			this.handlers.Add(handler);
		}

		public void Remove(EventHandler<TEventArgs> handler)
		{
			this.handlers.Remove(handler);
		}

		internal void Raise(Store store, TEventArgs args)
		{
			foreach (EventHandler<TEventArgs> handler in this.handlers.ToArray())
			{
				handler(store, args);
			}
		}
	}

	public class EventManagerDirectory
	{
		public EventManagerDirectory()
		{
			this.ElementAdded = new EventManager<ElementAddedEventArgs>();
			this.ElementDeleted = new EventManager<ElementDeletedEventArgs>();
			this.ElementPropertyChanged = new EventManager<ElementPropertyChangedEventArgs>();
			this.RolePlayerChanged = new EventManager<RolePlayerChangedEventArgs>();
			this.RolePlayerOrderChanged = new EventManager<RolePlayerOrderChangedEventArgs>();
		}

		public EventManager<ElementAddedEventArgs> ElementAdded { get; private set; }
		public EventManager<ElementDeletedEventArgs> ElementDeleted { get; private set; }
		public EventManager<ElementPropertyChangedEventArgs> ElementPropertyChanged { get; private set; }
		public EventManager<RolePlayerChangedEventArgs> RolePlayerChanged { get; private set; }
		public EventManager<RolePlayerOrderChangedEventArgs> RolePlayerOrderChanged { get; private set; }

		internal void Raise(Change change)
		{
			Store store = change.Subject.Store;
			if (change.Args is ElementAddedEventArgs) this.ElementAdded.Raise(store, (ElementAddedEventArgs)change.Args);
			else if (change.Args is ElementDeletedEventArgs) this.ElementDeleted.Raise(store, (ElementDeletedEventArgs)change.Args);
			else if (change.Args is ElementPropertyChangedEventArgs) this.ElementPropertyChanged.Raise(store, (ElementPropertyChangedEventArgs)change.Args);
			else if (change.Args is RolePlayerChangedEventArgs) this.RolePlayerChanged.Raise(store, (RolePlayerChangedEventArgs)change.Args);
			else if (change.Args is RolePlayerOrderChangedEventArgs) this.RolePlayerOrderChanged.Raise(store, (RolePlayerOrderChangedEventArgs)change.Args);
		}
	}
}
