/*
 * Writes the queried plan rows into an Excel workbook and opens it locally. WriteExcelReport names
 * the file by today's date and runs LocalFile, which calls CreateFile, which calls
 * FillInExcelData. CreateFile opens the template, adds a sheet, fills it from dsSource's VKPOS
 * table, saves and closes. LocalFile then moves the saved file into a fixed local folder and
 * launches Excel on it. The form assigns exAgent and dsSource before calling WriteExcelReport.
 * Each step logs its errors without rethrowing, so a failure shows up only as a missing or partial
 * workbook.
 */
using System;
using System.Collections.Generic;
using IntexReptServ;
using System.Data;
using System.IO;
using System.Data.OracleClient;
using ReflectionStudio.Core;
using System.Diagnostics;
using System.Collections;
using INTEX.DataBase.Tools;
using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    class DSTPLANReport : BaseReport
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet setUI = new DataSet();
        public DataSet dsResult;
        private string ABPAUFFKRS;
        private string ABPAUFFLFD;
        private string ABPAUFFPOS;


        private string CellName = "";
        private string CellValue = "";
        #region 报表内数据

        private string DocType;
        private string strCompany;
        private string strExcelFile;
        #endregion

        public DSTPLANReport() : base()
        {

        }

        public DSTPLANReport(Dictionary<string,object> dicParamater) : base (dicParamater)
        {
            // All three keys must be present in the dictionary, or construction throws.
            DocType = dicParamater["DocType"].ToString().Trim();
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
        }

        public void FillInExcelData(ArrayList columns, DataSet setSource, int xStart = 2, int yStart = 1)
        {
            try
            {
                DataTable dt = setSource.Tables["VKPOS"];
                // dtx fixes the sheet's column order; its columns default to the string type.
                DataTable dtx = new DataTable();
                dtx.Columns.Add("STARTDATE");
                dtx.Columns.Add("NAME");
                dtx.Columns.Add("ORDERNO");
                dtx.Columns.Add("FPOS");
                dtx.Columns.Add("ARTICLE");
                dtx.Columns.Add("YARN");
                dtx.Columns.Add("FDDIS");
                dtx.Columns.Add("QTY");
                dtx.Columns.Add("UNIT");
                dtx.Columns.Add("REQDATE");
                dtx.Columns.Add("ENDDATE");
                dtx.Columns.Add("GREIGE");
                dtx.Columns.Add("WARP");
                dtx.Columns.Add("TECHDATE");                
                dtx.Columns.Add("TECHDAT");
                dtx.Columns.Add("PODATE");
                dtx.Columns.Add("PODAT");
                dtx.Columns.Add("GPSDATE");
                dtx.Columns.Add("GPSDAT");
                dtx.Columns.Add("GPEDATE");
                dtx.Columns.Add("GPEDAT");
                dtx.Columns.Add("JYARNREADY");
                dtx.Columns.Add("WYARNREADY");
                dtx.Columns.Add("VWDATE");
                dtx.Columns.Add("VWDAT");
                dtx.Columns.Add("VWPLANQTY");
                dtx.Columns.Add("VWRQTY");
                dtx.Columns.Add("PRSDATE");
                dtx.Columns.Add("PRSDAT");
                dtx.Columns.Add("PREDATE");
                dtx.Columns.Add("PREDAT");
                dtx.Columns.Add("GPLANQTY");
                dtx.Columns.Add("GRQTY");
                dtx.Columns.Add("VADATE");
                dtx.Columns.Add("VADAT");
                dtx.Columns.Add("FPLANQTY");
                dtx.Columns.Add("FRQTY");
                dtx.Columns.Add("SHIPDATE");
                dtx.Columns.Add("SHIPDAT");

                dtx.Columns.Add("BEAM");
                dtx.Columns.Add("FACTORY");
                dtx.Columns.Add("SUPPLIER");
                dtx.Columns.Add("GPFACTORY");
                // Merge with Ignore copies only the columns dtx declares, matched by name. Source
                // columns not listed are dropped, and listed columns the source lacks stay empty.
                dtx.Merge(dt, false, MissingSchemaAction.Ignore);
                exAgent.DataTableToExcel(dtx, xStart, yStart);
                int maxRowsNo = dtx.Rows.Count;
                // Counting dtx's columns from 1, these numbers pick out QTY (8), GREIGE and WARP
                // (12–13), VWPLANQTY and VWRQTY (26–27), GPLANQTY and GRQTY (32–33), and FPLANQTY
                // and FRQTY (36–37). They do not shift with yStart, and adding or moving a dtx
                // column breaks the match. The range runs from xStart to xStart plus the row
                // count; for example, 10 rows with xStart 3 give 3 to 13.
                exAgent.BatchConvert2Number(xStart, 8, maxRowsNo + xStart, 8);
                exAgent.BatchConvert2Number(xStart, 12, maxRowsNo + xStart, 13);
                exAgent.BatchConvert2Number(xStart, 26, maxRowsNo + xStart, 27);
                exAgent.BatchConvert2Number(xStart, 32, maxRowsNo + xStart, 33);
                exAgent.BatchConvert2Number(xStart, 36, maxRowsNo + xStart, 37);
                exAgent.SetCellValue(1, 1, "", false);
            }
            catch (Exception ex)
            {
                // Errors here are only logged, so CreateFile still saves whatever was written.
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        public override void WriteExcelReport(string fileType)
        {
            try
            {
                // The template path and the date-stamped name are set regardless of fileType, so
                // runs on the same day produce the same file name.
                strExcelFile = "DST\\DSTInventory.xls";
                filename = "交期跟踪表_" + DateTime.Now.ToString("yyyyMMdd");

                //报表存放的服务器位置
                exAgent.CheckWorkBook(filename);

                //打开本地文件
                LocalFile(filename);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private string CreateFile(string doc)
        {
            string file = "";
            string abt_ress = "PLAN";
            // The template is read from the Report folder under the application's own path.
            string inputfile = Path.Combine(PathHelper.ApplicationPath, "Report\\DST\\DSTInventory.xls");
            try
            {
                string reportTitleStr = "";
                string currentKRS = "";
                exAgent.Open(inputfile);
                exAgent.Company = strCompany;
                exAgent.strExcelFile = strExcelFile;
                exAgent.CreateNewSheet(doc, abt_ress, doc.Replace(".xls", ""), reportTitleStr, currentKRS);
                file = exAgent.FileName;
                // xStart 3 and yStart 1 are the values that FillInExcelData's fixed column numbers
                // assume.
                FillInExcelData(null, dsSource, 3, 1);
                exAgent.Save("");
                exAgent.Close();
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            // Stays empty if an exception occurs before FileName is read.
            return file;
        }

        private void LocalFile(string name)
        {
            string doc = name + ".xls";
            string localFile = "C:\\Windows\\Temp\\" + doc;
            string remoteFile = "";
            try
            {
                remoteFile = CreateFile(doc);
                localFile = "C:\\IntexReport\\Planning\\" + doc;
                // File.Move throws when the target exists, so any earlier copy of today's report
                // is deleted first.
                if (File.Exists(localFile))
                {
                    File.Delete(localFile);
                }
                File.Move(remoteFile, localFile);
                Process.Start("EXCEL.EXE", localFile);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            finally
            {
                // Removes the saved file if the move did not happen; with an empty remoteFile,
                // File.Exists is false and nothing is deleted.
                if (File.Exists(remoteFile))
                {
                    File.Delete(remoteFile);
                }
            }

        }
    }
}
