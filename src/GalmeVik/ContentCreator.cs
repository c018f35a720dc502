using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;

namespace GalmeVik
{
    /// <summary>
    /// Gathers a post's associated files into FileEntries and writes them to an XML manifest in the
    /// temp folder. One instance carries state between calls, so FileEntries and IsMissingFiles
    /// keep growing if Create is run more than once.
    /// </summary>
    public class ContentCreator
    {
        public string SharedFolder { get; private set; }

        public string MyFolder { get; private set; }

        public bool IsMissingFiles { get; private set; }

        #region Private properties

        private List<string> TempFolders { get; set; } = new List<string>();

        private List<ContentFileEntry> FileEntries { get; set; } = new List<ContentFileEntry>();

        public List<string> ContentFiles { get; private set; }

        public bool CreateReport { get; private set; }

        private string RootDirName { get; set; }

        private string PstFilePath { get; set; }

        private string PstFileName { get; set; }

        private bool IsMillTurnPost { get; set; }

        #endregion Private properties


        public ContentCreator(string sharedFolder = "")
        {
            SharedFolder = sharedFolder;
        }

        /// <summary>
        /// Temp folders made during extraction are removed only when the finalizer runs, so
        /// extracted files stay on disk until the instance is collected.
        /// </summary>
        ~ContentCreator()
        {
            CleanUpTempFolders();
        }


        /// <summary>
        /// Entry point to start package creation
        /// </summary>
        /// <param name="pst">Name and path of post file to process.</param>
        /// <param name="createReport">Boolean TRUE to create an information report at the end of each run; FALSE to prevent the report generation.</param>
        /// <returns>XML filename that contains all data. Empty string if no files processed.</returns>
        public string Create(string pst, bool createReport = true)
        {
            // Stays empty on every early exit, so callers treat an empty result as failure.
            var fullName = string.Empty;
            CreateReport = createReport;
            ContentFiles = new List<string>();

            // Delete any previous Report file
            var tempPath = Path.GetTempPath();
            // Only the report from a previous run is deleted; a failure to delete is logged and
            // does not stop processing.
            var reportFile = Path.Combine(tempPath, MastercamPaths.ReportFileName);
            if (File.Exists(reportFile))
            {
                try
                {
                    File.Delete(reportFile);
                }
                catch
                {
                    Logger.Log($"ERROR: ContentCreator.Create - Failed to delete previous Report file! ->{Environment.NewLine}{reportFile}");
                }
            }
            // Trim the input name
            pst = pst.Trim();
            // The trimmed path is checked here and again in CreateContentFileXml, so both checks
            // must agree on what counts as a post.
            if (!File.Exists(pst))
            {
                Logger.Log($@"ERROR: ContentCreator.Create - Input Post Processor file does not exist! ->{Environment.NewLine}{pst}");
                return fullName;
            }
            if (!FileTypes.Instance.IsPostFileType(pst))
            {
                Logger.Log($@"ERROR: ContentCreator.Create - Input Post Processor file is not a valid type! ->{Environment.NewLine}{pst}");
                return fullName;
            }

            // Create new Content XML File and all files into a temp folder
            fullName = CreateContentFileXml(pst);

            // create and return full name
            if (string.IsNullOrEmpty(fullName))
            {
                Logger.Log($@"ERROR: ContentCreator.Create - No XML data from processing post file! ->{Environment.NewLine}{pst}");
            }

            return fullName;
        }


