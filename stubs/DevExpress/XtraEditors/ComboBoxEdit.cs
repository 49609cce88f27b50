// Replacement for DevExpress.XtraEditors.ComboBoxEdit and ImageComboBoxEdit (not served by any registry here): on
// System.Windows.Forms.ComboBox, items mirrored from Properties.Items, with the members 001_EvvaFen calls.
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

        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }

        internal ComboBoxEdit(RepositoryItemComboBox properties)
        {
            PropertiesCore = properties;
            properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        internal RepositoryItemComboBox PropertiesCore { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemComboBox Properties => PropertiesCore;
        RepositoryItem BaseEdit.Properties => PropertiesCore;

        /// <summary>Accepted and ignored (a LayoutControl's shared style).</summary>
        public object StyleController { get; set; }

        public bool ReadOnly => PropertiesCore.ReadOnly;

        public virtual object EditValue { get => SelectedItem ?? Text; set => Text = value == null || value is DBNull ? "" : value.ToString(); }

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

        void ApplyProperties()
        {
            DropDownStyle = PropertiesCore.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            var selected = SelectedItem;
            BeginUpdate();
            Items.Clear();
            foreach (var item in PropertiesCore.Items) Items.Add(item);
            EndUpdate();
            if (selected != null && Items.Contains(selected)) SelectedItem = selected;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            PropertiesCore.RaiseEditValueChanged(this);
        }
    }

    /// <summary>Combo whose items show a Description and edit a Value.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        public ImageComboBoxEdit() : this(new RepositoryItemImageComboBox()) { }
        internal ImageComboBoxEdit(RepositoryItemImageComboBox properties) : base(properties) { }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)PropertiesCore;

        public override object EditValue
        {
            get => (SelectedItem as ImageComboBoxItem)?.Value;
            set => SelectedItem = Properties.Items.GetItem(value);
        }
    }
}
