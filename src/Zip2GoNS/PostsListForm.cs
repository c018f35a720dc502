/*
 * Modal list for picking one post name. The caller sets PostNames before showing the form, Load
 * binds that list to the list box, and PostName tracks the selection so it can be read after the
 * form closes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Zip2Go.Common.Resources;

namespace Zip2GoNS {
	public partial class PostsListForm : Form {
		public PostsListForm() {
			InitializeComponent();
		}

		public List<string> PostNames {get; set;}
		public string PostName {get; private set;}

		private void OkButtonClick(object sender, EventArgs e) {
			this.Close();
		}

		private void CancelButtonClick(object sender, EventArgs e) {
			this.Close();
		}

		private void ThisFormLoad(object sender, EventArgs e) {
			// Load UI Strings
			LoadUIStrings();

			listBoxPostsList.DataSource = PostNames;
		}

		private void PostsListBoxSelectedIndexChanged(object sender, EventArgs e) {
			// PostName becomes empty text when nothing is selected, and it stays null until the
			// selection first changes.
			PostName = (listBoxPostsList.SelectedItem != null) ? listBoxPostsList.SelectedItem.ToString() : string.Empty;
		}

		private void LoadUIStrings() {
			this.Text               = Resources.Load(ResID.IDS_TITLE_SELECT_POST_FORM);

			toolTip.SetToolTip(this.btnOK               , Resources.Load(ResID.IDS_TOOLTIP_BTN_OK));
			toolTip.SetToolTip(this.btnCancel           , Resources.Load(ResID.IDS_TOOLTIP_BTN_CANCEL));
		}
	}
}
