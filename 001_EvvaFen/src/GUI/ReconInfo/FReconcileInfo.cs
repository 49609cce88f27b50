/*
 * Shows a read-only description of the reconciliation rule behind a reconciliation ID or a rule
 * ID, and lets permitted users open the rule editor. The constructor builds the controls, applies
 * fonts and localized texts, then loads the rule through CReconInfoHandler and writes it into the
 * rich text box as bold labels followed by plain values. The edit button's visibility comes first
 * from the profile permission and can then be hidden or disabled by what was loaded, and the click
 * handler reuses the rule ID kept from loading.
 */
using System;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.ReconInfo;
using EvvaFen.GUI.EditReconRule;
using System.Text;

namespace EvvaFen.GUI.ReconInfo
{
    public partial class FReconcileInfo : Form
    {
        private long? _reconID;
        private int? _reconRuleID;
        private CReconInfo.ReconRuleInfo _reconRuleInfo;

        /// <summary>
        /// SetupForm must run before GetReconRuleInfo, which may hide or disable the edit button
        /// after its visibility is set.
        /// </summary>
        public FReconcileInfo(long? reconID, int? reconRuleID)
        {
            InitializeComponent();
            _reconID = reconID;
            _reconRuleID = reconRuleID;
            SetupForm();
            SetupLang();
            GetReconRuleInfo();
        }

        private void SetupLang()
        {
            buttonClose.Text = AppSetting.resourceManager.GetString("FReconcileInfo_buttonClose");
            buttonEditRule.Text = AppSetting.resourceManager.GetString("FReconcileInfo_buttonEditRule");
        }

        private void SetupForm()
        {
            this.Text = AppSetting.resourceManager.GetString("FReconcileInfo_Text");
            buttonClose.Font = AppSetting.fontStandard;
            buttonEditRule.Font = AppSetting.fontStandard;
            richTextBoxRuleInfo.ReadOnly = true;

            buttonEditRule.Visible = AppSetting.userCredentials.ProfilePermission.HandleReconRules;
        }

        private void GetReconRuleInfo()
        {
            CReconInfo.ReconRuleInfo ruleInfo = new CReconInfo.ReconRuleInfo();
            // The reconciliation ID takes precedence; without it, reconRuleID must have a value or
            // .Value throws InvalidOperationException.
            if (!_reconID.HasValue)
            {
                ruleInfo = CReconInfoHandler.GetReconRuleInfoByReconRuleID(_reconRuleID.Value);
            } else {
                ruleInfo = CReconInfoHandler.GetReconRuleInfoByReconID(_reconID.Value);
            }
            // A non-null SReconRuleID hides editing from users without access to all entities.
            if (ruleInfo.SReconRuleID != null && !AppSetting.userCredentials.PermissionToAllEntities)
            {
                buttonEditRule.Visible = false;
            }

            // A null ReconRuleID shows the RuleDeleted text in italics and leaves _reconRuleInfo
            // unset; the disabled button keeps the click handler from reading it.
            if (ruleInfo.ReconRuleID == null)
            {
                this.richTextBoxRuleInfo.SelectionFont = AppSetting.fontStandardItalic;
                richTextBoxRuleInfo.AppendText(AppSetting.resourceManager.GetString("FReconcileInfo_RuleDeleted"));
                buttonEditRule.Enabled = false;
                return;
            }

            _reconRuleInfo = ruleInfo;
            richTextBoxRuleInfo.DeselectAll();
            // Each SelectionFont set before AppendText applies to the text appended next.
            richTextBoxRuleInfo.SelectionFont = AppSetting.fontStandardBold;
            richTextBoxRuleInfo.AppendText(AppSetting.resourceManager.GetString("FReconcileInfo_ReconciliationRule") + ": ");
            richTextBoxRuleInfo.SelectionFont = AppSetting.fontStandard;
            richTextBoxRuleInfo.AppendText(ruleInfo.ReconRuleFullName + Environment.NewLine + Environment.NewLine);
            richTextBoxRuleInfo.SelectionFont = AppSetting.fontStandardBold;

            if (ruleInfo.UpdateDate != null)
            {
                richTextBoxRuleInfo.AppendText(AppSetting.resourceManager.GetString("FReconcileInfo_LastUpdatedBy") + ": ");
                richTextBoxRuleInfo.SelectionFont = AppSetting.fontStandard;
                richTextBoxRuleInfo.AppendText(ruleInfo.UpdatedByUserName);
                richTextBoxRuleInfo.AppendText(", " );
                richTextBoxRuleInfo.AppendText(ruleInfo.UpdateDate.Value.ToShortDateString() + Environment.NewLine);
            }
        }

        #region Events

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonEditRule_Click(object sender, EventArgs e)
        {
            FEditReconRule frmEditReconRule = new FEditReconRule(
                BusinessLogic.EditReconRule.CEditReconRuleHandler.GetEditInfoByReconRuleID(_reconRuleInfo.ReconRuleID.Value));
            frmEditReconRule.ShowDialog(this);
        }

        #endregion
    }
}
