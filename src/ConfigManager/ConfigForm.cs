/*
 * Shows a settings dialog that loads stored settings into its controls and into a nested
 * ConfigSettings object, lets the user edit them, and writes them back when OK is pressed. Loading
 * starts in the form's Load event: ReadConfig opens an AppSettingsManager on
 * ConfigSettings.ConfigFile, checks each stored value against a range, and falls back to a default
 * when the check fails. While the dialog is open, control events keep configSettings up to date.
 * SaveConfig then copies those values into the same AppSettingsManager, so ReadConfig must run
 * before it. Both OK and Cancel dispose the form, but only OK saves.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using InteropDLL;
using Zip2GoNS;
using Zip2Go.Common.Resources;

namespace ConfigManager
{
	public class ConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The help topic id and help file name are passed together to CHook.GetDialogHelp by
		/// btnHelp_Click.
		/// </summary>
		const int IDD_DialogConfigHelp = 4002;
		const string _dialogHelpFile = "MCZipToGo.CHM";

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblOutputFolder;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.Windows.Forms.Button btnFileBrowser;
		private System.Windows.Forms.TextBox tbOutputFolder;
		private System.Windows.Forms.Label lvlViewableTypes;
		private System.Windows.Forms.ListBox lbViewTypes;
		private System.Windows.Forms.TextBox tbViewType;
		private System.Windows.Forms.NumericUpDown numericUpDown;
		private System.Windows.Forms.Label lblMaxFileMRU1;
		private System.Windows.Forms.Label lblMaxFileMRU2;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.ImageList imageList;
		private ToolTip toolTip;
		private System.Windows.Forms.CheckBox cbxDoNotPromptSaveOnDirtyFile;

		/// <summary>
		/// Public so callers can read the values after the dialog closes. Several of its values
		/// live in static fields, so other ConfigSettings instances see the same folder, list and
		/// counts.
		/// </summary>
		public ConfigSettings configSettings = new ConfigSettings();
		private FormPersistence formPersistence;
		/// <summary>
		/// Created by ReadConfig and reused by SaveConfig, so it stays null until ReadConfig has
		/// run.
		/// </summary>
		private AppSettingsManager appSettings;


		public ConfigForm()
		{
			InitializeConfigForm(true);
		}
		public ConfigForm(bool showing)
		{
			InitializeConfigForm(showing);
		}
		/// <summary>
		/// With showing false, only the designer controls are built: no window persistence is
		/// registered and no localized strings are loaded.
		/// </summary>
		private void InitializeConfigForm(bool showing)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			if(showing)
			{
				//
				// Register Form Persistence
				//
				formPersistence = new FormPersistence(this, Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);

				LoadUIStrings();
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			}
		}

		private void LoadUIStrings()
		{
			Text					= Resources.Load(ResID.IDS_TITLE_CONFIGURE);
			lblOutputFolder.Text	= Resources.Load(ResID.IDS_LABEL_OUTPUTFOLDER);
			this.lblMaxFileMRU1.Text= Resources.Load(ResID.IDS_LABEL_RECENTFILES1);
			this.lblMaxFileMRU2.Text= Resources.Load(ResID.IDS_LABEL_RECENTFILES2);
			this.lvlViewableTypes.Text = Resources.Load(ResID.IDS_LABEL_VIEWTYPES);
			this.cbxDoNotPromptSaveOnDirtyFile.Text = Resources.Load(ResID.IDS_LABEL_PROMPTONDIRTYFILE);

			this.toolTip.SetToolTip(this.btnOK		, Resources.Load(ResID.IDS_TOOLTIP_BTN_OK));
			this.toolTip.SetToolTip(this.btnCancel	, Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
			this.toolTip.SetToolTip(this.btnHelp	, Resources.Load(ResID.IDS_TOOLTIP_BTN_HELP));
		}
		///<summary>
		/// Clean up any resources being used.
		///</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		///<summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.btnOK = new System.Windows.Forms.Button();
			this.tbOutputFolder = new System.Windows.Forms.TextBox();
			this.lblOutputFolder = new System.Windows.Forms.Label();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.btnFileBrowser = new System.Windows.Forms.Button();
			this.lblMaxFileMRU1 = new System.Windows.Forms.Label();
			this.lvlViewableTypes = new System.Windows.Forms.Label();
			this.lbViewTypes = new System.Windows.Forms.ListBox();
			this.tbViewType = new System.Windows.Forms.TextBox();
			this.numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.lblMaxFileMRU2 = new System.Windows.Forms.Label();
			this.btnHelp = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cbxDoNotPromptSaveOnDirtyFile = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.ImageList = this.imageList;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Silver;
			this.imageList.Images.SetKeyName(0, "ok_24.bmp");
			this.imageList.Images.SetKeyName(1, "cancel_24.bmp");
			this.imageList.Images.SetKeyName(2, "help_24.bmp");
			this.imageList.Images.SetKeyName(3, "FolderBrowse_24.bmp");
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.ImageList = this.imageList;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// tbOutputFolder
			// 
			resources.ApplyResources(this.tbOutputFolder, "tbOutputFolder");
			this.tbOutputFolder.Name = "tbOutputFolder";
			// 
			// lblOutputFolder
			// 
			resources.ApplyResources(this.lblOutputFolder, "lblOutputFolder");
			this.lblOutputFolder.Name = "lblOutputFolder";
			// 
			// btnFileBrowser
			// 
			resources.ApplyResources(this.btnFileBrowser, "btnFileBrowser");
			this.btnFileBrowser.ImageList = this.imageList;
			this.btnFileBrowser.Name = "btnFileBrowser";
			this.btnFileBrowser.Click += new System.EventHandler(this.btnFileBrowser_Click);
			// 
			// lblMaxFileMRU1
			// 
			resources.ApplyResources(this.lblMaxFileMRU1, "lblMaxFileMRU1");
			this.lblMaxFileMRU1.Name = "lblMaxFileMRU1";
			// 
			// lvlViewableTypes
			// 
			resources.ApplyResources(this.lvlViewableTypes, "lvlViewableTypes");
			this.lvlViewableTypes.Name = "lvlViewableTypes";
			// 
			// lbViewTypes
			// 
			resources.ApplyResources(this.lbViewTypes, "lbViewTypes");
			this.lbViewTypes.Name = "lbViewTypes";
			this.lbViewTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbViewTypes_KeyDown);
			// 
			// tbViewType
			// 
			resources.ApplyResources(this.tbViewType, "tbViewType");
			this.tbViewType.Name = "tbViewType";
			this.tbViewType.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbViewType_KeyDown);
			this.tbViewType.Leave += new System.EventHandler(this.tbViewType_Leave);
			// 
			// numericUpDown
			// 
			resources.ApplyResources(this.numericUpDown, "numericUpDown");
			this.numericUpDown.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
			this.numericUpDown.Name = "numericUpDown";
			this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
			// 
			// lblMaxFileMRU2
			// 
			resources.ApplyResources(this.lblMaxFileMRU2, "lblMaxFileMRU2");
			this.lblMaxFileMRU2.Name = "lblMaxFileMRU2";
			// 
			// btnHelp
			// 
			this.btnHelp.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.ImageList = this.imageList;
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = false;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// cbxDoNotPromptSaveOnDirtyFile
			// 
			resources.ApplyResources(this.cbxDoNotPromptSaveOnDirtyFile, "cbxPromptSaveOnDirtyFile");
			this.cbxDoNotPromptSaveOnDirtyFile.Name = "cbxPromptSaveOnDirtyFile";
			this.cbxDoNotPromptSaveOnDirtyFile.UseVisualStyleBackColor = true;
			this.cbxDoNotPromptSaveOnDirtyFile.CheckedChanged += new System.EventHandler(this.cbxDoNotPromptSaveOnDirtyFile_CheckedChanged);
			// 
			// ConfigForm
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.cbxDoNotPromptSaveOnDirtyFile);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.lblMaxFileMRU2);
			this.Controls.Add(this.numericUpDown);
			this.Controls.Add(this.tbViewType);
			this.Controls.Add(this.tbOutputFolder);
			this.Controls.Add(this.lbViewTypes);
			this.Controls.Add(this.lvlViewableTypes);
			this.Controls.Add(this.lblMaxFileMRU1);
			this.Controls.Add(this.btnFileBrowser);
			this.Controls.Add(this.lblOutputFolder);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigForm";
			this.Load += new System.EventHandler(this.ConfigForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		[STAThread]
		static void Main() 
		{
			// The parameterless constructor passes showing as true, so the standalone dialog gets
			// persistence and localized text.
			Application.Run(new ConfigForm());
		}

		private void ConfigForm_Load(object sender, System.EventArgs e)
		{
			ReadConfig();
		}

		public void ReadConfig()
		{
			int val = 0;
			string configFile = configSettings.ConfigFile;
			// The same manager instance is later written to by SaveConfig, which then calls Save
			// on it.
			appSettings = new AppSettingsManager(configFile);

			//default folder
			string outputFolder = (string) appSettings.GetValue("DefaultFolder", configSettings.OutputFolder);
			tbOutputFolder.Text = outputFolder;
			// The value read from the file also becomes the shared static default for later
			// ConfigSettings instances.
			configSettings.OutputFolder = outputFolder;

			//recent files
			string recentFiles = (string) appSettings.GetValue("RecentFiles", "4");
			// RecentFiles must parse as a 16-bit integer and lie in 0..MaxRecentFiles (9).
			// Anything else, such as "12" or "abc", falls back to 4.
			if(ConvertToInt(recentFiles, out val) && CheckValue(val, 0, configSettings.MaxRecentFiles, false))
			{
				numericUpDown.Value = val;
				configSettings.RecentFilesCount = val;
			}
			else
			{
				val = 4;
				numericUpDown.Value = val;
				configSettings.RecentFilesCount = val;
			}

			//MRU style
			string mruStyle = (string) appSettings.GetValue("MRUStyle", "-1");
			// A value of -1 means no style was stored, so the default of 1 is kept and useMRUStyle
			// stays false. A value of 0, 1 or 2 is taken and sets useMRUStyle through the
			// property.
			if(ConvertToInt(mruStyle, out val) && CheckValue(val, -1, 2, false) && val != -1)
			{
				configSettings.mruStyle = val;
			}

			//MRU Filename trucation
			string mruFileNameTruncation = (string) appSettings.GetValue("MRUFileNameLength", "-1");
			// The upper bound is the current truncation value, 128 by default. A stored length of
			// 200 is therefore ignored, while 64 is taken and sets useMRUFileNameTruncation.
			if(ConvertToInt(mruFileNameTruncation, out val) && CheckValue(val, -1, configSettings.mruFileNameTruncation, false) && val != -1)
			{
				configSettings.mruFileNameTruncation = val;
			}

			//viewable types
			string viewTypes = (string) appSettings.GetValue("ViewTypes", "TXT, PST, NC, CONFIG"); 

			string[] tmp;
			// Entries are trimmed. The settings list stores them upper-cased through
			// AddToViewableList, while the list box shows them as written, and duplicates in the
			// stored string are kept.
			try
			{
				tmp = viewTypes.Split(',');
				for(int i = 0; i <= tmp.GetUpperBound(0); i++)
				{
					configSettings.AddToViewableList = tmp[i].Trim();
					lbViewTypes.Items.Add(tmp[i].Trim());
				}
			}
			catch{}

			//Confirm Deletes
			string confirmFileDeletes = (string) appSettings.GetValue("ConfirmFileDeletes", "0");
			// Only 0 or 1 is accepted; any other value leaves the flag at its default of false.
			if(ConvertToInt(confirmFileDeletes, out val) && CheckValue(val, 0, 1, false))
			{
				configSettings.ConfirmFileDeletes = val == 1;
			}

			//OldStyleExtract
			string oldStyleExtract = (string) appSettings.GetValue("OldStyleExtract", "0"); //0 is new style...1 is old style
			if(ConvertToInt(oldStyleExtract, out val) && CheckValue(val, 0, 1, false))
			{
				configSettings.OldStyleExtract = val == 1; //0 is new style...1 is old style
			}

			//Do Not Prompt To Save on Dirty File
			string donotPromptSaveOnDirty = (string) appSettings.GetValue("DoNotPromptSaveOnDirty", "0"); //0 is prompt...1 is do not prompt
			if(ConvertToInt(donotPromptSaveOnDirty, out val) && CheckValue(val, 0, 1, false))
			{
				configSettings.DoNotPromptToSaveOnDirtyFile = val == 1; //0 is prompt...1 is do not prompt
			}
			// Set after the value is read, so the CheckedChanged handler writes the same value
			// back into configSettings.
			cbxDoNotPromptSaveOnDirtyFile.Checked = configSettings.DoNotPromptToSaveOnDirtyFile;
		}

		/// <summary>
		/// Called only from OK. If the output folder is missing, the user is offered to create it.
		/// If creation fails, nothing is saved; if the user declines, the Personal folder is stored
		/// instead.
		/// </summary>
		private void SaveConfig()
		{
			string outputFolder = tbOutputFolder.Text;
			if(!Directory.Exists(outputFolder))
			{
				DialogResult result = Messages.MsgBox(
					  ResID.IDS_MSG_CREATEFOLDER
					, ResID.IDS_ERROR_FOLDERNOTEXIST
					, MessageBoxButtons.YesNo
					, MessageBoxIcon.Question);

				if(result == DialogResult.Yes)
				{
					try
					{
						Directory.CreateDirectory(outputFolder);
					}
					catch(Exception e)
					{
						string msg = Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER) + "\n\n" + outputFolder;
						Messages.ExceptionMsgBox(msg, e);
						// Returns before any setting is assigned or Save is called, so the file
						// keeps its earlier values.
						return;
					}
				}
				else
				{
					outputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				}
			}

			PathData.OutputFolder = outputFolder;
			appSettings["DefaultFolder"] = outputFolder;
			// RecentFilesCount has already been capped at MaxRecentFiles by its setter.
			appSettings["RecentFiles"] = configSettings.RecentFilesCount;
			// A style or length that was never set is saved as -1, so it stays unset.
			appSettings["MRUStyle"] = configSettings.useMRUStyle ? configSettings.mruStyle : -1;
			appSettings["MRUFileNameLength"] = configSettings.useMRUFileNameTruncation ? configSettings.mruFileNameTruncation : -1;
			// Booleans are written as "1" or "0", the same form ReadConfig parses back.
			appSettings["OldStyleExtract"] = configSettings.OldStyleExtract ? "1" : "0";
			appSettings["DoNotPromptSaveOnDirty"] = configSettings.DoNotPromptToSaveOnDirtyFile ? "1" : "0";

			// Entries are joined with ", ", so ReadConfig's Split(',') plus Trim restores the same
			// entries.
			string viewList = configSettings.GetViewableList();
			appSettings["ViewTypes"] = viewList;
			appSettings.Save();
		}

		/// <summary>
		/// Parses through Convert.ToInt16, so only values in -32768..32767 can succeed. On any
		/// exception val is 0 and false is returned.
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
		/// Inclusive range check. With showMsg true it also shows the allowed range, for example "0
		/// - 9"; every call in ReadConfig passes false.
		/// </summary>
		private bool CheckValue(int val, int low, int high, bool showMsg)
		{
			if((val < low) || (val > high))
			{
				if(showMsg)
				{
					string str = Resources.Load(ResID.IDS_ERROR_VALUEOUTOFRANGE) + low + " - " + high;
					string title = Resources.Load(ResID.IDS_ERROR_INVALIDSETTING);
					Messages.MsgBox(str, title, MessageBoxIcon.Asterisk);
				}
				return false;
			}
			return true;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			SaveConfig();
			// Disposing closes the dialog. This runs even when SaveConfig returned early after a
			// folder error.
			Dispose();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Dispose();
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			// Builds Xfolder\HELP\ followed by the help file name.
			string filepath = Path.Combine(PathData.Xfolder, "HELP");
			filepath = Path.Combine(filepath, _dialogHelpFile);
			CHook.GetDialogHelp(filepath, IDD_DialogConfigHelp);
		}

		private void btnFileBrowser_Click(object sender, System.EventArgs e)
		{
			string folder = string.Empty;
			this.folderBrowserDialog.Description = Resources.Load(ResID.IDS_MSG_Z2GFOLDER);
			// Only an OK result changes the text box; the folder is checked later by SaveConfig.
			DialogResult result = this.folderBrowserDialog.ShowDialog();

			if(result == DialogResult.OK)
			{
				folder = this.folderBrowserDialog.SelectedPath;
				tbOutputFolder.Text = folder;
			}
		}

		/// <summary>
		/// Takes its value from tbViewType.Text, which both callers also pass in. Every dot is
		/// removed and the text is trimmed, so " .txt" becomes "txt".
		/// </summary>
		private void ProcessEntry(string entry)
		{
			entry = this.tbViewType.Text.Trim().Replace(".", "");

			if(entry.Length > 0)
			{
				//check for duplicates
				bool duplicate = false;
				for(int i = 0; i < this.lbViewTypes.Items.Count; i++)
				{
					// The comparison ignores case, so "txt" counts as a duplicate of "TXT" and is
					// not added.
					if(string.Compare(entry, this.lbViewTypes.Items[i].ToString(), true) == 0)
					{
						duplicate = true;
						break;
					}
				}
				if(!duplicate)
				{
					configSettings.AddToViewableList = entry;
					this.lbViewTypes.Items.Add(entry);
				}
			}
			// Cleared even for empty or duplicate input, so a later Leave event adds nothing.
			this.tbViewType.Text = string.Empty;
		}

		private void tbViewType_Leave(object sender, System.EventArgs e)
		{
			ProcessEntry(this.tbViewType.Text);
		}

		/// <summary>
		/// Return adds the entry and marks the key handled so the text box does not process it
		/// further.
		/// </summary>
		private void tbViewType_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return) 
			{
				ProcessEntry(this.tbViewType.Text);
				e.Handled = true;
			}
		}

		private void lbViewTypes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				// The settings list holds upper-case entries, so the selected text is upper-cased
				// before removal, while the list box item is removed as shown.
				if(this.lbViewTypes.SelectedItem != null)
				{
					//remove from the ArrayList, and the Listbox...
					configSettings.RemoveFromViewableList = this.lbViewTypes.SelectedItem.ToString().ToUpper();
					this.lbViewTypes.Items.Remove(this.lbViewTypes.SelectedItem);
					e.Handled = true;
				}
			}
		}

		private void numericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The setter caps the count at MaxRecentFiles, which matches the control's maximum of
			// 9.
			configSettings.RecentFilesCount = (int)numericUpDown.Value;
		}

		private void cbxDoNotPromptSaveOnDirtyFile_CheckedChanged(object sender, System.EventArgs e)
		{
			configSettings.DoNotPromptToSaveOnDirtyFile = ((CheckBox)sender).Checked;
		}

         //******* Class ******************************************** ConfigSettings *******
         //**      
         //** Usage: Contains configuration settings for Zip2Go .. It is just a wrapper 
         //**        class for the config file settings, but also contains those methods 
         //**        necessary to read and update the config settings..
         //**
		public class ConfigSettings
      {
			/// <summary>
			/// Static, so every ConfigSettings shares this list, and each new instance's
			/// constructor replaces it with an empty one.
			/// </summary>
			static ArrayList _viewableFileTypes;
			/// <summary>
			/// Static defaults shared by all instances: the Personal folder, 4 recent files, style
			/// 1 and a name length of 128.
			/// </summary>
			static string _outputFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			static int _maxMRU = 4;
			static int _mruStyle = 1;
			static int _mruFileNameTruncation = 128;

			/// <summary>
			/// Per-instance flags. The MRU flags turn true when mruStyle or mruFileNameTruncation
			/// is assigned, which tells SaveConfig to write the value instead of -1.
			/// </summary>
			bool _useMRUStyle;
			bool _useMRUFileNameTruncation;
			bool _confirmFileDeletes;
			bool _oldStyleExtract;
			bool _doNotPromptToSaveOnDirtyFile;

			string _configFile = string.Empty;
			string _configFileName = "Zip2Go.config";
			
			/// <summary>
			/// Per-instance cap used by RecentFilesCount and as ReadConfig's upper bound for
			/// RecentFiles.
			/// </summary>
			int	MAX_RECENT_FILES = 9;

			public ConfigSettings()
			{
				_viewableFileTypes = new ArrayList();
			}

			public ArrayList ViewableList
			{
				get{ return _viewableFileTypes;}
			}

			/// <summary>
			/// Joins entries with ", " and adds no trailing separator: ["TXT","NC"] gives "TXT,
			/// NC".
			/// </summary>
			public string GetViewableList()
			{
				string list = string.Empty;
				string tmp = string.Empty;
				for(int i = 0; i < _viewableFileTypes.Count; i++)
				{
					tmp = (string)_viewableFileTypes[i];
					if(i < _viewableFileTypes.Count - 1)
						tmp += ", ";

					list += tmp;
				}
				return list;
			}

			/// <summary>
			/// Write-only. Each value is upper-cased, and duplicates are allowed.
			/// </summary>
			public string AddToViewableList { set{_viewableFileTypes.Add(value.ToUpper());} }
			
			/// <summary>
			/// ArrayList.Remove drops only the first equal entry, compared as stored, so callers
			/// pass upper-case text.
			/// </summary>
			public object RemoveFromViewableList { set{_viewableFileTypes.Remove(value);} }

			public string OutputFolder{ get{return _outputFolder;} set{_outputFolder = value;} }
			/// <summary>
			/// Values at or above the cap become the cap: 12 becomes 9, while 5 stays 5.
			/// </summary>
			public int RecentFilesCount{ get{return _maxMRU;} set{_maxMRU = (value < MAX_RECENT_FILES) ? value : MAX_RECENT_FILES;} }
			public int MaxRecentFiles{ get{return MAX_RECENT_FILES;} set{MAX_RECENT_FILES = value;} }
			public int mruStyle{ get{return _mruStyle;} set{_mruStyle = value; useMRUStyle = true;} }
			public int mruFileNameTruncation{ get{return _mruFileNameTruncation;} set{_mruFileNameTruncation = value; useMRUFileNameTruncation = true;} }

			public bool useMRUStyle{ get{return _useMRUStyle;} set{_useMRUStyle = value;} }
			public bool useMRUFileNameTruncation{ get{return _useMRUFileNameTruncation;} set{_useMRUFileNameTruncation = value;} }

			public bool ConfirmFileDeletes{ get{return _confirmFileDeletes;} set{_confirmFileDeletes = value;} }
			public bool OldStyleExtract{ get{return _oldStyleExtract;} set{_oldStyleExtract = value;} }
			public bool DoNotPromptToSaveOnDirtyFile{ get{return _doNotPromptToSaveOnDirtyFile;} set{_doNotPromptToSaveOnDirtyFile = value;} }

			/// <summary>
			/// Resolves the settings file inside a fixed subfolder of ApplicationData and creates
			/// that folder when it is missing. If creation throws, it reports the error and places
			/// the file in the output folder instead.
			/// </summary>
			public string ConfigFile
			{
				get
				{
					if(_configFile != string.Empty)
						return _configFile;

					string configFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Fabrikam\\Zip2Go\\";
					if(!Directory.Exists(configFolder))
					{
						try
						{
							Directory.CreateDirectory(configFolder);
						}
						catch(Exception e)
						{
							string msg = Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER)	+ "\n\n"
								+ configFolder + "\n\n"
								+ e.Message
								+ "\n\n" 
								+ Resources.Load(ResID.IDS_ERROR_WILLUSEFOLDER) + "\n\n" 
								+ _outputFolder;

							Messages.MsgBox(msg, ResID.IDS_ERROR, MessageBoxIcon.Error);
							return System.IO.Path.Combine(_outputFolder, _configFileName);
						}
					}
					return System.IO.Path.Combine(configFolder, _configFileName);
				}
			}

		}
	}
}
