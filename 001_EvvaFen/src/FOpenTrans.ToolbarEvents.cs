/*
 * Handles the toolbar, layout menu, grid-info popup and background-worker events of the
 * transaction form. Reconcile and undo-reconcile clicks check that no reconciliation is active on
 * the group, create the modal update dialog and start reconcileBackgroundWorker with a true or
 * false argument. DoWork runs the chosen operation on a copy of the grid's table, and
 * RunWorkerCompleted binds the returned table, restores row positions and expanded groups, and
 * closes that dialog. Right-clicking a layout entry records it in selectedLayout, which the
 * duplicate, delete and rename handlers then act on before repopulating the layout list. The split
 * handlers keep the form's split flags and AppSetting.boolGridSplitHorizontal in step.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using EvvaFen.GUI;
using EvvaFen.Properties;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Reconcile;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using DevExpress.XtraEditors.ViewInfo;
using System.Runtime;
using DevExpress.XtraPrinting;

namespace EvvaFen
{
  public partial class FOpenTrans : Form
  {
    /// <summary>
    /// Swaps the split orientation. The child view's layout is saved to a memory stream before the
    /// orientation flag changes and is read back from that stream afterwards, so the child view
    /// keeps its layout; both branches differ only in the flag value, icon and resource text.
    /// </summary>
    private void tsbtnSplitOrientation_Click(object sender, EventArgs e)
    {
      if (this.IsGridHorizontalSplit)
      {
        MemoryStream memoryStream = new MemoryStream();
        this.gridSplitContainer1.SplitChildView.SaveLayoutToStream((Stream) memoryStream);
        this.IsGridHorizontalSplit = false;
        AppSetting.boolGridSplitHorizontal = false;
        this.tsbtnSplitOrientation.Image = (Image) Resources.window_split_horizontal_16;
        this.tsbtnSplitOrientation.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitOrientation1");
        // SaveLayoutToStream leaves the position at the end of the stream, so without rewinding,
        // RestoreLayoutFromStream would read nothing.
        memoryStream.Seek(0L, SeekOrigin.Begin);
        this.gridSplitContainer1.SplitChildView.RestoreLayoutFromStream((Stream) memoryStream);
      }
      else
      {
        MemoryStream memoryStream = new MemoryStream();
        this.gridSplitContainer1.SplitChildView.SaveLayoutToStream((Stream) memoryStream);
        this.IsGridHorizontalSplit = true;
        AppSetting.boolGridSplitHorizontal = true;
        this.tsbtnSplitOrientation.Image = (Image) Resources.window_split_vertical_16;
        this.tsbtnSplitOrientation.Text = AppSetting.resourceManager.GetString("FOpenTrans_tsbtnSplitOrientation2");
        memoryStream.Seek(0L, SeekOrigin.Begin);
        this.gridSplitContainer1.SplitChildView.RestoreLayoutFromStream((Stream) memoryStream);
      }
      this.gridSplitContainer1.View.RefreshData();
      this.gridSplitContainer1.SplitChildView.RefreshData();
    }

    /// <summary>
    /// Copies the saved orientation into the form's flag first, so a split opened now uses the last
    /// chosen orientation; the selected transaction is stored before the views are rearranged.
    /// </summary>
    private void tsbtnSplit_Click(object sender, EventArgs e)
    {
      this.IsGridHorizontalSplit = AppSetting.boolGridSplitHorizontal;
      this.StoreSelectedTransaction(true);
      if (!this.IsGridSplitted)
        this.ShowSplitView(AppSetting.boolGridSplitHorizontal);
      else
        this.HideSplitView();
    }

    private void tsbtnLinkViews_Click(object sender, EventArgs e)
    {
      // Passes the current synchronization state (nonzero SynchronizeViews counts as on), not the
      // wanted one; SynchronizeSplittedViews decides what to do with it.
      this.SynchronizeSplittedViews(this.gridSplitContainer1.SynchronizeViews != 0);
    }

    private void tsbtnPopOut_Click(object sender, EventArgs e)
    {
      // bInTab picks the direction: a form docked in a tab is popped out into its own window,
      // otherwise it is put back into a tab.
      if (this.bInTab)
      {
        this.mainWindow.PopOutTab(this);
      }
      else
      {
        this.mainWindow.PopInTab(this);
      }
    }

    private void tsbtnUndoReconcile_Click(object sender, EventArgs e)
    {
      // The account tree status is refreshed before the check, matching the reconcile handler.
      this.mainWindow.GetAccountTreeStatus();
      string reconGroupActive = CReconcileUtilityHandler.CheckReconActiveOnReconGroup(this.ReconGroupId);
      // A non-empty string from CheckReconActiveOnReconGroup blocks the undo; that string is
      // inserted twice into the message built from three resource parts.
      if (reconGroupActive != "")
      {
        MessageBox.Show(AppSetting.resourceManager.GetString("FMain_MB_Text1_CheckReconActiveOnSingleGroup") + " " + reconGroupActive + " " + AppSetting.resourceManager.GetString("FMain_MB_Text2_CheckReconActiveOnSingleGroup") + " " + reconGroupActive + " " + AppSetting.resourceManager.GetString("FMain_MB_Text3_CheckReconActiveOnSingleGroup"), AppSetting.resourceManager.GetString("FMain_MB_Header_CheckReconActiveOnSingleGroup"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
      
        if (MessageBox.Show(AppSetting.resourceManager.GetString("FMain_MB_Text_UndoRecon"), AppSetting.resourceManager.GetString("FMain_MB_Header_UndoRecon"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          // updateDialog must exist before the worker starts, because RunWorkerCompleted closes
          // it; ShowDialog then blocks this handler until that happens.
          this.updateDialog = new GUI.FUpdateDialog(AppSetting.resourceManager.GetString("FOpenTrans_undoReconcile"), GUI.FUpdateDialog.UpdateDialogTypes.Pacman);
          // false selects the undo branch in reconcileBackgroundWorker_DoWork.
          this.reconcileBackgroundWorker.RunWorkerAsync(false);
          this.updateDialog.ShowDialog((IWin32Window) this);
        }
      }
    }

    private void autosizeRowsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
    {
      // While transactions are loading, a change of the check state is neither stored in the user
      // history nor applied to the grid.
      if (this.loadTransactionsWorker.IsBusy)
        return;
      if (this.autosizeRowsToolStripMenuItem.Checked)
      {
        // Writes to the first row of GeneralHistory, so that table needs at least one row.
        CUser.dsUserHistory.Tables["GeneralHistory"].Rows[0]["AutoSizeRows"] = true;
        this.setWordWrap(true);
      }
      else
      {
        CUser.dsUserHistory.Tables["GeneralHistory"].Rows[0]["AutoSizeRows"] = false;
        this.setWordWrap(false);
      }
    }

    private void tsbtnReconcile_Click(object sender, EventArgs e)
    {
      this.mainWindow.GetAccountTreeStatus();
      // Expanded groups of both views are saved before anything else, so RunWorkerCompleted can
      // reopen them after the data source is replaced; they are saved even when the user then
      // declines.
      this.SaveExpandedGroups((GridView) this.dataView, this.expandedGroups);
      if (this.IsGridSplitted)
        this.SaveExpandedGroups(this.gridSplitContainer1.SplitChildView as GridView, this.expandedGroupsSplit);
      // A nonzero deviation setting asks for confirmation first; answering No ends the handler
      // before any reconciliation check.
      if (AppSetting.decDeviation != Decimal.Zero && MessageBox.Show(AppSetting.resourceManager.GetString("FMain_MB_Text_Dev"), AppSetting.resourceManager.GetString("FMain_MB_Header_Dev"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        return;
      string reconGroupActive = CReconcileUtilityHandler.CheckReconActiveOnReconGroup(this.ReconGroupId);
      if (reconGroupActive != "")
      {
        MessageBox.Show(AppSetting.resourceManager.GetString("FMain_MB_Text1_CheckReconActiveOnSingleGroup") + " " + reconGroupActive + " " + AppSetting.resourceManager.GetString("FMain_MB_Text2_CheckReconActiveOnSingleGroup") + " " + reconGroupActive + " " + AppSetting.resourceManager.GetString("FMain_MB_Text3_CheckReconActiveOnSingleGroup"), AppSetting.resourceManager.GetString("FMain_MB_Header_CheckReconActiveOnSingleGroup"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        this.updateDialog = new GUI.FUpdateDialog(AppSetting.resourceManager.GetString("FOpenTrans_reconciling"), GUI.FUpdateDialog.UpdateDialogTypes.Pacman);
        // true selects the reconcile branch in reconcileBackgroundWorker_DoWork.
        this.reconcileBackgroundWorker.RunWorkerAsync(true);
        this.updateDialog.ShowDialog((IWin32Window) this);
      }
    }

    /// <summary>
    /// Suggests one counter-entry for the ticked rows. The Amount of every row whose RSelect is
    /// true is summed over the main view and, when split, the child view, and the earliest Date1
    /// among them is kept. The target is the negated sum, e.g. ticked 150.00 and -20.00 give
    /// 130.00, so a row of -130.00 is looked for; only rows with an exactly equal Amount qualify.
    /// </summary>
    private void tsbtnSuggestion_Click(object sender, EventArgs e)
    {
      Decimal selectedSum = new Decimal();
      // Starts at DateTime.MaxValue so the first ticked row always replaces it. With nothing
      // ticked it stays there and the target is 0, so the unticked zero-amount row with the latest
      // Date1 is the closest one.
      DateTime earliestDate = DateTime.MaxValue;
      for (int index = 0; index < this.dataView.DataRowCount; ++index)
      {
        DataRow dataRow = this.dataView.GetDataRow(index);
        if (dataRow["RSelect"] != DBNull.Value && Convert.ToBoolean(dataRow["RSelect"]))
        {
          selectedSum += Convert.ToDecimal(dataRow["Amount"]);
          if (Convert.ToDateTime(dataRow["Date1"]) < earliestDate)
            earliestDate = Convert.ToDateTime(dataRow["Date1"]);
        }
      }
      if (this.IsGridSplitted)
      {
        for (int index = 0; index < this.gridSplitContainer1.SplitChildView.DataRowCount; ++index)
        {
          DataRow dataRow = (this.gridSplitContainer1.SplitChildView as GridView).GetDataRow(index);
          if (dataRow["RSelect"] != DBNull.Value && Convert.ToBoolean(dataRow["RSelect"]))
          {
            selectedSum += Convert.ToDecimal(dataRow["Amount"]);
            if (Convert.ToDateTime(dataRow["Date1"]) < earliestDate)
              earliestDate = Convert.ToDateTime(dataRow["Date1"]);
          }
        }
      }
      Decimal targetAmount = selectedSum * Decimal.MinusOne;
      int matchIndex = -1;
      int matchDistance = 0;
      bool matchInSplitView = false;
      for (int index = 0; index < this.dataView.DataRowCount; ++index)
      {
        DataRow dataRow = this.dataView.GetDataRow(index);
        // Candidates are rows whose RSelect is non-null and false; rows with a null RSelect are
        // neither summed above nor suggested here.
        if (dataRow["RSelect"] != DBNull.Value && !Convert.ToBoolean(dataRow["RSelect"]) && targetAmount == Convert.ToDecimal(dataRow["Amount"]))
        {
          int distance = Math.Abs((Convert.ToDateTime(dataRow["Date1"]) - earliestDate).Days);
          // The first match is always taken; later ones only if strictly closer in days to the
          // earliest date, so on a tie the row found first wins.
          if (matchIndex == -1 || distance < matchDistance)
          {
            matchIndex = index;
            matchDistance = Math.Abs((Convert.ToDateTime(dataRow["Date1"]) - earliestDate).Days);
          }
        }
      }
      if (this.IsGridSplitted)
      {
        for (int index = 0; index < this.gridSplitContainer1.SplitChildView.DataRowCount; ++index)
        {
          DataRow dataRow = (this.gridSplitContainer1.SplitChildView as GridView).GetDataRow(index);
          if (dataRow["RSelect"] != DBNull.Value && !Convert.ToBoolean(dataRow["RSelect"]) && targetAmount == Convert.ToDecimal(dataRow["Amount"]))
          {
            int distance = Math.Abs((Convert.ToDateTime(dataRow["Date1"]) - earliestDate).Days);
            // The child view is scanned after the main view, so its rows win only when strictly
            // closer; matchInSplitView records which view matchIndex belongs to.
            if (matchIndex == -1 || distance < matchDistance)
            {
              matchInSplitView = true;
              matchIndex = index;
              matchDistance = Math.Abs((Convert.ToDateTime(dataRow["Date1"]) - earliestDate).Days);
            }
          }
        }
      }
      if (matchIndex != -1)
      {
        // Only the single closest match is ticked; when none exists, a message is shown and
        // nothing changes.
        if (matchInSplitView)
          (this.gridSplitContainer1.SplitChildView as GridView).SetRowCellValue(matchIndex, "RSelect", true);
        else
          this.dataView.SetRowCellValue(matchIndex, "RSelect", true);
      }
      else
      {
        MessageBox.Show(AppSetting.resourceManager.GetString("CReconcileGrid_Suggestion_NoMatchingAmount_MB1"), AppSetting.resourceManager.GetString("CReconcileGrid_Suggestion_NoMatchingAmount_MB2"));
      }
    }

    private void tsbtnCheckAll_Click(object sender, EventArgs e)
    {
      this.checkAll(true);
      // The split container is refreshed so both views repaint after checkAll.
      this.gridSplitContainer1.Refresh();
    }

    private void tsbtnUncheckAll_Click(object sender, EventArgs e)
    {
      this.checkAll(false);
      this.gridSplitContainer1.Refresh();
    }

    private void btnGridInfo_MouseHover(object sender, EventArgs e)
    {
      // Hovering shows the info popup only when it is hidden, and bGridInfoHover marks it as shown
      // by hover so MouseLeave hides it again.
      if (this.fGridInfo.Visible)
        return;
      this.SetGridInfoLocation();
      this.fGridInfo.Show((IWin32Window) this);
      this.bGridInfoHover = true;
    }

    private void btnGridInfo_MouseLeave(object sender, EventArgs e)
    {
      if (!this.bGridInfoHover)
        return;
      this.fGridInfo.Hide();
    }

    private void btnGridInfo_Click(object sender, EventArgs e)
    {
      // A click while the popup was shown by hover only clears the flag, so leaving no longer
      // hides it and the popup stays open; otherwise the click toggles the popup.
      if (this.bGridInfoHover)
      {
        this.bGridInfoHover = false;
      }
      else
      {
        if (this.fGridInfo.Visible)
        {
          this.fGridInfo.Hide();
        }
        else
        {
          this.SetGridInfoLocation();
          this.fGridInfo.Show((IWin32Window) this);
        }
      }
    }

    /// <summary>
    /// Keeps the info popup placed relative to the form when the form moves.
    /// </summary>
    private void FOpenTrans_LocationChanged(object sender, EventArgs e)
    {
      this.SetGridInfoLocation();
    }

    private void FOpenTrans_SizeChanged(object sender, EventArgs e)
    {
      // Same repositioning when the form is resized.
      this.SetGridInfoLocation();
    }

    private void layoutToolStripMenuItem_MouseDown(object sender, MouseEventArgs e)
    {
      // Auto-close is turned off on both layout drop-downs while the right click is handled, so
      // opening the context menu does not close the layout list under it.
      this.tssbLayout.DropDown.AutoClose = false;
      this.globalToolStripMenuItem.DropDown.AutoClose = false;
      if (e.Button == MouseButtons.Right)
      {
        ToolStripMenuItem dropDownItem = sender as ToolStripMenuItem;
        // The item's bounds plus the mouse offset give the click point in the owner's coordinates,
        // where the context menu is opened.
        Point point = dropDownItem.Bounds.Location;
        point.X += e.X;
        point.Y += e.Y;
        // Global layouts cannot be managed when global layouts are admin-only and the user lacks
        // permission to all entities.
        if (dropDownItem is ValueToolStripMenuItem && (dropDownItem as ValueToolStripMenuItem).IsGlobal && (AppSetting.boolGlobalLayoutAdminOnly && !AppSetting.userCredentials.PermissionToAllEntities))
          return;
        this.duplicateToolStripMenuItem.Enabled = true;
        this.deleteToolStripMenuItem.Enabled = true;
        this.renameToolStripMenuItem.Enabled = true;
        // The standard layout cannot be duplicated, deleted or renamed; an IsLocalGlobal layout
        // only cannot be renamed.
        if (dropDownItem == this.standardToolStripMenuItem)
        {
          this.duplicateToolStripMenuItem.Enabled = false;
          this.deleteToolStripMenuItem.Enabled = false;
          this.renameToolStripMenuItem.Enabled = false;
        }
        if (dropDownItem is ValueToolStripMenuItem && (dropDownItem as ValueToolStripMenuItem).IsLocalGlobal)
          this.renameToolStripMenuItem.Enabled = false;
        // Remembered for the duplicate, delete and rename handlers, which run after the context
        // menu closes.
        this.selectedLayout = dropDownItem;
        this.cmsGridLayoutMenu.Show((Control) dropDownItem.Owner, point, ToolStripDropDownDirection.BelowRight);
      }
      this.globalToolStripMenuItem.DropDown.AutoClose = true;
      this.tssbLayout.DropDown.AutoClose = true;
    }

    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      FSaveGridLayout fsaveGridLayout = new FSaveGridLayout();
      fsaveGridLayout.GridLayout = this.GetGridLayout();
      fsaveGridLayout.ReconGroupId = this.ReconGroupId;
      // Nothing is stored unless the dialog returns OK; the layout ID read afterwards is the one
      // on the dialog's GridLayout at that point.
      if (fsaveGridLayout.ShowDialog((IWin32Window) this) != DialogResult.OK)
        return;
      // Makes the saved layout this user's choice for the group, then rebuilds the menu with it.
      this.layoutHandler.StoreReconGroupGridLayout(AppSetting.intUserID, this.reconGroupId, new int?(fsaveGridLayout.GridLayout.ID));
      this.PopulateLayoutList(fsaveGridLayout.GridLayout.LayoutInfo);
    }

    private void layoutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The wait cursor is reset to the default at the end of this handler.
      this.Cursor = Cursors.WaitCursor;
      ValueToolStripMenuItem toolStripMenuItem = sender as ValueToolStripMenuItem;
      if (sender == null)
        return;
      this.StoreSelectedTransaction(true);
      // The item's Value is the ID of the group layout to load, and the same ID is stored as the
      // user's choice for the group.
      CTransactionGridLayout gridLayout = this.layoutHandler.LoadGridLayoutXML(toolStripMenuItem.Value);
      this.LoadGridLayout(gridLayout);
      this.layoutHandler.StoreReconGroupGridLayout(AppSetting.intUserID, this.reconGroupId, new int?(toolStripMenuItem.Value));
      this.tssbLayout.Text = toolStripMenuItem.Text;
      // ImageAndText items are shown as global, so the layout button gets the padding prefix and
      // the globe icon; any other item leaves the button text-only.
      if (toolStripMenuItem.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText)
      {
        this.tssbLayout.Text = FOpenTrans.LAYOUTBUTTON_GLOBALPADDING + this.tssbLayout.Text;
        this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        this.tssbLayout.Image = (Image) Resources.globe_16;
      }
      else
        this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.Text;
      this.Cursor = Cursors.Default;
    }

    private void globalLayoutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;
      this.StoreSelectedTransaction(true);
      ValueToolStripMenuItem toolStripMenuItem = sender as ValueToolStripMenuItem;
      // A result of 0 from IsGlobalLayoutInReconGroup leads to the three-way question; any other
      // result loads the global layout directly.
      if (this.layoutHandler.IsGlobalLayoutInReconGroup(this.reconGroupId, toolStripMenuItem.Value) == 0)
      {
        DialogResult dialogResult = MessageBox.Show(AppSetting.resourceManager.GetString("FOpenTrans_copy_global"), AppSetting.resourceManager.GetString("FOpenTrans_layout_title"), MessageBoxButtons.YesNoCancel);
        if (dialogResult == DialogResult.Cancel)
        {
          this.Cursor = Cursors.Default;
          return;
        }
        // Yes copies the global layout into the group, loads that copy and stores the copy's ID as
        // the user's choice, then rebuilds the list.
        if (dialogResult == DialogResult.Yes)
        {
          int value = this.layoutHandler.AddGlobalLayoutToRecongroup(this.reconGroupId, toolStripMenuItem.Value);
          CTransactionGridLayout gridLayout = this.layoutHandler.LoadGridLayoutXML(value);
          this.LoadGridLayout(gridLayout);
          this.layoutHandler.StoreReconGroupGridLayout(AppSetting.intUserID, this.reconGroupId, new int?(value));
          this.tssbLayout.Text = toolStripMenuItem.Text;
          this.PopulateLayoutList((CTransactionGridLayoutInfo) null);
        }
        else if (dialogResult == DialogResult.No)
        {
          this.LoadGridLayout(this.layoutHandler.LoadGlobalGridLayoutXML(toolStripMenuItem.Value));
          this.tssbLayout.Text = toolStripMenuItem.Text;
        }
      }
      else
      {
        this.LoadGridLayout(this.layoutHandler.LoadGlobalGridLayoutXML(toolStripMenuItem.Value));
        this.tssbLayout.Text = toolStripMenuItem.Text;
      }
      // Every path that did not cancel marks the button as global, including the copied layout
      // from the Yes path.
      this.tssbLayout.Text = FOpenTrans.LAYOUTBUTTON_GLOBALPADDING + this.tssbLayout.Text;
      this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      this.tssbLayout.Image = (Image) Resources.globe_16;
      this.Cursor = Cursors.Default;
    }

    private void standardToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;
      this.StoreSelectedTransaction(true);
      this.LoadStandardGridLayout();
      this.tssbLayout.Text = this.standardToolStripMenuItem.Text;
      this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.Text;
      // An empty ID stores the standard layout as the user's choice for the group.
      this.layoutHandler.StoreReconGroupGridLayout(AppSetting.intUserID, this.reconGroupId, new int?());
      this.Cursor = Cursors.Default;
    }

    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (MessageBox.Show(AppSetting.resourceManager.GetString("FOpenTrans_delete_layout"), AppSetting.resourceManager.GetString("FOpenTrans_layout_title"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
        return;
      // Only ValueToolStripMenuItem entries can be deleted; IsGlobal picks the global or group
      // delete, and the list is rebuilt in either case.
      if (this.selectedLayout is ValueToolStripMenuItem)
      {
        if ((this.selectedLayout as ValueToolStripMenuItem).IsGlobal)
          this.layoutHandler.DeleteGlobalLayout((this.selectedLayout as ValueToolStripMenuItem).Value);
        else
          this.layoutHandler.DeleteLayout((this.selectedLayout as ValueToolStripMenuItem).Value);
      }
      this.PopulateLayoutList((CTransactionGridLayoutInfo) null);
    }

    private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ValueToolStripMenuItem toolStripMenuItem = this.selectedLayout as ValueToolStripMenuItem;
      if (toolStripMenuItem == null)
        return;
      CTransactionGridLayout layoutXml = (CTransactionGridLayout) null;
      // The global flag chooses the loader: a global item's Value is a global layout's ID, any
      // other item's the group layout's.
      if (toolStripMenuItem.IsGlobal)
        layoutXml = this.layoutHandler.LoadGlobalGridLayoutXML(toolStripMenuItem.Value);
      else
        layoutXml = this.layoutHandler.LoadGridLayoutXML(toolStripMenuItem.Value);
      // The first name tried is "Copy of" plus the loaded name; while a name exists in the group,
      // "Copy 2 of", "Copy 3 of" and so on are tried with the menu item's text, e.g. "Copy of
      // Monthly", then "Copy 2 of Monthly".
      layoutXml.Name = "Copy of " + layoutXml.Name;
      int copyNumber = 2;
      while (this.layoutHandler.DoesNameExist(this.ReconGroupId, layoutXml.Name))
        layoutXml.Name = string.Format("Copy {0} of {1}", copyNumber++, toolStripMenuItem.Text);
      // The copy is saved into this form's recon group with the flag true, whichever loader read
      // it.
      this.layoutHandler.SaveGridLayout(this.reconGroupId, layoutXml, true);
      this.PopulateLayoutList((CTransactionGridLayoutInfo) null);
    }

    private void renameToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ValueToolStripMenuItem toolStripMenuItem = this.selectedLayout as ValueToolStripMenuItem;
      // The dialog gets the item's ID, text and global flag in RENAME mode; the list is rebuilt
      // whatever the dialog returns.
      CTransactionGridLayoutInfo gridLayoutInfo = new CTransactionGridLayoutInfo();
      gridLayoutInfo.ID = toolStripMenuItem.Value;
      gridLayoutInfo.Name = toolStripMenuItem.Text;
      gridLayoutInfo.IsGlobal = toolStripMenuItem.IsGlobal;
      new FSaveGridLayout()
      {
        Type = FSaveGridLayout.TYPE.RENAME,
        GridLayoutInfo = gridLayoutInfo,
        ReconGroupId = this.reconGroupId
      }.ShowDialog((IWin32Window) this);
      this.PopulateLayoutList((CTransactionGridLayoutInfo) null);
    }

    private void tscbReconDate_SelectedIndexChanged(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      CReconcileGrid creconcileGrid = new CReconcileGrid();
      // Reconciled transactions are loaded for the group and the date as text shown in the combo
      // box.
      DataTable reconGroupTransReconciled = creconcileGrid.LoadReconGroupTransReconciled(this.ReconGroupId, tscbReconDate.Text);
      this.iSelectCount = 0;
      this.iRowCount = reconGroupTransReconciled.Rows.Count;
      // With no rows, check-all, uncheck-all and filter are disabled; with rows, they are enabled
      // and the date selector stays visible.
      if (reconGroupTransReconciled.Rows.Count == 0)
      {
        this.tsbtnCheckAll.Enabled = false;
        this.tsbtnUncheckAll.Enabled = false;
        this.tsbtnFilter.Enabled = false;
      }
      else
      {
        this.tsbtnCheckAll.Enabled = true;
        this.tsbtnUncheckAll.Enabled = true;
        this.tsbtnFilter.Enabled = true;
        this.tslblReconDateTitle.Visible = true;
        this.tscbReconDate.Visible = true;
      }
      // In this view the reconcile button is hidden, and undo is visible only with the undo
      // permission and starts disabled.
      this.tsbtnReconcile.Visible = false;
      this.tsbtnReconcile.Enabled = false;
      this.tsbtnUndoReconcile.Visible = AppSetting.userCredentials.ProfilePermission.HandleUndoReconciled;
      this.tsbtnUndoReconcile.Enabled = false;
      this.iSelectCount = 0;
      this.dSelectAmount = Decimal.Zero;
      // The old filter is cleared before the new table is bound, and selection counters and amount
      // are reset to zero.
      this.dataView.ActiveFilterString = "";
      this.dataGrid.DataSource = reconGroupTransReconciled;
      this.UpdateGridInfo();
      Cursor.Current = Cursors.Default;
    }

    private void chkbShowReconciled_CheckedChanged(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      // Turning reconciled on saves the current layout, keeps it in tmpLayout and shows the
      // reconciled transactions with it, focused on the first row and with every column ungrouped;
      // the layout button shows the standard name and the drop-down button is hidden.
      if (this.ShowRecociled)
      {
        this.SaveLayout(true);
        this.tmpLayout = this.GetGridLayout();
        this.StoreSelectedTransaction(false);
        this.LoadReconTransactions(this.ReconGroupId);
        this.LoadGridLayoutReconciled(this.tmpLayout);
        this.dataView.FocusedRowHandle = 0;
        this.dataView.SelectRow(0);
        this.dataView.TopRowIndex = 0;
        this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.tssbLayout.Text = AppSetting.resourceManager.GetString("FOpenTrans_Layout_standard");
        this.toolStripDropDownButton.Visible = false;
        foreach (Object column in this.dataView.Columns)
          (column as GridColumn).UnGroup();
      }
      else
      {
        // Turning it off restores tmpLayout, its name and global style on the button, and reloads
        // the open transactions; without a stored tmpLayout nothing is restored.
        if (this.tmpLayout != null)
        {
          if (this.tmpLayout.IsGlobal)
          {
            this.tssbLayout.Text = FOpenTrans.LAYOUTBUTTON_GLOBALPADDING + this.tmpLayout.Name;
            this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
          }
          else
          {
            this.tssbLayout.Text = this.tmpLayout.Name;
            this.tssbLayout.DisplayStyle = ToolStripItemDisplayStyle.Text;
          }
          this.LoadGridLayout(this.tmpLayout);
          this.UpdateColumnSettings(false);
          this.LoadOpenTransactions(this.ReconGroupId);
        }
      }
      // The toolbar is laid out again because button texts, styles and visibility changed above.
      this.toolStrip5.PerformLayout();
      Cursor.Current = Cursors.Default;
    }

    private void FOpenTrans_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The selection is stored only while open transactions are shown, not in the reconciled
      // view.
      if (!this.ShowRecociled)
        this.StoreSelectedTransaction(false);
      this.mainWindow.RemovePopedOutTab((Form) this);
    }

    private void reconcileBlinkTimer_Tick(object sender, EventArgs e)
    {
      // Odd ticks paint the buttons and the main window line white, even ticks reset them to the
      // empty color and the app color.
      this.iBlinkCounter = this.iBlinkCounter + 1;
      if (this.iBlinkCounter % 2 == 1)
      {
        this.tsbtnReconcile.BackColor = Color.White;
        this.tsbtnUndoReconcile.BackColor = Color.White;
        this.mainWindow.BlinkLine(Color.White);
      }
      else
      {
        this.tsbtnReconcile.BackColor = new Color();
        this.tsbtnUndoReconcile.BackColor = new Color();
        this.mainWindow.BlinkLine(AppSetting.colorAppColor1);
      }
      // Blinking continues until the counter reaches 10 or neither button is enabled; then the
      // colors are reset, the timer stops and the counter returns to 0, e.g. the tenth tick ends
      // the sequence.
      if (this.iBlinkCounter < 10 && (this.tsbtnReconcile.Enabled || this.tsbtnUndoReconcile.Enabled))
        return;
      this.tsbtnReconcile.BackColor = new Color();
      this.tsbtnUndoReconcile.BackColor = new Color();
      this.mainWindow.BlinkLine(AppSetting.colorAppColor1);
      this.reconcileBlinkTimer.Stop();
      this.iBlinkCounter = 0;
    }

    private void reconcileBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // The operation works on a copy of the bound table, so the grid's own table is not changed
      // from the worker thread.
      DataTable dataTable = (this.dataGrid.DataSource as DataTable).Copy();
      if ((bool) e.Argument)
      {
        try
        {
          // On the reconcile path the result is the same copy that was passed in.
          new CReconcile().ReconcileManually(dataTable, this.deviationTransInfoFromNewest, this.entityId, this._entityName, this.reconGroupId, this._reconGroupName);
        }
        catch (Exception ex)
        {
          // An exception is shown as a message and the handler still sets the result, so
          // RunWorkerCompleted runs its normal path.
          MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }
      else
      {
        try
        {
          // On the undo path the result is the table that UndoReconciled returns.
          dataTable = new CReconcileGrid().UndoReconciled(dataTable, this.entityId, this._entityName, this.reconGroupId, this._reconGroupName);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }
      e.Result = dataTable;
    }

    private void reconcileBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      this.dataView.BeginUpdate();
      this.boolSkipAutoScroll = true;
      // Top row and focused row are captured before the data source is swapped, so the view can be
      // put back to them afterwards.
      int topRowIndex = this.dataView.TopRowIndex;
      int focusedRow = this.dataView.FocusedRowHandle;
      int splitTopRow = 0;
      int splitFocusedRow = 0;
      // Scans from the bottom for the last ticked row and focuses where the rows after the ticked
      // ones are expected to move, e.g. last ticked at index 20 with iSelectCount 3 gives 20 + 1 -
      // 3 = 18.
      for (int index = this.dataView.DataRowCount; index > 0; --index)
      {
        if (Convert.ToBoolean(this.dataView.GetRowCellValue(index, "RSelect")))
        {
          focusedRow = index + 1 - this.iSelectCount;
          break;
        }
      }
      if (this.IsGridSplitted)
      {
        // In split mode the main view's focus is shifted by the child view's selection count, and
        // the child view gets the same bottom-up calculation with iSelectCountSplit.
        focusedRow += this.iSelectCountSplit;
        GridView splitChildView = this.gridSplitContainer1.SplitChildView as GridView;
        splitChildView.BeginUpdate();
        splitTopRow = splitChildView.TopRowIndex;
        splitFocusedRow = splitChildView.FocusedRowHandle;
        for (int index = splitChildView.DataRowCount; index > 0; --index)
        {
          if (Convert.ToBoolean(splitChildView.GetRowCellValue(index, "RSelect")))
          {
            splitFocusedRow = index + 1 - this.iSelectCountSplit;
            break;
          }
        }
      }
      DataTable result = e.Result as DataTable;
      if (result == null)
        return;
      // Binding the result replaces the rows in both views; positions, focused cell and top row
      // are then restored before EndUpdate.
      this.dataGrid.DataSource = result;
      if (this.IsGridSplitted)
      {
        GridView gridView = this.gridSplitContainer1.SplitChildView as GridView;
        gridView.TopRowIndex = splitTopRow;
        gridView.FocusedRowHandle = splitFocusedRow;
        gridView.SelectCell(splitFocusedRow, gridView.FocusedColumn);
        this.gridSplitContainer1.SplitChildView.EndUpdate();
      }
      this.dataView.FocusedRowHandle = focusedRow;
      this.dataView.SelectCell(focusedRow, this.dataView.FocusedColumn);
      this.dataView.TopRowIndex = topRowIndex;
      this.dataView.EndUpdate();
      // Closing the update dialog ends the ShowDialog call in the reconcile or undo click handler.
      this.updateDialog.Close();
      this.updateDialog = (GUI.FUpdateDialog) null;
      // Totals, expanded groups and the main window's tree are refreshed after the new data is in
      // place.
      this.SummarizeSelectedAmount();
      this.LoadExpandedGroups((GridView) this.dataView, this.expandedGroups);
      if (this.IsGridSplitted)
        this.LoadExpandedGroups(this.gridSplitContainer1.SplitChildView as GridView, this.expandedGroupsSplit);
      this.mainWindow.RefreshTreeView();
    }

    private void repositoryItemMemoEdit1_KeyDown(object sender, KeyEventArgs e)
    {
    }

    private void repositoryItemMemoEdit1_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
    {
      // Values that are null or have no line break pass unchanged.
      if (e.NewValue == null || !((string) e.NewValue).Contains(Environment.NewLine))
        return;
      ((CancelEventArgs) e).Cancel = false;
      // Keeps only the text before the first line break of any kind, e.g. "abc\r\ndef" becomes
      // "abc".
      e.NewValue = Regex.Split((string) e.NewValue, "\r\n|\r|\n")[0];
    }

    private void loadTransactionsWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // The argument list's first three items are passed through unchanged, and the first must be
      // the recon group ID as an int.
      List<object> arguments = e.Argument as List<object>;
      List<object> results = new List<object>();
      results.Add(arguments[0]);
      results.Add(arguments[1]);
      results.Add(arguments[2]);
      CReconcileGrid creconcileGrid = new CReconcileGrid();
      DataTable reconGroupTrans = creconcileGrid.LoadReconGroupTrans((int) arguments[0]);
      // The loaded table is added fourth, after the three passed-through items.
      results.Add(reconGroupTrans);
      e.Result = results;
    }
  }
}
