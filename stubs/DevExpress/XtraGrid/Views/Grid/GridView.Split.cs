// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): the split view's child.
// GridSplitContainer.ShowSplitView makes a copy of the main view (columns, options, format rules, sorting, grouping,
// filters and the event handlers, which DevExpress copies too: handlers then get the child as sender). While the
// container's SynchronizeViews is not False the two views are partners: column order/visibility/widths, sorting,
// grouping and filters changed in one are applied to the other. Focus, selection and CustomRowFilter stay per view.
using System.Linq;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>The other view of a synchronized split, else null.</summary>
        internal GridView SyncPartner { get; set; }
        bool applyingPartner;

        /// <summary>A new view with this view's columns, settings and event handlers (for the split container).</summary>
        internal GridView CreateSplitChild()
        {
            var child = new GridView { Name = Name + "Split", ViewCaption = ViewCaption };
            child.BeginDataUpdate();
            try
            {
                foreach (var c in Columns)
                {
                    var n = new GridColumn
                    {
                        Name = c.Name, FieldName = c.FieldName, Caption = c.Caption, Width = c.Width, MinWidth = c.MinWidth, MaxWidth = c.MaxWidth,
                        ColumnEdit = c.ColumnEdit, UnboundType = c.UnboundType, UnboundDataType = c.UnboundDataType,
                        UnboundExpression = c.UnboundExpression, SortMode = c.SortMode,
                    };
                    n.DisplayFormat.FormatType = c.DisplayFormat.FormatType;
                    n.DisplayFormat.FormatString = c.DisplayFormat.FormatString;
                    n.GroupFormat.FormatType = c.GroupFormat.FormatType;
                    n.GroupFormat.FormatString = c.GroupFormat.FormatString;
                    CopyOptions(c.OptionsColumn, n.OptionsColumn);
                    n.OptionsFilter.AllowFilter = c.OptionsFilter.AllowFilter;
                    n.OptionsFilter.AllowAutoFilter = c.OptionsFilter.AllowAutoFilter;
                    CopyAppearance(c.AppearanceCell, n.AppearanceCell);
                    CopyAppearance(c.AppearanceHeader, n.AppearanceHeader);
                    n.LoadFilterInfo(c.FilterInfo);
                    child.Columns.Add(n);
                }
                foreach (var c in visibleOrder) child.visibleOrder.Add(child.Columns[Columns.IndexOf(c)]);
                foreach (var s in SortInfo) child.SortInfo.Set(child.Columns[Columns.IndexOf(s.Column)], s.SortOrder);
                foreach (var g in groupOrder) child.groupOrder.Add(child.Columns[Columns.IndexOf(g)]);
                foreach (var r in FormatRules) child.FormatRules.Add(r);
                foreach (var s in GroupSummary) child.GroupSummary.Add(s);
                child.activeFilterString = activeFilterString;
                child.activeFilterEnabled = activeFilterEnabled;
                CopyOptions(OptionsBehavior, child.OptionsBehavior);
                CopyOptions(OptionsCustomization, child.OptionsCustomization);
                CopyOptions(OptionsFilter, child.OptionsFilter);
                CopyOptions(OptionsMenu, child.OptionsMenu);
                CopyOptions(OptionsNavigation, child.OptionsNavigation);
                CopyOptions(OptionsSelection, child.OptionsSelection);
                CopyOptions(OptionsView, child.OptionsView);
                CopyOptions(OptionsPrint, child.OptionsPrint);
                CopyOptions(OptionsClipboard, child.OptionsClipboard);
                child.OptionsLayout.StoreDataSettings = OptionsLayout.StoreDataSettings;
                child.OptionsLayout.StoreFormatRules = OptionsLayout.StoreFormatRules;
                foreach (var p in typeof(GridViewAppearances).GetProperties())
                    CopyAppearance((Utils.AppearanceObject)p.GetValue(Appearance), (Utils.AppearanceObject)p.GetValue(child.Appearance));
                child.IndicatorWidth = IndicatorWidth;
                child.BorderStyle = BorderStyle;
                CopyEventsTo(child);
                child.columnsDirty = true;
            }
            finally { child.EndDataUpdate(); }
            return child;
        }

        static void CopyOptions(object from, object to)
        {
            foreach (var p in from.GetType().GetProperties())
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0) p.SetValue(to, p.GetValue(from));
        }

        static void CopyAppearance(Utils.AppearanceObject from, Utils.AppearanceObject to)
        {
            to.BackColor = from.BackColor; to.BackColor2 = from.BackColor2; to.ForeColor = from.ForeColor; to.BorderColor = from.BorderColor;
            if (from.Options.UseFont || !ReferenceEquals(from.Font, System.Windows.Forms.Control.DefaultFont)) to.Font = from.Font;
            to.FontSizeDelta = from.FontSizeDelta; to.FontStyleDelta = from.FontStyleDelta;
            CopyOptions(from.Options, to.Options);
            CopyOptions(from.TextOptions, to.TextOptions);
        }

        GridColumn PartnerColumn(GridColumn source) =>
            (string.IsNullOrEmpty(source.Name) ? null : Columns.ColumnByName(source.Name)) ?? Columns.ColumnByFieldName(source.FieldName);

        void PartnerColumnsChanged()
        {
            var p = SyncPartner;
            if (p == null || applyingPartner || p.applyingPartner) return;
            p.applyingPartner = true;
            try
            {
                var order = visibleOrder.Select(p.PartnerColumn).Where(c => c != null).Distinct().ToList();
                p.visibleOrder.Clear();
                p.visibleOrder.AddRange(order);
                foreach (var c in Columns) { var pc = p.PartnerColumn(c); if (pc != null) pc.LoadWidth(c.Width); }
                p.columnsDirty = true;
                p.SyncDisplay();
            }
            finally { p.applyingPartner = false; }
        }

        void PartnerSortChanged()
        {
            var p = SyncPartner;
            if (p == null || applyingPartner || p.applyingPartner) return;
            p.applyingPartner = true;
            p.BeginDataUpdate();
            try
            {
                p.SortInfo.Clear();
                foreach (var s in SortInfo) { var pc = p.PartnerColumn(s.Column); if (pc != null) p.SortInfo.Set(pc, s.SortOrder); }
                p.groupOrder.Clear();
                foreach (var g in groupOrder) { var pc = p.PartnerColumn(g); if (pc != null) p.groupOrder.Add(pc); }
                p.sortChanged = true;
                p.columnsDirty = true;
                p.rowsValid = false;
                p.rowsDirtyInLock = true;
            }
            finally { p.EndDataUpdate(); p.applyingPartner = false; }
        }

        void PartnerFilterChanged()
        {
            var p = SyncPartner;
            if (p == null || applyingPartner || p.applyingPartner) return;
            p.applyingPartner = true;
            try
            {
                foreach (var c in Columns) { var pc = p.PartnerColumn(c); pc?.LoadFilterInfo(c.FilterInfo); }
                p.activeFilterString = activeFilterString;
                p.activeFilterEnabled = activeFilterEnabled;
                p.InvalidateRows();
                p.ColumnFilterChanged?.Invoke(p, System.EventArgs.Empty);
            }
            finally { p.applyingPartner = false; }
        }

        void PartnerFocusChanged() { }
    }
}
