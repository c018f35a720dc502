/*
 * Stores window rectangles, integers and strings as named values under one subkey of
 * HKEY_CURRENT_USER, so forms can restore their layout later. A rectangle is kept as four DWORD
 * values, each named from the field name plus a suffix from Names. Every call opens and disposes
 * its own registry key, and the subkey string is the only state shared between calls. Reads open
 * the key read-only and fall back to 0 or an empty string; writes create the key when it is
 * absent. Registry exceptions are swallowed, so callers cannot tell a failed write from a
 * successful one.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace Zip2GoNS
{
    public class FormPersistenceDataStore
    {
        private readonly string subkey;

        public FormPersistenceDataStore(string subkey)
        {
            this.subkey = subkey;
        }

        public string SubKey
        {
            get
            {
                return subkey;
            }
        }

        /// <summary>
        /// True only when the subkey can be opened; any exception counts as no data.
        /// </summary>
        public bool DataExists()
        {
            bool result = false;
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(SubKey))
                {
                    if (regKey != null)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Each part is read on its own, so a missing part comes back as 0. For example, fieldName
        /// "Main" reads Main_X, Main_Y, Main_Width and Main_Height.
        /// </summary>
        public Rectangle Read(string fieldName)
        {

            Rectangle rect = new Rectangle();
            rect.X = ReadInt(fieldName + Names.X);
            rect.Y = ReadInt(fieldName + Names.Y);
            rect.Width = ReadInt(fieldName + Names.Width);
            rect.Height = ReadInt(fieldName + Names.Height);
            return rect;
        }

        /// <summary>
        /// Each WriteInt reopens the key, so a failure part way through can leave some of the four
        /// values written and others not.
        /// </summary>
        public void Write(string fieldName, Rectangle rect)
        {
            WriteInt(fieldName + Names.X, rect.X);
            WriteInt(fieldName + Names.Y, rect.Y);
            WriteInt(fieldName + Names.Width, rect.Width);
            WriteInt(fieldName + Names.Height, rect.Height);
        }

        /// <summary>
        /// Returns 0 when the key, the value or the parse is missing or fails.
        /// </summary>
        public int ReadInt(string fieldName)
        {
            int val = 0;
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(SubKey))
                {
                    if (regKey != null)
                    {
                        // The value is parsed from its string form, so a stored string such as
                        // "42" also reads as 42; on a failed parse TryParse leaves val at 0.
                        int.TryParse(regKey.GetValue(fieldName, 0).ToString(), out val);
                    }
                }
            }
            catch (Exception)
            {
            }

            return val;
        }

        public void WriteInt(string fieldName, int value)
        {
            try
            {
                // CreateSubKey opens the key or creates it, so the first write succeeds even
                // before DataExists is true.
                using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SubKey))
                {
                    if (regKey != null)
                    {
                        regKey.SetValue(fieldName, value, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns an empty string when the key or the value is missing, or on any error.
        /// </summary>
        public string ReadString(string fieldName)
        {
            string text = string.Empty;
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(SubKey))
                {
                    if (regKey != null)
                    {
                        text = regKey.GetValue(fieldName, string.Empty).ToString();
                    }
                }
            }
            catch (Exception) { }

            return text;
        }

        public void WriteString(string fieldName, string text)
        {
            try
            {
                using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(SubKey))
                {
                    if (regKey != null)
                    {
                        regKey.SetValue(fieldName, text, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Suffixes that are appended to a field name to form registry value names; only X, Y, Width
    /// and Height are used in this file.
    /// </summary>
    class Names
    {
        public static string Column = "_Column";
        public static string WindowState = "_WindowState";
        public static string X = "_X";
        public static string Y = "_Y";
        public static string Width = "_Width";
        public static string Height = "_Height";
        public static string Order = "_Order";
        public static string Separator = "_";
    }
}
