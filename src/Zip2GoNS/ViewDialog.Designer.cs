namespace Zip2GoNS {
	partial class ViewDialog {
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewDialog));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "ok_24.bmp");
			// 
			// richTextBox
			// 
			resources.ApplyResources(this.richTextBox, "richTextBox");
			this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ReadOnly = true;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.ImageList = this.imageList;
			this.btnOK.Name = "btnOK";
			this.btnOK.Tag = "FileViewerDailog_btnClose";
			this.btnOK.UseVisualStyleBackColor = false;
			this.btnOK.Click += new System.EventHandler(this.OkButtonClick);
			// 
			// ViewDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.richTextBox);
			this.KeyPreview = true;
			this.MinimizeBox = false;
			this.Name = "ViewDialog";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Tag = "FileViewerDailog";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ViewDialogKeyPress);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolTip toolTip;
		private FormPersistence formPersistence;
	}
}
