using System;
using System.IO;

namespace ShellLib
{
    /// <summary>
    /// Renames, moves, copies or deletes an archive on the file system.
    /// </summary>
    public class ShellFileOperation
    {
        /// <summary>
        /// Operation is "RENAME", "MOVE", "COPY" or "DELETE". For MOVE and COPY, to may name a
        /// folder; it then holds the full path of the new file. Returns whether the operation
        /// succeeded.
        /// </summary>
        public bool FileOper(string from, ref string to, IntPtr owner, string operation)
        {
            try
            {
                if (operation != "DELETE" && Directory.Exists(to))
                    to = Path.Combine(to, Path.GetFileName(from));

                switch (operation)
                {
                    case "RENAME":
                    case "MOVE":
                        File.Move(from, to);
                        return true;
                    case "COPY":
                        File.Copy(from, to);
                        return true;
                    case "DELETE":
                        File.Delete(from);
                        return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
