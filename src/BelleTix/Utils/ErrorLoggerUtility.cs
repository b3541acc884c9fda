using System;
using System.Configuration;
using System.IO;
using IBelleTix.Utils;

namespace BelleTix.Utils
{
    /// <summary>
    /// Appends errors to the log file the setting ErrorLogFile names.
    /// </summary>
    public class ErrorLoggerUtility : IErrorLoggerUtility
    {
        private static readonly object sync = new object();

        public void LogError(string pMessage)
        {
            lock (sync)
            {
                File.AppendAllText(ConfigurationManager.AppSettings["ErrorLogFile"], DateTime.Now.ToString("s") + " " + pMessage + Environment.NewLine);
            }
        }
    }
}
