using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zip2GoNS
{

    /* Object representing form position and state.
        Supports saving and restoring the last position and state
        of a form and any listed controls.

        Methods:
            Save()      Save the current state of the selected form and
                        any included controls.
     */
    public class FormPersistence
    {
        #region Fields

        //Form on which controls are being saved/restored.
        private Form form;

        //Data store for obtaining persisted data
        private FormPersistenceDataStore dataStore;

        //Prevent saving of the form state before restore has been attempted.
        private bool restoreComplete;

        //Only save/restore the form, and not included controls.
        private bool formOnly;

        //Hold a string to use as a key prefix when reading or writing storage.
        //The string is composed of the form name and a unique separator string.
        private string namePrefix = string.Empty;

        //Supports the use of the form name in the registry key for the main form.
        //Form instances are stored in this case without a prefix.  This patch uses
        //the prefix if it's not the default.
        private bool usingDefaultPrefix;

        //The default list of controls that this class won't persist.
        private List<Type> alwaysExcludedControls;


        //Optional list of included control types.  If this list is populated
        //then only controls with with containers of this type will be persisted.
        private List<Type> includedControls;
        #endregion


        #region Constructors
        /* Initialize the data store and set event handlers for form load and closing.

         * Parameters:
           - form: the form we're working with
           - subkey: the name of the key in the registry under which to store data

         */
        public FormPersistence(Form form, string subkey)
        {
            InitializeFormPersistence(form, subkey, string.Empty, false);
        }

        public FormPersistence(Form form, string subkey, bool formOnly)
        {
            InitializeFormPersistence(form, subkey, string.Empty, formOnly);
        }

        /* The constructor initializes the data store and sets
            * event handlers for form load and closing.
            *
            * Parameters:
            - form: the form we're working with
            - subkey: the name of the key in the registry under which to store data
            - formOnly: save and restore the form only
         */
        public FormPersistence(Form form, string subkey, string keyNamesPrefix, bool formOnly)
        {
            InitializeFormPersistence(form, subkey, keyNamesPrefix, formOnly);
        }

        /* Initialize the data store and set event handlers for form load and closing.
           Sets a list of control types to save and restore.
           If the list is empty then save and restore all controls except those that should
           be excluded.

            * Parameters:
            - form: the form we're working with
            - subkey: the name of the key in the registry under which to store data
            - controls: the list of controls to save and restore.

         */
        public FormPersistence(Form form, string subkey, string keyNamesPrefix, Type[] controls)
        {
            InitializeFormPersistence(form, subkey, keyNamesPrefix, false);
            // An empty array leaves includedControls null, so all non-excluded controls are
            // persisted. A null array throws here.
            int length = controls.Count();
            if (length > 0)
            {
                this.includedControls = new List<Type>(length);
                for (int index = 0; index < length; index++)
                {
                    this.includedControls.Add(controls[index]);
                }
            }
        }

        /* Initialize the data store and set event handlers for form load and closing.
           Sets a list of control types to save and restore.
           If the list is empty then save and restore all controls except those that should
           be excluded.

            * Parameters:
            - form: the  form we're working with
            - subkey: the name of the key in the registry under which to store data
            - controls: the list of controls to save and restore.

         */
        public FormPersistence(Form form, string subkey, string keyNamesPrefix, Control[] controls)
        {
            InitializeFormPersistence(form, subkey, keyNamesPrefix, false);
            int length = controls.Count();
            if (length > 0)
            {
                this.includedControls = new List<Type>(length);
                for (int index = 0; index < length; index++)
                {
                    // Only each control's type is kept. Every top-level control of that type is
                    // persisted, not just the instances passed in.
                    this.includedControls.Add(controls[index].GetType());
                }
            }
        }

        /* Initialize the data store and set event handlers for form load and closing.

            * Parameters:
            - form: the form we're working with
            - subkey: the name of the key in the registry under which to store data
            - keyNamesPrefix: gets used as the prefix for key names in some cases
            - formOnly: save and restore the form only
         */
        private void InitializeFormPersistence(Form form, string subkey, string keyNamesPrefix, bool formOnly)
        {
            this.form = form;
            this.dataStore = new FormPersistenceDataStore(subkey);
            // This flag is set before the prefix is normalized, so a prefix made only of
            // whitespace also counts as the default.
            this.usingDefaultPrefix = string.IsNullOrWhiteSpace(keyNamesPrefix);
            //We might get an empty string instead of null, so let's account for that
            if (string.IsNullOrWhiteSpace(keyNamesPrefix))
                keyNamesPrefix = string.Empty;
            else
                keyNamesPrefix = keyNamesPrefix.TrimStart();
            // The default prefix is the form name plus the separator. A custom prefix is used as
            // given, with leading whitespace removed.
            this.namePrefix = (this.usingDefaultPrefix) ? form.Name + Names.Separator : keyNamesPrefix;
            this.formOnly = formOnly;

            // These handlers tie the instance to the form's lifetime, so no call from outside is
            // needed to restore on load or save on close.
            this.form.Load += new EventHandler(FormLoad);
            this.form.Closing += new CancelEventHandler(FormClosing);
            LoadExcludedControlsList();
        }

        #endregion

        /* It's best to expose the data store so it can be configured/exported.  The issue
            is that setting the form reference can happen after the form object is instantiated,
            so rather than add a method for setting the form reference, just hide it behind a getter.
         */
        private FormPersistenceDataStore DataStore
        {
            get
            {
                return this.dataStore;
            }
        }

        /// <summary>
        /// Save the current state of the selected form and
        /// any included controls.
        /// </summary>
        public void Save()
        {
            // Saving is skipped until a restore has run or been found unnecessary. This keeps a
            // close that happens before load from overwriting stored values with default ones.
            if (this.restoreComplete == true)
            {
                SaveMainForm();
                SaveWindowState();
                if (this.formOnly == false)
                {
                    // Only direct children of the form are visited. Controls nested inside
                    // containers are neither saved nor restored.
                    foreach (Control control in form.Controls)
                    {
                        SaveControl(control);
                    }
                }
            }
        }

        /// <summary>
        /// Create the list of excluded controls.
        /// This list is for controls that will never be included.
        /// </summary>
        private void LoadExcludedControlsList()
        {
            alwaysExcludedControls = new List<Type>(4);
            // Controls of these types are never saved or restored, even when they are listed as
            // included.
            alwaysExcludedControls.Add(typeof(ToolBar));
            alwaysExcludedControls.Add(typeof(StatusBar));
            alwaysExcludedControls.Add(typeof(Panel));
            alwaysExcludedControls.Add(typeof(Panel));
        }

        /// <summary>
        /// Restore the last location and size of the form.
        /// If the window has never been moved or resized, but it's position was set in the designer,
        /// then exit without changing the size or position
        /// If the suggested size is larger than the working area, limit it to the working area.
        /// If the restored size and form minimum size are valid then resize the form.
        /// If the restored location is offscreen/invalid then correct it.
        /// Move the form to the restored location.
        /// </summary>
        private void RestoreMainForm()
        {
            //If the form is loading for the first time,
            //get the last size and make sure it is not greater than the working area.
            Rectangle bounds = this.DataStore.Read((this.usingDefaultPrefix) ? this.form.Name : this.namePrefix + this.form.Name);
            // A first run with no saved bounds keeps the designer or system placement. With
            // StartPosition Manual the code carries on, and the zero width and height below fall
            // back to the form's current size.
            if ((bounds.IsEmpty) && (this.form.StartPosition != FormStartPosition.Manual))
                return;
            // The working area is taken from the screen holding the saved rectangle, so on several
            // monitors the window is kept on the monitor it was last on.
            Rectangle screen = Screen.GetWorkingArea(bounds);

            // The size is capped to the working area before the minimum size is applied. So a
            // MinimumSize larger than the screen still wins and can leave the window partly off
            // screen.
            if (bounds.Width > screen.Width)
                bounds.Width = screen.Width;
            if (bounds.Height > screen.Height)
                bounds.Height = screen.Height;
            if (bounds.Width == 0)
                bounds.Width = this.form.Width;
            if (bounds.Height == 0)
                bounds.Height = this.form.Height;
            if (bounds.Width < this.form.MinimumSize.Width)
                bounds.Width = this.form.MinimumSize.Width;
            if (bounds.Height < this.form.MinimumSize.Height)
                bounds.Height = this.form.MinimumSize.Height;

            // Right and bottom are pulled in first, by sliding the window back. For example, a
            // screen right edge of 1920 with X=1800 and Width=400 gives X=1520.
            if (bounds.Right > screen.Right)
                bounds.X = screen.Right - bounds.Width;
            if (bounds.Bottom > screen.Bottom)
                bounds.Y = screen.Bottom - bounds.Height;
            // The left and top checks run last, so they win when the window is wider or taller
            // than the screen. The window is then placed 10 pixels inside the top-left corner.
            if (bounds.Left < screen.Left)
                bounds.X = screen.Left + 10;
            if (bounds.Top < screen.Top)
                bounds.Y = screen.Top + 10;

            //Resize the window and set its position.
            this.form.Width = bounds.Width;
            this.form.Height = bounds.Height;
            this.form.SetDesktopLocation(bounds.X, bounds.Y);
        } // RestoreMainForm()

        /// <summary>
        /// Save the current location and size of the form.
        /// </summary>
        private void SaveMainForm()
        {
            // With the default prefix the bounds key is the bare form name. Otherwise it is the
            // custom prefix followed by the form name. RestoreMainForm must build the key the same
            // way.
            this.DataStore.Write((this.usingDefaultPrefix) ? this.form.Name : this.namePrefix + this.form.Name, this.form.DesktopBounds);
        }

        /// <summary>
        /// Restore the window state.
        /// </summary>
        private void RestoreWindowState()
        {
            if (this.form.MinimizeBox || form.MaximizeBox)
            {
                // Window state is only restored when the form has a minimize or maximize box,
                // matching SaveWindowState. The stored integer is cast straight to
                // FormWindowState.
                this.form.WindowState = (FormWindowState)this.DataStore.ReadInt(this.namePrefix + Names.WindowState);
            }
        }

        /// <summary>
        /// Save the window state.
        /// </summary>
        private void SaveWindowState()
        {
            if (form.MinimizeBox || form.MaximizeBox)
            {
                this.DataStore.WriteInt(this.namePrefix + Names.WindowState, (int)this.form.WindowState);
            }
        }

        /// <summary>
        /// Restore the last location and size of the form
        /// and all included controls.
        /// </summary>
        private void Restore()
        {
            try
            {
                //Set this flag to prevent saving on close until after the restore has run.
                this.restoreComplete = false;

                // The form is restored before its controls. Any exception is swallowed, so a
                // partial restore still lets the form open. The finally block always allows saving
                // afterwards.
                RestoreMainForm();
                RestoreWindowState();

                //After restoring the form, restore any included controls.
                if (this.formOnly == false)
                {
                    foreach (Control control in form.Controls)
                    {
                        RestoreControl(control);
                    }
                }
            }
            catch (System.Exception)
            {
                //Suppress exceptions
            }
            finally
            {
                //Set this flag to indicate that the restore is finished, so
                //saving is allowed.
                this.restoreComplete = true;
            }
        }

        /// <summary>
        /// Save columns in list views and data grid views.
        /// </summary>
        private void SaveColumnsOnly()
        {
            // Column layouts are saved even when the form is not in the Normal state, without
            // touching any bounds.
            foreach (Control control in form.Controls)
            {
                SaveColumns(control);
            }
        }

        /// <summary>
        /// Restore data for the passed control.  If the control type is not
        /// in the included list then exit without setting the controlBounds.
        /// </summary>
        /// <param name="control">The control to restore.</param>
        private void RestoreControl(Control control)
        {
            Type controlType = control.GetType();
            // The exclusion list is checked before the inclusion list, so an excluded type is
            // never persisted even if it is listed as included. Types are compared exactly, so
            // subclasses do not match.
            foreach (Type type in alwaysExcludedControls)
            {
                if (controlType == type)
                    return;
            }

            // A null list means no inclusion list was given, and every non-excluded top-level
            // control is persisted.
            if (this.includedControls != null)
            {
                foreach (Type type in includedControls)
                {
                    if (controlType == type)
                    {
                        Rectangle controlBounds = this.DataStore.Read(this.namePrefix + control.Name);
                        // An empty stored rectangle, meaning no value was found, leaves the
                        // designer bounds in place. Columns are still restored.
                        if (!controlBounds.IsEmpty)
                        {
                            control.Bounds = controlBounds;
                        }

                        RestoreColumns(control);
                        return;
                    }
                }
            }
            else
            {
                Rectangle controlBounds = this.DataStore.Read(this.namePrefix + control.Name);
                if (!controlBounds.IsEmpty)
                {
                    control.Bounds = controlBounds;
                }

                RestoreColumns(control);
            }
        }

        /// <summary>
        /// Save data for the passed control.  If the control type is not
        /// in the included list then exit without saving the control.
        /// </summary>
        /// <param name="control">The control to save.</param>
        private void SaveControl(Control control)
        {
            Type controlType = control.GetType();
            // These rules must mirror RestoreControl, so that each key written here is read back
            // under the same name.
            if (alwaysExcludedControls.Any(type => controlType == type))
            {
                return;
            }

            // If there are any included types then only save a control if it's on the list.
            if (this.includedControls != null)
            {
                if (this.includedControls.Any(type => controlType == type))
                {
                    this.DataStore.Write(this.namePrefix + control.Name, control.Bounds);
                    SaveColumns(control);
                    return;
                }
            }
            // Otherwise save all of the controls except for those that are always excluded.
            else
            {
                this.DataStore.Write(this.namePrefix + control.Name, control.Bounds);
                SaveColumns(control);
            }
        }

        /// <summary>
        /// Restore the column displayed order and widths
        /// for list views and data grid views.
        /// </summary>
        private void RestoreColumns(Control control)
        {
            // The exact type check means a class derived from ListView or DataGridView gets no
            // column handling.
            if (control.GetType() == typeof(ListView))
            {
                ListView listView = control as ListView;
                if (listView != null)
                {
                    int displayWidth;
                    foreach (ColumnHeader header in listView.Columns)
                    {
                        // Column keys use the column's Index rather than its name. Adding,
                        // removing or reordering columns in code shifts which stored value each
                        // column receives.
                        displayWidth = this.DataStore.ReadInt(this.namePrefix + listView.Name + Names.Column + Names.Width + header.Index);
                        // A stored width of zero or less is ignored, and the column keeps its
                        // designer width.
                        if (displayWidth > 0)
                        {
                            header.Width = displayWidth;
                        }

                        if (listView.AllowColumnReorder)
                        {
                            header.DisplayIndex = this.DataStore.ReadInt(this.namePrefix + listView.Name + Names.Column + Names.Order + header.Index);
                        }
                    }
                }
            }
            if (control.GetType() == typeof(DataGridView))
            {
                DataGridView dataGrid = control as DataGridView;
                if (dataGrid != null)
                {
                    // Widths are only restored when the user may resize columns, matching the
                    // condition used when saving.
                    if (dataGrid.AllowUserToResizeColumns)
                    {
                        int displayWidth;
                        foreach (DataGridViewColumn column in dataGrid.Columns)
                        {
                            displayWidth = this.DataStore.ReadInt(this.namePrefix + dataGrid.Name + Names.Column + Names.Width + column.Index);
                            // Widths below the column's MinimumWidth are skipped, because
                            // DataGridViewColumn rejects such a width with an exception.
                            if (displayWidth >= column.MinimumWidth)
                            {
                                column.Width = displayWidth;
                            }
                        }
                    }
                    // Display order is only restored when the user may reorder columns, matching
                    // SaveColumns.
                    if (dataGrid.AllowUserToOrderColumns)
                    {
                        foreach (DataGridViewColumn column in dataGrid.Columns)
                        {
                            column.DisplayIndex = this.DataStore.ReadInt(this.namePrefix + dataGrid.Name + Names.Column + Names.Order + column.Index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Save the column displayed order and widths
        /// for list views and data grid views.
        /// </summary>
        private void SaveColumns(Control control)
        {
            if (control.GetType() == typeof(ListView))
            {
                ListView listView = control as ListView;
                if (listView != null)
                {
                    foreach (ColumnHeader header in listView.Columns)
                    {
                        this.DataStore.WriteInt(this.namePrefix + listView.Name + Names.Column + Names.Width + header.Index, header.Width);

                        if (listView.AllowColumnReorder)
                        {
                            this.DataStore.WriteInt(this.namePrefix + listView.Name + Names.Column + Names.Order + header.Index, header.DisplayIndex);
                        }
                    }
                }
            }
            if (control.GetType() == typeof(DataGridView))
            {
                DataGridView dataGrid = control as DataGridView;
                if (dataGrid != null)
                {
                    if (dataGrid.AllowUserToResizeColumns)
                    {
                        foreach (DataGridViewColumn column in dataGrid.Columns)
                        {
                            this.DataStore.WriteInt(this.namePrefix + dataGrid.Name + Names.Column + Names.Width + column.Index, column.Width);
                        }
                    }
                    if (dataGrid.AllowUserToOrderColumns)
                    {
                        foreach (DataGridViewColumn column in dataGrid.Columns)
                        {
                            this.DataStore.WriteInt(this.namePrefix + dataGrid.Name + Names.Column + Names.Order + column.Index, column.DisplayIndex);
                        }
                    }
                }
            }
        }
        //End save columns

        #region event handlers
        /// <summary>
        /// Event handler for the form closing event.
        /// If the form is in the normal window state,
        /// save the form and included controls.  Otherwise save the columns only.
        /// </summary>
        private void FormClosing(object sender, CancelEventArgs e)
        {
            // Size and position are saved only in the Normal state. When minimized or maximized,
            // DesktopBounds does not hold the size the user chose, and saving it would overwrite
            // that size. Column layouts are still kept in every state.
            if (this.form.WindowState == FormWindowState.Normal)
            {
                Save();
            }
            else
            {
                SaveColumnsOnly();
            }
        }

        /// <summary>
        /// Restore saved positions and sizes for the form and any included controls.
        /// </summary>
        private void FormLoad(object sender, EventArgs e)
        {
            // When nothing has been stored yet there is nothing to restore, so saving is allowed
            // at once and the first close creates the data.
            if (this.DataStore.DataExists() == false)
            {
                this.restoreComplete = true;
            }
            else
            {
                Restore();
            }
        }
        #endregion
    } // FormPersistence
} // namespace Zip2GoNS
