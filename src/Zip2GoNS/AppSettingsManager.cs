/*
 * Reads the "add" entries under configuration/appSettings from an XML file into a hashtable when
 * constructed. Callers then read, set and remove keys, and Save merges the table back into the
 * file. The file is either a given name, the process's config file, or a file of the same name in
 * the user's application data folder. Save updates existing "add" elements by key and appends new
 * ones, but keys removed from the table stay in the file. HasChanged is set by every set or remove
 * and cleared by a completed Save.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Zip2GoNS
{
    /// <summary>
    /// Keeps appSettings key/value pairs from a .config file in memory. Values read from the file
    /// are strings; Save writes each value's ToString(), and a null value as an empty one.
    /// </summary>
    public class AppSettingsManager
    {
        private string appSettingsFileName;
        /// <summary>
        /// Keys are case-sensitive. Values are strings after Load but may be any object once set.
        /// </summary>
        private readonly Hashtable items = new Hashtable();
        private bool hasChanged;

        public AppSettingsManager() : this(false)
        {
        }

        public AppSettingsManager(bool userConfiguration)
        {
            // If the process has no config file, UserConfigFile is empty and the FileName setter
            // throws from this constructor.
            Load(userConfiguration ? UserConfigFile : AppConfigFile);
        }

        public AppSettingsManager(string fileName)
        {
            Load(fileName);
        }

        public static string AppConfigFile => AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

        /// <summary>
        /// Example: for a config file named Tool.exe.config, this gives Tool.exe.config inside the
        /// roaming ApplicationData folder.
        /// </summary>
        public static string UserConfigFile => AppConfigFile != null ? Path.Combine(
                                   Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                   Path.GetFileName(AppConfigFile)) : string.Empty;

        public string FileName
        {
            get => appSettingsFileName;
            set
            {
                // Null and empty names are rejected; a whitespace name is accepted.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("FileName can't be a null string.");
                }
                appSettingsFileName = value;
            }
        }

        public bool HasChanged => hasChanged;

        public ICollection Keys => items.Keys;

        /// <summary>
        /// A missing key reads as null. Setting a value flags a change even when it is unchanged,
        /// and a null key throws from the hashtable.
        /// </summary>
        public object this[string key]
        {
            get => items[key];
            set
            {
                items[key] = value;
                hasChanged = true;
            }
        }

        public void SetValue(string key, object value)
        {
            this[key] = value;
        }

        public object GetValue(string key)
        {
            return GetValue(key, null);
        }

        public object GetValue(string key, object defaultValue)
        {
            // A key stored with a null value also yields the default; for example, GetValue("x",
            // 5) with no "x" returns 5.
            return this[key] ?? defaultValue;
        }

        public void Remove(string key)
        {
            // Removing a key that is not present still flags a change.
            items.Remove(key);
            hasChanged = true;
        }

        public void Save()
        {
            var xmldoc = new XmlDocument();
            try
            {
                // Load the AppSettings configuration file
                xmldoc.Load(FileName);
            }
            catch
            {
                // Create a new AppSettings file if the file doesn't exist
                xmldoc.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8"" ?><configuration/>");
            }
            // Select the <configuration> root element
            XmlNode configNode = xmldoc.SelectSingleNode(@"//configuration");
            // If no configuration element exists, no settings are written, but the file is still
            // saved and hasChanged is cleared.
            if (configNode != null)
            {
                // Look for the <appSettings> element, create it if not exist
                XmlNode appSettingsNode = configNode.SelectSingleNode(@"appSettings");
                if (appSettingsNode == null)
                {
                    appSettingsNode = xmldoc.CreateElement(@"appSettings");
                    configNode.AppendChild(appSettingsNode);
                }
                // Loop all settings saving each one to the appSettings element
                foreach (DictionaryEntry item in items)
                {
                    XmlNode settingNode = null;
                    // Linear search for each key, so saving n keys against m elements costs n
                    // times m comparisons. An element without a key attribute never matches.
                    foreach (XmlNode candidate in appSettingsNode.SelectNodes(@"add"))
                    {
                        if (candidate.Attributes?[@"key"]?.Value == item.Key.ToString())
                        {
                            settingNode = candidate;
                            break;
                        }
                    }
                    if (settingNode == null)
                    {
                        // Create a new add element
                        settingNode = xmldoc.CreateElement(@"add");
                        appSettingsNode.AppendChild(settingNode);
                        // Create key attribute
                        XmlAttribute xmlAttrKey = xmldoc.CreateAttribute(@"key");
                        xmlAttrKey.Value = item.Key.ToString();
                        if (settingNode.Attributes != null)
                        {
                            settingNode.Attributes.Append(xmlAttrKey);
                            // Create value attribute
                            XmlAttribute xmlAttrValue = xmldoc.CreateAttribute(@"value");
                            xmlAttrValue.Value = item.Value?.ToString();
                            settingNode.Attributes.Append(xmlAttrValue);
                        }
                    }
                    else
                    {
                        if (settingNode.Attributes != null)
                        {
                            // Overwrites only the value, keeping the element's position and its
                            // other attributes.
                            settingNode.Attributes[@"value"].Value = item.Value?.ToString();
                        }
                    }
                }
            }
            // Save the settings file
            xmldoc.Save(FileName);
            // Reached only if the file write succeeds; if it throws, hasChanged stays true.
            hasChanged = false;
        }

        private void Load(string fileName)
        {
            // Set outside the try block, so an invalid name escapes the constructor rather than
            // being swallowed below.
            FileName = fileName;
            var xmlDoc = new XmlDocument();
            try
            {
                // Load the AppSettings configuration file
                xmlDoc.Load(FileName);
                if (xmlDoc.DocumentElement != null)
                {
                    // Select all <add> elements
                    XmlNodeList nodes = xmlDoc.DocumentElement.SelectNodes(@"//configuration/appSettings/add");
                    if (nodes != null)
                    {
                        // Loop them and populate items
                        foreach (XmlNode node in nodes)
                        {
                            if (node.Attributes != null)
                            {
                                string key = node.Attributes[@"key"].Value;
                                string value = node.Attributes[@"value"].Value;
                                // For duplicate keys the later element wins. An element missing
                                // its key or value attribute throws into the catch, which ends
                                // loading but keeps the entries read before it.
                                items[key] = value;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
