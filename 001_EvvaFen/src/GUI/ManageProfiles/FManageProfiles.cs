/*
 * A Windows Forms dialog that lists user profiles, shows the selected profile's permission
 * settings and members, and adds, edits or deletes profiles through CManageProfilesHandler. The
 * constructor builds the controls, styles them, loads localized captions and then loads the
 * profile list. Selecting a profile fills the settings grid and the read-only members list. Add
 * and Edit turn on edit mode via EnableEdit, which locks the profile list and swaps the members
 * list for a checked user selector. The _newProfile and _editprofile flags carry the chosen mode
 * to Save, which validates and writes; Cancel or a completed save clears the flags and leaves edit
 * mode.
 */
using DevExpress.XtraEditors;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.GUI.StandardControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvvaFen.GUI.ManageProfiles
{
    public class FManageProfiles : Form
    {
        /// <summary>
        /// Built in SetupForm rather than InitializeComponent and placed in split4.Panel2 next to
        /// the members list. It is visible only in edit mode, and its checked items become the
        /// member list that Save writes.
        /// </summary>
        private CheckedListBoxSelector _checkedListBoxSelector;
        /// <summary>
        /// Set by Add and read by Save to choose AddProfile; cleared by Cancel and after a save
        /// that gets past validation.
        /// </summary>
        private bool _newProfile;
        /// <summary>
        /// Set by Edit and read by Save to choose the update path; cleared together with
        /// _newProfile.
        /// </summary>
        private bool _editprofile;

        private IContainer components;
        private SplitContainer splitMain;
        private Button buttonCancel;
        private Button buttonSave;
        private Button buttonClose;
        private SplitContainer split2;
        private SplitContainer split1;
        private SplitContainer split3;
        private SplitContainer split4;
        private ToolStrip toolStripProfiles;
        private ToolStripLabel toolStripLabelProfiles;
        private ListBoxSelector listBoxSelectorProfiles;
        private ToolStrip toolStripProfileSettings;
        private ToolStripLabel toolStripLabelProfileSettings;
        private ToolStrip toolStripMembers;
        private ToolStripLabel toolStripLabelMembers;
        private ListBoxSelector listBoxSelectorMembers;
        private SplitContainer splitContainer1;
        private ToolStrip toolStripEditProfiles;
        private ToolStripButton toolStripButtonAdd;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripButton toolStripButtonDelete;
        private SettingsProfile settingsProfile;

        public FManageProfiles()
        {
            // InitializeComponent must run first because SetupForm and SetupLang touch the
            // controls it creates; RefreshProfiles comes last so the value and display members are
            // set before any data is bound.
            InitializeComponent();
            SetupForm();
            SetupLang();
            RefreshProfiles();
        }

        private void SetupForm()
        {
            //style
            this.toolStripProfiles.Renderer = new MySR();
            this.toolStripProfiles.BackColor = AppSetting.colorAppColor1;
            this.toolStripLabelProfiles.BackColor = AppSetting.colorAppColor1;
            this.toolStripLabelProfiles.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);

            this.toolStripProfileSettings.Renderer = new MySR();
            this.toolStripProfileSettings.BackColor = AppSetting.colorAppColor1;
            this.toolStripLabelProfileSettings.BackColor = AppSetting.colorAppColor1;
            this.toolStripLabelProfileSettings.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);

            this.toolStripMembers.Renderer = new MySR();
            this.toolStripMembers.BackColor = AppSetting.colorAppColor1;
            this.toolStripLabelMembers.BackColor = AppSetting.colorAppColor1;
            this.toolStripLabelMembers.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
            this.toolStripButtonAdd.Font = AppSetting.fontStandard;
            this.toolStripButtonEdit.Font = AppSetting.fontStandard;
            this.toolStripButtonDelete.Font = AppSetting.fontStandard;

            this.buttonCancel.Font = AppSetting.fontStandard;
            this.buttonClose.Font = AppSetting.fontStandard;
            this.buttonSave.Font = AppSetting.fontStandard;

            //ListBoxSelectors
            this.listBoxSelectorProfiles.SetValueMember("UserProfileID");
            this.listBoxSelectorProfiles.SetDisplayMember("UserProfileName");
            this.listBoxSelectorMembers.SetValueMember("UserID");
            this.listBoxSelectorMembers.SetDisplayMember("Name");

            //setup userSelector
            this._checkedListBoxSelector = new CheckedListBoxSelector();
            this._checkedListBoxSelector.SetValueMember("UserID");
            this._checkedListBoxSelector.SetDisplayMember("Name");
            this._checkedListBoxSelector.SetCheckMember("IsMember");
            this.split4.Panel2.Controls.Add(this._checkedListBoxSelector);
            this._checkedListBoxSelector.Dock = DockStyle.Fill;

            // Stays hidden until EnableEdit(true) swaps it in for listBoxSelectorMembers.
            this._checkedListBoxSelector.Visible = false;

            this.listBoxSelectorProfiles.SetListBoxSelectorInFocus();
        }


        private void SetupLang()
        {
            //main
            this.Text = AppSetting.resourceManager.GetString("FManageProfiles_Text");
            this.toolStripLabelProfiles.Text = AppSetting.resourceManager.GetString("FManageProfiles_toolStripLabelProfiles");
            this.toolStripLabelProfileSettings.Text = AppSetting.resourceManager.GetString("FManageProfiles_toolStripLabelProfileSettings");
            this.toolStripLabelMembers.Text = AppSetting.resourceManager.GetString("FManageProfiles_toolStripLabelMembers");
            this.toolStripButtonAdd.Text = AppSetting.resourceManager.GetString("FManageProfiles_toolStripButtonAdd");
            this.toolStripButtonEdit.Text = AppSetting.resourceManager.GetString("FManageProfiles_toolStripButtonEdit");
            this.toolStripButtonDelete.Text = AppSetting.resourceManager.GetString("FManageProfiles_toolStripButtonDelete");
            this.buttonCancel.Text = AppSetting.resourceManager.GetString("FManageProfiles_buttonCancel");
            this.buttonSave.Text = AppSetting.resourceManager.GetString("FManageProfiles_buttonSave");
            this.buttonClose.Text = AppSetting.resourceManager.GetString("FManageProfiles_buttonClose");
        }

        private void RefreshProfiles()
        {
            //get data
            var profiles = CManageProfilesHandler.GetProfiles();

            //refresh
            listBoxSelectorProfiles.RefreshData(profiles);

            // EnableEdit(false) re-enables Add, Edit and Delete, so the zero-count check below has
            // to run after it.
            EnableEdit(false);

            //check if profiles == 0
            if (profiles.Count == 0)
            {
                // With an empty list, Edit and Delete are switched back off because both read the
                // selected profile.
                toolStripButtonEdit.Enabled = false;
                toolStripButtonDelete.Enabled = false;
            }
            else
                toolStripEditProfiles.Enabled = true;
        }

        //Events

        private void toolStripButtonAdd_Click(object sender, EventArgs e)
        {
            // Marks the pending save as an add, then shows the grid with a blank ProfilePermission
            // and loads every user into the checked selector for choosing members.
            _newProfile = true;

            settingsProfile.Visible = true;
            settingsProfile.RefreshGrid(new CManageProfiles.ProfilePermission());
            EnableEdit(true);

            _checkedListBoxSelector.RefreshData(CManageProfilesHandler.GetAllUsers());

            settingsProfile.Focus();
        }

        private void toolStripButtonEdit_Click(object sender, EventArgs e)
        {
            // The settings grid already shows the selected profile from GetSelectedProfile; only
            // the member selector is reloaded, using IsMember to pre-check the current members.
            EnableEdit(true);
            _editprofile = true;

            var profile = listBoxSelectorProfiles.GetSelected() as CManageProfiles.Profile;

            _checkedListBoxSelector.RefreshData(CManageProfilesHandler.GetCheckedUsersListByProfile(profile.UserProfileID));
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Deletes only after a Yes answer; RefreshProfiles then reloads the list and reapplies
            // the button states.
            if (MessageBox.Show(AppSetting.resourceManager.GetString("FManageProfiles_DeleteProfileQuestion"), "",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                var profile = listBoxSelectorProfiles.GetSelected() as CManageProfiles.Profile;
                CManageProfilesHandler.DeleteProfile(profile.UserProfileID, profile.UserProfileName);
                RefreshProfiles();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written: the flags are cleared and RefreshProfiles reloads the list,
            // which drops unsaved grid and member changes.
            _newProfile = false;
            _editprofile = false;

            EnableEdit(false);
            RefreshProfiles();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            var profileBeforeChanges = settingsProfile.GetProfileBeforeChanges();
            var profileAfterChanges = settingsProfile.GetProfileAfterChanges();

            //Check profile name empty
            if (profileAfterChanges != null && profileAfterChanges.UserProfileName.Trim() == "")
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FManageProfiles_ProfileNameEmpty"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                settingsProfile.FocusGrid();
                return;
            }

            var defaultProfile = false;
            // For a new profile the ID stays -1; for an existing one the selected profile's own ID
            // is passed to ProfileNameExist along with the name.
            var profileId = -1;

            if (!_newProfile)
            {
                var profileBefor = listBoxSelectorProfiles.GetSelected() as CManageProfiles.Profile;
                //default profile
                defaultProfile = profileBefor.IsDefaultProfile;
                //profile id
                profileId = profileBefor.UserProfileID;
            }

            //Check profile name exixt
            if (!defaultProfile && profileAfterChanges != null && CManageProfilesHandler.ProfileNameExist(profileAfterChanges.UserProfileName, profileId))
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FManageProfiles_ProfileNameExixt"),
                    "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //conver CheckedItemCollection
            var items = _checkedListBoxSelector.GetCheckedItems();
            // Copies the checked items into a typed list; the foreach cast throws if an item is
            // not a CManageProfiles.User.
            var users = new System.Collections.Generic.List<CManageProfiles.User>();
            foreach (CManageProfiles.User item in items)
                users.Add(item);

            //add or update
            int? backToProfile = null;

            if (_newProfile)
            {
                backToProfile = CManageProfilesHandler.AddProfile(profileAfterChanges, users);
            }
            else if (_editprofile)
            {
                var profileBefor = listBoxSelectorProfiles.GetSelected() as CManageProfiles.Profile;
                // Name and permission changes are written only for a non-default profile. The
                // local object is renamed so UpdateProfileMembers below receives the new name.
                if (profileAfterChanges != null && !profileBefor.IsDefaultProfile)
                {
                    CManageProfilesHandler.UpdateProfile(profileBeforeChanges, profileAfterChanges);
                    profileBefor.UserProfileName = profileAfterChanges.UserProfileName;
                }

                // Passes the stored members (entries with IsMember) and the newly checked users;
                // when the call returns true, a message reports that removed members were moved to
                // another profile.
                if (CManageProfilesHandler.UpdateProfileMembers(CManageProfilesHandler.GetCheckedUsersListByProfile(profileBefor.UserProfileID)
                        .Where(x => x.IsMember).ToList(), users, profileBefor.UserProfileID, profileBefor.UserProfileName))

                    MessageBox.Show(
                        AppSetting.resourceManager.GetString("FManageProfiles_RemovedMembersMovedToUserProfile"),
                        "",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // Reached only after the validations above pass; a failed check returns earlier and
            // keeps edit mode and both flags.
            _editprofile = false;
            _newProfile = false;
            EnableEdit(false);

            var profiles = CManageProfilesHandler.GetProfiles();
            // Calls RefreshData directly instead of RefreshProfiles so backToProfile can be passed
            // along.
            listBoxSelectorProfiles.RefreshData(profiles, backToProfile);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //Helpers
        private void EnableEdit(bool enable)
        {
            // Edit mode turns on Cancel and Save and turns off Close, the toolbar buttons and the
            // profile list. Both branches below set the same values, so the checked selector is
            // shown only while editing and the members list only while not.
            this.buttonCancel.Enabled = enable;
            this.buttonSave.Enabled = enable;
            this.buttonClose.Enabled = !enable;

            this.toolStripButtonEdit.Enabled = !enable;
            this.toolStripButtonDelete.Enabled = !enable;
            this.toolStripButtonAdd.Enabled = !enable;

            listBoxSelectorProfiles.EnableListBoxSelector(!enable);

            if (enable)
            {
                _checkedListBoxSelector.Visible = enable;
                listBoxSelectorMembers.Visible = !enable;
                this.settingsProfile.EnableGrid(enable);
            }
            else
            {
                _checkedListBoxSelector.Visible = enable;
                listBoxSelectorMembers.Visible = !enable;
                this.settingsProfile.EnableGrid(enable);
            }
        }

        private void listBoxSelectorProfiles_ListBoxSelectorSelectedIndexChanged(object sender, EventArgs e)
        {
            // Each selection change reloads the settings grid and the members list for the newly
            // selected profile.
            GetSelectedProfile();
        }

        private void listBoxSelectorProfiles_ListBoxSelectorDrawItem(object sender, ListBoxDrawItemEventArgs e)
        {

            var listbox = sender as ListBoxControl;
            var text = listbox.GetItemText(e.Index);

            // Selected rows keep the default look. Other rows named sysadmin, admin, entityadmin
            // or user, in any letter case, are drawn bold in the highlight color.
            if ((e.State & DrawItemState.Selected) != DrawItemState.Selected)
            {
                if (text.ToLower() == "sysadmin" || text.ToLower() == "admin" ||
                    text.ToLower() == "entityadmin" || text.ToLower() == "user")
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                    e.Appearance.ForeColor = SystemColors.Highlight;
                }
            }
        }

        private void GetSelectedProfile()
        {
            var profile = listBoxSelectorProfiles.GetSelected() as CManageProfiles.Profile;

            // With no selection, nothing is reloaded and the grid and members list keep their
            // previous content.
            if (profile == null)
                return;

            // A profile without permissions hides both the settings grid and the Delete button;
            // the member list below is loaded either way.
            if (profile.UserProfilePermission != null)
            {
                settingsProfile.Visible = true;
                settingsProfile.RefreshGrid(profile.UserProfilePermission);
                toolStripButtonDelete.Visible = true;
            }
            else
            {
                toolStripButtonDelete.Visible = false;
                this.settingsProfile.Visible = false;
            }

            var members = CManageProfilesHandler.GetProfileMembers(profile.UserProfileID);
            listBoxSelectorMembers.RefreshData(members);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer components container when disposing managed resources, then
            // lets the base form clean up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: splitMain's left side holds the profile header, the Add/Edit/Delete toolbar and
        /// the profile list. Its right side, split1, holds settings (split3) and members (split4).
        /// The captions set here are replaced by SetupLang.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FManageProfiles));
            this.splitMain = new SplitContainer();
            this.split2 = new SplitContainer();
            this.toolStripProfiles = new ToolStrip();
            this.toolStripLabelProfiles = new ToolStripLabel();
            this.splitContainer1 = new SplitContainer();
            this.toolStripEditProfiles = new ToolStrip();
            this.toolStripButtonAdd = new ToolStripButton();
            this.toolStripButtonEdit = new ToolStripButton();
            this.toolStripButtonDelete = new ToolStripButton();
            this.split1 = new SplitContainer();
            this.split3 = new SplitContainer();
            this.toolStripProfileSettings = new ToolStrip();
            this.toolStripLabelProfileSettings = new ToolStripLabel();
            this.split4 = new SplitContainer();
            this.toolStripMembers = new ToolStrip();
            this.toolStripLabelMembers = new ToolStripLabel();
            this.buttonCancel = new Button();
            this.buttonSave = new Button();
            this.buttonClose = new Button();
            this.listBoxSelectorProfiles = new ListBoxSelector();
            this.settingsProfile = new SettingsProfile();
            this.listBoxSelectorMembers = new ListBoxSelector();
            ((ISupportInitialize)this.splitMain).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((ISupportInitialize)this.split2).BeginInit();
            this.split2.Panel1.SuspendLayout();
            this.split2.Panel2.SuspendLayout();
            this.split2.SuspendLayout();
            this.toolStripProfiles.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStripEditProfiles.SuspendLayout();
            ((ISupportInitialize)this.split1).BeginInit();
            this.split1.Panel1.SuspendLayout();
            this.split1.Panel2.SuspendLayout();
            this.split1.SuspendLayout();
            ((ISupportInitialize)this.split3).BeginInit();
            this.split3.Panel1.SuspendLayout();
            this.split3.Panel2.SuspendLayout();
            this.split3.SuspendLayout();
            this.toolStripProfileSettings.SuspendLayout();
            ((ISupportInitialize)this.split4).BeginInit();
            this.split4.Panel1.SuspendLayout();
            this.split4.Panel2.SuspendLayout();
            this.split4.SuspendLayout();
            this.toolStripMembers.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            this.splitMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitMain.Location = new Point(12, 12);
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.split2);
            this.splitMain.Panel2.Controls.Add(this.split1);
            this.splitMain.Size = new Size(984, 673);
            this.splitMain.SplitterDistance = 279;
            this.splitMain.TabIndex = 0;
            // 
            // split2
            // 
            this.split2.BorderStyle = BorderStyle.FixedSingle;
            this.split2.Dock = DockStyle.Fill;
            this.split2.FixedPanel = FixedPanel.Panel1;
            this.split2.IsSplitterFixed = true;
            this.split2.Location = new Point(0, 0);
            this.split2.Name = "split2";
            this.split2.Orientation = Orientation.Horizontal;
            this.split2.Panel1.Controls.Add(this.toolStripProfiles);
            this.split2.Panel2.Controls.Add(this.splitContainer1);
            this.split2.Size = new Size(279, 673);
            this.split2.SplitterDistance = 27;
            this.split2.TabIndex = 0;
            // 
            // toolStripProfiles
            // 
            this.toolStripProfiles.BackColor = SystemColors.Control;
            this.toolStripProfiles.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripProfiles.Items.AddRange(new ToolStripItem[] { this.toolStripLabelProfiles });
            this.toolStripProfiles.Location = new Point(0, 0);
            this.toolStripProfiles.Name = "toolStripProfiles";
            this.toolStripProfiles.Padding = new Padding(0);
            this.toolStripProfiles.Size = new Size(277, 25);
            this.toolStripProfiles.TabIndex = 1;
            this.toolStripProfiles.Text = "toolStripProfiles";
            // 
            // toolStripLabelProfiles
            // 
            this.toolStripLabelProfiles.BackColor = SystemColors.ActiveCaption;
            this.toolStripLabelProfiles.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            this.toolStripLabelProfiles.ForeColor = Color.White;
            this.toolStripLabelProfiles.Name = "toolStripLabelProfiles";
            this.toolStripLabelProfiles.Padding = new Padding(0, 0, 20, 0);
            this.toolStripLabelProfiles.Size = new Size(75, 22);
            this.toolStripLabelProfiles.Text = "Profiles";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.toolStripEditProfiles);
            this.splitContainer1.Panel2.Controls.Add(this.listBoxSelectorProfiles);
            this.splitContainer1.Size = new Size(277, 640);
            this.splitContainer1.SplitterDistance = 27;
            this.splitContainer1.TabIndex = 0;
            // 
            // toolStripEditProfiles
            // 
            this.toolStripEditProfiles.BackColor = SystemColors.Control;
            this.toolStripEditProfiles.Dock = DockStyle.Fill;
            this.toolStripEditProfiles.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripEditProfiles.Items.AddRange(new ToolStripItem[] { this.toolStripButtonAdd, this.toolStripButtonEdit, this.toolStripButtonDelete });
            this.toolStripEditProfiles.Location = new Point(0, 0);
            this.toolStripEditProfiles.Name = "toolStripEditProfiles";
            this.toolStripEditProfiles.Size = new Size(277, 27);
            this.toolStripEditProfiles.TabIndex = 2;
            this.toolStripEditProfiles.Text = "toolStrip";
            // 
            // toolStripButtonAdd
            // 
            this.toolStripButtonAdd.Image = (Image)resources.GetObject("toolStripButtonAdd.Image");
            this.toolStripButtonAdd.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonAdd.Name = "toolStripButtonAdd";
            this.toolStripButtonAdd.Size = new Size(49, 24);
            this.toolStripButtonAdd.Text = "Add";
            this.toolStripButtonAdd.Click += new EventHandler(this.toolStripButtonAdd_Click);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.Image = (Image)resources.GetObject("toolStripButtonEdit.Image");
            this.toolStripButtonEdit.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Size = new Size(47, 24);
            this.toolStripButtonEdit.Text = "Edit";
            this.toolStripButtonEdit.Click += new EventHandler(this.toolStripButtonEdit_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButtonDelete.Image = (Image)resources.GetObject("toolStripButtonDelete.Image");
            this.toolStripButtonDelete.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.RightToLeft = RightToLeft.Yes;
            this.toolStripButtonDelete.Size = new Size(60, 24);
            this.toolStripButtonDelete.Text = "Delete";
            this.toolStripButtonDelete.Click += new EventHandler(this.toolStripButtonDelete_Click);
            // 
            // split1
            // 
            this.split1.Dock = DockStyle.Fill;
            this.split1.Location = new Point(0, 0);
            this.split1.Name = "split1";
            this.split1.Panel1.Controls.Add(this.split3);
            this.split1.Panel2.Controls.Add(this.split4);
            this.split1.Size = new Size(701, 673);
            this.split1.SplitterDistance = 409;
            this.split1.TabIndex = 0;
            // 
            // split3
            // 
            this.split3.BorderStyle = BorderStyle.FixedSingle;
            this.split3.Dock = DockStyle.Fill;
            this.split3.FixedPanel = FixedPanel.Panel1;
            this.split3.IsSplitterFixed = true;
            this.split3.Location = new Point(0, 0);
            this.split3.Name = "split3";
            this.split3.Orientation = Orientation.Horizontal;
            this.split3.Panel1.Controls.Add(this.toolStripProfileSettings);
            this.split3.Panel2.Controls.Add(this.settingsProfile);
            this.split3.Size = new Size(409, 673);
            this.split3.SplitterDistance = 27;
            this.split3.TabIndex = 1;
            // 
            // toolStripProfileSettings
            // 
            this.toolStripProfileSettings.BackColor = SystemColors.Control;
            this.toolStripProfileSettings.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripProfileSettings.Items.AddRange(new ToolStripItem[] { this.toolStripLabelProfileSettings });
            this.toolStripProfileSettings.Location = new Point(0, 0);
            this.toolStripProfileSettings.Name = "toolStripProfileSettings";
            this.toolStripProfileSettings.Padding = new Padding(0);
            this.toolStripProfileSettings.Size = new Size(407, 25);
            this.toolStripProfileSettings.TabIndex = 1;
            this.toolStripProfileSettings.Text = "toolStripProfileSettings";
            // 
            // toolStripLabelProfileSettings
            // 
            this.toolStripLabelProfileSettings.BackColor = SystemColors.ActiveCaption;
            this.toolStripLabelProfileSettings.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            this.toolStripLabelProfileSettings.ForeColor = Color.White;
            this.toolStripLabelProfileSettings.Name = "toolStripLabelProfileSettings";
            this.toolStripLabelProfileSettings.Padding = new Padding(0, 0, 20, 0);
            this.toolStripLabelProfileSettings.Size = new Size(78, 22);
            this.toolStripLabelProfileSettings.Text = "Settings";
            // 
            // split4
            // 
            this.split4.BorderStyle = BorderStyle.FixedSingle;
            this.split4.Dock = DockStyle.Fill;
            this.split4.FixedPanel = FixedPanel.Panel1;
            this.split4.IsSplitterFixed = true;
            this.split4.Location = new Point(0, 0);
            this.split4.Name = "split4";
            this.split4.Orientation = Orientation.Horizontal;
            this.split4.Panel1.Controls.Add(this.toolStripMembers);
            this.split4.Panel2.Controls.Add(this.listBoxSelectorMembers);
            this.split4.Size = new Size(288, 673);
            this.split4.SplitterDistance = 27;
            this.split4.TabIndex = 1;
            // 
            // toolStripMembers
            // 
            this.toolStripMembers.BackColor = SystemColors.Control;
            this.toolStripMembers.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripMembers.Items.AddRange(new ToolStripItem[] { this.toolStripLabelMembers });
            this.toolStripMembers.Location = new Point(0, 0);
            this.toolStripMembers.Name = "toolStripMembers";
            this.toolStripMembers.Padding = new Padding(0);
            this.toolStripMembers.Size = new Size(286, 25);
            this.toolStripMembers.TabIndex = 1;
            this.toolStripMembers.Text = "toolStripUsers";
            // 
            // toolStripLabelMembers
            // 
            this.toolStripLabelMembers.BackColor = SystemColors.ActiveCaption;
            this.toolStripLabelMembers.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            this.toolStripLabelMembers.ForeColor = Color.White;
            this.toolStripLabelMembers.Name = "toolStripLabelMembers";
            this.toolStripLabelMembers.Padding = new Padding(0, 0, 20, 0);
            this.toolStripLabelMembers.Size = new Size(85, 22);
            this.toolStripLabelMembers.Text = "Members";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new Point(638, 691);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(100, 27);
            this.buttonCancel.TabIndex = 32;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new Point(768, 691);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(100, 27);
            this.buttonSave.TabIndex = 31;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.Location = new Point(897, 691);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(100, 27);
            this.buttonClose.TabIndex = 30;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // listBoxSelectorProfiles
            // 
            this.listBoxSelectorProfiles.Dock = DockStyle.Fill;
            this.listBoxSelectorProfiles.Location = new Point(0, 0);
            this.listBoxSelectorProfiles.Name = "listBoxSelectorProfiles";
            this.listBoxSelectorProfiles.Size = new Size(277, 609);
            this.listBoxSelectorProfiles.TabIndex = 0;
            this.listBoxSelectorProfiles.ListBoxSelectorSelectedIndexChanged += new ListBoxSelector.ListBoxSelectorSelectedIndexChangedHandler(this.listBoxSelectorProfiles_ListBoxSelectorSelectedIndexChanged);
            this.listBoxSelectorProfiles.ListBoxSelectorDrawItem += new ListBoxSelector.ListBoxSelectorDrawItemHandler(this.listBoxSelectorProfiles_ListBoxSelectorDrawItem);
            // 
            // settingsProfile
            // 
            this.settingsProfile.Dock = DockStyle.Fill;
            this.settingsProfile.Location = new Point(0, 0);
            this.settingsProfile.Name = "settingsProfile";
            this.settingsProfile.Size = new Size(407, 640);
            this.settingsProfile.TabIndex = 33;
            // 
            // listBoxSelectorMembers
            // 
            this.listBoxSelectorMembers.Dock = DockStyle.Fill;
            this.listBoxSelectorMembers.Location = new Point(0, 0);
            this.listBoxSelectorMembers.Name = "listBoxSelectorMembers";
            this.listBoxSelectorMembers.Size = new Size(286, 640);
            this.listBoxSelectorMembers.TabIndex = 0;
            // 
            // FManageProfiles
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1008, 729);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.splitMain);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(1024, 768);
            this.Name = "FManageProfiles";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manage Profiles";
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitMain).EndInit();
            this.splitMain.ResumeLayout(false);
            this.split2.Panel1.ResumeLayout(false);
            this.split2.Panel1.PerformLayout();
            this.split2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.split2).EndInit();
            this.split2.ResumeLayout(false);
            this.toolStripProfiles.ResumeLayout(false);
            this.toolStripProfiles.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStripEditProfiles.ResumeLayout(false);
            this.toolStripEditProfiles.PerformLayout();
            this.split1.Panel1.ResumeLayout(false);
            this.split1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.split1).EndInit();
            this.split1.ResumeLayout(false);
            this.split3.Panel1.ResumeLayout(false);
            this.split3.Panel1.PerformLayout();
            this.split3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.split3).EndInit();
            this.split3.ResumeLayout(false);
            this.toolStripProfileSettings.ResumeLayout(false);
            this.toolStripProfileSettings.PerformLayout();
            this.split4.Panel1.ResumeLayout(false);
            this.split4.Panel1.PerformLayout();
            this.split4.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.split4).EndInit();
            this.split4.ResumeLayout(false);
            this.toolStripMembers.ResumeLayout(false);
            this.toolStripMembers.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A system renderer whose border override draws nothing; SetupForm assigns one to each
        /// header toolstrip.
        /// </summary>
        public class MySR : System.Windows.Forms.ToolStripSystemRenderer
        {
            public MySR()
            {
            }

            protected override void OnRenderToolStripBorder(System.Windows.Forms.ToolStripRenderEventArgs e)
            {
            }
        }
    }
}
