/*
 * Shows entities and their reconciliation groups as a two-level checkbox tree, and lets callers
 * load, restore, read and apply check selections on it. RefreshTreeView loads a DataTable and
 * SetupTreeListDataTable adds the key, parent and title columns that turn flat rows into root and
 * child nodes. SetupTreeListTreeTable then binds the table and rebuilds the checked, expanded and
 * focused state from its flag columns. GetReconGroupSelections reads checked groups back out,
 * while AddUserCheckedUserRights and SetupEntityAdminCheckedRights push a rights string onto the
 * checkboxes. The tree's own events handle parent/child check cascading, read-only locking and
 * filtering, and are forwarded to subscribers; the column layout is stored per user and grid type.
 */
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.GridSettings;
using EvvaFen.BusinessLogic.ManageUsers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using static EvvaFen.BusinessLogic.ManageUsers.CManageUsersHandler;

namespace EvvaFen
{
    namespace GUI
    {
        namespace ReconGroupSelector
        {
            public class ReconGroupTreeList : UserControl
            {
                /// <summary>
                /// Table bound as the tree's DataSource and replaced on every RefreshTreeView; rows
                /// whose ReconGroupID is DBNull become entity nodes, all others become group nodes
                /// under them.
                /// </summary>
                DataTable dtTreeView;
                /// <summary>
                /// Stored layout record for this user and grid type; it stays null until one is
                /// found or first saved, and SaveLayout uses that to choose between adding and
                /// updating.
                /// </summary>
                CGridSettings.GridLayout _gridLayout;
                /// <summary>
                /// Combined with the user ID to pick which stored layout is restored and saved.
                /// </summary>
                int _gridType;
                /// <summary>
                /// Remembered flags from the last RefreshTreeView so the Refresh button can reload
                /// with the same options.
                /// </summary>
                bool _activateHistoryFilter;
                bool _enableCountOpenTrans;
                bool _replicateFromMainTree;
                /// <summary>
                /// Read by treeList_CustomRowFilter to hide every level-1 node while set.
                /// </summary>
                bool _hideReconGroupSelection;
                /// <summary>
                /// Read by the check and draw handlers; while true the user cannot change
                /// checkboxes and they are drawn disabled.
                /// </summary>
                bool _readOnly;

                private IContainer components;
                private SplitContainer split1;
                private ToolStrip toolStrip;
                private TreeList treeList;
                private TreeListColumn Title;
                private TreeListColumn IsHidden;
                private TreeListColumn columnEntityName;
                private TreeListColumn columnReconGroupName;
                private ToolStripButton toolStripButtonEntityName;
                private ToolStripButton toolStripButtonReconGroupName;
                private ImageList imageList;
                private ImageList imageListTree;
                private TreeListColumn columnReconGroupID;
                private ToolStripButton toolStripButtonCheckAll;
                private ToolStripButton toolStripButtonUncheckAll;
                private ToolStripButton toolStripButtonMinimizeMaximize;
                private ToolStripButton toolStripButtonRefresh;

                public event TreeListNodeChangedHandler TreeListNodeChanged;
                public event TreeListFocusedNodeChangedHandler TreeListFocusedNodeChanged;
                public event TreeListMouseDownHandler TreeListMouseDown;
                public event TreeListMouseClickHandler TreeListMouseClick;

                /// <summary>
                /// Next action of the expand/collapse button; starting true makes the first click
                /// expand everything.
                /// </summary>
                bool _expand = true;

                public ReconGroupTreeList(int gridType)
                {
                    // Controls must exist before the design-time return, because the designer
                    // still shows the empty control.
                    InitializeComponent();

                    // Blockiert das Control im Design-Mode in Visual Studio.
                    if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

                    _gridType = gridType;

                    // The stored layout is restored before SetupLang, so the localized captions
                    // and button texts are set after it.
                    RestoreLayout();
                    SetupLang();
                    SetupForm();
                }

                /// <summary>
                /// Every visible text comes from the application resource manager by a fixed key,
                /// so a missing key affects only that one caption.
                /// </summary>
                private void SetupLang()
                {
                    toolStripButtonCheckAll.Text = AppSetting.resourceManager.GetString("ReconGroupTreeList_toolStripButtonCheckAll");
                    toolStripButtonUncheckAll.Text = AppSetting.resourceManager.GetString("ReconGroupTreeList_toolStripButtonUncheckAll");
                    toolStripButtonMinimizeMaximize.Text = AppSetting.resourceManager.GetString("ReconGroupTreeList_toolStripButtonMinimizeMaximize");
                    toolStripButtonEntityName.Text = AppSetting.resourceManager.GetString("ReconGroupTreeList_toolStripButtonEntityName");
                    toolStripButtonReconGroupName.Text = AppSetting.resourceManager.GetString("ReconGroupTreeList_toolStripButtonReconGroupName");
                    toolStripButtonRefresh.Text = AppSetting.resourceManager.GetString("ReconGroupTreeList_toolStripButtonRefresh");

                    columnEntityName.Caption = AppSetting.resourceManager.GetString("ReconGroupTreeList_EntityName");
                    columnReconGroupName.Caption = AppSetting.resourceManager.GetString("ReconGroupTreeList_ReconGroupName");
                }

                private void SetupForm()
                {
                    toolStrip.Font = AppSetting.fontStandard;
                    // MySR skips drawing the toolbar border.
                    toolStrip.Renderer = new MySR();
                }

                /// <summary>
                /// Reloads the data and rebuilds the tree; the optional argument decides whether
                /// the restored focused group is also checked, and Value is read from it directly.
                /// </summary>
                public void RefreshTreeView(bool selectedReconGroup, bool activateHistoryFilter, bool replicateFromMainTree, bool enableCountOpenTrans, bool? checkLastSelectedReconGroup = true)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Unhooked while the tree is rebound, so focus moves made during the rebuild
                    // do not reach TreeListFocusedNodeChanged subscribers; it is hooked again at
                    // the end.
                    treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;

                    _activateHistoryFilter = activateHistoryFilter;
                    _enableCountOpenTrans = enableCountOpenTrans;
                    _replicateFromMainTree = replicateFromMainTree;

                    // Created here but not used later in this method.
                    CAppFunctions cAppFunctions = new CAppFunctions();

                    // Load original tree data
                    dtTreeView = CReconGroupSelectorHandler.LoadEntitiesReconGroupsAndSumOpenTrans(enableCountOpenTrans);

                    // Load history
                    if (replicateFromMainTree)
                    {
                        // The stored tree history for the current user is passed the newly loaded
                        // table before any derived columns are computed.
                        CUser.LoadTreeViewHistory(AppSetting.intUserID, dtTreeView);
                    }

