using System;
using System.Collections.Generic;

namespace EvvaFen.BusinessLogic
{
    /// <summary>
    /// Remembers, per recon group, the checked transactions and the focused transaction (and that
    /// of the split view) of the open-transactions tab, so that they come back when the group's
    /// transactions are loaded again.
    /// </summary>
    internal class COpenTransHandler
    {
        private static readonly COpenTransHandler _instance = new COpenTransHandler();
        private readonly Dictionary<int, HashSet<long>> checkedTransactions = new Dictionary<int, HashSet<long>>();
        private readonly Dictionary<int, Tuple<long, long>> selectedTransactions = new Dictionary<int, Tuple<long, long>>();

        public static COpenTransHandler Instance
        {
            get { return _instance; }
        }

        public void StoreCheckedTransactions(int reconGroupID, HashSet<long> transactions)
        {
            checkedTransactions[reconGroupID] = new HashSet<long>(transactions);
        }

        /// <summary>Null when nothing was stored for the group.</summary>
        public HashSet<long> ReadCheckedTransactions(int reconGroupID)
        {
            HashSet<long> transactions;
            return checkedTransactions.TryGetValue(reconGroupID, out transactions) ? new HashSet<long>(transactions) : null;
        }

        public void StoreSelectedTransaction(int reconGroupID, long transactionID, long transactionID2)
        {
            selectedTransactions[reconGroupID] = Tuple.Create(transactionID, transactionID2);
        }

        /// <summary>(0, 0) when nothing was stored for the group: FOpenTrans takes 0 as no transaction.</summary>
        public Tuple<long, long> ReadSelectedTransaction(int reconGroupID)
        {
            Tuple<long, long> selected;
            return selectedTransactions.TryGetValue(reconGroupID, out selected) ? selected : Tuple.Create(0L, 0L);
        }
    }
}
