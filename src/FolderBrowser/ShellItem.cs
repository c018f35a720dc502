using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using static Zip2GoNS.ShellAPI;
using Zip2GoNS;
using Zip2Go.Common.Resources;


namespace FolderBrowser
{
    /// <summary>
    /// Wraps one shell namespace item: its full PIDL, display name, icon index, path and, for
    /// accepted folders, a bound IShellFolder. The parameterless constructor must run first,
    /// because it sets the static root shell that every sub-item relies on.
    /// </summary>
    public class ShellItem
    {
        public bool IsValid {
            get
            {
                return isValid;
            }
        }
        private string m_strDisplayName = string.Empty;
        private int m_iIconIndex = -1;
        private static bool haveRootShell = false;
        private bool isValid = false;
        private static IShellFolder m_shRootShell = null;
        private IShellFolder m_shShellFolder = null;
        private IntPtr m_pIDL = IntPtr.Zero;
        private string m_strPath = string.Empty;
        private IEnumIDList m_pEnum = null;
        private bool m_bIsFolder = false;
        private bool m_bHasSubFolder = false;
        private bool m_IsExcluded = false;

        // array of PIDLs for excluded folders 
        private System.Collections.ArrayList ExcludedItems;

        public ShellItem() //constructor creating you root shell item
        {
            int hr = 0;

            try
            {
                // The root shell field is static, so creating another root item replaces it for
                // all items.
                m_shRootShell = null;
                hr = ShellAPI.SHGetDesktopFolder(out m_shRootShell);

                if (hr != ShellAPI.S_OK)
                {
                    //Unable to get root shell folder. Aborting...
                    throw new COMException(null, hr);
                }
            }
            catch (COMException ecom)
            {
                // Failures are only reported; the constructor carries on and still marks the item
                // valid.
                Messages.MsgBox(ecom.Message + "\n\n" + ecom.Source + ": " + ecom.StackTrace, ResID.IDS_ERROR, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                string strSource = string.Empty;
                string strStackTrace = string.Empty;
                if (ex.Source != null) strSource = ex.Source;
                if (ex.StackTrace != null) strStackTrace = " :" + ex.StackTrace;
                Messages.ExceptionMsgBox(strSource + strStackTrace, ex);
            }


            //get the PIDL of the root          
            try
            {
                hr = ShellAPI.SHGetSpecialFolderLocation(IntPtr.Zero, ShellAPI.CSIDL.CSIDL_DESKTOP, ref m_pIDL);
                if (hr != ShellAPI.S_OK)
                {
                    throw new COMException(null, hr);
                }
            }
            catch (COMException ecom)
            {
                Messages.MsgBox(ecom.Message, ResID.IDS_ERROR, MessageBoxIcon.Error);
            }

            SHFILEINFO shInfo = new SHFILEINFO();

            //get more properties of the root

            ShellAPI.SHGetFileInfo(m_pIDL, 0, out shInfo, (uint)Marshal.SizeOf(shInfo), ShellAPI.SHGFI.SHGFI_DISPLAYNAME | ShellAPI.SHGFI.SHGFI_SYSICONINDEX | ShellAPI.SHGFI.SHGFI_SMALLICON | ShellAPI.SHGFI.SHGFI_PIDL);

            this.DisplayName = shInfo.szDisplayName;
            this.IconIndex = shInfo.iIcon;

            this.Path = this.GetPath();
            this.IsFolder = true;
            this.HasSubFolder = true;

            //bind the desktop folder to the shellfolder field
            this.m_shShellFolder = this.RootShellFolder;

            // Sub-item constructors throw until this flag is set.
            haveRootShell = true;
            this.isValid = true;
        }

        public ShellItem(IShellFolder shDesktop, IntPtr pIDL, ShellItem shParent)  //constructor creating all sub-items and such 
        {
            //all sub items are initially false until we verify that they are not excluded specifically in some way :)
            this.isValid = false;

            if (!haveRootShell)
            {
                throw new Exception("ShellItem: The root shell item must be created before creating a sub-item.");
            }

            //combine the parent PIDL with the item PIDL to give us a full relative PIDL for the sub-item being created
            this.m_pIDL = ShellAPI.ILCombine(shParent.PIDL, pIDL);

            //get the attributes of the item  /get all the attributes we need so we only have to call GetAttributesOf() once
            SFGAOF sfAttribs = new SFGAOF();
            sfAttribs = SFGAOF.SFGAO_DROPTARGET | SFGAOF.SFGAO_LINK | SFGAOF.SFGAO_FOLDER |
                        SFGAOF.SFGAO_HASSUBFOLDER | SFGAOF.SFGAO_BROWSABLE | SFGAOF.SFGAO_STREAM;

            shDesktop.GetAttributesOf(1, out this.m_pIDL, out sfAttribs);

            //-- Set up boolean properties --
            //to determine if this object is a folder or a file 
            this.IsFolder = Convert.ToBoolean(sfAttribs & SFGAOF.SFGAO_FOLDER);

            //if we are a folder, does it have sub-folders
            this.HasSubFolder = Convert.ToBoolean(sfAttribs & SFGAOF.SFGAO_HASSUBFOLDER);

            bool isLink = Convert.ToBoolean(sfAttribs & SFGAOF.SFGAO_LINK);//if this object is a shortcut/link

            bool isDroptarget = Convert.ToBoolean(sfAttribs & SFGAOF.SFGAO_DROPTARGET); //does this object accept droped files

            //get the info on the sub item. 
            SHFILEINFO shInfo = new SHFILEINFO();
            SHGFI shFlags = SHGFI.SHGFI_DISPLAYNAME | SHGFI.SHGFI_SYSICONINDEX |
                            SHGFI.SHGFI_SMALLICON | SHGFI.SHGFI_PIDL;

            ShellAPI.SHGetFileInfo(m_pIDL, 0, out shInfo,
                (uint)System.Runtime.InteropServices.Marshal.SizeOf(shInfo), shFlags);

            this.DisplayName = shInfo.szDisplayName;
            this.IconIndex = shInfo.iIcon;

            // Path is empty for items outside the file system; the archive check below then skips
            // them.
            this.Path = this.GetPath();

            //any folders we don't accept drops on - should not be added to the tree!

            if (!isDroptarget)
            {
                // Each early return leaves isValid false, so GetSubFolders leaves the item out.
                return;
            }

            if (isLink)   //remove links from the item tree 
            {
                return;
            }

            if (CheckExcluded(m_pIDL))    //do not display anything we have marked to exclude
            {
                return;
            }

            //do not add zip files to the folder structure
            if (this.IsFolder)
            {
                if (this.Path != null)
                {
                    if (!(System.String.IsNullOrWhiteSpace(this.Path)))
                    {
                        string pathExtension = System.IO.Path.GetExtension(this.Path);

                        // Archives can report the folder attribute, so .zip, .z2g and
                        // .welrivik-content folders are dropped by extension; the comparison ignores
                        // case.
                        if ((System.String.Compare(pathExtension, ".ZIP", StringComparison.OrdinalIgnoreCase) == 0) ||
                            (System.String.Compare(pathExtension, ".Z2G", StringComparison.OrdinalIgnoreCase) == 0) ||
                            (System.String.Compare(pathExtension, ".WELRIVIK-CONTENT", StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            return;
                        }
                    }
                }
            }

            //bind to the shell item only if it is a folder
            try
            {
                // Binding uses the child-relative pIDL against the parent's folder, not the
                // combined m_pIDL. Only a successful bind makes the item valid.
                if (shParent.m_shShellFolder.BindToObject(pIDL, System.IntPtr.Zero, ref ShellAPI.IID_IShellFolder, out m_shShellFolder) == ShellAPI.S_OK)
                {
                    this.isValid = true;  // if we are able to bind the folder up, we should be okay to add it to our shell item list
                }
            }
            catch (Exception)
            {
                // A failed bind is treated like an excluded item.
                return;
            }
        }
        ~ShellItem() //destructor which releases memory used by the shell folder COM interface and Icons
        {
            // The shared root shell stays for the items that still use it.
            if (this.m_shShellFolder != null && this.m_shShellFolder != m_shRootShell)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_shShellFolder);
                this.m_shShellFolder = null;
            }
            if (!this.m_pIDL.Equals(System.IntPtr.Zero))
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(m_pIDL);
                this.m_pIDL = System.IntPtr.Zero;
            }
            if (this.ExcludedItems != null)
            {
                foreach (IntPtr pidl in this.ExcludedItems)
                {
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pidl);
                }
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// SHGetPathFromIDList fails for items without a file system path and leaves the builder
        /// empty, so callers get an empty string.
        /// </summary>
        public string GetPath() //get current shell item's physical path
        {
            StringBuilder stringBuilder = new StringBuilder(256);

            ShellAPI.SHGetPathFromIDList(m_pIDL, stringBuilder);

            return (stringBuilder.ToString());
        }

        /// <summary>
        /// Returns the valid, non-excluded direct sub-folders of this item in enumeration order.
        /// Throws for a non-folder; returns an empty list if there is no bound folder.
        /// </summary>
        public ArrayList GetSubFolders(ShellItem shParentNode) //retrieve sub-folders of current node if any
        {
            if (!this.IsFolder)  //don't try and retrieve sub-folders if this is not a folder
            {
                throw new Exception("Error: Cannot retrieve sub-folders of a 'non-folder' parent");
            }

            ArrayList SubFolders = new ArrayList();

            if (this.ShellFolder != null)
            {
                try
                {
                    IEnumIDList IEnum;
                    // Only folders are enumerated, so files never reach the tree.
                    uint hr = this.ShellFolder.EnumObjects(System.IntPtr.Zero, SHCONTF.SHCONTF_FOLDERS, out IEnum);

                    if (hr == ShellAPI.S_OK)
                    {
                        IntPtr pShell = System.IntPtr.Zero;
                        int fetched = 0;

                        // Items are fetched one at a time; the loop ends when Next returns no PIDL
                        // or fetched is not 1.
                        IEnum.Next(1, out pShell, out fetched);

                        while (!pShell.Equals(System.IntPtr.Zero) && fetched == 1)
                        {
                            ShellItem SubFolder = new ShellItem(m_shRootShell, pShell, this);
                            if (!SubFolder.IsExcluded)
                            {
                                if (SubFolder.IsValid)
                                {
                                    SubFolders.Add(SubFolder);
                                }
                            }
                            // Freeing here does not affect the child: it keeps its own combined
                            // PIDL from ILCombine, and its bind already ran in the constructor.
                            Marshal.FreeCoTaskMem(pShell);
                            pShell = System.IntPtr.Zero;
                            fetched = 0;
                            IEnum.Next(1, out pShell, out fetched);
                        }
                    }
                    if (IEnum != null)
                    {
                        Marshal.ReleaseComObject(IEnum);
                    }
                }
                catch (COMException comEx)
                {
                    Messages.MsgBox(comEx.Message, ResID.IDS_WARNING, MessageBoxIcon.Exclamation);
                }
                catch (Exception)
                {
                }
            }
            // After any failure the list holds the sub-folders added before it.
            return (SubFolders);
        }

        public string DisplayName
        {
            get
            {
                return m_strDisplayName;
            }
            set
            {
                m_strDisplayName = value;
            }
        }

        public int IconIndex
        {
            get
            {
                return m_iIconIndex;
            }
            set
            {
                m_iIconIndex = value;
            }
        }

        public IShellFolder RootShellFolder
        {
            get
            {
                return m_shRootShell;
            }
            set
            {
                m_shRootShell = value;
            }
        }

        public IShellFolder ShellFolder
        {
            get
            {
                return m_shShellFolder;
            }
            set
            {
                m_shShellFolder = value;
            }
        }

        public IntPtr PIDL
        {
            get
            {
                return m_pIDL;
            }
            set
            {
                m_pIDL = value;
            }
        }

        public IEnumIDList IEnum
        {
            get
            {
                return m_pEnum;
            }
        }
        public bool IsFolder
        {
            get
            {
                return m_bIsFolder;
            }
            set
            {
                m_bIsFolder = value;
            }
        }
        public bool HasSubFolder
        {
            get
            {
                return m_bHasSubFolder;
            }
            set
            {
                m_bHasSubFolder = value;
            }
        }

        public string Path
        {
            get
            {
                return m_strPath;
            }
            set
            {
                m_strPath = value;
            }
        }

        private bool IsExcluded
        {
            get
            {
                return m_IsExcluded;
            }
            set
            {
                m_IsExcluded = value;
            }
        }

        /// <summary>
        /// The recycle bin and the control panel are the only excluded locations.
        /// </summary>
        private void IntialExcludedItems()
        {
            AddExcludedItem(ShellAPI.CSIDL.CSIDL_BITBUCKET);
            AddExcludedItem(ShellAPI.CSIDL.CSIDL_CONTROLS);
        }

        /// <summary>
        /// Lookup failures are reported and that location is skipped, so the list may hold fewer
        /// entries.
        /// </summary>
        private void AddExcludedItem(ShellAPI.CSIDL csidl)
        {
            if (this.ExcludedItems == null)
            {
                ExcludedItems = new ArrayList();
            }
            IntPtr pidl = IntPtr.Zero;
            try
            {
                int hr = ShellAPI.SHGetSpecialFolderLocation(IntPtr.Zero, csidl, ref pidl);
                if (hr != ShellAPI.S_OK)
                {
                    throw new COMException(null, hr);
                }
                ExcludedItems.Add(pidl);
            }
            catch (COMException comex)
            {
                Messages.MsgBox(comex.Message + "\n\n" + comex.Source + ": " + comex.StackTrace, ResID.IDS_ERROR, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// ExcludedItems belongs to the instance, so each new item builds its own list on its first
        /// check. Full PIDLs are compared, so only those exact locations match, not items inside
        /// them.
        /// </summary>
        private bool CheckExcluded(IntPtr pIDL)
        {
            if (this.ExcludedItems == null)
            {
                IntialExcludedItems();
            }

            foreach (IntPtr pidl in ExcludedItems)
            {
                if (ShellAPI.ILIsEqual(pIDL, pidl))
                {
                    this.IsExcluded = true;
                    return IsExcluded;
                }
            }
            this.IsExcluded = false;
            return IsExcluded;
        }
    }
}