                    // Must run before binding, because the tree's key and parent field names point
                    // at the columns this step adds.
                    SetupTreeListDataTable();
                    SetupTreeListTreeTable(selectedReconGroup, checkLastSelectedReconGroup.Value);

                    // Expand all nodes
                    if (!replicateFromMainTree) treeList.ExpandAll();

                    // Add event when focus has changed
                    treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;

                    Cursor.Current = Cursors.Default;
                }

                /// <summary>
                /// Reloads the tree but keeps the user's current checkboxes by serializing the old
                /// table and applying it as a rights string.
                /// </summary>
                private void toolStripButtonRefresh_Click(object sender, EventArgs e)
                {
                    // Create copy of the user regester
                    DataTable dt = GetReconGroupTreeDataTable();

                    // Refresh tree view (filter will be reset with this command)
                    RefreshTreeView(true, _activateHistoryFilter, _replicateFromMainTree, _enableCountOpenTrans);
                    // dt still refers to the table that was loaded before the refresh, since
                    // RefreshTreeView assigned a new one to dtTreeView; that earlier table is
                    // written out with its schema as XML.
                    StringWriter stringWriter = new StringWriter();
                    dt.WriteXml(stringWriter, XmlWriteMode.WriteSchema);

                    string rights = stringWriter.ToString();

                    // Add user rights
                    // First uncheck all nodes
                    // Loop all user rights
                    AddUserCheckedUserRights(rights);
                    // Turns the tree and toolbar back on after the rights string has been applied.
                    EnableTreeView(true);
                }

                /// <summary>
                /// Only level-1 nodes are searched. Every such row has a non-null ReconGroupID
                /// because only those rows receive a Parent value, so the conversion has a value to
                /// work on.
                /// </summary>
                public void SelectReconGroup(int reconGroupID)
                {
                    foreach (TreeListNode node in treeList.Nodes)
                    {
                        foreach (TreeListNode subNode in node.Nodes)
                        {
                            object keyField = ((DataRowView)treeList.GetRow(subNode.Id))["ReconGroupID"];
                            if (reconGroupID == Convert.ToInt32(keyField))
                            {
                                // Enable OptionsSelection so it gets highlighted
                                treeList.OptionsSelection.EnableAppearanceFocusedRow = true;

                                // Turning on the focused-row appearance first makes the newly
                                // focused group show as highlighted.
                                treeList.FocusedNode = subNode;
                                // Scrolls up ten rows so the match sits below the top edge instead
                                // of on it.
                                treeList.TopVisibleNodeIndex -= 10;
                                // Leaves only the inner loop; the remaining entities are still
                                // scanned.
                                break;
                            }
                        }
                    }
                }

                /// <summary>
                /// Hands out the live control, so callers can change its state directly.
                /// </summary>
                public TreeList GetReconGroupTree()
                {
                    return treeList;
                }

                /// <summary>
                /// Returns the same table instance the tree is bound to, not a copy.
                /// </summary>
                public DataTable GetReconGroupTreeDataTable()
                {
                    return dtTreeView;
                }

                public void EnableTreeView(bool enable)
                {
                    // Enable drives the painter flag, the tree and the toolbar together.
                    treeList.UseDisabledStatePainter = enable;
                    treeList.Enabled = enable;
                    toolStrip.Enabled = enable;
                }

                /// <summary>
                /// Locks the checkboxes and disables the toolbar; the refresh repaints so
                /// treeList_CustomDrawNodeCheckBox can draw them disabled.
                /// </summary>
                public void ReadOnly(bool enable)
                {
                    toolStrip.Enabled = !enable;
                    _readOnly = enable;
                    treeList.Refresh();
                }

                /// <summary>
                /// RefreshDataSource runs the row filter again, so treeList_CustomRowFilter hides
                /// or restores group rows at once.
                /// </summary>
                public void HideReconGroupSelection(bool hide)
                {
                    _hideReconGroupSelection = hide;
                    toolStripButtonReconGroupName.Visible = !hide;

                    treeList.RefreshDataSource();
                }

                public void FocusTreeList()
                {
                    treeList.Focus();
                }

                /// <summary>
                /// Check shows a checkbox on every node, while Default removes them from view.
                /// </summary>
                public void EnableCheckSelection(bool enable)
                {
                    if (enable)
                    {
                        // Enable buttons
                        treeList.OptionsView.CheckBoxStyle = DefaultNodeCheckBoxStyle.Check;
                    }
                    else
                    {
                        // Disable buttons
                        treeList.OptionsView.CheckBoxStyle = DefaultNodeCheckBoxStyle.Default;
                    }
                }

                /// <summary>
                /// Collects each group node whose state is fully Checked; Indeterminate nodes and
                /// entity nodes are left out. For example, entity 3 with checked groups 10 and 12
                /// yields the pairs (3,10) and (3,12).
                /// </summary>
                public List<CReconGroupTreeList.ReconGroupSelections> GetReconGroupSelections()
                {
                    List<CReconGroupTreeList.ReconGroupSelections> reconGroupSelections = new List<CReconGroupTreeList.ReconGroupSelections>();

                    foreach (TreeListNode entityNode in treeList.Nodes)
                    {
                        foreach (TreeListNode reconGroupNode in entityNode.Nodes)
                        {
                            // Get row cell value
                            DataRowView dataRowView = (DataRowView)treeList.GetRow(reconGroupNode.Id);

                            // Add all check recon group and set them to user
                            if (reconGroupNode.CheckState == CheckState.Checked && dataRowView["ReconGroupID"] != DBNull.Value)
                            {
                                reconGroupSelections.Add(new CReconGroupTreeList.ReconGroupSelections()
                                {
                                    EntityID = Convert.ToInt32(dataRowView["EntityID"]),
                                    ReconGroupID = Convert.ToInt32(dataRowView["ReconGroupID"])
                                });
                            }
                        }
                    }

                    return reconGroupSelections;
                }

