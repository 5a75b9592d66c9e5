using System;
using System.IO;

namespace Integration
{
    /// <summary>
    /// Appends timestamped lines to the log file beside the application (Log\yyyyMMdd.log).
    /// A failure to write is swallowed, so logging never breaks the caller.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Writes one line to the log.
        /// </summary>
        /// <param name="message">The message.</param>
        public static void Write(string message)
        {
            try
            {
                string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                lock (_lock)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the message with the exception that caused it.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="ex">The exception.</param>
        public static void Write(string message, Exception ex)
        {
            Write(message + " " + (ex == null ? "" : ex.ToString()));
        }
    }
}
