/*
 * Loads the column layout attached to one recon group by following ReconGroups.ColumnsSettingsID
 * to every ColumnsSettings row of that set, mapping each row in ascending Order to a
 * CColumnSetting.ColumnSetting. The using blocks dispose the reader and connection even when
 * reading fails, and any error is rethrown as a new Exception prefixed with the class and method
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic.ColumnSetting;


namespace EvvaFen.Storage.ColumnSetting
{
    class CColumnSettingStore
    {
        public List<CColumnSetting.ColumnSetting> GetColumnsSettings(int reconGroupID)
        {
            List<CColumnSetting.ColumnSetting> columnsSettings = new List<CColumnSetting.ColumnSetting>();

            try
            {
                using (SqlConnection sqlConnect = new SqlConnection(AppSetting.strConnectionString))
                {

                SqlCommand sqlCmd = sqlConnect.CreateCommand();
                sqlCmd.CommandType = System.Data.CommandType.Text;
                // Because of the INNER JOIN, a group ID that does not exist, or a group whose
                // ColumnsSettingsID matches no settings row, gives an empty list rather than an
                // error.
                sqlCmd.CommandText = @"SELECT 
  ColumnsSettings.ColumnsSettingsID AS 'ColumnsSettingsID',
  ColumnsSettings.ColumnsSettingsName AS 'ColumnsSettingsName',
  ColumnsSettings.ColumnName AS 'ColumnName',
  ColumnsSettings.GridColumnName AS 'GridColumnName',
  ColumnsSettings.ShowColumn AS 'ShowColumn',
  ColumnsSettings.IsEditable AS 'IsEditable',
  ColumnsSettings.IsFiltered AS 'IsFiltered',
  ColumnsSettings.FilterSettings AS 'FilterSettings',
  ColumnsSettings.[Order] AS 'Order'
FROM dbo.ReconGroups INNER JOIN
  dbo.ColumnsSettings ON ReconGroups.ColumnsSettingsID = ColumnsSettings.ColumnsSettingsID
WHERE
  ReconGroups.ReconGroupID = @ReconGroupID
ORDER BY ColumnsSettings.[Order] ASC";

                sqlCmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);

                sqlConnect.Open();
                using (SqlDataReader reader = sqlCmd.ExecuteReader())
                {
                while (reader.Read())
                {
                    // Flags and Order go through Convert, so a DBNull in ShowColumn, IsEditable,
                    // IsFiltered or Order throws and is rewrapped by the catch. A null name or
                    // FilterSettings becomes an empty string.
                    columnsSettings.Add(new CColumnSetting.ColumnSetting()
                    {
                        ColumnsSettingsID = Convert.ToInt32(reader["ColumnsSettingsID"]),
                        ColumnsSettingsName = reader["ColumnsSettingsName"].ToString(),
                        ColumnName = reader["ColumnName"].ToString(),
                        GridColumnName = reader["GridColumnName"].ToString(),
                        ShowColumn = Convert.ToBoolean(reader["ShowColumn"]),
                        IsEditable = Convert.ToBoolean(reader["IsEditable"]),
                        IsFiltered = Convert.ToBoolean(reader["IsFiltered"]),
                        FilterSettings = reader["FilterSettings"].ToString(),
                        Order = Convert.ToInt32(reader["Order"])

                    });
                }

                reader.Close();
                }
                sqlConnect.Close();
                }
            }

            catch (Exception exc)
            {
                throw new Exception("Storage.CColumnSettingStore.GetColumnsSettings: " +  exc.Message);
            }

            return columnsSettings;
        }
    }
}
