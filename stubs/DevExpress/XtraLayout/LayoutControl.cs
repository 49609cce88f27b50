// Replacement for DevExpress.XtraLayout and DevExpress.XtraLayout.Utils (not served by any registry here): a layout panel
// on System.Windows.Forms.Panel with the members 001_EvvaFen calls (SettingsUser, SettingsProfile). Items are laid out as
// caption + control rows in the order of their designer Location (top to bottom, left to right), captions in one column
// as wide as the widest caption; Spacing.Left indents a row. An item whose Visibility is Never (or OnlyInCustomization)
// hides its row and its control; Enabled acts on the control and its caption. Caption fonts come from the item's
// AppearanceItemCaption, else the root group's; Appearance.Control.Font is given to the controls. Other sizes, spacing
// and appearance are accepted and ignored. The panel scrolls when the rows are taller than it.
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
        int initializing;

        public LayoutControl()
        {
            AutoScroll = true;
            Appearance.Control.Changed += (s, e) => ApplyControlFont();
        }

        public LayoutControlGroup Root
        {
            get => root;
            set
            {
                root = value;
                if (root != null) root.Owner = this;
                SyncCaptions();
                PerformLayout();
            }
        }

        public LayoutControlAppearance Appearance { get; } = new LayoutControlAppearance();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public void BeginInit() { initializing++; }
        public void EndInit()
        {
            if (initializing > 0) initializing--;
            SyncCaptions();
            ApplyControlFont();
            PerformLayout();
        }

        /// <summary>Adds the caption labels of the root's items to the panel (once each) and gives them their fonts.</summary>
        internal void SyncCaptions()
        {
            if (root == null) return;
            foreach (var item in root.Items)
            {
                if (item.CaptionLabel.Parent != this) Controls.Add(item.CaptionLabel);
                item.CaptionLabel.Font = item.AppearanceItemCaption.HasFont ? item.AppearanceItemCaption.Font
                    : root.AppearanceItemCaption.HasFont ? root.AppearanceItemCaption.Font : Font;
            }
        }

        void ApplyControlFont()
        {
            if (!Appearance.Control.HasFont || root == null) return;
            foreach (var item in root.Items.OfType<LayoutControlItem>())
                if (item.Control != null) item.Control.Font = Appearance.Control.Font;
        }

        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); SyncCaptions(); PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (root == null || initializing > 0) return;
            const int margin = 6, gap = 4;
            var items = root.Items.OrderBy(i => i.Location.Y).ThenBy(i => i.Location.X).ToList();
            int clientWidth = ClientSize.Width;
            int captionWidth = 0;
            foreach (var item in items.OfType<LayoutControlItem>().Where(i => i.TextVisible && i.IsShown && i.Text.Length > 0))
                captionWidth = Math.Max(captionWidth, item.CaptionLabel.PreferredWidth);
            // The caption column is capped by the stub's own rule: at most three fifths of the
            // client width and never below 60 pixels. A 500-pixel panel caps it at 300 and a
            // 90-pixel one at 60, so a longer caption is cut off. DevExpress sizes the caption
            // area from the items' text settings instead.
            captionWidth = Math.Min(captionWidth, Math.Max(60, clientWidth * 3 / 5));

            int top = margin + AutoScrollPosition.Y, x0 = margin + AutoScrollPosition.X;
            foreach (var item in items)
            {
                Label caption = item.CaptionLabel;
                if (item is LayoutControlItem li)
                {
                    bool showCaption = li.IsShown && li.TextVisible && li.Text.Length > 0;
                    caption.Visible = showCaption;
                    if (li.Control != null) li.Control.Visible = li.IsShown;
                    if (!li.IsShown) continue;
                    int indent = Math.Max(0, li.Spacing.Left);
                    int height = Math.Max(li.Control?.Height ?? 20, showCaption ? caption.PreferredHeight : 0);
                    int left = x0 + indent + (li.TextVisible && li.Text.Length > 0 ? captionWidth + gap : 0);
                    caption.SetBounds(x0 + indent, top, Math.Max(0, captionWidth - indent), height);
                    if (li.Control != null) li.Control.SetBounds(left, top, Math.Max(20, clientWidth - margin - (left - AutoScrollPosition.X)), li.Control.Height);
                    top += height + gap;
                }
                else
                {
                    // A nested LayoutControlGroup ends up here as a caption-only row. Its own
                    // Items get no caption label and no place from this method, whereas DevExpress
                    // draws a group with its child items inside it.
                    caption.Visible = item.IsShown && item.Text.Length > 0;
                    if (!caption.Visible) continue;
                    int height = caption.PreferredHeight + 2;
                    caption.SetBounds(x0, top, Math.Max(20, clientWidth - 2 * margin), height);
                    top += height + gap;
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
        bool textVisible = true;

        protected BaseLayoutItem() { AppearanceItemCaption.Changed += (s, e) => { Owner?.SyncCaptions(); Relayout(); }; }

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public bool TextVisible { get => textVisible; set { textVisible = value; Relayout(); } }
        public string CustomizationFormText { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();

        public string Text { get => text; set { text = value ?? ""; CaptionLabel.Text = text; Relayout(); } }
        public LayoutVisibility Visibility { get => visibility; set { visibility = value; Relayout(); } }

        internal LayoutControlGroup Group { get; set; }
        internal LayoutControl Owner => this is LayoutControlGroup g && g.Owner != null ? g.Owner : Group?.Owner;
        internal bool IsShown => visibility != LayoutVisibility.Never && visibility != LayoutVisibility.OnlyInCustomization;
        internal Label CaptionLabel { get; } = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, Visible = false };
        internal void Relayout() => Owner?.PerformLayout();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Items = new LayoutItemCollection(this); }
        public LayoutItemCollection Items { get; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;
        internal new LayoutControl Owner { get; set; }
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        readonly LayoutControlGroup group;
        internal LayoutItemCollection(LayoutControlGroup group) { this.group = group; }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Group = group;
            base.InsertItem(index, item);
            group.Owner?.SyncCaptions();
            item.Relayout();
        }
    }

    /// <summary>A caption + control row.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        bool enabled = true;

        public Control Control { get => control; set { control = value; if (control != null) control.Enabled = enabled; Relayout(); } }
        /// <summary>Enables or disables the row: its control and caption.</summary>
        public bool Enabled { get => enabled; set { enabled = value; if (control != null) control.Enabled = value; CaptionLabel.Enabled = value; } }
        /// <summary>
        /// Stored only: OnLayout always puts the caption to the left of the control. DevExpress
        /// places it above, to the right or below when this asks for it.
        /// </summary>
        public Locations TextLocation { get; set; }
        public Utils.Padding Spacing { get; set; }
        /// <summary>
        /// Stored only: the control is always stretched to the right margin. DevExpress uses this
        /// to align a control that is smaller than its item.
        /// </summary>
        public ContentAlignment ControlAlignment { get; set; }
    }

    /// <summary>A caption-only row.</summary>
    public class SimpleLabelItem : BaseLayoutItem
    {
        public bool AllowHotTrack { get; set; }
    }
}