                /// <summary>
                /// Replaces every check in the tree with those taken from a rights string;
                /// BeginUpdate and EndUpdate hold off repainting until all nodes are set.
                /// </summary>
                public void AddUserCheckedUserRights(string rights)
                {
                    treeList.BeginUpdate();

                    // First, uncheck all entities and recon groups
                    UncheckTreeView();

                    // Second, check user recon groups
                    List<int> _reconGroupIDs = CManageUsersHandler.GetSelectedReconGroupIDs(rights);
                    foreach (TreeListNode node in treeList.Nodes)
                    {
                        foreach (TreeListNode subNode in node.Nodes)
                        {
                            // Uncheck all recon groups
                            subNode.Checked = false;
                        }
                    }

                    // Select recon groups bassed on user right
                    foreach (int reconGroupID in _reconGroupIDs)
                    {
                        // Loop entities
                        foreach (TreeListNode entityNode in treeList.Nodes)
                        {
                            // Check if entitiy is selected
                            bool selectedEntity = false;

                            // Get row cell value
                            DataRowView dataRowView2 = (DataRowView)treeList.GetRow(entityNode.Id);

                            foreach (TreeListNode reconGroupNode in entityNode.Nodes)
                            {
                                // Get row cell value
                                DataRowView dataRowView = (DataRowView)treeList.GetRow(reconGroupNode.Id);

                                if (Convert.ToInt32(dataRowView["ReconGroupID"]) == reconGroupID)
                                {
                                    entityNode.Checked = true;
                                    reconGroupNode.Checked = true;
                                    selectedEntity = true;
                                    break;
                                }
                            }

                            // Stops scanning entities once the ID is placed, so each ID checks at
                            // most one group.
                            if (selectedEntity) break;
                        }
                    }

                    treeList.EndUpdate();

                    // Ends by leaving read-only mode, which enables the toolbar and lets the user
                    // edit the checks.
                    ReadOnly(false);
                }

                /// <summary>
                /// Like AddUserCheckedUserRights, but the string is read as entity IDs, and only
                /// root nodes whose EntityID is in that list are checked; every group node stays
                /// unchecked.
                /// </summary>
                public void SetupEntityAdminCheckedRights(string rights)
                {
                    treeList.BeginUpdate();

                    // First, uncheck all entities and recon groups
                    UncheckTreeView();

                    // Second, check user entities
                    List<int> _entityIDs = CManageUsersHandler.GetSelectedEntityIDs(rights);
                    foreach (TreeListNode node in treeList.Nodes)
                    {
                        foreach (TreeListNode subNode in node.Nodes)
                        {
                            // Uncheck all recon groups
                            subNode.Checked = false;
                        }
                    }

                    // Select entities based on user right
                    foreach (TreeListNode entityNode in treeList.Nodes)
                    {
                        // Get row cell value
                        DataRowView dataRowView2 = (DataRowView)treeList.GetRow(entityNode.Id);

                        if (_entityIDs.Contains(Convert.ToInt32(dataRowView2["EntityID"])))
                        {
                            entityNode.Checked = true;
                        }
                    }

                    treeList.EndUpdate();

                    ReadOnly(false);
                }

                /// <summary>
                /// Clears both levels by setting Checked on each node directly.
                /// </summary>
                private void UncheckTreeView()
                {
                    foreach (TreeListNode node in treeList.Nodes)
                    {
                        // Uncheck entity
                        node.Checked = false;

                        foreach (TreeListNode subNode in node.Nodes)
                        {
                            // Uncheck all recon groups
                            subNode.Checked = false;
                        }
                    }
                }

                /// <summary>
                /// The three columns are added only when KeyField is missing, so running this again
                /// on the same table reuses them.
                /// </summary>
                private void SetupTreeListDataTable()
                {
                    if (!dtTreeView.Columns.Contains("KeyField"))
                    {
                        dtTreeView.Columns.Add("KeyField", typeof(String));
                        dtTreeView.Columns.Add("Parent", typeof(String));
                        dtTreeView.Columns.Add("Title", typeof(string));
                    }

                    // Key values keep ID clashes apart across levels. For example, entity 5 gets
                    // key "5" and no parent, making it a root, while its group 12 gets key "5:12"
                    // and parent "5".
                    foreach (DataRow dr in dtTreeView.Rows)
                    {
                        if (dr["ReconGroupID"] != DBNull.Value)
                        {
                            dr["Parent"] = dr["EntityID"].ToString();
                            dr["KeyField"] = dr["EntityID"].ToString() + ":" + dr["ReconGroupID"].ToString();

                            // With counting on and a Rows value present, a group titled "Payments"
                            // with 3 rows shows "Payments (3)"; otherwise only the group name
                            // shows.
                            if (dr["Rows"] != DBNull.Value && _enableCountOpenTrans)
                            {
                                dr["Title"] = string.Format("{0} ({1})", dr["ReconGroupName"].ToString(), dr["Rows"].ToString());
                            }
                            else
                            {
                                dr["Title"] = dr["ReconGroupName"];
                            }
                        }
                        else
                        {
                            dr["Title"] = dr["EntityName"];
                            dr["KeyField"] = dr["EntityID"].ToString();
                        }
                    }
                }

