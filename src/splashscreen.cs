using System;
using System.Drawing;
using System.Windows.Forms;

namespace BIMReview
{
    /// <summary>
    /// A small borderless window with a message, shown while a long task runs.
    /// </summary>
    internal class splashscreen : Form
    {
        /// <summary>
        /// Makes the window with the message; Show displays it and Dispose removes it.
        /// </summary>
        public splashscreen(string message)
        {
            Controls.Add(new Label
            {
                Text = message,
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                BorderStyle = BorderStyle.FixedSingle
            });
            ClientSize = new Size(240, 80);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// The task runs on the same thread right after Show, so the window paints itself at once.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Refresh();
            }
        }
    }
}
