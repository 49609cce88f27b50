// Replacement for DevExpress.Utils.Menu (not served by any registry here): the menu items the grid's popup menus hand to
// 001_EvvaFen (it swaps their icons), with only the members it calls.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption = "") { Caption = caption; }
        public string Caption { get; set; }
        public bool Visible { get; set; } = true;
        public Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        /// <summary>Identifies the item for Hide(id) calls; a GridStringId for grid menus.</summary>
        public object Tag { get; set; }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem(string caption = "") : base(caption) { }
        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();
    }

    public class DXMenuItemCollection : List<DXMenuItem>
    {
        /// <summary>The item with this caption, or null.</summary>
        public DXMenuItem this[string caption] => Find(i => i.Caption == caption);
    }
}
