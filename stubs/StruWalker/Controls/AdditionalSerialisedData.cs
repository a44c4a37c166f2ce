// Replacement for the viewer library's document model (stand-in): data written after a document.
using System.Collections.Generic;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Named text values saved in a .bswx file after the document itself (none unless added).
    /// </summary>
    public class AdditionalSerialisedData
    {
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

        /// <summary>
        /// Creates an empty set of additional data.
        /// </summary>
        public AdditionalSerialisedData()
        {
        }

        internal IDictionary<string, string> Values
        {
            get { return mValues; }
        }
    }
}
