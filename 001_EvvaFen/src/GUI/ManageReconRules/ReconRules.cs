/*
 * Implements the user control for managing reconciliation rules, with a grid of reconciliation
 * groups grouped by entity on the left and a grid of the focused group's rules on the right.
 * Focusing a group calls GetReconGroups, RefreshReconGroups or GetReconRules, which load data
 * through CManageReconRulesHandler and rebind the grids. Rule edits, deletes, pastes, imports,
 * drops and reorders all go through CReconRuleHandler or CManageReconRulesHandler and then reload
 * both grids. Rules travel between instances as encrypted XML text files, or on the clipboard as
 * lists of rule objects. A background-settings mode turns the group grid into a check-box list
 * bound to ReconcileInBackground and writes only the groups whose flag changed.
 */
namespace EvvaFen.GUI.ManageReconRules {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using DevExpress.Data;
	using System.Windows.Forms;
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraGrid.Views.Base;
	using Newtonsoft.Json;
	using DevExpress.Utils.Drawing;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using BusinessLogic.ManageReconRules;
	using BusinessLogic.GridSettings;
	using DevExpress.Utils;
	using Util;
	using BusinessLogic.EditReconRule;
	using EvvaFen.BusinessLogic.CommonFunctions;
	using System.Linq;
	using ClippboardHelper;
	using System.IO;
	using System.Xml.Serialization;
	using EvvaFen.GUI.EditReconRule;
	using System.Collections.Specialized;
	using DevExpress.XtraPrinting;

	/// <summary>
	/// ReconRules.
	/// </summary><remarks>
	/// </remarks>
	public class ReconRules : UserControl {

		#region Members

		/// <summary>
		/// Data source of the group grid, set by GetReconGroups and replaced with a fresh list by
		/// RefreshReconGroups.
		/// </summary>
		private List<CManageReconRules.ReconGroup> _reconGroups;
		/// <summary>
		/// Deep copy of the groups as last loaded. UpdateBackgroundSettings compares the current
		/// check boxes against it, so only groups whose ReconcileInBackground changed are saved.
		/// </summary>
		private List<CManageReconRules.ReconGroup> _reconGroupsBeforeChange;
		/// <summary>
		/// Rules of the focused group, sorted by ReconOrder. MoveReconRuleUp and MoveReconRuleDown
		/// index this list with the grid's focused row handle, so its order must match the grid's
		/// ReconOrder sort.
		/// </summary>
		private List<CManageReconRules.ReconRule> _reconRules;
		/// <summary>
		/// Set on MouseDown and cleared on MouseUp or on the first MouseMove, so a press followed
		/// by movement starts exactly one drag of the selected rules out to files.
		/// </summary>
		private bool _museDownReconRuleGrid;

		#endregion

		#region Old Methods

		/// <summary>
		/// The constructor;
		/// </summary>
		public ReconRules() {
			InitializeComponent();

			// In the designer, construction stops after the layout is built, so the setup and data
			// loading that rely on AppSetting and the handlers never run there.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) {
				return;
			}

			// The grids are configured before GetReconGroups binds data and sets focus. That focus
			// change raises FocusedRowChanged, which loads the rules into an already configured
			// rules grid.
			SetupForm();
			SetupLang();
			SetupReconGroupsGrid();
			SetupReconRulesGrid();

			GetReconGroups();
		}

		private void SetupForm() {
			toolStripReconGroups.Renderer = new MySR();
			toolStripReconRules.Renderer = new MySR();
			toolStripReconGroupsOptions.Renderer = new MySR();
			toolStripReconRulesOptions.Renderer = new MySR();
			toolStripSetBackgroundSettings.Renderer = new MySR();

			toolStripReconGroups.BackColor = AppSetting.colorAppColor1;
			toolStripReconRules.BackColor = AppSetting.colorAppColor1;

			toolStripReconRulesOptions.Font = AppSetting.fontStandard;
			toolStripReconGroupsOptions.Font = AppSetting.fontStandard;

			toolStripButtonSetBackgroundSettings.Font = AppSetting.fontStandard;

			toolStripMoveUpOrDown.BackColor = AppSetting.colorAppColor1;

			// The checked state the button has at startup decides whether the group grid starts in
			// check-box mode.
			ShowBackgroundJobSettings(toolStripButtonSetBackgroundSettings.Checked);
		}

		private void SetupLang() {
			// All visible captions come from the localized resource manager, keyed by the
			// "ReconRules_" prefix followed by the control name.
			toolStripLabelReconGroups.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripLabelReconGroups");
			toolStripLabelRules.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripLabelRules");

			toolStripButtonNewReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonNewReconRule");
			toolStripButtonEditReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonEditReconRule");
			toolStripButtonImportReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonImportReconRule");
			toolStripButtonExportReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonExportReconRule");
			toolStripButtonPasteReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonPasteReconRule");
			toolStripButtonCopyReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonCopyReconRule");
			toolStripButtonDeleteReconRule.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonDeleteReconRule");
			toolStripButtonMoveReconRuleUp.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonMoveReconRuleUp");
			toolStripButtonMoveReconRuleDown.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonMoveReconRuleDown");
			toolStripButtonFilterEntityName.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonFilterEntityName");
			toolStripButtonFilterReconGroup.Text = AppSetting.resourceManager.GetString("ReconRules_toolStripButtonFilterReconGroup");

			gridColumnReconRuleFullName.Caption = AppSetting.resourceManager.GetString("ReconRules_gridColumnReconRuleFullName");
			gridColumnUpdateByUserName.Caption = AppSetting.resourceManager.GetString("ReconRules_gridColumnUpdateByUserName");
			gridColumnLastUpdated.Caption = AppSetting.resourceManager.GetString("ReconRules_gridColumnLastUpdated");
			gridColumnEntityNameFilterSearch.Caption = AppSetting.resourceManager.GetString("ReconRules_gridColumnEntityNameFilterSearch");
			
			gridColumnReconGroupName.Caption = AppSetting.resourceManager.GetString("ReconRules_gridColumnReconGroupName");
		}

		private void SetupReconGroupsGrid() {
			CGridSettingsHandler.SetupStandardGridSettings(gridControlReconGroups, gridViewReconGroups);
			CGridSettingsHandler.AtivateEvenAndOddRowsInGridView(gridViewReconGroups);

			gridColumnReconGroupNameWithCountNrOfReconRules.AppearanceCell.Font = AppSetting.fontStandard;

			gridViewReconGroups.OptionsView.ShowIndicator = false;
			gridViewReconGroups.OptionsView.ShowColumnHeaders = false;

			// Group row
			gridViewReconGroups.OptionsSelection.ShowCheckBoxSelectorInColumnHeader = DefaultBoolean.False;
			// Binds the row check boxes to each group's ReconcileInBackground value, so a group's
			// stored flag decides its check box when the list is bound.
			gridViewReconGroups.OptionsSelection.CheckBoxSelectorField = "ReconcileInBackground";

			gridViewReconGroups.OptionsView.ShowGroupPanel = false;
			// Grouping by EntityName adds group rows with negative row handles. The
			// FocusedRowChanged handler moves focus off those rows.
			gridViewReconGroups.Columns["EntityName"].Group();
			gridViewReconGroups.OptionsView.ShowGroupExpandCollapseButtons = false;
			// With the expand buttons hidden, AutoExpandAllGroups on, and GroupRowCollapsing
			// always refused, every entity's groups stay visible.
			gridViewReconGroups.OptionsBehavior.AutoExpandAllGroups = true;

			// Row
			gridViewReconGroups.Appearance.Row.Options.UseTextOptions = true;
			gridViewReconGroups.Appearance.Row.TextOptions.Trimming = Trimming.None;

			// The group-name column is kept in the view but hidden; only the filter button uses
			// it, through a popup.
			gridColumnReconGroupName.Visible = false;
		}

		private void SetupReconRulesGrid() {
			CGridSettingsHandler.SetupStandardGridSettings(gridControlReconRules, gridViewReconRules);
			CGridSettingsHandler.AtivateEvenAndOddRowsInGridView(gridViewReconRules);

			gridViewReconRules.OptionsView.ShowIndicator = false;
			gridViewReconRules.OptionsView.ShowGroupPanel = false;
			gridColumnReconRuleFullName.AppearanceCell.Font = AppSetting.fontStandard;
			gridViewReconRules.OptionsMenu.EnableColumnMenu = false;
			gridViewReconRules.OptionsCustomization.AllowSort = false;

			// The rules grid is read-only; rules are changed only through the edit dialog, paste,
			// import, drop, delete and the move buttons.
			gridViewReconRules.OptionsBehavior.ReadOnly = true;

			gridViewReconRules.OptionsSelection.MultiSelect = true;
			gridViewReconRules.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

			gridViewReconRules.Appearance.SelectedRow.BackColor = SystemColors.Highlight;
			gridViewReconRules.Appearance.SelectedRow.ForeColor = Color.White;

			var font1 = AppSetting.fontStandard;
			// Column headers get a bold 9-point font, and cells get the application's standard
			// font.
			var font2 = new Font("Microsoft Sans Serif", 9.0f, FontStyle.Bold); 
			
			int columnIndex = 0;
			// Applies to every column: no grouping, no editing, and the two fonts.
			foreach (var column in gridViewReconRules.Columns) {
				gridViewReconRules.Columns[columnIndex].OptionsColumn.AllowGroup = DefaultBoolean.False;
				gridViewReconRules.Columns[columnIndex].OptionsColumn.AllowEdit = false;
				gridViewReconRules.Columns[columnIndex].AppearanceHeader.Font = font2;
				gridViewReconRules.Columns[columnIndex].AppearanceCell.Font = font1;
				columnIndex++;
			}

			// The hidden columns still feed code: SReconRuleID decides the blue text colour and
			// the edit path, and ReconOrder is the designer's ascending sort key.
			gridColumnSReconRuleID.Visible = false;
			gridColumnReconOrder.Visible = false;
		}

		/// <summary>
		/// The recon rules grid in focus.
		/// </summary>
		public void SetReconRulesGridInFocus() {
			// Sets the control's ActiveControl as well as calling Focus, so the rules grid keeps
			// focus when this user control is activated.
			ActiveControl = gridControlReconRules;
			gridControlReconRules.Focus();
		}

		/// <summary>
		/// Hides or shows the background settings panel.
		/// </summary>
		public void DisableBackGroundSettings(bool disable) {
			// Panel2 of splitContainer7 holds the Set Background Settings strip, so passing true
			// hides that toggle entirely.
			splitContainer7.Panel2Collapsed = disable;
		}

		/// <summary>
		/// Move Up or Down.
		/// </summary>
		private void toolStripButtonMoveReconRuleUp_Click(object sender, EventArgs e) {
			MoveReconRuleUp();
		}

