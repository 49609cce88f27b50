/*
 * Runs a full reconciliation of an open-transactions table against one rule. The table is
 * converted to ReconRows, passed through each matching strategy in a fixed order, and the
 * reconciliation IDs and explanations are written back into a sorted copy of the table.
 */
using System.Linq;
using System.Data;

namespace Elravik
{
    public class Reconcile
    {
        /// <summary>
        /// This is static shared state, read by PrepareElravikReconTable for the cancel flag.
        /// Concurrent reconciliations would overwrite each other's info.
        /// </summary>
        public static ReconInfo ReconcileInfo; 
        /// <summary>
        /// Adds two columns to the caller's table, so the same table cannot be passed twice,
        /// because DataColumnCollection.Add throws on a duplicate name. After a cancel, the table
        /// comes back with the new columns but no matches.
        /// </summary>
        public DataTable Exceute(DataTable openTrans, ReconRule rule, ReconInfo reconcileInfo)
        {
            openTrans.Columns.Add("ReconciliationInfo", typeof(string));
            openTrans.Columns.Add(new DataColumn("IsDivationTrans", typeof(bool)) { DefaultValue = false });
            ReconcileInfo = reconcileInfo;
            ReconcileInfo.OpenTransactions = openTrans.Rows.Count;

            var result = PrepareElravikReconTable.Execute(openTrans, rule);
            if (ReconcileInfo.CancelReconciliation){
                return openTrans;
            }

            // Each strategy runs on the same list, first with false and then with true, so the
            // order of these calls is part of the result.
            OneToOne.Execute(result, rule, false);
            OneToOne.Execute(result, rule, true);

            OneToMany.Execute(result, rule, false);
            OneToMany.Execute(result, rule, true);

            ManyToOne.Execute(result, rule, false);
            ManyToOne.Execute(result, rule, true);

            ManyToMany.Execute(result, rule, false);
            ManyToMany.Execute(result, rule, true);

            Sum.Execute(result, rule, false);
            Sum.Execute(result, rule, true);

            SumToSum.Execute(result, rule, false);
            SumToSum.Execute(result, rule, true);

            SumWithOutDateCheck.Execute(result, rule, false);
            SumWithOutDateCheck.Execute(result, rule, true);

            // The list and the table are both sorted by TransID so that list position i lines up
            // with table row i; this relies on Execute producing exactly one ReconRow per table
            // row.
            result = result.OrderBy(r => r.TransID).ToList();
            openTrans.DefaultView.Sort = "TransID";
            openTrans = openTrans.DefaultView.ToTable();
            var index = 0;
            foreach (var row in result)
            {
                // Only matched rows are written; when no explanation was stored, the matched text
                // is used instead. The table must already have a ReconID column.
                if (row.ReconID != null)
                {
                    openTrans.Rows[index]["ReconID"] = row.ReconID;
                    if (!string.IsNullOrEmpty(row.ReconciliationInfo))
                    {
                        openTrans.Rows[index]["ReconciliationInfo"] = row.ReconciliationInfo;
                    }
                    else
                    {
                        openTrans.Rows[index]["ReconciliationInfo"] = row.MatchedText;
                    }
                }
                index++;
            }
            openTrans.AcceptChanges();
            // The returned copy lists rows by ReconID descending, and deviation transactions are
            // created only when the rule enables them.
            openTrans.DefaultView.Sort = "ReconID DESC";
            openTrans = openTrans.DefaultView.ToTable();
            if (CommonRuleMethods.IsReconcileDeviationActive(rule))
            {
                openTrans = CreateDeviationTrans.Execute(openTrans, rule);
            }
            return openTrans;
        }
    }
}
