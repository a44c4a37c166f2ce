namespace BIMReview
{
    /// <summary>
    /// English captions and messages of the plug-ins' dialogs, warnings and log.
    /// </summary>
    internal static class BIMReviewStrings
    {
        // Captions of the export and import dialogs' settings.
        internal static string OutputFilePathCaption => "Output file path";
        internal static string InputFilePathCaption => "Input file path";
        internal static string SelectedObjectsOnlyCaption => "Selected objects only";
        internal static string AttachDXFFilesCaption => "Attach Drawing files";
        internal static string DXFFileFolderCaption => "Drawing file folder";
        internal static string AttachNCFilesCaption => "Attach NC files";
        internal static string NCFileFolderCaption => "NC file folder";
        internal static string AttachGanttChartsCaption => "Attach Gantt charts";

        // The export's questions and closing messages.
        internal static string NumberingPromptCaption =>
            "Do you want to run full numbering on the model before exporting? Otherwise the marks are exported as they are.";
        internal static string ExportCompleteCaption => "Export complete";
        internal static string ExportFailedCaption => "The export did not complete. See the log file for details.";
        internal static string WarningsCaption => "Warnings:";
        internal static string DuplicateMarksWarningCaption => "Some assembly marks are the same as part marks.";
        internal static string CaseInsensitiveMarksWarningCaption =>
            "Some marks differ only in upper and lower case (e.g. 'b1' and 'B1').";
        internal static string ErrorCaption => "Error";

        // NC files.
        internal static string NCFilePathNotValid => "The NC file folder is not valid. No NC files were attached.";
        internal static string MissingNCFilesPartsCaption => "No NC file was found for these parts:";

        /// <summary>{0}: the part mark.</summary>
        internal static string MissingNCFilesSingleCaption => "Part {0}";
        internal static string MissingNCFilesConflictCaption =>
            "NC files whose names differ from the part marks only in upper and lower case:";

        /// <summary>{0}: the part mark; {1}: the NC file name.</summary>
        internal static string NCFileConflictedPartNameCaption => "Part {0} and NC file {1}";
        internal static string NCFilesNotUsedCaption => "NC files not used by any part:";

        // Model names: the suffix of a bolt that is a defined bolt set, and of a task's planned
        // dates attribute.
        internal static string SetCaption => " (Set)";
        internal static string PlannedCaption => "Planned";
    }
}
