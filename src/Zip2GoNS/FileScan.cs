/*
 * Writes a text listing of the files found in a fixed set of folders under a root folder. The
 * constructor creates the report and writes its header. ScanFiles then lists the root folder, the
 * subfolders in folders and the subfolders under COMMON, and closes the writer when it returns, so
 * each instance supports one scan. Only the files directly in each folder are listed, each with
 * its last write time, plus a file version for executables and DLLs. Files with an extension in
 * excludeList are left out.
 */
using System;
using System.Diagnostics;
using System.IO;
using Zip2Go.Common.Resources;

namespace Zip2GoNS
{
  public class FileScan
  {
    private StreamWriter sw;

    /// <summary>
    /// Compared with the upper-cased extension, so matching ignores case.
    /// </summary>
    private readonly string[] excludeList = { ".MCX", ".ZIP", ".Z2G", ".RAR", ".WELRIVIK-CONTENT" };

    // X2
    private readonly string[] folders = {
      "APPS",
      PathData.RESOURCES,
      PathData.CHOOKS,
      PathData.CHOOKS_CD_COMPARE,
      PathData.CHOOKS_ZIP2GO,
      PathData.CONFIG,
      PathData.HELP,
    };

    private readonly string[] foldersCommon = {
      "ACADDATA",
      "ACISDATA",
      "CAT4DATA",
      "CAT5DATA",
      "EDGEDATA",
      "EDITORS\\DORRIRIA",
      "FZT",
      "PRM",
      "PROEDATA",
      "PSLDDATA",
      "RHINODATA",
      "STEPDATA",
      "SWORKSDATA", //SolidWorks
    };

    public FileScan(string reportFileName)
    {
      // If the file cannot be created, the writer stays null and ScanFiles returns false.
      OpenFile(reportFileName);
    }
    
    /// <summary>
    /// rootX must end in a backslash because folder names are appended directly, e.g. "C:\\MCAMX\\"
    /// + "APPS" + "\\". Returns false when the report file was not opened or when the fallback root
    /// does not exist either.
    /// </summary>
    public bool ScanFiles(string rootX)
    {
      // If folder's not found, then it's an X1 installation
      if (rootX == string.Empty || !Directory.Exists(rootX))
        rootX = "C:\\MCAMX\\";

      // The writer is closed on every way out.
      try
      {
        if (sw == null || !Directory.Exists(rootX))
          return (false);

        // X1
        DoFileScan(rootX);

        // X2
        foreach (string folder in folders)
        {
          sw.WriteLine();
          // A folder that does not exist is skipped by DoFileScan, but the blank line before it is
          // still written.
          DoFileScan(rootX + folder + "\\");
        }

        // X2 Common
        foreach (string folder in foldersCommon)
        {
          sw.WriteLine();
          DoFileScan(rootX + "COMMON\\" + folder + "\\");
        }

        return (true);
      }
      finally
      {
        CloseFile();
      }
    }

    /// <summary>
    /// Needs the writer opened by the constructor. The folder path is framed by dash lines of the
    /// same length, e.g. "C:\\MCAMX\\APPS\\" has 14 characters and gets 14 dashes.
    /// </summary>
    public bool DoFileScan(string folder)
    {
      if (!Directory.Exists(folder))
        return (false);

      string dash = string.Empty;

      sw.WriteLine(dash.PadRight(folder.Length, '-'));
      sw.WriteLine(folder);
      sw.WriteLine(dash.PadRight(folder.Length, '-'));
      foreach (string filename in Directory.GetFiles(folder, "*.*"))
      {
        bool pass = true;

        string extension = Path.GetExtension(filename);
        // A file with no extension has an empty extension rather than null, so it is still listed.
        if (extension != null)
        {
          string ext = extension.ToUpper();

          foreach (string txt in excludeList)
          {
            if (ext == txt)
            {
              pass = false;
              break;
            }
          }

          if (pass)
          {
            FileInfo fi = new FileInfo(filename);
            sw.Write(fi.Name);
            sw.Write(" (");
            sw.Write(fi.LastWriteTime.ToShortDateString());
            sw.Write("  ");
            sw.Write(fi.LastWriteTime.ToLongTimeString());
            sw.Write(")");

            // Only files whose upper-cased extension equals the EXE or DLL constant get a
            // bracketed version.
            if (ext == PathData.EXE || ext == PathData.DLL)
            {
              sw.Write(" [");
              sw.Write(GetFileVersion(fi.FullName));
              sw.Write("]");
            }

            sw.WriteLine();
          }
        }
      }

      return (true);
    }
    
    private string OpenFile(string filename)
    {
      try
      {
        sw = File.CreateText(filename);
        sw.Write(Path.GetFileName(filename) + "   (" + DateTime.Now.ToString() + ")");
        sw.WriteLine();
      }
      catch (Exception e)
      {
        Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), filename), e);
        return string.Empty;
      }

      return filename;
    }

    /// <summary>
    /// Safe to call when the file never opened, because the writer is then still null.
    /// </summary>
    private void CloseFile()
    {
      if (sw != null)
        sw.Close();
    }

    /// <summary>
    /// Any failure to read version data gives "?.?.?.?" instead of an exception.
    /// </summary>
    private string GetFileVersion(string file)
    {
      try
      {
        FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
        return info.FileMajorPart + "." + info.FileMinorPart + "." + info.FileBuildPart + "." + info.FilePrivatePart;
      }
      catch (Exception)
      {
        return "?.?.?.?"; // Version not found
      }
    }

    /// <summary>
    /// Writes the full path of each immediate subfolder, one per line, to the open writer; it does
    /// not recurse.
    /// </summary>
    private void ListFolders(string rootFolder)
    {
      if (!Directory.Exists(rootFolder))
        return;

      foreach (string folder in Directory.GetDirectories(rootFolder))
      {
        sw.WriteLine(folder);
      }
    }
  }
}
