using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BIMReview.Tests
{
    /// <summary>
    /// The rules the export's options rest on, each run through the export dialog on the example model: plate
    /// profile naming and invalid profile characters, the unit and grid colour options, the mark warnings and the
    /// attribute files edited with the dialog's buttons.
    /// </summary>
    public class ExportOptionsTests
    {
        [Fact]
        public void PlateProfilesAreRenamedAndInvalidProfileCharactersReplaced()
        {
            using (var model = new TestModel())
            {
                // The girder's cambering, an integer user property of its assembly.
                string modelFile = Path.Combine(model.Folder, "model.xml");
                XElement modelRoot = XElement.Load(modelFile);
                XElement girderAssembly = modelRoot.Elements().Single(element => (string)element.Attribute("ID") == "561");
                girderAssembly.Add(new XElement("UserProperty", new XAttribute("Name", "cambering"), new XAttribute("Type", "Integer"), new XAttribute("Value", "25")));
                modelRoot.Save(modelFile);
                XElement renamed = Document(model, form =>
                {
                    TestModel.Field<TextBox>(form, "mPlateProfilePrefixesTextBox").Text = "P,PL";
                    TestModel.Field<TextBox>(form, "mNewPlateProfileTextBox").Text = "FL";
                    TestModel.Field<CheckBox>(form, "mReplaceInvalidProfileCharsOptionCheckBox").Checked = true;
                    TestModel.Field<ComboBox>(form, "mReplacementCharOptionComboBox").SelectedIndex = 2;
                    TestModel.Field<CheckBox>(form, "mMergeGirderOptionCheckBox").Checked = true;
                });
                // The longest listed prefix is replaced (not "P", which would give "FLL20"); other profiles keep theirs.
                Assert.Equal("FL20", Value(Entity(renamed, 102), "Profile"));
                Assert.Equal("FL10*150", Value(Entity(renamed, 521), "Profile"));
                Assert.Equal("HEA300", Value(Entity(renamed, 101), "Profile"));
                Assert.Equal("L80_8", Value(Entity(renamed, 501), "Profile"));
                Assert.Contains(renamed.Descendants("Profile"), profile => (string)profile.Attribute("Name") == "L80_8");
                // The plates of the GIRDER assembly become one entity named from the plates' sizes.
                XElement girder = renamed.Descendants("Entity").Single(entity => Value(entity, "Name") == "GIRDER");
                Assert.Equal("PG10-20-250-20-250-500", Value(girder, "Profile"));
                Assert.Equal("3", (string)girder.Element("Body").Element("Solid").Attribute("Lumps"));
                Assert.Equal("25", Value(girder, "Cambering"));
                Assert.Equal("25", Value(renamed.Descendants("Assembly").Single(assembly => Value(assembly, "Name") == "GIRDER"), "Cambering"));

                XElement thicknessOnly = Document(model, form =>
                {
                    TestModel.Field<TextBox>(form, "mPlateProfilePrefixesTextBox").Text = "PL";
                    TestModel.Field<CheckBox>(form, "mPlateProfilesUSStyleOptionCheckBox").Checked = true;
                });
                Assert.Equal("PL10.0", Value(Entity(thicknessOnly, 521), "Profile"));
                Assert.Equal("L80/8", Value(Entity(thicknessOnly, 501), "Profile"));
                Assert.DoesNotContain(thicknessOnly.Descendants("Entity"), entity => Value(entity, "Name") == "GIRDER");

                // A plate takes the name of the first plate of its size in the export (not of an earlier export).
                // The girder is merged without a position report too.
                modelRoot = XElement.Load(modelFile);
                modelRoot.Elements().Single(element => (string)element.Attribute("ID") == "102").SetAttributeValue("Profile", "PL20*400");
                modelRoot.Elements().Single(element => (string)element.Attribute("ID") == "561").Element("ReportProperty").Remove();
                modelRoot.Save(modelFile);
                XElement sameSize = Document(model, form => TestModel.Field<CheckBox>(form, "mMergeGirderOptionCheckBox").Checked = true);
                Assert.Equal("PL20*400", Value(Entity(sameSize, 102), "Profile"));
                Assert.Equal("PL20*400", Value(Entity(sameSize, 105), "Profile"));
                Assert.Contains(sameSize.Descendants("Entity"), entity => Value(entity, "Name") == "GIRDER");
            }
        }

        [Fact]
        public void AdvancedOptionsChooseTheUnitsAndTheGridColour()
        {
            using (var model = new TestModel())
            {
                string options = Path.Combine(model.Folder, "options.ini");
                File.WriteAllText(options, File.ReadAllText(options)
                    .Replace("XS_IMPERIAL=FALSE", "XS_IMPERIAL=true\nXSR_SHOW_INCH_MARK_IN_PROFILE_NAMES=TRUE")
                    .Replace("XS_GRID_COLOR=0.5 0.5 0.5", "XS_GRID_COLOR=1 0 0.2"));
                XElement document = Document(model, form =>
                {
                    TestModel.Field<TextBox>(form, "mPlateProfilePrefixesTextBox").Text = "PL";
                    TestModel.Field<CheckBox>(form, "mPlateProfilesUSStyleOptionCheckBox").Checked = true;
                });

                Assert.Equal("Inches", (string)document.Attribute("Units"));
                // 10 mm thick in inches to the nearest sixteenth, reduced, with the inch mark.
                Assert.Equal("PL3/8\"", Value(Entity(document, 521), "Profile"));
                Assert.Equal("#FFFF0033", (string)document.Attribute("GridColor"));
            }
        }

        [Fact]
        public void MarkWarningsTellOfAssemblyMarksEqualToPartMarksAndOfMarksDifferingInCase()
        {
            using (var model = new TestModel())
            {
                // Brace b1 in assembly BR1, fin plate P2 in assembly FP1: no clash.
                string distinct = Warnings(model, "501\n521");
                Assert.DoesNotContain("Warnings", distinct);
                // Beam B1 in assembly B1.
                string sameMark = Warnings(model, "103");
                Assert.Contains("Some assembly marks are the same as part marks.", sameMark);
                Assert.DoesNotContain("upper and lower case", sameMark);
                // Beam B1 and brace b1.
                string both = Warnings(model, "103\n501");
                Assert.Contains("Some assembly marks are the same as part marks.", both);
                Assert.Contains("upper and lower case", both);
            }
        }

        [Fact]
        public void AttributeFilesEditedWithTheDialogsButtonsAreExported()
        {
            using (var model = new TestModel())
            {
                var listed = new List<string>();
                var form = new ExportPluginForm();
                form.Show();
                TestModel.WithDialogs(() => TestModel.Field<Button>(form, "mUserAttributesButton").PerformClick(), dialog => AddRow(dialog, listed, "USER_FIELD_2", "Note", "Decimal"));
                TestModel.WithDialogs(() => TestModel.Field<Button>(form, "mReportPropertiesButton").PerformClick(), dialog => AddRow(dialog, listed, "LENGTH", "Cut Length", "Decimal"));
                Assert.Equal(new[] { "USER_FIELD_1", "ERECTION_SEQ", "MATERIAL" }, listed);
                Assert.Contains("Key=\"USER_FIELD_2\" DisplayName=\"Note\" DataType=\"Decimal\"", File.ReadAllText(Path.Combine(model.Folder, "BIMReviewExportAttributes.xml")));

                string saved = Path.Combine(model.Folder, "saved.bswx");
                TestModel.Field<TextBox>(form, "mOutputPathTextBox").Text = saved;
                TestModel.Field<CheckBox>(form, "mSelectedOnlyOptionCheckBox").Checked = false;
                TestModel.AnswerDialogs(() => OkButton(form).PerformClick(), DialogResult.OK, DialogResult.Yes, DialogResult.OK, DialogResult.OK);

                XElement document = XElement.Load(saved);
                XElement brace = Entity(document, 501);
                Assert.Equal("Bracing bay A-1/2", Value(brace, "Comment"));
                Assert.Equal("12.5", Value(brace, "Note"));
                Assert.Equal("S275JR", Value(brace, "Grade"));
                Assert.StartsWith("6184.6", Value(brace, "Cut Length"));
                XElement braceAssembly = document.Descendants("Assembly").Single(assembly => Value(assembly, "ID") == "551");
                Assert.Equal("3", Value(braceAssembly, "Erection Sequence"));
                // The numbering prompt answered Yes.
                Assert.Contains("dotStartAction FullNumbering", File.ReadAllText(Path.Combine(model.Folder, "host.log")));

                // A row whose type was not chosen is saved with the default type.
                using (var dialog = new UserAttributesForm(true))
                {
                    dialog.Show();
                    AddRow(dialog, listed, "PROFILE", "Section", null);
                }
                Assert.Contains("Key=\"PROFILE\" DisplayName=\"Section\" DataType=\"Text\"", File.ReadAllText(Path.Combine(model.Folder, "BIMReviewExportReportProperties.xml")));
            }
        }

        /// <summary>
        /// Exports the whole model to export.bswx through the dialog after setUp, answering No to numbering.
        /// </summary>
        private static XElement Document(TestModel model, Action<ExportPluginForm> setUp)
        {
            string output = Path.Combine(model.Folder, "export.bswx");
            List<string> dialogs = TestModel.ExportThroughDialog(setUp);
            Assert.True(File.Exists(output), string.Join("\n", dialogs));
            XElement document = XElement.Load(output);
            File.Delete(output);
            return document;
        }

        /// <summary>
        /// Exports the objects with these IDs (selected objects only) and returns the closing message.
        /// </summary>
        private static string Warnings(TestModel model, string selection)
        {
            File.WriteAllText(Path.Combine(model.Folder, "selection.txt"), selection);
            List<string> dialogs = TestModel.ExportThroughDialog(form => TestModel.Field<CheckBox>(form, "mSelectedOnlyOptionCheckBox").Checked = true);
            return dialogs.Last(text => text.Contains("Export complete"));
        }

        private static Button OkButton(ExportPluginForm form)
        {
            return TestModel.Field<OkCancel>(form, "mControlButtons").Controls.OfType<Button>().Single(button => button.Text == "OK");
        }

        /// <summary>
        /// Notes the keys the attributes dialog lists, adds a row and presses OK.
        /// </summary>
        private static void AddRow(Form dialog, List<string> listed, string key, string displayName, string dataType)
        {
            DataGridView grid = TestModel.Field<DataGridView>(dialog, "mAttributesGridView");
            listed.AddRange(grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => (string)row.Cells[0].Value));
            grid.Rows.Add(key, displayName, dataType);
            TestModel.Field<Button>(dialog, "mOKButton").PerformClick();
        }

        private static XElement Entity(XElement document, int id)
        {
            return document.Descendants("Entity").First(entity => Value(entity, "ID") == id.ToString());
        }

        /// <summary>
        /// The text of an entity's or assembly's attribute of that key, or null.
        /// </summary>
        private static string Value(XElement owner, string key)
        {
            XElement attribute = owner.Elements("Attribute").FirstOrDefault(candidate => (string)candidate.Attribute("Key") == key);
            return attribute == null ? null : attribute.Value;
        }
    }
}
