// Stand-in for Visual Studio's Modeling SDK (Microsoft.VisualStudio.Modeling): transactions with undo on
// rollback; a top-level commit fires the enabled rules on the changes, then the store's events.
namespace Microsoft.VisualStudio.Modeling
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Begins transactions and knows the active one.
	/// </summary>
	public class TransactionManager
	{
		private readonly Store store;
		private readonly Stack<Transaction> open = new Stack<Transaction>();
		internal readonly List<Change> Log = new List<Change>();

		internal TransactionManager(Store store)
		{
			this.store = store;
		}

		public bool InTransaction
		{
			get { return this.open.Count > 0; }
		}

		public Transaction CurrentTransaction
		{
			get { return this.open.Count > 0 ? this.open.Peek() : null; }
		}

		public Transaction BeginTransaction(string transactionName)
		{
			return this.BeginTransaction(transactionName, false);
		}

		/// <summary>
		/// The isSerializing argument is ignored in this stub, unlike the Modeling SDK, where it
		/// marks the transaction as serializing (Transaction.IsSerializing).
		/// </summary>
		public Transaction BeginTransaction(string transactionName, bool isSerializing)
		{
			Transaction transaction = new Transaction(this, this.Log.Count, this.open.Count == 0);
			this.open.Push(transaction);
			return transaction;
		}

		internal void Record(Change change)
		{
			if (!this.InTransaction)
			{
				throw new InvalidOperationException("The store can only be changed inside a transaction.");
			}
			this.Log.Add(change);
		}

		internal void RequireTransaction()
		{
			if (!this.InTransaction)
			{
				throw new InvalidOperationException("The store can only be changed inside a transaction.");
			}
		}

		internal void Commit(Transaction transaction)
		{
			if (this.CurrentTransaction != transaction)
			{
				throw new InvalidOperationException("Only the innermost transaction can be committed.");
			}
			// In this stub, all pending rules fire only here, at top-level commit. In the Modeling
			// SDK, a rule's TimeToFire can also make it fire inline or at a local (nested) commit.
			if (transaction.IsTopLevel)
			{
				this.FireRules();
			}
			this.open.Pop();
			if (transaction.IsTopLevel)
			{
				List<Change> changes = new List<Change>(this.Log);
				this.Log.Clear();
				foreach (Change change in changes)
				{
					this.store.EventManagerDirectory.Raise(change);
				}
			}
		}

		internal void Rollback(Transaction transaction)
		{
			if (this.CurrentTransaction != transaction)
			{
				throw new InvalidOperationException("Only the innermost transaction can be rolled back.");
			}
			this.store.SuppressChanges++;
			try
			{
				for (int i = this.Log.Count - 1; i >= transaction.LogStart; i--)
				{
					this.Log[i].Undo();
				}
			}
			finally
			{
				this.store.SuppressChanges--;
			}
			this.Log.RemoveRange(transaction.LogStart, this.Log.Count - transaction.LogStart);
			this.open.Pop();
		}

		private void FireRules()
		{
			List<KeyValuePair<RuleBinding, Change>> pending = new List<KeyValuePair<RuleBinding, Change>>();
			int next = 0;
			while (true)
			{
				for (; next < this.Log.Count; next++)
				{
					foreach (RuleBinding binding in this.store.RuleManager.RulesFor(this.Log[next]))
					{
						pending.Add(new KeyValuePair<RuleBinding, Change>(binding, this.Log[next]));
					}
				}
				if (pending.Count == 0)
				{
					break;
				}
				int first = 0;
				for (int i = 1; i < pending.Count; i++)
				{
					if (pending[i].Key.Priority < pending[first].Key.Priority)
					{
						first = i;
					}
				}
				KeyValuePair<RuleBinding, Change> invocation = pending[first];
				pending.RemoveAt(first);
				invocation.Value.Fire(invocation.Key.Rule);
			}
		}
	}

	/// <summary>
	/// A unit of change; committed changes stay, rolled-back or disposed uncommitted ones are undone.
	/// </summary>
	public class Transaction : IDisposable
	{
		private readonly TransactionManager manager;

		internal Transaction(TransactionManager manager, int logStart, bool isTopLevel)
		{
			this.manager = manager;
			this.LogStart = logStart;
			this.IsTopLevel = isTopLevel;
			this.IsActive = true;
		}

		public bool IsActive { get; private set; }
		internal int LogStart { get; private set; }
		internal bool IsTopLevel { get; private set; }

		public void Commit()
		{
			if (!this.IsActive) throw new InvalidOperationException("The transaction is not active.");
			this.manager.Commit(this);
			this.IsActive = false;
		}

		public void Rollback()
		{
			if (!this.IsActive) throw new InvalidOperationException("The transaction is not active.");
			this.manager.Rollback(this);
			this.IsActive = false;
		}

		public void Dispose()
		{
			if (this.IsActive)
			{
				this.Rollback();
			}
		}
	}

	/// <summary>
	/// One recorded change of a transaction: how to undo it, which rules it fires and which event it raises.
	/// </summary>
	internal sealed class Change
	{
		internal Action Undo;
		internal EventArgs Args;
		internal ModelElement Subject;

		internal void Fire(Rule rule)
		{
			if (this.Args is ElementAddedEventArgs)
			{
				((AddRule)rule).ElementAdded((ElementAddedEventArgs)this.Args);
			}
			else if (this.Args is ElementDeletedEventArgs)
			{
				((DeleteRule)rule).ElementDeleted((ElementDeletedEventArgs)this.Args);
			}
			else if (this.Args is ElementPropertyChangedEventArgs)
			{
				((ChangeRule)rule).ElementPropertyChanged((ElementPropertyChangedEventArgs)this.Args);
			}
			else if (this.Args is RolePlayerChangedEventArgs)
			{
				((RolePlayerChangeRule)rule).RolePlayerChanged((RolePlayerChangedEventArgs)this.Args);
			}
			else if (this.Args is RolePlayerOrderChangedEventArgs)
			{
				((RolePlayerPositionChangeRule)rule).RolePlayerPositionChanged((RolePlayerOrderChangedEventArgs)this.Args);
			}
		}
	}
}
