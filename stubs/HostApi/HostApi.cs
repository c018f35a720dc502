// Stand-in for the CAD host's .NET API (the host itself cannot run here). It holds only the
// members the plug-in uses. The host's folders come from the environment variable Z2G_HOST_DIR,
// the same one the native bridge stand-in (stubs/native) reads; stubs/HostRunner sets it up.
using System;
using System.IO;

namespace Mastercam.App.Types
{
    public enum WelriVikReturn
    {
        NoErrors,
        ErrorOccurredOnRun
    }
}

namespace Mastercam.App
{
    public abstract class NetHook3App
    {
        public abstract Types.WelriVikReturn Run(int param);
    }
}

namespace Mastercam.IO.Types
{
    public enum MessageSeverityType
    {
        Information,
        Warning,
        Error
    }
}

namespace Mastercam.IO
{
    /// <summary>
    /// The host's folders, each ending in a directory separator as the host gives them.
    /// </summary>
    public static class SettingsManager
    {
        public static string MainDirectory => Folder(string.Empty);

        public static string UserDirectory => Folder("user");

        public static string SharedDirectory => Folder("shared");

        public static string TempDirectory => Folder("temp");

        private static string Folder(string name)
        {
            string root = Environment.GetEnvironmentVariable("Z2G_HOST_DIR") ?? string.Empty;
            return Path.Combine(root, name).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }
    }

    /// <summary>
    /// The host's event log: the stand-in writes each event to standard error.
    /// </summary>
    public static class EventManager
    {
        public static void LogEvent(Types.MessageSeverityType severity, string title, string message)
        {
            Console.Error.WriteLine($"[{severity}] {title}: {message}");
        }
    }
}
