using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Zip2GoNS;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zip2Go.Tests
{
    /// <summary>
    /// The host as HostRunner sets it up, in a folder of its own for this test run.
    /// </summary>
    public static class TestHost
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "Zip2GoTests-" + Guid.NewGuid().ToString("N"));

        static TestHost()
        {
            Environment.SetEnvironmentVariable("Z2G_HOST_DIR", Folder);
            HostRunner.Host.Setup();
            Registry.CurrentUser.DeleteSubKeyTree(MastercamSettings.MastercamRegistryKey + "\\" + PathData.AppRegistryKey, false);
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
    }
}
