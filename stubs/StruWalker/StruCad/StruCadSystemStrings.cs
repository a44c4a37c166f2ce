// Replacement for the viewer library's shared captions (AC.Shared.StruCad): the review file caption.
namespace AC.Shared.StruCad
{
    /// <summary>
    /// Captions shared by the plug-ins.
    /// </summary>
    public static class StruCadSystemStrings
    {
        /// <summary>
        /// The name of a .bswx review file in file dialog filters.
        /// </summary>
        public static string StruWalkerFileCaption
        {
            get { return "BIM-Review file"; }
        }
    }
}
