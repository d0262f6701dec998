/*
 * Writes log entries through the single shared AppLogger instance. Each LogInfo and LogError
 * overload ends in Log, which builds one tab-separated line of timestamp, message type, caller and
 * message. Log appends that line to a fixed file under the local application data folder and
 * echoes it to the console while the static LogToConsole flag is true.
 */
using System;
using System.IO;

namespace Logger
{
    public enum MessageType
    {
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// Appends one line per entry (time, type, caller, message) to the application's log file in
    /// the user's local application data folder, and to the console when LogToConsole is set.
    /// Logging never throws.
    /// </summary>
    public sealed class AppLogger
    {
        /// <summary>
        /// Created once when the type initialises; the private constructor leaves Instance as the
        /// only way to get a logger.
        /// </summary>
        private static readonly AppLogger mInstance = new AppLogger();
        private static bool mLogToConsole = true;
        /// <summary>
        /// Serialises appends to the log file between threads that log at the same time.
        /// </summary>
        private readonly object mLock = new object();

        private AppLogger()
        {
        }

        public static AppLogger Instance
        {
            get { return mInstance; }
        }

        public static bool LogToConsole
        {
            get { return mLogToConsole; }
            set { mLogToConsole = value; }
        }

        public static string LogFilePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BingoMaker.log");
            }
        }

        public void LogInfo(string pMethod, string pMessage)
        {
            Log(pMethod, string.Empty, pMessage, MessageType.Information);
        }

        public void LogError(string pMethod, string pMessage)
        {
            Log(pMethod, string.Empty, pMessage, MessageType.Error);
        }

        public void LogError(string pMethod, Exception pErr)
        {
            LogError(pMethod, string.Empty, pErr);
        }

        public void LogError(string pMethod, string pMessage, Exception pErr)
        {
            // Message and exception text are joined by a space and trimmed, so an empty message
            // gives just the exception text and a null exception leaves only the message.
            string lMessage = string.Format("{0} {1}", pMessage, pErr == null ? string.Empty : pErr.ToString()).Trim();
            Log(pMethod, string.Empty, lMessage, MessageType.Error);
        }

        public void Log(string pCaller, string pSource, string pMessage, MessageType pMessageType)
        {
            // A source is shown in brackets after the caller; every wrapper above passes an empty
            // source, so only direct Log calls add one.
            string lCaller = string.IsNullOrEmpty(pSource) ? pCaller : string.Format("{0} ({1})", pCaller, pSource);
            string lLine = string.Format(SystemUtility.Misc.EnUk, "{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}", DateTime.Now, pMessageType, lCaller, pMessage);
            try
            {
                lock (mLock)
                {
                    // The folder is created first because AppendAllText does not create missing
                    // folders.
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, lLine + Environment.NewLine);
                }
                // If the append throws, the catch drops the entry and skips the console line too,
                // because the console write comes after the append inside the try.
                if (LogToConsole)
                {
                    Console.WriteLine(lLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
