/*
 * Reads and writes single string and integer values under a key path relative to
 * HKEY_CURRENT_USER. An instance holds a trimmed key path, and the wrappers that take only a value
 * name pass that path on to the methods that take an explicit key. Those methods open or create
 * the subkey, act on one value and close the handle again. Registry exceptions are caught and
 * turned into defaults (false, an empty string or 0), and a write that fails is silently dropped.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace RegistryUtils
{
    internal class RegistryMgr
    {
        private string _RegistryKeyName = string.Empty;

        public RegistryMgr(string baseKeyName)
        {
            RegistryKeyName = baseKeyName;
        }

        /// <summary>
        /// Path.Combine joins the parts with a backslash, which is also the registry's separator,
        /// so ("Software\\A", "B") gives "Software\\A\\B". If baseKeyName is blank or whitespace,
        /// keyName is used alone. baseKeyName must not be null, because Trim is called on it.
        /// </summary>
        public RegistryMgr(string baseKeyName, string keyName)
        {
            if (string.IsNullOrWhiteSpace(baseKeyName.Trim()) == false)
                RegistryKeyName = Path.Combine(baseKeyName, keyName);
            else
                RegistryKeyName = keyName;
        }

        public string RegistryKeyName
        {
            get { return _RegistryKeyName; }
            // Trimming here lets the empty-string checks in the other methods also catch a path
            // made only of whitespace. Assigning null throws.
            set { _RegistryKeyName = value.Trim(); }
        }

        public bool RegistryKeyExists(string valuename)
        {
            if (valuename == string.Empty || RegistryKeyName == string.Empty)
                return false;

            return RegistryKeyExists(RegistryKeyName, valuename);
        }

        /// <summary>
        /// Despite the name, this looks for a value called valuename inside the key, not for a
        /// subkey. The key is opened read-only and closed as soon as the names array is taken,
        /// because the scan below needs only that array. A key that is missing or cannot be opened
        /// gives false.
        /// </summary>
        public bool RegistryKeyExists(string key, string valuename)
        {
            if (key == string.Empty || valuename == string.Empty)
                return false;

            RegistryKey rkey;
            try
            {
                rkey = Registry.CurrentUser.OpenSubKey(key);
            }
            catch (Exception)
            {
                return false;
            }
            if (rkey != null)
            {
                string[] names = rkey.GetValueNames();
                rkey.Close();

                foreach (string name in names)
                {
                    // The match ignores case, so "Width" finds a value stored as "width", in line
                    // with the registry treating value names case-insensitively.
                    if (string.Compare(name, valuename, true) == 0)
                        return true;
                }
            }
            return false;
        }

        public string ReadFromRegistry(string dataname)
        {
            if (dataname == string.Empty || RegistryKeyName == string.Empty)
                return string.Empty;

            return GetStringFromRegistry(RegistryKeyName, dataname);
        }

        public void SaveToRegistry(string dataname, string data)
        {
            if (dataname == string.Empty)
                return;

            WriteStringToRegistry(RegistryKeyName, dataname, data);
        }

        /// <summary>
        /// Any stored value kind is returned through ToString, so a DWORD 42 comes back as "42". A
        /// missing key, a missing value or any exception gives an empty string.
        /// </summary>
        public string GetStringFromRegistry(string key, string item)
        {
            if (key == string.Empty || item == string.Empty)
                return string.Empty;

            RegistryKey currsubkey = null;
            string strreturn = string.Empty;

            try
            {
                // This inner catch leaves currsubkey null when the key cannot be opened, so the
                // lookup is skipped and the outer block still reaches the Close step below.
                try
                {
                    currsubkey = Registry.CurrentUser.OpenSubKey(key);
                }
                catch (Exception) { }

                if (currsubkey != null)
                {
                    object curobj = currsubkey.GetValue(item);
                    if (curobj != null)
                        strreturn = curobj.ToString();
                }
            } //try
            catch (Exception) { }

            if (currsubkey != null)
                currsubkey.Close();

            return strreturn;

        }//end get data

        /// <summary>
        /// CreateSubKey opens the key with write access or creates it if it is absent, and SetValue
        /// stores the data as a string value. The guard tests the instance's RegistryKeyName rather
        /// than key, so the write is skipped whenever that property is empty, even when an explicit
        /// key is passed.
        /// </summary>
        public void WriteStringToRegistry(string key, string dataname, string data)
        {
            if (key == string.Empty || dataname == string.Empty || RegistryKeyName == string.Empty)
                return;

            RegistryKey curkey = null;

            try
            {
                curkey = Registry.CurrentUser.CreateSubKey(key);
                if (curkey != null)
                    curkey.SetValue(dataname, data);
            }
            catch { }

            if (curkey != null)
                curkey.Close();

        }//end set data

        /// <summary>
        /// The result is the int from GetValueFromRegistry widened to double, so it never has a
        /// fractional part.
        /// </summary>
        public double ReadValueFromRegistry(string dataname)
        {
            if (dataname == string.Empty || RegistryKeyName == string.Empty)
                return 0.0;

            return GetValueFromRegistry(RegistryKeyName, dataname);

        }

        public void SaveValueToRegistry(string dataname, int data)
        {
            if (dataname == string.Empty)
                return;

            WriteValueToRegistry(RegistryKeyName, dataname, data);
        }

        /// <summary>
        /// Reads the value as text and parses it as an int: a DWORD 7 gives "7" and then 7, while
        /// "abc" or "3.5" fails int.TryParse and gives 0. A missing key or value also gives 0.
        /// </summary>
        public int GetValueFromRegistry(string key, string item)
        {
            if (key == string.Empty || item == string.Empty)
                return 0;

            RegistryKey currsubkey = null;
            int iReturn = 0;

            try
            {
                currsubkey = Registry.CurrentUser.OpenSubKey(key);
                if (currsubkey != null)
                {
                    object curobj = currsubkey.GetValue(item);
                    if (curobj != null)
                    {
                        if (int.TryParse(curobj.ToString(), out iReturn) == false)
                            iReturn = 0;
                    }
                }
            } //try
            catch { }

            if (currsubkey != null)
                currsubkey.Close();

            return iReturn;

        }//end get data

        /// <summary>
        /// The value is stored as REG_DWORD, so a negative int is kept as its 32-bit
        /// two's-complement pattern and GetValueFromRegistry reads it back as the same int.
        /// </summary>
        public void WriteValueToRegistry(string key, string dataname, int data)
        {
            if (key == string.Empty || dataname == string.Empty || RegistryKeyName == string.Empty)
                return;

            RegistryKey curkey = null;

            try
            {
                curkey = Registry.CurrentUser.CreateSubKey(key);
                if (curkey != null)
                    curkey.SetValue(dataname, data, RegistryValueKind.DWord);
            }
            catch { }

            if (curkey != null)
                curkey.Close();

        }//end set data		

    }
}
