/*
 * Lets the user edit the general settings of a reconciliation rule: its name, the reconciliation
 * type, the transaction relationship, and whether the rule is left out of automatic
 * reconciliation. RefreshRuleSettings copies the rule's ReconGeneral values into the controls
 * while a flag holds off write-back. After that, every control event calls UpdateRule, which
 * writes the controls back into the same rule object and asks the parent FEditReconRule to refresh
 * all its controls. The reconciliation-type combo decides which list feeds the transactions combo:
 * six relationships or four summation modes. Write-back needs both SetParentForm and
 * RefreshRuleSettings to have run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.GUI.Util;

namespace EvvaFen.GUI.EditReconRule
{
    public partial class Generally : UserControl
    {
        /// <summary>
        /// Parent editor, null until SetParentForm is called. While it is null, UpdateRule writes
        /// nothing and the reconciliation handler skips the parent refresh.
        /// </summary>
        private FEditReconRule _fEditReconRule;
        /// <summary>
        /// Rule being edited. UpdateRule changes it in place, so edits land in the object that was
        /// passed to RefreshRuleSettings.
        /// </summary>
        private CReconRule.NewDataSet _rule;
        /// <summary>
        /// True only while RefreshRuleSettings fills the controls, so the change events it raises
        /// do not write half-loaded values back into the rule.
        /// </summary>
        private bool _refreshRule;

        public Generally()
        {
            InitializeComponent();

            // At design time only the designer layout is built; the setup that relies on
            // AppSetting runs only at run time.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            SetupForm();
            SetupLang();
        }

        /// <summary>
        /// The reconciliation combo gets its list before the transactions combo is touched, because
        /// its selection handler is what gives the transactions combo a list. _fEditReconRule is
        /// still null here, so that handler's parent refresh and UpdateRule do nothing.
        /// </summary>
        private void SetupForm()
        {
            toolStripGenerally.Renderer = new MySR();
            toolStripLabelGenerally.Font = AppSetting.fontStandardBold;
            labelName.Font = AppSetting.fontStandard;
            textBoxName.Font = AppSetting.fontStandard;
            labelReconciliationRelationship.Font = AppSetting.fontStandard;
            comboBoxReconciliationRelationship.Font = AppSetting.fontStandard;
            labelTransactionsRelationship.Font = AppSetting.fontStandard;
            comboBoxTransactionsRelationship.Font = AppSetting.fontStandard;
            checkBoxUncheckedInAutomaticReconciliation.Font = AppSetting.fontStandard;

            // The combos show Text and return Value as SelectedValue; Value is the fixed key
            // compared in RefreshRuleSettings and UpdateRule.
            comboBoxTransactionsRelationship.DisplayMember = "Text";
            comboBoxTransactionsRelationship.ValueMember = "Value";

            comboBoxReconciliationRelationship.DisplayMember = "Text";
            comboBoxReconciliationRelationship.ValueMember = "Value";

            comboBoxReconciliationRelationship.DataSource = SetupDataSourceReconciliationTypes();
            comboBoxReconciliationRelationship.SelectedIndex = 0;

            comboBoxTransactionsRelationship.SelectedIndex = 0;
        }

        /// <summary>
        /// The transactions label is not set here; the reconciliation handler sets it, because its
        /// text depends on the chosen type.
        /// </summary>
        private void SetupLang()
        {
            toolStripLabelGenerally.Text = AppSetting.resourceManager.GetString("Generally_toolStripLabelGenerally");
            labelName.Text = AppSetting.resourceManager.GetString("Generally_labelName");
            labelReconciliationRelationship.Text = AppSetting.resourceManager.GetString("Generally_labelReconciliationRelationship");
            checkBoxUncheckedInAutomaticReconciliation.Text = AppSetting.resourceManager.GetString("Generally_checkBoxUncheckedInAutomaticReconciliation");
        }

        public void SetParentForm(FEditReconRule parentForm)
        { _fEditReconRule = parentForm; }

        public void SetTextBoxNameFocus()
        {
            ActiveControl = textBoxName;
            textBoxName.Focus();
        }

        /// <summary>
        /// Loads a rule into the controls. For example, TransRelationship "Sum" with NoDateCheck
        /// false and LedgerBankMandatory true selects WithinSummaries and then
        /// "SumWithDateCheckingBetweenLedgerAndBank".
        /// </summary>
        public void RefreshRuleSettings(CReconRule.NewDataSet rule)
        {
            // Set before any control changes so UpdateRule ignores the events that follow. The
            // reconciliation handler still calls the parent's RefreshAllControls, since only
            // UpdateRule checks this flag.
            _refreshRule = true;

            _rule = rule;

            textBoxName.Text = rule.ReconGeneral.Name;

            // Type 0 clears the box and 1 ticks it; any other value leaves the box as it was.
            if (rule.ReconGeneral.Type == 0)
            {
                checkBoxUncheckedInAutomaticReconciliation.Checked = false;
            }
            else if (rule.ReconGeneral.Type == 1)
            {
                checkBoxUncheckedInAutomaticReconciliation.Checked = true;
            }

            // The reconciliation type is set before the transactions value because its change
            // handler swaps in the list that the later SelectedValue must match. "Sum" always
            // means WithinSummaries, whatever ReconType holds.
            if (!rule.ReconGeneral.ReconType && rule.ReconGeneral.TransRelationship != "Sum")
            {
                comboBoxReconciliationRelationship.SelectedValue = "BetweenLedgerAndBank";
            }
            else if (rule.ReconGeneral.ReconType && rule.ReconGeneral.TransRelationship != "Sum")
            {
                comboBoxReconciliationRelationship.SelectedValue = "BetweenDebitAndCreditWithinAccount";
            }
            else if (rule.ReconGeneral.TransRelationship == "Sum")
            {
                comboBoxReconciliationRelationship.SelectedValue = "WithinSummaries";
            }

            if (rule.ReconGeneral.TransRelationship != "Sum")
            {
                // For the non-sum types the stored string is itself the Value key, e.g.
                // "ManyToOne" selects the many-to-one entry.
                comboBoxTransactionsRelationship.SelectedValue = rule.ReconGeneral.TransRelationship;
            }
            else if (rule.ReconGeneral.TransRelationship == "Sum")
            {
                // The two flags pick one of four summation entries; UpdateRule maps the entries
                // back to the same flag pairs.
                if (rule.ReconGeneral.NoDateCheck && !rule.ReconGeneral.LedgerBankMandatory)
                {
                    comboBoxTransactionsRelationship.SelectedValue = "SumWithoutDateChecking";
                }
                else if (rule.ReconGeneral.NoDateCheck && rule.ReconGeneral.LedgerBankMandatory)
                {
                    comboBoxTransactionsRelationship.SelectedValue = "SumWithoutDateCheckingBetweenLedgerAndBank";
                }
                else if (!rule.ReconGeneral.NoDateCheck && !rule.ReconGeneral.LedgerBankMandatory)
                {
                    comboBoxTransactionsRelationship.SelectedValue = "SumWithDateChecking";
                }
                else if (!rule.ReconGeneral.NoDateCheck && rule.ReconGeneral.LedgerBankMandatory)
                {
                    comboBoxTransactionsRelationship.SelectedValue = "SumWithDateCheckingBetweenLedgerAndBank";
                }
            }

            // Cleared so later user edits are written back again.
            _refreshRule = false;
        }

        /// <summary>
        /// Swaps the transactions list to match the chosen type, makes sure an entry is selected,
        /// then refreshes the parent and writes back.
        /// </summary>
        private void comboBoxReconciliationRelationship_SelectedIndexChanged(object sender, EventArgs e)
        {
                // The index, not the value, is kept. Both non-sum types use the six-entry list, so
                // index 2 stays "OneToOneUnique" when switching between them; coming from the
                // summation list, index 3 would land on "ManyToOne".
                int savedIndex = comboBoxTransactionsRelationship.SelectedIndex;
                string reconciliationComboBoxValue = (string)comboBoxReconciliationRelationship.SelectedValue;

                if (reconciliationComboBoxValue == "BetweenLedgerAndBank")
                {
                    comboBoxTransactionsRelationship.DataSource = SetupDataSourceRelationships();
                    // A saved index of -1 (no selection) or 0 is not reapplied.
                    if (savedIndex > 0)
                    {
                        comboBoxTransactionsRelationship.SelectedIndex = savedIndex;
                    }
                    labelTransactionsRelationship.Text = AppSetting.resourceManager.GetString("Generally_TransRelationship");
                }

                if (reconciliationComboBoxValue == "BetweenDebitAndCreditWithinAccount")
                {
                    comboBoxTransactionsRelationship.DataSource = SetupDataSourceRelationships();
                    if (savedIndex > 0)
                    {
                        comboBoxTransactionsRelationship.SelectedIndex = savedIndex;
                    }
                    labelTransactionsRelationship.Text = AppSetting.resourceManager.GetString("Generally_TransRelationship");
                }

                if (reconciliationComboBoxValue == "WithinSummaries")
                {
                    // The old index is not reapplied for the summation list.
                    comboBoxTransactionsRelationship.DataSource = SetupSumDataSourceRelationships();
                    labelTransactionsRelationship.Text = AppSetting.resourceManager.GetString("Generally_SummationsType");
                }

                // Ensures an entry is selected after any swap, so UpdateRule reads a real Value
                // key.
                if (comboBoxTransactionsRelationship.SelectedIndex < 0)
                {
                    comboBoxTransactionsRelationship.SelectedIndex = 0;
                }

                if (_fEditReconRule != null)
                {
                    _fEditReconRule.RefreshAllControls(_rule);
                }

                // UpdateRule returns at once while _refreshRule is set or there is no parent.
                UpdateRule();
        }

        private void comboBoxTransactionsRelationship_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        /// <summary>
        /// Item bound to the reconciliation combo: Text is the localized caption and Value is the
        /// key the code compares.
        /// </summary>
        private class ReconciliationType
        {
            public string Text { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Returns a new three-entry list; the Value keys are the ones RefreshRuleSettings selects
        /// and UpdateRule reads.
        /// </summary>
        private List<ReconciliationType> SetupDataSourceReconciliationTypes()
        {
            List<ReconciliationType> reconDataSource = new List<ReconciliationType>(new[]
                {
                    new ReconciliationType
                    { Text = AppSetting.resourceManager.GetString("Generally_BetweenLedgerAndBank"), Value = "BetweenLedgerAndBank" },
                    new ReconciliationType
                    { Text = AppSetting.resourceManager.GetString("Generally_BetweenDebitAndCreditWithinAccount"), Value = "BetweenDebitAndCreditWithinAccount" },
                    new ReconciliationType
                    { Text = AppSetting.resourceManager.GetString("Generally_WithinSummaries"), Value = "WithinSummaries" },
                });

            return reconDataSource;
        }

        private class Relationship
        {
            public string Text { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// Six relationships for the two non-sum types; UpdateRule stores the chosen Value
        /// unchanged as TransRelationship.
        /// </summary>
        private List<Relationship> SetupDataSourceRelationships()
        {
            List<Relationship> relDataSource = new List<Relationship>(new[]
                {
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_OneToOne"), Value = "OneToOne" },
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_OneToOneEquallyManyTrans"), Value = "OneToOneUniqueReconWhenAllAmountCorrect"},
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_OneToOneOnlyUniqueAmounts"), Value = "OneToOneUnique"},
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_ManyToOne"), Value = "ManyToOne" },
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_OneToMany"), Value = "OneToMany" },
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_ManyToMany"), Value = "ManyToMany" },
                });

            return relDataSource;
        }

        /// <summary>
        /// Four summation modes. None is stored as such: UpdateRule turns the choice into
        /// TransRelationship "Sum" plus NoDateCheck and LedgerBankMandatory.
        /// </summary>
        private List<Relationship> SetupSumDataSourceRelationships()
        {
            List<Relationship> relDataSource = new List<Relationship>(new[]
                {
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_SumWithoutDateControl"), Value = "SumWithoutDateChecking" },
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_SumWithoutDateControlBetweenLedgerBank"), Value = "SumWithoutDateCheckingBetweenLedgerAndBank"},
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_SumWithDateControl"), Value = "SumWithDateChecking"},
                    new Relationship
                        { Text = AppSetting.resourceManager.GetString("Generally_SumWithDateControlBetweenLedgerBank"), Value = "SumWithDateCheckingBetweenLedgerAndBank" },
                });

            return relDataSource;
        }

        /// <summary>
        /// Writes the controls into _rule. Once a parent is set, _rule is expected to come from
        /// RefreshRuleSettings, since it is read without a null check.
        /// </summary>
        private void UpdateRule()
        {
            if (_fEditReconRule == null || _refreshRule)
            {
                return;
            }

            // A name edit only updates the name and returns without refreshing the parent.
            // Relationship and Type are written only when the name is unchanged, so each call
            // applies one kind of change.
            if (_rule.ReconGeneral.Name != textBoxName.Text)
            {
                _rule.ReconGeneral.Name = textBoxName.Text;
            }
            else
            {
                string reconciliationComboBoxValue = (string)comboBoxReconciliationRelationship.SelectedValue;
                if (reconciliationComboBoxValue == "BetweenLedgerAndBank")
                {
                    // For the non-sum types, NoDateCheck and LedgerBankMandatory keep whatever
                    // values they held.
                    _rule.ReconGeneral.TransRelationship = (string)comboBoxTransactionsRelationship.SelectedValue;
                    _rule.ReconGeneral.ReconType = false;
                }
                else if (reconciliationComboBoxValue == "BetweenDebitAndCreditWithinAccount")
                {
                    _rule.ReconGeneral.TransRelationship = (string)comboBoxTransactionsRelationship.SelectedValue;
                    _rule.ReconGeneral.ReconType = true;
                }
                else if (reconciliationComboBoxValue == "WithinSummaries")
                {
                    // ReconType is left unchanged for summaries, because RefreshRuleSettings
                    // chooses WithinSummaries from "Sum" alone.
                    _rule.ReconGeneral.TransRelationship = "Sum";
                    string transactionsComboBoxValue = (string)comboBoxTransactionsRelationship.SelectedValue;
                    if (transactionsComboBoxValue == "SumWithoutDateChecking")
                    {
                        _rule.ReconGeneral.NoDateCheck = true;
                        _rule.ReconGeneral.LedgerBankMandatory = false;
                    }
                    else if (transactionsComboBoxValue == "SumWithoutDateCheckingBetweenLedgerAndBank")
                    {
                        _rule.ReconGeneral.NoDateCheck = true;
                        _rule.ReconGeneral.LedgerBankMandatory = true;
                    }
                    else if (transactionsComboBoxValue == "SumWithDateChecking")
                    {
                        _rule.ReconGeneral.NoDateCheck = false;
                        _rule.ReconGeneral.LedgerBankMandatory = false;
                    }
                    else if (transactionsComboBoxValue == "SumWithDateCheckingBetweenLedgerAndBank")
                    {
                        _rule.ReconGeneral.NoDateCheck = false;
                        _rule.ReconGeneral.LedgerBankMandatory = true;
                    }
                }

                // Reverse of RefreshRuleSettings: unticked stores 0 and ticked stores 1.
                if (!checkBoxUncheckedInAutomaticReconciliation.Checked)
                {
                    _rule.ReconGeneral.Type = 0;
                }
                else if (checkBoxUncheckedInAutomaticReconciliation.Checked)
                {
                    _rule.ReconGeneral.Type = 1;
                }

                // Lets the parent bring its other controls in line with the updated rule.
                _fEditReconRule.RefreshAllControls(_rule);
            }
        }

        private void checkBoxUncheckedInAutomaticReconciliation_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }
    }
}
