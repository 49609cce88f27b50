/*
 * Loads display information about one reconciliation rule. The rule is found either from a
 * reconciliation record in ReconTrans or directly from its rule ID. Both methods run a
 * parameterized query that joins ReconRules with its optional ReconRulesStandard row. Each method
 * then branches on whether SReconRuleID is NULL. A NULL means a group rule, which is read from the
 * ReconRules columns; otherwise it is a standard rule, read from the S-prefixed columns. In both
 * branches the settings XML is deserialized into CReconRule.NewDataSet to build a full display
 * name, and the editor's name is looked up through CUserCredentialsHandler.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.BusinessLogic.ReconInfo;
using EvvaFen.BusinessLogic.UserCredentials;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;

namespace EvvaFen.Storage.ReconInfo
{
    class CReconInfoStore
    {
        /// <summary>
        /// Looks the rule up through the ReconTrans row with this reconID. If no row matches, the
        /// default-constructed ReconRuleInfo comes back unchanged. If several rows match, each
        /// overwrites the fields and the last row read wins.
        /// </summary>
        public CReconInfo.ReconRuleInfo GetReconRuleInfoByReconID(long reconID)
        {
            // Created before the query so that something is returned even when the reader yields
            // no rows.
            CReconInfo.ReconRuleInfo reconRuleInfo = new CReconInfo.ReconRuleInfo();
            try
            {
                using (SqlConnection sql = new SqlConnection(AppSetting.strConnectionString))
                {
                    using (SqlCommand sqlComm = sql.CreateCommand())
                    {
                        sqlComm.CommandType = System.Data.CommandType.Text;
                        // The INNER JOIN drops reconciliations whose rule row is missing. The LEFT
                        // OUTER JOIN keeps rules with no standard rule, and for those every
                        // S-prefixed column comes back as DBNull.
                        sqlComm.CommandText = "SELECT " +
                            "\r\n  ReconTrans.ReconDate AS 'ReconDate'," +
                            "\r\n  ReconTrans.ReconRuleID AS 'ReconRuleID'," +
                            "\r\n  ReconTrans.UserID AS 'UserID'," +

                            "\r\n  ReconRules.ReconName AS 'ReconName'," +
                            "\r\n  ReconRules.SReconRuleID AS 'SReconRuleID'," +
                            "\r\n  ReconRules.UpdatedByUserID AS 'UpdatedByUserID'," +
                            "\r\n  ReconRules.UpdateDate AS 'UpdateDate'," +
                            "\r\n  ReconRules.ReconSettings AS 'ReconSettings'," +

                            "\r\n  ReconRulesStandard.SReconName AS 'SReconName'," +
                            "\r\n  ReconRulesStandard.SUpdateDate AS 'SUpdateDate'," +
                            "\r\n  ReconRulesStandard.SUpdatedByUserID AS 'SUpdatedByUserID'," +
                            "\r\n  ReconRulesStandard.SReconSettings AS 'SReconSettings'" +

                            "\r\nFROM dbo.ReconTrans INNER JOIN" +
                            "\r\n  dbo.ReconRules ON ReconTrans.ReconRuleID = ReconRules.ReconRuleID LEFT OUTER JOIN" +
                            "\r\n  dbo.ReconRulesStandard ON ReconRules.SReconRuleID = ReconRulesStandard.SReconRuleID" +

                            "\r\nWHERE" +
                            "\r\n  ReconTrans.ReconID = @ReconID";

                        // The long argument makes AddWithValue infer a bigint parameter.
                        sqlComm.Parameters.AddWithValue("@ReconID", reconID);

                        sql.Open();
                        using (SqlDataReader dr = sqlComm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // ReconRuleID cannot be NULL here, because it came through an
                                // equality INNER JOIN.
                                int reconRuleID = Convert.ToInt32(dr["ReconRuleID"]);
                                reconRuleInfo.ReconRuleID = reconRuleID;
                                int? sReconRuleID = null;
                                // The DBNull check is needed because Convert.ToInt32(DBNull.Value)
                                // throws InvalidCastException.
                                if (dr["SReconRuleID"] != DBNull.Value)
                                {
                                    sReconRuleID = Convert.ToInt32(dr["SReconRuleID"]);
                                }
                                reconRuleInfo.SReconRuleID = sReconRuleID;
                                // A NULL SReconRuleID marks a rule of type ReconGroup, and only
                                // the non-S columns are read.
                                if (sReconRuleID == null)
                                {
                                    reconRuleInfo.ReconName = dr["ReconName"].ToString();
                                    reconRuleInfo.TypeOfRule = CReconInfo.RuleType.ReconGroup;

                                    int? updatedByUserID = null;
                                    // UpdatedByUserName and UpdateDate are set only when an
                                    // editing user is recorded. An UpdateDate without a user is
                                    // ignored, and both fields keep their defaults.
                                    if (dr["UpdatedByUserID"] != DBNull.Value)
                                    {
                                        updatedByUserID = Convert.ToInt32(dr["UpdatedByUserID"]);
                                        CUserCredentials.UserCredentials user = CUserCredentialsHandler.GetUserCredentials(updatedByUserID.Value);
                                        reconRuleInfo.UpdatedByUserName = user.FullName;
                                        if (dr["UpdateDate"] != DBNull.Value)
                                        {
                                            reconRuleInfo.UpdateDate = Convert.ToDateTime(dr["UpdateDate"]);
                                        }
                                    }

                                    // ReconRule
                                    string xmlIn = dr["ReconSettings"].ToString();
                                    // Malformed settings XML makes Deserialize throw. That
                                    // exception is caught below and rewrapped.
                                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
                                    System.IO.TextReader reconReader = new StringReader(xmlIn);
                                    CReconRule.NewDataSet objSettings = (CReconRule.NewDataSet)serializer.Deserialize(reconReader);
                                    // Builds the name as "ID - translated type - name". For
                                    // example, rule 42 gives "42 - <translation> -
                                    // <ReconGeneral.Name>". The translation depends on
                                    // TransRelationship, NoDateCheck and ReconType taken from the
                                    // rule's own XML.
                                    reconRuleInfo.ReconRuleFullName = reconRuleID + " - " + CReconRuleHandler.ReconTypeTranslation(objSettings.ReconGeneral.TransRelationship, objSettings.ReconGeneral.NoDateCheck, objSettings.ReconGeneral.ReconType) + " - " + objSettings.ReconGeneral.Name;
                                }
                                else // Standard Rule
                                {
                                    // For a standard rule, the name, editor, date and settings all
                                    // come from ReconRulesStandard. The matching ReconRules
                                    // columns are not used.
                                    reconRuleInfo.ReconName = dr["SReconName"].ToString();
                                    reconRuleInfo.TypeOfRule = CReconInfo.RuleType.Standard;
                                    int? sUpdatedByUserID = null;
                                    if (dr["SUpdatedByUserID"] != DBNull.Value)
                                    {
                                        sUpdatedByUserID = Convert.ToInt32(dr["SUpdatedByUserID"]);
                                        CUserCredentials.UserCredentials user = CUserCredentialsHandler.GetUserCredentials(sUpdatedByUserID.Value);
                                        reconRuleInfo.UpdatedByUserName = user.FullName;
                                        if (dr["SUpdateDate"] != DBNull.Value)
                                        {
                                            reconRuleInfo.UpdateDate = Convert.ToDateTime(dr["SUpdateDate"]);
                                        }
                                    }

                                    // ReconRule
                                    string xmlIn = dr["SReconSettings"].ToString();
                                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
                                    System.IO.TextReader reconReader = new StringReader(xmlIn);
                                    CReconRule.NewDataSet objSettings = (CReconRule.NewDataSet)serializer.Deserialize(reconReader);
                                    // The display name starts with the standard rule ID, not the
                                    // ReconRuleID, and carries the "(S)" marker. For example, a
                                    // standard rule 7 gives "7 - (S) <translation> - <name>".
                                    reconRuleInfo.ReconRuleFullName = sReconRuleID + " - (S) " + CReconRuleHandler.ReconTypeTranslation(objSettings.ReconGeneral.TransRelationship, objSettings.ReconGeneral.NoDateCheck, objSettings.ReconGeneral.ReconType) + " - " + objSettings.ReconGeneral.Name;
                                }
                            }
                            // The explicit Close calls come before the using blocks also dispose
                            // the reader, command and connection.
                            dr.Close();
                            sql.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept, prefixed with the class and method name.
                throw new Exception("CReconInfoStore.GetReconRuleInfoByReconID: " + ex.Message);
            }

            return reconRuleInfo;
        }
        /// <summary>
        /// Works like GetReconRuleInfoByReconID, but starts from ReconRules directly, so no
        /// reconciliation record is required. It returns default values when the rule ID does not
        /// exist.
        /// </summary>
        public CReconInfo.ReconRuleInfo GetReconRuleInfoByReconRuleID(int reconRuleID)
        {
            CReconInfo.ReconRuleInfo reconRuleInfo = new CReconInfo.ReconRuleInfo();
            try
            {
                using (SqlConnection sql = new SqlConnection(AppSetting.strConnectionString))
                {
                    using (SqlCommand sqlComm = sql.CreateCommand())
                    {
                        sqlComm.CommandType = System.Data.CommandType.Text;
                        // The WHERE filters on the primary rule ID, so at most the matching rule
                        // and its optional standard row are returned.
                        sqlComm.CommandText = "SELECT " +
                            "\r\n  ReconRules.ReconRuleID AS 'ReconRuleID'," +
                            "\r\n  ReconRules.ReconName AS 'ReconName'," +
                            "\r\n  ReconRules.SReconRuleID AS 'SReconRuleID'," +
                            "\r\n  ReconRules.UpdatedByUserID AS 'UpdatedByUserID'," +
                            "\r\n  ReconRules.UpdateDate AS 'UpdateDate'," +
                            "\r\n  ReconRules.ReconSettings AS 'ReconSettings'," +

                            "\r\n  ReconRulesStandard.SReconName AS 'SReconName'," +
                            "\r\n  ReconRulesStandard.SUpdateDate AS 'SUpdateDate'," +
                            "\r\n  ReconRulesStandard.SUpdatedByUserID AS 'SUpdatedByUserID'," +
                            "\r\n  ReconRulesStandard.SReconSettings AS 'SReconSettings'" +

                            "\r\nFROM dbo.ReconRules LEFT OUTER JOIN" +
                            "\r\n  dbo.ReconRulesStandard ON ReconRules.SReconRuleID = ReconRulesStandard.SReconRuleID" +

                            "\r\nWHERE" +
                            "\r\n  ReconRules.ReconRuleID = @ReconRuleID";

                        // The int argument makes AddWithValue infer an int parameter.
                        sqlComm.Parameters.AddWithValue("@ReconRuleID", reconRuleID);

                        sql.Open();
                        using (SqlDataReader dr = sqlComm.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Taken from the argument rather than the row. The WHERE clause
                                // guarantees the two are equal.
                                reconRuleInfo.ReconRuleID = reconRuleID;
                                int? sReconRuleID = null;
                                if (dr["SReconRuleID"] != DBNull.Value)
                                {
                                    sReconRuleID = Convert.ToInt32(dr["SReconRuleID"]);
                                }
                                reconRuleInfo.SReconRuleID = sReconRuleID;
                                // The same group-versus-standard split as in
                                // GetReconRuleInfoByReconID, decided by SReconRuleID being NULL.
                                if (sReconRuleID == null)
                                {
                                    reconRuleInfo.ReconName = dr["ReconName"].ToString();
                                    reconRuleInfo.TypeOfRule = CReconInfo.RuleType.ReconGroup;
                                    
                                    int? updatedByUserID = null;
                                    if (dr["UpdatedByUserID"] != DBNull.Value)
                                    {
                                        updatedByUserID = Convert.ToInt32(dr["UpdatedByUserID"]);
                                        CUserCredentials.UserCredentials user = CUserCredentialsHandler.GetUserCredentials(updatedByUserID.Value);
                                        reconRuleInfo.UpdatedByUserName = user.FullName;
                                        if (dr["UpdateDate"] != DBNull.Value)
                                        {
                                            reconRuleInfo.UpdateDate = Convert.ToDateTime(dr["UpdateDate"]);
                                        }
                                    }

                                    // ReconRule
                                    string xmlIn = dr["ReconSettings"].ToString();
                                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
                                    System.IO.TextReader reconReader = new StringReader(xmlIn);
                                    CReconRule.NewDataSet objSettings = (CReconRule.NewDataSet)serializer.Deserialize(reconReader);
                                    // For example, rule 42 gives "42 - <translation> - <name>".
                                    reconRuleInfo.ReconRuleFullName = reconRuleID + " - " + CReconRuleHandler.ReconTypeTranslation(objSettings.ReconGeneral.TransRelationship, objSettings.ReconGeneral.NoDateCheck, objSettings.ReconGeneral.ReconType) + " - " + objSettings.ReconGeneral.Name;
                                }
                                else // Standard Rule
                                {
                                    reconRuleInfo.ReconName = dr["SReconName"].ToString();
                                    reconRuleInfo.TypeOfRule = CReconInfo.RuleType.Standard;
                                    int? sUpdatedByUserID = null;
                                    if (dr["SUpdatedByUserID"] != DBNull.Value)
                                    {
                                        sUpdatedByUserID = Convert.ToInt32(dr["SUpdatedByUserID"]);
                                        CUserCredentials.UserCredentials user = CUserCredentialsHandler.GetUserCredentials(sUpdatedByUserID.Value);
                                        reconRuleInfo.UpdatedByUserName = user.FullName;
                                        if (dr["SUpdateDate"] != DBNull.Value)
                                        {
                                            reconRuleInfo.UpdateDate = Convert.ToDateTime(dr["SUpdateDate"]);
                                        }
                                    }

                                    // ReconRule
                                    string xmlIn = dr["SReconSettings"].ToString();
                                    System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(CReconRule.NewDataSet));
                                    System.IO.TextReader reconReader = new StringReader(xmlIn);
                                    CReconRule.NewDataSet objSettings = (CReconRule.NewDataSet)serializer.Deserialize(reconReader);
                                    // Uses the standard rule ID with the "(S)" marker, for example
                                    // "7 - (S) <translation> - <name>".
                                    reconRuleInfo.ReconRuleFullName = sReconRuleID + " - (S) " + CReconRuleHandler.ReconTypeTranslation(objSettings.ReconGeneral.TransRelationship, objSettings.ReconGeneral.NoDateCheck, objSettings.ReconGeneral.ReconType) + " - " + objSettings.ReconGeneral.Name;
                                }
                            }
                            dr.Close();
                            sql.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept, prefixed with the class and method name.
                throw new Exception("CReconInfoStore.GetReconRuleInfoByReconRuleID: " + ex.Message);
            }

            return reconRuleInfo;
        }
    }
}
