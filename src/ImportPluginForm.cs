/*
 * Plugin dialog that edits one attribute, input_file_path, through a text box filled by typing or
 * by a file browser limited to .bswx files. A check box bound to the same attribute acts as its
 * filter flag. OK applies the values, modifies, then closes, while Help opens a compiled help file
 * beside the plugin assembly.
 */
namespace BIMReview
{
    using System;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using Tekla.Structures.Dialog;
    using Tekla.Structures.Dialog.UIControls;

    /// <summary>
    /// Main form for import plugin
    /// </summary>
    public class ImportPluginForm : PluginFormBase
    {
        private OkCancel mControlButtons;

        /// <summary>
        /// The help file is looked up in the folder of the running assembly and opened at topic id
        /// 2; marking the event handled stops the default help handling.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            string file_path = null;

            // Get location of executing file
            file_path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);


            // Add help file name path
            file_path = System.IO.Path.Combine(file_path, "BIMReviewPluginHelp.chm");

            Help.ShowHelp(this, file_path, HelpNavigator.TopicId, "2");

            hevent.Handled = true;
        }

        private SaveLoad mTemplateButtons;

        /// <summary>
        /// Initializes a new instance of the ImportPluginForm class.
        /// </summary>
        public ImportPluginForm()
        {
            this.InitializeComponent();

            // The caption set in the designer is replaced at run time by the localised resource
            // string.
            mInputFileCheckBox.Text = BIMReviewStrings.InputFilePathCaption;
        }

        /// <summary>
        /// Event handler with OK button.
        /// </summary>
        /// <param name="sender">Control sender</param>
        /// <param name="e">Not in use.</param>
        private void ControlsButtons_OkClicked(object sender, EventArgs e)
        { 
            // Values are applied before Modify so that the modification uses the current dialog
            // contents.
            this.Apply();
            this.Modify();
            this.Close();
        }

        /// <summary>
        /// Event handler for Cancel button.
        /// </summary>
        private void ControlsButtons_CancelClicked(object sender, EventArgs e)
        {
            this.Close();
        }

        private CheckBox mInputFileCheckBox;
        private TextBox mInputFileTextBox;
        private Button mBrowseButton;
        private System.ComponentModel.IContainer components = null;

        private void BrowseButton_Click(object sender, System.EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "BIM-Review file (*.bswx)|*.bswx";

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // SetAttributeValue is used rather than setting Text directly so the bound
                    // attribute registers the change.
                    this.SetAttributeValue(mInputFileTextBox, openFileDialog.FileName);
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPluginForm));
            this.mControlButtons = new OkCancel();
            this.mTemplateButtons = new SaveLoad();
            this.mInputFileCheckBox = new CheckBox();
            this.mInputFileTextBox = new TextBox();
            this.mBrowseButton = new Button();
            this.SuspendLayout();
            // 
            // mControlButtons
            // 
            this.structuresExtender.SetAttributeName(this.mControlButtons, null);
            this.structuresExtender.SetAttributeTypeName(this.mControlButtons, null);
            this.structuresExtender.SetBindPropertyName(this.mControlButtons, null);
            this.mControlButtons.Dock = DockStyle.Bottom;
            this.mControlButtons.Location = new Point(0, 84);
            this.mControlButtons.Name = "mControlButtons";
            this.mControlButtons.Size = new Size(484, 30);
            this.mControlButtons.TabIndex = 0;
            this.mControlButtons.OkClicked += new EventHandler(this.ControlsButtons_OkClicked);
            this.mControlButtons.CancelClicked += new EventHandler(this.ControlsButtons_CancelClicked);
            // 
            // mTemplateButtons
            // 
            this.structuresExtender.SetAttributeName(this.mTemplateButtons, null);
            this.structuresExtender.SetAttributeTypeName(this.mTemplateButtons, null);
            this.mTemplateButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.structuresExtender.SetBindPropertyName(this.mTemplateButtons, null);
            this.mTemplateButtons.Dock = DockStyle.Top;
            this.mTemplateButtons.HelpFileType = SaveLoad.HelpFileTypeEnum.General;
            this.mTemplateButtons.HelpKeyword = "";
            this.mTemplateButtons.HelpUrl = "";
            this.mTemplateButtons.Location = new Point(0, 0);
            this.mTemplateButtons.Name = "mTemplateButtons";
            this.mTemplateButtons.SaveAsText = "";
            this.mTemplateButtons.Size = new Size(484, 43);
            this.mTemplateButtons.TabIndex = 1;
            this.mTemplateButtons.UserDefinedHelpFilePath = null;
            // 
            // mInputFileCheckBox
            // 
            this.structuresExtender.SetAttributeName(this.mInputFileCheckBox, "input_file_path");
            this.structuresExtender.SetAttributeTypeName(this.mInputFileCheckBox, "Boolean");
            this.structuresExtender.SetBindPropertyName(this.mInputFileCheckBox, "Checked");
            this.mInputFileCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            this.mInputFileCheckBox.Checked = true;
            this.mInputFileCheckBox.CheckState = CheckState.Checked;
            this.structuresExtender.SetIsFilter(this.mInputFileCheckBox, true);
            this.mInputFileCheckBox.Location = new Point(12, 49);
            this.mInputFileCheckBox.Name = "mInputFileCheckBox";
            this.mInputFileCheckBox.Size = new Size(190, 20);
            this.mInputFileCheckBox.TabIndex = 2;
            this.mInputFileCheckBox.Text = "Input file path";
            this.mInputFileCheckBox.UseVisualStyleBackColor = true;
            // 
            // mInputFileTextBox
            // 
            this.mInputFileTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.structuresExtender.SetAttributeName(this.mInputFileTextBox, "input_file_path");
            this.structuresExtender.SetAttributeTypeName(this.mInputFileTextBox, "String");
            this.structuresExtender.SetBindPropertyName(this.mInputFileTextBox, "Text");
            this.mInputFileTextBox.Location = new Point(208, 49);
            this.mInputFileTextBox.Name = "mInputFileTextBox";
            this.mInputFileTextBox.Size = new Size(232, 20);
            this.mInputFileTextBox.TabIndex = 3;
            // 
            // mBrowseButton
            // 
            this.structuresExtender.SetAttributeName(this.mBrowseButton, null);
            this.structuresExtender.SetAttributeTypeName(this.mBrowseButton, null);
            this.mBrowseButton.AutoEllipsis = true;
            this.structuresExtender.SetBindPropertyName(this.mBrowseButton, null);
            this.mBrowseButton.Location = new Point(446, 49);
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.Size = new Size(26, 20);
            this.mBrowseButton.TabIndex = 4;
            this.mBrowseButton.Text = "...";
            this.mBrowseButton.UseVisualStyleBackColor = true;
            this.mBrowseButton.Click += new EventHandler(this.BrowseButton_Click);
            // 
            // ImportPluginForm
            // 
            this.structuresExtender.SetAttributeName(this, null);
            this.structuresExtender.SetAttributeTypeName(this, null);
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.structuresExtender.SetBindPropertyName(this, null);
            this.ClientSize = new Size(484, 114);
            this.Controls.Add(this.mBrowseButton);
            this.Controls.Add(this.mInputFileTextBox);
            this.Controls.Add(this.mInputFileCheckBox);
            this.Controls.Add(this.mTemplateButtons);
            this.Controls.Add(this.mControlButtons);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "ImportPluginForm";
            this.Text = "BIMREVIEW Import Plugin";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
