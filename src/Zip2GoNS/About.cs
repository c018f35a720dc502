using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Zip2Go.Common.Resources;
using System.Reflection;
using Zip2GoNS;

namespace Zip2GoNS
{
	public class About : System.Windows.Forms.Form
	{
		#region Designer code

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label labelZip2Go;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.Timer fadeTimer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList;
        private Label labelVersion;
        /// <summary>
        /// Current fade level, starting fully opaque and lowered by 0.05 on each timer tick.
        /// </summary>
        private float opacity = 1.0F;
        private string prvText;
        private Color prvColor = Color.Black; // original back color of the label
        private int clickState = -1;
        /// <summary>
        /// Last button handled: "L", "R" or "M"; other buttons reset clickState but leave this
        /// unchanged.
        /// </summary>
        private string lastEvent;
        private string _easterEggText = string.Empty;
        private Label labelVersionNumber;

        public About(string easterEggText)
		{
			InitializeComponent();
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            _easterEggText = easterEggText;
			this.Text = Resources.Load(ResID.IDS_TITLE_ABOUT) + " " + Resources.Load(ResID.IDS_NETHOOKNAME);
			labelZip2Go.Text = Resources.Load(ResID.IDS_NETHOOKDESC);
			labelCopyright.Text = MastercamSettings.MastercamCopyright;
            labelVersion.Text = MastercamSettings.MastercamVersion;
            Version assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            labelVersionNumber.Text = "v" + assemblyVersion.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.btnOK = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelZip2Go = new System.Windows.Forms.Label();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.fadeTimer = new System.Windows.Forms.Timer(this.components);
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelVersionNumber = new System.Windows.Forms.Label();
            this.SuspendLayout();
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
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Silver;
            this.imageList.Images.SetKeyName(0, "ok_24.bmp");
            // 
            // labelZip2Go
            // 
            resources.ApplyResources(this.labelZip2Go, "labelZip2Go");
            this.labelZip2Go.Name = "labelZip2Go";
            // 
            // labelCopyright
            // 
            resources.ApplyResources(this.labelCopyright, "labelCopyright");
            this.labelCopyright.Name = "labelCopyright";
            // 
            // fadeTimer
            // 
            this.fadeTimer.Tick += new System.EventHandler(this.fadeTimer_Tick);
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // labelVersionNumber
            // 
            resources.ApplyResources(this.labelVersionNumber, "labelVersionNumber");
            this.labelVersionNumber.Name = "labelVersionNumber";
            // 
            // About
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelVersionNumber);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labelCopyright);
            this.Controls.Add(this.labelZip2Go);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.DoubleClick += new System.EventHandler(this.About_DoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.About_MouseDown);
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

        #region EasterEgg
        // After a left, right, left click sequence, double clicking the form
        // shows the given text in place of the copyright; a middle click restores it.
        private void About_DoubleClick(object sender, EventArgs e)
        {
            // clickState is 3 only after left, right and left presses in that order.
            if (clickState == 3)
            {
                // The current text and colour are saved so that a middle click in state 3 can
                // restore them.
                prvText = labelCopyright.Text;
                prvColor = labelCopyright.BackColor;
                if (_easterEggText.Trim() != string.Empty)
                    labelCopyright.Text = _easterEggText;
            }
        }
        private void About_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // clickState values: -1 idle, 1 after left, 2 after left then right, 3 after left,
            // right, left. Further left presses, such as those of the double-click, keep state 3; a
            // left press in any other state resets it to -1; a right press outside state 1 leaves
            // clickState as it is.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    if (clickState < 0)
                    {
                        clickState = 1;
                    }
                    else if (clickState == 3 || ((lastEvent=="R") && (clickState == 2)))
                    {
                        clickState = 3;
                    }
                    else
                    {
                        clickState = -1;
                    }
                    lastEvent = "L";
                    break;
                case MouseButtons.Right:
                    if ((lastEvent == "L") && (clickState == 1))
                    {
                        clickState = 2;
                    }
                    lastEvent = "R";
                    break;
                case MouseButtons.Middle:
                    // Only state 3 restores the label; every middle press resets clickState.
                    if (clickState == 3)
                    { 
                        labelCopyright.Text = prvText;
                        labelCopyright.BackColor = prvColor;
                    }
                    clickState = -1;
                    lastEvent = "M";
                    break;
                default:
                    clickState = -1;
                    break;
            }
        }
        #endregion
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // With 100 ms ticks and 0.05 steps, the form reaches zero opacity after about 20
            // ticks, roughly two seconds.
            fadeTimer.Interval = 100;
            fadeTimer.Enabled = true;
        }

        private void fadeTimer_Tick(object sender, System.EventArgs e)
        {
            opacity -= 0.05F;
            Opacity = opacity;
            // Disposal waits until the value drops below zero, because float steps of 0.05 may not
            // land exactly on zero.
            if (opacity < 0)
            {
                fadeTimer.Enabled = false;
                this.Dispose();
            }
            Invalidate();
        }
    }
}
