/*
 * Reads the list of selectable reports and writes a report's settings string back to dbo.Reports.
 * GetReportsSelection returns enabled reports of type 1 as ReportSelection items.
 * SaveParametersValues stores the Settings text of one report, matched by ReportID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using static EvvaFen.BusinessLogic.Report.CReport;

namespace EvvaFen.Storage.Report
{
    class CReportStore
    {
        // ReportType = 1 is the only report that should be retrived, 
        // meaning the standard report which are rdl files
        public List<ReportSelection> GetReportsSelection()
        {
            List<ReportSelection> reportSelection = new List<ReportSelection>();
            try
            {
                using (SqlConnection sql = new SqlConnection(AppSetting.strConnectionString))
                {
                    using (SqlCommand sqlComm = sql.CreateCommand())
                    {
                        sqlComm.CommandType = System.Data.CommandType.Text;
                        // Enable = 1 also excludes disabled reports. Rows come back in no
                        // guaranteed order, since there is no ORDER BY.
                        sqlComm.CommandText = "SELECT" +
                            "\r\n  Reports.ReportID AS 'ReportID'," +
                            "\r\n  Reports.ReportName AS 'ReportName'," +
                            "\r\n  Reports.Settings AS 'Settings'" +
                            "\r\nFROM dbo.Reports" +
                            "\r\nWHERE" +
                            "\r\n  Reports.ReportType = 1 AND Reports.Enable = 1";

                        sql.Open();
                        using (SqlDataReader dr = sqlComm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // A NULL ReportName or Settings becomes an empty string through
                                // DBNull.ToString. A NULL ReportID would make Convert.ToInt32
                                // throw.
                                reportSelection.Add(new ReportSelection()
                                {
                                    ReportID = Convert.ToInt32(dr["ReportID"]),
                                    ReportName = dr["ReportName"].ToString(),
                                    Settings = dr["Settings"].ToString()
                                });
                            }
                            dr.Close();
                            sql.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Storage.Report.GetReportsSelection: " + ex.Message);
            }

            // Returns an empty list when no report matches.
            return reportSelection;
        }
        /// <summary>
        /// Overwrites only the Settings column of the report with reportSelection.ReportID. If no
        /// row has that ID, nothing changes and no error is raised.
        /// </summary>
        public void SaveParametersValues(ReportSelection reportSelection)
        {
            try
            {
                // Runs before any database access here. GetReportsSelection does not call it.
                BusinessLogic.Login.CLoginHandler.CheckUserLogInDate();
                using (SqlConnection sql = new SqlConnection(AppSetting.strConnectionString))
                {
                    using (SqlCommand sqlComm = sql.CreateCommand())
                    {
                        sqlComm.CommandType = System.Data.CommandType.Text;
                        sqlComm.CommandText = "UPDATE dbo.Reports set Settings = @Settings where ReportID = @ReportID";

                        sqlComm.Parameters.AddWithValue("@Settings", reportSelection.Settings);
                        sqlComm.Parameters.AddWithValue("@ReportID", reportSelection.ReportID);

                        sql.Open();
                        sqlComm.ExecuteNonQuery();
                        sql.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept, prefixed with the class and method name.
                throw new Exception("Storage.Report.SaveParametersValues: " + ex.Message);
            }
        }
    }
}
