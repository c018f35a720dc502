using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Xunit;
using Zip2GoDataNS;
using Zip2GoNS;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zip2Go.Tests
{
    /// <summary>
    /// The host as HostRunner sets it up, in a folder of its own for this test run, with a part
    /// whose post names two associated files.
    /// </summary>
    public static class TestHost
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "Zip2GoTests-" + Guid.NewGuid().ToString("N"));
        public static readonly string OutputFolder = Path.Combine(Folder, "out");
        public static readonly string Shared = Path.Combine(Folder, "shared");
        public static readonly string PartDescription = Path.Combine(Folder, "part.xml");

        static TestHost()
        {
            Environment.SetEnvironmentVariable("Z2G_HOST_DIR", Folder);
            HostRunner.Host.Setup();
            Registry.CurrentUser.DeleteSubKeyTree(MastercamSettings.MastercamRegistryKey + "\\" + PathData.AppRegistryKey, false);
            Directory.CreateDirectory(OutputFolder);
            ConfigForm configForm = new ConfigForm(false);
            configForm.ReadConfig();
            configForm.SaveConfig(OutputFolder, ".ZIP");
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => CleanUp();
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => CleanUp();
        }

        /// <summary>
        /// Takes the run's recent files and dialog settings out of the registry, and its folder away.
        /// </summary>
        private static void CleanUp()
        {
            Registry.CurrentUser.DeleteSubKeyTree(MastercamSettings.MastercamRegistryKey + "\\" + PathData.AppRegistryKey, false);
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Describes an open part with one machine group per post given (posts are made in the
        /// shared Posts folder, each naming a machine and a tool library).
        /// </summary>
        public static void OpenPart(params string[] posts)
        {
            string part = WriteFile(Path.Combine(Folder, "parts", "bracket.welrivik"), "part");
            WriteFile(Path.Combine(Shared, "CNC_MACHINES", "mill.welrivik-mmd"), "machine");
            WriteFile(Path.Combine(Shared, "Tools", "tools.tooldb"), "tools");
            Zip2GoData data = new Zip2GoData { FileData = new CommonFiles { MCX = part, CFG = Path.Combine(Folder, "missing.config") } };
            data.MachineGroups = posts.Select(post => new MachineGroupData
            {
                ProductName = "Mill",
                GroupName = "Group " + post,
                Comment = "_blank_",
                PST = WriteFile(Path.Combine(Shared, "Posts", post + ".pst"),
                    "[POST_VERSION] #DO NOT MOVE# V23.00 P0 E1\n# Associated File List$\n#   mill.welrivik-mmd\n#   tools.tooldb\n# Associated File List$\n"),
                MD = Path.Combine(Shared, "CNC_MACHINES", "mill.welrivik-mmd"),
                Operations = new[] { new OperationData { GroupName = "Toolpath Group-1", Type = "Contour", Comment = "_blank_", ToolPathName = "T1" } }
            }).ToArray();
            using (StreamWriter writer = new StreamWriter(PartDescription))
            {
                new XmlSerializer(typeof(Zip2GoData)).Serialize(writer, data);
            }
            Environment.SetEnvironmentVariable("Z2G_PART", PartDescription);
        }

        public static void ClosePart()
        {
            Environment.SetEnvironmentVariable("Z2G_PART", null);
        }

        public static string WriteFile(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// A started main window, as NETHookRun.Run makes it.
        /// </summary>
        public static frmZip2Go StartWindow(bool openDroppedFile = false)
        {
            frmZip2Go window = new frmZip2Go();
            window.OpenDroppedFile = openDroppedFile;
            Assert.True(window.InitializeStartup());
            return window;
        }

        /// <summary>
        /// Runs the action with HOME, the shell stand-in's desktop, at the given folder.
        /// </summary>
        public static void WithHome(string folder, Action action)
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", folder);
            try
            {
                action();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        /// <summary>
        /// The menu's item with the given text.
        /// </summary>
        public static MenuItem Item(Menu menu, string text) => menu.MenuItems.Cast<MenuItem>().Single(item => item.Text == text);

        public static string[] EntryNames(string archive)
        {
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(archive))
            {
                return zip.Entries.Select(entry => entry.FullName).OrderBy(name => name).ToArray();
            }
        }

        /// <summary>
        /// Runs the action and answers each modal dialog it shows as the user would with the
        /// given result; returns the dialogs' titles.
        /// </summary>
        public static List<string> AnswerDialogs(DialogResult answer, Action action)
        {
            List<string> titles = new List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        titles.Add(form.Text);
                        form.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return titles;
        }
    }
}
