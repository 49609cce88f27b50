/*
 * Edits the amount-deviation part of a reconciliation rule: the ReconGeneral fields AmountDivType,
 * MaxN, MaxP and KeepInfoFromNewset. RefreshRuleSettings copies a rule into the controls while
 * _refreshRule is set, so the change events it raises do not write back. After that, each user
 * change goes through UpdateRule, which writes the controls into the same rule object and passes
 * it to the parent form's RefreshAllControls. SetParentForm has to be called first, because
 * UpdateRule does nothing without a parent. The three Setup methods reshape the two numeric boxes
 * for each reconcile type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen.GUI.EditReconRule
{
    public partial class AmountDeviation : UserControl
    {
        /// <summary>
        /// Parent editor; while it is null, UpdateRule neither changes the rule nor notifies
        /// anyone.
        /// </summary>
        FEditReconRule _fEditReconRule;
        /// <summary>
        /// Rule held by reference; UpdateRule and the Max% branch of RefreshRuleSettings change it
        /// in place.
        /// </summary>
        BusinessLogic.ManageReconRules.CReconRule.NewDataSet _rule;
        /// <summary>
        /// True only while RefreshRuleSettings runs, so the control events it triggers skip
        /// UpdateRule.
        /// </summary>
        bool _refreshRule;

        public AmountDeviation()
        {
            InitializeComponent();
            // In the designer the setup below is skipped, because it reads runtime fonts, colors
            // and resource strings from AppSetting.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            SetupForm();
            SetupLang();
        }

        void SetupForm()
        {
            toolStripAmountDeviation.Renderer = new GUI.Util.MySR();
            toolStripLabelAmountDeviation.Font = AppSetting.fontStandardBold;
            checkBoxActivate.Font = AppSetting.fontStandard;
            CAppFunctions.TakeTypedValueOnLeave(numericUpDownLeft, numericUpDownRight);
            labelDeviationType.Font = AppSetting.fontStandard;
            comboBoxReconcileType.Font = AppSetting.fontStandard;
            labelLeft.Font = AppSetting.fontStandard;
            numericUpDownLeft.Font = AppSetting.fontStandard;
            labelRight.Font = AppSetting.fontStandard;
            numericUpDownRight.Font = AppSetting.fontStandard;
            checkBoxKeepInfoFromNewset.Font = AppSetting.fontStandard;

            numericUpDownLeft.ForeColor = AppSetting.colorNegativeNumerics;
            numericUpDownRight.ForeColor = AppSetting.colorPositiveNumerics;

            // These member names must match the properties of ReconcileType, so that SelectedValue
            // yields the codes Max, MaxPN or Max% that the rest of the class compares against.
            comboBoxReconcileType.DisplayMember = "Text";
            comboBoxReconcileType.ValueMember = "Value";
            comboBoxReconcileType.DataSource = SetupDataSourceReconcileTypes();

            // Everything except the Activate box starts hidden until a loaded rule or the user
            // activates it.
            EnableDeviationSettings(false);
        }

        void SetupLang()
        {
            toolStripLabelAmountDeviation.Text = AppSetting.resourceManager.GetString("AmountDeviation_toolStripLabelAmountDeviation");
            checkBoxActivate.Text = AppSetting.resourceManager.GetString("AmountDeviation_checkBoxActivate");
            labelDeviationType.Text = AppSetting.resourceManager.GetString("AmountDeviation_labelDeviationType");
            checkBoxKeepInfoFromNewset.Text = AppSetting.resourceManager.GetString("AmountDeviation_checkBoxKeepInfoFromNewset");
        }

        public void SetParentForm(FEditReconRule parentForm)
        {
            _fEditReconRule = parentForm;
        }

        /// <summary>
        /// Activation is not stored as a flag of its own: a rule counts as active only when MaxN or
        /// MaxP is nonzero, which is why UpdateRule zeroes both on deactivate. If both are zero,
        /// the controls are left as they were.
        /// </summary>
        public void RefreshRuleSettings(BusinessLogic.ManageReconRules.CReconRule.NewDataSet rule)
        {
            _refreshRule = true;
            _rule = rule;
            if (_rule.ReconGeneral.MaxN != 0 || _rule.ReconGeneral.MaxP != 0)
            {
                // When this changes the box, its handler runs EnableDeviationSettings, which
                // selects Max first. Selecting the stored type on the next line may reconfigure
                // the boxes again, and the explicit Setup call below does so once more before the
                // values are set.
                checkBoxActivate.Checked = true;
                comboBoxReconcileType.SelectedValue = _rule.ReconGeneral.AmountDivType;
                checkBoxKeepInfoFromNewset.Checked = _rule.ReconGeneral.KeepInfoFromNewset;
                if (_rule.ReconGeneral.AmountDivType == "Max")
                {
                    SetupDeviationMax();
                    // In Max mode the single limit is stored in MaxP but shown in the left box.
                    numericUpDownLeft.Value = _rule.ReconGeneral.MaxP;
                }
                else if (_rule.ReconGeneral.AmountDivType == "MaxPN")
                {
                    SetupDeviationMaxPN();
                    decimal val0 = 0;
                    // A MaxN above the left box's maximum, or a MaxP below the right box's
                    // minimum, is replaced by zero, since the Value setter rejects values outside
                    // the range.
                    if (_rule.ReconGeneral.MaxN <= numericUpDownLeft.Maximum)
                        val0 = _rule.ReconGeneral.MaxN;
                    decimal val1 = 0;
                    if (_rule.ReconGeneral.MaxP >= numericUpDownRight.Minimum)
                        val1 = _rule.ReconGeneral.MaxP;

                    // Order matters, because the ValueChanged handlers keep left <= right in this
                    // mode. For MaxN 3 and MaxP 2: setting left to 3 while right is 0 pushes right
                    // up to 3, then setting right to 2 pulls left down to 2, so both end at 2.
                    numericUpDownLeft.Value = val0;
                    numericUpDownRight.Value = val1;
                }
                else if (_rule.ReconGeneral.AmountDivType == "Max%")
                {
                    SetupDeviationMaxPercent();
                    numericUpDownLeft.Value = _rule.ReconGeneral.MaxN;
                    // A negative MaxP is clamped to zero in the rule itself, because the percent
                    // boxes have a minimum of 0.
                    if (_rule.ReconGeneral.MaxP < 0)
                        _rule.ReconGeneral.MaxP = 0;
                    numericUpDownRight.Value = _rule.ReconGeneral.MaxP;
                }
            }
            _refreshRule = false;
        }

        private void comboBoxReconcileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast holds because the combo is bound to ReconcileType.Value, a string.
            string selVal = (string)comboBoxReconcileType.SelectedValue;
            if (selVal == "Max")
            {
                SetupDeviationMax();
            }
            else if (selVal == "MaxPN")
            {
                SetupDeviationMaxPN();
            }
            else if (selVal == "Max%")
            {
                SetupDeviationMaxPercent();
            }
            UpdateRule();
        }

        private void checkBoxActivate_CheckedChanged(object sender, EventArgs e)
        {
            // Enabling selects Max and reconfigures the boxes before UpdateRule writes them, so a
            // newly activated rule starts as type Max.
            EnableDeviationSettings(checkBoxActivate.Checked);
            UpdateRule();
        }

        private void numericUpDownLeft_ValueChanged(object sender, EventArgs e)
        {
            // Index 1 is MaxPN in the list built by SetupDataSourceReconcileTypes. Only in that
            // mode is the negative limit kept no greater than the positive one, by raising the
            // right box.
            if (numericUpDownLeft.Value > numericUpDownRight.Value && comboBoxReconcileType.SelectedIndex == 1)
            {
                numericUpDownRight.Value = numericUpDownLeft.Value;
            }
            UpdateRule();
        }

        private void numericUpDownRight_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the left handler: in MaxPN mode, a right value below the left one lowers the
            // left box.
            if (numericUpDownRight.Value < numericUpDownLeft.Value && comboBoxReconcileType.SelectedIndex == 1)
                numericUpDownLeft.Value = numericUpDownRight.Value;
            UpdateRule();
        }

        private void checkBoxKeepInfoFromNewset_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        /// <summary>
        /// Shows or hides every setting except the Activate box; enabling also resets the type to
        /// Max.
        /// </summary>
        void EnableDeviationSettings(bool enable)
        {
            labelDeviationType.Visible = enable;
            comboBoxReconcileType.Visible = enable;
            labelLeft.Visible = enable;
            numericUpDownLeft.Visible = enable;
            labelRight.Visible = enable;
            numericUpDownRight.Visible = enable;
            checkBoxKeepInfoFromNewset.Visible = enable;

            if (enable)
            {
                comboBoxReconcileType.SelectedValue = "Max";
                SetupDeviationMax();
            }
        }

        /// <summary>
        /// Display texts come from resources, and the Value codes are the strings stored in
        /// AmountDivType. Their order fixes the index 1 check in the ValueChanged handlers.
        /// </summary>
        List<ReconcileType> SetupDataSourceReconcileTypes()
        {
            var data = new List<ReconcileType>
            {
                new ReconcileType{Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxValue"), Value = "Max"},
                new ReconcileType{Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxNegativeAndPositiveValue"), Value = "MaxPN"},
                new ReconcileType{Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxNegativeAndPositiveValueInPercent"), Value = "Max%"}
            };
            return data;
        }

        /// <summary>
        /// Max mode uses only the left box, from 0 upward, in the positive color. The right box is
        /// hidden and zeroed, which raises its ValueChanged and so UpdateRule; the left value is
        /// kept.
        /// </summary>
        void SetupDeviationMax()
        {
            numericUpDownLeft.Maximum = 999999999999999999;
            numericUpDownLeft.Minimum = 0;
            numericUpDownLeft.DecimalPlaces = 2;
            numericUpDownLeft.ForeColor = AppSetting.colorPositiveNumerics;
            labelLeft.Text = AppSetting.resourceManager.GetString("AmountDeviation_Max");
            numericUpDownRight.Visible = false;
            numericUpDownRight.Value = 0;
            labelRight.Visible = false;
        }

        /// <summary>
        /// Both boxes accept either sign within ±999999999999999999 and are reset to 0.
        /// </summary>
        void SetupDeviationMaxPN()
        {
            numericUpDownLeft.Maximum = 999999999999999999;
            numericUpDownLeft.Minimum = -999999999999999999;
            numericUpDownLeft.DecimalPlaces = 2;
            numericUpDownLeft.ForeColor = AppSetting.colorNegativeNumerics;
            numericUpDownLeft.Value = 0;
            labelLeft.Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxNeg");
            numericUpDownRight.Maximum = 999999999999999999;
            numericUpDownRight.Minimum = -999999999999999999;
            numericUpDownRight.DecimalPlaces = 2;
            numericUpDownRight.Visible = true;
            numericUpDownRight.Value = 0;
            numericUpDownRight.ForeColor = AppSetting.colorPositiveNumerics;
            labelRight.Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxPos");
            labelRight.Visible = true;
        }

        /// <summary>
        /// Both percent boxes accept only nonnegative values; the left one still holds the
        /// negative-side percent and is shown in the negative color.
        /// </summary>
        void SetupDeviationMaxPercent()
        {
            numericUpDownLeft.Maximum = 999999999999999999;
            numericUpDownLeft.Minimum = 0;
            numericUpDownLeft.DecimalPlaces = 2;
            numericUpDownLeft.ForeColor = AppSetting.colorNegativeNumerics;
            numericUpDownLeft.Value = 0;
            labelLeft.Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxNegPercent");
            numericUpDownRight.Maximum = 999999999999999999;
            numericUpDownRight.Minimum = 0;
            numericUpDownRight.DecimalPlaces = 2;
            numericUpDownRight.Visible = true;
            numericUpDownRight.Value = 0;
            numericUpDownRight.ForeColor = AppSetting.colorPositiveNumerics;
            labelRight.Text = AppSetting.resourceManager.GetString("AmountDeviation_MaxPosPercent");
            labelRight.Visible = true;
        }

        void UpdateRule()
        {
            // Skipped before SetParentForm and while RefreshRuleSettings is loading values.
            if (_fEditReconRule == null || _refreshRule)
                return;

            if (checkBoxActivate.Checked)
            {
                // In Max mode only MaxP is written; MaxN keeps whatever it held.
                if (comboBoxReconcileType.SelectedValue.ToString() == "Max")
                {
                    _rule.ReconGeneral.AmountDivType = comboBoxReconcileType.SelectedValue.ToString();
                    _rule.ReconGeneral.MaxP = numericUpDownLeft.Value;
                }
                else if (comboBoxReconcileType.SelectedValue.ToString() == "MaxPN")
                {
                    _rule.ReconGeneral.AmountDivType = comboBoxReconcileType.SelectedValue.ToString();
                    _rule.ReconGeneral.MaxN = numericUpDownLeft.Value;
                    _rule.ReconGeneral.MaxP = numericUpDownRight.Value;
                }
                else if (comboBoxReconcileType.SelectedValue.ToString() == "Max%")
                {
                    _rule.ReconGeneral.AmountDivType = comboBoxReconcileType.SelectedValue.ToString();
                    _rule.ReconGeneral.MaxN = numericUpDownLeft.Value;
                    _rule.ReconGeneral.MaxP = numericUpDownRight.Value;
                }
                _rule.ReconGeneral.KeepInfoFromNewset = checkBoxKeepInfoFromNewset.Checked;
            }
            else
            {
                // Writes the values RefreshRuleSettings reads as inactive, with both limits zero.
                _rule.ReconGeneral.AmountDivType = "Max";
                _rule.ReconGeneral.MaxP = 0;
                _rule.ReconGeneral.MaxN = 0;
                _rule.ReconGeneral.KeepInfoFromNewset = false;
            }

            // The parent receives the changed rule so that it can refresh its other controls.
            _fEditReconRule.RefreshAllControls(_rule);
        }

        /// <summary>
        /// Item type for the combo's data source: Text is displayed, and Value is the reconcile
        /// type code.
        /// </summary>
        private class ReconcileType
        {
            public string Text { get; set; }
            public string Value { get; set; }
        }
    }
}
