// Replacement for DevExpress.XtraGrid.Views.Grid.GridView (not served by any registry here): layout persistence, xlsx
// export (through NPOI) and clipboard copy. The layout XML is the replacement's own form
// (<GridLayout><Column .../><ActiveFilter>..</ActiveFilter></GridLayout>); anything else (old DevExpress XML) is ignored.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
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
        bool StoresData(OptionsLayoutBase options) => (options as OptionsLayoutGrid ?? OptionsLayout).StoreDataSettings;

        /// <summary>Writes the visible columns, order, widths, sort and (with StoreDataSettings) filters.</summary>
        public override void SaveLayoutToStream(Stream stream, OptionsLayoutBase options)
        {
            bool data = StoresData(options);
            var root = new XElement("GridLayout",
                Columns.Select(c => new XElement("Column",
                    new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width),
                    new XAttribute("SortOrder", data ? c.SortOrder : ColumnSortOrder.None),
                    new XAttribute("Filter", data ? c.FilterInfo.FilterString : ""))),
                new XElement("ActiveFilter", data ? activeFilterString : ""));
            var bytes = Encoding.UTF8.GetBytes(root.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Restores a layout written by SaveLayoutToStream; unknown XML is ignored.</summary>
        public override void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options)
        {
            XElement root;
            try { root = XElement.Load(stream); }
            catch (Exception) { return; }
            if (root.Name != "GridLayout") return;
            bool data = StoresData(options);
            BeginUpdate();
            try
            {
                foreach (var e in root.Elements("Column"))
                {
                    string name = (string)e.Attribute("Name"), field = (string)e.Attribute("FieldName");
                    var c = (string.IsNullOrEmpty(name) ? null : Columns.ColumnByName(name)) ?? Columns.ColumnByFieldName(field);
                    if (c == null) continue;
                    c.VisibleIndex = (int?)e.Attribute("VisibleIndex") ?? c.VisibleIndex;
                    c.Width = (int?)e.Attribute("Width") ?? c.Width;
                    if (!data) continue;
                    if (Enum.TryParse((string)e.Attribute("SortOrder"), out ColumnSortOrder order)) c.SortOrder = order;
                    c.FilterInfo = new ColumnFilterInfo((string)e.Attribute("Filter") ?? "");
                }
                if (data) activeFilterString = (string)root.Element("ActiveFilter") ?? "";
            }
            finally { EndUpdate(); }
        }

        /// <summary>Writes the shown rows and visible columns to an .xlsx file (captions first with PrintHeader).</summary>
        public void ExportToXlsx(string filePath, XlsxExportOptionsEx options)
        {
            var book = new XSSFWorkbook();
            ISheet sheet = book.CreateSheet(string.IsNullOrEmpty(ViewCaption) ? "Sheet1" : ViewCaption);
            var columns = VisibleColumns;
            int r = 0;
            if (OptionsPrint.PrintHeader)
            {
                IRow header = sheet.CreateRow(r++);
                for (int i = 0; i < columns.Count; i++) header.CreateCell(i).SetCellValue(columns[i].Caption);
            }
            ICellStyle dateStyle = book.CreateCellStyle();
            dateStyle.DataFormat = book.CreateDataFormat().GetFormat("yyyy-mm-dd");
            for (int h = 0; h < RowCount; h++)
            {
                IRow row = sheet.CreateRow(r++);
                for (int i = 0; i < columns.Count; i++)
                {
                    ICell cell = row.CreateCell(i);
                    object v = GetRowCellValue(h, columns[i]);
                    if (columns[i].ColumnEdit is RepositoryItemImageComboBox || v == null || v is DBNull) cell.SetCellValue(GetDisplayText(h, columns[i]));
                    else if (v is DateTime d) { cell.SetCellValue(d); cell.CellStyle = dateStyle; }
                    else if (v is bool b) cell.SetCellValue(b);
                    else if (v is IConvertible && (v.GetType().IsPrimitive || v is decimal)) cell.SetCellValue(Convert.ToDouble(v));
                    else cell.SetCellValue(GetDisplayText(h, columns[i]));
                }
            }
            using (var file = File.Create(filePath)) book.Write(file, false);
        }

        /// <summary>Copies the selected rows (or cells) as tab-separated text.</summary>
        public void CopyToClipboard()
        {
            var columns = VisibleColumns;
            var text = new StringBuilder();
            if (OptionsClipboard.CopyColumnHeaders != DefaultBoolean.False)
                text.AppendLine(string.Join("\t", columns.Select(c => c.Caption)));
            foreach (int h in GetSelectedRows())
            {
                var cells = CellSelection ? GetSelectedCells(h) : columns.ToArray();
                text.AppendLine(string.Join("\t", cells.Select(c => GetDisplayText(h, c))));
            }
            if (text.Length > 0) Clipboard.SetText(text.ToString());
        }
    }
}
