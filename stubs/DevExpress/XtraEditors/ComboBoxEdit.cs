// Replacement for DevExpress.XtraEditors.ComboBoxEdit and ImageComboBoxEdit (not served by any registry here): on
// System.Windows.Forms.ComboBox, items mirrored from Properties.Items, with the members 001_EvvaFen calls.
// TextEditStyles.Standard gives an editable combo, DisableTextEditor a pick-only list (setting Text then selects the item
// with that text, as SettingsUser's Binding on "Text" does). EditValue/EditValueChanged follow the selection and text.
// ImageComboBoxEdit shows each item's Description (with its SmallImages icon) and edits the item's Value.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox, BaseEdit
    {
        ListBoxDrawItemEventHandler drawItem;
        bool mirroring;

        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }

        internal ComboBoxEdit(RepositoryItemComboBox properties)
        {
            PropertiesCore = properties;
            properties.Changed += Properties_Changed;
            ApplyProperties();
        }

        internal RepositoryItemComboBox PropertiesCore { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemComboBox Properties => PropertiesCore;
        RepositoryItem BaseEdit.Properties => PropertiesCore;

        /// <summary>Accepted and ignored (a LayoutControl's shared style).</summary>
        public object StyleController { get; set; }

        public bool ReadOnly => PropertiesCore.ReadOnly;

        /// <summary>The selected item, or the typed text of an editable combo; setting selects the equal item (or sets the
        /// text of an editable combo).</summary>
        [Bindable(true)]
        public virtual object EditValue
        {
            get => SelectedItem ?? (Text.Length > 0 ? Text : null);
            set
            {
                if (value == null || value is DBNull) { SelectedIndex = -1; if (DropDownStyle != ComboBoxStyle.DropDownList) Text = ""; return; }
                int i = Items.IndexOf(value);
                if (i < 0) for (int k = 0; k < Items.Count; k++) if (Equals(Items[k]?.ToString(), value.ToString())) { i = k; break; }
                if (i >= 0) SelectedIndex = i;
                else if (DropDownStyle != ComboBoxStyle.DropDownList) Text = value.ToString();
                else SelectedIndex = -1;
            }
        }

        /// <summary>Raised when the selection or the text (EditValue) changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>The text; on a pick-only combo setting it selects the item with that text (none when there is none).</summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                if (DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    int i = value == null ? -1 : FindStringExact(value);
                    if (SelectedIndex != i) SelectedIndex = i;
                    return;
                }
                base.Text = value;
            }
        }

        /// <summary>Owner-draw hook with DevExpress arguments (Appearance to set colours and font).</summary>
        public new event ListBoxDrawItemEventHandler DrawItem
        {
            add { drawItem += value; DrawMode = DrawMode.OwnerDrawFixed; }
            remove { drawItem -= value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (drawItem == null) { DrawPlainItem(e); return; }
            ListBoxDrawItemEventArgs.Paint(this, e, drawItem, Font);
        }

        /// <summary>Draws an item when no DrawItem handler is attached (ImageComboBoxEdit adds its icon).</summary>
        internal virtual void DrawPlainItem(DrawItemEventArgs e) => base.OnDrawItem(e);

        void Properties_Changed(object sender, EventArgs e) => ApplyProperties();

        internal virtual ComboBoxStyle Style =>
            PropertiesCore.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;

        void ApplyProperties()
        {
            if (DropDownStyle != Style) DropDownStyle = Style;
            var selected = SelectedItem;
            string text = base.Text;
            mirroring = true;
            try
            {
                BeginUpdate();
                Items.Clear();
                foreach (var item in PropertiesCore.Items) Items.Add(item);
                EndUpdate();
            }
            finally { mirroring = false; }
            if (selected != null && Items.Contains(selected)) SelectedItem = selected;
            else if (DropDownStyle != ComboBoxStyle.DropDownList && base.Text != text) base.Text = text;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (mirroring) return;
            base.OnSelectedIndexChanged(e);
            // A pick-only combo's text is the selected item's: tell a Binding on "Text" (Mono raises no TextChanged here).
            if (DropDownStyle == ComboBoxStyle.DropDownList) base.OnTextChanged(EventArgs.Empty);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            PropertiesCore.RaiseEditValueChanged(this);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!mirroring && DropDownStyle != ComboBoxStyle.DropDownList && SelectedIndex < 0) EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) PropertiesCore.Changed -= Properties_Changed;
            base.Dispose(disposing);
        }
    }

    /// <summary>Combo whose items show a Description (and an icon from SmallImages) and edit a Value.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit() : this(new RepositoryItemImageComboBox()) { }
        internal ImageComboBoxEdit(RepositoryItemImageComboBox properties) : base(properties) { DrawMode = DrawMode.OwnerDrawFixed; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)PropertiesCore;

        /// <summary>Items are picked, never typed.</summary>
        internal override ComboBoxStyle Style => ComboBoxStyle.DropDownList;

        /// <summary>The selected item's Value (null when none); setting selects the item with that Value.</summary>
        public override object EditValue
        {
            get => (SelectedItem as ImageComboBoxItem)?.Value;
            set => SelectedItem = Properties.Items.GetItem(value);
        }

        internal override void DrawPlainItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= Items.Count) return;
            var item = Items[e.Index] as ImageComboBoxItem;
            Rectangle r = e.Bounds;
            ImageList images = Properties.SmallImages;
            if (item != null && images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
            {
                Image image = images.Images[item.ImageIndex];
                int y = r.Top + Math.Max(0, (r.Height - image.Height) / 2);
                e.Graphics.DrawImage(image, r.Left + 2, y, Math.Min(image.Width, r.Height), Math.Min(image.Height, r.Height));
                r = new Rectangle(r.Left + Math.Min(image.Width, r.Height) + 5, r.Top, Math.Max(0, r.Width - image.Width - 5), r.Height);
            }
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, r, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
        }
    }
}
