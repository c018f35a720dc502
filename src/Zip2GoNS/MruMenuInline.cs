/*
 * Shows most-recently-used entries directly inside the menu that holds a given item, instead of in
 * a submenu. firstMenuItem marks the start of the run of entries, and MenuItems, StartIndex and
 * EndIndex are all derived from it. The base class can therefore work with positions in the parent
 * menu. The constructors differ only in the registry key name, whether to load from it, and the
 * entry limit; when no limit is given, the inherited maxEntries is passed.
 */
using System;
using System.Windows.Forms;

namespace Zip2GoNS
{
    /// <summary>
    /// MRU implementation embedding extra menu items into an existing File menu.
    /// </summary>
    public class MruMenuInline : MruMenu
    {
        /// <summary>
        /// The first menu item that replaces recentFileMenuItem.
        /// </summary>
        protected MenuItem firstMenuItem;

        /// <summary>
        /// With no registry key name, null and false are passed, so nothing is loaded.
        /// </summary>
        public MruMenuInline(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler)
        {
            firstMenuItem = _recentFileMenuItem;
            Init(_recentFileMenuItem, _clickedHandler, null, false, maxEntries);
        }

        public MruMenuInline(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler, int _maxEntries)
        {
            firstMenuItem = _recentFileMenuItem;
            Init(_recentFileMenuItem, _clickedHandler, null, false, _maxEntries);
        }

        /// <summary>
        /// A key name without a load flag implies loading, so true is passed.
        /// </summary>
        public MruMenuInline(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler, string _registryKeyName)
        {
            firstMenuItem = _recentFileMenuItem;
            Init(_recentFileMenuItem, _clickedHandler, _registryKeyName, true, maxEntries);
        }

        public MruMenuInline(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler, string _registryKeyName, int _maxEntries)
        {
            firstMenuItem = _recentFileMenuItem;
            Init(_recentFileMenuItem, _clickedHandler, _registryKeyName, true, _maxEntries);
        }

        public MruMenuInline(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler, string _registryKeyName, bool loadFromRegistry)
        {
            firstMenuItem = _recentFileMenuItem;
            Init(_recentFileMenuItem, _clickedHandler, _registryKeyName, loadFromRegistry, maxEntries);
        }

        public MruMenuInline(MenuItem _recentFileMenuItem, ClickedHandler _clickedHandler, string _registryKeyName, bool loadFromRegistry, int _maxEntries)
        {
            firstMenuItem = _recentFileMenuItem;
            Init(_recentFileMenuItem, _clickedHandler, _registryKeyName, loadFromRegistry, _maxEntries);
        }

        /// <summary>
        /// Entries sit in the parent's collection, so firstMenuItem must already be attached to a
        /// parent menu.
        /// </summary>
        public override Menu.MenuItemCollection MenuItems
        {
            get
            {
                return firstMenuItem.Parent.MenuItems;
            }
        }

        public override int StartIndex
        {
            get
            {
                // StartIndex is the position of the first entry in the parent menu.
                return firstMenuItem.Index;
            }
        }

        public override int EndIndex
        {
            get
            {
                // One past the last entry: a first entry at index 3 with 4 entries gives 7.
                return StartIndex + numEntries;
            }
        }

        protected override void Enable()
        {
            // Removes the placeholder item so the real entries take its place.
            MenuItems.Remove(recentFileMenuItem);
        }

        protected override void Disable()
        {
            // The placeholder is inserted at the first entry's index, which pushes that entry down
            // one. The entry is then removed, and firstMenuItem points back at the placeholder so
            // StartIndex follows it.
            MenuItems.Add(firstMenuItem.Index, recentFileMenuItem);
            MenuItems.Remove(firstMenuItem);
            firstMenuItem = recentFileMenuItem;
        }

        protected override void SetFirstFile(MenuItem menuItem)
        {
            // Keeps StartIndex tied to whichever entry is now at the top.
            firstMenuItem = menuItem;
        }
    }
}
