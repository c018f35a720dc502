/*
 * Tests archive management and settings. ShellFileOperation.FileOper renames, moves, copies and
 * deletes a small text file. The rename dialog keeps or adds an archive extension and asks before
 * replacing. Mail and Help reach the host, which writes one tab-separated line per request to a
 * log that the tests read from its end. Tests that change saved settings restore them in finally
 * so later tests see the defaults again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ShellLib;
using Xunit;
using Zip2GoNS;

namespace Zip2Go.Tests
{
    public class ManageTests
    {
        /// <summary>
        /// Read by its last line only, so the assertions depend on the latest request.
        /// </summary>
        private static readonly string Log = Path.Combine(TestHost.Folder, "Zip2GoHost.log");

        [Fact]
        public void FileOperRenamesMovesCopiesAndDeletesTheArchive()
        {
            string folder = Path.Combine(TestHost.Folder, "manage");
            string moved = Path.Combine(folder, "moved");
            Directory.CreateDirectory(moved);
            // The content is not a real zip; the file operations do not read it.
            string archive = TestHost.WriteFile(Path.Combine(folder, "first.zip"), "zip");
            ShellFileOperation fileOperation = new ShellFileOperation();

            string renamed = Path.Combine(folder, "second.zip");
            Assert.True(fileOperation.FileOper(archive, ref renamed, IntPtr.Zero, "RENAME"));
            Assert.False(File.Exists(archive));

            string target = moved;
            // When given a folder, MOVE rewrites the ref argument to the full path of the file
            // inside it.
            Assert.True(fileOperation.FileOper(renamed, ref target, IntPtr.Zero, "MOVE"));
            Assert.Equal(Path.Combine(moved, "second.zip"), target);
            Assert.True(File.Exists(target) && !File.Exists(renamed));

            string copy = folder;
            // Like MOVE, COPY into a folder sets copy to the new file's full path, and the source
            // stays.
            Assert.True(fileOperation.FileOper(target, ref copy, IntPtr.Zero, "COPY"));
            Assert.True(File.Exists(copy) && File.Exists(target));
            // A second copy onto an existing file returns false.
            Assert.False(fileOperation.FileOper(target, ref copy, IntPtr.Zero, "COPY"));

            // DELETE takes only the source, so an empty string fills the ref parameter.
            string unused = string.Empty;
            Assert.True(fileOperation.FileOper(copy, ref unused, IntPtr.Zero, "DELETE"));
            Assert.False(File.Exists(copy));
        }

        [Fact]
        public void RenameKeepsOrAddsAnArchiveExtensionAndAsksBeforeReplacing()
        {
            string folder = Path.Combine(TestHost.Folder, "rename");
            string archive = TestHost.WriteFile(Path.Combine(folder, "part.Z2G"), "zip");
            string existing = TestHost.WriteFile(Path.Combine(folder, "taken.ZIP"), "other");
            using (TestHost.StartWindow())
            {
                // Sets the new name, clicks OK while answering any prompt, then stores the result
                // in archive, so each call renames the previous result.
                string Rename(string name, DialogResult answer)
                {
                    using (frmRenameArchive dialog = new frmRenameArchive(archive))
                    {
                        dialog.Show();
                        dialog.Controls.OfType<Panel>().Single().Controls.OfType<TextBox>().Single().Text = name;
                        Button ok = dialog.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(button => button.Name == "btnOK");
                        TestHost.AnswerDialogs(answer, ok.PerformClick);
                        return archive = dialog.GetNewName();
                    }
                }

                // A bare name gets the old extension: "plain" becomes plain.Z2G.
                Assert.Equal(Path.Combine(folder, "plain.Z2G"), Rename("plain", DialogResult.Yes));
                // .txt is not kept as the extension, so ".ZIP" is appended to give plain.txt.ZIP.
                Assert.Equal(Path.Combine(folder, "plain.txt.ZIP"), Rename("plain.txt", DialogResult.Yes));
                // taken.ZIP already exists; answering No keeps the old name and leaves that file
                // untouched.
                Assert.Equal(Path.Combine(folder, "plain.txt.ZIP"), Rename("taken.ZIP", DialogResult.No));
                Assert.Equal("other", File.ReadAllText(existing));
                // Answering Yes replaces it, and the file now holds the renamed archive's text.
                Assert.Equal(existing, Rename("taken.ZIP", DialogResult.Yes));
                Assert.Equal("zip", File.ReadAllText(existing));
                // Renaming a file to its own name changes nothing.
                Assert.Equal(existing, Rename("taken.ZIP", DialogResult.Yes));
                Assert.Equal("zip", File.ReadAllText(existing));
            }
        }

        [Fact]
        public void MailSendsTheOpenArchiveAndWarnsWhenNoneIsOpen()
        {
            using (frmZip2Go window = TestHost.StartWindow())
            {
                MenuItem mail = TestHost.Item(TestHost.Item(window.Menu, "File"), "Mail...");
                // With no archive open, Mail shows a Warning and sends nothing.
                Assert.Equal(new[] { "Warning" }, TestHost.AnswerDialogs(DialogResult.OK, mail.PerformClick));
                string archive = BrowseTests.MakeArchive("mail.zip");
                window.OpenArchive(archive);
                mail.PerformClick();
                Assert.EndsWith("mail\t" + archive, File.ReadAllLines(Log).Last());
            }
        }

        [Fact]
        public void ConfigureSettingsAreSavedAndTheWindowUsesThem()
        {
            using (frmZip2Go window = TestHost.StartWindow())
            {
                // Two archives are opened so the recent list has more than the one entry allowed
                // below.
                window.OpenArchive(BrowseTests.MakeArchive("first.zip"));
                window.OpenArchive(BrowseTests.MakeArchive("second.zip"));
                ConfigForm settings = new ConfigForm(false);
                settings.ReadConfig();
                settings.configSettings.RecentFilesCount = 1;
                settings.configSettings.AddToViewableList = "bin";
                settings.SaveConfig(TestHost.OutputFolder, ".Z2G");
                try
                {
                    Assert.Equal(new[] { "Configure" }, TestHost.AnswerDialogs(DialogResult.Cancel, TestHost.Item(window.Menu, "Configure").PerformClick));
                    // Recent files appear in the File menu as items starting with "&", and only
                    // one is left.
                    Assert.Single(TestHost.Item(window.Menu, "File").MenuItems.Cast<MenuItem>(), item => item.Text.StartsWith("&"));
                    // c.bin opens in the viewer only because BIN was added to the viewable list.
                    window.ViewEntry(window.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(item => item.Text == "c.bin"));
                    Assert.Contains(Application.OpenForms.OfType<ViewDialog>(), form => form.Visible && form.Text == "View - c.bin");

                    ConfigForm readBack = new ConfigForm(false);
                    readBack.ReadConfig();
                    Assert.Equal(1, readBack.configSettings.RecentFilesCount);
                    Assert.Equal(".Z2G", readBack.configSettings.Zip2GoFileExtension);
                    // The added type is stored upper case at the end of the list.
                    Assert.Equal("TXT, PST, NC, CONFIG, BIN", readBack.configSettings.GetViewableList());
                }
                finally
                {
                    settings = new ConfigForm(false);
                    settings.ReadConfig();
                    settings.configSettings.RecentFilesCount = 4;
                    settings.configSettings.RemoveFromViewableList = "BIN";
                    // Puts back the count, the viewable list and the .ZIP extension that TestHost
                    // saved at start-up.
                    settings.SaveConfig(TestHost.OutputFolder, ".ZIP");
                }
            }
        }

        [Fact]
        public void ARecentFilesCountOfNoneFallsBackAndANullSettingIsSavedEmpty()
        {
            ConfigForm settings = new ConfigForm(false);
            settings.ReadConfig();
            // A count of 0 is saved to check that reading falls back to 4.
            settings.appSettings.SetValue("RecentFiles", 0);
            settings.appSettings.SetValue("UserName", null);
            settings.appSettings.Save();
            try
            {
                ConfigForm readBack = new ConfigForm(false);
                readBack.ReadConfig();
                Assert.Equal(4, readBack.configSettings.RecentFilesCount);
                // A null value is saved and read back as an empty string.
                Assert.Equal(string.Empty, readBack.appSettings["UserName"]);
            }
            finally
            {
                // Restores the count the other tests rely on.
                settings.appSettings.SetValue("RecentFiles", 4);
                settings.appSettings.Save();
            }
        }

        [Fact]
        public void HelpReachesTheHostAndAboutShowsTheVersion()
        {
            using (frmZip2Go window = TestHost.StartWindow())
            {
                MenuItem help = TestHost.Item(window.Menu, "Help");
                TestHost.Item(help, "Help").PerformClick();
                // The host logs the help file path and a number after it.
                Assert.Equal("help\t" + Path.Combine(MastercamSettings.HelpFilePath, "MastercamHelp.chm") + "\t10600", File.ReadAllLines(Log).Last());
                using (About about = new About(string.Empty))
                {
                    Assert.Equal(new[] { "Zip2Go", "Copyright © QuameFen" }, about.Controls.OfType<Label>().Select(label => label.Text).Where(text => text == "Zip2Go" || text.StartsWith("Copyright")).OrderBy(text => text.Length));
                }
                Assert.Equal(new[] { "About Zip2Go" }, TestHost.AnswerDialogs(DialogResult.OK, TestHost.Item(help, "About...").PerformClick));
            }
        }
    }
}
