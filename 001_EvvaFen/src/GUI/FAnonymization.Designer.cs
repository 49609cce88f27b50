namespace EvvaFen.GUI
{
	partial class FAnonymization
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.XtraGrid.GridFormatRule gridFormatRule1 = new DevExpress.XtraGrid.GridFormatRule();
			DevExpress.XtraEditors.FormatConditionRuleValue formatConditionRuleValue1 = new DevExpress.XtraEditors.FormatConditionRuleValue();
			DevExpress.XtraGrid.GridFormatRule gridFormatRule2 = new DevExpress.XtraGrid.GridFormatRule();
			DevExpress.XtraEditors.FormatConditionRuleValue formatConditionRuleValue2 = new DevExpress.XtraEditors.FormatConditionRuleValue();
			DevExpress.XtraGrid.GridFormatRule gridFormatRule3 = new DevExpress.XtraGrid.GridFormatRule();
			DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression1 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
			DevExpress.XtraGrid.GridFormatRule gridFormatRule4 = new DevExpress.XtraGrid.GridFormatRule();
			DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression2 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FAnonymization));
			this.colAmount = new DevExpress.XtraGrid.Columns.GridColumn();
			this.formGroup = new System.Windows.Forms.GroupBox();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.dataGrid = new DevExpress.XtraGrid.GridControl();
			this.dataView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colAccount = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDate1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDate2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colRefType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colRef = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSAmount = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAmount2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSAmount2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colText = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
			this.colNotes = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra6 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra7 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra8 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra9 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra10 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra11 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra12 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra13 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra14 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra15 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra16 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra17 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra18 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra19 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra20 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra21 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra22 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra23 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra24 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra25 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra26 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra27 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra28 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra29 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colExtra30 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colReconID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colReconDate = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colUserName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colReconRuleID2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colReconRuleID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.imageComboBoxReconRuleID = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.imageComboBoxFlags = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemHyperLinkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit();
			this.countLabel = new System.Windows.Forms.Label();
			this.countCaptionLabel = new System.Windows.Forms.Label();
			this.mainToolStrip = new System.Windows.Forms.ToolStrip();
			this.searchCriteriaLabel = new System.Windows.Forms.ToolStripLabel();
			this.searchCriteriaTextBox = new System.Windows.Forms.ToolStripTextBox();
			this.includeOpenTransactionsButton = new System.Windows.Forms.ToolStripButton();
			this.searchButton = new System.Windows.Forms.ToolStripButton();
			this.closeButton = new System.Windows.Forms.ToolStripButton();
			this.anonymizeButton = new System.Windows.Forms.ToolStripButton();
			this.searchBackgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.anonymizeWorker = new System.ComponentModel.BackgroundWorker();
			this.formGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageComboBoxReconRuleID)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.imageComboBoxFlags)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit)).BeginInit();
			this.mainToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// colAmount
			// 
			this.colAmount.AppearanceCell.Options.UseTextOptions = true;
			this.colAmount.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colAmount.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colAmount.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colAmount.Caption = "Amount";
			this.colAmount.DisplayFormat.FormatString = "N2";
			this.colAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colAmount.FieldName = "Amount";
			this.colAmount.Name = "colAmount";
			this.colAmount.OptionsColumn.AllowEdit = false;
			this.colAmount.OptionsColumn.ReadOnly = true;
			this.colAmount.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colAmount.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
			this.colAmount.Visible = true;
			this.colAmount.VisibleIndex = 6;
			this.colAmount.Width = 84;
			// 
			// formGroup
			// 
			this.formGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.formGroup.Controls.Add(this.splitContainer1);
			this.formGroup.Controls.Add(this.mainToolStrip);
			this.formGroup.Location = new System.Drawing.Point(12, 5);
			this.formGroup.Name = "formGroup";
			this.formGroup.Size = new System.Drawing.Size(1060, 594);
			this.formGroup.TabIndex = 0;
			this.formGroup.TabStop = false;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(17, 57);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.dataGrid);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.countLabel);
			this.splitContainer1.Panel2.Controls.Add(this.countCaptionLabel);
			this.splitContainer1.Size = new System.Drawing.Size(1025, 531);
			this.splitContainer1.SplitterDistance = 502;
			this.splitContainer1.TabIndex = 4;
			// 
			// dataGrid
			// 
			this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGrid.Location = new System.Drawing.Point(0, 0);
			this.dataGrid.LookAndFeel.SkinName = "Office 2010 Blue";
			this.dataGrid.LookAndFeel.UseDefaultLookAndFeel = false;
			this.dataGrid.MainView = this.dataView;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.imageComboBoxFlags,
			this.repositoryItemCheckEdit1,
			this.repositoryItemMemoEdit1,
			this.repositoryItemTextEdit,
			this.imageComboBoxReconRuleID,
			this.repositoryItemHyperLinkEdit});
			this.dataGrid.Size = new System.Drawing.Size(1025, 502);
			this.dataGrid.TabIndex = 3;
			this.dataGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.dataView});
			// 
			// dataView
			// 
			this.dataView.Appearance.FocusedCell.BackColor = System.Drawing.Color.Cyan;
			this.dataView.Appearance.FocusedCell.Options.UseBackColor = true;
			this.dataView.Appearance.FocusedRow.BackColor = System.Drawing.Color.Lime;
			this.dataView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.dataView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colAccount,
			this.colPeriod,
			this.colDate1,
			this.colDate2,
			this.colRefType,
			this.colRef,
			this.colAmount,
			this.colSAmount,
			this.colAmount2,
			this.colSAmount2,
			this.colText,
			this.colNotes,
			this.colExtra1,
			this.colExtra2,
			this.colExtra3,
			this.colExtra4,
			this.colExtra5,
			this.colExtra6,
			this.colExtra7,
			this.colExtra8,
			this.colExtra9,
			this.colExtra10,
			this.colExtra11,
			this.colExtra12,
			this.colExtra13,
			this.colExtra14,
			this.colExtra15,
			this.colExtra16,
			this.colExtra17,
			this.colExtra18,
			this.colExtra19,
			this.colExtra20,
			this.colExtra21,
			this.colExtra22,
			this.colExtra23,
			this.colExtra24,
			this.colExtra25,
			this.colExtra26,
			this.colExtra27,
			this.colExtra28,
			this.colExtra29,
			this.colExtra30,
			this.colReconID,
			this.colReconDate,
			this.colUserName,
			this.colReconRuleID2,
			this.colReconRuleID});
			gridFormatRule1.Column = this.colAmount;
			gridFormatRule1.Name = "FRuleNegative";
			formatConditionRuleValue1.Appearance.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
			formatConditionRuleValue1.Appearance.Options.UseForeColor = true;
			formatConditionRuleValue1.Condition = DevExpress.XtraEditors.FormatCondition.Less;
			formatConditionRuleValue1.Value1 = new decimal(new int[] {
			0,
			0,
			0,
			0});
			gridFormatRule1.Rule = formatConditionRuleValue1;
			gridFormatRule2.ColumnApplyTo = this.colAmount;
			gridFormatRule2.Name = "FRuleSelected";
			formatConditionRuleValue2.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
			formatConditionRuleValue2.Appearance.Options.UseFont = true;
			formatConditionRuleValue2.Condition = DevExpress.XtraEditors.FormatCondition.Equal;
			formatConditionRuleValue2.Value1 = true;
			gridFormatRule2.Rule = formatConditionRuleValue2;
			gridFormatRule3.ApplyToRow = true;
			gridFormatRule3.Name = "FRuleBank";
			formatConditionRuleExpression1.Appearance.BackColor = System.Drawing.Color.FromArgb(128, 255, 255);
			formatConditionRuleExpression1.Appearance.Options.UseBackColor = true;
			formatConditionRuleExpression1.Expression = "[AccountType] == 2";
			gridFormatRule3.Rule = formatConditionRuleExpression1;
			gridFormatRule4.ApplyToRow = true;
			gridFormatRule4.Name = "FRuleNotBank";
			formatConditionRuleExpression2.Expression = "[AccountType] == 1";
			gridFormatRule4.Rule = formatConditionRuleExpression2;
			this.dataView.FormatRules.Add(gridFormatRule1);
			this.dataView.FormatRules.Add(gridFormatRule2);
			this.dataView.FormatRules.Add(gridFormatRule3);
			this.dataView.FormatRules.Add(gridFormatRule4);
			this.dataView.GridControl = this.dataGrid;
			this.dataView.Name = "dataView";
			this.dataView.OptionsBehavior.ImmediateUpdateRowPosition = false;
			this.dataView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
			this.dataView.OptionsFind.AlwaysVisible = true;
			this.dataView.OptionsLayout.StoreDataSettings = false;
			this.dataView.OptionsLayout.StoreFormatRules = true;
			this.dataView.OptionsMenu.ShowConditionalFormattingItem = true;
			this.dataView.OptionsMenu.ShowGroupSummaryEditorItem = true;
			this.dataView.OptionsMenu.ShowSplitItem = false;
			this.dataView.OptionsSelection.EnableAppearanceHideSelection = false;
			this.dataView.OptionsSelection.MultiSelect = true;
			this.dataView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
			this.dataView.OptionsView.ColumnAutoWidth = false;
			this.dataView.OptionsView.RowAutoHeight = true;
			this.dataView.OptionsView.ShowGroupPanel = false;
			this.dataView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colAmount, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.dataView.ColumnFilterChanged += new System.EventHandler(this.DataView_ColumnFilterChanged);
			// 
			// colAccount
			// 
			this.colAccount.AppearanceCell.Options.UseTextOptions = true;
			this.colAccount.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colAccount.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colAccount.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colAccount.Caption = "Account";
			this.colAccount.FieldName = "Account";
			this.colAccount.Name = "colAccount";
			this.colAccount.OptionsColumn.AllowEdit = false;
			this.colAccount.OptionsColumn.ReadOnly = true;
			this.colAccount.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
			this.colAccount.Visible = true;
			this.colAccount.VisibleIndex = 0;
			this.colAccount.Width = 93;
			// 
			// colPeriod
			// 
			this.colPeriod.AppearanceCell.Options.UseTextOptions = true;
			this.colPeriod.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colPeriod.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colPeriod.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colPeriod.Caption = "Period";
			this.colPeriod.FieldName = "Period";
			this.colPeriod.Name = "colPeriod";
			this.colPeriod.OptionsColumn.ReadOnly = true;
			this.colPeriod.Visible = true;
			this.colPeriod.VisibleIndex = 1;
			// 
			// colDate1
			// 
			this.colDate1.AppearanceCell.Options.UseTextOptions = true;
			this.colDate1.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colDate1.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colDate1.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colDate1.Caption = "Date";
			this.colDate1.FieldName = "Date1";
			this.colDate1.Name = "colDate1";
			this.colDate1.OptionsColumn.AllowEdit = false;
			this.colDate1.OptionsColumn.ReadOnly = true;
			this.colDate1.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
			this.colDate1.Visible = true;
			this.colDate1.VisibleIndex = 2;
			this.colDate1.Width = 108;
			// 
			// colDate2
			// 
			this.colDate2.AppearanceCell.Options.UseTextOptions = true;
			this.colDate2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colDate2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colDate2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colDate2.FieldName = "Date2";
			this.colDate2.Name = "colDate2";
			this.colDate2.OptionsColumn.ReadOnly = true;
			this.colDate2.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
			this.colDate2.Visible = true;
			this.colDate2.VisibleIndex = 3;
			// 
			// colRefType
			// 
			this.colRefType.AppearanceCell.Options.UseTextOptions = true;
			this.colRefType.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colRefType.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colRefType.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colRefType.Caption = "RefType";
			this.colRefType.FieldName = "RefType";
			this.colRefType.Name = "colRefType";
			this.colRefType.OptionsColumn.ReadOnly = true;
			this.colRefType.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colRefType.Visible = true;
			this.colRefType.VisibleIndex = 4;
			// 
			// colRef
			// 
			this.colRef.AppearanceCell.Options.UseTextOptions = true;
			this.colRef.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colRef.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colRef.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colRef.Caption = "Ref";
			this.colRef.FieldName = "Ref";
			this.colRef.Name = "colRef";
			this.colRef.OptionsColumn.AllowEdit = false;
			this.colRef.OptionsColumn.ReadOnly = true;
			this.colRef.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
			this.colRef.Visible = true;
			this.colRef.VisibleIndex = 5;
			this.colRef.Width = 124;
			// 
			// colSAmount
			// 
			this.colSAmount.AppearanceCell.Options.UseTextOptions = true;
			this.colSAmount.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colSAmount.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colSAmount.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colSAmount.Caption = "SAmount";
			this.colSAmount.DisplayFormat.FormatString = "N2";
			this.colSAmount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colSAmount.FieldName = "SAmount";
			this.colSAmount.Name = "colSAmount";
			this.colSAmount.OptionsColumn.AllowEdit = false;
			this.colSAmount.OptionsColumn.ReadOnly = true;
			this.colSAmount.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
			// 
			// colAmount2
			// 
			this.colAmount2.AppearanceCell.Options.UseTextOptions = true;
			this.colAmount2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colAmount2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colAmount2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colAmount2.Caption = "Amount2";
			this.colAmount2.DisplayFormat.FormatString = "N2";
			this.colAmount2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colAmount2.FieldName = "Amount2";
			this.colAmount2.Name = "colAmount2";
			this.colAmount2.OptionsColumn.AllowEdit = false;
			this.colAmount2.OptionsColumn.ReadOnly = true;
			this.colAmount2.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colAmount2.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
			this.colAmount2.Visible = true;
			this.colAmount2.VisibleIndex = 9;
			// 
			// colSAmount2
			// 
			this.colSAmount2.AppearanceCell.Options.UseTextOptions = true;
			this.colSAmount2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colSAmount2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colSAmount2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colSAmount2.Caption = "SAmount2";
			this.colSAmount2.DisplayFormat.FormatString = "N2";
			this.colSAmount2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colSAmount2.FieldName = "SAmount2";
			this.colSAmount2.Name = "colSAmount2";
			this.colSAmount2.OptionsColumn.AllowEdit = false;
			this.colSAmount2.OptionsColumn.ReadOnly = true;
			this.colSAmount2.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
			// 
			// colText
			// 
			this.colText.AppearanceCell.Options.UseTextOptions = true;
			this.colText.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colText.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colText.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colText.Caption = "Text";
			this.colText.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colText.FieldName = "Text";
			this.colText.Name = "colText";
			this.colText.OptionsColumn.AllowEdit = false;
			this.colText.OptionsColumn.ReadOnly = true;
			this.colText.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colText.Visible = true;
			this.colText.VisibleIndex = 7;
			this.colText.Width = 253;
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.AcceptsReturn = false;
			this.repositoryItemMemoEdit1.Appearance.Options.UseTextOptions = true;
			this.repositoryItemMemoEdit1.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.repositoryItemMemoEdit1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			// 
			// colNotes
			// 
			this.colNotes.AppearanceCell.Options.UseTextOptions = true;
			this.colNotes.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colNotes.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colNotes.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colNotes.Caption = "Notes";
			this.colNotes.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colNotes.FieldName = "Notes";
			this.colNotes.Name = "colNotes";
			this.colNotes.OptionsColumn.AllowEdit = false;
			this.colNotes.OptionsColumn.ReadOnly = true;
			this.colNotes.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colNotes.Visible = true;
			this.colNotes.VisibleIndex = 8;
			this.colNotes.Width = 241;
			// 
			// colExtra1
			// 
			this.colExtra1.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra1.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra1.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra1.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra1.Caption = "colExtra1";
			this.colExtra1.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra1.FieldName = "Extra1";
			this.colExtra1.Name = "colExtra1";
			this.colExtra1.OptionsColumn.ReadOnly = true;
			this.colExtra1.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra1.Visible = true;
			this.colExtra1.VisibleIndex = 12;
			// 
			// colExtra2
			// 
			this.colExtra2.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra2.Caption = "colExtra2";
			this.colExtra2.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra2.FieldName = "Extra2";
			this.colExtra2.Name = "colExtra2";
			this.colExtra2.OptionsColumn.ReadOnly = true;
			this.colExtra2.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra2.Visible = true;
			this.colExtra2.VisibleIndex = 13;
			// 
			// colExtra3
			// 
			this.colExtra3.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra3.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra3.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra3.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra3.Caption = "colExtra3";
			this.colExtra3.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra3.FieldName = "Extra3";
			this.colExtra3.Name = "colExtra3";
			this.colExtra3.OptionsColumn.ReadOnly = true;
			this.colExtra3.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra3.Visible = true;
			this.colExtra3.VisibleIndex = 14;
			// 
			// colExtra4
			// 
			this.colExtra4.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra4.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra4.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra4.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra4.Caption = "colExtra4";
			this.colExtra4.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra4.FieldName = "Extra4";
			this.colExtra4.Name = "colExtra4";
			this.colExtra4.OptionsColumn.ReadOnly = true;
			this.colExtra4.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra4.Visible = true;
			this.colExtra4.VisibleIndex = 15;
			// 
			// colExtra5
			// 
			this.colExtra5.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra5.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra5.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra5.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra5.Caption = "colExtra5";
			this.colExtra5.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra5.FieldName = "Extra5";
			this.colExtra5.Name = "colExtra5";
			this.colExtra5.OptionsColumn.ReadOnly = true;
			this.colExtra5.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra5.Visible = true;
			this.colExtra5.VisibleIndex = 16;
			// 
			// colExtra6
			// 
			this.colExtra6.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra6.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra6.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra6.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra6.Caption = "colExtra6";
			this.colExtra6.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra6.FieldName = "Extra6";
			this.colExtra6.Name = "colExtra6";
			this.colExtra6.OptionsColumn.ReadOnly = true;
			this.colExtra6.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra6.Visible = true;
			this.colExtra6.VisibleIndex = 17;
			// 
			// colExtra7
			// 
			this.colExtra7.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra7.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra7.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra7.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra7.Caption = "colExtra7";
			this.colExtra7.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra7.FieldName = "Extra7";
			this.colExtra7.Name = "colExtra7";
			this.colExtra7.OptionsColumn.ReadOnly = true;
			this.colExtra7.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra7.Visible = true;
			this.colExtra7.VisibleIndex = 18;
			// 
			// colExtra8
			// 
			this.colExtra8.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra8.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra8.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra8.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra8.Caption = "colExtra8";
			this.colExtra8.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra8.FieldName = "Extra8";
			this.colExtra8.Name = "colExtra8";
			this.colExtra8.OptionsColumn.ReadOnly = true;
			this.colExtra8.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra8.Visible = true;
			this.colExtra8.VisibleIndex = 19;
			// 
			// colExtra9
			// 
			this.colExtra9.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra9.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra9.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra9.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra9.Caption = "colExtra9";
			this.colExtra9.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra9.FieldName = "Extra9";
			this.colExtra9.Name = "colExtra9";
			this.colExtra9.OptionsColumn.ReadOnly = true;
			this.colExtra9.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra9.Visible = true;
			this.colExtra9.VisibleIndex = 20;
			// 
			// colExtra10
			// 
			this.colExtra10.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra10.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra10.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra10.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra10.Caption = "colExtra10";
			this.colExtra10.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra10.FieldName = "Extra10";
			this.colExtra10.Name = "colExtra10";
			this.colExtra10.OptionsColumn.ReadOnly = true;
			this.colExtra10.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra10.Visible = true;
			this.colExtra10.VisibleIndex = 21;
			// 
			// colExtra11
			// 
			this.colExtra11.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra11.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra11.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra11.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra11.Caption = "colExtra11";
			this.colExtra11.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra11.FieldName = "Extra11";
			this.colExtra11.Name = "colExtra11";
			this.colExtra11.OptionsColumn.ReadOnly = true;
			this.colExtra11.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra11.Visible = true;
			this.colExtra11.VisibleIndex = 22;
			// 
			// colExtra12
			// 
			this.colExtra12.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra12.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra12.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra12.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra12.Caption = "colExtra12";
			this.colExtra12.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra12.FieldName = "Extra12";
			this.colExtra12.Name = "colExtra12";
			this.colExtra12.OptionsColumn.ReadOnly = true;
			this.colExtra12.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra12.Visible = true;
			this.colExtra12.VisibleIndex = 23;
			// 
			// colExtra13
			// 
			this.colExtra13.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra13.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra13.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra13.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra13.Caption = "colExtra13";
			this.colExtra13.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra13.FieldName = "Extra13";
			this.colExtra13.Name = "colExtra13";
			this.colExtra13.OptionsColumn.ReadOnly = true;
			this.colExtra13.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra13.Visible = true;
			this.colExtra13.VisibleIndex = 24;
			// 
			// colExtra14
			// 
			this.colExtra14.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra14.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra14.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra14.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra14.Caption = "colExtra14";
			this.colExtra14.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra14.FieldName = "Extra14";
			this.colExtra14.Name = "colExtra14";
			this.colExtra14.OptionsColumn.ReadOnly = true;
			this.colExtra14.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra14.Visible = true;
			this.colExtra14.VisibleIndex = 25;
			// 
			// colExtra15
			// 
			this.colExtra15.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra15.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra15.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra15.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra15.Caption = "colExtra15";
			this.colExtra15.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra15.FieldName = "Extra15";
			this.colExtra15.Name = "colExtra15";
			this.colExtra15.OptionsColumn.ReadOnly = true;
			this.colExtra15.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra15.Visible = true;
			this.colExtra15.VisibleIndex = 26;
			// 
			// colExtra16
			// 
			this.colExtra16.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra16.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra16.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra16.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra16.Caption = "colExtra16";
			this.colExtra16.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra16.FieldName = "Extra16";
			this.colExtra16.Name = "colExtra16";
			this.colExtra16.OptionsColumn.ReadOnly = true;
			this.colExtra16.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra16.Visible = true;
			this.colExtra16.VisibleIndex = 27;
			// 
			// colExtra17
			// 
			this.colExtra17.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra17.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra17.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra17.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra17.Caption = "colExtra17";
			this.colExtra17.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra17.FieldName = "Extra17";
			this.colExtra17.Name = "colExtra17";
			this.colExtra17.OptionsColumn.ReadOnly = true;
			this.colExtra17.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra17.Visible = true;
			this.colExtra17.VisibleIndex = 28;
			// 
			// colExtra18
			// 
			this.colExtra18.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra18.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra18.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra18.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra18.Caption = "colExtra18";
			this.colExtra18.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra18.FieldName = "Extra18";
			this.colExtra18.Name = "colExtra18";
			this.colExtra18.OptionsColumn.ReadOnly = true;
			this.colExtra18.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra18.Visible = true;
			this.colExtra18.VisibleIndex = 29;
			// 
			// colExtra19
			// 
			this.colExtra19.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra19.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra19.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra19.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra19.Caption = "colExtra19";
			this.colExtra19.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra19.FieldName = "Extra19";
			this.colExtra19.Name = "colExtra19";
			this.colExtra19.OptionsColumn.ReadOnly = true;
			this.colExtra19.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra19.Visible = true;
			this.colExtra19.VisibleIndex = 30;
			// 
			// colExtra20
			// 
			this.colExtra20.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra20.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra20.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra20.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra20.Caption = "colExtra20";
			this.colExtra20.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra20.FieldName = "Extra20";
			this.colExtra20.Name = "colExtra20";
			this.colExtra20.OptionsColumn.ReadOnly = true;
			this.colExtra20.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra20.Visible = true;
			this.colExtra20.VisibleIndex = 31;
			// 
			// colExtra21
			// 
			this.colExtra21.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra21.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra21.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra21.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra21.Caption = "colExtra21";
			this.colExtra21.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra21.FieldName = "Extra21";
			this.colExtra21.Name = "colExtra21";
			this.colExtra21.OptionsColumn.ReadOnly = true;
			this.colExtra21.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra21.Visible = true;
			this.colExtra21.VisibleIndex = 32;
			// 
			// colExtra22
			// 
			this.colExtra22.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra22.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra22.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra22.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra22.Caption = "colExtra22";
			this.colExtra22.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra22.FieldName = "Extra22";
			this.colExtra22.Name = "colExtra22";
			this.colExtra22.OptionsColumn.ReadOnly = true;
			this.colExtra22.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra22.Visible = true;
			this.colExtra22.VisibleIndex = 33;
			// 
			// colExtra23
			// 
			this.colExtra23.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra23.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra23.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra23.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra23.Caption = "colExtra23";
			this.colExtra23.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra23.FieldName = "Extra23";
			this.colExtra23.Name = "colExtra23";
			this.colExtra23.OptionsColumn.ReadOnly = true;
			this.colExtra23.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra23.Visible = true;
			this.colExtra23.VisibleIndex = 34;
			// 
			// colExtra24
			// 
			this.colExtra24.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra24.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra24.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra24.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra24.Caption = "colExtra24";
			this.colExtra24.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra24.FieldName = "Extra24";
			this.colExtra24.Name = "colExtra24";
			this.colExtra24.OptionsColumn.ReadOnly = true;
			this.colExtra24.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra24.Visible = true;
			this.colExtra24.VisibleIndex = 35;
			// 
			// colExtra25
			// 
			this.colExtra25.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra25.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra25.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra25.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra25.Caption = "colExtra25";
			this.colExtra25.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra25.FieldName = "Extra25";
			this.colExtra25.Name = "colExtra25";
			this.colExtra25.OptionsColumn.ReadOnly = true;
			this.colExtra25.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra25.Visible = true;
			this.colExtra25.VisibleIndex = 36;
			// 
			// colExtra26
			// 
			this.colExtra26.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra26.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra26.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra26.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra26.Caption = "colExtra26";
			this.colExtra26.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra26.FieldName = "Extra26";
			this.colExtra26.Name = "colExtra26";
			this.colExtra26.OptionsColumn.ReadOnly = true;
			this.colExtra26.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra26.Visible = true;
			this.colExtra26.VisibleIndex = 37;
			// 
			// colExtra27
			// 
			this.colExtra27.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra27.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra27.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra27.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra27.Caption = "colExtra27";
			this.colExtra27.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra27.FieldName = "Extra27";
			this.colExtra27.Name = "colExtra27";
			this.colExtra27.OptionsColumn.ReadOnly = true;
			this.colExtra27.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra27.Visible = true;
			this.colExtra27.VisibleIndex = 38;
			// 
			// colExtra28
			// 
			this.colExtra28.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra28.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra28.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra28.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra28.Caption = "colExtra28";
			this.colExtra28.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra28.FieldName = "Extra28";
			this.colExtra28.Name = "colExtra28";
			this.colExtra28.OptionsColumn.ReadOnly = true;
			this.colExtra28.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra28.Visible = true;
			this.colExtra28.VisibleIndex = 39;
			// 
			// colExtra29
			// 
			this.colExtra29.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra29.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra29.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra29.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra29.Caption = "colExtra29";
			this.colExtra29.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra29.FieldName = "Extra29";
			this.colExtra29.Name = "colExtra29";
			this.colExtra29.OptionsColumn.ReadOnly = true;
			this.colExtra29.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra29.Visible = true;
			this.colExtra29.VisibleIndex = 40;
			// 
			// colExtra30
			// 
			this.colExtra30.AppearanceCell.Options.UseTextOptions = true;
			this.colExtra30.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colExtra30.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colExtra30.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colExtra30.Caption = "colExtra30";
			this.colExtra30.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colExtra30.FieldName = "Extra30";
			this.colExtra30.Name = "colExtra30";
			this.colExtra30.OptionsColumn.ReadOnly = true;
			this.colExtra30.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colExtra30.Visible = true;
			this.colExtra30.VisibleIndex = 41;
			// 
			// colReconID
			// 
			this.colReconID.AppearanceCell.Options.UseTextOptions = true;
			this.colReconID.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colReconID.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colReconID.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colReconID.Caption = "colReconID";
			this.colReconID.FieldName = "ReconID";
			this.colReconID.Name = "colReconID";
			this.colReconID.OptionsColumn.ReadOnly = true;
			this.colReconID.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
			this.colReconID.Width = 80;
			// 
			// colReconDate
			// 
			this.colReconDate.AppearanceCell.Options.UseTextOptions = true;
			this.colReconDate.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colReconDate.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colReconDate.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colReconDate.Caption = "colReconDate";
			this.colReconDate.FieldName = "ReconDate";
			this.colReconDate.Name = "colReconDate";
			this.colReconDate.OptionsColumn.ReadOnly = true;
			this.colReconDate.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
			this.colReconDate.Visible = true;
			this.colReconDate.VisibleIndex = 10;
			this.colReconDate.Width = 95;
			// 
			// colUserName
			// 
			this.colUserName.AppearanceCell.Options.UseTextOptions = true;
			this.colUserName.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colUserName.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colUserName.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colUserName.Caption = "colUserName";
			this.colUserName.FieldName = "UserName";
			this.colUserName.Name = "colUserName";
			this.colUserName.OptionsColumn.ReadOnly = true;
			this.colUserName.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.colUserName.Visible = true;
			this.colUserName.VisibleIndex = 11;
			// 
			// colReconRuleID2
			// 
			this.colReconRuleID2.AppearanceCell.Options.UseTextOptions = true;
			this.colReconRuleID2.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colReconRuleID2.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colReconRuleID2.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colReconRuleID2.Caption = "colReconRuleID2";
			this.colReconRuleID2.FieldName = "ReconRuleID";
			this.colReconRuleID2.Name = "colReconRuleID2";
			this.colReconRuleID2.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colReconRuleID2.OptionsColumn.AllowShowHide = false;
			this.colReconRuleID2.OptionsColumn.ReadOnly = true;
			this.colReconRuleID2.OptionsColumn.ShowInCustomizationForm = false;
			this.colReconRuleID2.OptionsColumn.ShowInExpressionEditor = false;
			this.colReconRuleID2.OptionsFilter.AllowAutoFilter = false;
			this.colReconRuleID2.OptionsFilter.AllowFilter = false;
			this.colReconRuleID2.UnboundType = DevExpress.Data.UnboundColumnType.Integer;
			// 
			// colReconRuleID
			// 
			this.colReconRuleID.AppearanceCell.Options.UseTextOptions = true;
			this.colReconRuleID.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.colReconRuleID.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.colReconRuleID.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.colReconRuleID.Caption = "ReconRule";
			this.colReconRuleID.ColumnEdit = this.imageComboBoxReconRuleID;
			this.colReconRuleID.FieldName = "internalField";
			this.colReconRuleID.Name = "colReconRuleID";
			this.colReconRuleID.OptionsColumn.AllowEdit = false;
			this.colReconRuleID.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colReconRuleID.OptionsColumn.AllowMove = false;
			this.colReconRuleID.OptionsColumn.AllowShowHide = false;
			this.colReconRuleID.OptionsColumn.AllowSize = false;
			this.colReconRuleID.OptionsColumn.ReadOnly = true;
			this.colReconRuleID.OptionsColumn.ShowCaption = false;
			this.colReconRuleID.OptionsColumn.ShowInCustomizationForm = false;
			this.colReconRuleID.OptionsColumn.ShowInExpressionEditor = false;
			this.colReconRuleID.OptionsFilter.AllowFilter = false;
			this.colReconRuleID.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colReconRuleID.UnboundExpression = "[ReconRuleID] >= 0";
			this.colReconRuleID.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
			this.colReconRuleID.Width = 20;
			// 
			// imageComboBoxReconRuleID
			// 
			this.imageComboBoxReconRuleID.AutoHeight = false;
			this.imageComboBoxReconRuleID.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.imageComboBoxReconRuleID.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", false, 0),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", true, 1)});
			this.imageComboBoxReconRuleID.Name = "imageComboBoxReconRuleID";
			// 
			// imageComboBoxFlags
			// 
			this.imageComboBoxFlags.AutoHeight = false;
			this.imageComboBoxFlags.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.imageComboBoxFlags.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.imageComboBoxFlags.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("None", null, 0),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Green", ((byte)(1)), 1),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Red", ((byte)(2)), 2),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Blue", ((byte)(3)), 3),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Yellow", ((byte)(4)), 4),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Checked", ((byte)(5)), 5),
			new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Stop", ((byte)(10)), 7)});
			this.imageComboBoxFlags.Name = "imageComboBoxFlags";
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
			// 
			// repositoryItemTextEdit
			// 
			this.repositoryItemTextEdit.AutoHeight = false;
			this.repositoryItemTextEdit.Name = "repositoryItemTextEdit";
			// 
			// repositoryItemHyperLinkEdit
			// 
			this.repositoryItemHyperLinkEdit.AutoHeight = false;
			this.repositoryItemHyperLinkEdit.DisplayFormat.FormatString = "d";
			this.repositoryItemHyperLinkEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.repositoryItemHyperLinkEdit.Name = "repositoryItemHyperLinkEdit";
			this.repositoryItemHyperLinkEdit.SingleClick = true;
			this.repositoryItemHyperLinkEdit.StartLinkOnClickingEmptySpace = false;
			this.repositoryItemHyperLinkEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			// 
			// countLabel
			// 
			this.countLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.countLabel.AutoSize = true;
			this.countLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
			this.countLabel.Location = new System.Drawing.Point(71, -2);
			this.countLabel.Name = "countLabel";
			this.countLabel.Size = new System.Drawing.Size(18, 20);
			this.countLabel.TabIndex = 5;
			this.countLabel.Text = "0";
			// 
			// countCaptionLabel
			// 
			this.countCaptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.countCaptionLabel.AutoSize = true;
			this.countCaptionLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Bold);
			this.countCaptionLabel.Location = new System.Drawing.Point(-3, -1);
			this.countCaptionLabel.Name = "countCaptionLabel";
			this.countCaptionLabel.Size = new System.Drawing.Size(55, 20);
			this.countCaptionLabel.TabIndex = 4;
			this.countCaptionLabel.Text = "Count:";
			// 
			// mainToolStrip
			// 
			this.mainToolStrip.BackColor = System.Drawing.SystemColors.Control;
			this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.searchCriteriaLabel,
			this.searchCriteriaTextBox,
			this.includeOpenTransactionsButton,
			this.searchButton,
			this.closeButton,
			this.anonymizeButton});
			this.mainToolStrip.Location = new System.Drawing.Point(3, 16);
			this.mainToolStrip.Name = "mainToolStrip";
			this.mainToolStrip.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
			this.mainToolStrip.Size = new System.Drawing.Size(1054, 27);
			this.mainToolStrip.TabIndex = 0;
			this.mainToolStrip.Text = "toolStrip1";
			// 
			// searchCriteriaLabel
			// 
			this.searchCriteriaLabel.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			this.searchCriteriaLabel.Name = "searchCriteriaLabel";
			this.searchCriteriaLabel.Size = new System.Drawing.Size(103, 24);
			this.searchCriteriaLabel.Text = "Search criteria";
			// 
			// searchCriteriaTextBox
			// 
			this.searchCriteriaTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.searchCriteriaTextBox.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			this.searchCriteriaTextBox.MaxLength = 1024;
			this.searchCriteriaTextBox.Name = "searchCriteriaTextBox";
			this.searchCriteriaTextBox.Size = new System.Drawing.Size(300, 27);
			this.searchCriteriaTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchCriteriaTextBox_KeyDown);
			this.searchCriteriaTextBox.TextChanged += new System.EventHandler(this.SearchCriteriaTextBox_TextChanged);
			// 
			// includeOpenTransactionsButton
			// 
			this.includeOpenTransactionsButton.CheckOnClick = true;
			this.includeOpenTransactionsButton.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			this.includeOpenTransactionsButton.Image = global::EvvaFen.Properties.Resources.x_mark_5_16;
			this.includeOpenTransactionsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.includeOpenTransactionsButton.Name = "includeOpenTransactionsButton";
			this.includeOpenTransactionsButton.Size = new System.Drawing.Size(198, 24);
			this.includeOpenTransactionsButton.Text = "Include open transactions";
			this.includeOpenTransactionsButton.CheckedChanged += new System.EventHandler(this.IncludeOpenTransactionsButton_CheckedChanged);
			// 
			// searchButton
			// 
			this.searchButton.Enabled = false;
			this.searchButton.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			this.searchButton.Image = ((System.Drawing.Image)(resources.GetObject("searchButton.Image")));
			this.searchButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.searchButton.Name = "searchButton";
			this.searchButton.Size = new System.Drawing.Size(140, 24);
			this.searchButton.Text = "Search Database";
			this.searchButton.Click += new System.EventHandler(this.SearchButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.closeButton.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			this.closeButton.Image = ((System.Drawing.Image)(resources.GetObject("closeButton.Image")));
			this.closeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(65, 24);
			this.closeButton.Text = "Close";
			this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// anonymizeButton
			// 
			this.anonymizeButton.Enabled = false;
			this.anonymizeButton.Font = new System.Drawing.Font("Segoe UI", 11.25F);
			this.anonymizeButton.Image = ((System.Drawing.Image)(resources.GetObject("anonymizeButton.Image")));
			this.anonymizeButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.anonymizeButton.Name = "anonymizeButton";
			this.anonymizeButton.Size = new System.Drawing.Size(103, 24);
			this.anonymizeButton.Text = "Anonymize";
			this.anonymizeButton.Click += new System.EventHandler(this.AnonymizeButton_Click);
			// 
			// searchBackgroundWorker
			// 
			this.searchBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SearchBackgroundWorker_DoWork);
			this.searchBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.SearchBackgroundWorker_RunWorkerCompleted);
			// 
			// anonymizeWorker
			// 
			this.anonymizeWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.AnonymizeWorker_DoWork);
			this.anonymizeWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.anonymizeWorker_ProgressChanged);
			this.anonymizeWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.AnonymizeWorker_RunWorkerCompleted);
			// 
			// FAnonymization
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1084, 611);
			this.Controls.Add(this.formGroup);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(965, 400);
			this.Name = "FAnonymization";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Anonymization";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FAnonymization_FormClosing);
			this.Load += new System.EventHandler(this.FAnonymization_Load);
			this.formGroup.ResumeLayout(false);
			this.formGroup.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageComboBoxReconRuleID)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.imageComboBoxFlags)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemHyperLinkEdit)).EndInit();
			this.mainToolStrip.ResumeLayout(false);
			this.mainToolStrip.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox formGroup;
		private System.Windows.Forms.ToolStrip mainToolStrip;
		private System.Windows.Forms.ToolStripLabel searchCriteriaLabel;
		private System.Windows.Forms.ToolStripTextBox searchCriteriaTextBox;
		private System.Windows.Forms.ToolStripButton includeOpenTransactionsButton;
		private System.Windows.Forms.ToolStripButton searchButton;
		private System.Windows.Forms.ToolStripButton closeButton;
		private System.ComponentModel.BackgroundWorker searchBackgroundWorker;
		private DevExpress.XtraGrid.GridControl dataGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView dataView;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBoxFlags;
		private DevExpress.XtraGrid.Columns.GridColumn colAccount;
		private DevExpress.XtraGrid.Columns.GridColumn colPeriod;
		private DevExpress.XtraGrid.Columns.GridColumn colDate1;
		private DevExpress.XtraGrid.Columns.GridColumn colDate2;
		private DevExpress.XtraGrid.Columns.GridColumn colRefType;
		private DevExpress.XtraGrid.Columns.GridColumn colRef;
		private DevExpress.XtraGrid.Columns.GridColumn colAmount;
		private DevExpress.XtraGrid.Columns.GridColumn colSAmount;
		private DevExpress.XtraGrid.Columns.GridColumn colAmount2;
		private DevExpress.XtraGrid.Columns.GridColumn colSAmount2;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colText;
		private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colNotes;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra1;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra2;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra3;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra4;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra5;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra6;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra7;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra8;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra9;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra10;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra11;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra12;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra13;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra14;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra15;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra16;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra17;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra18;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra19;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra20;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra21;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra22;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra23;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra24;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra25;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra26;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra27;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra28;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra29;
		private DevExpress.XtraGrid.Columns.GridColumn colExtra30;
		private DevExpress.XtraGrid.Columns.GridColumn colReconID;
		private DevExpress.XtraGrid.Columns.GridColumn colReconDate;
		private DevExpress.XtraGrid.Columns.GridColumn colUserName;
		private DevExpress.XtraGrid.Columns.GridColumn colReconRuleID2;
		private DevExpress.XtraGrid.Columns.GridColumn colReconRuleID;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox imageComboBoxReconRuleID;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
		private DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit repositoryItemHyperLinkEdit;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Label countLabel;
		private System.Windows.Forms.Label countCaptionLabel;
		private System.Windows.Forms.ToolStripButton anonymizeButton;
		private System.ComponentModel.BackgroundWorker anonymizeWorker;
	}
}
