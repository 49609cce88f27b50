using System;
using System.Data;
using System.IO;

namespace EvvaFen
{
    /// <summary>
    /// The signed-in user's screen history: general choices (GeneralHistory, one row) and the state
    /// of each recon group in the main tree (TreeViewHistory: checked, selected, expanded, hidden).
    /// It is kept per user in the application folder between sessions.
    /// </summary>
    static class CUser
    {
        public static DataSet dsUserHistory = NewUserHistory();
        private static int loadedUserID = -1;

        private static DataSet NewUserHistory()
        {
            DataSet ds = new DataSet("UserHistory");
            DataTable general = ds.Tables.Add("GeneralHistory");
            general.Columns.Add("AutoSizeRows", typeof(bool));
            general.Rows.Add(false);
            DataTable tree = ds.Tables.Add("TreeViewHistory");
            tree.Columns.Add("ReconGroupID", typeof(int));
            tree.Columns.Add("IsChecked", typeof(bool));
            tree.Columns.Add("IsSelected", typeof(bool));
            tree.Columns.Add("IsExpanded", typeof(bool));
            tree.Columns.Add("IsHidden", typeof(bool));
            return ds;
        }

        private static string HistoryFile(int userID)
        {
            return AppSetting.strApplicationFolder + "UserHistory" + userID + ".xml";
        }

        /// <summary>Reads the user's stored history; a user without one starts empty.</summary>
        public static void LoadUserHistory(int userID)
        {
            dsUserHistory = NewUserHistory();
            loadedUserID = userID;
            if (File.Exists(HistoryFile(userID)))
            {
                dsUserHistory.Tables["GeneralHistory"].Clear();
                dsUserHistory.ReadXml(HistoryFile(userID), XmlReadMode.IgnoreSchema);
                if (dsUserHistory.Tables["GeneralHistory"].Rows.Count == 0)
                {
                    dsUserHistory.Tables["GeneralHistory"].Rows.Add(false);
                }
            }
        }

        public static void SaveUserHistory(int userID)
        {
            Directory.CreateDirectory(AppSetting.strApplicationFolder);
            dsUserHistory.WriteXml(HistoryFile(userID));
        }

        /// <summary>
        /// Applies the stored state of each recon group to the tree rows of
        /// CAppFunctions.LoadEntitiesReconGroupsAndSumOpenTrans; an entity row is expanded when
        /// one of its groups was.
        /// </summary>
        public static void LoadTreeViewHistory(int userID, DataTable dt)
        {
            if (loadedUserID != userID)
            {
                LoadUserHistory(userID);
            }

            DataRow entityRow = null;
            foreach (DataRow row in dt.Rows)
            {
                if (row["ReconGroupID"] == DBNull.Value)
                {
                    entityRow = row;
                    continue;
                }

                DataRow[] history = dsUserHistory.Tables["TreeViewHistory"].Select("ReconGroupID = " + Convert.ToInt32(row["ReconGroupID"]));
                if (history.Length == 0)
                {
                    continue;
                }

                foreach (string column in new[] { "IsChecked", "IsSelected", "IsExpanded", "IsHidden" })
                {
                    if (history[0][column] != DBNull.Value)
                    {
                        row[column] = history[0][column];
                    }
                }

                if (entityRow != null && Convert.ToBoolean(row["IsExpanded"]))
                {
                    entityRow["IsExpanded"] = true;
                }
            }
        }
    }
}
