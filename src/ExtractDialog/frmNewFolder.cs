/*
 * Shows a small dialog that asks for a new folder name beneath a given parent folder and checks it
 * for characters not allowed in file names. The constructor builds the controls, attaches window
 * persistence under the application's registry path, loads captions from resources and widens the
 * form to fit the parent path. The OK button's DialogResult is None, so clicking it runs
 * OkButtonClick, and only a name that passes CheckPathData sets DialogResult to OK and closes the
 * modal form. Callers read NewFolderName after ShowDialog returns OK; Cancel or Escape leaves it
 * empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.IO;
using Zip2GoNS;
using Zip2Go.Common.Resources;

namespace ExtractDialog
{
    public class frmNewFolder : Form
    {
        private readonly int frmHeight;
        /// <summary>
        /// Holds the accepted name. It is cleared at the start of every OK click, so after a
        /// rejected attempt it stays empty.
        /// </summary>
        private string newFolderName = string.Empty;

        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private Label labelCurrentFolder;
        private TextBox textBoxNewFolder;
        private Label labelNewFolderName;
        private Label labelCurrentFolderPath;
        private ImageList imageList;
        private FormPersistence formPersistence;
        private ToolTip toolTip;
        private Panel panel;

        public frmNewFolder(string parentFolder)
        {
            InitializeComponent();

            formPersistence = new FormPersistence(this, Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);
            LoadUIStrings();

            labelCurrentFolderPath.Text = parentFolder;

            var textBoxWidth = textBoxNewFolder.Width;
            var pathWidth = StringSize(parentFolder);
            // Fits the form to the wider of the text box and the measured parent path, plus 50
            // pixels. For example, a 200-pixel box and a 340-pixel path give a width of 390.
            Width = textBoxWidth > pathWidth ? textBoxWidth + 50 : pathWidth + 50;

            frmHeight = Height;

            labelCurrentFolderPath.Text = parentFolder;
            textBoxNewFolder.Focus();
        }

        public string NewFolderName
        {
            get { return newFolderName.Trim(); }
        }

        private void LoadUIStrings()
        {
            Text = Resources.Load(ResID.IDS_NEW_FOLDER_DIALOG_TITLE);
            labelCurrentFolder.Text = Resources.Load(ResID.IDS_CURRENT_FOLDER);
            labelNewFolderName.Text = Resources.Load(ResID.IDS_NEW_FOLDER);

            toolTip.SetToolTip(buttonOK, Resources.Load(ResID.IDS_TOOLTIP_BTN_OK));
            toolTip.SetToolTip(buttonCancel, Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
        }

        private int StringSize(string str)
        {
            return TextRenderer.MeasureText(str, Font).Width;
        }

        private void NewFolderFormResize(object sender, EventArgs e)
        {

        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            newFolderName = string.Empty;

            var folder = textBoxNewFolder.Text.Trim();

            var bRetVal = CheckPathData(folder);

            if (bRetVal)
            {
                // Only a valid name closes the dialog; after a rejected one it stays open.
                newFolderName = folder;
                DialogResult = DialogResult.OK;
            }
            else
            {
                // The rejected input is selected so the next keystroke replaces it.
                textBoxNewFolder.Focus();
                textBoxNewFolder.SelectAll();
                return;
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        private bool CheckPathData(string newFolder)
        {
            var isValid = true;

            // Path illegal chars
            var illegalChars = Path.GetInvalidFileNameChars();

            // Only characters invalid in a file name are rejected, and these include the path
            // separators, so a nested path is refused. An empty or all-space entry passes this
            // check.
            if (newFolder.IndexOfAny(illegalChars) >= 0)
            {
                SystemSounds.Beep.Play();

                Messages.MsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_INVALIDCHARSINPATH), newFolder),
                                ResID.IDS_ERROR, MessageBoxIcon.Hand);

                isValid = false;
            }

            return isValid;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(frmNewFolder));
            buttonCancel = new Button();
            imageList = new ImageList(components);
            buttonOK = new Button();
            labelCurrentFolder = new Label();
            textBoxNewFolder = new TextBox();
            labelNewFolderName = new Label();
            labelCurrentFolderPath = new Label();
            toolTip = new ToolTip(components);
            panel = new Panel();
            panel.SuspendLayout();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.ImageList = imageList;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(CancelButtonClick);
            // 
            // imageList
            // 
            imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            imageList.TransparentColor = Color.Silver;
            imageList.Images.SetKeyName(0, "ok_24.bmp");
            imageList.Images.SetKeyName(1, "cancel_24.bmp");
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.DialogResult = DialogResult.None;
            buttonOK.ImageList = imageList;
            buttonOK.Name = "buttonOK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += new EventHandler(OkButtonClick);
            // 
            // labelCurrentFolder
            // 
            resources.ApplyResources(labelCurrentFolder, "labelCurrentFolder");
            labelCurrentFolder.Name = "labelCurrentFolder";
            // 
            // textBoxNewFolder
            // 
            resources.ApplyResources(textBoxNewFolder, "textBoxNewFolder");
            textBoxNewFolder.Name = "textBoxNewFolder";
            // 
            // labelNewFolderName
            // 
            resources.ApplyResources(labelNewFolderName, "labelNewFolderName");
            labelNewFolderName.Name = "labelNewFolderName";
            // 
            // labelCurrentFolderPath
            // 
            resources.ApplyResources(labelCurrentFolderPath, "labelCurrentFolderPath");
            labelCurrentFolderPath.AutoEllipsis = true;
            labelCurrentFolderPath.Name = "labelCurrentFolderPath";
            // 
            // panel
            // 
            resources.ApplyResources(panel, "panel");
            panel.Controls.Add(buttonOK);
            panel.Controls.Add(buttonCancel);
            panel.Controls.Add(labelCurrentFolder);
            panel.Controls.Add(labelCurrentFolderPath);
            panel.Controls.Add(labelNewFolderName);
            panel.Controls.Add(textBoxNewFolder);
            panel.Name = "panel";
            // 
            // frmNewFolder
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(panel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmNewFolder";
            ShowIcon = false;
            Resize += NewFolderFormResize;
            panel.ResumeLayout(false);
            panel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
