/*
 * Two plain records for account export: the export target set for a recon group, and one account
 * row with its recon group and account IDs.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using static EvvaFen.BusinessLogic.ManageReconRules.CReconRule;

namespace EvvaFen.BusinessLogic.ExportToAccount
{
    class CExportToAccount
    {
        public class CExportToAccountSettings
        {
            public int  ReconGroupID { get; set; }
            public int ExportEntityID { get; set; }
            public int ExportReconGroupID { get; set; }
            public int ExportToAccountID { get; set; }
            public string ExportAccount{ get; set; }
        }

        public class CExportToAccountList
        {
            public int ReconGroupID { get; set; }
            public int AccountID { get; set; }
            public string Account { get; set; }
        }
    }
}
