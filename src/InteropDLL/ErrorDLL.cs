/*
 * Checks that the two native DLLs the application depends on can be found, and reports problems in
 * a message box. Check_Z2GdataDLL probes the data DLL by calling into it. Check_Zip2GoResDLL
 * searches several folders for the resource DLL and returns its full path, or an empty string if
 * it is not found. Both report failures through ReportFatalChookDllProblem, which only shows the
 * message and leaves further action to the caller.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Management;
using Microsoft.Win32;
using Zip2GoNS;

namespace InteropDLL
{
	public class ErrorDLL
	{
		public const string		CHookDLL					= "Z2Gdata.DLL";
		public const string		ResDLL					= "Zip2GoRes.DLL";

		public ErrorDLL()
		{

		}

		public bool Check_Z2GdataDLL()
		{
			// Check that DLL can load.
			StringBuilder  CHookDir	= new StringBuilder(Zip2GoNS.PathData.MAX_PATH);
			// The GetCHookDir call serves as a load probe, and returning from it means the DLL and
			// entry point were usable. Each exception type selects its own message, after which
			// the method returns false.
			try
			{
				CHook.GetCHookDir(CHookDir);
				return true;
			}
			catch(System.DllNotFoundException ex)
			{
				ReportFatalChookDllProblem(errType.DllNotFound, ex.Message + "\n"+ ex.InnerException, CHookDLL);
			}
			catch (System.EntryPointNotFoundException epe)
			{
				ReportFatalChookDllProblem(errType.EntryPointNotFound, epe.Message +"\n"+ epe.InnerException, CHookDLL);
			}
			catch(System.Exception ex)
			{
				ReportFatalChookDllProblem(errType.UnKnown, ex.Message +"\n"+ ex.InnerException, CHookDLL);
			}
			return false;
		}

		public string Check_Zip2GoResDLL(bool use_Z2GdataDLL)
		{
			string dir = string.Empty;
			bool found = false;

			// Search order: <Xfolder>\Resources first, then MCAMX3\Resources on the drive root of
			// the current directory (D:\work gives D:\MCAMX3\Resources), then the CHook directory
			// itself, where any exception is swallowed.
			if(use_Z2GdataDLL)
			{
				if(Directory.Exists(PathData.Xfolder))
				{
					dir = Path.Combine(PathData.Xfolder, "Resources");
					found = File.Exists(Path.Combine(dir, ResDLL));
				}
				if(!found)
				{
					dir = Path.Combine(Path.GetPathRoot(Environment.CurrentDirectory), "MCAMX3\\Resources");
					found = File.Exists(Path.Combine(dir, ResDLL));
				}
				if(!found)
				{
					// try the CHook directory
					StringBuilder  CHookDir	= new StringBuilder(Zip2GoNS.PathData.MAX_PATH);
					try
					{
						CHook.GetCHookDir(CHookDir);
						if(Directory.Exists(CHookDir.ToString()))
						{
							dir = CHookDir.ToString();
							found = File.Exists(Path.Combine(dir, ResDLL));
						}
					}
					catch
					{
						found = false;
					}
				}
			}
			else
			{
				// else use the registry
				using(RegistryKey rk = Registry.CurrentUser.OpenSubKey(PathData.RegKey))
				{
					if(rk != null)
					{
						// A missing Directory value yields an empty string. Directory.Exists
						// rejects that, so the DLL counts as not found.
						dir = rk.GetValue("Directory", string.Empty).ToString();

						if(Directory.Exists(dir))
						{
							dir = Path.Combine(dir, "Resources");
							found = File.Exists(Path.Combine(dir, ResDLL));
						}
					}
				}
			}

			// When the DLL is not found, the fatal message is shown and an empty string is
			// returned; otherwise the method returns the full DLL path.
			if(!found)
				ReportFatalChookDllProblem(errType.DllNotFound, "Required DLL NOT Found!", @"<X install folder>\Resources\Zip2GoRes.DLL");

			if(!found)
				return string.Empty;

			return Path.Combine(dir, ResDLL);
		}

		public enum errType
		{
			DllNotFound = 0,
			EntryPointNotFound = 1,
			UnKnown = 2
		}

		public void ReportFatalChookDllProblem(errType err, string errString, string dll)
		{
			switch (err)
			{
				case errType.DllNotFound:
					MessageBox.Show("Required " + dll + " Not found!\n\n" + errString, 
												"FATAL ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				case errType.EntryPointNotFound:
					MessageBox.Show("Function entry point not found in " + dll + "\n\n" + errString, 
												"FATAL ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				default:
					MessageBox.Show("Error - " + dll + "\n\n" + errString, 
												"FATAL ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
			}
		}

	}
}
