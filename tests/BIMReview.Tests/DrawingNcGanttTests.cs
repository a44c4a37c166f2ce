/*
 * Tests for the export plugin that drive its dialog through TestModel, then read the export.bswx
 * XML and the *_Log.txt files it writes. They check the attached drawings, the NC files, the Gantt
 * charts and the output file version. Two private methods of BIMReviewExport,
 * GetDrawingPlotFileName and ReadNonWorkingDaysFile, are called by reflection on a fresh instance.
 * Each export overwrites export.bswx and its log, so a test reloads them after every export. The
 * helpers find entities and assemblies by a GUID built from a small numeric id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BIMReview.Tests
{
    /// <summary>
    /// The export's attached files: drawings, NC files and Gantt charts, and the file version picked with the
    /// output browse button.
    /// </summary>
    public class DrawingNcGanttTests
    {
        /// <summary>
        /// Reflection target for the private methods and for the static BIMReviewFileVersion
        /// property.
        /// </summary>
        private static readonly Type ExportType = typeof(BIMReviewExport);

        [Fact]
        public void DrawingOptionsAttachThePlotFilesTheTemplatesName()
        {
            using (var model = new TestModel())
            {
                // Default options on every control; this export is the baseline for the drawing
                // checks.
                Export(model, form => { });
                XElement document = Document(model);
                // DrawingFiles sorts ordinally, so the expected array is in sort order and not
                // document order. W-1_R1 shows up twice because the default extension option
                // attaches both its dxf and its pdf.
                Assert.Equal(new[] { "Assembly A-1_R1.pdf", "GA EX-001_G-1.pdf", "Multi M-1.dwg", "Part C1.pdf", "Part W-1_R1.dxf", "Part W-1_R1.pdf" }, DrawingFiles(document));
                // Only the prefix is checked, so the way the body value lists the extensions is
                // left open.
                Assert.StartsWith("W-1_R1.", BodyValue(document, 701, "Drawing"));
                // An assembly joins its drawing files with ';' in one attribute value.
                Assert.Equal("A-1_R1.pdf;M-1.dwg", AssemblyValue(document, 702, "Drawing"));
                string log = Log(model, "export");
                // The log names EX-001_G-2, while the attached GA file in the model folder is
                // EX-001_G-1.
                Assert.Contains("Drawing= EX-001_G-2" + Environment.NewLine, log);
                Assert.DoesNotContain("Drawing= EX-001_G-1" + Environment.NewLine, log);

                // PDF only, no GA or multi drawings: the multi drawing's dwg is neither attached nor missed.
                Export(model, form =>
                {
                    TestModel.Field<ComboBox>(form, "mDrawingExtensionOptionComboBox").SelectedIndex = 1;
                    TestModel.Field<CheckBox>(form, "mIncludeGAOptionCheckBox").Checked = false;
                    TestModel.Field<CheckBox>(form, "mIncludeMultiOptionCheckBox").Checked = false;
                });
                document = Document(model);
                Assert.Equal(new[] { "Assembly A-1_R1.pdf", "Part C1.pdf", "Part W-1_R1.pdf" }, DrawingFiles(document));
                Assert.Equal("A-1_R1.pdf", AssemblyValue(document, 702, "Drawing"));
                // With GA drawings switched off, the GA drawing name also leaves the log.
                Assert.DoesNotContain("EX-001_G-2", Log(model, "export"));

                // A drawing folder typed in the dialog is searched instead of the model folder.
                string plots = model.Folder + "-plots";
                Directory.CreateDirectory(plots);
                // An empty file is enough, since only the name is matched.
                File.WriteAllText(Path.Combine(plots, "EX-001_G-2.pdf"), string.Empty);
                // The typed folder holds only G-2's plot, so the part, assembly and multi files
                // found earlier in the model folder are not attached.
                Export(model, form => TestModel.Field<TextBox>(form, "mDrawingFolderTextBox").Text = plots);
                // The document has already been written into the model folder, so the extra folder
                // can go before the checks.
                Directory.Delete(plots, true);
                Assert.Equal(new[] { "GA EX-001_G-2.pdf" }, DrawingFiles(Document(model)));
            }
        }

        [Fact]
        public void NcFilesAreAttachedByPositionAndGuidMapAndTheRestLogged()
        {
            using (var model = new TestModel())
            {
                string nc = Path.Combine(model.Folder, "NC");
                string config = Path.Combine(model.Folder, "TLMPCfg.xml");
                // With TLMPCfg.xml moved aside there is no GUID map, so only file names that match
                // positions can attach.
                File.Move(config, config + ".off");
                // The dialogs come back in the order shown; the last one is the closing message.
                List<string> dialogs = Export(model, form => TestModel.Field<TextBox>(form, "mCamFolderTextBox").Text = nc);
                // The closing message lists the NC warnings.
                Assert.Matches("Export complete[\\s\\S]*No NC file was found for these parts:\\s+Part W1[\\s\\S]*NC files not used by any part:", dialogs.Last());
                XElement document = Document(model);
                // p1.nc1 and X9.nc1 are not attached in this pass.
                Assert.Equal(new[] { "B1.nc1", "B2.nc1", "C1.nc1" }, CamFiles(document));
                Assert.Equal("C1.nc1", BodyValue(document, 104, "CamFile"));
                // Entity 102 gets no NC file: its position P1 conflicts with the file p1, as the
                // log line checked below records.
                Assert.Null(BodyValue(document, 102, "CamFile"));
                string log = Log(model, "export");
                // Line needs exactly one log line with that path. Instances=2 means two parts use
                // C1.nc1, and the padding after the count is part of the match.
                Assert.Contains("Instances=2    | ", Line(log, "/NC/C1.nc1"));
                // The conflict line lists the GUIDs of both parts whose position clashed with p1.
                Assert.Contains("Part:P1        conflicted with p1        | EntityGuids = " + GuidOf(102) + "," + GuidOf(105), log);
                Assert.Matches("MISSING NC FILES:\\s+Part:W1 ", log);
                // The regex also fixes the order of the unused files: p1 before X9.
                Assert.Matches("UNUSED NC FILES:\\s+Instances=0 .*/NC/p1\\.nc1\\s+Instances=0 .*/NC/X9\\.nc1", log);

                // With TLMPCfg.xml the GUID map's folder is searched whatever the NC folder, and the map
                // attaches p1.nc1 to the base plates.
                File.Move(config + ".off", config);
                string other = Path.Combine(model.Folder, "cam");
                // The NC folder typed here differs from "NC", so the resolved path in the log
                // shows that the map's folder was searched.
                Export(model, form => TestModel.Field<TextBox>(form, "mCamFolderTextBox").Text = other);
                document = Document(model);
                Assert.Equal(new[] { "B1.nc1", "B2.nc1", "C1.nc1", "p1.nc1" }, CamFiles(document));
                // Base plate 105 now gets p1.nc1 through the map, even though its position
                // conflicted before.
                Assert.Equal("p1.nc1", BodyValue(document, 105, "CamFile"));
                Assert.Contains("NC File Folder Resolved As: \"" + nc + "\"", Log(model, "export"));

                // An empty NC folder fails validation. The export still writes a document, but
                // with no CamFile elements.
                dialogs = Export(model, form => TestModel.Field<TextBox>(form, "mCamFolderTextBox").Text = string.Empty);
                Assert.Contains(dialogs, text => text.Contains("Error" + Environment.NewLine + "The NC file folder is not valid."));
                Assert.Contains("NC File Folder Invalid - FAIL", Log(model, "export"));
                Assert.Empty(CamFiles(Document(model)));
            }
        }

        [Fact]
        public void GanttChartsHoldEachScenariosPlannedTasksAndTheirObjects()
        {
            using (var model = new TestModel())
            {
                Export(model, form => { });
                // Charts are compared in document order: one per scenario, named after the
                // scenario with " - Planned".
                XElement[] charts = Document(model).Descendants("GanttChart").ToArray();
                Assert.Equal(new[] { "Erection - Planned", "Casting - Planned" }, charts.Select(chart => (string)chart.Attribute("Name")));
                XElement[] tasks = charts[0].Descendants("Tasks").ToArray();
                // Task durations are ISO 8601. 20 planned hours over 8-hour days is 2.5 days,
                // which is written P2DT12H.
                Assert.Equal(new[] { "Columns", "Grout base plates", "Beams" }, tasks.Select(task => (string)task.Element("TaskName")));
                // PLAN_WORK 20 hours in 8-hour days (two shifts a day in nonworkingdays.nwd); no PLAN_WORK: planned end - start.
                Assert.Equal(new[] { "P2DT12H", "PT4H", "PT9H" }, tasks.Select(task => (string)task.Element("TaskDuration")));
                Assert.Equal((string)tasks[0].Element("TaskID"), (string)tasks[1].Element("ParentTaskID"));
                Assert.Null(tasks[0].Element("ParentTaskID"));
                // Only the count is checked for the Columns task.
                Assert.Equal(4, TaskEntities(charts[0], tasks[0]).Length);
                Assert.Equal(new[] { GuidOf(102), GuidOf(105) }, TaskEntities(charts[0], tasks[1]));
                // Sorted first, because the chart's index order for this task is not fixed by the
                // test.
                Assert.Equal(new[] { GuidOf(103), GuidOf(701) }, TaskEntities(charts[0], tasks[2]).OrderBy(id => id));
                // Each entity carries an attribute keyed "EUA" plus the chart name, whose value is
                // its task name.
                Assert.Equal("Beams", EntityValue(Document(model), 701, "EUAErection - Planned"));
                Assert.Equal("Pour wall", EntityValue(Document(model), 703, "EUACasting - Planned"));

                // Without the calendar file no GanttChart element is written at all.
                File.Delete(Path.Combine(model.Folder, "nonworkingdays.nwd"));
                Export(model, form => { });
                Assert.Empty(Document(model).Descendants("GanttChart"));
            }
        }

        [Fact]
        public void BrowseButtonPicksTheFileAndTheVersionTheFileRecords()
        {
            using (var model = new TestModel())
            {
                // Saved so the finally block can restore the process-wide working directory.
                string directory = Environment.CurrentDirectory;
                // This is a static property, so it outlives the export and is reset in the finally
                // block.
                PropertyInfo version = ExportType.GetProperty("BIMReviewFileVersion");
                try
                {
                    // The host works in the model folder; the browse button keeps a path in it relative.
                    Environment.CurrentDirectory = model.Folder;
                    Export(model, form =>
                    {
                        // Choosing this file type in the save dialog sets the static version,
                        // which is checked two lines below.
                        AnswerSaveDialog(() => TestModel.Field<Button>(form, "mOutputBrowseButton").PerformClick(), "BIM-Review file V8 (*.bswx)", "review.bswx");
                        // The picked file is inside the current directory, so the text box shows
                        // it relative, as ".\review.bswx" on Windows.
                        Assert.Equal(Path.Combine(".", "review.bswx"), TestModel.Field<TextBox>(form, "mOutputPathTextBox").Text);
                        Assert.Equal((byte?)14, version.GetValue(null, null));
                    });
                    // The written file records the version in its FileVersion attribute. Its log
                    // is named after the output file, review_Log.txt.
                    Assert.Equal("14", (string)XElement.Load(Path.Combine(model.Folder, "review.bswx")).Attribute("FileVersion"));
                    Assert.EndsWith(". 14", Line(Log(model, "review"), "BimReviewFileVersion"));
                }
                finally
                {
                    // Resets the static property to null so later tests start without a picked
                    // version.
                    version.SetValue(null, null, null);
                    Environment.CurrentDirectory = directory;
                }
            }
        }

        [Fact]
        public void PlotFileNameTemplateRules()
        {
            // The drawing name base loses its brackets; its dots become '-' (".-"), nothing (".") or '_'.
            Assert.Equal("A-1", PlotFileName("%DRAWING_NAME.-%", "DRAWING.NAME_BASE", "[A.1]"));
            Assert.Equal("A1", PlotFileName("%DRAWING_NAME.%", "DRAWING.NAME_BASE", "[A.1]"));
            Assert.Equal("A_1", PlotFileName("%NAME%", "DRAWING.NAME_BASE", "[A.1]"));
            // %REV?text% gives the text from revision 1 on, %REV% the number from revision 1 on.
            Assert.Equal("A_1_R2", PlotFileName("%NAME%%REV?_R%%REV%", "DRAWING.NAME_BASE", "[A.1]", "DRAWING.REVISION.NUMBER", 2));
            Assert.Equal("A_1", PlotFileName("%NAME%%REV?_R%%REV%", "DRAWING.NAME_BASE", "[A.1]", "DRAWING.REVISION.NUMBER", 0));
            // A user-defined value (here a user property) with an invalid file name character.
            Assert.Equal("L1_2-GA", PlotFileName("%UDA:DRAWING_USERFIELD_1%-%TITLE%", "DRAWING_USERFIELD_1", "L1/2", "DRAWING.TITLE", "GA"));
            // A known keyword without a value is dropped; an unknown one keeps its text.
            Assert.Equal("-FOO", PlotFileName("%TITLE%-%FOO%"));
        }

        [Fact]
        public void NonWorkingDaysAreGroupedByWeekday()
        {
            using (var model = new TestModel())
            {
                string file = Path.Combine(model.Folder, "nonworkingdays.nwd");
                // The Wednesday holiday is not a day-of-week schedule. The Thursday event has no
                // END:VEVENT, and the file has no END:VCALENDAR yet.
                File.WriteAllLines(file, new[]
                {
                    "BEGIN:VCALENDAR",
                    "BEGIN:VEVENT", "DTSTART:20171120T080000", "DTEND:20171120T120000", "SUMMARY:Mon am:Working-Day", "ISWORKINGDAY=True", "ISDAYOFWEEKSCHEDULE=True", "END:VEVENT",
                    "BEGIN:VEVENT", "DTSTART:20171120T130000", "DTEND:20171120T163000", "SUMMARY:Mon pm:Working-Day", "ISWORKINGDAY=True", "ISDAYOFWEEKSCHEDULE=True", "END:VEVENT",
                    "BEGIN:VEVENT", "DTSTART:20171125T000000", "DTEND:20171125T235959", "SUMMARY:Sat", "ISWORKINGDAY=False", "ISDAYOFWEEKSCHEDULE=True", "END:VEVENT",
                    "BEGIN:VEVENT", "DTSTART:20171122T000000", "DTEND:20171122T235959", "SUMMARY:Holiday", "ISWORKINGDAY=False", "ISDAYOFWEEKSCHEDULE=False", "END:VEVENT",
                    "BEGIN:VEVENT", "DTSTART:20171123T080000", "DTEND:20171123T120000", "ISWORKINGDAY=True", "ISDAYOFWEEKSCHEDULE=True",
                });
                // The method is private and takes a Model. A new instance is made for each call,
                // so nothing carries over between reads.
                var days = (IDictionary)Private("ReadNonWorkingDaysFile", new Type[] { typeof(Tekla.Structures.Model.Model) }, new Tekla.Structures.Model.Model());
                // Only Monday and Saturday become keys; the holiday and the unclosed Thursday
                // event add none.
                Assert.Equal(new[] { "Monday", "Saturday" }, days.Keys.Cast<string>());
                // Each value is a pair: First is the working-day flag and Second holds the period
                // boundaries.
                Assert.True(PairValue<bool>(days["Monday"], "First"));
                // Monday's two working periods give four times in file order: 8:00 to 12:00 and
                // 13:00 to 16:30.
                Assert.Equal(new[] { new DateTime(2017, 11, 20, 8, 0, 0), new DateTime(2017, 11, 20, 12, 0, 0), new DateTime(2017, 11, 20, 13, 0, 0), new DateTime(2017, 11, 20, 16, 30, 0) },
                    PairValue<List<DateTime>>(days["Monday"], "Second"));
                Assert.False(PairValue<bool>(days["Saturday"], "First"));

                // The file is closed once read: it can be written again.
                File.AppendAllText(file, "END:VCALENDAR\n");
                // Once the file is deleted, the same call returns null instead of a dictionary.
                File.Delete(file);
                Assert.Null(Private("ReadNonWorkingDaysFile", new Type[] { typeof(Tekla.Structures.Model.Model) }, new Tekla.Structures.Model.Model()));
            }
        }

        [Fact]
        public void NcFileNamesMatchPositionsExactly()
        {
            using (var model = new TestModel())
            {
                string nc = Path.Combine(model.Folder, "NC");
                // Deleting TLMPCfg.xml leaves only name matching for the NC files.
                File.Delete(Path.Combine(model.Folder, "TLMPCfg.xml"));
                Directory.CreateDirectory(Path.Combine(nc, "old"));
                // A subfolder and an .nc2 extension test the recursive search and the extension
                // rule.
                File.WriteAllText(Path.Combine(nc, "old", "B1.nc2"), "ST\nEN\n");
                File.WriteAllText(Path.Combine(nc, "C1(?).nc1"), "ST\nEN\n");
                // The .txt file has a position name but a non-NC extension.
                File.WriteAllText(Path.Combine(nc, "B1.txt"), "ST\nEN\n");
                Export(model, form => TestModel.Field<TextBox>(form, "mCamFolderTextBox").Text = nc);
                string log = Log(model, "export");
                // Any .nc* file in the folder tree whose name, less an out-of-date "(?)", is a part position.
                Assert.Contains("Instances=1    | ", Line(log, "/NC/old/B1.nc2"));
                // "(?)" is stripped before matching, so C1(?).nc1 matches the same two parts as
                // C1.nc1.
                Assert.Contains("Instances=2    | ", Line(log, "/NC/C1(?).nc1"));
                Assert.DoesNotContain("B1.txt", log);
                // Ordinal order, so "B1.nc2" sorts before "B2.nc1" and "C1(?).nc1" before
                // "C1.nc1".
                Assert.Equal(new[] { "B1.nc1", "B1.nc2", "B2.nc1", "C1(?).nc1", "C1.nc1" }, CamFiles(Document(model)));
            }
        }

        /// <summary>
        /// Opens the export dialog on the whole model, writing export.bswx into the model folder, lets the test
        /// set the other controls, presses OK and answers the validation (Continue), the numbering prompt (No) and the messages (OK);
        /// returns the texts of the dialogs shown.
        /// </summary>
        private static List<string> Export(TestModel model, Action<ExportPluginForm> setUp)
        {
            return TestModel.ExportThroughDialog(setUp);
        }

        /// <summary>
        /// Answers the save file dialog the action opens as a user does: chooses the file type, types the file
        /// name and presses Save; a dialog still open after that is cancelled.
        /// </summary>
        private static void AnswerSaveDialog(Action action, string fileType, string fileName)
        {
            // Only the first dialog is filled in. Any dialog that opens after the Save click is
            // cancelled, so the action cannot block.
            bool answered = false;
            TestModel.WithDialogs(action, dialog =>
            {
                if (answered)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                    return;
                }
                // The exact type check keeps out ComboBox subclasses. The type combo is the one
                // with items, and the name combo is the other one; Single throws if the dialog's
                // layout differs.
                ComboBox[] combos = dialog.Controls.OfType<ComboBox>().Where(combo => combo.GetType() == typeof(ComboBox)).ToArray();
                ComboBox types = combos.Single(combo => combo.Items.Count > 0);
                types.SelectedIndex = types.Items.IndexOf(fileType);
                combos.Single(combo => combo != types).Text = fileName;
                // This is set before the click, since Save may bring up another dialog that
                // reaches this callback.
                answered = true;
                dialog.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
            });
        }

        private static string GuidOf(int id)
        {
            // The id is zero-padded to twelve digits, so 701 gives a GUID ending in 000000000701.
            return "0f1c0001-0000-4000-8000-" + id.ToString("D12");
        }

        private static XElement Document(TestModel model)
        {
            // This is loaded fresh on each call, since every export replaces the file.
            return XElement.Load(Path.Combine(model.Folder, "export.bswx"));
        }

        private static string Log(TestModel model, string name)
        {
            // The log is named after the output file, for example export_Log.txt.
            return File.ReadAllText(Path.Combine(model.Folder, name + "_Log.txt"));
        }

        private static string Line(string text, string part)
        {
            // Single throws when no line or more than one line contains the text, so each check
            // pins one unique log line.
            return text.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Single(line => line.Contains(part));
        }

        private static string[] DrawingFiles(XElement document)
        {
            // Each entry is "Type filename". The ordinal sort puts uppercase before lowercase, for
            // example "Part" after "Multi".
            return document.Descendants("DrawingFile").Select(file => (string)file.Attribute("Type") + " " + Path.GetFileName((string)file.Attribute("Path"))).OrderBy(text => text, StringComparer.Ordinal).ToArray();
        }

        private static string[] CamFiles(XElement document)
        {
            // The ordinal sort puts "p1.nc1" after "C1.nc1", because lowercase letters sort after
            // uppercase.
            return document.Descendants("CamFile").Select(file => (string)file.Attribute("FileName")).OrderBy(text => text, StringComparer.Ordinal).ToArray();
        }

        private static XElement Entity(XElement document, int id)
        {
            return document.Descendants("Entity").Single(entity => (string)entity.Attribute("InstanceID") == GuidOf(id));
        }

        private static string Value(XElement holder, string key)
        {
            // Returns null when the key is absent and throws when it appears more than once.
            return holder.Elements("Attribute").Where(attribute => (string)attribute.Attribute("Key") == key).Select(attribute => attribute.Value).SingleOrDefault();
        }

        private static string EntityValue(XElement document, int id, string key)
        {
            return Value(Entity(document, id), key);
        }

        private static string BodyValue(XElement document, int id, string key)
        {
            return Value(Entity(document, id).Element("Body"), key);
        }

        private static string AssemblyValue(XElement document, int id, string key)
        {
            // Assemblies are looked up by the same GUID scheme as entities.
            return Value(document.Descendants("Assembly").Single(assembly => (string)assembly.Attribute("InstanceID") == GuidOf(id)), key);
        }

        /// <summary>
        /// The GUIDs of the entities the chart lists for the task row.
        /// </summary>
        private static string[] TaskEntities(XElement chart, XElement task)
        {
            // The chart's last ancestor is the document root, which is where entity indices are
            // counted from.
            XElement document = chart.Ancestors().Last();
            string[] guids = document.Descendants("Entity").Select(entity => (string)entity.Attribute("InstanceID")).ToArray();
            // Entities holds space-separated indices into the document-order list of all Entity
            // elements; "0 3" gives guids[0] and guids[3].
            string indices = (string)chart.Elements("Task").Single(entry => (string)entry.Attribute("ID") == (string)task.Element("TaskID")).Attribute("Entities");
            return indices.Split(' ').Select(index => guids[int.Parse(index)]).ToArray();
        }

        /// <summary>
        /// The drawing plot file name the export makes of the template with these property values (name, value, ...).
        /// </summary>
        private static string PlotFileName(string template, params object[] values)
        {
            // Arguments are read in name/value pairs; an odd count makes values[i + 1] throw.
            var properties = new Hashtable();
            for (int i = 0; i < values.Length; i += 2)
            {
                properties[values[i]] = values[i + 1];
            }
            // These names are the known keywords. TITLE is listed but may be missing from the
            // table, which is why %TITLE% can drop to nothing.
            var names = new ArrayList { "DRAWING.NAME_BASE", "DRAWING.REVISION.NUMBER", "DRAWING.TITLE" };
            // The parameter types pick the overload that takes a template, a name list and a value
            // table.
            return (string)Private("GetDrawingPlotFileName", new[] { typeof(string), typeof(ArrayList), typeof(Hashtable) }, template, names, properties);
        }

        private static object Private(string name, Type[] types, params object[] arguments)
        {
            // Passing true lets a non-public constructor be used; a new export is made on every
            // call.
            object export = Activator.CreateInstance(ExportType, true);
            return ExportType.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, types, null).Invoke(export, arguments);
        }

        private static T PairValue<T>(object pair, string name)
        {
            // The pair's type is not known here, so First and Second are read by property name.
            return (T)pair.GetType().GetProperty(name).GetValue(pair, null);
        }
    }
}
