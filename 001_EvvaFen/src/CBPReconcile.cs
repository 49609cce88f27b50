/*
 * Runs automatic reconciliation in the background. ExecuteReconcile clears this user's group
 * markers and then calls RunReconcile. RunReconcile loads the background-enabled rules through
 * LoadReconRules and walks them in entity, group and rule order. It claims each group for the
 * current user unless another user is already reconciling it; in that case it logs a blocked entry
 * and skips that group's rules. Each runnable rule gets a start log entry, runs through
 * CReconcileAutoHandler, and has its entry updated with counts and timing. Its result joins a
 * per-entity, per-group tree that is written to the audit log once all markers are released.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MiteVio;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.Reconcile;
using Elravik;
using System.Diagnostics;

namespace EvvaFen
{
    /// <summary>
    /// Only static methods; RunReconcile is private and is reached only through ExecuteReconcile.
    /// </summary>
    class CBPReconcile
    {
        public static void ExecuteReconcile()
        {
            // Set before any database work, ahead of the CLoginHandler.CheckUserLogInDate call
            // that LoadReconRules makes.
            AppSetting.DisableCheckUserLogInDate = true;

            try
            {
                // Clears group markers held under this user id before the run claims groups again.
                CReconcileUtilityHandler.RemoveReconciliationActiveOnReconGroups_WithoutMessageBox(AppSetting.intUserID);
                RunReconcile();
            }
            catch (Exception exc)
            {
                // Any exception escaping RunReconcile is logged as a background-process entry with
                // user id -1. This includes the wrapped one from LoadReconRules. The markers are
                // then released so no group stays claimed, and the process ends with exit code 0.
                CAppFunctions.InsertDBLog(true, -1, exc.Message, (int)CAppFunctions.MsgLogicTypesPk.Info, CAppFunctions.EntryTypesPk.BckgProcess);
                CReconcileUtilityHandler.RemoveReconciliationActiveOnReconGroups_WithoutMessageBox(AppSetting.intUserID);
                Environment.Exit(0);
            }
        }


        private static void RunReconcile()
        {
            // Rows come sorted by entity name, group id and rule order, and all the change
            // detection below depends on that order.
            DataTable dtReconRules = LoadReconRules();

            List<CAuditLogHelper.AutoReconInfo> dataList = new List<CAuditLogHelper.AutoReconInfo>();
            // entityID and reconGrpID track the last entity and group added to dataList and only
            // advance on a successful rule. reconGrpIDLast tracks the group being processed, and
            // -1 means none yet.
            int entityID = -1;
            int reconGrpID = -1;
            int reconGrpIDLast = -1;
            // Empty means this process holds the current group. Otherwise it holds the name of the
            // user already reconciling it. It is only recomputed on a group change, so it applies
            // to every rule of that group.
            string reconciliationActiveOnReconGroup = "";
            foreach (DataRow dr in dtReconRules.Rows)
            {
                if (reconGrpIDLast != Convert.ToInt32(dr["ReconGroupID"]))   // new ReconGroup
                {
                    // Releases the previous group before the next is checked; this is skipped on
                    // the first row, where reconGrpIDLast is still -1. The release call also runs
                    // for a group that was blocked and so never claimed.
                    if(reconGrpIDLast != -1) CReconcileUtilityHandler.SetReconciliationActiveOnReconGroupsOrDeactivate_WithoutMessageBox(AppSetting.intUserID, reconGrpIDLast, false);
                    reconGrpIDLast = Convert.ToInt32(dr["ReconGroupID"]);
                    reconciliationActiveOnReconGroup = CReconcileUtilityHandler.CheckReconActiveOnReconGroup_WithoutMessageBox(reconGrpIDLast); // user name
                    if (reconciliationActiveOnReconGroup != "")
                    {
                        // The blocked entry names the group's first row, using the standard rule's
                        // id and name when one is linked.
                        string reconInfo = dr["ReconRuleID"].ToString() + " - " + dr["ReconName"].ToString();
                        if (dr["SReconRuleID"] != DBNull.Value)
                        {
                            reconInfo = dr["SReconRuleID"].ToString() + " - (S) " + dr["SReconName"].ToString();
                        }
                        string logMessage = "Automatic reconciliation is not possible. User " + reconciliationActiveOnReconGroup + " is reconciling " + dr["EntityName"].ToString() + ", " + dr["ReconGroupName"].ToString();
                        CAppFunctions.InsertDBLogExtended(true, AppSetting.intUserID, logMessage, (int)CAppFunctions.MsgLogicTypesPk.Info, CAppFunctions.EntryTypesPk.ReconcileBlocked, reconGrpIDLast, "", -1, -1, -1, -1, -1, -1, -1, "", reconInfo);
                    }
                    else
                    {
                        CReconcileUtilityHandler.SetReconciliationActiveOnReconGroupsOrDeactivate_WithoutMessageBox(AppSetting.intUserID, reconGrpIDLast, true);
                    }
                }

                int reconRuleID = Convert.ToInt32(dr["ReconRuleID"]);

                // Type is the combined rule and standard-rule setting, with empty turned into '0'
                // by LoadReconRules. A rule whose own Type is "1" gives "1" and is skipped; "0"
                // runs.
                if (reconciliationActiveOnReconGroup == "" && dr["Type"].ToString() != "1")    // no reconciliation active on ReconGroup and Type is not 1
                {
                    var reconInfo = dr["ReconRuleID"].ToString() + " - " + dr["ReconName"].ToString();
                    if (dr["SReconRuleID"] != DBNull.Value)
                    {
                        reconInfo = dr["SReconRuleID"].ToString() + " - (S) " + dr["SReconName"].ToString();
                    }
                    string logMessage = "Reconciling " + dr["EntityName"].ToString() + ", " + dr["ReconGroupName"].ToString() + ", " + reconInfo;

                    Int64 lngLogID = CAppFunctions.InsertDBLogExtended(true, AppSetting.intUserID, logMessage, (int)CAppFunctions.MsgLogicTypesPk.Start, CAppFunctions.EntryTypesPk.ReconcileTB, reconGrpIDLast, "", -1, -1, -1, -1, -1, -1, -1, "", reconInfo);
                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();
                    try
                    {
                        // Shared static counter reset before each rule. After the run, a value
                        // above zero is shown as, say, " (12 moved)".
                        CAppFunctions.longMovedRowed = 0;

                        ReconInfo rInfo = new ReconInfo();
                        CReconcileAutoModel.UpdateReconciledInDBInfo uDInfo = new CReconcileAutoModel.UpdateReconciledInDBInfo();
                        // rInfo is read afterwards for ReconciledTransactions and OpenTransactions
                        // in the log text and audit tree.
                        CReconcileAutoHandler.StartReconcileAuto(reconGrpIDLast, reconRuleID, rInfo, uDInfo);
                        CAppFunctions.CheckMaxReconciledOnReconGroup(reconGrpIDLast);
                        string strMovedString = "";
                        if (CAppFunctions.longMovedRowed > 0) strMovedString = " (" + CAppFunctions.longMovedRowed.ToString() + " moved)";

                        stopWatch.Stop();
                        TimeSpan tableProcessTime = new TimeSpan();
                        tableProcessTime += stopWatch.Elapsed;
                        // Only the Hours, Minutes and Seconds components are used, so elapsed
                        // 1:02:03.750 becomes "01:02:03" and any whole days are not shown.
                        string strTime = tableProcessTime.Hours.ToString().PadLeft(2, '0') + ":" + tableProcessTime.Minutes.ToString().PadLeft(2, '0') + ":" + tableProcessTime.Seconds.ToString().PadLeft(2, '0');

                        logMessage = "Reconciled  " + dr["EntityName"].ToString() + ", " + dr["ReconGroupName"].ToString() + ", " + rInfo.ReconciledTransactions + " of " + rInfo.OpenTransactions + " trans" + strMovedString + ", time " + strTime + ", " + reconInfo;
                        // Updates the start entry found by lngLogID rather than adding a new one,
                        // passing counts and time parts as separate values.
                        CAppFunctions.UpdateDBLogExtended(true, lngLogID, logMessage, (int)CAppFunctions.MsgLogicTypesPk.Info, CAppFunctions.EntryTypesPk.ReconcileTB, -1, -1, rInfo.OpenTransactions, rInfo.ReconciledTransactions, tableProcessTime.Hours, tableProcessTime.Minutes, tableProcessTime.Seconds, CAppFunctions.longMovedRowed);

                        // Nodes are appended only when the entity or group changes, relying on the
                        // sort. Rules A1 and A2 in group 5 of entity A, then B1 in group 7 of B,
                        // give A→[5→[A1,A2]] and B→[7→[B1]]. Because the trackers move only on
                        // success, a group with no successful rule gets no node.
                        if (entityID != Convert.ToInt32(dr["EntityID"]))
                        {
                            dataList.Add(new CAuditLogHelper.AutoReconInfo { EntityID = Convert.ToInt32(dr["EntityID"]), EntityName = dr["EntityName"].ToString(), ReconciliationGroups = new List<CAuditLogHelper.ReconGroups>() });
                            entityID = Convert.ToInt32(dr["EntityID"]);
                        }

                        if (reconGrpID != Convert.ToInt32(dr["ReconGroupID"]))
                        {
                            dataList[dataList.Count - 1].ReconciliationGroups.Add(new CAuditLogHelper.ReconGroups { ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]), ReconGroupName = dr["ReconGroupName"].ToString(), ReconciliationRules = new List<CAuditLogHelper.ReconRules>() });
                            reconGrpID = Convert.ToInt32(dr["ReconGroupID"]);
                        }

                        // Rows linked to a standard rule are recorded by SReconRuleID and standard
                        // name, others by ReconRuleID and rule name.
                        if (dr["SReconRuleID"] != DBNull.Value)
                        {
                            dataList[dataList.Count - 1].ReconciliationGroups[dataList[dataList.Count - 1].ReconciliationGroups.Count - 1].ReconciliationRules.Add(new CAuditLogHelper.ReconRules { SReconRuleID = Convert.ToInt32(dr["SReconRuleID"]), RuleName = dr["SReconName"].ToString().Trim(), NumberOfReconciled = rInfo.ReconciledTransactions });
                        }
                        else
                        {
                            dataList[dataList.Count - 1].ReconciliationGroups[dataList[dataList.Count - 1].ReconciliationGroups.Count - 1].ReconciliationRules.Add(new CAuditLogHelper.ReconRules { ReconRuleID = Convert.ToInt32(dr["ReconRuleID"]), RuleName = dr["ReconName"].ToString().Trim(), NumberOfReconciled = rInfo.ReconciledTransactions });
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failing rule overwrites its start entry with the error text, gets no
                        // node in dataList, and the loop goes on to the next rule.
                        logMessage = "Recon error " + dr["EntityName"].ToString() + ", " + dr["ReconGroupName"].ToString() + ", " + reconInfo + ", message: " + exc.Message;
                        CAppFunctions.UpdateDBLog(true, lngLogID, logMessage, (int)CAppFunctions.MsgLogicTypesPk.Info, CAppFunctions.EntryTypesPk.BckgProcess);
                    }
                }
                // Runs for every row, including blocked, skipped and failed ones, as well as after
                // the check inside the try.
                CAppFunctions.CheckMaxReconciledOnReconGroup(reconGrpIDLast);
            }
            // Releases every marker for this user, including the last group, which the loop never
            // releases itself.
            CReconcileUtilityHandler.RemoveReconciliationActiveOnReconGroups_WithoutMessageBox(AppSetting.intUserID);

            // Create log entry with data of autorecon(s)
            AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.RunDataReconciliation, new { OperationType = CAuditLogHelper.OperationTypes.AutoReconciliationBackground, Data = dataList });
        }


        // Load relevant reconrules
        public static DataTable LoadReconRules()
        {
            DataTable dt = new DataTable();
            try
            {
                // Each extracted column joins the rule's setting with the standard rule's, each ''
                // when missing. A rule Type "0" with no standard rule gives "0". The WHERE clause
                // drops standard rules whose Type is '1' or '2'. Rows with no standard rule pass
                // it, since ISNULL yields ''. The rule's own Type is not filtered here.
                var sql = @"SELECT 
  Entities.EntityName AS 'EntityName',
  Entities.EntityID AS 'EntityID',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  ReconGroups.AutoReconciliationActive AS 'AutoReconciliationActive',
  ReconRules.ReconGroupID AS 'ReconGroupID',
  ReconRules.ReconRuleID AS 'ReconRuleID',
  ReconRules.ReconName AS 'ReconName',
  ReconRulesStandard.SReconRuleID AS 'SReconRuleID',
  ReconRulesStandard.SReconName AS 'SReconName',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//TransRelationship/node())[1]', 'NVARCHAR(max)'), '')  +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//TransRelationship/node())[1]', 'NVARCHAR(max)'), '') as 'ReconType',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//NoDateCheck/node())[1]', 'NVARCHAR(max)'), '') +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//NoDateCheck/node())[1]', 'NVARCHAR(max)'), '') as 'NoDateCheck',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//ReconType/node())[1]', 'NVARCHAR(max)'), '') +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//ReconType/node())[1]', 'NVARCHAR(max)'), '') as 'DebetKredit',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//Type/node())[1]', 'NVARCHAR(max)'), '') +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//Type/node())[1]', 'NVARCHAR(max)'), '') as 'Type'
FROM dbo.Entities INNER JOIN
  dbo.ReconGroups ON dbo.ReconGroups.EntityID = Entities.EntityID INNER JOIN
  dbo.ReconRules ON ReconRules.ReconGroupID = ReconGroups.ReconGroupID LEFT OUTER JOIN
  dbo.ReconRulesStandard ON ReconRules.SReconRuleID = ReconRulesStandard.SReconRuleID
WHERE ReconGroups.ReconcileInBackground = 1 AND
IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//Type/node())[1]', 'NVARCHAR(max)'), '') != '1' AND
IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//Type/node())[1]', 'NVARCHAR(max)'), '') != '2'
ORDER BY Entities.EntityName ASC, ReconRules.ReconGroupID ASC,  ReconRules.ReconOrder ASC";

                CLoginHandler.CheckUserLogInDate();
                var dbConn = new SqlConnection(AppSetting.strConnectionString);
                var dbCmd = new SqlCommand(sql, dbConn);
                // 3600 seconds, that is one hour, for a query that parses XML settings on every
                // row.
                dbCmd.CommandTimeout = 3600;

                dbConn.Open();
                SqlDataAdapter dAdapter = new SqlDataAdapter(dbCmd);
                dAdapter.Fill(dt);
                dbConn.Close();
                dAdapter.Dispose();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Empty Type becomes '0' so RunReconcile compares against a filled value; such
                    // rows are reconciled.
                    if (dt.Rows[i]["Type"].ToString() == "")
                    {
                        dt.Rows[i]["Type"] = '0';
                    }
                }

            }
            catch (Exception exc)
            {
                // Wraps with the full exception text rather than only its message, so the caller's
                // logged exc.Message carries the inner details.
                throw new Exception("LoadReconRules: " + exc);
            }
            return dt;
        }
    }
}
