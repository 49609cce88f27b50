/*
 * Manages standard reconciliation rules in a user control with three areas: a list of rule groups,
 * a grid of the rules in the selected group, and a tree of entities and their reconciliation
 * groups that shows where the selected rules are shared. Selecting a group loads its rules from
 * CManageStandardReconRulesHandler. Selecting rules rebuilds the tree's check states from the
 * cached share rows. Saving the tree writes back only the differences and then reloads those
 * caches. Rules also enter and leave the grid through the clipboard, drag and drop, and encrypted
 * XML text files, and most edits end with a reload of the group list. Shared-to editing is a mode
 * inside the control: while it is on, tree checking is allowed and the group and rule panes are
 * disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.CommonFunctions;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.GUI.ClippboardHelper;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Drawing.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using EvvaFen.BusinessLogic.GridSettings;
using DevExpress.XtraTreeList.Nodes.Operations;
using EvvaFen.GUI.EditReconRule;
using EvvaFen.BusinessLogic.EditReconRule;

namespace EvvaFen.GUI.ManageReconRules
{
	public partial class StandardReconRules : UserControl
	{
		/// <summary>
		/// Group list as returned by the handler; it is also handed to the list box, so an index
		/// into this list is used as the list box index when a new group is selected by name.
		/// </summary>
		List<CManageStandardReconRules.ReconRulesStandardGroup> _reconRulesStandardGroups;
		/// <summary>
		/// Rules of the selected group, bound as the grid's data source. The move methods rearrange
		/// this list directly and use its positions as grid row handles. That works because the
		/// grid sorts by SReconOrder and each move renumbers SReconOrder to match the list
		/// positions.
		/// </summary>
		List<CManageStandardReconRules.StandardReconRule> _standardReconRules;

		/// <summary>
		/// Entities with their reconciliation groups. The same objects become the tree's data
		/// source, so their IsChecked values are the tree's check states: true, false, or null for
		/// a mixed state.
		/// </summary>
		List<CManageStandardReconRules.Entity> _entitiesAndReconGroupsInfo;
		/// <summary>
		/// Cached share rows, each pairing a standard rule ID with a reconciliation group ID.
		/// RefreshSharedTo derives check states from it, and SaveSharedStandardRules reloads it
		/// before comparing.
		/// </summary>
		List<CManageStandardReconRules.StandardReconRuleSharedInfo> _standardReconRulesSharedInfo;

		/// <summary>
		/// True outside shared-to edit mode; BeforeCheckNode reads it to block checking.
		/// </summary>
		bool _readOnly;

		/// <summary>
		/// Set by a mouse press in the rule grid and cleared on release or on the first move, so
		/// one press starts at most one drag.
		/// </summary>
		bool _museDownReconRuleGrid;

        /// <summary>
        /// Starts false, so the first Minimize/Maximize click collapses the tree that
        /// RefreshSharedTo leaves fully expanded; each click flips it.
        /// </summary>
        bool _expand;

		public StandardReconRules()
		{
			InitializeComponent();

			// The Forms designer also constructs the control; returning here keeps data loading
			// out of design time.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				return;

			SetupLang();
			SetupForm();
			SetupSReconRulesGrid();
			SetupTreeListSharedInfo();

			// Entities and share rows are loaded before the groups, so a rule selection that
			// follows the group load finds them in place instead of RefreshSharedTo returning
			// early on null.
			GetSharedInfo();
			GetStandardReconRulesGroups();

			// Starts read-only: tree checking is blocked and Save and Cancel are disabled until
			// Edit is pressed.
			EditSharedTo(false);
		}

		private void SetupForm()
		{
			// The list box is bound to ReconRulesStandardGroup objects, with the group ID as value
			// and SGroupName as display text.
			listBoxSelectorStandardReconRulesGroups.SetValueMember("SReconRuleGroupID");
			listBoxSelectorStandardReconRulesGroups.SetDisplayMember("SGroupName");
			listBoxSelectorStandardReconRulesGroups.SetFont(AppSetting.fontStandardBold);
			listBoxSelectorStandardReconRulesGroups.EnableMultiColumn(true);

			toolStripStandardReconRuleGroups.BackColor = AppSetting.colorAppColor1;
			toolStripStandardReconRuleGroups.Renderer = new Util.MySR();

			toolStripReconRules.BackColor = AppSetting.colorAppColor1;
			toolStripReconRules.Renderer = new EvvaFen.GUI.Util.MySR();

			toolStripShareInfo.BackColor = AppSetting.colorAppColor1;
			toolStripShareInfo.Renderer = new EvvaFen.GUI.Util.MySR();

			toolStripStandardReconRulesGroupsOptions.Renderer = new Util.MySR();
			toolStripStandardReconRulesGroupsOptions.Font = AppSetting.fontStandard;

			toolStripStandardReconRulesOptions.Renderer = new Util.MySR();
			toolStripStandardReconRulesOptions.Font = AppSetting.fontStandard;

			toolStripShareToSelection.Renderer = new Util.MySR();
			toolStripShareToSelection.Font = AppSetting.fontStandard;

			toolStripSharedToEdit.Renderer = new Util.MySR();
			toolStripSharedToEdit.Font = AppSetting.fontStandard;

			toolStripMoveUpOrDown.BackColor = AppSetting.colorAppColor1;
		}

		private void SetupLang()
		{
			toolStripLabelReconRulesGroups.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripLabelReconRulesGroups");
			toolStripButtonNewReconRulesGroup.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonNewReconRulesGroup");
			toolStripButtonEditReconRulesGroup.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonEditReconRulesGroup");
			toolStripButtonDeleteReconRulesGroup.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonDeleteReconRulesGroup");

			toolStripLabelStandardReconRules.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripLabelStandardReconRules");
			toolStripButtonNewStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonNewStandardReconRule");
			toolStripButtonEditStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonEditStandardReconRule");
			toolStripButtonImportStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonImportStandardReconRule");
			toolStripButtonExportStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonExportStandardReconRule");
			toolStripButtonPasteStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonPasteStandardReconRule");
			toolStripButtonCopyStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonCopyStandardReconRule");
			toolStripButtonDeleteStandardReconRule.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonDeleteStandardReconRule");
			toolStripButtonMoveSReconRuleUp.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonMoveSReconRuleUp");
			toolStripButtonMoveSReconRuleDown.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonMoveSReconRuleDown");


			toolStripLabelShareInfo.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripLabelShareInfo");
			toolStripButtonEntity.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonEntity");
			toolStripButtonReconGroup.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonReconGroup");
			toolStripButtonSharedToSelectAll.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonSharedToSelectAll");
			toolStripButtonSharedToDeselectAll.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonSharedToDeselectAll");
			toolStripButtonMinimizeMaximize.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonMinimizeMaximize");
			toolStripButtonSharedToEdit.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonSharedToEdit");
			toolStripButtonSharedToCancel.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonSharedToCancel");
			toolStripButtonSharedToSave.Text = AppSetting.resourceManager.GetString("StandardReconRules_toolStripButtonSharedToSave");

			treeListColumnEntityName.Caption = AppSetting.resourceManager.GetString("StandardReconRules_treeListColumnEntityName");
			treeListColumnReconGroupName.Caption = AppSetting.resourceManager.GetString("StandardReconRules_treeListColumnReconGroupName");
		}

		private void SetupSReconRulesGrid()
		{
			CGridSettingsHandler.SetupStandardGridSettings(gridControlStandardReconRules, gridViewStandardReconRules);
			CGridSettingsHandler.AtivateEvenAndOddRowsInGridView(gridViewStandardReconRules);

			gridViewStandardReconRules.OptionsView.ShowIndicator = false;
			gridViewStandardReconRules.OptionsView.ShowGroupPanel = false;

			gridColumnSReconRuleFullName.AppearanceCell.Font = AppSetting.fontStandard;

			// With the column menu and user sorting turned off, the only row order is the
			// ascending SReconOrder sort set in the designer, and the move buttons depend on it.
			gridViewStandardReconRules.OptionsMenu.EnableColumnMenu = false;
			gridViewStandardReconRules.OptionsCustomization.AllowSort = false;

			gridViewStandardReconRules.OptionsBehavior.ReadOnly = true;

			gridViewStandardReconRules.OptionsSelection.MultiSelect = true;
			gridViewStandardReconRules.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;

			var fontBold = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold);
			var fontRegular = AppSetting.fontStandard;
			int col = 0;
			// The foreach variable is unused; col walks the same columns by index to apply the
			// group, edit and font settings to each one.
			foreach (var item in gridViewStandardReconRules.Columns)
			{
				gridViewStandardReconRules.Columns[col].OptionsColumn.AllowGroup = DefaultBoolean.False;
				gridViewStandardReconRules.Columns[col].OptionsColumn.AllowEdit = false;
				gridViewStandardReconRules.Columns[col].AppearanceHeader.Font = fontBold;
				gridViewStandardReconRules.Columns[col].AppearanceCell.Font = fontRegular;

				col++;
			}

			// ID and order stay in the view so GetRowCellValue and sorting can use them, but they
			// are hidden from the user.
			gridColumnSReconRuleID.Visible = false;
			gridColumnSReconOrder.Visible = false;
		}

		private void SetupTreeListSharedInfo()
		{
			// The tree is fed a hierarchical list: ChildListFieldName turns each entity's
			// ReconGroups into its child nodes, and IsChecked drives the node check boxes.
			treeListSharedInfo.ParentFieldName = "EntityID";
			treeListSharedInfo.KeyFieldName = "ReconGroupID";
			treeListSharedInfo.ChildListFieldName = "ReconGroups";
			treeListSharedInfo.CheckBoxFieldName = "IsChecked";

			// Recursive checking lets a check on an entity node spread to its reconciliation
			// groups, and lets changes on the groups show on the entity.
			treeListSharedInfo.OptionsBehavior.AllowRecursiveNodeChecking = true;
			treeListSharedInfo.OptionsView.CheckBoxStyle = DefaultNodeCheckBoxStyle.Check;

			treeListSharedInfo.LookAndFeel.SetSkinStyle(AppSetting.DefaultDevExpressSkinStyle);

			treeListSharedInfo.BorderStyle = BorderStyles.NoBorder;
            treeListSharedInfo.Appearance.OddRow.BackColor = Color.White;

            treeListSharedInfo.Appearance.Empty.BackColor = Color.FromArgb(245, 245, 245);
            treeListSharedInfo.Appearance.OddRow.BackColor = Color.FromArgb(245, 245, 245);
            treeListSharedInfo.Appearance.EvenRow.BackColor = Color.White;
            treeListSharedInfo.Appearance.FilterPanel.ForeColor = Color.Black;

			// Filtering by entity or group name does not expand nodes on its own; RefreshSharedTo
			// expands everything after rebinding.
			treeListSharedInfo.OptionsFilter.ExpandNodesOnFiltering = false;

			treeListSharedInfo.OptionsView.ShowColumns = false;
			treeListSharedInfo.OptionsView.ShowHorzLines = false;
			treeListSharedInfo.OptionsView.ShowVertLines = false;
			treeListSharedInfo.OptionsView.ShowIndicator = false;
			treeListSharedInfo.OptionsView.EnableAppearanceEvenRow = true;
            treeListSharedInfo.OptionsView.EnableAppearanceOddRow = true;

			treeListColumnName.OptionsColumn.ReadOnly = true;
			treeListColumnName.OptionsColumn.AllowEdit = false;
		}

		/// <summary>
		/// Public entry point that lets a host move keyboard focus into the rule grid.
		/// </summary>
		public void SetStandardReconRulesnFocus()
		{
			this.ActiveControl = gridControlStandardReconRules;
			gridControlStandardReconRules.Focus();
		}

		/// <summary>
		/// Reloads the groups and rebinds the list box. With no groups, group Edit and Delete and
		/// the whole rules-and-sharing area (splitContainer2) are disabled.
		/// </summary>
		private void GetStandardReconRulesGroups()
		{
			_reconRulesStandardGroups = CManageStandardReconRulesHandler.GetReconRulesStandardGroups();
			listBoxSelectorStandardReconRulesGroups.RefreshData(_reconRulesStandardGroups);

			bool enable = true;
			if (_reconRulesStandardGroups.Count == 0)
			{
				enable = false;
			}

			toolStripButtonEditReconRulesGroup.Enabled = enable;
			toolStripButtonDeleteReconRulesGroup.Enabled = enable;

			splitContainer2.Enabled = enable;
			
		}

		/// <summary>
		/// Reloads entities and share rows. With no entities the entire control body
		/// (splitContainerMain) is disabled.
		/// </summary>
		private void GetSharedInfo()
		{
			_entitiesAndReconGroupsInfo = CManageStandardReconRulesHandler.GetEntitiesAndReconGroupsInfo();

			bool enable = true;
			if(_entitiesAndReconGroupsInfo.Count == 0)
			{
				enable = false;
			}

			splitContainerMain.Enabled = enable;

			_standardReconRulesSharedInfo = CManageStandardReconRulesHandler.GetStandardReconRulesSharedInfo();
		}

		/// <summary>
		/// Loads the rules of the newly selected group. An empty group disables the shared-to pane
		/// and the Edit, Export, Copy and Delete buttons and hides the tree. New and Paste stay
		/// available so rules can still be added.
		/// </summary>
		private void listBoxSelectorStandardReconRulesGroups_ListBoxSelectorSelectedIndexChanged(object sender, EventArgs e)
		{
			// If nothing usable is selected, the cast gives null and the grid keeps its previous
			// rules.
			var reconRulesStandardGroup = listBoxSelectorStandardReconRulesGroups.GetSelected() as CManageStandardReconRules.ReconRulesStandardGroup;
			if (reconRulesStandardGroup != null)
			{
				_standardReconRules = CManageStandardReconRulesHandler.GetStandardReconRules(reconRulesStandardGroup.SReconRuleGroupID);
				gridControlStandardReconRules.DataSource = _standardReconRules;
				gridViewStandardReconRules.BestFitColumns();

				bool enable = true;

				if(_standardReconRules.Count == 0)
				{
					enable = false;
				}

				splitContainer10.Enabled = enable;

				toolStripButtonEditStandardReconRule.Enabled = enable;
				toolStripButtonExportStandardReconRule.Enabled = enable;
				toolStripButtonCopyStandardReconRule.Enabled = enable;
                toolStripButtonDeleteStandardReconRule.Enabled = enable;

                treeListSharedInfo.Visible = enable;
			}
		}

		private void toolStripButtonMoveSReconRuleUp_Click(object sender, EventArgs e)
		{
			MoveReconRuleUp();
		}

		private void toolStripButtonMoveSReconRuleDown_Click(object sender, EventArgs e)
		{
			MoveReconRuleDown();
		}

		private void toolStripButtonCopyStandardReconRule_Click(object sender, EventArgs e)
		{
			CopyStandardReconRules();
		}

		private void toolStripButtonPasteStandardReconRule_Click(object sender, EventArgs e)
		{
			PasteReconRule();
		}

		private void toolStripButtonDeleteStandardReconRule_Click(object sender, EventArgs e)
		{
			DeleteSelectedStandardReconRulesFromReconRulesGrid();
		}

		private void toolStripButtonImportStandardReconRule_Click(object sender, EventArgs e)
		{
			ImportReconRulesFromByDialog();
		}

		private void toolStripButtonExportStandardReconRule_Click(object sender, EventArgs e)
		{
			ExportReconRulesFromOpenByDialog();
		}

		private void toolStripButtonNewStandardReconRule_Click(object sender, EventArgs e)
		{
			// The new rule is tied to the selected group's ID and starts from an empty settings
			// dataset.
			var selReconRulesStandardGroup = listBoxSelectorStandardReconRulesGroups.GetSelected() as CManageStandardReconRules.ReconRulesStandardGroup;
			CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo();
			editInfo.EditType = CEditReconRule.EditType.NewStandardRule;
			editInfo.StandardRuleInfo = new CEditReconRule.StandardRuleInfo();
			editInfo.StandardRuleInfo.SReconRuleGroupID = selReconRulesStandardGroup.SReconRuleGroupID;
			editInfo.StandardRuleInfo.SReconSettings = new CReconRule.NewDataSet();

			FEditReconRule fEditReconRule = new FEditReconRule(editInfo);
			fEditReconRule.ShowDialog(this);

			// After the dialog closes, the group list is reloaded and the last grid row is focused
			// and selected.
			GetStandardReconRulesGroups();
			SetLastStandardReconRuleInFocus();
		}

		private void toolStripButtonEditStandardReconRule_Click(object sender, EventArgs e)
		{
			EditStandardRule(gridViewStandardReconRules.FocusedRowHandle);
		}

		private void gridViewStandardReconRules_DoubleClick(object sender, EventArgs e)
		{
			// DoubleClick delivers DXMouseEventArgs, so the cast supplies the click point for a
			// hit test. Only clicks on a row or its cells open the editor; clicks on headers or
			// empty space do not.
			var args = e as DXMouseEventArgs;
			GridView view = sender as GridView;
			GridHitInfo hitInfo = view.CalcHitInfo(args.Location);

			if (hitInfo.InRow || hitInfo.InRowCell)
			{
				try
				{
					EditStandardRule(hitInfo.RowHandle);
				}
				catch
				{
					
				}
			}
		}

		/// <summary>
		/// Rebuilds the shared-to tree for the new selection. Moving works on the focused row only,
		/// so the arrows are disabled while more than one row is selected.
		/// </summary>
		private void gridViewStandardReconRules_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			RefreshSharedTo();

			bool enable = true;
			if (gridViewStandardReconRules.GetSelectedRows().Count() > 1)
			{
				enable = false;
			}

			toolStripButtonMoveSReconRuleUp.Enabled = enable;
			toolStripButtonMoveSReconRuleDown.Enabled = enable;
		}

		/// <summary>
		/// Paints the focused row and every selected row with the system highlight colour and white
		/// text.
		/// </summary>
		private void gridViewStandardReconRules_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			var gridView = sender as GridView;

			if (e.RowHandle == gridView.FocusedRowHandle || gridView.IsRowSelected(e.RowHandle))
			{
				e.Appearance.BackColor = SystemColors.Highlight;
				e.Appearance.ForeColor = Color.White;
			}
		}

		private void gridViewStandardReconRules_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
		{
			// Fills each header in the app colour, two pixels narrower than its bounds so a gap
			// separates neighbouring headers. Both gradient colours are the same, so the fill is
			// solid.
			Rectangle r = e.Bounds;
			r.Width -= 2;

			using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, AppSetting.colorAppColor1, AppSetting.colorAppColor1,
				System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
			{
				e.Cache.FillRectangle(brush, r);
			}
			e.Appearance.DrawString(e.Cache, e.Info.Caption, e.Info.CaptionRect);
			// Setting Handled suppresses the default header painting, so inner elements such as
			// sort glyphs are drawn by the loop below.
			e.Handled = true;

			foreach (DrawElementInfo info in e.Info.InnerElements)
			{
				if (info.Visible)
					ObjectPainter.DrawObject(e.Cache, info.ElementPainter, info.ElementInfo);
			}
		}

		/// <summary>
		/// Ctrl+C, Ctrl+V and Delete run the same actions as the toolbar buttons; Handled stops the
		/// grid from processing the key itself.
		/// </summary>
		private void gridViewStandardReconRules_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.C)
			{
				CopyStandardReconRules();
				e.Handled = true;

				return;
			}

			if (e.Control && e.KeyCode == Keys.V)
			{
				PasteReconRule();
				e.Handled = true;

				return;
			}

			if (e.KeyCode == Keys.Delete)
			{
				DeleteSelectedStandardReconRulesFromReconRulesGrid();
				e.Handled = true;
			}
		}

		private void gridControlStandardReconRules_DragDrop(object sender, DragEventArgs e)
		{
			// Accepts ordinary file drops and FileGroupDescriptor data. DragDropFileHelper turns
			// either into file paths, which are imported into the selected group.
			if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true || e.Data.GetDataPresent("FileGroupDescriptor") == true)
			{
				AddReconRuleFilesToGroup(DragDropFileHelper.GetDroppedFiles(e));
			}
		}

		private void gridControlStandardReconRules_DragEnter(object sender, DragEventArgs e)
		{
			// Any drag over the grid shows the copy effect; the data format is checked only at
			// drop time.
			e.Effect = DragDropEffects.Copy;
		}

		private void gridViewStandardReconRules_MouseDown(object sender, MouseEventArgs e)
		{
			_museDownReconRuleGrid = true;
		}

		private void gridViewStandardReconRules_MouseUp(object sender, MouseEventArgs e)
		{
			_museDownReconRuleGrid = false;
		}

		/// <summary>
		/// The first move after a press in the grid starts dragging the selected rules out as
		/// files. The flag is then cleared so later moves do not restart the drag.
		/// </summary>
		private void gridViewStandardReconRules_MouseMove(object sender, MouseEventArgs e)
		{
			if (_museDownReconRuleGrid)
			{
				DragReconRulesFromGridToFile();
			}

			_museDownReconRuleGrid = false;
		}

		private void treeListSharedInfo_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			// Level 0 nodes are entities and are drawn bold; their reconciliation groups at level
			// 1 are drawn regular.
			if (e.Node.Level == 0)
			{
				e.Appearance.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
				return;
			}

			e.Appearance.Font = new Font(AppSetting.fontStandard, FontStyle.Regular);
		}

		private void treeListSharedInfo_BeforeCheckNode(object sender, CheckNodeEventArgs e)
		{
			// Outside edit mode every check attempt is cancelled, so the tree shows shares without
			// letting them change.
			e.CanCheck = !_readOnly;
		}

		private void toolStripButtonSharedToEdit_Click(object sender, EventArgs e)
		{
			EditSharedTo(true);
		}

		private void toolStripButtonSharedToCancel_Click(object sender, EventArgs e)
		{
			// Cancel drops unsaved check changes by leaving edit mode and rebuilding the tree from
			// the cached share rows.
			EditSharedTo(false);
			RefreshSharedTo();
		}

		private void toolStripButtonSharedToSave_Click(object sender, EventArgs e)
		{
			SaveSharedStandardRules();
		}

		private void toolStripButtonSharedToSelectAll_Click(object sender, EventArgs e)
		{
			// Only visible nodes are checked, so with a name filter active Select All affects only
			// the filtered entities and groups.
			treeListSharedInfo.NodesIterator.DoOperation(delegate (TreeListNode node)
			{
				if (node.Visible)
				{
					node.Checked = true;
				}
			});
		}

		private void toolStripButtonSharedToDeselectAll_Click(object sender, EventArgs e)
		{
			// As with Select All, nodes hidden by the filter keep their current state.
			treeListSharedInfo.NodesIterator.DoOperation(delegate (TreeListNode node)
			{
				if (node.Visible)
				{
					node.Checked = false;
				}
			});
		}

        private void toolStripButtonEntity_Click(object sender, EventArgs e)
        {
            // The entity and group name columns are not shown, so these buttons open their filter
            // popups directly after focusing the tree.
            treeListSharedInfo.Focus();
            treeListSharedInfo.ShowFilterPopup(treeListColumnEntityName);
        }

        private void toolStripButtonReconGroup_Click(object sender, EventArgs e)
        {
            treeListSharedInfo.Focus();
            treeListSharedInfo.ShowFilterPopup(treeListColumnReconGroupName);
        }

        private void toolStripButtonNewReconRulesGroup_Click(object sender, EventArgs e)
		{
			// Passing null opens the dialog for a new group; the Edit button passes the selected
			// group instead.
			var fAutoReconGroupStandardAdd = new FAutoReconGroupStandardAdd(null);
			DialogResult dialogResult = fAutoReconGroupStandardAdd.ShowDialog(this);
			// The list is reloaded whatever the dialog result. On OK with a non-empty name, the
			// new group is found by name and selected at its index in _reconRulesStandardGroups.
			GetStandardReconRulesGroups();

			if(dialogResult == DialogResult.OK)
			{
				if (fAutoReconGroupStandardAdd.ReturnValue_ReconRulesStandardGroupName != "")
				{
					int index = 0;
					foreach (var reconRulesStandardGroup in _reconRulesStandardGroups)
					{
						if (reconRulesStandardGroup.SReconRuleGroupName == fAutoReconGroupStandardAdd.ReturnValue_ReconRulesStandardGroupName)
						{
							listBoxSelectorStandardReconRulesGroups.SetSelectedIndex(index);
							return;
						}
						index++;
					}
				}
			}
		}

		private void toolStripButtonEditReconRulesGroup_Click(object sender, EventArgs e)
		{
			var fAutoReconGroupStandardAdd = new FAutoReconGroupStandardAdd(listBoxSelectorStandardReconRulesGroups.GetSelected());
			fAutoReconGroupStandardAdd.ShowDialog(this);
			GetStandardReconRulesGroups();
		}

		private void toolStripButtonDeleteReconRulesGroup_Click(object sender, EventArgs e)
		{
			DeleteStandardReconRuleGroup();
		}

        private void toolStripButtonMinimizeMaximize_Click(object sender, EventArgs e)
        {
            // When _expand is false the tree is collapsed; the flag then flips so the next click
            // expands it.
            if(_expand)
            {
                treeListSharedInfo.ExpandAll();
            }
            else
            {
                treeListSharedInfo.CollapseAll();
            }

            _expand = !_expand;
        }

        private void treeListSharedInfo_ColumnFilterChanged(object sender, EventArgs e)
        {
            // Each filter button shows the filled filter icon (index 1) when the active filter
            // string mentions its column and filtering is on. Otherwise it shows the empty icon
            // (index 0).
            if(treeListSharedInfo.ActiveFilterString.Contains("EntityName") && treeListSharedInfo.ActiveFilterEnabled)
            {
                toolStripButtonEntity.Image = imageList.Images[1];
            }
            else
            {
                toolStripButtonEntity.Image = imageList.Images[0];
            }

            if (treeListSharedInfo.ActiveFilterString.Contains("ReconGroupName") && treeListSharedInfo.ActiveFilterEnabled)
            {
                toolStripButtonReconGroup.Image = imageList.Images[1];
            }
            else
            {
                toolStripButtonReconGroup.Image = imageList.Images[0];
            }
        }

        /// <summary>
        /// Public reload for a host: shares first, then groups, then the tree for the current rule
        /// selection.
        /// </summary>
        public void RefreshControl()
		{
			GetSharedInfo();
			GetStandardReconRulesGroups();
			RefreshSharedTo();
		}

		/// <summary>
		/// Opens the editor for the rule at rowIndex. When called from a double-click, that row can
		/// differ from the focused row.
		/// </summary>
		private void EditStandardRule(int rowIndex)
		{
			// The focused handle is captured before the dialog so it can be refocused and
			// reselected after the reload.
			int focusedRowHandle = gridViewStandardReconRules.FocusedRowHandle;
			int reconRuleID = Convert.ToInt32(gridViewStandardReconRules.GetRowCellValue(rowIndex, "SReconRuleID"));

			// Errors while building or showing the editor are swallowed; the group list is
			// reloaded either way.
			try
			{
				FEditReconRule fEditReconRule = new FEditReconRule(CEditReconRuleHandler.GetEditInfoBySReconRuleID(reconRuleID));

				fEditReconRule.ShowDialog(this);
			}
			catch
			{

			}

			GetStandardReconRulesGroups();

			// The old handle may no longer exist after the reload, and any error from selecting it
			// is ignored.
			try
			{
				gridViewStandardReconRules.ClearSelection();
				gridViewStandardReconRules.SelectRow(focusedRowHandle);
				gridViewStandardReconRules.FocusedRowHandle = focusedRowHandle;
			}
			catch { }
		}

		/// <summary>
		/// Moves the focused rule one place up and saves the new order. Example: rules A, B, C with
		/// orders 0, 1, 2 and C focused (handle 2). C is removed and inserted at 1, giving A, C, B,
		/// which is renumbered 0, 1, 2, so C gets order 1 and B order 2.
		/// </summary>
		private void MoveReconRuleUp()
		{
			int sReconRuleID = Convert.ToInt32(gridViewStandardReconRules.GetRowCellValue(gridViewStandardReconRules.FocusedRowHandle, "SReconRuleID"));
			int selectedIndex = gridViewStandardReconRules.FocusedRowHandle;

			// Handle 0 is the top row and has nothing above it; a negative handle means no data
			// row is focused.
			if (selectedIndex < 1)
				return;

			// The arrows stay disabled from here until the new order has been sent to the handler.
			EnableMovingRuleUpDown(false);

			CManageStandardReconRules.StandardReconRule swap = _standardReconRules[selectedIndex];
			_standardReconRules.RemoveAt(selectedIndex);
			_standardReconRules.Insert(selectedIndex - 1, swap);
			int atIndex = 0;
			foreach (var standardReconRule in _standardReconRules)
			{
				standardReconRule.SReconOrder = atIndex++;
			}

			// After the refresh, the moved rule is found again by ID, not by position, and is
			// focused and selected.
			gridControlStandardReconRules.RefreshDataSource();
			gridViewStandardReconRules.ClearSelection();
			int sIndex = 0;
			foreach (var standardReconRule in _standardReconRules)
			{
				if (standardReconRule.SReconRuleID == sReconRuleID)
				{
					gridViewStandardReconRules.FocusedRowHandle = sIndex;
					gridViewStandardReconRules.SelectRow(sIndex);
				}
				sIndex++;
			}

			// The whole list is sent, carrying each rule's new SReconOrder.
			CManageStandardReconRulesHandler.ChangeStandardReconRulesOrder(_standardReconRules);

			EnableMovingRuleUpDown(true);
		}

		/// <summary>
		/// Mirror of MoveReconRuleUp: the focused rule changes places with the one below. Example:
		/// A, B, C with A focused (handle 0) becomes B, A, C with orders 0, 1, 2.
		/// </summary>
		private void MoveReconRuleDown()
		{
			int sReconRuleID = Convert.ToInt32(gridViewStandardReconRules.GetRowCellValue(gridViewStandardReconRules.FocusedRowHandle, "SReconRuleID"));
			int selectedIndex = gridViewStandardReconRules.FocusedRowHandle;

			// The last row has nothing below it.
			if (selectedIndex == _standardReconRules.Count - 1)
				return;

			EnableMovingRuleUpDown(false);

			CManageStandardReconRules.StandardReconRule swap = _standardReconRules[selectedIndex];
			_standardReconRules.RemoveAt(selectedIndex);
			_standardReconRules.Insert(selectedIndex + 1, swap);
			int atIndex = 0;
			foreach (var standardReconRule in _standardReconRules)
			{
				standardReconRule.SReconOrder = atIndex++;
			}

			gridControlStandardReconRules.RefreshDataSource();
			gridViewStandardReconRules.ClearSelection();
			int sIndex = 0;
			foreach (var standardReconRule in _standardReconRules)
			{
				if (standardReconRule.SReconRuleID == sReconRuleID)
				{
					gridViewStandardReconRules.FocusedRowHandle = sIndex;
					gridViewStandardReconRules.SelectRow(sIndex);
				}
				sIndex++;
			}
			
			CManageStandardReconRulesHandler.ChangeStandardReconRulesOrder(_standardReconRules);

			EnableMovingRuleUpDown(true);
		}

		/// <summary>
		/// Sets both arrows; with no rule list loaded it does nothing, and with one rule or none
		/// the arrows are always disabled.
		/// </summary>
		private void EnableMovingRuleUpDown(bool enable)
		{
			if (_standardReconRules == null)
				return;

			if (_standardReconRules.Count <= 1)
				enable = false;

			toolStripButtonMoveSReconRuleUp.Enabled = enable;
			toolStripButtonMoveSReconRuleDown.Enabled = enable;
		}

		/// <summary>
		/// Puts the selected rule objects on the clipboard under the custom format "SReconRules",
		/// which PasteReconRule reads back. Nothing happens when no row is selected.
		/// </summary>
		private void CopyStandardReconRules()
		{
			int[] nSelected = gridViewStandardReconRules.GetSelectedRows();
			if (nSelected.Count() == 0)
				return;

			Clipboard.Clear();

			List<CManageStandardReconRules.StandardReconRule> standardReconRules = new List<CManageStandardReconRules.StandardReconRule>();

			foreach (int n in nSelected)
			{
				CManageStandardReconRules.StandardReconRule standardReconRule = gridViewStandardReconRules.GetRow(n) as CManageStandardReconRules.StandardReconRule;
				standardReconRules.Add(standardReconRule);
			}

			Clipboard.SetData("SReconRules", standardReconRules);
		}

		/// <summary>
		/// Adds rules from the clipboard to the selected group, checking sources in this order:
		/// rules copied from this grid, rules copied under "ReconRules", then files.
		/// </summary>
		private void PasteReconRule()
		{
			// Without any group there is no target for pasted rules.
			if (listBoxSelectorStandardReconRulesGroups.GetItemCount() == 0)
				return;

			var selReconRuleGroup = listBoxSelectorStandardReconRulesGroups.GetSelected() as CManageStandardReconRules.ReconRulesStandardGroup;

			IDataObject iData = Clipboard.GetDataObject();

			if (Clipboard.ContainsData("SReconRules"))
			{
				List<CManageStandardReconRules.StandardReconRule> standardReconRules = (List<CManageStandardReconRules.StandardReconRule>)Clipboard.GetData("SReconRules");

				foreach (CManageStandardReconRules.StandardReconRule standardReconRule in standardReconRules)
				{
					CReconRuleHandler.AddStandardReconRule(standardReconRule.SReconSettings, selReconRuleGroup.SReconRuleGroupID);
				}

				GetStandardReconRulesGroups();
				SetLastStandardReconRuleInFocus();
			}
			else if (Clipboard.ContainsData("ReconRules"))
			{
				List<CManageReconRules.ReconRule> reconRules = (List<CManageReconRules.ReconRule>)Clipboard.GetData("ReconRules");

				foreach (CManageReconRules.ReconRule reconRule in reconRules)
				{
					// A rule with no SReconRuleID contributes its own settings; one that has an
					// SReconRuleID contributes SReconRuleSettings instead.
					if(reconRule.SReconRuleID == null)
					{
						CReconRuleHandler.AddStandardReconRule(reconRule.ReconRuleSettings, selReconRuleGroup.SReconRuleGroupID);
					}
					else
					{
						CReconRuleHandler.AddStandardReconRule(reconRule.SReconRuleSettings, selReconRuleGroup.SReconRuleGroupID);
					}
				}

				GetStandardReconRulesGroups();
				SetLastStandardReconRuleInFocus();
			}
			else if (iData.GetDataPresent(DataFormats.FileDrop) == true || iData.GetDataPresent("FileGroupDescriptor") == true)
			{
				AddReconRuleFilesToGroup(PasteFileHelper.GetPasteFiles(iData));
				GetStandardReconRulesGroups();
				SetLastStandardReconRuleInFocus();
			}

			// Keeps the focused row selected after the paste, whichever branch ran.
			gridViewStandardReconRules.SelectRow(gridViewStandardReconRules.FocusedRowHandle);
		}

		/// <summary>
		/// Imports rule files into the selected group. Each file is decrypted with the application
		/// key and deserialized as a CReconRule.NewDataSet. Used by drag and drop and by pasting
		/// files.
		/// </summary>
		private void AddReconRuleFilesToGroup(string[] files)
		{
			if (files.Count() == 0)
				return;

			// Sorting the paths makes exported files import in order within one folder, because
			// their names start with a zero-padded rule order: "002 - X.txt" comes before "010 -
			// Y.txt".
			Array.Sort(files);

			foreach (string filename in files)
			{
				// Reading happens outside the try, so a read error is not reported as a format
				// error here.
				var encryptedString = File.ReadAllText(filename);

				try
				{
					var textToDeserialize = CEncrypt.Decrypt(encryptedString, AppSetting.strPassWordKey);
					CReconRule.NewDataSet newDataSet = new CReconRule.NewDataSet();
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
					StringReader sr = new StringReader(textToDeserialize);
					CReconRule.NewDataSet loadedNewDataSet = (CReconRule.NewDataSet)xmlSerializer.Deserialize(sr);

					var selReconRuleGroup = listBoxSelectorStandardReconRulesGroups.GetSelected() as CManageStandardReconRules.ReconRulesStandardGroup;

					CReconRuleHandler.AddStandardReconRule(loadedNewDataSet, selReconRuleGroup.SReconRuleGroupID);
				}
				catch
				{
					// The first file that fails to decrypt or deserialize stops the import.
					// Earlier files stay added, and the return skips the group reload below.
					MessageBox.Show("Incorrect file format!");
					return;
				}
			}

			GetStandardReconRulesGroups();
		}

		/// <summary>
		/// Deletes the selected rules after a confirmation that lists their names, then puts focus
		/// back near where it was.
		/// </summary>
		private void DeleteSelectedStandardReconRulesFromReconRulesGrid()
		{
			int[] nSelected = gridViewStandardReconRules.GetSelectedRows();
			if (nSelected.Count() == 0)
				return;

			int focusedRowHandle = gridViewStandardReconRules.FocusedRowHandle;

			string selectedRows = "";
			foreach (var n in nSelected)
			{
				selectedRows += gridViewStandardReconRules.GetRowCellValue(n, "SReconRuleFullName").ToString() + "\r\n";
			}

			if (XtraMessageBox.Show(AppSetting.resourceManager.GetString("StandardReconRules_DeleteRule") + "\r\n" + selectedRows, "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				foreach (var n in nSelected)
				{
					CReconRuleHandler.DeleteStandardReconRule(gridViewStandardReconRules.GetRow(n) as CManageStandardReconRules.StandardReconRule);
				}

				GetStandardReconRulesGroups();
			}

			// This runs even when the user answers No. If the old focus is past the new last row,
			// it steps back one: with 5 rows, focus 4 and row 4 deleted, RowCount is 4 and focus
			// moves to 3.
			if (focusedRowHandle != 0 && focusedRowHandle > gridViewStandardReconRules.RowCount - 1)
				focusedRowHandle--;

			gridViewStandardReconRules.ClearSelection();
			gridViewStandardReconRules.FocusedRowHandle = focusedRowHandle;
			gridViewStandardReconRules.SelectRow(focusedRowHandle);
		}

		/// <summary>
		/// Writes each selected rule as an encrypted XML file into the Temp folder under the
		/// application folder, then starts a drag carrying those paths.
		/// </summary>
		private void DragReconRulesFromGridToFile()
		{
			StringCollection FileCollection = new StringCollection();
			int[] nSelected = gridViewStandardReconRules.GetSelectedRows();
			if (nSelected.Count() == 0)
				return;

			foreach (int n in nSelected)
			{
				CManageStandardReconRules.StandardReconRule reconRule = gridViewStandardReconRules.GetRow(n) as CManageStandardReconRules.StandardReconRule;

				string PROC_NAME = "";

				PROC_NAME = CReconRuleHandler.ConvertReconRuleToXML(reconRule.SReconSettings);

				PROC_NAME = CEncrypt.Encrypt(PROC_NAME, AppSetting.strPassWordKey);

				var textFileFolder = AppSetting.strApplicationFolder + "Temp";
				Directory.CreateDirectory(textFileFolder);
				// Uses the same name and format as the Export button, so dropped files can be
				// imported again through AddReconRuleFilesToGroup.
				File.WriteAllText(Path.Combine(textFileFolder, ((GetReconRuleSpecialExportFileName(reconRule)))), PROC_NAME);

				FileCollection.Add(Path.Combine(textFileFolder, (GetReconRuleSpecialExportFileName(reconRule))));
			}

			DataObject dataObject = new DataObject();
			dataObject.SetFileDropList(FileCollection);

			gridControlStandardReconRules.DoDragDrop(dataObject, DragDropEffects.Move);
		}

		/// <summary>
		/// Builds the export file name from the rule's order, padded to three digits, and its name
		/// passed through CIO.GetSafeFileName. Order 7 gives "007 - " followed by that name and
		/// ".txt". PadLeft never shortens, so order 1234 keeps four digits.
		/// </summary>
		private string GetReconRuleSpecialExportFileName(CManageStandardReconRules.StandardReconRule standardReconRule)
		{
			return standardReconRule.SReconOrder.ToString().PadLeft(3, '0') + " - " + CIO.GetSafeFileName(standardReconRule.SReconName) + ".txt";
		}

		/// <summary>
		/// Focuses and selects the last row, if there is one.
		/// </summary>
		private void SetLastStandardReconRuleInFocus()
		{
			if (gridViewStandardReconRules.RowCount > 0)
			{
				gridViewStandardReconRules.ClearSelection();
				gridViewStandardReconRules.FocusedRowHandle = gridViewStandardReconRules.RowCount - 1;
				gridViewStandardReconRules.SelectRow(gridViewStandardReconRules.RowCount - 1);
			}
		}

		private void ImportReconRulesFromByDialog()
		{
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.Title = AppSetting.resourceManager.GetString("StandardReconRules_ImportReconciliationRules");
				openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
				// FilterIndex is 1-based, so 2 preselects "All files".
				openFileDialog.FilterIndex = 2;
				openFileDialog.RestoreDirectory = true;
				openFileDialog.Multiselect = true;

				if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// One try covers all files: the first failure shows a message and skips the
					// rest, while rules already added stay. The list is reloaded in both cases.
					try
					{
						foreach (var filename in openFileDialog.FileNames)
						{
							var encryptedString = File.ReadAllText(filename);

							var textToDeserialize = CEncrypt.Decrypt(encryptedString, AppSetting.strPassWordKey);
							CReconRule.NewDataSet newDataSet = new CReconRule.NewDataSet();
							XmlSerializer xmlSerializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
							StringReader sr = new StringReader(textToDeserialize);
							CReconRule.NewDataSet loadedNewDataSet = (CReconRule.NewDataSet)xmlSerializer.Deserialize(sr);
							var selReconRuleGroup = listBoxSelectorStandardReconRulesGroups.GetSelected() as CManageStandardReconRules.ReconRulesStandardGroup;

							CReconRuleHandler.AddStandardReconRule(loadedNewDataSet, selReconRuleGroup.SReconRuleGroupID);
						}

					}
					catch
					{
						MessageBox.Show(AppSetting.resourceManager.GetString("StandardReconRules_IncorrectFileFormat"));
					}

					GetStandardReconRulesGroups();
					SetLastStandardReconRuleInFocus();
				}
			}
		}

		private void ExportReconRulesFromOpenByDialog()
		{
			int[] nSelected = gridViewStandardReconRules.GetSelectedRows();
			if (nSelected.Count() == 0)
				return;

			try
			{
				// A single selection asks for one file name and exports the focused row. Several
				// selections ask for a folder and write one file per rule under its export name.
				if (nSelected.Count() == 1)
				{
					CManageStandardReconRules.StandardReconRule standardReconRule = gridViewStandardReconRules.GetRow(gridViewStandardReconRules.FocusedRowHandle) as CManageStandardReconRules.StandardReconRule;

					string PROC_NAME = "";

					PROC_NAME = CReconRuleHandler.ConvertReconRuleToXML(standardReconRule.SReconSettings);

					PROC_NAME = CEncrypt.Encrypt(PROC_NAME, AppSetting.strPassWordKey);

					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.Title = AppSetting.resourceManager.GetString("StandardReconRules_SaveReconciliationRule");
					saveFileDialog.Filter = "TXT files|*.txt";
					saveFileDialog.FileName = GetReconRuleSpecialExportFileName(standardReconRule);

					if (saveFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
					{
						using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName))
						{
							sw.WriteLine(PROC_NAME);
						}
					}
				}
				else
				{
					FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

					if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						var pathFolder = folderBrowserDialog.SelectedPath;

						foreach (int n in nSelected)
						{
							CManageStandardReconRules.StandardReconRule standardReconRule = gridViewStandardReconRules.GetRow(n) as CManageStandardReconRules.StandardReconRule;

							string PROC_NAME = "";

							PROC_NAME = CReconRuleHandler.ConvertReconRuleToXML(standardReconRule.SReconSettings);
							
							PROC_NAME = CEncrypt.Encrypt(PROC_NAME, AppSetting.strPassWordKey);

							using (StreamWriter sw = new StreamWriter(Path.Combine(pathFolder, GetReconRuleSpecialExportFileName(standardReconRule))))
							{
								sw.WriteLine(PROC_NAME);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any error from conversion, encryption or writing is shown with its message;
				// files already written in a multi-file export remain.
				MessageBox.Show(ex.Message, "File I/O", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Rebuilds the tree's check states for the selected rules and rebinds the tree so it reads
		/// them. The scroll position and filter are saved first and restored after rebinding.
		/// </summary>
		private void RefreshSharedTo()
		{
			int topVisibleNodeIndex = treeListSharedInfo.TopVisibleNodeIndex;
			string filterString = treeListSharedInfo.ActiveFilterString;
			// The filter is cleared before unbinding and put back after the new data is bound.
			treeListSharedInfo.ActiveFilterString = "";
			treeListSharedInfo.DataSource = null;

			int[] nSelected = gridViewStandardReconRules.GetSelectedRows();
			// With no selected rule or no entity data, the tree stays unbound and shows nothing.
			if (nSelected.Count() == 0)
				return;

			if (_entitiesAndReconGroupsInfo == null)
				return;

			// All states are reset first, because the same entity objects are reused for every
			// selection.
			foreach (var info in _entitiesAndReconGroupsInfo)
			{
				info.IsChecked = false;
				foreach (var reconGroup in info.ReconGroups)
				{
					reconGroup.IsChecked = false;
				}
			}

			// IDs of the selected rules. sharedRows are the share rows for any of them, and
			// checkedReconGroupIDs holds each row's group ID, so a group's count there is the
			// number of selected rules it is shared with.
			int[] selectedSRules = new int[nSelected.Length];
			for (int i = 0; i < nSelected.Count(); i++)
			{
				selectedSRules[i] = Convert.ToInt32(gridViewStandardReconRules.GetRowCellValue(nSelected[i], "SReconRuleID"));
			}

			var sharedRows = _standardReconRulesSharedInfo.Where(x => selectedSRules.Contains(x.SReconRuleID)).ToList();

			int[] checkedReconGroupIDs = new int[sharedRows.Count];
			for(int i =0; i< sharedRows.Count; i++)
			{
				checkedReconGroupIDs[i] = sharedRows[i].ReconGroupID;
			}

			// Example with rules A and B selected and share rows (A,7), (A,9), (B,9). Pass (A,7)
			// checks group 7 and its entity. Pass (A,9) finds group 7 checked with count 1 < 2,
			// sets it and the entity to null, then checks group 9. Pass (B,9) leaves group 9
			// checked because its count 2 is not below 2. An entity already at null stays null.
			foreach (var sharRow in sharedRows)
			{
				for(int i = _entitiesAndReconGroupsInfo.Count-1; i >= 0; i--)
				{
					foreach (var reconGroup in _entitiesAndReconGroupsInfo[i].ReconGroups)
					{
						if (reconGroup.IsChecked == false && sharRow.ReconGroupID == reconGroup.ReconGroupID)
						{
							if (_entitiesAndReconGroupsInfo[i].IsChecked == false)
							{
								_entitiesAndReconGroupsInfo[i].IsChecked = true;
							}

							reconGroup.IsChecked = true;
						}
						else if (reconGroup.IsChecked == true && checkedReconGroupIDs.Where(x => x == reconGroup.ReconGroupID).Count() < nSelected.Count()) //Shared for one of the selected rules only
						{
							reconGroup.IsChecked = null;
							_entitiesAndReconGroupsInfo[i].IsChecked = null;
						}
					}
				}
			}

			// The tree is bound to the updated list and fully expanded; then the previous filter
			// and scroll position are restored.
			treeListSharedInfo.DataSource = _entitiesAndReconGroupsInfo;

			treeListSharedInfo.ExpandAll();

			treeListSharedInfo.ActiveFilterString = filterString;
			treeListSharedInfo.TopVisibleNodeIndex = topVisibleNodeIndex;
		}

		/// <summary>
		/// Switches shared-to edit mode. While editing, Edit is disabled, while Save, Cancel and
		/// the filter/select toolbar are enabled and tree checking is allowed. The group and rule
		/// panes are disabled, so the rule selection cannot change before saving.
		/// </summary>
		private void EditSharedTo(bool edit)
		{
			toolStripButtonSharedToEdit.Enabled = !edit;
			toolStripButtonSharedToCancel.Enabled = edit;
			toolStripButtonSharedToSave.Enabled = edit;
			toolStripShareToSelection.Enabled = edit;

			_readOnly = !edit;

			splitContainerStandardReconRulesGroups.Enabled = !edit;
			splitContainerStandardReconRules.Enabled = !edit;
		}

		/// <summary>
		/// Saves the tree as differences per selected rule and group: checked with no share row
		/// adds a share, unchecked with a share row removes it, and a null (mixed) state changes
		/// nothing. Example: rule 5 with group 7 checked and no row (5,7) adds CheckedShare 5/7.
		/// </summary>
		private void SaveSharedStandardRules()
		{
			List<CManageStandardReconRules.Entity> entitiesAndReconGroupsInfo = treeListSharedInfo.DataSource as List<CManageStandardReconRules.Entity>;
			// Share rows are reloaded so the comparison uses stored state rather than the cache
			// from the last refresh.
			_standardReconRulesSharedInfo = CManageStandardReconRulesHandler.GetStandardReconRulesSharedInfo();

			int[] nSelected = gridViewStandardReconRules.GetSelectedRows();
			// These early returns leave edit mode switched on.
			if (nSelected.Count() == 0)
				return;

			if (_entitiesAndReconGroupsInfo == null)
				return;

			List<CManageStandardReconRules.CheckedShare> checkedReconGroupShares = new List<CManageStandardReconRules.CheckedShare>();
			List<CManageStandardReconRules.UncheckedShare> uncheckedReconGroupShares = new List<CManageStandardReconRules.UncheckedShare>();

			foreach (int row in nSelected)
			{
				int sReconRuleID = Convert.ToInt32(gridViewStandardReconRules.GetRowCellValue(row, "SReconRuleID"));

				foreach (var info in entitiesAndReconGroupsInfo)
				{
					foreach (var reconGroup in info.ReconGroups)
					{
						List<CManageStandardReconRules.StandardReconRuleSharedInfo> sharedRows =
							(from sharInfo in _standardReconRulesSharedInfo
							 where sharInfo.ReconGroupID == reconGroup.ReconGroupID
								 && sharInfo.SReconRuleID == sReconRuleID
							 select sharInfo).ToList();

						if (reconGroup.IsChecked == true && sharedRows.Count == 0)
						{
							checkedReconGroupShares.Add(new CManageStandardReconRules.CheckedShare() { ReconGroupID = reconGroup.ReconGroupID, SReconRuleID = sReconRuleID });
						}
						else if(reconGroup.IsChecked == false && sharedRows.Count > 0)
						{
							uncheckedReconGroupShares.Add(new CManageStandardReconRules.UncheckedShare() { ReconGroupID = reconGroup.ReconGroupID, SReconRuleID = sReconRuleID });
						}
					}
				}
			}

			// One call applies all additions and removals; then edit mode ends and the shares and
			// the tree are reloaded.
			CManageStandardReconRulesHandler.UpdateSharedTo(checkedReconGroupShares, uncheckedReconGroupShares);

			EditSharedTo(false);
			GetSharedInfo();
			RefreshSharedTo();
		}

		/// <summary>
		/// Asks for confirmation with the group name, deletes the group through the handler, then
		/// reloads the list.
		/// </summary>
		private void DeleteStandardReconRuleGroup()
		{
			var selReconRuleGroup = listBoxSelectorStandardReconRulesGroups.GetSelected() as CManageStandardReconRules.ReconRulesStandardGroup;

			if (MessageBox.Show(AppSetting.resourceManager.GetString("StandardReconRules_DeleteGroup") + " " + selReconRuleGroup.SReconRuleGroupName + "?", "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
			{
				CManageStandardReconRulesHandler.DeleteStandardReconRuleGroup(selReconRuleGroup);
				GetStandardReconRulesGroups();
			}
		}
	}
}
