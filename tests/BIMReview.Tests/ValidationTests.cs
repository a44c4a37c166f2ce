/*
 * Checks the model validation in two ways: through the export dialog, and by running single rule
 * classes directly. Export fills the export form, presses OK under TestModel.WithDialogs, and
 * hands the validation window to a callback that returns the button to press; other dialogs get
 * the queued answers. RunRule finds an internal rule type by name, builds it with the given
 * constructor arguments and invokes its Execute on a new Model with maps from mark to parts and
 * assemblies. Found flattens the returned table into "ID description" strings for comparison.
 * AddBeam edits model.xml so that a test can add parts of chosen size.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BIMReview.Validation;
using Tekla.Structures;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Xunit;
using TeklaAssembly = Tekla.Structures.Model.Assembly;

namespace BIMReview.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Exports the model (all objects) through the dialog; the validation window goes to onValidation, which
        /// returns the button to press; the other dialogs are answered in turn (Cancel once the answers run out).
        /// </summary>
        private static void Export(string output, Func<BRIVORIXValidationResult, Button> onValidation, params DialogResult[] answers)
        {
            // Answers for the non-validation dialogs are used in order; Cancel is given once they
            // run out.
            var pending = new Queue<DialogResult>(answers);
            var form = new ExportPluginForm();
            form.Show();
            TestModel.Field<TextBox>(form, "mOutputPathTextBox").Text = output;
            TestModel.Field<CheckBox>(form, "mSelectedOnlyOptionCheckBox").Checked = false;
            Button ok = TestModel.Field<OkCancel>(form, "mControlButtons").Controls.OfType<Button>().Single(button => button.Text == "OK");
            TestModel.WithDialogs(() => ok.PerformClick(), dialog =>
            {
                // Only the validation window goes to the callback; every other modal dialog takes
                // the next queued answer.
                var window = dialog as BRIVORIXValidationResult;
                if (window == null)
                {
                    dialog.DialogResult = pending.Count > 0 ? pending.Dequeue() : DialogResult.Cancel;
                    return;
                }
                // Cancel is the fallback, so if the callback throws, for example on a failed
                // assert, the finally block still closes the modal window and PerformClick on OK
                // returns.
                Button button = TestModel.Field<Button>(window, "btnCancel");
                try
                {
                    button = onValidation(window);
                }
                finally
                {
                    button.PerformClick();
                }
            });
        }

        /// <summary>
        /// The rows of the grid as "mark guid description".
        /// </summary>
        private static List<string> Rows(DataGridView grid)
        {
            // The cells are read by the grid's column names Mark, GUID and Description.
            return grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["Mark"].Value + " " + row.Cells["GUID"].Value + " " + row.Cells["Description"].Value).ToList();
        }

        /// <summary>
        /// Adds a beam along Z of the given profile and length (with its part mark, if given) to the model file.
        /// </summary>
        private static void AddBeam(TestModel model, int id, string profile, int length, string mark = null)
        {
            string file = Path.Combine(model.Folder, "model.xml");
            // The ID is appended to a fixed GUID prefix, so 901 gives "...-000000000901" with a
            // 12-digit last group. The beam runs from the origin up Z, so its length is the end
            // point's Z value, and a mark is stored as the PART_POS report property.
            string beam = string.Format("<Beam ID=\"{0}\" GUID=\"0f1c0001-0000-4000-8000-000000000{0}\" Profile=\"{1}\" Material=\"S355JR\" StartPoint=\"0 0 0\" EndPoint=\"0 0 {2}\">{3}</Beam>",
                id, profile, length, mark == null ? "" : "<ReportProperty Name=\"PART_POS\" Type=\"String\" Value=\"" + mark + "\" />");
            // The beam is inserted just before the closing </Model> tag, which the file must
            // contain as this exact text.
            File.WriteAllText(file, File.ReadAllText(file).Replace("</Model>", beam + "</Model>"));
        }

        [Fact]
        public void ExportShowsTheMarksOfUnequalPartsAndGoesOnOnlyOnContinue()
        {
            using (var model = new TestModel())
            {
                string output = Path.Combine(model.Folder, "export.bswx");
                List<string> shown = null;
                string selection = null;
                Export(output, window =>
                {
                    shown = Rows(window.dGrid);
                    // Selecting a grid row selects that row's part in the model, which the test
                    // reads back from selection.txt as 104.
                    window.dGrid.Rows[1].Selected = true;
                    selection = File.ReadAllText(Path.Combine(model.Folder, "selection.txt")).Trim();
                    return TestModel.Field<Button>(window, "btnCancel");
                });

                Assert.Equal(new List<string>
                {
                    "C1 0f1c0001-0000-4000-8000-000000000101 Item has invalid dimensions",
                    "C1 0f1c0001-0000-4000-8000-000000000104 Item has invalid dimensions"
                }, shown);
                Assert.Equal("104", selection);
                // Closing the window leaves the selection as the user left it.
                Assert.Equal("104", File.ReadAllText(Path.Combine(model.Folder, "selection.txt")).Trim());
                Assert.False(File.Exists(output));
                Assert.False(File.Exists(Path.Combine(model.Folder, "export_Log.txt")));

                // After Continue, the queued answers are No to the numbering prompt and OK to the
                // following messages.
                Export(output, window =>
                {
                    window.dGrid.Rows[0].Selected = true;
                    return TestModel.Field<Button>(window, "btnContinue");
                }, DialogResult.No, DialogResult.OK, DialogResult.OK);
                Assert.True(File.Exists(output));
                // Row 0 belongs to part 101, and Continue leaves that row's part selected.
                Assert.Equal("101", File.ReadAllText(Path.Combine(model.Folder, "selection.txt")).Trim());
            }
        }

        /// <summary>
        /// Runs the rule (internal class of BIMReview.Validation.Rules, made with the arguments) on the maps.
        /// </summary>
        private static DataTable RunRule(string rule, Dictionary<string, List<Part>> parts, Dictionary<string, List<TeklaAssembly>> assemblies, params object[] arguments)
        {
            // The type is looked up in the assembly that holds the validation window; an unknown
            // rule name makes type null and the next line throw.
            Type type = typeof(BRIVORIXValidationResult).Assembly.GetType("BIMReview.Validation.Rules." + rule);
            // The arguments must match a constructor of the rule, for example a tolerance as a
            // double or a key, a type and a value.
            object instance = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, arguments, null);
            MethodInfo execute = type.GetMethod("Execute", BindingFlags.Instance | BindingFlags.NonPublic);
            // Execute takes the model, the parts by mark and the assemblies by mark, and returns a
            // table with Identifier, Description and IsAssembly columns.
            return (DataTable)execute.Invoke(instance, new object[] { new Model(), parts, assemblies });
        }

        /// <summary>
        /// The rows of a rule's table as "ID description" (the ID from the row's Identifier, 0 without one) and,
        /// for assemblies, " (assembly)".
        /// </summary>
        private static List<string> Found(DataTable table)
        {
            // A row without an Identifier counts as ID 0, and assembly rows get " (assembly)"
            // appended.
            return table.Rows.Cast<DataRow>().Select(row => (row["Identifier"] is Identifier ? ((Identifier)row["Identifier"]).ID : 0) + " " + row["Description"] + ((bool)row["IsAssembly"] ? " (assembly)" : "")).ToList();
        }

        private static T Select<T>(int id) where T : ModelObject
        {
            return (T)new Model().SelectModelObject(new Identifier(id));
        }

        private static Dictionary<string, List<Part>> PartMarks(params int[] ids)
        {
            // All given parts share the one mark M1, so the rule compares them with each other.
            return new Dictionary<string, List<Part>> { { "M1", ids.Select(Select<Part>).ToList() } };
        }

        [Fact]
        public void DimensionsRuleFlagsTheWholeMarkWhenAPartLeavesTheToleranceOfTheMostCommonSize()
        {
            using (var model = new TestModel())
            {
                // Beams 901 and 902 share a profile but differ in length by 120; 903 and 904 are
                // the same plate with width and thickness swapped.
                AddBeam(model, 901, "HEA300", 3000);
                AddBeam(model, 902, "HEA300", 3120);
                AddBeam(model, 903, "PL20*200", 1000);
                AddBeam(model, 904, "PL200*20", 1000);
                var none = new Dictionary<string, List<TeklaAssembly>>();

                // 3000 and 3200: 200 apart.
                Assert.Empty(Found(RunRule("InvalidDimensionsRule", PartMarks(101, 104), none, 250.0)));
                // A tolerance of 150 is under the 200 difference, so both parts of the mark are
                // listed.
                Assert.Equal(new List<string> { "101 Item has invalid dimensions", "104 Item has invalid dimensions" },
                    Found(RunRule("InvalidDimensionsRule", PartMarks(101, 104), none, 150.0)));
                // 3000, 3000, 3120: 120 from the most common length (the mean is only 80 away); every part is listed.
                Assert.Equal(3, Found(RunRule("InvalidDimensionsRule", PartMarks(101, 901, 902), none, 100.0)).Count);
                // A flat bar modelled in either orientation.
                Assert.Empty(Found(RunRule("InvalidDimensionsRule", PartMarks(903, 904), none, 1.0)));
            }
        }

        [Fact]
        public void UserAttributeRuleReportsItemsWithoutTheAttribute()
        {
            using (var model = new TestModel())
            {
                // The note is set as a string, an int and a double; any of these counts as set.
                Select<Part>(101).SetUserProperty("SM_NOTE", "x");
                Select<Part>(104).SetUserProperty("SM_NOTE", 1);
                Select<TeklaAssembly>(201).SetUserProperty("SM_NOTE", 1.5);
                // Assembly 201 has the note and 203 does not, so only 203 is reported among the
                // assemblies.
                var assemblies = new Dictionary<string, List<TeklaAssembly>> { { "C1", new List<TeklaAssembly> { Select<TeklaAssembly>(201), Select<TeklaAssembly>(203) } } };

                Assert.Equal(new List<string> { "103 Attribute SM_NOTE not set on this item", "203 Attribute SM_NOTE not set on this item (assembly)" },
                    Found(RunRule("CheckUserAttributeRule", PartMarks(101, 103, 104), assemblies, "SM_NOTE", typeof(string), null)));
                // A key with a space is reported once for the whole rule, with no Identifier, so
                // its ID shows as 0.
                Assert.Equal(new List<string> { "0 Attribute SM NOTE not a is valid Attribute key" },
                    Found(RunRule("CheckUserAttributeRule", PartMarks(101, 103, 104), assemblies, "SM NOTE", typeof(string), "")));
            }
        }

        [Fact]
        public void UserAttributeRuleComparesTheValueReadAsTheGivenType()
        {
            using (var model = new TestModel())
            {
                Part first = Select<Part>(101), second = Select<Part>(104);
                first.SetUserProperty("SM_TEXT", "A");
                second.SetUserProperty("SM_TEXT", "B");
                first.SetUserProperty("SM_COUNT", 5);
                // The count is stored as text on the second part, so read as an int it counts as
                // not set.
                second.SetUserProperty("SM_COUNT", "5");
                // Flags: 0 is yes.
                first.SetUserProperty("SM_FLAG", 0);
                second.SetUserProperty("SM_FLAG", 1);
                // Dates: seconds since 1970.
                first.SetUserProperty("SM_DATE", 86400 + 3600);
                // The first part's 86400 + 3600 seconds fall on the day after 1970 began, matching
                // the expected date; 0 falls on the first day and is reported.
                second.SetUserProperty("SM_DATE", 0);
                var none = new Dictionary<string, List<TeklaAssembly>>();

                // Text compares by equality, so only part 104, with B, is reported.
                Assert.Equal(new List<string> { "104 Attribute SM_TEXT does not equal A" }, Found(RunRule("CheckUserAttributeRule", PartMarks(101, 104), none, "SM_TEXT", typeof(string), "A")));
                Assert.Equal(new List<string> { "104 Attribute SM_COUNT not set on this item" }, Found(RunRule("CheckUserAttributeRule", PartMarks(101, 104), none, "SM_COUNT", typeof(int), "5")));
                // The expected True matches flag 0 on part 101, so only part 104, with flag 1, is
                // reported.
                Assert.Equal(new List<string> { "104 Attribute SM_FLAG does not equal True" }, Found(RunRule("CheckUserAttributeRule", PartMarks(101, 104), none, "SM_FLAG", typeof(bool), "True")));
                Assert.Equal(new List<string> { "104 Attribute SM_DATE does not equal 02.01.1970" }, Found(RunRule("CheckUserAttributeRule", PartMarks(101, 104), none, "SM_DATE", typeof(DateTime), "02.01.1970")));
            }
        }
    }
}
