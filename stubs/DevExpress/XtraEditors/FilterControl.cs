// Replacement for DevExpress.XtraEditors.FilterControl (not served by any registry here): a criteria editor on
// System.Windows.Forms that also applies its FilterString to the DataView it is given. Own code, written from the callers:
// FManageRightsGroups edits a rights group's condition with it (SourceControl = a row-less table whose columns Entity and
// ReconGroup carry the localized captions), CSecurityHandler.cs applies stored conditions to the recon-group view
// (SourceControl + FilterString + ApplyFilter, then DataView.ToTable()).
//
// The editor: a condition builder (field by caption, operator, value, "And"/"Or" to add it), the criteria text itself
// (editable), and a status line that shows whether the text is valid. Parsing and filtering: DevExpress.Data.Filtering.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// The criteria are edited as plain text, with a one-line condition builder above the text,
    /// unlike DevExpress's FilterControl, which shows them as a tree of clickable condition nodes.
    /// </summary>
    public class FilterControl : UserControl
    {
        readonly ComboBox fieldBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
        readonly ComboBox operatorBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        readonly TextBox valueBox = new TextBox { Width = 160 };
        readonly Button andButton = new Button { Text = "And", AutoSize = true };
        readonly Button orButton = new Button { Text = "Or", AutoSize = true };
        readonly Button clearButton = new Button { Text = "Clear", AutoSize = true };
        readonly TextBox editor = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, AcceptsReturn = false };
        readonly Label status = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 34, TextAlign = ContentAlignment.TopLeft };
        readonly ToolTip toolTip = new ToolTip();
        object sourceControl;

        public FilterControl()
        {
            var builder = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = true, Padding = new Padding(0, 0, 0, 2) };
            builder.Controls.AddRange(new Control[] { fieldBox, operatorBox, valueBox, andButton, orButton, clearButton });
            Controls.Add(editor);
            Controls.Add(status);
            Controls.Add(builder);

            foreach (var op in Operators) operatorBox.Items.Add(op);
            operatorBox.SelectedIndex = 0;
            operatorBox.SelectedIndexChanged += (s, e) => valueBox.Enabled = Enabled && ((FilterOperator)operatorBox.SelectedItem).NeedsValue;
            toolTip.SetToolTip(valueBox, "Value; for \"is any of\" / \"is none of\" separate the values with ;");
            toolTip.SetToolTip(andButton, "Add the condition, joined with And");
            toolTip.SetToolTip(orButton, "Add the condition, joined with Or");
            andButton.Click += (s, e) => AddCondition("And");
            orButton.Click += (s, e) => AddCondition("Or");
            clearButton.Click += (s, e) => { editor.Text = ""; editor.Focus(); };
            editor.TextChanged += (s, e) => ShowStatus();
            ShowStatus();
        }

        /// <summary>The data the filter applies to and whose columns the editor offers: a DataView, or a DataTable (its
        /// DefaultView).</summary>
        public object SourceControl
        {
            get => sourceControl;
            set { sourceControl = value; FillFields(); ShowStatus(); }
        }

        /// <summary>DevExpress criteria text, e.g. "[Entity] = 'A' Or [ReconGroup] In ('x', 'y')". Read back in normalised
        /// form when the text is valid, as typed when it is not (the status line then shows the error).</summary>
        public string FilterString
        {
            get
            {
                string text = editor.Text.Trim();
                if (text.Length == 0) return "";
                try { return CriteriaOperator.ToString(CriteriaOperator.Parse(text)); }
                catch (CriteriaParserException) { return editor.Text; }
            }
            set => editor.Text = value ?? "";
        }

        /// <summary>Filters SourceControl's DataView to the rows FilterString selects (empty text shows all rows).</summary>
        /// <exception cref="CriteriaParserException">FilterString is not valid criteria text.</exception>
        public void ApplyFilter()
        {
            DataView view = SourceView;
            if (view == null) return;
            DataViewFilter.Apply(view, CriteriaOperator.Parse(editor.Text));
        }

        /// <summary>
        /// Only a DataView or a DataTable is read. Any other SourceControl, such as the grid
        /// control that DevExpress's FilterControl accepts, gives null here, so the field list
        /// stays empty and ApplyFilter does nothing.
        /// </summary>
        DataView SourceView => sourceControl as DataView ?? (sourceControl as DataTable)?.DefaultView;

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            valueBox.Enabled = Enabled && (operatorBox.SelectedItem as FilterOperator)?.NeedsValue != false;
        }

        // ---- the field list ----

        sealed class FieldItem
        {
            public FieldItem(DataColumn column) { Column = column; }
            public DataColumn Column { get; }
            public override string ToString() =>
                string.IsNullOrEmpty(Column.Caption) || Column.Caption == Column.ColumnName ? Column.ColumnName : Column.Caption + " [" + Column.ColumnName + "]";
        }

        void FillFields()
        {
            fieldBox.Items.Clear();
            DataTable table = SourceView?.Table;
            if (table != null)
                foreach (DataColumn c in table.Columns) fieldBox.Items.Add(new FieldItem(c));
            if (fieldBox.Items.Count > 0) fieldBox.SelectedIndex = 0;
            int widest = fieldBox.Width;
            foreach (object item in fieldBox.Items) widest = Math.Max(widest, TextRenderer.MeasureText(item.ToString(), fieldBox.Font).Width + 24);
            fieldBox.DropDownWidth = widest;
        }

        // ---- the operators offered by the builder ----

        sealed class FilterOperator
        {
            public FilterOperator(string caption, bool needsValue, Func<string, Func<string>, string> build) { Caption = caption; NeedsValue = needsValue; Build = build; }
            public string Caption { get; }
            public bool NeedsValue { get; }
            /// <summary>(field "[Name]", value literal(s)) -> condition text.</summary>
            public Func<string, Func<string>, string> Build { get; }
            public override string ToString() => Caption;
        }

        static readonly FilterOperator[] Operators =
        {
            new FilterOperator("equals", true, (f, v) => f + " = " + v()),
            new FilterOperator("does not equal", true, (f, v) => f + " <> " + v()),
            new FilterOperator("begins with", true, (f, v) => "StartsWith(" + f + ", " + v() + ")"),
            new FilterOperator("ends with", true, (f, v) => "EndsWith(" + f + ", " + v() + ")"),
            new FilterOperator("contains", true, (f, v) => "Contains(" + f + ", " + v() + ")"),
            new FilterOperator("does not contain", true, (f, v) => "Not Contains(" + f + ", " + v() + ")"),
            new FilterOperator("is like (% any text, _ one character)", true, (f, v) => f + " Like " + v()),
            new FilterOperator("is any of", true, (f, v) => f + " In (" + v() + ")"),
            new FilterOperator("is none of", true, (f, v) => "Not " + f + " In (" + v() + ")"),
            new FilterOperator("is less than", true, (f, v) => f + " < " + v()),
            new FilterOperator("is less than or equal to", true, (f, v) => f + " <= " + v()),
            new FilterOperator("is greater than", true, (f, v) => f + " > " + v()),
            new FilterOperator("is greater than or equal to", true, (f, v) => f + " >= " + v()),
            new FilterOperator("is blank", false, (f, v) => "IsNullOrEmpty(" + f + ")"),
            new FilterOperator("is not blank", false, (f, v) => "Not IsNullOrEmpty(" + f + ")"),
        };

        /// <summary>Appends the builder's condition to the text, joined with And/Or.</summary>
        void AddCondition(string join)
        {
            if (!(fieldBox.SelectedItem is FieldItem field)) { ShowError("Choose a field first."); return; }
            var op = (FilterOperator)operatorBox.SelectedItem;
            string condition;
            try
            {
                bool list = op.Caption.StartsWith("is any") || op.Caption.StartsWith("is none");
                condition = op.Build("[" + field.Column.ColumnName.Replace("\\", "\\\\").Replace("]", "\\]") + "]",
                    () => list ? string.Join(", ", valueBox.Text.Split(';').Select(v => Literal(field.Column, v)))
                               : Literal(field.Column, valueBox.Text));
            }
            catch (FormatException e) { ShowError(e.Message); return; }

            string current = editor.Text.Trim();
            string combined = condition;
            if (current.Length > 0)
            {
                try { combined = CriteriaOperator.Parse("(" + current + ") " + join + " (" + condition + ")").ToString(); }
                catch (CriteriaParserException e) { ShowError("Correct the filter text before adding to it: " + e.Message); return; }
            }
            editor.Text = combined;
            editor.SelectionStart = editor.TextLength;
            valueBox.Text = "";
        }

        /// <summary>The typed value as a literal of the column's type: 'text', a number, #date# or True/False.</summary>
        static string Literal(DataColumn column, string text)
        {
            Type t = column.DataType;
            if (t == typeof(string) || t == typeof(char) || t == typeof(object))
                return "'" + (text ?? "").Replace("'", "''") + "'";
            text = (text ?? "").Trim();
            if (t == typeof(bool))
            {
                if (bool.TryParse(text, out bool b)) return b ? "True" : "False";
                throw new FormatException("Enter True or False for " + column.ColumnName + ".");
            }
            if (t == typeof(DateTime))
            {
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime d)
                    || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d))
                    return "#" + (d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) + "#";
                throw new FormatException("Enter a date for " + column.ColumnName + ".");
            }
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal m)
                || decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out m))
                return m.ToString(CultureInfo.InvariantCulture);
            throw new FormatException("Enter a number for " + column.ColumnName + ".");
        }

        // ---- the status line ----

        void ShowError(string message)
        {
            status.ForeColor = Color.Firebrick;
            status.Text = message;
        }

        void ShowStatus()
        {
            string text = editor.Text.Trim();
            if (text.Length == 0)
            {
                status.ForeColor = SystemColors.GrayText;
                status.Text = "No condition: every row is included.";
                return;
            }
            try
            {
                CriteriaOperator criteria = CriteriaOperator.Parse(text);
                DataTable table = SourceView?.Table;
                var unknown = table == null ? new List<string>()
                    : criteria.FieldNames().Where(n => !table.Columns.Contains(n)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                if (unknown.Count > 0)
                {
                    status.ForeColor = Color.DarkOrange;
                    status.Text = "Unknown field(s): " + string.Join(", ", unknown.Select(n => "[" + n + "]")) + " (read as empty).";
                }
                else
                {
                    status.ForeColor = Color.DarkGreen;
                    status.Text = "Valid condition.";
                }
            }
            catch (CriteriaParserException e)
            {
                ShowError(e.Message);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
