using System;
using System.Text;
using System.Windows.Forms;
using Resources = Zip2Go.Common.Resources.Resources;
using ResID = Zip2Go.Common.Resources.ResID;

namespace Zip2GoNS
{
    /// <summary>
    /// Message box helper methods.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// (Error) Shows message box with exception details.
        /// </summary>
        /// <param name="msg">The error message.</param>
        /// <param name="ex">The exception with details</param>
        public static void ExceptionMsgBox(string msg, Exception ex)
        {
            // The title is loaded from the string table, and only an OK button is shown.
            MsgBox(BuildExceptionMessage(msg, ex),
                ResID.IDS_ERROR,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Builds the exception message to display to the user.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="ex">The exception.</param>
        /// <returns>The exception message</returns>
        public static string BuildExceptionMessage(string msg, Exception ex)
        {
            // Callers may pass an empty msg. The text then starts with the two blank lines added
            // next.
            StringBuilder errMsg = new StringBuilder(msg);

            errMsg.Append("\n\n");
            errMsg.Append(ex.Message);

            if (ex.InnerException != null)
            {
                errMsg.Append("\n\n");
                // This appends the inner exception's full ToString text, including type and stack
                // trace, not just its Message. Only one level of inner exception is shown.
                errMsg.Append(ex.InnerException);
            }

            return errMsg.ToString();
        }

        /// <summary>
        /// The other overloads resolve their string IDs and then end here or in MessageBox.Show
        /// with OK only.
        /// </summary>
        public static DialogResult MsgBox(string msg,
            string title,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            return MessageBox.Show(msg, title, buttons, icon);
        }

        /// <summary>
        /// Display message box with OK button only
        /// </summary>
        /// <param name="msg">Message to display</param>
        /// <param name="title">Title of message box</param>
        /// <param name="icon">Icon for button</param>
        public static DialogResult MsgBox(string msg,
            string title,
            MessageBoxIcon icon)
        {
            return MessageBox.Show(msg, title, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Display message box with OK button only
        /// </summary>
        /// <param name="msgID">Message string ID in string table</param>
        /// <param name="titleID">Title string ID in string table</param>
        /// <param name="icon">Icon style</param>
        public static DialogResult MsgBox(int msgID,
            int titleID,
            MessageBoxIcon icon)
        {
            // Both IDs are resolved through Resources.Load before the box is shown.
            return MsgBox(
                Resources.Load(msgID),
                Resources.Load(titleID),
                MessageBoxButtons.OK,
                icon);
        }

        /// <summary>
        /// Display message box with OK button only
        /// </summary>
        /// <param name="msg">Message to display</param>
        /// <param name="titleID">Title string ID in string table</param>
        /// <param name="icon">Icon style</param>
        public static DialogResult MsgBox(string msg,
            int titleID,
            MessageBoxIcon icon)
        {
            return MsgBox(msg,
                Resources.Load(titleID),
                MessageBoxButtons.OK,
                icon);
        }

        /// <summary>
        /// This overload lets the caller choose the buttons and read back the DialogResult.
        /// </summary>
        public static DialogResult MsgBox(int msgID,
            int titleID,
            MessageBoxButtons buttons,
            MessageBoxIcon icon)
        {
            return MsgBox(
                Resources.Load(msgID),
                Resources.Load(titleID),
                buttons,
                icon);
        }

        /// <summary>
        /// Only the title is looked up by ID here; msg is shown as given.
        /// </summary>
        public static DialogResult MsgBox(string msg, int titleID, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MsgBox(msg,
                Resources.Load(titleID),
                buttons,
                icon);
        }
    }
}
