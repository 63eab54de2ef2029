using System;
using System.IO;

namespace MarkLogicConnector
{
    /// <summary>
    /// Appends timestamped lines to MarkLogicConnector.log in LogDir for messages whose priority is
    /// within PriorityThreshold (lower numbers are more severe, as in syslog). Writes nothing while
    /// LogDir is unset. Event receivers may log concurrently, so writes are serialised.
    /// </summary>
    public static class MLLog
    {
        public enum Priority
        {
            LOG_EMERG = 0, LOG_ALERT, LOG_CRIT, LOG_ERR, LOG_WARNING, LOG_NOTICE, LOG_INFO, LOG_DEBUG
        }

        private static readonly object sync = new object();

        public static string LogDir { get; set; }

        public static Priority PriorityThreshold { get; set; } = Priority.LOG_NOTICE;

        public static void Error(string message)
        {
            Write(Priority.LOG_ERR, message);
        }

        public static void Debug(string message)
        {
            Write(Priority.LOG_DEBUG, message);
        }

        private static void Write(Priority priority, string message)
        {
            string dir = LogDir;
            if (string.IsNullOrEmpty(dir) || priority > PriorityThreshold)
                return;
            lock (sync)
            {
                File.AppendAllText(Path.Combine(dir, "MarkLogicConnector.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + priority + " " + message + Environment.NewLine);
            }
        }
    }
}
