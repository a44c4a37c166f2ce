namespace BIMReview
{
    partial class BoltSetForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BoltSetForm));
            this.mBoltSetGridView = new System.Windows.Forms.DataGridView();
            this.mSetNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mBoltTypeNameColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.mWasherTypeNameColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.mNutTypeNameColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mSaveButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.mBoltSetGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mBoltSetGridView
            // 
            this.mBoltSetGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mBoltSetGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mBoltSetGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.mSetNameColumn,
            this.mBoltTypeNameColumn,
            this.mWasherTypeNameColumn,
            this.mNutTypeNameColumn});
            this.mBoltSetGridView.Location = new System.Drawing.Point(12, 12);
            this.mBoltSetGridView.Name = "mBoltSetGridView";
            this.mBoltSetGridView.RowHeadersWidth = 22;
            this.mBoltSetGridView.Size = new System.Drawing.Size(680, 208);
            this.mBoltSetGridView.TabIndex = 0;
            // 
            // mSetNameColumn
            // 
            this.mSetNameColumn.HeaderText = "Set Name";
            this.mSetNameColumn.Name = "mSetNameColumn";
            this.mSetNameColumn.Width = 130;
            // 
            // mBoltTypeNameColumn
            // 
            this.mBoltTypeNameColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.mBoltTypeNameColumn.HeaderText = "Bolt Type";
            this.mBoltTypeNameColumn.Name = "mBoltTypeNameColumn";
            this.mBoltTypeNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.mBoltTypeNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.mBoltTypeNameColumn.Width = 175;
            // 
            // mWasherTypeNameColumn
            // 
            this.mWasherTypeNameColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.mWasherTypeNameColumn.HeaderText = "Washer Type";
            this.mWasherTypeNameColumn.Name = "mWasherTypeNameColumn";
            this.mWasherTypeNameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.mWasherTypeNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.mWasherTypeNameColumn.Width = 175;
            // 
            // mNutTypeNameColumn
            // 
            this.mNutTypeNameColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.mNutTypeNameColumn.HeaderText = "Nut Type";
            this.mNutTypeNameColumn.Name = "mNutTypeNameColumn";
            this.mNutTypeNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.mNutTypeNameColumn.Width = 175;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.Location = new System.Drawing.Point(617, 226);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 1;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // mSaveButton
            // 
            this.mSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mSaveButton.Location = new System.Drawing.Point(536, 226);
            this.mSaveButton.Name = "mSaveButton";
            this.mSaveButton.Size = new System.Drawing.Size(75, 23);
            this.mSaveButton.TabIndex = 2;
            this.mSaveButton.Text = "Save";
            this.mSaveButton.UseVisualStyleBackColor = true;
            this.mSaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // BoltSetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 261);
            this.Controls.Add(this.mSaveButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mBoltSetGridView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(720, 300);
            this.Name = "BoltSetForm";
            this.Text = "Bolt Sets";
            ((System.ComponentModel.ISupportInitialize)(this.mBoltSetGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView mBoltSetGridView;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mSaveButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn mSetNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn mBoltTypeNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn mWasherTypeNameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn mNutTypeNameColumn;
    }
}
