// Replacement for DevExpress.XtraEditors.TextEdit (not served by any registry here): a System.Windows.Forms.TextBox with
// the members 001_EvvaFen calls. ErrorText is shown as an error icon inside the editor's right end whose tooltip is the
// message (and as the editor's own tooltip). EditValue/EditValueChanged follow Text, so a WinForms Binding on "Text" or "EditValue"
// works. The right-click menu (Undo, Cut, Copy, Paste, Delete, Select All) is built as a DXPopupMenu and handed to
// Properties.BeforeShowMenu before it is shown, as FOpenTrans.ViewAndMenuEvents.cs expects.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox, BaseEdit
    {
        PictureBox errorIcon;
        ToolTip errorTip;
        string errorText = "";
        readonly ContextMenuStrip menuStrip = new ContextMenuStrip();

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            properties.Changed += Properties_Changed;
            ApplyProperties();
            menuStrip.Opening += MenuStrip_Opening;
            ContextMenuStrip = menuStrip;
            ContextMenu = null;   // Mono's TextBox otherwise shows its own built-in menu instead of ContextMenuStrip
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTextEdit Properties { get; }
        RepositoryItem BaseEdit.Properties => Properties;

        /// <summary>Accepted and ignored (a LayoutControl's shared style).</summary>
        public object StyleController { get; set; }

        /// <summary>The text; null and DBNull clear it.</summary>
        [Bindable(true)]
        public object EditValue { get => Text; set => Text = value == null || value is DBNull ? "" : Convert.ToString(value); }

        /// <summary>Raised whenever the text (EditValue) changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Validation message shown in the editor (an error icon at its right end, the message as tooltip);
        /// empty clears it.</summary>
        public string ErrorText
        {
            get => errorText;
            set
            {
                errorText = value ?? "";
                if (errorIcon == null && errorText.Length == 0) return;
                if (errorIcon == null)
                {
                    errorIcon = new PictureBox
                    {
                        Size = new System.Drawing.Size(16, 16),
                        Dock = DockStyle.Right,
                        SizeMode = PictureBoxSizeMode.Zoom,
                        Image = System.Drawing.SystemIcons.Error.ToBitmap(),
                        Cursor = Cursors.Default,
                    };
                    errorTip = new ToolTip();
                    Controls.Add(errorIcon);
                }
                errorIcon.Visible = errorText.Length > 0;
                errorTip.SetToolTip(errorIcon, errorText);
                errorTip.SetToolTip(this, errorText);
            }
        }

        void Properties_Changed(object sender, EventArgs e) => ApplyProperties();

        void ApplyProperties()
        {
            MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
            PasswordChar = Properties.PasswordChar;
            ReadOnly = Properties.ReadOnly;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(this);
        }

        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); Properties.RaiseKeyDown(this, e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); Properties.RaiseKeyUp(this, e); }

        /// <summary>The editor's menu: Undo, Cut, Copy, Paste, Delete, Select All (in that order: handlers index it).</summary>
        internal DXPopupMenu CreateMenu()
        {
            bool editable = !ReadOnly && Enabled;
            bool selection = SelectionLength > 0;
            bool password = PasswordChar != '\0' || UseSystemPasswordChar;
            var menu = new DXPopupMenu();
            menu.Items.Add(new DXMenuItem("Undo", (s, e) => Undo()) { Enabled = editable && CanUndo });
            menu.Items.Add(new DXMenuItem("Cut", (s, e) => Cut()) { Enabled = editable && selection && !password, BeginGroup = true });
            menu.Items.Add(new DXMenuItem("Copy", (s, e) => Copy()) { Enabled = selection && !password });
            menu.Items.Add(new DXMenuItem("Paste", (s, e) => Paste()) { Enabled = editable });
            menu.Items.Add(new DXMenuItem("Delete", (s, e) => SelectedText = "") { Enabled = editable && selection });
            menu.Items.Add(new DXMenuItem("Select All", (s, e) => SelectAll()) { Enabled = TextLength > 0, BeginGroup = true });
            return menu;
        }

        void MenuStrip_Opening(object sender, CancelEventArgs e)
        {
            DXPopupMenu menu = CreateMenu();
            Properties.RaiseBeforeShowMenu(this, new BeforeShowMenuEventArgs(menu));
            menuStrip.Items.Clear();
            DXSubMenuItem.AddItems(menuStrip.Items, menu.Items);
            e.Cancel = menuStrip.Items.Count == 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Properties.Changed -= Properties_Changed;
                errorIcon?.Image?.Dispose();
                errorTip?.Dispose();
                menuStrip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
