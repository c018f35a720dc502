/*
 * Runs a modal extract-options dialog. The user picks a destination folder from a tree view, from
 * a combo box of recent folders or by creating a new folder. The user also chooses which entries
 * to extract and sets three option check boxes. Control events write straight into the FormData
 * object exposed as formData, which the caller reads after a DialogResult of OK. Under the current
 * user's registry key the dialog keeps the three check box states and a recent-folder list stored
 * as values Path1 to Path10, with Path1 newest. Both are read in the constructor and written only
 * when OK passes validation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

using Zip2Go.Common;
using Zip2Go.Common.Resources;

using FolderBrowser;
using Microsoft.Win32;

namespace Zip2GoNS {
    /// <summary>
    /// DialogResult is set to OK only in OkButtonClick, after the mask and path checks pass, so
    /// callers should trust formData only on that result.
    /// </summary>
    public class frmExtractDialog : Form {
        #region Private Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.ComboBox comboBoxFolder;
        private System.Windows.Forms.Label labelExtractTo;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.TextBox textBoxFilesSpec;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Button buttonNewFolder;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private ExplorerTreeView explorerTreeView;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolTip toolTipExtractDialog;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.ImageList imageList_24x24;

        /// <summary>
        /// Parent folder for New Folder. SelectionChanged and FolderComboBoxLeave keep it in step
        /// with the combo text.
        /// </summary>
        string selectedFolder = String.Empty;
        /// <summary>
        /// Key holding the CheckBox1 to CheckBox3 values as the strings "1" or "0".
        /// </summary>
        readonly string registryKeyName = PathData.RegKey + "\\Zip2Go";
        /// <summary>
        /// Subkey holding the recent folders as values Path1, Path2 and so on.
        /// </summary>
        readonly string registryKeyNameMRUSettings = PathData.RegKey + "\\Zip2Go\\Recent Folder List";
        /// <summary>
        /// Cap on recent folders read and written; with 10, the values Path1 to Path10 are used.
        /// </summary>
        int maxEntries = 10;

        private const int IDD_DialogExtractHelp = 11390;

        /// <summary>
        /// Buffer the recent folders are loaded into before they are copied into the combo box.
        /// </summary>
        private System.Collections.ArrayList pathList;
        private FormPersistence formPersistence;
        #endregion
        /// <summary>
        /// initialPath preselects the destination and may be empty, zipFileName is appended to the
        /// title, and selectedCount decides whether the Selected option is offered.
        /// </summary>
        public frmExtractDialog(string initialPath, string zipFileName, int selectedCount) {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            formPersistence = new FormPersistence(this, Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);
            // Load the dialog strings.
            LoadUIStrings(zipFileName);
            // Initialize the dialog data.
            formData = new FormData();
            IntializeComboBox(initialPath);
            selectedFolder = initialPath;
            formData.ExtractToPath = selectedFolder;
            // With an empty initialPath the combo may still show the newest recent folder, but
            // ExtractToPath stays empty and OK stays disabled until the combo loses focus or the
            // tree reports a selection.
            buttonOK.Enabled = !String.IsNullOrWhiteSpace(formData.ExtractToPath);
            // Checking a radio button here raises RadioButtonCheckedChanged, which writes into
            // formData, so formData must already exist.
            if (selectedCount > 0) {
                radioButton1.Checked = true;
                formData.FilesOption = (Int32)ExtractOption.Selected;
            } else {
                // With nothing selected in the archive, the Selected option is disabled and All
                // files becomes the default.
                radioButton1.Enabled = false;
                radioButton2.Checked = true;
                formData.FilesOption = (Int32)ExtractOption.AllFiles;
            }
            // Restoring the boxes raises CheckBoxCheckedChanged only for boxes that change, which
            // copies their states into formData. A box that stays off leaves its flag at the
            // default false.
            ReadSettingsFromRegistry(RegistryKeyName);
            // From here on, tree selections arrive through SelectionChanged.
            explorerTreeView.RegisterCallback(new ExplorerTreeView.SelectionChangedEventDelegate(SelectionChanged));
        }


        #region Properties
        /// <summary>
        /// Set only inside the dialog; the caller reads it after ShowDialog returns.
        /// </summary>
        public FormData formData {
            get; private set;
        }
        #endregion //  Properties

        #region Private Methods
        // Checks if the path contains invalid characters.
        public bool CheckPathData(string newFolder) {
            // Rejects any character the platform lists as invalid in paths, plus the wildcards '?'
            // and '*'. On rejection it beeps, shows an error naming the path and returns false;
            // for example, C:\out\*.zip fails on '*'.
            bool result = true;
            char[] invalidChars = System.IO.Path.GetInvalidPathChars();
            char[] illegalChars = { '?', '*' };
            if (newFolder.IndexOfAny(invalidChars) >= 0 || newFolder.IndexOfAny(illegalChars) >= 0) {
                SystemSounds.Beep.Play();
                Messages.MsgBox(String.Format(Resources.Load(ResID.IDS_ERROR_INVALIDCHARSINPATH), newFolder), ResID.IDS_ERROR, MessageBoxIcon.Error);
                result = false;
            }
            return result;
        }

        // Loads all Zip2Go dialog strings for the CurrentCulture selected by .NET.
        void LoadUIStrings(string zipFileName) {
            // A zipFileName of "a.zip" gives the loaded title followed by " - a.zip"; an empty
            // name leaves the plain title.
            string title = Resources.Load(ResID.IDS_EXTRACT_DIALOG_TITLE);
            if (zipFileName != String.Empty) {
                title += " - ";
                title += zipFileName;
            }
            Text = title;
            labelExtractTo.Text = Resources.Load(ResID.IDS_EXTRACT_TO);
            groupBox.Text = Resources.Load(ResID.IDS_FILES_GROUP);
            radioButton1.Text = Resources.Load(ResID.IDS_FILES_OPTION1);
            radioButton2.Text = Resources.Load(ResID.IDS_FILES_OPTION2);
            radioButton3.Text = Resources.Load(ResID.IDS_FILES_OPTION3);
            checkBox1.Text = Resources.Load(ResID.IDS_CHECKBOX_OPTION1);
            checkBox2.Text = Resources.Load(ResID.IDS_CHECKBOX_OPTION2);
            checkBox3.Text = Resources.Load(ResID.IDS_CHECKBOX_OPTION3);
            // Tooltips for OK, Cancel and Help are set here in code; the New Folder tooltip comes
            // from the form resources.
            toolTipExtractDialog.SetToolTip(buttonOK, Resources.Load(ResID.IDS_EXTRACT_TOOLTIP_EXTRACT));
            toolTipExtractDialog.SetToolTip(buttonCancel, Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
            toolTipExtractDialog.SetToolTip(buttonHelp, Resources.Load(ResID.IDS_TOOLTIP_BTN_HELP));
        }

        // Initializes the folder combobox string items from the registry.
        private void IntializeComboBox(string intitalPath) {
            // Set max items.
            pathList = new System.Collections.ArrayList(MaxEntries);
            // Load combo box 
            LoadFolderMRUFromRegistry(ref pathList);
            // Set the combo box entries in the order they were added
            foreach (var item in pathList) {
                // Items keep the registry order with Path1 first, so the most recent folder is
                // item 0.
                comboBoxFolder.Items.Add(item);
            }
            // Select the first entry
            if (intitalPath != String.Empty) {
                // A given initial path wins over the recent list and becomes the combo text even
                // if it is not among the items.
                comboBoxFolder.Text = intitalPath;
            } else {
                if (comboBoxFolder.Items.Count > 0) {
                    comboBoxFolder.Text = comboBoxFolder.Items[0].ToString();
                }
            }
        }

        // Receives events from the treeview control.
        private void SelectionChanged(string path) {
            // The chosen folder becomes the combo text, the extract path and the New Folder parent
            // at once, keeping all three in step.
            selectedFolder = path;
            comboBoxFolder.Text = selectedFolder;
            formData.ExtractToPath = selectedFolder;
            buttonOK.Enabled = !String.IsNullOrWhiteSpace(formData.ExtractToPath);
        }

        // IDOK
        private void OkButtonClick(object sender, EventArgs e) {
            // The filter option needs a nonblank mask; the warning leaves the dialog open.
            if (radioButton3.Checked && String.IsNullOrWhiteSpace(textBoxFilesSpec.Text)) {
                Messages.MsgBox(ResID.IDS_NO_FILE_MASK, ResID.IDS_WARNING, MessageBoxIcon.Warning);
            } else {
                // Check for invalid characters in the path.
                if (CheckPathData(formData.ExtractToPath)) {
                    // The recent list and settings are written only after the path check passes,
                    // so a rejected path never enters the recent list.
                    SaveFolderMRUToRegistry(formData.ExtractToPath);
                    SaveSettingsToRegistry(RegistryKeyName);
                    // Setting DialogResult before Close lets the caller tell OK apart from Cancel.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        // IDCANCEL
        private void CancelButtonClick(object sender, EventArgs e) {
            // buttonCancel carries DialogResult.Cancel, so the caller sees Cancel and nothing is
            // saved to the registry.
            Close();
        }

        // IDHELP
        private void HelpButtonClick(object sender, EventArgs e) {
            // Opens help for this dialog, passing the help id constant and a help file path
            // combined from the application settings.
            CHook.GetDialogHelp(System.IO.Path.Combine(MastercamSettings.HelpFilePath, MastercamSettings.MastercamHelpFile), IDD_DialogExtractHelp);
        }

        // Set focus.
        private void ExtractToLabelEntered(object sender, EventArgs e) {
            // Focus given to the label is forwarded to the mask box.
            textBoxFilesSpec.Focus();
        }

        // Creates a new directory.
        private bool CreateNewFolder(string newFolder) {
            // Returns true only when the name passes CheckPathData and CreateDirectory succeeds.
            // An existing folder also counts, since CreateDirectory does not fail on it. Any
            // exception is shown to the user and yields false.
            bool result = false;
            if (!CheckPathData(newFolder))
                return result;
            try {
                Directory.CreateDirectory(newFolder);
                result = true;
            } catch (Exception ex) {
                Messages.ExceptionMsgBox(String.Format(Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER), newFolder), ex);
            }
            return result;
        }

        /// <summary>
        /// Prompts for a name under selectedFolder, creates that folder and makes it the
        /// destination; cancelling or entering an empty name changes nothing.
        /// </summary>
        private void NewFolderButtonClick(object sender, EventArgs e) {
            using (ExtractDialog.frmNewFolder newFolderForm = new ExtractDialog.frmNewFolder(selectedFolder)) {
                if (newFolderForm.ShowDialog() == DialogResult.OK) {
                    if (newFolderForm.NewFolderName == String.Empty) {
                        return;
                    }
                    // For example, C:\out with the name data gives C:\out\data. A rooted name
                    // replaces selectedFolder entirely, as Path.Combine does.
                    string folder = System.IO.Path.Combine(selectedFolder, newFolderForm.NewFolderName);
                    if (CreateNewFolder(folder)) {
                        SelectionChanged(folder);
                        formData.ExtractToPath = folder;
                        buttonOK.Enabled = !String.IsNullOrWhiteSpace(formData.ExtractToPath);
                        // Tells the caller the destination was created in this session; nothing in
                        // the dialog sets it back to false.
                        formData.IsNewFolder = true;
                    }
                }
            }
        }

        /// <summary>
        /// The sender's Name chooses the option and Checked is not read, so the case labels must
        /// match the designer's control names.
        /// </summary>
        private void RadioButtonCheckedChanged(object sender, EventArgs e) {
            string name = ((Control)sender).Name;
            switch (name) {
                case "radioButton1":
                    formData.FilesOption = (Int32)ExtractOption.Selected;
                    break;
                case "radioButton2":
                    formData.FilesOption = (Int32)ExtractOption.AllFiles;
                    break;
                case "radioButton3":
                    formData.FilesOption = (Int32)ExtractOption.FilterFiles;
                    break;
            }
        }

        /// <summary>
        /// Changes to the overwrite and skip-older boxes also clear the mask box; the folder-names
        /// box only updates its flag. The case labels must match the designer's control names.
        /// </summary>
        private void CheckBoxCheckedChanged(object sender, EventArgs e) {
            string name = ((Control)sender).Name;

            switch (name) {
                case "checkBox1":
                    formData.OverwriteFiles = checkBox1.Checked;
                    textBoxFilesSpec.Text = String.Empty;
                    break;
                case "checkBox2":
                    formData.SkipOlderFiles = checkBox2.Checked;
                    textBoxFilesSpec.Text = String.Empty;
                    break;
                case "checkBox3":
                    formData.UseFolderNames = checkBox3.Checked;
                    break;
            }
        }

        // Selects the FilterFiles radiobutton if the fileSpec text is changed.
        private void FileSpecTextBoxTextChanged(object sender, EventArgs e) {
            // Any nonblank mask switches to the filter option; clearing the text does not switch
            // back.
            if (textBoxFilesSpec.Text.Trim() != String.Empty) {
                radioButton3.Checked = true;
            }
        }

        private void FilesSpecTextBoxLeave(object sender, EventArgs e) {
            // The mask reaches formData only here, trimmed, when the box loses focus.
            formData.FileSpec = textBoxFilesSpec.Text.Trim();
        }

        // CBN_KILLFOCUS
        private void FolderComboBoxLeave(object sender, EventArgs e) {
            // The typed text is trimmed and becomes both the extract path and the New Folder
            // parent; a blank entry disables OK.
            formData.ExtractToPath = comboBoxFolder.Text.Trim();
            buttonOK.Enabled = !String.IsNullOrWhiteSpace(formData.ExtractToPath);
            selectedFolder = formData.ExtractToPath;
        }

        // We disable the OK button if the selected entry is empty.
        private void FolderComboBoxSelectedIndexChanged(object sender, EventArgs e) {
            // Only the OK button state follows a pick from the list here; the path itself is taken
            // when the combo loses focus.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null) {
                if (comboBox.SelectedItem != null) {
                    buttonOK.Enabled = !String.IsNullOrWhiteSpace((string)comboBox.SelectedItem);
                }
            }
        }
        #endregion

        #region IMRUListDiaLog Members

        public string RegistryKeyName {
            get {
                return registryKeyName;
            }
        }

        public string RegistryKeyNameMRUSettings {
            get {
                return registryKeyNameMRUSettings;
            }
        }

        /// <summary>
        /// The index range runs over the combo items, from 0 to the current item count.
        /// </summary>
        public virtual int StartIndex {
            get { return 0; }
        }

        public virtual int EndIndex {
            get { return NumEntries; }
        }

        /// <summary>
        /// Virtual, and read for the list capacity and the slot count in SaveFolderMRUToRegistry;
        /// the load and cleanup loops use the maxEntries field directly.
        /// </summary>
        public virtual int MaxEntries {
            get {
                return maxEntries;
            }
        }

        public int NumEntries {
            get {
                return comboBoxFolder.Items.Count;
            }
        }

        public void LoadFolderMRUFromRegistry(ref System.Collections.ArrayList pathList) {
            // Reads Path1 to Path10 in order and skips missing values, so gaps close up: Path1 and
            // Path3 alone give a two-item list. A missing subkey leaves the list empty.
            if (!String.IsNullOrWhiteSpace(registryKeyNameMRUSettings)) {
                RegistryKey pKey = Registry.CurrentUser.OpenSubKey(registryKeyNameMRUSettings);
                if (pKey != null) {
                    for (int i = 1; i <= maxEntries; i++) {
                        string str = (string)pKey.GetValue("Path" + i.ToString());
                        if (str != null) pathList.Add(str);
                    }
                    pKey.Close();
                }
            }
        }

        // Loads the non MRU settings.
        private void ReadSettingsFromRegistry(string keyName) {
            // A box is on only when its value is the string "1", and a missing value turns it off.
            // A missing key leaves the boxes as they were.
            if (!String.IsNullOrWhiteSpace(keyName)) {
                RegistryKey pKey = Registry.CurrentUser.OpenSubKey(keyName);
                if (pKey != null) {
                    string str = String.Empty;
                    str = (string)pKey.GetValue("CheckBox1");
                    checkBox1.Checked = str == "1" ? true : false;
                    str = (string)pKey.GetValue("CheckBox2");
                    checkBox2.Checked = str == "1" ? true : false;
                    str = (string)pKey.GetValue("CheckBox3");
                    checkBox3.Checked = str == "1" ? true : false;

                    pKey.Close();
                }
            }
        }

        // Save the current settings.
        private void SaveSettingsToRegistry(string keyName) {
            if (!String.IsNullOrWhiteSpace(keyName)) {
                // CreateSubKey opens or creates the key, so the first save also creates it. Values
                // are written as the strings "1" and "0" to match the reader.
                RegistryKey pKey = Registry.CurrentUser.CreateSubKey(keyName);
                if (pKey != null) {
                    pKey.SetValue("CheckBox1", checkBox1.Checked == true ? "1" : "0");
                    pKey.SetValue("CheckBox2", checkBox2.Checked == true ? "1" : "0");
                    pKey.SetValue("CheckBox3", checkBox3.Checked == true ? "1" : "0");
                    pKey.Close();
                }
            }
        }

        // Blanks the first duplicate entry in the combobox list
        private bool FilterDuplicates(string newEntry) {
            // Matching ignores case, so C:\Out equals c:\out. Only the first match is blanked, in
            // the combo items themselves, and true reports that one was found.
            bool result = false;
            for (int i = 0; i < comboBoxFolder.Items.Count; i++) {
                if (comboBoxFolder.Items[i].ToString().Equals(newEntry, StringComparison.InvariantCultureIgnoreCase)) {
                    result = true;
                    comboBoxFolder.Items[i] = String.Empty;
                    break;
                }
            }
            return result;
        }

        // Inserts the new path into the MRU (most recently used) list first then rebuilds the list.
        private void SaveFolderMRUToRegistry(string path) {
            if (!String.IsNullOrWhiteSpace(registryKeyNameMRUSettings)) {
                RegistryKey pKey = Registry.CurrentUser.CreateSubKey(registryKeyNameMRUSettings);
                if (pKey != null) {
                    // Blanking the old copy first keeps the path from being written twice.
                    FilterDuplicates(path);
                    int i_cnt = 0;
                    // Make room for new path entry on the first slot.
                    int idx = comboBoxFolder.Items.Count >= maxEntries ? MaxEntries - 1 : comboBoxFolder.Items.Count;
                    int ptr = 0;
                    // Always place the latest entry on the first slot.
                    int rgkey = 1;
                    pKey.SetValue("Path" + rgkey.ToString(), path);
                    rgkey = 2;
                    while (i_cnt < idx && ptr < comboBoxFolder.Items.Count) {
                        // A blanked duplicate is not written and takes no slot.
                        if (comboBoxFolder.Items[ptr].ToString() != String.Empty) {
                            pKey.SetValue("Path" + rgkey.ToString(), comboBoxFolder.Items[ptr]);
                            i_cnt++;
                            rgkey++;
                        }
                        ptr++;
                    }
                    // Remove the unused slots.
                    for(; rgkey <= maxEntries; rgkey++) {
                        // The false argument makes deleting an absent value a no-op, so slots that
                        // were never written raise no error.
                        pKey.DeleteValue("Path" + rgkey.ToString(), false);
                    }
                    pKey.Close();
                }
            }
        }
        #endregion //End IMRUListDialog Members

        #region Dispose
		/// <summary>
		/// Disposes the designer container, which owns both image lists and the tooltip, before the
		/// base form is disposed.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Windows Form Designer Generated Code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExtractDialog));
            FolderBrowser.ShellItem shellItem1 = new FolderBrowser.ShellItem();
            components = new System.ComponentModel.Container();
            panelTop = new System.Windows.Forms.Panel();
            buttonNewFolder = new System.Windows.Forms.Button();
            imageList = new System.Windows.Forms.ImageList(components);
            comboBoxFolder = new System.Windows.Forms.ComboBox();
            labelExtractTo = new System.Windows.Forms.Label();
            panelBottom = new System.Windows.Forms.Panel();
            buttonHelp = new System.Windows.Forms.Button();
            imageList_24x24 = new System.Windows.Forms.ImageList(components);
            checkBox3 = new System.Windows.Forms.CheckBox();
            checkBox2 = new System.Windows.Forms.CheckBox();
            checkBox1 = new System.Windows.Forms.CheckBox();
            groupBox = new System.Windows.Forms.GroupBox();
            textBoxFilesSpec = new System.Windows.Forms.TextBox();
            radioButton3 = new System.Windows.Forms.RadioButton();
            radioButton2 = new System.Windows.Forms.RadioButton();
            radioButton1 = new System.Windows.Forms.RadioButton();
            buttonCancel = new System.Windows.Forms.Button();
            buttonOK = new System.Windows.Forms.Button();
            panelLeft = new System.Windows.Forms.Panel();
            panelMiddle = new System.Windows.Forms.Panel();
            explorerTreeView = new FolderBrowser.ExplorerTreeView();
            toolTipExtractDialog = new System.Windows.Forms.ToolTip(components);
            panelTop.SuspendLayout();
            panelBottom.SuspendLayout();
            groupBox.SuspendLayout();
            panelMiddle.SuspendLayout();
            SuspendLayout();
            // 
            // panelTop
            // 
            panelTop.Controls.Add(buttonNewFolder);
            panelTop.Controls.Add(comboBoxFolder);
            panelTop.Controls.Add(labelExtractTo);
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Name = "panelTop";
            // 
            // buttonNewFolder
            // 
            resources.ApplyResources(buttonNewFolder, "buttonNewFolder");
            buttonNewFolder.ImageList = imageList;
            buttonNewFolder.Name = "buttonNewFolder";
            toolTipExtractDialog.SetToolTip(buttonNewFolder, resources.GetString("buttonNewFolder.ToolTip"));
            buttonNewFolder.UseVisualStyleBackColor = true;
            buttonNewFolder.Click += NewFolderButtonClick;
            // 
            // imageList
            // 
            imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            imageList.TransparentColor = System.Drawing.Color.Silver;
            imageList.Images.SetKeyName(0, "NewFolder.bmp");
            // 
            // comboBoxFolder
            // 
            resources.ApplyResources(comboBoxFolder, "comboBoxFolder");
            comboBoxFolder.FormattingEnabled = true;
            comboBoxFolder.Name = "comboBoxFolder";
            comboBoxFolder.SelectedIndexChanged += FolderComboBoxSelectedIndexChanged;
            comboBoxFolder.Leave += FolderComboBoxLeave;
            // 
            // labelExtractTo
            // 
            resources.ApplyResources(labelExtractTo, "labelExtractTo");
            labelExtractTo.Name = "labelExtractTo";
            labelExtractTo.Enter += ExtractToLabelEntered;
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(buttonHelp);
            panelBottom.Controls.Add(checkBox3);
            panelBottom.Controls.Add(checkBox2);
            panelBottom.Controls.Add(checkBox1);
            panelBottom.Controls.Add(groupBox);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Controls.Add(buttonOK);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(buttonHelp, "buttonHelp");
            buttonHelp.ImageList = imageList_24x24;
            buttonHelp.Name = "buttonHelp";
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += HelpButtonClick;
            // 
            // imageList_24x24
            // 
            imageList_24x24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_24x24.ImageStream")));
            imageList_24x24.TransparentColor = System.Drawing.Color.Silver;
            imageList_24x24.Images.SetKeyName(0, "apply_24.bmp");
            imageList_24x24.Images.SetKeyName(1, "cancel_24.bmp");
            imageList_24x24.Images.SetKeyName(2, "help_24.bmp");
            // 
            // checkBox3
            // 
            resources.ApplyResources(checkBox3, "checkBox3");
            checkBox3.Name = "checkBox3";
            checkBox3.UseVisualStyleBackColor = true;
            checkBox3.CheckedChanged += CheckBoxCheckedChanged;
            // 
            // checkBox2
            // 
            resources.ApplyResources(checkBox2, "checkBox2");
            checkBox2.Name = "checkBox2";
            checkBox2.UseVisualStyleBackColor = true;
            checkBox2.CheckedChanged += CheckBoxCheckedChanged;
            // 
            // checkBox1
            // 
            resources.ApplyResources(checkBox1, "checkBox1");
            checkBox1.Name = "checkBox1";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += CheckBoxCheckedChanged;
            // 
            // groupBox
            // 
            resources.ApplyResources(groupBox, "groupBox");
            groupBox.Controls.Add(textBoxFilesSpec);
            groupBox.Controls.Add(radioButton3);
            groupBox.Controls.Add(radioButton2);
            groupBox.Controls.Add(radioButton1);
            groupBox.Name = "groupBox";
            groupBox.TabStop = false;
            // 
            // textBoxFilesSpec
            // 
            resources.ApplyResources(textBoxFilesSpec, "textBoxFilesSpec");
            textBoxFilesSpec.Name = "textBoxFilesSpec";
            textBoxFilesSpec.TextChanged += FileSpecTextBoxTextChanged;
            textBoxFilesSpec.Leave += FilesSpecTextBoxLeave;
            // 
            // radioButton3
            // 
            resources.ApplyResources(radioButton3, "radioButton3");
            radioButton3.Name = "radioButton3";
            radioButton3.TabStop = true;
            radioButton3.UseVisualStyleBackColor = true;
            radioButton3.CheckedChanged += RadioButtonCheckedChanged;
            // 
            // radioButton2
            // 
            resources.ApplyResources(radioButton2, "radioButton2");
            radioButton2.Name = "radioButton2";
            radioButton2.TabStop = true;
            radioButton2.UseVisualStyleBackColor = true;
            radioButton2.CheckedChanged += RadioButtonCheckedChanged;
            // 
            // radioButton1
            // 
            resources.ApplyResources(radioButton1, "radioButton1");
            radioButton1.Name = "radioButton1";
            radioButton1.TabStop = true;
            radioButton1.UseVisualStyleBackColor = true;
            radioButton1.CheckedChanged += RadioButtonCheckedChanged;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonCancel.ImageList = imageList_24x24;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += CancelButtonClick;
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.ImageList = imageList_24x24;
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += OkButtonClick;
            // 
            // panelLeft
            // 
            resources.ApplyResources(panelLeft, "panelLeft");
            panelLeft.Name = "panelLeft";
            // 
            // panelMiddle
            // 
            panelMiddle.Controls.Add(explorerTreeView);
            resources.ApplyResources(panelMiddle, "panelMiddle");
            panelMiddle.Name = "panelMiddle";
            // 
            // explorerTreeView
            // 
            resources.ApplyResources(explorerTreeView, "explorerTreeView");
            explorerTreeView.Name = "explorerTreeView";
            shellItem1.DisplayName = "Desktop";
            shellItem1.HasSubFolder = true;
            shellItem1.IconIndex = 8;
            shellItem1.IsFolder = true;
            shellItem1.Path = "C:\\Documents and Settings\\jdoe\\Desktop";
            explorerTreeView.TheRootShellItem = shellItem1;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(panelMiddle);
            Controls.Add(panelLeft);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmExtractDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            panelMiddle.ResumeLayout(false);
            ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Delegate type taking a folder path, the same shape as SelectionChanged.
        /// </summary>
        public delegate void DelegateMethod(string path);
    }
}
