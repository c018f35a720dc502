/*
 * Singleton that inspects post files. GetProductType and GetProductVersion read only the first
 * line and match it against "[POST_VERSION]" patterns. Both answer at once for files that
 * FileTypes reports as mill-turn machine files, and both fall back to "-ERROR-" or 0 on any
 * failure. GetAssociatedFileList reads the whole file, or the same-named .txt for a mill-turn
 * file, and returns the names listed between two marker lines.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;
using System.Text.RegularExpressions;

namespace GalmeVik
{
    public sealed class PostInterrogator
    {
        private static readonly PostInterrogator SingleInstance = new PostInterrogator();

        private PostInterrogator()
        {

        }

        public static PostInterrogator Instance
        {
            get { return SingleInstance; }
        }

        public string GetProductType(string pst, bool displayErrors = true)
        {
            // The digit captured after P is always 0 to 4, so it always indexes within this
            // five-entry table.
            string[] producttype = { "mill", "router", "lathe", "wire", "lathe" };

            try
            {
                if (FileTypes.Instance.IsMillTurnMachineFile(pst))
                {
                    return "Mill Turn";
                }

                using (var readfile = File.OpenText(pst))
                {
                    var readtext = readfile.ReadLine();

                    if (!string.IsNullOrWhiteSpace(readtext))
                    {
                        // For example, a first line "[POST_VERSION] x P1 y" yields group "1" and
                        // returns "router". The P must have a space before it and after its digit.
                        const string pattern = @"^\[POST_VERSION\].* P([0-4]) .*$";
                        const RegexOptions options = RegexOptions.Compiled | RegexOptions.Singleline;
                        var r = new Regex(pattern, options);
                        var m = r.Match(readtext);

                        if (m.Success)
                        {
                            var index = int.Parse(m.Groups[1].ToString());
                            return producttype[index];
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // This is reached when the first line is empty or has no match, or when opening or
            // reading throws; the exception is swallowed.
            return "-ERROR-";
        }

        public int GetProductVersion(string pst)
        {

            try
            {
                if (FileTypes.Instance.IsMillTurnMachineFile(pst))
                {
                    return 0;
                }

                using (var readfile = File.OpenText(pst))
                {
                    var readtext = readfile.ReadLine();

                    if (!string.IsNullOrWhiteSpace(readtext))
                    {
                        // For example, "[POST_VERSION] x V21.00 y" returns 21. A digit run too
                        // large for int makes Parse throw, which yields 0.
                        const string pattern = @"^\[POST_VERSION\].* V([0-9]+)\..*$";
                        const RegexOptions options = RegexOptions.Compiled | RegexOptions.Singleline;
                        var r = new Regex(pattern, options);
                        var m = r.Match(readtext);

                        if (m.Success)
                        {
                            return (int.Parse(m.Groups[1].ToString()));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Zero is also the mill-turn answer, so callers cannot tell it apart from a failure.
            return 0;
        }

        public List<string> GetAssociatedFileList(string pst)
        {
            var fileList = new List<string>();

            if (string.IsNullOrWhiteSpace(pst))
            {
                return fileList;
            }

            if (FileTypes.Instance.IsMillTurnMachineFile(pst))
            {
                pst = Path.ChangeExtension(pst, ".txt");
            }

            // Unlike the two readers above, this catches no exception, so a missing or unreadable
            // file throws to the caller.
            var post = File.ReadAllText(pst);

            // Singleline lets "." cross lines, and the greedy group runs from the first marker
            // line to the last. The "\$" is a literal dollar sign ending each marker.
            const string pattern1 = @"# Associated File List\$(.*)# Associated File List\$";
            var r = new Regex(pattern1, RegexOptions.Compiled | RegexOptions.Singleline);
            var mc = r.Matches(post);

            var list = string.Empty;

            // Should only be 1
            foreach (var o in mc)
            {
                var m = (Match)o;
                list = m.Groups[1].ToString();
            }

            // Lines are split on LF only. A trailing CR stays in the text and is removed by the
            // final Trim.
            var items = list.Split(new[] { '\n' });

            foreach (var it in items)
            {
                // This keeps the text after "#" and one or more spaces. For example, "#
                // part.txt" gives "part.txt".
                const string pattern2 = @"^# +(.*)";
                var r2 = new Regex(pattern2, RegexOptions.Compiled);

                var m = r2.Match(it);

                if (m.Success)
                {
                    if (m.Groups[1].Length > 0)
                    {
                        fileList.Add(m.Groups[1].ToString().Trim());
                    }
                }
            }

            return fileList;
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls are dropped from builds without DEBUG, and the caller
        /// attributes fill in the file, member and line.
        /// </summary>
        [Conditional("DEBUG")]
        private void LogException(Exception ex,
                                  [CallerFilePath] string callerFilePath = null,
                                  [CallerMemberName] string callerMemberName = null,
                                  [CallerLineNumber] int callerLineNumber = 0)
        {
        }
    }
}
