/*
 * Runs the DLF1 designer from the console against a model file, checking each step by printing the
 * model and diagram. It opens the first argument's file, merges two toolbox prototypes into the
 * model root, and connects their shapes by passing a press and a release to the view with the
 * connector tool selected. It then adds a field inside a transaction, validates, and saves under
 * the second argument's name. Every step works on the one ServiceContainer and the store of the
 * opened document data. Order matters: the shapes the mouse steps need exist only after the
 * merges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;

namespace Almera.DLF1.Example
{
	/// <summary>
	/// Plays Visual Studio's part for the DLF1 designer: opens a .dlf1 document, shows it, drops toolbox
	/// items, connects them with the connector tool, adds a field, validates and saves under a new name.
	/// Usage: DLF1Example model.dlf1 saved.dlf1
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			// Exit code 2 means the arguments were wrong and 0 means the whole run finished;
			// exactly two paths are needed.
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: DLF1Example <model.dlf1> <saved.dlf1>");
				return 2;
			}
			ServiceContainer services = new ServiceContainer();
			ModelingDocData docData = new DLF1EditorFactory(services).OpenDocument(args[0]);
			DataLinkFormattingModel model = (DataLinkFormattingModel)docData.RootElement;
			// Takes the first presentation of the root element as the diagram, so the opened model
			// must already have one.
			DLF1Diagram diagram = (DLF1Diagram)PresentationViewsSubject.GetPresentation(model)[0];
			Console.WriteLine("Opened " + args[0]);
			Show(model, diagram);

			// Items are chosen by position: item 0 and item 2 are merged as prototypes and item 1
			// is selected as the connecting tool, so reordering the list CreateToolboxItems
			// returns changes what is dropped and connected.
			IList<ModelingToolboxItem> toolbox = new DLF1ToolboxHelper(services).CreateToolboxItems();
			ElementOperations operations = new ElementOperations(services, docData.Store.DefaultPartition);
			operations.Merge(model, toolbox[0].Prototype);
			operations.Merge(model, toolbox[2].Prototype);
			// Last() relies on each merge appending its new element to the end of the root's
			// collections.
			Group group = model.groups.Last();
			Message message = model.messages.Last();
			Console.WriteLine("Dropped " + toolbox[0].DisplayName + " '" + group.Name + "' and " + toolbox[2].DisplayName + " '" + message.Name + "'");

			DiagramToolbox viewToolbox = new DiagramToolbox();
			DiagramView view = new DiagramView(diagram, viewToolbox);
			// The connector tool is selected before the press and release, which both go through
			// the client view.
			viewToolbox.SelectedToolboxItem = toolbox[1];
			diagram.OnViewMouseEnter(new DiagramPointEventArgs(view.DiagramClientView));
			// ShapeOf needs each element to have exactly one shape, so these calls fail if a merge
			// produced no shape.
			view.DiagramClientView.MouseDown(ShapeOf(group));
			view.DiagramClientView.MouseUp(ShapeOf(message));
			// Success is read from the model rather than the diagram: the message's Group must now
			// be the dropped group.
			Console.WriteLine("Connected with " + toolbox[1].DisplayName + ": " + (message.Group == group ? group.Name + " -> " + message.Name : "refused"));

			// The new field is created and attached inside one committed transaction.
			using (Transaction transaction = docData.Store.TransactionManager.BeginTransaction("Add field"))
			{
				message.fields.Add(new Field(docData.Store, new PropertyAssignment(Field.NameDomainPropertyId, "Backwards"), new PropertyAssignment(Field.TypeDomainPropertyId, "string"), new PropertyAssignment(Field.FromDomainPropertyId, 5), new PropertyAssignment(Field.ToDomainPropertyId, 2)));
				transaction.Commit();
			}
			Console.WriteLine("Added field 'Backwards' (from 5 to 2) to " + message.Name);

			// Validate returns true when the menu-category rules report no errors; the loop after
			// it prints every message they produced.
			bool valid = docData.ValidationController.Validate(docData.Store, ValidationCategories.Menu);
			Console.WriteLine("Validation: " + (valid ? "no errors" : "errors"));
			foreach (ValidationMessage validationMessage in docData.ValidationController.ValidationMessages)
			{
				Console.WriteLine("  " + validationMessage.Type + " " + validationMessage.Code + ": " + validationMessage.Description);
			}

			Show(model, diagram);
			// The model goes to args[1], and the printed line names a .diagram file beside it as
			// well.
			docData.SaveDocData(args[1]);
			Console.WriteLine("Saved " + args[1] + " and " + args[1] + ".diagram");
			return 0;
		}

		private static ShapeElement ShapeOf(ModelElement element)
		{
			// Single throws when the element has no shape or more than one.
			return PresentationViewsSubject.GetPresentation(element).OfType<ShapeElement>().Single();
		}

		private static void Show(DataLinkFormattingModel model, DLF1Diagram diagram)
		{
			foreach (Group group in model.groups)
			{
				Console.WriteLine("Group " + group.Name + ": " + string.Join(", ", group.messages.Select(m => m.Name)));
			}
			foreach (Message message in model.messages)
			{
				Console.WriteLine("Message " + message.Name);
				foreach (Field field in message.fields)
				{
					Console.WriteLine("  Field " + field.Name + " " + field.Type + " " + field.From + ".." + field.To);
				}
			}
			Console.WriteLine("Diagram:");
			// Connectors print the elements at their two ends. Every other nested shape is taken
			// as a node and prints its first shape field's text and its absolute top-left corner.
			foreach (ShapeElement shape in diagram.NestedChildShapes)
			{
				NodeShape node = shape as NodeShape;
				BinaryLinkShape connector = shape as BinaryLinkShape;
				if (connector != null)
				{
					Console.WriteLine("  " + shape.GetType().Name + " " + connector.FromShape.ModelElement + " -> " + connector.ToShape.ModelElement);
				}
				else
				{
					Console.WriteLine("  " + shape.GetType().Name + " '" + shape.ShapeFields[0].GetDisplayText(shape) + "' at " + node.AbsoluteBounds.X + ", " + node.AbsoluteBounds.Y);
				}
				MessageShape messageShape = shape as MessageShape;
				if (messageShape != null)
				{
					// Message shapes also list the item texts of their compartment named
					// "FieldCompartment".
					ElementListCompartment compartment = messageShape.FindCompartment("FieldCompartment");
					Console.WriteLine("    " + compartment.Title + ": " + string.Join(", ", compartment.ItemTexts));
				}
			}
		}
	}
}
