/*
 * Windows Forms dialog for listing, adding and editing application users and choosing how each
 * user's access is granted, with license seat counts shown in a strip across the top. The upper
 * pane holds a UsersGrid, the lower left a SettingsUser editor, and the lower right whichever of
 * three rights controls SelectRigtsGrid makes visible: a recon group tree, a list of the user's
 * rights groups, or a checkable rights group list. AddUser and EditUser put the form into a mode
 * tracked by _addUser and _editUser. buttonSave_Click checks the name and license seats and writes
 * through CManageUsersHandler, and buttonCancel_Click leaves the mode. The user's profile name
 * decides whether rights come from recon groups, rights groups, entities, or need no selection at
 * all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using EvvaFen.GUI.ManageProfiles;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageRightsGroups;
using EvvaFen.BusinessLogic.ManageUsers;

namespace EvvaFen.GUI.ManageUsers
{
    /// <summary>
    /// Public methods LoadUserSettings, RefreshUsersGrid, AddUser and EditUser are reachable by the
    /// UsersGrid, which is constructed with a reference to this form.
    /// </summary>
    public class FManageUsers : Form
    {
        #region Fields

        /// <summary>
        /// Lower-case built-in profile names that the code compares against UserProfileName.
        /// LoadUserSettings and EditUser lower-case the name before comparing; the profile-change
        /// handler and buttonSave_Click compare the name as stored.
        /// </summary>
        private const string USER_PROFILE_NAME_SYSADMIN = "sysadmin";
        private const string USER_PROFILE_NAME_ADMIN = "admin";
        private const string USER_PROFILE_NAME_ENTITYADMIN = "entityadmin";

        private IContainer components = null;
        private SplitContainer split1;
        private SplitContainer split2;
        private SplitContainer splitUsers;
        private SplitContainer splitUserSettings;
        private SplitContainer splitUserRights;
        private ToolStrip toolStripUsers;
        private ToolStripLabel toolStripLabelUsers;
        private ToolStrip toolStripUserSettings;
        private ToolStripLabel toolStripLabelUserSettings;
        private ToolStrip toolStripUserRights;
        private ToolStripLabel toolStripLabelUserRights;
        private SplitContainer splitMain;
        /// <summary>
        /// Created in SetupForm rather than in InitializeComponent, and shares split4.Panel1 with
        /// both selectors; only one of the three is visible at a time.
        /// </summary>
        private EvvaFen.GUI.ReconGroupSelector.ReconGroupTreeList _reconGroupTreeList;
        private ToolStrip toolStripLicenseInfo;
        private ToolStripLabel toolStripLabelAvailableUsers;
        private ToolStripLabel toolStripLabelUsersLeft;
        private Button buttonCancel;
        private Button buttonSave;
        private Button buttonClose;
        private UsersGrid _usersGrid;

        private StandardControls.ListBoxSelector _listBoxSelector;
        private StandardControls.CheckedListBoxSelector _checkedListBoxSelector;
        private Button buttonManageRightsGroups;

        /// <summary>
        /// Recomputed on every RefreshUsersGrid. While true, the rights group toggle refuses to be
        /// switched on.
        /// </summary>
        private bool _noRightsGroups = false;
        /// <summary>
        /// Mode flags. At rest both are false and the rights controls stay read-only. AddUser or
        /// EditUser sets one, and save or cancel clears both.
        /// </summary>
        private bool _editUser = false;
        private bool _addUser = false;

        #endregion

        #region Controls

        /// <summary>
        /// InitializeComponent must run first because SetupLang and SetupForm use the controls it
        /// creates.
        /// </summary>
        public FManageUsers()
        {
            InitializeComponent();
            SetupLang();
            SetupForm();
        }

        /// <summary>
        /// Runs once at construction. It styles the tool strips, adds the runtime-built grid, tree
        /// and selectors to their panels, and wires SettingsUser events. It then loads the users
        /// and puts the form in its idle state, with the toggle disabled.
        /// </summary>
        private void SetupForm()
        {
            toolStripLicenseInfo.Renderer = new MySR();
            toolStripUsers.Renderer = new MySR();
            toolStripUsers.BackColor = AppSetting.colorAppColor1;
            toolStripUserSettings.Renderer = new MySR();
            toolStripUserSettings.BackColor = AppSetting.colorAppColor1;
            toolStripUserRights.Renderer = new MySR();
            toolStripUserRights.BackColor = AppSetting.colorAppColor1;
            toolStripLabelUsers.ForeColor = Color.White;
            toolStripLabelUsers.BackColor = AppSetting.colorAppColor1;
            toolStripLabelUsers.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
            toolStripLabelUserSettings.ForeColor = Color.White;
            toolStripLabelUserSettings.BackColor = AppSetting.colorAppColor1;
            toolStripLabelUserSettings.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
            toolStripLabelUserRights.ForeColor = Color.White;
            toolStripLabelUserRights.BackColor = AppSetting.colorAppColor1;
            toolStripLabelUserRights.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
            toolStripLabelAvailableUsers.Font = AppSetting.fontStandard;
            toolStripLabelUsersLeft.Font = AppSetting.fontStandard;
            checkButtonRightsGroupsEnable.Font = AppSetting.fontStandardBold;
            checkButtonRightsGroupsEnable.LookAndFeel.UseDefaultLookAndFeel = false;
            checkButtonRightsGroupsEnable.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;         
            buttonCancel.Font = AppSetting.fontStandard;
            buttonClose.Font = AppSetting.fontStandard;
            buttonSave.Font = AppSetting.fontStandard;
            buttonManageRightsGroups.Font = AppSetting.fontStandard;
            buttonManageProfiles.Font = AppSetting.fontStandard;

            // usersGrid
            splitUsers.Panel2.Controls.Clear();
            this._usersGrid = new UsersGrid(this, 1);
            splitUsers.Panel2.Controls.Add(this._usersGrid);
            this._usersGrid.Dock = DockStyle.Fill;

            // rolesGrid
            this._reconGroupTreeList = new EvvaFen.GUI.ReconGroupSelector.ReconGroupTreeList(2);
            this._reconGroupTreeList.RefreshTreeView(true, false, false, false, true);
            this.split4.Panel1.Controls.Add(this._reconGroupTreeList);
            this._reconGroupTreeList.Dock = DockStyle.Fill;

            // Ticking Activated or changing the profile in the settings editor feeds back into
            // which rights controls are shown and whether they are editable.
            this.settingsUser.CheckEditActivatedCheckedChanged += new SettingsUser.CheckEditActivatedCheckedChangedHandler(settingsUser_CheckEditActivatedCheckedChanged);
            this.settingsUser.ComboBoxEditUserProfileNameSelectedIndexChanged += new SettingsUser.ComboBoxEditUserProfileNameSelectedIndexChangedHandler(settingsUser_ComboBoxEditUserProfileNameSelectedIndexChanged);

            // Rights Grids
            this._listBoxSelector = new StandardControls.ListBoxSelector();
            // The member names are RightsGroup property names. IsSelected on the checked list is
            // what EditUser sets to pre-tick the groups a user already belongs to.
            this._listBoxSelector.SetValueMember("RightsGroupID");
            this._listBoxSelector.SetDisplayMember("RightsGroupName");
            this.split4.Panel1.Controls.Add(this._listBoxSelector);
            this._listBoxSelector.Dock = DockStyle.Fill;

            this._checkedListBoxSelector = new StandardControls.CheckedListBoxSelector();
            this._checkedListBoxSelector.SetValueMember("RightsGroupID");
            this._checkedListBoxSelector.SetDisplayMember("RightsGroupName");
            this._checkedListBoxSelector.SetCheckMember("IsSelected");
            this.split4.Panel1.Controls.Add(this._checkedListBoxSelector);
            this._checkedListBoxSelector.Dock = DockStyle.Fill;

            RefreshUsersGrid();

            // Entity admins may not open the rights group or profile dialogs from here.
            if (AppSetting.userCredentials.ProfileType == BusinessLogic.UserCredentials.CUserCredentials.Profile.EntityAdmin)
            {
                buttonManageRightsGroups.Visible = false;
                buttonManageProfiles.Visible = false;
            }

            // The toggle stays disabled until AddUser or EditUser enables it.
            checkButtonRightsGroupsEnable.Enabled = false;

            this._usersGrid.SetUsersGridInFocus();
        }

        /// <summary>
        /// Loads every caption from the resource manager, so the designer's English texts are
        /// replaced at runtime. The rights header starts in its recon-group wording.
        /// </summary>
        private void SetupLang()
        {
            this.Text = AppSetting.resourceManager.GetString("FManageUsers_Text");                                         
            buttonCancel.Text = AppSetting.resourceManager.GetString("FManageUsers_buttonCancel");
            buttonSave.Text = AppSetting.resourceManager.GetString("FManageUsers_buttonSave");
            buttonClose.Text = AppSetting.resourceManager.GetString("FManageUsers_buttonClose");
            toolStripLabelUsers.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUsers");
            toolStripLabelUserSettings.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserSettings");
            toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaReconGroups");
            checkButtonRightsGroupsEnable.Text = AppSetting.resourceManager.GetString("FManageUsers_checkButtonRightsGroupsEnable_Disable");
            buttonManageRightsGroups.Text = AppSetting.resourceManager.GetString("FManageUsers_buttonManageRightsGroups");
            buttonManageProfiles.Text = AppSetting.resourceManager.GetString("FManageUsers_buttonManageProfiles");
        }

        /// <summary>
        /// Refresh users grid after add/edit, or during setup using the newUserId to position focused row 
        /// </summary>
        /// <param name="newUserID">the user id of the newly added user</param>
        public void RefreshUsersGrid(int? newUserID = null)
        {
            if (CManageRightsGroupsHandler.GetRightsGroups().Count == 0)
            {
                _noRightsGroups = true;
            }
            else
            {
                _noRightsGroups = false;
            }

            this._usersGrid.RefreshGrid(newUserID);

            // add no of users available.
            this.toolStripLabelAvailableUsers.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelAvailableUsers") + this._usersGrid.LicenseNumberOfUsers();
            toolStripLabelUsersLeft.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUsersLeft") + this._usersGrid.LicenseAvailableUsers().ToString();

            if (this._usersGrid.LicenseAvailableUsers() <= 0)
            {
                toolStripLabelUsersLeft.ForeColor = Color.Red;
            }
            else
            {
                toolStripLabelUsersLeft.ForeColor = SystemColors.Highlight;
            }

            this._usersGrid.FocusGrid();
        }

        /// <summary>
        /// Load user settings into controls for selected user
        /// </summary>
        /// <param name="user">the users Settings</param> 
        public void LoadUserSettings(CManageUsers.User user)
        {
            // During an add, the new user's defaults in the editor must not be overwritten by
            // whichever row the grid reports.
            if (this._addUser)
            {
                return;
            }

            if (user != null)
            {
                // Lower-cased so that the comparisons below match the constants regardless of the
                // stored casing.
                string profileName = user.UserProfileName.ToLower();

                this.settingsUser.RefreshGrid(user);

                if (profileName == USER_PROFILE_NAME_ENTITYADMIN)
                { 
                    // Entity admins get their rights shown per entity; every other profile gets
                    // per-recon-group checks.
                    this._reconGroupTreeList.SetupEntityAdminCheckedRights(user.Rights);
                }
                else
                {
                    this._reconGroupTreeList.AddUserCheckedUserRights(user.Rights);
                }

                // With neither mode flag set, this leaves every rights control read-only, whatever
                // the user's Activated value.
                this.EnableControlsByActivatedUser(user.Activated);
                this._listBoxSelector.RefreshData(user.RightsGroups);

                // Is this a single or resub user profile
                bool HasRightsToAllEntites = false;
                // A blank or whitespace-only permission string leaves HasRightsToAllEntites false.
                // Otherwise the JSON is deserialized with Newtonsoft to read that flag.
                if (user.UserProfilePermission.Trim() != string.Empty)
                {
                    HasRightsToAllEntites = Newtonsoft.Json.JsonConvert.DeserializeObject<CManageProfiles.ProfilePermission>(user.UserProfilePermission).HasRightsToAllEntites;
                }

                // The non-short-circuit | evaluates both sides, which here only costs comparing
                // two booleans. Such users need no rights selection, so the toggle panel collapses
                // and the header is blanked.
                if ((profileName == USER_PROFILE_NAME_SYSADMIN || profileName == USER_PROFILE_NAME_ADMIN) | HasRightsToAllEntites)
                {
                    this.SelectRigtsGrid(RightsGrid.None);
                    this.split4.Panel2Collapsed = true;
                    toolStripLabelUserRights.Text = "";

                    return;
                }
                else if (profileName == USER_PROFILE_NAME_ENTITYADMIN)
                { 
                    // Entity admins always use the tree with recon group selection hidden, so the
                    // rights group toggle is forced off and its panel collapsed.
                    this.split4.Panel2Collapsed = true;

                    this.checkButtonRightsGroupsEnable.Checked = false;
                    this.SelectRigtsGrid(RightsGrid.ReconTree);
                    this._reconGroupTreeList.HideReconGroupSelection(true);

                    toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaEntities");

                    return;
                }
                else
                {
                    this._reconGroupTreeList.HideReconGroupSelection(false);
                    this.split4.Panel2Collapsed = false;
                    this.checkButtonRightsGroupsEnable.Visible = true;
                }

                // A user who already has rights groups is shown through the plain list of those
                // groups; a user with none is shown through the recon tree.
                if (user.RightsGroups.Count > 0)
                {                    
                    this.SelectRigtsGrid(RightsGrid.RightsList);
                    SetCheckButtonIconAndText(true);
                    
                    this.checkButtonRightsGroupsEnable.Checked = true;
                    toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaRightsGroups");
                }
                else
                {
                    this.SelectRigtsGrid(RightsGrid.ReconTree);
                    SetCheckButtonIconAndText(false);                    
                    
                    this.checkButtonRightsGroupsEnable.Checked = false;
                    this._reconGroupTreeList.Dock = DockStyle.Fill;
                    toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaReconGroups");
                }
            }
        }

        /// <summary>
        /// Expects the sender to be a DevExpress CheckEdit, whose Checked value becomes the new
        /// activation state.
        /// </summary>
        private void settingsUser_CheckEditActivatedCheckedChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.CheckEdit checkBox = sender as DevExpress.XtraEditors.CheckEdit;
            
            this.EnableControlsByActivatedUser(checkBox.Checked);
        }

        /// <summary>
        /// Outside add or edit, everything is locked regardless of activate, and the settings
        /// editor is disabled too. Inside add or edit, an inactive user's rights cannot be changed.
        /// Example: while editing, unticking Activated makes the tree and checked list read-only
        /// and disables the toggle; ticking it again unlocks them.
        /// </summary>
        private void EnableControlsByActivatedUser(bool activate)
        {
            this._reconGroupTreeList.ReadOnly(!activate);

            if (this._editUser || this._addUser)
            {
                checkButtonRightsGroupsEnable.Enabled = activate;
                this._reconGroupTreeList.ReadOnly(!activate);
                this._checkedListBoxSelector.ReadOnly(!activate);
            }
            else
            {
                this._reconGroupTreeList.ReadOnly(true);
                this._checkedListBoxSelector.ReadOnly(true);
                this.checkButtonRightsGroupsEnable.Enabled = false;
                this.settingsUser.EnableGrid(false);
            }
        }

        /// <summary>
        /// Only reacts during add or edit, so profile values loaded while browsing do not change
        /// the layout here. It re-reads the edited settings and applies the same three-way layout
        /// as LoadUserSettings, but it also hides the toggle for the special profiles. For an
        /// ordinary profile it keeps the toggle's current state and shows the checkable selector
        /// rather than the plain list.
        /// </summary>
        private void settingsUser_ComboBoxEditUserProfileNameSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_addUser && !_editUser)
            {
                return;
            }

            CManageUsers.User selectedUser = this.settingsUser.GetUserSettingsAfterChanges();

            // Is this a single or resub user profile
            bool HasRightsToAllEntites = false;
            // Profiles other than the four built-in names are looked up through
            // CManageProfilesHandler to learn whether they cover all entities; the built-in ones
            // keep false here.
            if (selectedUser.UserProfileName != USER_PROFILE_NAME_SYSADMIN && selectedUser.UserProfileName != USER_PROFILE_NAME_ADMIN && selectedUser.UserProfileName != USER_PROFILE_NAME_ENTITYADMIN && selectedUser.UserProfileName != "user")
            {
                HasRightsToAllEntites = CManageProfilesHandler.GetProfile(selectedUser.UserProfileID).UserProfilePermission.HasRightsToAllEntites;
            }

            if ((selectedUser.UserProfileName == USER_PROFILE_NAME_ADMIN || selectedUser.UserProfileName == USER_PROFILE_NAME_SYSADMIN) | HasRightsToAllEntites)
            {                
                this.SelectRigtsGrid(RightsGrid.None);
                this.checkButtonRightsGroupsEnable.Visible = false;
                this.split4.Panel2Collapsed = true;

                toolStripLabelUserRights.Text = "";

                return;
            }
            else if (selectedUser.UserProfileName == USER_PROFILE_NAME_ENTITYADMIN)
            {
                this.checkButtonRightsGroupsEnable.Checked = false;
                this.SelectRigtsGrid(RightsGrid.ReconTree);
                this.checkButtonRightsGroupsEnable.Visible = false;
                this.split4.Panel2Collapsed = true;
                this._reconGroupTreeList.HideReconGroupSelection(true);
  
                toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaEntities");

                return;
            }
            else
            {
                this._reconGroupTreeList.HideReconGroupSelection(false);
                this.split4.Panel2Collapsed = false;
                this.checkButtonRightsGroupsEnable.Visible = true;
            }

            // In edit mode the rights group choice is made on the checkable selector, not on the
            // plain list LoadUserSettings uses for browsing.
            if (this.checkButtonRightsGroupsEnable.Checked)
            {
                this.SelectRigtsGrid(RightsGrid.RightsListSelector);
                toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaRightsGroups");
            }
            else
            {
                this.SelectRigtsGrid(RightsGrid.ReconTree);
                toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaReconGroups");
            }
        }

        /// <summary>
        /// Makes exactly one of the three rights controls visible, or none for RightsGrid.None. Any
        /// other enum value leaves visibility unchanged.
        /// </summary>
        private void SelectRigtsGrid(RightsGrid rightsGrid)
        {
            switch (rightsGrid)
            {
                case RightsGrid.ReconTree:
                    this._reconGroupTreeList.Visible = true;
                    this._listBoxSelector.Visible = false;
                    this._checkedListBoxSelector.Visible = false;
                    break;

                case RightsGrid.RightsList:
                    this._reconGroupTreeList.Visible = false;
                    this._listBoxSelector.Visible = true;
                    this._checkedListBoxSelector.Visible = false;
                    break;

                case RightsGrid.RightsListSelector:
                    this._reconGroupTreeList.Visible = false;
                    this._listBoxSelector.Visible = false;
                    this._checkedListBoxSelector.Visible = true;
                    break;

                case RightsGrid.None:
                    this._reconGroupTreeList.Visible = false;
                    this._listBoxSelector.Visible = false;
                    this._checkedListBoxSelector.Visible = false;
                    break;
            }
        }

        #endregion

        #region Toolbars

        /// <summary>
        /// Switches to edit mode for the user currently in the settings editor. It locks the users
        /// grid and its add and edit buttons, enables save and cancel, and loads a fresh rights
        /// group list into the checkable selector. The user's existing groups are pre-ticked in
        /// that list, but only for non-built-in profiles.
        /// </summary>
        public void EditUser()
        {
            var rightsGroups = EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroupsHandler.GetRightsGroups();
            CManageUsers.User user = this.settingsUser.GetUserSettingsBeforeChanges();

            this.settingsUser.EnableGrid(true);

            this._usersGrid.EnableGrid(false);
            this._usersGrid.EnableButtonAddUser(false);
            this._usersGrid.EnableButtonEditUser(false);          
            this.EnableEditAddUser(true);

            this.checkButtonRightsGroupsEnable.Enabled = true;

            // The nested loop matches on RightsGroupID and marks matches on the freshly fetched
            // list, so only those entries start ticked in the selector.
            if (user.RightsGroups.Count > 0 && user.UserProfileName.ToLower() != USER_PROFILE_NAME_ENTITYADMIN && user.UserProfileName.ToLower() != USER_PROFILE_NAME_SYSADMIN && user.UserProfileName.ToLower() != USER_PROFILE_NAME_ADMIN)
            {
                SelectRigtsGrid(RightsGrid.RightsListSelector);

                foreach (EvvaFen.BusinessLogic.ManageUsers.CManageUsers.RightsGroup userRightsGroup in user.RightsGroups)
                {
                    foreach (EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup rightsGroup in rightsGroups)
                    {
                        if (userRightsGroup.RightsGroupID == rightsGroup.RightsGroupID)
                        {
                            rightsGroup.IsSelected = true;
                        }

                    }
                }
            }

            this._checkedListBoxSelector.RefreshData(rightsGroups);

            this.settingsUser.FocusGrid();
            // Must be set before the next call so that EnableControlsByActivatedUser takes its
            // add/edit branch and unlocks the controls for an active user.
            _editUser = true;

            EnableControlsByActivatedUser(user.Activated);
        }

        /// <summary>
        /// Switches to add mode with default settings from CManageUsersHandler and the recon tree
        /// as the starting rights view. The new user is treated as active for the purpose of
        /// unlocking controls.
        /// </summary>
        public void AddUser()
        {
            this.SelectRigtsGrid(RightsGrid.ReconTree);
                        // Setting Checked here runs the toggle handler while neither mode flag is
                        // set, so the handler returns early. The grid choice above stands.
                        this.checkButtonRightsGroupsEnable.Checked = false;

            // Set before AddNewUser so that LoadUserSettings, if it is called during that step,
            // returns without replacing the defaults loaded next.
            this._addUser = true;
            this._usersGrid.AddNewUser();
            var newUserSettings = CManageUsersHandler.SetupNewUserDefaultSettings();
            this.settingsUser.RefreshGrid(newUserSettings);
            this._reconGroupTreeList.AddUserCheckedUserRights(newUserSettings.Rights);

            var rightsGroups = EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroupsHandler.GetRightsGroups();
            this._checkedListBoxSelector.RefreshData(rightsGroups);

            this.settingsUser.EnableGrid(true);

            this._usersGrid.EnableGrid(false);
            this._usersGrid.EnableButtonAddUser(false);
            this._usersGrid.EnableButtonEditUser(false);
            this.EnableEditAddUser(true);

            this.checkButtonRightsGroupsEnable.Enabled = true;

            this.settingsUser.FocusGrid();

            this.EnableControlsByActivatedUser(true);
        }

        /// <summary>
        /// Leaves either mode without saving. Clearing the flags first matters because
        /// RefreshUsersGrid, and any LoadUserSettings it leads to, then behave as in browse mode.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this._addUser = false;
            this._editUser = false;
            RefreshUsersGrid();
            EnableEditAddUser(false);
            checkButtonRightsGroupsEnable.Enabled = false;
        }

        /// <summary>
        /// Enable or disable save and cacel buttons with add or edit operations.
        /// Also enable or disable button operations when not add or edit. 
        /// </summary>
        /// <param name="enable"></param>
        private void EnableEditAddUser(bool enable)  
        {
            buttonCancel.Enabled = enable;
            buttonSave.Enabled = enable;
            buttonClose.Enabled = !enable;

            buttonManageRightsGroups.Enabled = !enable;
            buttonManageProfiles.Enabled = !enable;
        }

        /// <summary>
        /// Validates the editor and rejects a user name already used by another user ID. It then
        /// adds or updates the user together with the recon tree's checked nodes and returns the
        /// form to browse mode. A new user's ID is passed to RefreshUsersGrid so the grid can
        /// position on it. Any failed check shows a message and leaves the form in its current
        /// mode.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (!this.settingsUser.ValidateUserInfo())
            {
                return;
            }

            CManageUsers.User userBefore = this.settingsUser.GetUserSettingsBeforeChanges();
            CManageUsers.User userAfter = this.settingsUser.GetUserSettingsAfterChanges();

            // The user's own ID is passed so that keeping the same name on an edit is not counted
            // as a clash.
            if (CManageUsersHandler.CheckIfUserNameExist(userAfter.UserName, userAfter.UserID))
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FManageUsers_UserNameExists"));
                return;
            }

            // The tree's table is read in every mode and passed to both AddUser and UpdateUser,
            // even when rights come from groups.
            DataTable dtCheckedNodes = _reconGroupTreeList.GetReconGroupTreeDataTable();
            int? newUserId = null;

            if (_addUser)
            {
                // Every new user except a sysadmin takes a license seat. Example: with
                // CountLicenseAvailableUsers returning 0, adding an admin is refused but adding a
                // sysadmin proceeds.
                if (userAfter.UserProfileName != USER_PROFILE_NAME_SYSADMIN && CManageUsersHandler.CountLicenseAvailableUsers() <= 0)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FManageUsers_NoUsersLeft"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // When the toggle is off, RightsGroups is passed on as GetUserSettingsAfterChanges
                // returned it.
                if (this.checkButtonRightsGroupsEnable.Checked)
                {
                    var lstChkRightsGroups = this._checkedListBoxSelector.GetCheckedItems();
                    List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup> selectedRightsGroups = new List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup>();
                    userAfter.RightsGroups = new List<CManageUsers.RightsGroup>();

                    foreach (EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup rightsGroup in lstChkRightsGroups)
                    {
                        userAfter.RightsGroups.Add(new CManageUsers.RightsGroup()
                        {
                            RightsGroupID = rightsGroup.RightsGroupID,
                            RightsGroupName = rightsGroup.RightsGroupName
                        });
                    }
                }

                newUserId = CManageUsersHandler.AddUser(userAfter, dtCheckedNodes);
                userAfter.UserID = newUserId.Value;
            }
            else
            {
                // An edit consumes a seat only when an inactive non-sysadmin becomes active.
                // Example: Activated false before and true after, with 0 seats left, is refused.
                if (userAfter.UserProfileName != USER_PROFILE_NAME_SYSADMIN && !userBefore.Activated && userAfter.Activated && CManageUsersHandler.CountLicenseAvailableUsers() <= 0)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FManageUsers_NoUsersLeft"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Demoting an active sysadmin to another profile also needs a seat. Example:
                // sysadmin to admin, active before and after, with 0 seats left, is refused.
                if (userBefore.UserProfileName == USER_PROFILE_NAME_SYSADMIN && userAfter.UserProfileName != USER_PROFILE_NAME_SYSADMIN && userBefore.Activated && userAfter.Activated && CManageUsersHandler.CountLicenseAvailableUsers() <= 0)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FManageUsers_NoUsersLeft"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Is this a single or resub user profile
                bool HasRightsToAllEntites = false;
                // HasRightsToAllEntites ends up true for sysadmin, admin and custom profiles
                // flagged as all-entities, and false for entityadmin and user.
                if (userAfter.UserProfileName != USER_PROFILE_NAME_SYSADMIN && userAfter.UserProfileName != USER_PROFILE_NAME_ADMIN && userAfter.UserProfileName != USER_PROFILE_NAME_ENTITYADMIN && userAfter.UserProfileName != "user")
                {
                    // Get the profile for this user
                    HasRightsToAllEntites = CManageProfilesHandler.GetProfile(userAfter.UserProfileID).UserProfilePermission.HasRightsToAllEntites;
                }
                else if ((userAfter.UserProfileName == USER_PROFILE_NAME_SYSADMIN || userAfter.UserProfileName == USER_PROFILE_NAME_ADMIN))
                {
                    HasRightsToAllEntites = true;
                }

                // Rights groups are rebuilt from the ticked items only when the toggle is on and
                // the profile does not already cover all entities; otherwise the user's group list
                // is emptied before UpdateUser.
                if (this.checkButtonRightsGroupsEnable.Checked && !HasRightsToAllEntites)
                {
                    var lstChkRightsGroups = this._checkedListBoxSelector.GetCheckedItems();
                    List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup> selectedRightsGroups = new List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup>();
                    userAfter.RightsGroups = new List<CManageUsers.RightsGroup>();

                    foreach (EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup rightsGroup in lstChkRightsGroups)
                    {
                        if (userAfter.UserProfileName != USER_PROFILE_NAME_SYSADMIN && userAfter.UserProfileName != USER_PROFILE_NAME_ADMIN && !HasRightsToAllEntites)
                        {
                            userAfter.RightsGroups.Add(new CManageUsers.RightsGroup()
                            {
                                RightsGroupID = rightsGroup.RightsGroupID,
                                RightsGroupName = rightsGroup.RightsGroupName
                            });
                        }
                    }
                }
                else
                {
                    userAfter.RightsGroups.Clear();
                }

                CManageUsersHandler.UpdateUser(userBefore, userAfter, dtCheckedNodes, HasRightsToAllEntites);
            }

            // Return to browse mode before RefreshUsersGrid, so the reload sees both flags
            // cleared.
            this.EnableEditAddUser(false);
            this.checkButtonRightsGroupsEnable.Enabled = false;
            _addUser = false;
            this._editUser = false;

            RefreshUsersGrid(newUserId);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// After the modal dialog closes, RefreshUsersGrid re-queries the rights groups, so
        /// _noRightsGroups reflects any groups that were created or deleted.
        /// </summary>
        private void buttonManageRightsGroups_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            ManageRightsGroups.FManageRightsGroups fManageRightsGroups = new ManageRightsGroups.FManageRightsGroups();
            fManageRightsGroups.ShowDialog(this);

            RefreshUsersGrid();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The settings editor reloads its profile choices before the grid refresh, so profiles
        /// added in the dialog can be selected at once.
        /// </summary>
        private void buttonManageProfiles_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            ManageProfiles.FManageProfiles fManageProfiles = new ManageProfiles.FManageProfiles();
            fManageProfiles.ShowDialog(this);

            this.settingsUser.AddUsersProfiles();
            RefreshUsersGrid();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Swaps the rights view between the checkable rights group list and the recon tree during
        /// add or edit. With no rights groups defined, switching on shows a message and flips the
        /// button back. That flip raises this handler again with Checked false, and that second
        /// call returns without further change.
        /// </summary>
        private void checkButtonRightsGroupsEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (_noRightsGroups)
            {
                if (this.checkButtonRightsGroupsEnable.Checked)
                {
                    MessageBox.Show(AppSetting.resourceManager.GetString("FManageUsers_NoRightsGroupsCreated"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.checkButtonRightsGroupsEnable.Checked = !this.checkButtonRightsGroupsEnable.Checked;
                }
                return;
            }
            else if (!_addUser && !_editUser)
            {
                return;
            }

            if (checkButtonRightsGroupsEnable.Checked)
            {                
                toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaRightsGroups");
                SelectRigtsGrid(RightsGrid.RightsListSelector);
            }
            else
            {                
                toolStripLabelUserRights.Text = AppSetting.resourceManager.GetString("FManageUsers_toolStripLabelUserRights_ViaReconGroups");
                this.SelectRigtsGrid(RightsGrid.ReconTree);
            }

            SetCheckButtonIconAndText(checkButtonRightsGroupsEnable.Checked);
        }

        /// <summary>
        /// Both states clear the image and show the resource text for the next action. Only the
        /// checked state forces a white background; the unchecked state leaves the current
        /// appearance.
        /// </summary>
        private void SetCheckButtonIconAndText(bool isChecked)
        {
            if(isChecked)
            {
                checkButtonRightsGroupsEnable.ImageOptions.ImageIndex = -1;
                checkButtonRightsGroupsEnable.Text = AppSetting.resourceManager.GetString("FManageUsers_checkButtonRightsGroupsEnable_Disable");
                checkButtonRightsGroupsEnable.Appearance.BackColor = System.Drawing.Color.White;
                checkButtonRightsGroupsEnable.Appearance.BackColor2 = System.Drawing.Color.White;              
            }
            else
            {
                checkButtonRightsGroupsEnable.ImageOptions.ImageIndex = -1;
                checkButtonRightsGroupsEnable.Text = AppSetting.resourceManager.GetString("FManageUsers_checkButtonRightsGroupsEnable_Enable");
            }
        }

        #endregion

        /// <summary>
        /// Tool strip renderer that draws no border, because the overridden border hook is left
        /// empty. The tool strips in SetupForm use it.
        /// </summary>
        public class MySR : ToolStripSystemRenderer
        {
            public MySR() { }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e) { }
        }

        #region managers

        /// <summary>
        /// Names the rights views SelectRigtsGrid can show. RightsList lists the groups of the user
        /// being browsed; RightsListSelector is the checkable list used while adding or editing.
        /// </summary>
        private enum RightsGrid
        {
            None,
            ReconTree,
            RightsList,
            RightsListSelector
        }

        #endregion

        #region Windows Form Designer generated code

        private Button buttonManageProfiles;
        /// <summary>
        /// User settings editor whose Activated and profile events are handled in SetupForm and
        /// whose before and after snapshots drive buttonSave_Click.
        /// </summary>
        private SettingsUser settingsUser;
        private System.Windows.Forms.ImageList imageListRights;
        /// <summary>
        /// Its Panel1 holds the three rights controls added in SetupForm; its fixed Panel2 holds
        /// the rights group toggle and is collapsed for profiles that do not use it.
        /// </summary>
        private System.Windows.Forms.SplitContainer split4;
        private DevExpress.XtraEditors.CheckButton checkButtonRightsGroupsEnable;
        
        /// <summary>
        /// Disposes the designer component container when disposing is true, then defers to
        /// Form.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the static layout. splitMain puts the license strip above split1. split1 stacks
        /// the users area over split2, and split2 sets the settings editor beside the rights area.
        /// Several fonts, colours and captions set here are overwritten at runtime by SetupLang and
        /// SetupForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FManageUsers));
            this.split1 = new System.Windows.Forms.SplitContainer();
            this.splitUsers = new System.Windows.Forms.SplitContainer();
            this.toolStripUsers = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelUsers = new System.Windows.Forms.ToolStripLabel();
            this.split2 = new System.Windows.Forms.SplitContainer();
            this.splitUserSettings = new System.Windows.Forms.SplitContainer();
            this.toolStripUserSettings = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelUserSettings = new System.Windows.Forms.ToolStripLabel();
            this.settingsUser = new EvvaFen.GUI.ManageUsers.SettingsUser();
            this.splitUserRights = new System.Windows.Forms.SplitContainer();
            this.toolStripUserRights = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelUserRights = new System.Windows.Forms.ToolStripLabel();
            this.split4 = new System.Windows.Forms.SplitContainer();
            this.checkButtonRightsGroupsEnable = new DevExpress.XtraEditors.CheckButton();
            this.imageListRights = new System.Windows.Forms.ImageList(this.components);
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.toolStripLicenseInfo = new System.Windows.Forms.ToolStrip();
            this.toolStripLabelAvailableUsers = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabelUsersLeft = new System.Windows.Forms.ToolStripLabel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonManageRightsGroups = new System.Windows.Forms.Button();
            this.buttonManageProfiles = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.split1)).BeginInit();
            this.split1.Panel1.SuspendLayout();
            this.split1.Panel2.SuspendLayout();
            this.split1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitUsers)).BeginInit();
            this.splitUsers.Panel1.SuspendLayout();
            this.splitUsers.SuspendLayout();
            this.toolStripUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.split2)).BeginInit();
            this.split2.Panel1.SuspendLayout();
            this.split2.Panel2.SuspendLayout();
            this.split2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitUserSettings)).BeginInit();
            this.splitUserSettings.Panel1.SuspendLayout();
            this.splitUserSettings.Panel2.SuspendLayout();
            this.splitUserSettings.SuspendLayout();
            this.toolStripUserSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitUserRights)).BeginInit();
            this.splitUserRights.Panel1.SuspendLayout();
            this.splitUserRights.Panel2.SuspendLayout();
            this.splitUserRights.SuspendLayout();
            this.toolStripUserRights.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.split4)).BeginInit();
            this.split4.Panel2.SuspendLayout();
            this.split4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.toolStripLicenseInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // split1
            // 
            this.split1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split1.Location = new System.Drawing.Point(0, 0);
            this.split1.Name = "split1";
            this.split1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // split1.Panel1
            // 
            this.split1.Panel1.Controls.Add(this.splitUsers);
            // 
            // split1.Panel2
            // 
            this.split1.Panel2.Controls.Add(this.split2);
            this.split1.Size = new System.Drawing.Size(984, 653);
            this.split1.SplitterDistance = 313;
            this.split1.TabIndex = 0;
            // 
            // splitUsers
            // 
            this.splitUsers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitUsers.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitUsers.IsSplitterFixed = true;
            this.splitUsers.Location = new System.Drawing.Point(0, 0);
            this.splitUsers.Name = "splitUsers";
            this.splitUsers.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitUsers.Panel1
            // 
            this.splitUsers.Panel1.Controls.Add(this.toolStripUsers);
            this.splitUsers.Size = new System.Drawing.Size(984, 313);
            this.splitUsers.SplitterDistance = 25;
            this.splitUsers.SplitterWidth = 1;
            this.splitUsers.TabIndex = 0;
            // 
            // toolStripUsers
            // 
            this.toolStripUsers.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripUsers.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelUsers});
            this.toolStripUsers.Location = new System.Drawing.Point(0, 0);
            this.toolStripUsers.Name = "toolStripUsers";
            this.toolStripUsers.Size = new System.Drawing.Size(982, 25);
            this.toolStripUsers.TabIndex = 0;
            this.toolStripUsers.Text = "toolStripUsers";
            // 
            // toolStripLabelUsers
            // 
            this.toolStripLabelUsers.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelUsers.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelUsers.Name = "toolStripLabelUsers";
            this.toolStripLabelUsers.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
            this.toolStripLabelUsers.Size = new System.Drawing.Size(61, 22);
            this.toolStripLabelUsers.Text = "Users";
            // 
            // split2
            // 
            this.split2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split2.Location = new System.Drawing.Point(0, 0);
            this.split2.Name = "split2";
            // 
            // split2.Panel1
            // 
            this.split2.Panel1.Controls.Add(this.splitUserSettings);
            // 
            // split2.Panel2
            // 
            this.split2.Panel2.Controls.Add(this.splitUserRights);
            this.split2.Size = new System.Drawing.Size(984, 336);
            this.split2.SplitterDistance = 468;
            this.split2.SplitterWidth = 1;
            this.split2.TabIndex = 0;
            // 
            // splitUserSettings
            // 
            this.splitUserSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitUserSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitUserSettings.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitUserSettings.IsSplitterFixed = true;
            this.splitUserSettings.Location = new System.Drawing.Point(0, 0);
            this.splitUserSettings.Name = "splitUserSettings";
            this.splitUserSettings.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitUserSettings.Panel1
            // 
            this.splitUserSettings.Panel1.Controls.Add(this.toolStripUserSettings);
            // 
            // splitUserSettings.Panel2
            // 
            this.splitUserSettings.Panel2.Controls.Add(this.settingsUser);
            this.splitUserSettings.Size = new System.Drawing.Size(468, 336);
            this.splitUserSettings.SplitterDistance = 25;
            this.splitUserSettings.SplitterWidth = 1;
            this.splitUserSettings.TabIndex = 1;
            // 
            // toolStripUserSettings
            // 
            this.toolStripUserSettings.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripUserSettings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripUserSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelUserSettings});
            this.toolStripUserSettings.Location = new System.Drawing.Point(0, 0);
            this.toolStripUserSettings.Name = "toolStripUserSettings";
            this.toolStripUserSettings.Size = new System.Drawing.Size(466, 25);
            this.toolStripUserSettings.TabIndex = 1;
            this.toolStripUserSettings.Text = "toolStrip1";
            // 
            // toolStripLabelUserSettings
            // 
            this.toolStripLabelUserSettings.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelUserSettings.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelUserSettings.Name = "toolStripLabelUserSettings";
            this.toolStripLabelUserSettings.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
            this.toolStripLabelUserSettings.Size = new System.Drawing.Size(78, 22);
            this.toolStripLabelUserSettings.Text = "Settings";
            // 
            // settingsUser
            // 
            this.settingsUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingsUser.Location = new System.Drawing.Point(0, 0);
            this.settingsUser.Name = "settingsUser";
            this.settingsUser.Size = new System.Drawing.Size(466, 308);
            this.settingsUser.TabIndex = 0;
            // 
            // splitUserRights
            // 
            this.splitUserRights.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitUserRights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitUserRights.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitUserRights.IsSplitterFixed = true;
            this.splitUserRights.Location = new System.Drawing.Point(0, 0);
            this.splitUserRights.Name = "splitUserRights";
            this.splitUserRights.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitUserRights.Panel1
            // 
            this.splitUserRights.Panel1.Controls.Add(this.toolStripUserRights);
            this.splitUserRights.Panel2.Controls.Add(this.split4);
            this.splitUserRights.Size = new System.Drawing.Size(515, 336);
            this.splitUserRights.SplitterDistance = 25;
            this.splitUserRights.SplitterWidth = 1;
            this.splitUserRights.TabIndex = 1;
            // 
            // toolStripUserRights
            // 
            this.toolStripUserRights.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripUserRights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripUserRights.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripUserRights.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelUserRights});
            this.toolStripUserRights.Location = new System.Drawing.Point(0, 0);
            this.toolStripUserRights.Name = "toolStripUserRights";
            this.toolStripUserRights.Size = new System.Drawing.Size(513, 23);
            this.toolStripUserRights.TabIndex = 2;
            this.toolStripUserRights.Text = "toolStripUserRights";
            // 
            // toolStripLabelUserRights
            // 
            this.toolStripLabelUserRights.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelUserRights.ForeColor = System.Drawing.Color.White;
            this.toolStripLabelUserRights.Name = "toolStripLabelUserRights";
            this.toolStripLabelUserRights.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
            this.toolStripLabelUserRights.Size = new System.Drawing.Size(67, 20);
            this.toolStripLabelUserRights.Text = "Rights";
            // 
            // split4
            // 
            this.split4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split4.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.split4.IsSplitterFixed = true;
            this.split4.Location = new System.Drawing.Point(0, 0);
            this.split4.Name = "split4";
            this.split4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // split4.Panel2
            // 
            this.split4.Panel2.Controls.Add(this.checkButtonRightsGroupsEnable);
            this.split4.Size = new System.Drawing.Size(513, 308);
            this.split4.SplitterDistance = 272;
            this.split4.TabIndex = 0;
            // 
            // checkButtonRightsGroupsEnable
            // 
            this.checkButtonRightsGroupsEnable.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkButtonRightsGroupsEnable.Appearance.Options.UseFont = true;
            this.checkButtonRightsGroupsEnable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkButtonRightsGroupsEnable.ImageOptions.ImageIndex = 0;
            this.checkButtonRightsGroupsEnable.Location = new System.Drawing.Point(0, 0);
            this.checkButtonRightsGroupsEnable.Name = "checkButtonRightsGroupsEnable";
            this.checkButtonRightsGroupsEnable.Size = new System.Drawing.Size(513, 32);
            this.checkButtonRightsGroupsEnable.TabIndex = 28;
            this.checkButtonRightsGroupsEnable.Text = "Select Via Reconciliation Groups";
            this.checkButtonRightsGroupsEnable.CheckedChanged += new System.EventHandler(this.checkButtonRightsGroupsEnable_CheckedChanged);
            // 
            // imageListRights
            // 
            this.imageListRights.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRights.ImageStream")));
            this.imageListRights.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRights.Images.SetKeyName(0, "x-mark-16_gray.png");
            this.imageListRights.Images.SetKeyName(1, "Reconcile_Done.gif");
            // 
            // splitMain
            // 
            this.splitMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitMain.IsSplitterFixed = true;
            this.splitMain.Location = new System.Drawing.Point(12, 8);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.toolStripLicenseInfo);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.split1);
            this.splitMain.Size = new System.Drawing.Size(984, 679);
            this.splitMain.SplitterDistance = 25;
            this.splitMain.SplitterWidth = 1;
            this.splitMain.TabIndex = 1;
            // 
            // toolStripLicenseInfo
            // 
            this.toolStripLicenseInfo.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripLicenseInfo.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLicenseInfo.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripLicenseInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelAvailableUsers,
            this.toolStripLabelUsersLeft});
            this.toolStripLicenseInfo.Location = new System.Drawing.Point(0, 0);
            this.toolStripLicenseInfo.Name = "toolStripLicenseInfo";
            this.toolStripLicenseInfo.Size = new System.Drawing.Size(984, 25);
            this.toolStripLicenseInfo.TabIndex = 22;
            this.toolStripLicenseInfo.Text = "toolStrip3";
            // 
            // toolStripLabelAvailableUsers
            // 
            this.toolStripLabelAvailableUsers.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelAvailableUsers.ForeColor = System.Drawing.Color.Gray;
            this.toolStripLabelAvailableUsers.Name = "toolStripLabelAvailableUsers";
            this.toolStripLabelAvailableUsers.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.toolStripLabelAvailableUsers.Size = new System.Drawing.Size(124, 22);
            this.toolStripLabelAvailableUsers.Text = "Available Users: 10";
            // 
            // toolStripLabelUsersLeft
            // 
            this.toolStripLabelUsersLeft.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelUsersLeft.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabelUsersLeft.ForeColor = System.Drawing.SystemColors.Highlight;
            this.toolStripLabelUsersLeft.Name = "toolStripLabelUsersLeft";
            this.toolStripLabelUsersLeft.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
            this.toolStripLabelUsersLeft.Size = new System.Drawing.Size(159, 22);
            this.toolStripLabelUsersLeft.Text = "Numbers Of Users Left: 5";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new System.Drawing.Point(637, 693);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 27);
            this.buttonCancel.TabIndex = 26;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(767, 693);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(100, 27);
            this.buttonSave.TabIndex = 25;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(896, 693);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(100, 27);
            this.buttonClose.TabIndex = 24;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonManageRightsGroups
            // 
            this.buttonManageRightsGroups.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonManageRightsGroups.Location = new System.Drawing.Point(13, 693);
            this.buttonManageRightsGroups.Name = "buttonManageRightsGroups";
            this.buttonManageRightsGroups.Size = new System.Drawing.Size(240, 27);
            this.buttonManageRightsGroups.TabIndex = 27;
            this.buttonManageRightsGroups.Text = "Manage Rights Groups";
            this.buttonManageRightsGroups.UseVisualStyleBackColor = true;
            this.buttonManageRightsGroups.Click += new System.EventHandler(this.buttonManageRightsGroups_Click);
            // 
            // buttonManageProfiles
            // 
            this.buttonManageProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonManageProfiles.Location = new System.Drawing.Point(283, 693);
            this.buttonManageProfiles.Name = "buttonManageProfiles";
            this.buttonManageProfiles.Size = new System.Drawing.Size(240, 27);
            this.buttonManageProfiles.TabIndex = 28;
            this.buttonManageProfiles.Text = "Manage Profiles";
            this.buttonManageProfiles.UseVisualStyleBackColor = true;
            this.buttonManageProfiles.Click += new System.EventHandler(this.buttonManageProfiles_Click);
            // 
            // FManageUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.buttonManageProfiles);
            this.Controls.Add(this.buttonManageRightsGroups);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.splitMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "FManageUsers";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manage Users";
            this.split1.Panel1.ResumeLayout(false);
            this.split1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.split1)).EndInit();
            this.split1.ResumeLayout(false);
            this.splitUsers.Panel1.ResumeLayout(false);
            this.splitUsers.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitUsers)).EndInit();
            this.splitUsers.ResumeLayout(false);
            this.toolStripUsers.ResumeLayout(false);
            this.toolStripUsers.PerformLayout();
            this.split2.Panel1.ResumeLayout(false);
            this.split2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.split2)).EndInit();
            this.split2.ResumeLayout(false);
            this.splitUserSettings.Panel1.ResumeLayout(false);
            this.splitUserSettings.Panel1.PerformLayout();
            this.splitUserSettings.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitUserSettings)).EndInit();
            this.splitUserSettings.ResumeLayout(false);
            this.toolStripUserSettings.ResumeLayout(false);
            this.toolStripUserSettings.PerformLayout();
            this.splitUserRights.Panel1.ResumeLayout(false);
            this.splitUserRights.Panel1.PerformLayout();
            this.splitUserRights.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitUserRights)).EndInit();
            this.splitUserRights.ResumeLayout(false);
            this.toolStripUserRights.ResumeLayout(false);
            this.toolStripUserRights.PerformLayout();
            this.split4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.split4)).EndInit();
            this.split4.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel1.PerformLayout();
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.toolStripLicenseInfo.ResumeLayout(false);
            this.toolStripLicenseInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
