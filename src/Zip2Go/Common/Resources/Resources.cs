using System.Text;
using Zip2GoNS;

namespace Zip2Go.Common.Resources
{
    /// <summary>
    /// Looks up the strings of the string table that CHook.InitResDLL has loaded.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Returns the text of the string table entry, or an empty string for an unknown ID.
        /// </summary>
        public static string Load(int id)
        {
            StringBuilder text = new StringBuilder(1024);
            return CHook.GetResStr(id, text) ? text.ToString() : string.Empty;
        }
    }
}
