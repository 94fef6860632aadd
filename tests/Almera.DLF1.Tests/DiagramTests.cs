/*
 * Tests how the DLF1 diagram follows its model and how the connector tool behaves. Each test
 * instance gets a fresh store, turns on the diagram rules, and creates a model with an associated
 * diagram. The helpers then add groups and messages, each in its own EditingTests.Change, and
 * ShapeOf finds the shapes that appear for them.
 */
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Xunit;

// The designer runs on one thread, as in Visual Studio: its generated code keeps static caches.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Almera.DLF1.Tests
{
	/// <summary>
	/// The connector tool, and the diagram following the model.
	/// </summary>
	public class DiagramTests
	{
		private readonly Store store = EditingTests.NewStore();
		private readonly DataLinkFormattingModel model;
		private readonly DLF1Diagram diagram;

		public DiagramTests()
		{
			// This is done before anything is created, so the elements added later fall under the
			// diagram rules that the tests' shapes and connectors come from.
			DLF1DomainModel.EnableDiagramRules(this.store);
			this.model = EditingTests.Change(this.store, () => new DataLinkFormattingModel(this.store));
			// The diagram is created and associated in a second change, once the model is
			// committed.
			this.diagram = EditingTests.Change(this.store, () =>
			{
				DLF1Diagram newDiagram = new DLF1Diagram(this.store);
				newDiagram.Associate(this.model);
				return newDiagram;
			});
		}

		/// <summary>
		/// Each call is its own change, so the group and its shape exist when the call returns.
		/// Names need not be unique: one test adds two groups named G.
		/// </summary>
		private Group AddGroup(string name)
		{
			return EditingTests.Change(this.store, () =>
			{
				Group group = new Group(this.store, new PropertyAssignment(Group.NameDomainPropertyId, name));
				this.model.groups.Add(group);
				return group;
			});
		}

		private Message AddMessage(string name)
		{
			return EditingTests.Change(this.store, () =>
			{
				Message message = new Message(this.store, new PropertyAssignment(Message.NameDomainPropertyId, name));
				this.model.messages.Add(message);
				return message;
			});
		}

		/// <summary>
		/// Single throws when the element has no presentation of type T or has more than one, so
		/// each call also checks that there is exactly one.
		/// </summary>
		private static T ShapeOf<T>(ModelElement element) where T : PresentationElement
		{
			return PresentationViewsSubject.GetPresentation(element).OfType<T>().Single();
		}

		/// <summary>
		/// Only items[1] starts a connect action when the mouse enters the view. A drag from a
		/// group shape to a message shape links the two, then clears the toolbox selection and the
		/// mouse action. The second round drags between the other group and the message in both
		/// directions and expects the message's group to stay unchanged.
		/// </summary>
		[Fact]
		public void ConnectorToolLinksGroupShapeToMessageShapeOnceAndReleasesTool()
		{
			Group group = this.AddGroup("G");
			Group other = this.AddGroup("G");
			Message message = this.AddMessage("M");
			DiagramToolbox toolbox = new DiagramToolbox();
			DiagramView view = new DiagramView(this.diagram, toolbox);
			var items = new DLF1ToolboxHelper(new System.ComponentModel.Design.ServiceContainer()).CreateToolboxItems();

			toolbox.SelectedToolboxItem = items[0];
			this.diagram.OnViewMouseEnter(new DiagramPointEventArgs(view.DiagramClientView));
			Assert.Null(view.DiagramClientView.ActiveMouseAction);

			toolbox.SelectedToolboxItem = items[1];
			this.diagram.OnViewMouseEnter(new DiagramPointEventArgs(view.DiagramClientView));
			Assert.IsType<MessageRelationshipConnectAction>(view.DiagramClientView.ActiveMouseAction);
			view.DiagramClientView.MouseDown(ShapeOf<GroupShape>(group));
			view.DiagramClientView.MouseUp(ShapeOf<MessageShape>(message));
			Assert.Same(group, message.Group);
			Assert.Null(toolbox.SelectedToolboxItem);
			Assert.Null(view.DiagramClientView.ActiveMouseAction);

			// The tool is selected again because the previous drag cleared it. Both groups are
			// named G, so the asserts below tell them apart by identity.
			toolbox.SelectedToolboxItem = items[1];
			this.diagram.OnViewMouseEnter(new DiagramPointEventArgs(view.DiagramClientView));
			view.DiagramClientView.MouseDown(ShapeOf<GroupShape>(other));
			view.DiagramClientView.MouseUp(ShapeOf<MessageShape>(message));
			view.DiagramClientView.MouseDown(ShapeOf<MessageShape>(message));
			view.DiagramClientView.MouseUp(ShapeOf<GroupShape>(other));
			Assert.Same(group, message.Group);
			Assert.Empty(other.messages);
			Assert.Null(toolbox.SelectedToolboxItem);
		}

		/// <summary>
		/// A link made in code, not with the tool, still gets a connector. Setting link.Message
		/// moves that same connector's ToShape, and deleting the new target message deletes the
		/// connector.
		/// </summary>
		[Fact]
		public void NewElementsAndReferenceGetShapesAndConnectorThatFollowsRolePlayer()
		{
			Group group = this.AddGroup("G");
			Message first = this.AddMessage("M1");
			Message second = this.AddMessage("M");
			GroupReferencesmessages link = EditingTests.Change(this.store, () => new GroupReferencesmessages(group, first));

			GroupShape groupShape = ShapeOf<GroupShape>(group);
			Assert.Same(this.diagram, groupShape.ParentShape);
			Assert.Equal(new SizeD(2, 0.75), groupShape.Size);
			Assert.Equal("G", groupShape.ShapeFields[0].GetDisplayText(groupShape));
			Assert.Equal("M1", ShapeOf<MessageShape>(first).ShapeFields[0].GetDisplayText(ShapeOf<MessageShape>(first)));
			MessageConnector connector = ShapeOf<MessageConnector>(link);
			Assert.Same(groupShape, connector.FromShape);
			Assert.Same(ShapeOf<MessageShape>(first), connector.ToShape);

			EditingTests.Change(this.store, () => { link.Message = second; return 0; });
			Assert.Same(ShapeOf<MessageShape>(second), connector.ToShape);

			EditingTests.Change(this.store, () => { second.Delete(); return 0; });
			Assert.True(connector.IsDeleted);
			Assert.Empty(this.diagram.NestedChildShapes.OfType<MessageConnector>());
		}

		/// <summary>
		/// ItemTexts follows the order of message.fields. For example, moving C to index 0 in
		/// A,B2,C gives C,A,B2, and deleting A then leaves C,B2.
		/// </summary>
		[Fact]
		public void FieldCompartmentFollowsAddRenameDeleteAndReorder()
		{
			Message message = this.AddMessage("M");
			ElementListCompartment compartment = ShapeOf<MessageShape>(message).FindCompartment("FieldCompartment");
			Assert.Equal("Fields", compartment.Title);
			Field a = null, b = null, c = null;
			EditingTests.Change(this.store, () =>
			{
				message.fields.Add(a = new Field(this.store, new PropertyAssignment(Field.NameDomainPropertyId, "A")));
				message.fields.Add(b = new Field(this.store, new PropertyAssignment(Field.NameDomainPropertyId, "B")));
				message.fields.Add(c = new Field(this.store, new PropertyAssignment(Field.NameDomainPropertyId, "C")));
				return 0;
			});
			Assert.Equal(new[] { "A", "B", "C" }, compartment.ItemTexts);

			EditingTests.Change(this.store, () => { b.Name = "B2"; return 0; });
			Assert.Equal(new[] { "A", "B2", "C" }, compartment.ItemTexts);

			EditingTests.Change(this.store, () => { message.fields.Move(c, 0); return 0; });
			Assert.Equal(new[] { "C", "A", "B2" }, compartment.ItemTexts);

			EditingTests.Change(this.store, () => { a.Delete(); return 0; });
			Assert.Equal(new[] { "C", "B2" }, compartment.ItemTexts);
		}
	}
}
