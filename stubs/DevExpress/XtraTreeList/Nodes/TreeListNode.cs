// Replacement for DevExpress.XtraTreeList.Nodes (not served by any registry here): tree-list nodes and their
// collections, with the members 001_EvvaFen calls. A node's check state is stored in the bound row's CheckBoxFieldName
// field when the tree has one (and raises NodeChanged). CheckState is System.Windows.Forms.CheckState.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>
    /// Selected is true only for the focused node in this stub. In DevExpress, a node can be
    /// selected without being focused when multi-select is on.
    /// </summary>
    public class TreeListNode
    {
        CheckState checkState;
        bool expanded;
        int imageIndex = -1;

        internal TreeListNode(TreeList tree, TreeListNode parent, int id, object row)
        {
            TreeList = tree; ParentNode = parent; Id = id; Row = row;
            Nodes = new TreeListNodes(tree, this);
        }

        public TreeList TreeList { get; }
        /// <summary>Index of the node's row in the tree's data (TreeList.GetRow(Id)).</summary>
        public int Id { get; }
        internal object Row { get; }

        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode { get; }
        public int Level => ParentNode == null ? 0 : ParentNode.Level + 1;
        public bool HasChildren => Nodes.Count > 0;

        public CheckState CheckState
        {
            get => checkState;
            set { if (checkState == value) return; checkState = value; TreeList.OnNodeCheckStateChanged(this); }
        }
        public bool Checked { get => checkState == CheckState.Checked; set => CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        internal void LoadCheckState(CheckState state) => checkState = state;

        public bool Expanded
        {
            get => expanded;
            set { if (expanded == value) return; expanded = value; TreeList.OnNodeExpandedChanged(this, true); }
        }
        public void Expand() => Expanded = true;
        internal void LoadExpanded(bool value) => expanded = value;

        public void Collapse() => Expanded = false;
        public void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }

        public bool Selected => TreeList.FocusedNode == this;
        public bool Focused => TreeList.FocusedNode == this;
        /// <summary>False while the node is hidden by a filter (CustomRowFilter, ActiveFilterString).</summary>
        public bool Visible { get; internal set; } = true;
        public int ImageIndex { get => imageIndex; set { if (imageIndex == value) return; imageIndex = value; TreeList.OnColumnsChanged(); } }
        /// <summary>
        /// In this stub, SelectImageIndex reads and writes the same field as ImageIndex, so setting
        /// one changes the other. In DevExpress they are two separate indexes.
        /// </summary>
        public int SelectImageIndex { get => imageIndex; set => ImageIndex = value; }
        public object Tag { get; set; }
        public TreeListNode FirstNode => Nodes.Count > 0 ? Nodes[0] : null;
        public TreeListNode LastNode => Nodes.Count > 0 ? Nodes[Nodes.Count - 1] : null;

        /// <summary>The node's value of a field of its bound row.</summary>
        public object GetValue(string fieldName)
        {
            if (Row is System.Data.DataRowView v) return v.Row.Table.Columns.Contains(fieldName) ? v[fieldName] : null;
            return Row == null ? null : System.ComponentModel.TypeDescriptor.GetProperties(Row).Find(fieldName, true)?.GetValue(Row);
        }
        public object GetValue(Columns.TreeListColumn column) => column == null ? null : GetValue(column.FieldName);
        public object this[string fieldName] => GetValue(fieldName);
        public object this[Columns.TreeListColumn column] => GetValue(column);
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> list = new List<TreeListNode>();
        internal TreeListNodes(TreeList tree, TreeListNode parent) { TreeList = tree; ParentNode = parent; }

        public TreeList TreeList { get; }
        public TreeListNode ParentNode { get; }
        public int Count => list.Count;
        public TreeListNode this[int index] => list[index];
        public TreeListNode FirstNode => list.Count > 0 ? list[0] : null;
        public TreeListNode LastNode => list.Count > 0 ? list[list.Count - 1] : null;
        public int IndexOf(TreeListNode node) => list.IndexOf(node);
        internal void Add(TreeListNode node) => list.Add(node);
        internal void Clear() => list.Clear();

        public IEnumerator<TreeListNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>Visits nodes depth-first (TreeList.NodesIterator).</summary>
    public class TreeListNodesIterator
    {
        readonly TreeList tree;
        internal TreeListNodesIterator(TreeList tree) { this.tree = tree; }

        /// <summary>Runs <paramref name="operation"/> on every node of the tree.</summary>
        public void DoOperation(System.Action<TreeListNode> operation) => DoLocalOperation(operation, tree.Nodes);

        /// <summary>Runs <paramref name="operation"/> on <paramref name="nodes"/> and all their descendants.</summary>
        public void DoLocalOperation(System.Action<TreeListNode> operation, TreeListNodes nodes)
        {
            foreach (var node in nodes)
            {
                operation(node);
                DoLocalOperation(operation, node.Nodes);
            }
        }
    }
}
