// Replacement for DevExpress.XtraTreeList.TreeList (not served by any registry here): a UserControl hosting a
// System.Windows.Forms.TreeView, with only the members 001_EvvaFen calls. Nodes come from DataSource: a DataTable/
// DataView/list with KeyFieldName + ParentFieldName, or a hierarchical list through ChildListFieldName. Node check
// states are read from and written back to CheckBoxFieldName. The private field scrollInfo is read by reflection
// (ReconGroupTreeList.cs).
// PHASE 2: tri-state check display, ActiveFilterString evaluation, column headers, filter popups, custom draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl, ISupportInitialize
    {
        readonly TreeView view = new TreeView { Dock = DockStyle.Fill, HideSelection = false, BorderStyle = System.Windows.Forms.BorderStyle.None };
        readonly ScrollInfo scrollInfo = new ScrollInfo();
        readonly List<TreeListNode> allNodes = new List<TreeListNode>();
        object dataSource;
        TreeListNode focusedNode;
        string activeFilterString = "";
        int updateLock;
        bool syncing;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            NodesIterator = new TreeListNodesIterator(this);
            OptionsView.Changed = ShowNodes;
            Controls.Add(view);
            view.BeforeCheck += View_BeforeCheck;
            view.AfterCheck += View_AfterCheck;
            view.AfterSelect += View_AfterSelect;
            view.AfterExpand += (s, e) => View_Expanded(e.Node, true);
            view.AfterCollapse += (s, e) => View_Expanded(e.Node, false);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseClick += (s, e) => OnMouseClick(e);
            view.SizeChanged += (s, e) => UpdateScrollInfo();
        }

        // ---------------------------------------------------------------- binding

        /// <summary>The bound data; the same object is returned.</summary>
        [DefaultValue(null)]
        public object DataSource { get => dataSource; set { dataSource = value; RefreshDataSource(); } }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public string ChildListFieldName { get; set; } = "";
        /// <summary>Bool (or bool?) field holding each node's check state.</summary>
        public string CheckBoxFieldName { get; set; } = "";
        public string ImageIndexFieldName { get; set; } = "";

        /// <summary>The bound item of a node (a DataRowView for tables).</summary>
        public object GetRow(int nodeId) => nodeId >= 0 && nodeId < allNodes.Count ? allNodes[nodeId].Row : null;
        public DataRow GetFocusedDataRow() => focusedNode?.Row is DataRowView v ? v.Row : focusedNode?.Row as DataRow;

        /// <summary>Rebuilds the nodes from DataSource (keeps expanded nodes and the focused node by Id).</summary>
        public void RefreshDataSource()
        {
            int focusedId = focusedNode?.Id ?? -1;
            var expanded = new HashSet<int>(allNodes.Where(n => n.Expanded).Select(n => n.Id));
            Nodes.Clear();
            allNodes.Clear();
            focusedNode = null;
            if (dataSource != null)
            {
                if (ChildListFieldName.Length > 0) AddHierarchy(new ListSource(dataSource).List, Nodes, null);
                else AddKeyParent(new ListSource(dataSource));
            }
            foreach (var n in allNodes) if (expanded.Contains(n.Id)) n.LoadExpanded(true);
            focusedNode = focusedId >= 0 && focusedId < allNodes.Count ? allNodes[focusedId] : allNodes.FirstOrDefault();
            ShowNodes();
        }

        void AddHierarchy(IList items, TreeListNodes into, TreeListNode parent)
        {
            if (items == null) return;
            foreach (object item in items)
            {
                var node = NewNode(parent, item);
                into.Add(node);
                var children = TypeDescriptor.GetProperties(item).Find(ChildListFieldName, true)?.GetValue(item) as IList;
                AddHierarchy(children, node.Nodes, node);
            }
        }

        void AddKeyParent(ListSource data)
        {
            var byKey = new Dictionary<object, int>();
            for (int i = 0; i < data.Count; i++)
            {
                object key = data.GetValue(i, KeyFieldName);
                if (key != null && !(key is DBNull) && !byKey.ContainsKey(key)) byKey[key] = i;
            }
            var children = new Dictionary<int, List<int>>();
            var roots = new List<int>();
            for (int i = 0; i < data.Count; i++)
            {
                object parentKey = data.GetValue(i, ParentFieldName);
                if (parentKey != null && byKey.TryGetValue(parentKey, out int p) && p != i)
                {
                    if (!children.TryGetValue(p, out var list)) children[p] = list = new List<int>();
                    list.Add(i);
                }
                else roots.Add(i);
            }
            var added = new HashSet<int>();
            // Node ids are list indexes, so GetRow(node.Id) is the node's row; nodes are created in id order.
            var nodes = new TreeListNode[data.Count];
            void Add(int i, TreeListNodes into, TreeListNode parent)
            {
                if (!added.Add(i)) return;
                nodes[i] = new TreeListNode(this, parent, i, data.GetRow(i));
                nodes[i].LoadCheckState(ReadCheckState(nodes[i].Row));
                into.Add(nodes[i]);
                if (children.TryGetValue(i, out var list)) foreach (int c in list) Add(c, nodes[i].Nodes, nodes[i]);
            }
            foreach (int r in roots) Add(r, Nodes, null);
            allNodes.AddRange(nodes.Where(n => n != null));
        }

        TreeListNode NewNode(TreeListNode parent, object row)
        {
            var node = new TreeListNode(this, parent, allNodes.Count, row);
            node.LoadCheckState(ReadCheckState(row));
            allNodes.Add(node);
            return node;
        }

        CheckState ReadCheckState(object row)
        {
            if (CheckBoxFieldName.Length == 0 || row == null) return CheckState.Unchecked;
            object v = TypeDescriptor.GetProperties(row).Find(CheckBoxFieldName, true)?.GetValue(row);
            return v is bool b ? (b ? CheckState.Checked : CheckState.Unchecked) : v == null ? CheckState.Indeterminate : CheckState.Unchecked;
        }

        internal void OnNodeCheckStateChanged(TreeListNode node)
        {
            if (CheckBoxFieldName.Length > 0 && node.Row != null)
            {
                var p = TypeDescriptor.GetProperties(node.Row).Find(CheckBoxFieldName, true);
                if (p != null && !p.IsReadOnly)
                {
                    bool nullable = Nullable.GetUnderlyingType(p.PropertyType) != null;
                    object value = node.CheckState == CheckState.Indeterminate ? (nullable ? null : node.Row is DataRowView ? DBNull.Value : (object)false)
                        : node.CheckState == CheckState.Checked;
                    p.SetValue(node.Row, value);
                    if (node.Row is DataRowView v) v.EndEdit();
                }
            }
            if (node.ViewNode != null && node.ViewNode.Checked != node.Checked) { syncing = true; node.ViewNode.Checked = node.Checked; syncing = false; }
            NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.CheckedState));
        }

        // ---------------------------------------------------------------- nodes

        public TreeListNodes Nodes { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListColumnCollection Columns { get; }

        public List<TreeListNode> GetAllCheckedNodes() => allNodes.Where(n => n.Checked).ToList();

        public TreeListNode FocusedNode
        {
            get => focusedNode;
            set
            {
                if (focusedNode == value) return;
                var old = focusedNode;
                focusedNode = value;
                if (value?.ViewNode != null && view.SelectedNode != value.ViewNode) { syncing = true; view.SelectedNode = value.ViewNode; syncing = false; }
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
            }
        }

        public void SelectNode(TreeListNode node) => FocusedNode = node;
        public void MakeNodeVisible(TreeListNode node) => node?.ViewNode?.EnsureVisible();

        public void ExpandAll() { foreach (var n in allNodes) n.LoadExpanded(true); syncing = true; view.ExpandAll(); syncing = false; UpdateScrollInfo(); }
        public void CollapseAll() { foreach (var n in allNodes) n.LoadExpanded(false); syncing = true; view.CollapseAll(); syncing = false; UpdateScrollInfo(); }

        internal void OnNodeExpandedChanged(TreeListNode node)
        {
            if (syncing || node.ViewNode == null) return;
            syncing = true;
            if (node.Expanded) node.ViewNode.Expand(); else node.ViewNode.Collapse();
            syncing = false;
            if (node.Expanded) AfterExpand?.Invoke(this, new NodeEventArgs(node));
            UpdateScrollInfo();
        }

        /// <summary>Index of the first shown node among the expanded, visible nodes.</summary>
        public int TopVisibleNodeIndex
        {
            get => view.TopNode == null ? 0 : Math.Max(0, DisplayedNodes().IndexOf(view.TopNode));
            set
            {
                var shown = DisplayedNodes();
                if (shown.Count > 0) view.TopNode = shown[Math.Max(0, Math.Min(value, shown.Count - 1))];
            }
        }

        List<TreeNode> DisplayedNodes()
        {
            var list = new List<TreeNode>();
            void Walk(TreeNodeCollection nodes) { foreach (TreeNode n in nodes) { list.Add(n); if (n.IsExpanded) Walk(n.Nodes); } }
            Walk(view.Nodes);
            return list;
        }

        // ---------------------------------------------------------------- display

        internal void OnColumnsChanged() => ShowNodes();

        /// <summary>Shows the nodes that pass CustomRowFilter in the TreeView (PHASE 2: ActiveFilterString).</summary>
        void ShowNodes()
        {
            if (updateLock > 0) return;
            syncing = true;
            view.BeginUpdate();
            try
            {
                view.Nodes.Clear();
                view.CheckBoxes = OptionsView.CheckBoxStyle == DefaultNodeCheckBoxStyle.Check;
                AddViewNodes(Nodes, view.Nodes);
                if (focusedNode?.ViewNode != null) view.SelectedNode = focusedNode.ViewNode;
            }
            finally { view.EndUpdate(); syncing = false; }
            UpdateScrollInfo();
        }

        void AddViewNodes(TreeListNodes nodes, TreeNodeCollection into)
        {
            foreach (var node in nodes)
            {
                node.ViewNode = null;
                var filter = new CustomRowFilterEventArgs(node);
                CustomRowFilter?.Invoke(this, filter);
                node.Visible = !filter.Handled || filter.Visible;
                if (!node.Visible) continue;
                var tn = new TreeNode(NodeText(node)) { Tag = node, Checked = node.Checked };
                if (node.ImageIndex >= 0) tn.ImageIndex = tn.SelectedImageIndex = node.ImageIndex;
                if (NodeCellStyle != null)
                {
                    var style = new GetCustomNodeCellStyleEventArgs(node, VisibleColumns().FirstOrDefault(), new AppearanceObject { Font = Font });
                    NodeCellStyle(this, style);
                    if (style.Appearance.Font != Font) tn.NodeFont = style.Appearance.Font;
                }
                node.ViewNode = tn;
                into.Add(tn);
                AddViewNodes(node.Nodes, tn.Nodes);
                if (node.Expanded) tn.Expand();
            }
        }

        IEnumerable<TreeListColumn> VisibleColumns() => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        string NodeText(TreeListNode node)
        {
            var props = node.Row == null ? null : TypeDescriptor.GetProperties(node.Row);
            var values = VisibleColumns().Select(c => props?.Find(c.FieldName, true)?.GetValue(node.Row)).Where(v => v != null && !(v is DBNull));
            string text = string.Join("  ", values);
            return text.Length > 0 ? text : node.Row?.ToString() ?? "";
        }

        void UpdateScrollInfo()
        {
            int shown = DisplayedNodes().Count;
            scrollInfo.VScrollVisible = shown * Math.Max(1, view.ItemHeight) > view.ClientSize.Height;
        }

        void View_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (syncing || !(e.Node.Tag is TreeListNode node)) return;
            var args = new CheckNodeEventArgs(node, node.CheckState, e.Node.Checked ? CheckState.Unchecked : CheckState.Checked);
            BeforeCheckNode?.Invoke(this, args);
            e.Cancel = !args.CanCheck;
        }

        void View_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (syncing || !(e.Node.Tag is TreeListNode node)) return;
            node.CheckState = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked;
            if (OptionsBehavior.AllowRecursiveNodeChecking)
            {
                NodesIterator.DoLocalOperation(n => n.CheckState = node.CheckState, node.Nodes);
                for (var p = node.ParentNode; p != null; p = p.ParentNode)
                    p.CheckState = p.Nodes.All(n => n.CheckState == CheckState.Checked) ? CheckState.Checked
                        : p.Nodes.All(n => n.CheckState == CheckState.Unchecked) ? CheckState.Unchecked : CheckState.Indeterminate;
            }
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        void View_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!syncing && e.Node?.Tag is TreeListNode node) FocusedNode = node;
        }

        void View_Expanded(TreeNode viewNode, bool expanded)
        {
            if (syncing || !(viewNode.Tag is TreeListNode node)) return;
            node.LoadExpanded(expanded);
            if (expanded) AfterExpand?.Invoke(this, new NodeEventArgs(node));
            UpdateScrollInfo();
        }

        // ---------------------------------------------------------------- filter, layout, update

        /// <summary>Node filter in DevExpress criteria syntax (PHASE 2: applied to the nodes).</summary>
        public string ActiveFilterString
        {
            get => activeFilterString;
            set { activeFilterString = value ?? ""; ShowNodes(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }
        public bool ActiveFilterEnabled { get; set; } = true;

        /// <summary>Opens a column's filter drop-down (PHASE 2).</summary>
        public void ShowFilterPopup(TreeListColumn column) { }

        public void SaveLayoutToStream(Stream stream)
        {
            var root = new XElement("TreeListLayout", Columns.Select(c => new XElement("Column",
                new XAttribute("FieldName", c.FieldName), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width))));
            var bytes = Encoding.UTF8.GetBytes(root.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Restores a layout written by SaveLayoutToStream; unknown XML is ignored.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root;
            try { root = XElement.Load(stream); }
            catch (Exception) { return; }
            if (root.Name != "TreeListLayout") return;
            BeginUpdate();
            foreach (var e in root.Elements("Column"))
            {
                var c = Columns[(string)e.Attribute("FieldName")];
                if (c == null) continue;
                c.VisibleIndex = (int?)e.Attribute("VisibleIndex") ?? c.VisibleIndex;
                c.Width = (int?)e.Attribute("Width") ?? c.Width;
            }
            EndUpdate();
        }

        public void BeginUpdate() => updateLock++;
        public void EndUpdate() { if (updateLock > 0 && --updateLock == 0) ShowNodes(); }
        public void BeginInit() { }
        public void EndInit() { }

        // ---------------------------------------------------------------- options and look

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public new BorderStyles BorderStyle
        {
            get => view.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => view.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        /// <summary>Node images (ImageIndex of each node).</summary>
        public ImageList SelectImageList { get => view.ImageList; set => view.ImageList = value; }
        public int TreeLevelWidth { get => view.Indent; set => view.Indent = Math.Max(value, 5); }
        public int FixedLineWidth { get; set; }
        public int HorzScrollStep { get; set; }
        public int MinWidth { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }
        public bool EnableDynamicLoading { get; set; }
        public bool UseDisabledStatePainter { get; set; } = true;

        // ---------------------------------------------------------------- events

        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event NodeEventHandler AfterExpand;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public event NodeChangedEventHandler NodeChanged;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeCheckBoxEventHandler CustomDrawNodeCheckBox;
        public event CustomRowFilterEventHandler CustomRowFilter;
        public event EventHandler ColumnFilterChanged;
    }
}
