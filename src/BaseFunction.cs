/*
 * Shared base for report helpers: holds the Oracle connection, the service proxy, a reusable
 * command and an Excel agent, which only the dictionary constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;
using IntexReptServ;

namespace WPFExcelReport
{
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand = new OracleCommand();
        public ExcelAgent exAgent;

        public BaseFunction()
        {

        }

        public BaseFunction(Dictionary<string, object> DicGlobalPara)
        {
            exAgent = new ExcelAgent();
        }

        public DataSet Connect2Proxy(OracleCommand orlCommand)
        {
            return proxy.GetDataSet(orlCommand.CommandText);
        }

        /// <summary>
        /// Gives the chosen date as yyyyMMdd, e.g. 20260105, or an empty string when none is
        /// chosen; sender must be a DatePicker or the cast throws.
        /// </summary>
        public string GetDate(object sender)
        {
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : "";
        }
    }
}
