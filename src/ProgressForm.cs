/*
 * A small topmost progress window whose bar, description and percentage label are driven by
 * UpdateProgress.
 */
using System.Windows.Forms;

namespace BIMReview
{
    public partial class ProgressForm : Form
    {
        public ProgressForm()
        {
            InitializeComponent();
        }

        public ProgressForm(string descriptionText) : this()
        {
            mDescriptionLabel.Text = descriptionText;
        }

        /// <summary>
        /// With a description, value sets the bar directly and replaces the label text. Without
        /// one, value is an increment clamped at 100, so adding 10 at 95 adds 5. DoEvents lets the
        /// window repaint while the caller keeps the UI thread busy.
        /// </summary>
        public void
        UpdateProgress(int value, string progressDescription = "")
        {
            if (progressDescription != "")
            {
                Application.DoEvents();
                mProgressBar.Value = value;
                Application.DoEvents();
                mDescriptionLabel.Text = progressDescription;
                Application.DoEvents();
            }
            else
            {
                // Don't let progress go past 100%
                if (mProgressBar.Value + value > 100)
                {
                    value -= ((mProgressBar.Value + value) - 100);
                }

                mProgressBar.Value += value;
            }

            Application.DoEvents();
            lblPercentage.Text = mProgressBar.Value.ToString() + "% Complete";
            Application.DoEvents();
            this.Refresh();
        }
    }
}
