/*
 * Fills the tree lazily. Just before a node expands, its children are rebuilt from the ShellItem
 * held in the node's Tag, and each returned item is also added to SubFolders. A child that is a
 * folder with subfolders gets a "~" placeholder node, so it shows an expand button and goes
 * through the same rebuild when opened.
 */
using System.Windows.Forms;

namespace FolderBrowser
{
    class ExplorerTreeViewWnd : TreeView
    {
        public System.Collections.ArrayList SubFolders {
            get;
            private set; 
        }
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            // Removes the placeholder or any earlier children, so expanding a node again does not
            // duplicate them.
            e.Node.Nodes.Clear();
            Cursor TempCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            ShellItem ParentNode = (ShellItem) e.Node.Tag;
            System.Collections.ArrayList NewSubFolders = ParentNode.GetSubFolders(ParentNode);
            // The items of every expansion are kept, so that the tree releases all of them.
            SubFolders = SubFolders ?? new System.Collections.ArrayList();
            SubFolders.AddRange(NewSubFolders);
            foreach (ShellItem SubFolder in NewSubFolders)
            {
                TreeNode SubNode = new TreeNode();
                SubNode.Text = SubFolder.DisplayName;
                SubNode.ImageIndex = SubFolder.IconIndex;
                SubNode.SelectedImageIndex = SubFolder.IconIndex;
                SubNode.Tag = SubFolder;
                if (SubFolder.IsFolder && SubFolder.HasSubFolder)
                {
                    SubNode.Nodes.Add("~");
                }
                e.Node.Nodes.Add(SubNode);
            }
            base.OnBeforeExpand(e);
            Cursor.Current = TempCursor;

        }

    }
}
