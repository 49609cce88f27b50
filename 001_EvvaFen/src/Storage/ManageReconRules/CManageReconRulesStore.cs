/*
 * Reads and updates recon groups and the recon rules inside them in SQL Server, using the
 * connection string in AppSetting.strConnectionString. The two readers turn each result row into a
 * CManageReconRules.ReconGroup or ReconRule, and deserialize a rule's XML settings into
 * CReconRule.NewDataSet. The two writers first call CLoginHandler.CheckUserLogInDate, then run one
 * parameterized UPDATE per item over a single open connection. The class has no fields, so its
 * methods can be called in any order.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;
using EvvaFen.BusinessLogic.Login;
using EvvaFen.BusinessLogic.ManageReconRules;

#endregion

namespace EvvaFen.Storage.ManageReconRules
{
  /// <summary>
  /// Data access for recon groups and their rules. Every method opens its own connection and releases
  /// it when it finishes, whether or not it succeeds. Any failure is rethrown as a plain Exception that carries just
  /// the message, prefixed with the method name.
  /// </summary>
  internal class CManageReconRulesStore
  {
    /// <summary>
    /// Get's all recongroups
    /// </summary>
    /// <returns></returns>
    public List<CManageReconRules.ReconGroup> GetReconGroupsList()
    {
      // The list is built before the try, so a query that returns no rows gives an empty list
      // rather than null.
      List<CManageReconRules.ReconGroup> reconGroupsList = new List<CManageReconRules.ReconGroup>();

      try
      {
        using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
        {
        SqlCommand comm = conn.CreateCommand();

        comm.CommandType = CommandType.Text;
        // The FULL OUTER JOIN keeps groups that have no rules, and COUNT(ReconRules.ReconRuleID)
        // counts only non-null rule IDs, so such a group gets a RulesCount of 0. Grouping on the
        // group and entity columns gives one row per group, sorted by entity name and then group
        // name.
        comm.CommandText =
          "SELECT " +
          "  Entities.EntityID AS 'EntityID'," +
          "  Entities.EntityName AS 'EntityName'," +
          "  ReconGroups.ReconGroupID AS 'ReconGroupID'," +
          "  ReconGroups.ReconGroupName AS 'ReconGroupName'," +
          "  COUNT(ReconRules.ReconRuleID) AS 'RulesCount'," +
          "  ReconGroups.ReconcileInBackground AS 'ReconcileInBackground'" +
          " FROM dbo.Entities INNER JOIN" +
          "  dbo.ReconGroups ON ReconGroups.EntityID = Entities.EntityID FULL OUTER JOIN" +
          "  dbo.ReconRules ON ReconRules.ReconGroupID = ReconGroups.ReconGroupID" +
          " GROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, ReconGroups.ReconcileInBackground" +
          " ORDER BY Entities.EntityName ASC,  ReconGroups.ReconGroupName ASC";

        conn.Open();
        // The reader is consumed fully before the method returns, so the whole list is in memory
        // before any caller sees it.
        SqlDataReader dr = comm.ExecuteReader();

        while (dr.Read())
        {
          // The count suffix is left empty for groups without rules. For example, a group named
          // "Bank" with 3 rules becomes "Bank (3)", and with 0 rules it stays "Bank".
          string rulesCount = "";
          if (Convert.ToInt32(dr["RulesCount"]) > 0)
            rulesCount = " (" + dr["RulesCount"].ToString() + ")";

          // ReconGroupName keeps the bare name and ReconGroupNameWithCountNrOfReconRules holds the
          // suffixed one. EntityNameFilterSearch gets the same text as EntityName.
          reconGroupsList.Add(new CManageReconRules.ReconGroup()
          {
            EntityID = Convert.ToInt32(dr["EntityID"]),
            EntityName = dr["EntityName"].ToString(),
            EntityNameFilterSearch = dr["EntityName"].ToString(),
            ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]),
            ReconGroupName = dr["ReconGroupName"].ToString(),
            ReconGroupNameWithCountNrOfReconRules = dr["ReconGroupName"].ToString() + rulesCount,
            RulesCount = Convert.ToInt32(dr["RulesCount"]),
            ReconcileInBackground = Convert.ToBoolean(dr["ReconcileInBackground"])
          });
        }

        dr.Close();
        conn.Close();
        }
      }
      catch (Exception ex)
      {
        throw new Exception("Storage.ManageReconRules.GetReconGroupsList: " + ex.Message);
      }

      return reconGroupsList;
    }

    /// <summary>
    /// Get's all reconrules for specific reconGroup with details
    /// </summary>
    /// <param name="reconGroupID">ReconGroupID</param>
    /// <returns></returns>
    public List<CManageReconRules.ReconRule> GetReconRuleListForReconGroup(int reconGroupID)
    {
      List<CManageReconRules.ReconRule> reconRuleList = new List<CManageReconRules.ReconRule>();

      try
      {
        using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
        {
        SqlCommand comm = conn.CreateCommand();

        comm.CommandType = CommandType.Text;
        // The RIGHT OUTER JOIN keeps every rule of the group even when no standard rule is linked
        // to it. In that case all the S-columns come back NULL, which is why each of them is
        // tested for DBNull below. Rows are ordered by ReconOrder, so the list index follows the
        // stored display order.
        comm.CommandText =
          "SELECT " +
          "  ReconRules.ReconGroupID AS 'ReconGroupID'," +
          "  ReconRules.ReconRuleID AS 'ReconRuleID'," +
          "  ReconRules.ReconName AS 'ReconName'," +
          "  ReconRules.ReconSettings AS 'ReconSettings'," +
          "  ReconRules.UpdateDate AS 'UpdateDate'," +
          "  ReconRules.UpdatedByUserID AS 'UpdatedByUserID'," +
          "  ReconRulesStandard.SReconRuleID AS 'SReconRuleID'," +
          "  ReconRulesStandard.SReconName AS 'SReconName'," +
          "  ReconRulesStandard.SReconSettings AS 'SReconSettings'," +
          "  ReconRulesStandard.SUpdateDate AS 'SUpdateDate'," +
          "  ReconRulesStandard.SUpdatedByUserID AS 'SUpdatedByUserID'," +
          "  ReconRules.ReconOrder AS 'ReconOrder'" +
          " FROM dbo.ReconRulesStandard RIGHT OUTER JOIN" +
          "  dbo.ReconRules ON ReconRulesStandard.SReconRuleID = ReconRules.SReconRuleID" +
          " WHERE" +
          "  ReconRules.ReconGroupID = @ReconGroupID" +
          " ORDER BY ReconRules.ReconOrder ASC";

        conn.Open();
        // The parameter only has to be bound before ExecuteReader; adding it after Open makes no
        // difference.
        comm.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
        SqlDataReader dr = comm.ExecuteReader();
				while (dr.Read())
				{

					// Each nullable local turns DBNull into null, where Convert would otherwise
					// throw.
					int? sreconRuleID = null;
					if (dr["SReconRuleID"] != DBNull.Value)
						sreconRuleID = Convert.ToInt32(dr["SReconRuleID"]);

					DateTime? updateDate = null;
					if (dr["UpdateDate"] != DBNull.Value)
						updateDate = Convert.ToDateTime(dr["UpdateDate"]);

					// ReconSettings holds XML in the layout of CReconRule.NewDataSet. A NULL
					// column leaves the settings null. Malformed XML makes Deserialize throw,
					// which ends the whole read and surfaces through the catch below.
					CReconRule.NewDataSet reconRuleSettings = null;
					if (dr["ReconSettings"] != DBNull.Value)
					{
						string xml = dr["ReconSettings"].ToString();
						XmlSerializer reconRuleSettingsSerializerr = new XmlSerializer(typeof(CReconRule.NewDataSet));
						StringReader reconRuleSettingsReader = new StringReader(xml);
						reconRuleSettings = (CReconRule.NewDataSet)reconRuleSettingsSerializerr.Deserialize(reconRuleSettingsReader);
					}

					DateTime? sUpdateDate = null;
					if (dr["SUpdateDate"] != DBNull.Value)
						sUpdateDate = Convert.ToDateTime(dr["SUpdateDate"]);

					int? sUpdatedByUserID = null;
					if (dr["SUpdatedByUserID"] != DBNull.Value)
						sUpdatedByUserID = Convert.ToInt32(dr["SUpdatedByUserID"]);

					// This is the same deserialization for the linked standard rule's settings,
					// which are NULL whenever the rule has no standard rule.
					CReconRule.NewDataSet sReconRuleSettings = null;
					if (dr["SReconSettings"] != DBNull.Value)
					{
						string xml = dr["SReconSettings"].ToString();
						XmlSerializer reconRuleSettingsSerializerr = new XmlSerializer(typeof(CReconRule.NewDataSet));
						StringReader reconRuleSettingsReader = new StringReader(xml);
						sReconRuleSettings = (CReconRule.NewDataSet)reconRuleSettingsSerializerr.Deserialize(reconRuleSettingsReader);
					}

					// SReconRuleName uses ToString on the column, so a rule with no standard rule
					// gets an empty string rather than null, because DBNull.ToString returns "".
					reconRuleList.Add(new CManageReconRules.ReconRule()
					{
						ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]),
						ReconRuleID = Convert.ToInt32(dr["ReconRuleID"]),
						ReconRuleName = dr["ReconName"].ToString(),
						UpdateDate = updateDate,
						UpdatedByUserID = Convert.ToInt32(dr["UpdatedByUserID"]),
						ReconRuleSettings = reconRuleSettings,
						SReconRuleID = sreconRuleID,
						SReconRuleName = dr["SReconName"].ToString(),
						SUpdateDate = sUpdateDate,
						SUpdatedByUserID = sUpdatedByUserID,
						SReconRuleSettings = sReconRuleSettings,
						ReconOrder = Convert.ToInt32(dr["ReconOrder"])
					});
				}

        dr.Close();
        conn.Close();
        }
      }
      catch (Exception ex)
      {
        throw new Exception("Storage.ManageReconRules.GetReconRuleList: " + ex.Message);
      }

      return reconRuleList;
    }

    /// <summary>
    /// Change order on showing the ReconRules
    /// </summary>
    /// <param name="reconRules">List of ReconRule</param>
    public void ChangeReconRulesOrder(List<CManageReconRules.ReconRule> reconRules)
    {
      // An empty list returns before the login check and without opening a connection.
      if (reconRules.Count == 0)
        return;

      try
      {
        // Anything thrown by the login check is caught below and wrapped the same way as a
        // database error, so no UPDATE runs.
        CLoginHandler.CheckUserLogInDate();

        using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
        {

        // A row is changed only when both its rule ID and its group ID match. A rule sent with the
        // wrong group ID updates nothing, and no error is raised because the count returned by
        // ExecuteNonQuery is ignored.
        string txtsql = "UPDATE dbo.ReconRules set ReconOrder = @ReconOrder where ReconRuleID = @ReconRuleID AND ReconGroupID = @ReconGroupID";

        conn.Open();
        SqlCommand comm = new SqlCommand(txtsql, conn);
        comm.CommandTimeout = 3600; // 1 hour

        // One command is reused for all rules, and its parameters are cleared each pass so every
        // UPDATE binds only the current rule's values. The updates run without a transaction, so a
        // failure part way leaves the earlier rows already changed.
        foreach (CManageReconRules.ReconRule reconRuleGroup in reconRules)
        {
          comm.Parameters.Clear();
          comm.Parameters.AddWithValue("@ReconOrder", reconRuleGroup.ReconOrder);
          comm.Parameters.AddWithValue("@ReconRuleID", reconRuleGroup.ReconRuleID);
          comm.Parameters.AddWithValue("@ReconGroupID", reconRuleGroup.ReconGroupID);
          comm.ExecuteNonQuery();
        }
        conn.Close();
        }
      }
      catch (Exception e)
      {
        throw new Exception("Storage.ManageReconRules.ChangeReconRulesOrder: " + e.Message);
      }

    }

    /// <summary>
    /// Update's if a recongroup shall be reconciled in the background or not reconciled in the background
    /// </summary>
    /// <param name="changedReconGroups"> reconGroupID: true/false</param>
    public void UpdateBackGroundSettings(Dictionary<int, bool> changedReconGroups)
    {
      // An empty dictionary returns before the login check and without opening a connection.
      if (changedReconGroups.Count == 0)
        return;

      try
      {
        CLoginHandler.CheckUserLogInDate();

        using (SqlConnection conn = new SqlConnection(AppSetting.strConnectionString))
        {

        // Each dictionary key is a ReconGroupID and its value is the new ReconcileInBackground
        // flag.
        string txtsql = "UPDATE dbo.ReconGroups set ReconcileInBackground = @ReconcileInBackground where ReconGroupID = @ReconGroupID";

        conn.Open();
        SqlCommand comm = new SqlCommand(txtsql, conn);
        comm.CommandTimeout = 3600; // 1 hour

        // Dictionary keys are unique, so each group is updated at most once per call. As with the
        // rule order, earlier updates stay in place if a later one fails.
        foreach (KeyValuePair<int, bool> kvp in changedReconGroups)
        {
          comm.Parameters.Clear();
          comm.Parameters.AddWithValue("@ReconGroupID", kvp.Key);
          comm.Parameters.AddWithValue("@ReconcileInBackground", kvp.Value);
          comm.ExecuteNonQuery();
        }
        conn.Close();
        }
      }
      catch (Exception e)
      {
        throw new Exception("Storage.ManageReconRules.UpdateBackGroundSettings: " + e.Message);
      }
    }
  }
}
