using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mastercam.App.Types;
using Xunit;
using Zip2GoNS;

namespace Zip2Go.Tests
{
    public class ArchiveTests
    {
        /// <summary>
        /// Two tests share this path: the silent run is expected to write it, and
        /// RunSilentWithNoPartOpenWritesNothing deletes it first so that its absence afterwards
        /// shows nothing was written.
        /// </summary>
        private static readonly string Archive = Path.Combine(TestHost.OutputFolder, "bracket.ZIP");

        [Fact]
        public void RunSilentWritesThePartItsFilesTheAssociatedFilesAndTheReports()
        {
            TestHost.OpenPart("generic");
            try
            {
                Assert.Equal(WelriVikReturn.NoErrors, new NETHookRun().RunSilent(0));
            }
            finally
            {
                TestHost.ClosePart();
            }
            // Assert.Equal compares the sequences element by element, so both the set of entries
            // and the order in which EntryNames returns them must match: the part, generic.pst,
            // the machine file, two files under the shared folder and four reports under
            // Zip2GoSupportFiles.
            Assert.Equal(new[] {
                "bracket.welrivik", "generic.pst", "mill.welrivik-mmd",
                "Shared Mastercam/CNC_MACHINES/mill.welrivik-mmd", "Shared Mastercam/Tools/tools.tooldb",
                "Zip2GoSupportFiles/Zip2Go_(bracket).TXT", "Zip2GoSupportFiles/Zip2Go_FileReport.TXT",
                "Zip2GoSupportFiles/Zip2Go_HASP.TXT", "Zip2GoSupportFiles/Zip2Go_SystemReport.TXT" }, TestHost.EntryNames(Archive));
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(Archive))
            using (StreamReader reader = new StreamReader(zip.GetEntry("Zip2GoSupportFiles/Zip2Go_(bracket).TXT").Open()))
            {
                string info = reader.ReadToEnd();
                // Carriage returns are removed first so the checks hold with either CRLF or LF
                // line ends; each check expects two lines that follow each other, such as a line
                // Contour directly followed by T1.
                Assert.Contains("[ Mill ]\nGroup generic\n", info.Replace("\r", ""));
                Assert.Contains("Contour\nT1\n", info.Replace("\r", ""));
            }
        }

        [Fact]
        public void RunSilentWithNoPartOpenWritesNothing()
        {
            // The archive may be left over from RunSilentWritesThePart..., so it is deleted first;
            // without this the File.Exists check would depend on test order.
            File.Delete(Archive);
            TestHost.ClosePart();
            // With no part open the silent run still returns NoErrors, so only the missing file
            // shows that nothing was done.
            Assert.Equal(WelriVikReturn.NoErrors, new NETHookRun().RunSilent(0));
            Assert.False(File.Exists(Archive));
        }

        [Fact]
        public void CreateWithADirtyPartOnlyWarns()
        {
            TestHost.OpenPart("generic");
            System.Environment.SetEnvironmentVariable("Z2G_DIRTY", "1");
            try
            {
                using (frmZip2Go window = TestHost.StartWindow())
                {
                    window.Show();
                    // The window is expected to hold exactly one Panel with exactly one Button;
                    // Single throws if there are more, which fails the test.
                    Button create = window.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single();
                    // Exactly one dialog is expected, so a part with unsaved changes gives the
                    // unsaved-file message and no further error.
                    Assert.Equal(new[] { "Current file not saved" }, TestHost.AnswerDialogs(DialogResult.OK, create.PerformClick));
                }
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("Z2G_DIRTY", null);
                TestHost.ClosePart();
            }
        }

        [Fact]
        public void CreateWithNoPartOpenAsksToOpenOne()
        {
            TestHost.ClosePart();
            using (frmZip2Go window = TestHost.StartWindow())
            {
                window.Show();
                Button create = window.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single();
                // With no part open the click raises a single Warning dialog.
                Assert.Equal(new[] { "Warning" }, TestHost.AnswerDialogs(DialogResult.OK, create.PerformClick));
            }
        }

