/*
 * Plain records for a report parameter (name, prompt, value, type, control name) and a report
 * selection (ID, name, settings string).
 */
using DevExpress.XtraEditors.Repository;

namespace EvvaFen.BusinessLogic.Report
{
    public class CReport
    {
        public class Parameter
        {
            public string ParamName { get; set; }
            public string Prompt { get; set; }
            public string Value { get; set; }
            public string ParamType { get; set; }
            public string ControlName { get; set; }
        }

        /// <summary>
        /// CReportHandler.GetReportsSelection replaces ReportName with its translated text.
        /// </summary>
        public class ReportSelection
        {
            public int ReportID { get; set; }
            public string ReportName { get; set; }
            public string Settings { get; set; }
        }
    }
}
