/*
 * Starts the application either interactively or as a command-line batch job. With no arguments it
 * installs UI exception handling and runs the login form. With /A, /R or /U it runs headless: it
 * resolves the connection string from the per-user registry or the default setting, verifies the
 * database version, reads settings and logs in as system administrator. It then initializes the
 * audit log, runs imports, reconcile or both, optionally mails the batch log and prunes old log
 * rows. AppSetting.strConnectionString is the shared state every later step reads, so it is set
 * before anything touches the database.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using EvvaFen.BusinessLogic.Settings;
using EvvaFen.BusinessLogic.UserCredentials;
using EvvaFen.GUI;
using EvvaFen.GUI.Login;
using MiteVio;

namespace EvvaFen
{
    static class Program
    {
        /// <summary>
        /// Subkey under HKEY_CURRENT_USER from which SetConnectionString reads its connection
        /// overrides.
        /// </summary>
        public const string strRegkey = "SOFTWARE\\Elravik\\EvvaFen\\";
        /// <summary>
        /// Holds whatever key handle SetConnectionString last opened or created.
        /// </summary>
        private static RegistryKey Key;

        ///// <summary>
        ///// Der Haupteinstiegspunkt für die Anwendung.
        ///// </summary>
        [STAThread]
        static int Main(string[] strBatchParameters)
        {
            // Any argument takes the batch branch. ToUpper makes the switch match
            // case-insensitively, so "/a" runs the same job as "/A". An unrecognized first
            // argument does no work and falls through to return 0.
            if (strBatchParameters.Length == 0)
            {
                try
                {
                    // The handler is attached and CatchException mode is set before Run, so
                    // exceptions on the UI thread reach the dialog instead of ending the process.
                    // The catch below only sees exceptions that escape Run itself, such as ones
                    // from constructing FLogin.
                    Application.ThreadException += new ThreadExceptionEventHandler(UiThreadException);
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Blocks until the login form's message loop ends. The interactive path then
                    // always returns 0.
                    Application.Run(new FLogin());
                }
                catch (Exception exeption)
                {
                    FExceptionDialog eDlg = new FExceptionDialog(exeption);
                    eDlg.ShowDialog();
                }
            }
            else
            {
                // /A is the full job: imports first, then reconcile, then the completion and error
                // mails.
                if (strBatchParameters[0].ToUpper() == "/A")
                {
                    try
                    {
                        // HandlePKConnection must come first because CheckDBVersion opens its
                        // connection from the AppSetting.strConnectionString that it sets.
                        HandlePKConnection();
                        CheckDBVersion();
                        CSettingsHandler.ReadSettings();
                        AppSetting.boolPBActive = true;
                        CAppFunctions.CreateLogBatchID();

                        // A failed system administrator login ends the batch with exit code 1
                        // before any import or reconcile runs.
                        if (!CAppFunctions.LoginAsSysAdmin()) return 1;
                        AppSetting.userCredentials = CUserCredentialsHandler.GetUserCredentials(AppSetting.intUserID);
                        // The lambdas read AppSetting.userCredentials each time they are invoked,
                        // not once here. The audit log therefore always sees the value assigned
                        // just above or any later replacement.
                        MiteVio.AuditLog.Initialize(
                            AppSetting.strConnectionString,
                            (ev) => AppSetting.userCredentials.UserInfo.UserID,
                            () => AppSetting.userCredentials.UserInfo.UserName,
                            () => AppSetting.userCredentials.UserInfo.UserProfileName);

                        // A disabled background job is logged and treated as success (exit code
                        // 0). This early return also skips DeleteOldRowsFromLog.
                        if (!CAppFunctions.IsBackGroundJobEnable())
                        {
                            CAppFunctions.InsertDBLog(true, AppSetting.intUserID, "Background job is not enabled.", 0, 4);
                            return 0;
                        }
                        else
                        {
                            CBPImport.boolSilent = true;
                            CBPImport.ExecuteImports();
                            CBPReconcile.ExecuteReconcile();
                            // The completion mail needs email on, completion mail on and a batch
                            // ID above -1. The error mail below also needs boolBatchError, so with
                            // every flag set both SendLogInfo(false) and SendLogInfo(true) run in
                            // that order.
                            if (AppSetting.boolActivateEmail && AppSetting.boolPBMailSendCompletedMessage && AppSetting.intBatchID > -1)
                            {
                                CMail.SendLogInfo(false);
                            }

                            if (AppSetting.boolActivateEmail && AppSetting.boolPBMailSendError && AppSetting.intBatchID > -1 && AppSetting.boolBatchError)
                            {
                                CMail.SendLogInfo(true);
                            }
                        }

                        // Pruning only happens after the job branch completes without an
                        // exception.
                        CAppFunctions.DeleteOldRowsFromLog();
                    }
                    catch (Exception e)
                    {
                        // Any exception from setup, import, reconcile or mail shows its message
                        // and yields exit code 1. MessageBox.Show blocks until the box is
                        // dismissed.
                        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }
                    return 0;
                }
                // /R only reconciles. Only the completion mail is sent on this path; there is no
                // error mail here.
                if (strBatchParameters[0].ToUpper() == "/R")
                {
                    try
                    {
                        HandlePKConnection();
                        CheckDBVersion();
                        CSettingsHandler.ReadSettings();
                        AppSetting.boolPBActive = true;
                        CAppFunctions.CreateLogBatchID();

                        if (!CAppFunctions.LoginAsSysAdmin()) return 1;
                        AppSetting.userCredentials = CUserCredentialsHandler.GetUserCredentials(AppSetting.intUserID);
                        MiteVio.AuditLog.Initialize(
                            AppSetting.strConnectionString,
                            (ev) => AppSetting.userCredentials.UserInfo.UserID,
                            () => AppSetting.userCredentials.UserInfo.UserName,
                            () => AppSetting.userCredentials.UserInfo.UserProfileName);

                        if (!CAppFunctions.IsBackGroundJobEnable())
                        {
                            CAppFunctions.InsertDBLog(true, AppSetting.intUserID, "Background job is not enabled.", 0, 4);
                            return 0;
                        }
                        else
                        {
                            CBPReconcile.ExecuteReconcile();
                            if (AppSetting.boolActivateEmail && AppSetting.boolPBMailSendCompletedMessage && AppSetting.intBatchID > -1) CMail.SendLogInfo(false);
                        }

                        CAppFunctions.DeleteOldRowsFromLog();

                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }

                    return 0;
                }

                // /U only imports, with the same two mail conditions as /A.
                if (strBatchParameters[0].ToUpper() == "/U")
                {
                    try
                    {
                        HandlePKConnection();
                        CheckDBVersion();
                        CSettingsHandler.ReadSettings();
                        AppSetting.boolPBActive = true;
                        CAppFunctions.CreateLogBatchID();

                        if (!CAppFunctions.LoginAsSysAdmin()) return 1;
                        AppSetting.userCredentials = CUserCredentialsHandler.GetUserCredentials(AppSetting.intUserID);
                        MiteVio.AuditLog.Initialize(
                            AppSetting.strConnectionString,
                            (ev) => AppSetting.userCredentials.UserInfo.UserID,
                            () => AppSetting.userCredentials.UserInfo.UserName,
                            () => AppSetting.userCredentials.UserInfo.UserProfileName);

                        if (!CAppFunctions.IsBackGroundJobEnable())
                        {
                            CAppFunctions.InsertDBLog(true, AppSetting.intUserID, "Background job is not enabled.", 0, 4);
                            return 0;
                        }
                        else
                        {
                            CBPImport.boolSilent = true;
                            CBPImport.ExecuteImports();
                            if (AppSetting.boolActivateEmail && AppSetting.boolPBMailSendCompletedMessage && AppSetting.intBatchID > -1)
                            {
                                CMail.SendLogInfo(false);
                            }

                            if (AppSetting.boolActivateEmail && AppSetting.boolPBMailSendError && AppSetting.intBatchID > -1 && AppSetting.boolBatchError)
                            {
                                CMail.SendLogInfo(true);
                            }
                        }

                        CAppFunctions.DeleteOldRowsFromLog();

                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 1;
                    }

                    return 0;
                }
            }

            // Reached after the interactive run or when the first argument matches none of the
            // switches.
            return 0;
        }

        /// <summary>
        /// Shows a modal dialog for an exception on the UI thread. Under CatchException mode the
        /// message loop keeps running once the handler returns.
        /// </summary>
        private static void UiThreadException(object sender, ThreadExceptionEventArgs t)
        {
            FExceptionDialog eDlg = new FExceptionDialog(t.Exception);
            eDlg.ShowDialog();
        }

        /// <summary>
        /// Builds the connection string, then test-opens a connection with it. On failure it shows
        /// an error box and calls Application.Exit.
        /// </summary>
        private static void HandlePKConnection()
        {
            bool boolShowEditConnDialog = false;
            SetConnectionString();
        
            // The wait cursor covers the test connection, which can block for up to the connection
            // timeout.
            Cursor.Current = Cursors.WaitCursor;
            if (!IsSQLConnectionAvailable())
            {
                Cursor.Current = Cursors.Default;
                if (boolShowEditConnDialog) Application.Exit();
                MessageBox.Show("Database Connection Error", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        /// <summary>
        /// The connection part of HandlePKConnection, which the login window shares.
        /// </summary>
        internal static void SetConnectionString()
        {
            // Opens the key writable. When it does not exist, an empty key is created and the
            // default ConnectionString setting is used.
            Key = Registry.CurrentUser.OpenSubKey(strRegkey, true);
            if (Key == null)
            {
                Key = Registry.CurrentUser.CreateSubKey(strRegkey);

                AppSetting.strConnectionString = Properties.Settings.Default.ConnectionString;
            }
            else
            {
                // A missing ConnServer, ConnDatabase, ConnUserName or ConnPassword value makes
                // GetValue return null, so ToString throws. The empty catch swallows that, leaving
                // AppSetting.strConnectionString at whatever value it held before.
                try
                {
                    // Convert.ToBoolean on a missing (null) value returns false, so absent flags
                    // here and below count as false. EditConn only shows the box and does not
                    // change which string is built.
                    if (Convert.ToBoolean(Key.GetValue("EditConn"))) MessageBox.Show("Database Connection Error", "", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // Example: ConnServer "srv", ConnDatabase "db" and ConnUseWA true give "Data
                    // Source=srv;Integrated Security=SSPI;Initial Catalog=db;". With ConnUseWA
                    // false, User Id and Password from the registry are appended instead of SSPI.
                    if (Convert.ToBoolean(Key.GetValue("UseRegisterConn")))
                    {
                        string strConn = "Data Source=" + Key.GetValue("ConnServer").ToString();
                        if (Convert.ToBoolean(Key.GetValue("ConnUseWA")))
                        {
                            strConn = strConn + ";Integrated Security=SSPI;Initial Catalog=" + Key.GetValue("ConnDatabase").ToString() + ";";
                        }
                        else
                        {
                            strConn = strConn + ";Initial Catalog=" + Key.GetValue("ConnDatabase").ToString() + ";" + "User Id=" + Key.GetValue("ConnUserName").ToString() + ";Password=" + Key.GetValue("ConnPassword").ToString();
                        }
                        AppSetting.strConnectionString = strConn;
                    }
                    else
                    {
                        AppSetting.strConnectionString = Properties.Settings.Default.ConnectionString;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Reads the single GeneralSettings row. A version mismatch shows an error and ends the
        /// process with exit code 1. Reseller is always stored.
        /// </summary>
        private static void CheckDBVersion()
        {
            // Exceptions from open, query or conversion (a DBNull DBVersion, for example) are only
            // shown in a box and not rethrown. Main then carries on to ReadSettings.
            try
            {
                string strComSQL = @"SELECT 
  GeneralSettings.DBVersion AS 'DBVersion', 
  GeneralSettings.Reseller AS 'Reseller'
FROM dbo.GeneralSettings";
                SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
                myConnection.Open();
                SqlCommand cmdCom = myConnection.CreateCommand();

                cmdCom.CommandText = strComSQL;
                cmdCom.CommandType = CommandType.Text;
                SqlDataReader dtrReader = cmdCom.ExecuteReader();
                int intCount = 0;
                // An empty GeneralSettings table skips the check entirely and leaves shortReseller
                // unchanged.
                while (dtrReader.Read())
                {
                    if (Convert.ToInt16(dtrReader["DBVersion"]) != AppSetting.DBVersion)
                    {
                        MessageBox.Show("Wrong database version!\r\nDatabase version should be v" + AppSetting.DBVersion.ToString() + ".\r\nPlease upgrade the database.", "Current Database Version " + dtrReader["DBVersion"].ToString(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Environment.Exit ends the process immediately with code 1, bypassing
                        // Main's catch and return.
                        Environment.Exit(1);
                    }

                    AppSetting.shortReseller = Convert.ToInt16(dtrReader["Reseller"]);
                    intCount++;
                }
                dtrReader.Close();
                myConnection.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error CheckDBVersion", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true only when Open succeeds. The ConnectionString assignment sits inside the
        /// try, so a malformed string also yields false. The finally block closes any opened
        /// connection before either result is returned.
        /// </summary>
        internal static bool IsSQLConnectionAvailable()
        {
            SqlConnection myConnection = new SqlConnection();
            try
            {
                myConnection.ConnectionString = AppSetting.strConnectionString;
                myConnection.Open();
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (myConnection.State == System.Data.ConnectionState.Open)
                {
                    myConnection.Close();
                }
            }
            return true;
        }
    }
}
