/*
 * Writes registry keys into a plain-text report. Each key gets its full name, then its string,
 * DWORD and binary values, then a blank line, and the dump can recurse depth-first into every
 * subkey. All output goes through the shared sw writer, so every dump call needs a writer supplied
 * by a constructor first. The two GetRegistryDataValue methods are separate single-value reads
 * that return an empty string when the key or value is missing.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Zip2GoNS;
using Zip2Go.Common.Resources;

namespace GetRegistryNS
{
    /// <summary>
    /// Dumps registry keys and values into a text report. The StreamWriter constructor writes into
    /// the caller's writer with no header. The parameterless one, or a report file that cannot be
    /// created, leaves sw null, so the dump methods return false.
    /// </summary>
    internal class GetRegistry
    {
        /// <summary>
        /// This instance owns the writer only when one of the file-name constructors opened it.
        /// </summary>
        private StreamWriter sw;

        private readonly string fileName = string.Empty;

        public GetRegistry()
        {

        }

        public GetRegistry(string fileName)
        {
            this.fileName = fileName;

            if (OpenStreamWriter(false))
            {
                WriteHeader();
            }
        }

        public GetRegistry(string fileName, bool append)
        {
            this.fileName = fileName;

            // Appending skips the header, so a report already begun continues without a second
            // title line.
            if (OpenStreamWriter(append) && !append)
            {
                WriteHeader();
            }
        }

        public GetRegistry(StreamWriter sw)
        {
            this.sw = sw;
        }

        /// <summary>
        /// The second key is read only if the first exists and is written. The first is dumped
        /// alone, the second with all its subkeys. A report file this instance opened is then
        /// complete and is closed.
        /// </summary>
        public bool GetRegistryData()
        {
            // Zip2Go
            var bRetVal = GetRegistryDataHKCU(@"Software\QuameFen", false);

            if (bRetVal)
            {
                // Dorriria
                bRetVal = GetRegistryDataHKCU(PathData.RegKey, true);
            }

            // A writer passed in by the caller is left open; only one opened from fileName is
            // closed here.
            if (fileName != string.Empty)
            {
                CloseFile();
            }

            return bRetVal;
        }

        public bool GetRegistryDataHKCU(string regKeyName, bool getSubKeys)
        {
            return GetRegKeyData(Registry.CurrentUser, regKeyName, getSubKeys);
        }

        public bool GetRegistryDataHKLM(string regKeyName, bool getSubKeys)
        {
            return GetRegKeyData(Registry.LocalMachine, regKeyName, getSubKeys);
        }

        public string GetRegistryDataValueHKLM(string regKeyName, string valueName)
        {
            using (var rkeyRead = Registry.LocalMachine.OpenSubKey(regKeyName))
            {
                if (rkeyRead == null)
                {
                    return string.Empty;
                }

                var rkeyObj = rkeyRead.GetValue(valueName);

                // Non-string values come back through ToString, so a binary value yields its type
                // name, not its bytes.
                return rkeyObj == null ? string.Empty : rkeyObj.ToString();
            }
        }

        public string GetRegistryDataValueHKCU(string regKeyName, string valueName)
        {
            using (var rkeyRead = Registry.CurrentUser.OpenSubKey(regKeyName))
            {
                if (rkeyRead == null)
                {
                    return string.Empty;
                }

                var rkeyObj = rkeyRead.GetValue(valueName);

                return rkeyObj == null ? string.Empty : rkeyObj.ToString();
            }
        }

        private void WriteHeader()
        {
            sw.Write(Path.GetFileName(fileName));
            sw.Write("   (" + DateTime.Now.ToString() + ")");
            sw.WriteLine();
        }

        private void CloseFile()
        {
            if (sw != null)
            {
                sw.Close();
            }
        }

        private bool OpenStreamWriter(bool append)
        {
            try
            {
                if (append)
                {
                    sw = new StreamWriter(fileName, true);
                }
                else
                {
                    // CreateText replaces an existing file of the same name.
                    sw = File.CreateText(fileName);
                }
            }
            catch (Exception ex)
            {
                // The error is shown to the user and sw keeps its previous value, so later dumps
                // fail if that value was null.
                Messages.ExceptionMsgBox(string.Format(Resources.Load(ResID.IDS_ERROR_CREATING), fileName), ex);
                return false;
            }

            return true;
        }

        private bool GetRegKeyData(RegistryKey hive, string targetName, bool getSubKeys)
        {
            // OpenSubKey returns null for a missing key, which GetRegKeys turns into false. The
            // key is opened read-only and disposed after the dump.
            using (var rkey = hive.OpenSubKey(targetName))
            {
                return GetRegKeys(rkey, getSubKeys);
            }
        }

        private bool PrintValues(RegistryKey rkey)
        {
            var v = rkey.GetValueNames();

            if (v.Length != 0)
            {
                for (int i = 0; i < v.Length; i++)
                {
                    var typ = rkey.GetValue(v[i]).GetType().ToString();

                    // Only strings, 32-bit values and byte arrays are written. Other kinds, such
                    // as multi-string and 64-bit values, are skipped silently.
                    switch (typ)
                    {
                        case "System.String":
                            var s = rkey.GetValue(v[i]).ToString();
                            sw.WriteLine(" " + v[i] + " = " + s);
                            break;

                        case "System.Int32":
                            var n = (int)rkey.GetValue(v[i]);

                            if (n < 0)
                            {
                                // Masking with a long widens the value to its unsigned form: -1
                                // becomes 0xffffffff and prints as "0xffffffff (4294967295)".
                                var dWord = n & 0x00000000ffffffff;
                                sw.WriteLine(" " + v[i] + " = 0x" + dWord.ToString("x8") + " (" + dWord.ToString() + ")");
                            }
                            else
                            {
                                sw.WriteLine(" " + v[i] + " = 0x" + n.ToString("x8") + " (" + n.ToString() + ")");
                            }

                            break;

                        case "System.Byte[]":

                            var b = (byte[])rkey.GetValue(v[i]);

                            // An empty binary value is omitted entirely, name included.
                            if (b.Length == 0)
                            {
                                break;
                            }

                            sw.WriteLine(" " + v[i] + " =");

                            for (int j = 0; j < b.Length; j++)
                            {
                                // Each byte prints as a space plus two lowercase hex digits, for
                                // example " 0a ff".
                                sw.Write(" " + b[j].ToString("x2"));
                            }

                            sw.WriteLine();
                            break;
                    }
                }
            }

            return true;
        }

        private bool GetRegKeys(RegistryKey rkey, bool getSubKeys)
        {
            // False means nothing was written: there is no writer, or the key could not be opened.
            if (sw == null || rkey == null)
            {
                return false;
            }

            // HKEY_CURRENT_USER\Software\QuameFen

            sw.WriteLine(rkey.Name);

            PrintValues(rkey);

            sw.WriteLine();

            if (getSubKeys)
            {
                var subkeyNames = rkey.GetSubKeyNames();

                foreach (var name in subkeyNames)
                {
                    using (var subkey = rkey.OpenSubKey(name))
                    {
                        // Each subkey's own result is ignored, so a subkey that fails to open is
                        // skipped while its parent still returns true.
                        GetRegKeys(subkey, true);
                    }
                }
            }

            return true;
        }
    }
}
