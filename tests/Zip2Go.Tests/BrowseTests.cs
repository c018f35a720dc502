/*
 * Tests of the archive browser window: they open hand-made archives through frmZip2Go and check
 * the list rows, status bar text, title, recent-file menu, entry viewer and selection commands.
 * MakeArchive builds the same three entries every time, so the expected totals are fixed at 3
 * files and 20 bytes. The recent-file tests use two windows in turn, the first opening an archive
 * and the second finding it on the File menu, so they rely on the recent list being kept from one
 * window instance to the next.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zip2GoNS;

namespace Zip2Go.Tests
{
    public class BrowseTests
    {
        /// <summary>
        /// An archive made by hand: a text file, an NC file in a folder and a binary file.
        /// </summary>
        public static string MakeArchive(string name)
        {
            string archive = Path.Combine(TestHost.Folder, name);
            // ZipArchiveMode.Create opens the path with FileMode.CreateNew, which throws if the
            // file exists, so an archive left by an earlier run is deleted first.
            File.Delete(archive);
            using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                // With StreamWriter's default UTF-8 encoding, hello text is 10 bytes, G0 X0 Y0 is
                // 8 and the two control characters are one byte each: 10 + 8 + 2 = 20, the total
                // the status checks expect.
                foreach (var entry in new[] { new[] { "a.txt", "hello text" }, new[] { "sub/b.nc", "G0 X0 Y0" }, new[] { "c.bin", "\u0001\u0002" } })
                {
                    // Disposing the writer flushes and closes the entry stream before the next
                    // CreateEntry, since Create mode allows only one entry open for writing at a
                    // time.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entry[0]).Open()))
                        writer.Write(entry[1]);
                }
            }
            return archive;
        }

        /// <summary>
        /// Both helpers expect exactly one ListView and one StatusBar placed directly on the form.
        /// </summary>
        private static ListView List(frmZip2Go window) => window.Controls.OfType<ListView>().Single();

        private static string Status(frmZip2Go window) => window.Controls.OfType<StatusBar>().Single().Text;

        [Fact]
        public void OpenListsEveryFileEntryAndCloseEmptiesTheList()
        {
            string archive = MakeArchive("browse.zip");
            using (frmZip2Go window = TestHost.StartWindow())
            {
                Assert.True(window.OpenArchive(archive));
                Assert.Equal("Zip2Go - " + archive, window.Text);
                Assert.Equal("3 file(s), 20 bytes", Status(window));
                // Columns of a row as checked: name, folder with a trailing slash, type text, two
                // columns checked only for being non-empty, and the size, 8 bytes for b.nc.
                ListViewItem row = List(window).Items.Cast<ListViewItem>().Single(item => item.Text == "b.nc");
                Assert.Equal("sub/", row.SubItems[1].Text);
                Assert.Equal("NC File", row.SubItems[2].Text);
                Assert.NotEmpty(row.SubItems[3].Text);
                Assert.Equal("8", row.SubItems[4].Text);
                Assert.NotEmpty(row.SubItems[5].Text);

                // Close on the File menu empties the list and puts back the bare title.
                TestHost.Item(TestHost.Item(window.Menu, "File"), "Close").PerformClick();
                Assert.Empty(List(window).Items);
                Assert.Equal("Zip2Go", window.Text);
            }
        }

        [Fact]
        public void OpenOfAFileThatIsNoZipReportsItAndKeepsTheList()
        {
            string archive = MakeArchive("kept.zip");
            string broken = TestHost.WriteFile(Path.Combine(TestHost.Folder, "broken.zip"), "not a zip");
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.OpenArchive(archive);
                bool opened = true;
                // Opening a file that is not a zip shows one Error dialog and returns false, while
                // the three rows and ArchiveFile of the earlier archive stay as they were.
                Assert.Equal(new[] { "Error" }, TestHost.AnswerDialogs(DialogResult.OK, () => opened = window.OpenArchive(broken)));
                Assert.False(opened);
                Assert.Equal(3, List(window).Items.Count);
                Assert.Equal(archive, window.ArchiveFile);
            }
        }

        [Fact]
        public void RecentFilesKeepTheOpenedArchiveFirstAndOpenItWhenClicked()
        {
            string archive = MakeArchive("recent.zip");
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.OpenArchive(archive);
            }
            using (frmZip2Go window = TestHost.StartWindow())
            {
                // The archive opened in the first window is expected as item &1 of the File menu,
                // that is first in the recent list, with the ampersand marking the menu mnemonic.
                MenuItem recent = TestHost.Item(TestHost.Item(window.Menu, "File"), "&1 " + archive);
                recent.PerformClick();
                Assert.Equal(archive, window.ArchiveFile);
                Assert.Equal(3, List(window).Items.Count);
            }
        }

        [Fact]
        public void ARecentArchiveThatIsGoneIsTakenOffTheList()
        {
            string archive = MakeArchive("gone.zip");
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.OpenArchive(archive);
            }
            // Deleting the file after it was recorded leaves a recent entry that points nowhere.
            File.Delete(archive);
            using (frmZip2Go window = TestHost.StartWindow())
            {
                MenuItem file = TestHost.Item(window.Menu, "File");
                // Clicking the stale entry shows one File not found dialog, removes the entry from
                // the menu and leaves ArchiveFile empty.
                Assert.Equal(new[] { "File not found" }, TestHost.AnswerDialogs(DialogResult.OK, TestHost.Item(file, "&1 " + archive).PerformClick));
                Assert.DoesNotContain(file.MenuItems.Cast<MenuItem>(), item => item.Text.EndsWith(archive));
                Assert.Equal(string.Empty, window.ArchiveFile);
            }
        }

        [Fact]
        public void RunWithTheDroppedFileIdOpensTheFirstRecentArchive()
        {
            string archive = MakeArchive("dropped.zip");
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.OpenArchive(archive);
            }
            frmZip2Go started = new frmZip2Go();
            // OpenDroppedFile is true only when the window's ID_MC_FILE_MRU_FILE1 equals 57616,
            // the Run parameter that opens the first recent archive; InitializeStartup then opens
            // the archive recorded above.
            started.OpenDroppedFile = (57616 == started.ID_MC_FILE_MRU_FILE1);
            Assert.True(started.InitializeStartup());
            Assert.Equal(archive, started.ArchiveFile);
            started.Dispose();
        }

        [Fact]
        public void ViewShowsTheTextOfViewableEntriesOnly()
        {
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.OpenArchive(MakeArchive("view.zip"));
                ListViewItem text = List(window).Items.Cast<ListViewItem>().Single(item => item.Text == "a.txt");
                ListViewItem binary = List(window).Items.Cast<ListViewItem>().Single(item => item.Text == "c.bin");
                // c.bin holds control characters, so viewing it must open no visible viewer owned
                // by the window, while a.txt opens a ViewDialog titled with the entry name and
                // showing its text.
                window.ViewEntry(binary);
                Assert.DoesNotContain(Application.OpenForms.OfType<ViewDialog>(), form => form.Visible && form.Owner == window);
                window.ViewEntry(text);
                ViewDialog viewer = Application.OpenForms.OfType<ViewDialog>().Single(form => form.Visible && form.Owner == window);
                Assert.Equal("View - a.txt", viewer.Text);
                Assert.Equal("hello text", viewer.Controls.OfType<RichTextBox>().Single().Text);
            }
        }

        [Fact]
        public void SelectGroupInvertAndAllSetTheSelectionAndItsStatus()
        {
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.Show();
                window.OpenArchive(MakeArchive("select.zip"));
                MenuItem select = TestHost.Item(window.Menu, "Select");
                // The pattern is matched without regard to case: *.NC selects b.nc, and the status
                // shows one file of 8 bytes.
                window.SelectGroup("*.NC");
                Assert.Equal(new[] { "b.nc" }, List(window).SelectedItems.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Equal("1 file(s) selected, 8 bytes", Status(window));
                TestHost.Item(select, "Invert Selection").PerformClick();
                // Inverting selects the two entries that were not selected; they are sorted before
                // comparing because selection order is not checked.
                Assert.Equal(new[] { "a.txt", "c.bin" }, List(window).SelectedItems.Cast<ListViewItem>().Select(item => item.Text).OrderBy(name => name));
                TestHost.Item(select, "Unselect All").PerformClick();
                Assert.Empty(List(window).SelectedItems);
                TestHost.Item(select, "Select All").PerformClick();
                // Select All gives the full 3 files and 20 bytes in the selected-files form of the
                // status.
                Assert.Equal("3 file(s) selected, 20 bytes", Status(window));
            }
        }
    }
}
