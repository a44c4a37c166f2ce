namespace BIMReview
{
    partial class ApplicationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationForm));
            this.mGroupComboBox = new System.Windows.Forms.ComboBox();
            this.mAttributeComboBox = new System.Windows.Forms.ComboBox();
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.mValuesListView = new System.Windows.Forms.ListView();
            this.mNameColumn = new System.Windows.Forms.ColumnHeader();
            this.mValueColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // mGroupComboBox
            // 
            this.mGroupComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.mGroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mGroupComboBox.Name = "mGroupComboBox";
            this.mGroupComboBox.TabIndex = 0;
            this.mGroupComboBox.SelectedIndexChanged += new System.EventHandler(this.GroupComboBox_SelectedIndexChanged);
            // 
            // mAttributeComboBox
            // 
            this.mAttributeComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.mAttributeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mAttributeComboBox.Name = "mAttributeComboBox";
            this.mAttributeComboBox.TabIndex = 1;
            this.mAttributeComboBox.SelectedIndexChanged += new System.EventHandler(this.AttributeComboBox_SelectedIndexChanged);
            // 
            // mMessageLabel
            // 
            this.mMessageLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mMessageLabel.Name = "mMessageLabel";
            this.mMessageLabel.Size = new System.Drawing.Size(384, 20);
            this.mMessageLabel.TabIndex = 2;
            // 
            // mValuesListView
            // 
            this.mValuesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mNameColumn,
            this.mValueColumn});
            this.mValuesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mValuesListView.FullRowSelect = true;
            this.mValuesListView.Name = "mValuesListView";
            this.mValuesListView.TabIndex = 3;
            this.mValuesListView.View = System.Windows.Forms.View.Details;
            // 
            // mNameColumn
            // 
            this.mNameColumn.Text = "Attribute";
            this.mNameColumn.Width = 200;
            // 
            // mValueColumn
            // 
            this.mValueColumn.Text = "Value";
            this.mValueColumn.Width = 160;
            // 
            // ApplicationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 421);
            this.Controls.Add(this.mValuesListView);
            this.Controls.Add(this.mMessageLabel);
            this.Controls.Add(this.mAttributeComboBox);
            this.Controls.Add(this.mGroupComboBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ApplicationForm";
            this.Text = "BRIVORIX Status";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox mGroupComboBox;
        private System.Windows.Forms.ComboBox mAttributeComboBox;
        private System.Windows.Forms.Label mMessageLabel;
        private System.Windows.Forms.ListView mValuesListView;
        private System.Windows.Forms.ColumnHeader mNameColumn;
        private System.Windows.Forms.ColumnHeader mValueColumn;
    }
}
