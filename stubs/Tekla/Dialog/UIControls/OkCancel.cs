// Stand-in for the Tekla Structures Open API dialog controls: the OK and Cancel buttons of a plug-in dialog.
using System;
using System.Windows.Forms;

namespace Tekla.Structures.Dialog.UIControls
{
    public class OkCancel : UserControl
    {
        public OkCancel()
        {
            var okButton = new Button { Text = "OK", Dock = DockStyle.Left };
            var cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Right };
            okButton.Click += (sender, e) => OkClicked?.Invoke(this, e);
            cancelButton.Click += (sender, e) => CancelClicked?.Invoke(this, e);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
        }

        public event EventHandler OkClicked;

        public event EventHandler CancelClicked;
    }
}
