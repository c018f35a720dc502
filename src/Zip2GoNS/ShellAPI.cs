/*
 * Declares the Windows shell interop used by the program: flag enums, the SHFILEINFO structure,
 * shell32 and user32 entry points, and the IShellFolder and IEnumIDList COM interfaces. None of it
 * holds logic or state, apart from the IID field. A typical path starts with SHGetDesktopFolder to
 * get the root IShellFolder, then EnumObjects to get an IEnumIDList, whose Next method yields item
 * ID lists. Those lists can then be passed to SHGetFileInfo, SHGetPathFromIDList or
 * GetDisplayNameOf. Interface methods return raw HRESULTs that are compared with S_OK.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zip2GoNS
{
  public class ShellAPI
  {
    /// <summary>
    /// With SHGFI_USEFILEATTRIBUTES, SHGetFileInfo uses this attribute instead of touching the
    /// file, so the path need not exist.
    /// </summary>
    public const int FILE_ATTRIBUTE_NORMAL = 0x00000080;
    /// <summary>
    /// Success HRESULT for the PreserveSig methods and for SHGetDesktopFolder; S_FALSE (1) is also
    /// a non-error result.
    /// </summary>
    public const int S_OK = 0;

    /// <summary>
    /// Attribute bits from GetAttributesOf. The mask members combine others, e.g. 0x177 is
    /// 0x1|0x2|0x4|0x10|0x20|0x40|0x100. SFGAO_HASSUBFOLDER and SFGAO_CONTENTSMASK share
    /// 0x80000000, so ToString may show either name for that bit.
    /// </summary>
    [Flags]
    public enum SFGAOF : uint
    {
      SFGAO_CANCOPY = 0x1,
      SFGAO_CANMOVE = 0x2,
      SFGAO_CANLINK = 0x4,
      SFGAO_STORAGE = 0x8,
      SFGAO_CANRENAME = 0x10,
      SFGAO_CANDELETE = 0x20,
      SFGAO_HASPROPSHEET = 0x40,
      SFGAO_DROPTARGET = 0x100,
      SFGAO_CAPABILITYMASK = 0x177,
      SFGAO_ENCRYPTED = 0x00002000,
      SFGAO_ISSLOW = 0x00004000,
      SFGAO_GHOSTED = 0x00008000,
      SFGAO_LINK = 0x00010000,
      SFGAO_SHARE = 0x00020000,
      SFGAO_READONLY = 0x00040000,
      SFGAO_HIDDEN = 0x00080000,
      SFGAO_DISPLAYATTRMASK = 0x000FC000,
      SFGAO_FILESYSANCESTOR = 0x10000000,
      SFGAO_FOLDER = 0x20000000,
      SFGAO_FILESYSTEM = 0x40000000,
      SFGAO_HASSUBFOLDER = 0x80000000,
      SFGAO_CONTENTSMASK = 0x80000000,
      SFGAO_VALIDATE = 0x01000000,
      SFGAO_REMOVABLE = 0x02000000,
      SFGAO_COMPRESSED = 0x04000000,
      SFGAO_BROWSABLE = 0x08000000,
      SFGAO_NONENUMERATED = 0x00100000,
      SFGAO_NEWCONTENT = 0x00200000,
      SFGAO_STREAM = 0x00400000,
      SFGAO_STORAGEANCESTOR = 0x00800000,
      SFGAO_STORAGECAPMASK = 0x70C50008
    }

    /// <summary>
    /// SHGFI_LARGEICON is 0, so it cannot be tested with HasFlag; a large icon is what is returned
    /// when SHGFI_SMALLICON is not set.
    /// </summary>
    [Flags]
    public enum SHGFI : int
    {
      SHGFI_ICON = 0x000000100,     // get icon
      SHGFI_DISPLAYNAME = 0x000000200,     // get display name
      SHGFI_TYPENAME = 0x000000400,     // get type name
      SHGFI_ATTRIBUTES = 0x000000800,     // get attributes
      SHGFI_ICONLOCATION = 0x000001000,     // get icon location
      SHGFI_EXETYPE = 0x000002000,     // return exe type
      SHGFI_SYSICONINDEX = 0x000004000,     // get system icon index
      SHGFI_LINKOVERLAY = 0x000008000,     // put a link overlay on icon
      SHGFI_SELECTED = 0x000010000,     // show icon in selected state
      SHGFI_ATTR_SPECIFIED = 0x000020000,     // get only specified attributes
      SHGFI_LARGEICON = 0x000000000,     // get large icon
      SHGFI_SMALLICON = 0x000000001,     // get small icon
      SHGFI_OPENICON = 0x000000002,     // get open icon
      SHGFI_SHELLICONSIZE = 0x000000004,     // get shell size icon
      SHGFI_PIDL = 0x000000008,     // pszPath is a pidl
      SHGFI_USEFILEATTRIBUTES = 0x000000010,     // use passed dwFileAttribute
      SHGFI_ADDOVERLAYS = 0x000000020,     // apply the appropriate overlays
      SHGFI_OVERLAYINDEX = 0x000000040,     // Get the index of the overlay
    }

    /// <summary>
    /// Passed to EnumObjects; combine FOLDERS and NONFOLDERS to enumerate both kinds of item.
    /// </summary>
    [Flags]
    public enum SHCONTF : uint
    {
      SHCONTF_FOLDERS = 0x00000020,   //For shell browser
      SHCONTF_NONFOLDERS = 0x00000040,   //For shell browser
      SHCONTF_INCLUDEHIDDEN = 0x00000080,   //For shell browser
      SHCONTF_INIT_ON_FIRST_NEXT = 0x00000100,   //For enumerator implementations
      SHCONTF_NETPRINTERSRCH = 0x00000200,   //For enumerator implementations
      SHCONTF_SHAREABLE = 0x00000400,   //For enumerator implementations
      SHCONTF_STORAGE = 0x00000800    //For enumerator implementations
    }

    /// <summary>
    /// Field order and the fixed string sizes of MAX_PATH and 80 characters must match the native
    /// layout, because the size of this struct is passed as cbFileInfo.
    /// </summary>
    public struct SHFILEINFO
    {
      public IntPtr hIcon;
      public int iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = PathData.MAX_PATH)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    //IID_IShellFolder 000214E6-0000-0000-C000-000000000046
    public static Guid IID_IShellFolder = new Guid("000214E6-0000-0000-C000-000000000046");

    [DllImport("user32.dll", SetLastError = false)]
    public static extern int SendMessage(IntPtr pWnd, uint uMsg, uint wParam, IntPtr lParam);

    /// <summary>
    /// Returns an HRESULT; on S_OK the out parameter holds the root of the shell namespace.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = false)]
    public static extern int SHGetDesktopFolder(out IShellFolder ppshf);

    /// <summary>
    /// Path overload; cbFileInfo is the marshalled size of SHFILEINFO, and when SHGFI_ICON is
    /// requested the caller must destroy the returned hIcon.
    /// </summary>
    [DllImport("shell32.dll")]
    public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttribs, out SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

    /// <summary>
    /// ID-list overload, which requires SHGFI_PIDL in uFlags so the first argument is read as a
    /// pointer.
    /// </summary>
    [DllImport("shell32.dll")]
    public static extern IntPtr SHGetFileInfo(IntPtr pIDL, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

    /// <summary>
    /// On success ppidl receives a newly allocated ID list that the caller must free with
    /// Marshal.FreeCoTaskMem.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = false)]
    public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, CSIDL nFolder, ref IntPtr ppidl);

    /// <summary>
    /// Returns a new ID list made of the parent followed by the child; the inputs are unchanged,
    /// and the result must be freed by the caller.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = false)]
    public static extern IntPtr ILCombine(IntPtr pIDLParent, IntPtr pIDLChild);

    /// <summary>
    /// The StringBuilder needs a capacity of at least MAX_PATH. Returns zero for items with no
    /// file-system path, such as virtual folders.
    /// </summary>
    [DllImport("shell32.dll", SetLastError = false)]
    public static extern int SHGetPathFromIDList(IntPtr pIDL, StringBuilder strPath);

    [DllImport("shell32.dll", SetLastError = false)]
    public static extern bool ILIsEqual(IntPtr pIDL_1, IntPtr pIDL_2);

    /// <summary>
    /// The values are single folder identifiers passed one at a time to SHGetSpecialFolderLocation;
    /// they are not meant to be combined.
    /// </summary>
    [Flags]
    public enum CSIDL : uint
    {
      CSIDL_DESKTOP = 0x0000,
      CSIDL_INTERNET = 0x0001,
      CSIDL_PROGRAMS = 0x0002,
      CSIDL_CONTROLS = 0x0003,
      CSIDL_PRINTERS = 0x0004,
      CSIDL_PERSONAL = 0x0005,
      CSIDL_FAVORITES = 0x0006,
      CSIDL_STARTUP = 0x0007,
      CSIDL_RECENT = 0x0008,
      CSIDL_SENDTO = 0x0009,
      CSIDL_BITBUCKET = 0x000a,
      CSIDL_STARTMENU = 0x000b,
      CSIDL_MYDOCUMENTS = 0x000c,
      CSIDL_MYMUSIC = 0x000d,
      CSIDL_MYVIDEO = 0x000e,
      CSIDL_DESKTOPDIRECTORY = 0x0010,
      CSIDL_DRIVES = 0x0011,
      CSIDL_NETWORK = 0x0012,
      CSIDL_NETHOOD = 0x0013,
      CSIDL_FONTS = 0x0014,
      CSIDL_TEMPLATES = 0x0015,
      CSIDL_COMMON_STARTMENU = 0x0016,
      CSIDL_COMMON_PROGRAMS = 0X0017,
      CSIDL_COMMON_STARTUP = 0x0018,
      CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019,
      CSIDL_APPDATA = 0x001a,
      CSIDL_PRINTHOOD = 0x001b,
      CSIDL_WINDOWS = 0x0024,
      CSIDL_SYSTEM = 0x0025,
      CSIDL_PROGRAM_FILES = 0x0026,
      CSIDL_MYPICTURES = 0x0027
    }

    /// <summary>
    /// SHGDN_INFOLDER can be combined with SHGDN_FORPARSING or SHGDN_FOREDITING to get a name
    /// relative to its parent folder.
    /// </summary>
    [Flags]
    public enum SHGNO : uint
    {
      SHGDN_NORMAL = 0x0000,
      SHGDN_INFOLDER = 0x0001,
      SHGDN_FOREDITING = 0x1000,
      SHGDN_FORADDRESSBAR = 0x4000,
      SHGDN_FORPARSING = 0x8000
    }

    /// <summary>
    /// Type tags that say where a native STRRET holds its text: a wide string pointer, an offset
    /// into the ID list, or inline ANSI characters.
    /// </summary>
    [Flags]
    public enum STRRET : uint
    {
      STRRET_WSTR = 0x0000,
      STRRET_OFFSET = 0x0001,
      STRRET_CSTR = 0x0002
    }

    /// <summary>
    /// Method order must match the native vtable order exactly, because COM calls by slot and not
    /// by name. PreserveSig makes each call return its HRESULT instead of throwing.
    /// </summary>
    [ComImport(), Guid("000214E6-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellFolder
    {
      [PreserveSig()]
      uint ParseDisplayName(IntPtr hwnd, IntPtr pbc, [In, MarshalAs(UnmanagedType.LPWStr)] string
         pszDisplayName, out uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);

      [PreserveSig()]
      uint EnumObjects(IntPtr hwnd, SHCONTF grfFlags, out IEnumIDList ppenumIDList);

      [PreserveSig()]
      uint BindToObject(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, out IShellFolder ppv);

      [PreserveSig()]
      uint BindToStorage(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);

      [PreserveSig()]
      int CompareIDs(int lParam, IntPtr pidl1, IntPtr pidl2);

      [PreserveSig()]
      uint CreateViewObject(IntPtr hwndOwner, [In] ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);

      [PreserveSig()]
      uint GetAttributesOf(int cidl, out IntPtr apidl, out SFGAOF rgfInOut);

      [PreserveSig()]
      uint GetUIObjectOf(IntPtr hwndOwner, int cidl, [In, MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, [In] ref Guid riid, IntPtr rgfReserved,
                         [MarshalAs(UnmanagedType.Interface)] out object ppv);

      [PreserveSig()]
      uint GetDisplayNameOf(IntPtr pidl, SHGNO uFlags, out STRRET pName);

      [PreserveSig()]
      uint SetNameOf(IntPtr hwnd, IntPtr pidl, [In, MarshalAs(UnmanagedType.LPWStr)] string pszName, SHGNO uFlags, out IntPtr ppidlOut);
    }

    /// <summary>
    /// Next returns S_OK while items are fetched and S_FALSE once the list is exhausted; each ID
    /// list it returns belongs to the caller and must be freed with Marshal.FreeCoTaskMem.
    /// </summary>
    [ComImport(), Guid("000214F2-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumIDList
    {
      [PreserveSig()]
      uint Next(uint celt, out IntPtr rgelt, out int pceltFetched);

      [PreserveSig()]
      uint Skip(uint celt);

      [PreserveSig()]
      uint Reset();

      [PreserveSig()]
      uint Clone(out IEnumIDList ppenum);
    }
  }
}
