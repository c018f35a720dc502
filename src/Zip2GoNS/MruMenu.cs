using System;
using System.Windows.Forms;
using RegistryUtils;

namespace Zip2GoNS
{
    /// <summary>
    /// List of the most recently used files as menu items, the most recent first. Entries are
    /// numbered from 0 and kept in the registry as File1..FileN under the given key.
    /// </summary>
    public abstract class MruMenu
    {
        public delegate void ClickedHandler(int number, string filename);

        /// <summary>
        /// The menu item that stands in the menu while the list is empty.
        /// </summary>
        protected MenuItem recentFileMenuItem;
        protected ClickedHandler clickedHandler;
        protected string registryKeyName;
        protected int numEntries = 0;
        protected int maxEntries = 4;

        protected void Init(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler, string _registryKeyName, bool loadFromRegistry, int _maxEntries)
        {
            recentFileMenuItem = _recentFileMenuItem;
            recentFileMenuItem.Enabled = false;
            clickedHandler = _clickedHandler;
            registryKeyName = _registryKeyName;
            maxEntries = _maxEntries;
            if (loadFromRegistry)
                LoadFromRegistry();
        }

        public abstract Menu.MenuItemCollection MenuItems { get; }

        public abstract int StartIndex { get; }

        public abstract int EndIndex { get; }

        protected abstract void Enable();

        protected abstract void Disable();

        protected abstract void SetFirstFile(MenuItem menuItem);

        public int NumEntries => numEntries;

        /// <summary>
        /// Lowering the maximum drops the oldest entries.
        /// </summary>
        public int MaxEntries
        {
            get { return maxEntries; }
            set
            {
                maxEntries = value;
                while (numEntries > maxEntries)
                    RemoveFile(numEntries - 1);
            }
        }

        public string GetFileAt(int number)
        {
            return (string)MenuItems[StartIndex + number].Tag;
        }

        /// <summary>
        /// Returns the number of the entry, or -1. Case is ignored.
        /// </summary>
        public int FindFile(string filename)
        {
            for (int number = 0; number < numEntries; number++)
            {
                if (string.Compare(GetFileAt(number), filename, true) == 0)
                    return number;
            }
            return -1;
        }

        /// <summary>
        /// Puts the file first; a file already listed moves up.
        /// </summary>
        public void AddFile(string filename)
        {
            int number = FindFile(filename);
            if (number > 0)
                RemoveFile(number);
            if (number != 0)
            {
                MenuItem menuItem = new MenuItem(string.Empty, new EventHandler(OnClick));
                menuItem.Tag = filename;
                MenuItems.Add(StartIndex, menuItem);
                SetFirstFile(menuItem);
                if (numEntries++ == 0)
                    Enable();
                else if (numEntries > maxEntries)
                    RemoveFile(numEntries - 1);
            }
            SetTexts();
            SaveToRegistry();
        }

        public void RemoveFile(int number)
        {
            if (number < 0 || number >= numEntries)
                return;
            if (--numEntries == 0)
            {
                // Disable puts the placeholder back in place of the only entry.
                Disable();
            }
            else
            {
                MenuItem menuItem = MenuItems[StartIndex + number];
                if (number == 0)
                    SetFirstFile(MenuItems[StartIndex + 1]);
                MenuItems.Remove(menuItem);
            }
            SetTexts();
            SaveToRegistry();
        }

        public void RemoveFile(string filename)
        {
            RemoveFile(FindFile(filename));
        }

        public void LoadFromRegistry()
        {
            RegistryMgr registry = new RegistryMgr(registryKeyName);
            string[] filenames = new string[maxEntries];
            for (int number = 0; number < maxEntries; number++)
                filenames[number] = registry.ReadFromRegistry("File" + (number + 1));
            // The oldest goes in first, so File1 ends up on top.
            for (int number = maxEntries - 1; number >= 0; number--)
            {
                if (filenames[number] != string.Empty)
                    AddFile(filenames[number]);
            }
        }

        public void SaveToRegistry()
        {
            if (registryKeyName == null)
                return;
            RegistryMgr registry = new RegistryMgr(registryKeyName);
            for (int number = 0; number < maxEntries; number++)
            {
                registry.SaveToRegistry("File" + (number + 1), number < numEntries ? GetFileAt(number) : string.Empty);
            }
        }

        private void SetTexts()
        {
            for (int number = 0; number < numEntries; number++)
            {
                MenuItems[StartIndex + number].Text = "&" + (number + 1) + " " + GetFileAt(number);
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            clickedHandler(menuItem.Index - StartIndex, (string)menuItem.Tag);
        }
    }
}
