// Replacement for DevExpress.XtraLayout and DevExpress.XtraLayout.Utils (not served by any registry here): a layout panel
// on System.Windows.Forms.Panel with the members 001_EvvaFen calls. Items are laid out as caption + control rows in
// the order of their designer Location (top to bottom, left to right); an item whose Visibility is Never hides its row
// and its control; Enabled acts on the control. Sizes, spacing and appearance are accepted and ignored.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup root;

        public LayoutControl() { AutoScroll = true; }

        public LayoutControlGroup Root
        {
            get => root;
            set { root = value; if (root != null) root.Owner = this; PerformLayout(); }
        }

        public LayoutControlAppearance Appearance { get; } = new LayoutControlAppearance();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public void BeginInit() { }
        public void EndInit() { PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (root == null) return;
            const int margin = 6, gap = 4;
            var items = root.Items.OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X).ToList();
            int captionWidth = 0;
            foreach (var item in items.OfType<LayoutControlItem>().Where(i => i.TextVisible && i.IsShown))
                captionWidth = Math.Max(captionWidth, item.CaptionLabel.PreferredWidth);
            int y = margin, width = Math.Max(0, ClientSize.Width - 2 * margin);
            foreach (var item in items)
            {
                if (item is LayoutControlItem li)
                {
                    li.CaptionLabel.Visible = li.IsShown && li.TextVisible && li.Text.Length > 0;
                    if (li.CaptionLabel.Parent != this) Controls.Add(li.CaptionLabel);
                    if (li.Control != null) li.Control.Visible = li.IsShown;
                    if (!li.IsShown) continue;
                    int left = margin + (li.TextVisible ? captionWidth + gap : 0);
                    int height = li.Control?.Height ?? 20;
                    li.CaptionLabel.SetBounds(margin, y + 3, captionWidth, height);
                    if (li.Control != null) li.Control.SetBounds(left, y, Math.Max(20, width - left + margin), height);
                    y += height + gap;
                }
                else if (item is SimpleLabelItem si)
                {
                    if (si.CaptionLabel.Parent != this) Controls.Add(si.CaptionLabel);
                    si.CaptionLabel.Visible = si.IsShown;
                    if (!si.IsShown) continue;
                    si.CaptionLabel.SetBounds(margin, y, width, si.CaptionLabel.PreferredHeight + 2);
                    y += si.CaptionLabel.Height + gap;
                }
            }
        }
    }

    public class LayoutControlAppearance
    {
        public AppearanceObject Control { get; } = new AppearanceObject();
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        string text = "";
        LayoutVisibility visibility;

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get; set; } = true;
        public string CustomizationFormText { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();

        public string Text { get => text; set { text = value ?? ""; CaptionLabel.Text = text; Relayout(); } }
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; Relayout(); } }

        internal LayoutControlGroup Group { get; set; }
        internal bool IsShown => visibility != LayoutVisibility.Never && visibility != LayoutVisibility.OnlyInCustomization;
        internal Label CaptionLabel { get; } = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
        internal void Relayout() => Group?.Owner?.PerformLayout();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Items = new LayoutItemCollection(this); }
        public LayoutItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;
        internal LayoutControl Owner { get; set; }
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        readonly LayoutControlGroup group;
        internal LayoutItemCollection(LayoutControlGroup group) { this.group = group; }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BaseLayoutItem item) { item.Group = group; base.InsertItem(index, item); item.Relayout(); }
    }

    /// <summary>A caption + control row.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        bool enabled = true;

        public Control Control { get => control; set { control = value; if (control != null) control.Enabled = enabled; Relayout(); } }
        public bool Enabled { get => enabled; set { enabled = value; if (control != null) control.Enabled = value; CaptionLabel.Enabled = value; } }
        public Locations TextLocation { get; set; }
        public Utils.Padding Spacing { get; set; }
        public ContentAlignment ControlAlignment { get; set; }
    }

    /// <summary>A caption-only row.</summary>
    public class SimpleLabelItem : BaseLayoutItem
    {
        public bool AllowHotTrack { get; set; }
    }
}
