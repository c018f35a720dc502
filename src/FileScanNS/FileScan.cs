using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Zip2GoNS;
using Zip2Go.Common.Resources;

namespace FileScanNS
{
	/// <summary>
	/// Writes a plain-text report of the files under an install root, one section per folder. The
	/// report is opened in the constructor and closed when ScanFiles ends, so one instance gives
	/// one report.
	/// </summary>
	public class FileScan
	{
		/// <summary>
		/// Upper-case extensions, with the dot, that are left out of the report.
		/// </summary>
		private string[] excludeList = new string[]{".MCX", ".ZIP", ".Z2G", ".RAR"};
		private string[] folders = new string [] {"APPS", "RESOURCES", "CHOOKS", "CHOOKS\\CD_COMPARE", "CHOOKS\\ZIP2GO", "CONFIG", "HELP"};
		private string[] foldersCommon = new string [] {"ACADDATA", "ACISDATA", "CAT4DATA", "CAT5DATA", "EDGEDATA", "EDITORS\\MASTERCAM", "FZT", "PRM", "PROEDATA", "PSLDDATA", "RHINODATA", "STEPDATA", "SWORKSDATA"};
		private StreamWriter _sw;

		public FileScan(string reportFileName)
		{
			OpenFile(reportFileName);
		}

		public bool ScanFiles(string rootX)
		{
			// The report is closed on every way out.
			try
			{
				// No report file could be created.
				if(_sw == null)
					return false;

				// An empty or missing root falls back to C:\MCAMX\. False is returned only when that
				// folder is missing too.
				if(rootX == string.Empty || !Directory.Exists(rootX))
				{
					rootX = "C:\\MCAMX\\";
					if(!Directory.Exists(rootX))
						return false;
				}

				// Paths are built by concatenation, so the root must end in a backslash: "C:\MCAMX\" +
				// "APPS" + "\" gives "C:\MCAMX\APPS\".
				DoFileScan(rootX);

				//Scan most of the files..
				foreach(string s in folders)
				{
					_sw.WriteLine(); //Blank line.
					DoFileScan(rootX + s + "\\");
				}

				//Scan some of the Common files.
				foreach(string s in foldersCommon)
				{
					_sw.WriteLine(); //Blank line.
					DoFileScan(rootX + "COMMON\\" + s + "\\");
				}

				return true;
			}
			finally
			{
				CloseFile();
			}
		}


		private string OpenFile(string filename)
		{
			try
			{
				_sw = File.CreateText(filename);
				_sw.Write(Path.GetFileName(filename) + "   (" + DateTime.Now + ")");
				_sw.WriteLine();
			}
			catch (Exception e)
			{
				string msg = Resources.Load(ResID.IDS_ERROR_CREATING) + "\n" + filename;
				Messages.ExceptionMsgBox(msg, e);
				return string.Empty;
			}
			return filename;
		}


		private void CloseFile()
		{
			if(_sw != null)
				_sw.Close();
		}

		private string GetFileVersion(string file)
		{
			FileVersionInfo fvi;
			string ver;
			try
			{
				fvi = FileVersionInfo.GetVersionInfo(file);
				// Four parts from the version resource, e.g. 10.2.0.1. Any failure gives
				// "?.?.?.?".
				ver = fvi.FileMajorPart + "." + fvi.FileMinorPart + "." + fvi.FileBuildPart + "." + fvi.FilePrivatePart;
			}
			catch
			{
				ver = "?.?.?.?";
			}
			return ver;
		}

		//This does not recurse...does NOT list root folder!
		private void ListFolders(string rootFolder)
		{
			if(!Directory.Exists(rootFolder))
				return;
			string[] fs = Directory.GetDirectories(rootFolder);
			foreach(string s in fs)
				_sw.WriteLine(s);
		}

		public bool DoFileScan(string folder)
		{
			// A missing folder is skipped and writes no header.
			if(!Directory.Exists(folder))
				return false;

			string dash = string.Empty;
			// A folder of 14 characters, such as C:\MCAMX\APPS\, gets 14 dashes above and below.
			_sw.WriteLine(dash.PadRight(folder.Length, '-')); //write a line of dashes to the length of the folder name...
			_sw.WriteLine(folder);
			_sw.WriteLine(dash.PadRight(folder.Length, '-')); //write a line of dashes to the length of the folder name...

			bool bExcludeFile;
			string ext;

			//for file scan
			foreach(string s in Directory.GetFiles(folder, "*.*"))
			{
				bExcludeFile = true;
				// Compared upper-cased, so .zip and .ZIP are both left out. A file with no
				// extension gives an empty string and is listed.
				ext = Path.GetExtension(s).ToUpper();
				foreach(string x in excludeList)
				{
					if(ext == x)
					{
						bExcludeFile = false;
						break;
					}
				}

				if(bExcludeFile)
				{
					FileInfo fi = new FileInfo(s);
					_sw.Write(fi.Name);
					_sw.Write(" (");
					_sw.Write(fi.LastWriteTime.ToShortDateString());
					_sw.Write("  ");
					_sw.Write(fi.LastWriteTime.ToLongTimeString());
					_sw.Write(")");
					// Only executables and libraries get a bracketed version.
					if(ext == ".EXE" || ext == ".DLL")
					{
						_sw.Write(" [");
						_sw.Write(GetFileVersion(fi.FullName));
						_sw.Write("]");
					}
					_sw.WriteLine();
				}
			}
			return true;
		}
	}
}
