using System;
using System.Collections.Generic;

namespace BIMReview.Common.Core.Logging
{
    /// <summary>
    /// The process-wide logger: passes each message that its detail level lets through to every
    /// registered observer.
    /// </summary>
    internal sealed class Logger
    {
        private static readonly Logger mInstance = new Logger();

        private readonly List<ILogger> mObservers = new List<ILogger>();
        private LogDetailLevel mLevel = LogDetailLevel.Normal;

        private Logger()
        {
        }

        /// <summary>
        /// The one logger of the process.
        /// </summary>
        public static Logger Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// Sets which messages are passed on from now.
        /// </summary>
        public void SetLoggingLevel(LogDetailLevel level)
        {
            mLevel = level;
        }

        /// <summary>
        /// Adds an observer; one already registered is not added twice.
        /// </summary>
        public void RegisterObserver(ILogger observer)
        {
            lock (mObservers)
            {
                if (!mObservers.Contains(observer))
                {
                    mObservers.Add(observer);
                }
            }
        }

        /// <summary>
        /// Removes an observer, which then gets no more messages.
        /// </summary>
        public void UnregisterObserver(ILogger observer)
        {
            lock (mObservers)
            {
                mObservers.Remove(observer);
            }
        }

        /// <summary>
        /// Passes the message to every observer unless the detail level leaves its kind out.
        /// </summary>
        public void LogMessage(string message, LogMessageType messageType)
        {
            if (mLevel != LogDetailLevel.Diagnostic &&
                (messageType == LogMessageType.Verbose || messageType == LogMessageType.Traffic))
            {
                return;
            }

            ILogger[] observers;
            lock (mObservers)
            {
                observers = mObservers.ToArray();
            }
            foreach (ILogger observer in observers)
            {
                observer.LogMessage(message, messageType);
            }
        }

        /// <summary>
        /// Logs the message followed by the source (when given) and the exception's type and text,
        /// e.g. "Export failed: System.IO.IOException: Disk full".
        /// </summary>
        public void LogMessage(string message, LogMessageType messageType, object source, Exception exception)
        {
            string text = message;
            if (source != null)
            {
                text += " [" + source + "]";
            }
            if (exception != null)
            {
                text += ": " + exception.GetType().FullName + ": " + exception.Message;
            }
            LogMessage(text, messageType);
        }
    }
}
