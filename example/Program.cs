// The host's part and no more: the dictionary that DSTPLAN reads, the document, SetUp, a window.
// Usage: Example.exe <SQLite database made from src/dstplan.sql>
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows;
using IntexReptServ;
using WPFExcelReport;

class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Dictionary<string, object> dicParamater = new Dictionary<string, object>
        {
            { "OracleDB", new OracleConnection() },
            { "dsParamaters", new DataSet() },
            { "proxy", new IntexReptServBLClient("Data Source=" + args[0]) },
            { "DocType", "DSTPLAN" },
            { "Company", "EXAMPLE" },
            { "ExcelFile", "DST\\DSTInventory.xls" }
        };
        DSTPLAN document = new DSTPLAN();
        document.SetUp(dicParamater);
        new Application().Run(new Window { Title = document.Name, Content = document });
    }
}
