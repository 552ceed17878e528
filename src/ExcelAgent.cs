/*
 * Fills an Excel template: Open loads the workbook, CreateNewSheet takes its active sheet and sets
 * the temp save path, the other methods write cells, and Save and Close finish. Cell writes need
 * CreateNewSheet first, which in turn needs Open first.
 */
using System.Data;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;

namespace WPFExcelReport
{
    public class ExcelAgent
    {
        public Excel.Application _app = new Excel.Application();
        public string Company;
        public string strExcelFile;
        public string FileName;
        private Excel.Workbook workbook;
        private Excel.Worksheet sheet;

        /// <summary>
        /// Path of name.xls in the temp folder, shared by CreateNewSheet and CheckWorkBook so both
        /// point at the same file.
        /// </summary>
        private string WorkFile(string name)
        {
            return Path.Combine(Path.GetTempPath(), name + ".xls");
        }

        public void Open(string file)
        {
            workbook = _app.Workbooks.Open(file);
        }

        public void CreateNewSheet(string orderno, string sheetName, string name, string title, string krs)
        {
            sheet = workbook.ActiveSheet;
            FileName = WorkFile(name);
        }

        /// <summary>
        /// Writes each value as text, table row i and column j going to sheet row+i and column+j.
        /// </summary>
        public void DataTableToExcel(DataTable table, int row, int column)
        {
            for (int i = 0; i < table.Rows.Count; i++)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                {
                    sheet.Cells[row + i, column + j].Value2 = table.Rows[i][j].ToString();
                }
            }
        }

        public void BatchConvert2Number(int row1, int column1, int row2, int column2)
        {
            double number;
            for (int row = row1; row <= row2; row++)
            {
                for (int column = column1; column <= column2; column++)
                {
                    Excel.Range cell = sheet.Cells[row, column];
                    // Only text that parses as a double is replaced, so labels and blank cells
                    // stay as they are.
                    if (double.TryParse(cell.Value2 as string, out number))
                    {
                        cell.Value2 = number;
                    }
                }
            }
        }

        public void SetCellValue(int row, int column, string text, bool isNumber)
        {
            // With isNumber true, text that is not a number makes double.Parse throw.
            sheet.Cells[row, column].Value2 = isNumber ? (object)double.Parse(text) : text;
        }

        public void CheckWorkBook(string name)
        {
            string file = WorkFile(name);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public void Save(string file)
        {
            // An empty file name saves to the temp path set by CreateNewSheet.
            workbook.SaveAs(file == "" ? FileName : file);
        }

        public void Close()
        {
            workbook.Close();
        }
    }
}
