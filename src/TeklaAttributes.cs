namespace BIMReview
{
    /// <summary>
    /// Names of the Tekla report and user properties that the plug-ins read and write.
    /// </summary>
    public static class TeklaAttributes
    {
        /// <summary>
        /// The camber of a part.
        /// </summary>
        public static readonly string CamberReportKey = "CAMBER";
    }
}
