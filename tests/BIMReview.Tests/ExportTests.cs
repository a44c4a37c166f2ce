using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BIMReview.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Opens the export dialog, lets the test set its controls, presses OK and answers the numbering prompt
        /// and the closing message; returns the texts of the dialogs shown.
        /// </summary>
        private static System.Collections.Generic.List<string> ExportThroughDialog(System.Action<ExportPluginForm> setUp, DialogResult numbering = DialogResult.No)
        {
            var form = new ExportPluginForm();
            form.Show();
            setUp(form);
            Button ok = TestModel.Field<OkCancel>(form, "mControlButtons").Controls.OfType<Button>().Single(button => button.Text == "OK");
            return TestModel.AnswerDialogs(() => ok.PerformClick(), DialogResult.OK, numbering, DialogResult.OK, DialogResult.OK);
        }

        [Fact]
        public void ExportWritesTheReviewFileAndItsLog()
        {
            using (var model = new TestModel())
            {
                string output = Path.Combine(model.Folder, "export.bswx");
                var dialogs = ExportThroughDialog(form =>
                {
                    TestModel.Field<TextBox>(form, "mOutputPathTextBox").Text = output;
                    TestModel.Field<CheckBox>(form, "mSelectedOnlyOptionheckBox").Checked = false;
                });

                Assert.True(File.Exists(output), string.Join("\n", dialogs));
                Assert.True(File.Exists(Path.Combine(model.Folder, "export_Log.txt")));
                XElement document = XElement.Load(output);
                Assert.NotNull(document);
            }
        }
    }
}
