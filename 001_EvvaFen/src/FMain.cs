/*
 * Builds the application's main window and routes the user between the recon groups and the other
 * screens. The constructor localises the menu, hides entries by profile permission, creates the
 * single grid-info panel and builds the tree. Double-clicking a group node opens its FOpenTrans or
 * brings the existing one to the front. Each FOpenTrans sits either in a page of tabControlTrans
 * or, after PopOutTab, in its own window listed in poppedOutTabs, and OpenTabs merges both places
 * so lookups, reloads and closing reach all of them. After the modal import, undo-import,
 * anonymization and column dialogs return, the tree is rebuilt or the open tabs reload or refresh
 * their columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.ManageProfiles;
using EvvaFen.GUI;
using EvvaFen.GUI.ManageReconRules;
using EvvaFen.GUI.ManageUsers;
using EvvaFen.GUI.ReconGroupSelector;

namespace EvvaFen
{
    /// <summary>
    /// The main window: the entities and their recon groups with each group's count of open
    /// transactions, one FOpenTrans tab per opened recon group (a tab can be popped out into its
    /// own window and back), the grid info of the tab in front, and the menu of the other screens.
    /// </summary>
    public class FMain : Form
    {
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem reconcileToolStripMenuItem;
        private ToolStripMenuItem reconRulesToolStripMenuItem;
        private ToolStripMenuItem standardReconRulesToolStripMenuItem;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem importTransToolStripMenuItem;
        private ToolStripMenuItem importedTransToolStripMenuItem;
        private ToolStripMenuItem administrationToolStripMenuItem;
        private ToolStripMenuItem usersToolStripMenuItem;
        private ToolStripMenuItem anonymizationToolStripMenuItem;
        private ToolStripMenuItem columnsSettingsToolStripMenuItem;
        private Panel panelLine;
        private SplitContainer splitMain;
        private SplitContainer splitTree;
        private TreeView treeViewAccounts;
        private TabControl tabControlTrans;
        private ContextMenuStrip contextMenuTab;
        private ToolStripMenuItem closeTabToolStripMenuItem;

        /// <summary>
        /// One row per entity, marked by a null ReconGroupID, followed by that entity's group rows;
        /// the rows are the tree nodes' Tags, and OpenReconGroup reads group names from here.
        /// </summary>
        private DataTable dtTree;
        /// <summary>
        /// The one grid-info panel, shown under the tree in splitTree.Panel2, which PopInTab hands
        /// to each form entering a tab.
        /// </summary>
        private FGridInfo fGridInfo;
        /// <summary>
        /// Forms currently in windows of their own; tabbed forms are found through the tab pages
        /// instead, so OpenTabs needs both.
        /// </summary>
        private readonly List<FOpenTrans> poppedOutTabs = new List<FOpenTrans>();

        public FMain()
        {
            // Must run first, since the steps below set properties on the designer's controls.
            InitializeComponent();
            SetupLang();
            SetupUserRights();
            // Created before any tab can open, because PopInTab passes it to every form it docks.
            fGridInfo = new FGridInfo(true, splitTree.Panel2);
            panelLine.BackColor = AppSetting.colorAppColor1;
            RefreshTreeView();
        }

        private void SetupLang()
        {
            this.Text = CLicense.ProductName + " - " + AppSetting.userCredentials.FullNameWithUserName;
            fileToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_fileToolStripMenuItem");
            exitToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_exitToolStripMenuItem");
            reconcileToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_reconcileToolStripMenuItem");
            reconRulesToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_reconRulesToolStripMenuItem");
            standardReconRulesToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_standardReconRulesToolStripMenuItem");
            importToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_importToolStripMenuItem");
            importTransToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_importTransToolStripMenuItem");
            importedTransToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_importedTransToolStripMenuItem");
            administrationToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_administrationToolStripMenuItem");
            usersToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_usersToolStripMenuItem");
            anonymizationToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_anonymizationToolStripMenuItem");
            columnsSettingsToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_columnsSettingsToolStripMenuItem");
            closeTabToolStripMenuItem.Text = AppSetting.resourceManager.GetString("FMain_closeTabToolStripMenuItem");
        }

        /// <summary>
        /// Each screen's entry follows the profile permission that governs it.
        /// </summary>
        private void SetupUserRights()
        {
            CManageProfiles.ProfilePermission permission = AppSetting.userCredentials.ProfilePermission;
            // Without a permission object, every entry keeps the Visible state the designer gave
            // it, which is shown.
            if (permission == null)
            {
                return;
            }

            reconRulesToolStripMenuItem.Visible = permission.HandleReconRules;
            standardReconRulesToolStripMenuItem.Visible = permission.HandleStandardReconRules;
            importTransToolStripMenuItem.Visible = permission.HandleUpdateBalance;
            importedTransToolStripMenuItem.Visible = permission.HandleUndoUpdateBalance;
            usersToolStripMenuItem.Visible = permission.HandleUsersSettings;
            // Anonymization has no permission of its own and follows the user-settings one.
            anonymizationToolStripMenuItem.Visible = permission.HandleUsersSettings;
            columnsSettingsToolStripMenuItem.Visible = permission.HandleEntitiesReconGroupsAccounts;
        }

        private IEnumerable<FOpenTrans> OpenTabs()
        {
            // Tabbed forms come first in page order, then the popped-out windows; callers that
            // close forms copy the result with ToList because closing changes both sources.
            return tabControlTrans.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<FOpenTrans>()).Concat(poppedOutTabs);
        }

        #region Tree

        /// <summary>
        /// Reloads the entities, recon groups and open counts the user may see, keeping each
        /// group's checked, selected and expanded state.
        /// </summary>
        public void RefreshTreeView()
        {
            // Skipped on the constructor's call, when no tree exists yet; otherwise the current
            // node states are stored before the table is replaced, so LoadTreeViewHistory can put
            // them back into the new rows.
            if (dtTree != null)
            {
                GetAccountTreeStatus();
            }

            dtTree = CReconGroupSelectorHandler.LoadEntitiesReconGroupsAndSumOpenTrans(true);
            CUser.LoadTreeViewHistory(AppSetting.intUserID, dtTree);

            // Suspends repainting while every node is cleared and re-added; EndUpdate below draws
            // the finished tree once.
            treeViewAccounts.BeginUpdate();
            treeViewAccounts.Nodes.Clear();
            TreeNode entityNode = null;
            foreach (DataRow row in dtTree.Rows)
            {
                // A row without a group starts a new entity node, and entityNode carries over so
                // the group rows after it attach to that entity; a group row before any entity row
                // would find entityNode null.
                if (row["ReconGroupID"] == DBNull.Value)
                {
                    entityNode = treeViewAccounts.Nodes.Add(row["EntityName"].ToString());
                    entityNode.Tag = row;
                    entityNode.NodeFont = AppSetting.fontStandardBold;
                    entityNode.BackColor = AppSetting.colorEntityBackColor;
                    entityNode.Checked = Convert.ToBoolean(row["IsChecked"]);
                    continue;
                }

                // The label adds the open count, e.g. name "Cash" with Rows 12 gives "Cash (12)".
                TreeNode groupNode = entityNode.Nodes.Add(row["ReconGroupName"] + " (" + row["Rows"] + ")");
                groupNode.Tag = row;
                groupNode.BackColor = AppSetting.colorReconGroupsBackColor;
                groupNode.Checked = Convert.ToBoolean(row["IsChecked"]);
                // Expansion is stored on the group rows, so any expanded group expands its parent
                // entity.
                if (Convert.ToBoolean(row["IsExpanded"]))
                {
                    entityNode.Expand();
                }

                // If several rows are marked selected, the last one processed stays selected.
                if (Convert.ToBoolean(row["IsSelected"]))
                {
                    treeViewAccounts.SelectedNode = groupNode;
                }
            }

            treeViewAccounts.EndUpdate();
        }

        /// <summary>
        /// Stores the tree's checked, selected and expanded state in the user's history.
        /// </summary>
        public void GetAccountTreeStatus()
        {
            // An empty table has no node states to store.
            if (dtTree != null && dtTree.Rows.Count > 0)
            {
                new CAppFunctions().GetTreeViewStateToDataTable(treeViewAccounts, dtTree);
            }
        }

        private void treeViewAccounts_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            DataRow row = e.Node.Tag as DataRow;
            // Entity nodes carry no ReconGroupID and open nothing.
            if (row != null && row["ReconGroupID"] != DBNull.Value)
            {
                OpenReconGroup(Convert.ToInt32(row["EntityID"]), Convert.ToInt32(row["ReconGroupID"]));
            }
        }

        #endregion

        #region Tabs

        /// <summary>
        /// Shows the recon group's open transactions: the tab or window already open for it, or a
        /// new tab.
        /// </summary>
        public FOpenTrans OpenReconGroup(int entityID, int reconGroupID)
        {
            // Matches on the group ID alone, whether the form is in a tab or in its own window.
            FOpenTrans openTrans = OpenTabs().FirstOrDefault(f => f.ReconGroupId == reconGroupID);
            if (openTrans != null)
            {
                // A tabbed form is shown by selecting its page, which raises SelectedIndexChanged;
                // a popped-out one is activated as a window.
                if (openTrans.Parent is TabPage page)
                {
                    tabControlTrans.SelectedTab = page;
                }
                else
                {
                    openTrans.Activate();
                }

                return openTrans;
            }

            // First throws InvalidOperationException if the group is not in the tree table, so the
            // tree must have been loaded with it.
            DataRow group = dtTree.Rows.Cast<DataRow>().First(r => r["ReconGroupID"] != DBNull.Value && Convert.ToInt32(r["ReconGroupID"]) == reconGroupID);
            openTrans = new FOpenTrans(this);
            // The tab gets its grid info (PopIn) before the set-up loads the transactions, whose
            // completion writes into it; the tab's label and the selected group follow the set-up.
            PopInTab(openTrans);
            openTrans.SetupOpenTrans(entityID, reconGroupID, group["EntityName"].ToString(), group["ReconGroupName"].ToString(), group["EntityNo"].ToString());
            openTrans.Parent.Text = openTrans.tabLabel;
            openTrans.BecameForemost();
            return openTrans;
        }

        /// <summary>Puts the form into a new tab of its own and brings the tab to the front.</summary>
        public void PopInTab(Form form)
        {
            // Any form other than an FOpenTrans makes this cast throw InvalidCastException.
            FOpenTrans openTrans = (FOpenTrans)form;
            // Removes a form returning from its own window; for a new form there is nothing to
            // remove.
            poppedOutTabs.Remove(openTrans);
            TabPage page = new TabPage(openTrans.tabLabel);
            openTrans.PopIn(fGridInfo);
            page.Controls.Add(openTrans);
            tabControlTrans.TabPages.Add(page);
            openTrans.Show();
            // After Show: the form's Load (on its first showing) hides the pop-out button.
            openTrans.CanPopout = true;
            tabControlTrans.SelectedTab = page;
            openTrans.BecameForemost();
        }

        /// <summary>Moves the tab's form into a window of its own.</summary>
        public void PopOutTab(Form form)
        {
            FOpenTrans openTrans = (FOpenTrans)form;
            TabPage page = openTrans.Parent as TabPage;
            page?.Controls.Remove(openTrans);
            if (page != null)
            {
                tabControlTrans.TabPages.Remove(page);
                // The form is taken off the page first, since disposing a control disposes its
                // child controls too and would take the form with it.
                page.Dispose();
            }

            openTrans.PopOut();
            poppedOutTabs.Add(openTrans);
            // Owned by the main window, so it stays above it and is minimised with it.
            openTrans.Show(this);
        }

        /// <summary>Forgets a form that is closing, whether in a tab or in its own window.</summary>
        public void RemovePopedOutTab(Form form)
        {
            // Nothing to remove for a form that lives in a tab.
            poppedOutTabs.Remove((FOpenTrans)form);
            if (form.Parent is TabPage page)
            {
                // Mono's TabControl throws when the page removed last holds the focus (it reads
                // the selected page that is gone), so the tree takes the focus first.
                treeViewAccounts.Focus();
                tabControlTrans.TabPages.Remove(page);
            }
        }

        public void ReloadAllOpenTabs()
        {
            foreach (FOpenTrans openTrans in OpenTabs().ToList())
            {
                // The selected tab and every popped-out window count as visible; only tabs behind
                // the selected one get true.
                bool inFront = openTrans.Parent == tabControlTrans.SelectedTab || openTrans.Parent == null;
                openTrans.ReloadTransactions(!inFront);
            }
        }

        /// <summary>Colours the line under the menu, which the tabs blink while they work.</summary>
        public void BlinkLine(Color color)
        {
            panelLine.BackColor = color;
        }

        private void tabControlTrans_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The null checks cover closing the last tab, when no page is selected, and a page
            // without an FOpenTrans.
            tabControlTrans.SelectedTab?.Controls.OfType<FOpenTrans>().FirstOrDefault()?.BecameForemost();
        }

        // "Close tab" is offered on the tab headers only: a right-click inside a page belongs to the page's own menus.
        private void tabControlTrans_MouseUp(object sender, MouseEventArgs e)
        {
            // The menu keeps the right-clicked tab, which a right-click does not select.
            contextMenuTab.Tag = tabControlTrans.TabPages.Cast<TabPage>().Where((page, i) => tabControlTrans.GetTabRect(i).Contains(e.Location)).FirstOrDefault();
            // The Tag is overwritten on every button's release, but only a right-click on a header
            // opens the menu.
            if (e.Button == MouseButtons.Right && contextMenuTab.Tag != null)
                contextMenuTab.Show(tabControlTrans, e.Location);
        }

        private void closeTabToolStripMenuItem_Click(object sender, EventArgs e)
        {
            (contextMenuTab.Tag as TabPage)?.Controls.OfType<FOpenTrans>().FirstOrDefault()?.Close();
        }

        private void FMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Tree state is stored before the forms close.
            GetAccountTreeStatus();
            // A snapshot, so closing forms cannot change the sequence being enumerated.
            foreach (FOpenTrans openTrans in OpenTabs().ToList())
            {
                openTrans.Close();
            }
        }

        #endregion

        #region Menu

        private void ShowControl(UserControl control, string title)
        {
            // The using block disposes the dialog, and with it the hosted control, once ShowDialog
            // returns; each menu click builds a fresh control.
            using (Form form = new Form { Text = title, Size = new Size(1100, 700), StartPosition = FormStartPosition.CenterParent, Icon = Icon })
            {
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.ShowDialog(this);
            }
        }

        private void reconRulesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowControl(new ReconRules(), reconRulesToolStripMenuItem.Text);
        }

        private void standardReconRulesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowControl(new StandardReconRules(), standardReconRulesToolStripMenuItem.Text);
        }

        private void importTransToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tree counts and every open tab are reloaded after the dialog closes, whatever
            // the user did in it.
            new FUpdateSelections().ShowDialog(this);
            RefreshTreeView();
            ReloadAllOpenTabs();
        }

        private void importedTransToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FImportedTrans().ShowDialog(this);
            RefreshTreeView();
            ReloadAllOpenTabs();
        }

        private void usersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FManageUsers().ShowDialog(this);
        }

        private void anonymizationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new GUI.FAnonymization().ShowDialog(this);
            // Only the open tabs reload; the tree's counts stay as they were.
            ReloadAllOpenTabs();
        }

        private void columnsSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FReconGroups().ShowDialog(this);
            // No snapshot needed here, since nothing closes during the loop.
            foreach (FOpenTrans openTrans in OpenTabs())
            {
                openTrans.ColumnSettingsUpdated();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The components container holds contextMenuTab, which is disposed here with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Lays out the menu at the top, a 3-pixel line under it, then a split with the tree above
        /// the grid-info panel on the left and the transaction tabs on the right, in a maximised
        /// window.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reconcileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reconRulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.standardReconRulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importTransToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importedTransToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.administrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.usersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.anonymizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.columnsSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelLine = new System.Windows.Forms.Panel();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.splitTree = new System.Windows.Forms.SplitContainer();
            this.treeViewAccounts = new System.Windows.Forms.TreeView();
            this.tabControlTrans = new System.Windows.Forms.TabControl();
            this.contextMenuTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.splitTree.Panel1.SuspendLayout();
            this.splitTree.SuspendLayout();
            this.contextMenuTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.reconcileToolStripMenuItem,
            this.importToolStripMenuItem,
            this.administrationToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1200, 24);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // reconcileToolStripMenuItem
            // 
            this.reconcileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reconRulesToolStripMenuItem,
            this.standardReconRulesToolStripMenuItem});
            this.reconcileToolStripMenuItem.Name = "reconcileToolStripMenuItem";
            this.reconRulesToolStripMenuItem.Name = "reconRulesToolStripMenuItem";
            this.reconRulesToolStripMenuItem.Click += new System.EventHandler(this.reconRulesToolStripMenuItem_Click);
            this.standardReconRulesToolStripMenuItem.Name = "standardReconRulesToolStripMenuItem";
            this.standardReconRulesToolStripMenuItem.Click += new System.EventHandler(this.standardReconRulesToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importTransToolStripMenuItem,
            this.importedTransToolStripMenuItem});
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importTransToolStripMenuItem.Name = "importTransToolStripMenuItem";
            this.importTransToolStripMenuItem.Click += new System.EventHandler(this.importTransToolStripMenuItem_Click);
            this.importedTransToolStripMenuItem.Name = "importedTransToolStripMenuItem";
            this.importedTransToolStripMenuItem.Click += new System.EventHandler(this.importedTransToolStripMenuItem_Click);
            // 
            // administrationToolStripMenuItem
            // 
            this.administrationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.usersToolStripMenuItem,
            this.anonymizationToolStripMenuItem,
            this.columnsSettingsToolStripMenuItem});
            this.administrationToolStripMenuItem.Name = "administrationToolStripMenuItem";
            this.usersToolStripMenuItem.Name = "usersToolStripMenuItem";
            this.usersToolStripMenuItem.Click += new System.EventHandler(this.usersToolStripMenuItem_Click);
            this.anonymizationToolStripMenuItem.Name = "anonymizationToolStripMenuItem";
            this.anonymizationToolStripMenuItem.Click += new System.EventHandler(this.anonymizationToolStripMenuItem_Click);
            this.columnsSettingsToolStripMenuItem.Name = "columnsSettingsToolStripMenuItem";
            this.columnsSettingsToolStripMenuItem.Click += new System.EventHandler(this.columnsSettingsToolStripMenuItem_Click);
            // 
            // panelLine
            // 
            this.panelLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLine.Location = new System.Drawing.Point(0, 24);
            this.panelLine.Name = "panelLine";
            this.panelLine.Size = new System.Drawing.Size(1200, 3);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 27);
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.splitTree);
            this.splitMain.Panel2.Controls.Add(this.tabControlTrans);
            this.splitMain.Size = new System.Drawing.Size(1200, 723);
            this.splitMain.SplitterDistance = 280;
            // 
            // splitTree
            // 
            this.splitTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitTree.Name = "splitTree";
            this.splitTree.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitTree.Panel1.Controls.Add(this.treeViewAccounts);
            this.splitTree.Size = new System.Drawing.Size(280, 723);
            this.splitTree.SplitterDistance = 480;
            // 
            // treeViewAccounts
            // 
            this.treeViewAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewAccounts.HideSelection = false;
            this.treeViewAccounts.Name = "treeViewAccounts";
            this.treeViewAccounts.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewAccounts_NodeMouseDoubleClick);
            // 
            // tabControlTrans
            // 
            this.tabControlTrans.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabControlTrans_MouseUp);
            this.tabControlTrans.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlTrans.Name = "tabControlTrans";
            this.tabControlTrans.SelectedIndexChanged += new System.EventHandler(this.tabControlTrans_SelectedIndexChanged);
            // 
            // contextMenuTab
            // 
            this.contextMenuTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeTabToolStripMenuItem});
            this.contextMenuTab.Name = "contextMenuTab";
            this.closeTabToolStripMenuItem.Name = "closeTabToolStripMenuItem";
            this.closeTabToolStripMenuItem.Click += new System.EventHandler(this.closeTabToolStripMenuItem_Click);
            // 
            // FMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 750);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.panelLine);
            this.Controls.Add(this.menuStrip);
            this.Font = AppSetting.fontStandard;
            this.Icon = global::EvvaFen.Properties.Resources.MoneyBag;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FMain_FormClosing);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.splitTree.Panel1.ResumeLayout(false);
            this.splitTree.ResumeLayout(false);
            this.contextMenuTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
