/*
 * Checks that two plug-ins launch the status program with the right switch, and that the status
 * program's form lists and colours user attributes of a test model. StartedCommandLine runs a
 * plug-in, then polls the process folders under /proc until a process whose command line names the
 * status executable appears. It kills that process and returns its command line. The form tests
 * set user properties through the Model API, write selection.txt into the TestModel folder, create
 * ApplicationForm and read its private controls through TestModel.Field. The colouring test also
 * reads the host log to see which temporary states were set.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;
using Xunit;

namespace BIMReview.Tests
{
    public class StatusProgramTests
    {
        /// <summary>
        /// Runs the plug-in and returns the command line of the status program it started (then ends it).
        /// </summary>
        private static string StartedCommandLine(PluginBase plugin)
        {
            // The plug-in is handed its own DefineInput result, so no picked input is involved.
            plugin.Run(plugin.DefineInput());
            // Fifty rounds with a 100 ms sleep give the started process about five seconds to
            // appear; after that null is returned and the caller's Assert.Contains fails.
            for (int wait = 0; wait < 50; wait++)
            {
                // Only folders whose name starts with a digit are process IDs; entries such as
                // self are skipped.
                foreach (string process in Directory.GetDirectories("/proc").Where(folder => char.IsDigit(Path.GetFileName(folder)[0])))
                {
                    string commandLine;
                    try
                    {
                        // cmdline separates arguments with NUL characters, so
                        // "BIMReviewStatusV2018.exe\0-enquire" becomes "BIMReviewStatusV2018.exe
                        // -enquire", the form the tests search for.
                        commandLine = File.ReadAllText(Path.Combine(process, "cmdline")).Replace('\0', ' ');
                    }
                    catch (IOException)
                    {
                        // A process can exit between the listing and the read; its cmdline then
                        // fails and it is skipped.
                        continue;
                    }
                    if (commandLine.Contains("BIMReviewStatusV2018.exe"))
                    {
                        // The folder name is the process ID; killing the process keeps it from
                        // outliving the test.
                        System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
                        return commandLine;
                    }
                }
                Thread.Sleep(100);
            }
            return null;
        }

        [Fact]
        public void QuickEnquireStartsTheStatusProgramToEnquire()
        {
            Assert.Contains("BIMReviewStatusV2018.exe -enquire", StartedCommandLine(new BrivoRixQuickEnquirePlugin()));
        }

        [Fact]
        public void ColourByAttributeStartsTheStatusProgramToColour()
        {
            Assert.Contains("BIMReviewStatusV2018.exe -colour", StartedCommandLine(new BrivoRixColourByAttributePlugin()));
        }

        /// <summary>
        /// Picks the SetUserProperty overload by the boxed value's runtime type. Any value that is
        /// neither string nor int is unboxed as double, so passing a float or decimal throws
        /// InvalidCastException; TotalSeconds at the call below is a double and takes this branch.
        /// </summary>
        private static void SetStatus(int id, string key, object value)
        {
            ModelObject modelObject = new Model().SelectModelObject(new Identifier(id));
            if (value is string)
            {
                modelObject.SetUserProperty(key, (string)value);
            }
            else if (value is int)
            {
                modelObject.SetUserProperty(key, (int)value);
            }
            else
            {
                modelObject.SetUserProperty(key, (double)value);
            }
        }

        [Fact]
        public void EnquireListsTheSelectedObjectsStatusAsThePluginWroteIt()
        {
            using (var model = new TestModel())
            {
                // A bolt group is neither part nor assembly.
                File.WriteAllText(Path.Combine(model.Folder, "selection.txt"), "6005");
                using (var nothingSelected = new ApplicationForm())
                {
                    // With only the bolt group in selection.txt, the form reports an empty
                    // selection.
                    Assert.Equal("Nothing is selected.", TestModel.Field<Label>(nothingSelected, "mMessageLabel").Text);
                }

                // The release date is stored as a double count of seconds since 1970; the form
                // must show it back as yyyy-MM-dd text.
                SetStatus(201, "SM_DATE_RELEASED", new DateTime(2026, 1, 26).Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
                // Flags read 0 as yes, so this shows "Yes" and the 1 below shows "No".
                SetStatus(201, "SM_ON_SITE", 0);
                SetStatus(201, "SM_ASS_ON_HOLD", 1);
                SetStatus(201, "SM_ASS_FAB_BY", "J. Hartley");
                File.WriteAllText(Path.Combine(model.Folder, "selection.txt"), "6005\n201");
                using (var form = new ApplicationForm())
                {
                    var values = TestModel.Field<ListView>(form, "mValuesListView").Items.Cast<ListViewItem>()
                        .ToDictionary(item => item.Text, item => item.SubItems[1].Text);
                    // There is one row per key in AssemblyAttributeKeys, including keys never set,
                    // which show an empty value.
                    Assert.Equal(UserAttributeLogic.AssemblyAttributeKeys.Count, values.Count);
                    Assert.Equal("2026-01-26", values["Date Released"]);
                    Assert.Equal("Yes", values["On Site"]);
                    Assert.Equal("No", values["On Hold"]);
                    Assert.Equal("J. Hartley", values["Fabricated By"]);
                    Assert.Equal(string.Empty, values["Date Painted"]);
                }
            }
        }

        [Fact]
        public void ColourGivesEachValueOneColourAndNotSetItsOwn()
        {
            using (var model = new TestModel())
            {
                SetStatus(201, "SM_ASS_CURPRODPRO", "Welding");
                SetStatus(202, "SM_ASS_CURPRODPRO", "Painting");
                SetStatus(101, "SM_PART_CURPRODPRO", "Cutting");
                // The form is made through its non-public constructor with the argument true, the
                // one this test uses for colouring.
                var form = (ApplicationForm)Activator.CreateInstance(typeof(ApplicationForm), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { true }, null);
                using (form)
                {
                    // The group is chosen first and the attribute list is then searched; Single
                    // throws unless exactly one item names SM_ASS_CURPRODPRO.
                    TestModel.Field<ComboBox>(form, "mGroupComboBox").SelectedItem = "Progress";
                    var attributes = TestModel.Field<ComboBox>(form, "mAttributeComboBox");
                    attributes.SelectedItem = attributes.Items.Cast<object>().Single(item => item.ToString().Contains("SM_ASS_CURPRODPRO"));

                    string[] log = File.ReadAllLines(Path.Combine(model.Folder, "host.log"));
                    // Clearing all temporary states must come before any state is set.
                    Assert.Equal("ClearAllTemporaryStates", log[0]);
                    Assert.Contains("SetTemporaryState 1 0 0 202", log);
                    Assert.Contains("SetTemporaryState 0 0.8 0 201", log);
                    // Part 101 has only the part attribute, so choosing the assembly attribute
                    // leaves it uncoloured.
                    Assert.DoesNotContain(log, line => line.EndsWith(" 101"));
                    var legend = TestModel.Field<ListView>(form, "mValuesListView").Items.Cast<ListViewItem>().Select(item => item.Text).ToList();
                    // Legend entries other than "(not set)" come in sorted order, one per distinct
                    // value.
                    Assert.Equal(new[] { "Painting", "Welding" }, legend.Where(text => text != "(not set)"));
                    Assert.Equal("Value", TestModel.Field<ColumnHeader>(form, "mNameColumn").Text);
                }
            }
        }
    }
}
