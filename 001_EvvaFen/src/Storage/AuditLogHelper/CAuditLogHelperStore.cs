/*
 * Deletes aged AuditLog rows and loads UpdateTrans rows, with their import interface details, for
 * a list of update IDs, using the connection string in AppSetting.strConnectionString. Each method
 * opens its own connection for one command, and turns any failure into a new Exception whose
 * message starts with the method name followed by the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;


using EvvaFen.BusinessLogic.AuditLogHelper;

namespace EvvaFen.Storage.AuditLogHelper
{
    class CAuditLogHelperStore
    {
        public void ClearOldAuditLogs()
        {
            try
            {
                // The retention period in months comes from one GeneralSettings row. With a value
                // of 6, every row stamped six months before now or earlier is deleted. If
                // GeneralSettings has no row, the subquery is NULL and DATEADD yields NULL, so
                // nothing matches and nothing is deleted.
                String strSql = @"DELETE FROM AuditLog WHERE AuditLog.[TimeStamp] <= DATEADD(MONTH, -(SELECT TOP 1 RemoveAuditLogsOlderThan FROM GeneralSettings), GETDATE())";

                SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand sqlCmd = new SqlCommand(strSql, sqlConnect);

                sqlConnect.Open();
                sqlCmd.ExecuteNonQuery();
                sqlConnect.Close();
            }

            catch(Exception exc)
            {
                throw new Exception("ClearOldAuditLogs: " +  exc.Message);
            }

        }

        public List<CAuditLogHelper.ImportInfo> GetImportInfo(String updateIDs)
        {
            List<CAuditLogHelper.ImportInfo> importInfo = new List<CAuditLogHelper.ImportInfo>();

            try
            {
                SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString);

                SqlCommand sqlCmd = sqlConnect.CreateCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;

                List<String> parameterNames = new List<String>();
                // A null list is treated as empty. Each comma-separated piece is trimmed and kept
                // only if it parses as an int, and each kept value gets its own numbered
                // parameter. For "12, x,7" this binds @UpdateID0 = 12 and @UpdateID1 = 7.
                foreach (String updateID in (updateIDs ?? String.Empty).Split(','))
                {
                    int id;
                    if (int.TryParse(updateID.Trim(), out id))
                    {
                        String parameterName = "@UpdateID" + parameterNames.Count;
                        sqlCmd.Parameters.AddWithValue(parameterName, id);
                        parameterNames.Add(parameterName);
                    }
                }

                // The @UpdateIDs placeholder is replaced by the parameter names, giving IN
                // (@UpdateID0, @UpdateID1) in that example. When no ID parsed it becomes IN
                // (NULL), which matches no row, so an empty list comes back.
                sqlCmd.CommandText = @"SELECT
  UpdateTrans.UpdateID AS 'UpdateID',
  UpdateTrans.PathInfo AS 'PathInfo',
  UpdateTrans.FileDate AS 'FileDate',
  UpdateTrans.FileSize AS 'FileSize', 
  UpdateTrans.ExcludeImported AS 'ExcludeImported', 
  ImportInterfaces.ImportName AS 'ImportName',
  ImportInterfaces.Type AS 'Type',
  ImportInterfaces.Script AS 'Script'
FROM dbo.UpdateTrans LEFT JOIN
  dbo.ImportInterfaces ON UpdateTrans.ImportInterfaceID = ImportInterfaces.ImportInterfaceID
WHERE UpdateTrans.UpdateID IN (@UpdateIDs)".Replace("@UpdateIDs", parameterNames.Count > 0 ? String.Join(", ", parameterNames) : "NULL");


                sqlConnect.Open();
                SqlDataReader reader = sqlCmd.ExecuteReader();
                while (reader.Read())
                {
                    // A null FileDate leaves the time at which the row is read.
                    DateTime fileDate = DateTime.Now;

                    if (reader["FileDate"] != DBNull.Value)
                    {
                        fileDate = Convert.ToDateTime(reader["FileDate"]);
                    }

                    // The LEFT JOIN keeps updates without an import interface; their ImportName,
                    // Type and Script are DBNull and become empty strings through ToString.
                    importInfo.Add(new CAuditLogHelper.ImportInfo()
                    {
                        UpdateID = Convert.ToInt32(reader["UpdateID"]),
                        ImportName = reader["ImportName"].ToString(),
                        Type = reader["Type"].ToString(),
                        ExcludeImported = Convert.ToBoolean(reader["ExcludeImported"]),
                        Path = reader["PathInfo"].ToString(),
                        FileDate = fileDate ,
                        FileSize = Convert.ToInt64(reader["FileSize"]),
                        Script = reader["Script"].ToString()                    
                    });
                }
                reader.Close();
                sqlConnect.Close();
            }

            catch (Exception exc)
            {
                throw new Exception("GetImportInfo: " + exc.Message);
            }

            return importInfo;
        }
    }
}
