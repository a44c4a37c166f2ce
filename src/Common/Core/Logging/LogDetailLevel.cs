namespace BIMReview.Common.Core.Logging
{
    /// <summary>
    /// How much the logger passes on to its observers.
    /// </summary>
    internal enum LogDetailLevel
    {
        /// <summary>Information and exceptions only.</summary>
        Normal,

        /// <summary>Every message, verbose and trace ones included.</summary>
        Diagnostic
    }
}
