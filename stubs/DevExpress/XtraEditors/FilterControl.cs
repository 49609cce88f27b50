// Replacement for DevExpress.XtraEditors.FilterControl (not served by any registry here): a criteria editor on
// System.Windows.Forms (a text box holding the DevExpress criteria text) that applies its FilterString to the
// DataView it is given (CSecurityHandler.cs computes rights-group members that way). Parsing: DevExpress.Data.Filtering.
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors
{
    public class FilterControl : UserControl
    {
        readonly TextBox editor = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };

        public FilterControl() { Controls.Add(editor); }

        /// <summary>The data the filter applies to: a DataView, or a DataTable (its DefaultView).</summary>
        public object SourceControl { get; set; }

        /// <summary>DevExpress criteria text, e.g. "[Entity] = 'A' Or [ReconGroup] In ('x', 'y')".</summary>
        public string FilterString { get => editor.Text; set => editor.Text = value ?? ""; }

        /// <summary>Applies FilterString to SourceControl's DataView (empty text shows all rows).</summary>
        public void ApplyFilter()
        {
            DataView view = SourceControl as DataView ?? (SourceControl as DataTable)?.DefaultView;
            if (view == null) return;
            view.RowFilter = CriteriaOperator.Parse(FilterString)?.ToRowFilter() ?? "";
        }
    }
}
