// Replacement for DevExpress.XtraEditors.Repository (not served by any registry here): editor settings shared by a
// standalone editor (its Properties) and a grid column (its ColumnEdit). Only the members 001_EvvaFen calls.
// CreateEditor gives an editor built on the item itself, so the item's EditValueChanged, KeyDown, BeforeShowMenu ... see it.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        bool readOnly;
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnChanged(); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;

        /// <summary>Raised when a setting changes, so an owning editor can apply it.</summary>
        internal event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>An editor that uses this item as its Properties (so the item's events see it).</summary>
        internal virtual BaseEdit CreateEditor() => new TextEdit();

        internal void RaiseEditValueChanged(object editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);
        internal bool RaiseEditValueChanging(object editor, ChangingEventArgs e) { EditValueChanging?.Invoke(editor, e); return !e.Cancel; }
        internal void RaiseKeyDown(object editor, KeyEventArgs e) => KeyDown?.Invoke(editor, e);
        internal void RaiseKeyUp(object editor, KeyEventArgs e) => KeyUp?.Invoke(editor, e);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        char passwordChar;
        public int MaxLength { get => maxLength; set { maxLength = value; OnChanged(); } }
        public char PasswordChar { get => passwordChar; set { passwordChar = value; OnChanged(); } }
        /// <summary>Raised before the editor's context menu (Undo, Cut, Copy, Paste, Delete, Select All) is shown.</summary>
        public event BeforeShowMenuEventHandler BeforeShowMenu;
        internal void RaiseBeforeShowMenu(object editor, BeforeShowMenuEventArgs e) => BeforeShowMenu?.Invoke(editor, e);
        internal override BaseEdit CreateEditor() => new TextEdit(this);
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public bool AcceptsReturn { get; set; } = true;
        internal override BaseEdit CreateEditor() => new TextEdit(this) { Multiline = true, AcceptsReturn = AcceptsReturn, ScrollBars = ScrollBars.Vertical };
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items = CreateItems(); Items.Changed += (s, e) => OnChanged(); }
        public ComboBoxItemCollection Items { get; }
        protected virtual ComboBoxItemCollection CreateItems() => new ComboBoxItemCollection();
        internal override BaseEdit CreateEditor() => new ComboBoxEdit(this);
    }

    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
        protected override ComboBoxItemCollection CreateItems() => new ImageComboBoxItemCollection();
        public ImageList SmallImages { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        internal override BaseEdit CreateEditor() => new ImageComboBoxEdit(this);
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
        public StyleIndeterminate NullStyle { get; set; }
        internal override BaseEdit CreateEditor() => new CheckEdit(this);
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public bool SingleClick { get; set; }
        public bool StartLinkOnClickingEmptySpace { get; set; } = true;
        public event OpenLinkEventHandler OpenLink;
        internal void RaiseOpenLink(object editor, OpenLinkEventArgs e) => OpenLink?.Invoke(editor, e);
    }

    /// <summary>
    /// In this stub RepositoryItemDateEdit adds no members of its own, and because it inherits
    /// CreateEditor from RepositoryItemTextEdit its editor is a plain TextEdit. DevExpress's date
    /// editor instead opens a drop-down calendar for picking the date.
    /// </summary>
    public class RepositoryItemDateEdit : RepositoryItemButtonEdit { }
}
