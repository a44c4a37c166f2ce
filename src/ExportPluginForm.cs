/*
 * Builds and runs the settings dialog of a model plugin that exports to a bswx file, with options
 * spread over five tabs. Each option uses two controls that share one attribute name through
 * structuresExtender: a left-hand filter checkbox bound to Checked, and a right-hand value control
 * typed as Integer or String. OnLoad seeds the defaults with SetAttributeValue, and the
 * CheckedChanged handlers keep dependent options consistent. OK runs Apply, then Modify, then
 * Close. The output browse dialog also sets the static BIMReviewExport.BIMReviewFileVersion.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Drawing;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

using TSMU = Tekla.Structures.Model.UI;
using TSM = Tekla.Structures.Model;
using DR = Tekla.Structures.Drawing;
#endregion

namespace BIMReview
{
	/// <summary>
	/// Plugin dialog whose controls are bound by attribute name through the structuresExtender
	/// calls made in InitializeComponent.
	/// </summary>
	public class ExportPluginForm : PluginFormBase
	{
		private SaveLoad mTemplateControls;
		private CheckBox mOutputPathCheckbox;
		private TextBox mOutputPathTextBox;
		private Button mOutputBrowseButton;
		private OkCancel mControlButtons;
		private Button mToggleButton;
		private CheckBox mAttachCamCheckBox;
		private CheckBox mAttachCamOptionCheckBox;
		private CheckBox mCamFileFolderCheckBox;
		private TextBox mCamFolderTextBox;
		private Button mBrowseCamButton;
		private CheckBox mAttachGanttChartsCheckBox;
		private CheckBox mAttachGanttChartsOptionCheckBox;
		private Button mUserAttributesButton;
		private TabControl mTabControl;
		private TabPage mParametersPage;
		private TabPage mProfileNamingPage;
		private CheckBox mPlateProfilesUSStyleOptionCheckBox;
		private CheckBox mPlateProfilesUSStyleCheckBox;
		private TextBox mPlateProfilePrefixesTextBox;
		private CheckBox mPlateProfilePrefixesCheckBox;
		private CheckBox mNewPlateProfilePrefixCheckBox;
		private TextBox mNewPlateProfileTextBox;
		private Button mReportPropertiesButton;
		private ToolTip mToolTip;
		private TabPage mModelPage;
		private CheckBox mSplitBoltsOptionCheckBox;
		private CheckBox mSplitBoltsCheckBox;
		private Button mDefineBoltSetButton;
		private ComboBox mReplacementCharOptionComboBox;
		private CheckBox mReplaceInvalidProfileCharsCheckBox;
		private CheckBox mReplacementCharCheckBox;
		private CheckBox mReplaceInvalidProfileCharsOptionCheckBox;
		private TabPage mSelectionPage;
		private CheckBox mExcludeCutsCheckBox;
		private CheckBox mExcludeWeldsCheckBox;
		private CheckBox mExcludeCutsOptionCheckBox;
		private CheckBox mExcludeHolesCheckBox;
		private CheckBox mExcludeWeldsOptionCheckBox;
		private CheckBox mExcludeBoltsCheckBox;
		private CheckBox mExcludeHolesOptionCheckBox;
		private CheckBox mCompleteAssembliesCheckBox;
		private CheckBox mExcludeBoltsOptionCheckBox;
		private CheckBox mSelectedOnlyCheckBox;
		private CheckBox mCompleteAssembliesOptionCheckBox;
		private CheckBox mSelectedOnlyOptionCheckBox;
		private Button mNutMaterialsButton;
		private TabPage mDrawingsPage;
		private Button mBrowseDrawingButton;
		private TextBox mDrawingFolderTextBox;
		private CheckBox mIncludeGACheckBox;
		private CheckBox mDrawingFolderCheckBox;
		private CheckBox mAttachDrawingCheckBox;
		private CheckBox mIncludeGAOptionCheckBox;
		private CheckBox mAttachDrawingOptionCheckBox;
		private CheckBox mIncludeMultiCheckBox;
		private CheckBox mIncludeMultiOptionCheckBox;
		private ComboBox mDrawingExtensionOptionComboBox;
		private CheckBox mDrawingExtensionCheckBox;
		private CheckBox mObjectsInAssemblyCheckBox;
		private CheckBox mObjectsInAssemblyOptionCheckBox;
		private CheckBox mMergeGirderOptionCheckBox;
		private CheckBox mMergeGirderCheckBox;
		private CheckBox mModifyWeightOptionCheckBox;
		private CheckBox mModifyWeightCheckBox;
		private CheckBox mValidateOptionCheckbox;
		private CheckBox mValidateCheckBox;
		/// <summary>
		/// Owns mToolTip, which InitializeComponent creates with this container, so Dispose
		/// releases it along with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ExportPluginForm()
		{
			// Must run first, because every control field is null until the designer code creates
			// it.
			InitializeComponent();

			mTabControl.BackColor = mParametersPage.BackColor;

			// Replaces the designer's fixed captions with texts from BIMReviewStrings.
			mOutputPathCheckbox.Text = BIMReviewStrings.OutputFilePathCaption;
			mSelectedOnlyCheckBox.Text = BIMReviewStrings.SelectedObjectsOnlyCaption;
			mAttachDrawingCheckBox.Text = BIMReviewStrings.AttachDXFFilesCaption;
			mDrawingFolderCheckBox.Text = BIMReviewStrings.DXFFileFolderCaption;
			mAttachCamCheckBox.Text = BIMReviewStrings.AttachNCFilesCaption;
			mCamFileFolderCheckBox.Text = BIMReviewStrings.NCFileFolderCaption;
			mAttachGanttChartsCheckBox.Text = BIMReviewStrings.AttachGanttChartsCaption;

			// These controls stay bound to ValidateOnExport, and OnLoad still sets that value to
			// true, so the attribute is stored even though the user can't see or change it.
			mValidateCheckBox.Visible = false;
			mValidateOptionCheckbox.Visible = false;
		}

		/// <summary>
		/// Static, so it is shared by every instance in the process: the first form keeps the
		/// designer padding and each later form gets the tighter padding set in OnLoad.
		/// </summary>
		private static bool FirstTime = true;

		/// <summary>
		/// Enables the new-prefix box and the thickness-only option only when the prefix list has
		/// non-whitespace text; for example "PLT, FLT" enables them and "  " disables them.
		/// </summary>
		private void ToggleProfileNamingOptions()
		{
			bool lIsEnabled = (string.IsNullOrWhiteSpace(mPlateProfilePrefixesTextBox.Text) == false);

			mNewPlateProfileTextBox.Enabled = lIsEnabled;
			mPlateProfilesUSStyleOptionCheckBox.Enabled = lIsEnabled;
		}

		/// <summary>
		/// Calls base.OnLoad first, then writes the defaults through SetAttributeValue so that they
		/// go through the same binding as the stored values.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			SetAttributeValue(mSelectedOnlyOptionCheckBox, true);

			SetAttributeValue(mAttachDrawingOptionCheckBox, true);
			SetAttributeValue(mAttachCamOptionCheckBox, true);
			SetAttributeValue(mAttachGanttChartsOptionCheckBox, true);

			SetAttributeValue(mPlateProfilesUSStyleOptionCheckBox, false);
			SetAttributeValue(mSplitBoltsOptionCheckBox, false);
			SetAttributeValue(mModifyWeightOptionCheckBox, true);
			SetAttributeValue(mValidateOptionCheckbox, true);

			// Runs after the defaults are set so the enable state matches the current prefix text.
			ToggleProfileNamingOptions();

			SetAttributeValue(mCompleteAssembliesOptionCheckBox, true);
			SetAttributeValue(mObjectsInAssemblyOptionCheckBox, false);
			SetAttributeValue(mExcludeBoltsOptionCheckBox, false);
			SetAttributeValue(mExcludeHolesOptionCheckBox, false);
			SetAttributeValue(mExcludeWeldsOptionCheckBox, false);
			SetAttributeValue(mExcludeCutsOptionCheckBox, false);

			// Starts disabled because exclude-welds defaults to false, and the welds handler
			// enables cuts only while welds is checked.
			mExcludeCutsOptionCheckBox.Enabled = false;

			SetAttributeValue(mIncludeGAOptionCheckBox, true);
			SetAttributeValue(mIncludeMultiOptionCheckBox, true);


			if (!FirstTime)
			{
				this.mControlButtons.Padding = new Padding(10, 10, 10, 0);
				this.mTemplateControls.Padding = new Padding(12, 0, 12, 0);
			}

			FirstTime = false;
		}

		/// <summary>
		/// Opens topic id "1" of the .chm file located next to the executing assembly; setting
		/// Handled stops the default help handling.
		/// </summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			string path = null;
			path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

			path = System.IO.Path.Combine(path, "BIMReviewPluginHelp.chm");
			Help.ShowHelp(this, path, HelpNavigator.TopicId, "1");
			hevent.Handled = true;
		}

		/// <summary>
		/// Apply must come before Modify so that Modify works with the values just taken from the
		/// controls.
		/// </summary>
		private void ControlButtons_OkClicked(object sender, EventArgs e)
		{
			Apply();
			Modify();
			Close();
		}

		private void ToggleButton_Clicked(object sender, EventArgs e)
		{
			ToggleSelection();
		}

		private void ControlButtons_CancelClicked(object sender, EventArgs e)
		{
			Close();
		}

		#region Event Handlers

		/// <summary>
		/// Opens in the model folder. The selected filter entry decides the export file version,
		/// and the chosen path is stored relative to the model where possible.
		/// </summary>
		private void OutputBrowseButton_Click(object sender, EventArgs e)
		{

			using (SaveFileDialog lDialog = new SaveFileDialog())
			{

				Model lModel = new Model();
				ModelInfo lModelInfo = lModel.GetInfo();
				lDialog.InitialDirectory = lModelInfo.ModelPath;

				// Three filter entries that all use the bswx extension and differ only in their
				// version label.
				lDialog.Filter = string.Format("{0} V{2} (*.{1})|*.{1}|{0} V{3} (*.{1})|*.{1}|{0} V{4} (*.{1})|*.{1}", AC.Shared.StruCad.StruCadSystemStrings.StruWalkerFileCaption, "bswx",  "8.3", "8", "6");


				if (lDialog.ShowDialog() == DialogResult.OK)
				{

					// FilterIndex is 1-based: entry 1 gives 16, entry 2 gives 14, and any other
					// entry gives 4. The field is static, so the choice holds for every later
					// export in the process.
					if (lDialog.FilterIndex == 1)
					{
						BIMReviewExport.BIMReviewFileVersion = 16;
                    }
					else if (lDialog.FilterIndex == 2)
					{
						BIMReviewExport.BIMReviewFileVersion = 14;
					}
					else
					{
						BIMReviewExport.BIMReviewFileVersion = 4;
					}


                    string lFilePath = lDialog.FileName;


					// Remove the local sub-directory path if it is included
					if (Path.GetDirectoryName(lFilePath).StartsWith(lModelInfo.ModelPath))
					{
						lFilePath = lFilePath.Replace(lModelInfo.ModelPath, @".");
					}

					SetAttributeValue(mOutputPathTextBox, lFilePath);
				}
			}
		}

		/// <summary>
		/// A cancelled dialog leaves the stored folder unchanged.
		/// </summary>
		private void BrowseDrawingButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog lDialog = new FolderBrowserDialog())
			{
				if (lDialog.ShowDialog() == DialogResult.OK)
				{
					SetAttributeValue(mDrawingFolderTextBox, lDialog.SelectedPath);
				}
			}
		}

		private void BrowseCamButton_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog lDialog = new FolderBrowserDialog())
			{
				if (lDialog.ShowDialog() == DialogResult.OK)
				{
					SetAttributeValue(mCamFolderTextBox, lDialog.SelectedPath);
				}
			}
		}

		/// <summary>
		/// Both buttons open the same form; the flag is false here and true for report properties.
		/// </summary>
		private void UserAttributesButton_Click(object sender, EventArgs e)
		{

			using (UserAttributesForm ldialog = new UserAttributesForm(false))
			{
				ldialog.ShowDialog();
			}
		}

		private void ReportPropertiesButton_Click(object sender, EventArgs e)
		{
			using ( UserAttributesForm ldialog = new UserAttributesForm(true) )
			{
				ldialog.ShowDialog();
			}
		}

		/// <summary>
		/// Loading a template can change the prefix text, so the enable state is recomputed.
		/// </summary>
		private void TemplateControls_AttributesLoaded(object sender, EventArgs e)
		{
			ToggleProfileNamingOptions();
		}

		private void PlateProfilePrefixesTextBox_TextChanged(object sender, EventArgs e)
		{
			ToggleProfileNamingOptions();
		}

		private void DefineBoltSetButton_Click(object sender, EventArgs e)
		{
			using (BoltSetForm ldialog = new BoltSetForm())
			{
				ldialog.ShowDialog();
			}
		}

		/// <summary>
		/// Excluding cuts depends on excluding welds. Unchecking welds clears cuts, which fires the
		/// cuts handler and writes false, then disables the cuts box.
		/// </summary>
		private void ExcludeWeldsOptionCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			SetAttributeValue(mExcludeWeldsOptionCheckBox, mExcludeWeldsOptionCheckBox.Checked);
			if (!mExcludeWeldsOptionCheckBox.Checked) mExcludeCutsOptionCheckBox.Checked = false;
			mExcludeCutsOptionCheckBox.Enabled = mExcludeWeldsOptionCheckBox.Checked;

		}

		private void ExcludeCutsOptionCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Writes only on uncheck; a checked value reaches the attribute through the binding.
			if (!mExcludeCutsOptionCheckBox.Checked) SetAttributeValue(mExcludeCutsOptionCheckBox, false);
		}

		private void NutMaterialsButton_Click(object sender, EventArgs e)
		{
			using (NutMaterialForm ldialog = new NutMaterialForm())
			{
				ldialog.ShowDialog();
			}
		}

		/// <summary>
		/// Makes the two assembly modes mutually exclusive. Checking this one unchecks the other,
		/// whose handler writes false and, being unchecked, does not touch this one back, so the
		/// pair never loops.
		/// </summary>
		private void ObjectsInAssemblyOptionCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			SetAttributeValue(mObjectsInAssemblyOptionCheckBox, mObjectsInAssemblyOptionCheckBox.Checked);
			if (mObjectsInAssemblyOptionCheckBox.Checked) mCompleteAssembliesOptionCheckBox.Checked = false;
		}

		private void CompleteAssembliesOptionCheckBox_CheckedChanged(object sender, EventArgs e)
		{

			SetAttributeValue(mCompleteAssembliesOptionCheckBox, mCompleteAssembliesOptionCheckBox.Checked);
			if (mCompleteAssembliesOptionCheckBox.Checked) mObjectsInAssemblyOptionCheckBox.Checked = false;

		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Combo boxes bind SelectedIndex, so the stored Integer is an index. For replacement_char,
		/// 0 is "~", 1 is "-" and 2 is "_". For drawing_extension, 0 is the empty entry and 1 is
		/// PDF.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportPluginForm));
			this.mTemplateControls = new Tekla.Structures.Dialog.UIControls.SaveLoad();
			this.mOutputPathCheckbox = new System.Windows.Forms.CheckBox();
			this.mOutputPathTextBox = new System.Windows.Forms.TextBox();
			this.mOutputBrowseButton = new System.Windows.Forms.Button();
			this.mControlButtons = new Tekla.Structures.Dialog.UIControls.OkCancel();
			this.mToggleButton = new System.Windows.Forms.Button();
			this.mAttachCamCheckBox = new System.Windows.Forms.CheckBox();
			this.mAttachCamOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mCamFileFolderCheckBox = new System.Windows.Forms.CheckBox();
			this.mCamFolderTextBox = new System.Windows.Forms.TextBox();
			this.mBrowseCamButton = new System.Windows.Forms.Button();
			this.mAttachGanttChartsCheckBox = new System.Windows.Forms.CheckBox();
			this.mAttachGanttChartsOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mUserAttributesButton = new System.Windows.Forms.Button();
			this.mTabControl = new System.Windows.Forms.TabControl();
			this.mParametersPage = new System.Windows.Forms.TabPage();
			this.mReportPropertiesButton = new System.Windows.Forms.Button();
			this.mSelectionPage = new System.Windows.Forms.TabPage();
			this.mExcludeCutsCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeWeldsCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeCutsOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeHolesCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeWeldsOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeBoltsCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeHolesOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mCompleteAssembliesCheckBox = new System.Windows.Forms.CheckBox();
			this.mExcludeBoltsOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mObjectsInAssemblyCheckBox = new System.Windows.Forms.CheckBox();
			this.mSelectedOnlyCheckBox = new System.Windows.Forms.CheckBox();
			this.mObjectsInAssemblyOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mCompleteAssembliesOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mSelectedOnlyOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mProfileNamingPage = new System.Windows.Forms.TabPage();
			this.mReplacementCharOptionComboBox = new System.Windows.Forms.ComboBox();
			this.mNewPlateProfileTextBox = new System.Windows.Forms.TextBox();
			this.mPlateProfilePrefixesTextBox = new System.Windows.Forms.TextBox();
			this.mNewPlateProfilePrefixCheckBox = new System.Windows.Forms.CheckBox();
			this.mReplaceInvalidProfileCharsCheckBox = new System.Windows.Forms.CheckBox();
			this.mPlateProfilePrefixesCheckBox = new System.Windows.Forms.CheckBox();
			this.mReplacementCharCheckBox = new System.Windows.Forms.CheckBox();
			this.mReplaceInvalidProfileCharsOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mPlateProfilesUSStyleOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mPlateProfilesUSStyleCheckBox = new System.Windows.Forms.CheckBox();
			this.mModelPage = new System.Windows.Forms.TabPage();
			this.mValidateOptionCheckbox = new System.Windows.Forms.CheckBox();
			this.mValidateCheckBox = new System.Windows.Forms.CheckBox();
			this.mNutMaterialsButton = new System.Windows.Forms.Button();
			this.mDefineBoltSetButton = new System.Windows.Forms.Button();
			this.mModifyWeightOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mMergeGirderOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mModifyWeightCheckBox = new System.Windows.Forms.CheckBox();
			this.mSplitBoltsOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mMergeGirderCheckBox = new System.Windows.Forms.CheckBox();
			this.mSplitBoltsCheckBox = new System.Windows.Forms.CheckBox();
			this.mDrawingsPage = new System.Windows.Forms.TabPage();
			this.mDrawingExtensionOptionComboBox = new System.Windows.Forms.ComboBox();
			this.mBrowseDrawingButton = new System.Windows.Forms.Button();
			this.mDrawingFolderTextBox = new System.Windows.Forms.TextBox();
			this.mDrawingExtensionCheckBox = new System.Windows.Forms.CheckBox();
			this.mIncludeMultiCheckBox = new System.Windows.Forms.CheckBox();
			this.mIncludeGACheckBox = new System.Windows.Forms.CheckBox();
			this.mDrawingFolderCheckBox = new System.Windows.Forms.CheckBox();
			this.mIncludeMultiOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mAttachDrawingCheckBox = new System.Windows.Forms.CheckBox();
			this.mIncludeGAOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mAttachDrawingOptionCheckBox = new System.Windows.Forms.CheckBox();
			this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mTabControl.SuspendLayout();
			this.mParametersPage.SuspendLayout();
			this.mSelectionPage.SuspendLayout();
			this.mProfileNamingPage.SuspendLayout();
			this.mModelPage.SuspendLayout();
			this.mDrawingsPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// mTemplateControls
			// 
			this.structuresExtender.SetAttributeName(this.mTemplateControls, null);
			this.structuresExtender.SetAttributeTypeName(this.mTemplateControls, null);
			this.mTemplateControls.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.structuresExtender.SetBindPropertyName(this.mTemplateControls, null);
			this.mTemplateControls.Dock = System.Windows.Forms.DockStyle.Top;
			this.mTemplateControls.HelpFileType = Tekla.Structures.Dialog.UIControls.SaveLoad.HelpFileTypeEnum.ApplicationHelpFile;
			this.mTemplateControls.HelpKeyword = "";
			this.mTemplateControls.HelpUrl = "";
			this.mTemplateControls.Location = new System.Drawing.Point(0, 0);
			this.mTemplateControls.Margin = new System.Windows.Forms.Padding(4);
			this.mTemplateControls.Name = "mTemplateControls";
			this.mTemplateControls.Padding = new System.Windows.Forms.Padding(12, 0, 20, 0);
			this.mTemplateControls.SaveAsText = "";
			this.mTemplateControls.Size = new System.Drawing.Size(624, 43);
			this.mTemplateControls.TabIndex = 0;
			this.mTemplateControls.UserDefinedHelpFilePath = null;
			this.mTemplateControls.AttributesLoaded += new System.EventHandler(this.TemplateControls_AttributesLoaded);
			// 
			// mOutputPathCheckbox
			// 
			this.structuresExtender.SetAttributeName(this.mOutputPathCheckbox, "output_file_path");
			this.structuresExtender.SetAttributeTypeName(this.mOutputPathCheckbox, null);
			this.structuresExtender.SetBindPropertyName(this.mOutputPathCheckbox, "Checked");
			this.mOutputPathCheckbox.Checked = true;
			this.mOutputPathCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mOutputPathCheckbox, true);
			this.mOutputPathCheckbox.Location = new System.Drawing.Point(6, 6);
			this.mOutputPathCheckbox.Name = "mOutputPathCheckbox";
			this.mOutputPathCheckbox.Size = new System.Drawing.Size(210, 20);
			this.mOutputPathCheckbox.TabIndex = 1;
			this.mOutputPathCheckbox.Text = "Output file path";
			this.mOutputPathCheckbox.UseVisualStyleBackColor = true;
			// 
			// mOutputPathTextBox
			// 
			this.mOutputPathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mOutputPathTextBox, "output_file_path");
			this.structuresExtender.SetAttributeTypeName(this.mOutputPathTextBox, "String");
			this.structuresExtender.SetBindPropertyName(this.mOutputPathTextBox, "Text");
			this.mOutputPathTextBox.Location = new System.Drawing.Point(219, 6);
			this.mOutputPathTextBox.Name = "mOutputPathTextBox";
			this.mOutputPathTextBox.Size = new System.Drawing.Size(345, 20);
			this.mOutputPathTextBox.TabIndex = 2;
			// 
			// mOutputBrowseButton
			// 
			this.mOutputBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mOutputBrowseButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mOutputBrowseButton, null);
			this.mOutputBrowseButton.AutoEllipsis = true;
			this.structuresExtender.SetBindPropertyName(this.mOutputBrowseButton, null);
			this.mOutputBrowseButton.Location = new System.Drawing.Point(570, 6);
			this.mOutputBrowseButton.Name = "mOutputBrowseButton";
			this.mOutputBrowseButton.Size = new System.Drawing.Size(21, 20);
			this.mOutputBrowseButton.TabIndex = 3;
			this.mOutputBrowseButton.Text = "...";
			this.mOutputBrowseButton.UseVisualStyleBackColor = true;
			this.mOutputBrowseButton.Click += new System.EventHandler(this.OutputBrowseButton_Click);
			// 
			// mControlButtons
			// 
			this.structuresExtender.SetAttributeName(this.mControlButtons, null);
			this.structuresExtender.SetAttributeTypeName(this.mControlButtons, null);
			this.structuresExtender.SetBindPropertyName(this.mControlButtons, null);
			this.mControlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.mControlButtons.Location = new System.Drawing.Point(0, 313);
			this.mControlButtons.Margin = new System.Windows.Forms.Padding(4);
			this.mControlButtons.Name = "mControlButtons";
			this.mControlButtons.Padding = new System.Windows.Forms.Padding(10, 0, 20, 10);
			this.mControlButtons.Size = new System.Drawing.Size(624, 43);
			this.mControlButtons.TabIndex = 13;
			this.mControlButtons.OkClicked += new System.EventHandler(this.ControlButtons_OkClicked);
			this.mControlButtons.CancelClicked += new System.EventHandler(this.ControlButtons_CancelClicked);
			// 
			// mToggleButton
			// 
			this.structuresExtender.SetAttributeName(this.mToggleButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mToggleButton, null);
			this.structuresExtender.SetBindPropertyName(this.mToggleButton, null);
			this.mToggleButton.Image = ((System.Drawing.Image)(resources.GetObject("mToggleButton.Image")));
			this.mToggleButton.Location = new System.Drawing.Point(437, 326);
			this.mToggleButton.Name = "mToggleButton";
			this.mToggleButton.Size = new System.Drawing.Size(84, 24);
			this.mToggleButton.TabIndex = 12;
			this.mToggleButton.UseVisualStyleBackColor = true;
			this.mToggleButton.Visible = false;
			this.mToggleButton.Click += new System.EventHandler(this.ToggleButton_Clicked);
			// 
			// mAttachCamCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mAttachCamCheckBox, "export_cam_files");
			this.structuresExtender.SetAttributeTypeName(this.mAttachCamCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mAttachCamCheckBox, "Checked");
			this.mAttachCamCheckBox.Checked = true;
			this.mAttachCamCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mAttachCamCheckBox, true);
			this.mAttachCamCheckBox.Location = new System.Drawing.Point(6, 32);
			this.mAttachCamCheckBox.Name = "mAttachCamCheckBox";
			this.mAttachCamCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mAttachCamCheckBox.TabIndex = 6;
			this.mAttachCamCheckBox.Text = "Attach NC files";
			this.mAttachCamCheckBox.UseVisualStyleBackColor = true;
			// 
			// mAttachCamOptionCheckBox
			// 
			this.mAttachCamOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mAttachCamOptionCheckBox, "export_cam_files");
			this.structuresExtender.SetAttributeTypeName(this.mAttachCamOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mAttachCamOptionCheckBox, "Checked");
			this.mAttachCamOptionCheckBox.Location = new System.Drawing.Point(222, 32);
			this.mAttachCamOptionCheckBox.Name = "mAttachCamOptionCheckBox";
			this.mAttachCamOptionCheckBox.Size = new System.Drawing.Size(365, 20);
			this.mAttachCamOptionCheckBox.TabIndex = 7;
			this.mAttachCamOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mCamFileFolderCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mCamFileFolderCheckBox, "cam_file_folder");
			this.structuresExtender.SetAttributeTypeName(this.mCamFileFolderCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mCamFileFolderCheckBox, "Checked");
			this.mCamFileFolderCheckBox.Checked = true;
			this.mCamFileFolderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mCamFileFolderCheckBox, true);
			this.mCamFileFolderCheckBox.Location = new System.Drawing.Point(6, 58);
			this.mCamFileFolderCheckBox.Name = "mCamFileFolderCheckBox";
			this.mCamFileFolderCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mCamFileFolderCheckBox.TabIndex = 8;
			this.mCamFileFolderCheckBox.Text = "NC file folder";
			this.mCamFileFolderCheckBox.UseVisualStyleBackColor = true;
			// 
			// mCamFolderTextBox
			// 
			this.mCamFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mCamFolderTextBox, "cam_file_folder");
			this.structuresExtender.SetAttributeTypeName(this.mCamFolderTextBox, "String");
			this.structuresExtender.SetBindPropertyName(this.mCamFolderTextBox, "Text");
			this.mCamFolderTextBox.Location = new System.Drawing.Point(219, 58);
			this.mCamFolderTextBox.Name = "mCamFolderTextBox";
			this.mCamFolderTextBox.Size = new System.Drawing.Size(345, 20);
			this.mCamFolderTextBox.TabIndex = 9;
			// 
			// mBrowseCamButton
			// 
			this.mBrowseCamButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mBrowseCamButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mBrowseCamButton, null);
			this.mBrowseCamButton.AutoEllipsis = true;
			this.structuresExtender.SetBindPropertyName(this.mBrowseCamButton, null);
			this.mBrowseCamButton.Location = new System.Drawing.Point(570, 58);
			this.mBrowseCamButton.Name = "mBrowseCamButton";
			this.mBrowseCamButton.Size = new System.Drawing.Size(21, 20);
			this.mBrowseCamButton.TabIndex = 11;
			this.mBrowseCamButton.Text = "...";
			this.mBrowseCamButton.UseVisualStyleBackColor = true;
			this.mBrowseCamButton.Click += new System.EventHandler(this.BrowseCamButton_Click);
			// 
			// mAttachGanttChartsCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mAttachGanttChartsCheckBox, "export_gantt_charts");
			this.structuresExtender.SetAttributeTypeName(this.mAttachGanttChartsCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mAttachGanttChartsCheckBox, "Checked");
			this.mAttachGanttChartsCheckBox.Checked = true;
			this.mAttachGanttChartsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mAttachGanttChartsCheckBox, true);
			this.mAttachGanttChartsCheckBox.Location = new System.Drawing.Point(6, 84);
			this.mAttachGanttChartsCheckBox.Name = "mAttachGanttChartsCheckBox";
			this.mAttachGanttChartsCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mAttachGanttChartsCheckBox.TabIndex = 6;
			this.mAttachGanttChartsCheckBox.Text = "Attach Gantt charts";
			this.mAttachGanttChartsCheckBox.UseVisualStyleBackColor = true;
			// 
			// mAttachGanttChartsOptionCheckBox
			// 
			this.mAttachGanttChartsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mAttachGanttChartsOptionCheckBox, "export_gantt_charts");
			this.structuresExtender.SetAttributeTypeName(this.mAttachGanttChartsOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mAttachGanttChartsOptionCheckBox, "Checked");
			this.mAttachGanttChartsOptionCheckBox.Location = new System.Drawing.Point(222, 84);
			this.mAttachGanttChartsOptionCheckBox.Name = "mAttachGanttChartsOptionCheckBox";
			this.mAttachGanttChartsOptionCheckBox.Size = new System.Drawing.Size(365, 20);
			this.mAttachGanttChartsOptionCheckBox.TabIndex = 7;
			this.mAttachGanttChartsOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mUserAttributesButton
			// 
			this.structuresExtender.SetAttributeName(this.mUserAttributesButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mUserAttributesButton, null);
			this.structuresExtender.SetBindPropertyName(this.mUserAttributesButton, null);
			this.mUserAttributesButton.Location = new System.Drawing.Point(4, 111);
			this.mUserAttributesButton.Name = "mUserAttributesButton";
			this.mUserAttributesButton.Size = new System.Drawing.Size(144, 23);
			this.mUserAttributesButton.TabIndex = 15;
			this.mUserAttributesButton.Text = "User-defined attributes...";
			this.mToolTip.SetToolTip(this.mUserAttributesButton, "Specify which attributes from bespoke roles and inp files you would like  to be e" +
        "xported with the bswx file.");
			this.mUserAttributesButton.UseVisualStyleBackColor = true;
			this.mUserAttributesButton.Click += new System.EventHandler(this.UserAttributesButton_Click);
			// 
			// mTabControl
			// 
			this.mTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mTabControl, null);
			this.structuresExtender.SetAttributeTypeName(this.mTabControl, null);
			this.structuresExtender.SetBindPropertyName(this.mTabControl, null);
			this.mTabControl.Controls.Add(this.mParametersPage);
			this.mTabControl.Controls.Add(this.mSelectionPage);
			this.mTabControl.Controls.Add(this.mProfileNamingPage);
			this.mTabControl.Controls.Add(this.mModelPage);
			this.mTabControl.Controls.Add(this.mDrawingsPage);
			this.mTabControl.Location = new System.Drawing.Point(12, 50);
			this.mTabControl.Name = "mTabControl";
			this.mTabControl.SelectedIndex = 0;
			this.mTabControl.Size = new System.Drawing.Size(602, 264);
			this.mTabControl.TabIndex = 16;
			// 
			// mParametersPage
			// 
			this.structuresExtender.SetAttributeName(this.mParametersPage, null);
			this.structuresExtender.SetAttributeTypeName(this.mParametersPage, null);
			this.mParametersPage.BackColor = System.Drawing.SystemColors.Control;
			this.structuresExtender.SetBindPropertyName(this.mParametersPage, null);
			this.mParametersPage.Controls.Add(this.mOutputPathCheckbox);
			this.mParametersPage.Controls.Add(this.mReportPropertiesButton);
			this.mParametersPage.Controls.Add(this.mUserAttributesButton);
			this.mParametersPage.Controls.Add(this.mOutputPathTextBox);
			this.mParametersPage.Controls.Add(this.mOutputBrowseButton);
			this.mParametersPage.Controls.Add(this.mBrowseCamButton);
			this.mParametersPage.Controls.Add(this.mCamFolderTextBox);
			this.mParametersPage.Controls.Add(this.mAttachCamCheckBox);
			this.mParametersPage.Controls.Add(this.mCamFileFolderCheckBox);
			this.mParametersPage.Controls.Add(this.mAttachGanttChartsCheckBox);
			this.mParametersPage.Controls.Add(this.mAttachCamOptionCheckBox);
			this.mParametersPage.Controls.Add(this.mAttachGanttChartsOptionCheckBox);
			this.mParametersPage.Location = new System.Drawing.Point(4, 22);
			this.mParametersPage.Name = "mParametersPage";
			this.mParametersPage.Padding = new System.Windows.Forms.Padding(3);
			this.mParametersPage.Size = new System.Drawing.Size(594, 238);
			this.mParametersPage.TabIndex = 0;
			this.mParametersPage.Text = "Parameters";
			// 
			// mReportPropertiesButton
			// 
			this.structuresExtender.SetAttributeName(this.mReportPropertiesButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mReportPropertiesButton, null);
			this.structuresExtender.SetBindPropertyName(this.mReportPropertiesButton, null);
			this.mReportPropertiesButton.Location = new System.Drawing.Point(154, 111);
			this.mReportPropertiesButton.Name = "mReportPropertiesButton";
			this.mReportPropertiesButton.Size = new System.Drawing.Size(144, 23);
			this.mReportPropertiesButton.TabIndex = 15;
			this.mReportPropertiesButton.Text = "Report Properties...";
			this.mToolTip.SetToolTip(this.mReportPropertiesButton, "Specify which properties from xsr reports you would like  to be exported with the" +
        " bswx file.");
			this.mReportPropertiesButton.UseVisualStyleBackColor = true;
			this.mReportPropertiesButton.Click += new System.EventHandler(this.ReportPropertiesButton_Click);
			// 
			// mSelectionPage
			// 
			this.structuresExtender.SetAttributeName(this.mSelectionPage, null);
			this.structuresExtender.SetAttributeTypeName(this.mSelectionPage, null);
			this.mSelectionPage.BackColor = System.Drawing.SystemColors.Control;
			this.structuresExtender.SetBindPropertyName(this.mSelectionPage, null);
			this.mSelectionPage.Controls.Add(this.mExcludeCutsCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeWeldsCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeCutsOptionCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeHolesCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeWeldsOptionCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeBoltsCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeHolesOptionCheckBox);
			this.mSelectionPage.Controls.Add(this.mCompleteAssembliesCheckBox);
			this.mSelectionPage.Controls.Add(this.mExcludeBoltsOptionCheckBox);
			this.mSelectionPage.Controls.Add(this.mObjectsInAssemblyCheckBox);
			this.mSelectionPage.Controls.Add(this.mSelectedOnlyCheckBox);
			this.mSelectionPage.Controls.Add(this.mObjectsInAssemblyOptionCheckBox);
			this.mSelectionPage.Controls.Add(this.mCompleteAssembliesOptionCheckBox);
			this.mSelectionPage.Controls.Add(this.mSelectedOnlyOptionCheckBox);
			this.mSelectionPage.Location = new System.Drawing.Point(4, 22);
			this.mSelectionPage.Name = "mSelectionPage";
			this.mSelectionPage.Padding = new System.Windows.Forms.Padding(3);
			this.mSelectionPage.Size = new System.Drawing.Size(594, 238);
			this.mSelectionPage.TabIndex = 3;
			this.mSelectionPage.Text = "Selection";
			// 
			// mExcludeCutsCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mExcludeCutsCheckBox, "exclude_cuts");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeCutsCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mExcludeCutsCheckBox, "Checked");
			this.mExcludeCutsCheckBox.Checked = true;
			this.mExcludeCutsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mExcludeCutsCheckBox, true);
			this.mExcludeCutsCheckBox.Location = new System.Drawing.Point(6, 162);
			this.mExcludeCutsCheckBox.Name = "mExcludeCutsCheckBox";
			this.mExcludeCutsCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mExcludeCutsCheckBox.TabIndex = 6;
			this.mExcludeCutsCheckBox.Text = "Exclude cuts";
			this.mExcludeCutsCheckBox.UseVisualStyleBackColor = true;
			// 
			// mExcludeWeldsCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mExcludeWeldsCheckBox, "exclude_welds");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeWeldsCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mExcludeWeldsCheckBox, "Checked");
			this.mExcludeWeldsCheckBox.Checked = true;
			this.mExcludeWeldsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mExcludeWeldsCheckBox, true);
			this.mExcludeWeldsCheckBox.Location = new System.Drawing.Point(6, 136);
			this.mExcludeWeldsCheckBox.Name = "mExcludeWeldsCheckBox";
			this.mExcludeWeldsCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mExcludeWeldsCheckBox.TabIndex = 6;
			this.mExcludeWeldsCheckBox.Text = "Exclude welds";
			this.mExcludeWeldsCheckBox.UseVisualStyleBackColor = true;
			// 
			// mExcludeCutsOptionCheckBox
			// 
			this.mExcludeCutsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mExcludeCutsOptionCheckBox, "exclude_cuts");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeCutsOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mExcludeCutsOptionCheckBox, "Checked");
			this.mExcludeCutsOptionCheckBox.Location = new System.Drawing.Point(222, 162);
			this.mExcludeCutsOptionCheckBox.Name = "mExcludeCutsOptionCheckBox";
			this.mExcludeCutsOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mExcludeCutsOptionCheckBox.TabIndex = 7;
			this.mExcludeCutsOptionCheckBox.UseVisualStyleBackColor = true;
			this.mExcludeCutsOptionCheckBox.CheckedChanged += new System.EventHandler(this.ExcludeCutsOptionCheckBox_CheckedChanged);
			// 
			// mExcludeHolesCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mExcludeHolesCheckBox, "exclude_holes");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeHolesCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mExcludeHolesCheckBox, "Checked");
			this.mExcludeHolesCheckBox.Checked = true;
			this.mExcludeHolesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mExcludeHolesCheckBox, true);
			this.mExcludeHolesCheckBox.Location = new System.Drawing.Point(6, 110);
			this.mExcludeHolesCheckBox.Name = "mExcludeHolesCheckBox";
			this.mExcludeHolesCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mExcludeHolesCheckBox.TabIndex = 6;
			this.mExcludeHolesCheckBox.Text = "Exclude holes";
			this.mExcludeHolesCheckBox.UseVisualStyleBackColor = true;
			// 
			// mExcludeWeldsOptionCheckBox
			// 
			this.mExcludeWeldsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mExcludeWeldsOptionCheckBox, "exclude_welds");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeWeldsOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mExcludeWeldsOptionCheckBox, "Checked");
			this.mExcludeWeldsOptionCheckBox.Location = new System.Drawing.Point(222, 136);
			this.mExcludeWeldsOptionCheckBox.Name = "mExcludeWeldsOptionCheckBox";
			this.mExcludeWeldsOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mExcludeWeldsOptionCheckBox.TabIndex = 7;
			this.mExcludeWeldsOptionCheckBox.UseVisualStyleBackColor = true;
			this.mExcludeWeldsOptionCheckBox.CheckedChanged += new System.EventHandler(this.ExcludeWeldsOptionCheckBox_CheckedChanged);
			// 
			// mExcludeBoltsCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mExcludeBoltsCheckBox, "exclude_bolts");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeBoltsCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mExcludeBoltsCheckBox, "Checked");
			this.mExcludeBoltsCheckBox.Checked = true;
			this.mExcludeBoltsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mExcludeBoltsCheckBox, true);
			this.mExcludeBoltsCheckBox.Location = new System.Drawing.Point(6, 84);
			this.mExcludeBoltsCheckBox.Name = "mExcludeBoltsCheckBox";
			this.mExcludeBoltsCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mExcludeBoltsCheckBox.TabIndex = 6;
			this.mExcludeBoltsCheckBox.Text = "Exclude bolts";
			this.mExcludeBoltsCheckBox.UseVisualStyleBackColor = true;
			// 
			// mExcludeHolesOptionCheckBox
			// 
			this.mExcludeHolesOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mExcludeHolesOptionCheckBox, "exclude_holes");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeHolesOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mExcludeHolesOptionCheckBox, "Checked");
			this.mExcludeHolesOptionCheckBox.Location = new System.Drawing.Point(222, 110);
			this.mExcludeHolesOptionCheckBox.Name = "mExcludeHolesOptionCheckBox";
			this.mExcludeHolesOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mExcludeHolesOptionCheckBox.TabIndex = 7;
			this.mExcludeHolesOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mCompleteAssembliesCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mCompleteAssembliesCheckBox, "complete_assemblies");
			this.structuresExtender.SetAttributeTypeName(this.mCompleteAssembliesCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mCompleteAssembliesCheckBox, "Checked");
			this.mCompleteAssembliesCheckBox.Checked = true;
			this.mCompleteAssembliesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mCompleteAssembliesCheckBox, true);
			this.mCompleteAssembliesCheckBox.Location = new System.Drawing.Point(6, 58);
			this.mCompleteAssembliesCheckBox.Name = "mCompleteAssembliesCheckBox";
			this.mCompleteAssembliesCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mCompleteAssembliesCheckBox.TabIndex = 6;
			this.mCompleteAssembliesCheckBox.Text = "As complete assemblies";
			this.mCompleteAssembliesCheckBox.UseVisualStyleBackColor = true;
			// 
			// mExcludeBoltsOptionCheckBox
			// 
			this.mExcludeBoltsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mExcludeBoltsOptionCheckBox, "exclude_bolts");
			this.structuresExtender.SetAttributeTypeName(this.mExcludeBoltsOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mExcludeBoltsOptionCheckBox, "Checked");
			this.mExcludeBoltsOptionCheckBox.Location = new System.Drawing.Point(222, 84);
			this.mExcludeBoltsOptionCheckBox.Name = "mExcludeBoltsOptionCheckBox";
			this.mExcludeBoltsOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mExcludeBoltsOptionCheckBox.TabIndex = 7;
			this.mExcludeBoltsOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mObjectsInAssemblyCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mObjectsInAssemblyCheckBox, "obj_in_assem");
			this.structuresExtender.SetAttributeTypeName(this.mObjectsInAssemblyCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mObjectsInAssemblyCheckBox, "Checked");
			this.mObjectsInAssemblyCheckBox.Checked = true;
			this.mObjectsInAssemblyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mObjectsInAssemblyCheckBox, true);
			this.mObjectsInAssemblyCheckBox.Location = new System.Drawing.Point(6, 32);
			this.mObjectsInAssemblyCheckBox.Name = "mObjectsInAssemblyCheckBox";
			this.mObjectsInAssemblyCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mObjectsInAssemblyCheckBox.TabIndex = 6;
			this.mObjectsInAssemblyCheckBox.Text = "Selected objects in an assembly";
			this.mObjectsInAssemblyCheckBox.UseVisualStyleBackColor = true;
			// 
			// mSelectedOnlyCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mSelectedOnlyCheckBox, "selected_parts_only");
			this.structuresExtender.SetAttributeTypeName(this.mSelectedOnlyCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mSelectedOnlyCheckBox, "Checked");
			this.mSelectedOnlyCheckBox.Checked = true;
			this.mSelectedOnlyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mSelectedOnlyCheckBox, true);
			this.mSelectedOnlyCheckBox.Location = new System.Drawing.Point(6, 6);
			this.mSelectedOnlyCheckBox.Name = "mSelectedOnlyCheckBox";
			this.mSelectedOnlyCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mSelectedOnlyCheckBox.TabIndex = 6;
			this.mSelectedOnlyCheckBox.Text = "Selected objects only";
			this.mSelectedOnlyCheckBox.UseVisualStyleBackColor = true;
			// 
			// mObjectsInAssemblyOptionCheckBox
			// 
			this.mObjectsInAssemblyOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mObjectsInAssemblyOptionCheckBox, "obj_in_assem");
			this.structuresExtender.SetAttributeTypeName(this.mObjectsInAssemblyOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mObjectsInAssemblyOptionCheckBox, "Checked");
			this.mObjectsInAssemblyOptionCheckBox.Location = new System.Drawing.Point(222, 32);
			this.mObjectsInAssemblyOptionCheckBox.Name = "mObjectsInAssemblyOptionCheckBox";
			this.mObjectsInAssemblyOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mObjectsInAssemblyOptionCheckBox.TabIndex = 7;
			this.mObjectsInAssemblyOptionCheckBox.UseVisualStyleBackColor = true;
			this.mObjectsInAssemblyOptionCheckBox.CheckedChanged += new System.EventHandler(this.ObjectsInAssemblyOptionCheckBox_CheckedChanged);
			// 
			// mCompleteAssembliesOptionCheckBox
			// 
			this.mCompleteAssembliesOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mCompleteAssembliesOptionCheckBox, "complete_assemblies");
			this.structuresExtender.SetAttributeTypeName(this.mCompleteAssembliesOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mCompleteAssembliesOptionCheckBox, "Checked");
			this.mCompleteAssembliesOptionCheckBox.Location = new System.Drawing.Point(222, 58);
			this.mCompleteAssembliesOptionCheckBox.Name = "mCompleteAssembliesOptionCheckBox";
			this.mCompleteAssembliesOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mCompleteAssembliesOptionCheckBox.TabIndex = 7;
			this.mCompleteAssembliesOptionCheckBox.UseVisualStyleBackColor = true;
			this.mCompleteAssembliesOptionCheckBox.CheckedChanged += new System.EventHandler(this.CompleteAssembliesOptionCheckBox_CheckedChanged);
			// 
			// mSelectedOnlyOptionCheckBox
			// 
			this.mSelectedOnlyOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mSelectedOnlyOptionCheckBox, "selected_parts_only");
			this.structuresExtender.SetAttributeTypeName(this.mSelectedOnlyOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mSelectedOnlyOptionCheckBox, "Checked");
			this.mSelectedOnlyOptionCheckBox.Location = new System.Drawing.Point(222, 6);
			this.mSelectedOnlyOptionCheckBox.Name = "mSelectedOnlyOptionCheckBox";
			this.mSelectedOnlyOptionCheckBox.Size = new System.Drawing.Size(361, 20);
			this.mSelectedOnlyOptionCheckBox.TabIndex = 7;
			this.mSelectedOnlyOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mProfileNamingPage
			// 
			this.structuresExtender.SetAttributeName(this.mProfileNamingPage, null);
			this.structuresExtender.SetAttributeTypeName(this.mProfileNamingPage, null);
			this.mProfileNamingPage.BackColor = System.Drawing.SystemColors.Control;
			this.structuresExtender.SetBindPropertyName(this.mProfileNamingPage, null);
			this.mProfileNamingPage.Controls.Add(this.mReplacementCharOptionComboBox);
			this.mProfileNamingPage.Controls.Add(this.mNewPlateProfileTextBox);
			this.mProfileNamingPage.Controls.Add(this.mPlateProfilePrefixesTextBox);
			this.mProfileNamingPage.Controls.Add(this.mNewPlateProfilePrefixCheckBox);
			this.mProfileNamingPage.Controls.Add(this.mReplaceInvalidProfileCharsCheckBox);
			this.mProfileNamingPage.Controls.Add(this.mPlateProfilePrefixesCheckBox);
			this.mProfileNamingPage.Controls.Add(this.mReplacementCharCheckBox);
			this.mProfileNamingPage.Controls.Add(this.mReplaceInvalidProfileCharsOptionCheckBox);
			this.mProfileNamingPage.Controls.Add(this.mPlateProfilesUSStyleOptionCheckBox);
			this.mProfileNamingPage.Controls.Add(this.mPlateProfilesUSStyleCheckBox);
			this.mProfileNamingPage.Location = new System.Drawing.Point(4, 22);
			this.mProfileNamingPage.Name = "mProfileNamingPage";
			this.mProfileNamingPage.Padding = new System.Windows.Forms.Padding(3);
			this.mProfileNamingPage.Size = new System.Drawing.Size(594, 238);
			this.mProfileNamingPage.TabIndex = 1;
			this.mProfileNamingPage.Text = "Profile Naming";
			// 
			// mReplacementCharOptionComboBox
			// 
			this.mReplacementCharOptionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mReplacementCharOptionComboBox, "replacement_char");
			this.structuresExtender.SetAttributeTypeName(this.mReplacementCharOptionComboBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mReplacementCharOptionComboBox, "SelectedIndex");
			this.mReplacementCharOptionComboBox.FormattingEnabled = true;
			this.mReplacementCharOptionComboBox.Items.AddRange(new object[] {
            "~",
            "-",
            "_"});
			this.mReplacementCharOptionComboBox.Location = new System.Drawing.Point(222, 110);
			this.mReplacementCharOptionComboBox.Name = "mReplacementCharOptionComboBox";
			this.mReplacementCharOptionComboBox.Size = new System.Drawing.Size(366, 21);
			this.mReplacementCharOptionComboBox.TabIndex = 4;
			// 
			// mNewPlateProfileTextBox
			// 
			this.mNewPlateProfileTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mNewPlateProfileTextBox, "new_prefix");
			this.structuresExtender.SetAttributeTypeName(this.mNewPlateProfileTextBox, "String");
			this.structuresExtender.SetBindPropertyName(this.mNewPlateProfileTextBox, "Text");
			this.mNewPlateProfileTextBox.Location = new System.Drawing.Point(222, 58);
			this.mNewPlateProfileTextBox.Name = "mNewPlateProfileTextBox";
			this.mNewPlateProfileTextBox.Size = new System.Drawing.Size(366, 20);
			this.mNewPlateProfileTextBox.TabIndex = 3;
			this.mToolTip.SetToolTip(this.mNewPlateProfileTextBox, "If prefix is entered all flat profiles found with specified prefixes will have th" +
        "eir prefix changed to that e.g. entering P, PLT10*250  becomes P10*250");
			// 
			// mPlateProfilePrefixesTextBox
			// 
			this.mPlateProfilePrefixesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mPlateProfilePrefixesTextBox, "plate_prefixes");
			this.structuresExtender.SetAttributeTypeName(this.mPlateProfilePrefixesTextBox, "String");
			this.structuresExtender.SetBindPropertyName(this.mPlateProfilePrefixesTextBox, "Text");
			this.mPlateProfilePrefixesTextBox.Location = new System.Drawing.Point(222, 6);
			this.mPlateProfilePrefixesTextBox.Name = "mPlateProfilePrefixesTextBox";
			this.mPlateProfilePrefixesTextBox.Size = new System.Drawing.Size(366, 20);
			this.mPlateProfilePrefixesTextBox.TabIndex = 3;
			this.mToolTip.SetToolTip(this.mPlateProfilePrefixesTextBox, "List of comma separated plate profile prefixes to perform operations on, e.g. PLT" +
        ", FLT ");
			this.mPlateProfilePrefixesTextBox.TextChanged += new System.EventHandler(this.PlateProfilePrefixesTextBox_TextChanged);
			// 
			// mNewPlateProfilePrefixCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mNewPlateProfilePrefixCheckBox, "new_prefix");
			this.structuresExtender.SetAttributeTypeName(this.mNewPlateProfilePrefixCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mNewPlateProfilePrefixCheckBox, "Checked");
			this.mNewPlateProfilePrefixCheckBox.Checked = true;
			this.mNewPlateProfilePrefixCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mNewPlateProfilePrefixCheckBox, true);
			this.mNewPlateProfilePrefixCheckBox.Location = new System.Drawing.Point(6, 58);
			this.mNewPlateProfilePrefixCheckBox.Name = "mNewPlateProfilePrefixCheckBox";
			this.mNewPlateProfilePrefixCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mNewPlateProfilePrefixCheckBox.TabIndex = 2;
			this.mNewPlateProfilePrefixCheckBox.Text = "New plate profile prefix";
			this.mToolTip.SetToolTip(this.mNewPlateProfilePrefixCheckBox, "If prefiex is entered all flat profiles found with specified prefixes will have t" +
        "heir prefix changed to that e.g. entering P, PLT10*250  becomes P10*250");
			this.mNewPlateProfilePrefixCheckBox.UseVisualStyleBackColor = true;
			// 
			// mReplaceInvalidProfileCharsCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mReplaceInvalidProfileCharsCheckBox, "invalid_chars");
			this.structuresExtender.SetAttributeTypeName(this.mReplaceInvalidProfileCharsCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mReplaceInvalidProfileCharsCheckBox, "Checked");
			this.mReplaceInvalidProfileCharsCheckBox.Checked = true;
			this.mReplaceInvalidProfileCharsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mReplaceInvalidProfileCharsCheckBox, true);
			this.mReplaceInvalidProfileCharsCheckBox.Location = new System.Drawing.Point(6, 84);
			this.mReplaceInvalidProfileCharsCheckBox.Name = "mReplaceInvalidProfileCharsCheckBox";
			this.mReplaceInvalidProfileCharsCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mReplaceInvalidProfileCharsCheckBox.TabIndex = 2;
			this.mReplaceInvalidProfileCharsCheckBox.Text = "Replace invalid profile characters";
			this.mReplaceInvalidProfileCharsCheckBox.UseVisualStyleBackColor = true;
			// 
			// mPlateProfilePrefixesCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mPlateProfilePrefixesCheckBox, "plate_prefixes");
			this.structuresExtender.SetAttributeTypeName(this.mPlateProfilePrefixesCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mPlateProfilePrefixesCheckBox, "Checked");
			this.mPlateProfilePrefixesCheckBox.Checked = true;
			this.mPlateProfilePrefixesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mPlateProfilePrefixesCheckBox, true);
			this.mPlateProfilePrefixesCheckBox.Location = new System.Drawing.Point(6, 6);
			this.mPlateProfilePrefixesCheckBox.Name = "mPlateProfilePrefixesCheckBox";
			this.mPlateProfilePrefixesCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mPlateProfilePrefixesCheckBox.TabIndex = 2;
			this.mPlateProfilePrefixesCheckBox.Text = "Existing plate profile prefixes";
			this.mToolTip.SetToolTip(this.mPlateProfilePrefixesCheckBox, "List of comma separated plate profile prefixes to perform operations on, e.g. PLT" +
        ", FLT ");
			this.mPlateProfilePrefixesCheckBox.UseVisualStyleBackColor = true;
			// 
			// mReplacementCharCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mReplacementCharCheckBox, "replacement_char");
			this.structuresExtender.SetAttributeTypeName(this.mReplacementCharCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mReplacementCharCheckBox, "Checked");
			this.mReplacementCharCheckBox.Checked = true;
			this.mReplacementCharCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mReplacementCharCheckBox, true);
			this.mReplacementCharCheckBox.Location = new System.Drawing.Point(6, 110);
			this.mReplacementCharCheckBox.Name = "mReplacementCharCheckBox";
			this.mReplacementCharCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mReplacementCharCheckBox.TabIndex = 0;
			this.mReplacementCharCheckBox.Text = "Substitute profile character";
			this.mReplacementCharCheckBox.UseVisualStyleBackColor = true;
			// 
			// mReplaceInvalidProfileCharsOptionCheckBox
			// 
			this.mReplaceInvalidProfileCharsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mReplaceInvalidProfileCharsOptionCheckBox, "invalid_chars");
			this.structuresExtender.SetAttributeTypeName(this.mReplaceInvalidProfileCharsOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mReplaceInvalidProfileCharsOptionCheckBox, "Checked");
			this.mReplaceInvalidProfileCharsOptionCheckBox.Location = new System.Drawing.Point(222, 84);
			this.mReplaceInvalidProfileCharsOptionCheckBox.Name = "mReplaceInvalidProfileCharsOptionCheckBox";
			this.mReplaceInvalidProfileCharsOptionCheckBox.Size = new System.Drawing.Size(366, 20);
			this.mReplaceInvalidProfileCharsOptionCheckBox.TabIndex = 1;
			this.mReplaceInvalidProfileCharsOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mPlateProfilesUSStyleOptionCheckBox
			// 
			this.mPlateProfilesUSStyleOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mPlateProfilesUSStyleOptionCheckBox, "plates_us_style");
			this.structuresExtender.SetAttributeTypeName(this.mPlateProfilesUSStyleOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mPlateProfilesUSStyleOptionCheckBox, "Checked");
			this.mPlateProfilesUSStyleOptionCheckBox.Location = new System.Drawing.Point(222, 32);
			this.mPlateProfilesUSStyleOptionCheckBox.Name = "mPlateProfilesUSStyleOptionCheckBox";
			this.mPlateProfilesUSStyleOptionCheckBox.Size = new System.Drawing.Size(366, 20);
			this.mPlateProfilesUSStyleOptionCheckBox.TabIndex = 1;
			this.mToolTip.SetToolTip(this.mPlateProfilesUSStyleOptionCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
        "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
        "");
			this.mPlateProfilesUSStyleOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mPlateProfilesUSStyleCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mPlateProfilesUSStyleCheckBox, "plates_us_style");
			this.structuresExtender.SetAttributeTypeName(this.mPlateProfilesUSStyleCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mPlateProfilesUSStyleCheckBox, "Checked");
			this.mPlateProfilesUSStyleCheckBox.Checked = true;
			this.mPlateProfilesUSStyleCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mPlateProfilesUSStyleCheckBox, true);
			this.mPlateProfilesUSStyleCheckBox.Location = new System.Drawing.Point(6, 32);
			this.mPlateProfilesUSStyleCheckBox.Name = "mPlateProfilesUSStyleCheckBox";
			this.mPlateProfilesUSStyleCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mPlateProfilesUSStyleCheckBox.TabIndex = 0;
			this.mPlateProfilesUSStyleCheckBox.Text = "Plate profile use thickness only";
			this.mToolTip.SetToolTip(this.mPlateProfilesUSStyleCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
        "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
        "");
			this.mPlateProfilesUSStyleCheckBox.UseVisualStyleBackColor = true;
			// 
			// mModelPage
			// 
			this.structuresExtender.SetAttributeName(this.mModelPage, null);
			this.structuresExtender.SetAttributeTypeName(this.mModelPage, null);
			this.structuresExtender.SetBindPropertyName(this.mModelPage, null);
			this.mModelPage.Controls.Add(this.mValidateOptionCheckbox);
			this.mModelPage.Controls.Add(this.mValidateCheckBox);
			this.mModelPage.Controls.Add(this.mNutMaterialsButton);
			this.mModelPage.Controls.Add(this.mDefineBoltSetButton);
			this.mModelPage.Controls.Add(this.mModifyWeightOptionCheckBox);
			this.mModelPage.Controls.Add(this.mMergeGirderOptionCheckBox);
			this.mModelPage.Controls.Add(this.mModifyWeightCheckBox);
			this.mModelPage.Controls.Add(this.mSplitBoltsOptionCheckBox);
			this.mModelPage.Controls.Add(this.mMergeGirderCheckBox);
			this.mModelPage.Controls.Add(this.mSplitBoltsCheckBox);
			this.mModelPage.Location = new System.Drawing.Point(4, 22);
			this.mModelPage.Name = "mModelPage";
			this.mModelPage.Padding = new System.Windows.Forms.Padding(3);
			this.mModelPage.Size = new System.Drawing.Size(594, 238);
			this.mModelPage.TabIndex = 2;
			this.mModelPage.Text = "Model";
			// 
			// mValidateOptionCheckbox
			// 
			this.mValidateOptionCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mValidateOptionCheckbox, "ValidateOnExport");
			this.structuresExtender.SetAttributeTypeName(this.mValidateOptionCheckbox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mValidateOptionCheckbox, "Checked");
			this.mValidateOptionCheckbox.Location = new System.Drawing.Point(222, 142);
			this.mValidateOptionCheckbox.Name = "mValidateOptionCheckbox";
			this.mValidateOptionCheckbox.Size = new System.Drawing.Size(366, 20);
			this.mValidateOptionCheckbox.TabIndex = 6;
			this.mValidateOptionCheckbox.UseVisualStyleBackColor = true;
			// 
			// mValidateCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mValidateCheckBox, "ValidateOnExport");
			this.structuresExtender.SetAttributeTypeName(this.mValidateCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mValidateCheckBox, "Checked");
			this.mValidateCheckBox.Checked = true;
			this.mValidateCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mValidateCheckBox, true);
			this.mValidateCheckBox.Location = new System.Drawing.Point(6, 142);
			this.mValidateCheckBox.Name = "mValidateCheckBox";
			this.mValidateCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mValidateCheckBox.TabIndex = 5;
			this.mValidateCheckBox.Text = "Validate on export";
			this.mToolTip.SetToolTip(this.mValidateCheckBox, "If checked all the brivorix Rules configured will be tested accordingly");
			this.mValidateCheckBox.UseVisualStyleBackColor = true;
			// 
			// mNutMaterialsButton
			// 
			this.structuresExtender.SetAttributeName(this.mNutMaterialsButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mNutMaterialsButton, null);
			this.structuresExtender.SetBindPropertyName(this.mNutMaterialsButton, null);
			this.mNutMaterialsButton.Location = new System.Drawing.Point(6, 61);
			this.mNutMaterialsButton.Name = "mNutMaterialsButton";
			this.mNutMaterialsButton.Size = new System.Drawing.Size(104, 23);
			this.mNutMaterialsButton.TabIndex = 4;
			this.mNutMaterialsButton.Text = "Map nut materials";
			this.mNutMaterialsButton.UseVisualStyleBackColor = true;
			this.mNutMaterialsButton.Click += new System.EventHandler(this.NutMaterialsButton_Click);
			// 
			// mDefineBoltSetButton
			// 
			this.structuresExtender.SetAttributeName(this.mDefineBoltSetButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mDefineBoltSetButton, null);
			this.structuresExtender.SetBindPropertyName(this.mDefineBoltSetButton, null);
			this.mDefineBoltSetButton.Location = new System.Drawing.Point(6, 32);
			this.mDefineBoltSetButton.Name = "mDefineBoltSetButton";
			this.mDefineBoltSetButton.Size = new System.Drawing.Size(104, 23);
			this.mDefineBoltSetButton.TabIndex = 4;
			this.mDefineBoltSetButton.Text = "Define bolt sets";
			this.mDefineBoltSetButton.UseVisualStyleBackColor = true;
			this.mDefineBoltSetButton.Click += new System.EventHandler(this.DefineBoltSetButton_Click);
			// 
			// mModifyWeightOptionCheckBox
			// 
			this.mModifyWeightOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mModifyWeightOptionCheckBox, "modified_weight");
			this.structuresExtender.SetAttributeTypeName(this.mModifyWeightOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mModifyWeightOptionCheckBox, "Checked");
			this.mModifyWeightOptionCheckBox.Location = new System.Drawing.Point(222, 116);
			this.mModifyWeightOptionCheckBox.Name = "mModifyWeightOptionCheckBox";
			this.mModifyWeightOptionCheckBox.Size = new System.Drawing.Size(366, 20);
			this.mModifyWeightOptionCheckBox.TabIndex = 3;
			this.mModifyWeightOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mMergeGirderOptionCheckBox
			// 
			this.mMergeGirderOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mMergeGirderOptionCheckBox, "merge_girder");
			this.structuresExtender.SetAttributeTypeName(this.mMergeGirderOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mMergeGirderOptionCheckBox, "Checked");
			this.mMergeGirderOptionCheckBox.Location = new System.Drawing.Point(222, 90);
			this.mMergeGirderOptionCheckBox.Name = "mMergeGirderOptionCheckBox";
			this.mMergeGirderOptionCheckBox.Size = new System.Drawing.Size(366, 20);
			this.mMergeGirderOptionCheckBox.TabIndex = 3;
			this.mMergeGirderOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mModifyWeightCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mModifyWeightCheckBox, "modified_weight");
			this.structuresExtender.SetAttributeTypeName(this.mModifyWeightCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mModifyWeightCheckBox, "Checked");
			this.mModifyWeightCheckBox.Checked = true;
			this.mModifyWeightCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mModifyWeightCheckBox, true);
			this.mModifyWeightCheckBox.Location = new System.Drawing.Point(6, 116);
			this.mModifyWeightCheckBox.Name = "mModifyWeightCheckBox";
			this.mModifyWeightCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mModifyWeightCheckBox.TabIndex = 2;
			this.mModifyWeightCheckBox.Text = "Use additional weight calculations";
			this.mToolTip.SetToolTip(this.mModifyWeightCheckBox, "If checked all items will have their area, volume and net weight adjusted accordi" +
        "ng to the bolt holes and slots in the item.\r\n\r\n");
			this.mModifyWeightCheckBox.UseVisualStyleBackColor = true;
			// 
			// mSplitBoltsOptionCheckBox
			// 
			this.mSplitBoltsOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mSplitBoltsOptionCheckBox, "split_bolts");
			this.structuresExtender.SetAttributeTypeName(this.mSplitBoltsOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mSplitBoltsOptionCheckBox, "Checked");
			this.mSplitBoltsOptionCheckBox.Location = new System.Drawing.Point(222, 6);
			this.mSplitBoltsOptionCheckBox.Name = "mSplitBoltsOptionCheckBox";
			this.mSplitBoltsOptionCheckBox.Size = new System.Drawing.Size(366, 20);
			this.mSplitBoltsOptionCheckBox.TabIndex = 3;
			this.mToolTip.SetToolTip(this.mSplitBoltsOptionCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
        "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
        "");
			this.mSplitBoltsOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mMergeGirderCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mMergeGirderCheckBox, "merge_girder");
			this.structuresExtender.SetAttributeTypeName(this.mMergeGirderCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mMergeGirderCheckBox, "Checked");
			this.mMergeGirderCheckBox.Checked = true;
			this.mMergeGirderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mMergeGirderCheckBox, true);
			this.mMergeGirderCheckBox.Location = new System.Drawing.Point(6, 90);
			this.mMergeGirderCheckBox.Name = "mMergeGirderCheckBox";
			this.mMergeGirderCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mMergeGirderCheckBox.TabIndex = 2;
			this.mMergeGirderCheckBox.Text = "Merge plate girder items";
			this.mMergeGirderCheckBox.UseVisualStyleBackColor = true;
			// 
			// mSplitBoltsCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mSplitBoltsCheckBox, "split_bolts");
			this.structuresExtender.SetAttributeTypeName(this.mSplitBoltsCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mSplitBoltsCheckBox, "Checked");
			this.mSplitBoltsCheckBox.Checked = true;
			this.mSplitBoltsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mSplitBoltsCheckBox, true);
			this.mSplitBoltsCheckBox.Location = new System.Drawing.Point(6, 6);
			this.mSplitBoltsCheckBox.Name = "mSplitBoltsCheckBox";
			this.mSplitBoltsCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mSplitBoltsCheckBox.TabIndex = 2;
			this.mSplitBoltsCheckBox.Text = "Split bolts into individual components";
			this.mToolTip.SetToolTip(this.mSplitBoltsCheckBox, "If checked all flat profiles found with specified prefixes will have their profil" +
        "e shortened to have thickness as the only dimension e.g. PLT10*250 becomes PLT10" +
        "");
			this.mSplitBoltsCheckBox.UseVisualStyleBackColor = true;
			// 
			// mDrawingsPage
			// 
			this.structuresExtender.SetAttributeName(this.mDrawingsPage, null);
			this.structuresExtender.SetAttributeTypeName(this.mDrawingsPage, null);
			this.mDrawingsPage.BackColor = System.Drawing.SystemColors.Control;
			this.structuresExtender.SetBindPropertyName(this.mDrawingsPage, null);
			this.mDrawingsPage.Controls.Add(this.mDrawingExtensionOptionComboBox);
			this.mDrawingsPage.Controls.Add(this.mBrowseDrawingButton);
			this.mDrawingsPage.Controls.Add(this.mDrawingFolderTextBox);
			this.mDrawingsPage.Controls.Add(this.mDrawingExtensionCheckBox);
			this.mDrawingsPage.Controls.Add(this.mIncludeMultiCheckBox);
			this.mDrawingsPage.Controls.Add(this.mIncludeGACheckBox);
			this.mDrawingsPage.Controls.Add(this.mDrawingFolderCheckBox);
			this.mDrawingsPage.Controls.Add(this.mIncludeMultiOptionCheckBox);
			this.mDrawingsPage.Controls.Add(this.mAttachDrawingCheckBox);
			this.mDrawingsPage.Controls.Add(this.mIncludeGAOptionCheckBox);
			this.mDrawingsPage.Controls.Add(this.mAttachDrawingOptionCheckBox);
			this.mDrawingsPage.Location = new System.Drawing.Point(4, 22);
			this.mDrawingsPage.Name = "mDrawingsPage";
			this.mDrawingsPage.Padding = new System.Windows.Forms.Padding(3);
			this.mDrawingsPage.Size = new System.Drawing.Size(594, 238);
			this.mDrawingsPage.TabIndex = 4;
			this.mDrawingsPage.Text = "Drawings";
			// 
			// mDrawingExtensionOptionComboBox
			// 
			this.mDrawingExtensionOptionComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mDrawingExtensionOptionComboBox, "drawing_extension");
			this.structuresExtender.SetAttributeTypeName(this.mDrawingExtensionOptionComboBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mDrawingExtensionOptionComboBox, "SelectedIndex");
			this.mDrawingExtensionOptionComboBox.FormattingEnabled = true;
			this.mDrawingExtensionOptionComboBox.Items.AddRange(new object[] {
            "",
            "PDF",
            "DWG",
            "DXF"});
			this.mDrawingExtensionOptionComboBox.Location = new System.Drawing.Point(222, 110);
			this.mDrawingExtensionOptionComboBox.Name = "mDrawingExtensionOptionComboBox";
			this.mDrawingExtensionOptionComboBox.Size = new System.Drawing.Size(366, 21);
			this.mDrawingExtensionOptionComboBox.TabIndex = 15;
			// 
			// mBrowseDrawingButton
			// 
			this.mBrowseDrawingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mBrowseDrawingButton, null);
			this.structuresExtender.SetAttributeTypeName(this.mBrowseDrawingButton, null);
			this.mBrowseDrawingButton.AutoEllipsis = true;
			this.structuresExtender.SetBindPropertyName(this.mBrowseDrawingButton, null);
			this.mBrowseDrawingButton.Location = new System.Drawing.Point(570, 33);
			this.mBrowseDrawingButton.Name = "mBrowseDrawingButton";
			this.mBrowseDrawingButton.Size = new System.Drawing.Size(21, 20);
			this.mBrowseDrawingButton.TabIndex = 14;
			this.mBrowseDrawingButton.Text = "...";
			this.mBrowseDrawingButton.UseVisualStyleBackColor = true;
			this.mBrowseDrawingButton.Click += new System.EventHandler(this.BrowseDrawingButton_Click);
			// 
			// mDrawingFolderTextBox
			// 
			this.mDrawingFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mDrawingFolderTextBox, "drawing_file_folder");
			this.structuresExtender.SetAttributeTypeName(this.mDrawingFolderTextBox, "String");
			this.structuresExtender.SetBindPropertyName(this.mDrawingFolderTextBox, "Text");
			this.mDrawingFolderTextBox.Location = new System.Drawing.Point(219, 32);
			this.mDrawingFolderTextBox.Name = "mDrawingFolderTextBox";
			this.mDrawingFolderTextBox.Size = new System.Drawing.Size(345, 20);
			this.mDrawingFolderTextBox.TabIndex = 13;
			// 
			// mDrawingExtensionCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mDrawingExtensionCheckBox, "drawing_extension");
			this.structuresExtender.SetAttributeTypeName(this.mDrawingExtensionCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mDrawingExtensionCheckBox, "Checked");
			this.mDrawingExtensionCheckBox.Checked = true;
			this.mDrawingExtensionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mDrawingExtensionCheckBox, true);
			this.mDrawingExtensionCheckBox.Location = new System.Drawing.Point(6, 110);
			this.mDrawingExtensionCheckBox.Name = "mDrawingExtensionCheckBox";
			this.mDrawingExtensionCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mDrawingExtensionCheckBox.TabIndex = 12;
			this.mDrawingExtensionCheckBox.Text = "Preferred drawing extension";
			this.mDrawingExtensionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mIncludeMultiCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mIncludeMultiCheckBox, "include_multi");
			this.structuresExtender.SetAttributeTypeName(this.mIncludeMultiCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mIncludeMultiCheckBox, "Checked");
			this.mIncludeMultiCheckBox.Checked = true;
			this.mIncludeMultiCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mIncludeMultiCheckBox, true);
			this.mIncludeMultiCheckBox.Location = new System.Drawing.Point(6, 84);
			this.mIncludeMultiCheckBox.Name = "mIncludeMultiCheckBox";
			this.mIncludeMultiCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mIncludeMultiCheckBox.TabIndex = 12;
			this.mIncludeMultiCheckBox.Text = "Include Multi drawings";
			this.mIncludeMultiCheckBox.UseVisualStyleBackColor = true;
			// 
			// mIncludeGACheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mIncludeGACheckBox, "include_gas");
			this.structuresExtender.SetAttributeTypeName(this.mIncludeGACheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mIncludeGACheckBox, "Checked");
			this.mIncludeGACheckBox.Checked = true;
			this.mIncludeGACheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mIncludeGACheckBox, true);
			this.mIncludeGACheckBox.Location = new System.Drawing.Point(6, 58);
			this.mIncludeGACheckBox.Name = "mIncludeGACheckBox";
			this.mIncludeGACheckBox.Size = new System.Drawing.Size(210, 20);
			this.mIncludeGACheckBox.TabIndex = 12;
			this.mIncludeGACheckBox.Text = "Include GA drawings";
			this.mIncludeGACheckBox.UseVisualStyleBackColor = true;
			// 
			// mDrawingFolderCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mDrawingFolderCheckBox, "drawing_file_folder");
			this.structuresExtender.SetAttributeTypeName(this.mDrawingFolderCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mDrawingFolderCheckBox, "Checked");
			this.mDrawingFolderCheckBox.Checked = true;
			this.mDrawingFolderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mDrawingFolderCheckBox, true);
			this.mDrawingFolderCheckBox.Location = new System.Drawing.Point(6, 32);
			this.mDrawingFolderCheckBox.Name = "mDrawingFolderCheckBox";
			this.mDrawingFolderCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mDrawingFolderCheckBox.TabIndex = 12;
			this.mDrawingFolderCheckBox.Text = "Drawing file folder";
			this.mDrawingFolderCheckBox.UseVisualStyleBackColor = true;
			// 
			// mIncludeMultiOptionCheckBox
			// 
			this.mIncludeMultiOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mIncludeMultiOptionCheckBox, "include_multi");
			this.structuresExtender.SetAttributeTypeName(this.mIncludeMultiOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mIncludeMultiOptionCheckBox, "Checked");
			this.mIncludeMultiOptionCheckBox.Location = new System.Drawing.Point(222, 84);
			this.mIncludeMultiOptionCheckBox.Name = "mIncludeMultiOptionCheckBox";
			this.mIncludeMultiOptionCheckBox.Size = new System.Drawing.Size(365, 20);
			this.mIncludeMultiOptionCheckBox.TabIndex = 11;
			this.mIncludeMultiOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mAttachDrawingCheckBox
			// 
			this.structuresExtender.SetAttributeName(this.mAttachDrawingCheckBox, "export_drawings");
			this.structuresExtender.SetAttributeTypeName(this.mAttachDrawingCheckBox, null);
			this.structuresExtender.SetBindPropertyName(this.mAttachDrawingCheckBox, "Checked");
			this.mAttachDrawingCheckBox.Checked = true;
			this.mAttachDrawingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.structuresExtender.SetIsFilter(this.mAttachDrawingCheckBox, true);
			this.mAttachDrawingCheckBox.Location = new System.Drawing.Point(6, 6);
			this.mAttachDrawingCheckBox.Name = "mAttachDrawingCheckBox";
			this.mAttachDrawingCheckBox.Size = new System.Drawing.Size(210, 20);
			this.mAttachDrawingCheckBox.TabIndex = 10;
			this.mAttachDrawingCheckBox.Text = "Attach Drawing files";
			this.mAttachDrawingCheckBox.UseVisualStyleBackColor = true;
			// 
			// mIncludeGAOptionCheckBox
			// 
			this.mIncludeGAOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mIncludeGAOptionCheckBox, "include_gas");
			this.structuresExtender.SetAttributeTypeName(this.mIncludeGAOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mIncludeGAOptionCheckBox, "Checked");
			this.mIncludeGAOptionCheckBox.Location = new System.Drawing.Point(222, 58);
			this.mIncludeGAOptionCheckBox.Name = "mIncludeGAOptionCheckBox";
			this.mIncludeGAOptionCheckBox.Size = new System.Drawing.Size(365, 20);
			this.mIncludeGAOptionCheckBox.TabIndex = 11;
			this.mIncludeGAOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// mAttachDrawingOptionCheckBox
			// 
			this.mAttachDrawingOptionCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.structuresExtender.SetAttributeName(this.mAttachDrawingOptionCheckBox, "export_drawings");
			this.structuresExtender.SetAttributeTypeName(this.mAttachDrawingOptionCheckBox, "Integer");
			this.structuresExtender.SetBindPropertyName(this.mAttachDrawingOptionCheckBox, "Checked");
			this.mAttachDrawingOptionCheckBox.Location = new System.Drawing.Point(222, 7);
			this.mAttachDrawingOptionCheckBox.Name = "mAttachDrawingOptionCheckBox";
			this.mAttachDrawingOptionCheckBox.Size = new System.Drawing.Size(365, 20);
			this.mAttachDrawingOptionCheckBox.TabIndex = 11;
			this.mAttachDrawingOptionCheckBox.UseVisualStyleBackColor = true;
			// 
			// ExportPluginForm
			// 
			this.structuresExtender.SetAttributeName(this, null);
			this.structuresExtender.SetAttributeTypeName(this, null);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.structuresExtender.SetBindPropertyName(this, null);
			this.ClientSize = new System.Drawing.Size(624, 356);
			this.Controls.Add(this.mTabControl);
			this.Controls.Add(this.mToggleButton);
			this.Controls.Add(this.mControlButtons);
			this.Controls.Add(this.mTemplateControls);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(640, 395);
			this.MinimumSize = new System.Drawing.Size(640, 395);
			this.Name = "ExportPluginForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BIMREVIEW Export Plugin";
			this.TopMost = true;
			this.mTabControl.ResumeLayout(false);
			this.mParametersPage.ResumeLayout(false);
			this.mParametersPage.PerformLayout();
			this.mSelectionPage.ResumeLayout(false);
			this.mProfileNamingPage.ResumeLayout(false);
			this.mProfileNamingPage.PerformLayout();
			this.mModelPage.ResumeLayout(false);
			this.mDrawingsPage.ResumeLayout(false);
			this.mDrawingsPage.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
