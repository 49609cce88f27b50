// Replacement for DevExpress.Spreadsheet (not served by any registry here): a workbook written as a real .xlsx through
// NPOI, with the members CMail.SendLogInfo calls (cell values, number formats, fill colour, auto filter, column fit).
// Rows and cells are SheetRow/SheetCell (never named by the callers): "Row" and "Cell" would be ambiguous with
// NPOI.SS.Formula.Functions, which FOpenTrans.LayoutsAndCellEditing.cs imports together with this namespace.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx }

    public class Workbook
    {
        internal readonly XSSFWorkbook Book = new XSSFWorkbook();
        internal readonly Dictionary<string, ICellStyle> NumberFormats = new Dictionary<string, ICellStyle>();

        public Workbook() { Worksheets = new WorksheetCollection(this); }

        public WorksheetCollection Worksheets { get; }
        /// <summary>
        /// Unit is stored but never read in this stub, so no size is converted to the chosen unit
        /// as DevExpress does.
        /// </summary>
        public DevExpress.Office.DocumentUnit Unit { get; set; }
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, while in DevExpress they lock the
        /// workbook against updates until EndUpdate is called.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        /// <summary>Writes the workbook; the stream stays open (CMail attaches it to a mail).</summary>
        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            // Only Xlsx is written and any other value, Undefined included, throws
            // NotSupportedException, whereas DevExpress also saves formats such as Xls and Csv.
            if (format != DocumentFormat.Xlsx) throw new NotSupportedException("Only Xlsx is written.");
            using (var buffer = new MemoryStream())
            {
                Book.Write(buffer, true);
                buffer.Position = 0;
                buffer.CopyTo(stream);
            }
            if (stream.CanSeek) stream.Position = 0;
        }
    }

    public class WorksheetCollection
    {
        readonly Workbook book;
        readonly List<Worksheet> sheets = new List<Worksheet>();
        internal WorksheetCollection(Workbook book) { this.book = book; }

        /// <summary>The sheet at <paramref name="index"/>; a new workbook has one sheet, "Sheet1".</summary>
        public Worksheet this[int index]
        {
            get
            {
                while (sheets.Count <= index)
                    sheets.Add(new Worksheet(book, book.Book.CreateSheet("Sheet" + (sheets.Count + 1))));
                return sheets[index];
            }
        }
    }

    public class Worksheet
    {
        internal readonly Workbook Book;
        internal readonly ISheet Sheet;
        internal Worksheet(Workbook book, ISheet sheet) { Book = book; Sheet = sheet; Rows = new RowCollection(this); AutoFilter = new SheetAutoFilter(this); }

        public RowCollection Rows { get; }
        public SheetAutoFilter AutoFilter { get; }
        /// <summary>Ranges by A1 reference: Range["A1:K20"].</summary>
        public RangeAccessor Range => new RangeAccessor(this);

        internal ICell GetCell(int row, int column)
        {
            IRow r = Sheet.GetRow(row) ?? Sheet.CreateRow(row);
            return r.GetCell(column) ?? r.CreateCell(column);
        }
    }

    /// <summary>Worksheet.Range["A1:K1"].</summary>
    public class RangeAccessor
    {
        readonly Worksheet sheet;
        internal RangeAccessor(Worksheet sheet) { this.sheet = sheet; }
        public CellRange this[string reference] => new CellRange(sheet, CellRangeAddress.ValueOf(reference));
    }

    public class RowCollection
    {
        readonly Worksheet sheet;
        internal RowCollection(Worksheet sheet) { this.sheet = sheet; }
        public SheetRow this[int index] => new SheetRow(sheet, index);
    }

    public class SheetRow
    {
        readonly Worksheet sheet;
        readonly int index;
        internal SheetRow(Worksheet sheet, int index) { this.sheet = sheet; this.index = index; }
        public SheetCell this[int column] => new SheetCell(sheet, sheet.GetCell(index, column));
    }

    public class SheetCell
    {
        readonly Worksheet sheet;
        readonly ICell cell;
        internal SheetCell(Worksheet sheet, ICell cell) { this.sheet = sheet; this.cell = cell; }

        /// <summary>Writes numbers, text, dates (date format unless NumberFormat is set) and times (fraction of a day).</summary>
        public object Value
        {
            set
            {
                switch (value)
                {
                    case null: cell.SetCellType(CellType.Blank); break;
                    case DBNull _: cell.SetCellType(CellType.Blank); break;
                    case string s: cell.SetCellValue(s); break;
                    case bool b: cell.SetCellValue(b); break;
                    case DateTime d: cell.SetCellValue(d); if (cell.CellStyle.DataFormat == 0) NumberFormat = "yyyy-mm-dd hh:mm:ss"; break;
                    case TimeSpan t: cell.SetCellValue(t.TotalDays); if (cell.CellStyle.DataFormat == 0) NumberFormat = "hh:mm:ss"; break;
                    case IConvertible c when value.GetType().IsPrimitive || value is decimal: cell.SetCellValue(Convert.ToDouble(c)); break;
                    default: cell.SetCellValue(value.ToString()); break;
                }
            }
        }

        /// <summary>Excel number format, e.g. "yyyy-mm-dd hh:mm:ss".</summary>
        public string NumberFormat
        {
            set
            {
                if (!sheet.Book.NumberFormats.TryGetValue(value, out ICellStyle style))
                {
                    style = sheet.Book.Book.CreateCellStyle();
                    style.DataFormat = sheet.Book.Book.CreateDataFormat().GetFormat(value);
                    sheet.Book.NumberFormats[value] = style;
                }
                cell.CellStyle = style;
            }
        }
    }

    public class CellRange
    {
        readonly Worksheet sheet;
        internal readonly CellRangeAddress Address;
        internal CellRange(Worksheet sheet, CellRangeAddress address) { this.sheet = sheet; Address = address; }

        /// <summary>Background colour of every cell of the range (keeps each cell's number format).</summary>
        public Color FillColor
        {
            set
            {
                var styles = new Dictionary<short, ICellStyle>();
                for (int r = Address.FirstRow; r <= Address.LastRow; r++)
                    for (int c = Address.FirstColumn; c <= Address.LastColumn; c++)
                    {
                        ICell cell = sheet.GetCell(r, c);
                        if (!styles.TryGetValue(cell.CellStyle.Index, out ICellStyle style))
                        {
                            var s = (XSSFCellStyle)sheet.Book.Book.CreateCellStyle();
                            s.CloneStyleFrom(cell.CellStyle);
                            s.SetFillForegroundColor(new XSSFColor(new[] { value.R, value.G, value.B }));
                            s.FillPattern = FillPattern.SolidForeground;
                            styles[cell.CellStyle.Index] = style = s;
                        }
                        cell.CellStyle = style;
                    }
            }
        }

        /// <summary>Widens the range's columns to their content.</summary>
        public void AutoFitColumns()
        {
            for (int c = Address.FirstColumn; c <= Address.LastColumn; c++)
            {
                // When NPOI cannot measure the text, the column gets a fixed width of 20
                // characters (in units of 1/256 character) instead of one fitted to its content.
                try { sheet.Sheet.AutoSizeColumn(c); }
                catch (Exception) { sheet.Sheet.SetColumnWidth(c, 20 * 256); } // no font metrics available
            }
        }
    }

    public class SheetAutoFilter
    {
        readonly Worksheet sheet;
        internal SheetAutoFilter(Worksheet sheet) { this.sheet = sheet; }
        public void Apply(CellRange range) => sheet.Sheet.SetAutoFilter(range.Address);
    }
}
