/*
 * Read-only text viewer. SetContent fills the rich text box, and both the OK button and Escape
 * hide the form rather than closing it, so the same instance stays available to show again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zip2Go.Common.Resources;

namespace Zip2GoNS {
	public partial class ViewDialog : Form {
		#region Constructors

		public ViewDialog() {
			InitializeComponent();

			// Set up Dialog size and position persistence through a registry key.
			formPersistence      = new FormPersistence(this, System.IO.Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);

			LoadUIStrings();
		}

		#endregion
		#region Public Methods

		public void SetContent(string text) {
			this.richTextBox.Text = text;
		}

		#endregion
		#region Support Methods

		//Loads the user interface strings from the Resource file.
		private void LoadUIStrings() {
			toolTip.SetToolTip(this.btnOK               , Resources.Load(ResID.IDS_TOOLTIP_BTN_OK));
		}

		#endregion
		#region Event Handling

		private void OkButtonClick(object sender, EventArgs e) {
			Hide();
		}

		private void ViewDialogKeyPress(object sender, KeyPressEventArgs e) {
			// Escape works even while the text box has focus, because the form sets KeyPreview and
			// sees key presses first.
			if (e.KeyChar == (char)Keys.Escape)
				Hide();
		}

		private void Panel1Paint(object sender, PaintEventArgs e) {
			base.OnPaint(e);

			Rectangle rect = e.ClipRectangle;

			// Keeps the clip rectangle's position and width but only its top 3 pixels, giving a
			// thin dark gray strip.
			rect.Height = 3;
			e.Graphics.FillRectangle(Brushes.DarkGray, rect);
		}

		#endregion
	}
}
