/*
 * Tests the order query and the Excel output against a SQLite file built from dstplan.sql. Each
 * test instance inserts four rows, A100/001 to 003 (003 with status J) and B200/001, with their
 * text columns stored as GB2312 bytes read as ISO-8859-1, which the query must decode. Query
 * passes a one-row UI table to BuildDSTPLANData, and Rows reduces the VKPOS result to ORDERNO/FPOS
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Text;
using IntexReptServ;
using Mono.Data.Sqlite;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using WPFExcelReport;
using Xunit;

public class DSTPLANTests
{
    private IntexReptServBLClient proxy;

    // ORDERNO, FPOS, STARTDATE (order date), REQDATE (ship date), QTY, STATUS, text of NAME and the other GB2312 columns
    public DSTPLANTests()
    {
        // A new GUID-named file for each test instance, so tests do not share a database.
        string db = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        using (SqliteConnection connection = new SqliteConnection(db))
        {
            connection.Open();
            new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dstplan.sql")), connection).ExecuteNonQuery();
            Insert(connection, "B200", "001", "20260105", "20260301", "1500.5", "", "棉布");
            Insert(connection, "A100", "002", "20260110", "20260420", "300", "", "经纱");
            Insert(connection, "A100", "001", "20260201", "20260215", "12", "", "织造厂");
            Insert(connection, "A100", "003", "20260110", "20260301", "7", "J", "完成");
        }
        proxy = new IntexReptServBLClient(db);
    }

    private static void Insert(SqliteConnection connection, params string[] values)
    {
        SqliteCommand command = new SqliteCommand("insert into DSTPLAN (ORDERNO, FPOS, STARTDATE, REQDATE, QTY, UNIT, STATUS, NAME, YARN, BEAM, FACTORY, SUPPLIER, GPFACTORY)"
            + " values (@ORDERNO, @FPOS, @STARTDATE, @REQDATE, @QTY, 'M', @STATUS, @TEXT, @TEXT, @TEXT, @TEXT, @TEXT, @TEXT)", connection);
        string[] names = { "@ORDERNO", "@FPOS", "@STARTDATE", "@REQDATE", "@QTY", "@STATUS", "@TEXT" };
        // Stores the GB2312 bytes one byte per character through ISO-8859-1; for example, 棉布 is
        // four bytes and becomes four Latin-1 characters.
        values[6] = Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes(values[6]));
        for (int i = 0; i < names.Length; i++)
        {
            command.Parameters.AddWithValue(names[i], values[i]);
        }
        command.ExecuteNonQuery();
    }

    // the UI row as btnQuery_Click fills it
    private DataSet Query(string orderno, string shipfrom = "20000000", string shipend = "99999999", string orderfrom = "20000000", string orderend = "99999999")
    {
        // The default bounds 20000000 to 99999999 admit every yyyyMMdd date, so only the order
        // number filters unless a bound is passed.
        DataTable tableUI = new DataTable("UIData");
        foreach (string column in new[] { "ORDERNO", "SHIPFROMDATE", "SHIPENDDATE", "ORDERFROMDATE", "ORDERENDDATE" })
        {
            tableUI.Columns.Add(column, typeof(string));
        }
        DataRow dwUI = tableUI.NewRow();
        dwUI.ItemArray = new object[] { orderno, shipfrom, shipend, orderfrom, orderend };
        // DSTPLANData reaches the SQLite file through proxy; the test sets an Oracle connection
        // but never opens it.
        DSTPLANData data = new DSTPLANData();
        data.OracleDB = new OracleConnection();
        data.proxy = proxy;
        DataSet setUI = new DataSet();
        setUI.Merge(data.BuildDSTPLANData(dwUI));
        return setUI;
    }

    private static string Rows(DataSet set)
    {
        List<string> rows = new List<string>();
        foreach (DataRow dw in set.Tables["VKPOS"].Rows)
        {
            rows.Add(dw["ORDERNO"] + "/" + dw["FPOS"]);
        }
        return string.Join(" ", rows);
    }

    [Fact]
    public void QueryEveryOrderSortsDecodesAndLeavesOutJ()
    {
        // AAA brings back every order here: the three rows without status J come sorted by ORDERNO
        // then FPOS, and A100/003 is left out.
        DataSet set = Query("AAA");
        Assert.Equal("A100/001 A100/002 B200/001", Rows(set));
        DataRow dw = set.Tables["VKPOS"].Rows[1];
        foreach (string column in new[] { "NAME", "YARN", "BEAM", "FACTORY", "SUPPLIER", "GPFACTORY" })
        {
            Assert.Equal("经纱", dw[column]);
        }
        // An empty database has no DSTPLAN table, so the same query must throw.
        proxy = new IntexReptServBLClient("Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
        Assert.ThrowsAny<Exception>(() => Query("AAA"));
    }

    [Fact]
    public void QueryOneOrderInsideDateBounds()
    {
        Assert.Equal("A100/001 A100/002", Rows(Query("A100")));
        // Ship dates 20260201 to 20260228 keep A100/001 (ships 20260215) and drop A100/002 (ships
        // 20260420).
        Assert.Equal("A100/001", Rows(Query("A100", "20260201", "20260228")));
        // January order dates keep A100/002 (ordered 20260110) and drop A100/001 (ordered
        // 20260201).
        Assert.Equal("A100/002", Rows(Query("A100", orderfrom: "20260101", orderend: "20260131")));
    }

    [Fact]
    public void QueryOrderNumberWithQuoteFindsNothing()
    {
        // An order number with quotes must match no row rather than widen the where clause.
        Assert.Equal("", Rows(Query("A100' OR '1'='1")));
    }

    [Fact]
    public void ExcelWritesShownRowsIntoTemplate()
    {
        Dictionary<string, object> dicParamater = new Dictionary<string, object>
        {
            { "DocType", "DSTPLAN" }, { "Company", "TEST" }, { "ExcelFile", "DST\\DSTInventory.xls" }
        };
        DSTPLANData data = new DSTPLANData(dicParamater);
        data.exAgent._app.Visible = false;
        DSTPLANReport report = new DSTPLANReport(dicParamater);
        report.dsSource = Query("AAA");
        report.PrintType = "OpenExcel";
        report.exAgent = data.exAgent;
        report.WriteExcelReport("EXCEL");

        // Expected output: a fixed folder and a name ending in today's date as yyyyMMdd.
        string file = "C:\\IntexReport\\Planning\\交期跟踪表_" + DateTime.Now.ToString("yyyyMMdd") + ".xls";
        ISheet sheet;
        using (FileStream stream = File.OpenRead(file))
        {
            sheet = new HSSFWorkbook(stream).GetSheetAt(0);
        }
        File.Delete(file);
        // A1 must be empty and H2 must read QTY.
        Assert.Equal(CellType.Blank, sheet.GetRow(0).GetCell(0).CellType);
        Assert.Equal("QTY", sheet.GetRow(1).GetCell(7).StringCellValue);
        // Sheet row 5 holds B200 with its decoded name in column B and 1500.5 stored as a number,
        // and no sheet row 6 exists.
        IRow row = sheet.GetRow(4);
        Assert.Equal("B200", row.GetCell(2).StringCellValue);
        Assert.Equal("棉布", row.GetCell(1).StringCellValue);
        Assert.Equal(1500.5, row.GetCell(7).NumericCellValue);
        Assert.Equal("M", row.GetCell(8).StringCellValue);
        Assert.Null(sheet.GetRow(5));
    }
}
