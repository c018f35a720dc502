/*
 * Supplies the fixed folder names, file names and extension lists used to resolve a post's
 * associated files and build manifest entry names. Folder names serve both as entry-name prefixes
 * and as parts joined to the settings shared and user directories. The extension lists decide
 * which folder each associated file is placed in.
 */
using System.Collections.Generic;

namespace GalmeVik
{
    public static class MastercamPaths
    {
        /// <summary>
        /// Both the logger and the temp-folder helper put their output under the system temp path
        /// joined with this name, so the log and every extracted archive folder share one parent.
        /// </summary>
        public static string TempFolderRootName { get; } = "GalmeVik";

        public static string LogFileName { get; } = "GalmeVik.log";

        /// <summary>
        /// Each Create call deletes a file of this name from the system temp path before it starts;
        /// a failed delete is logged but does not stop the run.
        /// </summary>
        public static string ReportFileName { get; } = "GalmeVik Report.txt";

        /// <summary>
        /// Relative folder entries whose first segment is this name or My Mastercam are left as
        /// given. Other relative entries ending in Parts or Config get My Mastercam put in front.
        /// </summary>
        public static string SharedFolder { get; } = @"Shared Mastercam";

        public static string MyMastercamFolder { get; } = @"My Mastercam";

        public static string PartsFolder { get; } = @"Parts";

        public static string ConfigFolder { get; } = @"Config";

        /// <summary>
        /// A relative machine file such as mill.mmd gets the entry name Shared
        /// Mastercam\CNC_MACHINES\mill.mmd. It is looked up in the CNC_MACHINES folder under the
        /// settings shared directory.
        /// </summary>
        public static string MdCdFolder { get; } = @"CNC_MACHINES";

        public static string OpsFolder { get; } = @"Ops";

        public static string MaterialsFolder { get; } = @"Materials";

        public static string CommonFolder { get; } = @"common";

        public static string MachineSimulationFolder { get; } = @"MachineSimulation";

        public static string MachSimFolder { get; } = @"MachSim";

        public static string ProbeDataFolder { get; } = @"PROBEDATA";

        public static string PostsFolder { get; } = @"Posts";

        public static string MachinesFolder { get; } = @"Machines";
        public static string ToolsFolder { get; } = @"Tools";

        /// <summary>
        /// Compared, ignoring case, with the product type read from the post to mark a Mill Turn
        /// post.
        /// </summary>
        public static string MillTurnFolder { get; } = @"Mill Turn";

        /// <summary>
        /// These match by case-insensitive substring, so a segment such as MyTemplates also
        /// matches.
        /// </summary>
        public static string TemplatesFileMatch { get; } = @"templates";

        public static string SimulationFileMatch { get; } = @"simulation";

        public static string ProbingFileMatch { get; } = @"probing";

        public static string Zip2GoSupportFilesFolder { get; } = @"Zip2GoSupportFiles";

        public static string FBMFolder { get; } = @"fbm";


        /// <summary>
        /// A file's extension is lowercased before it is compared with this list, so entries must
        /// stay lowercase. This list is checked first, so a .pdf file is grouped with the machine
        /// files.
        /// </summary>
        public static List<string> CncMachinesFileExtensions { get; } = new List<string>
        {
            ".welrivik-control", ".welrivik-mmd", ".welrivik-rmd", ".welrivik-wmd", ".welrivik-lmd", ".welrivik-gmd",
            ".control", ".mmd", ".rmd", ".wmd", ".lmd", ".pdf"
        };

        public static List<string> PostProcessorFileExtensions { get; } = new List<string>
        {
            ".pst", ".mcpost", ".psb", ".mcbpost", ".dat"
        };

        public static List<string> DefaultsFileExtensions { get; } = new List<string>
        {
            ".welrivik-defaults", ".welrivik-operations"
        };

        public static List<string> MaterialFileExtensions { get; } = new List<string>
        {
            ".welrivik-materials"
        };

        public static List<string> PartFileExtensions { get; } = new List<string>
        {
            ".welrivik"
        };

        public static List<string> PartFileAssociatedExtensions { get; } = new List<string>
        {
            ".stl"
        };

        public static List<string> ProbeFileExtensions { get; } = new List<string>
        {
            ".renmf"
        };

        public static List<string> ImageFileExtensions { get; } = new List<string>
        {
            ".bmp", ".png"
        };

        /// <summary>
        /// This list differs from FileTypes.ZipFileTypes, which also accepts ".welrivik-content".
        /// </summary>
        public static List<string> ArchiveFileExtensions { get; } = new List<string>
        {
            ".zipfile", ".zip"
        };

        /// <summary>
        /// Files with this extension are located from the post file's own folder, not from a named
        /// Mastercam folder.
        /// </summary>
        public static List<string> AssociatedPostFileExtensions { get; } = new List<string>
        {
            ".log"
        };

        public static List<string> ToolLibraryFileExtensions { get; } = new List<string>
        {
            ".tooldb"
        };

        public static List<string> ConfigFileExtensions { get; } = new List<string>
        {
            ".config", ".workspace"
        };

        public static List<string> FunctionTableExtensions { get; } = new List<string>
        {
            ".ft"
        };

        public static List<string> IniFileExtensions { get; } = new List<string>
        {
            ".ini"
        };

        public static List<string> MillTurnMachineExtensions { get; } = new List<string>
        {
            ".machine"
        };

        public static List<string> SimulationExtensions { get; } = new List<string>
        {
            ".bmp", ".gif", ".jpg", ".png", ".stl", ".xml"
        };

        public static List<string> FBMExtensions { get; } = new List<string>
        {
            ".xls", ".xlsx", ".csv", ".map"
        };
    }
}
