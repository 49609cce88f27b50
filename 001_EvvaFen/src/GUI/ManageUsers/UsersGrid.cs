/*
 * Shows the list of application users in a read-only DevExpress grid, with a toolbar to add, edit
 * and export users and to save or reset the grid layout. The constructor runs the designer setup
 * and, outside the designer, stores the parent form and grid type, then calls SetupGrid,
 * AddGridSettings, SetupLang and SetupForm in that order. SetupGrid captures the default layout
 * before AddGridSettings restores the layout saved for the current user, so Reset goes back to the
 * built-in layout and not the saved one. RefreshGrid loads users through CManageUsersHandler and
 * binds them. Add, Edit and row focus changes are passed on to the parent FManageUsers window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using System.IO;
using System.Drawing.Drawing2D;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors;
using System.Diagnostics;
using System.ComponentModel;
using DevExpress.Utils;
using EvvaFen.BusinessLogic.CommonFunctions;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.GridSettings;
using DevExpress.Export;
using DevExpress.Utils.Drawing;

namespace EvvaFen.GUI.ManageUsers
{
    public partial class UsersGrid : UserControl
    {
        //license
        private int _licenseNumberOfUsers = AppSetting.intLicenseNumberOfUsers;
        /// <summary>
        /// Set from CManageUsersHandler.CountLicenseAvailableUsers on every RefreshGrid call, so it
        /// stays 0 until the first refresh.
        /// </summary>
        private int _licenseAvailableUsers;

        //users
        private List<CManageUsers.User> _users;

        //externa
        private FManageUsers _parentWindow;

        //gridsettings
        private int _gridType;
        /// <summary>
        /// Full layout snapshot taken in SetupGrid, before any saved user layout is restored; the
        /// Reset button restores the grid from this string.
        /// </summary>
        private string _defaultGridLayout;

        //editor
        private RepositoryItemButtonEdit emptyEditor;

        // C O N S T R U C T O R 
        //
        public UsersGrid(FManageUsers parentWindow, int gridType)
        {
            //designer
            InitializeComponent();
            // In designer mode only the designer-built controls exist; none of the runtime setup
            // below runs, and _parentWindow stays null.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            //external
            _parentWindow = parentWindow;
            // Together with AppSetting.intUserID this value is the key under which grid layouts
            // are read and stored.
            _gridType = gridType;

            //setup grid
            SetupGrid();

            //apply standard grid settings 
            AddGridSettings();

            //Setup language
            SetupLang();

            //Setup Form
            SetupForm();
        }

        // S E T U P    L A N G U A G E 
        //
        private void SetupLang()
        {
            // Runs after AddGridSettings, so these captions are set after any saved layout has
            // been restored.
            this.toolStripButtonAddUser.Text = AppSetting.resourceManager.GetString("UsersGrid_toolStripButtonAddUser");
            this.toolStripButtonEditUser.Text = AppSetting.resourceManager.GetString("UsersGrid_toolStripButtonEditUser");
            this.toolStripButtonResetGridLayout.Text = AppSetting.resourceManager.GetString("UsersGrid_toolStripButtonResetGridLayout");
            this.toolStripButtonSaveGridLayout.Text = AppSetting.resourceManager.GetString("UsersGrid_toolStripButtonSaveGridLayout");
            this.toolStripButtonExportToExcel.Text = AppSetting.resourceManager.GetString("UsersGrid_toolStripButtonExportToExcel");
            this.columnActivated.Caption = AppSetting.resourceManager.GetString("UsersGrid_Activated");
            this.columnEmailAdress.Caption = AppSetting.resourceManager.GetString("UsersGrid_EmailAdress");
            this.columnFullName.Caption = AppSetting.resourceManager.GetString("UsersGrid_FullName");
            this.columnIsLogged.Caption = AppSetting.resourceManager.GetString("UsersGrid_IsLogged");
            this.columnLastLogin.Caption = AppSetting.resourceManager.GetString("UsersGrid_LastLogin");
            this.columnUserProfileName.Caption = AppSetting.resourceManager.GetString("UsersGrid_UserProfileName");
            this.columnUserName.Caption = AppSetting.resourceManager.GetString("UsersGrid_UserName");
            this.columnWinAut.Caption = AppSetting.resourceManager.GetString("UsersGrid_WinAut");
            this.columnRightsGroupsInfo.Caption = AppSetting.resourceManager.GetString("UsersGrid_RightsGroupsInfo");
            this.columnLanguageName.Caption = AppSetting.resourceManager.GetString("UsersGrid_LanguageName");
        }

        // S E T U P    F O R M
        //
        private void SetupForm()
        {
            // Only the Add and Edit buttons get the standard font; the image-only buttons keep the
            // toolstrip font.
            this.toolStripButtonAddUser.Font = AppSetting.fontStandard;
            this.toolStripButtonEditUser.Font = AppSetting.fontStandard;
        }

        // S E T U P   G R I D
        //
        private void SetupGrid()
        {
            //common settings
            CGridSettingsHandler.SetupStandardGridSettings(grid, view);

            //grid
            view.OptionsBehavior.ReadOnly = true;
            // Set after SetupStandardGridSettings, so these values take precedence over the common
            // settings.
            view.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            //grid : standard columns settings
            Font fStandard = AppSetting.fontStandard;
            // Headers use a fixed bold font, while cells use the application's standard font.
            Font fBold = new Font("Microsoft Sans Serif", 9, FontStyle.Bold);
            int intColumn = 0;
            // The counter indexes the same columns the loop visits, so every column loses grouping
            // and editing and gets the bold header and standard cell font.
            foreach (GridColumn col in view.Columns)
            {
                view.Columns[intColumn].OptionsColumn.AllowGroup = DefaultBoolean.False;
                view.Columns[intColumn].OptionsColumn.AllowEdit = false;
                view.Columns[intColumn].AppearanceHeader.Font = fBold;
                view.Columns[intColumn].AppearanceCell.Font = fStandard;
                intColumn = intColumn + 1;
            }

            //dateTime columns
            this.columnLastLogin.DisplayFormat.FormatString = "yyyy-MM-dd HH:mm";

            //specific columns show
            this.columnLanguageID.OptionsColumn.ShowInCustomizationForm = false;
            // These columns are hidden in the designer and are also kept out of the customization
            // form and expression editor, so users cannot bring them back; hidden columns not
            // listed here, such as LastLogin or WinAut, can still be shown.
            this.columnLanguageID.OptionsColumn.ShowInExpressionEditor = false;
            this.columnUserID.OptionsColumn.ShowInCustomizationForm = false;
            this.columnUserID.OptionsColumn.ShowInExpressionEditor = false;
            this.columnUserProfileID.OptionsColumn.ShowInCustomizationForm = false;
            this.columnUserProfileID.OptionsColumn.ShowInExpressionEditor = false;
            this.columnPassword.OptionsColumn.ShowInCustomizationForm = false;
            this.columnPassword.OptionsColumn.ShowInExpressionEditor = false;
            this.columnFirstName.OptionsColumn.ShowInCustomizationForm = false;
            this.columnFirstName.OptionsColumn.ShowInExpressionEditor = false;
            this.columnLastName.OptionsColumn.ShowInCustomizationForm = false;
            this.columnLastName.OptionsColumn.ShowInExpressionEditor = false;
            this.columnRights.OptionsColumn.ShowInCustomizationForm = false;
            this.columnRights.OptionsColumn.ShowInExpressionEditor = false;

            //Paint blank editor
            this.emptyEditor = new RepositoryItemButtonEdit();
            // An editor with no buttons and no text editing draws an empty cell;
            // view_CustomRowCellEdit swaps it in for the placeholder row, and adding it to
            // RepositoryItems registers it with the grid.
            this.emptyEditor.Buttons.Clear();
            this.emptyEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            grid.RepositoryItems.Add(emptyEditor);

            //translations boolean export
            this.repositoryItemImageComboBoxTrueOrFalse.Items[0].Description = AppSetting.resourceManager.GetString("UsersGrid_FalseExportValue");
            // Item 0 holds the false value and item 1 the true value, as set in the designer, so
            // the indexes must match that order.
            this.repositoryItemImageComboBoxTrueOrFalse.Items[1].Description = AppSetting.resourceManager.GetString("UsersGrid_TrueExportValue");

            //Get default grid layout
            ReadDefaultGridLayout();
        }

        // S E T   F O C U S
        public void SetUsersGridInFocus()
        {
            // Setting ActiveControl first makes the grid the active child before it takes keyboard
            // focus.
            ActiveControl = grid;
            grid.Focus();
        }

        // G R I D    F U N C T I O N S 
        //
        public void RefreshGrid(int? newUserID = null)
        {
            //get grid focus
            int intRowFocus = view.FocusedRowHandle;
            // Focus and scroll position are saved before the data source is replaced, so the user
            // keeps the same place after the refresh.
            int intRowTop = view.TopRowIndex;

            //refresh grid content
            _users = CManageUsersHandler.GetUsers();

            //filter
            if (!AppSetting.userCredentials.PermissionToAllEntities)
            {
                // Users without permission to all entities do not see accounts whose profile name
                // is "sysadmin" or "admin".
                _users = _users.Where(x => x.UserProfileName != "sysadmin" && x.UserProfileName != "admin").ToList();
            }

            //refresh license available users
            _licenseAvailableUsers = CManageUsersHandler.CountLicenseAvailableUsers();

            //rerender grid
            grid.DataSource = _users;
            // Re-enables the grid, which may have been disabled through EnableGrid(false).
            view.RefreshData();
            EnableGrid(true);

            //disable add edit button
            bool enableMenu = true;
            // An empty list disables both Add and Edit; otherwise both are enabled, overriding any
            // earlier EnableButton calls.
            if (_users.Count == 0)
            {
                enableMenu = false;
            }
            this.toolStripButtonAddUser.Enabled = enableMenu;
            this.toolStripButtonEditUser.Enabled = enableMenu;

            //newly added user
            if (newUserID != null)
            {
                // Searches the data rows in view order for the new user's ID. Example: if UserID
                // 42 is at handle 3, focus and top row both become 3, so the new user is focused
                // and scrolled to the top; if it is not found, such as when a filter hides it, the
                // old position is kept.
                for (int p = 0; p < view.DataRowCount; p++)
                {
                    int intUserID = Convert.ToInt32(view.GetRowCellValue(p, "UserID"));
                    if (intUserID == newUserID)
                    {
                        intRowFocus = p;
                        intRowTop = p;
                        break;
                    }
                }
            }

            //restore focused row
            view.BestFitColumns();
            // Restored after BestFitColumns has resized columns for the new data.
            view.FocusedRowHandle = intRowFocus;
            view.TopRowIndex = intRowTop;
        }
        public void EnableGrid(bool enable)
        {
            // When the grid is disabled, the disabled-state painter is switched off as well, so
            // the grid keeps its normal look while not accepting input.
            grid.UseDisabledStatePainter = enable;
            grid.Enabled = enable;
        }
        public void EnableButtonAddUser(bool enable)
        {
            toolStripButtonAddUser.Enabled = enable;
        }
        public void EnableButtonEditUser(bool enable)
        {
            toolStripButtonEditUser.Enabled = enable;
        }
        /// <summary>
        /// The value is read from AppSetting once, when the control is created.
        /// </summary>
        public int LicenseNumberOfUsers()
        {
            return _licenseNumberOfUsers;
        }
        /// <summary>
        /// Reflects the count from the last RefreshGrid call.
        /// </summary>
        public int LicenseAvailableUsers()
        {
            return _licenseAvailableUsers;
        }
        /// <summary>
        /// Adds a placeholder user with UserID -1, the marker that view_RowCellStyle and
        /// view_CustomRowCellEdit use to style it and blank its boolean cells. Setting the data
        /// source to null and back makes the grid rebind to the changed list, and focus goes to the
        /// last row handle.
        /// </summary>
        public void AddNewUser()
        {
            //add user
            var newUser = new CManageUsers.User { UserName = AppSetting.resourceManager.GetString("UsersGrid_NewUser"), UserID = -1 }; 
            _users.Add(newUser);

            //refresh
            grid.DataSource = null;
            grid.DataSource = _users;
            view.RefreshData();

            //set position
            view.FocusedRowHandle = view.RowCount - 1;
        }
        public void FocusGrid()
        {
            view.Focus();
        }

        //
        // E V E N  T S 
        //

        // P O P U P    M E N U    C O L U M N
        //
        private void view_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Only the column header menu is changed; the total summary items are removed from it.
            if (e.MenuType == GridMenuType.Column)
            {
                //hide summary functions
                e.Menu.Hide(DevExpress.XtraGrid.Localization.GridStringId.MenuColumnShowTotalSummary);
                e.Menu.Hide(DevExpress.XtraGrid.Localization.GridStringId.MenuColumnEditTotalSummary);
            }
        }

        // V I E W   R O W    C E L L   C O L O R
        //
        private void view_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // This local name hides the view field; it works on whichever GridView raised the
            // event.
            GridView view = sender as GridView;
            if (view == null)
                return;

            // Only data rows have non-negative handles; group rows and other negative handles are
            // left unstyled.
            if (e.RowHandle >= 0)
            {
                int intUserID = Convert.ToInt32(view.GetRowCellValue(e.RowHandle, this.columnUserID));
                string strUserName = view.GetRowCellValue(e.RowHandle, this.columnUserName).ToString().Trim();
                bool blnActivated = Convert.ToBoolean(view.GetRowCellValue(e.RowHandle, this.columnActivated));

                // The branches are checked in order, so only the first match applies: a focused
                // real row is highlighted, a focused placeholder (-1) is highlighted and bold, an
                // unfocused row of the logged-in user is bold, and otherwise a user named
                // "sysadmin" is bold in the highlight colour.
                if (e.RowHandle == view.FocusedRowHandle && intUserID != -1)
                {
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = Color.White;
                }
                else if (e.RowHandle == view.FocusedRowHandle && intUserID == -1)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                    e.Appearance.BackColor = SystemColors.Highlight;
                    e.Appearance.ForeColor = Color.White;
                }
                else if (e.RowHandle != view.FocusedRowHandle && intUserID == AppSetting.intUserID)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                }
                else if (strUserName == "sysadmin")
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                    e.Appearance.ForeColor = SystemColors.Highlight;
                }

                // Applied after the chain above, so an unfocused, deactivated row always gets gray
                // text, even the sysadmin row whose text was coloured just before.
                if (e.RowHandle != view.FocusedRowHandle && blnActivated == false)
                {
                    e.Appearance.ForeColor = Color.Gray;
                }
            }
        }

        // V I E W    F O C U S   C H A N G E D 
        //
        private void view_FocusedRowObjectChanged(object sender, FocusedRowObjectChangedEventArgs e)
        {
            //loads users settings
            _parentWindow.LoadUserSettings(view.GetRow(e.FocusedRowHandle) as CManageUsers.User);
        }

        // V I E W    Add  U S E R
        //
        private void toolStripButtonAddUser_Click(object sender, EventArgs e)
        {
            // The parent window does the actual adding; this control only passes on the click.
            _parentWindow.AddUser();
        }

        // V I E W    Edit  U S E R
        //
        private void toolStripButtonEditUser_Click(object sender, EventArgs e)
        {
            // The parent window does the actual editing, including working out which user is
            // focused.
            _parentWindow.EditUser();
        }

        // V I E     COLUMN COLOR
        //
        private void view_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            // Trimming two pixels leaves a small gap between adjacent header fills.
            Rectangle bounds = e.Bounds;
            bounds.Width = bounds.Width - 2;

            // Both gradient colours are the same, so the header gets a solid fill of the
            // application colour; Handled stops the default header painting.
            using (Brush hatch = new LinearGradientBrush(e.Bounds, AppSetting.colorAppColor1, AppSetting.colorAppColor1, LinearGradientMode.ForwardDiagonal))
            {
                e.Cache.FillRectangle(hatch, bounds);
                e.Appearance.DrawString(e.Cache, e.Info.Caption, e.Info.CaptionRect);
                e.Handled = true;
            }

            // Because default painting is skipped, inner elements such as sort and filter glyphs
            // are drawn here, skipping any that are not visible.
            foreach (DrawElementInfo info in e.Info.InnerElements)
            {
                if (!info.Visible)
                    continue;

                ObjectPainter.DrawObject(e.Cache, info.ElementPainter, info.ElementInfo);
            }
        }

        // R E P O S I T O R Y    C O L U M N 
        //
        private bool NeedToHideDiscontinuedCheckbox(GridView view, int rowHandler)
        {
            // Returns true only for the placeholder row with UserID -1.
            int intUserID = Convert.ToInt32(view.GetRowCellValue(rowHandler, this.columnUserID));

            if (intUserID == -1)
                return true;
            return false;
        }
        private void view_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // For the Activated, WinAut and IsLogged columns, the placeholder row gets the empty
            // editor so no True/False image shows; every other row keeps the column's image combo
            // editor.
            if (e.Column.FieldName == "Activated")
            {
                if (NeedToHideDiscontinuedCheckbox(sender as GridView, e.RowHandle))
                {
                    e.RepositoryItem = this.emptyEditor;
                    return;
                }
            }

            if (e.Column.FieldName == "WinAut")
            {
                if (NeedToHideDiscontinuedCheckbox(sender as GridView, e.RowHandle))
                {
                    e.RepositoryItem = this.emptyEditor;
                    return;
                }
            }

            if (e.Column.FieldName == "IsLogged")
            {
                if (NeedToHideDiscontinuedCheckbox(sender as GridView, e.RowHandle))
                {
                    e.RepositoryItem = this.emptyEditor;
                    return;
                }
            }

        }

        // E X P O R T   G R I D $
        //
        private void toolStripButtonExportToExcel_Click(object sender, EventArgs e)
        {
            // Clears the application's Temp folder, gets an Export_ file name with an xlsx
            // extension from CIO, exports the view and opens the file with the shell. Any
            // exception is shown as a message box.
            try
            {
                //start wait cursor
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                //export filename
                string strFilename = AppSetting.strApplicationFolder + "Temp";
                CIO.ClearFolder(strFilename);

                //create file
                strFilename = CIO.CheckTempFileExits(strFilename, "Export_", "xlsx");

                //export
                XlsxExportOptionsEx options = new XlsxExportOptionsEx();
                // WYSIWYG export writes what the grid shows, so only the visible columns and the
                // current filter are exported.
                options.ExportType = ExportType.WYSIWYG;
                view.ExportToXlsx(strFilename, options);

                //open file
                System.Diagnostics.Process.Start(strFilename);


                //reset cursor
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            catch (System.Exception error)
            {
                XtraMessageBox.Show(error.Message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        // S A V E    G R I D $
        //
        private void toolStripButtonSaveGridLayout_Click(object sender, EventArgs e)
        {
            //stream
            Stream itemstream = new MemoryStream();

            //saving grid state
            view.SaveLayoutToStream(itemstream);

            //extracting string from stream
            itemstream.Seek(0, System.IO.SeekOrigin.Begin);
            // SaveLayoutToStream leaves the position at the end of the stream; without the Seek
            // above, ReadToEnd would return an empty string.
            StreamReader r = new StreamReader(itemstream);
            string strgridLayout = r.ReadToEnd();

            //get
            CGridSettings.GridLayout grd = CGridSettingsHandler.GetGridLayout(AppSetting.intUserID, _gridType);

            //are you sure
            if (XtraMessageBox.Show(AppSetting.resourceManager.GetString("UsersGrid_SaveGridLayout"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //apply settings
                if (grd == null)
                {
                    // The layout is captured before the question is asked but is stored only on
                    // Yes: it is inserted if none exists yet for this user and grid type, and
                    // otherwise updated by its GridLayoutID.
                    CGridSettingsHandler.AddGridLayout(AppSetting.intUserID, _gridType, strgridLayout, "Layout");
                }
                else
                {
                    CGridSettingsHandler.UpdateGridLayout(grd.GridLayoutID, strgridLayout);
                }
            }
        }

        // Reset    G R I D $
        //
        private void toolStripButtonResetGridLayout_Click(object sender, EventArgs e)
        {
            // On Yes, restores the snapshot from ReadDefaultGridLayout, expands groups, best-fits
            // columns and reapplies the "Activated = True" filter used when no layout is saved,
            // then stores the result without asking again.
            if (XtraMessageBox.Show(AppSetting.resourceManager.GetString("UsersGrid_ResetGridLayout"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //stream
                MemoryStream XmlMemoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(_defaultGridLayout));

                //set columns to default
                view.RestoreLayoutFromStream(XmlMemoryStream);
                view.ExpandAllGroups();
                view.BestFitColumns();
                view.ActiveFilterString = "Activated = True";

                //save default grid settings
                SaveGridLayout();
            }
        }
        /// <summary>
        /// Does the same capture and insert-or-update as the Save button, but without a
        /// confirmation; it is called after a reset.
        /// </summary>
        private void SaveGridLayout()
        {
            //stream
            Stream itemstream = new MemoryStream();

            //saving grid state
            view.SaveLayoutToStream(itemstream);

            //extracting string from stream
            itemstream.Seek(0, System.IO.SeekOrigin.Begin);
            StreamReader r = new StreamReader(itemstream);
            string strgridLayout = r.ReadToEnd();

            //get
            CGridSettings.GridLayout grd = CGridSettingsHandler.GetGridLayout(AppSetting.intUserID, _gridType);

            //apply settings
            if (grd == null)
            {
                CGridSettingsHandler.AddGridLayout(AppSetting.intUserID, _gridType, strgridLayout, "Layout");
            }
            else
            {
                CGridSettingsHandler.UpdateGridLayout(grd.GridLayoutID, strgridLayout);
            }
        }

        // R E A D   D E F A U L T   G R I D   L A Y O U T $
        //
        private void ReadDefaultGridLayout() 
        {
            //get Layout from FullLayout
            Stream itemstream = new MemoryStream();
            // The FullLayout option saves every layout option, so restoring this snapshot resets
            // all of them.
            view.SaveLayoutToStream(itemstream, OptionsLayoutBase.FullLayout);

            //extracting string from stream
            itemstream.Seek(0, System.IO.SeekOrigin.Begin);
            StreamReader r = new StreamReader(itemstream);
            _defaultGridLayout = r.ReadToEnd();
        }

        // A P P L     G R I D    S E T T I N G S
        //
        private void AddGridSettings()
        {
            // When a saved layout exists, its XML string is turned into UTF-8 bytes and restored;
            // when none exists, only a filter is applied.
            CGridSettings.GridLayout grd = CGridSettingsHandler.GetGridLayout(AppSetting.intUserID, _gridType);

            //apply settings
            if (grd != null)
            {
                MemoryStream XmlMemoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(grd.XML));
                this.view.RestoreLayoutFromStream(XmlMemoryStream);
            }
            else 
            {
                // With no saved layout, only activated users are shown by default.
                view.ActiveFilterString = "Activated = True";
            }
        }
    }
}
