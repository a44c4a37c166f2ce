/*
 * Builds a review document in memory from the viewer's model classes, serializes it to a bswx file
 * and imports it through the import dialog. It then checks which Tekla user properties of the test
 * model the import wrote and which it left alone. A second test imports a file that does not exist
 * and checks that the only dialog is the error and that model.xml is unchanged.
 * ImportThroughDialog drives the dialog, and AddEntity creates an entity tied to a model object by
 * its instance ID.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BIMReview.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Joined with a model object's ID to form the instance ID the import matches on:
        /// GuidPrefix + "103" reaches beam 103.
        /// </summary>
        private const string GuidPrefix = "0f1c0001-0000-4000-8000-000000000";

        /// <summary>
        /// Opens the import dialog, types the file path, presses OK and answers any message box; returns the
        /// texts of the dialogs shown.
        /// </summary>
        private static System.Collections.Generic.List<string> ImportThroughDialog(string inputFile)
        {
            var form = new ImportPluginForm();
            form.Show();
            TestModel.Field<TextBox>(form, "mInputFileTextBox").Text = inputFile;
            Button ok = TestModel.Field<OkCancel>(form, "mControlButtons").Controls.OfType<Button>().Single(button => button.Text == "OK");
            // Each message box is answered with OK; the texts shown are returned, so a test can
            // assert there were none or read the error.
            return TestModel.AnswerDialogs(() => ok.PerformClick(), DialogResult.OK);
        }

        private static Entity AddEntity(StruWalkerModel model, string instanceId)
        {
            var entity = new Entity(model, null, Matrix4.Identity, Color.Gray);
            // The instance ID ties the entity to a model object; a null ID gives an entity without
            // one, like the washer below.
            entity.SetInstanceID(instanceId);
            model.AddEntity(entity);
            return entity;
        }

        [Fact]
        public void ImportWritesTheUserAttributesOfThePartsAndAssembliesInTheModel()
        {
            using (var model = new TestModel())
            {
                // A definition of the model folder's export attributes file, besides the built-in ones.
                File.WriteAllText(Path.Combine(model.Folder, "BIMReviewExportAttributes.xml"),
                    "<Attributes><Attribute Key=\"COMMENT\" DisplayName=\"Comment\" DataType=\"Text\" /></Attributes>");

                var document = new StruWalkerDocument(16);
                var struwalkerModel = new StruWalkerModel(StruWalkerModel.ModelSource.Tekla);
                document.AddModel(struwalkerModel);
                // Definitions register the display names, and entities store their values under
                // that name with EUA put in front, which is what the import reads back.
                struwalkerModel.AddUserAttributeDefinition("Date Cut", typeof(DateTime));
                struwalkerModel.AddUserAttributeDefinition("QS Category", typeof(string));
                struwalkerModel.AddUserAttributeDefinition("On Hold", typeof(bool));
                struwalkerModel.AddUserAttributeDefinition("Westok Height", typeof(float));
                struwalkerModel.AddUserAttributeDefinition("Received into Inventory", typeof(int));
                struwalkerModel.AddUserAttributeDefinition("Comment", typeof(string));
                // Keyed by its bare name, as the viewer keeps attributes the user did not edit: not read back.
                struwalkerModel.AddAttributeDefinition("Cutting Plan", typeof(string));

                Entity beam = AddEntity(struwalkerModel, GuidPrefix + "103");
                // The date is expected back as an Integer property holding whole seconds since the
                // Unix epoch.
                beam.SetAttribute("EUADate Cut", new DateTime(2024, 3, 1, 12, 0, 0));
                beam.SetAttribute("EUAQS Category", "STEEL");
                beam.SetAttribute("EUAOn Hold", true);
                // A float comes back as a Double property, 450.5 staying 450.5.
                beam.SetAttribute("EUAWestok Height", 450.5f);
                beam.SetAttribute("EUAReceived into Inventory", 7);
                beam.SetAttribute("EUAComment", "checked");
                beam.SetAttribute("Cutting Plan", "CP1");
                // A washer (no GUID) and an object the model lacks are passed over.
                AddEntity(struwalkerModel, null).SetAttribute("EUAQS Category", "WASHER");
                AddEntity(struwalkerModel, GuidPrefix + "999").SetAttribute("EUAQS Category", "GONE");

                // The assembly is matched by the same prefix scheme, here assembly 201.
                var assembly = new AC.Applications.StruWalker.Controls.Assembly(struwalkerModel) { InstanceID = GuidPrefix + "201" };
                struwalkerModel.AddAssembly(assembly);
                assembly.SetAttribute("EUAOn Hold", false);
                string file = Path.Combine(model.Folder, "review.bswx");
                document.SerializeToFile(file, StruWalkerDocument.FileFormat.BSWX, null);

                var dialogs = ImportThroughDialog(file);

                // No dialog at all: the washer without an ID and the unknown object 999 are
                // skipped without a message.
                Assert.Empty(dialogs);
                // The expected value is the time since the epoch in seconds, truncated by the int
                // cast.
                Assert.Equal("Integer:" + (int)new DateTime(2024, 3, 1, 12, 0, 0).Subtract(new DateTime(1970, 1, 1)).TotalSeconds, model.UserProperty(103, "SM_DATE_CUT"));
                Assert.Equal("String:STEEL", model.UserProperty(103, "SM_QS_CATEGORY"));
                // Flags as the status plug-in writes them: 0 is yes.
                Assert.Equal("Integer:0", model.UserProperty(103, "SM_PART_ON_HOLD"));
                Assert.Equal("Double:450.5", model.UserProperty(103, "WESTOK_HEIGHT"));
                Assert.Equal("Integer:7", model.UserProperty(103, "SM_RECEIVED_INV"));
                // Comment is written under the key COMMENT given by the attributes file created
                // above.
                Assert.Equal("String:checked", model.UserProperty(103, "COMMENT"));
                // Cutting Plan was stored without the EUA prefix, so nothing is written for it.
                Assert.Null(model.UserProperty(103, "SM_CUTTING_PLAN"));
                // Part 101 had no entity in the document, so it gets no property.
                Assert.Null(model.UserProperty(101, "SM_QS_CATEGORY"));
                // The assembly's false flag becomes 1, and it is written under the assembly key
                // SM_ASS_ON_HOLD rather than the part key.
                Assert.Equal("Integer:1", model.UserProperty(201, "SM_ASS_ON_HOLD"));
            }
        }

        [Fact]
        public void ImportOfAMissingFileShowsTheErrorAndChangesNothing()
        {
            using (var model = new TestModel())
            {
                string before = File.ReadAllText(Path.Combine(model.Folder, "model.xml"));

                var dialogs = ImportThroughDialog(Path.Combine(model.Folder, "missing.bswx"));

                // Exactly one dialog appears, and it names the exception; the model file is
                // compared as text to show that nothing was written.
                Assert.Contains("FileNotFoundException", Assert.Single(dialogs));
                Assert.Equal(before, File.ReadAllText(Path.Combine(model.Folder, "model.xml")));
            }
        }
    }
}
