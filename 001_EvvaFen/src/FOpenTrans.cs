/*
 * A Windows Forms form that shows one reconciliation group's transactions in a DevExpress grid,
 * which can be split, with toolbars for checking, reconciling, filtering, exporting and grid
 * layouts. The constructor stores the main window and builds the empty grid-info table. The Load
 * handler then applies the localized texts, the default toolbar visibility and the renderers, and
 * refreshes the grid info and zoom. BecameForemost copies this form's entity and group ids into
 * the global AppSetting and, if a reload is pending, reloads the data and layout.
 * UpdateThemeColors recolours the named conditional-format rules, but only while no grid layout
 * info is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.GUI;
using EvvaFen.Properties;
using static System.Resources.ResXFileRef;

namespace EvvaFen
{
  public partial class FOpenTrans : Form
  {
    private const string LAYOUTBUTTON_GLOBALPADDING = "    ";
    private FMain mainWindow;
    private FGridInfo fGridInfo;
    /// <summary>
    /// Holds whatever CTransactionGridLayoutHandler.Instance returns when the form is created;
    /// every FOpenTrans initialised this way refers to that same object.
    /// </summary>
    private CTransactionGridLayoutHandler layoutHandler = CTransactionGridLayoutHandler.Instance;
    private int iBlinkCounter;
    private bool suppressEditor;
    private ToolStripMenuItem selectedLayout;
    private List<string> filterColumns;
    private List<string> editColumns;
    /// <summary>
    /// While this is non-null, UpdateThemeColors leaves the grid's format rules untouched.
    /// </summary>
    private CTransactionGridLayoutInfo gridLayoutInfo;
    private CTransactionGridLayout tmpLayout;
    private bool boolSkipAutoScroll;
    private long selectedTransactionID;
    private long selectedTransactionID2;
    private HashSet<long> checkedRows;
    private bool isSettingup;
    /// <summary>
    /// Read and cleared by BecameForemost; when true, the next call reloads the transactions, zoom
    /// and layout instead of only refreshing the grid info.
    /// </summary>
    private bool reloadPending;
    private bool storeLocal;
    private decimal deviationLimit;
    private bool deviationTransInfoFromNewest;
    private bool partialClick;
    private int iSelectCount;
    private int iSelectCountSplit;
    private int iRowCount;
    private decimal dSelectAmount;
    private decimal dSelectAmount2;
    /// <summary>
    /// Built in the constructor by SetupGridInfo, so it exists before the Load handler calls
    /// UpdateGridInfo.
    /// </summary>
    private DataTable dtGridInfo;
    private int fontDeltaCell;
    private bool bInTab = true;
    private bool bGridInfoHover;
    private string strReconGroup = "";
    /// <summary>
    /// Both lists are created with the form, so they are never null when the form is constructed.
    /// </summary>
    private List<string> expandedGroups = new List<string>();
    private List<string> expandedGroupsSplit = new List<string>();
    private bool _showingEditorWithMultiSelected;
    public string tabLabel;
    private int reconGroupId;
    private int entityId;
    private string _entityName;
    private string _reconGroupName;
    private GUI.FUpdateDialog updateDialog;
    private int LoadOpenTransactionsCount;
    private bool cellValueChangedInProgress;

    private System.ComponentModel.IContainer components;
    private GridControl dataGrid;
    private GridView dataView;
    private Panel outerPanel;
    private ToolStrip toolStrip3;
    private ToolStripDropDownButton toolStripDropDownButton;
    private ToolStripMenuItem manualRegistrationToolStripMenuItem;
    private ToolStripMenuItem settingsToolStripMenuItem;
    private ToolStripMenuItem autosizeRowsToolStripMenuItem;
    private ToolStripLabel toolStripLabel2;
    private ToolStripLabel toolStripLabel3;
    private ToolStripButton tsbtnCheckAll;
    private ToolStripButton tsbtnUncheckAll;
    private ToolStripButton tsbtnSuggestion;
    private ToolStripButton tsbtnExportToAccount;
    private ToolStripButton tsbtnExport;
    private ToolStripButton tsbtnReconcile;
    private ToolStripLabel tslblReconDateTitle;
    private ToolStripComboBox tscbReconDate;
    private ToolStripButton tsbSearch;
    private SplitContainer splitContainer1;
    private CheckBox chkbShowReconciled;
    private ToolStrip toolStrip5;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripLabel selectedLabel;
    private ToolStripLabel tslblAmount;
    private ToolStripLabel tslblAmount2;
    private ToolStripLabel tslblSelectedCount;
    private Panel panel1;
    private ImageList imageListFlags;
    private GridColumn colFlag;
    private GridColumn colAccount;
    private GridColumn colDate1;
    private GridColumn colRef;
    private GridColumn colAmount;
    private GridColumn colSelected;
    private GridColumn colText;
    private GridColumn colNotes;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBoxFlags;
    private GridColumn colAmount2;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    private ToolStripButton tsbtnUndoReconcile;
    private GridSplitContainer gridSplitContainer1;
    private ToolStripButton tsbtnSplit;
    private ToolStripButton tsbtnPopOut;
    private Button btnGridInfo;
    private ImageList imageListGridInfo;
    private ToolStripButton tsbtnLinkViews;
    private System.Windows.Forms.Timer reconcileBlinkTimer;
    private ToolStripButton tsbtnSplitOrientation;
    private ToolStripLabel tslblLayout;
    private FileSystemWatcher fileSystemWatcher1;
    private GridColumn colPeriod;
    private GridColumn colDate2;
    private GridColumn colRefType;
    private GridColumn colExtra1;
    private GridColumn colExtra2;
    private GridColumn colExtra3;
    private GridColumn colExtra4;
    private GridColumn colExtra5;
    private GridColumn colExtra6;
    private GridColumn colExtra7;
    private GridColumn colExtra8;
    private GridColumn colExtra9;
    private GridColumn colExtra10;
    private GridColumn colExtra11;
    private GridColumn colExtra12;
    private GridColumn colExtra13;
    private GridColumn colExtra14;
    private GridColumn colExtra15;
    private GridColumn colExtra16;
    private GridColumn colExtra17;
    private GridColumn colExtra18;
    private GridColumn colExtra19;
    private GridColumn colExtra20;
    private GridColumn colExtra21;
    private GridColumn colExtra22;
    private GridColumn colExtra23;
    private GridColumn colExtra24;
    private GridColumn colExtra25;
    private GridColumn colExtra26;
    private GridColumn colExtra27;
    private GridColumn colExtra28;
    private GridColumn colExtra29;
    private GridColumn colExtra30;
    private ContextMenuStrip cmsGridLayoutMenu;
    private ToolStripSplitButton tssbLayout;
    private ToolStripMenuItem globalToolStripMenuItem;
    private ToolStripMenuItem saveToolStripMenuItem;
    private ToolStripMenuItem standardToolStripMenuItem;
    private ToolStripMenuItem deleteToolStripMenuItem;
    private ToolStripMenuItem duplicateToolStripMenuItem;
    private ToolStripMenuItem renameToolStripMenuItem;
    private ToolStripSplitButton tsbtnFilter;
    private ToolStripMenuItem invertFilterToolStripMenuItem;
    private ToolStripMenuItem clearFilterToolStripMenuItem;
    private ContextMenuStrip cmsCellMenu;
    private ToolStripMenuItem editToolStripMenuItem;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripMenuItem pasteToolStripMenuItem;
    private ToolStripMenuItem resetColumnOrderToolStripMenuItem;
    private GridColumn colSAmount;
    private GridColumn colSAmount2;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem filledFlagMenuItem;
    private ToolStripMenuItem greenFlagMenuItem;
    private ToolStripMenuItem redFlagMenuItem;
    private ToolStripMenuItem blueFlagMenuItem;
    private ToolStripMenuItem yellowFlagMenuItem;
    private ToolStripMenuItem checkedFlagMenuItem;
    private ToolStripMenuItem stopFlagMenuItem;
    private GridColumn colReconRuleID;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBoxReconRuleID;
    private ImageList imageListReconRuleID;
    private GridColumn colReconRuleID2;
    private GridColumn colReconID;
    private GridColumn colReconDate;
    private GridColumn colUserName;
    private System.ComponentModel.BackgroundWorker reconcileBackgroundWorker;
    private ToolStripMenuItem filterToolStripMenuItem;
    private ToolStripMenuItem selectDeselectToolStripMenuItem;
    private System.ComponentModel.BackgroundWorker loadTransactionsWorker;
    private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEditReconDate;

    /// <summary>
    /// Read-only view of the group id; BecameForemost copies it into
    /// AppSetting.intSelectedReconGroup and passes it to the transaction loaders.
    /// </summary>
    public int ReconGroupId => reconGroupId;

    public int EntityId => entityId;

    /// <summary>
    /// Write-only switch for the pop-out button. FOpenTrans_Load sets tsbtnPopOut.Visible to false,
    /// so a value assigned before the form loads is overwritten; assign it after Load for it to
    /// stick.
    /// </summary>
    public bool CanPopout
    {
      set
      {
        if (value)
        {
          tsbtnPopOut.Visible = true;
        }
        else
        {
          tsbtnPopOut.Visible = false;
        }
      }
    }

    /// <summary>
    /// Has no backing field: the state lives in the show-reconciled checkbox, and BecameForemost
    /// reads it to choose which loader to call.
    /// </summary>
    private bool ShowRecociled
    {
      set => chkbShowReconciled.Checked = value;
      get => chkbShowReconciled.Checked;
    }

    /// <summary>
    /// True while the split container shows its second view; GridSplitOrientation reports None
    /// whenever this is false.
    /// </summary>
    private bool IsGridSplitted => gridSplitContainer1.IsSplitViewVisible;

    /// <summary>
    /// Inverts the container flag: the getter returns !Horizontal, and setting true stores
    /// Horizontal = false. For example, if Horizontal is false, this property reads true.
    /// </summary>
    private bool IsGridHorizontalSplit
    {
      get => !gridSplitContainer1.Horizontal;
      set => gridSplitContainer1.Horizontal = !value;
    }
    /// <summary>
    /// Folds split state and orientation into one value. Not split gives None; split with
    /// gridSplitContainer1.Horizontal false gives Horizontal; split with it true gives Vertical.
    /// </summary>
    private E_SPLIT GridSplitOrientation
    {
      get
      {
        if (!IsGridSplitted)
        {
          return E_SPLIT.None;
        }

        if (IsGridHorizontalSplit)
        {
          return E_SPLIT.Horizontal;
        }
        else
        {
          return E_SPLIT.Vertical;
        }

      }
    }   

    /// <summary>
    /// mainWindow is stored before InitializeComponent and the grid-info table is built right after
    /// it. The export-to-account button starts hidden, and SetupUserRights only ever hides it,
    /// never shows it.
    /// </summary>
    public FOpenTrans(FMain main)
    {
      mainWindow = main;
      InitializeComponent();
      SetupGridInfo();
      tsbtnExportToAccount.Visible = false;
    }

    /// <summary>
    /// SetupLang runs first, so every text and tooltip is localized before the controls are made
    /// visible. The reconcile button starts disabled, and the show-reconciled checkbox starts
    /// unticked, so the form opens on open transactions.
    /// </summary>
    private void FOpenTrans_Load(object sender, EventArgs e)
    {
      SetupLang();

      toolStripDropDownButton.Visible = true;
      toolStripDropDownButton.DropDownDirection = ToolStripDropDownDirection.BelowLeft;
      tsbtnReconcile.Enabled = false;
      chkbShowReconciled.Checked = false;
      chkbShowReconciled.Visible = true;
      tslblReconDateTitle.Visible = false;
      tscbReconDate.Visible = false;
      tsbtnCheckAll.Visible = true;
      tsbtnUncheckAll.Visible = true;
      tsbtnReconcile.Visible = true;
      tsbtnSuggestion.Visible = true;
      tsbtnFilter.Visible = true;
      selectedLabel.Visible = true;
      tslblAmount.Visible = true;
      tsbtnExport.Visible = true;
      toolStrip3.Visible = true;
      tsbSearch.Visible = true;
      tslblSelectedCount.Visible = true;
      toolStripSeparator2.Visible = true;
      tsbtnPopOut.Visible = false;

      // Each strip gets its own renderer instance.
      toolStrip3.Renderer = new GUI.Util.CustomToolStripRenderer();
      toolStrip5.Renderer = new GUI.Util.CustomToolStripRenderer();
      toolStripLabel2.BackColor = AppSetting.colorAppColor1;

      // Sets the first flag item's value to DBNull so that cells whose flag column is database
      // null show that item.
      imageComboBoxFlags.Items[0].Value = System.DBNull.Value;

      // The grid info and zoom are refreshed before the grid takes focus.
      UpdateGridInfo();
      UpdateZoom();

      dataGrid.Focus();
    }

    /// <summary>
    /// Admin profiles skip this block and keep the defaults. For other profiles, each button's
    /// visibility follows its permission. FOpenTrans_Load sets tsbSearch and tsbtnReconcile
    /// visible, so these results hold only if this method runs after Load.
    /// </summary>
    private void SetupUserRights()
    {
      if (AppSetting.userCredentials.ProfileType != BusinessLogic.UserCredentials.CUserCredentials.Profile.Admin)
      {
        CManageProfiles.ProfilePermission handlePermissions =
          AppSetting.userCredentials.ProfilePermission;

        tsbSearch.Visible = handlePermissions.HandleSearchTrans;
        manualRegistrationToolStripMenuItem.Visible = handlePermissions.HandleRegisterTransactions;
        settingsToolStripMenuItem.Visible = handlePermissions.HandleDeviationSettings;
        tsbtnReconcile.Visible = handlePermissions.HandleReconcileManually;
        // Export-to-account is only hidden here, never made visible, so it stays hidden from the
        // constructor either way.
        if (!handlePermissions.HandleUpdateCells)
        {
          tsbtnExportToAccount.Visible = false;
        }
      }
    }

    /// <summary>
    /// Fills control texts from AppSetting.resourceManager. Tooltips get a key hint appended, for
    /// example " (+)" for check all and " (S)" for suggestion.
    /// </summary>
    private void SetupLang()
    {
      tsbtnCheckAll.ToolTipText = AppSetting.resourceManager.GetString("FMain_toolStripButton1_TT")
        + " (+)";
      tsbtnUncheckAll.ToolTipText = AppSetting.resourceManager.GetString("FMain_toolStripButton8_TT")
        + " (-)";
      tsbtnFilter.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton7");
      invertFilterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_invertFilterToolStripMenuItem");
      clearFilterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_clearFilterToolStripMenuItem");
      manualRegistrationToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_manualRegistrationToolStripMenuItem");
      settingsToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_settingsToolStripMenuItem");
      resetColumnOrderToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_resetColumnOrderToolStripMenuItem");
      autosizeRowsToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_autosizeRowsToolStripMenuItem");
      tslblReconDateTitle.Text = AppSetting.resourceManager.GetString("FMain_toolStripLabel1");
      tsbtnSuggestion.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton3");
      tsbtnSuggestion.ToolTipText = AppSetting.resourceManager.GetString("FMain_toolStripButton3") + " (S)";
      chkbShowReconciled.Text = AppSetting.resourceManager.GetString("FMain_checkBox1");

      toolStripDropDownButton.Text = AppSetting.resourceManager.GetString("FMain_toolStripDropDownButton2");
      tsbtnExportToAccount.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton18");
      tsbtnExport.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton19");
      tsbSearch.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton22");
      tsbtnReconcile.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton2_Open");
      tsbtnUndoReconcile.Text = AppSetting.resourceManager.GetString("FMain_toolStripButton2_Recon");

      tslblLayout.Text = AppSetting.resourceManager.GetString("FOpenTrans_tslblLayout");
      standardToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_standard");
      globalToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_global");
      saveToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_save");
      tsbtnLinkViews.Text = AppSetting.resourceManager.GetString("FOpenTrans_LinkViews");
      tsbtnLinkViews.ToolTipText = AppSetting.resourceManager.GetString("FOpenTrans_LinkViews_ToolTip");

      // Reads the first row of the GeneralHistory table, so that table needs at least one row and
      // a convertible AutoSizeRows value. Convert.ToBoolean throws on DBNull.
      autosizeRowsToolStripMenuItem.Checked = Convert.ToBoolean(CUser.dsUserHistory.Tables["GeneralHistory"].Rows[0]["AutoSizeRows"]);

      duplicateToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_menu_duplicate");
      renameToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_menu_rename"); ;
      deleteToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_menu_delete"); ;

      selectDeselectToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_CMS_SelectDeselect");
      editToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_edit");
      copyToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_copy");
      pasteToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_paste");
      filterToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FOpenTrans_Grid_menu_filter");

      filledFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_NoFlag");
      greenFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_Green");
      redFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_Red");
      blueFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_Blue");
      yellowFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_Yellow");
      checkedFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_MarkCompleted");
      stopFlagMenuItem.Text = AppSetting.resourceManager.GetString("FMain_Flag_NoAutoRecon");

      // Matches only the English descriptions set in the designer and replaces them with
      // translations; any other description is left as is. After one pass, a repeat call changes
      // nothing unless a translation equals its English word.
      foreach (ImageComboBoxItem item in imageComboBoxFlags.Items)
      {
        if (item.Description == "None")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_NoFlag");
        }
        else if (item.Description == "Green")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_Green");
        }
        else if (item.Description == "Red")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_Red");
        }
        else if (item.Description == "Blue")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_Blue");
        }
        else if (item.Description == "Yellow")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_Yellow");
        }
        else if (item.Description == "Checked")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_MarkCompleted");
        }
        else if (item.Description == "Stop")
        {
          item.Description = AppSetting.resourceManager.GetString("FMain_Flag_NoAutoRecon");
        }
      }

      selectedLabel.Text = AppSetting.resourceManager.GetString("FMain_toolStripLabel5");

      // The split button shows the current orientation's icon, while the orientation button shows
      // the opposite one. For example, a horizontal split gets the horizontal icon on tsbtnSplit
      // and the vertical icon and "orientation2" text on tsbtnSplitOrientation. The icons reflect
      // the state at the time of the call only.
      if (IsGridHorizontalSplit)
      {
        tsbtnSplit.Image = Resources.window_split_horizontal_16;
        tsbtnSplitOrientation.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitOrientation2");
        tsbtnSplitOrientation.Image = Resources.window_split_vertical_16;
      }
      else
      {
        tsbtnSplit.Image = Resources.window_split_vertical_16;
        tsbtnSplitOrientation.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitOrientation1");
        tsbtnSplitOrientation.Image = Resources.window_split_horizontal_16;
      }
    }

    /// <summary>
    /// Three columns: an account label as string, a Decimal sum and an Int32 count. The table is
    /// created empty; rows are added elsewhere.
    /// </summary>
    private void SetupGridInfo()
    {
      dtGridInfo = new DataTable();

      dtGridInfo.Columns.Add(new DataColumn("SumAccount", typeof(string)));
      dtGridInfo.Columns.Add(new DataColumn("Sum", typeof(Decimal)));
      dtGridInfo.Columns.Add(new DataColumn("Count", typeof(Int32)));
    }

    /// <summary>
    /// Publishes this form's entity and group as the globally selected ones on every call, whether
    /// or not a reload is pending.
    /// </summary>
    public void BecameForemost()
    {
      AppSetting.intSelectedEntity = entityId;
      AppSetting.intSelectedReconGroup = reconGroupId;

      if (reloadPending)
      {
        // The flag is cleared before reloading, so one pending request causes exactly one reload.
        reloadPending = false;

        // The current selection is stored before the data is replaced.
        StoreSelectedTransaction(true);

        // The show-reconciled checkbox picks the loader: ticked calls LoadReconTransactions,
        // unticked calls LoadOpenTransactions, both with this form's group id.
        if (ShowRecociled)
        {
          LoadReconTransactions(ReconGroupId);
        }
        else
        {
          LoadOpenTransactions(ReconGroupId);
        }
        // Zoom and layout are applied after the new data is loaded.
        UpdateZoom();
        LoadLayout();
      }

      // Runs on every call, so the grid info is refreshed even when no reload was pending.
      UpdateGridInfo();
    }

    /// <summary>
    /// Does nothing while gridLayoutInfo is set. Otherwise each rule is looked up by name and
    /// skipped if absent. A rule that is found must be a FormatConditionRuleAppearanceBase, because
    /// the result of the as-cast is dereferenced directly.
    /// </summary>
    public void UpdateThemeColors()
    {
      if (this.gridLayoutInfo == null)
      {
        // The two negative-number rules change only the text colour, to
        // AppSetting.colorNegativeNumerics.
        if (this.dataView.FormatRules[@"FRuleNegative"] != null)
        {
          (
            this.dataView.FormatRules[@"FRuleNegative"].Rule
            as DevExpress.XtraEditors.FormatConditionRuleAppearanceBase
          ).Appearance.ForeColor = AppSetting.colorNegativeNumerics;
        }
        if (this.dataView.FormatRules[@"FRuleNegative2"] != null)
        {
          (
            this.dataView.FormatRules[@"FRuleNegative2"].Rule
            as DevExpress.XtraEditors.FormatConditionRuleAppearanceBase
          ).Appearance.ForeColor = AppSetting.colorNegativeNumerics;
        }
        // The bank and not-bank rules set a background colour and also turn on UseBackColor;
        // without that flag the colour would not be applied to the cells.
        if (this.dataView.FormatRules[@"FRuleBank"] != null)
        {
          (
            this.dataView.FormatRules[@"FRuleBank"].Rule
            as DevExpress.XtraEditors.FormatConditionRuleAppearanceBase
          ).Appearance.BackColor = AppSetting.colorBank;
          (
            this.dataView.FormatRules[@"FRuleBank"].Rule
            as DevExpress.XtraEditors.FormatConditionRuleAppearanceBase
          ).Appearance.Options.UseBackColor = true;
        }
        if (this.dataView.FormatRules[@"FRuleNotBank"] != null)
        {
          (
            this.dataView.FormatRules[@"FRuleNotBank"].Rule
            as DevExpress.XtraEditors.FormatConditionRuleAppearanceBase
          ).Appearance.BackColor = AppSetting.colorNotBank;
          (
            this.dataView.FormatRules[@"FRuleNotBank"].Rule
            as DevExpress.XtraEditors.FormatConditionRuleAppearanceBase
          ).Appearance.Options.UseBackColor = true;
        }
      }
    }
  }
}
