// Replacement for DevExpress.XtraTreeList event arguments (not served by any registry here): what the handlers of
// 001_EvvaFen read and write.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum NodeChangeTypeEnum { Add, Remove, Expanded, CheckedState, Selected, Tag, ImageIndex }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType) : base(node) { ChangeType = changeType; }
        public NodeChangeTypeEnum ChangeType { get; }
    }
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    /// <summary>Before a node's check state changes: set CanCheck false to keep it.</summary>
    public class CheckNodeEventArgs : NodeEventArgs
    {
        public CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state) : base(node) { PrevState = prevState; State = state; }
        public CheckState PrevState { get; }
        public CheckState State { get; set; }
        public bool CanCheck { get; set; } = true;
    }
    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node) { Column = column; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, GraphicsCache cache, Rectangle bounds) : base(node) { Column = column; Cache = cache; Bounds = bounds; }
        public TreeListColumn Column { get; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

    public class CustomDrawNodeCheckBoxEventArgs : NodeEventArgs
    {
        public CustomDrawNodeCheckBoxEventArgs(TreeListNode node, ObjectInfoArgs objectArgs) : base(node) { ObjectArgs = objectArgs; }
        /// <summary>The check box being drawn; State Disabled greys it.</summary>
        public ObjectInfoArgs ObjectArgs { get; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCheckBoxEventHandler(object sender, CustomDrawNodeCheckBoxEventArgs e);

    /// <summary>Decides whether a node is shown: set Visible and Handled.</summary>
    public class CustomRowFilterEventArgs : NodeEventArgs
    {
        public CustomRowFilterEventArgs(TreeListNode node) : base(node) { }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }
    public delegate void CustomRowFilterEventHandler(object sender, CustomRowFilterEventArgs e);
}
