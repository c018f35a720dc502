/*
 * Tests the main window, the extract dialog, the new-folder dialog and the folder tree. Each
 * archive test gets a fresh window from OpenWindow, which empties the shared Target folder, so
 * Extracted sees only that test's output; the assembly turns off parallel tests, so no two tests
 * share Target at once. The folder-tree tests use TestHost.WithHome to point HOME at a prepared
 * folder and check which folders the tree lists and how its items hold and release their shell
 * data. Modal dialogs are closed by timers, from TestHost.AnswerDialogs or set up locally, so no
 * test waits on a user.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zip2Go.Common;
using Zip2GoNS;

namespace Zip2Go.Tests
{
    public class ExtractTests
    {
        /// <summary>
        /// Every test in the class writes here, and the run's folder, Target included, is deleted
        /// by TestHost's cleanup at unload or exit.
        /// </summary>
        private static readonly string Target = Path.Combine(TestHost.Folder, "extracted");

        private static frmZip2Go OpenWindow(string name)
        {
            // Deleted recursively because extracting with folder names leaves subfolders behind,
            // and a leftover file would break the exact comparisons in Extracted.
            if (Directory.Exists(Target))
                Directory.Delete(Target, true);
            frmZip2Go window = TestHost.StartWindow();
            window.Show();
            window.OpenArchive(BrowseTests.MakeArchive(name));
            return window;
        }

        /// <summary>
        /// Cuts Target and one separator from each full path, so Target plus "sub" plus "b.nc"
        /// becomes "sub", separator, "b.nc". The paths are then sorted so they can be compared with
        /// a fixed array; Directory.GetFiles throws if Target was never created.
        /// </summary>
        private static string[] Extracted() =>
            Directory.GetFiles(Target, "*", SearchOption.AllDirectories).Select(file => file.Substring(Target.Length + 1)).OrderBy(file => file).ToArray();

        /// <summary>
        /// Fills FormData as the extract dialog would; FilesOption is stored as an int, hence the
        /// cast, and fileSpec stays null for options that take no mask.
        /// </summary>
        private static FormData Choices(ExtractOption option, bool useFolderNames, string fileSpec = null) =>
            new FormData { ExtractToPath = Target, FilesOption = (int)option, UseFolderNames = useFolderNames, FileSpec = fileSpec };

        [Fact]
        public void ExtractAllFilesKeepsTheFoldersAndSelectedFilesWithoutFoldersLandFlat()
        {
            using (frmZip2Go window = OpenWindow("extract.zip"))
            {
                window.ExtractFiles(Choices(ExtractOption.AllFiles, true));
                Assert.Equal(new[] { "a.txt", "c.bin", "sub/b.nc" }, Extracted());

                // The second extraction is compared exactly, so the first one's output must go.
                Directory.Delete(Target, true);
                // b.nc sits in sub/ in the archive but is selected by its bare name; with
                // UseFolderNames off it lands directly in Target.
                window.SelectGroup("b.nc");
                window.ExtractFiles(Choices(ExtractOption.Selected, false));
                Assert.Equal(new[] { "b.nc" }, Extracted());
                // Checking the text shows the entry's data was written, not only a file of that
                // name.
                Assert.Equal("G0 X0 Y0", File.ReadAllText(Path.Combine(Target, "b.nc")));
            }
        }

        [Fact]
        public void FilterFilesTakesTheEntriesMatchingTheMaskWhateverTheCase()
        {
            using (frmZip2Go window = OpenWindow("filter.zip"))
            {
                // The mask is upper case and the entry is lower case, so this passes only if
                // matching ignores case; c.bin and sub/b.nc do not match.
                window.ExtractFiles(Choices(ExtractOption.FilterFiles, true, "*.TXT"));
                Assert.Equal(new[] { "a.txt" }, Extracted());
            }
        }

        [Fact]
        public void AnExistingFileIsSkippedWhenNewerReplacedWhenOverwritingAndElseAskedAbout()
        {
            using (frmZip2Go window = OpenWindow("existing.zip"))
            {
                // The file exists before extraction, which is what makes the overwrite rules
                // apply.
                string existing = TestHost.WriteFile(Path.Combine(Target, "a.txt"), "newer");
                // Dated a day ahead so it counts as newer than the archive's entry.
                File.SetLastWriteTime(existing, DateTime.Now.AddDays(1));
                // The same choices object is changed step by step below, so each step keeps the
                // flags set before it.
                FormData choices = Choices(ExtractOption.FilterFiles, false, "a.txt");

                choices.SkipOlderFiles = true;
                // With SkipOlderFiles the newer file is left alone and no question is asked.
                Assert.Empty(TestHost.AnswerDialogs(DialogResult.Yes, () => window.ExtractFiles(choices)));
                Assert.Equal("newer", File.ReadAllText(existing));

                choices.SkipOlderFiles = false;
                // With skipping off and OverwriteFiles still false, the user is asked; answering
                // No keeps the file.
                Assert.Equal(new[] { "Replace file?" }, TestHost.AnswerDialogs(DialogResult.No, () => window.ExtractFiles(choices)));
                Assert.Equal("newer", File.ReadAllText(existing));

                choices.OverwriteFiles = true;
                // OverwriteFiles replaces the file without asking, and it now holds the entry's
                // text.
                Assert.Empty(TestHost.AnswerDialogs(DialogResult.Yes, () => window.ExtractFiles(choices)));
                Assert.Equal("hello text", File.ReadAllText(existing));
            }
        }

        [Fact]
        public void TheExtractDialogOffersSelectedFilesOnlyWhenSomeAreSelected()
        {
            using (TestHost.StartWindow())
            using (frmExtractDialog none = new frmExtractDialog(Target, "x.zip", 0))
            using (frmExtractDialog some = new frmExtractDialog(Target, "x.zip", 2))
            {
                // The third argument is a selected-entry count: with 0 the dialog starts on
                // AllFiles, with 2 on Selected.
                Assert.Equal((int)ExtractOption.AllFiles, none.formData.FilesOption);
                Assert.Equal((int)ExtractOption.Selected, some.formData.FilesOption);
                Assert.Equal("Extract - x.zip", some.Text);
            }
        }

        [Fact]
        public void TheFolderTreeShowsTheSubFoldersOfTheDesktopAndExpandsThem()
        {
            string desktop = Path.Combine(TestHost.Folder, "desktop");
            Directory.CreateDirectory(Path.Combine(desktop, "Projects", "one"));
            Directory.CreateDirectory(Path.Combine(desktop, "Documents"));
            // The dot-named folder and the plain file are there to show that neither appears in
            // the tree.
            Directory.CreateDirectory(Path.Combine(desktop, ".hidden"));
            TestHost.WriteFile(Path.Combine(desktop, "file.txt"), "not a folder");
            TestHost.WithHome(desktop, () =>
            {
                using (FolderBrowser.ExplorerTreeView tree = new FolderBrowser.ExplorerTreeView())
                {
                    var children = tree.TheRootChildren.Cast<FolderBrowser.ShellItem>().OrderBy(item => item.DisplayName).ToList();
                    Assert.Equal(new[] { "Documents", "Projects" }, children.Select(item => item.DisplayName));
                    // Only Projects holds a folder, so only it reports HasSubFolder.
                    Assert.Equal(new[] { false, true }, children.Select(item => item.HasSubFolder));
                    // GetSubFolders takes the item itself, and the one child's Path is the full
                    // path of Projects/one.
                    Assert.Equal(Path.Combine(desktop, "Projects", "one"), children[1].GetSubFolders(children[1]).Cast<FolderBrowser.ShellItem>().Single().Path);
                }
            });
        }

        [Fact]
        public void TheFolderTreeKeepsItsFoldersWhenItsWindowIsRecreatedAndReleasesEveryExpandedOneWhenItGoes()
        {
            string desktop = Path.Combine(TestHost.Folder, "treehome");
            Directory.CreateDirectory(Path.Combine(desktop, "Projects", "one"));
            TestHost.WithHome(desktop, () =>
            {
                FolderBrowser.ShellItem projects;
                using (Form form = new Form())
                {
                    FolderBrowser.ExplorerTreeView tree = new FolderBrowser.ExplorerTreeView();
                    form.Controls.Add(tree);
                    form.Show();
                    // The inner TreeView's first node is the desktop root and its first child is
                    // Projects.
                    TreeNode node = tree.Controls.OfType<TreeView>().Single().Nodes[0].Nodes[0];
                    projects = (FolderBrowser.ShellItem)node.Tag;
                    // Expanding is what gives Projects its ShellFolder and child list.
                    node.Expand();
                    // Setting BorderStyle after Show recreates the tree's window; the asserts
                    // below check that the expanded item kept its folder and child.
                    tree.BorderStyle = BorderStyle.FixedSingle;
                    Assert.NotNull(projects.ShellFolder);
                    Assert.Equal("one", ((FolderBrowser.ShellItem)projects.GetSubFolders(projects).Cast<object>().Single()).DisplayName);
                }
                // Disposing the form disposes the tree, and every expanded item, Projects here,
                // must have its PIDL released to zero.
                Assert.Equal(IntPtr.Zero, projects.PIDL);
            });
        }

        [Fact]
        public void ARootItemThatIsFinalizedLeavesTheSharedDesktopFolderToTheOtherItems()
        {
            string desktop = Path.Combine(TestHost.Folder, "sharedhome");
            Directory.CreateDirectory(Path.Combine(desktop, "Projects", "one"));
            TestHost.WithHome(desktop, () =>
            {
                using (FolderBrowser.ExplorerTreeView tree = new FolderBrowser.ExplorerTreeView())
                {
                    // The item is created and dropped at once, so after the collect and the
                    // finalizer wait its finalizer has run; the tree's own items must still be
                    // able to list subfolders from the desktop folder they share.
                    DropARootItem();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    FolderBrowser.ShellItem projects = tree.TheRootChildren.Cast<FolderBrowser.ShellItem>().Single();
                    Assert.Equal("one", ((FolderBrowser.ShellItem)projects.GetSubFolders(projects).Cast<object>().Single()).DisplayName);
                }
            });
        }

        /// <summary>
        /// Kept from inlining so the new item is not held alive in the test's frame and can be
        /// collected.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void DropARootItem() => new FolderBrowser.ShellItem();

        [Fact]
        public void ANewFolderNameWithAnInvalidCharacterKeepsTheNewFolderDialogOpen()
        {
            using (TestHost.StartWindow())
            using (ExtractDialog.frmNewFolder dialog = new ExtractDialog.frmNewFolder(TestHost.Folder))
            using (Timer answer = new Timer { Interval = 50 })
            using (Timer drive = new Timer { Interval = 100 })
            {
                var errors = new System.Collections.Generic.List<string>();
                bool openAfterTheError = false;
                // Every 50 ms, closes any modal box other than the dialog itself (also modal) and
                // records its title.
                answer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Modal && form != dialog).ToList())
                    {
                        errors.Add(box.Text);
                        box.DialogResult = DialogResult.OK;
                    }
                };
                // Stopped first, so the click cannot run again while the error box is open; after
                // the box is closed it is restarted, and on the next tick an error has been seen.
                drive.Tick += (sender, e) =>
                {
                    drive.Stop();
                    if (errors.Count == 0)
                    {
                        // A slash is not allowed in a folder name, so OK shows an error instead of
                        // closing.
                        dialog.Controls.Find("textBoxNewFolder", true).Single().Text = "a/b";
                        ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
                        drive.Start();
                        return;
                    }
                    // Read before cancelling, to prove the dialog stayed open after the error.
                    openAfterTheError = dialog.Visible;
                    dialog.DialogResult = DialogResult.Cancel;
                };
                answer.Start();
                drive.Start();
                dialog.ShowDialog();
                Assert.Equal(new[] { "Error" }, errors);
                Assert.True(openAfterTheError);
                // After the error and Cancel, no folder name is kept.
                Assert.Equal(string.Empty, dialog.NewFolderName);
            }
        }

        [Fact]
        public void ExtractThroughTheDialogWithAFolderTreeNeverExpandedLeavesTheWindowWorking()
        {
            string plainHome = Path.Combine(TestHost.Folder, "plainhome");
            // The home folder holds only a file, so the dialog's tree never has a folder to
            // expand.
            TestHost.WriteFile(Path.Combine(plainHome, "file.txt"), "no sub-folders here");
            var thrown = new System.Collections.Generic.List<Exception>();
            // Gathers exceptions thrown in UI event handlers instead of letting the default error
            // box appear; removed in finally so later tests are not affected.
            System.Threading.ThreadExceptionEventHandler onThrown = (sender, e) => thrown.Add(e.Exception);
            Application.ThreadException += onThrown;
            try
            {
                TestHost.WithHome(plainHome, () =>
                {
                    using (frmZip2Go window = OpenWindow("dialog.zip"))
                    {
                        MenuItem extract = TestHost.Item(TestHost.Item(window.Menu, "Command"), "Extract...");
                        // The Extract dialog's title is recorded, and answering OK extracts with
                        // its defaults.
                        Assert.Equal(new[] { "Extract - dialog.zip" }, TestHost.AnswerDialogs(DialogResult.OK, extract.PerformClick));
                        // Runs pending messages so that any late exception is raised before the
                        // check.
                        Application.DoEvents();
                        Assert.Empty(thrown);
                        // Only file names are compared: the archive's three files now sit in the
                        // home folder beside file.txt.
                        Assert.Equal(new[] { "a.txt", "b.nc", "c.bin", "file.txt" }, Directory.GetFiles(plainHome, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(name => name));
                        // A later dialog is still answered, which shows the window's message
                        // handling still works.
                        Assert.Equal(new[] { "Still waiting" }, TestHost.AnswerDialogs(DialogResult.OK, () => MessageBox.Show("answer me", "Still waiting")));
                    }
                });
            }
            finally
            {
                Application.ThreadException -= onThrown;
            }
        }

        [Fact]
        public void OkPutsTheChosenFolderFirstInTheRecentFoldersAndKeepsTheOthersOnce()
        {
            string chosen = Path.Combine(TestHost.Folder, "chosen");
            Directory.CreateDirectory(chosen);
            TestHost.WithHome(chosen, () =>
            {
                using (TestHost.StartWindow())
                {
                    // Folders are stored as numbered values Path1, Path2 and so on; Path2 is left
                    // out on purpose.
                    string recent = PathData.RegKey + "\\Zip2Go\\Recent Folder List";
                    using (RegistryKey key = Registry.CurrentUser.CreateSubKey(recent))
                    {
                        key.SetValue("Path1", "/first");
                        key.SetValue("Path3", chosen);
                        key.SetValue("Path4", "/fourth");
                    }
                    using (frmExtractDialog dialog = new frmExtractDialog(Target, "x.zip", 0))
                    {
                        // The folder that OK records is the one HOME points at, not the Target
                        // passed in.
                        dialog.Show();
                        ((Button)dialog.Controls.Find("buttonOK", true).Single()).PerformClick();
                    }
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(recent))
                    {
                        // Before: Path1 /first, Path3 chosen, Path4 /fourth. After: chosen first,
                        // the others in their old order, its old copy dropped and the gap closed,
                        // so Path4 is gone.
                        Assert.Equal(new[] { chosen, "/first", "/fourth", null }, new[] { "Path1", "Path2", "Path3", "Path4" }.Select(name => key.GetValue(name)));
                    }
                    // Removed so no later test reads this list.
                    Registry.CurrentUser.DeleteSubKeyTree(recent);
                }
            });
        }

        [Fact]
        public void DeleteTakesTheSelectedEntriesOutOfTheArchive()
        {
            using (frmZip2Go window = OpenWindow("delete.zip"))
            {
                window.SelectGroup("a.txt");
                window.SelectGroup("c.bin");
                // Deletes both selected entries from the archive file and from the list.
                window.DeleteSelectedEntries();
                Assert.Equal(new[] { "sub/b.nc" }, TestHost.EntryNames(window.ArchiveFile));
                // The list shows names only, so sub/b.nc appears as b.nc.
                Assert.Equal(new[] { "b.nc" }, window.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(item => item.Text));
            }
        }
    }
}
