/*
 * Plain data row for a grid, holding an account's entity, recon group, type, current and
 * after-undo balances, and a sum.
 */
using EvvaFen.BusinessLogic;

namespace EvvaFen.GUI.UndoUpdate
{
    class InfoGridItem
    {
        public string Entity { get; set; }
        public string ReconGroup { get; set; }
        public int AccountID { get; set; }
        public string AccountName { get; set; }
        public decimal CurrentBalance { get; set; }
        public decimal Sum { get; set; }
        public decimal BalanceAfterUndo { get; set; }
        public int AccountType { get; set; }
    }
}
