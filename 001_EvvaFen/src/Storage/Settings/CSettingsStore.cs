/*
 * Reads and writes the general settings row in dbo.GeneralSettings. GetSettings selects one row
 * and maps each column into a CSettings.Settings object, replacing NULL columns with fixed
 * defaults. UpdateSettings writes all ten fields back with UPDATE TOP (1). Adding a setting
 * therefore means touching the SELECT list, the mapping, the UPDATE text and the parameter list
 * together. Both methods rethrow failures as a plain Exception with a short prefix.
 */
using System;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic.Settings;

namespace EvvaFen.Storage.Settings
{
    class CSettingsStore
    {
        /// <summary>
        /// If the table has no rows, the reader loop never runs. The caller then gets the
        /// default-constructed Settings from the start of the method, not the per-column defaults
        /// set inside the loop.
        /// </summary>
        public CSettings.Settings GetSettings()
        {
            CSettings.Settings objSettings = new CSettings.Settings();
            try
            {
                using (SqlConnection sql = new SqlConnection(AppSetting.strConnectionString))
                {
                    using (SqlCommand sqlComm = sql.CreateCommand())
                    {
                        sqlComm.CommandType = System.Data.CommandType.Text;
                        // The leading "--GetSettings--" is a T-SQL line comment and does not
                        // affect the query. TOP 1 without ORDER BY returns an unspecified row if
                        // the table holds more than one.
                        sqlComm.CommandText = "--GetSettings--" +
                            "\r\nSELECT TOP 1\r\n" +
                            "  GeneralSettings.LimitSearch AS 'LimitSearch'," +
                            "\r\n  GeneralSettings.EnableMultiImpUser AS 'EnableMultiImpUser'," +
                            "\r\n  GeneralSettings.PBEnable AS 'PBEnable'," +
                            "\r\n  GeneralSettings.PBMailNotificationRecipient AS 'PBMailNotificationRecipient'," +
                            "\r\n  GeneralSettings.PBMailSendCompletedMessage AS 'PBMailSendCompletedMessage'," +
                            "\r\n  GeneralSettings.PBMailSendError AS 'PBMailSendError'," +
                            "\r\n  GeneralSettings.DBLogDeleteDaysBackInTime AS 'DBLogDeleteDaysBackInTime'," +
                            "\r\n  GeneralSettings.MailSettings AS 'MailSettings'," +
                            "\r\n  GeneralSettings.GlobalLayoutAdminOnly AS 'GlobalLayoutAdminOnly'," +
                            "\r\n  GeneralSettings.RemoveAuditLogsOlderThan AS 'RemoveAuditLogsOlderThan'" +
                            "\r\nFROM dbo.GeneralSettings";

                        sql.Open();
                        using (SqlDataReader dr = sqlComm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // A NULL LimitSearch falls back to 70000.
                                int limitedSearch = 70000;
                                if (dr["LimitSearch"] != DBNull.Value)
                                {
                                    limitedSearch = Convert.ToInt32(dr["LimitSearch"]);
                                }

                                // Each boolean setting falls back to false when its column is
                                // NULL.
                                bool enableMultiImpUser = false;
                                if (dr["EnableMultiImpUser"] != DBNull.Value)
                                {
                                    enableMultiImpUser = Convert.ToBoolean(dr["EnableMultiImpUser"]);
                                }

                                bool globalLayoutAdminOnly = false;
                                if (dr["GlobalLayoutAdminOnly"] != DBNull.Value)
                                {
                                    globalLayoutAdminOnly = Convert.ToBoolean(dr["GlobalLayoutAdminOnly"]);
                                }

                                bool pbEnable = false;
                                if (dr["PBEnable"] != DBNull.Value)
                                {
                                    pbEnable = Convert.ToBoolean(dr["PBEnable"]);
                                }

                                bool pbMailSendError = false;
                                if (dr["PBMailSendError"] != DBNull.Value)
                                {
                                    pbMailSendError = Convert.ToBoolean(dr["PBMailSendError"]);
                                }

                                bool pbMailSendCompletedMessage = false;
                                if (dr["PBMailSendCompletedMessage"] != DBNull.Value)
                                {
                                    pbMailSendCompletedMessage = Convert.ToBoolean(dr["PBMailSendCompletedMessage"]);
                                }

                                // A NULL DBLogDeleteDaysBackInTime falls back to 90.
                                int dbLogDeleteDaysBackInTime = 90;  // Default
                                if (dr["DBLogDeleteDaysBackInTime"] != DBNull.Value)
                                {
                                    dbLogDeleteDaysBackInTime = Convert.ToInt32(dr["DBLogDeleteDaysBackInTime"]);
                                }

                                // A NULL RemoveAuditLogsOlderThan falls back to 12.
                                int removeAuditLogsOlderThan = 12;  // Default
                                if (dr["RemoveAuditLogsOlderThan"] != DBNull.Value)
                                {
                                    removeAuditLogsOlderThan = Convert.ToInt32(dr["RemoveAuditLogsOlderThan"]);
                                }

                                // MailSettings stays null rather than empty when the column is
                                // NULL. UpdateSettings then writes that null back as NULL.
                                string mailSettings = null;
                                if (dr["MailSettings"] != DBNull.Value)
                                {
                                    mailSettings = dr["MailSettings"].ToString();
                                }

                                // PBMailNotificationRecipient is not null-checked, so a NULL
                                // column becomes an empty string through DBNull.ToString. Because
                                // of TOP 1, this assignment runs at most once.
                                objSettings = new CSettings.Settings()
                                {
                                    LimitSearch = limitedSearch,
                                    EnableMultiImpUser = enableMultiImpUser,
                                    GlobalLayoutAdminOnly = globalLayoutAdminOnly,
                                    PBEnable = pbEnable,
                                    PBMailSendError = pbMailSendError,
                                    PBMailSendCompletedMessage = pbMailSendCompletedMessage,
                                    PBMailNotificationRecipient = dr["PBMailNotificationRecipient"].ToString(),
                                    DBLogDeleteDaysBackInTime = dbLogDeleteDaysBackInTime,
                                    RemoveAuditLogsOlderThan = removeAuditLogsOlderThan,
                                    MailSettings = mailSettings
                                };
                            }
                            dr.Close();
                            sql.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept, prefixed with the method name.
                throw new Exception("GetSettings: " + ex.Message);
            }
            return objSettings;
        }
        /// <summary>
        /// UPDATE TOP (1) changes a single row. If GeneralSettings is empty, nothing is written and
        /// no error is raised. Every field is overwritten, so the caller must pass a fully
        /// populated Settings object, usually one obtained from GetSettings.
        /// </summary>
        public void UpdateSettings(CSettings.Settings objSettings)
        {
            string strSql = "--UpdateSettings--" +
                "\r\nUPDATE TOP (1) dbo.GeneralSettings set MailSettings = @MailSettings, LimitSearch = @LimitSearch, EnableMultiImpUser = @EnableMultiImpUser, PBEnable = @PBEnable, PBMailSendError = @PBMailSendError, PBMailSendCompletedMessage = @PBMailSendCompletedMessage, PBMailNotificationRecipient = @PBMailNotificationRecipient, DBLogDeleteDaysBackInTime = @DBLogDeleteDaysBackInTime, GlobalLayoutAdminOnly = @GlobalLayoutAdminOnly, RemoveAuditLogsOlderThan = @RemoveAuditLogsOlderThan";
            try
            {
                // Runs before the update. GetSettings does not call it.
                BusinessLogic.Login.CLoginHandler.CheckUserLogInDate();
                using (SqlConnection sql = new SqlConnection(AppSetting.strConnectionString))
                {
                    using (SqlCommand sqlComm = new SqlCommand(strSql, sql))
                    {
                        // The timeout is in seconds, so 3600 allows up to one hour.
                        sqlComm.CommandTimeout = 3600;
                        sqlComm.Parameters.AddWithValue("@LimitSearch", objSettings.LimitSearch);
                        sqlComm.Parameters.AddWithValue("@EnableMultiImpUser", objSettings.EnableMultiImpUser);
                        sqlComm.Parameters.AddWithValue("@PBEnable", objSettings.PBEnable);
                        sqlComm.Parameters.AddWithValue("@PBMailSendError", objSettings.PBMailSendError);
                        sqlComm.Parameters.AddWithValue("@PBMailSendCompletedMessage", objSettings.PBMailSendCompletedMessage);
                        sqlComm.Parameters.AddWithValue("@PBMailNotificationRecipient", objSettings.PBMailNotificationRecipient);
                        sqlComm.Parameters.AddWithValue("@DBLogDeleteDaysBackInTime", objSettings.DBLogDeleteDaysBackInTime);
                        sqlComm.Parameters.AddWithValue("@GlobalLayoutAdminOnly", objSettings.GlobalLayoutAdminOnly);
                        // A null MailSettings is sent as DBNull so the column is set to NULL. The
                        // cast to object lets the ?? operator combine string and DBNull.
                        sqlComm.Parameters.AddWithValue("@MailSettings", (object)objSettings.MailSettings ?? DBNull.Value);
                        sqlComm.Parameters.AddWithValue("@RemoveAuditLogsOlderThan", objSettings.RemoveAuditLogsOlderThan);

                        sql.Open();
                        sqlComm.ExecuteNonQuery();
                        sql.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept, prefixed with the method name.
                throw new Exception("UpdateSettings: " + ex.Message);
            }
        }
    }
}
