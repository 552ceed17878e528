/*
 * Code-behind for a WPF document that queries plan rows and exports them to Excel. SetUp takes the
 * Oracle connection, parameter set and service proxy from the host's dictionary, builds the
 * DSTPLANData helper, and defines the parameter table's schema. Window_Loaded then creates the
 * parameter row that btnQuery_Click fills. The date pickers write into string fields, which the
 * query copies into that row, with defaults for blanks, before BuildDSTPLANData runs; the result
 * is merged into setUI and its VKPOS table is bound to the grid. Printing hands the same setUI to
 * DSTPLANReport.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using IntexReptServ;
using INTEX.DataBase.Tools;
using ReflectionStudio.Core;
using ReflectionStudio.Core.Events;
using System.Data.OracleClient;
using System.Data;
using Microsoft.Win32;
using ReflectionStudio.Components;
using ReflectionStudio.Components.UserControls;
using Excel = Microsoft.Office.Interop.Excel;

namespace WPFExcelReport
{
    /// <summary>
    /// Interaction logic for DSTPLAN.xaml
    /// </summary>
    public partial class DSTPLAN : DocumentBase
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        public OracleCommand orlReadCommand = new OracleCommand();
        public DataSet setUI = new DataSet();
        public DataSet dsResult;
        private DSTPLANData m_Data;
        private DSTPLANData m_DataX;
        public DataSet dsParamaters;
        public DataRow dwABPOS;
        public DataRow dwVKPOS;
        public INTEXDBC INTEXDBC;
        /// <summary>
        /// Created in Window_Loaded from tableUI's schema but never added to tableUI; it only
        /// carries the filter values into BuildDSTPLANData. It is null until the window loads, so a
        /// query before then fails inside btnQuery_Click's try block.
        /// </summary>
        private DataRow dwUI;
        private DataTable tableUI;

        /// <summary>
        /// Filter bounds as returned by GetDate; empty means no date has been chosen, and
        /// btnQuery_Click replaces empty values with its open defaults.
        /// </summary>
        private string fromshippingdate = "";
        private string endshippingdate = "";

        private string fromdate = "";
        private string enddate = "";

        public DSTPLAN()
        {
            InitializeComponent();
            Name = "交期跟踪表";
        }

        public override void SetUp(Dictionary<string, object> dicParamater)
        {
            base.SetUp(dicParamater);
            InitializeComponent();
            this.dicParamater = dicParamater;
            OracleDB = (OracleConnection)dicParamater["OracleDB"];
            dsParamaters = (DataSet)dicParamater["dsParamaters"];
            proxy = (IntexReptServBLClient)dicParamater["proxy"];

            orlReadCommand = OracleDB.CreateCommand();
            orlReadCommand.Parameters.Add("OrdNum", OracleType.NVarChar).Value = "";
            // m_Data serves both the query and the date handlers' GetDate calls, so SetUp must run
            // before either.
            m_Data = new DSTPLANData();
            m_Data.OracleDB = this.OracleDB;
            m_Data.proxy = this.proxy;
            INTEXDBC = new INTEXDBC(this.OracleDB, proxy);

            tableUI = new DataTable("UIData");
            tableUI.Columns.Add("ORDERNO", typeof(string));
            tableUI.Columns.Add("SHIPFROMDATE", typeof(string));
            tableUI.Columns.Add("SHIPENDDATE", typeof(string));
            tableUI.Columns.Add("ORDERFROMDATE", typeof(string));
            tableUI.Columns.Add("ORDERENDDATE", typeof(string));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                dwUI = tableUI.NewRow();
                InitDataBinding();
                txtORDERNO.Focus();

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void InitDataBinding()
        {

        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet setSource = new DataSet();
                // Clear and AcceptChanges empty setUI, so the merge below replaces the previous
                // result instead of appending to it.
                setUI.Clear();
                setUI.AcceptChanges();
                string orderno = txtORDERNO.Text.Trim();
                // GetVKPOS's SQL treats 'AAA' as matching every order number, so a blank box
                // queries all orders.
                if (orderno == "")
                {
                    orderno = "AAA";
                }
                // Blank bounds become 20000000 and 99999999, the open ends of the string
                // comparisons on REQDATE and STARTDATE. The default is stored back in the field
                // and stays in effect until a picker changes it.
                if (fromshippingdate == "")
                {
                    fromshippingdate = "20000000";
                }
                if (endshippingdate == "")
                {
                    endshippingdate = "99999999";
                }
                if (fromdate == "")
                {
                    fromdate = "20000000";
                }
                if (enddate == "")
                {
                    enddate = "99999999";
                }
                dwUI["ORDERNO"] = orderno;
                dwUI["SHIPFROMDATE"] = fromshippingdate;
                dwUI["SHIPENDDATE"] = endshippingdate;
                dwUI["ORDERFROMDATE"] = fromdate;
                dwUI["ORDERENDDATE"] = enddate;

                // If the query returns no table, setUI has no VKPOS table and the grid gets a null
                // DataContext.
                setSource = m_Data.BuildDSTPLANData(dwUI);
                setUI.Merge(setSource);
                this.MasterDg.DataContext = setUI.Tables["VKPOS"];
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
                MessageBox.Show(ex.Message);
            }
        }

        private void btnPrintPreview_Click(object sender, RoutedEventArgs e)
        {
            // A separate DSTPLANData built from the parameter dictionary supplies the Excel agent
            // the report writes through; its application is hidden while the sheet is filled.
            m_DataX = new DSTPLANData(dicParamater);
            m_DataX.exAgent._app.Visible = false;
            m_DataX.OracleDB = OracleDB;
            m_DataX.proxy = proxy;
            DSTPLANReport m_Report = new DSTPLANReport(dicParamater);
            // The report exports setUI as the last query loaded it; before any query it is empty.
            m_Report.dsSource = setUI;
            m_Report.PrintType = "OpenExcel";
            m_Report.exAgent = m_DataX.exAgent;
            m_Report.WriteExcelReport("EXCEL");
        }

        private void FROM_SHIPPING_DATE_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing first means that if GetDate throws, the bound stays empty and the next
                // query falls back to its default instead of an older date.
                fromshippingdate = "";
                fromshippingdate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void END_SHIPPING_DATE_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                endshippingdate = "";
                endshippingdate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void txtORDERNO_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the order box runs the same query; btnQuery_Click never reads its
                // arguments, so passing nulls works.
                btnQuery_Click(null, null);
            }
        }

        private void FROM_ORDER_DATE_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                fromdate = "";
                fromdate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        private void END_ORDER_DATE_SelectedDateChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                enddate = "";
                enddate = m_Data.GetDate(sender);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }
    }
}
