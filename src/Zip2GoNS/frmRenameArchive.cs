/*
 * Modal dialog that shows an archive's current file name, lets the user type a new one, and
 * renames the file through ShellFileOperation when OK is pressed. The typed name is placed in the
 * old file's folder and given a recognized archive extension if needed. An existing file with that
 * name is deleted after the user agrees. newFilename starts as the original path and changes only
 * after a successful rename, so GetNewName returns the old path after Cancel or a failed attempt.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zip2Go.Common.Resources;
using ShellLib;

namespace Zip2GoNS
{
    /// <summary>
    /// Input dialog to ask for the new name of an archive,
    /// which will be passed to the shell.
    /// </summary>
    public class frmRenameArchive : Form
    {
        #region Private Variables and Fields
        
        private System.ComponentModel.IContainer components;
        private ImageList imageList;

        private Button btnCancel;
        private Button btnOK;
        private TextBox tbNewFileName;
        private Label labelFrom;
        private Label labelTo;
        private Label labelOriginalFileName;
        private FormPersistence formPersistence;
        private ToolTip toolTip;
        private Panel panel;
        private string oldFilename = String.Empty;
        private string newFilename = String.Empty;

        #endregion Private Variables and Fields

        #region Constructor
        
        public frmRenameArchive(string filename)
        {
            
            InitializeComponent();
            // Path.Combine is used here only to join the registry key segments with a backslash.
            this.formPersistence = new FormPersistence(this,
                System.IO.Path.Combine( PathData.GetXRegKeyName(),
                                        PathData.AppRegistryKey), true);

            // Must follow InitializeComponent, because it writes to the controls created there and
            // replaces their designer texts and tooltips with localized strings.
            this.LoadUIStrings();
            this.oldFilename = filename;
            this.newFilename = filename;
            this.labelOriginalFileName.Text = System.IO.Path.GetFileName(filename);
        }
        
        #endregion Constructor

        #region Public Functions
        
        public string GetNewName()
        {
            return this.newFilename;
        }

        #endregion Public Functions

        #region Private Functions
        
        private void LoadUIStrings()
        {
            this.Text = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_RENAME_DIALOG_TITLE);
            this.labelFrom.Text = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_RENAME_DIALOG_FROM);
            this.labelTo.Text = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_RENAME_DIALOG_TO);
            this.toolTip.SetToolTip(btnOK, Resources.Load(Zip2Go.Common.Resources.ResID.IDS_TOOLTIP_BTN_OK));
            this.toolTip.SetToolTip(btnCancel, Resources.Load(Zip2Go.Common.Resources.ResID.IDS_TOOLTIP_BTN_CANCEL));
        }

        /// <summary>
        /// OK Button was clicked
        /// </summary>
        void OkButtonClick(object sender, EventArgs e)
        {
            string newPath;
            
            //Get the combined path, and get the new filename's extension
            newPath = Path.Combine( Path.GetDirectoryName( this.oldFilename ) ?? string.Empty, this.tbNewFileName.Text );
            // Examples with an old path C:\A\old.z2g: typing new gives C:\A\new.z2g, new.zip stays
            // C:\A\new.zip, and new.txt becomes C:\A\new.txt.ZIP; a rooted typed path replaces the
            // folder, since Path.Combine returns it unchanged.
            string newPathExt = Path.GetExtension(newPath);
            if (string.IsNullOrWhiteSpace(newPathExt))
            {
                //If the new filename path has no extension, then take the old extension.
                newPath += Path.GetExtension(this.oldFilename);
            }
            else if (string.Compare(newPathExt, ".ZIP", StringComparison.OrdinalIgnoreCase) != 0 &&
                     string.Compare(newPathExt, ".Z2G", StringComparison.OrdinalIgnoreCase) != 0 &&
                     string.Compare(newPathExt, ".WELRIVIK-CONTENT", StringComparison.OrdinalIgnoreCase) != 0)
            {
                //There is an extension, but not one we recognize, so just add the ZIP extension.
                newPath = newPath + ".ZIP";
            }

            bool ok2Rename = true;
            //If there is another file with the new filename, ask to overwrite....
            //The archive's own name, in any case, is no other file.
            if (File.Exists(newPath) && string.Compare(Path.GetFullPath(newPath), Path.GetFullPath(this.oldFilename), StringComparison.OrdinalIgnoreCase) != 0)
            {
                string msg1 = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_MSG_FILE_EXISTS);
                string msg2 = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_MSG_OVERWRITE_FILE);
                ok2Rename = (MessageBox.Show(msg1 + "\n\n" + newPath, msg2, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
                
                if (ok2Rename)
                {
                    try
                    {
                        //Delete the current file
                        File.Delete(newPath);
                    }
                    catch (Exception)
                    {
                        string msg = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_FILE_OVERWRITE_FAILED);
                        MessageBox.Show(newPath, msg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ok2Rename = false;
                    }
                }
            }

            if (ok2Rename)
            {
                //The destination file does not exist, or it does and it is ok to overwrite it...
                ShellFileOperation fileOper = new ShellFileOperation();
                // newPath is passed by reference, so the name stored on success is whatever value
                // the call leaves in it.
                if (fileOper.FileOper(this.oldFilename, ref newPath, this.Handle, "RENAME"))
                {
                    this.newFilename = newPath;
                    // Setting DialogResult to OK is what tells the caller to read GetNewName;
                    // btnOK has no DialogResult of its own, so the form stays open until this
                    // point.
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // On failure the dialog stays open, letting the user try another name.
                    string msg = Resources.Load(Zip2Go.Common.Resources.ResID.IDS_FILE_RENAME_FAILED);
                    MessageBox.Show(newPath, msg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Cancel Button was clicked
        /// </summary>
        void CancelButtonClick(object sender, EventArgs e)
        {
            // btnCancel's designer DialogResult is Cancel, so the caller sees Cancel and
            // newFilename still holds the original path.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRenameArchive));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tbNewFileName = new System.Windows.Forms.TextBox();
            this.labelFrom = new System.Windows.Forms.Label();
            this.labelTo = new System.Windows.Forms.Label();
            this.labelOriginalFileName = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel = new System.Windows.Forms.Panel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Silver;
            this.imageList.Images.SetKeyName(0, "ok_24.bmp");
            this.imageList.Images.SetKeyName(1, "cancel_24.bmp");
            this.imageList.Images.SetKeyName(2, "help_24.bmp");
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImageList = this.imageList;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Tag = "UserInputDialog_btnCancel";
            this.toolTip.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.ImageList = this.imageList;
            this.btnOK.Name = "btnOK";
            this.btnOK.Tag = "UserInputDialog_btnOK";
            this.toolTip.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // tbNewFileName
            // 
            resources.ApplyResources(this.tbNewFileName, "tbNewFileName");
            this.tbNewFileName.Name = "tbNewFileName";
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.Name = "labelFrom";
            // 
            // labelTo
            // 
            resources.ApplyResources(this.labelTo, "labelTo");
            this.labelTo.Name = "labelTo";
            // 
            // labelOriginalFileName
            // 
            resources.ApplyResources(this.labelOriginalFileName, "labelOriginalFileName");
            this.labelOriginalFileName.Name = "labelOriginalFileName";
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.Add(this.btnOK);
            this.panel.Controls.Add(this.btnCancel);
            this.panel.Controls.Add(this.labelOriginalFileName);
            this.panel.Controls.Add(this.labelTo);
            this.panel.Controls.Add(this.labelFrom);
            this.panel.Controls.Add(this.tbNewFileName);
            this.panel.Name = "panel";
            // 
            // frmRenameArchive
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRenameArchive";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    
        #endregion Private Functions
    }
}