        /// <summary>
        /// Fills SharedFolder and MyFolder from the Mastercam settings when they are blank. A
        /// non-blank folder that does not exist stops the run before any files are read.
        /// </summary>
        private string CreateContentFileXml(string pst)
        {
            Logger.Log($"Processing > {pst}");

            // Check for valid inputs
            if (!File.Exists(pst))
            {
                Logger.Log($"ERROR: Input Post Processor file does not exist! ->{Environment.NewLine}{pst}");
                return string.Empty;
            }

            if (!FileTypes.Instance.IsPostFileType(pst))
            {
                Logger.Log($"ERROR: Input is not a Post Processor type file! ->{Environment.NewLine}{pst}");
                return string.Empty;
            }
            // A caller-supplied shared folder is kept as given; only a blank one falls back to the
            // settings value.
            if (!string.IsNullOrWhiteSpace(SharedFolder))
            {
                if (!Directory.Exists(SharedFolder))
                {
                    Logger.Log($"ERROR: The 'Shared Folder' path does not exist! ->{Environment.NewLine}{SharedFolder}");
                    return string.Empty;
                }
            }
            else
            {
                // get default shared directory 
                SharedFolder = Mastercam.IO.SettingsManager.SharedDirectory;
            }
            // MyFolder has no public setter, so on the first run this always takes the settings
            // value.
            if (!string.IsNullOrWhiteSpace(MyFolder))
            {
                if (!Directory.Exists(MyFolder))
                {
                    Logger.Log($"ERROR: The 'My Folder' path does not exist! ->{Environment.NewLine}{MyFolder}");
                    return string.Empty;
                }
            }
            else
            {
                // get default my folder directory 
                MyFolder = Mastercam.IO.SettingsManager.UserDirectory;
            }

            // Get the post folder path
            PstFilePath = Path.GetDirectoryName(pst);
            // PstFilePath and PstFileName are used later to build image and log entry paths, so
            // they must be set before the associated files are processed.
            PstFileName = Path.GetFileName(pst);

            //Save post properties in Dictionary to avoid locking the file.
            PostInterrogator.Instance.GetProductVersion(pst);
            // The product type is compared with the "Mill Turn" folder name, ignoring case, to set
            // IsMillTurnPost.
            var productType = PostInterrogator.Instance.GetProductType(pst, true);

            // Adjust the machine search folder for Mill Turn posts
            IsMillTurnPost = MastercamPaths.MillTurnFolder.Equals(productType, StringComparison.InvariantCultureIgnoreCase);

            // Create the Content XML
            try
            {
                // Gather associated file list
                var missingFiles = ProcessAssociatedFileEntries(pst);
                if (missingFiles.Any())
                {
                    IsMissingFiles = true;
                    var sb = new StringBuilder($"WARNING: Missing Associated File(s) -> {pst}");
                    foreach (var missingFile in missingFiles)
                    {
                        sb.Append($"{Environment.NewLine}> {missingFile}");
                    }
                    Logger.Log(sb.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                Logger.Log($"ERROR: Gathering Associated Files in {pst} ->{Environment.NewLine}{ex}");
                return string.Empty;
            }

            return CreateXml(FileEntries);
        }

        /// <summary>
        /// Serializes the collected entries to a fixed file name in the system temp folder, so each
        /// run overwrites the previous manifest. Returns an empty string if saving fails.
        /// </summary>
        private string CreateXml(IReadOnlyCollection<ContentFileEntry> fileEntries)
        {
            var saveResult = true;

            // Save all files and entries into a temp Content XML file
            var tempPath = Path.GetTempPath();
            // NOTE: Should not use ...\Content.xml as the Content XML file will be overwritten during the package creation.
            var xmlFilename = Path.Combine(tempPath, "welrivik-content.XML");
            try
            {
                using (var stream = new StreamWriter(xmlFilename))
                {
                    var serializer = new XmlSerializer(typeof(List<ContentFileEntry>));
                    serializer.Serialize(stream, fileEntries);
                }
            }
            catch (Exception ex)
            {
                saveResult = false;
                Logger.Log($"ERROR: Creating {xmlFilename} ->{Environment.NewLine}{ex}");
            }

            // The path is returned only when serialization completed without an exception.
            return !saveResult ? string.Empty : xmlFilename;
        }

        /// <summary>
        /// Gather the associated entries.
        /// </summary>
        /// <param name="pst">Input post file.</param>
        /// <returns>List of missing file entries.</returns>
        private List<string> ProcessAssociatedFileEntries(string pst)
        {
            var missingEntries = new List<string>();
            var associatedFileList = PostInterrogator.Instance.GetAssociatedFileList(pst);
            foreach (var entry in associatedFileList)
            {
                if (string.IsNullOrWhiteSpace(entry))
                {
                    continue;
                }

                var filename = entry.Replace(@"""", string.Empty);
                if (filename.EndsWith(@"\"))
                {
                    // dir entry
                    if (!ProcessAssociatedPath(filename))
                    {
                        missingEntries.Add(filename);
                    }
                }
                else
                {
                    // individual file
                    if (!ProcessAssociatedFile(filename))
                    {
                        missingEntries.Add(filename);
                    }
                }
            }

            return missingEntries;
        }

        /// <summary>
        /// Process the folder entry
        /// </summary>
        /// <param name="entry">Folder to process.</param>
        /// <returns>True if folder exists and was processed; otherwise, false.</returns>
        private bool ProcessAssociatedPath(string entry)
        {
            if (string.IsNullOrWhiteSpace(entry))
            {
                return false;
            }

            // RemoveEmptyEntries means an entry made only of backslashes gives no segments, so
            // segments[0] would throw; the caller's catch then ends the run.
            var segments = entry.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
            var first = segments[0];
            if (string.IsNullOrEmpty(first))
            {
                return false;
            }
            if (!Path.IsPathRooted(entry))
            {
                if (!first.Equals(MastercamPaths.SharedFolder, StringComparison.CurrentCultureIgnoreCase)
                    && !first.Equals(MastercamPaths.MyMastercamFolder, StringComparison.CurrentCultureIgnoreCase))
                {
                    var last = segments.Last();
                    // The first clause repeats the outer condition, so in effect only the last
                    // segment decides whether the prefix is added.
                    if (!first.Equals(MastercamPaths.SharedFolder, StringComparison.CurrentCultureIgnoreCase)
                        && (last.Equals(MastercamPaths.PartsFolder, StringComparison.CurrentCultureIgnoreCase)
                            || last.Equals(MastercamPaths.ConfigFolder, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        if (!first.Equals(MastercamPaths.MyMastercamFolder, StringComparison.CurrentCultureIgnoreCase))
                        {
                            entry = Path.Combine(MastercamPaths.MyMastercamFolder, entry);
                        }
                    }
                }
            }

            // Settings Shared and My Folders...
            var welrivikSharedFolder = Mastercam.IO.SettingsManager.SharedDirectory;
            var welrivikUserFolder = Mastercam.IO.SettingsManager.UserDirectory;

            // Machine Simulation Folder...
            if (ProcessFolder(entry, MastercamPaths.MachineSimulationFolder, welrivikSharedFolder)) return true;

            // Probing Data
            if (ProcessFolder(entry, MastercamPaths.ProbeDataFolder, welrivikSharedFolder)) return true;

            // Templates Folder
            if (ProcessFolder(entry, MastercamPaths.TemplatesFileMatch, welrivikSharedFolder)) return true;

            // Parts Folder
            if (ProcessFolder(entry, MastercamPaths.PartsFolder, welrivikUserFolder)) return true;

            // Config Folder
            if (ProcessFolder(entry, MastercamPaths.ConfigFolder, welrivikUserFolder)) return true;

            return false;
        }

        /// <summary>
        /// Matches when any path segment contains the match text, ignoring case. A rooted entry is
        /// scanned where it stands; a relative one scans the whole destRoot and records the entry
        /// text as the sub-path.
        /// </summary>
        private bool ProcessFolder(string entry, string match, string destRoot)
        {
            var isPathRooted = Path.IsPathRooted(entry);
            var listSegments = entry.Split(new[] { @"\" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (string.IsNullOrEmpty(listSegments[0]) || listSegments.FirstOrDefault(element => element.Contains(match, StringComparison.OrdinalIgnoreCase)) == null)
            {
                return false;
            }

            var segmentValue = entry.Trim('\\');
            // For a relative entry the existence check is made on destRoot, not on the entry
            // itself.
            var path = isPathRooted ? segmentValue : destRoot;
            if (!Directory.Exists(path))
            {
                return false;
            }
            // With a rooted path, segmentValue is also rooted, so Path.Combine inside
            // AddFoldersAndFiles resolves to segmentValue alone.
            AddFoldersAndFiles(path, segmentValue);
            return true;
        }

        /// <summary>
        /// Process a file entry.
        /// </summary>
        /// <param name="filename">File to process.</param>
        /// <returns>TRUE if file found and added to associated list; FALSE if file missing.</returns>
        private bool ProcessAssociatedFile(string filename)
        {
            if (string.IsNullOrWhiteSpace(filename))
            {
                return false;
            }

            // remove any leading backslashes
            filename = filename.TrimStart('\\');

            // Here "rooted" means the name has any directory part, so a relative path like
            // "a\b.welrivik" also counts.
            var isRooted = !string.IsNullOrEmpty(Path.GetDirectoryName(filename));
            var fileExtension = Path.GetExtension(filename).ToLower();
            var entryFile = string.Empty;
            var entryName = string.Empty;
            var sourceEntryFolder = string.Empty;

            // Settings Shared and My Folders...
            var welrivikSharedFolder = Mastercam.IO.SettingsManager.SharedDirectory;
            var welrivikUserFolder = Mastercam.IO.SettingsManager.UserDirectory;

            // First handle all the directories
            if (string.IsNullOrEmpty(fileExtension))
            {
                if (filename.Contains(MastercamPaths.SimulationFileMatch, StringComparison.OrdinalIgnoreCase))
                {
                    // Simulation folder
                    var simulationFolder = Path.Combine(SharedFolder, MastercamPaths.MachineSimulationFolder, MastercamPaths.MachSimFolder);
                    // Arguments are passed as (RootDirName, path), and RootDirName is never
                    // assigned, so the combined path depends on simulationFolder being rooted.
                    AddFoldersAndFiles(RootDirName, simulationFolder);
                }
                else if (filename.Contains(MastercamPaths.ProbingFileMatch, StringComparison.OrdinalIgnoreCase))
                {
                    // Probe Data folder
                    var probeDataFolder = Path.Combine(SharedFolder, MastercamPaths.CommonFolder, MastercamPaths.ProbeDataFolder);
                    AddFoldersAndFiles(RootDirName, probeDataFolder);
                }

                return true;
            }

            // Now handle all other files
            if (MastercamPaths.CncMachinesFileExtensions.Contains(fileExtension))
            {
                // Machine folder
                if (isRooted)
                {
                    entryFile = GetFilePath(filename, MastercamPaths.SharedFolder, MastercamPaths.MdCdFolder);
                    entryName = filename;
                }
                else
                {
                    // Example: "m.mmd" gives the entry name "Shared Mastercam\CNC_MACHINES\m.mmd"
                    // and the local path "<shared>\CNC_MACHINES\m.mmd".
                    entryName = Path.Combine(Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.MdCdFolder), filename);
                    entryFile = Path.Combine(welrivikSharedFolder, MastercamPaths.MdCdFolder, filename);
                }
            }
            else if (MastercamPaths.PartFileExtensions.Contains(fileExtension))
            {
                // Parts folder
                if (isRooted)
                {
                    entryFile = GetFilePath(filename, MastercamPaths.MyMastercamFolder, MastercamPaths.PartsFolder);
                    entryName = filename;
                }
                else
                {
                    entryName = Path.Combine(MastercamPaths.MyMastercamFolder, MastercamPaths.PartsFolder, filename);
                    entryFile = Path.Combine(welrivikUserFolder, MastercamPaths.PartsFolder, filename);
                }
            }
            else if (MastercamPaths.ProbeFileExtensions.Contains(fileExtension))
            {
                // Probe Data folder
                if (isRooted)
                {
                    entryFile = GetFilePath(filename, MastercamPaths.SharedFolder, MastercamPaths.ProbeDataFolder);
                    entryName = filename;
                }
                else
                {
                    entryName = Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.ProbeDataFolder, filename);
                    entryFile = Path.Combine(welrivikSharedFolder, MastercamPaths.ProbeDataFolder, filename);
                }
            }
            else if (MastercamPaths.ImageFileExtensions.Contains(fileExtension))
            {
                // common folder
                if (isRooted)
                {
                    entryName = Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.CommonFolder, filename);
                    entryFile = Path.Combine(welrivikSharedFolder, MastercamPaths.CommonFolder, filename);
                }
                else
                {
                    // A relative image is looked for under common\<post name without extension>.
                    // For example, a post "x.pst" and "a.png" give "common\x\a.png".
                    var dirName = !string.IsNullOrEmpty(PstFileName) ? Path.GetFileNameWithoutExtension(PstFileName) : string.Empty;
                    sourceEntryFolder = Path.Combine(MastercamPaths.CommonFolder, dirName, filename);
                    entryFile = Path.Combine(SharedFolder, sourceEntryFolder);
                    entryName = Path.Combine(MastercamPaths.SharedFolder, sourceEntryFolder);
                }
            }
            else if (MastercamPaths.ToolLibraryFileExtensions.Contains(fileExtension))
            {
                // tool db file
                sourceEntryFolder = Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.ToolsFolder);
                if (isRooted)
                {
                    entryFile = GetFilePath(filename, MastercamPaths.SharedFolder, MastercamPaths.ToolsFolder);
                    entryName = filename;
                }
                else
                {
                    entryName = Path.Combine(Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.ToolsFolder), filename);
                    entryFile = Path.Combine(welrivikSharedFolder, MastercamPaths.ToolsFolder, filename);
                }
            }
            else if (MastercamPaths.AssociatedPostFileExtensions.Contains(fileExtension))
            {
                // PstFilePath is absolute, so Path.Combine drops the SharedFolder prefixes and
                // both paths become the post folder plus the file name.
                sourceEntryFolder = Path.Combine(PstFilePath, filename);
                entryFile = Path.Combine(SharedFolder, sourceEntryFolder);
                entryName = Path.Combine(MastercamPaths.SharedFolder, sourceEntryFolder);
            }

            if (string.IsNullOrEmpty(entryFile))
            {
                return false;
            }

            // An entry is added even when the file is absent; FileExists records the result, so
            // the manifest also lists files that were not found, and the caller counts them missing.
            var fileExists = File.Exists(entryFile);
            FileEntries.Add(new ContentFileEntry(fileExtension, entryFile, entryName, fileExists));
            return fileExists;
        }

        /// <summary>
        /// Find the file subfolder path in the mastercam sharedFolder/userFolder
        /// </summary>
        /// <param name="entry">Entry path to find the file subfolder for.</param>
        /// <param name="baseFolder">Base folder path to combine with the sub folder path.</param>
        /// <param name="subFolder">Name of the subfolder to look for in the locations.</param>
        /// <returns>Fully qualified path to the passed file entry name.</returns>
        private string GetFilePath(string entry, string baseFolder, string subFolder)
        {
            string filePath;
            var folder = Path.GetDirectoryName(entry);
            if (!string.IsNullOrEmpty(folder))
            {
                if (Path.IsPathRooted(entry))
                {
                    var logicalDrives = Directory.GetLogicalDrives();
                    // The entry is compared with whole drive names such as "C:\", so almost any
                    // rooted file path takes the re-rooting branch.
                    filePath = !logicalDrives.Contains(entry) ? Path.Combine(Path.GetPathRoot(RootDirName), entry.TrimStart('\\')) : entry;
                }
                else if (entry.StartsWith(baseFolder, StringComparison.CurrentCultureIgnoreCase))
                {
                    filePath = Path.Combine(RootDirName, entry);
                }
                else
                {
                    filePath = string.IsNullOrEmpty(subFolder) ? Path.Combine(RootDirName, baseFolder, entry) : Path.Combine(RootDirName, baseFolder, subFolder, entry);
                }
            }
            else
            {
                // Reached only for a bare file name, giving RootDirName\baseFolder\subFolder\name.
                filePath = Path.Combine(RootDirName, baseFolder, subFolder, entry);
            }

            return filePath;
        }

        /// <summary>
        /// Process a file entry from an archive file.
        /// </summary>
        /// <param name="filename">File to process.</param>
        private string ProcessArchiveFile(string filename)
        {
            string missingArchiveFile = string.Empty;
            filename = filename.TrimStart('\\');
            string relativePath, relativeTo;
            if (filename.Contains(MastercamPaths.SimulationFileMatch, StringComparison.OrdinalIgnoreCase))
            {
                // Simulation folder
                relativePath = Path.Combine(MastercamPaths.MachineSimulationFolder, MastercamPaths.MachSimFolder, filename);
                relativeTo = Path.Combine(SharedFolder, relativePath);
                if (File.Exists(relativeTo))
                {
                    var entryPath = Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.MachineSimulationFolder, MastercamPaths.MachSimFolder);
                    FileEntries.AddRange(ExtractArchive(entryPath, relativeTo));
                }
                else
                {
                    missingArchiveFile = relativeTo;
                }
            }
            else if (filename.Contains(MastercamPaths.ProbingFileMatch, StringComparison.OrdinalIgnoreCase))
            {
                // Probe Data folder
                relativePath = Path.Combine(MastercamPaths.CommonFolder, MastercamPaths.ProbeDataFolder, filename);
                relativeTo = Path.Combine(SharedFolder, relativePath);
                if (File.Exists(relativeTo))
                {
                    var entryPath = Path.Combine(MastercamPaths.SharedFolder, MastercamPaths.CommonFolder, MastercamPaths.ProbeDataFolder);
                    FileEntries.AddRange(ExtractArchive(entryPath, relativeTo));
                }
                else
                {
                    missingArchiveFile = relativeTo;
                }
            }

            return missingArchiveFile;
        }

        /// <summary>
        /// Add all a directory's folders and files to the associated file entries list.
        /// </summary>
        /// <param name="rootPath">Folder root path.</param>
        /// <param name="path">Sub-Path to directory entry.</param>
        private void AddFoldersAndFiles(string rootPath, string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            try
            {
                var directory = new DirectoryInfo(Path.Combine(rootPath, path));

                // Add all the file entries
                foreach (var file in directory.GetFiles())
                {
                    var fileType = Path.GetExtension(file.Name);
                    var foundPath = file.FullName;
                    // When rootPath is empty, Combine yields path alone and the entry name keeps
                    // the full path.
                    var entryName = foundPath.Substring(rootPath.Length);
                    FileEntries.Add(new ContentFileEntry(fileType, foundPath, entryName, true));
                }

                // Then add all the sub folders
                foreach (var subDir in directory.GetDirectories())
                {
                    AddFoldersAndFiles(rootPath, Path.Combine(path, subDir.Name));
                }
            }
            catch (Exception)
            {
                // Continue
            }
        }

        /// <summary>
        /// Unzips into a fresh temp folder under subFolder and records each file, with its entry
        /// name taken relative to that temp folder.
        /// </summary>
        private List<ContentFileEntry> ExtractArchive(string subFolder, string archiveFile)
        {
            var fileEntries = new List<ContentFileEntry>();
            if (!File.Exists(archiveFile))
            {
                return fileEntries;
            }

            var contentsFolder = GetTempFolder();
            if (string.IsNullOrEmpty(contentsFolder))
            {
                return fileEntries;
            }

            try
            {
                using (var archive = ZipFile.Open(archiveFile, ZipArchiveMode.Read, Encoding.UTF8))
                {
                    foreach (var entry in archive.Entries)
                    {
                        // An entry whose name leads out of contentsFolder is skipped.
                        var destination = Path.GetFullPath(Path.Combine(contentsFolder, subFolder, entry.FullName));
                        if (!destination.StartsWith(Path.GetFullPath(contentsFolder) + Path.DirectorySeparatorChar))
                        {
                            continue;
                        }
                        if (string.IsNullOrEmpty(entry.Name)) // is folder
                        {
                            // Folder entry
                            var destinationDir = Path.GetDirectoryName(destination);
                            if (!string.IsNullOrEmpty(destinationDir) && !Directory.Exists(destinationDir))
                            {
                                Directory.CreateDirectory(destinationDir);
                            }
                        }
                        else // is file
                        {
                            // File entry; its folder may have no entry of its own
                            Directory.CreateDirectory(Path.GetDirectoryName(destination));
                            entry.ExtractToFile(destination, true);

                            var fileType = Path.GetExtension(entry.FullName).ToLower();
                            var fileExists = File.Exists(destination);
                            var entryName = destination.Substring(contentsFolder.Length);
                            fileEntries.Add(new ContentFileEntry(fileType, destination, entryName, fileExists));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Continue
            }

            return fileEntries;
        }

        #region Private utils

        private string GetTempFolder()
        {
            try
            {
                var tempPath = Path.GetTempPath();
                // Each call makes a new random subfolder and records it so the finalizer can
                // delete it.
                var folderName = Path.Combine(tempPath, MastercamPaths.TempFolderRootName, Path.GetRandomFileName());
                if (Directory.Exists(folderName))
                {
                    Directory.Delete(folderName);
                }

                Directory.CreateDirectory(folderName);
                TempFolders.Add(folderName);
                return folderName;
            }
            catch (Exception)
            {
                // Exit since unable to create and expand temp folder...
            }

            return string.Empty;
        }

        /// <summary>
        /// Deletion errors are swallowed so that the finalizer never throws.
        /// </summary>
        private void CleanUpTempFolders()
        {
            foreach (var folder in TempFolders)
            {
                if (Directory.Exists(folder))
                {
                    try
                    {
                        Directory.Delete(folder, true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Conditionally prints information about exceptions in debug builds.
        /// </summary>
        /// <param name="ex">Exception to report.</param>
        /// <param name="callerFilePath">Source file of the caller.</param>
        /// <param name="callerMemberName">Member name of the caller.</param>
        /// <param name="callerLineNumber">Line number of the caller.</param>
        [System.Diagnostics.Conditional("DEBUG")]
        private void LogException(Exception ex,
            [CallerFilePath] string callerFilePath = null, [CallerMemberName] string callerMemberName = null,
            [CallerLineNumber] int callerLineNumber = 0)
        {
        }

        #endregion
    }

    /// <summary>
    /// One manifest row. The parameterless constructor and the public setters are needed by
    /// XmlSerializer.
    /// </summary>
    public class ContentFileEntry
    {
        public string FileType { get; set; } = string.Empty;

        public ContentFileEntry()
        {
        }

        public ContentFileEntry(string fileType, string entryFile, string entryName, bool fileExists)
        {
            FileType = fileType;
            EntryFile = entryFile;
            EntryName = entryName;
            FileExists = fileExists;
        }

        public string EntryFile { get; set; }

        public string EntryName { get; set; }

        public bool FileExists { get; set; }
    }


    /// <summary>
    /// Singleton class to easily determine Mastercam file types.
    /// </summary>
    public sealed class FileTypes
    {
        //Singleton

        #region Private/Internal properties

        private static readonly FileTypes SingleInstance = new FileTypes();

        /// <summary>
        /// Extensions for the post processor files.
        /// </summary>
        private List<string> PostFileTypes { get; }

        /// <summary>
        /// Extensions for the archive files.
        /// </summary>
        private List<string> ZipFileTypes { get; }

        /// <summary>
        /// File extensions to exclude from the package.
        /// </summary>
        private List<string> ExcludedFileTypes { get; }

        #endregion Private/Internal properties

        /// <summary>
        /// Static holder for the single instance.
        /// </summary>
        public static FileTypes Instance => SingleInstance;

        /// <summary>
        /// Library of the post file types and their binary counterparts.
        /// </summary>
        private readonly Dictionary<string, string> postToBinFileMap = new Dictionary<string, string>()
        {
            {".pst", ".psb"},
            {".mcpost", ".mcbpost"}
        };

        /// <summary>
        /// Default singleton constructor.
        /// </summary>
        private FileTypes()
        {
            // These lists hold lowercase extensions with a leading dot; callers lowercase the
            // extension before the lookup.
            PostFileTypes = new List<string>()
            {
                ".pst", ".mcpost", ".machine"
            };
            ZipFileTypes = new List<string>()
            {
                ".zip", ".zipfile", ".welrivik-content"
            };
            ExcludedFileTypes = new List<string>()
            {
            ".psm", ".mcdpost"
            };
        }

        /// <summary>
        /// Return TRUE if file is a post file type; otherwise, FALSE.
        /// </summary>
        /// <param name="filename">Filename to check.</param>
        /// <returns>TRUE if filename is a post processor file; FALSE if not a post file type.</returns>
        public bool IsPostFileType(string filename)
        {
            if (!string.IsNullOrWhiteSpace(filename))
            {
                var ext = Path.GetExtension(filename);
                return !string.IsNullOrEmpty(ext) && PostFileTypes.Contains(ext.ToLowerInvariant());
            }

            return false;
        }

        /// <summary>
        /// Attempt to match the input file with its corresponding Post Binary file.
        /// </summary>
        /// <param name="filename">Filename (with path) to get post binary file name for.</param>
        /// <returns>Full path of binary file name, or string.Empty if input file is not a post pst/mcpost file.</returns>
        public string GetPostBinaryFileName(string filename)
        {
            if (!string.IsNullOrWhiteSpace(filename))
            {
                var ext = Path.GetExtension(filename);
                foreach (var entry in postToBinFileMap)
                {
                    if (entry.Key.Equals(ext, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return Path.ChangeExtension(filename, entry.Value);
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Return TRUE if file is an archive file type; otherwise, FALSE.
        /// </summary>
        /// <param name="filename">Filename to check.</param>
        /// <returns>TRUE if file is an archive file type; otherwise, FALSE.</returns>
        public bool IsArchiveFileType(string filename)
        {
            if (!string.IsNullOrWhiteSpace(filename))
            {
                var ext = Path.GetExtension(filename);
                return !string.IsNullOrEmpty(ext) && ZipFileTypes.Contains(ext.ToLowerInvariant());
            }

            return false;
        }

        /// <summary>
        /// Return TRUE if file is an excluded file type; otherwise, FALSE.
        /// </summary>
        /// <param name="filename">Filename to check.</param>
        /// <returns>TRUE if file is an excluded file type; otherwise, FALSE.</returns>
        public bool IsExcludedFileType(string filename)
        {
            if (!string.IsNullOrWhiteSpace(filename))
            {
                var ext = Path.GetExtension(filename);
                return !string.IsNullOrEmpty(ext) && ExcludedFileTypes.Contains(ext.ToLowerInvariant());
            }

            return false;
        }

        /// <summary>
        /// Attempts to find a match for the post's machine mill turn machine definition file.       
        /// </summary>
        /// <param name="pst">Filename to check.</param>
        /// <returns>TRUE if the file has the mill turn machine extension; otherwise, FALSE.</returns>
        public bool IsMillTurnMachineFile(string pst)
        {
            var ext = Path.GetExtension(pst);

            if (string.IsNullOrEmpty(ext))
            {
                return false;
            }

            // The culture-aware comparison differs from the invariant ones used elsewhere in this
            // class.
            return ".machine".Equals(ext, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
