// Stand-in for the Tekla Structures Open API dialog controls: saves the dialog's attribute values as a named set
// (a file <model folder>/attributes/<name>.<dialog class>.xml) and loads them back.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog.UIControls
{
    public class SaveLoad : UserControl
    {
        public enum HelpFileTypeEnum
        {
            General,
            ApplicationHelpFile
        }

        private readonly ComboBox mSetCombo = new ComboBox { Dock = DockStyle.Left };
        private readonly TextBox mSaveAsTextBox = new TextBox { Dock = DockStyle.Right };

        public SaveLoad()
        {
            var loadButton = new Button { Text = "Load", Dock = DockStyle.Left };
            var saveButton = new Button { Text = "Save", Dock = DockStyle.Left };
            var saveAsButton = new Button { Text = "Save as", Dock = DockStyle.Right };
            loadButton.Click += (sender, e) => LoadSet(mSetCombo.Text);
            saveButton.Click += (sender, e) => SaveSet(mSetCombo.Text);
            saveAsButton.Click += (sender, e) => SaveSet(mSaveAsTextBox.Text);
            mSetCombo.DropDown += (sender, e) => ListSets();
            Controls.AddRange(new Control[] { saveAsButton, mSaveAsTextBox, saveButton, loadButton, mSetCombo });
        }

        public HelpFileTypeEnum HelpFileType { get; set; }

        public string HelpKeyword { get; set; }

        public string HelpUrl { get; set; }

        public string SaveAsText
        {
            get { return mSaveAsTextBox.Text; }
            set { mSaveAsTextBox.Text = value; }
        }

        public string UserDefinedHelpFilePath { get; set; }

        /// <summary>
        /// Raised after a set has been loaded into the dialog's controls.
        /// </summary>
        public event EventHandler AttributesLoaded;

        private PluginFormBase Dialog
        {
            get { return (PluginFormBase)FindForm(); }
        }

        private string SetFile(string name)
        {
            return Path.Combine(ModelStore.Folder, "attributes", name + "." + Dialog.GetType().Name + ".xml");
        }

        private void ListSets()
        {
            string folder = Path.Combine(ModelStore.Folder, "attributes");
            string suffix = "." + Dialog.GetType().Name + ".xml";
            mSetCombo.Items.Clear();
            if (Directory.Exists(folder))
            {
                mSetCombo.Items.AddRange(Directory.GetFiles(folder, "*" + suffix).Select(file => Path.GetFileName(file).Replace(suffix, string.Empty)).ToArray());
            }
        }

        private void SaveSet(string name)
        {
            if (name.Length > 0)
            {
                Directory.CreateDirectory(Path.Combine(ModelStore.Folder, "attributes"));
                Dialog.SaveValues(SetFile(name));
                mSetCombo.Text = name;
            }
        }

        private void LoadSet(string name)
        {
            if (File.Exists(SetFile(name)))
            {
                Dialog.LoadValues(SetFile(name));
                AttributesLoaded?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
