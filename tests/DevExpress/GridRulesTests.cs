using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests.DevExpressGrid
{
    /// <summary>
    /// The grid rules the program's code leans on and that are easy to get wrong in the DevExpress replacement
    /// (stubs/DevExpress/XtraGrid): row handles that follow sorting, filtering and grouping, filter strings kept as
    /// given, column order as the designers set it, layouts that survive a round trip, the export of what is shown.
    /// </summary>
    public class GridRulesTests
    {
        /// <summary>Open transactions shaped as FOpenTrans binds them (AccountType 1 ledger, 2 bank).</summary>
        private static DataTable Transactions()
        {
            DataTable t = new DataTable();
            t.Columns.Add("TransID", typeof(long));
            t.Columns.Add("RSelect", typeof(bool));
            t.Columns.Add("Flag", typeof(byte));
            t.Columns.Add("Account", typeof(string));
            t.Columns.Add("Amount", typeof(decimal));
            t.Columns.Add("AccountType", typeof(byte));
            t.Columns.Add("Text", typeof(string));
            decimal[] amounts = { 100m, -250m, 30m, 250m, -40m, 5m };
            for (int i = 0; i < amounts.Length; i++)
            {
                t.Rows.Add((long)(i + 1), false, i == 2 ? (object)(byte)1 : DBNull.Value, i % 3 == 0 ? "1930" : "2440", amounts[i], (byte)(1 + i % 2), "Payment " + (i + 1));
            }
            return t;
        }

        /// <summary>A grid set up the way the designers set theirs up (BeginInit, columns, VisibleIndex, EndInit).</summary>
        private static GridView Grid(DataTable data, out GridControl grid)
        {
            grid = new GridControl();
            GridView view = new GridView();
            ((ISupportInitialize)grid).BeginInit();
            ((ISupportInitialize)view).BeginInit();
            grid.MainView = view;
            view.Columns.AddRange(new[]
            {
                new GridColumn { FieldName = "RSelect", Name = "colSelected", Visible = true, VisibleIndex = 0 },
                new GridColumn { FieldName = "Flag", Name = "colFlag", Visible = true, VisibleIndex = 1 },
                new GridColumn { FieldName = "Account", Name = "colAccount", Caption = "Account", Visible = true, VisibleIndex = 2 },
                new GridColumn { FieldName = "Amount", Name = "colAmount", Caption = "Amount", Visible = true, VisibleIndex = 3, SortMode = ColumnSortMode.Custom },
                new GridColumn { FieldName = "Text", Name = "colText", Caption = "Text", Visible = true, VisibleIndex = 4 },
                new GridColumn { FieldName = "TransID", Name = "colTransID" },
            });
            view.GridControl = grid;
            view.OptionsSelection.MultiSelect = true;
            ((ISupportInitialize)view).EndInit();
            ((ISupportInitialize)grid).EndInit();
            grid.DataSource = data;
            return view;
        }

        private static long[] Ids(GridView view) =>
            Enumerable.Range(0, view.DataRowCount).Select(h => Convert.ToInt64(view.GetRowCellValue(h, "TransID"))).ToArray();

        /// <summary>The absolute-amount sort FOpenTrans and FTestRule install (CustomColumnSort).</summary>
        private static void SortByAbsoluteAmount(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName != "Amount") return;
            e.Handled = true;
            e.Result = Math.Abs(Convert.ToDecimal(e.Value1)).CompareTo(Math.Abs(Convert.ToDecimal(e.Value2)));
        }

        public class RowHandles
        {
            [Fact]
            public void FollowTheCustomAbsoluteSort_AndTheFocusedRowFollowsItsRow()
            {
                DataTable data = Transactions();
                GridView view = Grid(data, out GridControl grid);
                view.CustomColumnSort += SortByAbsoluteAmount;
                view.FocusedRowHandle = 1;                       // TransID 2, -250

                view.Columns["Amount"].SortOrder = ColumnSortOrder.Ascending;

                Assert.Same(data, grid.DataSource);
                Assert.Equal(new long[] { 6, 3, 5, 1, 2, 4 }, Ids(view));
                Assert.Equal(4, view.FocusedRowHandle);
                Assert.Equal(2L, view.GetFocusedDataRow()["TransID"]);
                Assert.Same(data.Rows[1], view.GetDataRow(4));
            }

            [Fact]
            public void FollowTheFilters_AndCustomRowFilterDecidesWhenItHandlesTheRow()
            {
                GridView view = Grid(Transactions(), out _);
                view.Columns["Account"].FilterInfo = new ColumnFilterInfo("[Account] = '2440'");
                Assert.Equal(new long[] { 2, 3, 5, 6 }, Ids(view));

                view.CustomRowFilter += (s, e) =>
                {
                    if (Convert.ToByte(((GridView)s).GetListSourceRowCellValue(e.ListSourceRow, "AccountType")) != 2)
                    {
                        e.Visible = false;
                        e.Handled = true;
                    }
                };
                view.RefreshData();
                Assert.Equal(new long[] { 2, 6 }, Ids(view));
                Assert.Null(view.GetRowCellValue(2, "TransID"));           // a handle past DataRowCount reads as null
                Assert.False(view.IsValidRowHandle(2));
            }

            [Fact]
            public void OfGroupRowsAreNegative_AndDataRowsKeepTheirHandlesUnderCollapsedGroups()
            {
                GridView view = Grid(Transactions(), out _);
                view.CustomColumnSort += SortByAbsoluteAmount;
                view.Columns["Amount"].SortOrder = ColumnSortOrder.Ascending;

                view.Columns["Account"].Group();

                Assert.Equal(1, view.GroupCount);
                Assert.Equal(6, view.DataRowCount);
                Assert.Equal(2, view.RowCount);                              // both groups collapsed
                Assert.True(view.IsGroupRow(-1) && view.IsGroupRow(-2) && !view.IsValidRowHandle(-3));
                Assert.Equal("1930", view.GetGroupRowValue(-1));
                Assert.Equal(2, view.GetChildRowCount(-1));
                Assert.Equal(new long[] { 1, 4, 6, 3, 5, 2 }, Ids(view));   // grouped first, then by |Amount|
                Assert.Equal(-2, view.GetParentRowHandle(view.GetChildRowHandle(-2, 0)));

                view.ExpandAllGroups();
                Assert.Equal(8, view.RowCount);
                Assert.Equal(3, view.GetVisibleIndex(-2));
                Assert.Equal(2, view.GetVisibleRowHandle(4));
            }

            [Fact]
            public void KeepTheirRowsWhileALoopWritesValues_UntilTheViewIsRefreshed()
            {
                DataTable data = Transactions();
                GridView view = Grid(data, out _);
                view.Columns["RSelect"].FilterInfo = new ColumnFilterInfo("[RSelect] = False");
                Assert.Equal(6, view.DataRowCount);

                // checkAll in FOpenTrans.3.cs: for i < DataRowCount: GetDataRow(i)["RSelect"] = true
                for (int i = 0; i < view.DataRowCount; i++)
                {
                    view.GetDataRow(i)["RSelect"] = true;
                }

                Assert.All(data.Rows.Cast<DataRow>(), r => Assert.True((bool)r["RSelect"]));
                view.RefreshData();
                Assert.Equal(0, view.DataRowCount);
            }
        }

        public class Columns
        {
            [Fact]
            public void TakeTheDesignersVisibleIndexes_AndInsertAtAVisibleIndexAsDevExpressDoes()
            {
                GridView view = Grid(Transactions(), out _);
                Assert.Equal(new[] { "RSelect", "Flag", "Account", "Amount", "Text" }, view.VisibleColumns.Select(c => c.FieldName));
                Assert.Equal(-1, view.Columns["TransID"].VisibleIndex);

                // ExportToExcel in FOpenTrans.2.cs: the reversed column goes right after Amount, then Amount is hidden.
                GridColumn amount = view.Columns["Amount"];
                GridColumn reverse = new GridColumn { FieldName = "AmountReverse", Name = "AmountReverse", UnboundDataType = typeof(decimal), UnboundExpression = "[Amount] * -1" };
                view.Columns.Add(reverse);
                reverse.VisibleIndex = amount.VisibleIndex + 1;
                amount.Visible = false;

                Assert.Equal(3, reverse.VisibleIndex);
                Assert.Equal(-250m, view.GetRowCellValue(view.GetRowHandle(3), reverse));
                Assert.Equal(250m, view.GetRowCellValue(view.GetRowHandle(1), reverse));

                amount.Visible = true;                                        // shown again: appended
                Assert.Equal(view.VisibleColumns.Count - 1, amount.VisibleIndex);
            }

            [Fact]
            public void ByAnUnknownNameAreNull()
            {
                GridView view = Grid(Transactions(), out _);
                Assert.Null(view.Columns["NoSuchField"]);
                Assert.Null(view.Columns.ColumnByFieldName("NoSuchField"));
                Assert.Null(view.Columns.ColumnByName("colNoSuchColumn"));
                Assert.Null(view.FormatRules["FRuleNoSuchRule"]);
                Assert.Same(view.Columns[2], view.Columns.ColumnByName("colAccount"));
            }
        }

        public class Filters
        {
            [Fact]
            public void ColumnFilterStringIsReturnedExactlyAsBuilt_SoASecondClickRemovesIt()
            {
                GridView view = Grid(Transactions(), out _);
                GridColumn amount = view.Columns["Amount"];
                string filter = string.Format("[{0}] = '{1}' Or [{0}] = '{2}'", "Amount", 250m, -250m);

                amount.FilterInfo = new ColumnFilterInfo(filter);
                Assert.Equal(filter, amount.FilterInfo.FilterString);
                Assert.Equal(new long[] { 2, 4 }, Ids(view));
                Assert.Equal(filter, view.ActiveFilterString);

                if (amount.FilterInfo.FilterString == filter) amount.FilterInfo = new ColumnFilterInfo();
                Assert.Equal("", amount.FilterInfo.FilterString);
                Assert.Equal(6, view.DataRowCount);
            }

            [Fact]
            public void ActiveFilterStringIsReturnedAsSet_AndSettingItClearsTheColumnFilters()
            {
                GridView view = Grid(Transactions(), out _);
                int changes = 0;
                view.ColumnFilterChanged += (s, e) => changes++;
                view.Columns["Account"].FilterInfo = new ColumnFilterInfo("[Account] = '1930'");

                view.ActiveFilterString = "not(" + view.ActiveFilterString + ")";

                Assert.Equal("not([Account] = '1930')", view.ActiveFilterString);
                Assert.Equal("", view.Columns["Account"].FilterInfo.FilterString);
                Assert.Equal(new long[] { 2, 3, 5, 6 }, Ids(view));
                Assert.Equal(2, changes);
                view.ActiveFilterString = "";
                Assert.Equal(6, view.DataRowCount);
            }

            [Fact]
            public void FindFilterTextSearchesTheShownTextOfTheVisibleColumns_AndRaisesColumnFilterChanged()
            {
                GridView view = Grid(Transactions(), out _);
                int rowCountSeen = -1;
                view.ColumnFilterChanged += (s, e) => rowCountSeen = view.RowCount;     // FAnonymization counts here

                view.FindFilterText = "\"payment 3\"";

                Assert.Equal(1, rowCountSeen);
                Assert.Equal(new long[] { 3 }, Ids(view));
                view.FindFilterText = "";
                Assert.Equal(6, view.DataRowCount);
            }
        }

        public class Selection
        {
            [Fact]
            public void FollowsTheSelectedRowsAcrossSorting()
            {
                GridView view = Grid(Transactions(), out _);
                view.SelectRow(0);
                view.SelectRow(3);
                Assert.Equal(new[] { 0, 3 }, view.GetSelectedRows());

                view.Columns["Amount"].SortOrder = ColumnSortOrder.Descending;

                Assert.Equal(2, view.SelectedRowsCount);
                Assert.Equal(new long[] { 1, 4 }, view.GetSelectedRows().Select(h => Convert.ToInt64(view.GetRowCellValue(h, "TransID"))).OrderBy(x => x));
            }

            [Fact]
            public void OfCellsIsPerCell_AndCheckBoxSelectionIsTheBoundField()
            {
                DataTable data = Transactions();
                GridView view = Grid(data, out _);
                view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
                GridColumn account = view.Columns["Account"], amount = view.Columns["Amount"], text = view.Columns["Text"];

                view.SelectCells(1, account, 2, amount);

                Assert.True(view.IsCellSelected(2, amount));
                Assert.False(view.IsCellSelected(2, text));
                Assert.Equal(new[] { account, amount }, view.GetSelectedCells(1));
                Assert.Equal(new[] { 1, 2 }, view.GetSelectedRows());

                view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                view.OptionsSelection.CheckBoxSelectorField = "RSelect";
                view.ClearSelection();
                view.SelectRow(4);
                Assert.True((bool)data.Rows[4]["RSelect"]);
                Assert.True(view.IsRowSelected(4));
                Assert.Equal(new[] { 4 }, view.GetSelectedRows());
            }
        }

        public class Layout
        {
            [Fact]
            public void RoundTripKeepsColumnsOrderWidthsSortAndFilters_AndForeignXmlIsIgnored()
            {
                GridView view = Grid(Transactions(), out _);
                view.Columns["Amount"].Width = 123;
                view.Columns["Text"].VisibleIndex = 0;
                view.Columns["Amount"].SortOrder = ColumnSortOrder.Descending;
                view.Columns["Flag"].FilterInfo = new ColumnFilterInfo("[Flag] Is Null");
                MemoryStream saved = new MemoryStream();
                view.SaveLayoutToStream(saved);

                view.Columns["Amount"].Width = 50;
                view.Columns["Account"].Visible = false;
                view.ClearSorting();
                view.ActiveFilterString = "";
                saved.Position = 0;
                view.RestoreLayoutFromStream(saved);

                Assert.Equal(new[] { "Text", "RSelect", "Flag", "Account", "Amount" }, view.VisibleColumns.Select(c => c.FieldName));
                Assert.Equal(123, view.Columns["Amount"].Width);
                Assert.Equal(ColumnSortOrder.Descending, view.Columns["Amount"].SortOrder);
                Assert.Equal("[Flag] Is Null", view.Columns["Flag"].FilterInfo.FilterString);
                Assert.Equal(5, view.DataRowCount);

                view.RestoreLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes("<XtraSerializer version=\"1.0\"><property name=\"Columns\" /></XtraSerializer>")));
                view.RestoreLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes("not xml at all")));
                Assert.Equal(123, view.Columns["Amount"].Width);
                Assert.Equal(5, view.VisibleColumns.Count);
            }

            [Fact]
            public void WithoutDataSettingsLeavesSortingAndFilters()
            {
                GridView view = Grid(Transactions(), out _);
                view.Columns["Amount"].SortOrder = ColumnSortOrder.Ascending;
                OptionsLayoutGrid noData = new OptionsLayoutGrid { StoreDataSettings = false };
                MemoryStream saved = new MemoryStream();
                view.SaveLayoutToStream(saved, noData);

                view.Columns["Amount"].SortOrder = ColumnSortOrder.Descending;
                saved.Position = 0;
                view.RestoreLayoutFromStream(saved, noData);

                Assert.Equal(ColumnSortOrder.Descending, view.Columns["Amount"].SortOrder);
            }
        }

        public class Export
        {
            [Fact]
            public void XlsxHoldsTheShownRowsAndVisibleColumns()
            {
                GridView view = Grid(Transactions(), out _);
                view.Columns["Account"].FilterInfo = new ColumnFilterInfo("[Account] = '1930'");
                view.Columns["Amount"].DisplayFormat.FormatType = FormatType.Numeric;
                view.Columns["Amount"].DisplayFormat.FormatString = "N2";
                string file = Path.Combine(Path.GetTempPath(), "grid-rules-" + Guid.NewGuid().ToString("N") + ".xlsx");
                try
                {
                    view.ExportToXlsx(file, new global::DevExpress.XtraPrinting.XlsxExportOptionsEx { ExportType = global::DevExpress.Export.ExportType.WYSIWYG });

                    using (FileStream stream = File.OpenRead(file))
                    {
                        var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                        Assert.Equal(new[] { "RSelect", "Flag", "Account", "Amount", "Text" }, Enumerable.Range(0, 5).Select(i => sheet.GetRow(0).GetCell(i).StringCellValue));
                        Assert.Equal(2, sheet.LastRowNum);
                        Assert.Equal(new[] { 100.0, 250.0 }, new[] { sheet.GetRow(1).GetCell(3).NumericCellValue, sheet.GetRow(2).GetCell(3).NumericCellValue });
                        Assert.Equal("Payment 4", sheet.GetRow(2).GetCell(4).StringCellValue);
                    }
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        public class Editing
        {
            [Fact]
            public void ACheckEditorIsAChildOfTheGridControl_AndPostingItRaisesCellValueChanged()
            {
                DataTable data = Transactions();
                using (Form form = new Form { Width = 600, Height = 300 })
                {
                    GridView view = Grid(data, out GridControl grid);
                    RepositoryItemCheckEdit check = new RepositoryItemCheckEdit();
                    grid.RepositoryItems.Add(check);
                    view.Columns["RSelect"].ColumnEdit = check;
                    grid.Dock = DockStyle.Fill;
                    form.Controls.Add(grid);
                    form.Show();
                    Application.DoEvents();
                    GridControl parentSeen = null;
                    // repositoryItemCheckEdit1_EditValueChanged in FOpenTrans.4.cs
                    check.EditValueChanged += (s, e) =>
                    {
                        parentSeen = (s as BaseEdit).Parent as GridControl;
                        parentSeen.MainView.PostEditor();
                        (parentSeen.FocusedView as GridView).UpdateCurrentRow();
                    };
                    string changed = null;
                    view.CellValueChanged += (s, e) => changed = e.Column.FieldName + " " + e.RowHandle + " " + e.Value;

                    view.FocusedRowHandle = 2;
                    view.FocusedColumn = view.Columns["RSelect"];
                    view.ShowEditor();
                    Assert.True(view.ActiveEditor is CheckEdit);
                    ((CheckEdit)view.ActiveEditor).Toggle();

                    Assert.Same(grid, parentSeen);
                    Assert.Equal("RSelect 2 True", changed);
                    Assert.True((bool)data.Rows[2]["RSelect"]);
                    view.CloseEditor();
                    Assert.Null(view.ActiveEditor);
                }
            }

            [Fact]
            public void ShowingEditorCanRefuseTheEditor()
            {
                using (Form form = new Form { Width = 600, Height = 300 })
                {
                    GridView view = Grid(Transactions(), out GridControl grid);
                    grid.Dock = DockStyle.Fill;
                    form.Controls.Add(grid);
                    form.Show();
                    Application.DoEvents();
                    view.ShowingEditor += (s, e) => e.Cancel = true;
                    view.FocusedColumn = view.Columns["Text"];

                    view.ShowEditor();

                    Assert.Null(view.ActiveEditor);
                    Assert.False(view.IsEditing);
                }
            }
        }
    }
}
