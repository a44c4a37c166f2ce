/*
 * Shows model validation errors in a topmost dialog and mirrors grid row selection into the Tekla
 * model selection. Loading the form, or pressing Revalidate, hides it, shows a splash screen and
 * runs Validator.ValidateModel. CheckIfErrorsExist then either binds the first result table to the
 * grid and shows the form, or reports success and closes with DialogResult.OK. The
 * mIsSelectionAllowed flag is off while validating and binding and after closing. It is turned on
 * only once the grid is shown with nothing selected, so selection events raised by binding do not
 * reach the model.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Tekla.Structures.Model;

namespace BIMReview.Validation
{
    public partial class BRIVORIXValidationResult : Form
    {
        private Button mCopyButton;
        /// <summary>
        /// Set once by the constructor; picks the Continue button's label and whether Continue
        /// closes with Cancel or with the button's own OK result.
        /// </summary>
        private bool mIsDuringExport
        {
            get;
            set;
        }
        public DataSet ValidationErrorsSet
        {
            get;
            set;
        }
        /// <summary>
        /// Gate for dGrid_SelectionChanged: while false, grid selection changes are not sent to the
        /// model.
        /// </summary>
        private bool mIsSelectionAllowed
        {
            get;
            set;
        }

        private Button btnContinue;
        public DataGridView dGrid;
        private Button btnCancel;
        private Button btnRevalidate;

        public BRIVORIXValidationResult(bool IsDuringExport)
        {
            InitializeComponent();
            mIsSelectionAllowed = false;
            mIsDuringExport = IsDuringExport;
            btnContinue.Text = IsDuringExport ? "Continue" : "OK";
        }


        private void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }
        /// <summary>
        /// Collects the hidden Identifier cell of each selected row, resolves each one in the open
        /// model, keeps only parts and assemblies and selects them in the Tekla UI. Returns without
        /// change when no model connection exists, and any exception is swallowed by the empty
        /// catch.
        /// </summary>
        private void dGrid_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (mIsSelectionAllowed)
                {
                    Model m = new Model();
                    if (!m.GetConnectionStatus())
                        return;

                    ModelObjectSelector selector = m.GetModelObjectSelector();

                    System.Collections.ArrayList slist = new System.Collections.ArrayList();
                    foreach (DataGridViewRow item in dGrid.SelectedRows)
                    {
                        // Rules put part.Identifier or assembly.Identifier in this column, which
                        // is hidden in the grid but kept for this lookup.
                        slist.Add((Tekla.Structures.Identifier)item.Cells["Identifier"].Value);
                    }

                    System.Collections.ArrayList objlist = new System.Collections.ArrayList();

                    for (int idx = 0; idx < slist.Count; idx++)
                    {
                        ModelObject obj = m.SelectModelObject((Tekla.Structures.Identifier)slist[idx]);
                        // Objects of any other type, and a null result, are left out of the
                        // selection.
                        if ((obj is Assembly) == true || (obj is Part) == true)
                        {
                            objlist.Add(obj);
                        }
                    }

                    Tekla.Structures.Model.UI.ModelObjectSelector MS = new Tekla.Structures.Model.UI.ModelObjectSelector();
                    MS.Select(objlist);
                    m.CommitChanges();
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnRevalidate_Click(object sender, EventArgs e)
        {
            InitValidate();
        }

        /// <summary>
        /// Validation runs synchronously on the UI thread; the splash screen is visible only while
        /// DoValidate runs and is disposed when the using block ends.
        /// </summary>
        private async void InitValidate()
        {
            Hide();
            using (splashscreen SplashScrn = new splashscreen("Validating..."))
            {
                SplashScrn.Show();
                DoValidate();
            }
        }

        private void BRIVORIXValidationResult_Load(object sender, EventArgs e)
        {
            InitValidate();
        }

        private void DoValidate()
        {
            try
            {
                this.Hide();
                // Turned off before the grid is rebound so that SelectionChanged events raised by
                // the new data do not select objects in the model.
                mIsSelectionAllowed = false;
                using (Validator v = new Validator())
                {
                    // Replaces the previous result set; the Validator is disposed once the result
                    // has been handled.
                    ValidationErrorsSet = v.ValidateModel();
                    CheckIfErrorsExist();
                }
                
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void CheckIfErrorsExist()
        {
            Cursor.Current = Cursors.Default;
            Application.DoEvents();
            // Only the first table is read; a null set or an empty first table counts as a
            // successful validation.
            if (ValidationErrorsSet!=null && ValidationErrorsSet.Tables[0].Rows.Count > 0)
            {
                dGrid.DataSource = ValidationErrorsSet.Tables[0];

                // Description fills the remaining width; Identifier stays bound but hidden because
                // dGrid_SelectionChanged reads it.
                dGrid.Columns["Description"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dGrid.Columns["Identifier"].Visible = false;

                foreach (DataGridViewColumn item in dGrid.Columns)
                {
                    item.SortMode = DataGridViewColumnSortMode.Automatic;
                }

                // The form is shown before the selection is cleared, and the flag is set last, so
                // that clearing the grid's default current cell does not reach the model.
                Show();
                BringToFront();
                dGrid.CurrentCell = null;
                dGrid.ClearSelection();

                mIsSelectionAllowed = true;
            }
            else
            {
                Hide();
                MessageBox.Show("Validation Successsful. No Errors Found", "BRIVORIX Validation");

                // Setting OK before Close lets a caller that showed the form modally treat a clean
                // model as success.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            // btnContinue carries DialogResult.OK from the designer, so during an export it closes
            // with OK; otherwise the button reads OK but the form closes with Cancel.
            if (!mIsDuringExport) DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BRIVORIXValidationResult_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops selection forwarding while the form is closing.
            mIsSelectionAllowed = false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRIVORIXValidationResult));
            mCopyButton = new System.Windows.Forms.Button();
            btnContinue = new System.Windows.Forms.Button();
            dGrid = new System.Windows.Forms.DataGridView();
            btnCancel = new System.Windows.Forms.Button();
            btnRevalidate = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(dGrid)).BeginInit();
            SuspendLayout();
            // 
            // mCopyButton
            // 
            mCopyButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            mCopyButton.Location = new System.Drawing.Point(12, 354);
            mCopyButton.Name = "mCopyButton";
            mCopyButton.Size = new System.Drawing.Size(105, 23);
            mCopyButton.TabIndex = 2;
            mCopyButton.Text = "Export to Excel";
            mCopyButton.UseVisualStyleBackColor = true;
            mCopyButton.Click += new System.EventHandler(mCopyButton_Click);
            // 
            // btnContinue
            // 
            btnContinue.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnContinue.Location = new System.Drawing.Point(647, 354);
            btnContinue.Name = "btnContinue";
            btnContinue.Size = new System.Drawing.Size(75, 23);
            btnContinue.TabIndex = 3;
            btnContinue.Text = "Continue";
            btnContinue.UseVisualStyleBackColor = true;
            btnContinue.Click += new System.EventHandler(btnContinue_Click);
            // 
            // dGrid
            // 
            dGrid.AllowUserToAddRows = false;
            dGrid.AllowUserToDeleteRows = false;
            dGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            dGrid.Location = new System.Drawing.Point(12, 12);
            dGrid.Name = "dGrid";
            dGrid.Size = new System.Drawing.Size(782, 332);
            dGrid.TabIndex = 1;
            dGrid.SelectionChanged += new System.EventHandler(dGrid_SelectionChanged);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(728, 354);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnRevalidate
            // 
            btnRevalidate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnRevalidate.Location = new System.Drawing.Point(353, 354);
            btnRevalidate.Name = "btnRevalidate";
            btnRevalidate.Size = new System.Drawing.Size(75, 23);
            btnRevalidate.TabIndex = 9;
            btnRevalidate.Text = "Revalidate";
            btnRevalidate.UseVisualStyleBackColor = true;
            btnRevalidate.Click += new System.EventHandler(btnRevalidate_Click);
            // 
            // BRIVORIXValidationResult
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(806, 385);
            Controls.Add(btnRevalidate);
            Controls.Add(btnCancel);
            Controls.Add(dGrid);
            Controls.Add(mCopyButton);
            Controls.Add(btnContinue);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MaximumSize = new System.Drawing.Size(900, 600);
            Name = "BRIVORIXValidationResult";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "BRIVORIX Validation Results";
            TopMost = true;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(BRIVORIXValidationResult_FormClosing);
            Load += new EventHandler(BRIVORIXValidationResult_Load);
            ((System.ComponentModel.ISupportInitialize)(dGrid)).EndInit();
            ResumeLayout(false);
        }
    }
}
