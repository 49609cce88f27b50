/*
 * Loads what editing a recon rule needs: the rule's owning entity and group, its settings
 * deserialized from XML into CReconRule.NewDataSet, and the columns to display.
 * GetEditInfoByReconRuleID uses the rule's SReconRuleID to decide whether the rule carries its own
 * settings or points to a standard rule, and sets EditType to match. GetEditInfoBySReconRuleID
 * loads a standard rule directly. GetColumnsSettings returns either a group's assigned columns or
 * the "Default_" set for the user's language culture. Every method opens its own connection, and
 * each catch rethrows a new Exception naming the method and carrying the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;
using EvvaFen.BusinessLogic.EditReconRule;


namespace EvvaFen.Storage.EditReconRule
{
    class CEditReconRuleStore
    {
        public CEditReconRule.EditInfo GetEditInfoByReconRuleID(int reconRuleID)
        {
            CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo();

            try
            {
                SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString);

                SqlCommand sqlCmd = sqlConnect.CreateCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // The inner joins to ReconGroups and Entities mean that a rule whose group or
                // entity row is missing yields no row. The left joins keep rules with no standard
                // rule, leaving the standard columns as DBNull. When no row comes back, editInfo
                // is returned as the EditInfo constructor leaves it.
                sqlCmd.CommandText = @"SELECT
  ReconRules.ReconRuleID AS 'ReconRuleID',
  ReconRules.ReconSettings AS 'ReconSettings',
  ReconRulesStandard.SReconRuleID AS 'SReconRuleID',
  ReconRulesStandard.SReconName AS 'SReconName',
  ReconRulesStandard.SReconSettings AS 'SReconSettings',
  ReconRulesStandardGroups.SReconRuleGroupID AS 'SReconRuleGroupID',
  ReconRulesStandardGroups.SReconRuleGroupName AS 'SReconRuleGroupName',
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName'
FROM dbo.ReconRules INNER JOIN 
  dbo.ReconGroups ON ReconGroups.ReconGroupID = ReconRules.ReconGroupID INNER JOIN
  dbo.Entities ON Entities.EntityID = ReconGroups.EntityID LEFT OUTER JOIN
  dbo.ReconRulesStandard ON ReconRules.SReconRuleID = ReconRulesStandard.SReconRuleID LEFT OUTER JOIN
  dbo.ReconRulesStandardGroups ON ReconRulesStandardGroups.SReconRuleGroupID = ReconRulesStandard.SReconRuleGroupID
WHERE
  ReconRules.ReconRuleID = @ReconRuleID";

                sqlCmd.Parameters.AddWithValue("@ReconRuleID", reconRuleID);

                sqlConnect.Open();
                SqlDataReader reader = sqlCmd.ExecuteReader();
                // Both branches below end in break, so only the first row is used.
                while (reader.Read())
                {
                    //Info about recon group rule
                    editInfo.ReconGroupRuleInfo = new CEditReconRule.ReconGroupRuleInfo();
                    editInfo.ReconGroupRuleInfo.EntityID = Convert.ToInt32(reader["EntityID"]);
                    editInfo.ReconGroupRuleInfo.EntityName = reader["EntityName"].ToString();
                    editInfo.ReconGroupRuleInfo.ReconGroupID = Convert.ToInt32(reader["ReconGroupID"]);
                    editInfo.ReconGroupRuleInfo.ReconGroupName = reader["ReconGroupName"].ToString();
                    // This is taken from the argument rather than the reader; it is the value the
                    // WHERE clause matched.
                    editInfo.ReconGroupRuleInfo.ReconRuleID = reconRuleID;

                    //Info about standard rule
                    int? sReconRuleID = null;
                    if (reader["SReconRuleID"] != DBNull.Value)
                    {
                        sReconRuleID = Convert.ToInt32(reader["SReconRuleID"]);
                    }

                    // A rule with no standard rule is edited with its own ReconSettings XML.
                    // Otherwise the standard rule's SReconSettings is loaded, and the rule's own
                    // ReconSettings column is not read. In both cases ReconGroupRuleInfo is filled
                    // from the same row.
                    if (sReconRuleID == null)
                    {
                        // Recon group rule pick up
                        editInfo.EditType = CEditReconRule.EditType.EditReconGroupRule;

                        String strReconRules = reader["ReconSettings"].ToString();

                        // An empty or malformed ReconSettings string makes Deserialize throw,
                        // which surfaces through the catch as the wrapped exception.
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(BusinessLogic.ManageReconRules.CReconRule.NewDataSet));
                        StringReader stringReader = new StringReader(strReconRules);
                        editInfo.ReconGroupRuleInfo.ReconSettings =
                            (BusinessLogic.ManageReconRules.CReconRule.NewDataSet)xmlSerializer.Deserialize(
                                stringReader);
                        break;
                    }

                    else
                    {
                        // Recon group standard rule pick up
                        editInfo.EditType = CEditReconRule.EditType.EditReconGroupStandardRule;

                        // The ReconGroupRuleInfo set above is kept, so for
                        // EditReconGroupStandardRule callers get both the group context and the
                        // standard rule.
                        editInfo.StandardRuleInfo = new CEditReconRule.StandardRuleInfo();
                        editInfo.StandardRuleInfo.SReconRuleID = sReconRuleID;
                        editInfo.StandardRuleInfo.SReconRuleGroupID = Convert.ToInt32(reader["SReconRuleGroupID"]);
                        editInfo.StandardRuleInfo.SReconRuleGroupName = reader["SReconRuleGroupName"].ToString();

                        String strSReconRules = reader["SReconSettings"].ToString();
                        XmlSerializer sXmlSerializer = new XmlSerializer(typeof(BusinessLogic.ManageReconRules.CReconRule.NewDataSet));
                        StringReader sStringReader = new StringReader(strSReconRules);
                        editInfo.StandardRuleInfo.SReconSettings =
                            (BusinessLogic.ManageReconRules.CReconRule.NewDataSet)sXmlSerializer.Deserialize(
                                sStringReader);
                        break;
                    }
                }
                reader.Close();
                sqlConnect.Close();
            }

            catch (Exception exc)
            {
                throw new Exception("CEditReconRuleStore.GetEditInfoByReconRuleID: " + exc.Message);
            }

            return editInfo;
        }



        public CEditReconRule.EditInfo GetEditInfoBySReconRuleID(int sReconRuleID)
        {
            CEditReconRule.EditInfo editInfo = new CEditReconRule.EditInfo();

            try
            {
                SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString);

                SqlCommand sqlCmd = sqlConnect.CreateCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // The INNER JOIN to ReconRulesStandardGroups means a standard rule with no
                // matching group row returns nothing. EditType and StandardRuleInfo are then left
                // as the EditInfo constructor sets them.
                sqlCmd.CommandText = @"SELECT
  ReconRulesStandard.SReconRuleID AS 'SReconRuleID',
  ReconRulesStandard.SReconSettings AS 'SReconSettings',
  ReconRulesStandardGroups.SReconRuleGroupID AS 'SReconRuleGroupID',
  ReconRulesStandardGroups.SReconRuleGroupName AS 'SReconRuleGroupName'
FROM dbo.ReconRulesStandard INNER JOIN
  dbo.ReconRulesStandardGroups ON ReconRulesStandardGroups.SReconRuleGroupID = ReconRulesStandard.SReconRuleGroupID
WHERE
  ReconRulesStandard.SReconRuleID = @SReconRuleID";

                sqlCmd.Parameters.AddWithValue("@SReconRuleID", sReconRuleID);

                sqlConnect.Open();
                SqlDataReader reader = sqlCmd.ExecuteReader();
                // There is no break here: each row replaces StandardRuleInfo, so if several rows
                // matched, the last one read would be kept.
                while (reader.Read())
                {
                    editInfo.EditType = CEditReconRule.EditType.EditStandardRule;
                    editInfo.StandardRuleInfo = new CEditReconRule.StandardRuleInfo();
                    editInfo.StandardRuleInfo.SReconRuleID = sReconRuleID;
                    editInfo.StandardRuleInfo.SReconRuleGroupID = Convert.ToInt32(reader["SReconRuleGroupID"]);
                    editInfo.StandardRuleInfo.SReconRuleGroupName = reader["SReconRuleGroupName"].ToString();

                    String strSReconRules = reader["SReconSettings"].ToString();
                    XmlSerializer sXmlSerializer = new XmlSerializer(typeof(BusinessLogic.ManageReconRules.CReconRule.NewDataSet));
                    StringReader sStringReader = new StringReader(strSReconRules);
                    // This uses the same NewDataSet deserialization as the other lookup; empty or
                    // malformed XML throws and is rewrapped.
                    editInfo.StandardRuleInfo.SReconSettings = (BusinessLogic.ManageReconRules.CReconRule.NewDataSet)sXmlSerializer.Deserialize(sStringReader);
                }
                reader.Close();
                sqlConnect.Close();
            }

            catch (Exception exc)
            {
                throw new Exception("CEditReconRuleStore.GetEditInfoBySReconRuleID: " + exc.Message);
            }

            return editInfo;
        }






        public List<CEditReconRule.ColumnsSettings> GetColumnsSettings(int? reconGroupID = null)
        {
            List<CEditReconRule.ColumnsSettings> columnsSettings = new List<CEditReconRule.ColumnsSettings>();
         
            // The default set name joins "Default_" with the user's language culture, so "en-US"
            // gives "Default_en-US". It is built before the branch and outside both try blocks.
            // AppSetting.userCredentials.UserInfo must therefore be set even when a group ID is
            // passed, and a failure here reaches the caller without the method-name prefix.
            String defaultColumnsSettings = "Default_" + AppSetting.userCredentials.UserInfo.LanguageCulture;

            // With a group ID, the group's assigned set is used through the same join as
            // CColumnSettingStore but with fewer columns. Without one, the culture default set is
            // looked up by name.
            if (reconGroupID != null)
            {
                try
                {
                    SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString);

                    SqlCommand sqlCmd = sqlConnect.CreateCommand();
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandText = @"SELECT 
  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID',
  ColumnsSettings.ColumnsSettingsName AS 'ColumnsSettingsName',
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName',
  ColumnsSettings.[Order] AS 'Order'
FROM dbo.ReconGroups INNER JOIN
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID
ORDER BY ColumnsSettings.[Order] ASC";

                    sqlCmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID.Value);

                    sqlConnect.Open();
                    SqlDataReader reader = sqlCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Order is narrowed to a short, so a value outside the Int16 range makes
                        // Convert throw OverflowException, and a DBNull throws as well; both are
                        // rewrapped by the catch.
                        columnsSettings.Add(new CEditReconRule.ColumnsSettings
                        {
                            ColumnsSettingsID = Convert.ToInt32(reader["ColumnsSettingsID"]),
                            ColumnsSettingsName = reader["ColumnsSettingsName"].ToString(),
                            ColumnName = reader["ColumnName"].ToString(),
                            GridColumnName = reader["GridColumnName"].ToString(),
                            Order = Convert.ToInt16(reader["Order"])
                        });
                    }
                    reader.Close();
                    sqlConnect.Close();
                }

                catch (Exception exc)
                {
                    // The two catch messages differ by branch, which shows whether the group
                    // lookup or the default lookup failed.
                    throw new Exception("CEditReconRuleStore.GetColumnsSettings by recon group columns settings: " + exc.Message);
                }
            }

            else
            {
                try
                {
                    SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString);

                    SqlCommand sqlCmd = sqlConnect.CreateCommand();
                    sqlCmd.CommandType = System.Data.CommandType.Text;
                    sqlCmd.CommandText = @"SELECT 
  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID',
  ColumnsSettings.ColumnsSettingsName AS 'ColumnsSettingsName',
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName',
  ColumnsSettings.[Order] AS 'Order'
FROM dbo.ColumnsSettings
WHERE
  ColumnsSettings.ColumnsSettingsName = @ColumnsSettingsName
ORDER BY ColumnsSettings.[Order] ASC";

                    // An unknown culture, with no row named after it, gives an empty list.
                    sqlCmd.Parameters.AddWithValue("@ColumnsSettingsName", defaultColumnsSettings);

                    sqlConnect.Open();
                    SqlDataReader reader = sqlCmd.ExecuteReader();
                    while (reader.Read())
                    {
                        columnsSettings.Add(new CEditReconRule.ColumnsSettings
                        {
                            ColumnsSettingsID = Convert.ToInt32(reader["ColumnsSettingsID"]),
                            ColumnsSettingsName = reader["ColumnsSettingsName"].ToString(),
                            ColumnName = reader["ColumnName"].ToString(),
                            GridColumnName = reader["GridColumnName"].ToString(),
                            Order = Convert.ToInt16(reader["Order"])
                        });
                    }

                    // If the record in ColumnsSettings table is using Default_xx settings, 
                    // then ColumnName = GridColumnName
                    foreach (var column in columnsSettings)
                    {
                        // This runs after all rows are read, so it overwrites every loaded
                        // GridColumnName. A row with ColumnName "Amount" and GridColumnName
                        // "colAmount" ends with both set to "Amount".
                        column.GridColumnName = column.ColumnName;
                    }

                    reader.Close();
                    sqlConnect.Close();
                }

                catch (Exception exc)
                {
                    throw new Exception("CEditReconRuleStore.GetColumnsSettings by columns settings Default_xx settings: " + exc.Message);
                }
            }

            // In both branches the rows come back sorted by Order ascending, and the list is empty
            // rather than null when nothing matched.
            return columnsSettings;
        }
    }
}
