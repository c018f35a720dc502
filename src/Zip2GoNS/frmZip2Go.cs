/*
 * Main window of the plug-in, with two jobs: it packs the host's open part and its related files
 * into a zip archive, and it browses, extracts from and manages existing archives.
 * InitializeStartup must run before the window is used, because it loads the string table that
 * every Resources.Load call reads and creates configForm and mruMenu, which most handlers
 * dereference. To create an archive, GetPartData has the host write the part data to XML and reads
 * it back. CreateReportZ2G then writes four report files and adds the part, group, operation,
 * post-content and report files to a new zip through AddEntry, whose case-insensitive name set
 * lets the first file under each entry name win. To browse, OpenArchive fills the list with items
 * whose Tag holds the ZipArchiveEntry and records archiveFile; view, extract and delete reopen
 * that file and look entries up by FullName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using GalmeVik;
using ShellLib;
using WelroZo;
using Zip2Go.Common;
using Zip2Go.Common.Resources;
using Zip2GoDataNS;

namespace Zip2GoNS
{
    /// <summary>
    /// Main window: builds the Zip2Go archive of the open part and browses archives.
    /// </summary>
    public class frmZip2Go : Form
    {
        #region Private Variables
        /// <summary>
        /// Help context ID passed with the help file path to CHook.GetDialogHelp in HelpClick.
        /// </summary>
        private const int IDD_DialogMainHelp = 10600;
        /// <summary>
        /// The host writes the open part's data into this file inside PathData.TempFolder, and
        /// GetPartData deserializes it from there.
        /// </summary>
        private const string PartDataFileName = "Zip2Go.XML";

        /// <summary>
        /// The menu items get their texts from LoadUIStrings and their click handlers in
        /// InitializeComponent.
        /// </summary>
        private MainMenu mainMenu;
        private MenuItem menuFile;
        private MenuItem menuFileOpen;
        private MenuItem menuFileClose;
        private MenuItem menuFileManage;
        private MenuItem menuManageRename;
        private MenuItem menuManageMove;
        private MenuItem menuManageCopy;
        private MenuItem menuManageDelete;
        private MenuItem menuFileMail;
        private MenuItem menuFileRecent;
        private MenuItem menuFileExit;
        private MenuItem menuSelect;
        private MenuItem menuSelectAll;
        private MenuItem menuUnselectAll;
        private MenuItem menuInvertSelection;
        private MenuItem menuSelectGroup;
        private MenuItem menuCommand;
        private MenuItem menuCommandExtract;
        private MenuItem menuCommandDelete;
        private MenuItem menuConfigure;
        private MenuItem menuHelp;
        private MenuItem menuHelpHelp;
        private MenuItem menuHelpAbout;
        private Panel panelTop;
        private Button btnCreate;
        /// <summary>
        /// Each item's Tag holds its ZipArchiveEntry. The six columns are name, folder, type,
        /// modified time, size and packed size, in the order OpenArchive fills them.
        /// </summary>
        private ListView listView;
        /// <summary>
        /// Written only by SetStatus and LoadUIStrings.
        /// </summary>
        private StatusBar statusBar;
        private ToolTip toolTip;

        /// <summary>
        /// Created by ReadSettings. Its configSettings feed archive naming, the recent-file count,
        /// viewing, extracting and deleting, so those paths need InitializeStartup to have run
        /// first.
        /// </summary>
        private ConfigForm configForm;
        /// <summary>
        /// Created in InitializeStartup after ReadSettings. On that first ReadSettings call it is
        /// still null, so the recent-file count reaches it through the constructor instead of
        /// MaxEntries.
        /// </summary>
        private MruMenuInline mruMenu;
        private FormPersistence formPersistence;
        /// <summary>
        /// ViewEntry reuses one viewer across entries and builds a new one only when there is none
        /// or the old one has been disposed.
        /// </summary>
        private ViewDialog viewDialog;
        /// <summary>
        /// An empty string means no archive is open. OpenArchive sets it only after every entry was
        /// read, CloseArchive clears it, and the manage, mail, extract and delete menu handlers
        /// return early or warn while it is empty.
        /// </summary>
        private string archiveFile = string.Empty;
        #endregion

        /// <summary>
        /// The host's command ID of the first recent file: Run is given it when the user dropped a
        /// file.
        /// </summary>
        public readonly int ID_MC_FILE_MRU_FILE1 = 57616;

        /// <summary>
        /// Builds only the controls. Every text is empty until InitializeStartup calls
        /// LoadUIStrings.
        /// </summary>
        public frmZip2Go()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When set, InitializeStartup opens the first recent file.
        /// </summary>
        public bool OpenDroppedFile { get; set; }

        /// <summary>
        /// The archive the list shows, or an empty string.
        /// </summary>
        public string ArchiveFile
        {
            get { return archiveFile; }
        }

        #region Public Methods
        /// <summary>
        /// Checks the native DLL, loads the string table, the folders and the settings. Returns
        /// false when the plug-in cannot run.
        /// </summary>
        public bool InitializeStartup()
        {
            // The order matters: InitResDLL must succeed before anything calls Resources.Load,
            // since Resources.Load reads the table InitResDLL loads. Each failed check returns
            // false and leaves configForm and mruMenu unset.
            ErrorDLL errorDLL = new ErrorDLL();
            if (!errorDLL.Check_Z2GdataDLL())
                return false;
            // An empty path means no resource DLL was found. The method then returns false without
            // showing anything itself.
            string resourceFile = errorDLL.Check_Zip2GoResDLL(true);
            if (resourceFile == string.Empty || !CHook.InitResDLL(resourceFile))
                return false;
            if (!PathData.InitializePathData())
            {
                Messages.MsgBox(ResID.IDS_ERROR_INVALIDFOLDER, ResID.IDS_ERROR_FATAL, MessageBoxIcon.Error);
                return false;
            }
            MastercamSettings.SetupRuntimeCulture();
            // Must come before the recent-file menu is built, because that menu's size is read
            // from configForm.
            ReadSettings();

            formPersistence = new FormPersistence(this, Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey));
            // The list is kept in the registry under RegKey, then AppRegistryKey, then "Recent
            // File List". A click on an entry goes to MruFileClicked with the entry's number.
            mruMenu = new MruMenuInline(menuFileRecent, new MruMenu.ClickedHandler(MruFileClicked),
                PathData.RegKey + "\\" + PathData.AppRegistryKey + "\\Recent File List", configForm.configSettings.RecentFilesCount);
            LoadUIStrings();

            // Opens entry 0, the most recent file. If that file no longer exists, MruFileClicked
            // removes it from the list instead.
            if (OpenDroppedFile && mruMenu.NumEntries > 0)
                MruFileClicked(0, mruMenu.GetFileAt(0));
            return true;
        }

        /// <summary>
        /// Builds the archive of the open part in the output folder, named after the part with the
        /// configured extension. Returns false when no part is open.
        /// </summary>
        public bool CreateReportZ2G()
        {
            // The name comes from the part path plus the configured extension. For example, part
            // "C:\Parts\Bracket.mcx" with extension ".Z2G" gives OutputFolder\Bracket.Z2G, and an
            // existing archive of that name is replaced without asking.
            Zip2GoData data = GetPartData();
            if (data == null)
                return false;
            string name = Path.GetFileNameWithoutExtension(data.FileData.MCX) + configForm.configSettings.Zip2GoFileExtension;
            return CreateReportZ2G(data, Path.Combine(PathData.OutputFolder, name));
        }

        /// <summary>
        /// Writes the content package of one post of the open part into the output folder. mode
        /// other than 0 asks the content creator for its report. Throws when there is nothing to
        /// package.
        /// </summary>
        public void EditZipContentFileSilent(int mode)
        {
            // Runs the whole startup itself, so this entry point works without the window having
            // been initialized. Each call rereads the settings.
            if (!InitializeStartup())
                throw new InvalidOperationException(Resources.Load(ResID.IDS_ERROR_FATAL));
            Zip2GoData data = GetPartData();
            if (data == null)
                throw new InvalidOperationException(Resources.Load(ResID.IDS_MSG_PLEASEOPENFILE));
            List<string> posts = GetPosts(data);
            if (posts.Count == 0)
                throw new InvalidOperationException(Resources.Load(ResID.IDS_ERROR_FILENOTFOUND));

            // A single post is used without asking. With several, the user picks one; cancelling
            // returns without writing anything or throwing.
            string pst = posts[0];
            if (posts.Count > 1)
            {
                PostsListForm postsListForm = new PostsListForm();
                postsListForm.PostNames = posts;
                if (postsListForm.ShowDialog() != DialogResult.OK)
                    return;
                pst = postsListForm.PostName;
            }

            // A nonzero mode becomes true. The result is the path of a manifest file that
            // AddManifestEntries reads; null or empty means creation failed.
            string manifest = new ContentCreator().Create(pst, mode != 0);
            if (string.IsNullOrEmpty(manifest))
                throw new InvalidOperationException(Resources.Load(ResID.IDS_ERROR_CREATING));

            // The package is named after the post, so post "Mill.pst" gives "Mill" plus the
            // content extension in the output folder. An old package is deleted first because
            // ZipArchiveMode.Create fails on an existing file.
            string package = Path.Combine(PathData.OutputFolder, Path.GetFileNameWithoutExtension(pst) + ".welrivik-content");
            if (File.Exists(package))
                File.Delete(package);
            using (ZipArchive archive = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                HashSet<string> entryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // The manifest's files go in first and the manifest itself goes in last as
                // Content.xml. Since names are compared without case, a manifest entry already
                // called Content.xml would keep that name and the manifest itself would be left
                // out.
                AddManifestEntries(archive, entryNames, manifest);
                AddEntry(archive, entryNames, manifest, "Content.xml");
            }
        }
        #endregion

        #region Archive Creation
        /// <summary>
        /// The part the host has open, or null when none is.
        /// </summary>
        private Zip2GoData GetPartData()
        {
            // CHook.GetZip2GoData writes the XML file; false from it means there is no part data.
            string xmlFile = Path.Combine(PathData.TempFolder, PartDataFileName);
            if (!CHook.GetZip2GoData(xmlFile))
                return null;
            Zip2GoData data = new XML_Serializer().Deserialize(xmlFile);
            // Data without a part path counts as no part, since callers name archives and dialogs
            // after FileData.MCX.
            if (data == null || data.FileData == null || string.IsNullOrEmpty(data.FileData.MCX))
                return null;
            return data;
        }

        /// <summary>
        /// The posts of the machine groups that exist, each once.
        /// </summary>
        private static List<string> GetPosts(Zip2GoData data)
        {
            List<string> posts = new List<string>();
            // A null group array counts as empty. Posts whose file is missing are dropped. The
            // case-insensitive Contains keeps only the first spelling, so "C:\A\Mill.pst" and
            // "c:\a\MILL.PST" give one post, in group order.
            foreach (MachineGroupData group in data.MachineGroups ?? new MachineGroupData[0])
            {
                if (group != null && File.Exists(group.PST) && !posts.Contains(group.PST, StringComparer.OrdinalIgnoreCase))
                    posts.Add(group.PST);
            }
            return posts;
        }

        /// <summary>
        /// The four reports are written before the try block, so an exception from FileReports
        /// reaches the caller and not the error box below. Each step updates the status bar first.
        /// </summary>
        private bool CreateReportZ2G(Zip2GoData data, string zipFile)
        {
            FileReports fileReports = new FileReports();
            SetStatus(ResID.IDS_SB_COLLECTINGDATA);
            string infoFile = fileReports.WriteInfoFile(data);
            SetStatus(ResID.IDS_SB_SYSTEMREPORT);
            string systemReport = fileReports.WriteSystemReportFile();
            SetStatus(ResID.IDS_SB_FILEREPORT);
            string fileReport = fileReports.WriteFileReport();
            SetStatus(ResID.IDS_SB_SIMREPORT);
            string simReport = fileReports.WriteSimReport();

            SetStatus(ResID.IDS_SB_CREATINGZ2G);
            try
            {
                // ZipFile.Open in Create mode does not overwrite, so an existing archive is
                // deleted first.
                if (File.Exists(zipFile))
                    File.Delete(zipFile);
                using (ZipArchive archive = ZipFile.Open(zipFile, ZipArchiveMode.Create))
                {
                    // The add order sets precedence when names collide: part files, then group
                    // files, then operation files, then post content, then reports. Files are
                    // stored under bare file names, so two different "tools.tooldb" files from
                    // different folders give only the first one.
                    HashSet<string> entryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    CommonFiles files = data.FileData;
                    foreach (string file in new[] { files.MCX, files.CFG, files.MTB, files.KMP, files.FT, files.WorkSpace })
                        AddFile(archive, entryNames, file);

                    // Read once for the whole part. It picks the metric or inch tool library of
                    // every group.
                    bool isMetric = CHook.IsFileMetric();
                    foreach (MachineGroupData group in data.MachineGroups ?? new MachineGroupData[0])
                    {
                        if (group == null)
                            continue;
                        SetStatus(ResID.IDS_SB_ADDINGGRP, group.GroupName);
                        foreach (string file in new[] { group.MD, group.CD, group.PST, group.PST_EXE, isMetric ? group.ToolLib_MM : group.ToolLib_INCH,
                                                        group.MatLib, group.EventsLibrary, group.DefaultsFile, group.OperationsFile })
                            AddFile(archive, entryNames, file);
                        // A null operation array counts as no operations.
                        foreach (OperationData operation in group.Operations ?? new OperationData[0])
                        {
                            foreach (string file in new[] { operation.PowerLibrary, operation.CustomToolFile, operation.CustomLatheToolFile, operation.STL,
                                                            operation.FBMToolTable, operation.FBMHoleMap, operation.ManualEntryTextFile })
                                AddFile(archive, entryNames, file);
                        }
                    }

                    SetStatus(ResID.IDS_SB_PROCESS_ASSOCIATED_FILES);
                    foreach (string pst in GetPosts(data))
                    {
                        // This passes false, unlike the mode argument of EditZipContentFileSilent.
                        // Posts already added as group files keep their first entry, and the
                        // manifest adds the post's other content under its own folder names.
                        string manifest = new ContentCreator(Mastercam.IO.SettingsManager.SharedDirectory).Create(pst, false);
                        if (!string.IsNullOrEmpty(manifest))
                            AddManifestEntries(archive, entryNames, manifest);
                    }

                    // Reports go under the support files folder with their own file names. Empty
                    // paths, which the report writers return when they wrote nothing, are skipped.
                    foreach (string report in new[] { infoFile, systemReport, fileReport, simReport })
                    {
                        if (!string.IsNullOrEmpty(report))
                            AddEntry(archive, entryNames, report, MastercamPaths.Zip2GoSupportFilesFolder + "/" + Path.GetFileName(report));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while zipping shows the archive path with the exception and returns
                // false. The finally block resets the status bar to Ready on both paths.
                Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), zipFile), ex);
                return false;
            }
            finally
            {
                SetStatus(ResID.IDS_SB_READY);
            }
            return true;
        }

        /// <summary>
        /// Adds a file that exists under its file name.
        /// </summary>
        private void AddFile(ZipArchive archive, HashSet<string> entryNames, string file)
        {
            // Blank or missing paths are skipped silently. Otherwise the status bar names the file
            // before it is added under its bare file name.
            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
                return;
            SetStatus(ResID.IDS_SB_ADDINGFILE, Path.GetFileName(file));
            AddEntry(archive, entryNames, file, Path.GetFileName(file));
        }

        /// <summary>
        /// Adds every entry of a content manifest whose file exists, under its entry name.
        /// </summary>
        private static void AddManifestEntries(ZipArchive archive, HashSet<string> entryNames, string manifest)
        {
            // The manifest is an XML list of ContentFileEntry, read with a cached serializer. The
            // reader is closed before any file is zipped.
            List<ContentFileEntry> entries;
            using (StreamReader reader = new StreamReader(manifest))
            {
                entries = (List<ContentFileEntry>)XmlSerializerCache.CreateDefaultXmlSerializer(typeof(List<ContentFileEntry>)).Deserialize(reader);
            }
            foreach (ContentFileEntry entry in entries)
            {
                if (File.Exists(entry.EntryFile))
                    AddEntry(archive, entryNames, entry.EntryFile, entry.EntryName.Replace('\\', '/'));
            }
        }

        /// <summary>
        /// Every entry created here goes through this check. HashSet.Add returns false for a name
        /// already present, ignoring case, so a later file under the same entry name is never
        /// added.
        /// </summary>
        private static void AddEntry(ZipArchive archive, HashSet<string> entryNames, string file, string entryName)
        {
            if (entryNames.Add(entryName))
                archive.CreateEntryFromFile(file, entryName);
        }

        /// <summary>
        /// Formats the string-table text with args. Update repaints at once so each step shows
        /// while the long work runs on the UI thread.
        /// </summary>
        private void SetStatus(int id, params object[] args)
        {
            statusBar.Text = string.Format(Resources.Load(id), args);
            statusBar.Update();
        }
        #endregion

        #region Archive Browsing
        /// <summary>
        /// Lists the file entries of the archive. A file that is no readable zip leaves the list as
        /// it was and returns false.
        /// </summary>
        internal bool OpenArchive(string filename)
        {
            // Items are built into a separate list, so a read failure leaves the shown list and
            // archiveFile unchanged.
            List<ListViewItem> items = new List<ListViewItem>();
            try
            {
                using (ZipArchive archive = ZipFile.OpenRead(filename))
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Folder entries have an empty Name, because their FullName ends in '/',
                        // and are not listed.
                        if (entry.Name == string.Empty)
                            continue;
                        // The folder column is FullName minus Name, so "Posts/Mill.pst" shows
                        // "Posts/". The type text comes from the shell by extension, the time uses
                        // the short "g" format, and both sizes are raw byte counts.
                        ListViewItem item = new ListViewItem(new string[] {
                            entry.Name,
                            entry.FullName.Substring(0, entry.FullName.Length - entry.Name.Length),
                            SHGetFileInfoAPI.GetTypeName(Path.GetExtension(entry.Name)),
                            entry.LastWriteTime.DateTime.ToString("g"),
                            entry.Length.ToString(),
                            entry.CompressedLength.ToString() });
                        // Entries reads the entry back from here. Content is read later by
                        // reopening the file and looking the entry up by FullName.
                        item.Tag = entry;
                        items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_OPENFILE), filename), ex);
                return false;
            }

            // On success the file also moves to the top of the recent list. The status then shows
            // whole-archive totals, since new items start unselected.
            archiveFile = filename;
            listView.Items.Clear();
            listView.Items.AddRange(items.ToArray());
            Text = Resources.Load(ResID.IDS_TITLE_ZIP2GO) + " - " + filename;
            mruMenu.AddFile(filename);
            ShowSelectionStatus();
            return true;
        }

        private void CloseArchive()
        {
            // The recent list keeps the file.
            archiveFile = string.Empty;
            listView.Items.Clear();
            Text = Resources.Load(ResID.IDS_TITLE_ZIP2GO);
            SetStatus(ResID.IDS_SB_READY);
        }

        private void MruFileClicked(int number, string filename)
        {
            // The number is the file's position in the recent list, so the missing file is removed
            // by position after the warning.
            if (!File.Exists(filename))
            {
                Messages.MsgBox(filename, ResID.IDS_ERROR_FILENOTFOUND, MessageBoxIcon.Warning);
                mruMenu.RemoveFile(number);
                return;
            }
            OpenArchive(filename);
        }

        /// <summary>
        /// The count and size of the selected entries, or of the whole archive when none is
        /// selected.
        /// </summary>
        private void ShowSelectionStatus()
        {
            // With nothing selected and no archive open, the status text stays as it is.
            if (listView.SelectedItems.Count > 0)
            {
                SetSizeStatus(ResID.IDS_SB_SELECTED_FILES_BYTES, ResID.IDS_SB_SELECTED_FILES_KILOBYTES, Entries(listView.SelectedItems));
            }
            else if (archiveFile != string.Empty)
            {
                SetSizeStatus(ResID.IDS_MSG_ZIP_SIZE_BYTES, ResID.IDS_MSG_ZIP_SIZE_KILOBYTES, Entries(listView.Items));
            }
        }

        /// <summary>
        /// The archive entries that list items stand for.
        /// </summary>
        private static IEnumerable<ZipArchiveEntry> Entries(System.Collections.IEnumerable items)
        {
            return items.Cast<ListViewItem>().Select(item => (ZipArchiveEntry)item.Tag);
        }

        /// <summary>
        /// Sums the uncompressed sizes. Below 1024 bytes it shows bytes; otherwise it shows
        /// kilobytes rounded up, so 1500 bytes gives (1500+1023)/1024 = 2 and 1024 bytes gives 1.
        /// </summary>
        private void SetSizeStatus(int bytesID, int kilobytesID, IEnumerable<ZipArchiveEntry> entries)
        {
            int count = entries.Count();
            long size = entries.Sum(entry => entry.Length);
            if (size < 1024)
                SetStatus(bytesID, count, size);
            else
                SetStatus(kilobytesID, count, (size + 1023) / 1024);
        }

        /// <summary>
        /// Shows the text of an entry whose type is one of the viewable types.
        /// </summary>
        internal void ViewEntry(ListViewItem item)
        {
            ZipArchiveEntry listed = (ZipArchiveEntry)item.Tag;
            // The type is the extension without its dot, in upper case; "report.txt" gives "TXT".
            // An entry whose type is not in ViewableList is ignored.
            string type = Path.GetExtension(listed.Name).TrimStart('.').ToUpper();
            if (!configForm.configSettings.ViewableList.Contains(type))
                return;

            string text;
            // Reopens the archive and finds the entry by FullName. StreamReader reads the whole
            // entry as text with its default encoding detection.
            using (ZipArchive archive = ZipFile.OpenRead(archiveFile))
            using (StreamReader reader = new StreamReader(archive.GetEntry(listed.FullName).Open()))
            {
                text = reader.ReadToEnd();
            }
            // One viewer shows each entry in turn; its OK button hides it.
            if (viewDialog == null || viewDialog.IsDisposed)
            {
                viewDialog = new ViewDialog();
                viewDialog.Owner = this;
            }
            // Title and content are replaced on each call. Show is modeless, so the main window
            // stays usable while the viewer is open.
            viewDialog.Text = Resources.Load(ResID.IDS_TITLE_VIEW_DIALOG) + " - " + listed.Name;
            viewDialog.SetContent(text);
            viewDialog.Show();
        }

        /// <summary>
        /// True when the name matches the wildcard mask (* and ?), case ignored.
        /// </summary>
        private static bool MatchesMask(string name, string mask)
        {
            // Regex.Escape turns * into \* and ? into \?, which are then swapped for regex
            // wildcards. "*.txt" becomes "^.*\.txt$", and the anchors make the whole name match.
            // "*.*" needs a literal dot, so an entry named "README" does not match it.
            string pattern = "^" + Regex.Escape(mask).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Selects the entries whose names match the mask; the selection made before stays.
        /// </summary>
        internal void SelectGroup(string mask)
        {
            // Matches against the item text, which is the entry name without its folder.
            foreach (ListViewItem item in listView.Items)
            {
                if (MatchesMask(item.Text, mask))
                    item.Selected = true;
            }
        }
        #endregion

        #region Extract and Delete
        /// <summary>
        /// Extracts the entries the extract dialog's choices name.
        /// </summary>
        internal void ExtractFiles(FormData formData)
        {
            // All listed entries are the default, which also covers AllFiles and any other option
            // value. A null FileSpec becomes "", whose pattern "^$" matches no listed name, so
            // nothing is extracted.
            IEnumerable<ZipArchiveEntry> entries = Entries(listView.Items);
            if (formData.FilesOption == (int)ExtractOption.Selected)
                entries = Entries(listView.SelectedItems);
            else if (formData.FilesOption == (int)ExtractOption.FilterFiles)
                entries = entries.Where(entry => MatchesMask(entry.Name, formData.FileSpec ?? string.Empty));
            // Entries become FullName strings because ExtractEntries reopens the archive and looks
            // each one up by name.
            ExtractEntries(entries.Select(entry => entry.FullName).ToList(), formData.ExtractToPath, formData.UseFolderNames, formData.OverwriteFiles, formData.SkipOlderFiles);
        }

        /// <summary>
        /// An existing file is replaced when overwrite is set, else the user is asked; with
        /// skipOlder an existing file newer than the entry stays.
        /// </summary>
        private void ExtractEntries(List<string> entryNames, string folder, bool useFolderNames, bool overwrite, bool skipOlder)
        {
            // For each name the target is built, existing files are checked, and the entry is
            // written. The status is restored at the end whether or not an error occurred.
            SetStatus(ResID.IDS_MSG_EXTRACTING);
            try
            {
                Directory.CreateDirectory(folder);
                using (ZipArchive archive = ZipFile.OpenRead(archiveFile))
                {
                    foreach (string entryName in entryNames)
                    {
                        ZipArchiveEntry entry = archive.GetEntry(entryName);
                        // With useFolderNames, "Posts/Mill.pst" extracted to C:\Out goes to
                        // C:\Out\Posts\Mill.pst; without it, to C:\Out\Mill.pst. Entries of the
                        // same name from different folders then hit the same target and meet the
                        // existing-file rules.
                        string target = Path.Combine(folder, useFolderNames ? entry.FullName : entry.Name);
                        if (File.Exists(target))
                        {
                            // The skip test runs before the prompt, so an existing file newer than
                            // the entry stays without any question. An equal or older file goes on
                            // to the overwrite rule.
                            if (skipOlder && File.GetLastWriteTime(target) > entry.LastWriteTime.DateTime)
                                continue;
                            if (!overwrite && Messages.MsgBox(Resources.Load(ResID.IDS_MSG_FILE_EXISTS) + "\n\n" + target, ResID.IDS_MSG_REPLACE_FILE,
                                                              MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                continue;
                        }
                        // Creates the subfolders that folder names add.
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        // Overwrite is passed as true because the decision to replace was already
                        // made above.
                        entry.ExtractToFile(target, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // The first error stops the remaining entries and reports the destination folder.
                Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), folder), ex);
            }
            ShowSelectionStatus();
        }

        /// <summary>
        /// Takes the selected entries out of the archive.
        /// </summary>
        internal void DeleteSelectedEntries()
        {
            // Names are taken before the archive is reopened, since the listed entries belong to
            // the earlier read.
            List<string> entryNames = Entries(listView.SelectedItems).Select(entry => entry.FullName).ToList();
            if (entryNames.Count == 0)
                return;
            // Asks only when the settings want deletes confirmed; the question lists every entry
            // name.
            if (configForm.configSettings.ConfirmFileDeletes &&
                Messages.MsgBox(string.Join("\n", entryNames), ResID.IDS_MENU_COMMAND_DELETE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Update mode rewrites the archive file when it is disposed.
            using (ZipArchive archive = ZipFile.Open(archiveFile, ZipArchiveMode.Update))
            {
                foreach (string entryName in entryNames)
                    archive.GetEntry(entryName).Delete();
            }
            // Reloading refreshes the list and sizes, clears the selection, and moves the file to
            // the top of the recent list.
            OpenArchive(archiveFile);
        }
        #endregion

        #region Settings
        /// <summary>
        /// Reads the settings file and applies the output folder and the recent-file count.
        /// </summary>
        private void ReadSettings()
        {
            // Each call builds a new ConfigForm and rereads the settings file. The output folder
            // is copied into PathData, and a lower recent-file count drops the oldest entries
            // through the MaxEntries setter.
            configForm = new ConfigForm(false);
            configForm.ReadConfig();
            PathData.OutputFolder = configForm.configSettings.OutputFolder;
            if (mruMenu != null)
                mruMenu.MaxEntries = configForm.configSettings.RecentFilesCount;
        }

        private void LoadUIStrings()
        {
            Text = Resources.Load(ResID.IDS_TITLE_ZIP2GO);
            btnCreate.Text = Resources.Load(ResID.IDS_BTN_CREATE);
            toolTip.SetToolTip(btnCreate, Resources.Load(ResID.IDS_TOOLTIP_BTN_CREATE_ZIP2GO));

            menuFile.Text = Resources.Load(ResID.IDS_MENU_FILE);
            menuFileOpen.Text = Resources.Load(ResID.IDS_MENU_FILE_OPEN);
            menuFileClose.Text = Resources.Load(ResID.IDS_MENU_FILE_CLOSE);
            menuFileManage.Text = Resources.Load(ResID.IDS_MENU_FILE_MANAGE);
            menuManageRename.Text = Resources.Load(ResID.IDS_MENU_MANAGE_RENAME);
            menuManageMove.Text = Resources.Load(ResID.IDS_MENU_MANAGE_MOVE);
            menuManageCopy.Text = Resources.Load(ResID.IDS_MENU_MANAGE_COPY);
            menuManageDelete.Text = Resources.Load(ResID.IDS_MENU_MANAGE_DELETE);
            menuFileMail.Text = Resources.Load(ResID.IDS_MENU_FILE_MAIL);
            menuFileRecent.Text = Resources.Load(ResID.IDS_MENU_FILE_RECENT);
            menuFileExit.Text = Resources.Load(ResID.IDS_MENU_FILE_EXIT);
            menuSelect.Text = Resources.Load(ResID.IDS_MENU_SELECT);
            menuSelectAll.Text = Resources.Load(ResID.IDS_MENU_SELECT_SELECTALL);
            menuUnselectAll.Text = Resources.Load(ResID.IDS_MENU_SELECT_UNSELECTALL);
            menuInvertSelection.Text = Resources.Load(ResID.IDS_MENU_SELECT_INVERTSELECTION);
            menuSelectGroup.Text = Resources.Load(ResID.IDS_MENU_SELECT_SELECTGROUP);
            menuCommand.Text = Resources.Load(ResID.IDS_MENU_COMMAND);
            menuCommandExtract.Text = Resources.Load(ResID.IDS_MENU_COMMAND_EXTRACT);
            menuCommandDelete.Text = Resources.Load(ResID.IDS_MENU_COMMAND_DELETE);
            menuConfigure.Text = Resources.Load(ResID.IDS_MENU_CONFIGURE);
            menuHelp.Text = Resources.Load(ResID.IDS_MENU_HELP);
            menuHelpHelp.Text = Resources.Load(ResID.IDS_MENU_SELECTHELP);
            menuHelpAbout.Text = Resources.Load(ResID.IDS_MENU_ABOUT);

            // The order matches the six columns added in InitializeComponent and the six values
            // OpenArchive puts in each item.
            int[] columnIDs = { ResID.IDS_COL_NAME, ResID.IDS_COL_PATH, ResID.IDS_COL_TYPE, ResID.IDS_COL_MODIFIED, ResID.IDS_COL_SIZE, ResID.IDS_COL_PACKED };
            for (int i = 0; i < columnIDs.Length; i++)
                listView.Columns[i].Text = Resources.Load(columnIDs[i]);

            statusBar.Text = Resources.Load(ResID.IDS_SB_READY);
        }
        #endregion

        #region Event Handlers
        private void CreateButtonClick(object sender, EventArgs e)
        {
            // An unsaved part blocks creation unless the settings turn that prompt off; the next
            // check needs an open part.
            if (CHook.IsFileDirty() && !configForm.configSettings.DoNotPromptToSaveOnDirtyFile)
            {
                Messages.MsgBox(ResID.IDS_MSG_MUSTSAVECURRENTFILE, ResID.IDS_MSG_CURRENTFILENOTSAVED, MessageBoxIcon.Warning);
                return;
            }
            Zip2GoData data = GetPartData();
            if (data == null)
            {
                Messages.MsgBox(ResID.IDS_MSG_PLEASEOPENFILE, ResID.IDS_WARNING, MessageBoxIcon.Warning);
                return;
            }

            string extension = configForm.configSettings.Zip2GoFileExtension;
            // The default name is the part name plus the configured extension. The filter index is
            // 1 when that extension is ".Z2G", ignoring case, and 2 otherwise.
            DorririaFileDialog fileDialog = new DorririaFileDialog();
            fileDialog.Title = Resources.Load(ResID.IDS_MSG_SAVEZ2GFILE);
            fileDialog.InitialDirectory = PathData.OutputFolder;
            fileDialog.FileName = Path.GetFileNameWithoutExtension(data.FileData.MCX) + extension;
            fileDialog.Owner = Handle;
            fileDialog.Filters.Add(new DorririaFileDialog.FilterEntry(Resources.Load(ResID.IDS_MSG_FILESFILTERNAME_ZIP2GO), "*.Z2G"));
            fileDialog.Filters.Add(new DorririaFileDialog.FilterEntry(Resources.Load(ResID.IDS_MSG_FILESFILTERNAME_ZIP), "*.ZIP"));
            fileDialog.FilterIndex = string.Compare(extension, ".Z2G", true) == 0 ? 1 : 2;
            if (!fileDialog.GetSaveFileName())
                return;

            // The Save As dialog has asked before an existing archive is replaced.
            string zipFile = fileDialog.FileName;
            // The chosen folder and extension are passed to SaveConfig. The new archive is opened
            // only when creation succeeded.
            configForm.SaveConfig(Path.GetDirectoryName(zipFile), Path.GetExtension(zipFile));
            if (CreateReportZ2G(data, zipFile))
                OpenArchive(zipFile);
        }

        private void FileOpenClick(object sender, EventArgs e)
        {
            DorririaFileDialog fileDialog = new DorririaFileDialog();
            fileDialog.Title = Resources.Load(ResID.IDS_MSG_OPENZ2GFILE);
            fileDialog.InitialDirectory = PathData.OutputFolder;
            fileDialog.Owner = Handle;
            // Any zip-format file can be opened, whichever of the three filters is used.
            fileDialog.Filters.Add(new DorririaFileDialog.FilterEntry(Resources.Load(ResID.IDS_MSG_FILESFILTERNAME_ZIP), "*.ZIP;*.zip"));
            fileDialog.Filters.Add(new DorririaFileDialog.FilterEntry(Resources.Load(ResID.IDS_MSG_FILESFILTERNAME_ZIP2GO), "*.Z2G;*.z2g"));
            fileDialog.Filters.Add(new DorririaFileDialog.FilterEntry(Resources.Load(ResID.IDS_MSG_FILESFILTERNAME_MCAMCONTENT), "*.welrivik-content"));
            if (fileDialog.GetOpenFileName())
                OpenArchive(fileDialog.FileName);
        }

        private void FileCloseClick(object sender, EventArgs e)
        {
            CloseArchive();
        }

        private void ManageRenameClick(object sender, EventArgs e)
        {
            if (archiveFile == string.Empty)
                return;
            // After a rename the old name leaves the recent list, and opening the new name adds it
            // at the top.
            frmRenameArchive renameArchive = new frmRenameArchive(archiveFile);
            if (renameArchive.ShowDialog(this) == DialogResult.OK)
            {
                mruMenu.RemoveFile(archiveFile);
                OpenArchive(renameArchive.GetNewName());
            }
        }

        private void ManageMoveClick(object sender, EventArgs e)
        {
            MoveOrCopyArchive(ResID.IDS_MSG_DESTMOVE, "MOVE");
        }

        private void ManageCopyClick(object sender, EventArgs e)
        {
            MoveOrCopyArchive(ResID.IDS_MSG_DESTCOPY, "COPY");
        }

        /// <summary>
        /// After a move the open archive is the moved file.
        /// </summary>
        private void MoveOrCopyArchive(int descriptionID, string operation)
        {
            if (archiveFile == string.Empty)
                return;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = Resources.Load(descriptionID);
            // The picker starts in the archive's own folder.
            folderBrowserDialog.SelectedPath = Path.GetDirectoryName(archiveFile);
            if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                return;
            string target = folderBrowserDialog.SelectedPath;
            // FileOper turns the chosen folder into the full new file path through target.
            // File.Move and File.Copy fail when that file already exists, and the warning then
            // shows target.
            if (!new ShellFileOperation().FileOper(archiveFile, ref target, Handle, operation))
            {
                Messages.MsgBox(target, ResID.IDS_ERROR, MessageBoxIcon.Warning);
                return;
            }
            // A copy leaves the open archive as it was.
            if (operation == "MOVE")
            {
                mruMenu.RemoveFile(archiveFile);
                OpenArchive(target);
            }
        }

        private void ManageDeleteClick(object sender, EventArgs e)
        {
            if (archiveFile == string.Empty)
                return;
            // This asks every time, whatever ConfirmFileDeletes says. For DELETE, FileOper ignores
            // the empty target.
            if (Messages.MsgBox(archiveFile, ResID.IDS_MENU_MANAGE_DELETE, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            string target = string.Empty;
            if (new ShellFileOperation().FileOper(archiveFile, ref target, Handle, "DELETE"))
            {
                mruMenu.RemoveFile(archiveFile);
                CloseArchive();
            }
        }

        private void FileMailClick(object sender, EventArgs e)
        {
            // Without an open archive only a warning is shown.
            if (archiveFile == string.Empty)
                Messages.MsgBox(ResID.IDS_MSG_NO_FILE, ResID.IDS_WARNING, MessageBoxIcon.Warning);
            else
                CHook.MailArchive(archiveFile);
        }

        private void FileExitClick(object sender, EventArgs e)
        {
            Close();
        }

        private void SelectAllClick(object sender, EventArgs e)
        {
            // Changing Selected fires SelectedIndexChanged, so the status updates as items change.
            foreach (ListViewItem item in listView.Items)
                item.Selected = true;
        }

        private void UnselectAllClick(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView.Items)
                item.Selected = false;
        }

        private void InvertSelectionClick(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listView.Items)
                item.Selected = !item.Selected;
        }

        private void SelectGroupClick(object sender, EventArgs e)
        {
            // Offers "*.*" as the default mask. A null result is taken as no input and selects
            // nothing.
            string mask = new UserInputDialog().GetString(Resources.Load(ResID.IDS_MENU_SELECT_SELECTGROUP), "*.*");
            if (mask != null)
                SelectGroup(mask);
        }

        private void CommandExtractClick(object sender, EventArgs e)
        {
            if (archiveFile == string.Empty)
                return;
            // The old style extracts the selection, or everything when nothing is selected,
            // keeping folder names. It asks before each existing file is replaced and never skips
            // older ones.
            if (configForm.configSettings.OldStyleExtract)
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = Resources.Load(ResID.IDS_MSG_SELECTEXTRACTFOLDER);
                folderBrowserDialog.SelectedPath = PathData.OutputFolder;
                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
                    return;
                IEnumerable<ZipArchiveEntry> chosen = listView.SelectedItems.Count > 0 ? Entries(listView.SelectedItems) : Entries(listView.Items);
                ExtractEntries(chosen.Select(entry => entry.FullName).ToList(), folderBrowserDialog.SelectedPath, true, false, false);
                return;
            }
            // The dialog gets the output folder, the archive's file name and the selection count.
            frmExtractDialog extractDialog = new frmExtractDialog(PathData.OutputFolder, Path.GetFileName(archiveFile), listView.SelectedItems.Count);
            if (extractDialog.ShowDialog(this) == DialogResult.OK)
                ExtractFiles(extractDialog.formData);
        }

        private void CommandDeleteClick(object sender, EventArgs e)
        {
            if (archiveFile != string.Empty)
                DeleteSelectedEntries();
        }

        private void ConfigureClick(object sender, EventArgs e)
        {
            // Settings are reread whatever the dialog returns, so the output folder and
            // recent-file count follow the saved file.
            new ConfigForm().ShowDialog(this);
            ReadSettings();
        }

        private void HelpClick(object sender, EventArgs e)
        {
            CHook.GetDialogHelp(Path.Combine(MastercamSettings.HelpFilePath, MastercamSettings.MastercamHelpFile), IDD_DialogMainHelp);
        }

        private void AboutClick(object sender, EventArgs e)
        {
            new About(string.Empty).ShowDialog(this);
        }

        private void ListViewItemActivate(object sender, EventArgs e)
        {
            // Views the focused item. FocusedItem is null when the list is empty.
            if (listView.FocusedItem != null)
                ViewEntry(listView.FocusedItem);
        }

        private void ListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectionStatus();
        }
        #endregion

        #region Windows Form Designer Generated Code
        /// <summary>
        /// Menu items are created with empty text and get their handlers here. menuFileRecent has
        /// no handler; the recent-file menu manages it. listView is added before panelTop and
        /// statusBar, so its Fill takes the space those docked controls leave.
        /// </summary>
        private void InitializeComponent()
        {
            mainMenu = new MainMenu();
            menuFileOpen = new MenuItem(string.Empty, FileOpenClick);
            menuFileClose = new MenuItem(string.Empty, FileCloseClick);
            menuManageRename = new MenuItem(string.Empty, ManageRenameClick);
            menuManageMove = new MenuItem(string.Empty, ManageMoveClick);
            menuManageCopy = new MenuItem(string.Empty, ManageCopyClick);
            menuManageDelete = new MenuItem(string.Empty, ManageDeleteClick);
            menuFileManage = new MenuItem(string.Empty, new MenuItem[] { menuManageRename, menuManageMove, menuManageCopy, menuManageDelete });
            menuFileMail = new MenuItem(string.Empty, FileMailClick);
            menuFileRecent = new MenuItem();
            menuFileExit = new MenuItem(string.Empty, FileExitClick);
            menuFile = new MenuItem(string.Empty, new MenuItem[] {
                menuFileOpen, menuFileClose, new MenuItem("-"), menuFileManage, menuFileMail, new MenuItem("-"), menuFileRecent, new MenuItem("-"), menuFileExit });
            menuSelectAll = new MenuItem(string.Empty, SelectAllClick);
            menuUnselectAll = new MenuItem(string.Empty, UnselectAllClick);
            menuInvertSelection = new MenuItem(string.Empty, InvertSelectionClick);
            menuSelectGroup = new MenuItem(string.Empty, SelectGroupClick);
            menuSelect = new MenuItem(string.Empty, new MenuItem[] { menuSelectAll, menuUnselectAll, menuInvertSelection, menuSelectGroup });
            menuCommandExtract = new MenuItem(string.Empty, CommandExtractClick);
            menuCommandDelete = new MenuItem(string.Empty, CommandDeleteClick);
            menuCommand = new MenuItem(string.Empty, new MenuItem[] { menuCommandExtract, menuCommandDelete });
            menuConfigure = new MenuItem(string.Empty, ConfigureClick);
            menuHelpHelp = new MenuItem(string.Empty, HelpClick);
            menuHelpAbout = new MenuItem(string.Empty, AboutClick);
            menuHelp = new MenuItem(string.Empty, new MenuItem[] { menuHelpHelp, menuHelpAbout });
            mainMenu.MenuItems.AddRange(new MenuItem[] { menuFile, menuSelect, menuCommand, menuConfigure, menuHelp });

            toolTip = new ToolTip();
            btnCreate = new Button();
            btnCreate.Name = "btnCreate";
            btnCreate.Location = new Point(8, 6);
            btnCreate.Size = new Size(120, 28);
            btnCreate.Click += CreateButtonClick;
            panelTop = new Panel();
            panelTop.Name = "panelTop";
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 40;
            panelTop.Controls.Add(btnCreate);

            listView = new ListView();
            listView.Name = "listView";
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.Columns.Add(string.Empty, 180);
            listView.Columns.Add(string.Empty, 140);
            listView.Columns.Add(string.Empty, 120);
            listView.Columns.Add(string.Empty, 130);
            listView.Columns.Add(string.Empty, 80, HorizontalAlignment.Right);
            listView.Columns.Add(string.Empty, 80, HorizontalAlignment.Right);
            listView.ItemActivate += ListViewItemActivate;
            listView.SelectedIndexChanged += ListViewSelectedIndexChanged;

            statusBar = new StatusBar();
            statusBar.Name = "statusBar";

            Name = "frmZip2Go";
            ClientSize = new Size(760, 440);
            Menu = mainMenu;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(listView);
            Controls.Add(panelTop);
            Controls.Add(statusBar);
        }
        #endregion
    }
}
