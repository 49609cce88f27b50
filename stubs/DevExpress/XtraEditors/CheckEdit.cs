// Replacement for DevExpress.XtraEditors.CheckEdit and CheckButton (not served by any registry here): both on
// System.Windows.Forms.CheckBox (CheckButton with the button look), with the members 001_EvvaFen calls. Checked raises
// CheckedChanged and EditValueChanged, so a WinForms Binding on "Checked" or "EditValue" writes the user's clicks back.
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
            properties.Changed += Properties_Changed;
            ApplyProperties();
        }

        /// <summary>Caption and read-only state; the Caption is the check box text.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCheckEdit Properties { get; }
        RepositoryItem BaseEdit.Properties => Properties;

        /// <summary>Accepted and ignored (a LayoutControl's shared style).</summary>
        public object StyleController { get; set; }

        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }

        /// <summary>The checked state as a bool (null, DBNull and anything but True uncheck).</summary>
        [Bindable(true)]
        public object EditValue { get => Checked; set => Checked = value is bool b && b; }

        /// <summary>Raised whenever the checked state (EditValue) changes.</summary>
        public event EventHandler EditValueChanged;

        public void Toggle() { if (!ReadOnly) Checked = !Checked; }

        void Properties_Changed(object sender, EventArgs e) => ApplyProperties();

        /// <summary>The caption is the check box text (SettingsUser blanks it and shows the layout item's text instead).</summary>
        void ApplyProperties()
        {
            Text = Properties.Caption;
            AutoCheck = !Properties.ReadOnly;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Properties.Changed -= Properties_Changed;
            base.Dispose(disposing);
        }
    }

    /// <summary>A toggle button: a CheckBox drawn as a button.</summary>
    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            base.Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        void ApplyAppearance()
        {
            if (Appearance.HasFont) Font = Appearance.Font;
            if (!Appearance.BackColor.IsEmpty) BackColor = Appearance.BackColor;
            if (!Appearance.ForeColor.IsEmpty) ForeColor = Appearance.ForeColor;
        }

        /// <summary>Colours and font: the font and colours set here are applied to the button.</summary>
        public new AppearanceObject Appearance { get; }
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
