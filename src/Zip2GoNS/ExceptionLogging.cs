/*
 * Reports an exception with its message and the caller's file, member and source position, which
 * the compiler fills in through the caller-info attributes. ShowException shows the report in a
 * message box, and LogException records it as an error in the Mastercam event log. Both use the
 * title "Zip2Go", or "Zip2Go  - " plus the location when one is given.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Mastercam.IO;
using Mastercam.IO.Types;

namespace Zip2GoNS
{
    public class ExceptionLogging
    {
        /// <summary>
        /// Takes an exception and displays a messagebox (only in debug)
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="location"></param>
        [Conditional("DEBUG")]
        public static void ShowException(Exception ex, string location = "",
            [CallerFilePath] string callerFilePath = null,
            [CallerMemberName] string callerMemberName = null,
            [CallerLineNumber] int callerLineNumber = 0)
        {
            // Because of Conditional("DEBUG"), calls to this method, including evaluation of their
            // arguments, are dropped from builds that do not define DEBUG.
            MessageBox.Show($"Exception: {ex.Message}" +
                $"{System.Environment.NewLine}File: {callerFilePath}{System.Environment.NewLine}Line: {callerLineNumber}{System.Environment.NewLine}Member: {callerMemberName}",
                String.IsNullOrEmpty(location) ? "Zip2Go" : "Zip2Go  - " + location, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Logs an exception into the Mastercam Event Viewer (Code Expert)
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="location"></param>
        public static void LogException(Exception ex, string location = "",
            [CallerFilePath] string callerFilePath = null,
            [CallerMemberName] string callerMemberName = null,
            [CallerLineNumber] int callerLineNumber = 0)
        {
            // Unlike ShowException, this is always compiled in, and it sends the report to
            // EventManager.LogEvent with Error severity.
            EventManager.LogEvent(MessageSeverityType.Error, String.IsNullOrEmpty(location) ? "Zip2Go" : "Zip2Go  - " + location,
                $"Exception: {ex.Message}" +
                $"{System.Environment.NewLine}File: {callerFilePath}{System.Environment.NewLine}Line: {callerLineNumber}{System.Environment.NewLine}Member: {callerMemberName}");
        }
    }
}
