using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.Storage.EditReconRule;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.EditReconRule.CEditReconRule;

namespace EvvaFen.BusinessLogic.EditReconRule
{
    class CEditReconRuleHandler
    {
        /// <summary>
        /// When the load fails, a blank EditInfo is returned with both info objects null and
        /// EditType at its first value, NewReconGroupRule.
        /// </summary>
        public static EditInfo GetEditInfoByReconRuleID(int reconRuleID)
        {
            EditInfo editInfo = new EditInfo();

            try
            {
                CEditReconRuleStore store = new CEditReconRuleStore();
                return store.GetEditInfoByReconRuleID(reconRuleID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEditInfoByReconRuleID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return editInfo;
        }

        public static EditInfo GetEditInfoBySReconRuleID(int sReconRuleID)
        {
            EditInfo editInfo = new EditInfo();

            try
            {
                CEditReconRuleStore store = new CEditReconRuleStore();
                return store.GetEditInfoBySReconRuleID(sReconRuleID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEditInfoBySReconRuleID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return editInfo;
        }

        /// <summary>
        /// A null reconGroupID is passed to the store as is.
        /// </summary>
        public static List<ColumnsSettings> GetColumnsSettings(int? reconGroupID = null)
        {
            List<ColumnsSettings> columnsSettings = new List<ColumnsSettings>();
            try
            {
                CEditReconRuleStore store = new CEditReconRuleStore();
                columnsSettings = store.GetColumnsSettings(reconGroupID);

                // The loop runs backwards so RemoveAt does not shift rows that are still to be
                // checked.
                for (int i = columnsSettings.Count - 1; i >= 0; i--)
                {
                    string columnName = columnsSettings[i].ColumnName;
                    // These columns are taken out of the list that rule editing can pick from.
                    if (columnName == "ReconDate" || columnName == "UserName" || columnName == "Flag" || columnName == "ReconID" || columnName == "RSelect" || columnName == "Amount" || columnName == "Amount2")
                        columnsSettings.RemoveAt(i);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return columnsSettings;
        }
    }
}
