// Replacement for DevExpress.Utils.Menu (not served by any registry here): the menu items the grid's popup menus and the
// text editors' context menus hand to 001_EvvaFen (it swaps their icons, FOpenTrans.ViewAndMenuEvents.cs), with the members it calls.
// A menu is shown as a System.Windows.Forms.ContextMenuStrip whose items call the items' Click handlers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption = "") { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }

        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        /// <summary>Draws a separator above the item.</summary>
        public bool BeginGroup { get; set; }
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        /// <summary>Identifies the item for Hide(id) calls; a GridStringId for grid menus.</summary>
        public object Tag { get; set; }

        /// <summary>Raised when the user picks the item.</summary>
        public event EventHandler Click;

        /// <summary>Raises Click, as picking the item in the shown menu does.</summary>
        public void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        /// <summary>The WinForms item shown for this menu item.</summary>
        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, ImageOptions.Image) { Enabled = Enabled, Tag = this };
            item.Click += (s, e) => PerformClick();
            return item;
        }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption = "") : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, ImageOptions.Image) { Enabled = Enabled, Tag = this };
            AddItems(item.DropDownItems, Items);
            return item;
        }

        /// <summary>The visible items as WinForms items, with separators where an item begins a group.</summary>
        internal static void AddItems(ToolStripItemCollection target, IEnumerable<DXMenuItem> items)
        {
            foreach (var i in items)
            {
                if (!i.Visible) continue;
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.CreateToolStripItem());
            }
        }

        /// <summary>A ContextMenuStrip holding the visible items (disposed by the caller or when it closes).</summary>
        internal ContextMenuStrip CreateContextMenu()
        {
            var menu = new ContextMenuStrip();
            AddItems(menu.Items, Items);
            return menu;
        }
    }

    /// <summary>A popup menu: its items shown at a point of a control.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu(string caption = "") : base(caption) { }

        /// <summary>Shows the visible items as a context menu at <paramref name="location"/> (client coordinates of
        /// <paramref name="control"/>); nothing is shown when no item is visible.</summary>
        public void ShowPopup(Control control, Point location)
        {
            ContextMenuStrip menu = CreateContextMenu();
            if (menu.Items.Count == 0) { menu.Dispose(); return; }
            // Disposed on the next message loop pass after closing, so an item's Click (raised after Closed) still runs.
            menu.Closed += (s, e) => control.BeginInvoke((MethodInvoker)menu.Dispose);
            menu.Show(control, location);
        }
    }

    public class DXMenuItemCollection : List<DXMenuItem>
    {
        /// <summary>The item with this caption, or null.</summary>
        public DXMenuItem this[string caption] => Find(i => i.Caption == caption);
    }
}
