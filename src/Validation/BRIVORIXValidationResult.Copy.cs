using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace BIMReview.Validation
{
    public partial class BRIVORIXValidationResult
    {
        /// <summary>
        /// "Export to Excel": writes the grid's visible columns and its rows, as shown, to a CSV file
        /// the user picks, which a spreadsheet opens.
        /// </summary>
        private void mCopyButton_Click(object sender, EventArgs e)
        {
            using (var fileDialog = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv", DefaultExt = "csv", FileName = "ValidationResults.csv" })
            {
                if (fileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                var columns = dGrid.Columns.Cast<DataGridViewColumn>().Where(column => column.Visible).OrderBy(column => column.DisplayIndex).ToList();
                var text = new StringBuilder();
                text.AppendLine(string.Join(",", columns.Select(column => CsvField(column.HeaderText))));
                foreach (DataGridViewRow row in dGrid.Rows)
                {
                    text.AppendLine(string.Join(",", columns.Select(column => CsvField(Convert.ToString(row.Cells[column.Index].Value)))));
                }
                File.WriteAllText(fileDialog.FileName, text.ToString(), Encoding.UTF8);
            }
        }

        /// <summary>
        /// The value as a CSV field: quoted, with quotes doubled, when it holds a comma, quote or line break.
        /// </summary>
        private static string CsvField(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
