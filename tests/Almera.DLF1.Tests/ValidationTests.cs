/*
 * Runs the DLF1 validation rules through a ValidationController by category, and checks that
 * opening a model file runs validation into the error list. Menu validation reports both the
 * missing-group multiplicity error DSL0001 and the From/To field error, while Save validation
 * reports only DSL0001.
 */
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Validation;
using Xunit;

namespace Almera.DLF1.Tests
{
	/// <summary>
	/// The validation methods, run by category.
	/// </summary>
	public class ValidationTests
	{
		[Fact]
		public void MessageWithoutGroupAndFieldFromAfterToAreErrorsOnMenu()
		{
			Store store = EditingTests.NewStore();
			Message message = EditingTests.Change(store, () =>
			{
				DataLinkFormattingModel model = new DataLinkFormattingModel(store);
				Message m = new Message(store, new PropertyAssignment(Message.NameDomainPropertyId, "Lonely"));
				model.messages.Add(m);
				// From 5 lies after To 2, which triggers the FromToError rule.
				m.fields.Add(new Field(store, new PropertyAssignment(Field.FromDomainPropertyId, 5), new PropertyAssignment(Field.ToDomainPropertyId, 2)));
				return m;
			});
			ValidationController controller = new ValidationController();

			Assert.False(controller.Validate(store, ValidationCategories.Menu));
			ValidationMessage missingGroup = controller.ValidationMessages.Single(m => m.Code == "DSL0001");
			// The description is the resource format filled with the class name, the element name
			// and the missing role.
			Assert.Equal(string.Format(DLF1DomainModel.SingletonResourceManager.GetString("MinimumMultiplicityMissingLink"), "Message", "Lonely", "Group"), missingGroup.Description);
			Assert.Same(message, missingGroup.ReferencedModelElements.Single());
			Assert.Equal(ViolationType.Error, controller.ValidationMessages.Single(m => m.Code == "FromToError").Type);

			// Save runs only the multiplicity check, so the field error is absent here.
			Assert.True(controller.Validate(store, ValidationCategories.Save) == false && controller.ValidationMessages.All(m => m.Code == "DSL0001"));

			EditingTests.Change(store, () =>
			{
				// From 1 no longer exceeds To 2, and the new group satisfies the multiplicity, so
				// menu validation then passes with no messages.
				message.fields[0].From = 1;
				GroupReferencesmessagesBuilder.Connect(new Group(store), message);
				return 0;
			});
			Assert.True(controller.Validate(store, ValidationCategories.Menu));
			Assert.Empty(controller.ValidationMessages);
		}

		[Fact]
		public void OpenValidationRunsOnLoadIntoErrorList()
		{
			string fileName = System.IO.Path.GetTempFileName();
			System.IO.File.WriteAllText(fileName, "<dataLinkFormattingModel Id=\"11111111-0000-0000-0000-000000000001\"><messages><message Id=\"11111111-0000-0000-0000-000000000003\" name=\"Alone\" /></messages></dataLinkFormattingModel>");
			// The message in this file has no group, so the validation run on open reports DSL0001
			// naming it.
			ModelingDocData docData = DocumentTests.Open(fileName);
			System.IO.File.Delete(fileName);
			// The companion .diagram file is deleted along with the model file; File.Delete does
			// not throw if it was never written.
			System.IO.File.Delete(fileName + ".diagram");

			ErrorListItem item = docData.ErrorListItems.Single(e => e.Category == ErrorCategory.Error);
			Assert.Contains("DSL0001", item.Text);
			Assert.Contains("Alone", item.Text);
		}
	}
}
