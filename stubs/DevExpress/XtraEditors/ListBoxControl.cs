// Replacement for DevExpress.XtraEditors.ListBoxControl, CheckedListBoxControl and ListBoxDrawItemEventArgs (not served
// by any registry here): on System.Windows.Forms.ListBox / CheckedListBox with the members 001_EvvaFen calls.
// CheckedListBoxControl.CheckedItemCollection is the inherited CheckedListBox.CheckedItemCollection (the checked
// bound objects); CheckMember ties the check boxes to a bool property of the bound objects.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class ListBoxControl : ListBox
    {
        ListBoxDrawItemEventHandler drawItem;

        /// <summary>Display text of the item at <paramref name="index"/>.</summary>
        public string GetItemText(int index) => index >= 0 && index < Items.Count ? GetItemText(Items[index]) : "";

        /// <summary>Owner-draw hook with DevExpress arguments (Appearance to set colours and font).</summary>
        public new event ListBoxDrawItemEventHandler DrawItem
        {
            add { drawItem += value; DrawMode = DrawMode.OwnerDrawFixed; }
            remove { drawItem -= value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (drawItem == null) { base.OnDrawItem(e); return; }
            ListBoxDrawItemEventArgs.Paint(this, e, drawItem, Font);
        }
    }

    /// <summary>A checked list; CheckedItems (CheckedListBoxControl.CheckedItemCollection) holds the checked items, the bound
    /// objects when DataSource is set. CheckMember names a bool property of the bound objects that gives each item's
    /// initial check state and receives the user's checking.</summary>
    public class CheckedListBoxControl : CheckedListBox
    {
        string checkMember = "";
        bool loadingChecks;

        public CheckedListBoxControl() { CheckOnClick = true; }

        public string CheckMember { get => checkMember; set { checkMember = value ?? ""; LoadChecks(); } }

        /// <summary>Display text of the item at <paramref name="index"/>.</summary>
        public string GetItemText(int index) => index >= 0 && index < Items.Count ? GetItemText(Items[index]) : "";

        protected override void OnDataSourceChanged(EventArgs e) { base.OnDataSourceChanged(e); LoadChecks(); }
        protected override void OnDisplayMemberChanged(EventArgs e) { base.OnDisplayMemberChanged(e); LoadChecks(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); LoadChecks(); }

        /// <summary>Sets each item's check box from its CheckMember property.</summary>
        void LoadChecks()
        {
            if (checkMember.Length == 0 || DataSource == null) return;
            loadingChecks = true;
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var p = System.ComponentModel.TypeDescriptor.GetProperties(Items[i]).Find(checkMember, true);
                    if (p == null) continue;
                    object v = p.GetValue(Items[i]);
                    SetItemChecked(i, v is bool b && b);
                }
            }
            finally { loadingChecks = false; }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (loadingChecks || checkMember.Length == 0 || ice.Index < 0 || ice.Index >= Items.Count) return;
            var p = System.ComponentModel.TypeDescriptor.GetProperties(Items[ice.Index]).Find(checkMember, true);
            if (p != null && !p.IsReadOnly && (p.PropertyType == typeof(bool) || p.PropertyType == typeof(bool?)))
                p.SetValue(Items[ice.Index], ice.NewValue == CheckState.Checked);
        }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, object item, int index, DrawItemState state)
        {
            Cache = new Utils.Drawing.GraphicsCache(graphics);
            Appearance = appearance; Bounds = bounds; Item = item; Index = index; State = state;
        }
        public Utils.Drawing.GraphicsCache Cache { get; }
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public DrawItemState State { get; }
        public bool AllowDrawSkinBackground { get; set; } = true;
        public bool Handled { get; set; }

        /// <summary>Raises <paramref name="handler"/> for one owner-drawn item, then paints it unless handled.</summary>
        internal static void Paint(ListControl owner, DrawItemEventArgs e, ListBoxDrawItemEventHandler handler, Font font)
        {
            if (e.Index < 0) { e.DrawBackground(); return; }
            object item = owner is ComboBox cb ? cb.Items[e.Index] : ((ListBox)owner).Items[e.Index];
            bool selected = (e.State & DrawItemState.Selected) != 0;
            var appearance = new AppearanceObject
            {
                BackColor = selected ? SystemColors.Highlight : owner.BackColor,
                ForeColor = selected ? SystemColors.HighlightText : owner.ForeColor,
                Font = font,
            };
            var args = new ListBoxDrawItemEventArgs(e.Graphics, appearance, e.Bounds, item, e.Index, e.State);
            handler(owner, args);
            if (args.Handled) return;
            using (var back = new SolidBrush(appearance.BackColor)) e.Graphics.FillRectangle(back, e.Bounds);
            TextRenderer.DrawText(e.Graphics, owner.GetItemText(item), appearance.Font, e.Bounds, appearance.ForeColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);
}
