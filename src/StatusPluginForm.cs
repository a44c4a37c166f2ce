/*
 * A Tekla plugin dialog that collects no input from the user. As soon as it loads, it calls Apply,
 * then Modify, and then closes itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Plugins;

namespace BIMReview
{
    public class StatusPluginForm : Tekla.Structures.Dialog.PluginFormBase
    {
        private IContainer components = null;

        public StatusPluginForm()
        {
            InitializeComponent();
            
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Apply comes before Modify, after the base load has run, and the form then closes at
            // once, so the user never edits anything in it.
            this.Apply();
            this.Modify();
            this.Close();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusPluginForm));
            this.SuspendLayout();
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.structuresExtender.SetBindPropertyName(this, null);
            this.ClientSize = new System.Drawing.Size(251, 84);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StatusPluginForm";
            this.Text = "Status Plugin Form";
            this.ResumeLayout(false);
        }
    }
}
