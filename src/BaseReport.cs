/*
 * Base for report writers: holds the source data, print type, file name and Excel agent, and
 * subclasses override WriteExcelReport, which does nothing here.
 */
using System.Collections.Generic;
using System.Data;

namespace WPFExcelReport
{
    public class BaseReport
    {
        public DataSet dsSource;
        public string PrintType;
        public string filename;
        public ExcelAgent exAgent;

        public BaseReport()
        {

        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {

        }

        public virtual void WriteExcelReport(string fileType)
        {

        }
    }
}
