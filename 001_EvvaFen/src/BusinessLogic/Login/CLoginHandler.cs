/*
 * Login-time checks against the database: the schema version, the list of active users, recording
 * a login date, and confirming that the stored login date still matches the one held by this
 * session. Errors are shown in an error box. The session check can end the whole process.
 */
using EvvaFen.Storage.Login;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.Login
{
    class CLoginHandler
    {
        public static short GetDBVersion()
        {
            try
            {
                CLoginStore store = new CLoginStore();
                return store.GetDBVersion();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetDBVersion", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // -1 is returned after a failure, and IsCorrectDatabaseVersion compares it like any
            // other value.
            return -1;
        }

        public static bool IsCorrectDatabaseVersion()
        {
            bool correct = false;

            // This is exact equality with AppSetting.DBVersion, so an older or a newer database
            // both give false.
            if (CLoginHandler.GetDBVersion() == AppSetting.DBVersion)
                correct = true;

            return correct;
        }

        public static List<CLogin.ActiveUser> GetActiveUsers()
        {
            List<CLogin.ActiveUser> activeUsers = new List<CLogin.ActiveUser>();

            try
            {
                CLoginStore store = new CLoginStore();
                activeUsers = store.GetActiveUsers();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetActiveUsers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return activeUsers;
        }

        public static void InsertUserLoginDate(int userID)
        {
            try
            {
                CLoginStore store = new CLoginStore();
                store.InsertUserLoginDate(userID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error InsertUserLoginDate", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void CheckUserLogInDate()
        {
            // This setting switches the whole check off, so the method returns before any database
            // access.
            if (AppSetting.DisableCheckUserLogInDate)
                return ;

            try
            {
                CLoginStore store = new CLoginStore();
                DateTime? logDate = store.GetUserLogDate(AppSetting.intUserID);
                // No stored date for AppSetting.intUserID means the user could not be loaded, and
                // the process exits with code 0 after the message.
                if (logDate == null)
                {
                    MessageBox.Show("CheckUserLogInDate: Failed to load user from database.");
                    Environment.Exit(0);
                }
                else if (AppSetting.dateLogIn.CompareTo(logDate) != 0)
                {
                    // Reached when the stored date differs from AppSetting.dateLogIn by even one
                    // tick. The localized notice is shown, then the process exits with code 0.
                    MessageBox.Show(AppSetting.resourceManager.GetString("CheckUserLoggedDate_MB_Text")
                                , AppSetting.resourceManager.GetString("CheckUserLoggedDate_MB_Header")
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Information);

                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                // An exception during the check only shows the error, and the session keeps
                // running.
                MessageBox.Show(ex.Message, "Error CheckUserLoggedDate", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
