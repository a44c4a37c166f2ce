using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Dialog.UIControls;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BIMReview.Tests
{
    /// <summary>
    /// A temporary copy of examples/model, opened as the stand-in host's model for the lifetime of the object.
    /// </summary>
    internal sealed class TestModel : IDisposable
    {
        internal static readonly string RepositoryRoot = FindRepositoryRoot();

        internal TestModel()
        {
            Folder = Path.Combine(Path.GetTempPath(), "bimreview-test-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(RepositoryRoot, "examples", "model"), Folder);
            Environment.SetEnvironmentVariable("TEKLA_STANDIN_MODEL", Folder);
        }

        internal string Folder { get; }

        internal string Name
        {
            get { return Path.GetFileName(Folder); }
        }

        /// <summary>
        /// "Type:Value" of a user property of the object with that ID as the model file holds it, or null.
        /// </summary>
        internal string UserProperty(int id, string name)
        {
            XElement modelObject = XElement.Load(Path.Combine(Folder, "model.xml")).Elements().First(element => (string)element.Attribute("ID") == id.ToString());
            XElement property = modelObject.Elements("UserProperty").FirstOrDefault(element => (string)element.Attribute("Name") == name);
            return property == null ? null : (string)property.Attribute("Type") + ":" + (string)property.Attribute("Value");
        }

        /// <summary>
        /// A private field of a form (a control made by its designer code).
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Opens a combo box's list as the user does, raising its DropDown event.
        /// </summary>
        internal static void DropDown(ComboBox combo)
        {
            typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action while a timer hands the topmost modal dialog to answer, once each dialog, as a user
        /// answering what pops up; the timer waits while a dialog is being answered, and a dialog that is not laid
        /// out yet (InvalidOperationException) is answered at the next tick.
        /// </summary>
        internal static void WithDialogs(Action action, Action<Form> answer)
        {
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal && form.Visible);
                    if (dialog != null && !answered.Contains(dialog))
                    {
                        timer.Stop();
                        try
                        {
                            answer(dialog);
                            answered.Add(dialog);
                        }
                        catch (InvalidOperationException)
                        {
                        }
                        finally
                        {
                            timer.Start();
                        }
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Answers the modal dialogs that open while the action runs, in turn (Cancel once the answers run out),
        /// and returns their texts (caption and message), as a user reading and closing them.
        /// </summary>
        internal static List<string> AnswerDialogs(Action action, params DialogResult[] answers)
        {
            var texts = new List<string>();
            var pending = new Queue<DialogResult>(answers);
            WithDialogs(action, dialog =>
            {
                FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                texts.Add(dialog.Text + ": " + (message != null ? message.GetValue(dialog) : string.Join(" ", AllControls(dialog).Select(control => control.Text))));
                dialog.DialogResult = pending.Count > 0 ? pending.Dequeue() : DialogResult.Cancel;
            });
            return texts;
        }

        /// <summary>
        /// Exports the open test model through the export dialog to export.bswx in its folder, whole model (the
        /// set-up may change the dialog first), answering the validation (Continue), the numbering prompt and
        /// the messages (OK); returns the dialogs' texts.
        /// </summary>
        internal static List<string> ExportThroughDialog(Action<ExportPluginForm> setUp, DialogResult numbering = DialogResult.No)
        {
            var form = new ExportPluginForm();
            form.Show();
            Field<TextBox>(form, "mOutputPathTextBox").Text = Path.Combine(Environment.GetEnvironmentVariable("TEKLA_STANDIN_MODEL"), "export.bswx");
            Field<CheckBox>(form, "mSelectedOnlyOptionCheckBox").Checked = false;
            setUp(form);
            Button ok = Field<OkCancel>(form, "mControlButtons").Controls.OfType<Button>().Single(button => button.Text == "OK");
            return AnswerDialogs(() => ok.PerformClick(), DialogResult.OK, numbering, DialogResult.OK, DialogResult.OK, DialogResult.OK);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(AllControls(control)));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TEKLA_STANDIN_MODEL", null);
            Directory.Delete(Folder, true);
        }

        private static void Copy(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            foreach (string directory in Directory.GetDirectories(source))
            {
                Copy(directory, Path.Combine(target, Path.GetFileName(directory)));
            }
        }

        private static string FindRepositoryRoot()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "BIMReview.sln")))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
            }
            return directory;
        }
    }
}