        [Fact]
        public void AReportIsCompleteWhenWrittenAndShownAsAnErrorWhenItsFileCannotBeCreated()
        {
            string registryReport = Path.Combine(TestHost.Folder, "registry.txt");
            // This folder is never created, so opening a report file here fails inside each
            // constructor below.
            string report = Path.Combine(TestHost.Folder, "no such folder", "report.txt");
            using (TestHost.StartWindow())
            {
                // A report that can be written: GetRegistryData returns true and the file then
                // holds the HKEY_CURRENT_USER key path, compared without regard to case.
                Assert.True(new GetRegistryNS.GetRegistry(registryReport).GetRegistryData());
                Assert.Contains("HKEY_CURRENT_USER\\Software\\QuameFen", File.ReadAllText(registryReport), System.StringComparison.OrdinalIgnoreCase);

                FileScan fileScan = null;
                FileScanNS.FileScan olderFileScan = null;
                GetRegistryNS.GetRegistry registry = null;
                // All three constructors run inside one AnswerDialogs call and each is expected to
                // show one Error dialog, so the failure is reported when the object is created.
                Assert.Equal(new[] { "Error", "Error", "Error" }, TestHost.AnswerDialogs(DialogResult.OK, () =>
                {
                    fileScan = new FileScan(report);
                    olderFileScan = new FileScanNS.FileScan(report);
                    registry = new GetRegistryNS.GetRegistry(report);
                }));
                // After a failed create, each scan and the registry read return false rather than
                // throwing.
                Assert.False(fileScan.ScanFiles(TestHost.Folder));
                Assert.False(olderFileScan.ScanFiles(TestHost.Folder));
                Assert.False(registry.GetRegistryData());
            }
        }

        [Fact]
        public void EditZipContentFileSilentPackagesTheAssociatedFilesAndTheManifest()
        {
            TestHost.OpenPart("generic");
            try
            {
                Assert.Equal(WelriVikReturn.NoErrors, new NETHookRun().EditZipContentFileSilent(0));
            }
            finally
            {
                TestHost.ClosePart();
            }
            // The content package holds the Content.xml manifest and the two shared files, but not
            // the part, post or reports that RunSilent adds.
            Assert.Equal(new[] { "Content.xml", "Shared Mastercam/CNC_MACHINES/mill.welrivik-mmd", "Shared Mastercam/Tools/tools.tooldb" },
                TestHost.EntryNames(Path.Combine(TestHost.OutputFolder, "generic.welrivik-content")));
        }

        [Fact]
        public void EditZipContentFileSilentAsksWhichPostWhenThereAreTwo()
        {
            TestHost.OpenPart("first", "second");
            try
            {
                // Two posts make the content command ask which one to use; answering OK leads to a
                // package named after the first, as the check below shows.
                Assert.Equal(new[] { "Select Post" }, TestHost.AnswerDialogs(DialogResult.OK, () => new NETHookRun().EditZipContentFileSilent(0)));
            }
            finally
            {
                TestHost.ClosePart();
            }
            Assert.True(File.Exists(Path.Combine(TestHost.OutputFolder, "first.welrivik-content")));
        }

        [Fact]
        public void ContentCreatorTakesAQuotedFolderReportsAMissingFileAndReadsATwoDigitVersion()
        {
            // A file inside PROBEDATA that the quoted folder entry of the post below is expected
            // to bring into the manifest.
            string probe = TestHost.WriteFile(Path.Combine(TestHost.Shared, "PROBEDATA", "probe.renmf"), "probe");
            // The post holds a version header with V25.00 and an associated file list between two
            // marker lines; one entry is a quoted folder ending in a backslash and the other names
            // a file that does not exist.
            string pst = TestHost.WriteFile(Path.Combine(TestHost.Shared, "Posts", "quoted.pst"),
                "[POST_VERSION] #DO NOT MOVE# V25.00 P0 E1\n# Associated File List$\n#   \"PROBEDATA\\\"\n#   missing.tooldb\n# Associated File List$\n");
            GalmeVik.ContentCreator creator = new GalmeVik.ContentCreator();
            string manifest = creator.Create(pst);
            // Create returns the manifest path; the probe file appears in an EntryFile element
            // with its full path, and the missing tooldb sets IsMissingFiles instead of failing
            // the call.
            Assert.Contains("<EntryFile>" + probe + "</EntryFile>", File.ReadAllText(manifest));
            Assert.True(creator.IsMissingFiles);
            // V25.00 in the header gives product version 25, so both digits are read.
            Assert.Equal(25, GalmeVik.PostInterrogator.Instance.GetProductVersion(pst));
        }

        [Fact]
        public void EditZipContentFileSilentWithNoPartReturnsAnError()
        {
            TestHost.ClosePart();
            // Unlike RunSilent, the content command returns ErrorOccurredOnRun when no part is
            // open.
            Assert.Equal(WelriVikReturn.ErrorOccurredOnRun, new NETHookRun().EditZipContentFileSilent(0));
        }
    }
}
