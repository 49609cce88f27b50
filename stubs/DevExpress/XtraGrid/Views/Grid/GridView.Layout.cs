// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): layout persistence, xlsx
// export (through NPOI) and clipboard copy.
//
// The layout XML is the replacement's own form (documented in stubs/DevExpress/README.md):
//   <GridLayout version="1">
//     <Options Editable="true" ReadOnly="false" MultiSelect="true" MultiSelectMode="RowSelect" ShowGroupPanel="false"
//              ColumnAutoWidth="false" ShowIndicator="true" AutoExpandAllGroups="false"/>     (FullLayout only; optional)
//     <Column Name="colAmount" FieldName="Amount" Caption="Amount" VisibleIndex="3" Width="84"
//             SortOrder="Ascending" SortIndex="0" GroupIndex="-1" Filter="[Amount] &gt; 0"/>   (one per column)
//     <ActiveFilter>[Flag] Is Null</ActiveFilter>
//   </GridLayout>
// Columns are matched by Name, then FieldName; columns not in the layout are left as they are, layout columns the view
// does not have are skipped. Sorting, grouping and filters are written and read only with data settings
// (OptionsLayoutGrid.StoreDataSettings, or FullLayout). Anything else (attributes it cannot read, other XML such as
// DevExpress's own layouts) is ignored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        internal override OptionsLayoutBase DefaultLayoutOptions => OptionsLayout;

        static bool StoresData(OptionsLayoutBase options) =>
            options is OptionsLayoutGrid g ? g.StoreDataSettings : options != null;

        /// <summary>
        /// OptionsLayoutGrid.StoreAllOptions is never consulted here, so a grid layout options
        /// object never writes the Options element; only other layout options, such as FullLayout,
        /// do. In DevExpress, StoreAllOptions makes a grid layout carry the view options as well.
        /// </summary>
        static bool StoresOptions(OptionsLayoutBase options) => options != null && !(options is OptionsLayoutGrid);

        /// <summary>Writes the columns (order, widths, captions), with data settings the sorting, grouping and filters,
        /// with FullLayout a few behaviour options.</summary>
        public override void SaveLayoutToStream(Stream stream, OptionsLayoutBase options)
        {
            bool data = StoresData(options);
            var root = new XElement("GridLayout", new XAttribute("version", "1"));
            if (StoresOptions(options))
                root.Add(new XElement("Options",
                    new XAttribute("Editable", OptionsBehavior.Editable), new XAttribute("ReadOnly", OptionsBehavior.ReadOnly),
                    new XAttribute("MultiSelect", OptionsSelection.MultiSelect), new XAttribute("MultiSelectMode", OptionsSelection.MultiSelectMode),
                    new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel), new XAttribute("ColumnAutoWidth", OptionsView.ColumnAutoWidth),
                    new XAttribute("ShowIndicator", OptionsView.ShowIndicator), new XAttribute("AutoExpandAllGroups", OptionsBehavior.AutoExpandAllGroups)));
            foreach (var c in Columns)
            {
                var e = new XElement("Column", new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName),
                    new XAttribute("Caption", c.Caption ?? ""), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width));
                if (data)
                    e.Add(new XAttribute("SortOrder", SortInfo.OrderOf(c)), new XAttribute("SortIndex", SortInfo.IndexOf(c)),
                        new XAttribute("GroupIndex", groupOrder.IndexOf(c)), new XAttribute("Filter", c.FilterInfo.FilterString));
                root.Add(e);
            }
            if (data) root.Add(new XElement("ActiveFilter", activeFilterString));
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, OmitXmlDeclaration = false };
            using (var w = XmlWriter.Create(new NonClosingStream(stream), settings)) root.Save(w);
        }

        /// <summary>Restores a layout written by SaveLayoutToStream; what it cannot read is ignored.</summary>
        public override void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options)
        {
            XElement root;
            try { root = XElement.Load(new NonClosingStream(stream)); }
            catch (Exception ex) when (ex is XmlException || ex is IOException || ex is ArgumentException || ex is InvalidOperationException) { return; }
            if (root.Name.LocalName != "GridLayout") return;
            bool data = StoresData(options);
            string oldFilter = ActiveFilterString;
            BeginUpdate();
            BeginDataUpdate();
            try
            {
                var opt = root.Element("Options");
                if (opt != null)
                {
                    OptionsBehavior.Editable = Bool(opt, "Editable", OptionsBehavior.Editable);
                    OptionsBehavior.ReadOnly = Bool(opt, "ReadOnly", OptionsBehavior.ReadOnly);
                    OptionsSelection.MultiSelect = Bool(opt, "MultiSelect", OptionsSelection.MultiSelect);
                    if (Enum.TryParse((string)opt.Attribute("MultiSelectMode"), out GridMultiSelectMode mode)) OptionsSelection.MultiSelectMode = mode;
                    OptionsView.ShowGroupPanel = Bool(opt, "ShowGroupPanel", OptionsView.ShowGroupPanel);
                    OptionsView.ColumnAutoWidth = Bool(opt, "ColumnAutoWidth", OptionsView.ColumnAutoWidth);
                    OptionsView.ShowIndicator = Bool(opt, "ShowIndicator", OptionsView.ShowIndicator);
                    OptionsBehavior.AutoExpandAllGroups = Bool(opt, "AutoExpandAllGroups", OptionsBehavior.AutoExpandAllGroups);
                }
                var found = new List<(GridColumn Column, XElement Element)>();
                foreach (var e in root.Elements("Column"))
                {
                    string name = (string)e.Attribute("Name"), field = (string)e.Attribute("FieldName");
                    var c = (string.IsNullOrEmpty(name) ? null : Columns.ColumnByName(name)) ?? (string.IsNullOrEmpty(field) ? null : Columns.ColumnByFieldName(field));
                    if (c == null || found.Any(f => f.Column == c)) continue;
                    found.Add((c, e));
                    if (e.Attribute("Caption") != null) c.Caption = (string)e.Attribute("Caption");
                    if (Int(e, "Width") is int w && w > 0) c.LoadWidth(w);
                }
                // Visible order: hidden ones first, then the shown ones by their saved position.
                foreach (var f in found) if (Int(f.Element, "VisibleIndex") is int vi && vi < 0) f.Column.Visible = false;
                foreach (var f in found.Where(f => Int(f.Element, "VisibleIndex") >= 0).OrderBy(f => Int(f.Element, "VisibleIndex")))
                    f.Column.VisibleIndex = Int(f.Element, "VisibleIndex").Value;
                if (data)
                {
                    SortInfo.Clear();
                    foreach (var f in found.Where(f => (Int(f.Element, "SortIndex") ?? 0) >= 0).OrderBy(f => Int(f.Element, "SortIndex") ?? 0))
                        if (Enum.TryParse((string)f.Element.Attribute("SortOrder"), out ColumnSortOrder order) && order != ColumnSortOrder.None)
                            SortInfo.Set(f.Column, order);
                    if (found.Any(f => f.Element.Attribute("GroupIndex") != null))
                    {
                        groupOrder.Clear();
                        foreach (var f in found.Where(f => Int(f.Element, "GroupIndex") >= 0).OrderBy(f => Int(f.Element, "GroupIndex")))
                            groupOrder.Add(f.Column);
                    }
                    foreach (var f in found)
                        if (f.Element.Attribute("Filter") != null) f.Column.LoadFilterInfo(new ColumnFilterInfo((string)f.Element.Attribute("Filter")));
                    if (root.Element("ActiveFilter") != null) activeFilterString = (string)root.Element("ActiveFilter");
                }
                columnsDirty = true;
                sortChanged = true;
                rowsValid = false;
                rowsDirtyInLock = true;
            }
            finally { EndDataUpdate(); EndUpdate(); }
            PartnerColumnsChanged();
            PartnerSortChanged();
            if (ActiveFilterString != oldFilter) { PartnerFilterChanged(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        }

        static bool Bool(XElement e, string name, bool fallback) => bool.TryParse((string)e.Attribute(name), out bool b) ? b : fallback;
        static int? Int(XElement e, string name) => int.TryParse((string)e.Attribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : (int?)null;

        /// <summary>Lets XmlWriter/XElement use a caller's stream without closing it.</summary>
        sealed class NonClosingStream : Stream
        {
            readonly Stream inner;
            public NonClosingStream(Stream inner) { this.inner = inner; }
            public override bool CanRead => inner.CanRead;
            public override bool CanSeek => inner.CanSeek;
            public override bool CanWrite => inner.CanWrite;
            public override long Length => inner.Length;
            public override long Position { get => inner.Position; set => inner.Position = value; }
            public override void Flush() => inner.Flush();
            public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);
            public override long Seek(long offset, SeekOrigin origin) => inner.Seek(offset, origin);
            public override void SetLength(long value) => inner.SetLength(value);
            public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
            protected override void Dispose(bool disposing) { if (disposing) inner.Flush(); }
        }

        // ================================================================ export

        /// <summary>Writes the rows the view shows (in view order; group rows as a line of text) and its visible columns
        /// to an .xlsx file; captions first with OptionsPrint.PrintHeader. Numbers, dates and booleans are written as
        /// such, image-combo columns as their descriptions.</summary>
        public void ExportToXlsx(string filePath) => ExportToXlsx(filePath, new XlsxExportOptionsEx());

        /// <summary>
        /// The options argument is never read here, so export settings such as SheetName have no
        /// effect. The sheet is named from ViewCaption, or "Sheet" when that is empty, whereas
        /// DevExpress applies these settings to the export.
        /// </summary>
        public void ExportToXlsx(string filePath, XlsxExportOptionsEx options)
        {
            if (IsEditing) CloseEditor();
            EnsureRows();
            var book = new XSSFWorkbook();
            string sheetName = string.IsNullOrEmpty(ViewCaption) ? "Sheet" : ViewCaption;
            ISheet sheet = book.CreateSheet(NPOI.SS.Util.WorkbookUtil.CreateSafeSheetName(sheetName));
            var columns = visibleOrder.ToList();
            int r = 0;
            var headerStyle = book.CreateCellStyle();
            var bold = book.CreateFont();
            bold.IsBold = true;
            headerStyle.SetFont(bold);
            if (OptionsPrint.PrintHeader)
            {
                IRow header = sheet.CreateRow(r++);
                for (int i = 0; i < columns.Count; i++)
                {
                    var cell = header.CreateCell(i);
                    cell.SetCellValue(columns[i].OptionsColumn.ShowCaption ? columns[i].Caption : "");
                    cell.CellStyle = headerStyle;
                }
            }
            var styles = new Dictionary<string, ICellStyle>();
            ICellStyle StyleFor(string excelFormat)
            {
                if (!styles.TryGetValue(excelFormat, out var s))
                {
                    s = book.CreateCellStyle();
                    s.DataFormat = book.CreateDataFormat().GetFormat(excelFormat);
                    styles[excelFormat] = s;
                }
                return s;
            }
            var rowsToWrite = groups.Count == 0 ? Enumerable.Range(0, dataRows.Count).ToList() : AllRowsInOrder();
            foreach (int h in rowsToWrite)
            {
                IRow row = sheet.CreateRow(r++);
                if (h < 0)
                {
                    var g = GroupAt(h);
                    row.CreateCell(0).SetCellValue(new string(' ', g.Level * 2) + GroupText(g));
                    row.GetCell(0).CellStyle = headerStyle;
                    continue;
                }
                for (int i = 0; i < columns.Count; i++)
                {
                    var column = columns[i];
                    ICell cell = row.CreateCell(i);
                    object v = GetRowCellValue(h, column);
                    var item = EditItemFor(h, column);
                    if (v == null || v is DBNull || item is RepositoryItemImageComboBox) { string text = DisplayTextOf(column, v, h); if (text.Length > 0) cell.SetCellValue(text); }
                    else if (v is DateTime d)
                    {
                        cell.SetCellValue(d);
                        cell.CellStyle = StyleFor(ExcelDateFormat(column.DisplayFormat.FormatString.Length > 0 ? column.DisplayFormat.FormatString : item?.DisplayFormat.FormatString ?? "", d));
                    }
                    else if (v is bool b) cell.SetCellValue(b);
                    else if (IsNumber(v))
                    {
                        cell.SetCellValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
                        string f = ExcelNumberFormat(column.DisplayFormat.FormatString);
                        if (f != null) cell.CellStyle = StyleFor(f);
                    }
                    else cell.SetCellValue(DisplayTextOf(column, v, h));
                }
            }
            for (int i = 0; i < columns.Count; i++) sheet.SetColumnWidth(i, Math.Min(255 * 256, Math.Max(8, columns[i].Width / 7 + 2) * 256));
            using (var file = File.Create(filePath)) book.Write(file, false);
        }

        /// <summary>Every row in display order with all groups expanded.</summary>
        List<int> AllRowsInOrder()
        {
            var list = new List<int>();
            void Add(GroupRow g)
            {
                list.Add(g.Handle);
                foreach (int c in g.Children) if (c < 0) Add(GroupAt(c)); else list.Add(c);
            }
            foreach (var g in groups) if (g.Level == 0) Add(g);
            return list;
        }

        static string ExcelDateFormat(string netFormat, DateTime sample)
        {
            if (netFormat.Contains("H") || netFormat.Contains("h") || (netFormat.Length == 0 && sample.TimeOfDay != TimeSpan.Zero)) return "yyyy-mm-dd hh:mm";
            return "yyyy-mm-dd";
        }

        static string ExcelNumberFormat(string netFormat)
        {
            if (string.IsNullOrEmpty(netFormat)) return null;
            char k = char.ToUpperInvariant(netFormat[0]);
            int digits = netFormat.Length > 1 && int.TryParse(netFormat.Substring(1), out int d) ? d : 2;
            string dec = digits > 0 ? "." + new string('0', digits) : "";
            if (k == 'N') return "#,##0" + dec;
            if (k == 'F') return "0" + dec;
            return null;
        }

        /// <summary>Copies the selected rows (or cells) as tab-separated display texts, captions first unless
        /// OptionsClipboard.CopyColumnHeaders is False.</summary>
        public void CopyToClipboard()
        {
            string text = GetClipboardText();
            if (text.Length > 0)
            {
                try { Clipboard.SetText(text); }
                catch (Exception ex) when (ex is System.Runtime.InteropServices.ExternalException || ex is System.Threading.ThreadStateException || ex is InvalidOperationException) { }
            }
        }

        internal string GetClipboardText()
        {
            var rows = GetSelectedRows().Where(IsDataRow).ToList();
            if (rows.Count == 0) return "";
            var columns = CellSelection ? visibleOrder.Where(c => rows.Any(h => IsCellSelected(h, c))).ToList() : visibleOrder.ToList();
            var text = new StringBuilder();
            if (OptionsClipboard.CopyColumnHeaders != DefaultBoolean.False)
                text.Append(string.Join("\t", columns.Select(c => c.Caption))).Append("\r\n");
            foreach (int h in rows)
                text.Append(string.Join("\t", columns.Select(c => !CellSelection || IsCellSelected(h, c) ? DisplayTextOf(c, GetRowCellValue(h, c), h) : ""))).Append("\r\n");
            return text.ToString();
        }
    }
}
