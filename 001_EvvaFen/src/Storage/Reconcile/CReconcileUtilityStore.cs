/*
 * Manages the auto-reconciliation lock in ReconGroups.AutoReconciliationActive, which holds the ID
 * of the user who activated a group or NULL when no one has. The same class also undoes
 * reconciliations whose amounts do not net to zero, stores a group's LastReconciliation value and
 * loads reconciliation rule names. The set methods write a user ID into that column, the check
 * methods join it to Users to report who holds a group, and the remove and deactivate paths write
 * NULL back. Every method opens its own SqlConnection from AppSetting.strConnectionString and
 * gives each command a 3600-second timeout. Failures are either rethrown with the method name as
 * prefix or shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage.Reconcile
{
    /// <summary>
    /// CReconcileUtilityStore kelas digunakan untuk menangani hal-hal yang berhubungan dengan pengaktifan rekonsiliasi auto.
    /// </summary>
    internal class CReconcileUtilityStore
    {
        /// <summary>
        /// CheckIfReconciledIsNotZeroAndUndoReconciliation adalah fungsi yang bertujuan untuk mengecek apakah ada rekonsiliasi yang bernilai tidak nol setelah tanggal rekonsiliasi yang diberikan
        /// dan menghapus rekonsiliasi tersebut.
        /// </summary>
        /// <param name="dateFirstReconDate">Tanggal rekonsiliasi pertama.</param>
        /// <param name="userID">ID pengguna.</param>
        /// <returns>True jika ada rekonsiliasi yang tidak nol, False jika tidak.</returns>
        public bool CheckIfReconciledIsNotZeroAndUndoReconciliation(DateTime dateFirstReconDate, int userID)
        {
            // Collects the IDs of the unbalanced reconciliations found by the query so they can be
            // undone after the reader is closed.
            var dtReconID = new List<long>();
            var returnValue = false;

            try
            {
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                var sqlCmd = sqlConn.CreateCommand();
                // CommandTimeout is in seconds, so 3600 allows the query to run for up to one hour
                // before it fails.
                sqlCmd.CommandTimeout = 3600;
                
                sqlCmd.Parameters.AddWithValue("@ReconDate", dateFirstReconDate);
                sqlCmd.Parameters.AddWithValue("@UserID", userID);

                sqlCmd.CommandType = CommandType.Text;
                // Groups this user's transactions reconciled on or after the given date by ReconID
                // and keeps only groups whose amounts do not sum to zero. For example, a recon
                // with amounts 100 and -100 sums to 0 and is skipped, while one with 100 and -90
                // sums to 10 and is returned.
                sqlCmd.CommandText = @"SELECT
  Transactions.ReconID AS 'ReconID'
FROM dbo.Transactions WITH (NOLOCK) 
WHERE
  Transactions.ReconDate >= @ReconDate AND 
  Transactions.ReconUserID = @UserID AND ReconID IS NOT NULL
GROUP BY Transactions.ReconID
HAVING SUM(Transactions.Amount) != 0";

                sqlConn.Open();
                var dr = sqlCmd.ExecuteReader();
                while (dr.Read())
                {
                    dtReconID.Add(Convert.ToInt32(dr["ReconID"]));
                }
                // The reader must be closed before the loop below runs more commands on the same
                // connection, because an open reader keeps the connection busy.
                dr.Close();

                // True is returned exactly when at least one unbalanced reconciliation was found
                // and undone. If none is found, nothing is changed and the method returns false.
                if (dtReconID.Any())
                {
                    returnValue = true;

                    foreach (var reconID in dtReconID)
                    {
                        // A single batch clears ReconDate, ReconUserID and ReconRuleID on every
                        // transaction carrying this ReconID, then deletes the matching ReconTrans
                        // rows. Each recon is sent as its own command, so recons handled before a
                        // failure stay undone.
                        var delCommand = new SqlCommand(@"UPDATE dbo.Transactions SET ReconDate = NULL, ReconUserID = NULL, ReconRuleID = NULL  WHERE ReconID = @ReconID
DELETE FROM dbo.ReconTrans WHERE ReconID = @ReconID", sqlConn);
                        delCommand.CommandTimeout = 3600;
                        delCommand.Parameters.AddWithValue("@ReconID", reconID);
                        delCommand.ExecuteNonQuery();
                    }
                }

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                // The new exception carries the method name and the original message, so callers
                // see which store call failed.
                throw new Exception("CheckIfReconciledIsNotZeroAndUndoReconciliation: "+ex.Message);
            }
            return returnValue;
        }

        /// <summary>
        /// CheckReconActiveOnReconGroup adalah fungsi yang bertujuan untuk mengecek apakah rekonsiliasi aktif pada grup rekonsiliasi tertentu.
        /// </summary>
        /// <param name="reconGroupID">ID grup rekonsiliasi.</param>
        /// <returns>Nama pengguna atau nama lengkap pengguna yang mengaktifkan rekonsiliasi aktif, atau string kosong jika tidak ada.</returns>
        public string CheckReconActiveOnReconGroup(int reconGroupID)
        {
            string returnValue = "";
            var dtReconGroup = new DataTable();
            try
            {
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                var sqlCmd = sqlConn.CreateCommand();
                sqlCmd.CommandTimeout = 3600;
                // Joining Users on AutoReconciliationActive returns the user who activated the
                // group. When the column is NULL there is no row, and the method returns an empty
                // string.
                sqlCmd.CommandText = @"SELECT DISTINCT
  ReconGroups.AutoReconciliationActive AS 'AutoReconciliationActive',
  Users.UserID AS 'UserID',
  Users.UserName AS 'UserName',
  Users.FirstName AS 'FirstName',
  Users.LastName AS 'LastName'
FROM dbo.Users INNER JOIN
  dbo.ReconGroups ON Users.UserID = ReconGroups.AutoReconciliationActive
WHERE
  ReconGroups.AutoReconciliationActive IS NOT NULL AND
  ReconGroups.ReconGroupID = @ReconGroupID";
                sqlCmd.CommandType = CommandType.Text;
                sqlCmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);

                var sqlAdp = new SqlDataAdapter(sqlCmd);
                sqlAdp.Fill(dtReconGroup);
                if (dtReconGroup.Rows.Count != 0)
                {
                    // Only the first row is read. The full name is used when first name and last
                    // name together are not blank after trimming; otherwise the user name is
                    // returned. For example, FirstName "Ana" and an empty LastName give "Ana "
                    // with a trailing space.
                    if ((dtReconGroup.Rows[0]["FirstName"].ToString().Trim()+ dtReconGroup.Rows[0]["LastName"].ToString().Trim())!="")
                    {
                        returnValue = (dtReconGroup.Rows[0]["FirstName"].ToString().Trim() + " " + dtReconGroup.Rows[0]["LastName"].ToString().Trim());
                    }
                    else
                    {
                        returnValue = dtReconGroup.Rows[0]["UserName"].ToString();
                    }
                }
                sqlConn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CheckReconActiveOnReconGroup: " + ex.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// SetReconciliationActiveOnReconGroupsOrDeactivate adalah fungsi yang bertujuan untuk mengaktifkan atau menghentikan rekonsiliasi aktif pada grup rekonsiliasi.
        /// </summary>
        /// <param name="userID">ID pengguna.</param>
        /// <param name="reconGroupID">ID grup rekonsiliasi.</param>
        /// <param name="activate">True jika ingin mengaktifkan, False jika ingin menghentikan.</param>
        public void SetReconciliationActiveOnReconGroupsOrDeactivate(int userID, int reconGroupID, bool activate)
        {
            try
            {
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                SqlCommand sqlCmd = new SqlCommand("UPDATE dbo.ReconGroups SET AutoReconciliationActive = @AutoReconciliationActive WHERE ReconGroupID = @ReconGroupID", sqlConn);
                sqlCmd.CommandTimeout = 3600;
                // Activating stores the given user ID as the lock holder. Deactivating writes
                // DBNull.Value, which reaches SQL as NULL and frees the group for the check
                // methods.
                if (activate)
                {
                    sqlCmd.Parameters.AddWithValue("@AutoReconciliationActive", userID);
                }
                else
                {
                    sqlCmd.Parameters.AddWithValue("@AutoReconciliationActive", DBNull.Value);
                }
                sqlCmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                sqlCmd.ExecuteNonQuery();

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("SetReconciliationActiveOnReconGroupsOrDeactivate: " + ex.Message);
            }
        }

        /// <summary>
        /// RemoveReconciliationActiveOnReconGroups adalah fungsi yang bertujuan untuk menghapus rekonsiliasi aktif pada semua grup rekonsiliasi yang terkait dengan pengguna tertentu.
        /// </summary>
        /// <param name="userID">ID pengguna.</param>
        public void RemoveReconciliationActiveOnReconGroups(int userID)
        {
            try
            {
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                // Clears the lock on every group this user holds, whatever the group. Groups
                // locked by other users are left unchanged.
                SqlCommand sqlCmd = new SqlCommand("UPDATE dbo.ReconGroups SET AutoReconciliationActive = NULL WHERE AutoReconciliationActive = @UserID", sqlConn) {CommandTimeout = 3600};
                sqlCmd.Parameters.AddWithValue("@UserID", userID);
                sqlCmd.ExecuteNonQuery();

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("RemoveReconciliationActiveOnReconGroups: " + ex.Message);
            }
        }

        /// <summary>
        /// CheckAutoReconActiveOnReconGroupByUpdateIDs adalah fungsi yang bertujuan untuk memeriksa apakah rekonsiliasi auto aktif pada grup rekonsiliasi berdasarkan daftar ID pembaruan.
        /// </summary>
        /// <param name="updateIDs">Daftar ID pembaruan.</param>
        /// <returns>True jika rekonsiliasi auto aktif pada salah satu grup rekonsiliasi, False jika tidak.</returns>
        public bool CheckAutoReconActiveOnReconGroupByUpdateIDs(List<int> updateIDs)
        {
            // An empty list returns false without touching the database. This also avoids building
            // "IN ()", which SQL Server rejects.
            if (updateIDs.Count == 0)
            {
                return false;
            }
            var dtReconGroup = new DataTable();
            try
            {
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                var sqlCmd = sqlConn.CreateCommand();
                sqlCmd.CommandTimeout = 3600;
                sqlCmd.CommandText = @"SELECT DISTINCT
  ReconGroups.ReconGroupID AS 'ReconGroupID',
  ReconGroups.ReconGroupName AS 'ReconGroupName',
  Transactions.UpdateID AS 'UpdateID',
  ReconGroups.AutoReconciliationActive AS 'AutoReconciliationActive'
FROM dbo.Transactions INNER JOIN 
  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID INNER JOIN 
  dbo.ReconGroups ON Accounts.ReconGroupID = ReconGroups.ReconGroupID
WHERE
  Transactions.UpdateID IN (@UpdateIDs) AND AutoReconciliationActive IS NOT NULL";
                // The integer IDs are written into the SQL text rather than bound as a parameter,
                // because one parameter cannot carry a list. For example, [5, 9] turns the filter
                // into "UpdateID IN (5,9)".
                sqlCmd.CommandText = sqlCmd.CommandText.Replace("@UpdateIDs", string.Join(",", updateIDs));
                sqlCmd.CommandType = CommandType.Text;

                var sqlAdp = new SqlDataAdapter(sqlCmd);
                sqlAdp.Fill(dtReconGroup);
                // Any row means at least one group reached through these updates' transactions and
                // accounts is currently locked. The connection is closed before the early return.
                if (dtReconGroup.Rows.Count>0)
                {
                    sqlConn.Close();
                    return true;
                }
                sqlConn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("CheckAutoReconActiveOnReconGroupByUpdateIDs: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// SetAutoReconActiveOnReconGroupByUpdateIDs adalah fungsi yang bertujuan untuk mengaktifkan rekonsiliasi auto pada grup rekonsiliasi berdasarkan daftar ID pembaruan.
        /// </summary>
        /// <param name="userID">ID pengguna.</param>
        /// <param name="updateIDs">Daftar ID pembaruan.</param>
        public void SetAutoReconActiveOnReconGroupByUpdateIDs(int userID, List<int> updateIDs)
        {
            // With no update IDs there are no groups to lock, and the early return also avoids an
            // empty IN list in the SQL below.
            if (updateIDs.Count==0)
            {
                return;
            }

            try
            {
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                // One batch drops any leftover #TempReconGroupIDs in the session, then fills it
                // with the distinct recon groups whose accounts have transactions from the listed
                // updates of type 1, 4 or 5. It then locks those groups for the user. Update IDs
                // are spliced into the text in the same way as in
                // CheckAutoReconActiveOnReconGroupByUpdateIDs, while @UserID stays a real
                // parameter.
                SqlCommand sqlCmd = new SqlCommand(@"if object_id('tempdb..#TempReconGroupIDs') is not null drop table #TempReconGroupIDs
SELECT DISTINCT
  ReconGroups.ReconGroupID AS 'ReconGroupID'
INTO #TempReconGroupIDs
FROM dbo.Entities INNER JOIN
  dbo.ReconGroups ON Entities.EntityID = ReconGroups.EntityID INNER JOIN
  dbo.Accounts ON ReconGroups.ReconGroupID = Accounts.ReconGroupID INNER JOIN
  dbo.Transactions ON Accounts.AccountID = Transactions.AccountID INNER JOIN
  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateType IN (1,4,5) 
  AND UpdateTrans.UpdateID IN (@UpdateIDs)
GROUP BY Entities.EntityID, Entities.EntityName, ReconGroups.ReconGroupID, ReconGroups.ReconGroupName, Accounts.AccountID, Accounts.Account, Accounts.Balance, Accounts.AccountType,
UpdateTrans.UpdateID, UpdateTrans.UpdateDate

UPDATE dbo.ReconGroups SET AutoReconciliationActive = @UserID
WHERE ReconGroupID IN (SELECT ReconGroupID FROM #TempReconGroupIDs)".Replace("@UpdateIDs", string.Join(",", updateIDs)), sqlConn) {CommandTimeout = 3600};
                sqlCmd.Parameters.AddWithValue("@UserID", userID);

                sqlCmd.ExecuteNonQuery();

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("SetAutoReconActiveOnReconGroupByUpdateIDs: " + ex.Message);
            }
        }

        /// <summary>
        /// StoreLastReconGroup adalah fungsi yang bertujuan untuk menyimpan rekonsiliasi terakhir yang dilakukan pada grup rekonsiliasi tertentu.
        /// </summary>
        /// <param name="reconGroupID">ID grup rekonsiliasi.</param>
        /// <param name="lastReconciliation">Informasi rekonsiliasi terakhir.</param>
        public void StoreLastReconGroup(int reconGroupID, short lastReconciliation)
        {
            // Overwrites LastReconciliation for one group with the given short value. If the group
            // ID matches no row, nothing changes and no error is raised.
            var strSqlReconActive = @"UPDATE dbo.ReconGroups set LastReconciliation = @LastReconciliation where ReconGroupID = @ReconGroupID";

            try
            {
                //open connection db
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                SqlCommand myCommand = new SqlCommand(strSqlReconActive, sqlConn) {CommandTimeout = 3600};
                myCommand.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                myCommand.Parameters.AddWithValue("@LastReconciliation", lastReconciliation);
                sqlConn.Open();
                myCommand.ExecuteNonQuery();
                sqlConn.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("StoreLastReconGroup: " + ex.Message);
            }
        }

        /// <summary>
        /// LoadReconRulesName digunakan untuk memuat informasi rekonsiliasi dari database berdasarkan kriteria tertentu.
        /// </summary>
        /// <param name="entities">Daftar entitas yang menjadi bagian dari kriteria pencarian.</param>
        /// <returns>
        /// DataTable yang berisi informasi mengenai rekonsiliasi yang sesuai dengan kriteria, termasuk informasi tentang grup rekonsiliasi, aturan rekonsiliasi, dan penyesuaian nama rekonsiliasi.
        /// </returns>
        public DataTable LoadReconRulesName(List<string> entities)
        {
            // The table is returned even when the load fails, in which case it is empty and the
            // error has already been shown to the user.
            var dtReconRulesName = new DataTable("ReconRulesName");
            try
            {
                //open connection db
                var strSql = @"SELECT 
  ReconRules.ReconGroupID AS 'ReconGroupID',
  ReconRules.ReconRuleID AS 'ReconRuleID',
  ReconRules.ReconName AS 'ReconName',
  ReconRulesStandard.SReconRuleID AS 'SReconRuleID',
  ReconRulesStandard.SReconName AS 'SReconName',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//TransRelationship/node())[1]', 'NVARCHAR(max)'), '')  +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//TransRelationship/node())[1]', 'NVARCHAR(max)'), '') as 'ReconType',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//NoDateCheck/node())[1]', 'NVARCHAR(max)'), '') +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//NoDateCheck/node())[1]', 'NVARCHAR(max)'), '') as 'NoDateCheck',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//ReconType/node())[1]', 'NVARCHAR(max)'), '') +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//ReconType/node())[1]', 'NVARCHAR(max)'), '') as 'DebetKredit',
  IsNull(CAST(REPLACE(CAST(ReconRules.ReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//Type/node())[1]', 'NVARCHAR(max)'), '') +
  IsNull(CAST(REPLACE(CAST(ReconRulesStandard.SReconSettings AS VARCHAR(MAX)), '', '')AS XML).value('(/NewDataSet/ReconGeneral//Type/node())[1]', 'NVARCHAR(max)'), '') as 'Type'
FROM Entities INNER JOIN
  dbo.ReconGroups ON ReconGroups.EntityID = Entities.EntityID INNER JOIN
  dbo.ReconRules ON ReconRules.ReconGroupID = ReconGroups.ReconGroupID LEFT OUTER JOIN
  dbo.ReconRulesStandard ON ReconRules.SReconRuleID = ReconRulesStandard.SReconRuleID
  WHERE Entities.EntityID IN(@Entities)
ORDER BY ReconRules.ReconGroupID ASC,  ReconRules.ReconOrder ASC".Replace("@Entities", string.Join(",", entities.Select((entity, index) => "@Entity" + index)));

                // Runs the login-date check before any database work, as
                // CheckReconActiveOnReconGroups and the DataTable overload also do.
                CLoginHandler.CheckUserLogInDate();
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                var sqlCmd = new SqlCommand(strSql, sqlConn);
                sqlCmd.CommandTimeout = 3600;
                // Binds each entity to the placeholder built in the Replace above. For example,
                // ["A", "B"] produces "IN(@Entity0,@Entity1)", and @Entity0 = "A", @Entity1 = "B".
                // An empty list leaves "IN()", which SQL Server rejects, so the catch handles it.
                for (var j = 0; j < entities.Count; j++)
                {
                    sqlCmd.Parameters.AddWithValue("@Entity" + j, entities[j]);
                }
                sqlConn.Open();

                var sqlAdp = new SqlDataAdapter(sqlCmd);
                sqlAdp.Fill(dtReconRulesName);
                
                sqlConn.Close();
                sqlAdp.Dispose();

                // Prefixes the displayed name with the text from ReconTypeTranslation and " - ".
                // SReconName is changed when the rule links a standard rule, and ReconName when it
                // does not. For example, a translation "X" and a name "Y" become "X - Y". The Type
                // column is loaded but not passed in.
                for (var i = 0; i < dtReconRulesName.Rows.Count; i++)
                {
                    if (dtReconRulesName.Rows[i]["SReconRuleID"] != DBNull.Value)
                    {
                        dtReconRulesName.Rows[i]["SReconName"] = CAppFunctions.ReconTypeTranslation(dtReconRulesName.Rows[i]["ReconType"].ToString(), dtReconRulesName.Rows[i]["NoDateCheck"].ToString(), dtReconRulesName.Rows[i]["DebetKredit"].ToString()) + " - " + dtReconRulesName.Rows[i]["SReconName"];
                    }
                    else
                    {
                        dtReconRulesName.Rows[i]["ReconName"] = CAppFunctions.ReconTypeTranslation(dtReconRulesName.Rows[i]["ReconType"].ToString(), dtReconRulesName.Rows[i]["NoDateCheck"].ToString(), dtReconRulesName.Rows[i]["DebetKredit"].ToString()) + " - " + dtReconRulesName.Rows[i]["ReconName"];
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are shown rather than rethrown, so the caller receives an empty or partly
                // filled table instead of an exception.
                MessageBox.Show(ex.Message, @"Error LoadReconRulesName", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return dtReconRulesName;
        }

        /// <summary>
        /// CheckReconActiveOnReconGroups mengecek apakah terdapat rekonsiliasi yang aktif pada grup rekonsiliasi tertentu berdasarkan data yang diberikan dalam tabel treeView.
        /// </summary>
        /// <param name="dtTreeView">DataTable yang berisi data treeView.</param>
        /// <returns>
        /// Nama pengguna (manusia) yang mengaktifkan rekonsiliasi aktif di grup rekonsiliasi yang sesuai,
        /// namun akan mengembalikan string kosong jika tidak ada rekonsiliasi yang aktif atau jika terjadi kesalahan dalam proses pemeriksaan.
        /// </returns>
        public string CheckReconActiveOnReconGroups(DataTable dtTreeView)
        {
            // Reused across iterations. Because a non-empty fill returns at once, it holds at most
            // one group's result at a time.
            var dtReconGroup = new DataTable();
            try
            {
                //open connection db
                CLoginHandler.CheckUserLogInDate();
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                for (var i = 0; i < dtTreeView.Rows.Count; i++)
                {
                    // Only checked rows with a ReconGroupID are examined. The null check runs
                    // first, so a row without a group never reaches the IsChecked conversion. A
                    // DBNull in IsChecked on a row that has a group throws and ends in the catch.
                    if (dtTreeView.Rows[i]["ReconGroupID"] != DBNull.Value && Convert.ToBoolean(dtTreeView.Rows[i]["IsChecked"]))
                    {
                        dtReconGroup.Clear();
                        int reconGroupID = Convert.ToInt32(dtTreeView.Rows[i]["ReconGroupID"]);
                        // Each checked group gets a new command on the single connection opened
                        // above.
                        var sqlCmd = sqlConn.CreateCommand();
                        sqlCmd.CommandTimeout = 3600;
                        sqlCmd.CommandText = @"SELECT DISTINCT
  ReconGroups.AutoReconciliationActive AS 'AutoReconciliationActive',
  Users.UserID AS 'UserID',
  Users.UserName AS 'UserName'
FROM dbo.Users INNER JOIN
  dbo.ReconGroups ON Users.UserID = ReconGroups.AutoReconciliationActive
WHERE
  ReconGroups.AutoReconciliationActive IS NOT NULL AND
  ReconGroups.ReconGroupID = @ReconGroupID";
                        sqlCmd.CommandType = CommandType.Text;
                        sqlCmd.Parameters.AddWithValue("@ReconGroupID", reconGroupID);

                        var sqlAdp = new SqlDataAdapter(sqlCmd);
                        sqlAdp.Fill(dtReconGroup);
                        // The first checked group that is locked wins, and only its user name is
                        // returned, not the full name used by CheckReconActiveOnReconGroup.
                        if (dtReconGroup.Rows.Count != 0)
                        {
                            sqlConn.Close();
                            return dtReconGroup.Rows[0]["UserName"].ToString();
                        }
                    }
                }

                sqlConn.Close();
            }
            catch (Exception ex)
            {
                // After an error the message is shown and the method falls through to return an
                // empty string, the same result as finding no locked group.
                MessageBox.Show(ex.Message, @"Error CheckReconActiveOnReconGroups", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return "";
        }

        /// <summary>
        /// Mengaktifkan atau menonaktifkan rekonsiliasi pada grup-grup rekonsiliasi yang terpilih dari TreeView.
        /// </summary>
        /// <param name="dtTreeView">DataTable yang berisi data TreeView.</param>
        /// <param name="deactivate">True jika ingin menonaktifkan, False jika ingin mengaktifkan.</param>
        public void SetReconciliationActiveOnReconGroupsOrDeactivate(DataTable dtTreeView, bool deactivate)
        {
            try
            {
                // The flag here is inverted compared with the int overload: deactivate true frees
                // the groups, false locks them.
                CLoginHandler.CheckUserLogInDate();
                var sqlConn = new SqlConnection(AppSetting.strConnectionString);
                sqlConn.Open();
                {
                    for (var i = 0; i < dtTreeView.Rows.Count; i++)
                    {
                        // Uses the same checked-row filter as CheckReconActiveOnReconGroups, so
                        // both methods act on the same set of groups.
                        if (dtTreeView.Rows[i]["ReconGroupID"] != DBNull.Value && Convert.ToBoolean(dtTreeView.Rows[i]["IsChecked"]))
                        {
                            var reconGroupID = Convert.ToInt32(dtTreeView.Rows[i]["ReconGroupID"]);
                            var strCmdSelBalanceRetrieved = @"UPDATE dbo.ReconGroups SET AutoReconciliationActive = @AutoReconciliationActive WHERE ReconGroupID = @ReconGroupID";
                            var sqlComm = new SqlCommand(strCmdSelBalanceRetrieved, sqlConn) {CommandTimeout = 3600};
                            if (!deactivate)
                            {
                                // The lock holder is the logged-in user from AppSetting.intUserID
                                // rather than an ID passed in by the caller.
                                sqlComm.Parameters.AddWithValue("@AutoReconciliationActive", AppSetting.intUserID);
                            }
                            else
                            {
                                sqlComm.Parameters.AddWithValue("@AutoReconciliationActive", DBNull.Value);
                            }
                            sqlComm.Parameters.AddWithValue("@ReconGroupID", reconGroupID);
                            // Each group is updated as its own statement. If one fails, earlier
                            // groups keep their new value, later rows are skipped, and the error
                            // is shown in a message box.
                            sqlComm.ExecuteNonQuery();
                        }
                    }
                }
                sqlConn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Error SetReconciliationActiveOnReconGroupsOrDeactivate", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
