/*
 * Looks up the text the shell gives a file type, such as what Explorer shows in its Type column,
 * by calling SHGetFileInfo from Shell32 with a wildcard name built from an extension.
 */
using System;
using System.Runtime.InteropServices;

namespace Zip2GoNS
{
    public class SHGetFileInfoAPI
    {
        /// <summary>
        /// No CharSet is given, so strings and ByValTStr fields marshal as ANSI and the runtime
        /// binds the SHGetFileInfoA export.
        /// </summary>
        [DllImport("Shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        private const uint SHGFI_TYPENAME = 0x400;
        /// <summary>
        /// SHGFI_USEFILEATTRIBUTES lets the shell answer from the name alone, so no such file needs
        /// to exist.
        /// </summary>
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;

        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int    iIcon;
            public uint   dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = PathData.MAX_PATH)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        static SHGetFileInfoAPI()
        {
        }

        /// <summary>
        /// Determine the type Name for a filetype using the file extension.
        /// </summary>
        /// <param name="_ext">file extension to determine _filetype name</param>
        /// <returns>File Type (name)</returns>
        public static string GetTypeName(string _ext)
        {
            SHFILEINFO shinfo = new SHFILEINFO();
            // Normalizes the argument to a wildcard: zip and .zip both become *.zip, while *.zip
            // is left as is; a null argument throws here.
            if (!_ext.StartsWith("*"))
            {
                if (!_ext.StartsWith("."))
                {
                    _ext = "*." + _ext;
                }
                else
                {
                    _ext = "*" + _ext;
                }
            }
            //use "*.ext" to retrieve only Type Name
            SHGetFileInfo(_ext, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo),
                (SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES));

            return shinfo.szTypeName;
        }
    }
}
