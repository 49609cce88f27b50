/*
 * Shows one user's account settings in a DevExpress layout of editors, lets them be edited and
 * checks them. RefreshGrid takes a User, keeps a clone as the state before changes, and points one
 * shared BindingSource at the live object, so edits in the bound editors and in the two combo
 * handlers land in it; callers read both through the two getters. The profile and language combos
 * are filled at construction, and their item order must match _userProfiles and _language, because
 * the selection handlers turn SelectedIndex back into an entry of those lists. EnableGrid and the
 * check box handlers decide which fields are enabled or visible from the Activated and WinAut
 * flags, the Windows-only licence setting and whether the user is sysadmin, while ValidateUserInfo
 * sets an error text on each editor it checks.
 */
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.UserCredentials;
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EvvaFen.GUI.ManageUsers
{
    public partial class SettingsUser : UserControl
    {
        /// <summary>
        /// The user currently shown; the bindings and the combo handlers write into this object
        /// directly, and RefreshGrid replaces it.
        /// </summary>
        private CManageUsers.User _userSettings;
        /// <summary>
        /// Clone taken in RefreshGrid before any binding can change the live object, so it keeps
        /// the values as they were loaded.
        /// </summary>
        private CManageUsers.User _userSettingsBeforeChanges;
        /// <summary>
        /// One instance for the control's whole life; SetupBindings only repoints its DataSource
        /// when another user is shown.
        /// </summary>
        private readonly BindingSource _bindingSource = new BindingSource();
        /// <summary>
        /// Profiles offered in the combo, after filtering; index i here is item i in
        /// comboBoxEditUserProfileName.
        /// </summary>
        private System.Collections.Generic.List<CManageUsers.UserProfile> _userProfiles;
        /// <summary>
        /// Languages in the same order as the language combo items, read by index in
        /// comboBoxEditLanguageName_SelectedIndexChanged.
        /// </summary>
        private System.Collections.Generic.List<CManageUsers.Language> _language;
        /// <summary>
        /// Error texts read from the resource manager once, when the class is first used, and
        /// assigned to the editors' ErrorText.
        /// </summary>
        private static class ErrorMessage
        {
            public static string UserNameIsEmpty { get; set; } = AppSetting.resourceManager.GetString("SettingsUser_UserNameIsEmpty");
            public static string UserNameUnauthorizedCharacters { get; set; } = AppSetting.resourceManager.GetString("SettingsUser_UserNameUnauthorizedCharacters");
            public static string EmailAdressNotValid { get; set; } = AppSetting.resourceManager.GetString("SettingsUser_EmailAdressNotValid");
            public static string PasswordToShort { get; set; } = AppSetting.resourceManager.GetString("SettingsUser_PasswordToShort");
        }
        public SettingsUser()
        {
            // The early return below keeps the designer from running SetupGrid and SetupLang,
            // which read AppSetting and load profiles and languages through CManageUsersHandler.
            InitializeComponent();
            if(System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                return;

            SetupGrid();
            SetupLang();
        }
        /// <summary>
        /// Raised after the control has applied the new Activated state to its own editors, so
        /// subscribers see the updated enablement.
        /// </summary>
        public delegate void CheckEditActivatedCheckedChangedHandler(object sender, EventArgs e);
        public event CheckEditActivatedCheckedChangedHandler CheckEditActivatedCheckedChanged;

        /// <summary>
        /// Raised only for a real selection, after UserProfileID and UserProfileName have been
        /// written into the user shown.
        /// </summary>
        public delegate void ComboBoxEditUserProfileNameSelectedIndexChangedHandler(object sender, EventArgs e);
        public event ComboBoxEditUserProfileNameSelectedIndexChangedHandler ComboBoxEditUserProfileNameSelectedIndexChanged;
        /// <summary>
        /// Applies skin and fonts, then fills both combos; runs once from the constructor.
        /// </summary>
        private void SetupGrid()
        {
            //set skin style of layoutControl
            layoutControlSettings.LookAndFeel.SetSkinStyle(AppSetting.DefaultDevExpressSkinStyle);
            //set fonts of layoutControl
            layoutControlSettings.Appearance.Control.Font = AppSetting.fontStandard;
            // The caption font is set on the root group too, since the labels are drawn by the
            // layout items rather than by the editors.
            layoutControlSettings.Root.AppearanceItemCaption.Font = AppSetting.fontStandard;
            AddUsersProfiles();
            AddLanguage();
        }
        private void SetupLang()
        {
            // The check box captions are blanked and their text moved to the layout item labels,
            // which the designer had hidden, so these two rows line up with the labelled rows
            // below.
            checkEditActivated.Properties.Caption = "";
            layoutControlItemActivated.Text = AppSetting.resourceManager.GetString("SettingsUser_Activated");
            layoutControlItemActivated.TextVisible = true;

            checkEditWinAut.Properties.Caption = "";
            layoutControlItemWinAut.Text = AppSetting.resourceManager.GetString("SettingsUser_WinAut");
            layoutControlItemWinAut.TextVisible = true;

            layoutControlItemUserProfileName.Text = AppSetting.resourceManager.GetString("SettingsUser_UserProfileName");
            layoutControlItemLanguageName.Text = AppSetting.resourceManager.GetString("SettingsUser_LanguageName");
            layoutControlItemUserName.Text = AppSetting.resourceManager.GetString("SettingsUser_UserName");
            layoutControlItemPassword.Text = AppSetting.resourceManager.GetString("SettingsUser_Password");
            layoutControlItemFirstName.Text = AppSetting.resourceManager.GetString("SettingsUser_FirstName");
            layoutControlItemLastName.Text = AppSetting.resourceManager.GetString("SettingsUser_LastName");
            layoutControlItemEmailAdress.Text = AppSetting.resourceManager.GetString("SettingsUser_EmailAdress");
            layoutControlItemLastLogin.Text = AppSetting.resourceManager.GetString("SettingsUser_LastLogin");
            layoutControlItemIsLogged.Text = AppSetting.resourceManager.GetString("SettingsUser_IsLogged");
        }
        /// <summary>
        /// Public, so the profile list can be refilled later; the combo is cleared first so items
        /// are never doubled.
        /// </summary>
        public void AddUsersProfiles() 
        {
            comboBoxEditUserProfileName.Properties.Items.Clear();
            _userProfiles = CManageUsersHandler.GetUserProfiles();

            if(AppSetting.userCredentials.PermissionToAllEntities == false)
            {
                // Walks backwards because RemoveAt shifts the later entries down; going forwards
                // would skip the entry after each removal.
                for (int i = _userProfiles.Count - 1; i >= 0; i--)
                {
                    var userProfile = _userProfiles[i];
                    // The three built-in admin profiles are hidden from users without rights to
                    // all entities, except that an EntityAdmin still sees entityadmin.
                    if (userProfile.UserProfileName == "sysadmin" || userProfile.UserProfileName == "admin" || userProfile.UserProfileName == "entityadmin")
                    {
                        if(AppSetting.userCredentials.ProfileType == CUserCredentials.Profile.EntityAdmin && userProfile.UserProfileName == "entityadmin")
                        {
                            continue;
                        }
                        _userProfiles.RemoveAt(i);
                    }
                    else if(userProfile.UserProfilePermission != "" && Newtonsoft.Json.JsonConvert.DeserializeObject<CManageProfiles.ProfilePermission>(userProfile.UserProfilePermission).HasRightsToAllEntites)
                    {
                        _userProfiles.RemoveAt(i);
                    }
                }
            }

            // Items are added in list order, which keeps combo index and _userProfiles index
            // equal.
            foreach (var line in _userProfiles)
            {
                comboBoxEditUserProfileName.Properties.Items.Add(line.UserProfileName);
            }
        }

        /// <summary>
        /// Not filtered, so every language returned is offered, in the order returned.
        /// </summary>
        private void AddLanguage()
        {
            comboBoxEditLanguageName.Properties.Items.Clear();
            _language = CManageUsersHandler.GetLanguage();

            foreach (var line in _language)
            {
                comboBoxEditLanguageName.Properties.Items.Add(line.LanguageName);
            }
        }

        /// <summary>
        /// Call order matters: the clone first, then the licence settings, then EnableGrid, which
        /// resets every visibility, and only then the WinAut row is hidden again, so that hiding is
        /// not undone.
        /// </summary>
        public void RefreshGrid(CManageUsers.User userSettings)
        {
            _userSettingsBeforeChanges = (CManageUsers.User)userSettings.Clone();
            // With a Windows-only licence, WinAut is forced on and its row is locked and, below,
            // hidden.
            if (AppSetting.boolLicenceOnlyWindowsAuthentication)
            {
                layoutControlItemPassword.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                checkEditWinAut.Checked = true;
                layoutControlItemWinAut.Enabled = false;
            }

            _userSettings = userSettings;
            // The grid always starts read-only; callers switch it to editing through
            // EnableGrid(true).
            EnableGrid(false);

            if (AppSetting.boolLicenceOnlyWindowsAuthentication)
            {
                layoutControlItemWinAut.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            SetupBindings();
        }
        private void SetupBindings()
        {
            // Mono's Binding stays attached to its control after DataBindings.Clear and goes on
            // writing into the user shown before, so the editors are bound once, to a BindingSource
            // pointed at the user shown. OnPropertyChanged writes every edit into _userSettings
            // straight away.
            _bindingSource.DataSource = _userSettings;
            // All eleven bindings are added together, so one bound control is enough to tell that
            // the rest are already in place.
            if (checkEditActivated.DataBindings.Count > 0)
                return;

            checkEditActivated.DataBindings.Add(new System.Windows.Forms.Binding("Checked", _bindingSource, "Activated", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            checkEditWinAut.DataBindings.Add(new System.Windows.Forms.Binding("Checked", _bindingSource, "WinAut", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            comboBoxEditUserProfileName.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "UserProfileName", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            comboBoxEditLanguageName.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "LanguageName", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditUserName.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "UserName", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditPassword.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "Password", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditFirstName.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "FirstName", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditLastName.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "LastName", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditEmailAdress.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "EmailAdress", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditLastLogin.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "LastLogin", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            textEditIsLogged.DataBindings.Add(new System.Windows.Forms.Binding("Text", _bindingSource, "IsLogged", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
        }
        /// <summary>
        /// Returns the clone made in RefreshGrid; null until RefreshGrid has been called.
        /// </summary>
        public CManageUsers.User GetUserSettingsBeforeChanges()
        {
            return _userSettingsBeforeChanges;
        }
        /// <summary>
        /// Returns the live object the editors write into, so it already holds every edit made so
        /// far.
        /// </summary>
        public CManageUsers.User GetUserSettingsAfterChanges()
        {
            return _userSettings;
        }
        /// <summary>
        /// Needs RefreshGrid to have set _userSettings. The steps run from broad to specific: reset
        /// everything, apply WinAut to the password row, apply the Activated state when editing,
        /// and apply the sysadmin limits last so nothing re-enables them.
        /// </summary>
        public void EnableGrid(bool enable)
        {
            EnableOrDisableAllControls(enable);

            if (_userSettings.WinAut)
                layoutControlItemPassword.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            else
                layoutControlItemPassword.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            // When disabling, the per-flag enablement is skipped because every editor is already
            // disabled.
            if (enable)
            {
                SetActivatedCheckState(_userSettings.Activated);
                SetWinAutCheckState(_userSettings.WinAut);
            }

            CheckIfUserIsSysAdmin();
        }
        public void FocusGrid()
        {
            textEditUserName.Focus();
        }
        /// <summary>
        /// The Activated check box itself is left untouched so a deactivated user can be
        /// reactivated.
        /// </summary>
        private void SetActivatedCheckState(bool isChecked)
        {
            checkEditWinAut.Enabled = isChecked; 
            comboBoxEditUserProfileName.Enabled = isChecked;
            comboBoxEditLanguageName.Enabled = isChecked;
            textEditUserName.Enabled = isChecked;
            textEditFirstName.Enabled = isChecked;
            textEditLastName.Enabled = isChecked;
            textEditEmailAdress.Enabled = isChecked;
            textEditPassword.Enabled = isChecked;
            textEditLastLogin.Enabled = isChecked;
            textEditIsLogged.Enabled = isChecked;
        }
        /// <summary>
        /// Password entry is hidden whenever Windows authentication is on, because no password is
        /// used for it.
        /// </summary>
        private void SetWinAutCheckState(bool isChecked)
        {
            if (isChecked)
            {
                layoutControlItemPassword.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }
            layoutControlItemPassword.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }
        /// <summary>
        /// Exact, case-sensitive match on the name in the user object; for sysadmin the Activated
        /// and WinAut rows are hidden, and the name and profile are locked.
        /// </summary>
        private void CheckIfUserIsSysAdmin()
        {
            if (_userSettings.UserName != "sysadmin") return;

            layoutControlItemActivated.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutControlItemWinAut.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            textEditUserName.Enabled = false;
            comboBoxEditUserProfileName.Enabled = false;
        }
        /// <summary>
        /// Restores visibility on the seven rows that other methods may hide, so nothing hidden for
        /// a previous user carries over, then sets every editor's enabled state to the argument.
        /// </summary>
        private void EnableOrDisableAllControls(bool enable)
        {
            layoutControlItemActivated.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutControlItemWinAut.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutControlItemUserProfileName.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutControlItemUserName.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutControlItemPassword.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutControlItemFirstName.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutControlItemLastName.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            checkEditActivated.Enabled = enable;
            checkEditWinAut.Enabled = enable;
            comboBoxEditUserProfileName.Enabled = enable;
            comboBoxEditLanguageName.Enabled = enable;
            textEditUserName.Enabled = enable; 
            textEditPassword.Enabled = enable; 
            textEditFirstName.Enabled = enable;
            textEditLastName.Enabled = enable; 
            textEditEmailAdress.Enabled = enable;
            textEditIsLogged.Enabled = enable; 
            textEditLastLogin.Enabled = enable;
        }

        /// <summary>
        /// Keeps the password row in step with the check box while the user toggles it.
        /// </summary>
        private void checkEditWinAut_CheckedChanged(object sender, EventArgs e)
        {
            SetWinAutCheckState(checkEditWinAut.Checked);
        }
        /// <summary>
        /// All three checks run even after one fails, so every faulty editor shows its message at
        /// once; reads the editors' text rather than _userSettings.
        /// </summary>
        public bool ValidateUserInfo()
        {
            bool AllIsOK = true;

            string userName = textEditUserName.Text.ToString().Trim();
            // Forbidden characters are tested before emptiness, so each name gets at most one
            // message.
            if (IsUserNameNotValid(userName))
            {
                textEditUserName.ErrorText = ErrorMessage.UserNameUnauthorizedCharacters;
                AllIsOK = false;
            }
            else if (userName == "")
            {
                textEditUserName.ErrorText = ErrorMessage.UserNameIsEmpty;
                AllIsOK = false;
            }
            else
            {
                textEditUserName.ErrorText = "";
            }

            bool winAut = checkEditWinAut.Checked;
            string password = textEditPassword.Text.ToString().Trim();
            // Trimmed length below 4 fails only without Windows authentication, e.g. "abc" fails
            // with WinAut unchecked but passes with it checked.
            if (password.Length < 4 && !winAut)
            {
                textEditPassword.ErrorText = ErrorMessage.PasswordToShort;
                AllIsOK = false;
            }
            else
            {
                textEditPassword.ErrorText = "";
            }

            string emailAddress = textEditEmailAdress.Text.ToString().Trim();
            // An empty address passes, so the e-mail field is optional.
            if (IsEmailAddressNotValid(emailAddress))
            {
                textEditEmailAdress.ErrorText = ErrorMessage.EmailAdressNotValid;
                AllIsOK = false;
            }
            else
            {
                // Setting ErrorText to an empty string clears a message left from an earlier
                // check.
                textEditEmailAdress.ErrorText = "";
            }

            return AllIsOK;
        }
        /// <summary>
        /// Returns true when the address is not empty and fails the pattern, matched
        /// case-insensitively.
        /// </summary>
        private bool IsEmailAddressNotValid(string emailAddress)
        {
            if (emailAddress.Trim() == "")
            {
                //empty is ok
                return false;
            }

            string strRegex2 = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|" 
                + @"([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)" 
                + @"@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";

            Regex re2 = new Regex(strRegex2, RegexOptions.IgnoreCase);
            return !re2.IsMatch(emailAddress);
        }
        /// <summary>
        /// One match anywhere in the name is enough to reject it.
        /// </summary>
        private bool IsUserNameNotValid(string userName)
        {
            Regex reDisallow = new Regex(@"([""]|[/]|[\]|[[]|[]]|[:]|[;]|[|]|[=]|[,]|[+]|[*]|[?]|[<]|[>])");
            if (reDisallow.Match(userName).Success)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Updates this control's own editors before passing the event on.
        /// </summary>
        private void checkEditActivated_CheckedChanged(object sender, EventArgs e)
        {
            SetActivatedCheckState(checkEditActivated.Checked);

            if (CheckEditActivatedCheckedChanged != null)
                CheckEditActivatedCheckedChanged(sender, e);
        }
        private void comboBoxEditUserProfileName_SelectedIndexChanged(object sender, EventArgs e)
        {
            DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit = sender as DevExpress.XtraEditors.ComboBoxEdit;
            // SelectedIndex is -1 when the text matches no item, and reading _userProfiles with it
            // would throw.
            if (comboBoxEdit.SelectedIndex < 0)
                return;
            _userSettings.UserProfileID = _userProfiles[comboBoxEdit.SelectedIndex].UserProfileID;
            // The name too: Mono's Text binding writes it only after this event, and listeners read both.
            _userSettings.UserProfileName = _userProfiles[comboBoxEdit.SelectedIndex].UserProfileName;

            if (ComboBoxEditUserProfileNameSelectedIndexChanged != null)
                ComboBoxEditUserProfileNameSelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Selected rows get the system highlight colour with white text; skin background drawing
        /// is turned off so the skin does not paint over these colours. Only a state exactly equal
        /// to Selected, with no other flags, gets these colours.
        /// </summary>
        private void comboBoxEditUserProfileName_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            if (e.State == System.Windows.Forms.DrawItemState.Selected)
            {
                e.Appearance.BackColor = System.Drawing.SystemColors.Highlight;
                e.Appearance.ForeColor = System.Drawing.Color.White;
            }
            e.AllowDrawSkinBackground = false;
        }
        /// <summary>
        /// Same colours and skin setting as the profile combo, so both lists look alike.
        /// </summary>
        private void comboBoxEditLanguageName_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            if (e.State == System.Windows.Forms.DrawItemState.Selected)
            {
                e.Appearance.BackColor = System.Drawing.SystemColors.Highlight;
                e.Appearance.ForeColor = System.Drawing.Color.White;
            }
            e.AllowDrawSkinBackground = false;
        }

        /// <summary>
        /// Only the ID is set here; the name reaches the user object through the Text binding, and
        /// no event is raised for a language change.
        /// </summary>
        private void comboBoxEditLanguageName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxEditLanguageName.SelectedIndex < 0)
                return;
            _userSettings.LanguageID = _language[comboBoxEditLanguageName.SelectedIndex].LanguageID;
        }
    }
}
