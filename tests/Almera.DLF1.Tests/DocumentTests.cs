/*
 * Tests opening .dlf1 files through DLF1EditorFactory, saving and reopening them, and how problems
 * in a file reach the error list. Each test instance creates its own temporary folder and deletes
 * it with its contents in Dispose. Describe turns a loaded document into one string, so a round
 * trip can be checked with a single equality.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Xunit;

namespace Almera.DLF1.Tests
{
	/// <summary>
	/// Opening and saving .dlf1 documents through DLF1EditorFactory, and the load's error paths.
	/// </summary>
	public class DocumentTests : IDisposable
	{
		/// <summary>
		/// The group's messageMoniker Ids equal the Ids of the two messages, so changing one
		/// without the other leaves a moniker pointing nowhere. No .diagram file is written beside
		/// this document.
		/// </summary>
		internal const string Model =
			"<dataLinkFormattingModel dslVersion=\"1.0.0.0\" Id=\"11111111-0000-0000-0000-000000000001\" xmlns=\"http://schemas.microsoft.com/dsltools/DLF1\">\n" +
			"  <groups>\n" +
			"    <group Id=\"11111111-0000-0000-0000-000000000002\" name=\"Group1\">\n" +
			"      <messages>\n" +
			"        <messageMoniker Id=\"11111111-0000-0000-0000-000000000003\" />\n" +
			"        <messageMoniker Id=\"11111111-0000-0000-0000-000000000004\" />\n" +
			"      </messages>\n" +
			"    </group>\n" +
			"  </groups>\n" +
			"  <messages>\n" +
			"    <message Id=\"11111111-0000-0000-0000-000000000003\" name=\"Message1\">\n" +
			"      <fields>\n" +
			"        <field Id=\"11111111-0000-0000-0000-000000000005\" name=\"Field11\" type=\"int\" from=\"0\" to=\"1\" />\n" +
			"        <field Id=\"11111111-0000-0000-0000-000000000006\" name=\"Field12\" type=\"string\" from=\"2\" to=\"3\" />\n" +
			"      </fields>\n" +
			"    </message>\n" +
			"    <message Id=\"11111111-0000-0000-0000-000000000004\" name=\"Message2\" />\n" +
			"  </messages>\n" +
			"</dataLinkFormattingModel>\n";

		private readonly string folder = Path.Combine(Path.GetTempPath(), "dlf1-" + Guid.NewGuid().ToString("N"));

		public DocumentTests()
		{
			Directory.CreateDirectory(this.folder);
		}

		public void Dispose()
		{
			Directory.Delete(this.folder, true);
		}

		/// <summary>
		/// This overwrites any existing file. The returned path is what the document reports as
		/// ErrorListItem.Document.
		/// </summary>
		internal string Write(string name, string content)
		{
			string path = Path.Combine(this.folder, name);
			File.WriteAllText(path, content);
			return path;
		}

		internal static ModelingDocData Open(string fileName)
		{
			return new DLF1EditorFactory(new System.ComponentModel.Design.ServiceContainer()).OpenDocument(fileName);
		}

		/// <summary>
		/// Node shapes add their element, shape Id, X, Y and width, and link shapes add their end
		/// elements. Equal strings therefore mean that ids, names, order and layout all came back.
		/// </summary>
		private static string Describe(ModelingDocData docData)
		{
			DataLinkFormattingModel model = (DataLinkFormattingModel)docData.RootElement;
			DLF1Diagram diagram = (DLF1Diagram)PresentationViewsSubject.GetPresentation(model).Single();
			return string.Join(";", model.groups.Select(g => g.Id + " " + g.Name + ">" + string.Join(",", g.messages.Select(m => m.Name))))
				+ "|" + string.Join(";", model.messages.Select(m => m.Id + " " + m.Name + ":" + string.Join(",", m.fields.Select(f => f.Id + " " + f.Name + " " + f.Type + " " + f.From + "-" + f.To))))
				+ "|" + string.Join(";", diagram.NestedChildShapes.Select(s => s.GetType().Name
					+ (s is NodeShape ? " " + s.ModelElement + " " + s.Id + " " + ((NodeShape)s).AbsoluteBounds.X + "," + ((NodeShape)s).AbsoluteBounds.Y + "," + ((NodeShape)s).AbsoluteBounds.Width : "")
					+ (s is BinaryLinkShape ? " " + ((BinaryLinkShape)s).FromShape.ModelElement + "->" + ((BinaryLinkShape)s).ToShape.ModelElement : "")));
		}

		/// <summary>
		/// With no diagram file, shapes are expected in this order: the group, both messages, then
		/// one connector per moniker. Saving also writes Saved.dlf1.diagram, and the reopened file
		/// must give the same Describe string.
		/// </summary>
		[Fact]
		public void OpenWithoutDiagramCreatesShapesAndSaveReopensTheSame()
		{
			ModelingDocData docData = Open(this.Write("Model.dlf1", Model));
			DataLinkFormattingModel model = (DataLinkFormattingModel)docData.RootElement;
			Assert.Equal(new[] { "Message1", "Message2" }, model.groups.Single().messages.Select(m => m.Name));
			Assert.Equal(1, model.messages[0].fields[0].To);
			DLF1Diagram diagram = (DLF1Diagram)PresentationViewsSubject.GetPresentation(model).Single();
			Assert.Equal(new[] { "GroupShape", "MessageShape", "MessageShape", "MessageConnector", "MessageConnector" }, diagram.NestedChildShapes.Select(s => s.GetType().Name));
			MessageConnector connector = diagram.NestedChildShapes.OfType<MessageConnector>().Last();
			Assert.Equal("Group1", connector.FromShape.ModelElement.ToString());
			Assert.Equal("Message2", connector.ToShape.ModelElement.ToString());
			Assert.DoesNotContain(docData.ErrorListItems, e => e.Category == ErrorCategory.Error);

			string saved = Path.Combine(this.folder, "Saved.dlf1");
			docData.SaveDocData(saved);
			Assert.True(File.Exists(saved + ".diagram"));
			ModelingDocData reopened = Open(saved);
			Assert.Equal(Describe(docData), Describe(reopened));
		}

		[Theory]
		[InlineData("<dataLinkFormattingModel Id=\"11111111-0000-0000-0000-000000000001\"><bogus /></dataLinkFormattingModel>", 1, "bogus", false)]
		[InlineData("<dataLinkFormattingModel Id=\"not-a-guid\" />", 1, "not-a-guid", true)]
		[InlineData("<dataLinkFormattingModel dslVersion=\"2.0.0.0\" Id=\"11111111-0000-0000-0000-000000000001\" />", 1, "2.0.0.0", true)]
		[InlineData("<dataLinkFormattingModel Id=\"11111111-0000-0000-0000-000000000001\">\n<groups><group Id=\"11111111-0000-0000-0000-000000000002\"><messages>\n<messageMoniker Id=\"11111111-0000-0000-0000-000000000009\" /></messages></group></groups></dataLinkFormattingModel>", 3, "11111111-0000-0000-0000-000000000009", true)]
		[InlineData("<dataLinkFormattingModel Id=\"11111111-0000-0000-0000-000000000001\">\n<groups>", 2, "", true)]
		public void FileProblemsReachErrorListAndFailedLoadThrows(string content, int line, string text, bool fails)
		{
			string fileName = this.Write("Broken.dlf1", content);
			// The document is built directly, not through OpenDocument, so the test still holds it
			// after LoadDocData throws and can read its error list.
			DLF1DocData docData = new DLF1DocData(new System.ComponentModel.Design.ServiceContainer(), typeof(DLF1EditorFactory).GUID);
			if (fails)
			{
				InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => docData.LoadDocData(fileName));
				Assert.Equal(DLF1DomainModel.SingletonResourceManager.GetString("CannotOpenDocument"), error.Message);
			}
			else
			{
				docData.LoadDocData(fileName);
			}
			// LoadDocData clears the list and Load adds file problems before Open validation runs,
			// so the file problem comes first. When Load throws, validation never runs.
			ErrorListItem item = docData.ErrorListItems.First();
			Assert.Equal(fileName, item.Document);
			Assert.Equal(line, item.Line);
			Assert.Contains(text, item.Text);
			Assert.Equal(fails ? ErrorCategory.Error : ErrorCategory.Warning, item.Category);
		}
	}
}
