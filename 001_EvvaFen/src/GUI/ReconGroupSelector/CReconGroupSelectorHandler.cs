/*
 * Builds the entity and reconciliation group list for the selector. Rows loaded by
 * CReconGroupSelectorStore are grouped by entity, and a header row carrying only EntityName and
 * EntityID is inserted before each entity's group rows. Rows the user may not see are then
 * removed, and a last pass drops entities left with only a header. Every pass walks the table
 * bottom-up and relies on each entity's rows being contiguous, with the header first.
 */
using System;
using System.Windows.Forms;
using System.Data;
using EvvaFen.Storage.ReconGroupSelector;

namespace EvvaFen.GUI.ReconGroupSelector
{
    class CReconGroupSelectorHandler
    {

        #region Sql commands

        /// <summary>
        /// On an exception the message is shown in a box, and whatever table exists by then is
        /// still filtered and returned; an empty load returns early without the rights pass.
        /// </summary>
        public static DataTable LoadEntitiesReconGroupsAndSumOpenTrans(bool enableCountOpenTrans)
        {
            DataTable entitieslist = new DataTable();

            #region Db handling

            try
            {
                entitieslist = new CReconGroupSelectorStore().LoadEntitiesReconGroupsAndSumOpenTrans(enableCountOpenTrans);
                if (entitieslist.Rows.Count == 0)
                    return entitieslist;

                //Insert Entities
                DataRow newRow;

                // Walks upward, tracking the entity of the block just passed; inserting at k + 1
                // only shifts rows below k, so row k stays valid. Example: E1 G1, E1 G2, E2 G3
                // becomes E1 header, E1 G1, E1 G2, E2 header, E2 G3.
                int k = entitieslist.Rows.Count - 1;
                string lastInsertedEntityName = entitieslist.Rows[k]["EntityName"].ToString();
                int lastInsertedEntityID = Convert.ToInt32(entitieslist.Rows[k]["EntityID"]);
                int numReconGroups = 0; //Count number of recon groups for the retrieved entity

                for (; k >= 0; k--)
                {
                    //If Entity already inserted skip, if not Entity with no Recon groups
                    if (lastInsertedEntityID != Convert.ToInt32(entitieslist.Rows[k]["EntityID"]))
                    {
                        // A null ReconGroupID at the top of the block means the entity already has
                        // a row without a group, which acts as its header, so none is inserted.
                        if (entitieslist.Rows[k + 1]["ReconGroupID"] != DBNull.Value)
                        {
                            numReconGroups++;
                            newRow = entitieslist.NewRow();
                            newRow["EntityName"] = lastInsertedEntityName;
                            newRow["EntityID"] = lastInsertedEntityID;
                            entitieslist.Rows.InsertAt(newRow, k + 1);
                        }

                        lastInsertedEntityName = entitieslist.Rows[k]["EntityName"].ToString();
                        lastInsertedEntityID = Convert.ToInt32(entitieslist.Rows[k]["EntityID"]);
                    }
                }

                //Handle the first Entity in the display
                if (entitieslist.Rows[k + 1]["ReconGroupID"] != DBNull.Value)
                {
                    numReconGroups++;
                    newRow = entitieslist.NewRow();
                    newRow["EntityName"] = lastInsertedEntityName;
                    newRow["EntityID"] = lastInsertedEntityID;
                    // After the loop k is -1, so row 0 tops the first entity's block and its
                    // header goes at index 0.
                    entitieslist.Rows.InsertAt(newRow, 0);
                }

                entitieslist.Columns["EntityName"].ReadOnly = true;
                entitieslist.Columns["Rows"].ReadOnly = true;
            }
            catch (Exception ex)
            {
                {
                    MessageBox.Show(ex.Message, "Error LoadEntitiesReconGroupsAndSumOpenTrans", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion
            SetupEntityOrReconGroupsRights(entitieslist);

            return entitieslist;
        }

        /// <summary>
        /// Non-EntityAdmin profiles lose group rows outside ReconGroupsPermission, while headers
        /// survive because they have no ReconGroupID; EntityAdmin profiles lose every row of
        /// entities outside EntitiesPermission.
        /// </summary>
        private static void SetupEntityOrReconGroupsRights(DataTable dt)
        {
            if (AppSetting.userCredentials.PermissionToAllEntities)
                return;

            if (AppSetting.userCredentials.ProfileType != BusinessLogic.UserCredentials.CUserCredentials.Profile.EntityAdmin)
            {
                //Remove all ReconGroups that user do not have rights to
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow dr = dt.Rows[i];
                    if (dr["ReconGroupID"] != DBNull.Value)
                    {
                        int ReconGroupID = Convert.ToInt32(dr["ReconGroupID"]);
                        if (!AppSetting.userCredentials.ReconGroupsPermission.Contains(ReconGroupID))
                            dr.Delete();
                    }
                }
            }
            else
            {
                //Remove all Entities that user do not have rights to
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow dr = dt.Rows[i];
                    if (dr["EntityID"] != DBNull.Value)
                    {
                        int EntityID = Convert.ToInt32(dr["EntityID"]);
                        if (!AppSetting.userCredentials.EntitiesPermission.Contains(EntityID))
                            dr.Delete();
                    }
                }
            }
            // Delete only marks rows until AcceptChanges removes them, and RemoveEmptyEntities
            // reads EntityID, which throws on a deleted row.
            dt.AcceptChanges();

            //Remove all Entities that have no ReconGroups after remove of not permitted ones
            RemoveEmptyEntities(dt);
        }

        /// <summary>
        /// A one-row block is only a header and is removed. Example: E1 header, E1 G1, E2 header
        /// counts 1 for E2 (removed) and 2 for E1 (kept); the check after the loop covers the top
        /// block.
        /// </summary>
        private static void RemoveEmptyEntities(DataTable dt)
        {
            if (dt.Rows.Count == 0)
                return;

            int i = dt.Rows.Count - 1;
            int numReconGroups = 0; //Number of Recon groups for the current Entity

            int lastEntityID = Convert.ToInt32(dt.Rows[dt.Rows.Count-1]["EntityID"]);
            for (; i >= 0; i--)
            {
                if (lastEntityID != Convert.ToInt32(dt.Rows[i]["EntityID"]))
                {
                    //If Entity has no Recon Groups
                    if (numReconGroups == 1)
                    {
                        dt.Rows[i + 1].Delete();
                        dt.AcceptChanges();
                    }
                    numReconGroups = 0;
                    lastEntityID = Convert.ToInt32(dt.Rows[i]["EntityID"]);
                }

                numReconGroups++;
            }
            if (numReconGroups == 1)
            {
                dt.Rows[i + 1].Delete();
                dt.AcceptChanges();
            }
        }
        #endregion
    }
}
