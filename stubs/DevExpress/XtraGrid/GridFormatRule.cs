// Replacement for DevExpress.XtraGrid.GridFormatRule (not served by any registry here): conditional-format rules of a
// grid view, looked up by name. Only the members 001_EvvaFen calls; the grid may apply their appearance.
using System.Collections.ObjectModel;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    public class GridFormatRule
    {
        public string Name { get; set; } = "";
        public GridColumn Column { get; set; }
        public GridColumn ColumnApplyTo { get; set; }
        public bool ApplyToRow { get; set; }
        public bool Enabled { get; set; } = true;
        public FormatConditionRuleBase Rule { get; set; }
    }

    public class GridFormatRuleCollection : Collection<GridFormatRule>
    {
        /// <summary>The rule named <paramref name="name"/>, or null.</summary>
        public GridFormatRule this[string name]
        {
            get { foreach (var r in this) if (r.Name == name) return r; return null; }
        }
    }
}
