/*
 * Checks start-up: the window's title, menus, columns and status text come from the string table,
 * a lookup reports the table missing when the host folder's registry value is gone, and
 * Resources.Load gives text for a known id and an empty string for an unknown one.
 */
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;
using Xunit;
using Zip2Go.Common.Resources;
using Zip2GoNS;

namespace Zip2Go.Tests
{
    public class StartupTests
    {
        [Fact]
        public void InitializeStartupShowsTheWindowTextsFromTheStringTable()
        {
            using (frmZip2Go window = TestHost.StartWindow())
            {
                Assert.Equal("Zip2Go", window.Text);
                Assert.Equal(new[] { "File", "Select", "Command", "Configure", "Help" }, window.Menu.MenuItems.Cast<MenuItem>().Select(item => item.Text));
                ListView listView = window.Controls.OfType<ListView>().Single();
                Assert.Equal(new[] { "Name", "Path", "Type", "Modified", "Size", "Packed" }, listView.Columns.Cast<ColumnHeader>().Select(column => column.Text));
                Assert.Equal("Ready", window.Controls.OfType<StatusBar>().Single().Text);
                // With default settings the output folder is PathData.OutputFolder.
                Assert.Equal(PathData.OutputFolder, new ConfigForm(false).configSettings.OutputFolder);
            }
        }

        [Fact]
        public void TheStringTableLookupThroughTheRegistryReportsItMissingWhenTheHostFolderIsNotSet()
        {
            using (TestHost.StartWindow())
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(PathData.RegKey, true))
                {
                    // Removing Directory makes the string table impossible to find.
                    key.DeleteValue("Directory");
                }
                try
                {
                    string found = null, foundByOlder = null;
                    // Both the current and the older ErrorDLL show a "FATAL ERROR!" box, each
                    // answered OK.
                    Assert.Equal(new[] { "FATAL ERROR!", "FATAL ERROR!" }, TestHost.AnswerDialogs(DialogResult.OK, () =>
                    {
                        found = new ErrorDLL().Check_Zip2GoResDLL(false);
                        foundByOlder = new InteropDLL.ErrorDLL().Check_Zip2GoResDLL(false);
                    }));
                    Assert.Equal(string.Empty, found);
                    Assert.Equal(string.Empty, foundByOlder);
                }
                finally
                {
                    // Setup writes the registry values again so later tests find the table.
                    HostRunner.Host.Setup();
                }
            }
        }

        [Fact]
        public void ResourcesLoadGivesTheTextOfAKnownIdAndNothingForAnUnknownOne()
        {
            using (TestHost.StartWindow())
            {
                Assert.Equal("Create", Resources.Load(ResID.IDS_BTN_CREATE));
                Assert.Equal("{0} file(s), {1} bytes", Resources.Load(ResID.IDS_MSG_ZIP_SIZE_BYTES));
                // An id with no string returns empty text rather than throwing.
                Assert.Equal(string.Empty, Resources.Load(99999));
            }
        }
    }
}
