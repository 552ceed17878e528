// Stand-in for Microsoft Excel's automation interface (Excel is a host program, not served here):
// only the members that the report's agent calls; the .xls is read and written through NPOI.
// Standing in for a Windows program, it takes backslashed paths.
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        /// <summary>
        /// Setting Visible changes nothing in this stub, unlike Excel, where it shows or hides the
        /// application window.
        /// </summary>
        public bool Visible;
        public Workbooks Workbooks = new Workbooks();
    }

    public class Workbooks
    {
        public Workbook Open(string Filename)
        {
            // Only the binary .xls format is read here, through NPOI's HSSF, while Excel also
            // opens its other workbook formats.
            using (FileStream stream = File.OpenRead(Workbook.LocalPath(Filename)))
            {
                return new Workbook(new HSSFWorkbook(stream));
            }
        }
    }

    public class Workbook
    {
        private IWorkbook book;

        internal Workbook(IWorkbook book)
        {
            this.book = book;
        }

        internal static string LocalPath(string Filename)
        {
            return Filename.Replace('\\', Path.DirectorySeparatorChar);
        }

        public Worksheet ActiveSheet
        {
            get { return new Worksheet(book.GetSheetAt(book.ActiveSheetIndex)); }
        }

        public void SaveAs(string Filename)
        {
            using (FileStream stream = File.Create(LocalPath(Filename)))
            {
                book.Write(stream);
            }
        }

        public void Close()
        {
            book.Close();
        }
    }

    public class Worksheet
    {
        public Range Cells;

        internal Worksheet(ISheet sheet)
        {
            Cells = new Range(sheet, 0, 0);
        }
    }

    public class Range
    {
        private ISheet sheet;
        private int row;
        private int column;

        internal Range(ISheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        public Range this[int RowIndex, int ColumnIndex]
        {
            get { return new Range(sheet, row + RowIndex - 1, column + ColumnIndex - 1); }
        }

        public object Value2
        {
            get
            {
                ICell cell = sheet.GetRow(row)?.GetCell(column);
                if (cell == null || cell.CellType == CellType.Blank)
                {
                    return null;
                }
                return cell.CellType == CellType.Numeric ? (object)cell.NumericCellValue : cell.StringCellValue;
            }
            set
            {
                ICell cell = (sheet.GetRow(row) ?? sheet.CreateRow(row)).GetCell(column, MissingCellPolicy.CREATE_NULL_AS_BLANK);
                if (value == null || "".Equals(value))
                {
                    cell.SetCellType(CellType.Blank);
                }
                else if (value is double)
                {
                    cell.SetCellValue((double)value);
                }
                else
                {
                    cell.SetCellValue(value.ToString());
                }
            }
        }
    }
}
