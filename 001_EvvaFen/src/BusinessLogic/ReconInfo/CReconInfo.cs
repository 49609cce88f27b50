/*
 * Defines the recon rule summary returned by the storage layer and an enum that separates group
 * rules from standard rules.
 */
namespace EvvaFen.BusinessLogic.ReconInfo
{
    class CReconInfo
    {
        /// <summary>
        /// Explicit values 0 and 1 fix the integer each member converts to and from.
        /// </summary>
        public enum RuleType
        {
            ReconGroup = 0,
            Standard = 1,
        }

        public class ReconRuleInfo
        {
            public int? ReconRuleID { get; set; }
            public string ReconName { get; set; }
            public System.DateTime? UpdateDate { get; set; }
            public RuleType TypeOfRule { get; set; }
            public string ReconRuleFullName { get; set; }
            public string UpdatedByUserName { get; set; }
            public int? SReconRuleID { get; set; }
        }
    }
}
