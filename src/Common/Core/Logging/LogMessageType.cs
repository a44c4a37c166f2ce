namespace BIMReview.Common.Core.Logging
{
    /// <summary>
    /// What a log message is about; the logger's detail level decides which kinds are written.
    /// </summary>
    internal enum LogMessageType
    {
        /// <summary>What a run did and with which settings; always written.</summary>
        Information,

        /// <summary>A failure, with its exception; always written.</summary>
        Exception,

        /// <summary>Itemised detail, such as the files found and matched.</summary>
        Verbose,

        /// <summary>Low-level trace, such as stack traces.</summary>
        Traffic
    }
}
