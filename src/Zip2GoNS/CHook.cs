/*
 * Declares the platform-invoke bindings through which the managed code asks the native Z2Gdata DLL
 * about the host application: its folders, resource file path, registry key name, units, version,
 * unsaved state and localized strings. It also adds an ErrorDLL helper that checks whether that
 * DLL and the Zip2GoRes resource DLL can be reached. The runtime loads a DllImport library only on
 * the first call into it, so a missing or incomplete DLL shows up as an exception at that call.
 * Check_Z2GdataDLL forces such a call and turns the exception into an error dialog. Functions that
 * return text write into a StringBuilder whose capacity the caller sets before the call.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;  //Required for use of StringBuilder methods
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Zip2GoNS
{
	/// <summary>
	/// Wrapper around the functions exported by the Z2Gdata DLL
	/// to access the host application.
	/// </summary>
	class CHook
	{
        #region DLL References
        /// <summary>
        /// Must be a compile-time constant because it is the DllImport attribute argument on every
        /// binding below; the name is resolved by the normal Windows DLL search when the first of
        /// those bindings is called.
        /// </summary>
        public const string CHookDLL = "Z2Gdata.DLL";
        public const string ResDLL = "Zip2GoRes.DLL";

        /// <summary>
        /// With CharSet.Auto each LPTStr string crosses as UTF-16 on Windows NT-based systems; the
        /// capacity of the fullPath StringBuilder is the size of the buffer the native side may
        /// fill, so it has to be set before the call.
        /// </summary>
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetFullPathFromTokenPath([In, MarshalAs(UnmanagedType.LPTStr)] string tokenPath,
                                                           [In, MarshalAs(UnmanagedType.LPTStr)] string token,
                                                           [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder fullPath);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetZip2GoData([In, MarshalAs(UnmanagedType.LPTStr)] string xmlFileName);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int GetMainWelrivikDir([Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder dir);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int GetCHookDir([Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder dir);

        /// <summary>
        /// Used by Check_Zip2GoResDLL(true), which judges success by File.Exists on the written
        /// path and ignores the returned int.
        /// </summary>
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int GetResourceFilePath([Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder filePath);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int GetXRegKeyName([Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder key);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern long GetHASPinfo([In, MarshalAs(UnmanagedType.LPTStr)] string xmlFileName);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int GetHASPnumber();
        
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void GetDialogHelp([In, MarshalAs(UnmanagedType.LPTStr)] string helpFileName, int hlpID);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void MailArchive([In, MarshalAs(UnmanagedType.LPTStr)] string helpFileName);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int IsMetricUnits();

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool InitDefaultResDLL();

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool InitResDLL([In, MarshalAs(UnmanagedType.LPTStr)] string dllName);
        
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void FreeResDLL();
        
        /// <summary>
        /// Writes the string for ResIDS into ResString and reports success through the bool; as
        /// with the other text outputs, the buffer capacity must be set beforehand.
        /// </summary>
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetResStr(int ResIDS, [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder ResString);

        /// <summary>
        /// Takes an HRESULT and fills the supplied StringBuilder, sized by the caller like the
        /// other text outputs.
        /// </summary>
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern int COM_ErrorMsg(int hResult, [Out, MarshalAs(UnmanagedType.LPTStr)] StringBuilder dir);

        /// <summary>
        /// Each out char is marshalled as a single byte (U1), so each version part arrives as a
        /// char in the 0-255 range.
        /// </summary>
        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool GetMastercamVersion([Out, MarshalAs(UnmanagedType.U1)] out char prodmajor,
                                                      [Out, MarshalAs(UnmanagedType.U1)] out char prodminor);

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern bool IsFileDirty();

        [DllImport(CHookDLL, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        public static extern void UpdateMastercamTitleBar();

        #endregion DLLReferences

        /// <summary>
        /// Is the current Mastercam file in Metric Or English Units
        /// </summary>
        /// <returns>true if metric units are being used</returns>
		public static bool IsFileMetric()
        {
            // IsMetricUnits() returns 0 if using English.
            return (IsMetricUnits() != 0);
        }
    }
    
    /// <summary>
    /// Class used to encapsulate error reporting for 
    /// loading the native dlls
    /// </summary>
	public class ErrorDLL
	{
        #region Constants
        
        /// <summary>
        /// Same DLL names as in CHook, kept here for the error texts; CHookDLL is the name shown
        /// when the probe fails.
        /// </summary>
        public const string CHookDLL  = "Z2Gdata.DLL";
        public const string ResDLL   = "Zip2GoRes.DLL";
        
        #endregion Constants

        #region Public Methods
        
        /// <summary>
        /// Verify existence of required Z2Gdata dll
        /// </summary>
        /// <returns>true if found</returns>
        public bool Check_Z2GdataDLL()
        {
            // Sized to PathData.MAX_PATH so the probe call has a buffer to write into; the content
            // is never read.
            StringBuilder cHookDir = new StringBuilder(PathData.MAX_PATH);
            try
            {
                // The returned value is ignored: the call exists only to make the runtime load
                // Z2Gdata.DLL and bind this entry point, which is when load or binding errors are
                // thrown.
                CHook.GetCHookDir(cHookDir);
                return true;
            }
            catch (DllNotFoundException NotFoundExcpt)
            {
                // If InnerException is null, the concatenation inserts nothing, so the text simply
                // ends with the newline.
                ReportFatalChookDllProblem(errType.DllNotFound, NotFoundExcpt.Message + "\n" + NotFoundExcpt.InnerException, CHookDLL);
            }
            catch (EntryPointNotFoundException EntryPointExcpt)
            {
                // Thrown when the DLL loads but does not export GetCHookDir.
                ReportFatalChookDllProblem(errType.EntryPointNotFound, EntryPointExcpt.Message + "\n" + EntryPointExcpt.InnerException, CHookDLL);
            }
            catch (Exception Excpt)
            {
                // The two specific exception types must be caught before Exception, or the
                // compiler rejects the later clauses as unreachable.
                ReportFatalChookDllProblem(errType.UnKnown, Excpt.Message + "\n" + Excpt.InnerException, CHookDLL);
            }
            // Reached only after one of the catch blocks has shown its dialog.
            return false;
        }

        /// <summary>
        /// Verify existence of required resource dll
        /// </summary>
        /// <param name="use_Z2GdataDLL">True = find resource DLL location from the Z2Gdata DLL
        /// False = find resource DLL location from registry folder location</param>
        /// <returns>full path to resource dll if found</returns>
        public string Check_Zip2GoResDLL(bool use_Z2GdataDLL)
        {
            // Stays empty on every failure path; the empty string is what the caller receives when
            // nothing is found.
            string ResDLLpath = string.Empty;
            bool resFound = false;

            // Load the resource DLL for language awareness
            if (use_Z2GdataDLL)
            {
                // Find resource DLL location from the Z2Gdata DLL
                StringBuilder resDir = new StringBuilder(PathData.MAX_PATH);
                try
                {
                    // Any exception here, including DllNotFoundException when the native DLL is
                    // missing, is swallowed by the bare catch and treated as not found, without
                    // the specific dialog Check_Z2GdataDLL would show.
                    CHook.GetResourceFilePath(resDir);
                    ResDLLpath = resDir.ToString();
                    // The path the native side reports is accepted only if a file really exists
                    // there.
                    resFound = File.Exists(ResDLLpath);
                }
                catch
                {
                    resFound = false;
                }
            }
            else
            {
                // Find resource DLL location from registry location
                using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(PathData.RegKey))
                {
                    // A missing key leaves resFound false and falls through to the error dialog.
                    if (reg != null)
                    {
                        // A missing Directory value gives the empty default, and Directory.Exists
                        // on an empty string is false, so that case also ends as not found.
                        ResDLLpath = reg.GetValue("Directory", string.Empty).ToString();
                        if (Directory.Exists(ResDLLpath))
                        {
                            // For example, a Directory value of C:\App becomes
                            // C:\App\Resources\Zip2GoRes.DLL after the two Combine calls.
                            ResDLLpath = Path.Combine(ResDLLpath, "Resources");
                            ResDLLpath = Path.Combine(ResDLLpath, ResDLL);
                            resFound = File.Exists(ResDLLpath);
                        }
                    }
                }
            }

            // Did we find it?
            if (!resFound)
            {
                // The dialog shows a fixed install-relative location, not ResDLLpath, which may be
                // empty at this point.
                ReportFatalChookDllProblem(errType.DllNotFound, "Required DLL NOT Found!", @"<welrivik# install folder>\Resources\Zip2GoRes.DLL");
            }

            if (!resFound)
                return string.Empty;
            else
                return ResDLLpath;
        }

        /// <summary>
        /// Report a fatal error when accessing a function entry point in a DLL.
        /// Types of errors encountered are "DLL not found", and "Function not found".
        /// </summary>
        /// <param name="err">type of error</param>
        /// <param name="errString">error message</param>
        /// <param name="dll">dll name</param>
        public void ReportFatalChookDllProblem(errType err, string errString, string dll)
        {
            // Only shows a modal message box and returns; nothing here ends the process, so the
            // caller decides whether to stop or continue.
            switch (err)
            {
                case errType.DllNotFound:
                    // "Required xxxx.dll Not found!"
                    MessageBox.Show("Required " + dll + " Not found!\n\n" +
                          errString, "FATAL ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                case errType.EntryPointNotFound:
                    // "Function entry point not found in xxxx.dll"
                    MessageBox.Show("Function entry point not found in " + dll + "\n\n" +
                          errString, "FATAL ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
                // Covers errType.UnKnown and any value cast outside the enum.
                default:
                    MessageBox.Show("Error - " + dll + "\n\n" +
                        errString, "FATAL ERROR!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }
        #endregion Methods

        #region Enumerations

        /// <summary>
        /// Explicit values 0 to 2; DllNotFound is also the default value of an uninitialized
        /// errType.
        /// </summary>
        public enum errType
        {
            DllNotFound = 0,
            EntryPointNotFound = 1,
            UnKnown = 2
        }

        #endregion Enumerations
	}
}
