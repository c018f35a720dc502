using System;
using System.Runtime.InteropServices;

namespace Zip2GoNS
{
    /// <summary>
    /// The shell's image list of small icons, whose indexes ShellItem.IconIndex gives.
    /// </summary>
    public static class SystemImageList
    {
        private const uint TVM_SETIMAGELIST = 0x1109;
        private const uint TVSIL_NORMAL = 0;

        /// <summary>
        /// Gives the tree view window the shell's small icon image list.
        /// </summary>
        public static void SetTVImageList(IntPtr treeViewHandle)
        {
            ShellAPI.SHFILEINFO shInfo;
            IntPtr imageList = ShellAPI.SHGetFileInfo(".", 0, out shInfo, (uint)Marshal.SizeOf(typeof(ShellAPI.SHFILEINFO)),
                ShellAPI.SHGFI.SHGFI_SYSICONINDEX | ShellAPI.SHGFI.SHGFI_SMALLICON);
            ShellAPI.SendMessage(treeViewHandle, TVM_SETIMAGELIST, TVSIL_NORMAL, imageList);
        }
    }
}
