// Replacement for Microsoft.Office.Interop.Excel, which needs Excel itself and cannot be had here:
// only the members 001_EvvaFen's FExport calls, writing a real .xlsx through NPOI.
using System;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }

    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    /// <summary>The application: its workbooks and the one made last.</summary>
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; internal set; }

        public void Quit()
        {
            // Only drops the active workbook; there is no Excel process to end.
            ActiveWorkbook = null;
        }
    }

    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public Workbook Add(object template)
        {
            // The template is ignored: each call makes a new workbook with one sheet named Sheet1,
            // which is what Excel gives for xlWBATWorksheet.
            return application.ActiveWorkbook = new Workbook();
        }
    }

    /// <summary>A workbook with one worksheet, saved as .xlsx.</summary>
    public class Workbook
    {
        internal readonly XSSFWorkbook Book = new XSSFWorkbook();

        public Workbook()
        {
            Worksheets = new Sheets(new Worksheet(this, Book.CreateSheet("Sheet1")));
        }

        public Sheets Worksheets { get; }

        public bool Saved { get; set; }

        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            // Every argument but filename is ignored: the file is always written as .xlsx whatever
            // fileFormat asks for, and an existing file is overwritten.
            using (FileStream stream = File.Create(filename.ToString()))
            {
                Book.Write(stream);
            }

            Saved = true;
        }

        /// <summary>
        /// Does nothing, so a saveChanges of true saves nothing, unlike Excel's Close.
        /// </summary>
        public void Close(object saveChanges = null)
        {
        }
    }

    public class Sheets
    {
        private readonly Worksheet[] sheets;

        internal Sheets(params Worksheet[] sheets)
        {
            this.sheets = sheets;
        }

        /// <summary>1-based, as in Excel.</summary>
        public object this[object index] => sheets[Convert.ToInt32(index) - 1];
    }

    public class Worksheet
    {
        internal readonly Workbook Workbook;
        internal readonly ISheet Sheet;

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            Workbook = workbook;
            Sheet = sheet;
            Cells = new Range(this, 0, 0, false);
            Columns = new Range(this, 0, 0, true);
        }

        public bool EnableAutoFilter { get; set; }

        /// <summary>Cells[row, column] (1-based): get a cell's Range, or set its value.</summary>
        public Range Cells { get; }

        /// <summary>Columns[column, missing]: a whole column, for its width.</summary>
        public Range Columns { get; }
    }

    /// <summary>One cell, a whole row or a whole column of a worksheet.</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int column;
        private readonly bool wholeColumn;

        internal Range(Worksheet sheet, int row, int column, bool wholeColumn)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.wholeColumn = wholeColumn;
            Font = new Font(this);
            Interior = new Interior(this);
        }

        public dynamic this[object rowIndex, object columnIndex]
        {
            get
            {
                return wholeColumn ? new Range(sheet, 0, Convert.ToInt32(rowIndex), true) : new Range(sheet, Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex), false);
            }

            set
            {
                new Range(sheet, Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex), false).Value = value;
            }
        }

        public Font Font { get; }

        public Interior Interior { get; }

        /// <summary>
        /// Styling this row, as with EntireRow.Font.Bold, reaches only the cells the row already
        /// has (see Style), while in Excel it covers the whole row, including cells filled later.
        /// </summary>
        public Range EntireRow => new Range(sheet, row, 0, false);

        public double ColumnWidth
        {
            get => sheet.Sheet.GetColumnWidth(column - 1) / 256.0;
            set => sheet.Sheet.SetColumnWidth(column - 1, (int)(value * 256));
        }

        /// <summary>
        /// Write-only, unlike Excel's Range.Value. A DateTime also gets the format yyyy-mm-dd;
        /// ints, doubles and decimals are stored as doubles, anything else as its text.
        /// </summary>
        public object Value
        {
            set
            {
                ICell cell = Cell();
                if (value is DateTime date)
                {
                    cell.SetCellValue(date);
                    Format("yyyy-mm-dd");
                }
                else if (value is decimal || value is double || value is int)
                {
                    cell.SetCellValue(Convert.ToDouble(value));
                }
                else
                {
                    cell.SetCellValue(value?.ToString());
                }
            }
        }

        public string NumberFormat
        {
            // The code is rewritten before use, so "# ##0,00" becomes "#,##0.00"; Excel takes
            // NumberFormat as given.
            set => Format(value.Replace(" ", ",").Replace(",00", ".00"));
        }

        internal ICell Cell()
        {
            IRow sheetRow = sheet.Sheet.GetRow(row - 1) ?? sheet.Sheet.CreateRow(row - 1);
            return sheetRow.GetCell(column - 1) ?? sheetRow.CreateCell(column - 1);
        }

        /// <summary>The style of this cell, or of every used cell of the row, changed by the action.</summary>
        internal void Style(Action<ICellStyle, IFont> change)
        {
            IRow sheetRow = sheet.Sheet.GetRow(row - 1) ?? sheet.Sheet.CreateRow(row - 1);
            foreach (ICell cell in column == 0 ? (System.Collections.Generic.IEnumerable<ICell>)sheetRow.Cells : new[] { Cell() })
            {
                IWorkbook book = sheet.Workbook.Book;
                ICellStyle style = book.CreateCellStyle();
                style.CloneStyleFrom(cell.CellStyle);
                IFont font = book.CreateFont();
                IFont old = cell.CellStyle.GetFont(book);
                font.IsBold = old.IsBold;
                font.Color = old.Color;
                change(style, font);
                style.SetFont(font);
                cell.CellStyle = style;
            }
        }

        private void Format(string format)
        {
            Style((style, font) => style.DataFormat = sheet.Workbook.Book.CreateDataFormat().GetFormat(format));
        }
    }

    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public bool Bold
        {
            set => range.Style((style, font) => font.IsBold = value);
        }

        /// <summary>An OLE colour (as ColorTranslator.ToOle gives it).</summary>
        public int Color
        {
            set => range.Style((style, font) => ((XSSFFont)font).SetColor(new XSSFColor(Rgb(value))));
        }

        internal static byte[] Rgb(int ole)
        {
            return new[] { (byte)(ole & 0xFF), (byte)((ole >> 8) & 0xFF), (byte)((ole >> 16) & 0xFF) };
        }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        public int Color
        {
            set => range.Style((style, font) =>
            {
                ((XSSFCellStyle)style).SetFillForegroundColor(new XSSFColor(Font.Rgb(value)));
                style.FillPattern = FillPattern.SolidForeground;
            });
        }
    }
}
