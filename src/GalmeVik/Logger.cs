using System;
using System.IO;

namespace GalmeVik
{
    /// <summary>
    /// Simple Logger to write progess into my Temp folder.
    /// </summary>
    class Logger
    {
        /// <summary>
        /// When this is unset, the first log call sets it to a file in the temp subfolder. A value
        /// set before that call redirects all later logging.
        /// </summary>
        public static string LogFileName { get; set; }

        public static void Log(string logMessage, bool addTimeStamp = true)
        {
            // Opens and closes the file for every message, and an I/O error here reaches the
            // caller.
            using (var w = File.AppendText(MakeLogName()))
            {
                Log(logMessage, w, addTimeStamp);
            }
        }

        public static void Log(string file, string logMessage, bool addTimeStamp = true)
        {
            using (var w = File.AppendText(file))
            {
                Log(logMessage, w, addTimeStamp);
            }
        }

        public static bool DeleteLog()
        {
            var ok = false;
            // The name is resolved before the check, so this can create the log folder even when
            // there is no log.
            if(File.Exists(MakeLogName()))
            {
                try
                {
                    File.Delete(MakeLogName());
                    ok = true;
                }
                catch(Exception)
                {
                    //Ignore...
                }
            }

            return ok;
        }
        
        /// <summary>
        /// Logs the logMessage and adds a trailing line separator before writing.
        /// </summary>
        /// <param name="logMessage">String to be logged.</param>
        /// <param name="tw">TextWriter Stream to read.</param>
        private static void Log(string logMessage, TextWriter tw, bool addTimeStamp = true)
        {
            // Every message starts with a separator line; the timestamp is optional so that
            // follow-up blocks, such as the missing-file list, can skip it.
            tw.WriteLine("----------------------------------------");
            if (addTimeStamp)
            {
                tw.WriteLine($"{DateTime.Now.ToShortDateString()} {DateTime.Now.ToLongTimeString()}");
            }
            tw.WriteLine($"{logMessage}");
        }

        private static string MakeLogName()
        {
            if (string.IsNullOrWhiteSpace(LogFileName))
            {
                // First create log file in the Temp folder
                var folderName = Path.Combine(Path.GetTempPath(), MastercamPaths.TempFolderRootName);
                Directory.CreateDirectory(folderName);
                LogFileName = Path.Combine(folderName, MastercamPaths.LogFileName);
            }
            return LogFileName;
        }
    }
}
