/*
 * Edits and stores the Zip2Go settings. ReadConfig loads them from an XML settings file into the
 * nested ConfigSettings object and the dialog's controls. The control handlers then push each edit
 * into ConfigSettings, and SaveConfig writes everything back through the AppSettingsManager that
 * ReadConfig created. The form's Load event runs ReadConfig, so a form that is never shown needs
 * ReadConfig called before either SaveConfig, because appSettings is null until then.
 * ConfigSettings keeps the output folder, recent-file count, MRU style, truncation length and
 * viewable-type list in static fields, so every instance shares these values and they outlive one
 * dialog. The Shown event widens the form to fit its widest controls.
 */
using Zip2Go.Common.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Zip2GoNS
{
    public class ConfigForm : Form
    {
        #region ---Member Variables---
        /// <summary>
        /// Holds the settings in memory. The five static fields below are shared by all instances,
        /// while the flags, the file name and MAX_RECENT_FILES belong to each instance.
        /// </summary>
        public class ConfigSettings
        {
            /// <summary>
            /// Starts as the user's Documents (Personal) folder. ReadConfig uses it as the default
            /// for DefaultFolder, and ConfigFile falls back to it when the CONFIG folder cannot be
            /// created.
            /// </summary>
            private static string _outputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            private static int _maxMRU = 4;
            private static int _mruStyle = 1;
            /// <summary>
            /// ReadConfig only accepts a stored length no greater than this current value, so reads
            /// alone never raise it.
            /// </summary>
            private static int _mruFileNameTruncation = 128;
            private static ArrayList _viewableFileTypes;
            private bool _useMRUStyle = false;
            private bool _useMRUFileNameTruncation = false;
            private bool _confirmFileDeletes = false;
            private bool _oldStyleExtract = false;
            private bool _doNotPromptToSaveOnDirtyFile = false;
            private string _configFile = string.Empty;
            private string _configFileName = "Zip2GoConfig.xml";
            /// <summary>
            /// Per-instance cap for RecentFilesCount and the upper bound ReadConfig checks against.
            /// It must not exceed the numericUpDown maximum of 20, because assigning a larger value
            /// to that control throws.
            /// </summary>
            private int MAX_RECENT_FILES = 20;
            public ConfigSettings()
            {
                // This assigns the static list, so constructing any ConfigSettings (each
                // ConfigForm makes one) empties the viewable types seen through every instance.
                _viewableFileTypes = new ArrayList();
            }

            public ArrayList ViewableList => _viewableFileTypes;

            /// <summary>
            /// Joins the types with a comma and a space and no trailing separator, so a two-item
            /// list gives "TXT, PST" and an empty list gives an empty string. ReadConfig splits
            /// this format on commas.
            /// </summary>
            public string GetViewableList()
            {
                string viewList = string.Empty;
                for (int i = 0; i < _viewableFileTypes.Count; i++)
                {
                    string str = (string)_viewableFileTypes[i];
                    if (i < _viewableFileTypes.Count - 1)
                        str += ", ";
                    viewList += str;
                }
                return viewList;
            }

            /// <summary>
            /// Write-only. It stores the value uppercased and does not check for duplicates:
            /// ProcessEntry filters duplicates before calling it, ReadConfig does not.
            /// </summary>
            public string AddToViewableList
            {
                set
                {
                    _viewableFileTypes.Add(value.ToUpper());
                }
            }

            /// <summary>
            /// ArrayList.Remove drops the first equal element and does nothing if none matches. The
            /// string comparison is case-sensitive, so pass the uppercased form the list holds.
            /// </summary>
            public object RemoveFromViewableList
            {
                set
                {
                    _viewableFileTypes.Remove(value);
                }
            }

            public string OutputFolder
            {
                get
                {
                    return _outputFolder;
                }
                set
                {
                    _outputFolder = value;
                }
            }

            public int RecentFilesCount
            {
                get
                {
                    return _maxMRU;
                }
                set
                {
                    // Clamps only from above. With the cap at 20, setting 25 stores 20, while 0 or
                    // negative values are stored as given.
                    _maxMRU = value < MAX_RECENT_FILES ? value : MAX_RECENT_FILES;
                }
            }

            public int MaxRecentFiles
            {
                get
                {
                    return MAX_RECENT_FILES;
                }
                set
                {
                    // Changing the cap does not re-clamp the current RecentFilesCount.
                    MAX_RECENT_FILES = value;
                }
            }

            public int mruStyle
            {
                get
                {
                    return _mruStyle;
                }
                set
                {
                    _mruStyle = value;
                    // Any assignment, even of the current value, marks the style as set.
                    useMRUStyle = true;
                }
            }

            public int mruFileNameTruncation
            {
                get
                {
                    return _mruFileNameTruncation;
                }
                set
                {
                    _mruFileNameTruncation = value;
                    // SaveConfig writes this length only when the flag is on, and -1 otherwise.
                    useMRUFileNameTruncation = true;
                }
            }

            public bool useMRUStyle
            {
                get
                {
                    return _useMRUStyle;
                }
                set
                {
                    _useMRUStyle = value;
                }
            }

            public bool useMRUFileNameTruncation
            {
                get
                {
                    return _useMRUFileNameTruncation;
                }
                set
                {
                    _useMRUFileNameTruncation = value;
                }
            }
            public bool ConfirmFileDeletes
            {
                get
                {
                    return _confirmFileDeletes;
                }
                set
                {
                    _confirmFileDeletes = value;
                }
            }
            public bool OldStyleExtract
            {
                get
                {
                    return _oldStyleExtract;
                }
                set
                {
                    _oldStyleExtract = value;
                }
            }
            public bool DoNotPromptToSaveOnDirtyFile
            {
                get
                {
                    return _doNotPromptToSaveOnDirtyFile;
                }
                set
                {
                    _doNotPromptToSaveOnDirtyFile = value;
                }
            }
            public string Zip2GoFileExtension { get; set; }

            public string ConfigFile
            {
                get
                {
                    // The path is recomputed on every read unless _configFile holds one, so the
                    // folder check and any error message repeat on each access.
                    if (_configFile != string.Empty)
                        return _configFile;
                    // The file sits in a CONFIG subfolder of Mastercam's user directory, which is
                    // created on demand.
                    string str = Path.Combine(Mastercam.IO.SettingsManager.UserDirectory, "CONFIG");

                    if (!Directory.Exists(str))
                    {
                        try
                        {
                            Directory.CreateDirectory(str);
                        }
                        catch (Exception)
                        {
                            Messages.MsgBox(String.Format(Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER), str) + "\n\n" + String.Format(Resources.Load(ResID.IDS_ERROR_WILLUSEFOLDER), _outputFolder), ResID.IDS_ERROR, MessageBoxIcon.Hand);
                            // If the folder cannot be created, the user is told and the file is
                            // placed in the output folder instead.
                            return Path.Combine(_outputFolder, _configFileName);
                        }
                    }
                    return Path.Combine(str, _configFileName);
                }
            }
        }
        /// <summary>
        /// Help topic id passed to CHook.GetDialogHelp by btnHelp_Click.
        /// </summary>
        private const int IDD_DialogConfigHelp = 10605;
        private Button btnCancel;
        private Button btnOK;
        private Label lblOutputFolder;
        private FolderBrowserDialog folderBrowserDialog;
        private Button btnFileBrowser;
        private TextBox tbOutputFolder;
        public ConfigSettings configSettings = new ConfigSettings();
        private Label lvlViewableTypes;
        private ListBox lbViewTypes;
        private TextBox tbViewType;
        private NumericUpDown numericUpDown;
        private Label lblMaxFileMRU1;
        private Button btnHelp;
        private System.ComponentModel.IContainer components;
        private ImageList imageList;
        private ToolTip toolTip;
        private CheckBox cbxDoNotPromptSaveOnDirtyFile;
        private FormPersistence formPersistence;
        private Panel panel;
        /// <summary>
        /// Created by ReadConfig and used by SaveConfig; it stays null until ReadConfig has run.
        /// </summary>
        public AppSettingsManager appSettings = null;
        #endregion

        #region ---Constructor/Destructor---
        public ConfigForm()
        {
            InitializeConfigForm(true);
        }
        public ConfigForm(bool showing)
        {
            InitializeConfigForm(showing);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ---Private Methods---
        /// <summary>
        /// With showing false, only the controls are built. Window-position persistence, the
        /// localized text and the transparent back-color style are skipped.
        /// </summary>
        private void InitializeConfigForm(bool showing)
        {
            InitializeComponent();
            if (showing)
            {
                formPersistence = new FormPersistence(this, (Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey)), true);
                LoadUIStrings();
                SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            }
        }

        /// <summary>
        /// Replaces the designer resource text with strings loaded through Resources.
        /// </summary>
        private void LoadUIStrings()
        {
            Text = Resources.Load(ResID.IDS_TITLE_CONFIGURE);
            lblOutputFolder.Text = Resources.Load(ResID.IDS_LABEL_OUTPUTFOLDER);
            lblMaxFileMRU1.Text = Resources.Load(ResID.IDS_LABEL_RECENTFILES);
            lvlViewableTypes.Text = Resources.Load(ResID.IDS_LABEL_VIEWTYPES);
            cbxDoNotPromptSaveOnDirtyFile.Text = Resources.Load(ResID.IDS_LABEL_PROMPTONDIRTYFILE);

            toolTip.SetToolTip(btnOK, Resources.Load(ResID.IDS_TOOLTIP_BTN_OK));
            toolTip.SetToolTip(btnCancel, Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
            toolTip.SetToolTip(btnHelp, Resources.Load(ResID.IDS_TOOLTIP_BTN_HELP));
        }

        /// <summary>
        /// Designer layout: controls take their positions and text from the form's resource file,
        /// and numericUpDown is limited to 1..20 starting at 4. OK and Cancel carry DialogResult
        /// values. ValueChanged is attached after Value is set, so the initial 4 does not fire it.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            btnCancel = new Button();
            imageList = new ImageList(components);
            btnOK = new Button();
            tbOutputFolder = new TextBox();
            lblOutputFolder = new Label();
            folderBrowserDialog = new FolderBrowserDialog();
            btnFileBrowser = new Button();
            lblMaxFileMRU1 = new Label();
            lvlViewableTypes = new Label();
            lbViewTypes = new ListBox();
            tbViewType = new TextBox();
            numericUpDown = new NumericUpDown();
            btnHelp = new Button();
            toolTip = new ToolTip(components);
            cbxDoNotPromptSaveOnDirtyFile = new CheckBox();
            panel = new Panel();
            ((System.ComponentModel.ISupportInitialize)(numericUpDown)).BeginInit();
            panel.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackColor = Color.Transparent;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.ImageList = imageList;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // imageList
            // 
            imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            imageList.TransparentColor = Color.Silver;
            imageList.Images.SetKeyName(0, "ok_24.bmp");
            imageList.Images.SetKeyName(1, "cancel_24.bmp");
            imageList.Images.SetKeyName(2, "help_24.bmp");
            imageList.Images.SetKeyName(3, "FolderBrowse_24.bmp");
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.BackColor = Color.Transparent;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.ImageList = imageList;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = false;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // tbOutputFolder
            // 
            resources.ApplyResources(tbOutputFolder, "tbOutputFolder");
            tbOutputFolder.Name = "tbOutputFolder";
            // 
            // lblOutputFolder
            // 
            resources.ApplyResources(lblOutputFolder, "lblOutputFolder");
            lblOutputFolder.Name = "lblOutputFolder";
            // 
            // btnFileBrowser
            // 
            resources.ApplyResources(btnFileBrowser, "btnFileBrowser");
            btnFileBrowser.ImageList = imageList;
            btnFileBrowser.Name = "btnFileBrowser";
            btnFileBrowser.Click += new EventHandler(btnFileBrowser_Click);
            // 
            // lblMaxFileMRU1
            // 
            resources.ApplyResources(lblMaxFileMRU1, "lblMaxFileMRU1");
            lblMaxFileMRU1.Name = "lblMaxFileMRU1";
            // 
            // lvlViewableTypes
            // 
            resources.ApplyResources(lvlViewableTypes, "lvlViewableTypes");
            lvlViewableTypes.Name = "lvlViewableTypes";
            // 
            // lbViewTypes
            // 
            resources.ApplyResources(lbViewTypes, "lbViewTypes");
            lbViewTypes.Name = "lbViewTypes";
            lbViewTypes.KeyDown += new KeyEventHandler(lbViewTypes_KeyDown);
            // 
            // tbViewType
            // 
            resources.ApplyResources(tbViewType, "tbViewType");
            tbViewType.Name = "tbViewType";
            tbViewType.KeyDown += new KeyEventHandler(tbViewType_KeyDown);
            tbViewType.Leave += new EventHandler(tbViewType_Leave);
            // 
            // numericUpDown
            // 
            resources.ApplyResources(numericUpDown, "numericUpDown");
            numericUpDown.Maximum = new decimal(new int[] { 20, 0, 0, 0});
            numericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0});
            numericUpDown.Name = "numericUpDown";
            numericUpDown.Value = new decimal(new int[] { 4, 0, 0, 0});
            numericUpDown.ValueChanged += new EventHandler(numericUpDown_ValueChanged);
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.BackColor = Color.Transparent;
            btnHelp.ImageList = imageList;
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = false;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            // 
            // cbxDoNotPromptSaveOnDirtyFile
            // 
            resources.ApplyResources(cbxDoNotPromptSaveOnDirtyFile, "cbxDoNotPromptSaveOnDirtyFile");
            cbxDoNotPromptSaveOnDirtyFile.Name = "cbxDoNotPromptSaveOnDirtyFile";
            cbxDoNotPromptSaveOnDirtyFile.UseVisualStyleBackColor = true;
            cbxDoNotPromptSaveOnDirtyFile.CheckedChanged += new EventHandler(cbxDoNotPromptSaveOnDirtyFile_CheckedChanged);
            // 
            // panel
            // 
            panel.Controls.Add(btnOK);
            panel.Controls.Add(btnCancel);
            panel.Controls.Add(lblOutputFolder);
            panel.Controls.Add(btnFileBrowser);
            panel.Controls.Add(lblMaxFileMRU1);
            panel.Controls.Add(lvlViewableTypes);
            panel.Controls.Add(lbViewTypes);
            panel.Controls.Add(tbOutputFolder);
            panel.Controls.Add(tbViewType);
            panel.Controls.Add(numericUpDown);
            panel.Controls.Add(cbxDoNotPromptSaveOnDirtyFile);
            panel.Controls.Add(btnHelp);
            resources.ApplyResources(panel, "panel");
            panel.Name = "panel";
            // 
            // ConfigForm
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = btnCancel;
            Controls.Add(panel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ConfigForm";
            Load += new EventHandler(ConfigForm_Load);
            Shown += new EventHandler(ConfigForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(numericUpDown)).EndInit();
            panel.ResumeLayout(false);
            panel.PerformLayout();
            ResumeLayout(false);

        }

        private void ConfigForm_Load(object sender, EventArgs e)
        {
            // Fills ConfigSettings and the controls before the form first appears.
            ReadConfig(); // Now read the config settings for initial UI prep
        }

        private void ConfigForm_Shown(object sender, EventArgs e)
        {
            // Runs after the form is first displayed, when control positions and widths are laid
            // out.
            SetFormWidth();
        }

        /// <summary>
        /// Function: SetFormWidth
        /// Purpose:   Set the form's width if the labels measure bigger than the current width.
        /// All labels should be left aligned.
        /// </summary>
        private void SetFormWidth()
        {
            int right1 = cbxDoNotPromptSaveOnDirtyFile.Location.X + cbxDoNotPromptSaveOnDirtyFile.Width;
            int right2 = numericUpDown.Location.X + numericUpDown.Width;
            // For example, a checkbox at X 12 and 300 wide ends at 312, and numericUpDown at X 200
            // and 60 wide ends at 260, so textWidth is 342.
            int textWidth = Math.Max(right1, right2) + 30; // add a little pad
            //
            // Only stretch the form - don't shrink
            //
            if(this.Width < textWidth)
            {
                // Raising MinimumSize above the current width makes the form grow to it and keeps
                // the user from shrinking it below that width.
                MinimumSize = new Size(textWidth, this.Height);
            }
        }

        #endregion

        #region --- Configure Form Public Methods/Functions ---
        /// <summary>
        /// Read the item(s) from the config file (xml file)
        /// </summary>
        public void ReadConfig()
        {
            // Reading ConfigFile may create the CONFIG folder, or show an error and fall back to
            // the output folder.
            string filename = configSettings.ConfigFile;
            int val;
            // Each call makes a new manager. Call this once per form, because the view types below
            // are appended to both the list box and ConfigSettings, and a second call would repeat
            // them.
            appSettings = new AppSettingsManager(filename);
            
            // Get default folder
            string text = (string)appSettings.GetValue("DefaultFolder", configSettings.OutputFolder);
            // When no folder is stored, the current OutputFolder is used.
            tbOutputFolder.Text = text;
            configSettings.OutputFolder = text;

            // Most Recent Files
            string strRecentFiles = (string)appSettings.GetValue("RecentFiles", "4");
            // A count that is not a number or lies outside 1..MaxRecentFiles, the range the control
            // takes, falls back to 4.
            if (!ConvertToInt(strRecentFiles, out val) || !CheckValue(val, 1, configSettings.MaxRecentFiles, false))
                val = 4;
            numericUpDown.Value = val;
            // The control fires ValueChanged only when its value actually changes, so the count is
            // also set here directly.
            configSettings.RecentFilesCount = val;
            
            // MRU Styles
            string mruStyle = (string)appSettings.GetValue("MRUStyle", "2");
            // Only 1 or 2 are taken. The default "2" passes the check, so whenever GetValue
            // returns it the style is set and useMRUStyle turns on.
            if (ConvertToInt(mruStyle, out val) && CheckValue(val, 1, 2, false))
            {
                configSettings.mruStyle = val;
            }

            // MRUFileNameTruncation
            string mruFileNameTruncation = (string)appSettings.GetValue("MRUFileNameLength", "-1");
            // The check accepts -1 up to the current length (128 at start), and -1 is then
            // excluded as the unset marker. A stored 64 is taken and turns the flag on, while 200
            // or -1 leave both the length and the flag unchanged.
            if (ConvertToInt(mruFileNameTruncation, out val) && CheckValue(val, -1, configSettings.mruFileNameTruncation, false) && val != -1)
            {
                configSettings.mruFileNameTruncation = val;
            }
            
            // Get all the viewable types
            string sViewableTypesList = (string)appSettings.GetValue("ViewTypes", "TXT, PST, NC, CONFIG");
            // An empty stored string still yields one empty entry. Any exception ends the loop
            // silently and keeps the entries added before it.
            try
            {
                string[] viewableTypes = sViewableTypesList.Split(',');
                for (int i = 0; i <= viewableTypes.GetUpperBound(0); i++)
                {
                    // The settings list gets the uppercased type, while the list box gets the
                    // trimmed text in its stored case.
                    configSettings.AddToViewableList = viewableTypes[i].Trim();
                    lbViewTypes.Items.Add(viewableTypes[i].Trim());
                }
            }
            catch
            {
            }

            // ConfirmFileDeletes
            string confirmDeletes = (string)appSettings.GetValue("ConfirmFileDeletes", "0");
            // Only 0 or 1 change the flag; any other value keeps its current setting. The same
            // holds for the two flags below.
            if (ConvertToInt(confirmDeletes, out val) && CheckValue(val, 0, 1, false))
            {
                configSettings.ConfirmFileDeletes = (val == 1);
            }

            //OldStyleExtract
            string oldStyleExtract = (string)appSettings.GetValue("OldStyleExtract", "0");
            if (ConvertToInt(oldStyleExtract, out val) && CheckValue(val, 0, 1, false))
            {
                configSettings.OldStyleExtract = (val == 1);
            }

            //DoNotPromptToSaveOnDirtyFile
            string dontPrompt = (string)appSettings.GetValue("DoNotPromptSaveOnDirty", "0");
            if (ConvertToInt(dontPrompt, out val) && CheckValue(val, 0, 1, false))
            {
                configSettings.DoNotPromptToSaveOnDirtyFile = (val == 1);
            }
            // Setting Checked fires CheckedChanged when the state changes, which writes the same
            // value back.
            cbxDoNotPromptSaveOnDirtyFile.Checked = configSettings.DoNotPromptToSaveOnDirtyFile;

            //Zip2Go default file extension
            configSettings.Zip2GoFileExtension = (string)appSettings.GetValue("Zip2GoFileExtension", ".ZIP");
        }

        /// <summary>
        /// Function: SaveConfig
        /// Purpose: Save and/or possibly override(s) the config file
        /// </summary>
        /// <param name="outputFolder">The file's folder path via the SaveAs dialog</param>
        public void SaveConfig(string outputFolder, string defaultFileExtension = "")
        {
            // The folder goes through the text box because the private SaveConfig reads it from
            // there, with the same existence check and prompt. Needs ReadConfig to have run so
            // that appSettings exists.
            tbOutputFolder.Text = outputFolder;
            // A blank extension keeps the current Zip2GoFileExtension.
            if(!string.IsNullOrWhiteSpace(defaultFileExtension))
            { configSettings.Zip2GoFileExtension = defaultFileExtension; }
            SaveConfig();
        }

        private void SaveConfig()
        {
            string folder = tbOutputFolder.Text;
            // Verify if Default directory exists
            if (!Directory.Exists(folder))
            {
                DialogResult result = Messages.MsgBox(ResID.IDS_MSG_CREATEFOLDER, ResID.IDS_ERROR_FOLDERNOTEXIST, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Answering No saves the Documents folder instead, while the text box keeps the
                // missing path.
                if (result == DialogResult.Yes)
                {
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception ex)
                    {
                        Messages.ExceptionMsgBox(String.Format(Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER), folder), ex);
                        // Returning here writes nothing, not even the other settings.
                        return;
                    }
                }
                else
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            // The folder is also pushed to PathData, not only to the file.
            PathData.OutputFolder = folder;
            appSettings["DefaultFolder"] = folder;
            appSettings["RecentFiles"] = configSettings.RecentFilesCount;
            appSettings["MRUStyle"] = configSettings.mruStyle;
            // A length that was never set is saved as -1, so it stays unset.
            appSettings["MRUFileNameLength"] = configSettings.useMRUFileNameTruncation ? configSettings.mruFileNameTruncation : -1;
            // Flags are written as "1" or "0", the only values ReadConfig accepts for them.
            appSettings["ConfirmFileDeletes"] = (configSettings.ConfirmFileDeletes ? "1" : "0");
            appSettings["OldStyleExtract"] = (configSettings.OldStyleExtract ? "1" : "0");
            appSettings["DoNotPromptSaveOnDirty"] = (configSettings.DoNotPromptToSaveOnDirtyFile ? "1" : "0");
            string viewableList = configSettings.GetViewableList();
            appSettings["ViewTypes"] = viewableList;
            appSettings["Zip2GoFileExtension"] = configSettings.Zip2GoFileExtension;
            // Nothing reaches the file until Save runs.
            appSettings.Save();
        }

        /// <summary>
        /// Parses with Convert.ToInt16, so only -32768..32767 succeed. A null string gives 0 and
        /// true, while text that fails parsing or overflows gives 0 and false.
        /// </summary>
        private bool ConvertToInt(string str, out int val)
        {
            try
            {
                val = Convert.ToInt16(str);
            }
            catch
            {
                val = 0;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Bounds are inclusive: CheckValue(2, 1, 2, false) is true and 3 is not. Every call in
        /// this file passes showMsg false, so reads never show a message.
        /// </summary>
        private bool CheckValue(int val, int low, int high, bool showMsg)
        {
            if (val < low || val > high)
            {
                if (showMsg)
                {
                    string s1 = string.Format(Resources.Load(ResID.IDS_ERROR_VALUEOUTOFRANGE), low, high);
                    string s2 = Resources.Load(ResID.IDS_ERROR_INVALIDSETTING);
                    Messages.MsgBox(s1, s2, MessageBoxIcon.Asterisk);
                }
                return false;
            }
            return true;
        }
        #endregion

        #region ---EventHandlers---
        /// <summary>
        /// Handles the OK Button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            SaveConfig();
            // Dispose closes the form and runs even when SaveConfig returned early after a failed
            // folder creation.
            Dispose();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving. Values the handlers already pushed into configSettings stay,
            // and the static ones, such as RecentFilesCount, are seen by other instances too.
            Dispose();
        }

        /// <summary>
        /// Handles the HELP button click.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            CHook.GetDialogHelp(Path.Combine(MastercamSettings.HelpFilePath, MastercamSettings.MastercamHelpFile), IDD_DialogConfigHelp);
        }

        /// <summary>
        /// Function: btnFileBrowser_Click
        /// Purpose:  Displays the folder browser dialog. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFileBrowser_Click(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = Resources.Load(ResID.IDS_MSG_Z2GFOLDER);
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Only the text box changes here; the folder is checked and stored when OK runs
                // SaveConfig.
                tbOutputFolder.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void ProcessEntry(string entry)
        {
            // Builds the entry from the text box itself: it trims the text and removes every dot,
            // so ".txt" becomes "txt".
            entry = tbViewType.Text.Trim().Replace(".", "");
            if (entry.Length > 0)
            {
                // Check for duplicates
                bool duplicate = false;
                for (int i = 0; i < lbViewTypes.Items.Count; i++)
                {
                    // The comparison ignores case, so "txt" matches a listed "TXT".
                    if (String.Compare(entry, lbViewTypes.Items[i].ToString(), true) == 0)
                    {
                        duplicate = true;
                        break;
                    }
                }
                if (!duplicate)
                {
                    configSettings.AddToViewableList = entry;
                    lbViewTypes.Items.Add(entry);
                }
            }
            // The box is cleared in every case, including blank and duplicate input.
            tbViewType.Text = String.Empty;
        }

        private void tbViewType_Leave(object sender, EventArgs e)
        {
            // Commits a pending entry when focus moves away, so typed text is kept without
            // pressing Return.
            ProcessEntry(tbViewType.Text);
        }
        private void tbViewType_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ProcessEntry(tbViewType.Text);
                e.Handled = true;
            }
        }

        private void lbViewTypes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (lbViewTypes.SelectedItem != null)
                {
                    // Uppercased because the settings list stores types that way, while the list
                    // box may show another case.
                    configSettings.RemoveFromViewableList = lbViewTypes.SelectedItem.ToString().ToUpper();
                    lbViewTypes.Items.Remove(lbViewTypes.SelectedItem);
                    e.Handled = true;
                }
            }
        }

        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The setter clamps the count to MaxRecentFiles.
            configSettings.RecentFilesCount = (int)numericUpDown.Value;
        }

        private void cbxDoNotPromptSaveOnDirtyFile_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox state maps one-to-one onto the setting.
            configSettings.DoNotPromptToSaveOnDirtyFile = (sender as CheckBox).Checked;
        }
        #endregion
    }
}
