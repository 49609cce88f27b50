/*
 * Plain data shapes for the standard recon rule screens: template groups, template rules, an
 * entity-to-recon-group tree with check states, and share pairs. StandardReconRule holds its
 * settings as the XML-mapped CReconRule.NewDataSet. Its full name, editor name and last-updated
 * fields are not loaded from storage. CManageStandardReconRulesHandler.GetStandardReconRules fills
 * them in.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvvaFen.BusinessLogic.ManageReconRules
{
    class CManageStandardReconRules
    {
        public class ReconRulesStandardGroup
        {
            public int SReconRuleGroupID { get; set; }
            public string SReconRuleGroupName { get; set; }
            public string SReconRuleGroupDescription { get; set; }
            public string SGroupName { get; set; }
        }

        /// <summary>
        /// SReconSettings must not be null, because the handler reads SReconSettings.ReconGeneral
        /// to build SReconRuleFullName.
        /// </summary>
        [Serializable()]
        public class StandardReconRule
        {
            public int SReconRuleGroupID { get; set; }
            public int? SReconRuleID { get; set; }
            public string SReconName { get; set; }
            public DateTime? SUpdateDate { get; set; }
            public int? SUpdatedByUserID { get; set; }
            public CReconRule.NewDataSet SReconSettings { get; set; }
            public string SReconRuleFullName { get; set; }
            public string SUpdateByUserName { get; set; }
            public DateTime? SLastUpdated { get; set; }
            public int SReconOrder { get; set; }
        }

        public class Entity
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public string Name { get; set; }
            public List<CManageStandardReconRules.ReconGroup> ReconGroups { get; set; }
            /// <summary>
            /// IsChecked is nullable, so it can hold a third state besides true and false.
            /// </summary>
            public bool? IsChecked { get; set; }
            public string ReconGroupName { get; set; }
            /// <summary>
            /// The default is -1, so an Entity created without a group ID gets -1 rather than 0.
            /// </summary>
            public int ReconGroupID { get; set; } = -1;
        }


        public class ReconGroup
        {
            public string EntityName { get; set; }
            public string Name { get; set; }
            public int ReconGroupID { get; set; }
            public bool? IsChecked { get; set; }
            public string ReconGroupName { get; set; }
        }

        /// <summary>
        /// Each instance pairs one standard rule ID with one recon group ID.
        /// GetStandardReconRulesSharedInfo returns a list of these pairs.
        /// </summary>
        public class StandardReconRuleSharedInfo
        {
            public int SReconRuleID { get; set; }
            public int ReconGroupID { get; set; }

        }

        /// <summary>
        /// CheckedShare and UncheckedShare have the same fields. They are passed to UpdateSharedTo
        /// as separate lists, so the type itself marks which list a pair belongs to.
        /// </summary>
        public class CheckedShare
        {
            public int ReconGroupID { get; set; }
            public int SReconRuleID{ get; set; }
        }

        public class UncheckedShare
        {
            public int ReconGroupID { get; set; }
            public int SReconRuleID { get; set; }
        }
}
}
