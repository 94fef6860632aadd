/*
 * Exercises editing of a DLF1 model held in an in-memory Store: toolbox prototypes merged into a
 * model, fields added to messages, copy and paste of a message graph, cascading delete, rollback
 * and the group-to-message connection builder. Every test builds its store with NewStore and makes
 * its changes through Change, which wraps them in one committed transaction.
 * ElementOperations.Merge is called outside Change and still succeeds, so it needs no transaction
 * opened by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

namespace Almera.DLF1.Tests
{
	/// <summary>
	/// Toolbox items, merging dropped items, fields, property changes, delete and copy closures.
	/// </summary>
	public class EditingTests
	{
		/// <summary>
		/// Gives each test its own store with both domain models loaded, so elements made in one
		/// test never show up in another test's ElementDirectory queries.
		/// </summary>
		internal static Store NewStore()
		{
			Store store = new Store(new System.ComponentModel.Design.ServiceContainer());
			store.LoadDomainModels(typeof(CoreDesignSurfaceDomainModel), typeof(DLF1DomainModel));
			return store;
		}

		/// <summary>
		/// Runs change inside one transaction and commits it, since the store refuses property
		/// changes outside a transaction, as the rollback test's last assertion shows. If change
		/// throws, Commit is skipped, the using block disposes the transaction uncommitted, and the
		/// exception reaches the caller; the builder test relies on that.
		/// </summary>
		internal static T Change<T>(Store store, Func<T> change)
		{
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Test"))
			{
				T result = change();
				transaction.Commit();
				return result;
			}
		}

		[Fact]
		public void ToolboxItemsDropIntoModelAndMessagesTakeEditableFields()
		{
			IList<ModelingToolboxItem> items = new DLF1ToolboxHelper(new System.ComponentModel.Design.ServiceContainer()).CreateToolboxItems();
			// The indexes used below depend on this order: items[0] is the Group tool, items[1]
			// the relationship tool and items[2] the Message tool.
			Assert.Equal(new[] { "Group", "Message Relationship", "Message" }, items.Select(i => i.DisplayName));
			Assert.Equal("Creates a Group of messages", items[0].Tooltip);
			Assert.Equal(16, items[2].Bitmap.Width);
			// The relationship tool carries no prototype, so only items 0 and 2 are merged into
			// the model.
			Assert.Null(items[1].Prototype);

			Store store = NewStore();
			DataLinkFormattingModel model = Change(store, () => new DataLinkFormattingModel(store));
			ElementOperations operations = new ElementOperations(store, store.DefaultPartition);
			operations.Merge(model, items[0].Prototype);
			operations.Merge(model, items[2].Prototype);
			// Merging assigns default names, so the first group and message dropped become Group1
			// and Message1.
			Assert.Equal("Group1", model.groups.Single().Name);
			Message message = model.messages.Single();
			Assert.Equal("Message1", message.Name);

			Field field = Change(store, () =>
			{
				Field f = new Field(store);
				// Adding the field to message.fields is what sets Field.Message, checked against
				// the message below.
				message.fields.Add(f);
				f.Name = "Field11";
				f.Type = "int";
				f.From = 2;
				f.To = 5;
				return f;
			});
			Assert.Same(message, field.Message);
			Assert.Equal(new object[] { "Field11", "int", 2, 5 }, new object[] { field.Name, field.Type, field.From, field.To });
		}

		[Fact]
		public void DeletingMessageTakesItsFieldsAndCopyCarriesThem()
		{
			Store store = NewStore();
			Message message = null;
			DataLinkFormattingModel model = Change(store, () =>
			{
				DataLinkFormattingModel m = new DataLinkFormattingModel(store);
				message = new Message(store);
				m.messages.Add(message);
				message.fields.Add(new Field(store, new PropertyAssignment(Field.NameDomainPropertyId, "F1")));
				message.fields.Add(new Field(store, new PropertyAssignment(Field.NameDomainPropertyId, "F2")));
				return m;
			});

			ElementGroup group = new ElementGroup(store);
			// Passing true takes the embedded fields along with the message, so the prototype
			// holds the whole subtree.
			group.AddGraph(message, true);
			ElementGroupPrototype copy = group.CreatePrototype();
			new ElementOperations(store, store.DefaultPartition).Merge(model, copy);
			// The pasted message is appended after the original, hence index 1.
			Message pasted = model.messages[1];
			Assert.Equal(new[] { "F1", "F2" }, pasted.fields.Select(f => f.Name));
			// Paste creates new Field elements instead of sharing the original ones.
			Assert.Empty(message.fields.Intersect(pasted.fields));

			// The fields are copied to a list first so they can still be checked after their
			// message is deleted.
			List<Field> fields = message.fields.ToList();
			// Deleting a message also deletes its embedded fields, while the pasted copy and its
			// own fields stay in the model.
			Change(store, () => { message.Delete(); return 0; });
			Assert.True(message.IsDeleted);
			Assert.All(fields, f => Assert.True(f.IsDeleted));
			Assert.Same(pasted, model.messages.Single());
		}

		[Fact]
		public void MergeThatCanMergeRefusesAddsNothing()
		{
			Store store = NewStore();
			Message message = Change(store, () => new Message(store));
			ElementGroupPrototype groupPrototype = new DLF1ToolboxHelper(new System.ComponentModel.Design.ServiceContainer()).CreateToolboxItems()[0].Prototype;
			ElementOperations operations = new ElementOperations(store, store.DefaultPartition);

			// A Group prototype cannot merge into a Message, and forcing Merge throws without
			// leaving any Group behind.
			Assert.False(operations.CanMerge(message, groupPrototype));
			Assert.Throws<InvalidOperationException>(() => operations.Merge(message, groupPrototype));
			Assert.Empty(store.ElementDirectory.FindElements<Group>());
		}

		[Fact]
		public void RolledBackTransactionLeavesNoElementOrValueBehind()
		{
			Store store = NewStore();
			Message message = Change(store, () => new Message(store, new PropertyAssignment(Message.NameDomainPropertyId, "Kept")));
			using (Transaction transaction = store.TransactionManager.BeginTransaction("Undone"))
			{
				message.fields.Add(new Field(store));
				message.Name = "Changed";
				// Rollback undoes both the added field and the name change made inside the
				// transaction.
				transaction.Rollback();
			}
			Assert.Empty(message.fields);
			Assert.Empty(store.ElementDirectory.FindElements<Field>());
			Assert.Equal("Kept", message.Name);
			// Once the transaction is closed, a plain property set throws.
			Assert.Throws<InvalidOperationException>(() => message.Name = "Outside");
		}

		[Fact]
		public void BuilderRefusesSecondGroupForMessageAndWrongTypes()
		{
			Store store = NewStore();
			Group first = null, second = null;
			Message message = Change(store, () =>
			{
				first = new Group(store);
				second = new Group(store);
				Message m = new Message(store);
				GroupReferencesmessagesBuilder.Connect(first, m);
				return m;
			});

			Assert.Same(first, message.Group);
			// A message already connected to one group rejects a second group; the roles are
			// ordered with the group as source and the message as target, and a group-to-group
			// link is refused. Forcing Connect throws from inside Change.
			Assert.False(GroupReferencesmessagesBuilder.CanAcceptSourceAndTarget(second, message));
			Assert.False(GroupReferencesmessagesBuilder.CanAcceptSourceAndTarget(message, first));
			Assert.False(GroupReferencesmessagesBuilder.CanAcceptSourceAndTarget(first, second));
			Assert.Throws<InvalidOperationException>(() => Change(store, () => GroupReferencesmessagesBuilder.Connect(second, message)));
		}
	}
}
