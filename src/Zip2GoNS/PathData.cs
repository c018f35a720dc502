/*
 * Holds, in static fields, the folder paths and registry key names that the rest of the program
 * reads. Most of these are filled by InitializePathData. It asks the native CHook interface for
 * the registry key name and the main folder, then falls back to the registry and to standard OS
 * folders. Constants name the machine products and the host's subfolders. Every property has a
 * public setter, so any caller can replace a value after initialization.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using Mastercam.IO;

using Zip2Go.Common.Resources;
using Zip2GoNS;

namespace Zip2GoNS
{
    public static class PathData
    {
        /// <summary>
        /// These stay empty until InitializePathData assigns them.
        /// </summary>
        private static string _folderX = string.Empty;
        private static string _folderOutput = string.Empty;
        private static string _folderTemp = string.Empty;
        private static string _atpFolder = string.Empty;
        /// <summary>
        /// Starts as the MastercamSettings key; InitializePathData replaces it, possibly with an
        /// empty string.
        /// </summary>
        private static string _regKey = MastercamSettings.MastercamRegistryKey;
        private static string _AppRegistryKey = "Zip2Go";

        /// <summary>
        /// Used as the capacity of the buffers that the native calls fill.
        /// </summary>
        public const int MAX_PATH = 260;
        public const string EXE = ".EXE";
        public const string DLL = ".DLL";

        // Product names of the machine groups, upper case.
        public const string PT_MILL = "MILL";
        public const string PT_LATHE = "LATHE";
        public const string PT_ROUTER = "ROUTER";
        public const string PT_WIRE = "WIRE";
        public const string PT_MILLTURN = "MILL-TURN";
        public const string PT_ART = "ART";
        public const string PT_MCAMFORSW = "MCAMFORSW";

        // Folders of the host's installation.
        public const string RESOURCES = "RESOURCES";
        public const string CHOOKS = "CHOOKS";
        public const string CHOOKS_CD_COMPARE = "CHOOKS\\CD_COMPARE";
        public const string CHOOKS_ZIP2GO = "CHOOKS\\ZIP2GO";
        public const string CONFIG = "CONFIG";
        public const string HELP = "HELP";

        #region * properties *
        public static string AppRegistryKey
        {
            get { return _AppRegistryKey; }
        }
        
        public static string Xfolder
        {
            get { return _folderX; }
            set { _folderX = value; }
        }

        public static string OutputFolder
        {
            get { return _folderOutput; }
            set { _folderOutput = value; }
        }

        public static string TempFolder
        {
            get { return _folderTemp; }
            set { _folderTemp = value; }
        }

        public static string RegKey
        {
            get { return _regKey; }
            set { _regKey = value; }
        }

        public static string AtpFolder
        {
            get { return _atpFolder; }
            set { _atpFolder = value; }
        }
        #endregion

        /// <summary>
        /// RegKey must be set first because GetMainWelrivikDir falls back to it. The method returns
        /// false only when the main folder or the output folder is missing. TempFolder and
        /// AtpFolder are not checked.
        /// </summary>
        public static bool InitializePathData()
        {
            //---------------------------
            // Get needed registry keys
            //---------------------------
            RegKey = GetXRegKeyName();

            //---------------------------
            // Initialize 
            //---------------------------
            Xfolder = GetMainWelrivikDir();
            
            // Returns early when the main folder is missing, leaving TempFolder, OutputFolder and
            // AtpFolder unchanged.
            if (!Directory.Exists(Xfolder))
                return false;

            TempFolder = SettingsManager.TempDirectory;
            OutputFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

            // When the Documents folder is missing, the system temp path is used instead.
            if (!Directory.Exists(OutputFolder))
            {
                OutputFolder = Path.GetTempPath();
            }

            // This rechecks the fallback, so false means that neither folder exists.
            if (OutputFolder == string.Empty || !Directory.Exists(OutputFolder))
                return false;

            // The ATP path is built without checking whether it exists.
            AtpFolder = Path.Combine(SettingsManager.SharedDirectory, "ATP");

            return true;
        }

        /// <summary>
        /// Gets the File Version
        /// </summary>
        /// <param name="file">Location of file we want version of</param>
        /// <returns>File Version in string format</returns>
        private static string GetFileVersion(string file)
        {
            string strResult = null;

            try
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                strResult = fvi.FileMajorPart.ToString() + "." + fvi.FileMinorPart.ToString() + "." + fvi.FileBuildPart.ToString() + "." + fvi.FilePrivatePart.ToString();
            }
            catch (FileNotFoundException)
            {
                strResult = Resources.Load(ResID.IDS_ERROR_FILENOTFOUND);
            }
            catch
            {
                strResult = "0.0.0.0";
            }
            return strResult;
        }

        public static string GetMainWelrivikDir()
        {
            StringBuilder sb = new StringBuilder(MAX_PATH);
            try
            {
                CHook.GetMainWelrivikDir(sb);
            }
            catch (Exception ex)
            {
                // Shows the exception to the user and returns an empty string, which makes
                // InitializePathData fail its existence check.
                Messages.ExceptionMsgBox(string.Empty, ex);
                return string.Empty;
            }

            if (!Directory.Exists(sb.ToString()))
            {
                // When the native call gives a nonexistent folder, the Directory value under
                // RegKey in CurrentUser is used; without it the folder is empty.
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (regKey != null)
                    {
                        return regKey.GetValue("Directory", string.Empty).ToString();
                    }
                }
            }

            // Reached when the native folder exists, or when it does not and RegKey cannot be
            // opened; in that case the missing path is returned as is.
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same native fill-a-buffer pattern as GetMainWelrivikDir, but has no registry
        /// fallback.
        /// </summary>
        private static string GetCHookDir()
        {
            StringBuilder sb = new StringBuilder(MAX_PATH);
            try
            {
                CHook.GetCHookDir(sb);
            }
            catch (Exception ex)
            {
                Messages.ExceptionMsgBox(string.Empty, ex);
                return string.Empty;
            }
            return sb.ToString();
        }

        public static string GetXRegKeyName()
        {
            StringBuilder sb = new StringBuilder(MAX_PATH);
            string result = string.Empty;

            try
            {
                // Only a positive return from the native call counts as success; zero, a negative
                // value or an exception leaves the result empty.
                if (CHook.GetXRegKeyName(sb) > 0)
                {
                    result = sb.ToString();
                }
            }
            catch (Exception ex)
            {
                Messages.ExceptionMsgBox(string.Empty, ex);
            }

            return result;
        }
    }
}
