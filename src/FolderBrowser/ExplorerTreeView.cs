/*
 * Hosts a tree of shell folders in a user control. The constructor attaches the system image list
 * to the tree window and builds one root node from a parameterless ShellItem, with a child node
 * for each of its subfolders. Selecting a node stores that item's Path as CurrentFolder and passes
 * it to every callback added with RegisterCallback. When the tree's window handle is destroyed for
 * good, FinalizeDestructor releases COM folder objects and frees the PIDL memory held by the
 * items.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace FolderBrowser
{
    public class ExplorerTreeView : UserControl
    {
        private IContainer components;
        private ExplorerTreeViewWnd treeWnd;
        private string currentFolder = null;

        public ExplorerTreeView()
        {
            InitializeComponent();

            // Reading treeWnd.Handle forces the tree's window to exist before the system image
            // list is attached, and the nodes built next use icon indexes from that list.
            Zip2GoNS.SystemImageList.SetTVImageList(treeWnd.Handle);
            LoadRootNodes();
        }

        public ShellItem TheRootShellItem { get; set; }

        public ArrayList TheRootChildren { get; private set; }

        private void LoadRootNodes()
        {
            TheRootShellItem = new ShellItem();

            var root = new TreeNode
            {
                Text = TheRootShellItem.DisplayName,
                ImageIndex = TheRootShellItem.IconIndex,
                SelectedImageIndex = TheRootShellItem.IconIndex,
                Tag = TheRootShellItem
            };

            // The root item is passed to its own GetSubFolders. The returned list is kept so
            // FinalizeDestructor can release each child later.
            TheRootChildren = TheRootShellItem.GetSubFolders(TheRootShellItem);

            foreach (ShellItem item in TheRootChildren)
            {
                var node = new TreeNode
                {
                    Text = item.DisplayName,
                    ImageIndex = item.IconIndex,
                    SelectedImageIndex = item.IconIndex,
                    Tag = item
                };

                if (item.IsFolder && item.HasSubFolder)
                {
                    // A "~" placeholder child makes the node show an expand button even though its
                    // real children are not added here.
                    node.Nodes.Add("~");
                }

                root.Nodes.Add(node);
            }

            treeWnd.Nodes.Clear();
            treeWnd.Nodes.Add(root);
            // The root starts expanded so its first level of children is visible.
            root.Expand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeWnd = new ExplorerTreeViewWnd();
            this.treeWnd.AfterSelect += new TreeViewEventHandler(this.treeWnd_AfterSelect);
            this.treeWnd.HandleDestroyed += new EventHandler(this.treeWnd_HandleDestroyed);
            this.SuspendLayout();
            // 
            // treeWnd
            // 
            this.treeWnd.Dock = DockStyle.Fill;
            this.treeWnd.Location = new Point(0, 0);
            this.treeWnd.Name = "treeWnd";
            this.treeWnd.Size = new Size(289, 454);
            this.treeWnd.TabIndex = 0;
            // 
            // ExplorerTreeView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeWnd);
            this.Name = "ExplorerTreeView";
            this.Size = new Size(289, 454);
            this.ResumeLayout(false);
        }

        public string CurrentFolder
        {
            get { return currentFolder; }
        }

        private void treeWnd_HandleDestroyed(object sender, EventArgs e)
        {
            // Shell resources are released when the tree's window handle is destroyed for good, not
            // in Dispose, and not when the handle is only recreated.
            if (!treeWnd.RecreatingHandle)
                FinalizeDestructor();
        }

        /// <summary>
        /// Resources are released in three groups: the subfolders collected by the tree window,
        /// then the root's children, then the root item. Each field is cleared after release, so a
        /// second call skips what is already freed.
        /// </summary>
        public void FinalizeDestructor()
        {
            // SubFolders stays null until a node has been expanded.
            foreach (ShellItem item in treeWnd.SubFolders ?? new ArrayList())
            {
                if (item.ShellFolder != null)
                {
                    Marshal.ReleaseComObject(item.ShellFolder);
                    GC.SuppressFinalize(item.ShellFolder);
                    item.ShellFolder = null;
                }

                if (item.PIDL != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(item.PIDL);
                    GC.SuppressFinalize(item.PIDL);
                    item.PIDL = IntPtr.Zero;
                }
            }

            foreach (ShellItem item in TheRootChildren)
            {
                if (item.ShellFolder != null)
                {
                    Marshal.ReleaseComObject(item.ShellFolder);
                    GC.SuppressFinalize(item.ShellFolder);
                    item.ShellFolder = null;
                }

                if (item.PIDL != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(item.PIDL);
                    GC.SuppressFinalize(item.PIDL);
                    item.PIDL = IntPtr.Zero;
                }
            }

            if (TheRootShellItem != null)
            {
                if (TheRootShellItem.ShellFolder != null)
                {
                    Marshal.ReleaseComObject(TheRootShellItem.ShellFolder);
                    GC.SuppressFinalize(TheRootShellItem.ShellFolder);
                    TheRootShellItem.ShellFolder = null;
                }

                if (TheRootShellItem.PIDL != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(TheRootShellItem.PIDL);
                    GC.SuppressFinalize(TheRootShellItem.PIDL);
                    TheRootShellItem.PIDL = IntPtr.Zero;
                }
            }
        }

        private void treeWnd_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var item = (ShellItem)e.Node.Tag;
            // Every node built here carries its ShellItem in Tag. The path is stored before
            // subscribers are told.
            currentFolder = item.Path;
            NotifySelectionChanged(currentFolder);
        }

        public delegate void SelectionChangedEventDelegate(string message);

        public void RegisterCallback(SelectionChangedEventDelegate callback)
        {
            // This uses delegate combination, so adding the same callback twice makes it run
            // twice, and each unregister removes one copy.
            m_SelectionChangedEvent += callback;
        }

        public void UnRegisterCallback(SelectionChangedEventDelegate callback)
        {
            m_SelectionChangedEvent -= callback;
        }

        public event SelectionChangedEventDelegate m_SelectionChangedEvent;

        public void NotifySelectionChanged(string path)
        {
            // The event is null when no callback is registered.
            if (m_SelectionChangedEvent != null)
            {
                m_SelectionChangedEvent(path);
            }
        }
    }
}
