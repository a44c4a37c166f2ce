using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BIMReview
{
    partial class NutMaterialForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NutMaterialForm));
            this.mOkButton = new System.Windows.Forms.Button();
            this.mSaveButton = new System.Windows.Forms.Button();
            this.mNutMaterialGridView = new System.Windows.Forms.DataGridView();
            this.mNutTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mMaterialColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.mWasherMaterialColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.mNutMaterialGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkButton.Location = new System.Drawing.Point(304, 346);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.TabIndex = 0;
            this.mOkButton.Text = "OK";
            this.mOkButton.UseVisualStyleBackColor = true;
            this.mOkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // mSaveButton
            // 
            this.mSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mSaveButton.Location = new System.Drawing.Point(223, 346);
            this.mSaveButton.Name = "mSaveButton";
            this.mSaveButton.Size = new System.Drawing.Size(75, 23);
            this.mSaveButton.TabIndex = 1;
            this.mSaveButton.Text = "Save";
            this.mSaveButton.UseVisualStyleBackColor = true;
            this.mSaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // mNutMaterialGridView
            // 
            this.mNutMaterialGridView.AllowUserToAddRows = false;
            this.mNutMaterialGridView.AllowUserToDeleteRows = false;
            this.mNutMaterialGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mNutMaterialGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mNutMaterialGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.mNutTypeColumn,
            this.mMaterialColumn,
            this.mWasherMaterialColumn});
            this.mNutMaterialGridView.Location = new System.Drawing.Point(12, 12);
            this.mNutMaterialGridView.Name = "mNutMaterialGridView";
            this.mNutMaterialGridView.Size = new System.Drawing.Size(367, 328);
            this.mNutMaterialGridView.TabIndex = 2;
            this.mNutMaterialGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.NutMaterialGridView_EditingControlShowing);
            this.mNutMaterialGridView.Validating += new System.ComponentModel.CancelEventHandler(this.NutMaterialGridView_Validating);
            // 
            // mNutTypeColumn
            // 
            this.mNutTypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.mNutTypeColumn.HeaderText = "Bolt Standard";
            this.mNutTypeColumn.Name = "mNutTypeColumn";
            // 
            // mMaterialColumn
            // 
            this.mMaterialColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.mMaterialColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.mMaterialColumn.HeaderText = "Nut Material";
            this.mMaterialColumn.Name = "mMaterialColumn";
            this.mMaterialColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // mWasherMaterialColumn
            // 
            this.mWasherMaterialColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.mWasherMaterialColumn.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.mWasherMaterialColumn.HeaderText = "Washer Material";
            this.mWasherMaterialColumn.Name = "mWasherMaterialColumn";
            this.mWasherMaterialColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // NutMaterialForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(391, 381);
            this.Controls.Add(this.mNutMaterialGridView);
            this.Controls.Add(this.mSaveButton);
            this.Controls.Add(this.mOkButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(360, 420);
            this.Name = "NutMaterialForm";
            this.Text = "Nut Material Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.mNutMaterialGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button mOkButton;
        private System.Windows.Forms.Button mSaveButton;
        private System.Windows.Forms.DataGridView mNutMaterialGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn mNutTypeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn mMaterialColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn mWasherMaterialColumn;
    }
}
