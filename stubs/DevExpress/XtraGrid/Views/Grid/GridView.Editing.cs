// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): in-place editing. The
// editor of a cell comes from its repository item (CustomRowCellEdit's choice or the column's ColumnEdit / default):
// a CheckEdit, TextEdit, ComboBoxEdit / ImageComboBoxEdit or hyperlink editor built on that same item (so the item's
// EditValueChanged, KeyDown, OpenLink ... handlers see it), placed over the cell as a child of the GridControl (the
// editor's Parent). PostEditor writes the edited value through SetRowCellValue (CellValueChanged) when it differs.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        BaseEdit activeEditor;
        GridColumn editColumn;
        object editRowKey;
        RepositoryItem editItem;
        bool editReadOnly;
        bool loadingEditor;
        bool posting;

        /// <summary>The in-place editor while a cell is edited, else null.</summary>
        public BaseEdit ActiveEditor => activeEditor;
        public bool IsEditing => activeEditor != null;
        internal GridColumn ActiveEditorColumn => activeEditor != null ? editColumn : null;

        /// <summary>The value in the active editor (null when not editing).</summary>
        public object EditingValue
        {
            get => activeEditor == null ? null : EditorValue();
            set { if (activeEditor != null) { loadingEditor = true; try { SetEditorValue(value); } finally { loadingEditor = false; } } }
        }

        bool CanEdit(int rowHandle, GridColumn column) =>
            column != null && IsDataRow(rowHandle) && OptionsBehavior.Editable && column.OptionsColumn.AllowEdit && Table != null;

        /// <summary>Opens the editor of the focused cell (ShowingEditor may cancel it; then ShownEditor).</summary>
        public void ShowEditor()
        {
            var t = Table;
            int h = FocusedRowHandle;
            var column = FocusedColumn;
            if (IsEditing || !CanEdit(h, column)) return;
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            if (e.Cancel) return;
            var item = EditItemFor(h, column);
            var editor = CreateEditor(item);
            if (!(editor is Control control)) return;

            MakeRowVisible(h);
            ShowFocusedRow();
            var dc = TableColumnOf(column);
            int vi = GetVisibleIndex(h);
            Rectangle r = dc != null && vi >= 0 && vi < t.RowCount ? t.GetCellDisplayRectangle(dc.Index, vi, false) : Rectangle.Empty;
            if (r.IsEmpty) { control.Dispose(); return; }
            r.Offset(t.Left, t.Top);

            activeEditor = editor;
            editColumn = column;
            editRowKey = KeyOfHandle(h);
            editItem = item;
            editReadOnly = OptionsBehavior.ReadOnly || column.OptionsColumn.ReadOnly || item.ReadOnly || column.IsComputed;
            control.Font = t.Font;
            control.Bounds = r;
            loadingEditor = true;
            try
            {
                GridControl.Controls.Add(control);
                control.BringToFront();
                SetEditorValue(GetRowCellValue(h, column));
                if (control is TextBoxBase tb) { tb.ReadOnly = editReadOnly; tb.SelectAll(); }
                if (control is CheckBox cb) { cb.AutoCheck = !editReadOnly; cb.BackColor = SystemColors.Window; cb.CheckAlign = ContentAlignment.MiddleCenter; }
                if (control is ComboBox combo) combo.Enabled = !editReadOnly;
            }
            finally { loadingEditor = false; }
            control.KeyDown += Editor_KeyDown;
            control.Leave += Editor_Leave;
            if (control is ComboBox cbx) cbx.SelectionChangeCommitted += (s, a) => PostEditor();
            control.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        BaseEdit CreateEditor(RepositoryItem item)
        {
            switch (item)
            {
                case RepositoryItemCheckEdit check: return new CheckEdit(check) { Text = "" };
                case RepositoryItemImageComboBox image: return new ImageComboBoxEdit(image);
                case RepositoryItemComboBox combo: return new ComboBoxEdit(combo);
                case RepositoryItemHyperLinkEdit link: return new GridHyperLinkEditor(link);
                case RepositoryItemMemoEdit memo: return new TextEdit(memo) { Multiline = true, AcceptsReturn = memo.AcceptsReturn, BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
                case RepositoryItemTextEdit text: return new TextEdit(text) { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
                default: return new TextEdit { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
            }
        }

        void SetEditorValue(object value)
        {
            switch (activeEditor)
            {
                case CheckEdit ce: ce.Checked = value is bool b && b; break;
                case ImageComboBoxEdit ic: ic.SelectedItem = editItem is RepositoryItemImageComboBox rc ? FindComboItem(rc, value) : null; break;
                case TextEdit te: te.Text = value is DateTime || value is decimal || value is double ? DisplayTextOf(editColumn, value) : (value == null || value is DBNull ? "" : Convert.ToString(value)); break;
                case null: break;
                default: activeEditor.EditValue = value; break;
            }
        }

        object EditorValue()
        {
            switch (activeEditor)
            {
                case CheckEdit ce: return ce.Checked;
                case ImageComboBoxEdit ic: return ic.SelectedItem is ImageComboBoxItem i ? i.Value ?? DBNull.Value : DBNull.Value;
                case GridHyperLinkEditor link: return link.EditValue;
                default: return activeEditor?.EditValue;
            }
        }

        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender != activeEditor) return;
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    if (sender is TextBox tb && tb.Multiline && tb.AcceptsReturn && !e.Control) return;
                    CloseEditor(); GridControl?.FocusTable(); e.Handled = true; e.SuppressKeyPress = true;
                    break;
                case Keys.Escape:
                    HideEditor(); GridControl?.FocusTable(); e.Handled = true; e.SuppressKeyPress = true;
                    break;
                case Keys.Tab:
                    CloseEditor(); GridControl?.FocusTable(); e.Handled = true;
                    break;
                case Keys.Up:
                case Keys.Down:
                    if (sender is ComboBox || (sender is TextBox m && m.Multiline)) return;
                    CloseEditor();
                    int vi = GetVisibleIndex(FocusedRowHandle) + (e.KeyCode == Keys.Down ? 1 : -1);
                    if (vi >= 0 && vi < RowCount) FocusedRowHandle = GetVisibleRowHandle(vi);
                    GridControl?.FocusTable();
                    e.Handled = true;
                    break;
            }
        }

        void Editor_Leave(object sender, EventArgs e)
        {
            if (sender == activeEditor && !posting) CloseEditor();
        }

        /// <summary>Writes the editor's value to the cell when it changed (EditValueChanging may change or cancel it).</summary>
        public override void PostEditor()
        {
            // This PostEditor returns nothing. DevExpress's PostEditor returns whether the value
            // was saved, so callers cannot test its result here. It also leaves the editor's value
            // unposted and returns quietly in several cases: when the editor is read-only, when
            // the row key no longer maps to a handle, and when EditValueChanging cancels.
            if (activeEditor == null || loadingEditor || posting || editReadOnly) return;
            int h = HandleOfKey(editRowKey);
            if (h == Invalid) return;
            object value = EditorValue();
            object current = GetRowCellValue(h, editColumn);
            if (SameValue(value, current)) return;
            var changing = new ChangingEventArgs(current, value);
            editItem?.RaiseEditValueChanging(activeEditor, changing);
            if (changing.Cancel) { loadingEditor = true; try { SetEditorValue(current); } finally { loadingEditor = false; } return; }
            value = changing.NewValue;
            posting = true;
            try { SetRowCellValue(h, editColumn, value); }
            finally { posting = false; }
        }

        bool SameValue(object edited, object current)
        {
            bool en = edited == null || edited is DBNull || (edited is string s && s.Length == 0);
            bool cn = current == null || current is DBNull;
            if (en || cn) return en == cn || (en && current is string cs && cs.Length == 0);
            if (!TryConvert(edited, current.GetType(), out object converted)) return false;
            if (activeEditor is TextEdit && (current is DateTime || current is decimal || current is double))
                return DisplayTextOf(editColumn, current) == Convert.ToString(edited);
            return Equals(converted, current) || CompareValues(converted, current) == 0 && converted.GetType() == current.GetType();
        }

        /// <summary>Posts the editor's value and closes it.</summary>
        public void CloseEditor()
        {
            if (activeEditor == null) return;
            PostEditor();
            HideEditor();
        }

        /// <summary>Closes the editor without posting.</summary>
        public void HideEditor()
        {
            var editor = activeEditor;
            if (editor == null) return;
            activeEditor = null;
            editColumn = null;
            editItem = null;
            if (editor is Control c)
            {
                bool hadFocus = c.ContainsFocus;
                c.KeyDown -= Editor_KeyDown;
                c.Leave -= Editor_Leave;
                c.Visible = false;
                c.Parent?.Controls.Remove(c);
                if (GridControl != null && GridControl.IsHandleCreated) GridControl.BeginInvoke(new Action(c.Dispose));
                else c.Dispose();
                if (hadFocus) GridControl?.FocusTable();
            }
            HiddenEditor?.Invoke(this, EventArgs.Empty);
            InvalidateDisplay();
        }

        /// <summary>Posts the editor and ends the edit of the focused row.</summary>
        public void UpdateCurrentRow()
        {
            PostEditor();
            // An exception thrown by EndEdit is discarded here without any report. DevExpress
            // instead passes a failed row update to its InvalidRowException event.
            if (GetFocusedRow() is System.Data.DataRowView v) { try { v.EndEdit(); } catch (Exception ex) when (!(ex is OutOfMemoryException)) { } }
        }

        /// <summary>
        /// This only hides the editor, without posting its value. Values already written to the row
        /// by PostEditor stay in place, unlike DevExpress, where CancelUpdateCurrentRow discards
        /// the changes made to the current row.
        /// </summary>
        public void CancelUpdateCurrentRow() => HideEditor();
    }

    /// <summary>The in-place editor of a RepositoryItemHyperLinkEdit: the cell text as a link; a click raises the
    /// item's OpenLink with the cell value.</summary>
    internal sealed class GridHyperLinkEditor : LinkLabel, BaseEdit
    {
        object value;

        internal GridHyperLinkEditor(RepositoryItemHyperLinkEdit properties)
        {
            Properties = properties;
            BackColor = SystemColors.Window;
            TextAlign = ContentAlignment.MiddleLeft;
            AutoSize = false;
            TabStop = true;
            UseMnemonic = false;
        }

        public RepositoryItemHyperLinkEdit Properties { get; }
        RepositoryItem BaseEdit.Properties => Properties;
        public bool ReadOnly => Properties.ReadOnly;

        public object EditValue
        {
            get => value;
            set
            {
                this.value = value;
                Text = value == null || value is DBNull ? "" : GridView.FormatValue(value, Properties.DisplayFormat.FormatString);
            }
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            Properties.RaiseOpenLink(this, new OpenLinkEventArgs(value));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Properties.RaiseKeyDown(this, e);
            if (!e.Handled && e.KeyCode == Keys.Enter) Properties.RaiseOpenLink(this, new OpenLinkEventArgs(value));
        }

        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); Properties.RaiseKeyUp(this, e); }
    }
}
