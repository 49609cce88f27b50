/*
 * Holds plain data classes for recon groups and recon rules, nested inside CManageReconRules.
 * ReconGroup carries an entity and group identity with a rules count and a background flag.
 * ReconRule carries a rule's identity, its update stamp and a CReconRule.NewDataSet of settings.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraSplashScreen;
using System;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.ManageReconRules.CManageReconRules;

namespace EvvaFen.BusinessLogic.ManageReconRules
{
    class CManageReconRules
    {

        public class ReconGroup
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public int ReconGroupID { get; set; }
            public string ReconGroupName { get; set; }
            public string ReconGroupNameWithCountNrOfReconRules { get; set; }
            public int RulesCount { get; set; }
            public bool ReconcileInBackground { get; set; }
            public string EntityNameFilterSearch { get; set; }
        }

        /// <summary>
        /// Marked Serializable so runtime serializers accept ReconRule instances; the two
        /// CReconRule.NewDataSet properties are part of that object graph.
        /// </summary>
        [Serializable]
        public class ReconRule
        {
            public int ReconGroupID { get; set; }
            public int ReconRuleID { get; set; }
            public string ReconRuleName { get; set; }
            public Nullable<DateTime> UpdateDate { get; set; }
            public int UpdatedByUserID { get; set; }
            public CReconRule.NewDataSet ReconRuleSettings { get; set; }

            /// <summary>
            /// The S-prefixed properties repeat the rule's ID, name, update date, user and
            /// settings. The scalar ones are nullable, so this second set can be empty while the
            /// first is filled.
            /// </summary>
            public Nullable<int> SReconRuleID { get; set; }
            public string SReconRuleName { get; set; }
            public Nullable<DateTime> SUpdateDate { get; set; }
            public Nullable<int> SUpdatedByUserID { get; set; }
            public CReconRule.NewDataSet SReconRuleSettings { get; set; }
            public string ReconRuleFullName { get; set; }
            public string UpdateByUserName { get; set; }
            public Nullable<DateTime> LastUpdated { get; set; }
            public int ReconOrder { get; set; }

        }

    } //CManageReconRules
}
