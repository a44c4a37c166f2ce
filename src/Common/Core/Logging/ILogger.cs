namespace BIMReview.Common.Core.Logging
{
    /// <summary>
    /// Where log messages go: registered with <see cref="Logger"/>, or written to directly.
    /// </summary>
    internal interface ILogger
    {
        /// <summary>
        /// Records one message.
        /// </summary>
        void LogMessage(string message, LogMessageType messageType);
    }
}
