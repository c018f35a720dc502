/*
 * Wraps the Windows Forms open and save file dialogs behind a settable property bag. The caller
 * fills in the title, starting folder, default extension, filter index and Filters list, then
 * calls GetOpenFileName or GetSaveFileName. Each of these builds a fresh dialog, shows it modally
 * and disposes it. FileName then holds the chosen path after OK and is emptied after cancel.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace WelroZo
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class DorririaFileDialog
    {
        public DorririaFileDialog()
        {
            Owner = System.IntPtr.Zero;

            FileName = string.Empty;
            Filters = new List<FilterEntry>();
        }

        public string FileName { get; set; }

        public string DefaultExt { get; set; }

        public string Filter { get; set; }
        /// <summary>
        /// FileDialog's FilterIndex is 1-based, so 1 selects the first Filters entry.
        /// </summary>
        public int FilterIndex { get; set; }

        public string InitialDirectory { get; set; }

        public bool RestoreDirectory { get; set; }

        public string Title { get; set; }

        public System.IntPtr Owner { get; set; }

        public List<FilterEntry> Filters { get; set; }

        public bool GetOpenFileName()
        {
            return FileOpenDialog();
        }

        public bool GetSaveFileName()
        {
            return FileSaveAsDialog();
        }

        private bool FileOpenDialog()
        {
            // The open dialog is not given the current FileName; only the save dialog starts from
            // it.
            using (var ofd = new OpenFileDialog
            {
                InitialDirectory = this.InitialDirectory,
                Title = this.Title,
                Filter = this.SetFilter(),
                FilterIndex = this.FilterIndex,
                DefaultExt = this.DefaultExt,
                RestoreDirectory = this.RestoreDirectory
            })
            {
                var bRetVal = (ofd.ShowDialog() == DialogResult.OK);
                FileName = bRetVal ? ofd.FileName : string.Empty;
                return bRetVal;
            }
        }

        private bool FileSaveAsDialog()
        {
            using (var sfd = new SaveFileDialog
            {
                InitialDirectory = this.InitialDirectory,
                Title = this.Title,
                FileName = this.FileName,
                Filter = this.SetFilter(),
                FilterIndex = this.FilterIndex,
                DefaultExt = this.DefaultExt,
                RestoreDirectory = this.RestoreDirectory
            })
            {
                var bRetVal = (sfd.ShowDialog() == DialogResult.OK);
                FileName = bRetVal ? sfd.FileName : string.Empty;
                return bRetVal;
            }
        }

        /// <summary>
        /// For example, entries ("Text", "*.txt") and ("All", "*.*") give "Text|*.txt|All|*.*||":
        /// each pair ends in the delimiter, and one more delimiter closes the string.
        /// </summary>
        private string SetFilter(char delimeter = '|')
        {
            var sb = new StringBuilder();

            foreach (var f in Filters)
            {
                sb.AppendFormat("{0}{1}{2}{3}", f.Display, delimeter, f.Extension, delimeter);
            }

            sb.Append(delimeter);

            return sb.ToString();
        }

        /// <summary>
        /// One filter pair: Display is the label shown in the dialog and Extension is the pattern
        /// it matches, both fixed at construction.
        /// </summary>
        public class FilterEntry
        {
            public FilterEntry(string display, string extension)
            {
                Display = display;
                Extension = extension;
            }

            public string Display { get; private set; }

            public string Extension { get; private set; }
        }
    }
}