                /// <summary>
                /// Binds the table and rebuilds the checked, expanded and focused state from the
                /// row flags IsChecked, IsHidden, IsSelected and IsExpanded.
                /// </summary>
                private void SetupTreeListTreeTable(bool selectedReconGroup, bool checkLastSelectedReconGroup)
                {
                    //Sets the treelist's skin.
                    this.treeList.LookAndFeel.SetSkinStyle(AppSetting.DefaultDevExpressSkinStyle);

                    // Border Style
                    treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    // Empty space and odd rows end up light grey, and even rows white.
                    treeList.Appearance.OddRow.BackColor = Color.White;
                    treeList.Appearance.Empty.BackColor = Color.FromArgb(245, 245, 245);
                    treeList.Appearance.OddRow.BackColor = Color.FromArgb(245, 245, 245);
                    treeList.Appearance.EvenRow.BackColor = Color.White;
                    treeList.Appearance.FilterPanel.ForeColor = Color.Black;

                    treeList.OptionsFilter.ExpandNodesOnFiltering = false;

                    // Without the history filter, any filter that is already active is turned off.
                    if (!_activateHistoryFilter)
                    {
                        treeList.ActiveFilterEnabled = false;
                    }

                    treeList.OptionsView.ShowFilterPanelMode = DevExpress.XtraTreeList.ShowFilterPanelMode.Default;

                    // Save focused row selection
                    string focusedKey = "";
                    // The focused node's key is saved before rebinding, so the same row can be
                    // focused again after DataSource rebuilds the nodes; on a first load nothing
                    // is focused and the IsSelected flag decides instead.
                    bool _focused = false;

                    if (treeList.FocusedNode != null)
                    {
                        focusedKey = treeList.GetFocusedDataRow()["KeyField"].ToString();
                        _focused = true;
                    }

                    treeList.DataSource = dtTreeView;
                    treeList.ParentFieldName = "Parent";
                    treeList.KeyFieldName = "KeyField";

                    // Hide grid columns
                    treeList.OptionsView.ShowColumns = false;
                    treeList.Columns["IsHidden"].Visible = false;
                    // Nodes are expanded before the loop so every child can be walked and read.
                    treeList.ExpandAll();

                    treeList.Invalidate();

                    foreach (TreeListNode entityNode in treeList.Nodes)
                    {
                        entityNode.ImageIndex = 0;

                        // Get row cell value
                        DataRowView dataRowView2 = (DataRowView)treeList.GetRow(entityNode.Id);

                        // Entity checked state
                        bool checkedEntity = false;

                        // Entity expanded state
                        bool expandedEntity = false;

                        // Entities with no groups keep their bound check state and expansion.
                        if (entityNode.HasChildren)
                        {
                            checkedEntity = false;

                            // Init as true to check if all recon groups are hidden
                            expandedEntity = true;

                            foreach (TreeListNode reconGroupNode in entityNode.Nodes)
                            {
                                // Get row cell value
                                reconGroupNode.ImageIndex = 1;
                                DataRowView dataRowView = (DataRowView)treeList.GetRow(reconGroupNode.Id);

                                // Focused row.
                                if (!_focused && Convert.ToBoolean(dataRowView["IsSelected"]))
                                {
                                    focusedKey = dataRowView["KeyField"].ToString();
                                    _focused = true;
                                }

                                // If recon group is not hidden, set entity expandedEntity to false
                                if (!Convert.ToBoolean(dataRowView["IsHidden"]))
                                {
                                    expandedEntity = false;
                                }

                                // Check node if it is checked and not hidden.
                                if (Convert.ToBoolean(dataRowView["IsChecked"]) && !Convert.ToBoolean(dataRowView["IsHidden"]))
                                {
                                    checkedEntity = true;
                                }
                            }

                            if (entityNode != null)
                            {
                                entityNode.Checked = checkedEntity;
                                entityNode.Expanded = expandedEntity;
                            }
                        }
                    }

                    // If no reconciliation group is selected or reconciliation group selection is not used.
                    if (!_focused || !selectedReconGroup)
                        if (treeList.Nodes.Count > 0)
                        {
                            // Select the first node
                            treeList.FocusedNode = treeList.Nodes[0];
                            treeList.OptionsSelection.EnableAppearanceFocusedRow = false;
                        }

                    // Collapse nodes
                    treeList.CollapseAll();

                    treeList.NodesIterator.DoOperation(node =>
                    {
                        DataRowView dataRowView = (DataRowView)treeList.GetRow(node.Id);

                        // Expand nodes
                        if (Convert.ToBoolean(dataRowView["IsExpanded"]) && node.ParentNode != null) node.ParentNode.Expand();

                        // Set focused row
                        if (dataRowView["KeyField"].ToString() == focusedKey)
                            treeList.FocusedNode = node;
                    });

                    // Only a focused group, not an entity, is scrolled into view, selected and, if
                    // requested, checked.
                    if (treeList.FocusedNode != null && (treeList.FocusedNode.Level != 0) && selectedReconGroup)
                    {
                        // Enabled focused row selection prevents the scrolling to jump to the top
                        treeList.MakeNodeVisible(treeList.FocusedNode);
                        treeList.MakeNodeVisible(treeList.FocusedNode);
                        treeList.SelectNode(treeList.FocusedNode);
                        // Scrolls up ten rows so the focused group sits below the top edge.
                        treeList.TopVisibleNodeIndex -= 10;

                        // Check selection
                        if (checkLastSelectedReconGroup) treeList.FocusedNode.CheckState = CheckState.Checked;
                    }
                }

                /// <summary>
                /// EntityName is not a visible column, so this button opens its filter popup; the
                /// tree takes focus first.
                /// </summary>
                private void toolStripButtonEntityName_Click(object sender, EventArgs e)
                {
                    treeList.Focus();
                    treeList.ShowFilterPopup(columnEntityName);
                }

                /// <summary>
                /// Same as the entity button, but filters on the group name column.
                /// </summary>
                private void toolStripButtonReconGroupName_Click(object sender, EventArgs e)
                {
                    treeList.Focus();
                    treeList.ShowFilterPopup(columnReconGroupName);
                }

                /// <summary>
                /// Shows a filled filter icon on a button while the active, enabled filter string
                /// names its field, and the empty icon otherwise.
                /// </summary>
                private void treeList_ColumnFilterChanged(object sender, EventArgs e)
                {
                    if (treeList.ActiveFilterString.Contains("EntityName") && treeList.ActiveFilterEnabled) toolStripButtonEntityName.Image = imageList.Images[1];
                    else toolStripButtonEntityName.Image = imageList.Images[0];

                    if (treeList.ActiveFilterString.Contains("ReconGroupName") && treeList.ActiveFilterEnabled) toolStripButtonReconGroupName.Image = imageList.Images[1];
                    else toolStripButtonReconGroupName.Image = imageList.Images[0];

                    // Fix so the scrolling doesn't jump to the top
                    treeList.MakeNodeVisible(treeList.FocusedNode);
                    treeList.TopVisibleNodeIndex -= 10;

                    // Filtering can show or hide the vertical scrollbar, so the title width is
                    // worked out again.
                    TreeCalculateColumnWidth();
                }

                /// <summary>
                /// Keeps the two levels consistent after the user clicks a checkbox.
                /// </summary>
                protected void treeList_AfterCheckNode(object sender, NodeEventArgs e)
                {
                    TreeList tree = sender as TreeList;

                    // Fix so when parent is unchecked the checked will change to checked from indeterminate not checked
                    if (e.Node != null && e.Node.CheckState == CheckState.Indeterminate) e.Node.CheckState = CheckState.Checked;

                    // Reset the entity's check state when the node's check state is changed
                    // Check child reocn group
                    if (e.Node.HasChildren)
                    {
                        // Check all child nodes
                        tree.NodesIterator.DoLocalOperation(node =>
                        {
                            if (node.Visible)
                            {
                                node.Checked = e.Node.Checked;
                            }
                        }, e.Node.Nodes);
                    }
                    // Check parent entity
                    else if (e.Node.ParentNode != null)
                    {
                        // A group click checks its entity when any sibling is checked and unchecks
                        // it otherwise; the scroll position is saved and put back so the view does
                        // not jump.
                        tree.BeginUpdate();
                        int topIndex = tree.TopVisibleNodeIndex;
                        bool _checked = false;
                        foreach (TreeListNode node in e.Node.ParentNode.Nodes)
                        {
                            if (node.Checked)
                            {
                                _checked = true;
                                break;
                            }
                        }

                        e.Node.ParentNode.Checked = _checked;

                        tree.TopVisibleNodeIndex = topIndex;
                        tree.EndUpdate();
                    }
                }

                /// <summary>
                /// Runs on every cell paint: unselected groups get image 1, while entities and the
                /// selected group get image 0 from imageListTree.
                /// </summary>
                private void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
                {
                    // Change imagelist depending on node level
                    if (e.Node.Level == 1 && !e.Node.Selected)
                    {
                        e.Node.ImageIndex = 1;
                    }
                    else
                    {
                        e.Node.ImageIndex = 0;
                    }
                }

