/*
 * A dialog that creates or edits a reconciliation rule, shared with its child controls as one
 * CReconRule.NewDataSet. SetupForm uses EditInfo.EditType to pick the rule: an existing group
 * rule, an existing standard rule, or a new dataset with default settings. It then gives both
 * VerifyTexts panels a group ID or null, registers itself as parent of every child, and calls
 * RefreshAllControls. Children write their edits into the rule and call RefreshAllControls back,
 * which reloads all of them and decides which panels show. OK saves through CReconRuleHandler
 * according to EditType, and Test Rule copies the rule into a DataSet for FTestRule.
 */
using EvvaFen.BusinessLogic.EditReconRule;
using EvvaFen.BusinessLogic.ManageReconRules;
using System;
using System.IO;
using System.Windows.Forms;

namespace EvvaFen.GUI.EditReconRule
{
    public partial class FEditReconRule : Form
    {
        /// <summary>
        /// Chooses the mode of the dialog and holds the group or standard rule record that OK saves
        /// against.
        /// </summary>
        private CEditReconRule.EditInfo _editInfo;
        /// <summary>
        /// The rule being edited; children receive this same object and change it in place.
        /// </summary>
        private CReconRule.NewDataSet _rule;

        public FEditReconRule(CEditReconRule.EditInfo editInfo)
        {
            // _editInfo must be assigned before SetupForm, which reads EditType from it.
            InitializeComponent();
            _editInfo = editInfo;
            SetupForm();
            SetupLang();
        }

        private void SetupForm()
        {
            this.buttonTestRule.Font = AppSetting.fontStandard;
            this.buttonCancel.Font = AppSetting.fontStandard;
            this.buttonOK.Font = AppSetting.fontStandard;

            if (_editInfo.EditType == CEditReconRule.EditType.EditReconGroupRule)
            {
                _rule = _editInfo.ReconGroupRuleInfo.ReconSettings;
                verifyTextsLeft.SetupColumnSettings(_editInfo.ReconGroupRuleInfo.ReconGroupID);
                verifyTextsRight.SetupColumnSettings(_editInfo.ReconGroupRuleInfo.ReconGroupID);
                this.Text = AppSetting.resourceManager.GetString("FEditReconRule_EditReconciliationRule");
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.EditStandardRule)
            {
                _rule = _editInfo.StandardRuleInfo.SReconSettings;
                verifyTextsLeft.SetupColumnSettings(null);
                verifyTextsRight.SetupColumnSettings(null);
                this.Text = AppSetting.resourceManager.GetString("FEditReconRule_EditStandardReconciliationRule");
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.EditReconGroupStandardRule)
            {
                // Edits the standard rule's settings but shows the recon group's columns, so both
                // StandardRuleInfo and ReconGroupRuleInfo must be filled for this mode.
                _rule = _editInfo.StandardRuleInfo.SReconSettings;

                verifyTextsLeft.SetupColumnSettings(_editInfo.ReconGroupRuleInfo.ReconGroupID);
                verifyTextsRight.SetupColumnSettings(_editInfo.ReconGroupRuleInfo.ReconGroupID);
                this.Text = AppSetting.resourceManager.GetString("FEditReconRule_EditStandardReconciliationRule");
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.NewReconGroupRule)
            {
                // _rule must exist before SetupStandardRuleSettings, which writes into its
                // ReconGeneral row.
                _rule = new CReconRule.NewDataSet();
                SetupStandardRuleSettings();
                verifyTextsLeft.SetupColumnSettings(_editInfo.ReconGroupRuleInfo.ReconGroupID);
                verifyTextsRight.SetupColumnSettings(_editInfo.ReconGroupRuleInfo.ReconGroupID);
                this.Text = AppSetting.resourceManager.GetString("FEditReconRule_NewReconciliationRule");
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.NewStandardRule)
            {
                _rule = new CReconRule.NewDataSet();
                SetupStandardRuleSettings();
                verifyTextsLeft.SetupColumnSettings(null);
                verifyTextsRight.SetupColumnSettings(null);
                this.Text = AppSetting.resourceManager.GetString("FEditReconRule_NewStandardReconciliationRule");
            }


            // Parents are registered before the first refresh; Equal at least ignores the events
            // its own refresh raises, so this first load does not feed back.
            generally.SetParentForm(this);
            amountDeviation.SetParentForm(this);
            dateDeviation.SetParentForm(this);
            verifyTextsLeft.SetParentForm(this);
            verifyTextsRight.SetParentForm(this);
            equal.SetParentForm(this);

            RefreshAllControls(_rule);
            generally.SetTextBoxNameFocus();
        }

