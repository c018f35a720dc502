/*
 * Builds the support text reports in PathData.TempFolder and returns each report's full path, or
 * an empty string when the report could not be produced. The system report writes a timestamped
 * header, then WMI topic data, then monitor details, then registry data, all through one shared
 * writer. The info report writes details from a Zip2GoData instance: the main executable's
 * version, units, configuration paths and every machine group with its operations. The file and
 * hardware-key reports hand the whole job to FileScan and HASPinfo. The constructor must finish
 * building the report file names before any Write method runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Zip2Go.Common.Resources;
using Zip2GoDataNS;

namespace Zip2GoNS
{
  public class FileReports
  {
    /// <summary>
    /// Wrapped around each base name by InitFileReportNames, so "SystemReport" becomes
    /// "Zip2Go_SystemReport.TXT".
    /// </summary>
    private const string FilePrefixZip2Go = "Zip2Go_";
    private const string FileSuffixTxt = ".TXT";

    /// <summary>
    /// WMI classes are queried in this order; each class that returns data is written as one block
    /// followed by a blank line.
    /// </summary>
    private readonly List<string> win32Topics = new List<string>()
    {
      "Win32_OperatingSystem",
      "Win32_ComputerSystem",
      "Win32_Processor",
      "Win32_VideoController",
      "Win32_LogicalDisk",
    };

    /// <summary>
    /// Base names only; the constructor rewrites them once to their final file names, so a second
    /// call to InitFileReportNames would add the prefix and suffix again.
    /// </summary>
    private string systemInfoFilename = "SystemReport";
    private string haspInfoFilename = "HASP";
    private string fileReportFilename = "FileReport";

    public FileReports()
    {
      InitFileReportNames();
    }

    /// <summary>
    /// The return value depends only on the registry step; a failure while writing the header shows
    /// a message box and the report still continues.
    /// </summary>
    public string WriteSystemReportFile()
    {
      bool success = false;
      string filename = Path.Combine(PathData.TempFolder, systemInfoFilename);
      // The writer is created outside the try, so an exception while creating the file reaches the
      // caller instead of the message box.
      using (StreamWriter writer = new StreamWriter(filename))
      {
        try
        {
          writer.Write(systemInfoFilename + "   (");
          writer.Write(DateTime.Now);
          writer.WriteLine(")");
          writer.WriteLine();
        }
        catch (Exception e)
        {
          Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), filename), e);
        }

        GetData_WMI(writer);

        // Monitor lines are separated with "\n" only, while the writer's own WriteLine calls use
        // the platform line ending.
        writer.Write(GetMonitorData());
        writer.WriteLine();
        writer.WriteLine();

        // The registry reader writes into the same open writer, so its output follows the monitor
        // block.
        GetRegistryNS.GetRegistry reg = new GetRegistryNS.GetRegistry(writer);
        success = reg.GetRegistryData();

        writer.Close();
      }

      return success == false ? string.Empty : filename;
    }

    /// <summary>
    /// The report is named after the MCX file without its extension, e.g. "part.mcx" gives
    /// "Zip2Go_(part).TXT". Any exception while writing shows a message box and returns an empty
    /// string; the using block still closes the file, so lines already written stay in it.
    /// </summary>
    public string WriteInfoFile(Zip2GoData data)
    {
      string path = Path.Combine(PathData.TempFolder, "Zip2Go_(" + Path.GetFileNameWithoutExtension(data.FileData.MCX) + ").TXT");

      try
      {
        using (StreamWriter sw = File.CreateText(path))
        {
          sw.WriteLine(Path.GetFileName(path));
          sw.WriteLine();
          sw.WriteLine(DateTime.Now);
          sw.WriteLine();

          // version
          string mainWelrivikDir = PathData.GetMainWelrivikDir();
          string[] versions = GetFileVersion(mainWelrivikDir + "Dorriria.exe").Split('.');

          int majorversion = 0;
          int minorversion = 0;
          int servicepack = 0;
          if (versions.Length > 0)
          {
            int val = 0;
            // File major numbers above 10 are shifted down, e.g. 12 becomes 3; 10 or below, or
            // text that does not parse, leaves the major number at 0.
            if (int.TryParse(versions[0], out val) && val > 10)
              majorversion = val - 10 + 1; // 11 - 10 = 1, etc
          }

          if (versions.Length > 1)
            int.TryParse(versions[1], out minorversion);
          if (versions.Length > 2)
            int.TryParse(versions[2], out servicepack);

          sw.Write(Resources.Load(ResID.IDS_X_VERSION));
          sw.Write(" ");

          // A shifted major number above 9 is written as one number plus 2007, e.g. file major 25
          // gives 16 and then 2023. Smaller values are written as separate major and minor labels,
          // and the service pack is written in both cases.
          if (majorversion > 9)
            sw.Write((majorversion + 2007).ToString(CultureInfo.InvariantCulture));
          else
          {
            sw.Write(Resources.Load(ResID.IDS_X_VERSION_MAJOR) + majorversion.ToString(CultureInfo.InvariantCulture));
            sw.Write(" ");
            sw.Write(Resources.Load(ResID.IDS_X_VERSION_MR) + minorversion.ToString(CultureInfo.InvariantCulture));
          }

          sw.Write(" ");
          sw.WriteLine(Resources.Load(ResID.IDS_X_VERSION_SP) + servicepack.ToString(CultureInfo.InvariantCulture));

          sw.WriteLine();

          sw.WriteLine(data.FileData.MCX, 1);
          sw.WriteLine();

          // The unit setting also decides which tool library path each machine group prints
          // further down.
          bool isMetric = CHook.IsFileMetric();
          sw.Write(Resources.Load(ResID.IDS_TXT_UNITS) + " ");

          if (isMetric)
            sw.WriteLine(Resources.Load(ResID.IDS_TXT_MM));
          else
            sw.WriteLine(Resources.Load(ResID.IDS_TXT_INCH));

          sw.WriteLine();
          sw.WriteLine(data.FileData.CFG);
          sw.WriteLine(data.FileData.FT);
          sw.WriteLine(data.FileData.WorkSpace);
          sw.WriteLine();

          if (data.MachineGroups != null)
          {
            for (int i = 0; i < data.MachineGroups.Length; ++i)
            {
              // Mill-Turn groups, matched without regard to case, skip the post, post executable,
              // CD, tool library and material library lines.
              bool isMT = string.Compare(data.MachineGroups[i].ProductName, PathData.PT_MILLTURN, StringComparison.OrdinalIgnoreCase) == 0;

              sw.WriteLine("----------------------");
              sw.WriteLine("[ " + GetTranslatedProductName(data.MachineGroups[i].ProductName) + " ]");
              sw.WriteLine(data.MachineGroups[i].GroupName);

              // "_blank_" marks a comment that is not set, so no line is written for it.
              if (data.MachineGroups[i].Comment != "_blank_")
                sw.WriteLine(data.MachineGroups[i].Comment);

              if (!isMT)
                sw.WriteLine(data.MachineGroups[i].PST);

              if (!isMT)
                sw.WriteLine(data.MachineGroups[i].PST_EXE + "  (v" + GetFileVersion(data.MachineGroups[i].PST_EXE) + ")");

              sw.WriteLine(data.MachineGroups[i].MD);

              if (!isMT)
                sw.WriteLine(data.MachineGroups[i].CD);

              if (!isMT)
              {
                if (isMetric)
                  sw.WriteLine(data.MachineGroups[i].ToolLib_MM);
                else
                  sw.WriteLine(data.MachineGroups[i].ToolLib_INCH);
              }

              // Wire groups skip the material library as well.
              if (!isMT && string.Compare(data.MachineGroups[i].ProductName, PathData.PT_WIRE, StringComparison.OrdinalIgnoreCase) != 0)
                sw.WriteLine(data.MachineGroups[i].MatLib);

              sw.WriteLine();

              // Walks the operations from index 0 to the upper bound; an empty array writes
              // nothing.
              for (int j = 0; j <= data.MachineGroups[i].Operations.GetUpperBound(0); j++)
              {
                sw.WriteLine(data.MachineGroups[i].Operations[j].GroupName);
                sw.Write(data.MachineGroups[i].Operations[j].Type);

                if (data.MachineGroups[i].Operations[j].Comment != "_blank_")
                  sw.Write(" - " + data.MachineGroups[i].Operations[j].Comment);

                sw.WriteLine();
                sw.WriteLine(data.MachineGroups[i].Operations[j].ToolPathName);
                sw.WriteLine();
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), path), e);
        return string.Empty;
      }

      return path;
    }

    /// <summary>
    /// FileScan opens and writes its header in its constructor, and ScanFiles closes the file on
    /// every way out, so each report needs a new FileScan.
    /// </summary>
    public string WriteFileReport()
    {
      string filename = Path.Combine(PathData.TempFolder, fileReportFilename);
      FileScan fileScan = new FileScan(filename);
      if (fileScan.ScanFiles(PathData.Xfolder) == false)
        return string.Empty;

      return filename;
    }

    /// <summary>
    /// HASPinfo creates and fills the whole file; only its success flag is checked here.
    /// </summary>
    public string WriteSimReport()
    {
      string filename = Path.Combine(PathData.TempFolder, haspInfoFilename);
      HASPinfoNS.HASPinfo hi = new HASPinfoNS.HASPinfo();
      if (hi.CreateHASPinfoReport(filename) == false)
        return string.Empty;

      return filename;
    }

    /// <summary>
    /// Starts with the heading text and adds four lines for each screen. Path.GetFileName strips
    /// the device prefix, e.g. "\\.\DISPLAY1" becomes "DISPLAY1".
    /// </summary>
    private string GetMonitorData()
    {
      string monitor_description = Resources.Load(ResID.IDS_TXT_MONITOR_DESCRIPTION);
      string monitor_primary = Resources.Load(ResID.IDS_TXT_MONITOR_PRIMARY);
      string monitor_width = Resources.Load(ResID.IDS_TXT_MONITOR_SCREEN_WIDTH);
      string monitor_height = Resources.Load(ResID.IDS_TXT_MONITOR_SCREEN_HEIGHT);

      StringBuilder monitorData = new StringBuilder(Resources.Load(ResID.IDS_TXT_MONITOR_DATA));

      foreach (Screen screen in Screen.AllScreens)
      {
        monitorData.AppendFormat("\n{0} {1}", monitor_description, Path.GetFileName(screen.DeviceName));
        monitorData.AppendFormat("\n{0} {1}", monitor_primary, screen.Primary);
        monitorData.AppendFormat("\n{0} {1}", monitor_width, screen.Bounds.Width);
        monitorData.AppendFormat("\n{0} {1}", monitor_height, screen.Bounds.Height);
      }

      return monitorData.ToString();
    }

    /// <summary>
    /// A topic that returns null is skipped entirely, including its blank separator line.
    /// </summary>
    private void GetData_WMI(StreamWriter sw)
    {
      WMIdata wmiData = new WMIdata();
      foreach (string sTopic in win32Topics)
      {
        List<string> strData = wmiData.GetFilteredTopicData(sTopic);
        if (strData != null)
        {
          foreach (string str in strData)
            sw.WriteLine(str);

          sw.WriteLine();
        }
      }
    }

    private string GetFileVersion(string file)
    {
      try
      {
        System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(file);
        return string.Format("{0}.{1}.{2}.{3}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
      }
      catch (FileNotFoundException)
      {
        return Resources.Load(ResID.IDS_ERROR_FILENOTFOUND);
      }
      catch
      {
        return "0.0.0.0"; // Version not found
      }
    }

    /// <summary>
    /// Upper-cases the name before matching it against the PathData product constants; any name
    /// that matches none of them gives the unknown-product text.
    /// </summary>
    private string GetTranslatedProductName(string name)
    {
      string str;

      switch (name.ToUpper())
      {
        case PathData.PT_MILL:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_MILL);
          break;
        case PathData.PT_LATHE:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_LATHE);
          break;
        case PathData.PT_ROUTER:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_ROUTER);
          break;
        case PathData.PT_WIRE:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_WIRE);
          break;
        case PathData.PT_MILLTURN:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_MILLTURN);
          break;
        case PathData.PT_ART:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_ART);
          break;
        case PathData.PT_MCAMFORSW:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_MCAMFORSW);
          break;
        default:
          str = Resources.Load(ResID.IDS_PRODUCT_TYPE_UNKNOWN);
          break;
      }
      return str;
    }

    /// <summary>
    /// Runs once from the constructor so that every Write method uses the final prefixed names.
    /// </summary>
    private void InitFileReportNames()
    {
      systemInfoFilename = FilePrefixZip2Go + systemInfoFilename + FileSuffixTxt;
      fileReportFilename = FilePrefixZip2Go + fileReportFilename + FileSuffixTxt;
      haspInfoFilename = FilePrefixZip2Go + haspInfoFilename + FileSuffixTxt;
    }
  }
}