                /// <summary>
                /// Entities are drawn bold and groups regular, both built from the standard
                /// application font.
                /// </summary>
                private void treeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
                {
                    // If entity, set bold
                    if (e.Node.Level == 0)
                    {
                        e.Appearance.Font = new Font(AppSetting.fontStandard, FontStyle.Bold);
                    }
                    else
                    {
                        e.Appearance.Font = new Font(AppSetting.fontStandard, FontStyle.Regular);
                    }
                }


                /// <summary>
                /// Sizes the Title column to fill the client width minus any vertical scrollbar.
                /// For example, a client width of 300 with a 17-pixel scrollbar gives 284, and
                /// rounding 283.1 gives a width of 283.
                /// </summary>
                public void TreeCalculateColumnWidth()
                {
                    int scrollbarWidth = 0;

                    // Get the 'scrollInfo' private variable
                    ScrollInfo scrollInfo = typeof(TreeList).GetField("scrollInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(treeList) as ScrollInfo;

                    if (scrollInfo != null && scrollInfo.VScrollVisible)
                    {
                        scrollbarWidth = scrollInfo.VScroll.Width;
                    }

                    int width = treeList.ClientRectangle.Width - scrollbarWidth + 1;
                    Title.Width = Convert.ToInt32(Math.Round(width - 0.9));
                }

                /// <summary>
                /// Size changes and expanding nodes can both change whether the scrollbar shows, so
                /// the width is recalculated.
                /// </summary>
                private void treeList_SizeChanged(object sender, EventArgs e)
                {
                    TreeCalculateColumnWidth();
                }

                private void treeList_AfterExpand(object sender, NodeEventArgs e)
                {
                    TreeCalculateColumnWidth();
                }

                /// <summary>
                /// The first left click after the highlight was switched off turns it back on and
                /// scrolls the focused node into view; the event is then passed on to subscribers.
                /// </summary>
                private void treeList_MouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left && !treeList.OptionsSelection.EnableAppearanceFocusedRow && treeList.FocusedNode != null)
                    {
                        // Activate focused row and scroll to the correct position
                        treeList.OptionsSelection.EnableAppearanceFocusedRow = true;
                        treeList.MakeNodeVisible(treeList.FocusedNode);
                        treeList.TopVisibleNodeIndex -= 10;
                        treeList.MakeNodeVisible(treeList.FocusedNode);
                        treeList.SelectNode(treeList.FocusedNode);
                    }

                    if (TreeListMouseDown != null)
                    {
                        TreeListMouseDown(sender, e);
                    }
                }

                /// <summary>
                /// Saves the layout as XML text. The first save adds a record and reads it back to
                /// learn its GridLayoutID, and later saves update that record.
                /// </summary>
                public void SaveLayout()
                {
                    // Get layout
                    Stream gridLayoutStream = new MemoryStream();
                    treeList.SaveLayoutToStream(gridLayoutStream);
                    gridLayoutStream.Seek(0, SeekOrigin.Begin);

                    string xmlString = new StreamReader(gridLayoutStream).ReadToEnd();

                    if (_gridLayout == null)
                    {
                        CGridSettingsHandler.AddGridLayout(AppSetting.intUserID, _gridType, xmlString, "Layout");
                        _gridLayout = CGridSettingsHandler.GetGridLayout(AppSetting.intUserID, _gridType);
                    }
                    else
                    {
                        CGridSettingsHandler.UpdateGridLayout(_gridLayout.GridLayoutID, xmlString);
                    }
                }

                /// <summary>
                /// With no stored layout for this user and grid type, the designer layout stays as
                /// it is.
                /// </summary>
                private void RestoreLayout()
                {
                    // Get grid layout and save it for later use
                    _gridLayout = CGridSettingsHandler.GetGridLayout(AppSetting.intUserID, _gridType);

                    // Check if we got a grid layout
                    if (_gridLayout == null)
                    {
                        return;
                    }

                    // The stored XML is fed back as UTF-8 bytes to the tree's restore routine.
                    MemoryStream gridLayoutStream = new MemoryStream(Encoding.UTF8.GetBytes(_gridLayout.XML));
                    treeList.RestoreLayoutFromStream(gridLayoutStream);
                }

                /// <summary>
                /// Checks every node on both levels whose Visible is true; filtered-out nodes keep
                /// their state.
                /// </summary>
                private void toolStripButtonCheckAll_Click(object sender, EventArgs e)
                {
                    treeList.NodesIterator.DoOperation(node =>
                    {
                        if (node.Visible)
                        {
                            node.Checked = true;
                        }
                    });
                }

                /// <summary>
                /// Unchecks visible nodes on both levels, mirroring the Check All button.
                /// </summary>
                private void toolStripButtonUncheckAll_Click(object sender, EventArgs e)
                {
                    treeList.NodesIterator.DoOperation(node =>
                    {
                        if (node.Visible)
                        {
                            node.Checked = false;
                        }
                    });
                }

                /// <summary>
                /// Toggles between expanding and collapsing everything, and resizes the title
                /// column because the scrollbar may appear or disappear.
                /// </summary>
                private void toolStripButtonMinimizeMaximize_Click(object sender, EventArgs e)
                {
                    // Expand / Collapse Tree
                    if (_expand)
                    {
                        treeList.ExpandAll();
                        TreeCalculateColumnWidth();
                    }
                    else
                    {
                        treeList.CollapseAll();
                        TreeCalculateColumnWidth();
                    }

                    _expand = !_expand;
                }

                /// <summary>
                /// Counts checked nodes on either level, so one checked entity with no checked
                /// group still returns true.
                /// </summary>
                public bool IsTreeListChecked()
                {
                    // if any nodes are checked, return true
                    if (treeList.GetAllCheckedNodes().Count() > 0)
                    {
                        return true;
                    }

                    // if we don't have nodes selected, return false
                    return false;
                }

                /// <summary>
                /// Forwards the tree's event only when someone has subscribed; the same pattern is
                /// used by the focus and click forwarders below.
                /// </summary>
                private void treeList_NodeChanged(object sender, NodeChangedEventArgs e)
                {
                    if (TreeListNodeChanged != null)
                    {
                        TreeListNodeChanged(sender, e);
                    }
                }

                private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
                {
                    if (TreeListFocusedNodeChanged != null)
                    {
                        TreeListFocusedNodeChanged(sender, e);
                    }
                }

                private void treeList_MouseClick(object sender, MouseEventArgs e)
                {
                    if (TreeListMouseClick != null)
                    {
                        TreeListMouseClick(sender, e);
                    }
                }

