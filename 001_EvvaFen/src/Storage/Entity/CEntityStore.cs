/*
 * Answers whether an entity number or entity name is already in use, and lists all entities sorted
 * by name. Both checks share one shape: an ID to exclude, where -1 means none, picks between two
 * query texts; the value is matched with LIKE; and the first returned row yields true. Every
 * method opens its own connection. On failure it throws a plain Exception carrying only the
 * original message behind a method prefix.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace EvvaFen.Storage.Entity
{
    internal class CEntityStore
    {
		public Boolean CheckEntityNoExist(int excludeEntityID, String checkEntityNo)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				// The default query skips excludeEntityID so that a row being edited does not
				// match itself. For example, ID 5 with number "A1" gives true only when another
				// entity's number matches "A1".
				string sqlCommandText = @"SELECT 
  Entities.EntityID AS 'EntityID'
FROM dbo.Entities
WHERE
  Entities.EntityID != @EntityID AND 
  Entities.EntityNo LIKE @EntityNo";
				SqlCommand sqlCommand;
				// With -1 the shorter query is used and @EntityID is never added, so every entity
				// is compared.
				if (excludeEntityID == -1)
				{
					sqlCommandText = @"SELECT 
  Entities.EntityID AS 'EntityID'
FROM dbo.Entities
WHERE
  Entities.EntityNo LIKE @EntityNo";
					sqlCommand = new SqlCommand(sqlCommandText, myConnection);
					// Without wildcards LIKE behaves as a plain comparison; a % or _ inside the
					// number acts as a pattern character.
					sqlCommand.Parameters.AddWithValue("@EntityNo", checkEntityNo);

				}
				else
				{
					sqlCommand = new SqlCommand(sqlCommandText, myConnection);
					sqlCommand.Parameters.AddWithValue("@EntityID", excludeEntityID);
					sqlCommand.Parameters.AddWithValue("@EntityNo", checkEntityNo);
				}
				myConnection.Open();
				SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
				// The loop body runs at most once: any first row means a match.
				while (sqlDataReader.Read())
				{
					// Close the reader and connection before returning.
					sqlDataReader.Close();
					myConnection.Close();
					return true;
				}
				sqlDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("Storage.Entity.CheckEntityNoExist: " + ex.Message);
			}
			return false;
		}
		/// <summary>
		/// Same pattern as CheckEntityNoExist, applied to EntityName.
		/// </summary>
		public Boolean CheckEntityNameExist(int excludeEntityID, String checkEntityName)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				string sqlCommandText = @"SELECT 
  Entities.EntityID AS 'EntityID'
FROM dbo.Entities
WHERE
  Entities.EntityID != @EntityID AND 
  Entities.EntityName LIKE @EntityName";
				SqlCommand sqlCommand;
				if (excludeEntityID == -1)
				{
					sqlCommandText = @"SELECT 
  Entities.EntityID AS 'EntityID'
FROM dbo.Entities
WHERE
  Entities.EntityName LIKE @EntityName";
					sqlCommand = new SqlCommand(sqlCommandText, myConnection);
					sqlCommand.Parameters.AddWithValue("@EntityName", checkEntityName);

				}
				else
				{
					sqlCommand = new SqlCommand(sqlCommandText, myConnection);
					sqlCommand.Parameters.AddWithValue("@EntityID", excludeEntityID);
					sqlCommand.Parameters.AddWithValue("@EntityName", checkEntityName);
				}
				myConnection.Open();
				SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
				while (sqlDataReader.Read())
				{
					sqlDataReader.Close();
					myConnection.Close();
					return true;
				}
				sqlDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("Storage.Entity.CheckEntityNameExist: " + ex.Message);
			}
			return false;
		}

		/// <summary>
		/// Rows are read with a forward-only reader and added in query order, so the list stays
		/// sorted by EntityName.
		/// </summary>
		public List<BusinessLogic.Entity.CEntity.Entities> GetEntities()
		{
			List<BusinessLogic.Entity.CEntity.Entities> entities = new List<BusinessLogic.Entity.CEntity.Entities>();
			try
			{
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand sqlCommand = myConnection.CreateCommand();
				sqlCommand.CommandType = System.Data.CommandType.Text;
				sqlCommand.CommandText = @"SELECT 
  Entities.Adress1 AS 'Adress1',
  Entities.Adress2 AS 'Adress2',
  Entities.City AS 'City',
  Entities.CompanyName AS 'CompanyName',
  Entities.EntityID AS 'EntityID',
  Entities.EntityName AS 'EntityName',
  Entities.EntityNo AS 'EntityNo',
  Entities.ZipCode AS 'ZipCode'
FROM dbo.Entities
ORDER BY Entities.EntityName ASC";
				myConnection.Open();
				SqlDataReader sqlDataReader = sqlCommand.ExecuteReader();
				while (sqlDataReader.Read())
				{
					var entity = new BusinessLogic.Entity.CEntity.Entities();
					entity.EntityID = Convert.ToInt32(sqlDataReader["EntityID"]);
					// ToString on a DBNull gives an empty string, so NULL text columns arrive as
					// empty strings; a NULL EntityID would make Convert.ToInt32 throw.
					entity.EntityName = sqlDataReader["EntityName"].ToString();
					entity.EntityNo = sqlDataReader["EntityNo"].ToString();
					entity.CompanyName = sqlDataReader["CompanyName"].ToString();
					entity.Adress1 = sqlDataReader["Adress1"].ToString();
					entity.Adress2 = sqlDataReader["Adress2"].ToString();
					entity.ZipCode = sqlDataReader["ZipCode"].ToString();
					entity.City = sqlDataReader["City"].ToString();
					entities.Add(entity);
				}
				sqlDataReader.Close();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				// The prefix names LoadEntities, not GetEntities.
				throw new Exception("Storage.Entity.LoadEntities: " + ex.Message);
			}
			return entities;
		}
	}
}
