// Replacement for DevExpress.XtraTreeList.TreeList (not served by any registry here): a UserControl hosting an
// owner-drawn node list (TreeListView), with only the members 001_EvvaFen calls. Nodes come from DataSource: a
// DataTable/DataView/list with KeyFieldName + ParentFieldName (node Id = the row's index, so GetRow(node.Id) is its
// row), or a hierarchical list through ChildListFieldName. Node check states (System.Windows.Forms.CheckState) are
// read from and written back to CheckBoxFieldName (bool; bool? or DBNull for Indeterminate). A click on a check box
// raises BeforeCheckNode (CanCheck), changes the state, checks children and parents with
// OptionsBehavior.AllowRecursiveNodeChecking, and raises AfterCheckNode; every state change raises NodeChanged, and so
// does focusing a node (ChangeType Selected).
// Nodes are filtered by CustomRowFilter and ActiveFilterString (criteria evaluator): a node is shown when it passes or
// one of its descendants does. The private instance field scrollInfo is read by reflection (ReconGroupTreeList.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Scrolling;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl, ISupportInitialize
    {
        readonly TreeListView view;
        readonly ScrollInfo scrollInfo;
        readonly List<TreeListNode> allNodes = new List<TreeListNode>();
        readonly Dictionary<TreeListColumn, string> columnFilters = new Dictionary<TreeListColumn, string>();
        readonly Dictionary<string, CriteriaOperator> parsed = new Dictionary<string, CriteriaOperator>();
        object dataSource;
        TreeListNode focusedNode;
        string activeFilterString = "";
        bool activeFilterEnabled = true;
        string keyFieldName = "ID", parentFieldName = "ParentID", childListFieldName = "", checkBoxFieldName = "";
        int updateLock;
        int initLock;

        public TreeList()
        {
            Nodes = new TreeListNodes(this, null);
            Columns = new TreeListColumnCollection(this);
            NodesIterator = new TreeListNodesIterator(this);
            view = new TreeListView(this) { Dock = DockStyle.Fill };
            scrollInfo = new ScrollInfo(view.ScrollBar);
            OptionsView.Changed = () => view.Invalidate();
            Controls.Add(view);
            BackColor = SystemColors.Window;
        }

        // ================================================================ binding

        /// <summary>The bound data; the same object is returned.</summary>
        [DefaultValue(null)]
        public object DataSource { get => dataSource; set { dataSource = value; RefreshDataSource(); } }
        public string KeyFieldName { get => keyFieldName; set { keyFieldName = value ?? ""; Rebind(); } }
        public string ParentFieldName { get => parentFieldName; set { parentFieldName = value ?? ""; Rebind(); } }
        public string ChildListFieldName { get => childListFieldName; set { childListFieldName = value ?? ""; Rebind(); } }
        /// <summary>Bool (or bool?) field holding each node's check state (null/DBNull: Indeterminate).</summary>
        public string CheckBoxFieldName { get => checkBoxFieldName; set { checkBoxFieldName = value ?? ""; Rebind(); } }
        public string ImageIndexFieldName { get; set; } = "";

        void Rebind() { if (dataSource != null && initLock == 0) RefreshDataSource(); }

        /// <summary>The bound item of a node (a DataRowView for tables).</summary>
        public object GetRow(int nodeId) => nodeId >= 0 && nodeId < allNodes.Count ? allNodes[nodeId]?.Row : null;
        public DataRow GetDataRow(int nodeId) => GetRow(nodeId) is DataRowView v ? v.Row : GetRow(nodeId) as DataRow;
        public DataRow GetFocusedDataRow() => focusedNode?.Row is DataRowView v ? v.Row : focusedNode?.Row as DataRow;
        public object GetFocusedRow() => focusedNode?.Row;
        public TreeListNode FindNodeByID(int nodeId) => nodeId >= 0 && nodeId < allNodes.Count ? allNodes[nodeId] : null;
        public TreeListNode FindNodeByKeyID(object key) =>
            key == null ? null : allNodes.FirstOrDefault(n => n != null && Equals(FieldOf(n.Row, keyFieldName), key));

        /// <summary>Rebuilds the nodes from DataSource (expanded nodes and the focused node are kept by Id) and re-reads
        /// the check states; CustomRowFilter runs again.</summary>
        public void RefreshDataSource()
        {
            int focusedId = focusedNode?.Id ?? -1;
            var expanded = new HashSet<int>(allNodes.Where(n => n != null && n.Expanded).Select(n => n.Id));
            var old = focusedNode;
            Nodes.Clear();
            allNodes.Clear();
            focusedNode = null;
            if (dataSource != null)
            {
                var data = new ListSource(dataSource);
                if (childListFieldName.Length > 0) AddHierarchy(data.List, Nodes, null);
                else AddKeyParent(data);
            }
            foreach (var n in allNodes) if (n != null && expanded.Contains(n.Id)) n.LoadExpanded(true);
            var focus = focusedId >= 0 && focusedId < allNodes.Count && allNodes[focusedId] != null ? allNodes[focusedId] : (Nodes.Count > 0 ? Nodes[0] : null);
            ApplyFilter();
            if (focus != null && !focus.Visible) focus = FirstVisible();
            focusedNode = focus;
            view.RebuildRows();
            if (old != null || focus != null) FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, focus));
        }

        void AddHierarchy(IList items, TreeListNodes into, TreeListNode parent)
        {
            if (items == null) return;
            foreach (object item in items)
            {
                var node = new TreeListNode(this, parent, allNodes.Count, item);
                node.LoadCheckState(ReadCheckState(item));
                allNodes.Add(node);
                into.Add(node);
                var children = TypeDescriptor.GetProperties(item).Find(childListFieldName, true)?.GetValue(item) as IList;
                AddHierarchy(children, node.Nodes, node);
            }
        }

        void AddKeyParent(ListSource data)
        {
            var byKey = new Dictionary<object, int>();
            for (int i = 0; i < data.Count; i++)
            {
                object key = data.GetValue(i, keyFieldName);
                if (key != null && !(key is DBNull) && !byKey.ContainsKey(key)) byKey[key] = i;
            }
            var children = new Dictionary<int, List<int>>();
            var roots = new List<int>();
            for (int i = 0; i < data.Count; i++)
            {
                object parentKey = data.GetValue(i, parentFieldName);
                if (parentKey != null && !(parentKey is DBNull) && byKey.TryGetValue(parentKey, out int p) && p != i)
                {
                    if (!children.TryGetValue(p, out var list)) children[p] = list = new List<int>();
                    list.Add(i);
                }
                else roots.Add(i);
            }
            // Node ids are list indexes, so GetRow(node.Id) is the node's row.
            var nodes = new TreeListNode[data.Count];
            void Add(int i, TreeListNodes into, TreeListNode parent)
            {
                if (nodes[i] != null) return;
                nodes[i] = new TreeListNode(this, parent, i, data.GetRow(i));
                nodes[i].LoadCheckState(ReadCheckState(nodes[i].Row));
                into.Add(nodes[i]);
                if (children.TryGetValue(i, out var list)) foreach (int c in list) Add(c, nodes[i].Nodes, nodes[i]);
            }
            foreach (int r in roots) Add(r, Nodes, null);
            for (int i = 0; i < nodes.Length; i++) if (nodes[i] == null) Add(i, Nodes, null);   // rows in a parent cycle
            allNodes.AddRange(nodes);
        }

        static object FieldOf(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            if (row is DataRowView v) return v.Row.Table.Columns.Contains(field) ? v[field] : null;
            return TypeDescriptor.GetProperties(row).Find(field, true)?.GetValue(row);
        }

        CheckState ReadCheckState(object row)
        {
            if (checkBoxFieldName.Length == 0 || row == null) return CheckState.Unchecked;
            object v = FieldOf(row, checkBoxFieldName);
            if (v is bool b) return b ? CheckState.Checked : CheckState.Unchecked;
            if (v == null || v is DBNull) return row is DataRowView ? CheckState.Unchecked : CheckState.Indeterminate;
            if (v is CheckState cs) return cs;
            try { return Convert.ToBoolean(v, CultureInfo.InvariantCulture) ? CheckState.Checked : CheckState.Unchecked; }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException) { return CheckState.Unchecked; }
        }

        /// <summary>A node's state changed (TreeListNode.CheckState): written to CheckBoxFieldName, NodeChanged raised.</summary>
        internal void OnNodeCheckStateChanged(TreeListNode node)
        {
            if (checkBoxFieldName.Length > 0 && node.Row != null)
            {
                var p = node.Row is DataRowView ? null : TypeDescriptor.GetProperties(node.Row).Find(checkBoxFieldName, true);
                if (node.Row is DataRowView v)
                {
                    if (v.Row.Table.Columns.Contains(checkBoxFieldName) && !v.Row.Table.Columns[checkBoxFieldName].ReadOnly)
                    {
                        v.Row[checkBoxFieldName] = node.CheckState == CheckState.Indeterminate ? (object)DBNull.Value : node.CheckState == CheckState.Checked;
                    }
                }
                else if (p != null && !p.IsReadOnly)
                {
                    bool nullable = Nullable.GetUnderlyingType(p.PropertyType) != null || !p.PropertyType.IsValueType;
                    object value = node.CheckState == CheckState.Indeterminate ? (nullable ? null : (object)false) : node.CheckState == CheckState.Checked;
                    p.SetValue(node.Row, value);
                }
            }
            view.Invalidate();
            NodeChanged?.Invoke(this, new NodeChangedEventArgs(node, NodeChangeTypeEnum.CheckedState));
        }

        /// <summary>Sets a node's check state; with recursive, its children take the state and its parents are set to
        /// Checked, Unchecked or Indeterminate after their children.</summary>
        public void SetNodeCheckState(TreeListNode node, CheckState state, bool recursive)
        {
            if (node == null) return;
            node.CheckState = state;
            if (!recursive) return;
            NodesIterator.DoLocalOperation(n => n.CheckState = state, node.Nodes);
            for (var p = node.ParentNode; p != null; p = p.ParentNode)
                p.CheckState = p.Nodes.All(n => n.CheckState == CheckState.Checked) ? CheckState.Checked
                    : p.Nodes.All(n => n.CheckState == CheckState.Unchecked) ? CheckState.Unchecked : CheckState.Indeterminate;
        }

        /// <summary>A check-box click: BeforeCheckNode may refuse it; then the new state, recursive checking, AfterCheckNode.</summary>
        internal void UserToggleCheck(TreeListNode node)
        {
            var next = node.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
            var args = new CheckNodeEventArgs(node, node.CheckState, next);
            BeforeCheckNode?.Invoke(this, args);
            if (!args.CanCheck) return;
            SetNodeCheckState(node, args.State, OptionsBehavior.AllowRecursiveNodeChecking);
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        // ================================================================ nodes

        public TreeListNodes Nodes { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public TreeListColumnCollection Columns { get; }
        /// <summary>Every node, in data order (index = node Id).</summary>
        internal IEnumerable<TreeListNode> AllNodes => allNodes.Where(n => n != null);

        public List<TreeListNode> GetAllCheckedNodes() => AllNodes.Where(n => n.Checked).ToList();
        public int AllNodesCount => AllNodes.Count();

        public TreeListNode FocusedNode
        {
            get => focusedNode;
            set
            {
                if (focusedNode == value) return;
                var old = focusedNode;
                focusedNode = value;
                view.ShowFocused();
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
                // The newly focused node reports the change as well (FTestRule picks its group on it).
                if (value != null) NodeChanged?.Invoke(this, new NodeChangedEventArgs(value, NodeChangeTypeEnum.Selected));
            }
        }

        public void SetFocusedNode(TreeListNode node) => FocusedNode = node;
        public void SelectNode(TreeListNode node) { FocusedNode = node; MakeNodeVisible(node); }
        /// <summary>
        /// This gives the focused node itself, or null when none is focused, while DevExpress's
        /// Selection is a collection of the selected nodes, so only callers that treat it as one
        /// node behave alike here.
        /// </summary>
        public TreeListNode Selection => focusedNode;

        /// <summary>Expands the node's parents and scrolls it into view.</summary>
        public void MakeNodeVisible(TreeListNode node)
        {
            if (node == null) return;
            bool changed = false;
            for (var p = node.ParentNode; p != null; p = p.ParentNode) if (!p.Expanded) { p.LoadExpanded(true); changed = true; }
            if (changed) view.RebuildRows();
            view.ScrollIntoView(node);
        }

        public void ExpandAll() { foreach (var n in AllNodes) n.LoadExpanded(true); view.RebuildRows(); }
        public void CollapseAll() { foreach (var n in AllNodes) n.LoadExpanded(false); view.RebuildRows(); }
        public void ExpandToLevel(int level) { foreach (var n in AllNodes) n.LoadExpanded(n.Level < level); view.RebuildRows(); }

        internal void OnNodeExpandedChanged(TreeListNode node, bool raise)
        {
            view.RebuildRows();
            if (raise && node.Expanded) AfterExpand?.Invoke(this, new NodeEventArgs(node));
            if (raise && !node.Expanded) AfterCollapse?.Invoke(this, new NodeEventArgs(node));
        }

        /// <summary>Index of the first shown node among the expanded, visible nodes.</summary>
        public int TopVisibleNodeIndex { get => view.TopIndex; set => view.TopIndex = value; }
        public int GetVisibleIndexByNode(TreeListNode node) => view.IndexOf(node);
        public TreeListNode GetNodeByVisibleIndex(int index) => view.NodeAt(index);
        public int VisibleNodesCount => view.RowCount;

        public TreeListHitInfo CalcHitInfo(Point point) => view.HitInfo(new Point(point.X - view.Left, point.Y - view.Top));

        // ================================================================ filter

        TreeListNode FirstVisible() => AllNodes.FirstOrDefault(n => n.Visible && (n.ParentNode == null || n.ParentNode.Visible));

        /// <summary>Node filter in DevExpress criteria syntax ("" = none). Returns the text exactly as set; column filters
        /// (ShowFilterPopup) are joined to it; setting it clears them.</summary>
        public string ActiveFilterString
        {
            get
            {
                var parts = new List<string>();
                if (activeFilterString.Trim().Length > 0) parts.Add(activeFilterString);
                foreach (var c in Columns) if (columnFilters.TryGetValue(c, out var f) && f.Trim().Length > 0) parts.Add(f);
                return parts.Count == 0 ? "" : parts.Count == 1 ? parts[0] : string.Join(" And ", parts.Select(p => "(" + p + ")"));
            }
            set
            {
                activeFilterString = value ?? "";
                columnFilters.Clear();
                OnFilterChanged();
            }
        }

        /// <summary>Whether ActiveFilterString (and the column filters) are applied.</summary>
        public bool ActiveFilterEnabled
        {
            get => activeFilterEnabled;
            set { if (activeFilterEnabled == value) return; activeFilterEnabled = value; OnFilterChanged(); }
        }

        public void ClearColumnsFilter() => ActiveFilterString = "";

        void OnFilterChanged()
        {
            ApplyFilter();
            if (focusedNode != null && !IsShown(focusedNode)) focusedNode = FirstVisible();
            view.RebuildRows();
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        static bool IsShown(TreeListNode n) { for (; n != null; n = n.ParentNode) if (!n.Visible) return false; return true; }

        /// <summary>Sets each node's Visible: CustomRowFilter decides when it handles the node, else the criteria; a node
        /// with a shown descendant is shown.</summary>
        void ApplyFilter()
        {
            var criteria = new List<CriteriaOperator>();
            if (activeFilterEnabled)
            {
                var c = Parse(activeFilterString);
                if (c != null) criteria.Add(c);
                foreach (var f in columnFilters.Values) { var cf = Parse(f); if (cf != null) criteria.Add(cf); }
            }
            bool Filter(TreeListNode node)
            {
                bool anyChild = false;
                foreach (var child in node.Nodes) anyChild |= Filter(child);
                var e = new CustomRowFilterEventArgs(node);
                CustomRowFilter?.Invoke(this, e);
                bool visible;
                if (e.Handled) visible = e.Visible;
                else visible = anyChild || criteria.All(c => Fits(c, node.Row));
                node.Visible = visible;
                return visible;
            }
            foreach (var n in Nodes) Filter(n);
        }

        CriteriaOperator Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            if (parsed.TryGetValue(text, out var c)) return c;
            try { c = CriteriaOperator.Parse(text); }
            catch (Exception ex) when (!(ex is OutOfMemoryException)) { c = null; }
            return parsed[text] = c;
        }

        static bool Fits(CriteriaOperator c, object row)
        {
            try { return c.Fit(name => FieldOf(row, name)); }
            catch (NotImplementedException) { return true; }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException) { return false; }
        }

        /// <summary>Opens a drop-down listing the column's values; the ticked ones filter the nodes.</summary>
        public void ShowFilterPopup(TreeListColumn column)
        {
            if (column == null || dataSource == null) return;
            var values = new List<object>();
            var seen = new HashSet<string>();
            foreach (var n in AllNodes)
            {
                object v = FieldOf(n.Row, column.FieldName);
                if (v == null || v is DBNull || (v is string s && s.Length == 0)) continue;
                if (seen.Add(Convert.ToString(v, CultureInfo.InvariantCulture))) values.Add(v);
            }
            // Values are sorted by their string form, so numbers order as text here, for example
            // 10 before 9.
            values.Sort((a, b) => Comparer.Default.Compare(Convert.ToString(a), Convert.ToString(b)));
            columnFilters.TryGetValue(column, out string current);
            // This popup is a plain CheckedListBox with OK and Clear buttons, not DevExpress's own
            // filter popup. Ticking none or all of the values removes the column filter, and any
            // other choice becomes "[FieldName] In (...)".
            var list = new CheckedListBox { CheckOnClick = true, BorderStyle = System.Windows.Forms.BorderStyle.None, IntegralHeight = false, Dock = DockStyle.Fill };
            var shownKeys = new HashSet<string>(AllNodes.Where(IsShown).Select(n => Convert.ToString(FieldOf(n.Row, column.FieldName), CultureInfo.InvariantCulture)));
            foreach (var v in values) list.Items.Add(v, string.IsNullOrEmpty(current) || shownKeys.Contains(Convert.ToString(v, CultureInfo.InvariantCulture)));
            var ok = new Button { Text = "OK", Width = 70 };
            var clear = new Button { Text = "Clear", Width = 70 };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(clear);
            var panel = new Panel { Size = new Size(244, 256) };
            panel.Controls.Add(list);
            panel.Controls.Add(buttons);
            var drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(new ToolStripControlHost(panel) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = panel.Size });
            void Apply(string filter)
            {
                drop.Close();
                if (string.IsNullOrEmpty(filter)) columnFilters.Remove(column); else columnFilters[column] = filter;
                OnFilterChanged();
            }
            ok.Click += (s, a) =>
            {
                var ticked = list.CheckedItems.Cast<object>().ToList();
                Apply(ticked.Count == 0 || ticked.Count == values.Count ? ""
                    : "[" + column.FieldName + "] In (" + string.Join(", ", ticked.Select(XtraGrid.Views.Grid.GridView.CriteriaLiteral)) + ")");
            };
            clear.Click += (s, a) => Apply("");
            drop.Closed += (s, a) => { if (IsHandleCreated) BeginInvoke(new Action(drop.Dispose)); };
            drop.Show(this, PointToClient(Cursor.Position));
        }

        // ================================================================ layout

        /// <summary>Writes the columns and the filter as &lt;TreeListLayout&gt; XML (see README).</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // Only each column's name, field, caption, visible index, width and filter, plus the
            // active filter, are written, in a format of this stub's own. DevExpress's layout XML
            // stores many more settings in its own serializer format.
            var root = new XElement("TreeListLayout", new XAttribute("version", "1"),
                Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName),
                    new XAttribute("Caption", c.Caption ?? ""), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width),
                    new XAttribute("Filter", columnFilters.TryGetValue(c, out var f) ? f : ""))),
                new XElement("ActiveFilter", activeFilterString));
            var bytes = new UTF8Encoding(false).GetBytes(root.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        public void SaveLayoutToXml(string xmlFile) { using (var f = File.Create(xmlFile)) SaveLayoutToStream(f); }
        public void RestoreLayoutFromXml(string xmlFile) { using (var f = File.OpenRead(xmlFile)) RestoreLayoutFromStream(f); }

        /// <summary>Restores a layout written by SaveLayoutToStream; what it cannot read is ignored.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root;
            try
            {
                var text = new StreamReader(stream, Encoding.UTF8, true, 4096, true).ReadToEnd();
                root = XElement.Parse(text);
            }
            catch (Exception ex) when (ex is XmlException || ex is IOException || ex is ArgumentException) { return; }
            if (root.Name.LocalName != "TreeListLayout") return;
            BeginUpdate();
            try
            {
                foreach (var e in root.Elements("Column"))
                {
                    string name = (string)e.Attribute("Name"), field = (string)e.Attribute("FieldName");
                    var c = (string.IsNullOrEmpty(name) ? null : Columns.ColumnByName(name)) ?? Columns[field];
                    if (c == null) continue;
                    if (e.Attribute("Caption") != null) c.Caption = (string)e.Attribute("Caption");
                    if (int.TryParse((string)e.Attribute("VisibleIndex"), out int vi)) c.VisibleIndex = vi;
                    if (int.TryParse((string)e.Attribute("Width"), out int w) && w > 0) c.Width = w;
                    string filter = (string)e.Attribute("Filter") ?? "";
                    if (filter.Length > 0) columnFilters[c] = filter; else columnFilters.Remove(c);
                }
                if (root.Element("ActiveFilter") != null) activeFilterString = (string)root.Element("ActiveFilter");
                ApplyFilter();
            }
            finally { EndUpdate(); }
        }

        // ================================================================ update and display

        internal void OnColumnsChanged() => view.Invalidate();

        /// <summary>Suspends redrawing until EndUpdate.</summary>
        public void BeginUpdate() => updateLock++;
        public void EndUpdate() { if (updateLock > 0 && --updateLock == 0) view.RebuildRows(); }
        internal bool Updating => updateLock > 0;
        public void BeginInit() => initLock++;
        public void EndInit() { if (initLock > 0 && --initLock == 0 && dataSource != null) RefreshDataSource(); }

        /// <summary>Re-reads the nodes shown and repaints (the check boxes' and cells' custom-draw events run again).</summary>
        public override void Refresh() { view.RebuildRows(); base.Refresh(); }
        /// <summary>
        /// The node argument is ignored and the whole view is repainted, whereas DevExpress
        /// refreshes only the given node.
        /// </summary>
        public void RefreshNode(TreeListNode node) => view.Invalidate();
        public void LayoutChanged() => view.RebuildRows();

        // Custom-draw and style hooks used by the view.
        internal void RaiseNodeCellStyle(GetCustomNodeCellStyleEventArgs e) => NodeCellStyle?.Invoke(this, e);
        internal void RaiseCustomDrawNodeCell(CustomDrawNodeCellEventArgs e) => CustomDrawNodeCell?.Invoke(this, e);
        internal void RaiseCustomDrawNodeCheckBox(CustomDrawNodeCheckBoxEventArgs e) => CustomDrawNodeCheckBox?.Invoke(this, e);
        internal void RaiseMouse(MouseEventArgs e, int kind)
        {
            var p = new MouseEventArgs(e.Button, e.Clicks, e.X + view.Left, e.Y + view.Top, e.Delta);
            switch (kind)
            {
                case 0: OnMouseDown(p); break;
                case 1: OnMouseUp(p); break;
                case 2: OnMouseClick(p); OnClick(p); break;
                case 3: OnMouseDoubleClick(p); OnDoubleClick(p); break;
                case 4: OnMouseMove(p); break;
            }
        }
        internal void RaiseKeyDown(KeyEventArgs e) => OnKeyDown(e);
        internal void RaiseKeyUp(KeyEventArgs e) => OnKeyUp(e);

        /// <summary>Text of a node: the values of the visible columns.</summary>
        internal string NodeText(TreeListNode node)
        {
            var parts = VisibleColumns().Select(c => FieldOf(node.Row, c.FieldName)).Where(v => v != null && !(v is DBNull)).Select(v => Convert.ToString(v, CultureInfo.CurrentCulture));
            return string.Join("  ", parts);
        }

        internal IEnumerable<TreeListColumn> VisibleColumns() => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex);

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (view.CanFocus) view.Focus(); }

        // ================================================================ options and look

        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>
        /// Only NoBorder reads back as set: any other BorderStyles value becomes a fixed single
        /// border and is then reported as Default, whereas DevExpress keeps the value that was
        /// assigned.
        /// </summary>
        public new BorderStyles BorderStyle
        {
            get => view.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => view.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        /// <summary>Node images (ImageIndex of each node).</summary>
        public ImageList SelectImageList { get; set; }
        /// <summary>
        /// StateImageList and the settings after it, down to UseDisabledStatePainter, are only
        /// stored and never read here, whereas each of them changes the DevExpress control's
        /// layout, painting or loading.
        /// </summary>
        public ImageList StateImageList { get; set; }
        public int TreeLevelWidth { get; set; } = 18;
        public int FixedLineWidth { get; set; }
        public int HorzScrollStep { get; set; }
        public int MinWidth { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }
        public bool EnableDynamicLoading { get; set; }
        public bool UseDisabledStatePainter { get; set; } = true;

        // ================================================================ events

        public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
        public event NodeEventHandler AfterExpand;
        public event NodeEventHandler AfterCollapse;
        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public event NodeChangedEventHandler NodeChanged;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawNodeCheckBoxEventHandler CustomDrawNodeCheckBox;
        public event CustomRowFilterEventHandler CustomRowFilter;
        public event EventHandler ColumnFilterChanged;
    }

    /// <summary>
    /// Only these six kinds of hit can be reported, whereas DevExpress's HitInfoType has many more,
    /// such as those for column headers and row indicators.
    /// </summary>
    public enum HitInfoType { None, Cell, Button, NodeCheckBox, SelectImage, Empty }

    /// <summary>What lies under a point of the tree (TreeList.CalcHitInfo).</summary>
    public class TreeListHitInfo
    {
        /// <summary>
        /// Unlike DevExpress's TreeListHitInfo, this hit info carries no Column, so it cannot tell
        /// which cell of the node was hit.
        /// </summary>
        internal TreeListHitInfo(TreeListNode node, HitInfoType hitInfoType) { Node = node; HitInfoType = hitInfoType; }
        public TreeListNode Node { get; }
        public HitInfoType HitInfoType { get; }
        public bool InRow => Node != null;
    }
}
