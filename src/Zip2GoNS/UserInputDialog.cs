/*
 * Small modal prompt for one line of text. GetString sets the caption and starting text, shows the
 * dialog, and returns the entry on OK or null on cancel, so callers can tell a cancel apart from
 * an empty answer.
 */
using System;
using System.Windows.Forms;

using Zip2Go.Common.Resources;

namespace Zip2GoNS {
	public partial class UserInputDialog : Form {
		#region Private Data

		private int  _helpID;

		#endregion
		#region Constructors

		public UserInputDialog() {
			InitializeComponent();

			// Set up Dialog size and position persistence through a registry key.
			formPersistence      = new FormPersistence(this, System.IO.Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);

			// This must follow InitializeComponent, which creates the buttons and tooltip that
			// LoadUIStrings assigns to.
			LoadUIStrings();
		}

		public UserInputDialog(int HelpID) {
			InitializeComponent();

			// Set up Dialog size and position persistence through a registry key.
			formPersistence      = new FormPersistence(this, System.IO.Path.Combine(PathData.GetXRegKeyName(), PathData.AppRegistryKey), true);
			// Kept for the help request; the parameterless constructor leaves it at 0.
			_helpID              = HelpID;

			LoadUIStrings();
		}

		#endregion
		#region Public Methods

		public string GetString(string caption) {
		   // The box starts empty, so pressing OK at once returns "" rather than null.
		   return GetString(caption, "");
		}

		public string GetString(string caption, string defValue) {
			Text = caption;
			txtUser.Text = defValue;
			// Selecting the default text lets typing replace it at once.
			txtUser.SelectAll();

			return (ShowDialog() == DialogResult.OK) ? txtUser.Text : null;
		}

		#endregion
		#region Event Handling

		private void OkButtonClick(object sender, EventArgs e) {
			// Setting DialogResult to OK is what makes GetString return the typed text instead of
			// null.
			DialogResult = DialogResult.OK;
			Hide();
		}

		private void CancelButtonClick(object sender, EventArgs e) {
			DialogResult = DialogResult.Cancel;
			Hide();
		}

		private void HelpButtonClick(object sender, EventArgs e) {
			CHook.GetDialogHelp(System.IO.Path.Combine(MastercamSettings.HelpFilePath, MastercamSettings.MastercamHelpFile), _helpID);
		}

		#endregion
		#region Support Methods

		//Loads the user interface strings from the Resource file.
		private void LoadUIStrings() {
			toolTip.SetToolTip(this.btnOK               , Resources.Load(ResID.IDS_TOOLTIP_BTN_OK));
			toolTip.SetToolTip(this.btnCancel           , Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
		}

		#endregion
	}
}