                /// <summary>
                /// Refuses every checkbox change while in read-only mode.
                /// </summary>
                private void treeList_BeforeCheckNode(object sender, CheckNodeEventArgs e)
                {
                    e.CanCheck = !_readOnly;
                }

                private void treeList_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
                {
                    // Draws checkboxes greyed out in read-only mode, matching the refusal above.
                    if (_readOnly) e.ObjectArgs.State = ObjectState.Disabled;
                }

                /// <summary>
                /// Hides each group row while group selection is hidden and leaves entity rows to
                /// the normal filter.
                /// </summary>
                private void treeList_CustomRowFilter(object sender, CustomRowFilterEventArgs e)
                {
                    if (e.Node.Level == 1 && _hideReconGroupSelection)
                    {
                        e.Handled = true;
                        e.Visible = false;
                    }
                }

                /// <summary>
                /// Disposes the designer container that owns the image lists.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    if (disposing && components != null)
                    {
                        components.Dispose();
                    }
                    base.Dispose(disposing);
                }

                /// <summary>
                /// Builds the toolbar above a fixed splitter and the tree below it.
                /// CheckBoxFieldName binds every checkbox to the IsChecked column, which
                /// SetupTreeListTreeTable reads, and the tree's events are wired to the handlers
                /// above.
                /// </summary>
                private void InitializeComponent()
                {
                    this.components = new System.ComponentModel.Container();
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReconGroupTreeList));
                    this.split1 = new System.Windows.Forms.SplitContainer();
                    this.toolStrip = new System.Windows.Forms.ToolStrip();
                    this.toolStripButtonEntityName = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButtonReconGroupName = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButtonMinimizeMaximize = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButtonUncheckAll = new System.Windows.Forms.ToolStripButton();
                    this.toolStripButtonCheckAll = new System.Windows.Forms.ToolStripButton();
                    this.treeList = new DevExpress.XtraTreeList.TreeList();
                    this.columnEntityName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                    this.columnReconGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                    this.Title = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                    this.IsHidden = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                    this.columnReconGroupID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                    this.imageListTree = new System.Windows.Forms.ImageList(this.components);
                    this.imageList = new System.Windows.Forms.ImageList(this.components);
                    ((System.ComponentModel.ISupportInitialize)(this.split1)).BeginInit();
                    this.split1.Panel1.SuspendLayout();
                    this.split1.Panel2.SuspendLayout();
                    this.split1.SuspendLayout();
                    this.toolStrip.SuspendLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
                    this.SuspendLayout();
                    // 
                    // split1
                    // 
                    this.split1.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.split1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
                    this.split1.IsSplitterFixed = true;
                    this.split1.Location = new System.Drawing.Point(0, 0);
                    this.split1.Margin = new System.Windows.Forms.Padding(2);
                    this.split1.Name = "split1";
                    this.split1.Orientation = System.Windows.Forms.Orientation.Horizontal;
                    this.split1.Panel1.Controls.Add(this.toolStrip);
                    this.split1.Panel2.Controls.Add(this.treeList);
                    this.split1.Size = new System.Drawing.Size(689, 728);
                    this.split1.SplitterDistance = 27;
                    this.split1.SplitterWidth = 3;
                    this.split1.TabIndex = 0;
                    // 
                    // toolStrip
                    // 
                    this.toolStrip.BackColor = System.Drawing.SystemColors.Control;
                    this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
                    this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.toolStripButtonEntityName,
                        this.toolStripButtonReconGroupName,
                        this.toolStripButtonRefresh,
                        this.toolStripButtonMinimizeMaximize,
                        this.toolStripButtonUncheckAll,
                        this.toolStripButtonCheckAll});
                    this.toolStrip.Location = new System.Drawing.Point(0, 0);
                    this.toolStrip.Name = "toolStrip";
                    this.toolStrip.Size = new System.Drawing.Size(689, 25);
                    this.toolStrip.TabIndex = 0;
                    this.toolStrip.Text = "toolStrip1";
                    // 
                    // toolStripButtonEntityName
                    // 
                    this.toolStripButtonEntityName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEntityName.Image")));
                    this.toolStripButtonEntityName.ImageTransparentColor = System.Drawing.Color.Magenta;
                    this.toolStripButtonEntityName.Name = "toolStripButtonEntityName";
                    this.toolStripButtonEntityName.Size = new System.Drawing.Size(57, 22);
                    this.toolStripButtonEntityName.Text = "Entity";
                    this.toolStripButtonEntityName.Click += new System.EventHandler(this.toolStripButtonEntityName_Click);
                    // 
                    // toolStripButtonReconGroupName
                    // 
                    this.toolStripButtonReconGroupName.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReconGroupName.Image")));
                    this.toolStripButtonReconGroupName.ImageTransparentColor = System.Drawing.Color.Magenta;
                    this.toolStripButtonReconGroupName.Name = "toolStripButtonReconGroupName";
                    this.toolStripButtonReconGroupName.Size = new System.Drawing.Size(138, 22);
                    this.toolStripButtonReconGroupName.Text = "Reconciliation Group";
                    this.toolStripButtonReconGroupName.Click += new System.EventHandler(this.toolStripButtonReconGroupName_Click);
                    // 
                    // toolStripButtonRefresh
                    // 
                    this.toolStripButtonRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
                    this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                    this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRefresh.Image")));
                    this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
                    this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
                    this.toolStripButtonRefresh.Size = new System.Drawing.Size(23, 22);
                    this.toolStripButtonRefresh.Text = "Refresh";
                    this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
                    // 
                    // toolStripButtonMinimizeMaximize
                    // 
                    this.toolStripButtonMinimizeMaximize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
                    this.toolStripButtonMinimizeMaximize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                    this.toolStripButtonMinimizeMaximize.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonMinimizeMaximize.Image")));
                    this.toolStripButtonMinimizeMaximize.ImageTransparentColor = System.Drawing.Color.Magenta;
                    this.toolStripButtonMinimizeMaximize.Name = "toolStripButtonMinimizeMaximize";
                    this.toolStripButtonMinimizeMaximize.Size = new System.Drawing.Size(23, 22);
                    this.toolStripButtonMinimizeMaximize.Text = "Minimize/Maximize";
                    this.toolStripButtonMinimizeMaximize.Click += new System.EventHandler(this.toolStripButtonMinimizeMaximize_Click);
                    // 
                    // toolStripButtonUncheckAll
                    // 
                    this.toolStripButtonUncheckAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
                    this.toolStripButtonUncheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                    this.toolStripButtonUncheckAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonUncheckAll.Image")));
                    this.toolStripButtonUncheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
                    this.toolStripButtonUncheckAll.Margin = new System.Windows.Forms.Padding(0, 1, 1, 2);
                    this.toolStripButtonUncheckAll.Name = "toolStripButtonUncheckAll";
                    this.toolStripButtonUncheckAll.Size = new System.Drawing.Size(23, 22);
                    this.toolStripButtonUncheckAll.Text = "Uncheck All";
                    this.toolStripButtonUncheckAll.Click += new System.EventHandler(this.toolStripButtonUncheckAll_Click);
                    // 
                    // toolStripButtonCheckAll
                    // 
                    this.toolStripButtonCheckAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
                    this.toolStripButtonCheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                    this.toolStripButtonCheckAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCheckAll.Image")));
                    this.toolStripButtonCheckAll.ImageTransparentColor = System.Drawing.Color.Magenta;
                    this.toolStripButtonCheckAll.Margin = new System.Windows.Forms.Padding(0, 1, 1, 2);
                    this.toolStripButtonCheckAll.Name = "toolStripButtonCheckAll";
                    this.toolStripButtonCheckAll.Size = new System.Drawing.Size(23, 22);
                    this.toolStripButtonCheckAll.Text = "Check All";
                    this.toolStripButtonCheckAll.Click += new System.EventHandler(this.toolStripButtonCheckAll_Click);
                    // 
                    // treeList
                    // 
                    this.treeList.Appearance.Empty.BackColor = System.Drawing.Color.White;
                    this.treeList.Appearance.Empty.BackColor2 = System.Drawing.Color.White;
                    this.treeList.Appearance.Empty.Options.UseBackColor = true;
                    this.treeList.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(247, 251, 255);
                    this.treeList.Appearance.EvenRow.BorderColor = System.Drawing.Color.FromArgb(247, 251, 255);
                    this.treeList.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.EvenRow.Options.UseBackColor = true;
                    this.treeList.Appearance.EvenRow.Options.UseBorderColor = true;
                    this.treeList.Appearance.EvenRow.Options.UseForeColor = true;
                    this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.FocusedCell.Options.UseForeColor = true;
                    this.treeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(38, 109, 189);
                    this.treeList.Appearance.FocusedRow.BorderColor = System.Drawing.Color.FromArgb(59, 139, 206);
                    this.treeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
                    this.treeList.Appearance.FocusedRow.Options.UseBackColor = true;
                    this.treeList.Appearance.FocusedRow.Options.UseBorderColor = true;
                    this.treeList.Appearance.FocusedRow.Options.UseForeColor = true;
                    this.treeList.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
                    this.treeList.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(104, 184, 251);
                    this.treeList.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.FooterPanel.Options.UseBackColor = true;
                    this.treeList.Appearance.FooterPanel.Options.UseBorderColor = true;
                    this.treeList.Appearance.FooterPanel.Options.UseForeColor = true;
                    this.treeList.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
                    this.treeList.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(104, 184, 251);
                    this.treeList.Appearance.GroupButton.Options.UseBackColor = true;
                    this.treeList.Appearance.GroupButton.Options.UseBorderColor = true;
                    this.treeList.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(170, 216, 254);
                    this.treeList.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(170, 216, 254);
                    this.treeList.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.GroupFooter.Options.UseBackColor = true;
                    this.treeList.Appearance.GroupFooter.Options.UseBorderColor = true;
                    this.treeList.Appearance.GroupFooter.Options.UseForeColor = true;
                    this.treeList.Appearance.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(139, 201, 254);
                    this.treeList.Appearance.HeaderPanel.BorderColor = System.Drawing.Color.FromArgb(139, 201, 254);
                    this.treeList.Appearance.HeaderPanel.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.HeaderPanel.Options.UseBackColor = true;
                    this.treeList.Appearance.HeaderPanel.Options.UseBorderColor = true;
                    this.treeList.Appearance.HeaderPanel.Options.UseForeColor = true;
                    this.treeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(105, 170, 225);
                    this.treeList.Appearance.HideSelectionRow.BorderColor = System.Drawing.Color.FromArgb(83, 155, 215);
                    this.treeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(236, 246, 255);
                    this.treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
                    this.treeList.Appearance.HideSelectionRow.Options.UseBorderColor = true;
                    this.treeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
                    this.treeList.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
                    this.treeList.Appearance.HorzLine.Options.UseBackColor = true;
                    this.treeList.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(236, 246, 255);
                    this.treeList.Appearance.OddRow.BorderColor = System.Drawing.Color.FromArgb(236, 246, 255);
                    this.treeList.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.OddRow.Options.UseBackColor = true;
                    this.treeList.Appearance.OddRow.Options.UseBorderColor = true;
                    this.treeList.Appearance.OddRow.Options.UseForeColor = true;
                    this.treeList.Appearance.Preview.Font = new System.Drawing.Font("Verdana", 7.5F);
                    this.treeList.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(83, 155, 215);
                    this.treeList.Appearance.Preview.Options.UseFont = true;
                    this.treeList.Appearance.Preview.Options.UseForeColor = true;
                    this.treeList.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(247, 251, 255);
                    this.treeList.Appearance.Row.ForeColor = System.Drawing.Color.Black;
                    this.treeList.Appearance.Row.Options.UseBackColor = true;
                    this.treeList.Appearance.Row.Options.UseForeColor = true;
                    this.treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(83, 155, 215);
                    this.treeList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
                    this.treeList.Appearance.SelectedRow.Options.UseBackColor = true;
                    this.treeList.Appearance.SelectedRow.Options.UseForeColor = true;
                    this.treeList.Appearance.TreeLine.BackColor = System.Drawing.Color.FromArgb(59, 133, 195);
                    this.treeList.Appearance.TreeLine.Options.UseBackColor = true;
                    this.treeList.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(104, 184, 251);
                    this.treeList.Appearance.VertLine.Options.UseBackColor = true;
                    this.treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    this.treeList.CheckBoxFieldName = "IsChecked";
                    this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                        this.columnEntityName,
                        this.columnReconGroupName,
                        this.Title,
                        this.IsHidden,
                        this.columnReconGroupID});
                    this.treeList.Cursor = System.Windows.Forms.Cursors.Default;
                    this.treeList.CustomizationFormBounds = new System.Drawing.Rectangle(1123, 473, 250, 200);
                    this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.treeList.EnableDynamicLoading = false;
                    this.treeList.FixedLineWidth = 1;
                    this.treeList.HorzScrollStep = 2;
                    this.treeList.ImageIndexFieldName = "";
                    this.treeList.Location = new System.Drawing.Point(0, 0);
                    this.treeList.MinWidth = 16;
                    this.treeList.Name = "treeList";
                    this.treeList.OptionsBehavior.PopulateServiceColumns = true;
                    this.treeList.OptionsFind.AllowFindPanel = false;
                    this.treeList.OptionsMenu.EnableColumnMenu = false;
                    this.treeList.OptionsMenu.EnableFooterMenu = false;
                    this.treeList.OptionsMenu.ShowExpandCollapseItems = false;
                    this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
                    this.treeList.OptionsView.AutoWidth = false;
                    this.treeList.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.All;
                    this.treeList.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
                    this.treeList.OptionsView.EnableAppearanceEvenRow = true;
                    this.treeList.OptionsView.EnableAppearanceOddRow = true;
                    this.treeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
                    this.treeList.OptionsView.ShowHorzLines = false;
                    this.treeList.OptionsView.ShowIndicator = false;
                    this.treeList.OptionsView.ShowPreview = true;
                    this.treeList.OptionsView.ShowVertLines = false;
                    this.treeList.SelectImageList = this.imageListTree;
                    this.treeList.Size = new System.Drawing.Size(689, 698);
                    this.treeList.TabIndex = 2;
                    this.treeList.TreeLevelWidth = 12;
                    this.treeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeList_NodeCellStyle);
                    this.treeList.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList_AfterExpand);
                    this.treeList.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.treeList_BeforeCheckNode);
                    this.treeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList_AfterCheckNode);
                    this.treeList.NodeChanged += new DevExpress.XtraTreeList.NodeChangedEventHandler(this.treeList_NodeChanged);
                    this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
                    this.treeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeList_CustomDrawNodeCell);
                    this.treeList.CustomDrawNodeCheckBox += new DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventHandler(this.treeList_CustomDrawNodeCheckBox);
                    this.treeList.CustomRowFilter += new DevExpress.XtraTreeList.CustomRowFilterEventHandler(this.treeList_CustomRowFilter);
                    this.treeList.ColumnFilterChanged += new System.EventHandler(this.treeList_ColumnFilterChanged);
                    this.treeList.SizeChanged += new System.EventHandler(this.treeList_SizeChanged);
                    this.treeList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseClick);
                    this.treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseDown);
                    // 
                    // columnEntityName
                    // 
                    this.columnEntityName.Caption = "EntityName";
                    this.columnEntityName.FieldName = "EntityName";
                    this.columnEntityName.MinWidth = 16;
                    this.columnEntityName.Name = "columnEntityName";
                    this.columnEntityName.Width = 50;
                    // 
                    // columnReconGroupName
                    // 
                    this.columnReconGroupName.Caption = "ReconGroupName";
                    this.columnReconGroupName.FieldName = "ReconGroupName";
                    this.columnReconGroupName.MinWidth = 16;
                    this.columnReconGroupName.Name = "columnReconGroupName";
                    this.columnReconGroupName.Width = 50;
                    // 
                    // Title
                    // 
                    this.Title.Caption = " ";
                    this.Title.FieldName = "Title";
                    this.Title.MinWidth = 16;
                    this.Title.Name = "Title";
                    this.Title.OptionsColumn.AllowEdit = false;
                    this.Title.OptionsColumn.AllowSort = false;
                    this.Title.OptionsFilter.AllowAutoFilter = false;
                    this.Title.OptionsFilter.AllowFilter = false;
                    this.Title.Visible = true;
                    this.Title.VisibleIndex = 1;
                    this.Title.Width = 200;
                    // 
                    // IsHidden
                    // 
                    this.IsHidden.AppearanceHeader.Options.UseImage = true;
                    this.IsHidden.Caption = " ";
                    this.IsHidden.FieldName = "IsHidden";
                    this.IsHidden.ImageOptions.ImageIndex = 1;
                    this.IsHidden.MinWidth = 16;
                    this.IsHidden.Name = "IsHidden";
                    this.IsHidden.OptionsColumn.AllowSort = false;
                    this.IsHidden.OptionsColumn.FixedWidth = true;
                    this.IsHidden.OptionsFilter.AllowAutoFilter = false;
                    this.IsHidden.OptionsFilter.AllowFilter = false;
                    this.IsHidden.Visible = true;
                    this.IsHidden.VisibleIndex = 0;
                    this.IsHidden.Width = 49;
                    // 
                    // columnReconGroupID
                    // 
                    this.columnReconGroupID.Caption = "ReconGroupID";
                    this.columnReconGroupID.FieldName = "ReconGroupID";
                    this.columnReconGroupID.Name = "columnReconGroupID";
                    this.columnReconGroupID.OptionsFilter.AllowAutoFilter = false;
                    this.columnReconGroupID.OptionsFilter.AllowFilter = false;
                    // 
                    // imageListTree
                    // 
                    this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
                    this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
                    this.imageListTree.Images.SetKeyName(0, "circle-16.png");
                    this.imageListTree.Images.SetKeyName(1, "Column.png");
                    this.imageListTree.Images.SetKeyName(2, "Entity.png");
                    // 
                    // imageList
                    // 
                    this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
                    this.imageList.TransparentColor = System.Drawing.Color.Transparent;
                    this.imageList.Images.SetKeyName(0, "empty-filter-16.png");
                    this.imageList.Images.SetKeyName(1, "filled-filter-16.png");
                    // 
                    // ReconGroupTreeList
                    // 
                    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                    this.Controls.Add(this.split1);
                    this.Margin = new System.Windows.Forms.Padding(2);
                    this.Name = "ReconGroupTreeList";
                    this.Size = new System.Drawing.Size(689, 728);
                    this.split1.Panel1.ResumeLayout(false);
                    this.split1.Panel1.PerformLayout();
                    this.split1.Panel2.ResumeLayout(false);
                    ((System.ComponentModel.ISupportInitialize)(this.split1)).EndInit();
                    this.split1.ResumeLayout(false);
                    this.toolStrip.ResumeLayout(false);
                    this.toolStrip.PerformLayout();
                    ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
                    this.ResumeLayout(false);
                }

                /// <summary>
                /// Toolbar renderer that keeps the system look but leaves out the border.
                /// </summary>
                public class MySR : ToolStripSystemRenderer
                {
                    public MySR()
                    {
                    }

                    /// <summary>
                    /// An empty override means no border is drawn.
                    /// </summary>
                    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
                    {
                    }
                }

                // Event delegates
                public delegate void TreeListNodeChangedHandler(object sender, NodeChangedEventArgs e);

                /// <summary>
                /// Signatures of the forwarded events match the tree's own handlers, so sender and
                /// arguments pass through unchanged.
                /// </summary>
                public delegate void TreeListFocusedNodeChangedHandler(object sender, FocusedNodeChangedEventArgs e);

                public delegate void TreeListMouseDownHandler(object sender, MouseEventArgs e);

                public delegate void TreeListMouseClickHandler(object sender, MouseEventArgs e);
            }
        }
    }
}
