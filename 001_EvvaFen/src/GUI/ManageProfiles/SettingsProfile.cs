/*
 * Shows one permission profile as a panel with a name box and 20 check boxes, and edits that
 * profile in place through data binding. RefreshGrid is the entry point. It keeps a Clone of the
 * profile for GetProfileBeforeChanges, stores the live profile for GetProfileAfterChanges, sets
 * which rows are visible and enabled, and then binds the editors. Every binding writes back on
 * each change, so the stored profile follows the user's edits without a save step. Three check
 * boxes (all-entity rights, recon rules and undo of balance updates) recompute row visibility when
 * toggled, reading the other flags from the stored profile, so RefreshGrid must run before they
 * are used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.ManageProfiles;

namespace EvvaFen.GUI.ManageProfiles;

public class SettingsProfile : UserControl
{
    #region Instance Variables

    /// <summary>
    /// Holds what the profile's Clone returned at the start of RefreshGrid, before any binding
    /// could write to the profile; GetProfileBeforeChanges hands it back so a caller can compare it
    /// with the edited profile.
    /// </summary>
    private CManageProfiles.ProfilePermission _profileBeforeChanges;
    /// <summary>
    /// The profile passed to RefreshGrid; the 21 bindings write user edits into it, and the
    /// CheckedChanged handlers read its flags.
    /// </summary>
    private CManageProfiles.ProfilePermission _profile;
    /// <summary>
    /// A single source for the whole control: SetupBindings points its DataSource at each new
    /// profile instead of rebuilding the bindings.
    /// </summary>
    private readonly BindingSource _bindingSource = new BindingSource();

    #endregion

    #region Constructor

    public SettingsProfile()
    {
        InitializeComponent();

        // At design time the constructor stops once the controls are built, so the skin, fonts and
        // localized captions from AppSetting are applied only at run time.
        if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
        {
            return;
        }

        SetupGrid();
        SetupLang();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Applies the application skin and standard font to the layout, then a bold font to the two
    /// section labels and the profile-name caption, replacing the Tahoma fonts set in
    /// InitializeComponent.
    /// </summary>
    private void SetupGrid()
    {
        layoutControlProfileSettings.LookAndFeel.SetSkinStyle(AppSetting.DefaultDevExpressSkinStyle);
        layoutControlProfileSettings.Appearance.Control.Font = AppSetting.fontStandard;
        layoutControlProfileSettings.Root.AppearanceItemCaption.Font = AppSetting.fontStandard;

        simpleLabelItemRights.AppearanceItemCaption.Font = AppSetting.fontStandardBold;
        simpleLabelItemCanHandle.AppearanceItemCaption.Font = AppSetting.fontStandardBold;
        layoutControlItemUserProfileName.AppearanceItemCaption.Font = AppSetting.fontStandardBold;
    }

    /// <summary>
    /// Replaces the placeholder captions from InitializeComponent with resource strings whose keys
    /// are SettingsProfile_row plus the row name, or SettingsProfile_category for the two section
    /// labels, so a new row needs a matching resource key.
    /// </summary>
    private void SetupLang()
    {
        layoutControlItemUserProfileName.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowUserProfileName");
        layoutControlItemHasRightsToAllEntites.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHasRightsToAllEntites");
        layoutControlItemHandleEntitiesReconGroupsAccounts.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleEntitiesReconGroupsAccounts");

        layoutControlItemHandleUsersSettings.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleUsersSettings");
        layoutControlItemHandleReconRules.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleReconRules");
        layoutControlItemHandleStandardReconRules.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleStandardReconRules");
        layoutControlItemHandleUndoUpdateBalance.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleUndoUpdateBalance");
        layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleUndoUpdateBalanceOnlyForTheirOwnImports");
        layoutControlItemHandleManageImports.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleManageImports");
        layoutControlItemHandleManageReports.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleManageReports");
        layoutControlItemHandleLicence.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleLicence");
        layoutControlItemHandleOptions.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleOptions");
        layoutControlItemHandleMoveTransactions.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleMoveTransactions");
        layoutControlItemHandleUpdateBalance.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleUpdateBalance");
        layoutControlItemHandleSearchTrans.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleSearchTrans");
        layoutControlItemHandleRegisterTransactions.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleRegisterTransactions");
        layoutControlItemHandleAutoReconcile.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleAutoReconcile");
        layoutControlItemHandleDeviationSettings.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleDeviationSettings");
        layoutControlItemHandleReconcileManually.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleReconcileManually");
        layoutControlItemHandleUndoReconciled.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleUndoReconciled");
        layoutControlItemHandleUpdateCells.Text = AppSetting.resourceManager.GetString("SettingsProfile_rowHandleUpdateCells");

        simpleLabelItemRights.Text = AppSetting.resourceManager.GetString("SettingsProfile_categoryRights");
        simpleLabelItemCanHandle.Text = AppSetting.resourceManager.GetString("SettingsProfile_categoryCanHandle");
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The clone is taken first so it holds the values from before the bindings attach; visibility
    /// is then set from the new profile's flags, and SetupBindings last pushes the new values into
    /// the editors. Example: a profile with HasRightsToAllEntites false and HandleUndoUpdateBalance
    /// true shows the non-admin layout, with the own-imports row visible but disabled.
    /// </summary>
    public void RefreshGrid(CManageProfiles.ProfilePermission profile)
    {
        _profileBeforeChanges = (CManageProfiles.ProfilePermission)profile.Clone();
        _profile = profile;

        EnableAdminFunctions(_profile.HasRightsToAllEntites, _profile.HandleReconRules, _profile.HandleUndoUpdateBalance);

        SetupBindings();
    }

    public CManageProfiles.ProfilePermission GetProfileBeforeChanges()
    {
        return _profileBeforeChanges;
    }

    /// <summary>
    /// Returns the object the bindings write into, so its values reflect every edit made since
    /// RefreshGrid.
    /// </summary>
    public CManageProfiles.ProfilePermission GetProfileAfterChanges()
    {
        return _profile;
    }

    /// <summary>
    /// The profile-name box has the lowest tab index in the panel, so this puts focus on the first
    /// editor.
    /// </summary>
    public void FocusGrid()
    {
        textEditUserProfileName.Focus();
    }

    /// <summary>
    /// Enabling or disabling the layout control affects every editor in the panel at once.
    /// </summary>
    public void EnableGrid(bool enable)
    {
        layoutControlProfileSettings.Enabled = enable;
    }

    /// <summary>
    /// The first flag picks between two layouts. When it is true, the eight admin rows (entities,
    /// users, standard rules, imports, reports, licence, options, move transactions) are shown and
    /// the own-imports row is hidden; when it is false, the reverse. The other two flags only set
    /// Enabled, and only on the row that is visible in the chosen layout.
    /// </summary>
    private void EnableAdminFunctions(bool enableEnableAdminFunctions, bool handleReconRules, bool handleUndoUpdateBalance)
    {
        DevExpress.XtraLayout.Utils.LayoutVisibility layoutVisibility;
        if (enableEnableAdminFunctions)
        {
            layoutVisibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }
        else
        {
            layoutVisibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }

        //If user has right to all entites, the admin functions should be showned
        layoutControlItemHandleEntitiesReconGroupsAccounts.Visibility = layoutVisibility;
        layoutControlItemHandleUsersSettings.Visibility = layoutVisibility;

        //Enable StandardRules
        layoutControlItemHandleStandardReconRules.Visibility = layoutVisibility;

        // The own-imports row always takes the opposite visibility to the admin rows, so only one
        // of the two layouts is on screen.
        if (layoutVisibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Never)
        {
            layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
        }
        else
        {
            layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }

        //The user rights to handle Import 
        layoutControlItemHandleManageImports.Visibility = layoutVisibility;

        //The user rights to handle Rapports 
        layoutControlItemHandleManageReports.Visibility = layoutVisibility;

        //User can handle Licences
        layoutControlItemHandleLicence.Visibility = layoutVisibility;

        //User can handle Options
        layoutControlItemHandleOptions.Visibility = layoutVisibility;

        //User can move transaction horizontally
        layoutControlItemHandleMoveTransactions.Visibility = layoutVisibility;

        //Avaibility
        //-------------

        if (enableEnableAdminFunctions)
        {
            // Reached only with the admin layout. The standard-rules row is usable only while the
            // recon-rules flag is set: unticking recon rules greys the row out, but nothing here
            // changes its ticked value.
            if (handleReconRules)
            {
                layoutControlItemHandleStandardReconRules.Enabled = true;
            }
            else
            {
                layoutControlItemHandleStandardReconRules.Enabled = false;
            }
        }

        // Reached only with the non-admin layout. The own-imports row is disabled while the full
        // undo of balance updates is granted, and enabled when it is not.
        if (!enableEnableAdminFunctions)
        {
            if (handleUndoUpdateBalance)
            {
                layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Enabled = false;
            }
            else
            {
                layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Mono's Binding stays attached to its control after DataBindings.Clear and goes on writing
    /// into the profile shown before, so the editors are bound once, to a BindingSource pointed at
    /// the profile shown. That lets RefreshGrid run more than once on the same panel.
    /// </summary>
    private void SetupBindings()
    {
        // DataSource is set before the early return so that a second RefreshGrid moves the
        // existing bindings to the new profile.
        _bindingSource.DataSource = _profile;
        // The name box's binding count marks whether all 21 bindings were already added; they are
        // added together in one run below, so this one check covers them all.
        if (textEditUserProfileName.DataBindings.Count > 0)
            return;

        // With formatting off and OnPropertyChanged, values pass unformatted and each keystroke or
        // tick is written to the profile at once rather than on leaving the editor. Each data
        // member string must match a property name on ProfilePermission.
        textEditUserProfileName.DataBindings.Add(new("Text", _bindingSource, "UserProfileName", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHasRightsToAllEntites.DataBindings.Add(new("Checked", _bindingSource, "HasRightsToAllEntites", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleEntitiesReconGroupsAccounts.DataBindings.Add(new("Checked", _bindingSource, "HandleEntitiesReconGroupsAccounts", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleUsersSettings.DataBindings.Add(new("Checked", _bindingSource, "HandleUsersSettings", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleReconRules.DataBindings.Add(new("Checked", _bindingSource, "HandleReconRules", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleStandardReconRules.DataBindings.Add(new("Checked", _bindingSource, "HandleStandardReconRules", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleUndoUpdateBalance.DataBindings.Add(new("Checked", _bindingSource, "HandleUndoUpdateBalance", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.DataBindings.Add(new("Checked", _bindingSource, "HandleUndoUpdateBalanceOnlyForTheirOwnImports", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleManageImports.DataBindings.Add(new("Checked", _bindingSource, "HandleManageImports", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleManageReports.DataBindings.Add(new("Checked", _bindingSource, "HandleManageReports", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleLicence.DataBindings.Add(new("Checked", _bindingSource, "HandleLicence", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleOptions.DataBindings.Add(new("Checked", _bindingSource, "HandleOptions", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleMoveTransactions.DataBindings.Add(new("Checked", _bindingSource, "HandleMoveTransactions", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleUpdateBalance.DataBindings.Add(new("Checked", _bindingSource, "HandleUpdateBalance", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleSearchTrans.DataBindings.Add(new("Checked", _bindingSource, "HandleSearchTrans", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleRegisterTransactions.DataBindings.Add(new("Checked", _bindingSource, "HandleRegisterTransactions", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleAutoReconcile.DataBindings.Add(new("Checked", _bindingSource, "HandleAutoReconcile", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleDeviationSettings.DataBindings.Add(new("Checked", _bindingSource, "HandleDeviationSettings", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleReconcileManually.DataBindings.Add(new("Checked", _bindingSource, "HandleReconcileManually", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleUndoReconciled.DataBindings.Add(new("Checked", _bindingSource, "HandleUndoReconciled", false, DataSourceUpdateMode.OnPropertyChanged));
        checkEditHandleUpdateCells.DataBindings.Add(new("Checked", _bindingSource, "HandleUpdateCells", false, DataSourceUpdateMode.OnPropertyChanged));
    }

    /// <summary>
    /// Reads the new all-entities value from the editor itself and the other two flags from
    /// _profile, then rebuilds the layout; _profile must already be set by RefreshGrid.
    /// </summary>
    private void checkEditHasRightsToAllEntites_CheckedChanged(object sender, EventArgs e)
    {
        EnableAdminFunctions(checkEditHasRightsToAllEntites.Checked, _profile.HandleReconRules, _profile.HandleUndoUpdateBalance);
    }

    /// <summary>
    /// Same pattern as the all-entities handler, with the editor supplying the undo-balance flag.
    /// </summary>
    private void checkEditHandleUndoUpdateBalance_CheckedChanged(object sender, EventArgs e)
    {
        EnableAdminFunctions(_profile.HasRightsToAllEntites, _profile.HandleReconRules, checkEditHandleUndoUpdateBalance.Checked);
    }

    /// <summary>
    /// Same pattern again, with the editor supplying the recon-rules flag.
    /// </summary>
    private void checkEditHandleReconRules_CheckedChanged(object sender, EventArgs e)
    {
        EnableAdminFunctions(_profile.HasRightsToAllEntites, checkEditHandleReconRules.Checked, _profile.HandleUndoUpdateBalance);
    }

    #endregion
    #region Designer

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraLayout.LayoutControl layoutControlProfileSettings;
    private DevExpress.XtraEditors.TextEdit textEditUserProfileName;
    /// <summary>
    /// The group that holds every row item; EnableAdminFunctions hides rows by setting Visibility
    /// on these items, which hides each caption together with its editor.
    /// </summary>
    private DevExpress.XtraLayout.LayoutControlGroup Root;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemUserProfileName;
    private DevExpress.XtraEditors.CheckEdit checkEditHasRightsToAllEntites;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHasRightsToAllEntites;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleEntitiesReconGroupsAccounts;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleEntitiesReconGroupsAccounts;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleUsersSettings;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleReconRules;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleStandardReconRules;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleUndoUpdateBalance;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleManageImports;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleManageReports;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleLicence;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleOptions;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleMoveTransactions;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleUpdateBalance;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleSearchTrans;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleRegisterTransactions;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleAutoReconcile;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleDeviationSettings;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleReconcileManually;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleUndoReconciled;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleUsersSettings;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleReconRules;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleStandardReconRules;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleUndoUpdateBalance;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleManageImports;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleManageReports;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleLicence;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleOptions;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleMoveTransactions;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleUpdateBalance;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleSearchTrans;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleRegisterTransactions;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleAutoReconcile;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleDeviationSettings;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleReconcileManually;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleUndoReconciled;
    private DevExpress.XtraEditors.CheckEdit checkEditHandleUpdateCells;
    private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHandleUpdateCells;
    private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItemRights;
    private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItemCanHandle;

    /// <summary>
    /// Disposes the components container only when called from Dispose rather than a finalizer; the
    /// base call then disposes the child controls.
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
    /// Builds the layout. Each editor sits in a layout item with a 251-pixel caption column, the
    /// items stack in 24-pixel rows, and only the all-entities, recon-rules and undo-balance check
    /// boxes get CheckedChanged handlers. Root is 601 by 659 and the items are 581 wide, leaving 10
    /// pixels on each side; the last row is 109 high, so 530 + 109 + 20 fills the 659 height.
    /// </summary>
    private void InitializeComponent()
    {
            this.layoutControlProfileSettings = new DevExpress.XtraLayout.LayoutControl();
            this.textEditUserProfileName = new DevExpress.XtraEditors.TextEdit();
            this.checkEditHasRightsToAllEntites = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleEntitiesReconGroupsAccounts = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleUsersSettings = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleReconRules = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleStandardReconRules = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleUndoUpdateBalance = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleManageImports = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleManageReports = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleLicence = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleOptions = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleMoveTransactions = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleUpdateBalance = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleSearchTrans = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleRegisterTransactions = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleAutoReconcile = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleDeviationSettings = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleReconcileManually = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleUndoReconciled = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditHandleUpdateCells = new DevExpress.XtraEditors.CheckEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemUserProfileName = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHasRightsToAllEntites = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleEntitiesReconGroupsAccounts = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleUsersSettings = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleReconRules = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleStandardReconRules = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleUndoUpdateBalance = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleManageImports = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleManageReports = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleLicence = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleOptions = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleMoveTransactions = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleUpdateBalance = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleSearchTrans = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleRegisterTransactions = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleAutoReconcile = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleDeviationSettings = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleReconcileManually = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleUndoReconciled = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHandleUpdateCells = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleLabelItemRights = new DevExpress.XtraLayout.SimpleLabelItem();
            this.simpleLabelItemCanHandle = new DevExpress.XtraLayout.SimpleLabelItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlProfileSettings)).BeginInit();
            this.layoutControlProfileSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserProfileName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHasRightsToAllEntites.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleEntitiesReconGroupsAccounts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUsersSettings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleReconRules.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleStandardReconRules.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUndoUpdateBalance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleManageImports.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleManageReports.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleLicence.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleOptions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleMoveTransactions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUpdateBalance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleSearchTrans.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleRegisterTransactions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleAutoReconcile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleDeviationSettings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleReconcileManually.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUndoReconciled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUpdateCells.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUserProfileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHasRightsToAllEntites)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleEntitiesReconGroupsAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUsersSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleReconRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleStandardReconRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUndoUpdateBalance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleManageImports)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleManageReports)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleLicence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleMoveTransactions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUpdateBalance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleSearchTrans)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleRegisterTransactions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleAutoReconcile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleDeviationSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleReconcileManually)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUndoReconciled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUpdateCells)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItemRights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItemCanHandle)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControlProfileSettings
            // 
            this.layoutControlProfileSettings.Controls.Add(this.textEditUserProfileName);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHasRightsToAllEntites);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleEntitiesReconGroupsAccounts);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleUsersSettings);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleReconRules);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleStandardReconRules);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleUndoUpdateBalance);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleManageImports);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleManageReports);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleLicence);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleOptions);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleMoveTransactions);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleUpdateBalance);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleSearchTrans);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleRegisterTransactions);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleAutoReconcile);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleDeviationSettings);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleReconcileManually);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleUndoReconciled);
            this.layoutControlProfileSettings.Controls.Add(this.checkEditHandleUpdateCells);
            this.layoutControlProfileSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControlProfileSettings.Location = new System.Drawing.Point(0, 0);
            this.layoutControlProfileSettings.Name = "layoutControlProfileSettings";
            this.layoutControlProfileSettings.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(648, 367, 1010, 645);
            this.layoutControlProfileSettings.Root = this.Root;
            this.layoutControlProfileSettings.Size = new System.Drawing.Size(601, 659);
            this.layoutControlProfileSettings.TabIndex = 0;
            this.layoutControlProfileSettings.Text = "layoutControlProfileSettings";
            // 
            // textEditUserProfileName
            // 
            this.textEditUserProfileName.Location = new System.Drawing.Point(12, 28);
            this.textEditUserProfileName.Name = "textEditUserProfileName";
            this.textEditUserProfileName.Size = new System.Drawing.Size(577, 20);
            this.textEditUserProfileName.StyleController = this.layoutControlProfileSettings;
            this.textEditUserProfileName.TabIndex = 4;
            // 
            // checkEditHasRightsToAllEntites
            // 
            this.checkEditHasRightsToAllEntites.Location = new System.Drawing.Point(276, 69);
            this.checkEditHasRightsToAllEntites.Name = "checkEditHasRightsToAllEntites";
            this.checkEditHasRightsToAllEntites.Properties.Caption = "";
            this.checkEditHasRightsToAllEntites.Size = new System.Drawing.Size(313, 20);
            this.checkEditHasRightsToAllEntites.StyleController = this.layoutControlProfileSettings;
            this.checkEditHasRightsToAllEntites.TabIndex = 5;
            this.checkEditHasRightsToAllEntites.CheckedChanged += new System.EventHandler(this.checkEditHasRightsToAllEntites_CheckedChanged);
            // 
            // checkEditHandleEntitiesReconGroupsAccounts
            // 
            this.checkEditHandleEntitiesReconGroupsAccounts.Location = new System.Drawing.Point(276, 110);
            this.checkEditHandleEntitiesReconGroupsAccounts.Name = "checkEditHandleEntitiesReconGroupsAccounts";
            this.checkEditHandleEntitiesReconGroupsAccounts.Properties.Caption = "";
            this.checkEditHandleEntitiesReconGroupsAccounts.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleEntitiesReconGroupsAccounts.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleEntitiesReconGroupsAccounts.TabIndex = 5;
            // 
            // checkEditHandleUsersSettings
            // 
            this.checkEditHandleUsersSettings.Location = new System.Drawing.Point(276, 134);
            this.checkEditHandleUsersSettings.Name = "checkEditHandleUsersSettings";
            this.checkEditHandleUsersSettings.Properties.Caption = "";
            this.checkEditHandleUsersSettings.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleUsersSettings.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleUsersSettings.TabIndex = 5;
            // 
            // checkEditHandleReconRules
            // 
            this.checkEditHandleReconRules.Location = new System.Drawing.Point(276, 158);
            this.checkEditHandleReconRules.Name = "checkEditHandleReconRules";
            this.checkEditHandleReconRules.Properties.Caption = "";
            this.checkEditHandleReconRules.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleReconRules.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleReconRules.TabIndex = 5;
            this.checkEditHandleReconRules.CheckedChanged += new System.EventHandler(this.checkEditHandleReconRules_CheckedChanged);
            // 
            // checkEditHandleStandardReconRules
            // 
            this.checkEditHandleStandardReconRules.Location = new System.Drawing.Point(276, 182);
            this.checkEditHandleStandardReconRules.Name = "checkEditHandleStandardReconRules";
            this.checkEditHandleStandardReconRules.Properties.Caption = "";
            this.checkEditHandleStandardReconRules.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleStandardReconRules.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleStandardReconRules.TabIndex = 5;
            // 
            // checkEditHandleUndoUpdateBalance
            // 
            this.checkEditHandleUndoUpdateBalance.Location = new System.Drawing.Point(276, 206);
            this.checkEditHandleUndoUpdateBalance.Name = "checkEditHandleUndoUpdateBalance";
            this.checkEditHandleUndoUpdateBalance.Properties.Caption = "";
            this.checkEditHandleUndoUpdateBalance.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleUndoUpdateBalance.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleUndoUpdateBalance.TabIndex = 5;
            this.checkEditHandleUndoUpdateBalance.CheckedChanged += new System.EventHandler(this.checkEditHandleUndoUpdateBalance_CheckedChanged);
            // 
            // checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports
            // 
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.Location = new System.Drawing.Point(276, 230);
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.Name = "checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports";
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.Properties.Caption = "";
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.TabIndex = 5;
            // 
            // checkEditHandleManageImports
            // 
            this.checkEditHandleManageImports.Location = new System.Drawing.Point(276, 254);
            this.checkEditHandleManageImports.Name = "checkEditHandleManageImports";
            this.checkEditHandleManageImports.Properties.Caption = "";
            this.checkEditHandleManageImports.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleManageImports.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleManageImports.TabIndex = 5;
            // 
            // checkEditHandleManageReports
            // 
            this.checkEditHandleManageReports.Location = new System.Drawing.Point(276, 278);
            this.checkEditHandleManageReports.Name = "checkEditHandleManageReports";
            this.checkEditHandleManageReports.Properties.Caption = "";
            this.checkEditHandleManageReports.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleManageReports.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleManageReports.TabIndex = 5;
            // 
            // checkEditHandleLicence
            // 
            this.checkEditHandleLicence.Location = new System.Drawing.Point(276, 302);
            this.checkEditHandleLicence.Name = "checkEditHandleLicence";
            this.checkEditHandleLicence.Properties.Caption = "";
            this.checkEditHandleLicence.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleLicence.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleLicence.TabIndex = 5;
            // 
            // checkEditHandleOptions
            // 
            this.checkEditHandleOptions.Location = new System.Drawing.Point(276, 326);
            this.checkEditHandleOptions.Name = "checkEditHandleOptions";
            this.checkEditHandleOptions.Properties.Caption = "";
            this.checkEditHandleOptions.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleOptions.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleOptions.TabIndex = 5;
            // 
            // checkEditHandleMoveTransactions
            // 
            this.checkEditHandleMoveTransactions.Location = new System.Drawing.Point(276, 350);
            this.checkEditHandleMoveTransactions.Name = "checkEditHandleMoveTransactions";
            this.checkEditHandleMoveTransactions.Properties.Caption = "";
            this.checkEditHandleMoveTransactions.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleMoveTransactions.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleMoveTransactions.TabIndex = 5;
            // 
            // checkEditHandleUpdateBalance
            // 
            this.checkEditHandleUpdateBalance.Location = new System.Drawing.Point(276, 374);
            this.checkEditHandleUpdateBalance.Name = "checkEditHandleUpdateBalance";
            this.checkEditHandleUpdateBalance.Properties.Caption = "";
            this.checkEditHandleUpdateBalance.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleUpdateBalance.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleUpdateBalance.TabIndex = 5;
            // 
            // checkEditHandleSearchTrans
            // 
            this.checkEditHandleSearchTrans.Location = new System.Drawing.Point(276, 398);
            this.checkEditHandleSearchTrans.Name = "checkEditHandleSearchTrans";
            this.checkEditHandleSearchTrans.Properties.Caption = "";
            this.checkEditHandleSearchTrans.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleSearchTrans.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleSearchTrans.TabIndex = 5;
            // 
            // checkEditHandleRegisterTransactions
            // 
            this.checkEditHandleRegisterTransactions.Location = new System.Drawing.Point(276, 422);
            this.checkEditHandleRegisterTransactions.Name = "checkEditHandleRegisterTransactions";
            this.checkEditHandleRegisterTransactions.Properties.Caption = "";
            this.checkEditHandleRegisterTransactions.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleRegisterTransactions.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleRegisterTransactions.TabIndex = 5;
            // 
            // checkEditHandleAutoReconcile
            // 
            this.checkEditHandleAutoReconcile.Location = new System.Drawing.Point(276, 446);
            this.checkEditHandleAutoReconcile.Name = "checkEditHandleAutoReconcile";
            this.checkEditHandleAutoReconcile.Properties.Caption = "";
            this.checkEditHandleAutoReconcile.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleAutoReconcile.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleAutoReconcile.TabIndex = 5;
            // 
            // checkEditHandleDeviationSettings
            // 
            this.checkEditHandleDeviationSettings.Location = new System.Drawing.Point(276, 470);
            this.checkEditHandleDeviationSettings.Name = "checkEditHandleDeviationSettings";
            this.checkEditHandleDeviationSettings.Properties.Caption = "";
            this.checkEditHandleDeviationSettings.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleDeviationSettings.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleDeviationSettings.TabIndex = 5;
            // 
            // checkEditHandleReconcileManually
            // 
            this.checkEditHandleReconcileManually.Location = new System.Drawing.Point(276, 494);
            this.checkEditHandleReconcileManually.Name = "checkEditHandleReconcileManually";
            this.checkEditHandleReconcileManually.Properties.Caption = "";
            this.checkEditHandleReconcileManually.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleReconcileManually.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleReconcileManually.TabIndex = 5;
            // 
            // checkEditHandleUndoReconciled
            // 
            this.checkEditHandleUndoReconciled.Location = new System.Drawing.Point(276, 518);
            this.checkEditHandleUndoReconciled.Name = "checkEditHandleUndoReconciled";
            this.checkEditHandleUndoReconciled.Properties.Caption = "";
            this.checkEditHandleUndoReconciled.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleUndoReconciled.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleUndoReconciled.TabIndex = 5;
            // 
            // checkEditHandleUpdateCells
            // 
            this.checkEditHandleUpdateCells.Location = new System.Drawing.Point(276, 542);
            this.checkEditHandleUpdateCells.Name = "checkEditHandleUpdateCells";
            this.checkEditHandleUpdateCells.Properties.Caption = "";
            this.checkEditHandleUpdateCells.Size = new System.Drawing.Size(313, 20);
            this.checkEditHandleUpdateCells.StyleController = this.layoutControlProfileSettings;
            this.checkEditHandleUpdateCells.TabIndex = 5;
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemUserProfileName,
            this.layoutControlItemHasRightsToAllEntites,
            this.layoutControlItemHandleEntitiesReconGroupsAccounts,
            this.layoutControlItemHandleUsersSettings,
            this.layoutControlItemHandleReconRules,
            this.layoutControlItemHandleStandardReconRules,
            this.layoutControlItemHandleUndoUpdateBalance,
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports,
            this.layoutControlItemHandleManageImports,
            this.layoutControlItemHandleManageReports,
            this.layoutControlItemHandleLicence,
            this.layoutControlItemHandleOptions,
            this.layoutControlItemHandleMoveTransactions,
            this.layoutControlItemHandleUpdateBalance,
            this.layoutControlItemHandleSearchTrans,
            this.layoutControlItemHandleRegisterTransactions,
            this.layoutControlItemHandleAutoReconcile,
            this.layoutControlItemHandleDeviationSettings,
            this.layoutControlItemHandleReconcileManually,
            this.layoutControlItemHandleUndoReconciled,
            this.layoutControlItemHandleUpdateCells,
            this.simpleLabelItemRights,
            this.simpleLabelItemCanHandle});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(601, 659);
            this.Root.TextVisible = false;
            // 
            // layoutControlItemUserProfileName
            // 
            this.layoutControlItemUserProfileName.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.layoutControlItemUserProfileName.AppearanceItemCaption.Options.UseFont = true;
            this.layoutControlItemUserProfileName.Control = this.textEditUserProfileName;
            this.layoutControlItemUserProfileName.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemUserProfileName.Name = "layoutControlItemUserProfileName";
            this.layoutControlItemUserProfileName.Size = new System.Drawing.Size(581, 40);
            this.layoutControlItemUserProfileName.Text = "UserProfileName";
            this.layoutControlItemUserProfileName.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItemUserProfileName.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHasRightsToAllEntites
            // 
            this.layoutControlItemHasRightsToAllEntites.Control = this.checkEditHasRightsToAllEntites;
            this.layoutControlItemHasRightsToAllEntites.Location = new System.Drawing.Point(0, 57);
            this.layoutControlItemHasRightsToAllEntites.Name = "layoutControlItemHasRightsToAllEntites";
            this.layoutControlItemHasRightsToAllEntites.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHasRightsToAllEntites.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHasRightsToAllEntites.Text = "HasRightsToAllEntites";
            this.layoutControlItemHasRightsToAllEntites.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleEntitiesReconGroupsAccounts
            // 
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.Control = this.checkEditHandleEntitiesReconGroupsAccounts;
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.Location = new System.Drawing.Point(0, 98);
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.Name = "layoutControlItemHandleEntitiesReconGroupsAccounts";
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.Text = "HandleEntitiesReconGroupsAccounts";
            this.layoutControlItemHandleEntitiesReconGroupsAccounts.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleUsersSettings
            // 
            this.layoutControlItemHandleUsersSettings.Control = this.checkEditHandleUsersSettings;
            this.layoutControlItemHandleUsersSettings.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleUsersSettings.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleUsersSettings.Location = new System.Drawing.Point(0, 122);
            this.layoutControlItemHandleUsersSettings.Name = "layoutControlItemHandleUsersSettings";
            this.layoutControlItemHandleUsersSettings.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleUsersSettings.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleUsersSettings.Text = "HandleUsersSettings";
            this.layoutControlItemHandleUsersSettings.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleReconRules
            // 
            this.layoutControlItemHandleReconRules.Control = this.checkEditHandleReconRules;
            this.layoutControlItemHandleReconRules.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleReconRules.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleReconRules.Location = new System.Drawing.Point(0, 146);
            this.layoutControlItemHandleReconRules.Name = "layoutControlItemHandleReconRules";
            this.layoutControlItemHandleReconRules.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleReconRules.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleReconRules.Text = "HandleReconRules";
            this.layoutControlItemHandleReconRules.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleStandardReconRules
            // 
            this.layoutControlItemHandleStandardReconRules.Control = this.checkEditHandleStandardReconRules;
            this.layoutControlItemHandleStandardReconRules.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleStandardReconRules.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleStandardReconRules.Location = new System.Drawing.Point(0, 170);
            this.layoutControlItemHandleStandardReconRules.Name = "layoutControlItemHandleStandardReconRules";
            this.layoutControlItemHandleStandardReconRules.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleStandardReconRules.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleStandardReconRules.Text = "HandleStandardReconRules";
            this.layoutControlItemHandleStandardReconRules.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleUndoUpdateBalance
            // 
            this.layoutControlItemHandleUndoUpdateBalance.Control = this.checkEditHandleUndoUpdateBalance;
            this.layoutControlItemHandleUndoUpdateBalance.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleUndoUpdateBalance.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleUndoUpdateBalance.Location = new System.Drawing.Point(0, 194);
            this.layoutControlItemHandleUndoUpdateBalance.Name = "layoutControlItemHandleUndoUpdateBalance";
            this.layoutControlItemHandleUndoUpdateBalance.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleUndoUpdateBalance.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleUndoUpdateBalance.Text = "HandleUndoUpdateBalance";
            this.layoutControlItemHandleUndoUpdateBalance.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports
            // 
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Control = this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports;
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Location = new System.Drawing.Point(0, 218);
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Name = "layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports";
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.Text = "HandleUndoUpdateBalanceOnlyForTheirOwnImports";
            this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleManageImports
            // 
            this.layoutControlItemHandleManageImports.Control = this.checkEditHandleManageImports;
            this.layoutControlItemHandleManageImports.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleManageImports.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleManageImports.Location = new System.Drawing.Point(0, 242);
            this.layoutControlItemHandleManageImports.Name = "layoutControlItemHandleManageImports";
            this.layoutControlItemHandleManageImports.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleManageImports.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleManageImports.Text = "HandleManageImports";
            this.layoutControlItemHandleManageImports.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleManageReports
            // 
            this.layoutControlItemHandleManageReports.Control = this.checkEditHandleManageReports;
            this.layoutControlItemHandleManageReports.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleManageReports.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleManageReports.Location = new System.Drawing.Point(0, 266);
            this.layoutControlItemHandleManageReports.Name = "layoutControlItemHandleManageReports";
            this.layoutControlItemHandleManageReports.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleManageReports.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleManageReports.Text = "HandleManageReports";
            this.layoutControlItemHandleManageReports.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleLicence
            // 
            this.layoutControlItemHandleLicence.Control = this.checkEditHandleLicence;
            this.layoutControlItemHandleLicence.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleLicence.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleLicence.Location = new System.Drawing.Point(0, 290);
            this.layoutControlItemHandleLicence.Name = "layoutControlItemHandleLicence";
            this.layoutControlItemHandleLicence.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleLicence.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleLicence.Text = "HandleLicence";
            this.layoutControlItemHandleLicence.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleOptions
            // 
            this.layoutControlItemHandleOptions.Control = this.checkEditHandleOptions;
            this.layoutControlItemHandleOptions.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleOptions.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleOptions.Location = new System.Drawing.Point(0, 314);
            this.layoutControlItemHandleOptions.Name = "layoutControlItemHandleOptions";
            this.layoutControlItemHandleOptions.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleOptions.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleOptions.Text = "HandleOptions";
            this.layoutControlItemHandleOptions.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleMoveTransactions
            // 
            this.layoutControlItemHandleMoveTransactions.Control = this.checkEditHandleMoveTransactions;
            this.layoutControlItemHandleMoveTransactions.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleMoveTransactions.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleMoveTransactions.Location = new System.Drawing.Point(0, 338);
            this.layoutControlItemHandleMoveTransactions.Name = "layoutControlItemHandleMoveTransactions";
            this.layoutControlItemHandleMoveTransactions.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleMoveTransactions.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleMoveTransactions.Text = "HandleMoveTransactions";
            this.layoutControlItemHandleMoveTransactions.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleUpdateBalance
            // 
            this.layoutControlItemHandleUpdateBalance.Control = this.checkEditHandleUpdateBalance;
            this.layoutControlItemHandleUpdateBalance.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleUpdateBalance.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleUpdateBalance.Location = new System.Drawing.Point(0, 362);
            this.layoutControlItemHandleUpdateBalance.Name = "layoutControlItemHandleUpdateBalance";
            this.layoutControlItemHandleUpdateBalance.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleUpdateBalance.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleUpdateBalance.Text = "HandleUpdateBalance";
            this.layoutControlItemHandleUpdateBalance.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleSearchTrans
            // 
            this.layoutControlItemHandleSearchTrans.Control = this.checkEditHandleSearchTrans;
            this.layoutControlItemHandleSearchTrans.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleSearchTrans.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleSearchTrans.Location = new System.Drawing.Point(0, 386);
            this.layoutControlItemHandleSearchTrans.Name = "layoutControlItemHandleSearchTrans";
            this.layoutControlItemHandleSearchTrans.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleSearchTrans.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleSearchTrans.Text = "HandleSearchTrans";
            this.layoutControlItemHandleSearchTrans.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleRegisterTransactions
            // 
            this.layoutControlItemHandleRegisterTransactions.Control = this.checkEditHandleRegisterTransactions;
            this.layoutControlItemHandleRegisterTransactions.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleRegisterTransactions.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleRegisterTransactions.Location = new System.Drawing.Point(0, 410);
            this.layoutControlItemHandleRegisterTransactions.Name = "layoutControlItemHandleRegisterTransactions";
            this.layoutControlItemHandleRegisterTransactions.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleRegisterTransactions.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleRegisterTransactions.Text = "HandleRegisterTransactions";
            this.layoutControlItemHandleRegisterTransactions.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleAutoReconcile
            // 
            this.layoutControlItemHandleAutoReconcile.Control = this.checkEditHandleAutoReconcile;
            this.layoutControlItemHandleAutoReconcile.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleAutoReconcile.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleAutoReconcile.Location = new System.Drawing.Point(0, 434);
            this.layoutControlItemHandleAutoReconcile.Name = "layoutControlItemHandleAutoReconcile";
            this.layoutControlItemHandleAutoReconcile.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleAutoReconcile.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleAutoReconcile.Text = "HandleAutoReconcile";
            this.layoutControlItemHandleAutoReconcile.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleDeviationSettings
            // 
            this.layoutControlItemHandleDeviationSettings.Control = this.checkEditHandleDeviationSettings;
            this.layoutControlItemHandleDeviationSettings.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleDeviationSettings.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleDeviationSettings.Location = new System.Drawing.Point(0, 458);
            this.layoutControlItemHandleDeviationSettings.Name = "layoutControlItemHandleDeviationSettings";
            this.layoutControlItemHandleDeviationSettings.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleDeviationSettings.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleDeviationSettings.Text = "HandleDeviationSettings";
            this.layoutControlItemHandleDeviationSettings.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleReconcileManually
            // 
            this.layoutControlItemHandleReconcileManually.Control = this.checkEditHandleReconcileManually;
            this.layoutControlItemHandleReconcileManually.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleReconcileManually.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleReconcileManually.Location = new System.Drawing.Point(0, 482);
            this.layoutControlItemHandleReconcileManually.Name = "layoutControlItemHandleReconcileManually";
            this.layoutControlItemHandleReconcileManually.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleReconcileManually.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleReconcileManually.Text = "HandleReconcileManually";
            this.layoutControlItemHandleReconcileManually.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleUndoReconciled
            // 
            this.layoutControlItemHandleUndoReconciled.Control = this.checkEditHandleUndoReconciled;
            this.layoutControlItemHandleUndoReconciled.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleUndoReconciled.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleUndoReconciled.Location = new System.Drawing.Point(0, 506);
            this.layoutControlItemHandleUndoReconciled.Name = "layoutControlItemHandleUndoReconciled";
            this.layoutControlItemHandleUndoReconciled.Size = new System.Drawing.Size(581, 24);
            this.layoutControlItemHandleUndoReconciled.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleUndoReconciled.Text = "HandleUndoReconciled";
            this.layoutControlItemHandleUndoReconciled.TextSize = new System.Drawing.Size(251, 13);
            // 
            // layoutControlItemHandleUpdateCells
            // 
            this.layoutControlItemHandleUpdateCells.Control = this.checkEditHandleUpdateCells;
            this.layoutControlItemHandleUpdateCells.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItemHandleUpdateCells.CustomizationFormText = "layoutControlItem1";
            this.layoutControlItemHandleUpdateCells.Location = new System.Drawing.Point(0, 530);
            this.layoutControlItemHandleUpdateCells.Name = "layoutControlItemHandleUpdateCells";
            this.layoutControlItemHandleUpdateCells.Size = new System.Drawing.Size(581, 109);
            this.layoutControlItemHandleUpdateCells.Spacing = new DevExpress.XtraLayout.Utils.Padding(10, 0, 0, 0);
            this.layoutControlItemHandleUpdateCells.Text = "HandleUpdateCells";
            this.layoutControlItemHandleUpdateCells.TextSize = new System.Drawing.Size(251, 13);
            // 
            // simpleLabelItemRights
            // 
            this.simpleLabelItemRights.AllowHotTrack = false;
            this.simpleLabelItemRights.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simpleLabelItemRights.AppearanceItemCaption.Options.UseFont = true;
            this.simpleLabelItemRights.Location = new System.Drawing.Point(0, 40);
            this.simpleLabelItemRights.Name = "simpleLabelItemRights";
            this.simpleLabelItemRights.Size = new System.Drawing.Size(581, 17);
            this.simpleLabelItemRights.Text = "Rights";
            this.simpleLabelItemRights.TextSize = new System.Drawing.Size(251, 13);
            // 
            // simpleLabelItemCanHandle
            // 
            this.simpleLabelItemCanHandle.AllowHotTrack = false;
            this.simpleLabelItemCanHandle.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simpleLabelItemCanHandle.AppearanceItemCaption.Options.UseFont = true;
            this.simpleLabelItemCanHandle.Location = new System.Drawing.Point(0, 81);
            this.simpleLabelItemCanHandle.Name = "simpleLabelItemCanHandle";
            this.simpleLabelItemCanHandle.Size = new System.Drawing.Size(581, 17);
            this.simpleLabelItemCanHandle.Text = "Can Handle";
            this.simpleLabelItemCanHandle.TextSize = new System.Drawing.Size(251, 13);
            // 
            // SettingsProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControlProfileSettings);
            this.Name = "SettingsProfile";
            this.Size = new System.Drawing.Size(601, 659);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlProfileSettings)).EndInit();
            this.layoutControlProfileSettings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserProfileName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHasRightsToAllEntites.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleEntitiesReconGroupsAccounts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUsersSettings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleReconRules.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleStandardReconRules.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUndoUpdateBalance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUndoUpdateBalanceOnlyForTheirOwnImports.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleManageImports.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleManageReports.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleLicence.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleOptions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleMoveTransactions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUpdateBalance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleSearchTrans.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleRegisterTransactions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleAutoReconcile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleDeviationSettings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleReconcileManually.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUndoReconciled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditHandleUpdateCells.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemUserProfileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHasRightsToAllEntites)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleEntitiesReconGroupsAccounts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUsersSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleReconRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleStandardReconRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUndoUpdateBalance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUndoUpdateBalanceOnlyForTheirOwnImports)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleManageImports)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleManageReports)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleLicence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleMoveTransactions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUpdateBalance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleSearchTrans)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleRegisterTransactions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleAutoReconcile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleDeviationSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleReconcileManually)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUndoReconciled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHandleUpdateCells)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItemRights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItemCanHandle)).EndInit();
            this.ResumeLayout(false);
    }

    #endregion
}
