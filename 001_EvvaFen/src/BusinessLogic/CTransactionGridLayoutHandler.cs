/*
 * Passes transaction-grid layout saves, loads, deletes and renames to a
 * CTransactionGridLayoutStore, with a little decision logic of its own. A layout is either local
 * to one recon group or global, and SaveGridLayout also links a global layout to the recon group
 * that saves it. LoadReconGroupGridLayout turns a user's stored layout choice for a recon group, a
 * nullable ID, back into a layout. The single shared instance also keeps an in-memory map of
 * column positions, filled by StoreColumnOrder and read back sorted by GetColumnOrders.
 */
using EvvaFen.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvvaFen.BusinessLogic
{
    internal class CTransactionGridLayoutHandler
    {
        /// <summary>
        /// Created once when the type is first used, and the constructor is private, so the store
        /// and columnOrder below are shared by every caller.
        /// </summary>
        private static readonly CTransactionGridLayoutHandler _instance = new CTransactionGridLayoutHandler();

        private CTransactionGridLayoutStore store;

        public static CTransactionGridLayoutHandler Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Maps field name to position. Nothing in this class removes entries, so they stay for the
        /// life of the process.
        /// </summary>
        private Dictionary<string, int> columnOrder = new Dictionary<string, int>();

        private CTransactionGridLayoutHandler()
        {
            store = new CTransactionGridLayoutStore();
        }

        /// <summary>
        /// There are four paths. An existing global layout is updated, then linked to reconGroupId
        /// only if IsGlobalLayoutInReconGroup returns 0, and the new link ID goes into layout.ID.
        /// An existing local layout is only updated. A new global layout is inserted and then
        /// linked, and the method returns the link ID, not the inserted global ID. A new local
        /// layout is inserted under reconGroupId. Existing layouts return layout.ID as it stands
        /// after these steps.
        /// </summary>
        public int SaveGridLayout(int reconGroupId, CTransactionGridLayout layout, bool isNew)
        {
            if (isNew == false)
            {
                if (layout.IsGlobal)
                {
                    store.UpdateGlobalTrasactionGridLayout(layout);
                    if (IsGlobalLayoutInReconGroup(reconGroupId, layout.GlobalID) == 0)
                    {
                        layout.ID = store.AddGlobalLayoutToRecongroup(reconGroupId, layout.GlobalID);
                    }

                    return Convert.ToInt32(layout.ID);
                }
                else
                {
                    store.UpdateTrasactionGridLayout(layout);
                    return Convert.ToInt32(layout.ID);
                }
            }
            else
            {
                if (layout.IsGlobal)
                {
                    int gridLayoutID = store.InsertGlobalTransaciontGridLayout(layout);
                    return store.AddGlobalLayoutToRecongroup(reconGroupId, gridLayoutID);
                }
                else
                {
                    return store.InsertTransacionGridLayout(reconGroupId, layout);
                }
            }
        }

        public int AddGlobalLayoutToRecongroup(int reconGroupId, int sGridLayoutID)
        {
            return store.AddGlobalLayoutToRecongroup(reconGroupId, sGridLayoutID);
        }

        public CTransactionGridLayout LoadGridLayoutXML(int gridLayoutID)
        {
            return store.LoadGridLayoutXML(gridLayoutID);
        }

        public CTransactionGridLayout LoadGlobalGridLayoutXML(int gridLayoutID)
        {
            return store.LoadGlobalGridLayoutXML(gridLayoutID);
        }

        public List<CTransactionGridLayoutInfo> LoadGridLayoutsList(int reconGroupId)
        {
            return store.LoadGridLayoutsList(reconGroupId);
        }

        public List<CTransactionGridLayoutInfo> LoadGlobalGridLayoutList()
        {
            return store.LoadGlobalGridLayoutList();
        }

        public bool DoesNameExist(int reconGroupId, string name)
        {
            return store.DoesNameExist(reconGroupId, name);
        }

        public int IsGlobalLayoutInReconGroup(int reconGroupId, int sGridLayoutId)
        {
            return store.IsGlobalLayoutInReconGroup(reconGroupId, sGridLayoutId);
        }

        public void DeleteLayout(int gridLayoutId)
        {
            store.DeleteLayout(gridLayoutId);
        }

        public void DeleteGlobalLayout(int sGridLayoutId)
        {
            store.DeleteGlobalLayout(sGridLayoutId);
        }

        public void RenameLayout(CTransactionGridLayoutInfo layoutInfo)
        {
            store.RenameLayout(layoutInfo.ID, layoutInfo.Name, layoutInfo.IsGlobal);
        }

        public void StoreReconGroupGridLayout(int userID, int reconGroupID, int? gridLayoutID)
        {
            store.StoreReconGroupGridLayout(userID, reconGroupID, gridLayoutID);
        }

        /// <summary>
        /// Returns null when the user has no stored choice for the group. Otherwise the ID is
        /// loaded through LoadGridLayoutXML, the local-layout loader, not LoadGlobalGridLayoutXML.
        /// </summary>
        public CTransactionGridLayout LoadReconGroupGridLayout(int userID, int reconGroupID)
        {
            int? gridLayoutID = store.LoadReconGroupGridLayout(userID, reconGroupID);
            if (gridLayoutID == null)
            {
                return null;
            }
            else
            {
                return LoadGridLayoutXML((int)gridLayoutID);
            }            
        }

        public void StoreUserLayout(int userID, string XML)
        {
            store.StoreUserLayout(userID, XML);
        }

        public string LoadUserLayout(int userID)
        {
            return store.LoadUserLayout(userID);
        }

        /// <summary>
        /// Storing the same field name again overwrites its position, and names are compared
        /// case-sensitively.
        /// </summary>
        public void StoreColumnOrder(string fieldName, int order)
        {
            columnOrder[fieldName] = order;
        }

        /// <summary>
        /// Returns a new list sorted ascending by position, e.g. {Amount:2, Date:0, Text:1} gives
        /// Date, Text, Amount. List.Sort is not stable, so fields sharing a position may come out
        /// in any order.
        /// </summary>
        public List<KeyValuePair<string, int>> GetColumnOrders()
        {
            List<KeyValuePair<string, int>> columnOrderList = columnOrder.ToList();
            columnOrderList.Sort(delegate (KeyValuePair<string, int> a, KeyValuePair<string, int> b)
            {
                return a.Value.CompareTo(b.Value);
            });
            return columnOrderList;
        }
    }

    /// <summary>
    /// List entry for one layout; RenameLayout passes its ID, Name and IsGlobal to the store.
    /// </summary>
    public class CTransactionGridLayoutInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsGlobal { get; set; }
        public int GlobalID { get; set; }
    }
}
