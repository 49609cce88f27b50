// Part of the DevExpress.XtraTreeList replacement (not served by any registry here): the owner-drawn list of a TreeList's
// shown nodes (expanded parents, Visible after filtering): one row per node with indent, expand button, check box
// (three states; greyed when CustomDrawNodeCheckBox sets ObjectState.Disabled), image from SelectImageList and the
// node's text in the font NodeCellStyle gives; a vertical scroll bar (the TreeList's scrollInfo.VScroll). Mouse and
// keys focus, expand and check nodes and are raised as the TreeList's own events. Internal: no DevExpress type of this name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    internal sealed class TreeListView : Control
    {
        readonly TreeList tree;
        readonly List<TreeListNode> rows = new List<TreeListNode>();
        readonly Dictionary<TreeListNode, int> indexOf = new Dictionary<TreeListNode, int>();
        int top;
        System.Windows.Forms.BorderStyle borderStyle = System.Windows.Forms.BorderStyle.None;

        internal TreeListView(TreeList tree)
        {
            this.tree = tree;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            ScrollBar = new ScrollBarBase { Dock = DockStyle.Right, Visible = false, SmallChange = 1 };
            ScrollBar.Scroll += (s, e) => { top = ScrollBar.Value; Invalidate(); };
            Controls.Add(ScrollBar);
            TabStop = true;
        }

        internal ScrollBarBase ScrollBar { get; }

        public System.Windows.Forms.BorderStyle BorderStyle { get => borderStyle; set { borderStyle = value; Invalidate(); } }

        int RowHeight => Math.Max(18, Font.Height + 4);
        int VisibleRowCapacity => Math.Max(1, (ClientSize.Height - 2) / RowHeight);
        internal int RowCount => rows.Count;

        /// <summary>Recomputes the rows shown (expanded and visible nodes) and the scroll bar.</summary>
        internal void RebuildRows()
        {
            if (tree.Updating) return;
            rows.Clear();
            indexOf.Clear();
            void Walk(TreeListNodes nodes)
            {
                foreach (var n in nodes)
                {
                    if (!n.Visible) continue;
                    indexOf[n] = rows.Count;
                    rows.Add(n);
                    if (n.Expanded) Walk(n.Nodes);
                }
            }
            Walk(tree.Nodes);
            UpdateScrollBar();
            Invalidate();
        }

        void UpdateScrollBar()
        {
            int capacity = VisibleRowCapacity;
            bool need = rows.Count > capacity;
            top = Math.Max(0, Math.Min(top, rows.Count - capacity));
            if (ScrollBar.Visible != need) ScrollBar.Visible = need;
            if (need)
            {
                ScrollBar.Minimum = 0;
                ScrollBar.LargeChange = capacity;
                ScrollBar.Maximum = rows.Count - 1;
                ScrollBar.Value = Math.Min(top, Math.Max(0, rows.Count - capacity));
            }
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateScrollBar(); }

        internal int IndexOf(TreeListNode node) => node != null && indexOf.TryGetValue(node, out int i) ? i : -1;
        internal TreeListNode NodeAt(int index) => index >= 0 && index < rows.Count ? rows[index] : null;

        internal int TopIndex
        {
            get => top;
            set { top = Math.Max(0, value); UpdateScrollBar(); Invalidate(); }
        }

        internal void ScrollIntoView(TreeListNode node)
        {
            int i = IndexOf(node);
            if (i < 0) return;
            int capacity = VisibleRowCapacity;
            if (i < top) top = i;
            else if (i >= top + capacity) top = i - capacity + 1;
            UpdateScrollBar();
            Invalidate();
        }

        internal void ShowFocused()
        {
            if (tree.FocusedNode != null) ScrollIntoView(tree.FocusedNode);
            Invalidate();
        }

        // ---------------------------------------------------------------- geometry

        int Indent => Math.Max(12, tree.TreeLevelWidth);
        bool CheckBoxes => tree.OptionsView.CheckBoxStyle == DefaultNodeCheckBoxStyle.Check;

        Rectangle RowRect(int index) => new Rectangle(0, 1 + (index - top) * RowHeight, ClientSize.Width - (ScrollBar.Visible ? ScrollBar.Width : 0), RowHeight);
        Rectangle ButtonRect(TreeListNode n, Rectangle row) => new Rectangle(4 + n.Level * Indent, row.Y + (row.Height - 9) / 2, 9, 9);
        Rectangle CheckRect(TreeListNode n, Rectangle row) => new Rectangle(4 + n.Level * Indent + 14, row.Y + (row.Height - 13) / 2, 13, 13);
        int ImageLeft(TreeListNode n) => 4 + n.Level * Indent + 14 + (CheckBoxes ? 17 : 0);

        internal TreeListHitInfo HitInfo(Point p)
        {
            int i = top + (p.Y - 1) / RowHeight;
            var node = p.Y >= 1 ? NodeAt(i) : null;
            if (node == null) return new TreeListHitInfo(null, HitInfoType.Empty);
            var row = RowRect(i);
            if (node.HasChildren && Rectangle.Inflate(ButtonRect(node, row), 3, 3).Contains(p)) return new TreeListHitInfo(node, HitInfoType.Button);
            if (CheckBoxes && Rectangle.Inflate(CheckRect(node, row), 2, 2).Contains(p)) return new TreeListHitInfo(node, HitInfoType.NodeCheckBox);
            return new TreeListHitInfo(node, HitInfoType.Cell);
        }

        // ---------------------------------------------------------------- painting

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(tree.Enabled ? BackColor : SystemColors.Control);
            int capacity = VisibleRowCapacity + 1;
            for (int i = top; i < Math.Min(rows.Count, top + capacity); i++) PaintRow(g, rows[i], RowRect(i), i);
            if (borderStyle != System.Windows.Forms.BorderStyle.None) ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        void PaintRow(Graphics g, TreeListNode node, Rectangle row, int index)
        {
            bool focused = node == tree.FocusedNode && tree.OptionsSelection.EnableAppearanceFocusedRow;
            // Cell style and custom drawing are requested once per row, for the first visible
            // column only, and each row draws a single text. DevExpress raises these events for
            // each visible cell and draws every column.
            var style = new GetCustomNodeCellStyleEventArgs(node, tree.VisibleColumns().FirstOrDefault(), new AppearanceObject { Font = Font, ForeColor = SystemColors.ControlText });
            tree.RaiseNodeCellStyle(style);
            var draw = new CustomDrawNodeCellEventArgs(node, style.Column, new GraphicsCache(g), row);
            tree.RaiseCustomDrawNodeCell(draw);
            Color back = focused ? (ContainsFocus ? SystemColors.Highlight : Color.FromArgb(205, 220, 240)) : Color.Empty;
            Color fore = focused && ContainsFocus ? SystemColors.HighlightText : (style.Appearance.ForeColor.IsEmpty ? SystemColors.ControlText : style.Appearance.ForeColor);
            if (!tree.Enabled) fore = SystemColors.GrayText;
            int textLeft = ImageLeft(node);
            // The image is taken from SelectImageList by ImageIndex whether or not the node is
            // focused, whereas DevExpress shows SelectImageIndex for the focused node.
            var images = tree.SelectImageList;
            if (images != null && node.ImageIndex >= 0 && node.ImageIndex < images.Images.Count) textLeft += images.ImageSize.Width + 3;
            if (!back.IsEmpty) using (var b = new SolidBrush(back)) g.FillRectangle(b, new Rectangle(textLeft - 2, row.Y, row.Right - textLeft + 2, row.Height));
            // A handler that sets Handled here also suppresses the row's expand button, check box
            // and image, which DevExpress draws apart from the cell. The focus background above is
            // filled even so.
            if (draw.Handled) return;

            if (node.HasChildren)
            {
                var box = ButtonRect(node, row);
                g.FillRectangle(SystemColors.Window == Color.Empty ? Brushes.White : SystemBrushes.Window, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                if (!node.Expanded) g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
            }
            if (CheckBoxes)
            {
                var info = new ObjectInfoArgs { Bounds = CheckRect(node, row) };
                var cd = new CustomDrawNodeCheckBoxEventArgs(node, info);
                tree.RaiseCustomDrawNodeCheckBox(cd);
                if (!cd.Handled)
                {
                    bool disabled = (info.State & ObjectState.Disabled) != 0 || !tree.Enabled;
                    CheckBoxState state = node.CheckState == CheckState.Checked ? (disabled ? CheckBoxState.CheckedDisabled : CheckBoxState.CheckedNormal)
                        : node.CheckState == CheckState.Indeterminate ? (disabled ? CheckBoxState.MixedDisabled : CheckBoxState.MixedNormal)
                        : (disabled ? CheckBoxState.UncheckedDisabled : CheckBoxState.UncheckedNormal);
                    CheckBoxRenderer.DrawCheckBox(g, info.Bounds.Location, state);
                }
            }
            int x = ImageLeft(node);
            if (images != null && node.ImageIndex >= 0 && node.ImageIndex < images.Images.Count)
            {
                g.DrawImage(images.Images[node.ImageIndex], x, row.Y + (row.Height - images.ImageSize.Height) / 2);
                x += images.ImageSize.Width + 3;
            }
            TextRenderer.DrawText(g, tree.NodeText(node), style.Appearance.Font ?? Font, new Rectangle(x, row.Y, Math.Max(0, row.Right - x), row.Height), fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        // ---------------------------------------------------------------- mouse and keys

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CanFocus) Focus();
            tree.RaiseMouse(e, 0);
            var hit = HitInfo(e.Location);
            if (hit.Node == null || e.Button != MouseButtons.Left) { if (hit.Node != null) tree.FocusedNode = hit.Node; return; }
            if (hit.HitInfoType == HitInfoType.Button) { hit.Node.Expanded = !hit.Node.Expanded; return; }
            tree.FocusedNode = hit.Node;
            if (hit.HitInfoType == HitInfoType.NodeCheckBox) tree.UserToggleCheck(hit.Node);
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); tree.RaiseMouse(e, 1); }
        protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); tree.RaiseMouse(e, 2); }
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); tree.RaiseMouse(e, 4); }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            tree.RaiseMouse(e, 3);
            var hit = HitInfo(e.Location);
            if (hit.HitInfoType == HitInfoType.Cell && hit.Node.HasChildren) hit.Node.Expanded = !hit.Node.Expanded;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            TopIndex = top - Math.Sign(e.Delta) * 3;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End:
                case Keys.PageUp: case Keys.PageDown: case Keys.Space: case Keys.Add: case Keys.Subtract:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            tree.RaiseKeyDown(e);
            if (e.Handled) return;
            var node = tree.FocusedNode;
            int i = IndexOf(node);
            switch (e.KeyCode)
            {
                case Keys.Up: MoveTo(i - 1); break;
                case Keys.Down: MoveTo(i + 1); break;
                case Keys.PageUp: MoveTo(i - VisibleRowCapacity); break;
                case Keys.PageDown: MoveTo(i + VisibleRowCapacity); break;
                case Keys.Home: MoveTo(0); break;
                case Keys.End: MoveTo(rows.Count - 1); break;
                case Keys.Right:
                case Keys.Add:
                    if (node != null && node.HasChildren && !node.Expanded) node.Expanded = true; else if (node?.HasChildren == true) MoveTo(i + 1);
                    break;
                case Keys.Left:
                case Keys.Subtract:
                    if (node != null && node.Expanded) node.Expanded = false; else if (node?.ParentNode != null) tree.FocusedNode = node.ParentNode;
                    break;
                case Keys.Space:
                    if (node != null && CheckBoxes) tree.UserToggleCheck(node);
                    break;
                default: base.OnKeyDown(e); return;
            }
            e.Handled = true;
        }

        protected override void OnKeyUp(KeyEventArgs e) { tree.RaiseKeyUp(e); base.OnKeyUp(e); }

        void MoveTo(int index)
        {
            if (rows.Count == 0) return;
            index = Math.Max(0, Math.Min(rows.Count - 1, index));
            tree.FocusedNode = rows[index];
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    }
}
