/*
 * Exports the connected Tekla Structures model as a BIMReview .bswx document, writing a text log
 * beside the output file. ExportBIMReviewFile asks for the output path and file version, puts the
 * path into the options dictionary and hands over to CreateBIMReviewModel. CreateBIMReviewModel
 * reads the options into the fields below, may run validation and numbering, and logs the
 * settings. It then builds a StruWalkerDocument and loads bolt-set, nut-material and catalog data.
 * After that it lists the drawing files, converts the model through ProcessTeklaModel, attaches
 * drawings, CAM files and Gantt charts, checks marks and saves. Warnings from any step go into
 * mWarningMessages and are shown together once the save is done.
 */
using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry;
using AC.Shared.Utility;
using BIMReview.Common.Core.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Catalogs;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Static, so a value chosen in one export stays for later ones; while it is null the log
        /// and the document fall back to DefaultFileVersion.
        /// </summary>
        public static byte? BIMReviewFileVersion { get; set; }

        private HashSet<System.Guid> mBoltMap = new HashSet<System.Guid>();
        private Dictionary<System.Guid, Entity> mPartMap = new Dictionary<System.Guid, Entity>();
        private Dictionary<System.Guid, Assembly> mAssemblyMap = new Dictionary<System.Guid, Assembly>();
        private List<string> mGridLineLabels = new List<string>();
        private List<string> mGridLevelLabels = new List<string>();
        private Tekla.Structures.Model.WorkPlaneHandler mWorkPlaneHandler;

        /// <summary>
        /// Plate profile settings: the US-style flag and the prefixes come from the dialog options,
        /// while the flat prefix and flat flag are read from Tekla advanced options once the
        /// document has been created.
        /// </summary>
        private bool mExportUSStylePlateProfiles = false;
        private List<string> mPlateProfilePrefixes = new List<string>();
        private string mNewPlatePrefix = null;
        private bool mUsingFlatProps = false;
        private string mFlatPrefix = string.Empty;

        /// <summary>
        /// These defaults hold only until CreateBIMReviewModel overwrites them from the dialog
        /// options, before any model object is read.
        /// </summary>
        private bool mSplitBolts = false;
        private bool mShowInchMarkInProfileActive = false;
        private bool mReplaceInvalidProfileChars = false;
        private char mSubstituteProfileChar = '~';

        /// <summary>
        /// Replaced by the document's units, inches or millimetres, once XS_IMPERIAL has been read,
        /// so other methods can convert without reaching the document.
        /// </summary>
        UnitsOfMeasurement mUnits = UnitsOfMeasurement.Millimeters;

        private bool mMergeGirders = false;
        private bool mModifyWeights = false;

        /// <summary>
        /// A set, so a drawing that is missed more than once is listed only once under MISSING
        /// DRAWING FILES after AttachAdditionalDrawings.
        /// </summary>
        private HashSet<string> mMissingDrawingFiles = new HashSet<string>();

        /// <summary>
        /// Export scope flags; each one is on when its option value is greater than zero.
        /// </summary>
        private bool mExportAsAssemblies = false;
        private bool mExportObjectsInAssemblies = false;
        private bool mExcludeBolts = false;
        private bool mExcludeHoles = false;
        private bool mExcludeWelds = false;
        private bool mExcludeCuts = false;
        private bool mIncludeValidate = false;
        private bool mIncludeGAs = false;
        private bool mIncludeMultis = false;
        /// <summary>
        /// An empty value makes the drawing search collect dxf, dwg and pdf files instead of a
        /// single extension.
        /// </summary>
        private string mDrawingExtension = string.Empty;
        /// <summary>
        /// Rebuilt for each export in CreateBIMReviewModel and null until then.
        /// </summary>
        private BoltHoleManager mBoltHoleManager = null;
        private ProfileData mProfileData = null; // provides information about profiles used by the model
        private BoltLogic mBoltLogic = null; // provides information about bolts used by the model
        /// <summary>
        /// Created with the instance and not rebuilt per export, unlike the bolt, hole and profile
        /// caches.
        /// </summary>
        private UserAttributeLogic mUserAttributeLogic = new UserAttributeLogic();

        /// <summary>
        /// Drawing template attribute names; TemplateNameReportKeyMap resolves every alias it holds
        /// to one of these.
        /// </summary>
        private ArrayList DrawingTemplateNames = new ArrayList { "DRAWING.NAME_BASE",
                                                                 "DRAWING.REVISION.NUMBER", "DRAWING.REVISION.MARK",
                                                                 "DRAWING.TITLE",
                                                                  "DRAWING.USERDEFINED.DRAWING_USERFIELD_1", "DRAWING.USERDEFINED.DRAWING_USERFIELD_2",
                                                                   "DRAWING.USERDEFINED.DRAWING_USERFIELD_3", "DRAWING.USERDEFINED.DRAWING_USERFIELD_4",
                                                                    "DRAWING.USERDEFINED.DRAWING_USERFIELD_5", "DRAWING.USERDEFINED.DRAWING_USERFIELD_6",
                                                                    "DRAWING.USERDEFINED.DRAWING_USERFIELD_7", "DRAWING.USERDEFINED.DRAWING_USERFIELD_8", "DRAWING.USERDEFINED.DRAWING_USERFIELD_9" 
                                                               };
        /// <summary>
        /// Several report-key spellings resolve to one template name, e.g. both REV and
        /// REVISION_NUMBER give DRAWING.REVISION.NUMBER. A NameValueCollection built with its
        /// default constructor ignores case on lookup, so "title" also finds DRAWING.TITLE.
        /// </summary>
        NameValueCollection TemplateNameReportKeyMap = new NameValueCollection {{ "NAME", "DRAWING.NAME_BASE" }, 
                                                                       { "DRAWING_NAME", "DRAWING.NAME_BASE" }, 
                                                                       { "REVISION", "DRAWING.REVISION.NUMBER" }, 
                                                                       { "REVISION_NUMBER", "DRAWING.REVISION.NUMBER" },
                                                                       { "DRAWING_REVISION", "DRAWING.REVISION.NUMBER" },
                                                                       { "REV", "DRAWING.REVISION.NUMBER" }, 
                                                                       { "REV_MARK", "DRAWING.REVISION.MARK" },
                                                                       { "REVISION_MARK", "DRAWING.REVISION.MARK" },
                                                                       { "DRAWING_REVISION_MARK", "DRAWING.REVISION.MARK" },
                                                                       { "TITLE", "DRAWING.TITLE" },
                                                                       { "DRAWING_TITLE", "DRAWING.TITLE" },
                                                                       { "UDA:DRAWING_USERFIELD_1", "DRAWING.USERDEFINED.DRAWING_USERFIELD_1" },
                                                                       { "UDA:DRAWING_USERFIELD_2", "DRAWING.USERDEFINED.DRAWING_USERFIELD_2" },
                                                                       { "UDA:DRAWING_USERFIELD_3", "DRAWING.USERDEFINED.DRAWING_USERFIELD_3" },
                                                                       { "UDA:DRAWING_USERFIELD_4", "DRAWING.USERDEFINED.DRAWING_USERFIELD_4" },
                                                                       { "UDA:DRAWING_USERFIELD_5", "DRAWING.USERDEFINED.DRAWING_USERFIELD_5" },
                                                                       { "UDA:DRAWING_USERFIELD_6", "DRAWING.USERDEFINED.DRAWING_USERFIELD_6" },
                                                                       { "UDA:DRAWING_USERFIELD_7", "DRAWING.USERDEFINED.DRAWING_USERFIELD_7" },
                                                                       { "UDA:DRAWING_USERFIELD_8", "DRAWING.USERDEFINED.DRAWING_USERFIELD_8" },
                                                                       { "UDA:DRAWING_USERFIELD_9", "DRAWING.USERDEFINED.DRAWING_USERFIELD_9" }
                                                                      };
                                                                       
        /// <summary>
        /// Built up by AddUserWarningMessage during the export and shown after the save, under the
        /// completion message.
        /// </summary>
        private string mWarningMessages = string.Empty;

        /// <summary>
        /// Material name to catalog type, filled from the Tekla material catalog; for a name that
        /// appears twice, the first entry is kept.
        /// </summary>
        Dictionary<string, Tekla.Structures.Catalogs.MaterialItem.MaterialItemTypeEnum> TeklaMaterialList = new Dictionary<string, Tekla.Structures.Catalogs.MaterialItem.MaterialItemTypeEnum>();

        /// <summary>
        /// Starts empty and is replaced by the drawing search before the model is processed.
        /// </summary>
        private System.IO.FileInfo[] FileInfoList = new System.IO.FileInfo[] { };

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public BIMReviewExport()
        {
            // clear the static lists of ids and positions
            ProcessedAssemblyIDs.Clear();
            // Position and task maps are emptied along with the processed-assembly ids, so lookups
            // in a new export do not find entries from an earlier one.
            PositionEntityMap.Clear();
            PositionAssemblyMap.Clear();
            TeklaTaskDependencies.Clear();
            TeklaScenarioTaskMap.Clear();
            mPlateDimensionProfileMap.Clear();
        }
        #endregion

        #region Error Collection
        /// <summary>
        /// Resets the warning collection
        /// </summary>
        private void ClearWarningMessages()
        {
            // Called at the start of ExportBIMReviewFile so warnings from a previous run are not
            // shown again.
            mWarningMessages = "";
        }

        /// <summary>
        /// Stores a warning message
        /// </summary>
        /// <param name="warning">The warning message to store</param>
        private void AddUserWarningMessage(string warning)
        {
            // Each warning is followed by the separator and a newline; warnings "A" then "B" give
            // "A", separator, newline, "B", separator, newline.
            mWarningMessages += warning;
            mWarningMessages += msWarningMessageSeparator + System.Environment.NewLine;
        }
        #endregion

        /// <summary>
        /// The main entry point for this plugin
        /// </summary>
        /// <param name="options">Options set in the tekla dialog</param>
        internal void ExportBIMReviewFile(Dictionary<string, object> options)
        {
            ClearWarningMessages();

            // Setup a save file dialog
            using (System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog())
            {
                // Four entries share one extension, so only the 1-based FilterIndex tells the
                // versions apart: 1 gives 14, 2 gives 4, 4 gives 16, and 3 (or anything else)
                // gives 15.
                fileDialog.Filter = AC.Shared.StruCad.StruCadSystemStrings.StruWalkerFileCaption + " V8 (*.bswx)|*.bswx|" +
                                    AC.Shared.StruCad.StruCadSystemStrings.StruWalkerFileCaption + " V6 (*.bswx)|*.bswx|" +
                                    AC.Shared.StruCad.StruCadSystemStrings.StruWalkerFileCaption + " V8.2 (*.bswx)|*.bswx|" +
                                    AC.Shared.StruCad.StruCadSystemStrings.StruWalkerFileCaption + " V8.3 (*.bswx)|*.bswx";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Get the file version
                    if (fileDialog.FilterIndex == 1) // V8.0
                    {
                        BIMReviewFileVersion = 14;
                    }
                    else if (fileDialog.FilterIndex == 2) //  V6.2
                    {
                        BIMReviewFileVersion = 4;
                    }
                    else if (fileDialog.FilterIndex == 4) // V8.3
                    {
                        BIMReviewFileVersion = 16;
                    }
                    else  // V8.2.0.0 default
                    {
                        BIMReviewFileVersion = 15;
                    }

                    // CreateBIMReviewModel reads the path from this key to name both the log file
                    // and the saved document.
                    options["output_file_path"] = fileDialog.FileName;
                    CreateBIMReviewModel(options);
                }
            }
        }

        /// <summary>
        /// Returns false, without writing a file, when there is no model connection, when
        /// connecting throws or when validation is cancelled. Otherwise the result is the one from
        /// ProcessTeklaModel, combined with CAM file creation when that option is on.
        /// </summary>
        internal bool CreateBIMReviewModel(Dictionary<string, object> options)
        {
            bool rResult = true;

            // connect to the tekla model
            Tekla.Structures.Model.Model teklaModel;
            try
            {
                teklaModel = new Tekla.Structures.Model.Model();
                // A missing connection returns false without a message; only an exception shows
                // one.
                if (teklaModel.GetConnectionStatus() == false)
                {
                    rResult = false;
                    return rResult;
                }
            }
            catch (System.Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message);
                rResult = false;
                return rResult;
            }

            // Each option is unboxed with (int), so a missing key or a value that is not a boxed
            // int throws here, before any dialog or file.
            mExportUSStylePlateProfiles = (int)options["plates_us_style"] > 0;
            // Empty entries are dropped but spaces are kept: "PL,,FL" gives PL and FL, while "PL,
            // FL" gives PL and " FL".
            mPlateProfilePrefixes = options["plate_prefixes"].ToString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            if (options.ContainsKey("new_prefix") && !string.IsNullOrWhiteSpace(options["new_prefix"].ToString()))
            {
                mNewPlatePrefix = options["new_prefix"].ToString();
            }

            // Bolt options
            mSplitBolts = (int)options["split_bolts"] > 0;

            mMergeGirders = (int)options["merge_girder"] > 0;
            mModifyWeights = (int)options["modified_weight"] > 0;

            mReplaceInvalidProfileChars = (int)options["invalid_chars"] > 0;
            // A negative index falls back to the first substitute character; an index past the end
            // of SubstituteChars throws.
            mSubstituteProfileChar = (int)options["replacement_char"] >= 0 ? SubstituteChars[(int)options["replacement_char"]] : SubstituteChars[0];

            // Validation runs before anything is written; anything but Continue ends the export.
            mIncludeValidate = (int)options["ValidateOnExport"] > 0;
            if (mIncludeValidate)
            {
                using (var validation = new Validation.BRIVORIXValidationResult(true))
                {
                    if (validation.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return false;
                    }
                }
            }
            
            using (ProgressForm progressBar = new ProgressForm("Exporting BIMReview model, please wait"))
            {
                // FromHandle returns null when the handle belongs to no Windows Forms control, in
                // which case the progress form is shown without an owner.
                var teklaMainWindow = System.Windows.Forms.Control.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                progressBar.Show(teklaMainWindow);
                progressBar.Show();

            string logFileName = options["output_file_path"].ToString();
            // The file's extension, in any case, is replaced by "_Log.txt" (added to a name without
            // one): "out\model.bswx" and "out\model.BSWX" become "out\model_Log.txt".
            logFileName = Path.ChangeExtension(logFileName, null) + "_Log.txt";
            string logFilePath = Path.GetDirectoryName(logFileName);
            // A bare file name has an empty directory, so "model_Log.txt" becomes
            // ".\model_Log.txt" and is written to the current directory.
            if (logFilePath == null || logFilePath.Length == 0)
            {
                logFileName = ".\\" + logFileName;
            }

            Logger.Instance.SetLoggingLevel(LogDetailLevel.Diagnostic);
            // FileMode.Create overwrites the log left by an earlier export to the same path.
            TextFileLogger logger = new TextFileLogger(logFileName, FileMode.Create);
            // Logger.Instance messages reach the file only while this observer is registered,
            // which lasts until the document is saved.
            Logger.Instance.RegisterObserver(logger);

            Logger.Instance.LogMessage(msLogSeparator, LogMessageType.Information);
            Logger.Instance.LogMessage("BimReview Export Log " + System.DateTime.Now.ToString("dddd, dd MMMM yyyy HH:mm:ss"), LogMessageType.Information);
            Logger.Instance.LogMessage(msLogSeparator, LogMessageType.Information);

            // Export settings
            var teklaOptions = new System.Tuple<string, string>[]
                         {
                 new System.Tuple<string, string>("Selected_Objects_Only", "selected_parts_only"),
                 new System.Tuple<string, string>("Attach_Drawing_Files", "export_drawings"),
                 new System.Tuple<string, string>("Attach_NC_Files", "export_cam_files"),
                 new System.Tuple<string, string>("Attach_Gant_Charts", "export_gantt_charts"),
                 new System.Tuple<string, string>("Plates_Us_Style", "plates_us_style"),
                 new System.Tuple<string, string>("Split_Bolts", "split_bolts"),
                 new System.Tuple<string, string>("Complete_Assemblies","complete_assemblies"),
                 new System.Tuple<string, string>("Exclude_Bolts","exclude_bolts"),
                 new System.Tuple<string, string>("Exclude_Holes","exclude_holes"),
                 new System.Tuple<string, string>("Exclude_Welds","exclude_welds"),
                 new System.Tuple<string, string>("Exclude_Cuts","exclude_cuts"),
                 new System.Tuple<string, string>("Include_Gas","include_gas"),
                 new System.Tuple<string, string>("Include_Multi","include_multi"),
                 new System.Tuple<string, string>("Objects_In_Assemblies","obj_in_assem")
                    };
            var teklaPathOptions = new System.Tuple<string, string>[]
                {
                  new System.Tuple<string, string>("Output_File_Path", "output_file_path"),
                  new System.Tuple<string, string>("Drawing_File_Folder", "drawing_file_folder"),
                  new System.Tuple<string, string>("NC_File_Folder", "cam_file_folder"),
                  new System.Tuple<string, string>("Plate_Prefixes", "plate_prefixes"),
                  new System.Tuple<string, string>("New_Prefix", "new_prefix")
                };
            Logger.Instance.LogMessage("BIMREVIEW EXPORT SETTINGS", LogMessageType.Information);
            foreach (var tPair in teklaOptions)
            {
                string sTitle = tPair.Item1.PadRight(64);
                string sOption = tPair.Item2;
                // Keys absent from the options are left out of the log instead of throwing.
                if (options.ContainsKey(sOption))
                {
                    sTitle = sTitle.Replace(" ", ".");
                    int iVal = (int)options[sOption];
                    string sValue = (iVal > 0) ? "Yes" : "No ";
                    Logger.Instance.LogMessage(sTitle + " " + sValue + "          [" + iVal + "]", LogMessageType.Information);
                }
            }
            foreach (var tPair in teklaPathOptions)
            {
                string sTitle = tPair.Item1.PadRight(64);
                string sOption = tPair.Item2;
                if (options.ContainsKey(sOption))
                {
                    sTitle = sTitle.Replace(" ", ".");
                    // A path option that is not a string throws InvalidCastException here; a null
                    // value is logged as empty quotes.
                    string sValue = (string)options[sOption];
                    Logger.Instance.LogMessage(sTitle + " \"" + sValue + "\"", LogMessageType.Information);
                }
            }

          string FileVer = "BimReviewFileVersion";
          FileVer = FileVer.PadRight(64);
          FileVer = FileVer.Replace(" ", ".");
          int verId = 0;
          // The tag marks the fallback, e.g. "BimReviewFileVersion" plus dots, then " 15" when
          // chosen, or the default number followed by " [Default]".
          verId = (BIMReviewFileVersion != null) ? (int)BIMReviewFileVersion : DefaultFileVersion;
          string tag =(BIMReviewFileVersion != null) ? "" : " [Default]";
          FileVer =FileVer +  " " + verId + tag;

          Logger.Instance.LogMessage(FileVer, LogMessageType.Information);
            Logger.Instance.LogMessage(msLogSeparator, LogMessageType.Information);

          string progVer = Tekla.Structures.TeklaStructuresInfo.GetCurrentProgramVersion();
          string key = "TEKLA VERSION";
          key = key.PadRight(64);
          key = key.Replace(" ", ".");

           // Written to this file logger directly, not broadcast through Logger.Instance.
           logger.LogMessage( key + " " + progVer, LogMessageType.Information);


          logger.LogMessage("RELEVENT TEKLA ADVANCED OPTIONS", LogMessageType.Information);

          var AdvancedOptions = new string[] {  "XS_USE_ASSEMBLY_NUMBER_FOR",
                                                "XS_UNIQUE_ASSEMBLY_NUMBERS",
                                                "XS_UNIQUE_NUMBERS"  };
          foreach (string sOption in AdvancedOptions)
          {
            string sValue = null;
            try
            {
              // A false return leaves the option out of the log; an unknown option throws and is
              // skipped by the empty catch.
              if (Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption(sOption, ref sValue))
              {
                string title = sOption.PadRight(64);
                title = title.Replace(" ", ".");
                Logger.Instance.LogMessage(title + " " + sValue, LogMessageType.Information);
              }
            }
            catch
            {
              //the option was not found, Tekla will throw an exception.
            }
          }

          Logger.Instance.LogMessage(msLogSeparator, LogMessageType.Information);

          progressBar.UpdateProgress(5, "Exporting BIMReview model, please wait");


               // Yes runs FullNumbering before any model object is read; No exports whatever
               // numbering the model already has.
               var numberingAnswer = System.Windows.Forms.MessageBox.Show(BIMReviewStrings.NumberingPromptCaption, "BIMReview", System.Windows.Forms.MessageBoxButtons.YesNo);
          if (numberingAnswer == System.Windows.Forms.DialogResult.Yes)
          {
            Tekla.Structures.ModelInternal.Operation.dotStartAction("FullNumbering", "");
          }

          progressBar.UpdateProgress(10, "Exporting BIMReview model, please wait");

          // get project attribute "guid" or the project Id
          string sModelId = null;
          // The project's GUID user property is preferred and the project GUID is the fallback;
          // with no project info the id stays null and is stored as an empty string.
          if (teklaModel.GetProjectInfo() != null)
          {
            teklaModel.GetProjectInfo().GetUserProperty("GUID", ref sModelId);
            if (string.IsNullOrWhiteSpace(sModelId))
              sModelId = teklaModel.GetProjectInfo().GUID;
          }

          StruWalkerDocument oDocument;
          oDocument = new StruWalkerDocument(BIMReviewFileVersion != null ? (byte)BIMReviewFileVersion : (byte)DefaultFileVersion);
          oDocument.ModelID = sModelId ?? string.Empty;
          oDocument.AmbientColor = System.Drawing.Color.FromArgb(64, 64, 64);
          // The document holds this one model, so every later Models.First() refers to it.
          oDocument.AddModel(new StruWalkerModel(StruWalkerModel.ModelSource.Tekla));

          // Attribute definitions are created before any entity is added.
          CreateAttributeDefinitions(oDocument.Models.First());

          bool bAiscWeldMarkActive = false;
          // The weld standard is set only when the option is found; otherwise the model keeps its
          // own default.
          if (Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_AISC_WELD_MARK", ref bAiscWeldMarkActive))
              oDocument.Models.First().WeldStandard = bAiscWeldMarkActive ? Weld.WeldStandard.AISC : Weld.WeldStandard.Tekla;


            oDocument.Models.First().Name = teklaModel.GetInfo().ModelName;
            // An empty identifier gets a new random GUID, so it differs on every export of such a
            // model.
            if (string.IsNullOrEmpty(oDocument.Models.First().Identifier))
              oDocument.Models.First().Identifier = System.Guid.NewGuid().ToString();

          progressBar.UpdateProgress(15, "Exporting BIMReview model, please wait");
          // detect if we are using Imperial Units
          string sImperialUnits = null;
          Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_IMPERIAL", ref sImperialUnits);
          // Only "true" in any case selects inches: "TRUE" gives inches, while "1", an empty value
          // or a missing option gives millimetres.
          if (!string.IsNullOrEmpty(sImperialUnits) && sImperialUnits.ToLower() == "true")
          {
            oDocument.Units = AC.Shared.Utility.UnitsOfMeasurement.Inches;
          }
          else
          {
            oDocument.Units = AC.Shared.Utility.UnitsOfMeasurement.Millimeters;
          }
          mUnits = oDocument.Units;

          // Profile naming options are read into fields here, before ProcessTeklaModel runs.
          Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XSR_SHOW_INCH_MARK_IN_PROFILE_NAMES", ref mShowInchMarkInProfileActive);
          Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_FLAT_PREFIX", ref mFlatPrefix);
          Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_USE_FLAT_DESIGNATION", ref mUsingFlatProps);

          // cache of info about bolts
          mBoltLogic = new BoltLogic();
          // cache of info about holes and chamfers
          mBoltHoleManager = new BoltHoleManager(teklaModel);
          // cache of info about profiles
          mProfileData = new ProfileData();

          // Drawing settings are kept in properties for the drawing lookups that run during and
          // after model processing.
          AttachDrawingsChecked = (int)options["export_drawings"] > 0;
          DrawingOutputFolder = options["drawing_file_folder"].ToString();

          mExportAsAssemblies = (int)options["complete_assemblies"] > 0;
          mExportObjectsInAssemblies = (int)options["obj_in_assem"] > 0;
          mExcludeBolts = (int)options["exclude_bolts"] > 0;
          mExcludeHoles = (int)options["exclude_holes"] > 0;
          mExcludeWelds = (int)options["exclude_welds"] > 0;
          mExcludeCuts = (int)options["exclude_cuts"] > 0;
          mIncludeGAs = (int)options["include_gas"] > 0;
          mIncludeMultis = (int)options["include_multi"] > 0;
          // A negative index falls back to the first entry of DrawingExtensions; an index past its
          // end throws.
          int iExt = (int)options["drawing_extension"];
          mDrawingExtension = DrawingExtensions[iExt < 0 ? 0 : iExt];


          // setup the default bolt sets
          // we use the contents of the "Bolt.sets" file to do this  
          string sCommonFolder = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                                              @"BrivoRix Ltd\BIMReview\");

          // Bolt Sets
          string sBoltPath = Path.Combine(sCommonFolder, @"Tekla\Bolt.sets");
          // BoltSets is cleared only when the file exists; without the file, whatever it already
          // holds is used.
          if (File.Exists(sBoltPath))
          {
            BoltSets.Clear();
            XElement oBoltRoot = XElement.Load(sBoltPath);
            foreach (XElement oBolt in oBoltRoot.Elements("BoltSet"))
            {
              string sRawType = oBolt.Attribute("Type").Value;
              // Type must hold at least three comma-separated parts: "A,B,C,D" gives the tuple (A,
              // B, C) and ignores D, while fewer parts or a missing attribute throws and ends the
              // export.
              string[] arrParts = sRawType.Split(',');
              BoltSets.Add(oBolt.Attribute("Name").Value, System.Tuple.Create<string, string, string>(arrParts[0], arrParts[1], arrParts[2]));
            }
          }

          // Nut Material Mapping
          string sNutMatPath = Path.Combine(sCommonFolder, @"Tekla\NutMaterial.map");
          if (File.Exists(sNutMatPath))
          {
            NutMaterialMap.Clear();
            WasherMaterialMap.Clear();
            XElement oNutMatRoot = XElement.Load(sNutMatPath);
            foreach (XElement oNutMat in oNutMatRoot.Elements("NutMaterialPair"))
            {
              NutMaterialMap.Add(oNutMat.Attribute("Nut").Value, oNutMat.Attribute("Material").Value);
              // WasherMaterial is optional; a pair without it maps only the nut material.
              if (oNutMat.Attribute("WasherMaterial") != null)
              {
                WasherMaterialMap.Add(oNutMat.Attribute("Nut").Value, oNutMat.Attribute("WasherMaterial").Value);
              }
            }
          }
          var oMaterialList = new CatalogHandler().GetMaterialItems();
          while (oMaterialList.MoveNext())
          {
            // A catalog may list a name more than once; only the first type is kept, so Add never
            // sees a duplicate key.
            if (!TeklaMaterialList.ContainsKey(oMaterialList.Current.MaterialName))
              TeklaMaterialList.Add(oMaterialList.Current.MaterialName, oMaterialList.Current.Type);
          }

          // Drawing files are searched under the model folder when no drawing folder is given.
          if (String.IsNullOrEmpty(DrawingOutputFolder))
            DrawingOutputFolder = teklaModel.GetInfo().ModelPath;
          // GetFiles throws when this folder does not exist, and the search includes every
          // subfolder.
          DirectoryInfo di = new DirectoryInfo(DrawingOutputFolder);
          // An empty extension searches the whole drawing folder tree for dxf, dwg and pdf, in that
          // order. A pattern with a three-character extension also matches longer extensions that
          // start with it, such as ".dxfx".
          if (string.IsNullOrWhiteSpace(mDrawingExtension))
          {
            var fileinfoList = new List<FileInfo>();
            fileinfoList.AddRange(di.GetFiles("*.dxf", SearchOption.AllDirectories));
            fileinfoList.AddRange(di.GetFiles("*.dwg", SearchOption.AllDirectories));
            fileinfoList.AddRange(di.GetFiles("*.pdf", SearchOption.AllDirectories));
            FileInfoList = fileinfoList.ToArray();
          }
          else
          {
            FileInfoList = di.GetFiles(String.Format("*.{0}", mDrawingExtension), SearchOption.AllDirectories);
          }

          progressBar.UpdateProgress(20, "Exporting BIMReview model, please wait");
          
          // convert tekla objects to StruWalker model
          rResult = ProcessTeklaModel(teklaModel, oDocument.Models.First(), (int)options["selected_parts_only"] > 0, progressBar);

          oDocument.Models.First().ModelTransform = Matrix4.Identity;
          if ((int)options["export_drawings"] > 0)
          {
            AttachAdditionalDrawings(teklaModel, oDocument.Models.First(), options["drawing_file_folder"].ToString());
            if (mMissingDrawingFiles.Count > 0)
            {
              Logger.Instance.LogMessage(string.Empty, LogMessageType.Information);
              Logger.Instance.LogMessage("MISSING DRAWING FILES:", LogMessageType.Information);
              foreach (string smissed in mMissingDrawingFiles)
              {
                Logger.Instance.LogMessage("Drawing= " + smissed, LogMessageType.Information);
              }
              Logger.Instance.LogMessage(msLogSeparator, LogMessageType.Information);
            }
          }
          if ((int)options["export_cam_files"] > 0)
          {
            // The &= keeps an earlier failure: the result is true only if both the conversion and
            // the CAM files succeed.
            rResult &= CreateAndAttachCamFiles(teklaModel, oDocument.Models.First(),
                                               (int)options["selected_parts_only"] > 0,
                                               options["cam_file_folder"].ToString(), logger);
          }

          progressBar.UpdateProgress(95, "Saving data, please wait");

          if ((int)options["export_gantt_charts"] > 0)
          {
            CreateGanttCharts(teklaModel, oDocument.Models.First());
          }
          // Runs after every entity and assembly has been added, and before the save, so its
          // warnings appear in the final message.
          VerifyMarksForBrivoRix(oDocument.Models.First());

          try
          {
            string sColor = null;
            Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_GRID_COLOR", ref sColor);
            // XS_GRID_COLOR holds three space-separated fractions scaled to 0 to 255 and
            // truncated: "1.0 0.5 0" gives 255, 127, 0. A null option, fewer than three parts,
            // text that will not parse, or a channel above 255 throws, and the grid falls back to
            // black.
            string[] arrRGB = sColor.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int r = (int)(255f * float.Parse(arrRGB[0], System.Globalization.CultureInfo.InvariantCulture));
            int g = (int)(255f * float.Parse(arrRGB[1], System.Globalization.CultureInfo.InvariantCulture));
            int b = (int)(255f * float.Parse(arrRGB[2], System.Globalization.CultureInfo.InvariantCulture));
            oDocument.GridColor = System.Drawing.Color.FromArgb(r, g, b);
          }
          catch
          {
            oDocument.GridColor = System.Drawing.Color.Black;
          }
          oDocument.DisplayGrid = true;
          // Lets the progress form repaint before the save, which runs on this same UI thread.
          System.Windows.Forms.Application.DoEvents();

            oDocument.SerializeToFile(options["output_file_path"].ToString(), StruWalkerDocument.FileFormat.BSWX, new AdditionalSerialisedData());
            progressBar.UpdateProgress(100, "Saving data, please wait");

          System.Windows.Forms.Application.DoEvents();

            // Removing the observer before the progress form is disposed ends logging to this
            // export's file.
            Logger.Instance.UnregisterObserver(logger);
            }
            // The result is shown only after the using block has closed the progress form.
            if (rResult)
            {
                string sMessage = string.Format("{0} : {1}", BIMReviewStrings.ExportCompleteCaption, options["output_file_path"].ToString());
                // Warnings are listed under the completion message; a failed export shows only the
                // failure caption, not the warnings.
                if (mWarningMessages != null && mWarningMessages.Length > 0)
                {
                    MessageScrollBox.Show(sMessage + Environment.NewLine + Environment.NewLine +
                                         BIMReviewStrings.WarningsCaption + Environment.NewLine +
                                         msWarningMessageSeparator + Environment.NewLine + mWarningMessages);
                }
                else
                {
                    MessageScrollBox.Show(sMessage);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(BIMReviewStrings.ExportFailedCaption);
            }
          return rResult;
        }
        /// <summary>
        /// Adds two warnings at most: one when an assembly mark matches a part mark under
        /// MarkEqualityComparer, and one when marks differ only in case. Each warning is added
        /// once, however many marks are involved.
        /// </summary>
        private void VerifyMarksForBrivoRix(StruWalkerModel struwalkerModel)
        {
            List<string> MarkList = new List<string>();
            string mark = null;

            // Part marks go into both collections; MarkList keeps repeats and exact casing for the
            // case check at the end.
            HashSet<string> MarkHash = new HashSet<string>(new MarkEqualityComparer());

            foreach (var entity in struwalkerModel.Entities)
            {
                if (entity.GetAttribute<string>("Mark", out mark))
                {
                    MarkHash.Add(mark);
                    MarkList.Add(mark);
                }
            }

            int nDupCount = 0;
            bool result = false;
            // Each distinct assembly mark is checked against the part marks only once, so several
            // assemblies sharing a mark add at most one to nDupCount.
            HashSet<string> assemblyMarkSet = new HashSet<string>(new MarkEqualityComparer());
            foreach (var assembly in struwalkerModel.Assemblies)
            {
                if (assembly.GetAttribute<string>("Mark", out mark))
                {
                    MarkList.Add(mark);
                    result = assemblyMarkSet.Add(mark);
                    if (result)
                        if (!MarkHash.Add(mark))
                            ++nDupCount;
                }
            }


            if (nDupCount > 0)
            {
                AddUserWarningMessage(BIMReviewStrings.DuplicateMarksWarningCaption + Environment.NewLine);
            }

            // Ordinal distinct and case-insensitive distinct counts differ only when marks differ
            // only in case: "b1" and "B1" count 2 and 1, so the warning is added.
            var distinctList = MarkList.Distinct().ToList();
            var distinctListCaseInsensitive = MarkList.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            if (distinctList.Count > distinctListCaseInsensitive.Count)
            {
                AddUserWarningMessage(BIMReviewStrings.CaseInsensitiveMarksWarningCaption + Environment.NewLine);
            }
        }
    }
}
