/*
 * Shows a modal extract-options dialog and gathers the user's choices into a FormData object,
 * which the caller reads through the public formData field. The constructor fills the folder combo
 * box from a recent-folder list in the current user's registry. It also picks the default files
 * option from the selected count and restores three check box states. After that, control events
 * write each change into formData as it happens. The folder can come from the explorer tree
 * callback, from typing in the combo box, or from creating a new subfolder. Only when OK passes
 * validation are the folder and check box states written back to the registry before the dialog
 * closes with DialogResult.OK.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using Zip2Go;
using Zip2Go.Common;
using Zip2Go.Common.Resources;
using FolderBrowser;
using InteropDLL;
using Zip2GoNS;
using Microsoft.Win32;

namespace ExtractDialog
{
	public class frmExtractDialog : System.Windows.Forms.Form
	{
		private const int IDD_DialogExtractHelp = 4005;
		private const string _dialogHelpFile = "MCZipToGo.CHM";

		private const string _AppRegistryKey = "Zip2Go";

		/// <summary>
		/// Holds the folder currently shown. The tree callback, the combo box Leave handler and
		/// new-folder creation all update it, and it is the parent used for new folders.
		/// </summary>
		private string m_SelectedFolder	= string.Empty;

		#region Registry
		/// <summary>
		/// Check box states are stored under this key. Recent folders are stored in its "Recent
		/// Folder List" subkey as values named Path1, Path2 and so on.
		/// </summary>
		private string registryKeyName					= PathData.RegKey + "\\" + _AppRegistryKey;
		private string registryKeyNameMRUSettings = PathData.RegKey + "\\" + _AppRegistryKey + "\\" + "Recent Folder List";
		/// <summary>
		/// Upper bound on recent-folder entries: loading reads Path1 to Path10, and saving keeps
		/// the new path plus at most nine older ones.
		/// </summary>
		private int maxEntries		= 10;
		#endregion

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
  private System.Windows.Forms.ImageList imageList_16x16;
  private FormPersistence formPersistence;
  public ExtractDialog.FormData			formData;

	/// <summary>
	/// Recent folders as read from the registry, in Path1-first order; it is only used to seed the
	/// combo box items.
	/// </summary>
	private System.Collections.ArrayList	PathList;

		public delegate void DelegateMethod(string path);

		public frmExtractDialog(string InitialPath, string zipFileName, int selectedCount)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			formPersistence = new FormPersistence(this, Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);

			LoadUIStrings(zipFileName);
			// formData must exist before any radio button or check box is set below, because their
			// CheckedChanged handlers write into it.
			formData = new FormData();
			IntializeComboBox(InitialPath);

			m_SelectedFolder			= InitialPath;
			formData.ExtractToPath	= m_SelectedFolder;

			// With nothing selected, the Selected option cannot apply, so it is disabled and
			// AllFiles becomes the default.
			if(selectedCount > 0)
			{
				radioButton1.Checked = true;
				formData.FilesOption = (int)ExtractOption.Selected;
			}
			else
			{
				radioButton1.Enabled = false;
				radioButton2.Checked = true;
				formData.FilesOption = (int)ExtractOption.AllFiles;
			}
			// Restoring the check boxes fires checkBox_CheckedChanged, which copies each restored
			// state into formData. A box that stays unchecked fires nothing, which matches
			// formData's default of false.
			ReadSettingsFromRegistry(RegistryKeyName);

			// register for selection changed event
			explorerTreeView.RegisterCallback(new ExplorerTreeView.SelectionChangedEventDelegate (SelectionChanged));

		}

		private void LoadUIStrings(string zipFileName)
		{
			string str = Resources.Load(ResID.IDS_EXTRACT_DIALOG_TITLE);
			// The title is the resource text, with " - " and the archive name appended only when a
			// non-empty name is given.
			if(zipFileName != string.Empty)
			{
				str += " - ";
				str += zipFileName;
			}
			Text = str;

			buttonOK.Text			= Resources.Load(ResID.IDS_EXTRACT_BUTTON_EXTRACT);
			labelExtractTo.Text	= Resources.Load(ResID.IDS_EXTRACT_TO);

			groupBox.Text		= Resources.Load(ResID.IDS_FILES_GROUP);
			radioButton1.Text = Resources.Load(ResID.IDS_FILES_OPTION1);
			radioButton2.Text = Resources.Load(ResID.IDS_FILES_OPTION2);
			radioButton3.Text = Resources.Load(ResID.IDS_FILES_OPTION3);

			checkBox1.Text = Resources.Load(ResID.IDS_CHECKBOX_OPTION1);
			checkBox2.Text = Resources.Load(ResID.IDS_CHECKBOX_OPTION2);
			checkBox3.Text = Resources.Load(ResID.IDS_CHECKBOX_OPTION3);

			// Tool Tips
			toolTipExtractDialog.SetToolTip(buttonCancel, Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
			toolTipExtractDialog.SetToolTip(buttonHelp, Resources.Load(ResID.IDS_TOOLTIP_BTN_HELP));

		}
		private void IntializeComboBox(string IntitalPath)
		{
			PathList = new System.Collections.ArrayList(MaxEntries);
			LoadFolderMRUFromRegistry(ref PathList);

			foreach(string s in PathList)
				comboBoxFolder.Items.Add(s);

			// An explicit start path wins. Otherwise the most recent folder (item 0, read from
			// Path1) is shown, and with an empty list the text stays blank.
			if(IntitalPath != string.Empty)
			{
				comboBoxFolder.Text = IntitalPath;
			}
			else
			{
				if(comboBoxFolder.Items.Count > 0)
					comboBoxFolder.Text = comboBoxFolder.Items[0].ToString();
			}
		}

		// Assumes this is called in main UI thread
		private void SelectionChanged( string path )
		{
			// Keeps the field, the combo text and formData in step, so that OK validates the
			// folder the tree shows.
			m_SelectedFolder	= path;
			comboBoxFolder.Text = m_SelectedFolder; 
			formData.ExtractToPath= m_SelectedFolder; 
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// A filter option with a blank or whitespace-only mask is refused with a warning, and
			// the dialog stays open.
			if(radioButton3.Checked && textBoxFilesSpec.Text.Trim() == string.Empty)
          {
              Messages.MsgBox(ResID.IDS_NO_FILE_MASK, ResID.IDS_WARNING, MessageBoxIcon.Warning);
              return;
          }

			// If the path holds invalid characters, CheckPathData has already shown the error, so
			// the dialog stays open and nothing is saved.
			if(CheckPathData(formData.ExtractToPath))
			{
				// The recent-folder list and the check box settings are saved only on a successful
				// OK; Cancel leaves the registry unchanged.
				SaveFolderMRUToRegistry(formData.ExtractToPath);
				SaveSettingsToRegistry(RegistryKeyName);
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// buttonCancel also has DialogResult.Cancel set in the designer and is the form's
			// CancelButton, so Escape closes the dialog the same way.
			Close();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			// The help file path is built as <Xfolder>\HELP\MCZipToGo.CHM and passed with the
			// dialog's help id.
			string helpFile = Path.Combine(PathData.Xfolder, "HELP");
			helpFile = Path.Combine(helpFile, _dialogHelpFile);
	
			CHook.GetDialogHelp(helpFile, IDD_DialogExtractHelp);
		}

		private void labelExtractTo_Enter(object sender, System.EventArgs e)
		{
			// defocus comboBoxFolder
			textBoxFilesSpec.Focus();
		}

		private bool CreateNewFolder(string NewFolder)
		{
			bool success = false;
			// Character validation runs first, so a bad name produces the invalid-path message
			// rather than an exception.
			if(!CheckPathData(NewFolder))
				return(success);
			// Any failure, including access denied, is reported together with the folder path and
			// becomes a false return. CreateDirectory does not fail when the folder already
			// exists.
			try
			{
				Directory.CreateDirectory(NewFolder);
				success = true;
			}
			catch (UnauthorizedAccessException e)
			{
				Messages.ExceptionMsgBox(Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER) + "\n\n" + NewFolder, e);
			}
			catch (Exception e)
			{
				Messages.ExceptionMsgBox(Resources.Load(ResID.IDS_ERROR_CREATINGFOLDER) + "\n\n" + NewFolder, e);
			}

			return(success);
		}

		private void buttonNewFolder_Click(object sender, System.EventArgs e)
		{
			frmNewFolder newFolderForm = new frmNewFolder(m_SelectedFolder);
			if(newFolderForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// A confirmed but empty name does nothing. Otherwise the folder is created as a
				// child of m_SelectedFolder; for example, C:\Out plus "Data" gives C:\Out\Data.
				if(newFolderForm.NewFolderName == string.Empty)
					return;

				string NewFolder = Path.Combine(m_SelectedFolder, newFolderForm.NewFolderName);
				if(CreateNewFolder(NewFolder))
				{
					SelectionChanged(NewFolder);
					formData.ExtractToPath = NewFolder;
					// Marks that the extract target was created by this dialog.
					formData.IsNewFolder = true;
				}
			}
		}

     #region FilesOption
     private void radioButton_CheckedChanged(object sender, System.EventArgs e)
     {
       // One handler serves all three buttons and maps them by the sender's control name, so
       // renaming a button in the designer changes the mapping. It does not test Checked, so it
       // also runs for the button being unchecked.
       Control c = (Control)sender;
       switch(c.Name)
       {
         case "radioButton1":
           formData.FilesOption = (int)ExtractOption.Selected;
				break;
         case "radioButton2":
           formData.FilesOption = (int)ExtractOption.AllFiles;
           break;
         case "radioButton3":
           formData.FilesOption = (int)ExtractOption.FilterFiles;
           break;
       }
     }
     #endregion
     
     #region CheckBox
		 private void checkBox_CheckedChanged(object sender, System.EventArgs e)
     {
       // Check boxes 1 and 2 also clear the file mask. The TextChanged event this raises changes
       // nothing, because the text is then empty.
       Control c = (Control)sender;
       switch(c.Name)
       {
         case "checkBox1":
           formData.OverwriteFiles = checkBox1.Checked;
			textBoxFilesSpec.Text	= string.Empty;
			break;
         case "checkBox2":
           formData.SkipOlderFiles = checkBox2.Checked;
			textBoxFilesSpec.Text	= string.Empty;
           break;
         case "checkBox3":
           formData.UseFolderNames = checkBox3.Checked;
           break;
       }
     }

		 private void textBoxFilesSpec_TextChanged(object sender, System.EventArgs e)
     {
			 // Typing any non-blank mask forces check box 3 on, which in turn sets UseFolderNames
			 // through checkBox_CheckedChanged.
			 if(textBoxFilesSpec.Text.Trim() != string.Empty)
				 checkBox3.Checked = true;
		 }
		 private void textBoxFilesSpec_Leave(object sender, System.EventArgs e)
     {
			 // FileSpec is refreshed only when the text box loses focus, with surrounding spaces
			 // trimmed.
			 formData.FileSpec = textBoxFilesSpec.Text.Trim();
     }

     #endregion
     
     #region Path
     private void comboBoxFolder_Leave(object sender, System.EventArgs e)
     {
       // A typed path reaches formData only on Leave, trimmed, and is not checked for invalid
       // characters until OK or New Folder.
       formData.ExtractToPath = comboBoxFolder.Text.Trim();
       m_SelectedFolder = formData.ExtractToPath;
     }

		public bool CheckPathData(string NewFolder)
		{
			bool ok	= true;

			// Rejects any character in Path.GetInvalidPathChars plus the wildcards ? and *; for
			// example, "C:\Out\*.txt" fails on '*'. On failure it beeps, shows the message with
			// the path, and returns false.
			char[] InvalidPathChars		= Path.GetInvalidPathChars();
			char[] InvalidFilenameChars	= {'?','*'};
			if( (NewFolder.IndexOfAny(InvalidPathChars) >= 0) || (NewFolder.IndexOfAny(InvalidFilenameChars) >= 0))
			{
				System.Media.SystemSounds.Beep.Play();
				string msg = Resources.Load(ResID.IDS_ERROR_INVALIDCHARSINPATH) + "\n\n" + NewFolder;
				Messages.MsgBox(msg, ResID.IDS_ERROR, MessageBoxIcon.Error);
				ok = false;
           }

		   return ok;
		}
    #endregion


     #region Registry

		#region Variables
		public string RegistryKeyName
		{
			get { return this.registryKeyName; }
		}

		public string RegistryKeyNameMRUSettings
		{
			get { return this.registryKeyNameMRUSettings; }
		}

		/// <summary>
		/// The default span is the whole combo list, from 0 to NumEntries.
		/// </summary>
		public virtual int StartIndex
		{
			get 
			{ 
				// every class can have its own in case of grandfathering
				// but default is the beginning of the list			
				return 0;
			}
		}
		public virtual int EndIndex
		{
				 // every class can have its own in case of grandfathering
				 // but default is the end of the list
			get { return NumEntries; }
		}


		public virtual int MaxEntries
		{
			get { return this.maxEntries; }
		}

		// The count of the combo box list.
		public int NumEntries
		{
			// Counts every combo item, including any item blanked by FilterDuplicates.
			get 
			{
				return(comboBoxFolder.Items.Count);
			}
		}
		#endregion
       
		#region MRU
		public void LoadFolderMRUFromRegistry(ref System.Collections.ArrayList PathList)
		{
			if(registryKeyNameMRUSettings == null)
				return;

			// Reads Path1 through Path10 in order and skips missing values, so any gaps close up.
			// A missing key leaves the list empty.
			RegistryKey rk = Registry.CurrentUser.OpenSubKey(registryKeyNameMRUSettings) ;	
			if(rk != null)
			{
				string s;
				for(int i = 1; i <= this.maxEntries; i++)
				{
					s = (string) rk.GetValue("Path" + i.ToString());
					if(s != null)
						PathList.Add(s);
				}
				rk.Close();
			}
		}

		#endregion

		#region Settings
		private void ReadSettingsFromRegistry(string keyName)
		{
			if(keyName == null)
				return;

			RegistryKey rk = Registry.CurrentUser.OpenSubKey(keyName);

			if(rk != null)
			{
				string Val = string.Empty;
				
				// Only the string "1" checks a box; a missing value reads as null and leaves the
				// box unchecked.
				Val = (string)rk.GetValue("CheckBox1") ;
				checkBox1.Checked = Val == "1" ? true : false;
           
				Val = (string)rk.GetValue("CheckBox2") ;
				checkBox2.Checked = Val == "1" ? true : false;
           
				Val = (string)rk.GetValue("CheckBox3") ;
				checkBox3.Checked = Val == "1" ? true : false;
           
				rk.Close();
			}
		}

		private void SaveSettingsToRegistry(string keyName)
		{
			if(keyName == null)
				return;

			// CreateSubKey opens the key or creates it, so the first save also creates the key.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(keyName);
			if(rk != null)
			{
				// Values are stored as "1" and "0" strings to match what ReadSettingsFromRegistry
				// compares against.
				rk.SetValue("CheckBox1", checkBox1.Checked ? "1" : "0");
				rk.SetValue("CheckBox2", checkBox2.Checked ? "1" : "0");
				rk.SetValue("CheckBox3", checkBox3.Checked ? "1" : "0");
              
				rk.Close();
			}
		}

		#endregion

		#region MRU

		private bool FilterDuplicates(string newEntry)
		{
			bool isDuplicate					= false;

			// The comparison ignores case. The first matching item is blanked rather than removed,
			// so combo indexes stay fixed and the save loop skips the blank text.
			for(int ix = 0; ix < comboBoxFolder.Items.Count; ix++)
			{																    	
				string comboBoxEntry	= comboBoxFolder.Items[ix].ToString();

				if(comboBoxEntry.Equals(newEntry,StringComparison.InvariantCultureIgnoreCase) == true)
				{
					isDuplicate = true;
					comboBoxFolder.Items[ix] = string.Empty;
					break;
				}

			}


			return(isDuplicate);
		}

		private void SaveFolderMRUToRegistry(string path)
		{
			if(registryKeyNameMRUSettings == null)
				return;

			RegistryKey rk = Registry.CurrentUser.CreateSubKey(registryKeyNameMRUSettings);
			if(rk != null)
			{
            // Put path at start of list.
				FilterDuplicates(path);

				int ii		= 0;
				// The number of older entries copied is capped at MaxEntries - 1, so they fit in
				// ten slots together with the new path in Path1. Example: with items A, B, C and
				// new path P, unique is 3, giving Path1=P, Path2=A, Path3=B, Path4=C, and then
				// Path5 to Path10 are deleted.
				int unique = comboBoxFolder.Items.Count >= MaxEntries ? MaxEntries - 1 : comboBoxFolder.Items.Count ;
				int j		= 0;
				int i		= 1;
				rk.SetValue("Path" + i.ToString(), path); 
				
				for(i = 2; ii < unique; i++, ii++)
				{
					if(comboBoxFolder.Items[j].ToString() != string.Empty)
						rk.SetValue("Path" + i.ToString(), comboBoxFolder.Items[j++]);
				}

				// Clears slots left over from a longer earlier list. The false argument stops
				// DeleteValue from throwing for values that do not exist.
				for(; i <= MaxEntries; i++)
				{
					rk.DeleteValue("Path" + i.ToString(), false);
				}

				rk.Close();
			}
		}        
        #endregion

        #endregion
   
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmExtractDialog));
			FolderBrowser.ShellItem shellItem1 = new FolderBrowser.ShellItem();
			this.panelTop = new System.Windows.Forms.Panel();
			this.buttonNewFolder = new System.Windows.Forms.Button();
			this.comboBoxFolder = new System.Windows.Forms.ComboBox();
			this.labelExtractTo = new System.Windows.Forms.Label();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.textBoxFilesSpec = new System.Windows.Forms.TextBox();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panelMiddle = new System.Windows.Forms.Panel();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.explorerTreeView = new FolderBrowser.ExplorerTreeView();
			this.toolTipExtractDialog = new System.Windows.Forms.ToolTip(this.components);
			this.imageList_16x16 = new System.Windows.Forms.ImageList(this.components);
			this.panelTop.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.groupBox.SuspendLayout();
			this.panelMiddle.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.buttonNewFolder);
			this.panelTop.Controls.Add(this.comboBoxFolder);
			this.panelTop.Controls.Add(this.labelExtractTo);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// buttonNewFolder
			// 
			resources.ApplyResources(this.buttonNewFolder, "buttonNewFolder");
			this.buttonNewFolder.ImageList = this.imageList;
			this.buttonNewFolder.Name = "buttonNewFolder";
			this.toolTipExtractDialog.SetToolTip(this.buttonNewFolder, resources.GetString("buttonNewFolder.ToolTip"));
			this.buttonNewFolder.UseVisualStyleBackColor = true;
			this.buttonNewFolder.Click += new System.EventHandler(this.buttonNewFolder_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Silver;
			this.imageList.Images.SetKeyName(0, "NewFolder.bmp");
			// 
			// comboBoxFolder
			// 
			resources.ApplyResources(this.comboBoxFolder, "comboBoxFolder");
			this.comboBoxFolder.FormattingEnabled = true;
			this.comboBoxFolder.Name = "comboBoxFolder";
			this.comboBoxFolder.Leave += new System.EventHandler(this.comboBoxFolder_Leave);
			// 
			// labelExtractTo
			// 
			resources.ApplyResources(this.labelExtractTo, "labelExtractTo");
			this.labelExtractTo.Name = "labelExtractTo";
			this.labelExtractTo.Enter += new System.EventHandler(this.labelExtractTo_Enter);
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.buttonHelp);
			this.panelBottom.Controls.Add(this.checkBox3);
			this.panelBottom.Controls.Add(this.checkBox2);
			this.panelBottom.Controls.Add(this.checkBox1);
			this.panelBottom.Controls.Add(this.groupBox);
			this.panelBottom.Controls.Add(this.buttonCancel);
			this.panelBottom.Controls.Add(this.buttonOK);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.ImageList = this.imageList_16x16;
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// checkBox3
			// 
			resources.ApplyResources(this.checkBox3, "checkBox3");
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.UseVisualStyleBackColor = true;
			this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBox2
			// 
			resources.ApplyResources(this.checkBox2, "checkBox2");
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.UseVisualStyleBackColor = true;
			this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// checkBox1
			// 
			resources.ApplyResources(this.checkBox1, "checkBox1");
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.UseVisualStyleBackColor = true;
			this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// groupBox
			// 
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Controls.Add(this.textBoxFilesSpec);
			this.groupBox.Controls.Add(this.radioButton3);
			this.groupBox.Controls.Add(this.radioButton2);
			this.groupBox.Controls.Add(this.radioButton1);
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// textBoxFilesSpec
			// 
			resources.ApplyResources(this.textBoxFilesSpec, "textBoxFilesSpec");
			this.textBoxFilesSpec.Name = "textBoxFilesSpec";
			this.textBoxFilesSpec.Leave += new System.EventHandler(this.textBoxFilesSpec_Leave);
			this.textBoxFilesSpec.TextChanged += new System.EventHandler(this.textBoxFilesSpec_TextChanged);
			// 
			// radioButton3
			// 
			resources.ApplyResources(this.radioButton3, "radioButton3");
			this.radioButton3.Name = "radioButton3";
			this.radioButton3.TabStop = true;
			this.radioButton3.UseVisualStyleBackColor = true;
			this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButton2
			// 
			resources.ApplyResources(this.radioButton2, "radioButton2");
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.TabStop = true;
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButton1
			// 
			resources.ApplyResources(this.radioButton1, "radioButton1");
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.TabStop = true;
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ImageList = this.imageList_16x16;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelLeft
			// 
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			// 
			// panelMiddle
			// 
			this.panelMiddle.Controls.Add(this.explorerTreeView);
			resources.ApplyResources(this.panelMiddle, "panelMiddle");
			this.panelMiddle.Name = "panelMiddle";
			// 
			// explorerTreeView
			// 
			resources.ApplyResources(this.explorerTreeView, "explorerTreeView");
			this.explorerTreeView.Name = "explorerTreeView";
			shellItem1.DisplayName = "Desktop";
			shellItem1.HasSubFolder = true;
			shellItem1.IconIndex = 8;
			shellItem1.IsFolder = true;
			shellItem1.Path = "C:\\Documents and Settings\\user\\Desktop";
			this.explorerTreeView.TheRootShellItem = shellItem1;
			// 
			// imageList_16x16
			// 
			this.imageList_16x16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_16x16.ImageStream")));
			this.imageList_16x16.TransparentColor = System.Drawing.Color.Silver;
			this.imageList_16x16.Images.SetKeyName(0, "cancel_16.bmp");
			this.imageList_16x16.Images.SetKeyName(1, "help_16.bmp");
			// 
			// frmExtractDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.panelMiddle);
			this.Controls.Add(this.panelLeft);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelTop);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExtractDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.panelMiddle.ResumeLayout(false);
			this.ResumeLayout(false);
        }
		#endregion
	}

	#region FormData
	/// <summary>
	/// A plain property bag for the dialog's results. The form updates it from control events, but
	/// the typed folder and the file mask are stored only when their controls lose focus.
	/// </summary>
	public class FormData
	{
		private string		m_ExtractToPath;
		private bool		m_OverwriteFiles;
		private bool		m_SkipOlderFiles;
		private bool		m_UseFolderNames;
		/// <summary>
		/// Holds an ExtractOption value cast to int.
		/// </summary>
		private int		m_FilesOption;
		private string		m_FileSpec;
		private bool		m_IsNewFolder;

		public string ExtractToPath
		{
			get	{ return m_ExtractToPath; }
			set	{ m_ExtractToPath = value; }
		}
		public bool OverwriteFiles
		{
			get	{ return m_OverwriteFiles; }
			set	{ m_OverwriteFiles = value; }
		}
		public bool SkipOlderFiles
		{
			get	{ return m_SkipOlderFiles; }
			set	{ m_SkipOlderFiles = value; }
		}
		public bool UseFolderNames
		{
			get	{ return m_UseFolderNames; }
			set	{ m_UseFolderNames = value; }
		}
		public int FilesOption
		{
			get	{ return m_FilesOption; }
			set	{ m_FilesOption = value; }
		}
		public string FileSpec
		{
			get	{ return m_FileSpec; }
			set	{ m_FileSpec = value; }
		}
		public bool IsNewFolder
		{
			get	{ return m_IsNewFolder; }
			set	{ m_IsNewFolder = value; }
		}
	}

	#endregion
}
