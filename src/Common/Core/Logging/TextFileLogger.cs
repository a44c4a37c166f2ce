using System;
using System.IO;

namespace BIMReview.Common.Core.Logging
{
    /// <summary>
    /// Writes each message as one line of a text file. The file is opened for each line and closed
    /// again, so what was logged is on disk even if the run stops halfway.
    /// </summary>
    internal sealed class TextFileLogger : ILogger
    {
        private readonly string mFileName;
        private readonly object mLock = new object();

        /// <summary>
        /// Opens the file with the given mode (Create empties it, Append keeps what it holds) and
        /// creates it if needed.
        /// </summary>
        public TextFileLogger(string fileName, FileMode fileMode)
        {
            mFileName = fileName;
            using (new FileStream(fileName, fileMode, FileAccess.Write, FileShare.Read))
            {
            }
        }

        /// <summary>
        /// Appends the message as a line; every kind of message is written.
        /// </summary>
        public void LogMessage(string message, LogMessageType messageType)
        {
            lock (mLock)
            {
                File.AppendAllText(mFileName, message + Environment.NewLine);
            }
        }
    }
}
