/*
 * Reads and maintains standard recon rule groups and their standard rules, and controls which
 * ordinary recon groups a standard rule is shared into, all in SQL Server through
 * AppSetting.strConnectionString. The readers map rows to CManageStandardReconRules models and
 * deserialize XML settings into CReconRule.NewDataSet. The writers call
 * CLoginHandler.CheckUserLogInDate first and then run parameterized statements. For sharing,
 * GetEntitiesAndReconGroupsInfo lists the candidate groups per entity,
 * GetStandardReconRulesSharedInfo lists the existing links, and UpdateSharedTo inserts or deletes
 * the ReconRules rows that carry an SReconRuleID. Neither AddStandardReconRuleGroup nor
 * UpdateStandardReconRuleGroup checks names itself, so a caller wanting unique names calls
 * CheckIfSReconRuleGroupNameExist first.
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
  /// The class holds no fields. Each method builds its own connection and command, so an instance
  /// carries nothing from one call to the next.
  /// </summary>
  internal class CManageStandardReconRulesStore
	{
		/// <summary>
		/// Get's all ReconRulesStandardGroups
		/// </summary>
		/// <returns></returns>
		public List<CManageStandardReconRules.ReconRulesStandardGroup> GetReconRulesStandardGroups()
		{
			// The list is built before the try, so a query that returns no rows gives an empty
			// list.
			List<CManageStandardReconRules.ReconRulesStandardGroup> reconRulesStandardGroups = new List<CManageStandardReconRules.ReconRulesStandardGroup>();

			try
			{
				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand comm = conn.CreateCommand();

				comm.CommandType = CommandType.Text;
				// The RIGHT OUTER JOIN keeps groups that have no standard rules.
				// COUNT(SReconRuleID) gives 0 for them, so SGroupName reads, for example,
				// "Payments (0)" or, with four rules, "Payments (4)". Unlike the ordinary group
				// list, this suffix is built in SQL and is always present.
				comm.CommandText =
						"SELECT " +
						"  ReconRulesStandardGroups.SReconRuleGroupID AS 'SReconRuleGroupID'," +
						"  ReconRulesStandardGroups.SReconRuleGroupName AS 'SReconRuleGroupName'," +
						"  ReconRulesStandardGroups.SReconRuleGroupDescription AS 'SReconRuleGroupDescription'," +
						"  ReconRulesStandardGroups.SReconRuleGroupName + ' (' + CONVERT(VARCHAR, COUNT(ReconRulesStandard.SReconRuleID))  + ')'  AS 'SGroupName'" +
						" FROM dbo.ReconRulesStandard RIGHT OUTER JOIN" +
						" dbo.ReconRulesStandardGroups ON ReconRulesStandard.SReconRuleGroupID = ReconRulesStandardGroups.SReconRuleGroupID" +
						" GROUP BY ReconRulesStandardGroups.SReconRuleGroupID, ReconRulesStandardGroups.SReconRuleGroupName, ReconRulesStandardGroups.SReconRuleGroupDescription, ReconRulesStandardGroups.SReconRuleGroupName" +
						" ORDER BY ReconRulesStandardGroups.SReconRuleGroupName ASC";

				conn.Open();
				SqlDataReader dr = comm.ExecuteReader();

				while (dr.Read())
				{
          // ToString on the description column turns a NULL description into an empty string.
          reconRulesStandardGroups.Add(new CManageStandardReconRules.ReconRulesStandardGroup()
          {
            SReconRuleGroupID = Convert.ToInt32(dr["SReconRuleGroupID"]),
            SReconRuleGroupName = dr["SReconRuleGroupName"].ToString(),
            SReconRuleGroupDescription = dr["SReconRuleGroupDescription"].ToString(),
            SGroupName = dr["SGroupName"].ToString(),
          });
				}

				dr.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("CManageStandardReconRulesStore.GetReconRulesStandardGroups: " + ex.Message);
			}

			return reconRulesStandardGroups;
		}

		/// <summary>
		/// Get's info for specific reconRulesStandardGroup
		/// </summary>
		/// <param name="sReconRuleGroupID">SReconRuleGroupID</param>
		/// <returns></returns>
		public List<CManageStandardReconRules.StandardReconRule> GetStandardReconRules(int sReconRuleGroupID)
		{
			List<CManageStandardReconRules.StandardReconRule> standardReconRuleList = new List<CManageStandardReconRules.StandardReconRule>();

			try
			{
				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand comm = conn.CreateCommand();

				comm.CommandType = CommandType.Text;
				// Only the rules of the requested group are read, sorted by SReconOrder, so the
				// list follows the stored display order.
				comm.CommandText =
					"SELECT " +
					"  ReconRulesStandard.SReconRuleGroupID AS 'SReconRuleGroupID'," +
					"  ReconRulesStandard.SReconRuleID AS 'SReconRuleID'," +
					"  ReconRulesStandard.SReconName AS 'SReconName'," +
					"  ReconRulesStandard.SUpdateDate AS 'SUpdateDate'," +
					"  ReconRulesStandard.SUpdatedByUserID AS 'SUpdatedByUserID'," +
					"  ReconRulesStandard.SReconOrder AS 'SReconOrder'," +
					"  ReconRulesStandard.SReconSettings AS 'SReconSettings'" +
					" FROM dbo.ReconRulesStandard" +
					" WHERE" +
					"  ReconRulesStandard.SReconRuleGroupID = @SReconRuleGroupID" +
					" ORDER BY ReconRulesStandard.SReconOrder ASC";

				conn.Open();
				comm.Parameters.AddWithValue("@SReconRuleGroupID", sReconRuleGroupID);
				SqlDataReader dr = comm.ExecuteReader();

				while (dr.Read())
				{
					// A missing update date or user stays null in the model instead of reaching
					// Convert as DBNull.
					DateTime? updateDate = null;
					if (dr["SUpdateDate"] != DBNull.Value)
						updateDate = Convert.ToDateTime(dr["SUpdateDate"]);

					int? updatedByUserID = null;
					if (dr["SUpdatedByUserID"] != DBNull.Value)
						updatedByUserID = Convert.ToInt32(dr["SUpdatedByUserID"]);

					// The settings XML is deserialized in the same way as an ordinary rule's
					// ReconSettings. NULL leaves the settings null, and malformed XML aborts the
					// whole read through the catch.
					CReconRule.NewDataSet reconRuleSettings = null;
					if (dr["SReconSettings"] != DBNull.Value)
					{
						string xml = dr["SReconSettings"].ToString();
						XmlSerializer reconRuleSettingsSerializerr = new XmlSerializer(typeof(CReconRule.NewDataSet));
						StringReader reconRuleSettingsReader = new StringReader(xml);
						reconRuleSettings = (CReconRule.NewDataSet)reconRuleSettingsSerializerr.Deserialize(reconRuleSettingsReader);
					}
					standardReconRuleList.Add(new CManageStandardReconRules.StandardReconRule()
					{
						SReconRuleGroupID = Convert.ToInt32(dr["SReconRuleGroupID"]),
						SReconRuleID = Convert.ToInt32(dr["SReconRuleID"]),
						SReconName = dr["SReconName"].ToString(),
						SUpdateDate = updateDate,
						SUpdatedByUserID = updatedByUserID,
						SReconSettings = reconRuleSettings,
						SReconOrder = Convert.ToInt32(dr["SReconOrder"])
					});
				}

				dr.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("CManageStandardReconRulesStore.GetStandardReconRules: " + ex.Message);
			}

			return standardReconRuleList;
		}

		/// <summary>
		/// Change order on showing the ReconRulesStandard
		/// </summary>
		/// <param name="standardReconRules">List of StandardReconRule</param>
		public void ChangeStandardReconRulesOrder(List<CManageStandardReconRules.StandardReconRule> standardReconRules)
		{
			// An empty list returns before the login check and without opening a connection.
			if (standardReconRules.Count == 0)
				return;

			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);

				// A row is changed only when both the rule ID and the group ID match. A mismatched
				// pair updates nothing, and no error is raised.
				string txtsql = "UPDATE dbo.ReconRulesStandard set SReconOrder = @SReconOrder where SReconRuleID = @SReconRuleID AND SReconRuleGroupID = @SReconRuleGroupID";

				conn.Open();
				SqlCommand comm = new SqlCommand(txtsql, conn);
				comm.CommandTimeout = 3600; // 1 hour

				// One command is reused, and its parameters are cleared for each rule. There is no
				// transaction, so rows updated before a failure keep their new order.
				foreach (CManageStandardReconRules.StandardReconRule standardRecon in standardReconRules)
				{
					comm.Parameters.Clear();
					comm.Parameters.AddWithValue("@SReconOrder", standardRecon.SReconOrder);
					comm.Parameters.AddWithValue("@SReconRuleID", standardRecon.SReconRuleID);
					comm.Parameters.AddWithValue("@SReconRuleGroupID", standardRecon.SReconRuleGroupID);
					comm.ExecuteNonQuery();
				}
				conn.Close();
			}
			catch (Exception e)
			{
				throw new Exception("Storage.ManageReconRules.ChangeReconRulesOrder: " + e.Message);
			}
		}

		/// <summary>
		/// Get's the entities and recongroups that belong to the company for ReconRuleStandard ShareInfo
		/// </summary>
		/// <returns></returns>
		public List<CManageStandardReconRules.Entity> GetEntitiesAndReconGroupsInfo()
		{
			List<CManageStandardReconRules.Entity> entities = new List<CManageStandardReconRules.Entity>();

			try
			{
				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand comm = conn.CreateCommand();

				comm.CommandType = CommandType.Text;
				// The INNER JOIN with Accounts keeps only recon groups that have at least one
				// account, and DISTINCT collapses the one-row-per-account result to one row per
				// group. Sorting by entity name and then group name puts each entity's rows next
				// to each other, which the grouping loop below relies on.
				comm.CommandText =
					"SELECT DISTINCT" +
					"  Entities.EntityID AS 'EntityID'," +
					"  Entities.EntityName AS 'EntityName'," +
					"  ReconGroups.ReconGroupName AS 'ReconGroupName'," +
					"  ReconGroups.ReconGroupID AS 'ReconGroupID'" +
					" FROM dbo.ReconGroups INNER JOIN" +
					"    dbo.Accounts ON ReconGroups.ReconGroupID = Accounts.ReconGroupID INNER JOIN" +
					"	 dbo.Entities ON Entities.EntityID = ReconGroups.EntityID" +
					" ORDER BY Entities.EntityName, ReconGroups.ReconGroupName";

				conn.Open();
				SqlDataReader dr = comm.ExecuteReader();
				// The -1 start value makes the first row open a new entity, as long as no EntityID
				// equals -1.
				int oldEntityID = -1;
				string entityName = "";
				while (dr.Read())
				{
					// When EntityID changes from the previous row, a new Entity is appended, and
					// every row then adds its group to the last Entity. For example, rows (1,A),
					// (1,B), (2,C) give entity 1 with groups A and B, and entity 2 with group C.
					if (oldEntityID != Convert.ToInt32(dr["EntityID"]))
					{
						// The entity name is kept across rows so that every group added under an
						// entity carries that entity's name.
						entityName = dr["EntityName"].ToString() ;
						// Name and EntityName both receive the entity name, and the group list
						// starts empty so the row below can add to it.
						entities.Add(new CManageStandardReconRules.Entity()
						{
							EntityID = Convert.ToInt32(dr["EntityID"]),
							Name = dr["EntityName"].ToString(),
							EntityName = entityName,
							ReconGroups = new List<CManageStandardReconRules.ReconGroup>()
						});
						oldEntityID = Convert.ToInt32(dr["EntityID"]);
					}

          CManageStandardReconRules.ReconGroup rg = new CManageStandardReconRules.ReconGroup();
          rg.EntityName = entityName;
          rg.ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]);
          rg.Name = dr["ReconGroupName"].ToString();
          rg.ReconGroupName = dr["ReconGroupName"].ToString();
          // Indexing the last entity is valid because the first row always appends an entity
          // before reaching this line.
          entities[entities.Count - 1].ReconGroups.Add(rg);
				}

				dr.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("CManageStandardReconRulesStore.GetReconGroupsForSharedInfo: " + ex.Message);
			}

			return entities;
		}

		/// <summary>
		/// Get's StandardReconRules Shared Info
		/// </summary>
		/// <returns></returns>
		public List<CManageStandardReconRules.StandardReconRuleSharedInfo> GetStandardReconRulesSharedInfo()
		{
			List<CManageStandardReconRules.StandardReconRuleSharedInfo> standardReconRuleList = new List<CManageStandardReconRules.StandardReconRuleSharedInfo>();

			try
			{
				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand comm = conn.CreateCommand();

				comm.CommandType = CommandType.Text;
				// Each ReconRules row that points at a standard rule gives one (SReconRuleID,
				// ReconGroupID) pair. Rules with a NULL SReconRuleID are ordinary rules and are
				// left out, and the inner join drops rules whose group row is missing.
				comm.CommandText =
					"SELECT" +
					"  ReconRules.SReconRuleID AS 'SReconRuleID'," +
					"  ReconGroups.ReconGroupID AS 'ReconGroupID'" +
					" FROM dbo.ReconRules INNER JOIN " +
					" dbo.ReconGroups ON ReconRules.ReconGroupID = ReconGroups.ReconGroupID" +
					" WHERE " +
					" ReconRules.SReconRuleID IS NOT NULL";

				conn.Open();
				SqlDataReader dr = comm.ExecuteReader();

				while (dr.Read())
				{
					standardReconRuleList.Add(new CManageStandardReconRules.StandardReconRuleSharedInfo()
					{
						SReconRuleID = Convert.ToInt32(dr["SReconRuleID"]),
						ReconGroupID = Convert.ToInt32(dr["ReconGroupID"])
					});
				}

				dr.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("CManageStandardReconRulesStore.GetStandardReconRulesSharedInfo: " + ex.Message);
			}

			return standardReconRuleList;
		}

		/// <summary>
		/// Update's if the StandardRecon rule will be in the reconrules
		/// </summary>
		/// <param name="checkedSharedList">List of checked shares CheckedShare</param>
		/// <param name="uncheckedSharedList">List of unchecked shares UncheckedShare</param>
		public void UpdateSharedTo(List<CManageStandardReconRules.CheckedShare> checkedSharedList, List<CManageStandardReconRules.UncheckedShare> uncheckedSharedList)
		{
			// Nothing checks for empty lists here, so even with both lists empty the login check
			// runs and a connection is opened.
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);

				// The insert supplies only the group, the standard rule link, the order and
				// IsSuggestionRule = false. The other ReconRules columns are not set by this
				// statement.
				string txtsql = "INSERT INTO dbo.ReconRules (ReconGroupID, SReconRuleID, ReconOrder, IsSuggestionRule) VALUES(@ReconGroupID, @SReconRuleID, @ReconOrder, @IsSuggestionRule)";

				conn.Open();
				SqlCommand comm = new SqlCommand(txtsql, conn);
				comm.CommandTimeout = 3600; // 1 hour

				foreach (CManageStandardReconRules.CheckedShare share in checkedSharedList)
				{
					comm.Parameters.Clear();
					comm.Parameters.AddWithValue("@ReconGroupID", share.ReconGroupID);
					comm.Parameters.AddWithValue("@SReconRuleID", share.SReconRuleID);
					// A new CReconRuleStore is asked for the group's order value once for each
					// share, so each insert gets a value read after the earlier inserts of this
					// loop have run.
					comm.Parameters.AddWithValue("@ReconOrder", new CReconRuleStore().GetLastOrderValueInReconGroupForReconRules(share.ReconGroupID));
					comm.Parameters.AddWithValue("@IsSuggestionRule", false);
					comm.ExecuteNonQuery();
				}

				// Deletes run after all inserts. A pair present in both lists is therefore
				// inserted and then removed, and the delete removes every row for that group and
				// standard rule pair.
				txtsql = "DELETE FROM dbo.ReconRules WHERE ReconGroupID = @ReconGroupID AND SReconRuleID = @SReconRuleID";
				// A new command replaces the insert command on the same open connection, so no
				// insert parameters carry over.
				comm = new SqlCommand(txtsql, conn);
				comm.CommandTimeout = 3600; // 1 hour

				foreach (CManageStandardReconRules.UncheckedShare share in uncheckedSharedList)
				{
					comm.Parameters.Clear(); 
					comm.Parameters.AddWithValue("@ReconGroupID", share.ReconGroupID);
					comm.Parameters.AddWithValue("@SReconRuleID", share.SReconRuleID);
					comm.ExecuteNonQuery();
				}

				conn.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("CManageStandardReconRulesStore.UpdateSharedTo: " + ex.Message);
			}
		}

		/// <summary>
		/// Checks if the SReconRuleGroupName exist for company
		/// </summary>
		/// <param name="sReconRuleGroupName">SReconRuleGroupName</param>
		/// <returns></returns>
		public bool CheckIfSReconRuleGroupNameExist(string sReconRuleGroupName, int? sReconRuleGroupID = null)
		{
			// The result stays false unless the query returns at least one row.
			bool sReconRuleGroupNameExist = false;

			try
			{
				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand comm = conn.CreateCommand();

				comm.CommandType = CommandType.Text;
				// With a group ID, that group is excluded from the search, so keeping a group's
				// current name on update does not count as a clash. Without an ID, any group with
				// the name counts. The name is trimmed for the lookup, while the add and update
				// methods store the name exactly as passed.
				if (sReconRuleGroupID != null)
				{
					comm.CommandText =
					"SELECT" +
					"  SReconRuleGroupName AS 'SReconRuleGroupName'" +
					" FROM dbo.ReconRulesStandardGroups " +
					" WHERE" +
					"  SReconRuleGroupName = @SReconRuleGroupName AND SReconRuleGroupID != @SReconRuleGroupID";
					comm.Parameters.AddWithValue("@SReconRuleGroupName", sReconRuleGroupName.Trim());
					comm.Parameters.AddWithValue("@SReconRuleGroupID", sReconRuleGroupID.Value);
				}
				else
				{
					comm.CommandText =
					"SELECT" +
					"  SReconRuleGroupName AS 'SReconRuleGroupName'" +
					" FROM dbo.ReconRulesStandardGroups " +
					" WHERE" +
					"  SReconRuleGroupName = @SReconRuleGroupName";
					comm.Parameters.AddWithValue("@SReconRuleGroupName", sReconRuleGroupName.Trim());
				}

				conn.Open();
				SqlDataReader dr = comm.ExecuteReader();

				// The loop stops at the first row, since one match is enough to answer.
				while (dr.Read())
				{
					sReconRuleGroupNameExist = true;
					break;
				}

				dr.Close();
				conn.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("CManageStandardReconRulesStore.CheckIfSReconRuleGroupNameExist: " + ex.Message);
			}
			return sReconRuleGroupNameExist;
		}

		/// <summary>
		/// Add's a new StandardReconRuleGroup for company
		/// </summary>
		/// <param name="sReconRuleGroupName">SReconRuleGroupName</param>
		/// <param name="sReconRuleGroupDescription">SReconRuleGroupDescription</param>
		public void AddStandardReconRuleGroup(string sReconRuleGroupName, string sReconRuleGroupDescription)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);

				// The insert does not check whether the name already exists.
				string txtsql = "INSERT INTO dbo.ReconRulesStandardGroups (SReconRuleGroupName, SReconRuleGroupDescription) VALUES(@SReconRuleGroupName, @SReconRuleGroupDescription)";

				conn.Open();
				SqlCommand comm = new SqlCommand(txtsql, conn);
				comm.CommandTimeout = 3600; // 1 hour
				comm.Parameters.AddWithValue("@SReconRuleGroupName", sReconRuleGroupName);
				comm.Parameters.AddWithValue("@SReconRuleGroupDescription", sReconRuleGroupDescription);
				comm.ExecuteNonQuery();
				conn.Close();
			}
			catch (Exception e)
			{
				throw new Exception("Storage.ManageReconRules.AddStandardReconRuleGroup: " + e.Message);
			}
		}

		/// <summary>
		/// Update's a reconruleStandardGroup
		/// </summary>
		/// <param name="reconRulesStandardGroup">ReconRulesStandardGroup</param>
		public void UpdateStandardReconRuleGroup(CManageStandardReconRules.ReconRulesStandardGroup reconRulesStandardGroup)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);

				// Name and description are both overwritten for the given SReconRuleGroupID. If
				// the ID matches no row, nothing changes and no error is raised.
				string txtsql = "UPDATE dbo.ReconRulesStandardGroups SET SReconRuleGroupName = @SReconRuleGroupName, SReconRuleGroupDescription = @SReconRuleGroupDescription WHERE SReconRuleGroupID = @SReconRuleGroupID";

				conn.Open();
				SqlCommand comm = new SqlCommand(txtsql, conn);
				comm.CommandTimeout = 3600; // 1 hour
				comm.Parameters.AddWithValue("@SReconRuleGroupID", reconRulesStandardGroup.SReconRuleGroupID);
				comm.Parameters.AddWithValue("@SReconRuleGroupName", reconRulesStandardGroup.SReconRuleGroupName);
				comm.Parameters.AddWithValue("@SReconRuleGroupDescription", reconRulesStandardGroup.SReconRuleGroupDescription);
				comm.ExecuteNonQuery();
				conn.Close();
			}
			catch (Exception e)
			{
				throw new Exception("Storage.ManageReconRules.UpdateStandardReconRuleGroup: " + e.Message);
			}
		}

		/// <summary>
		/// Delete's a reconRulesStandardGroup,
		/// </summary>
		/// <param name="reconRulesStandardGroup">ReconRulesStandardGroup</param>
		public void DeleteStandardReconRuleGroup(CManageStandardReconRules.ReconRulesStandardGroup reconRulesStandardGroup)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection conn = new SqlConnection(AppSetting.strConnectionString);

				// The statement touches only ReconRulesStandardGroups. Rows in ReconRulesStandard
				// with this SReconRuleGroupID, and ReconRules rows linked to them, are not deleted
				// here.
				string txtsql = "DELETE FROM dbo.ReconRulesStandardGroups WHERE SReconRuleGroupID = @SReconRuleGroupID";

				conn.Open();
				SqlCommand comm = new SqlCommand(txtsql, conn);
				comm.CommandTimeout = 3600; // 1 hour
				comm.Parameters.AddWithValue("@SReconRuleGroupID", reconRulesStandardGroup.SReconRuleGroupID);
				comm.ExecuteNonQuery();
				conn.Close();
			}
			catch (Exception e)
			{
				throw new Exception("Storage.ManageReconRules.DeleteStandardReconRuleGroup: " + e.Message);
			}
		}
	}
}
