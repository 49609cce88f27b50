/*
 * Reads and writes recon rule records in SQL Server. It covers group-owned rules in ReconRules,
 * standard rules in ReconRulesStandard, and the grid column layout used for a recon group. Rule
 * settings are stored as XML: reads turn them into CReconRule.NewDataSet with XmlSerializer, and
 * writes produce the XML through CReconRuleHandler.ConvertReconRuleToXML. Each public method opens
 * its own connection from AppSetting.strConnectionString, and every write first calls
 * CLoginHandler.CheckUserLogInDate. New rules take an order one past the current maximum, computed
 * by the GetLastOrderValue helpers on a separate connection. Every failure is rethrown as a plain
 * Exception whose message is a class-and-method prefix plus the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.IO;
using MiteVio;
using EvvaFen.BusinessLogic.AuditLogHelper;
using EvvaFen.BusinessLogic.EditReconRule;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage.ManageReconRules
{
    /// <summary>
    /// Holds no fields, so its methods share no state and can be called in any order. Each call
    /// builds, opens and closes its own SqlConnection.
    /// </summary>
    internal class CReconRuleStore
    {
        /// <summary>
        /// Returns a table of ColumnName/GridColumnName pairs ordered by ColumnsSettings.[Order]. A
        /// real group ID resolves its layout through the group's ColumnsSettingsID. The value -1
        /// instead selects a default layout named after the current user's LanguageCulture. If
        /// nothing matches, the table is returned with no rows rather than raising an error.
        /// </summary>
        public DataTable GetColumnSettings(int reconGroupID)
        {
            DataTable tab = new DataTable();
            // -1 is the only value that takes the default-layout branch; every other ID, including
            // 0 or negative numbers, goes through the group join.
            if (reconGroupID != -1)
            {
                // The inner join means a group whose ColumnsSettingsID has no matching
                // ColumnsSettings row yields no rows at all.
                string strSQL = @"SELECT 
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName'
FROM dbo.ReconGroups INNER JOIN
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID
ORDER BY ColumnsSettings.[Order] ASC";
                try
                {
                    var connection = new SqlConnection(AppSetting.strConnectionString);
                    // CommandTimeout is in seconds, so 3600 lets a query run for up to one hour;
                    // the same value is used throughout this class.
                    var command = new SqlCommand(strSQL, connection) { CommandTimeout = 3600 };
                    command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                    connection.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(command);
                    // Fill is given a connection that is already open, so it leaves that
                    // connection open, and the explicit Close below is what releases it.
                    adapter.Fill(tab);
                    connection.Close();
                    adapter.Dispose();
                }
                catch (Exception err)
                {
                    // The trailing 1 or 2 in the prefix tells which branch failed, since both
                    // branches belong to the same method.
                    throw new Exception("CReconRuleStore:GetColumnSettings1: " + err.Message);
                }
            }
            else
            {
                string strSQL = @"SELECT 
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName'
FROM dbo.ColumnsSettings
WHERE
  ColumnsSettings.ColumnsSettingsName LIKE (@ColumnsSettingsName)
ORDER BY ColumnsSettings.[Order] ASC";

                try
                {
                    var connection = new SqlConnection(AppSetting.strConnectionString);
                    var command = new SqlCommand(strSQL, connection);
                    command.CommandTimeout = 3600;
                    // For a culture of en-US this searches for Default_en-US. LIKE treats the
                    // underscore in the pattern as a single-character wildcard, not a literal
                    // underscore.
                    command.Parameters.AddWithValue("@ColumnsSettingsName", "Default_" + AppSetting.userCredentials.UserInfo.LanguageCulture);
                    connection.Open();
                    SqlDataAdapter adapter = new SqlDataAdapter(command);
                    adapter.Fill(tab);
                    connection.Close();
                    adapter.Dispose();
                }
                catch (Exception err)
                {
                    throw new Exception("CReconRuleStore:GetColumnSettings2: " + err.Message);
                }
            }
            return tab;
        }

        /// <summary>
        /// Loads the settings XML of one rule and deserializes it. isStandardRule picks the table:
        /// true reads ReconRulesStandard, false reads ReconRules. Both queries alias the column to
        /// ReconSettings, so the reading code is shared. If no row matches, a new, empty NewDataSet
        /// is returned instead of null, so callers cannot tell "not found" from "empty settings" by
        /// null checks.
        /// </summary>
        public CReconRule.NewDataSet GetReconRule(int reconGroupID, int reconRuleID, bool isStandardRule)
        {
            CReconRule.NewDataSet reconSettings = new CReconRule.NewDataSet();

            string strSelect = "";

            if (isStandardRule == false)
            {
                strSelect = @"SELECT 
  ReconRules.ReconSettings AS 'ReconSettings'
FROM dbo.ReconRules
WHERE
  ReconRules.ReconGroupID = @ReconGroupID AND 
  ReconRules.ReconRuleID = @ReconRuleID";
            }
            else
            {
                // In the standard table the group parameter is matched against SReconRuleGroupID,
                // the standard rule's own grouping, not a ReconGroups ID.
                strSelect = @"SELECT 
  ReconRulesStandard.SReconSettings AS 'ReconSettings'
FROM dbo.ReconRulesStandard
WHERE
  ReconRulesStandard.SReconRuleGroupID = @ReconGroupID AND 
  ReconRulesStandard.SReconRuleID = @ReconRuleID";
            }

            try
            {
                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                command.Parameters.AddWithValue("@ReconRuleID", reconRuleID);
                connection.Open();
                SqlDataReader reader = command.ExecuteReader();
                // The break means at most the first row is read, even if the ID pair somehow
                // matched several.
                while (reader.Read())
                {
                    // A NULL column becomes an empty string here. The deserializer rejects that,
                    // so the call ends in the wrapped exception below.
                    string reconXMLString = reader["ReconSettings"].ToString();
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
                    var stringReader = new StringReader(reconXMLString);
                    // Invalid or mismatched XML makes Deserialize throw, and reconSettings keeps
                    // its empty initial value only until that exception leaves the method.
                    reconSettings = (CReconRule.NewDataSet)xmlSerializer.Deserialize(stringReader);
                    break;
                }
                reader.Close();
                connection.Close();
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:GetReconRule: " + err.Message);
            }
            return reconSettings;
        }

        /// <summary>
        /// Creates a group-owned rule and audits it. The login check runs first, then the next
        /// order value is fetched and the rule is serialized while the parameters are built. The
        /// INSERT returns the new ReconRuleID. The same open connection then looks up the entity
        /// and group names for the audit record. IsSuggestionRule is always written as false, and
        /// the rule name column is copied from ReconGeneral.Name inside the settings.
        /// </summary>
        public void AddReconRule(CReconRule.NewDataSet reconRule, int reconGroupID)
        {

            string strSelect = @"INSERT INTO dbo.ReconRules (ReconGroupID, ReconName, ReconOrder, ReconSettings, IsSuggestionRule, UpdatedByUserID, UpdateDate) OUTPUT inserted.ReconRuleID VALUES(@ReconGroupID, @ReconName, @ReconOrder,  @ReconSettings, @IsSuggestionRule, @UpdatedByUserID, @UpdateDate)";

            try
            {
                // Runs before any connection is opened, so anything it raises stops the method
                // before a row is written, and it is wrapped like any other error.
                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                command.Parameters.AddWithValue("@ReconName", reconRule.ReconGeneral.Name);
                // Evaluated while parameters are built, on its own connection: a group whose
                // highest ReconOrder is 4 gets 5, and an empty group gets 1.
                command.Parameters.AddWithValue("@ReconOrder", GetLastOrderValueInReconGroupForReconRules(reconGroupID));
                command.Parameters.AddWithValue("@ReconSettings", CReconRuleHandler.ConvertReconRuleToXML(reconRule));
                command.Parameters.AddWithValue("@IsSuggestionRule", false);
                command.Parameters.AddWithValue("@UpdatedByUserID", AppSetting.userCredentials.UserInfo.UserID);
                // DateTime.Today has no time part, so UpdateDate records only the day at midnight.
                command.Parameters.AddWithValue("@UpdateDate", DateTime.Today);
                connection.Open();

                // Stays -1 if the insert returns no row, and that value would then appear as
                // ToReconRuleId in the audit entry.
                int reconRuleID = -1;

                // The OUTPUT inserted.ReconRuleID clause makes the INSERT return a result set,
                // which is why a reader is used instead of ExecuteNonQuery.
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    reconRuleID = Convert.ToInt32(reader["ReconRuleID"]);
                    break;
                }
                // The reader must be closed before the same connection runs the next command,
                // because only one open reader per connection is allowed here.
                reader.Close();

                strSelect = @"SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  ReconGroups.ReconGroupName AS 'ReconGroupName'
FROM dbo.ReconGroups INNER JOIN 
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID";

                command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);

                reader = command.ExecuteReader();
                // The audit entry is written only when the group-to-entity join finds a row; if it
                // finds none, the rule stays inserted with no audit record.
                while (reader.Read())
                {
                    int toEntityID = Convert.ToInt32(reader["EntityID"]);
                    string toEntityName = reader["EntityName"].ToString();
                    string toReconGroupName = reader["ReconGroupName"].ToString();
                    AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.Info, new { OperationType = CAuditLogHelper.OperationTypes.ReconRules_Created, ToEntityId = toEntityID, ToEntityName = toEntityName, ToReconGroupId = reconGroupID, ToReconGroupName = toReconGroupName, ToReconRuleId = reconRuleID, ToReconRuleName = reconRule.ReconGeneral.Name });
                    break;
                }
                reader.Close();
                connection.Close();
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:AddReconRule: " + err.Message);
            }
        }

        /// <summary>
        /// Links an existing standard rule into a recon group by inserting a ReconRules row that
        /// carries only SReconRuleID, order and suggestion flag. It stores no name, settings, user
        /// or date, and it writes no audit entry. The order is taken from the same group sequence
        /// as group-owned rules.
        /// </summary>
        public void AddStandardReconRuleToReconGroup(int sReconRuleID, int reconGroupID)
        {
            string strSelect = @"INSERT INTO dbo.ReconRules (ReconGroupID, SReconRuleID, ReconOrder, IsSuggestionRule) VALUES(@ReconGroupID, @SReconRuleID, @ReconOrder, @IsSuggestionRule)";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                command.Parameters.AddWithValue("@SReconRuleID", sReconRuleID);
                command.Parameters.AddWithValue("@ReconOrder", GetLastOrderValueInReconGroupForReconRules(reconGroupID));
                command.Parameters.AddWithValue("@IsSuggestionRule", false);
                connection.Open();
                command.ExecuteNonQuery();
                connection.Close();
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:AddStandardReconRuleToReconGroup: " + err.Message);
            }
        }

        /// <summary>
        /// Creates a standard rule in ReconRulesStandard. Its order comes from the standard-group
        /// sequence, and the ID comes back through the OUTPUT clause. Errors carry the prefix
        /// CReconRuleStore:SaveReconRuleStandard, which is the text to search for in logs for this
        /// method.
        /// </summary>
        public void AddStandardReconRule(CReconRule.NewDataSet reconRule, int sReconRuleGroupID)
        {

            string strSelect = @"INSERT INTO dbo.ReconRulesStandard (SReconRuleGroupID, SReconName, SReconOrder, SReconSettings, SUpdatedByUserID, SUpdateDate) OUTPUT inserted.SReconRuleID VALUES(@SReconRuleGroupID, @SReconName, @SReconOrder, @SReconSettings, @SUpdatedByUserID, @SUpdateDate)";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@SReconRuleGroupID", sReconRuleGroupID);
                command.Parameters.AddWithValue("@SReconName", reconRule.ReconGeneral.Name);
                command.Parameters.AddWithValue("@SReconOrder", GetLastOrderValueInSReconRuleGroupForReconRules(sReconRuleGroupID));
                command.Parameters.AddWithValue("@SReconSettings", CReconRuleHandler.ConvertReconRuleToXML(reconRule));
                command.Parameters.AddWithValue("@SUpdatedByUserID", AppSetting.userCredentials.UserInfo.UserID);
                command.Parameters.AddWithValue("@SUpdateDate", DateTime.Today);
                connection.Open();

                int sReconRuleID = -1;
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    sReconRuleID = Convert.ToInt32(reader["SReconRuleID"]);
                    break;
                }
                reader.Close();
                connection.Close();
                // Logged after the connection is closed and uses only the returned ID and the rule
                // name, so no further query is needed.
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.Info, new { OperationType = CAuditLogHelper.OperationTypes.StandardReconRules_Created, ToReconRuleId = sReconRuleID, ToReconRuleName = reconRule.ReconGeneral.Name });
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:SaveReconRuleStandard: " + err.Message);
            }
        }

        /// <summary>
        /// Returns the order value a newly added rule should take: MAX(ReconOrder)+1 for the group,
        /// or 1 when the group has no rules. For example, existing orders 1, 2 and 3 give 4. It is
        /// public and is also used by both add methods for group rules.
        /// </summary>
        public int GetLastOrderValueInReconGroupForReconRules(int reconGroupID)
        {
            DataTable tab = new DataTable();
            int order = 1;

            string strSelect = @"SELECT 
  Max(ReconRules.ReconOrder) AS 'ReconOrder'
FROM dbo.ReconRules
WHERE
  ReconRules.ReconGroupID = @ReconGroupID";

            try
            {
                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                connection.Open();
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(tab);
                connection.Close();
                adapter.Dispose();

                // MAX over zero rows still returns one row holding NULL, so Rows[0] always exists,
                // and the DBNull check is what keeps an empty group at the default of 1.
                if (tab.Rows[0]["ReconOrder"] != DBNull.Value)
                {
                    order = Convert.ToInt32(tab.Rows[0]["ReconOrder"]) + 1;
                }
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:GetLastOrderValueInReconGroupForReconRules: " + err.Message);
            }

            return order;
        }

        /// <summary>
        /// Same calculation as the group-rule version, applied to SReconOrder within one
        /// SReconRuleGroupID; used only by AddStandardReconRule.
        /// </summary>
        private int GetLastOrderValueInSReconRuleGroupForReconRules(int sReconRuleGroupID)
        {
            DataTable tab = new DataTable();
            int order = 1;

            string strSelect = @"SELECT 
  Max(ReconRulesStandard.SReconOrder) AS 'SReconOrder'
FROM dbo.ReconRulesStandard
WHERE
  ReconRulesStandard.SReconRuleGroupID = @SReconRuleGroupID";

            try
            {
                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@SReconRuleGroupID", sReconRuleGroupID);
                connection.Open();
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(tab);
                connection.Close();
                adapter.Dispose();

                if (tab.Rows[0]["SReconOrder"] != DBNull.Value)
                {
                    order = Convert.ToInt32(tab.Rows[0]["SReconOrder"]) + 1;
                }
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:GetLastOrderValueInSReconRuleGroupForReconRules: " + err.Message);
            }

            return order;
        }

        /// <summary>
        /// Overwrites a rule's name and settings XML, matched by ReconRuleID alone. The group ID is
        /// not part of the WHERE clause, and ReconOrder is left unchanged. The name is taken from
        /// ReconGeneral.Name inside the new settings, so the column and the XML stay in step.
        /// Entity and group details for the audit entry come from editInfo as supplied, not from
        /// the database.
        /// </summary>
        public void UpdateReconRule(CEditReconRule.EditInfo editInfo)
        {

            string strUpdate = "UPDATE dbo.ReconRules set ReconName = @ReconName, ReconSettings = @ReconSettings, UpdatedByUserID = @UpdatedByUserID, UpdateDate = @UpdateDate where ReconRuleID = @ReconRuleID";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strUpdate, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconName", editInfo.ReconGroupRuleInfo.ReconSettings.ReconGeneral.Name);
                command.Parameters.AddWithValue("@ReconSettings", CReconRuleHandler.ConvertReconRuleToXML(editInfo.ReconGroupRuleInfo.ReconSettings));
                command.Parameters.AddWithValue("@ReconRuleID", editInfo.ReconGroupRuleInfo.ReconRuleID);
                command.Parameters.AddWithValue("@UpdatedByUserID", AppSetting.userCredentials.UserInfo.UserID);
                command.Parameters.AddWithValue("@UpdateDate", DateTime.Today);
                connection.Open();
                // The affected row count is not checked, so an ID that matches no row still leads
                // to the audit entry below.
                command.ExecuteNonQuery();
                connection.Close();
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ConfigChanged, new { OperationType = CAuditLogHelper.OperationTypes.ReconRules_Updated, EntityId = editInfo.ReconGroupRuleInfo.EntityID, EntityName = editInfo.ReconGroupRuleInfo.EntityName, ReconGroupId = editInfo.ReconGroupRuleInfo.ReconGroupID, ReconGroupName = editInfo.ReconGroupRuleInfo.ReconGroupName, ReconRuleId = editInfo.ReconGroupRuleInfo.ReconRuleID, ReconRuleName = editInfo.ReconGroupRuleInfo.ReconSettings.ReconGeneral.Name });
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:UpdateReconRule: " + err.Message);
            }
        }

        /// <summary>
        /// Overwrites a standard rule's name and settings by SReconRuleID. Unlike the group-rule
        /// update, the name comes from the separate sReconName argument rather than from the
        /// settings XML. The stored name can therefore differ from ReconGeneral.Name in the saved
        /// XML.
        /// </summary>
        public void UpdateReconRuleStandard(CReconRule.NewDataSet reconRule, int sReconRuleID, string sReconName)
        {

            string strUpdate = "UPDATE dbo.ReconRulesStandard set SReconName = @SReconName, SReconSettings = @SReconSettings, SUpdatedByUserID = @SUpdatedByUserID, SUpdateDate = @SUpdateDate where SReconRuleID = @SReconRuleID";

            try
            {
                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strUpdate, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@SReconName", sReconName);
                command.Parameters.AddWithValue("@SReconSettings", CReconRuleHandler.ConvertReconRuleToXML(reconRule));
                command.Parameters.AddWithValue("@SReconRuleID", sReconRuleID);
                command.Parameters.AddWithValue("@SUpdatedByUserID", AppSetting.userCredentials.UserInfo.UserID);
                command.Parameters.AddWithValue("@SUpdateDate", DateTime.Today);
                connection.Open();
                command.ExecuteNonQuery();
                connection.Close();
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ConfigChanged, new { OperationType = CAuditLogHelper.OperationTypes.StandardReconRules_Updated, ToReconRuleId = sReconRuleID, ToReconRuleName = sReconName });
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:UpdateReconRuleStandard: " + err.Message);
            }
        }

        /// <summary>
        /// Deletes one group rule by ReconRuleID, then reuses the open connection to read the
        /// entity and group names for the audit record. reconRule.ReconGroupID is used only for
        /// that lookup and the log, not for the delete. No audit entry is written if the lookup
        /// finds no row for the group.
        /// </summary>
        public void DeleteReconRule(CManageReconRules.ReconRule reconRule)
        {
            try
            {
                string strDelete = @"DELETE FROM dbo.ReconRules WHERE ReconRules.ReconRuleID = @ReconRuleID";

                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strDelete, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconRuleID", reconRule.ReconRuleID);
                connection.Open();
                command.ExecuteNonQuery();

                string strSelect = @"SELECT 
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  ReconGroups.ReconGroupName AS 'ReconGroupName'
FROM dbo.ReconGroups INNER JOIN 
  dbo.Entities ON ReconGroups.EntityID = Entities.EntityID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID";

                command = new SqlCommand(strSelect, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@ReconGroupID", reconRule.ReconGroupID);

                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    int fromEntityID = Convert.ToInt32(reader["EntityID"]);
                    string fromEntityName = reader["EntityName"].ToString();
                    string fromReconGroupName = reader["ReconGroupName"].ToString();
                    bool isStandardHasValue = false;
                    // A row that holds SReconRuleID is a link to a standard rule, so it is logged
                    // as a standard rule removed from a group, with the standard ID included. Rows
                    // without it are logged as ordinary rule deletions.
                    if (reconRule.SReconRuleID.HasValue) { isStandardHasValue = true; }
                    if (isStandardHasValue)
                    {
                        AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ConfigDeleted, new { OperationType = CAuditLogHelper.OperationTypes.StandardReconRules_DeletedReconGroup, FromEntityId = fromEntityID, FromEntityName = fromEntityName, FromReconGroupId = reconRule.ReconGroupID, FromReconGroupName = fromReconGroupName, FromReconRuleId = reconRule.ReconRuleID, FromSReconRuleId = reconRule.SReconRuleID, FromReconRule = reconRule.ReconRuleName });
                    }
                    else
                    {
                        AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ConfigDeleted, new { OperationType = CAuditLogHelper.OperationTypes.ReconRules_Deleted, FromEntityId = fromEntityID, FromEntityName = fromEntityName, FromReconGroupId = reconRule.ReconGroupID, FromReconGroupName = fromReconGroupName, FromReconRuleId = reconRule.ReconRuleID, FromReconRule = reconRule.ReconRuleName });
                    }
                    break;
                }
                reader.Close();
                connection.Close();
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:DeleteReconRule: " + err.Message);
            }
        }

        /// <summary>
        /// Deletes a standard rule by SReconRuleID from ReconRulesStandard only. This method issues
        /// no delete against ReconRules rows that link to the same SReconRuleID. The audit entry
        /// uses the full name, ID and name supplied by the caller, so no lookup query is made.
        /// </summary>
        public void DeleteStandardReconRule(CManageStandardReconRules.StandardReconRule standardReconRule)
        {

            try
            {
                string strDelete = @"DELETE FROM dbo.ReconRulesStandard WHERE ReconRulesStandard.SReconRuleID = @SReconRuleID";

                CLoginHandler.CheckUserLogInDate();

                var connection = new SqlConnection(AppSetting.strConnectionString);
                var command = new SqlCommand(strDelete, connection) { CommandTimeout = 3600 };
                command.Parameters.AddWithValue("@SReconRuleID", standardReconRule.SReconRuleID);
                connection.Open();
                command.ExecuteNonQuery();
                connection.Close();
                AuditLog.CreateLogEntry(AuditLog.EntryTypesPk.ConfigDeleted, new { OperationType = CAuditLogHelper.OperationTypes.StandardReconRules_Deleted, FromReconRuleFullName = standardReconRule.SReconRuleFullName, FromReconRuleId = standardReconRule.SReconRuleID, FromReconRuleName = standardReconRule.SReconName });
            }
            catch (Exception err)
            {
                throw new Exception("CReconRuleStore:DeleteStandardReconRule: " + err.Message);
            }
        }
    }
}