		private void toolStripButtonMoveReconRuleDown_Click(object sender, EventArgs e) {
			MoveReconRuleDown();
		}

		/// <summary>
		/// The set background settings.
		/// </summary>
		private void toolStripButtonSetBackgroundSettings_CheckedChanged(object sender, EventArgs e) {
			ShowBackgroundJobSettings(toolStripButtonSetBackgroundSettings.Checked);
		}

		/// <summary>
		/// The reconciliation group grids.
		/// </summary>

		private void gridViewReconGroups_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e) {
			// Group rows show only the entity name, using the column's "{1}" group format, drawn
			// bold in the application colour.
			var info = e.Info as GridGroupRowInfo;

			if (info.Column.FieldName == "EntityName") {
				info.GroupText = info.GroupValueText;

				e.Appearance.BackColor = AppSetting.colorAppColor1;
				e.Appearance.ForeColor = Color.White;
				e.Appearance.Font = AppSetting.fontStandardBold;
			}
		}

		/// <summary>
		/// The recon rule grid.
		/// </summary>
		private void gridViewReconRules_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e) {
			Rectangle bounds = e.Bounds;
			// The fill is 2 pixels narrower than the header, which leaves a gap between adjacent
			// headers.
			bounds.Width = bounds.Width - 2;

			// The gradient starts and ends in the same colour, so it paints a flat fill. Setting
			// Handled stops the grid from drawing its default header over it.
			using (LinearGradientBrush brush = new LinearGradientBrush(e.Bounds, AppSetting.colorAppColor1, AppSetting.colorAppColor1, LinearGradientMode.ForwardDiagonal)) {
				e.Cache.FillRectangle(brush, bounds);
				e.Appearance.DrawString(e.Cache, e.Info.Caption, e.Info.CaptionRect);
				e.Handled = true;
			}
			// Inner elements such as sort or filter glyphs are painted after the handled fill;
			// without this loop they would disappear.
			foreach (DrawElementInfo element in e.Info.InnerElements) {
				if (!element.Visible)
					continue;
				ObjectPainter.DrawObject(e.Cache, element.ElementPainter, element.ElementInfo);
			}
		}

		private void gridViewReconGroups_RowCellStyle(object sender, RowCellStyleEventArgs e) {
			var view = sender as GridView;

			// The focused row and any selected row are both painted in the system highlight
			// colours.
			if (e.RowHandle == view.FocusedRowHandle || view.IsRowSelected(e.RowHandle)) {
				e.Appearance.BackColor = SystemColors.Highlight;
				e.Appearance.ForeColor = Color.White;
			}

			// The filter-search column draws its text in its own background colour, so its values
			// are invisible. The one-pixel column exists only as the target of the entity filter
			// popup.
			if (e.Column == gridColumnEntityNameFilterSearch) {
				e.Appearance.ForeColor = e.Appearance.BackColor;
			}
		}

		private void gridViewReconRules_RowCellStyle(object sender, RowCellStyleEventArgs e) {
			var view = sender as GridView;

			// Returns early so the blue or black text below never overrides the highlight on
			// focused or selected rows.
			if (e.RowHandle == view.FocusedRowHandle || view.IsRowSelected(e.RowHandle)) {
				e.Appearance.BackColor = SystemColors.Highlight;
				e.Appearance.ForeColor = Color.White;

				return;
			}

			// Rules whose SReconRuleID has a value are shown in blue; EditRule and the export
			// paths handle those rows through their SRecon settings.
			if (view.GetRowCellValue(e.RowHandle, "SReconRuleID") != null) {
				e.Appearance.ForeColor = Color.Blue;
			} else {
				e.Appearance.ForeColor = Color.Black;
			}
		}

		/// <summary>
		/// Keeps focus on a data row. When focus lands on an entity group row (a negative handle),
		/// it picks a data row instead, then loads that group's rules.
		/// </summary>
		private void gridViewReconGroups_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) {
			// Group row is delect and row is selected.
			// The second is when you drag the scroll down.

			int selectRow = -1;

			// The new-item and auto-filter rows are special negative handles and are ignored
			// completely.
			if (e.FocusedRowHandle == DevExpress.XtraGrid.GridControl.NewItemRowHandle ||
				e.FocusedRowHandle == DevExpress.XtraGrid.GridControl.AutoFilterRowHandle) {
				return;
			}

			var view = (GridView)sender;

			if (e.FocusedRowHandle < 0) {
				// Int32.MinValue means there was no previous focused row, as on first bind, so the
				// first data row is taken.
				if (e.PrevFocusedRowHandle == Int32.MinValue) {
					selectRow = 0;
				} else {
					// A click on a group header keeps the previously focused group.
					if (Control.MouseButtons == MouseButtons.Left || Control.MouseButtons == MouseButtons.Right) {
						selectRow = e.PrevFocusedRowHandle;
					} else {
						// A keyboard or scroll move keeps going in the same direction past the
						// group header. For example, if handle 3 is at visible index 5 and Up
						// lands on the header at index 4, handle 2 is chosen. The result is
						// clamped to 0 through DataRowCount − 1.
						int prevVisibleIndex = view.GetVisibleIndex(e.PrevFocusedRowHandle);
						int visibleIndex = view.GetVisibleIndex(e.FocusedRowHandle);

						if (prevVisibleIndex > visibleIndex) {
							selectRow = e.PrevFocusedRowHandle - 1;
						} else {
							selectRow = e.PrevFocusedRowHandle + 1;
						}

						if (selectRow < 0) {
							selectRow = 0;
						}

						if (selectRow >= view.DataRowCount) {
							selectRow = view.DataRowCount - 1;
						}
					}
				}

				// Setting a non-negative handle raises this event again, which loads the rules for
				// that row; the call below then loads them once more.
				view.FocusedRowHandle = selectRow < 0 ? 0 : selectRow;
			}

			GetReconRules();
			// Re-enables the move buttons. EnableMovingRuleUpDown still keeps them disabled when
			// the group has one rule or none.
			EnableMovingRuleUpDown(true);
		}

		private void gridViewReconGroups_GroupRowCollapsing(object sender, RowAllowEventArgs e) {
			// Refusing every collapse keeps each entity's groups expanded.
			e.Allow = false;
		}

		/// <summary>
		/// Recon Group Toolbar.
		/// </summary>

		private void toolStripButtonSelectAll_Click(object sender, EventArgs e) {
			gridViewReconGroups.SelectAll();
			// Select All and Deselect All only change check boxes; this call saves the resulting
			// changes when background mode is on.
			UpdateBackgroundSettings();
		}

		private void toolStripButtonDeselectAll_Click(object sender, EventArgs e) {
			gridViewReconGroups.ClearSelection();
			UpdateBackgroundSettings();
		}

		private void gridViewReconGroups_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			// In background mode each tick or untick of a group is saved at once.
			UpdateBackgroundSettings();
		}

		/// <summary>
		/// Recon Rule Toolbar.
		/// </summary>

		private void toolStripButtonNewReconRule_Click(object sender, EventArgs e) {
			CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo {
				EditType = CEditReconRule.EditType.NewReconGroupRule,
				ReconGroupRuleInfo = new CEditReconRule.ReconGroupRuleInfo()
			};

			// Convert.ToInt32 gives 0 when no row is focused, so the editor then receives group ID
			// 0.
			int reconGroupID = Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID"));
			editInfo.ReconGroupRuleInfo.ReconGroupID = reconGroupID;

			FEditReconRule fEditReconRule = new FEditReconRule(editInfo);
			fEditReconRule.ShowDialog(this);
			// Reloads groups and rules whatever the dialog's result, so rule counts in group names
			// and the rule list reflect any save.
			RefreshReconGroups();
		}

		private void toolStripButtonEditReconRule_Click(object sender, EventArgs e) {
			EditRule(gridViewReconRules.FocusedRowHandle);
		}

		private void gridViewReconRules_DoubleClick(object sender, EventArgs e) {
			DXMouseEventArgs args = e as DXMouseEventArgs;

			// Only a double-click on a row or cell opens the editor; any exception raised while
			// editing is swallowed.
			GridHitInfo info = (sender as GridView).CalcHitInfo(args.Location);
			if (info.InRow || info.InRowCell) {
				try {
					EditRule(info.RowHandle);
				} catch {
				}
				
			}
		}

		private void toolStripButtonPasteReconRule_Click(object sender, EventArgs e) {
			// Pasted rules always go to the group focused in the left grid.
			PasteReconRule(Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID")));
		}
		
		private void toolStripButtonCopyReconRule_Click(object sender, EventArgs e) {
			CopyReconRule();
		}

		private void toolStripButtonDeleteReconRule_Click(object sender, EventArgs e) {
			DeleteSelectedReconRulesFromReconRulesGrid();
		}

		/// <summary>
		/// The keyDown events.
		/// </summary>
		private void gridViewReconRules_KeyDown(object sender, KeyEventArgs e) {
			// Ctrl+C, Ctrl+V and Delete act on the rules grid's selection; Handled stops the grid
			// from also processing the key.
			if (e.Control && e.KeyCode == Keys.C) {
				CopyReconRule();
				e.Handled = true;

				return;
			}

			if (e.Control && e.KeyCode == Keys.V) {
				PasteReconRule(Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID")));
				e.Handled = true;

				return;
			}

			if (e.KeyCode == Keys.Delete) {
				DeleteSelectedReconRulesFromReconRulesGrid();
				e.Handled = true;
			}
		}

		/// <summary>
		/// The group grid uses the same shortcuts, and they also act on the selected rules and the
		/// focused group.
		/// </summary>
		private void gridViewReconGroups_KeyDown(object sender, KeyEventArgs e) {
			if (e.Control && e.KeyCode == Keys.C) {
				CopyReconRule();
				e.Handled = true;

				return;
			}

			if (e.Control && e.KeyCode == Keys.V) {
				PasteReconRule(Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID")));
				e.Handled = true;

				return;
			}

			if (e.KeyCode == Keys.Delete) {
				DeleteSelectedReconRulesFromReconRulesGrid();
				e.Handled = true;
			}
		}

		/// <summary>
		/// The drag drop and drag enter events
		/// </summary>
		private void gridControlReconRules_DragDrop(object sender, DragEventArgs e) {
			// Accepts both ordinary file paths and "FileGroupDescriptor" data; DragDropFileHelper
			// turns either into file paths, which are imported into the focused group.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) || e.Data.GetDataPresent("FileGroupDescriptor")) {
				AddReconRuleFilesToReconGroup(DragDropFileHelper.GetDroppedFiles(e));
			}
		}

		private void gridControlReconRules_DragEnter(object sender, DragEventArgs e) {
			// Every drag over the grid shows the copy effect; unsupported data is dropped silently
			// by the DragDrop handler.
			e.Effect = DragDropEffects.Copy;
		}
		
		/// <summary>
		/// The drag of a file to the recon rule grid.
		/// </summary>
		private void gridViewReconRules_MouseDown(object sender, MouseEventArgs e) {
			_museDownReconRuleGrid = true;
		}

		private void gridViewReconRules_MouseUp(object sender, MouseEventArgs e) {
			_museDownReconRuleGrid = false;
		}

		private void gridViewReconRules_MouseMove(object sender, MouseEventArgs e) {
			if (_museDownReconRuleGrid) {
				// A pressed button followed by a move starts a drag of the selected rules as
				// temporary files.
				DragReconRulesFromGridToFile();
			}

			_museDownReconRuleGrid = false;
		}

		/// <summary>
		/// The import and export to a file.
		/// </summary>
		private void toolStripButtonImportReconRule_Click(object sender, EventArgs e) {
			ImportReconRulesFromByDialog();
		}

		private void toolStripButtonExportReconRule_Click(object sender, EventArgs e) {
			ExportReconRulesFromOpenByDialog();
		}

		/// <summary>
		/// The filter.
		/// </summary>
		private void toolStripButtonFilterEntityName_Click(object sender, EventArgs e) {
			// Opens the filter popup of the invisible filter-search column, which filters the
			// group grid by entity.
			gridViewReconGroups.ShowFilterPopup(gridColumnEntityNameFilterSearch);
		}

		private void toolStripButtonFilterRecinGroup_Click(object sender, EventArgs e) {
			// The group-name column is made visible only for the popup call and hidden again right
			// after.
			gridColumnReconGroupName.Visible = true;
			gridViewReconGroups.ShowFilterPopup(gridColumnReconGroupName);
			gridColumnReconGroupName.Visible = false;
		}

		private void gridViewReconGroups_ColumnFilterChanged(object sender, EventArgs e) {
			// This is a substring test on the filter text, so a filter on "EntityNameFilterSearch"
			// also counts as an entity filter. Image 1 is the filled funnel and image 0 the empty
			// one.
			if (gridViewReconGroups.ActiveFilterString.Contains("EntityName") && gridViewReconGroups.ActiveFilterEnabled) {
				toolStripButtonFilterEntityName.Image = imageListFilter.Images[1];
			} else {
				toolStripButtonFilterEntityName.Image = imageListFilter.Images[0];
			}

			if (gridViewReconGroups.ActiveFilterString.Contains("ReconGroupName") && gridViewReconGroups.ActiveFilterEnabled) {
				toolStripButtonFilterReconGroup.Image = imageListFilter.Images[1];
			} else {
				toolStripButtonFilterReconGroup.Image = imageListFilter.Images[0];
			}
		}

		/// <summary>
		/// The selection changed events.
		/// </summary>
		private void gridViewReconRules_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			bool enable = true;

			// The move buttons act on the single focused row, so they are disabled while more than
			// one rule is selected.
			if (gridViewReconRules.GetSelectedRows().Count() > 1) {
				enable = false;
			}
			
			toolStripButtonMoveReconRuleUp.Enabled = enable;
			toolStripButtonMoveReconRuleDown.Enabled = enable;
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Disposes the designer's component container, which owns the filter image list.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReconRules));
			this.splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.splitContainer5 = new System.Windows.Forms.SplitContainer();
			this.toolStripReconGroups = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelReconGroups = new System.Windows.Forms.ToolStripLabel();
			this.toolStripReconGroupsOptions = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonDeselectAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSelectAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonFilterEntityName = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonFilterReconGroup = new System.Windows.Forms.ToolStripButton();
			this.splitContainer7 = new System.Windows.Forms.SplitContainer();
			this.gridControlReconGroups = new DevExpress.XtraGrid.GridControl();
			this.gridViewReconGroups = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnEntityNameFilterSearch = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnEntityName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnReconGroupName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnReconGroupNameWithCountNrOfReconRules = new DevExpress.XtraGrid.Columns.GridColumn();
			this.toolStripSetBackgroundSettings = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonSetBackgroundSettings = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.splitContainer6 = new System.Windows.Forms.SplitContainer();
			this.toolStripReconRules = new System.Windows.Forms.ToolStrip();
			this.toolStripLabelRules = new System.Windows.Forms.ToolStripLabel();
			this.toolStripReconRulesOptions = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonNewReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonEditReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDeleteReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCopyReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPasteReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExportReconRule = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonImportReconRule = new System.Windows.Forms.ToolStripButton();
			this.gridControlReconRules = new DevExpress.XtraGrid.GridControl();
			this.gridViewReconRules = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnReconRuleFullName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnUpdateByUserName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnLastUpdated = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnReconOrder = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnSReconRuleID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnReconRuleID = new DevExpress.XtraGrid.Columns.GridColumn();
			this.toolStripMoveUpOrDown = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonMoveReconRuleUp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonMoveReconRuleDown = new System.Windows.Forms.ToolStripButton();
			this.imageListFilter = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
			this.splitContainer5.Panel1.SuspendLayout();
			this.splitContainer5.Panel2.SuspendLayout();
			this.splitContainer5.SuspendLayout();
			this.toolStripReconGroups.SuspendLayout();
			this.toolStripReconGroupsOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).BeginInit();
			this.splitContainer7.Panel1.SuspendLayout();
			this.splitContainer7.Panel2.SuspendLayout();
			this.splitContainer7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlReconGroups)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewReconGroups)).BeginInit();
			this.toolStripSetBackgroundSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
			this.splitContainer6.Panel1.SuspendLayout();
			this.splitContainer6.Panel2.SuspendLayout();
			this.splitContainer6.SuspendLayout();
			this.toolStripReconRules.SuspendLayout();
			this.toolStripReconRulesOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlReconRules)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewReconRules)).BeginInit();
			this.toolStripMoveUpOrDown.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainerMain
			// 
			this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
			this.splitContainerMain.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainerMain.Name = "splitContainerMain";
			// 
			// splitContainerMain.Panel1
			// 
			this.splitContainerMain.Panel1.Controls.Add(this.splitContainer3);
			this.splitContainerMain.Panel1MinSize = 270;
			// 
			// splitContainerMain.Panel2
			// 
			this.splitContainerMain.Panel2.Controls.Add(this.splitContainer1);
			this.splitContainerMain.Panel2MinSize = 570;
			this.splitContainerMain.Size = new System.Drawing.Size(1068, 793);
			this.splitContainerMain.SplitterDistance = 367;
			this.splitContainerMain.SplitterWidth = 5;
			this.splitContainerMain.TabIndex = 6;
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer3.IsSplitterFixed = true;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.splitContainer5);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.splitContainer7);
			this.splitContainer3.Size = new System.Drawing.Size(367, 793);
			this.splitContainer3.SplitterDistance = 56;
			this.splitContainer3.SplitterWidth = 5;
			this.splitContainer3.TabIndex = 4;
			// 
			// splitContainer5
			// 
			this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer5.IsSplitterFixed = true;
			this.splitContainer5.Location = new System.Drawing.Point(0, 0);
			this.splitContainer5.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer5.Name = "splitContainer5";
			this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer5.Panel1
			// 
			this.splitContainer5.Panel1.Controls.Add(this.toolStripReconGroups);
			// 
			// splitContainer5.Panel2
			// 
			this.splitContainer5.Panel2.Controls.Add(this.toolStripReconGroupsOptions);
			this.splitContainer5.Size = new System.Drawing.Size(367, 56);
			this.splitContainer5.SplitterDistance = 25;
			this.splitContainer5.SplitterWidth = 5;
			this.splitContainer5.TabIndex = 0;
			// 
			// toolStripReconGroups
			// 
			this.toolStripReconGroups.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolStripReconGroups.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReconGroups.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelReconGroups});
			this.toolStripReconGroups.Location = new System.Drawing.Point(0, 0);
			this.toolStripReconGroups.Name = "toolStripReconGroups";
			this.toolStripReconGroups.Size = new System.Drawing.Size(367, 25);
			this.toolStripReconGroups.TabIndex = 0;
			this.toolStripReconGroups.Text = "toolStripReconGroups";
			// 
			// toolStripLabelReconGroups
			// 
			this.toolStripLabelReconGroups.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripLabelReconGroups.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripLabelReconGroups.ForeColor = System.Drawing.Color.White;
			this.toolStripLabelReconGroups.Name = "toolStripLabelReconGroups";
			this.toolStripLabelReconGroups.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripLabelReconGroups.Size = new System.Drawing.Size(159, 22);
			this.toolStripLabelReconGroups.Text = "Reconcilation Groups";
			// 
			// toolStripReconGroupsOptions
			// 
			this.toolStripReconGroupsOptions.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripReconGroupsOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReconGroupsOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDeselectAll,
            this.toolStripButtonSelectAll,
            this.toolStripButtonFilterEntityName,
            this.toolStripButtonFilterReconGroup});
			this.toolStripReconGroupsOptions.Location = new System.Drawing.Point(0, 0);
			this.toolStripReconGroupsOptions.Name = "toolStripReconGroupsOptions";
			this.toolStripReconGroupsOptions.Size = new System.Drawing.Size(367, 25);
			this.toolStripReconGroupsOptions.TabIndex = 0;
			this.toolStripReconGroupsOptions.Text = "toolStripReconGroupsOptions";
			// 
			// toolStripButtonDeselectAll
			// 
			this.toolStripButtonDeselectAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDeselectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDeselectAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDeselectAll.Image")));
			this.toolStripButtonDeselectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonDeselectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDeselectAll.Name = "toolStripButtonDeselectAll";
			this.toolStripButtonDeselectAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonDeselectAll.Text = "Deselect All";
			this.toolStripButtonDeselectAll.Click += new System.EventHandler(this.toolStripButtonDeselectAll_Click);
			// 
			// toolStripButtonSelectAll
			// 
			this.toolStripButtonSelectAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSelectAll.Image")));
			this.toolStripButtonSelectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripButtonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSelectAll.Name = "toolStripButtonSelectAll";
			this.toolStripButtonSelectAll.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonSelectAll.Text = "Select All";
			this.toolStripButtonSelectAll.Click += new System.EventHandler(this.toolStripButtonSelectAll_Click);
			// 
			// toolStripButtonFilterEntityName
			// 
			this.toolStripButtonFilterEntityName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFilterEntityName.Image")));
			this.toolStripButtonFilterEntityName.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonFilterEntityName.Name = "toolStripButtonFilterEntityName";
			this.toolStripButtonFilterEntityName.Size = new System.Drawing.Size(57, 22);
			this.toolStripButtonFilterEntityName.Text = "Entity";
			this.toolStripButtonFilterEntityName.Click += new System.EventHandler(this.toolStripButtonFilterEntityName_Click);
			// 
			// toolStripButtonFilterReconGroup
			// 
			this.toolStripButtonFilterReconGroup.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonFilterReconGroup.Image")));
			this.toolStripButtonFilterReconGroup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonFilterReconGroup.Name = "toolStripButtonFilterReconGroup";
			this.toolStripButtonFilterReconGroup.Size = new System.Drawing.Size(138, 22);
			this.toolStripButtonFilterReconGroup.Text = "Reconciliation Group";
			this.toolStripButtonFilterReconGroup.Click += new System.EventHandler(this.toolStripButtonFilterRecinGroup_Click);
			// 
			// splitContainer7
			// 
			this.splitContainer7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer7.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer7.IsSplitterFixed = true;
			this.splitContainer7.Location = new System.Drawing.Point(0, 0);
			this.splitContainer7.Name = "splitContainer7";
			this.splitContainer7.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer7.Panel1
			// 
			this.splitContainer7.Panel1.Controls.Add(this.gridControlReconGroups);
			// 
			// splitContainer7.Panel2
			// 
			this.splitContainer7.Panel2.Controls.Add(this.toolStripSetBackgroundSettings);
			this.splitContainer7.Size = new System.Drawing.Size(367, 732);
			this.splitContainer7.SplitterDistance = 702;
			this.splitContainer7.TabIndex = 0;
			// 
			// gridControlReconGroups
			// 
			this.gridControlReconGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlReconGroups.Location = new System.Drawing.Point(0, 0);
			this.gridControlReconGroups.MainView = this.gridViewReconGroups;
			this.gridControlReconGroups.Name = "gridControlReconGroups";
			this.gridControlReconGroups.Size = new System.Drawing.Size(367, 702);
			this.gridControlReconGroups.TabIndex = 0;
			this.gridControlReconGroups.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewReconGroups});
			// 
			// gridViewReconGroups
			// 
			this.gridViewReconGroups.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnEntityNameFilterSearch,
            this.gridColumnEntityName,
            this.gridColumnReconGroupName,
            this.gridColumnReconGroupNameWithCountNrOfReconRules});
			this.gridViewReconGroups.GridControl = this.gridControlReconGroups;
			this.gridViewReconGroups.Name = "gridViewReconGroups";
			this.gridViewReconGroups.OptionsMenu.EnableColumnMenu = false;
			this.gridViewReconGroups.OptionsView.ShowGroupPanel = false;
			this.gridViewReconGroups.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewReconGroups_CustomDrawGroupRow);
			this.gridViewReconGroups.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridViewReconGroups_RowCellStyle);
			this.gridViewReconGroups.GroupRowCollapsing += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.gridViewReconGroups_GroupRowCollapsing);
			this.gridViewReconGroups.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewReconGroups_SelectionChanged);
			this.gridViewReconGroups.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewReconGroups_FocusedRowChanged);
			this.gridViewReconGroups.ColumnFilterChanged += new System.EventHandler(this.gridViewReconGroups_ColumnFilterChanged);
			this.gridViewReconGroups.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewReconGroups_KeyDown);
			// 
			// gridColumnEntityNameFilterSearch
			// 
			this.gridColumnEntityNameFilterSearch.Caption = "EntityNameFilterSearch";
			this.gridColumnEntityNameFilterSearch.FieldName = "EntityNameFilterSearch";
			this.gridColumnEntityNameFilterSearch.MaxWidth = 1;
			this.gridColumnEntityNameFilterSearch.MinWidth = 10;
			this.gridColumnEntityNameFilterSearch.Name = "gridColumnEntityNameFilterSearch";
			this.gridColumnEntityNameFilterSearch.OptionsColumn.FixedWidth = true;
			this.gridColumnEntityNameFilterSearch.Visible = true;
			this.gridColumnEntityNameFilterSearch.VisibleIndex = 0;
			this.gridColumnEntityNameFilterSearch.Width = 1;
			// 
			// gridColumnEntityName
			// 
			this.gridColumnEntityName.Caption = "Entity Name";
			this.gridColumnEntityName.FieldName = "EntityName";
			this.gridColumnEntityName.GroupFormat.FormatString = "{1}";
			this.gridColumnEntityName.Name = "gridColumnEntityName";
			this.gridColumnEntityName.OptionsColumn.AllowFocus = false;
			this.gridColumnEntityName.OptionsColumn.ReadOnly = true;
			this.gridColumnEntityName.Visible = true;
			this.gridColumnEntityName.VisibleIndex = 1;
			this.gridColumnEntityName.Width = 149;
			// 
			// gridColumnReconGroupName
			// 
			this.gridColumnReconGroupName.Caption = "ReconGroupName";
			this.gridColumnReconGroupName.FieldName = "ReconGroupName";
			this.gridColumnReconGroupName.Name = "gridColumnReconGroupName";
			this.gridColumnReconGroupName.Visible = true;
			this.gridColumnReconGroupName.VisibleIndex = 2;
			// 
			// gridColumnReconGroupNameWithCountNrOfReconRules
			// 
			this.gridColumnReconGroupNameWithCountNrOfReconRules.Caption = "Recon. Group";
			this.gridColumnReconGroupNameWithCountNrOfReconRules.FieldName = "ReconGroupNameWithCountNrOfReconRules";
			this.gridColumnReconGroupNameWithCountNrOfReconRules.Name = "gridColumnReconGroupNameWithCountNrOfReconRules";
			this.gridColumnReconGroupNameWithCountNrOfReconRules.OptionsColumn.AllowEdit = false;
			this.gridColumnReconGroupNameWithCountNrOfReconRules.OptionsColumn.ReadOnly = true;
			this.gridColumnReconGroupNameWithCountNrOfReconRules.Visible = true;
			this.gridColumnReconGroupNameWithCountNrOfReconRules.VisibleIndex = 3;
			this.gridColumnReconGroupNameWithCountNrOfReconRules.Width = 155;
			// 
			// toolStripSetBackgroundSettings
			// 
			this.toolStripSetBackgroundSettings.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripSetBackgroundSettings.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripSetBackgroundSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSetBackgroundSettings});
			this.toolStripSetBackgroundSettings.Location = new System.Drawing.Point(0, 0);
			this.toolStripSetBackgroundSettings.Name = "toolStripSetBackgroundSettings";
			this.toolStripSetBackgroundSettings.Size = new System.Drawing.Size(367, 25);
			this.toolStripSetBackgroundSettings.TabIndex = 1;
			this.toolStripSetBackgroundSettings.Text = "toolStrip1";
			// 
			// toolStripButtonSetBackgroundSettings
			// 
			this.toolStripButtonSetBackgroundSettings.CheckOnClick = true;
			this.toolStripButtonSetBackgroundSettings.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonSetBackgroundSettings.Image")));
			this.toolStripButtonSetBackgroundSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonSetBackgroundSettings.Name = "toolStripButtonSetBackgroundSettings";
			this.toolStripButtonSetBackgroundSettings.Size = new System.Drawing.Size(155, 22);
			this.toolStripButtonSetBackgroundSettings.Text = "Set Background Settings";
			this.toolStripButtonSetBackgroundSettings.CheckedChanged += new System.EventHandler(this.toolStripButtonSetBackgroundSettings_CheckedChanged);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.toolStripMoveUpOrDown);
			this.splitContainer1.Size = new System.Drawing.Size(696, 793);
			this.splitContainer1.SplitterDistance = 664;
			this.splitContainer1.SplitterWidth = 5;
			this.splitContainer1.TabIndex = 1;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer2.IsSplitterFixed = true;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.splitContainer6);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.gridControlReconRules);
			this.splitContainer2.Size = new System.Drawing.Size(664, 793);
			this.splitContainer2.SplitterDistance = 56;
			this.splitContainer2.SplitterWidth = 5;
			this.splitContainer2.TabIndex = 2;
			// 
			// splitContainer6
			// 
			this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer6.IsSplitterFixed = true;
			this.splitContainer6.Location = new System.Drawing.Point(0, 0);
			this.splitContainer6.Margin = new System.Windows.Forms.Padding(4);
			this.splitContainer6.Name = "splitContainer6";
			this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer6.Panel1
			// 
			this.splitContainer6.Panel1.Controls.Add(this.toolStripReconRules);
			// 
			// splitContainer6.Panel2
			// 
			this.splitContainer6.Panel2.Controls.Add(this.toolStripReconRulesOptions);
			this.splitContainer6.Size = new System.Drawing.Size(664, 56);
			this.splitContainer6.SplitterDistance = 25;
			this.splitContainer6.SplitterWidth = 5;
			this.splitContainer6.TabIndex = 0;
			// 
			// toolStripReconRules
			// 
			this.toolStripReconRules.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.toolStripReconRules.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReconRules.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabelRules});
			this.toolStripReconRules.Location = new System.Drawing.Point(0, 0);
			this.toolStripReconRules.Name = "toolStripReconRules";
			this.toolStripReconRules.Size = new System.Drawing.Size(664, 25);
			this.toolStripReconRules.TabIndex = 0;
			this.toolStripReconRules.Text = "toolStripRules";
			// 
			// toolStripLabelRules
			// 
			this.toolStripLabelRules.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripLabelRules.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStripLabelRules.ForeColor = System.Drawing.Color.White;
			this.toolStripLabelRules.Name = "toolStripLabelRules";
			this.toolStripLabelRules.Padding = new System.Windows.Forms.Padding(0, 0, 20, 0);
			this.toolStripLabelRules.Size = new System.Drawing.Size(152, 22);
			this.toolStripLabelRules.Text = "Reconciliation Rules";
			// 
			// toolStripReconRulesOptions
			// 
			this.toolStripReconRulesOptions.BackColor = System.Drawing.SystemColors.Control;
			this.toolStripReconRulesOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReconRulesOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNewReconRule,
            this.toolStripButtonEditReconRule,
            this.toolStripButtonDeleteReconRule,
            this.toolStripButtonCopyReconRule,
            this.toolStripButtonPasteReconRule,
            this.toolStripButtonExportReconRule,
            this.toolStripButtonImportReconRule});
			this.toolStripReconRulesOptions.Location = new System.Drawing.Point(0, 0);
			this.toolStripReconRulesOptions.Name = "toolStripReconRulesOptions";
			this.toolStripReconRulesOptions.Size = new System.Drawing.Size(664, 25);
			this.toolStripReconRulesOptions.TabIndex = 0;
			this.toolStripReconRulesOptions.Text = "toolStripReconRulesOptions";
			// 
			// toolStripButtonNewReconRule
			// 
			this.toolStripButtonNewReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonNewReconRule.Image")));
			this.toolStripButtonNewReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonNewReconRule.Name = "toolStripButtonNewReconRule";
			this.toolStripButtonNewReconRule.Size = new System.Drawing.Size(51, 22);
			this.toolStripButtonNewReconRule.Text = "New";
			this.toolStripButtonNewReconRule.Click += new System.EventHandler(this.toolStripButtonNewReconRule_Click);
			// 
			// toolStripButtonEditReconRule
			// 
			this.toolStripButtonEditReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditReconRule.Image")));
			this.toolStripButtonEditReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonEditReconRule.Name = "toolStripButtonEditReconRule";
			this.toolStripButtonEditReconRule.Size = new System.Drawing.Size(47, 22);
			this.toolStripButtonEditReconRule.Text = "Edit";
			this.toolStripButtonEditReconRule.Click += new System.EventHandler(this.toolStripButtonEditReconRule_Click);
			// 
			// toolStripButtonDeleteReconRule
			// 
			this.toolStripButtonDeleteReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonDeleteReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDeleteReconRule.Image")));
			this.toolStripButtonDeleteReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonDeleteReconRule.Name = "toolStripButtonDeleteReconRule";
			this.toolStripButtonDeleteReconRule.Size = new System.Drawing.Size(60, 22);
			this.toolStripButtonDeleteReconRule.Text = "Delete";
			this.toolStripButtonDeleteReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonDeleteReconRule.Click += new System.EventHandler(this.toolStripButtonDeleteReconRule_Click);
			// 
			// toolStripButtonCopyReconRule
			// 
			this.toolStripButtonCopyReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonCopyReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopyReconRule.Image")));
			this.toolStripButtonCopyReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCopyReconRule.Name = "toolStripButtonCopyReconRule";
			this.toolStripButtonCopyReconRule.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonCopyReconRule.Text = "Copy";
			this.toolStripButtonCopyReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonCopyReconRule.Click += new System.EventHandler(this.toolStripButtonCopyReconRule_Click);
			// 
			// toolStripButtonPasteReconRule
			// 
			this.toolStripButtonPasteReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonPasteReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonPasteReconRule.Image")));
			this.toolStripButtonPasteReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonPasteReconRule.Name = "toolStripButtonPasteReconRule";
			this.toolStripButtonPasteReconRule.Size = new System.Drawing.Size(55, 22);
			this.toolStripButtonPasteReconRule.Text = "Paste";
			this.toolStripButtonPasteReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonPasteReconRule.Click += new System.EventHandler(this.toolStripButtonPasteReconRule_Click);
			// 
			// toolStripButtonExportReconRule
			// 
			this.toolStripButtonExportReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonExportReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExportReconRule.Image")));
			this.toolStripButtonExportReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonExportReconRule.Name = "toolStripButtonExportReconRule";
			this.toolStripButtonExportReconRule.Size = new System.Drawing.Size(61, 22);
			this.toolStripButtonExportReconRule.Text = "Export";
			this.toolStripButtonExportReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonExportReconRule.Click += new System.EventHandler(this.toolStripButtonExportReconRule_Click);
			// 
			// toolStripButtonImportReconRule
			// 
			this.toolStripButtonImportReconRule.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonImportReconRule.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonImportReconRule.Image")));
			this.toolStripButtonImportReconRule.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonImportReconRule.Name = "toolStripButtonImportReconRule";
			this.toolStripButtonImportReconRule.Size = new System.Drawing.Size(63, 22);
			this.toolStripButtonImportReconRule.Text = "Import";
			this.toolStripButtonImportReconRule.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolStripButtonImportReconRule.Click += new System.EventHandler(this.toolStripButtonImportReconRule_Click);
			// 
			// gridControlReconRules
			// 
			this.gridControlReconRules.AllowDrop = true;
			this.gridControlReconRules.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControlReconRules.Location = new System.Drawing.Point(0, 0);
			this.gridControlReconRules.MainView = this.gridViewReconRules;
			this.gridControlReconRules.Name = "gridControlReconRules";
			this.gridControlReconRules.Size = new System.Drawing.Size(664, 732);
			this.gridControlReconRules.TabIndex = 0;
			this.gridControlReconRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewReconRules});
			this.gridControlReconRules.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlReconRules_DragDrop);
			this.gridControlReconRules.DragEnter += new System.Windows.Forms.DragEventHandler(this.gridControlReconRules_DragEnter);
			// 
			// gridViewReconRules
			// 
			this.gridViewReconRules.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnReconRuleFullName,
            this.gridColumnUpdateByUserName,
            this.gridColumnLastUpdated,
            this.gridColumnReconOrder,
            this.gridColumnSReconRuleID,
            this.gridColumnReconRuleID});
			this.gridViewReconRules.GridControl = this.gridControlReconRules;
			this.gridViewReconRules.Name = "gridViewReconRules";
			this.gridViewReconRules.OptionsView.ShowGroupPanel = false;
			this.gridViewReconRules.OptionsView.ShowIndicator = false;
			this.gridViewReconRules.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnReconOrder, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewReconRules.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridViewReconRules_CustomDrawColumnHeader);
			this.gridViewReconRules.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridViewReconRules_RowCellStyle);
			this.gridViewReconRules.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewReconRules_SelectionChanged);
			this.gridViewReconRules.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridViewReconRules_KeyDown);
			this.gridViewReconRules.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewReconRules_MouseDown);
			this.gridViewReconRules.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewReconRules_MouseUp);
			this.gridViewReconRules.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewReconRules_MouseMove);
			this.gridViewReconRules.DoubleClick += new System.EventHandler(this.gridViewReconRules_DoubleClick);
			// 
			// gridColumnReconRuleFullName
			// 
			this.gridColumnReconRuleFullName.Caption = "Rule";
			this.gridColumnReconRuleFullName.FieldName = "ReconRuleFullName";
			this.gridColumnReconRuleFullName.Name = "gridColumnReconRuleFullName";
			this.gridColumnReconRuleFullName.OptionsColumn.AllowEdit = false;
			this.gridColumnReconRuleFullName.OptionsColumn.ReadOnly = true;
			this.gridColumnReconRuleFullName.Visible = true;
			this.gridColumnReconRuleFullName.VisibleIndex = 0;
			// 
			// gridColumnUpdateByUserName
			// 
			this.gridColumnUpdateByUserName.Caption = "Updated By User";
			this.gridColumnUpdateByUserName.FieldName = "UpdateByUserName";
			this.gridColumnUpdateByUserName.Name = "gridColumnUpdateByUserName";
			this.gridColumnUpdateByUserName.Visible = true;
			this.gridColumnUpdateByUserName.VisibleIndex = 1;
			// 
			// gridColumnLastUpdated
			// 
			this.gridColumnLastUpdated.Caption = "Last Updated";
			this.gridColumnLastUpdated.DisplayFormat.FormatString = "d";
			this.gridColumnLastUpdated.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.gridColumnLastUpdated.FieldName = "LastUpdated";
			this.gridColumnLastUpdated.Name = "gridColumnLastUpdated";
			this.gridColumnLastUpdated.Visible = true;
			this.gridColumnLastUpdated.VisibleIndex = 2;
			// 
			// gridColumnReconOrder
			// 
			this.gridColumnReconOrder.Caption = "ReconOrder";
			this.gridColumnReconOrder.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumnReconOrder.FieldName = "ReconOrder";
			this.gridColumnReconOrder.Name = "gridColumnReconOrder";
			this.gridColumnReconOrder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			this.gridColumnReconOrder.UnboundDataType = typeof(int);
			this.gridColumnReconOrder.Visible = true;
			this.gridColumnReconOrder.VisibleIndex = 3;
			// 
			// gridColumnSReconRuleID
			// 
			this.gridColumnSReconRuleID.Caption = "SReconRuleID";
			this.gridColumnSReconRuleID.FieldName = "SReconRuleID";
			this.gridColumnSReconRuleID.Name = "gridColumnSReconRuleID";
			// 
			// gridColumnReconRuleID
			// 
			this.gridColumnReconRuleID.Caption = "ReconRuleID";
			this.gridColumnReconRuleID.FieldName = "ReconRuleID";
			this.gridColumnReconRuleID.Name = "gridColumnReconRuleID";
			// 
			// toolStripMoveUpOrDown
			// 
			this.toolStripMoveUpOrDown.BackColor = System.Drawing.Color.White;
			this.toolStripMoveUpOrDown.Dock = System.Windows.Forms.DockStyle.Right;
			this.toolStripMoveUpOrDown.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripMoveUpOrDown.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonMoveReconRuleUp,
            this.toolStripButtonMoveReconRuleDown});
			this.toolStripMoveUpOrDown.Location = new System.Drawing.Point(3, 0);
			this.toolStripMoveUpOrDown.Name = "toolStripMoveUpOrDown";
			this.toolStripMoveUpOrDown.Size = new System.Drawing.Size(24, 793);
			this.toolStripMoveUpOrDown.TabIndex = 0;
			this.toolStripMoveUpOrDown.Text = "toolStripMoveReconRuleUpOrDown";
			// 
			// toolStripButtonMoveReconRuleUp
			// 
			this.toolStripButtonMoveReconRuleUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMoveReconRuleUp.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveReconRuleUp.Image")));
			this.toolStripButtonMoveReconRuleUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMoveReconRuleUp.Margin = new System.Windows.Forms.Padding(0, 100, 0, 2);
			this.toolStripButtonMoveReconRuleUp.Name = "toolStripButtonMoveReconRuleUp";
			this.toolStripButtonMoveReconRuleUp.Padding = new System.Windows.Forms.Padding(0, 0, 0, 50);
			this.toolStripButtonMoveReconRuleUp.Size = new System.Drawing.Size(21, 70);
			this.toolStripButtonMoveReconRuleUp.Text = "Move Up";
			this.toolStripButtonMoveReconRuleUp.Click += new System.EventHandler(this.toolStripButtonMoveReconRuleUp_Click);
			// 
			// toolStripButtonMoveReconRuleDown
			// 
			this.toolStripButtonMoveReconRuleDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonMoveReconRuleDown.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMoveReconRuleDown.Image")));
			this.toolStripButtonMoveReconRuleDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonMoveReconRuleDown.Name = "toolStripButtonMoveReconRuleDown";
			this.toolStripButtonMoveReconRuleDown.Size = new System.Drawing.Size(21, 20);
			this.toolStripButtonMoveReconRuleDown.Text = "Move Down";
			this.toolStripButtonMoveReconRuleDown.Click += new System.EventHandler(this.toolStripButtonMoveReconRuleDown_Click);
			// 
			// imageListFilter
			// 
			this.imageListFilter.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFilter.ImageStream")));
			this.imageListFilter.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListFilter.Images.SetKeyName(0, "empty-filter-16.png");
			this.imageListFilter.Images.SetKeyName(1, "filled-filter-16.png");
			// 
			// ReconRules
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerMain);
			this.Name = "ReconRules";
			this.Size = new System.Drawing.Size(1068, 793);
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
			this.splitContainerMain.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
			this.splitContainer3.ResumeLayout(false);
			this.splitContainer5.Panel1.ResumeLayout(false);
			this.splitContainer5.Panel1.PerformLayout();
			this.splitContainer5.Panel2.ResumeLayout(false);
			this.splitContainer5.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
			this.splitContainer5.ResumeLayout(false);
			this.toolStripReconGroups.ResumeLayout(false);
			this.toolStripReconGroups.PerformLayout();
			this.toolStripReconGroupsOptions.ResumeLayout(false);
			this.toolStripReconGroupsOptions.PerformLayout();
			this.splitContainer7.Panel1.ResumeLayout(false);
			this.splitContainer7.Panel2.ResumeLayout(false);
			this.splitContainer7.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer7)).EndInit();
			this.splitContainer7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridControlReconGroups)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewReconGroups)).EndInit();
			this.toolStripSetBackgroundSettings.ResumeLayout(false);
			this.toolStripSetBackgroundSettings.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer6.Panel1.ResumeLayout(false);
			this.splitContainer6.Panel1.PerformLayout();
			this.splitContainer6.Panel2.ResumeLayout(false);
			this.splitContainer6.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
			this.splitContainer6.ResumeLayout(false);
			this.toolStripReconRules.ResumeLayout(false);
			this.toolStripReconRules.PerformLayout();
			this.toolStripReconRulesOptions.ResumeLayout(false);
			this.toolStripReconRulesOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridControlReconRules)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewReconRules)).EndInit();
			this.toolStripMoveUpOrDown.ResumeLayout(false);
			this.toolStripMoveUpOrDown.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer splitContainerMain;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.SplitContainer splitContainer5;
		private System.Windows.Forms.ToolStrip toolStripReconGroups;
		private System.Windows.Forms.ToolStripLabel toolStripLabelReconGroups;
		private System.Windows.Forms.ToolStrip toolStripReconGroupsOptions;
		private System.Windows.Forms.ToolStripButton toolStripButtonDeselectAll;
		private System.Windows.Forms.ToolStripButton toolStripButtonSelectAll;
		private System.Windows.Forms.ToolStripButton toolStripButtonFilterEntityName;
		private System.Windows.Forms.ToolStripButton toolStripButtonFilterReconGroup;
		private DevExpress.XtraGrid.GridControl gridControlReconGroups;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewReconGroups;
		/// <summary>
		/// One-pixel column whose text is hidden by the row style; it exists only as the entity
		/// filter target.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnEntityNameFilterSearch;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnEntityName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconGroupNameWithCountNrOfReconRules;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.SplitContainer splitContainer6;
		private System.Windows.Forms.ToolStrip toolStripReconRules;
		private System.Windows.Forms.ToolStripLabel toolStripLabelRules;
		private System.Windows.Forms.ToolStrip toolStripReconRulesOptions;
		private System.Windows.Forms.ToolStripButton toolStripButtonNewReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonEditReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonDeleteReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonCopyReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonPasteReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonExportReconRule;
		private System.Windows.Forms.ToolStripButton toolStripButtonImportReconRule;
		private DevExpress.XtraGrid.GridControl gridControlReconRules;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewReconRules;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconRuleFullName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnUpdateByUserName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnLastUpdated;
		/// <summary>
		/// Hidden column the grid sorts ascending by; MoveReconRuleUp and MoveReconRuleDown rewrite
		/// these values.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconOrder;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnSReconRuleID;
		private System.Windows.Forms.ToolStrip toolStripMoveUpOrDown;
		private System.Windows.Forms.ToolStripButton toolStripButtonMoveReconRuleUp;
		private System.Windows.Forms.ToolStripButton toolStripButtonMoveReconRuleDown;
		private System.Windows.Forms.ImageList imageListFilter;
		private System.Windows.Forms.SplitContainer splitContainer7;
		private System.Windows.Forms.ToolStrip toolStripSetBackgroundSettings;
		private System.Windows.Forms.ToolStripButton toolStripButtonSetBackgroundSettings;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconRuleID;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnReconGroupName;

		#endregion

		/// <summary>
		/// This refreshes the data on this control. 
		/// </summary>
		public void RefreshControl() {
			// RefreshReconGroups already ends by loading the rules; the GetReconRules call after
			// it loads them once more.
			RefreshReconGroups();
			GetReconRules();
		}
		
		private void ShowBackgroundJobSettings(bool show) {
			// When selected the grid control enables the MultiSelect so when we check the select checkbox there was the inverted effect
			// With this we set the control options MultiSelect = show
			gridViewReconGroups.OptionsSelection.MultiSelect = show;
			
			// The select-all buttons appear only in background mode.
			toolStripButtonSelectAll.Visible = show;
			toolStripButtonDeselectAll.Visible = show;

			if (show) {
				// The check box on each entity group row toggles all of that entity's groups at
				// once.
				gridViewReconGroups.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
				gridViewReconGroups.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.True;

				// While background settings are shown, the whole rules side (splitContainer1) is
				// disabled, so rules cannot be changed while groups are being ticked.
				splitContainer1.Enabled = !show;
				toolStripButtonSetBackgroundSettings.Text = AppSetting.resourceManager.GetString("ReconRules_HideBackgroundSettings");
			} else {
				gridViewReconGroups.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
				gridViewReconGroups.OptionsSelection.ShowCheckBoxSelectorInGroupRow = DefaultBoolean.False;

				splitContainer1.Enabled = !show;
				toolStripButtonSetBackgroundSettings.Text = AppSetting.resourceManager.GetString("ReconRules_ShowBackgroundSettings");
			}
		}

		private void GetReconGroups() {
			// Users without access to all entities see a filtered list. An EntityAdmin keeps
			// groups whose EntityID is in EntitiesPermission; other profiles keep groups whose
			// ReconGroupID is in ReconGroupsPermission.
			_reconGroups = CManageReconRulesHandler.GetReconGroupsList();

			if (!AppSetting.userCredentials.PermissionToAllEntities) {
				if (AppSetting.userCredentials.ProfileType == BusinessLogic.UserCredentials.CUserCredentials.Profile.EntityAdmin) {
					// Walks backwards so RemoveAt does not shift the items not yet visited.
					for (int i = _reconGroups.Count-1; i >= 0; i--) {
							if (!AppSetting.userCredentials.EntitiesPermission.Contains(_reconGroups[i].EntityID)) {
							_reconGroups.RemoveAt(i);
						}
					}
				} else {
					for (int i = _reconGroups.Count - 1; i >= 0; i--) {
						if (!AppSetting.userCredentials.ReconGroupsPermission.Contains(_reconGroups[i].ReconGroupID)) {
							_reconGroups.RemoveAt(i);
						}
					}
				}
			}

			gridControlReconGroups.DataSource = _reconGroups;

			gridViewReconGroups.ExpandAllGroups();

			int focusedRow = 0;
			// A value of −1 means no remembered group. Otherwise, the loop finds the handle with
			// that ReconGroupID and scrolls so the row sits about eight rows below the top. If
			// nothing matches, row 0 stays focused.
			if (AppSetting.intSelectedReconGroup != -1) {
				for (int i = 0; i < gridViewReconGroups.RowCount; i++) {
					if (Convert.ToInt32(gridViewReconGroups.GetRowCellValue(i, "ReconGroupID")) == AppSetting.intSelectedReconGroup) {
						focusedRow = i;
						gridViewReconGroups.TopRowIndex = gridViewReconGroups.GetVisibleIndex(i) - 8;
						break;
					}
				}
			} else if (_reconGroups.Count > 0) {
				focusedRow = 0;
				// With no remembered group, the rules of the first row are loaded directly.
				GetReconRules();
			}

			// If this changes the focus, FocusedRowChanged fires and loads the rules of the chosen
			// group.
			gridViewReconGroups.FocusedRowHandle = focusedRow;

			// A JSON round trip builds an independent copy, so later check-box changes are
			// compared against the loaded state rather than the live objects.
			_reconGroupsBeforeChange = JsonConvert.DeserializeObject<List<CManageReconRules.ReconGroup>>(JsonConvert.SerializeObject(_reconGroups));

			bool enable = true;

			// With no visible groups, a message is shown and the whole control is disabled.
			if (_reconGroups.Count == 0) {
				MessageBox.Show(AppSetting.resourceManager.GetString("ReconRules_NoReconciliationGroups"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
				enable = false;
			}

			splitContainerMain.Enabled = enable;
		}

		/// <summary>
		/// Refresh the list of reconciliation groups. Get the ReconGroupID of the current selected and select it in the updated grid.
		/// </summary>
		private bool _refreshReconGroups;

		/// <summary>
		/// The flag makes GetReconRules return early, so FocusedRowChanged events raised by
		/// rebinding and refocusing do not load rules halfway through. Rules are loaded once at the
		/// end.
		/// </summary>
		private void RefreshReconGroups() {
			_refreshReconGroups = true;

			// Save the current position and state.
			int reconGroupID = Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID"));
			// If the previously focused group is gone after the reload, focus falls back to row 0.
			int focusedRow = 0;

			// Update all.
			_reconGroups = CManageReconRulesHandler.GetReconGroupsList();
			gridControlReconGroups.DataSource = _reconGroups;
			
			// Rebinds to the fresh list, then restores focus by ReconGroupID rather than by
			// handle, because handles can shift when groups are added or removed.
			gridViewReconGroups.RefreshData();
			
			// Restore to original position and state.
			for (int i = 0; i < gridViewReconGroups.RowCount; i++) {
				if (Convert.ToInt32(gridViewReconGroups.GetRowCellValue(i, "ReconGroupID")) == reconGroupID) {
					focusedRow = i;
					gridViewReconGroups.TopRowIndex = gridViewReconGroups.GetVisibleIndex(i) - 8;
					break;
				}
			}

			gridViewReconGroups.FocusedRowHandle = focusedRow;

			// Takes a new snapshot, so the next background change is compared against what was
			// just loaded.
			_reconGroupsBeforeChange = JsonConvert.DeserializeObject<List<CManageReconRules.ReconGroup>>(JsonConvert.SerializeObject(_reconGroups));
			_refreshReconGroups = false;
			GetReconRules();
		}

		/// <summary>
		/// Refresh the list of reconciliation Rule for the selected group.
		/// </summary>
		private void GetReconRules() {
			// Skipped while RefreshReconGroups is running; that method calls this once after it
			// finishes.
			if (_refreshReconGroups) {
				return;
			}

			// Get the rows lingth and position before a change in recon rules.
			int reconGroupIDBeforeChange = -1;
			int rowCount = 0;
			// The focused rule row and the group currently shown are captured before rebinding, so
			// the position can be restored if the same group is reloaded.
			int RowPosition = gridViewReconRules.FocusedRowHandle;
			if (gridViewReconRules.RowCount > 0) {
				// Each rule row carries its ReconGroupID; reading it from row 0 tells whether the
				// reload is for the group already shown.
				reconGroupIDBeforeChange = Convert.ToInt32(gridViewReconRules.GetRowCellValue(0, "ReconGroupID"));
				rowCount = gridViewReconRules.RowCount;
			}

			int reconGroupID = Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID"));

			// ID 0 means no group row is focused; the rules grid then keeps its current data.
			if (reconGroupID != 0) {
				_reconRules = CManageReconRulesHandler.GetReconRuleListForReconGroup(reconGroupID).OrderBy(x => x.ReconOrder).ToList();
				gridControlReconRules.DataSource = _reconRules;
				// Column widths are refitted to the new content.
				gridViewReconRules.BestFitColumns();
			}

			// If any recon rule is added, focus the last row.
			if (reconGroupID == reconGroupIDBeforeChange && rowCount < gridViewReconRules.RowCount) {
				// Same group with more rows than before means a rule was added: with 4 rows before
				// and 5 after, focus moves to handle 4, the last row.
				gridViewReconRules.ClearSelection();
				gridViewReconRules.FocusedRowHandle = gridViewReconRules.RowCount - 1;

			// Otherwise restore the previous position.
			} else if (reconGroupID == reconGroupIDBeforeChange && RowPosition < gridViewReconRules.RowCount) {
				// Same group and the old position still exists, so that row is refocused and
				// reselected. For a different group, the grid's own focus is left unchanged.
				gridViewReconRules.ClearSelection();
				gridViewReconRules.FocusedRowHandle = RowPosition;
				gridViewReconRules.SelectRow(RowPosition);
			} 
			
			// Edit, Export, Copy and Delete are enabled only while the group has rules.
			ReconRuleToolStripButtons();
		}

		/// <summary>
		/// To Edit a recon rule.
		/// </summary>
		private void EditRule(int rowIndex) {
			// Rows with an SReconRuleID open the standard-rule editor in this group's context, but
			// only for users with access to all entities. Every other case opens the rule by
			// ReconRuleID, and errors from that path are swallowed. Both paths reload the grids
			// afterwards.
			int reconGroupID = Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID"));
			
			object SReconRuleID = gridViewReconRules.GetRowCellValue(rowIndex, "SReconRuleID");

			if (SReconRuleID != null && AppSetting.userCredentials.PermissionToAllEntities) {
				var editInfo = CEditReconRuleHandler.GetEditInfoBySReconRuleID(Convert.ToInt32(SReconRuleID));
				editInfo.ReconGroupRuleInfo = new CEditReconRule.ReconGroupRuleInfo();
				editInfo.ReconGroupRuleInfo.ReconGroupID = reconGroupID;
				editInfo.EditType = CEditReconRule.EditType.EditReconGroupStandardRule;
				
				var fEditReconRule = new FEditReconRule(editInfo);
				fEditReconRule.ShowDialog(this);
			} else {
				int reconRuleID = Convert.ToInt32(gridViewReconRules.GetRowCellValue(rowIndex, "ReconRuleID"));
				try {
					var fEditReconRule = new FEditReconRule(CEditReconRuleHandler.GetEditInfoByReconRuleID(reconRuleID));
					fEditReconRule.ShowDialog(this);
				} catch {
				}
			}
			
			RefreshReconGroups();
		}

		private void EnableMovingRuleUpDown(bool enable) {
			// Nothing is loaded yet, so the buttons are left as they are.
			if (_reconRules == null) {
				return;
			}

			// With one rule or none there is nothing to reorder, so a request to enable is
			// overridden.
			if (_reconRules.Count <= 1) {
				enable = false;
			}

			toolStripButtonMoveReconRuleUp.Enabled = enable;
			toolStripButtonMoveReconRuleDown.Enabled = enable;
		}

		private void ReconRuleToolStripButtons() {
			bool enable = false;
			// New, Paste and Import stay available on an empty group; only actions that need an
			// existing rule are disabled.
			if (gridViewReconRules.RowCount > 0) {
				enable = true;
			}

			toolStripButtonEditReconRule.Enabled = enable;
			toolStripButtonExportReconRule.Enabled = enable;
			toolStripButtonCopyReconRule.Enabled = enable;
			toolStripButtonDeleteReconRule.Enabled = enable;
		}

		/// <summary>
		/// Swaps the focused rule with the one above it. For example, with A(0), B(1), C(2) and C
		/// focused, the list becomes A, C, B, renumbered 0, 1, 2. C is refocused at handle 1, and
		/// the full list is saved.
		/// </summary>
		private void MoveReconRuleUp() {
			int reconRuleID = Convert.ToInt32(gridViewReconRules.GetRowCellValue(gridViewReconRules.FocusedRowHandle, "ReconRuleID"));
			int oldPos = gridViewReconRules.FocusedRowHandle;

			// Handle 0 is already at the top, and negative handles mean no data row is focused.
			if (oldPos < 1) {
				return;
			}

			// The buttons are disabled around the update and re-enabled at the end;
			// EnableMovingRuleUpDown still keeps them off for single-rule lists.
			EnableMovingRuleUpDown(false);

			// The list of rules.
			CManageReconRules.ReconRule reconRule = _reconRules[oldPos];
			_reconRules.RemoveAt(oldPos);
			_reconRules.Insert(oldPos - 1, reconRule);

			// Update the order.
			int order = 0;
			// Orders are rewritten as consecutive numbers from 0, so loaded values 3, 7, 9 become
			// 0, 1, 2 even though only two rules swapped.
			foreach (var item in _reconRules) {
				item.ReconOrder = order++;
			}

			// Update the grid.
			gridControlReconRules.RefreshDataSource();
			
			// Select before postion
			gridViewReconRules.ClearSelection();

			int rowHandle = 0;
			// After RefreshDataSource the grid re-sorts by ReconOrder, so the moved rule is found
			// by its ReconRuleID to refocus and reselect it.
			foreach (var item in _reconRules) {
				if (item.ReconRuleID == reconRuleID) {
					gridViewReconRules.FocusedRowHandle = rowHandle;
					gridViewReconRules.SelectRow(rowHandle);
				}
				rowHandle++;
			}

			// Update the database.
			CManageReconRulesHandler.ChangeReconRulesOrder(_reconRules);

			EnableMovingRuleUpDown(true);
		}

		/// <summary>
		/// Mirror of MoveReconRuleUp: the focused rule swaps with the one below. With A(0), B(1),
		/// C(2) and A focused, the result is B, A, C with A refocused at handle 1.
		/// </summary>
		private void MoveReconRuleDown() {
			int reconRuleID = Convert.ToInt32(gridViewReconRules.GetRowCellValue(gridViewReconRules.FocusedRowHandle, "ReconRuleID"));
			int oldPos = gridViewReconRules.FocusedRowHandle;

			// The last rule cannot move further down.
			if (oldPos == _reconRules.Count - 1) {
				return;
			}

			EnableMovingRuleUpDown(false);

			// The list of rules.
			CManageReconRules.ReconRule reconRule = _reconRules[oldPos];
			_reconRules.RemoveAt(oldPos);
			_reconRules.Insert(oldPos + 1, reconRule);

			// Update the order.
			int order = 0;
			foreach (var item in _reconRules) {
				item.ReconOrder = order++;
			}

			// Update the grid.
			gridControlReconRules.RefreshDataSource();
			
			// Select old position.
			gridViewReconRules.ClearSelection();

			int rowHandle = 0;
			foreach (var item in _reconRules) {
				if (item.ReconRuleID == reconRuleID) {
					gridViewReconRules.FocusedRowHandle = rowHandle;
					gridViewReconRules.SelectRow(rowHandle);
				}
				rowHandle++;
			}

			// Update the database.
			CManageReconRulesHandler.ChangeReconRulesOrder(_reconRules);

			EnableMovingRuleUpDown(true);
		}

		/// <summary>
		/// Copy/Paste Recon Rule.
		/// </summary>
		private void CopyReconRule() {
			// Puts the selected rule objects on the clipboard under the custom "ReconRules"
			// format, which PasteReconRule reads back. Nothing is cleared when no row is selected.
			var row = gridViewReconRules.GetSelectedRows();
			if (row.Count() == 0) {
				return;
			}

			Clipboard.Clear();

			var reconRules = new List<CManageReconRules.ReconRule>();

			foreach (var currentRow in row) {
				var reconRule = gridViewReconRules.GetRow(currentRow) as CManageReconRules.ReconRule;
				reconRules.Add(reconRule);
			}

			Clipboard.SetData("ReconRules", reconRules);
		}

		private void DeleteSelectedReconRulesFromReconRulesGrid() {
			// Lists the selected rule names one per line in a yes/no confirmation. On Yes, each
			// rule is deleted through CReconRuleHandler and the grids are reloaded.
			int reconRulePosition = gridViewReconRules.FocusedRowHandle;
			var selectedRows = gridViewReconRules.GetSelectedRows();
			if (selectedRows.Count() == 0) {
				return;
			}

			string strDeleteItems = "";
			foreach (var row in selectedRows) {
				// The names are read before any deletion, so the message shows every selected
				// rule.
				strDeleteItems += gridViewReconRules.GetRowCellValue(row, "ReconRuleFullName").ToString() + "\r\n";
			}

			if (DevExpress.XtraEditors.XtraMessageBox.Show(AppSetting.resourceManager.GetString("ReconRules_DeleteRules") + "\r\n" + strDeleteItems, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				foreach (var row in selectedRows) {
					object dataRow = gridViewReconRules.GetRow(row) as CManageReconRules.ReconRule;

					CReconRuleHandler.DeleteReconRule(dataRow as CManageReconRules.ReconRule);
				}

				RefreshReconGroups();
				GetReconRules();
			}

			// Reselects the focused row, so a highlight remains after the reload or after a No
			// answer.
			gridViewReconRules.SelectRow(gridViewReconRules.FocusedRowHandle);

			// If the old position is past the new end, focus steps back one row. For example, with
			// 5 rows and handle 4 deleted, 4 rows remain, so 4 > 3 and handle 3 is focused.
			if (reconRulePosition != 0 && reconRulePosition > gridViewReconRules.RowCount - 1) {
				reconRulePosition--;
				gridViewReconRules.ClearSelection();
				gridViewReconRules.FocusedRowHandle = reconRulePosition;
				gridViewReconRules.SelectRow(reconRulePosition);
			}
		}

		/// <summary>
		/// Works only in background mode. It collects each group whose check state differs from the
		/// snapshot, saves that set in one call, then reloads, which also takes a new snapshot.
		/// </summary>
		private void UpdateBackgroundSettings() {
			if (toolStripButtonSetBackgroundSettings.Checked) {
				var backGroundSetting = new Dictionary<int, bool>(); // reconGroupID, reconcile

				for (int i = 0; i < gridViewReconGroups.RowCount; i++) {
					bool reconcile = gridViewReconGroups.IsRowSelected(i);
					int reconGroupID = Convert.ToInt32(gridViewReconGroups.GetRowCellValue(i, "ReconGroupID"));

					// Stops at the snapshot entry with the same ReconGroupID. For example, group
					// 12 loaded with ReconcileInBackground false and now ticked adds {12: true};
					// an unchanged group adds nothing.
					foreach (var reconGroup in _reconGroupsBeforeChange) {
						if (reconGroup.ReconcileInBackground != reconcile && reconGroup.ReconGroupID == reconGroupID) {
							backGroundSetting.Add(reconGroupID, reconcile);
							break;
						} else if (reconGroup.ReconGroupID == reconGroupID) {
							break;
						}
					}
				}

				// The handler is called only when at least one group changed.
				if (backGroundSetting.Count > 0) {
					CManageReconRulesHandler.UpdateBackGroundSettings(backGroundSetting);
				}

				RefreshReconGroups();
			}
		}

		/// <summary>
		/// Pastes into the given group from the first source found: this control's "ReconRules"
		/// format, then "SReconRules" (a list of StandardReconRule objects), then files.
		/// </summary>
		private void PasteReconRule(int reconGroupID) {
			var dataClip = Clipboard.GetDataObject();

			if (Clipboard.ContainsData("ReconRules")) {
				var reconRules = (List<CManageReconRules.ReconRule>)Clipboard.GetData("ReconRules");

				foreach (var reconRule in reconRules) {
					// Rules based on a standard rule are pasted from their SRecon settings; plain
					// rules from their own settings. Export and drag use the same choice.
					if (!reconRule.SReconRuleID.HasValue) {
						CReconRuleHandler.AddReconRule(reconRule.ReconRuleSettings, reconGroupID);
					} else {
						CReconRuleHandler.AddReconRule(reconRule.SReconRuleSettings, reconGroupID);
					}
				}
				RefreshReconGroups();
			} else if (Clipboard.ContainsData("SReconRules")) {
				var reconRules = (List<CManageStandardReconRules.StandardReconRule>)Clipboard.GetData("SReconRules");

				foreach (var reconRule in reconRules) {
					CReconRuleHandler.AddReconRule(reconRule.SReconSettings, reconGroupID);
				}
				RefreshReconGroups();
			} else if (dataClip.GetDataPresent(DataFormats.FileDrop) || dataClip.GetDataPresent("FileGroupDescriptor")) {
				// Copied files are imported like dropped ones, into the focused group.
				AddReconRuleFilesToReconGroup(PasteFileHelper.GetPasteFiles(dataClip));
			}

			gridViewReconRules.SelectRow(gridViewReconRules.FocusedRowHandle);
		}

		/// <summary>
		/// Drag-Drop from file(s).
		/// </summary>
		private void AddReconRuleFilesToReconGroup(string[] files) {
			// Imports each file into the focused group: the text is decrypted with the application
			// key, deserialized as a CReconRule.NewDataSet, and added through CReconRuleHandler.
			if (files.Count() == 0) {
				return;
			}

			// Exported names start with the zero-padded ReconOrder, so sorting restores rule
			// order: "010 - C.txt", "001 - A.txt" and "002 - B.txt" are added as 001, 002, 010.
			Array.Sort(files);
			
			foreach (string fileName in files) {
				string strData = File.ReadAllText(fileName);

				try {
					string strOriginalText = null;
					string strTemp = null;

					strOriginalText = strTemp = CEncrypt.Decrypt(strData, AppSetting.strPassWordKey);

					var ds = new CReconRule.NewDataSet();

					XmlSerializer xs = new XmlSerializer(typeof(CReconRule.NewDataSet));
					var strReader = new StringReader(strOriginalText);
					var test = xs.Deserialize(strReader);

					CReconRuleHandler.AddReconRule((CReconRule.NewDataSet)test, Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID")));
				} catch {
					// A file that fails to decrypt or deserialize stops the loop. Rules from
					// earlier files stay added, and the reload at the end is skipped.
					MessageBox.Show("Incorrect file format!");
					return;
				}
			}

			RefreshReconGroups();
			GetReconRules();
		}

		/// <summary>
		/// The Drag from Grid to File.
		/// </summary>
		private void DragReconRulesFromGridToFile() {
			// Writes each selected rule to the application's Temp folder as encrypted XML named by
			// GetReconRuleSpecialExportFileName. It then starts a drag carrying those paths as a
			// file drop list.
			var dropFilesCollection = new StringCollection();

			// Get the reconRuleID and save it.
			int[] rows = gridViewReconRules.GetSelectedRows();

			if (rows.Count() == 0) {
				return;
			}

			foreach (int row in rows) {
				var reconRule = gridViewReconRules.GetRow(row) as CManageReconRules.ReconRule;

				string rule = "";

				if (!reconRule.SReconRuleID.HasValue) {
					rule = CReconRuleHandler.ConvertReconRuleToXML(reconRule.ReconRuleSettings);
				} else {
					rule = CReconRuleHandler.ConvertReconRuleToXML(reconRule.SReconRuleSettings);
				}

				rule = CEncrypt.Encrypt(rule, AppSetting.strPassWordKey);

				string tempPath = AppSetting.strApplicationFolder + "Temp";
				// Creating a directory that already exists does nothing, so this runs on every
				// drag.
				Directory.CreateDirectory(tempPath);
				File.WriteAllText(Path.Combine(tempPath, GetReconRuleSpecialExportFileName(reconRule)), rule);
				dropFilesCollection.Add(Path.Combine(tempPath, GetReconRuleSpecialExportFileName(reconRule)));
			}

			DataObject dataObj = new DataObject();
			dataObj.SetFileDropList(dropFilesCollection);

			// DoDragDrop blocks until the drop finishes or is cancelled.
			gridControlReconRules.DoDragDrop(dataObj, DragDropEffects.Move);
		}

		/// <summary>
		/// Builds names like "007 - Bank.txt" from ReconOrder 7 and rule name "Bank". PadLeft never
		/// truncates, so order 1234 gives "1234 - ...". Standard-based rules use SReconRuleName.
		/// </summary>
		private string GetReconRuleSpecialExportFileName(CManageReconRules.ReconRule reconRule) {
			if (!reconRule.SReconRuleID.HasValue) {
				return reconRule.ReconOrder.ToString().PadLeft(3, '0') + " - " + CIO.GetSafeFileName(reconRule.ReconRuleName) + ".txt";
			} else {
				return reconRule.ReconOrder.ToString().PadLeft(3, '0') + " - " + CIO.GetSafeFileName(reconRule.SReconRuleName) + ".txt";
			}
		}

		/// <summary>
		/// Import and Export.
		/// </summary>
		private void ImportReconRulesFromByDialog() {
			using (OpenFileDialog openFileDialog = new OpenFileDialog()) {

				openFileDialog.Title = AppSetting.resourceManager.GetString("ReconRules_ImportReconciliationRules");
				openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";

				// FilterIndex is 1-based, so the dialog opens on "All files".
				openFileDialog.FilterIndex = 2;
				openFileDialog.RestoreDirectory = true;
				openFileDialog.Multiselect = true;

				if (openFileDialog.ShowDialog() == DialogResult.OK) {
					try {
						// The try surrounds the whole loop, so the first bad file ends the import.
						// Earlier files stay added, and the grids are reloaded either way.
						foreach (var file in openFileDialog.FileNames) {
							string strOriginalText = null;
							string strTemp = null;

							strOriginalText = strTemp = CEncrypt.Decrypt(System.IO.File.ReadAllText(file), AppSetting.strPassWordKey);

							// Each file goes to the group focused when the dialog closed.
							int reconGroupID = Convert.ToInt32(gridViewReconGroups.GetRowCellValue(gridViewReconGroups.FocusedRowHandle, "ReconGroupID"));

							var ds = new CReconRule.NewDataSet();

							XmlSerializer xs = new XmlSerializer(typeof(CReconRule.NewDataSet));
							var strReader = new StringReader(strOriginalText);
							var test = xs.Deserialize(strReader);

							CReconRuleHandler.AddReconRule((CReconRule.NewDataSet)test, reconGroupID);
						}
					} catch {
						MessageBox.Show(AppSetting.resourceManager.GetString("ReconRules_IncorrectFileFormat"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					RefreshReconGroups();
					GetReconRules();
				}
			}
		}

		private void ExportReconRulesFromOpenByDialog() {
			// One selected rule opens a Save dialog with a suggested name. Several rules ask for a
			// folder and are each written under their export name. Any exception is shown as an
			// error message.
			var rows = gridViewReconRules.GetSelectedRows();
			
			if (rows.Count() == 0) {
				return;
			}

			try {
				if (rows.Count() == 1) {
					// The single-rule path reads the focused row rather than the selected row.
					var reconRule = gridViewReconRules.GetRow(gridViewReconRules.FocusedRowHandle) as CManageReconRules.ReconRule;

					string strData = "";

					if (!reconRule.SReconRuleID.HasValue) {
						strData = CReconRuleHandler.ConvertReconRuleToXML(reconRule.ReconRuleSettings);
					} else {
						strData = CReconRuleHandler.ConvertReconRuleToXML(reconRule.SReconRuleSettings);
					}

					// Export uses the same XML conversion and key as drag-out, so these files can
					// be imported, pasted as files, or dropped back.
					strData = CEncrypt.Encrypt(strData, AppSetting.strPassWordKey);

					SaveFileDialog save = new SaveFileDialog();
					save.Title = AppSetting.resourceManager.GetString("ReconRules_SaveReconciliationRule");
					save.Filter = "TXT files|*.txt";
					save.FileName = GetReconRuleSpecialExportFileName(reconRule);

					if (save.ShowDialog(this) == DialogResult.OK) {
						using (StreamWriter sw = new StreamWriter(save.FileName)) {
							sw.WriteLine(strData);
						}
					}
				} else {
					FolderBrowserDialog folderDialog = new FolderBrowserDialog();

					if (folderDialog.ShowDialog() == DialogResult.OK) {
						string folder = folderDialog.SelectedPath;

						foreach (int row in rows) {
							var reconRule = gridViewReconRules.GetRow(row) as CManageReconRules.ReconRule;

							string strData = "";

							if (!reconRule.SReconRuleID.HasValue) {
								strData = CReconRuleHandler.ConvertReconRuleToXML(reconRule.ReconRuleSettings);
							} else {
								strData = CReconRuleHandler.ConvertReconRuleToXML(reconRule.SReconRuleSettings);
							}

							strData = CEncrypt.Encrypt(strData, AppSetting.strPassWordKey);

							using (StreamWriter sw = new StreamWriter(Path.Combine(folder, GetReconRuleSpecialExportFileName(reconRule)))) {
								sw.WriteLine(strData);
							}
						}
					}
				}
			} catch (Exception ex) {
				MessageBox.Show(ex.Message, "File I/O", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

	} // The class
}
