/*
 * Loads the available reports from the store, translates names that are resource keys into the
 * current UI culture, and sorts the list by the translated name. It also saves a report's
 * parameter values. Errors in either operation are shown in an error box rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.Record;
using static EvvaFen.BusinessLogic.Report.CReport;

namespace EvvaFen.BusinessLogic.Report
{
    class CReportHandler
    {
        public static List<ReportSelection> GetReportsSelection()
        {
            List<ReportSelection> loGenericSelectionList = new List<ReportSelection>();

            try
            {
                Storage.Report.CReportStore loBankStore = new Storage.Report.CReportStore();
                loGenericSelectionList = loBankStore.GetReportsSelection();
                foreach (ReportSelection item in loGenericSelectionList)
                {
                    item.ReportName = GetLangString(item.ReportName);
                }
                // Sorting happens after translation, so the order follows the names the user sees.
                // On an exception the list is returned as it was when the error occurred, possibly
                // untranslated, unsorted or empty.
                loGenericSelectionList = loGenericSelectionList.OrderBy(x => x.ReportName).ToList();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error GetEntities", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return loGenericSelectionList;
        }

        private static string GetLangString(string strText)
        {
            // Padding with four spaces lets Substring(0, 4) work on short names: "ab" becomes "ab
            // " and fails the check instead of throwing. A null name becomes four spaces and
            // returns null. Only names that start with "lang" go on to the lookup.
            string strTemp = (strText + "    ").Substring(0, 4);
            if (strTemp != "lang")
                return strText;
            // Scans the resource set for the current culture, creating it if needed and falling
            // back to parent cultures. The text is replaced only when a key matches exactly, so a
            // "lang" name with no match comes back unchanged.
            foreach (System.Collections.DictionaryEntry ShowText in AppSetting.resourceManager.GetResourceSet(System.Globalization.CultureInfo.CurrentCulture, true, true))
            {
                if (ShowText.Key.ToString() == strText)
                {
                    strText = AppSetting.resourceManager.GetString(strText);
                }
            }
            return strText;
        }

        /// <summary>
        /// Hands the whole ReportSelection to the store; errors are shown in an error box, not
        /// thrown.
        /// </summary>
        public static void SaveParametersValues(ReportSelection reportSelection)
        {
            try
            {
                Storage.Report.CReportStore loBankStore = new Storage.Report.CReportStore();
                loBankStore.SaveParametersValues(reportSelection);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error SaveParametersValues", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
