/*
 * Reads rows of the dstplan table that match the filter values in a parameter row and returns them
 * in a DataSet as a table named VKPOS. BuildDSTPLANData is the entry point the form calls; it
 * delegates to GetVKPOS and merges that result into a new DataSet. Both methods log failures and
 * rethrow them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IntexReptServ;
using System.Data;
using System.Data.OracleClient;
using Excel = Microsoft.Office.Interop.Excel;
using INTEX.DataBase.Tools;
using ReflectionStudio.Core.Events;
using ReflectionStudio.Core;
using System.Diagnostics;
namespace WPFExcelReport
{
    public class DSTPLANData : BaseFunction
    {
        public DSTPLANData()
            : base()
        {

        }
        public DSTPLANData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {

        }

        public DataSet GetVKPOS(DataRow dwUI)
        {
            DataSet setReturn = new DataSet();
            DataSet setTemp = new DataSet();
            string strTable = "VKPOS";
            // Single quotes are doubled because the values are pasted into the SQL text as string
            // literals; for example, O'1 becomes 'O''1'.
            string orderno = dwUI["ORDERNO"].ToString().Trim().Replace("'", "''");
            string shipfromdate = dwUI["SHIPFROMDATE"].ToString().Trim().Replace("'", "''");
            string shipenddate = dwUI["SHIPENDDATE"].ToString().Trim().Replace("'", "''");
            string orderfromdate = dwUI["ORDERFROMDATE"].ToString().Trim().Replace("'", "''");
            string orderenddate = dwUI["ORDERENDDATE"].ToString().Trim().Replace("'", "''");

            try
            {
                //获取合同数据
                orlReadCommand = OracleDB.CreateCommand();
                // Rows with status J are excluded. When orderno is AAA, the OR term compares AAA
                // with itself and is always true, so the order filter drops out. Dates compare as
                // strings and are inclusive at both ends. ORDER BY 3,4 sorts by the third and
                // fourth columns of the select list.
                orlReadCommand.CommandText =
					"select * from dstplan a"
					+ " where a.status <> 'J' "
					+ " AND (A.ORDERNO = '" + orderno + "' OR  '" + orderno + "' = 'AAA' ) "
					+ " AND A.REQDATE >= '" + shipfromdate + "' AND A.REQDATE <= '" + shipenddate + "' "
                    + " AND A.STARTDATE >= '" + orderfromdate + "' AND A.STARTDATE <= '" + orderenddate + "' "
					+ " ORDER BY 3,4 ";
                setTemp = Connect2Proxy(orlReadCommand);
                if (setTemp.Tables.Count > 0)
                {
                    // The form's grid and DSTPLANReport both look the table up by the name VKPOS.
                    setTemp.Tables[0].TableName = strTable;
                    byte[] bytes;
                    string dataString;
                    foreach (DataRow dw in setTemp.Tables[strTable].Rows)
                    {
                        // Each of these six columns is re-decoded: every character is turned back
                        // into its single ISO-8859-1 byte, and the bytes are read as GB2312. A
                        // character that arrived as two Latin-1 characters thus becomes one. A row
                        // lacking any of these columns throws, and the whole query fails.
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dw["NAME"].ToString().Trim());
                        dataString = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dw["NAME"] = dataString;
                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dw["YARN"].ToString().Trim());
                        dataString = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dw["YARN"] = dataString;

                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dw["BEAM"].ToString().Trim());
                        dataString = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dw["BEAM"] = dataString;

                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dw["FACTORY"].ToString().Trim());
                        dataString = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dw["FACTORY"] = dataString;

                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dw["SUPPLIER"].ToString().Trim());
                        dataString = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dw["SUPPLIER"] = dataString;

                        bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(dw["GPFACTORY"].ToString().Trim());
                        dataString = Encoding.GetEncoding("gb2312").GetString(bytes);
                        dw["GPFACTORY"] = dataString;

                    }
                }
                // If the query returned no table, an empty DataSet is returned.
                setReturn.Merge(setTemp);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                throw;
            }
            return setReturn;
        }

        public DataSet BuildDSTPLANData(DataRow dwUI)
        {
            DataSet setReturn = new DataSet();
            DataSet setTemp = new DataSet();

            try
            {
                setTemp = GetVKPOS(dwUI);
                setReturn.Merge(setTemp);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                throw;
            }
            return setReturn;
        }
    }
}
