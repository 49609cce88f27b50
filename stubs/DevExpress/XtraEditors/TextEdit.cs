// Replacement for DevExpress.XtraEditors.TextEdit (not served by any registry here): a System.Windows.Forms.TextBox with
// the members 001_EvvaFen calls. ErrorText is shown through a WinForms ErrorProvider.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox, BaseEdit
    {
        ErrorProvider errorProvider;
        string errorText = "";

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTextEdit Properties { get; }
        RepositoryItem BaseEdit.Properties => Properties;

        /// <summary>Accepted and ignored (a LayoutControl's shared style).</summary>
        public object StyleController { get; set; }

        public object EditValue { get => Text; set => Text = value == null || value is DBNull ? "" : Convert.ToString(value); }

        /// <summary>Validation message shown next to the editor; empty clears it.</summary>
        public string ErrorText
        {
            get => errorText;
            set
            {
                errorText = value ?? "";
                if (errorProvider == null && errorText.Length == 0) return;
                if (errorProvider == null) errorProvider = new ErrorProvider();
                errorProvider.SetError(this, errorText);
            }
        }

        void ApplyProperties()
        {
            MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            PasswordChar = Properties.PasswordChar;
            ReadOnly = Properties.ReadOnly;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Properties.RaiseEditValueChanged(this);
        }

        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); Properties.RaiseKeyDown(this, e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); Properties.RaiseKeyUp(this, e); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) errorProvider?.Dispose();
            base.Dispose(disposing);
        }
    }
}
