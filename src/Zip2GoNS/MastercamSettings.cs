using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace Zip2GoNS
{
    /// <summary>
    /// Mastercam specific settings.
    /// </summary>
    public static class MastercamSettings
    {
        /// <summary>
        /// The Mastercam product version.
        /// </summary>
        public static string MastercamVersion
        {
            get
            {
                // Reads the product name of the assembly that contains this code, not of the host
                // executable. It is null when that attribute is absent.
                return Assembly.GetExecutingAssembly()
                    ?.GetCustomAttributes<AssemblyProductAttribute>()
                    .FirstOrDefault()?.Product;
            }
        }

        /// <summary>
        /// The Mastercam application copyright.
        /// </summary>
        public static string MastercamCopyright
        {
            get
            {
                // Like MastercamVersion, this comes from this assembly's own attributes and is
                // null when the attribute is absent.
                return Assembly.GetExecutingAssembly()
                    ?.GetCustomAttributes<AssemblyCopyrightAttribute>()
                    .FirstOrDefault()?.Copyright;
            }
        }

#pragma warning disable CA1416 // Validate platform compatibility

        /// <summary>
        /// The language used by Mastercam.
        /// </summary>
        public static CultureInfo Culture
        {
            get
            {
                // The culture is cached on first access, so a later change to
                // ApplicationLocaleName in the registry has no effect until the process restarts.
                if (culture == null)
                    culture = new CultureInfo(ApplicationLocaleName);
                return culture;
            }
        }
#pragma warning restore CA1416 // Validate platform compatibility

        /// <summary>
        /// The registered company for Mastercam.
        /// </summary>
        public static string RegisteredCompany
        {
            get
            {
                return GetRegistryValue(RegistryHive.LocalMachine, MastercamRegistryKey, "RegCompany", string.Empty);
            }
        }

        /// <summary>
        /// The registered user for Mastercam.
        /// </summary>
        public static string RegisteredUser
        {
            get
            {
                return GetRegistryValue(RegistryHive.LocalMachine, MastercamRegistryKey, "RegUser", string.Empty);
            }
        }

        /// <summary>
        /// The name of the culture being used for the current thread.
        /// </summary>
        public static string ApplicationLocaleName
        {
            get
            {
                return GetRegistryValue(RegistryHive.LocalMachine, MastercamRegistryKey, "ApplicationLocaleName", "en");
            }
        }

        /// <summary>
        /// User folder used by Mastercam to store settings and configurations.
        /// </summary>
        public static string UserFolder
        {
            get
            {
                // This default applies only when the key exists but has no UserDir value. A
                // missing key makes GetRegistryValue throw instead.
                string mastercamUserFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "my " + MastercamVersion);
                return GetRegistryValue(RegistryHive.CurrentUser, MastercamRegistryKey, "UserDir", mastercamUserFolder);
            }
        }

        /// <summary>
        /// Shared folder used by Mastercam.
        /// </summary>
        public static string SharedFolder
        {
            get
            {
                // SharedDir is read from CurrentUser, unlike the installation Directory, which
                // comes from LocalMachine.
                string mastercamSharedFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "shared " + MastercamVersion);
                return GetRegistryValue(RegistryHive.CurrentUser, MastercamRegistryKey, "SharedDir", mastercamSharedFolder);
            }
        }

        /// <summary>
        /// The main installation folder for Mastercam.
        /// </summary>
        public static string MastercamInstallationFolder
        {
            get
            {
                string mastercamInstallationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), MastercamVersion);
                return GetRegistryValue(RegistryHive.LocalMachine, MastercamRegistryKey, "Directory", mastercamInstallationFolder);
            }
        }

        /// <summary>
        /// Returns the path to the help files based on the Mastercam app locale.
        /// </summary>
        public static string HelpFilePath
        {
            get
            {
                var baseHelpFilePath = Path.Combine(MastercamInstallationFolder, "help");
                var filePathWithLocalizedLang = Path.Combine(baseHelpFilePath, ApplicationLocaleName);
                // The "en" fallback is returned without checking that the folder exists.
                return Directory.Exists(filePathWithLocalizedLang) ? filePathWithLocalizedLang : Path.Combine(baseHelpFilePath, "en");
            }
        }

        /// <summary>
        /// Returns the name of the help file including the extension.
        /// </summary>
        public static string MastercamHelpFile
        {
            get
            {
                return "MastercamHelp.chm";
            }
        }

        /// <summary>
        /// Returns the path to the ~User Folder/CONFIG.
        /// </summary>
        public static string UserConfigFolder
        {
            get
            {
                return Path.Combine(UserFolder, "CONFIG");
            }
        }

        /// <summary>
        /// Gets the start up units.
        /// </summary>
        public static string StartupUnits
        {
            get
            {
                string startupUnits = GetRegistryValue(RegistryHive.CurrentUser, MastercamRegistryKey, "Startup-Units", string.Empty);
                // A per-user value wins. An empty string counts as unset, so LocalMachine is
                // consulted next, and "I" is used when neither has a value.
                if (string.IsNullOrEmpty(startupUnits))
                    startupUnits = GetRegistryValue<string>(RegistryHive.LocalMachine, MastercamRegistryKey, "Startup-Units", "I");

                return startupUnits;
            }
        }

        /// <summary>
        /// Sets up the runtime culture for Mastercam. This overrides the user OS culture/language.
        /// </summary>
        public static void SetupRuntimeCulture()
        {
            // Both the formatting culture and the UI culture are set, and only on the calling
            // thread.
            Thread.CurrentThread.CurrentCulture = Culture;
            Thread.CurrentThread.CurrentUICulture = Culture;
        }

        /// <summary>
        /// Replaces the default registry key with the static BaseRegKey from NETAppStaticAPI.dll,
        /// one folder above the entry assembly. Any exception, or no BaseRegKey, keeps the default
        /// key.
        /// </summary>
        private static void AcquireStaticMastercamRegistry()
        {
            try
            {
                // GetEntryAssembly is null when the process was started by unmanaged code, so the
                // executing assembly is used instead.
                string executablePath = Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location);
                if (executablePath != null)
                {
                    string staticApiPath = Path.Combine(executablePath, @"..\NETAppStaticAPI.dll");
                    if (System.IO.File.Exists(staticApiPath))
                    {
                        MastercamRegistryKey = Assembly.LoadFrom(staticApiPath)
                            .GetType("Mastercam.NETAppStaticAPI")
                            .GetProperty("BaseRegKey")
                            ?.GetValue(null, null) as string ?? MastercamRegistryKey;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The default is used only for a missing value. A missing subkey throws
        /// InvalidOperationException, and a stored value of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private static T GetRegistryValue<T>(RegistryHive hive, string subKey, string valueName, T defaultValue)
        {
            using (var parentKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default))
            using (var key = parentKey.OpenSubKey(subKey))
            {
                if (key is null)
                    throw new InvalidOperationException($"{subKey} is missing.");

                return (T)key.GetValue(valueName, defaultValue);
            }
        }

        private static CultureInfo culture;

        private const string MastercamRegistrySubstring = @"Software\CNC Software\";

        /// <summary>
        /// The registry key used by Mastercam for its settings.
        /// </summary>
        public static string MastercamRegistryKey { get; private set; } = MastercamRegistrySubstring + MastercamVersion;

        /// <summary>
        /// Field initializers run before this body, so MastercamRegistryKey already holds the
        /// default when AcquireStaticMastercamRegistry may overwrite it.
        /// </summary>
        static MastercamSettings()
        {
            AcquireStaticMastercamRegistry();
        }
    }
}
