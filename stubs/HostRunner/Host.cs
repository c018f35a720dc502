// Stand-in for the CAD host, which cannot run here: it does the host's part and starts the
// plug-in as the host does. It creates the host's folders and registry values, then creates
// NETHookRun and calls it:
//   HostRunner.exe run [param]      Run(param); 57616 opens the first recent archive
//   HostRunner.exe silent           RunSilent(0)
//   HostRunner.exe content <mode>   EditZipContentFileSilent(mode)
// and prints the returned value. The host's settings come from environment variables:
// Z2G_HOST_DIR (host folder, default ~/Zip2GoHost), Z2G_PART (the open part's description, a
// Zip2GoData XML file; unset: no part is open), Z2G_UNITS (metric or inch), Z2G_DIRTY (1: the
// part has unsaved changes).
using System;
using System.IO;
using Mastercam.App.Types;
using Mastercam.IO;
using Microsoft.Win32;
using Zip2GoNS;

namespace HostRunner
{
    public static class Host
    {
        /// <summary>
        /// Creates the host's folders and the registry values the plug-in reads, and tells the
        /// native bridge the host's registry key.
        /// </summary>
        public static void Setup()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("Z2G_HOST_DIR")))
                Environment.SetEnvironmentVariable("Z2G_HOST_DIR", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Zip2GoHost"));
            foreach (string folder in new[] { SettingsManager.MainDirectory, SettingsManager.UserDirectory, SettingsManager.SharedDirectory, SettingsManager.TempDirectory })
                Directory.CreateDirectory(folder);

            string key = MastercamSettings.MastercamRegistryKey;
            Environment.SetEnvironmentVariable("Z2G_REGKEY", key);
            using (RegistryKey machine = Registry.LocalMachine.CreateSubKey(key))
            {
                machine.SetValue("Directory", SettingsManager.MainDirectory);
            }
            using (RegistryKey user = Registry.CurrentUser.CreateSubKey(key))
            {
                user.SetValue("Directory", SettingsManager.MainDirectory);
                user.SetValue("UserDir", SettingsManager.UserDirectory);
                user.SetValue("SharedDir", SettingsManager.SharedDirectory);
            }
            Registry.CurrentUser.CreateSubKey(@"Software\QuameFen").Close();
        }

        [STAThread]
        public static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "run";
            int param = args.Length > 1 ? int.Parse(args[1]) : 0;
            Setup();
            NETHookRun hook = new NETHookRun();
            WelriVikReturn result;
            switch (command)
            {
                case "run":
                    result = hook.Run(param);
                    break;
                case "silent":
                    result = hook.RunSilent(param);
                    break;
                case "content":
                    result = hook.EditZipContentFileSilent(param);
                    break;
                default:
                    Console.Error.WriteLine("usage: HostRunner.exe run [param] | silent | content <mode>");
                    return 2;
            }
            Console.WriteLine(result);
            return 0;
        }
    }
}
