// Replacement for DevExpress.XtraEditors.CheckEdit and CheckButton (not served by any registry here): both on
// System.Windows.Forms.CheckBox (CheckButton with the button look), with the members 001_EvvaFen calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox, BaseEdit
    {
        public CheckEdit() : this(new RepositoryItemCheckEdit()) { }

        internal CheckEdit(RepositoryItemCheckEdit properties)
        {
            Properties = properties;
            properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        /// <summary>Caption and read-only state; the Caption is the check box text.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCheckEdit Properties { get; }
        RepositoryItem BaseEdit.Properties => Properties;

        /// <summary>Accepted and ignored (a LayoutControl's shared style).</summary>
        public object StyleController { get; set; }

        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }

        public object EditValue { get => Checked; set => Checked = value is bool b && b; }

        public void Toggle() { if (!ReadOnly) Checked = !Checked; }

        void ApplyProperties()
        {
            if (Properties.Caption.Length > 0) Text = Properties.Caption;
            AutoCheck = !Properties.ReadOnly;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            Properties.RaiseEditValueChanged(this);
        }
    }

    /// <summary>A toggle button: a CheckBox drawn as a button.</summary>
    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            base.Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        /// <summary>Colours and font (accepted; the font is applied).</summary>
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
