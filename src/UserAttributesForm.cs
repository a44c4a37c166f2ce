using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;

namespace BIMReview
{
    /// <summary>
    /// C#/WinForm. Edits which user-defined attributes, or which report properties, the export
    /// writes for each object: the rows (Key, DisplayName, DataType) of the open model folder's
    /// BIMReviewExportAttributes.xml or BIMReviewExportReportProperties.xml, in the form that
    /// UserAttributeLogic loads them from.
    /// </summary>
    public partial class UserAttributesForm : Form
    {
        /// <summary>
        /// The data types the export knows; a row with another one is not exported.
        /// </summary>
        private static readonly string[] DataTypes = { "Text", "Integer", "Decimal", "Date" };

        /// <summary>
        /// Full path of the file edited, or null when no model is open.
        /// </summary>
        private readonly string mFilePath;

        /// <summary>
        /// Opens the rows of the report properties file (true) or the user attributes file (false)
        /// of the open model. Without an open model, or when the file cannot be read, OK is
        /// disabled so that nothing is overwritten.
        /// </summary>
        public UserAttributesForm(bool reportProperties)
        {
            InitializeComponent();

            string fileName = reportProperties ? "BIMReviewExportReportProperties.xml" : "BIMReviewExportAttributes.xml";
            Text = reportProperties ? "Report Properties" : "User-defined Attributes";
            mKeyColumn.HeaderText = reportProperties ? "Report property" : "User attribute";
            mOKButton.Enabled = false;

            Tekla.Structures.Model.Model model = new Tekla.Structures.Model.Model();
            if (!model.GetConnectionStatus())
            {
                Text += " - no model open";
                return;
            }

            string modelFolder = model.GetInfo().ModelPath;
            mFilePath = Path.Combine(modelFolder, fileName);
            Dictionary<string, Tuple<string, string>> definitions;
            try
            {
                definitions = reportProperties
                    ? UserAttributeLogic.LoadBIMReviewExportPropertiesFile(modelFolder)
                    : UserAttributeLogic.LoadBIMReviewExportAttributesFile(modelFolder);
            }
            catch (Exception ex)
            {
                MessageBox.Show(mFilePath + Environment.NewLine + ex.Message, Text);
                return;
            }

            foreach (var definition in definitions)
            {
                // A data type the combo box does not offer is shown blank.
                string dataType = Array.IndexOf(DataTypes, definition.Value.Item2) >= 0 ? definition.Value.Item2 : null;
                mAttributesGridView.Rows.Add(definition.Key, definition.Value.Item1, dataType);
            }
            mOKButton.Enabled = true;
        }

        private void AttributesGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells[mDataTypeColumn.Index].Value = DataTypes[0];
        }

        /// <summary>
        /// Writes the rows to the file and closes the dialog. Blank rows are left out; a row with
        /// only one of key and display name, or a key given twice, keeps the dialog open.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            mAttributesGridView.EndEdit();

            XElement root = new XElement(Path.GetFileNameWithoutExtension(mFilePath));
            HashSet<string> keys = new HashSet<string>();
            foreach (DataGridViewRow row in mAttributesGridView.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string key = CellText(row, mKeyColumn);
                string displayName = CellText(row, mDisplayNameColumn);
                string dataType = CellText(row, mDataTypeColumn);
                if (dataType.Length == 0)
                {
                    // Mono's grid raises no DefaultValuesNeeded: a row whose type was not chosen takes the default.
                    dataType = DataTypes[0];
                }
                if (key.Length == 0 && displayName.Length == 0)
                {
                    continue;
                }
                if (key.Length == 0 || displayName.Length == 0)
                {
                    MessageBox.Show("Each row needs both \"" + mKeyColumn.HeaderText + "\" and \"" + mDisplayNameColumn.HeaderText + "\".", Text);
                    return;
                }
                if (!keys.Add(key))
                {
                    MessageBox.Show("\"" + key + "\" is listed more than once.", Text);
                    return;
                }

                root.Add(new XElement("Attribute", new XAttribute("Key", key), new XAttribute("DisplayName", displayName), new XAttribute("DataType", dataType)));
            }

            root.Save(mFilePath);
            DialogResult = DialogResult.OK;
        }

        private static string CellText(DataGridViewRow row, DataGridViewColumn column)
        {
            object value = row.Cells[column.Index].Value;
            return value == null ? string.Empty : value.ToString().Trim();
        }
    }
}
