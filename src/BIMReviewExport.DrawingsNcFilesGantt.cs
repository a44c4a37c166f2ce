/*
 * Links a Tekla model's outputs to the StruWalker model built from it, in three separate passes.
 * First, exported GA and multi drawing files are found by their plot file names and attached,
 * along with a drawing attribute on matching assemblies. Second, NC files are attached to parts,
 * either through a GUID map XML or by matching file names to part positions, and problems are
 * written to the log and to a user warning. Third, one Gantt chart data set is built for each task
 * scenario, tagging parts and assemblies with their task names. The passes read class fields such
 * as FileInfoList, PositionEntityMap, PositionAssemblyMap, mPartMap and mAssemblyMap. The Gantt
 * pass sets HoursInWorkingDay before the recursive task methods read it.
 */
using AC.Applications.StruWalker.Controls;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Drawing;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Forms;
using AC.Applications.StruWalker;
using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.Utility;
using System.Data;
using System.Reflection.Emit;
using BIMReview.Common.Core.Logging;
using TeklaDrawingListEnumerator = Tekla.Structures.Drawing.DrawingEnumerator;
using ModelObject = Tekla.Structures.Model.ModelObject;


namespace BIMReview
{
     internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Walks every drawing in the open model. A GA or multi drawing is handled only when its
        /// include flag is on and the matching plot file name advanced option is set. Its expanded
        /// plot name is looked up among FileInfoList, and each hit is added to the drawings
        /// container. Names that match no file are collected in mMissingDrawingFiles.
        /// </summary>
        private void AttachAdditionalDrawings(Model teklaModel, StruWalkerModel struwalkerModel, string drawingsFolderPath)
        {
            DrawingHandler drawingHandler = new DrawingHandler();
            Drawing drawing;
            TeklaDrawingListEnumerator drawingEnum = drawingHandler.GetDrawings();
            // Turning off SelectInstances lets the enumerator skip per-drawing instance selection;
            // only the drawing type, its name and its identifier are used below.
            drawingEnum.SelectInstances = false;

            string multiPlotName = null;
            string gaPlotName = null;
            TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_M", ref multiPlotName);
            TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_G", ref gaPlotName);

            while (drawingEnum.MoveNext())
            {
                string drawingTemplate = null;
                DrawingFile.DrawingType drawingType = 0;

                drawing = drawingEnum.Current;                
                GADrawing ga = drawing as GADrawing;
                
                if (mIncludeGAs && ga != null && !string.IsNullOrWhiteSpace(gaPlotName))
                {
                    drawingTemplate = GetDrawingPlotFileName(ga, gaPlotName);
                    drawingType = DrawingFile.DrawingType.GA;
                }


                MultiDrawing multi = drawing as MultiDrawing;
                // A drawing is either a GADrawing or a MultiDrawing, so at most one of the two
                // branches sets the template and type.
                if(mIncludeMultis && multi != null && !string.IsNullOrWhiteSpace(multiPlotName))
                {
                    drawingTemplate = GetDrawingPlotFileName(multi, multiPlotName);
                    drawingType = DrawingFile.DrawingType.Multi;
                }

                if (drawingTemplate != null && drawingType != 0)
                {
                    // The fallback to the model folder is written back to the field, so every
                    // later drawing in this loop, and later calls, reuse it.
                    if (String.IsNullOrEmpty(DrawingOutputFolder))
                    {
                        DrawingOutputFolder = teklaModel.GetInfo().ModelPath;
                    }
                    // The folder must exist for the drawing to be processed at all, but the
                    // candidate files themselves come from FileInfoList, not from a listing of
                    // this folder.
                    if (Directory.Exists(DrawingOutputFolder) && !string.IsNullOrWhiteSpace(drawingTemplate))
                    {
                        string multiPosition = null;
                        bool drawingMatchesGroupedPartPosition = false;
                        if (multi != null)
                        {
                            // The position is the first non-empty segment before a dot, e.g. a
                            // multi drawing named "A10.3" gives "A10". That position is then
                            // looked up in PositionAssemblyMap.
                            string[] posSplit = multi.Name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                            multiPosition = posSplit.FirstOrDefault();

                            if (multiPosition != null)
                            {
                                drawingMatchesGroupedPartPosition = PositionAssemblyMap.ContainsKey(multiPosition);
                            }

                        }

                        bool drawingMissing = true;
                        // Each invalid path or file name character is replaced by '_'. This makes
                        // the template comparable to names on disk, e.g. "C/1" becomes "C_1".
                        if (drawingTemplate.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                        {
                            foreach (Char invalidPathChar in Path.GetInvalidPathChars())
                            {
                                drawingTemplate = drawingTemplate.Replace(invalidPathChar, '_');
                            }
                        }
                        if (drawingTemplate.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        {
                            foreach (Char invalidFileChar in Path.GetInvalidFileNameChars())
                            {
                                drawingTemplate = drawingTemplate.Replace(invalidFileChar, '_');
                            }
                        }
                        // Matching is an exact, case-sensitive comparison of the name without its
                        // extension. Every file sharing that base name, such as a .dxf and a .pdf,
                        // is attached.
                        FileInfo[] matchingDrawings = FileInfoList.Where(f => Path.GetFileNameWithoutExtension(f.Name) == drawingTemplate).ToArray();
                        foreach (FileInfo drawingPath in matchingDrawings)
                        {
                            // The file is registered once per matching file, whatever the number
                            // of assemblies below.
                            struwalkerModel.DrawingsContainer.GetOrAddDXFFile(drawingPath.FullName, drawingType);
                            if (drawingMatchesGroupedPartPosition)
                            {
                                // Every assembly with this multi drawing's position gets the file
                                // name added to its drawing attribute. A missing or blank
                                // attribute is replaced; otherwise names are joined with ';', e.g.
                                // "M1.dxf" then "M1.pdf" gives "M1.dxf;M1.pdf".
                                foreach (AC.Applications.StruWalker.Controls.Assembly assem in PositionAssemblyMap[multiPosition])
                                {
                                    string drawingAttr;

                                    if (assem.GetAttribute<string>(DrawingAttributeKey, out drawingAttr))
                                    {
                                        if (string.IsNullOrWhiteSpace(drawingAttr))
                                        {
                                            drawingAttr = drawingPath.Name;
                                        }
                                        else
                                        {
                                            drawingAttr += ';' + drawingPath.Name;
                                        }

                                    }
                                    else
                                    {
                                        drawingAttr = drawingPath.Name;
                                    }

                                    assem.SetAttribute<string>(DrawingAttributeKey, drawingAttr);
                                }
                            }
                            drawingMissing = false;
                        }
                        if (drawingMissing)
                        {
                            // The sanitised template is recorded, not the raw plot name, so the
                            // missing-file report uses the same text that was searched for.
                            mMissingDrawingFiles.Add(drawingTemplate);
                        }
                    }
                }
            }
            
            
        }

        /// <summary>
        /// Works out the plot file name for one drawing from a plot template. Placeholders of the
        /// form %X:Y% contribute their Y part as property names. These are read through a Beam that
        /// carries the drawing's identifier, and the template, name list and property table go to
        /// the three-argument overload.
        /// </summary>
        internal string GetDrawingPlotFileName(Drawing drawing, string drawingTemplate)
        {
            DrawingHandler drawingHandler = new DrawingHandler();

            //Dirty hack to convert Drawing to Tekla.Structures.Model.Beam (really they are different interfaces so this should work)
            Type t = drawing.GetType();
            // Identifier is a non-public instance property, so it can only be reached by
            // reflection; its value gives the model-side calls below the drawing's object id.
            PropertyInfo identifierProp = t.GetProperty("Identifier", BindingFlags.NonPublic | BindingFlags.Instance);
            Identifier drawingId = (Identifier)identifierProp.GetValue(drawing, null);
            Beam tb = new Beam();
            tb.Identifier = drawingId;


            // Works on a copy, so the names added below never accumulate in the shared
            // DrawingTemplateNames list across drawings.
            ArrayList names = (ArrayList)DrawingTemplateNames.Clone();
            // Each match is the text after a ':' up to the next '%'. For example,
            // "%DRAWING:NAME%-%ASSEMBLY:POS%" yields "NAME" and "POS".
            Regex regex = new Regex(@"(?<=%*?:).*?(?=%)", RegexOptions.Singleline);
            MatchCollection matches = regex.Matches(drawingTemplate);
            foreach (Match m in matches)
            {
                //The format will be the same as here in the template %PLATE:Material% - https://support.tekla.com/doc/tekla-structures/2020/ts_template_editor_plot_template_properties
                names.Add(m.Value);
                //Need to look for prefixed match, as well as non-prefixed
                names.Add("DRAWING.USERDEFINED." + m.Value);
            }

            //Guarantee a HashTable even if it doesn't have any data in it - this seems a bit of a stupid hack but apparently, according to TEKLA it works! https://developer51.trimble.com/comment/6732#comment-6732
            System.Collections.Hashtable allUserHashTable = new System.Collections.Hashtable();
            // User properties are read first into the same table. The string and integer report
            // values for the listed names are then added to that table.
            tb.GetAllUserProperties(ref allUserHashTable);

            tb.GetStringReportProperties(names, ref allUserHashTable);
            tb.GetIntegerReportProperties(names, ref allUserHashTable);

            // The template string is overwritten with the overload's result, which is what this
            // method returns.
            drawingTemplate = GetDrawingPlotFileName(drawingTemplate, names, allUserHashTable);
            return drawingTemplate;
        }

        /// <summary>
        /// Attaches the CAM (NC) files to the parts, using the GUID map named in the "TLMPCFG.xml" file 
        /// located inside the model folder and the part positions.
        /// InputParameters :a.Tekla Model b.Current SW Model c.Flag for selected obj logic
        /// </summary>
        ///<param name="teklaModel">a.Tekla Model</param>
        ///<param name="struwalkerModel">b.Current SW Model</param>
        ///<param name="selectedObjectsOnly">c.Flag for selected obj logic</param>
        ///<param name="camfolderPath">d.Physical path to CNC file</param>
        ///<param name="logger">Z.Furnish logging parameter</param>
        private bool CreateAndAttachCamFiles(Tekla.Structures.Model.Model teklaModel, StruWalkerModel struwalkerModel, bool selectedObjectsOnly, string camfolderPath, ILogger logger)        
        {
            // Stays true only when a usable NC folder was given; all matching and reporting below
            // is skipped otherwise.
            bool process = true;
            DirectoryInfo selectedNCDirectory = null;

            // A null or empty path is reported in the log and in a message box instead of
            // throwing.
            if(camfolderPath == null || camfolderPath.Length == 0)
            {
                logger.LogMessage(msLogSeparator, LogMessageType.Verbose);
                logger.LogMessage("NC File Folder Invalid - FAIL", LogMessageType.Verbose);
                MessageBox.Show(BIMReviewStrings.ErrorCaption + Environment.NewLine + BIMReviewStrings.NCFilePathNotValid);
                process = false;
            }
            else
            {
                // CreateDirectory returns the existing folder or creates the path. The existence
                // check after it catches a folder that still cannot be seen.
                selectedNCDirectory = Directory.CreateDirectory(camfolderPath);
                if (!Directory.Exists(selectedNCDirectory.FullName))
                {
                    logger.LogMessage(msLogSeparator, LogMessageType.Verbose);
                    logger.LogMessage("NC File Folder Invalid - FAIL", LogMessageType.Verbose);
                    MessageBox.Show(BIMReviewStrings.ErrorCaption + Environment.NewLine + BIMReviewStrings.NCFilePathNotValid);
                    process = false;
                }
            }
           

            
            if (process)
            {
                //*****************Establish dependency/need For using XML*********************
                string nCGuidxmlFileFullName = GetTlmpGuidXmlFileName(teklaModel);

                //*****************Determine if parts are in XML or not***************************
                if (nCGuidxmlFileFullName != null && File.Exists(nCGuidxmlFileFullName))
                {
                    // When the GUID map exists, the NC folder becomes the folder holding the map.
                    // The position scan further down then searches that folder instead of
                    // camfolderPath.
                    selectedNCDirectory = new DirectoryInfo(Path.GetDirectoryName(nCGuidxmlFileFullName));
                    var openGuidmap = XElement.Load(nCGuidxmlFileFullName);
                    if (openGuidmap != null)
                    {
                       foreach (XElement tlmpGuid in openGuidmap.Elements("Map"))
                        {
                            // Each Map element must carry GUID and FileName attributes. The GUID
                            // text must parse, or the Guid constructor throws.
                            string readGuid = tlmpGuid.Attribute("GUID").Value;
                            Guid modelGuid = new Guid(readGuid);

                            // Map entries for GUIDs that are not in mPartMap are ignored silently.
                            if (mPartMap.ContainsKey(modelGuid))
                            {
                                //populate structure to hold camfile
                                string readFileNameOfPartInGuidXml = tlmpGuid.Attribute("FileName").Value;
                                mPartMap[modelGuid].Body.SetAttribute<string>(CamFileAttributeKey, readFileNameOfPartInGuidXml);
                                // The container gets the map's folder plus the bare file name
                                // written to the part's attribute.
                                struwalkerModel.CamFileContainer.AddCamFile(selectedNCDirectory.FullName, readFileNameOfPartInGuidXml);
                            }
                        }
                    }
                }

                logger.LogMessage("NC File Folder Resolved As: \"" + selectedNCDirectory.FullName + "\"", LogMessageType.Verbose);//XML
               //*****************Determine if parts are in XML or not***************************

                List<Tuple<string, string>> keysConflictingDueToCaseInsensitivity = new List<Tuple<string, string>>();
                // Starts as a copy of every position. Positions are removed once a file matches
                // them, so whatever remains is reported as conflicting or missing.
                List<string> remainingPositionMap = new List<string>();

                foreach (string pos in PositionEntityMap.Keys) 
                    remainingPositionMap.Add(pos);


                List<Tuple<int, FileInfo>> matchedNCFiles = new List<Tuple<int, FileInfo>>();
                List<Tuple<int, FileInfo>> unusedNCFiles = new List<Tuple<int, FileInfo>>();

                // "*.nc*" matches any extension starting with ".nc", searched in all subfolders.
                // Two files with the same base name in different folders both match the same
                // position.
                var allNCFiles = selectedNCDirectory.GetFiles("*.nc*", SearchOption.AllDirectories).ToList();
                foreach (FileInfo curNCFileInfo in allNCFiles)
                {
                    int numMatched = 0;
                    // The out-of-date mark is stripped before matching, so a marked and an
                    // unmarked file for one position yield the same key.
                    string matchableNCFileName = RemoveOutOfDateMarkSuffix(Path.GetFileNameWithoutExtension(curNCFileInfo.FullName));
                    if (PositionEntityMap.ContainsKey(matchableNCFileName))
                    {
                        string justFileName = Path.GetFileName(curNCFileInfo.FullName);
                        // Each entity at the position gets the file name. If several files map to
                        // one position, the file processed last is the value left on the entity.
                        foreach (Entity entity in PositionEntityMap[matchableNCFileName])
                        {
                            entity.Body.SetAttribute<string>(CamFileAttributeKey, justFileName);
                            // AddCamFile is called once per entity, so a file shared by n entities
                            // is passed to the container n times.
                            struwalkerModel.CamFileContainer.AddCamFile(Path.GetDirectoryName(curNCFileInfo.FullName), justFileName);
                            // The count is the number of entities given this file. It is printed
                            // as "Instances=" in the attached list.
                            ++numMatched;
                        }
                        remainingPositionMap.Remove(matchableNCFileName);
                    }                    
                    // A file whose position matched an empty entity list also counts as unused,
                    // although its position has already been removed.
                    if (numMatched == 0)
                        unusedNCFiles.Add(new Tuple<int, FileInfo>(numMatched, curNCFileInfo));
                    else
                        matchedNCFiles.Add(new Tuple<int, FileInfo>(numMatched, curNCFileInfo));
                }

                logger.LogMessage("", LogMessageType.Verbose);
                logger.LogMessage("ATTACHED NC FILES:", LogMessageType.Verbose);
                foreach (Tuple<int,FileInfo> matchedNcFile in matchedNCFiles)
                {
                    string instanceCount = "Instances=" + matchedNcFile.Item1;
                    string fileInfo = "Modified=" + matchedNcFile.Item2.LastWriteTime.ToString("dd MMMM yyyy HH:mm:ss");
                    // Padding to 14 characters keeps the date and path columns aligned for counts
                    // of up to four digits.
                    instanceCount = instanceCount.PadRight(14);
                    logger.LogMessage(instanceCount + " | " + fileInfo + " | " + matchedNcFile.Item2.FullName, LogMessageType.Verbose);

                }






                logger.LogMessage(msLogSeparator, LogMessageType.Verbose);
                // The conflict, missing and unused log sections are written only when some
                // position is left unmatched. The user warning below is built in every case.
                if (remainingPositionMap.Count > 0)
                {
                    foreach (string position in remainingPositionMap)
                    {
                        // A leftover position whose name differs from an NC file name only by case
                        // is recorded once, against the first such file. For example, position
                        // "p10" with file "P10.nc1" gives the pair ("p10", "P10").
                        string posLower = position.ToLower();
                        foreach (FileInfo fInfo in allNCFiles)
                        {
                            string filePosition = RemoveOutOfDateMarkSuffix(Path.GetFileNameWithoutExtension(fInfo.FullName));
                            if (posLower.CompareTo(filePosition.ToLower()) == 0)
                            {
                                keysConflictingDueToCaseInsensitivity.Add(new Tuple<string, string>(position, filePosition));
                                break;
                            }
                        }
                    }

                    if (keysConflictingDueToCaseInsensitivity.Count > 0)
                    {
                        logger.LogMessage("", LogMessageType.Verbose);
                        logger.LogMessage("CONFLICTING NC FILES (CASE INSENSITIVE):", LogMessageType.Verbose);
                        logger.LogMessage("(e.g. 'p10' and 'P10' are conflicting filenames):", LogMessageType.Verbose);
                        foreach (Tuple<String, String> itemPair in keysConflictingDueToCaseInsensitivity)
                        {
                            string invalidPos = itemPair.Item1;                            
                            string validPos = itemPair.Item2;
                            string instancePartIds = "";
                            // Lists at most the first seven instance ids, comma-separated, and
                            // adds "..." when there are more. Nine entities give
                            // "a,b,c,d,e,f,g,...", while three give "a,b,c".
                            for(int index = 0; index < PositionEntityMap[invalidPos].Count && index < 7; ++index)
                            {
                                Entity entity = PositionEntityMap[invalidPos][index];
                                instancePartIds += entity.InstanceID;
                                if (index != PositionEntityMap[invalidPos].Count - 1)
                                    instancePartIds += ",";
                                if (index == 6 && PositionEntityMap[invalidPos].Count > 7)
                                    instancePartIds += "...";
                            }
                            string part = "Part:" + invalidPos;
                            part = part.PadRight(14);
                            string cncName = validPos;
                            cncName = cncName.PadRight(9);
                            logger.LogMessage(part + " conflicted with " + cncName + " | EntityGuids = " + instancePartIds, LogMessageType.Verbose);
                            // Removing the conflicting position here keeps it out of the missing
                            // list below, so each position is reported under exactly one heading.
                            remainingPositionMap.Remove(invalidPos);
                        }
                        logger.LogMessage(msLogSeparator, LogMessageType.Verbose);
                    }

                    if (remainingPositionMap.Count > 0)
                    {
                        logger.LogMessage("", LogMessageType.Verbose);
                        logger.LogMessage("MISSING NC FILES:", LogMessageType.Verbose);
                        if (remainingPositionMap.Count > 0)
                        {
                            foreach (string position in remainingPositionMap)
                            {
                                string instancePartIds = "";
                                // Same seven-id limit and "..." suffix as the conflict list above.
                                for(int index = 0; index < PositionEntityMap[position].Count && index < 7; ++index)
                                {
                                    Entity entity = PositionEntityMap[position][index];
                                    instancePartIds += entity.InstanceID;
                                    if (index != PositionEntityMap[position].Count - 1){
                                        instancePartIds += ",";
                                    }
                                    if(index == 6 && PositionEntityMap[position].Count > 7) {
                                         instancePartIds += "...";
                                    }
                                }
                                string part = "Part:" + position;
                                part = part.PadRight(14);
                                logger.LogMessage(part + " | EntityGuids = " + instancePartIds, LogMessageType.Verbose);
                            }
                        }
                        logger.LogMessage(msLogSeparator, LogMessageType.Verbose);
                    }

                    if (unusedNCFiles.Count > 0)
                    {
                        logger.LogMessage("", LogMessageType.Verbose);
                        logger.LogMessage("UNUSED NC FILES:", LogMessageType.Verbose);
                        foreach (Tuple<int, FileInfo> unusedNcFile in unusedNCFiles)
                        {
                            string instanceCount = "Instances=" + unusedNcFile.Item1;
                            string fileInfo = "Modified=" + unusedNcFile.Item2.LastWriteTime.ToString("dd MMMM yyyy HH:mm:ss");
                            instanceCount = instanceCount.PadRight(14);
                            logger.LogMessage(instanceCount + " | " + fileInfo + " | " + unusedNcFile.Item2.FullName, LogMessageType.Verbose);

                        }
                        logger.LogMessage(msLogSeparator, LogMessageType.Verbose);
                    }
                }
                // The warning is built from up to three sections: missing, conflicting and unused.
                // A separator line goes between sections only when a later section follows.
                if ((unusedNCFiles.Count > 0) || (remainingPositionMap.Count > 0) || (keysConflictingDueToCaseInsensitivity.Count > 0))
                {
                    string warningMessage = "";
                    if (remainingPositionMap.Count > 0)
                    {
                        warningMessage += BIMReviewStrings.MissingNCFilesPartsCaption + Environment.NewLine;
                        foreach (string missingNcFileForPosition in remainingPositionMap)
                        {
                            warningMessage += String.Format(BIMReviewStrings.MissingNCFilesSingleCaption, missingNcFileForPosition) + Environment.NewLine;
                        }
                        if ((unusedNCFiles.Count > 0) || (keysConflictingDueToCaseInsensitivity.Count > 0))
                        {
                            warningMessage += msWarningMessageSeparator + Environment.NewLine;
                        }
                    }
                    if (keysConflictingDueToCaseInsensitivity.Count > 0)
                    {
                        warningMessage += BIMReviewStrings.MissingNCFilesConflictCaption + Environment.NewLine;
                        foreach (Tuple<string, string> itemPair in keysConflictingDueToCaseInsensitivity)
                        {
                            string invalidPos = itemPair.Item1;
                            string validPos = itemPair.Item2;

                            warningMessage += String.Format(BIMReviewStrings.NCFileConflictedPartNameCaption, invalidPos, validPos) + Environment.NewLine;
                        }
                        if (unusedNCFiles.Count > 0)
                        {
                            warningMessage += msWarningMessageSeparator + Environment.NewLine;
                        }
                    }
                    if (unusedNCFiles.Count > 0)
                    {
                        warningMessage += BIMReviewStrings.NCFilesNotUsedCaption + Environment.NewLine;
                        foreach (Tuple<int, FileInfo> unusedNcFile in unusedNCFiles)
                        {
                            string unusedNcFileName = unusedNcFile.Item2.FullName;

                            warningMessage += unusedNcFileName + Environment.NewLine;
                        }
                    }
                    if (warningMessage.Length > 0)
                    {
                        // The text is passed to AddUserWarningMessage rather than shown here; the
                        // only message boxes in this method are for an invalid folder.
                        AddUserWarningMessage(warningMessage);
                    }
                }
            }

            
            // Returns true on every path, including a rejected folder. Outcomes are reported
            // through the log, message boxes and the user warning.
            return true;
        }
        
        /// <summary>
        /// Builds the GUID map path from TLMPCfg.xml in the model folder. It joins the model path,
        /// the DirOutputDSTV value and the FilenameGUIDXML value. Returns null when the config file
        /// or its appSettings element is absent.
        /// </summary>
        private string GetTlmpGuidXmlFileName(Model teklaModel)
        {
            string guidXmlFile = null;
            string configPath = System.IO.Path.Combine(teklaModel.GetInfo().ModelPath, "TLMPCfg.xml");
            if (File.Exists(configPath))
            {                
                String outputLocation = String.Empty;
                String guidMapLocation = String.Empty;                

                var cfg = XElement.Load(configPath);
                if (cfg != null)
                {
                    var appSettings = cfg.Element("appSettings");
                    if (appSettings != null)
                    {
                        foreach (var setting in appSettings.Elements("add"))
                        {
                            // A later entry with the same key overwrites an earlier one. An entry
                            // with the right key but no value attribute throws.
                            if (setting.Attribute("key") != null && setting.Attribute("key").Value == "DirOutputDSTV")
                            {
                                outputLocation = setting.Attribute("value").Value;
                            }
                            else if (setting.Attribute("key") != null && setting.Attribute("key").Value == "FilenameGUIDXML")
                            {
                                guidMapLocation = setting.Attribute("value").Value;
                            }
                        }

                        //append the output\GUIDMap to the location of the model
                        guidXmlFile = System.IO.Path.Combine(teklaModel.GetInfo().ModelPath, System.IO.Path.Combine(outputLocation, guidMapLocation));

                    }
                }
            }
            return guidXmlFile;
        }

        /// <summary>
        /// Builds one Gantt chart per scenario in TeklaScenarioTaskMap. Each scenario's top-level
        /// tasks become rows of a fresh data set, and child tasks, parts and assemblies are added
        /// by recursion. The chart is stored under a new user attribute definition that also labels
        /// every tagged entity.
        /// </summary>
        private void CreateGanttCharts(Tekla.Structures.Model.Model teklaModel, AC.Applications.StruWalker.Controls.StruWalkerModel struwalkerModel)
        {
            var nonWorkingDays = ReadNonWorkingDaysFile(teklaModel);
            // Without the non-working days data, no charts are created at all.
            if (nonWorkingDays == null) return;

            // Takes the shift times from the first entry flagged true. They are read as four
            // times: morning start and end, then afternoon start and end. First throws if no entry
            // is flagged.
            List<DateTime> shiftTimes = nonWorkingDays.Where(v => v.Value.First == true).Select(workingDay => workingDay.Value.Second).First(); //Start and end times of the morning and afternoon shifts
            double halfDayTotalHoursWorked = shiftTimes[1].Subtract(shiftTimes[0]).TotalHours; //Want number of hours in a day
            double halfDayTotalHoursWorked2 = shiftTimes[3].Subtract(shiftTimes[2]).TotalHours;
            // Shifts of 08:00–12:00 and 13:00–17:00 give 4 + 4 = 8 hours. The task methods divide
            // planned man-hours by this value.
            HoursInWorkingDay = halfDayTotalHoursWorked + halfDayTotalHoursWorked2;

            foreach (KeyValuePair<int, List<Task>> taskList in TeklaScenarioTaskMap)
            {
                DataSet ds = new DataSet();
                InitialiseGanttDataSet(ref ds);
                Dictionary<object, List<Entity>> objectIDMap = new Dictionary<object, List<Entity>>();

                // The map key is the scenario's object id. A scenario whose object cannot be
                // selected is skipped.
                HierarchicObject hierarchicObject = (HierarchicObject)teklaModel.SelectModelObject(new Identifier(taskList.Key)); //ActualTask
                if (hierarchicObject == null) continue;

                AttributeDefinition attribDefPlanned = struwalkerModel.AddUserAttributeDefinition(hierarchicObject.Name + " - " + BIMReviewStrings.PlannedCaption, typeof(string));
                // The key is "EUA" plus the definition name. ProcessTaskChildren writes entity
                // attributes under "EUA" plus the same name, so entity values line up with this
                // definition.
                attribDefPlanned.Key = "EUA" + attribDefPlanned.Name;

                Guid projectGuid = Guid.NewGuid(); //ActualTask Guid                

                // The earliest planned start becomes the project start time. The task list must be
                // non-empty or Min throws.
                DateTime minStartDate = taskList.Value.Select(task => task.PlannedStartDate).Min(startDate => startDate); 

                foreach (Task curTask in taskList.Value)
                {
                    // Only tasks with no father are added here. Tasks with fathers are reached
                    // through ProcessTaskChildren, so no task is added twice through the
                    // hierarchy.
                    if (curTask.GetFathers().GetSize() == 0)
                    {
                        Guid taskGuid = Guid.NewGuid();
                        float taskComplete = curTask.Completeness;

                        double manHours = 0d;
                        TimeSpan taskDuration = TimeSpan.Zero;
                        // With PLAN_WORK set, the duration is man-hours over the working day in
                        // days. For example, 16 hours with an 8-hour day gives a 2-day TimeSpan.
                        // Otherwise the planned end minus the planned start is used.
                        if (curTask.GetUserProperty("PLAN_WORK", ref manHours))
                        {
                            taskDuration = TimeSpan.FromDays(manHours / HoursInWorkingDay);
                        }
                        else
                        {
                            //Only handles milestones
                            taskDuration = curTask.PlannedEndDate.Subtract(curTask.PlannedStartDate);
                        }

                        // The values follow the column order from InitialiseGanttDataSet. The row
                        // gives 13 of the 14 values, so AllProperties is left empty.
                        ds.Tables["Tasks"].Rows.Add(new object[] {
                                taskGuid,         //TaskID
                                attribDefPlanned.Name,//ProjectKey
                                curTask.Name,     //Task Name
                                curTask.Description,//Task Notes
                                curTask.PlannedStartDate, //Task Start Time
                                taskDuration, //Gantt chart format duration is a timespan
                                null,            //ParentTaskID - there are no parent tasks in the planned viewer                    
                                taskComplete,     //Completeness as a float (if it's an int then it never displays correctly)
                                "6",              //ConstraintType
                                curTask.PlannedStartDate,//ConstraintTime can never be empty, so it is set to the Task Start Time
                                null, //Deadline
                                curTask.Critical, //Milestone
                                curTask.Name      //TaskTag
                        });

                        //Process the children of the curTask here...
                        ProcessTaskChildren(curTask.GetChildren(), curTask.Name, ref ds, ref objectIDMap, taskGuid, attribDefPlanned.Name, true, teklaModel);
                    }
                }

                // The project row shares its key with every task row, so the chart can group the
                // tasks under it.
                ds.Tables["Projects"].Rows.Add(new object[] { projectGuid, attribDefPlanned.Name, attribDefPlanned.Name, minStartDate }); //Not displayed
                struwalkerModel.GanttCharts.Add(attribDefPlanned, new GanttChartDocument(attribDefPlanned, struwalkerModel, ds, objectIDMap, nonWorkingDays));
                
            }
        }

        /// <summary>
        /// Adds a row for a nested planned task, linked to its parent by parentTaskID. It then
        /// recurses into the task's children in planned mode, with this task as their parent.
        /// </summary>
        private void ProcessPlannedChildTask(Task teklaTask, string taskName, ref DataSet ganttDataSet, ref Dictionary<object, List<Entity>> entityIDMap, Guid parentTaskID, string projectKey, Model teklaModel)
        {
            Guid taskGuid = Guid.NewGuid();
            float taskComplete = teklaTask.Completeness;

            double manHours = 0d;
            TimeSpan taskDuration = TimeSpan.Zero;
            if (teklaTask.GetUserProperty("PLAN_WORK", ref manHours))
            {
                // Depends on HoursInWorkingDay having been set by CreateGanttCharts before this
                // call.
                taskDuration = TimeSpan.FromDays(manHours / HoursInWorkingDay);
            }
            else
            {
                //Only handles milestones
                taskDuration = teklaTask.PlannedEndDate.Subtract(teklaTask.PlannedStartDate);                
            }

            ganttDataSet.Tables["Tasks"].Rows.Add(new object[] {
                    taskGuid,         //TaskID
                    projectKey,//ProjectKey
                    teklaTask.Name,     //Task Name
                    teklaTask.Description,//Task Notes
                    teklaTask.PlannedStartDate, //Task Start Time
                    taskDuration, //Task Duration
                    parentTaskID,            //ParentTaskID
                    taskComplete,     //Completeness as a float (if it's an int then it never displays correctly)
                    "6",              //ConstraintType
                    teklaTask.PlannedStartDate,//ConstraintTime can never be empty, so it is set to the Task Start Time
                    null,//Deadline
                    teklaTask.Critical, //Milestone
                    teklaTask.Name             //TaskTag
            });

            //Process the children of the teklaTask here...
            ProcessTaskChildren(teklaTask.GetChildren(), teklaTask.Name, ref ganttDataSet, ref entityIDMap, taskGuid, projectKey, true, teklaModel);
        }

        /// <summary>
        /// Actual-mode counterpart of the planned method. It uses the actual start and end dates
        /// for both the start time and the duration, and recurses with planned set to false.
        /// </summary>
        private void ProcessActualChildTask(Task teklaTask, string taskName, ref DataSet ganttDataSet, ref Dictionary<object, List<Entity>> entityIDMap, Guid parentTaskID, string projectKey, Model teklaModel)
        {
            Guid taskGuid = Guid.NewGuid();
            float taskComplete = teklaTask.Completeness;

            TimeSpan taskDuration = TimeSpan.Zero;

            taskDuration = teklaTask.ActualEndDate.Subtract(teklaTask.ActualStartDate);            

            ganttDataSet.Tables["Tasks"].Rows.Add(new object[] {
                    taskGuid,         //TaskID
                    projectKey,//ProjectKey
                    teklaTask.Name,     //Task Name
                    teklaTask.Description,//Task Notes
                    teklaTask.ActualStartDate, //Task Start Time
                    taskDuration, //Task Duration
                    parentTaskID,            //ParentTaskID
                    taskComplete,     //Completeness as a float (if it's an int then it never displays correctly)
                    "6",              //ConstraintType
                    teklaTask.ActualStartDate,//ConstraintTime can never be empty, so it is set to the Task Start Time
                    null,//Deadline
                    teklaTask.Critical, //Milestone
                    teklaTask.Name             //TaskTag

            });

            //Process the children of the teklaTask here...
            ProcessTaskChildren(teklaTask.GetChildren(), teklaTask.Name, ref ganttDataSet, ref entityIDMap, taskGuid, projectKey, false, teklaModel);
        }

        /// <summary>
        /// Dispatches each child by type. Parts and assemblies are tagged with the task name and
        /// collected under taskID in entityIDMap. Nested tasks become rows whose parent is taskID.
        /// </summary>
        private void ProcessTaskChildren(ModelObjectEnumerator teklaTaskChildren, string taskName, ref DataSet ganttDataSet, ref Dictionary<object, List<Entity>> entityIDMap, Guid taskID, string projectKey, bool planned, Model teklaModel)
        {
            while(teklaTaskChildren.MoveNext())
            {
                var modelObjectChild = teklaTaskChildren.Current;
                if (modelObjectChild is Tekla.Structures.Model.Part)
                {
                    string guidText = null;
                    bool successfulReport = modelObjectChild.GetReportProperty("GUID", ref guidText);
                    Guid key = modelObjectChild.Identifier.GUID;
                    // Every part under a task must be in mPartMap, or the lookup throws.
                    Entity mapperEntity = mPartMap[key];
                    // An entity listed under several tasks keeps the name of the task visited
                    // last.
                    mapperEntity.SetAttribute<string>("EUA" + projectKey, taskName);

                    if (entityIDMap.ContainsKey(taskID))
                    {
                        entityIDMap[taskID].Add(mapperEntity);
                    }
                    else
                    {
                        entityIDMap.Add(taskID, new List<Entity>() { mapperEntity });
                    }
                }
                else if (modelObjectChild is Tekla.Structures.Model.Assembly)
                {
                    string guidText = null;
                    bool successfulReport = modelObjectChild.GetReportProperty("GUID", ref guidText);

                    Guid key = modelObjectChild.Identifier.GUID;
                    List<Entity> entities = mAssemblyMap[key].Entities.ToList();

                    foreach(Entity entity in entities)
                    {
                        entity.SetAttribute<string>("EUA" + projectKey, taskName);
                    }

                    if (entityIDMap.ContainsKey(taskID))
                    {
                        entityIDMap[taskID].AddRange(entities);
                    }
                    else
                    {
                        entityIDMap.Add(taskID, entities);
                    }
                }
                else if (modelObjectChild is Task)//It is itself a child task
                {
                    // The child task inherits the mode of its parent, so a whole tree is either
                    // planned or actual.
                    Task childTask = (Task)teklaTaskChildren.Current;
                    if (planned)
                    {
                        ProcessPlannedChildTask(childTask, childTask.Name, ref ganttDataSet, ref entityIDMap, taskID, projectKey, teklaModel);
                    }
                    else
                    {
                        ProcessActualChildTask(childTask, childTask.Name, ref ganttDataSet, ref entityIDMap, taskID, projectKey, teklaModel);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the two tables the Gantt rows are written into. Column order matters because
        /// rows are added as positional object arrays. Columns without a type take the DataTable
        /// default of string.
        /// </summary>
        private void InitialiseGanttDataSet(ref DataSet ganttDataSet)
        {
            DataTable projectTable = ganttDataSet.Tables.Add("Projects");
            projectTable.Columns.Add("ProjectID");
            projectTable.Columns.Add("ProjectKey");
            projectTable.Columns.Add("ProjectName");
            projectTable.Columns.Add("ProjectStartTime", typeof(DateTime));


            DataTable taskTable = ganttDataSet.Tables.Add("Tasks");
            taskTable.Columns.Add("TaskID");
            taskTable.Columns.Add("ProjectKey");
            taskTable.Columns.Add("TaskName");
            taskTable.Columns.Add("TaskNotes");
            taskTable.Columns.Add("TaskStartTime", typeof(DateTime));
            taskTable.Columns.Add("TaskDuration", typeof(TimeSpan));
            taskTable.Columns.Add("ParentTaskID");
            taskTable.Columns.Add("TaskPercentComplete");
            taskTable.Columns.Add("TaskConstraint");
            taskTable.Columns.Add("TaskConstraintDateTime", typeof(DateTime));
            taskTable.Columns.Add("TaskDeadline", typeof(DateTime));
            taskTable.Columns.Add("TaskMilestone");
            taskTable.Columns.Add("TaskTag");
            taskTable.Columns.Add("AllProperties", typeof(byte[]));
        }
    }
}