        private void SetupLang()
        {
            this.buttonTestRule.Text = AppSetting.resourceManager.GetString("FEditReconRule_buttonTestRule");
            this.buttonCancel.Text = AppSetting.resourceManager.GetString("FEditReconRule_buttonCancel");
            this.buttonOK.Text = AppSetting.resourceManager.GetString("FEditReconRule_buttonOK");
        }

        /// <summary>
        /// Defaults for a new rule: one-to-one matching, bundle size fixed at 2 to 2 on both sides,
        /// unique references and case-insensitive text on both sides, and an empty name.
        /// </summary>
        private void SetupStandardRuleSettings()
        {
            _rule.ReconGeneral.TransRelationship = "OneToOne";
            _rule.ReconGeneral.LeftBundleSizeFrom = 2;
            _rule.ReconGeneral.LeftBundleSizeTo =2 ;
            _rule.ReconGeneral.RightBundleSizeFrom =2 ;
            _rule.ReconGeneral.RightBundleSizeTo = 2;
            _rule.ReconGeneral.LeftUniqueRef = true;
            _rule.ReconGeneral.RightUniqueRef = true;
            _rule.ReconGeneral.DateDivAdvanced = false;
            _rule.ReconGeneral.MaxDiv = true;
            _rule.ReconGeneral.LeftIgnoreCase = true;
            _rule.ReconGeneral.RightIgnoreCase = true;
            _rule.ReconGeneral.Name = "";
        }
        /// <summary>
        /// Also used as the callback from child controls after an edit. Visibility is reset to
        /// shown first, each child is loaded, and then the branches pick the VerifyTexts mode. A
        /// relationship other than "Sum" splits on ReconType: false gives bank/ledger and true
        /// gives debit/credit. With "Sum", the mode depends on NoDateCheck and RightCheckRef. For
        /// example, "Sum" with NoDateCheck false and RightCheckRef true reaches the last branch:
        /// both panels use SumWithDateDiv and Equal stays visible.
        /// </summary>
        public void RefreshAllControls(CReconRule.NewDataSet rule)
        {
            _rule = rule;
            dateDeviation.SetVisible(true);
            equal.Visible = true;
            generally.RefreshRuleSettings(_rule);
            amountDeviation.RefreshRuleSettings(_rule);
            dateDeviation.RefreshRuleSettings(_rule);
            equal.RefreshRuleSettings(_rule);
           

            // The children are loaded before the Sum branches below clear RightCheckRef and
            // EqualRef, so those changes reach the children only on the next refresh.
            if (!_rule.ReconGeneral.ReconType && _rule.ReconGeneral.TransRelationship != "Sum")
            {
                verifyTextsLeft.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.LeftBankLedger);
                verifyTextsRight.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.RightBankLedger);

            }
            else if (_rule.ReconGeneral.ReconType && _rule.ReconGeneral.TransRelationship != "Sum")
            {
                verifyTextsLeft.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.LeftDebetCredit);
                verifyTextsRight.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.RightDebetCredit);
            }
            else if (_rule.ReconGeneral.TransRelationship == "Sum" && _rule.ReconGeneral.NoDateCheck)
            {
                // "Sum" without a date check hides the date deviation and Equal controls and
                // forces both reference flags off in the rule.
                _rule.ReconGeneral.RightCheckRef = false;
                verifyTextsLeft.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.LeftSumWithoutDateDiv);
                verifyTextsRight.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.RightSumWithoutDateDiv);
                dateDeviation.SetVisible(false);
                equal.Visible = false;
                _rule.ReconGeneral.EqualRef = false;
            }
            else if (_rule.ReconGeneral.TransRelationship == "Sum" && !_rule.ReconGeneral.NoDateCheck && !_rule.ReconGeneral.RightCheckRef)
            {
                // RightCheckRef is already false on this path. Equal is hidden and EqualRef
                // cleared, while the date deviation stays shown.
                _rule.ReconGeneral.RightCheckRef = false;
                verifyTextsLeft.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.LeftSumWithDateDiv);
                verifyTextsRight.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.RightSumWithDateDiv);
                equal.Visible = false;
                _rule.ReconGeneral.EqualRef = false;
            }
            else if (_rule.ReconGeneral.TransRelationship == "Sum" && !_rule.ReconGeneral.NoDateCheck && _rule.ReconGeneral.RightCheckRef)
            {
                verifyTextsLeft.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.LeftSumWithDateDiv);
                verifyTextsRight.RefreshRuleSettings(_rule, CEditReconRule.VerifyTextsType.RightSumWithDateDiv);
            }

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (_editInfo.EditType == CEditReconRule.EditType.NewReconGroupRule)
            {
                // The explicit cast needs ReconGroupRuleInfo.ReconGroupID to have a value.
                CReconRuleHandler.AddReconRule(_rule, (int)_editInfo.ReconGroupRuleInfo.ReconGroupID);
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.EditReconGroupRule)
            {
                // Receives the whole EditInfo rather than _rule; in this mode _rule began as
                // ReconGroupRuleInfo.ReconSettings.
                CReconRuleHandler.UpdateReconRule(_editInfo);
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.NewStandardRule)
            {
                CReconRuleHandler.AddStandardReconRule(_rule, (int)_editInfo.StandardRuleInfo.SReconRuleGroupID);
            }
            else if (_editInfo.EditType == CEditReconRule.EditType.EditStandardRule ||
                _editInfo.EditType == CEditReconRule.EditType.EditReconGroupStandardRule)
            {
                if (_editInfo.EditType == CEditReconRule.EditType.EditReconGroupStandardRule)
                {
                    // Editing a standard rule reached from a recon group needs confirmation;
                    // answering No returns without saving and leaves the dialog open.
                    if (MessageBox.Show(AppSetting.resourceManager.GetString("FEditReconRule_WarningSaveReconGroupStandardRule"), "",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                        return;
                }
                // The rule's current Name is passed separately so the stored name follows the
                // edited one.
                CReconRuleHandler.UpdateReconRuleStandard(_rule, (int)_editInfo.StandardRuleInfo.SReconRuleID, _rule.ReconGeneral.Name);
            }
            // Every path that saved closes the dialog. Only the declined prompt above keeps it
            // open.
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonTestRule_Click(object sender, EventArgs e)
        {
            // Builds an empty DataSet with the rule schema, then loads the rule into it by
            // serialising _rule to XML and reading it back.
            System.Data.DataSet ds = CReconRuleHandler.SetupDataSetReconRule();
            StringReader sr = new StringReader(CReconRuleHandler.ConvertReconRuleToXML(_rule));
            ds.ReadXml(sr);
            // Standard rules belong to no recon group, so FTestRule receives -1 in place of a
            // group ID. Other modes pass ReconGroupID.Value, which must be set.
            if(_editInfo.EditType == CEditReconRule.EditType.EditStandardRule 
                || _editInfo.EditType == CEditReconRule.EditType.NewStandardRule)
            {
                TestReconRule.FTestRule fTestRule = new TestReconRule.FTestRule(-1, ds);
                fTestRule.ShowDialog(this);
            }
            else
            {
                TestReconRule.FTestRule fTestRule = new TestReconRule.FTestRule(_editInfo.ReconGroupRuleInfo.ReconGroupID.Value, ds);
                fTestRule.ShowDialog(this);
            }
        }
    }
}
