/*
 * Plugin dialog that calls Apply and then Modify as soon as it loads, then closes itself, so no
 * values are edited by hand.
 */
using System;
using System.Windows.Forms;

using Tekla.Structures.Plugins;
using Tekla.Structures.Dialog;

namespace BIMReview
{
    public partial class EnquirePluginForm : PluginFormBase
    {
        public EnquirePluginForm()
        {
            this.InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Apply();
            Modify();
            Close();
        }
    }
}
