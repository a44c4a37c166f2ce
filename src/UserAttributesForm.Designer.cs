namespace BIMReview
{
    partial class UserAttributesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserAttributesForm));
            this.mAttributesGridView = new System.Windows.Forms.DataGridView();
            this.mKeyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mDisplayNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mDataTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.mAttributesGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mAttributesGridView
            // 
            this.mAttributesGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mAttributesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mAttributesGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.mKeyColumn,
            this.mDisplayNameColumn,
            this.mDataTypeColumn});
            this.mAttributesGridView.Location = new System.Drawing.Point(12, 12);
            this.mAttributesGridView.Name = "mAttributesGridView";
            this.mAttributesGridView.RowHeadersWidth = 22;
            this.mAttributesGridView.Size = new System.Drawing.Size(520, 238);
            this.mAttributesGridView.TabIndex = 0;
            this.mAttributesGridView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.AttributesGridView_DefaultValuesNeeded);
            // 
            // mKeyColumn
            // 
            this.mKeyColumn.HeaderText = "User attribute";
            this.mKeyColumn.Name = "mKeyColumn";
            this.mKeyColumn.Width = 190;
            // 
            // mDisplayNameColumn
            // 
            this.mDisplayNameColumn.HeaderText = "Display Name";
            this.mDisplayNameColumn.Name = "mDisplayNameColumn";
            this.mDisplayNameColumn.Width = 190;
            // 
            // mDataTypeColumn
            // 
            this.mDataTypeColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.mDataTypeColumn.HeaderText = "Data Type";
            this.mDataTypeColumn.Items.AddRange(new object[] {
            "Text",
            "Integer",
            "Decimal",
            "Date"});
            this.mDataTypeColumn.Name = "mDataTypeColumn";
            this.mDataTypeColumn.Width = 95;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.Location = new System.Drawing.Point(376, 256);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 1;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(457, 256);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 2;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // UserAttributesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(544, 291);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mAttributesGridView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "UserAttributesForm";
            this.Text = "User-defined Attributes";
            ((System.ComponentModel.ISupportInitialize)(this.mAttributesGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView mAttributesGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn mKeyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mDisplayNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn mDataTypeColumn;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
    }
}
