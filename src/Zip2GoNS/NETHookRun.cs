/*
 * Entry points the Mastercam host calls for the Zip2Go tool. Run shows the dialog, RunSilent
 * builds the report without showing it, and EditZipContentFileSilent passes a mode straight to the
 * form.
 */
using System;
using Mastercam.App;
using Mastercam.App.Types;

namespace Zip2GoNS {
	public class NETHookRun : NetHook3App {
		public override WelriVikReturn Run(int param) {
			try {
				frmZip2Go gui = new frmZip2Go();

				// The form opens a dropped file only when param equals its ID_MC_FILE_MRU_FILE1
				// value.
				gui.OpenDroppedFile = (param == gui.ID_MC_FILE_MRU_FILE1);
				if (gui.InitializeStartup()) {
					gui.ShowDialog();
					gui.Dispose();
					CHook.FreeResDLL();
				}
			}
			catch (Exception ex) {
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}

			// Errors in Run and RunSilent appear in a message box and still return NoErrors.
			return WelriVikReturn.NoErrors;
		}

		public WelriVikReturn RunSilent(int param) {
			try {
				frmZip2Go gui = new frmZip2Go();

				if (gui.InitializeStartup()) {
					gui.CreateReportZ2G();
				}
				CHook.FreeResDLL();
			}
			catch (Exception ex) {
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}

			return WelriVikReturn.NoErrors;
		}

		public WelriVikReturn EditZipContentFileSilent(int mode) {
			try {
				frmZip2Go gui = new frmZip2Go();

				gui.EditZipContentFileSilent(mode);
				CHook.FreeResDLL();
			}
			catch (Exception) {
				// Here a failure shows no message and returns ErrorOccurredOnRun.
				return WelriVikReturn.ErrorOccurredOnRun;
			}

			return WelriVikReturn.NoErrors;
		}
	}
}
