/*
 * A user control that edits a reconciliation rule's date-deviation settings, either in a simple
 * mode (one deviation plus two options) or in an advanced mode (separate minus/plus limits and
 * bundle limits). The parent form is attached with SetParentForm. RefreshRuleSettings loads a rule
 * into the controls, relabels them according to the rule's relationship and reconciliation type,
 * and disables the bundle fields that the relationship does not use. Every change handler ends in
 * UpdateRule, which writes the active mode's values back into the rule and hands it to the
 * parent's RefreshAllControls. The _refreshRule flag stops those handlers from writing while
 * RefreshRuleSettings fills the controls, and the advanced checkbox swaps panels using splitter
 * distances captured at construction.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;
using EvvaFen.BusinessLogic.ManageReconRules;
using EvvaFen.GUI.Util;


namespace EvvaFen.GUI.EditReconRule
{
    public partial class DateDeviation : UserControl
    {
        /// <summary>
        /// Until SetParentForm sets this, UpdateRule returns at once, so edits are shown in the
        /// controls but never stored in the rule.
        /// </summary>
        private FEditReconRule _fEditReconRule;
        /// <summary>
        /// Set by RefreshRuleSettings; UpdateRule writes into this object and passes the same
        /// object to the parent form.
        /// </summary>
        private CReconRule.NewDataSet _rule;
        /// <summary>
        /// True only while RefreshRuleSettings runs, so the change events raised by loading values
        /// do not write back into the rule.
        /// </summary>
        private bool _refreshRule;
        /// <summary>
        /// Read once in the constructor from the designer layout; ShowAdvancedSettings always
        /// computes from these instead of from the previous toggle's result.
        /// </summary>
        private int _panelHightSettings;
        private int _panelHightAdvancedSettings;
        private int _panelFourSplitterDistance;
        private int _panelThirdSplitterDistance;

        public DateDeviation()
        {
            InitializeComponent();
            // In the designer only the controls are built; fonts, resource strings and the layout
            // capture run only at runtime.
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                return;
            SetupForm();
            SetupLang();
            // These must be read before ShowAdvancedSettings(false) collapses a panel and moves
            // the splitters; read afterwards they would hold collapsed sizes, and ResetPanels
            // would restore the wrong layout.
            _panelHightSettings = splitContainerFourth.Panel1.Height;
            _panelHightAdvancedSettings = splitContainerFourth.Panel2.Height;
            _panelFourSplitterDistance = splitContainerFourth.SplitterDistance;
            _panelThirdSplitterDistance = splitContainerThird.SplitterDistance;
            // Starts in simple mode; RefreshRuleSettings switches to advanced through the checkbox
            // when the rule asks for it.
            ShowAdvancedSettings(false);
        }

        private void SetupForm()
        {
            toolStripDeviation.Renderer = new MySR();
            toolStripDeviation.Font = AppSetting.fontStandard;
            toolStripLabelDateDeviation.Font = AppSetting.fontStandardBold;
            checkBoxDateDivAdvanced.Font = AppSetting.fontStandard;
            labelDateSettingInfo.Font = AppSetting.fontStandardItalic;
            numericUpDownDateDiv.Font = AppSetting.fontStandard;
            labelAdvancedDateSettingInfo.Font = AppSetting.fontStandardItalic;
            labelLeftInfo.Font = AppSetting.fontStandard;
            labelRightInfo.Font = AppSetting.fontStandard;
            numericUpDownDateDivLeftN.Font = AppSetting.fontStandard;
            numericUpDownDateDivRightP.Font = AppSetting.fontStandard;
            labelDeviationWithinBundlesInfo.Font = AppSetting.fontStandardItalic;
            numericUpDownDateDivBundleLeftN.Font = AppSetting.fontStandard;
            numericUpDownDateDivBundleLeftR.Font = AppSetting.fontStandard;
            numericUpDownDateDivBundleRightN.Font = AppSetting.fontStandard;
            numericUpDownDateDivBundleRightP.Font = AppSetting.fontStandard;
            labelLeftNeg.Font = AppSetting.fontStandard;
            labelLeftPos.Font = AppSetting.fontStandard;
            CAppFunctions.TakeTypedValueOnLeave(numericUpDownDateDiv, numericUpDownDateDivLeftN, numericUpDownDateDivRightP,
                numericUpDownDateDivBundleLeftN, numericUpDownDateDivBundleLeftR, numericUpDownDateDivBundleRightN, numericUpDownDateDivBundleRightP);
            labelRightNeg.Font = AppSetting.fontStandard;
            labelRightPos.Font = AppSetting.fontStandard;
            checkBoxMaxDiv.Font = AppSetting.fontStandard;
            checkBoxDateUseDate2.Font = AppSetting.fontStandard;

            // Colors of negative and positive numerics
            numericUpDownDateDivLeftN.ForeColor = AppSetting.colorNegativeNumerics;
            numericUpDownDateDivBundleLeftN.ForeColor = AppSetting.colorNegativeNumerics;
            numericUpDownDateDivBundleRightN.ForeColor = AppSetting.colorNegativeNumerics;
            numericUpDownDateDivRightP.ForeColor = AppSetting.colorPositiveNumerics;
            numericUpDownDateDivBundleLeftR.ForeColor = AppSetting.colorPositiveNumerics;
            numericUpDownDateDivBundleRightP.ForeColor = AppSetting.colorPositiveNumerics;

        }

        private void SetupLang()
        {
            // Only fixed texts are localized here; labelDateSettingInfo and the left/right labels
            // are overwritten by RefreshRuleSettings with wording that depends on the rule.
            toolStripLabelDateDeviation.Text = AppSetting.resourceManager.GetString("DateDeviation_toolStripLabelDateDeviation");
            checkBoxDateDivAdvanced.Text= AppSetting.resourceManager.GetString("DateDeviation_checkBoxDateDivAdvanced");
            labelDateSettingInfo.Text= AppSetting.resourceManager.GetString("DateDeviation_labelDateSettingInfo");
            labelDeviationWithinBundlesInfo.Text= AppSetting.resourceManager.GetString("DateDeviation_labelDeviationWithinBundlesInfo");
            checkBoxMaxDiv.Text = AppSetting.resourceManager.GetString("DateDeviation_checkBoxMaxDiv");
            checkBoxDateUseDate2.Text = AppSetting.resourceManager.GetString("DateDeviation_checkBoxDateUseDate2");
        }

        public void SetParentForm(FEditReconRule parentForm)
        {
            _fEditReconRule = parentForm;
        }

        public void SetVisible(bool visible)
        {
            // Hides splitContainerMain, the control's only child, so the UserControl itself stays
            // in place and keeps its size.
            splitContainerMain.Visible = visible;
        }

        /// <summary>
        /// UpdateRule uses _rule without a null check, so a rule must be loaded here before any
        /// control edit can run UpdateRule with a parent form attached.
        /// </summary>
        public void RefreshRuleSettings(CReconRule.NewDataSet rule)
        {
            // Prevent unexpected changes to rule while refreshing the form
            _refreshRule = true;

            _rule = rule;

            // Enable hidden fields
            labelDeviationWithinBundlesInfo.Enabled = true;
            // Each refresh starts with both bundle groups enabled, so that disabling done for a
            // previous rule's relationship does not carry over; the relationship checks below
            // disable them again where needed.
            EnableLeftDeviationBundlesSettings(true);
            EnableRightDeviationBundlesSettings(true);

            if (!_rule.ReconGeneral.DateDivAdvanced)
            {
                // Setting Checked raises the CheckedChanged handler only when the value actually
                // changes; the panels still switch, and only its UpdateRule call is blocked. In
                // simple mode the advanced boxes keep whatever values they already held.
                checkBoxDateDivAdvanced.Checked = false;
                // Assigning Value outside a box's Minimum..Maximum throws
                // ArgumentOutOfRangeException, so stored values must fit the designer ranges:
                // DateDiv, DateDivBundleLeftR and DateDivBundleRightP 0..10000, DateDivLeftN and
                // DateDivRightP -10000..10000, DateDivBundleLeftN and DateDivBundleRightN
                // -10000..0.
                numericUpDownDateDiv.Value = _rule.ReconGeneral.DateDiv;
                checkBoxMaxDiv.Checked = _rule.ReconGeneral.MaxDiv;
                checkBoxDateUseDate2.Checked = _rule.ReconGeneral.DateUseDate2;
            }
            else
            {
                checkBoxDateDivAdvanced.Checked = true;

                // Each assignment runs the ordering handlers. With boxes at 0/0 and a rule of 3/5,
                // LeftN=3 first lifts RightP to 3, then RightP becomes 5. A rule of 5/3 ends with
                // LeftN lowered to 3.
                numericUpDownDateDivLeftN.Value = _rule.ReconGeneral.DateDivLeftN;
                numericUpDownDateDivRightP.Value = _rule.ReconGeneral.DateDivRightP;

                numericUpDownDateDivBundleLeftN.Value = _rule.ReconGeneral.DateDivBundleLeftN;
                numericUpDownDateDivBundleLeftR.Value = _rule.ReconGeneral.DateDivBundleLeftR;

                numericUpDownDateDivBundleRightN.Value = _rule.ReconGeneral.DateDivBundleRightN;
                numericUpDownDateDivBundleRightP.Value = _rule.ReconGeneral.DateDivBundleRightP;

                // Reconciliation option to reconcile with maximum date deviation
                checkBoxMaxDiv.Checked = _rule.ReconGeneral.MaxDiv;

                // Reconciliation option to set date2 on instead of date1
                checkBoxDateUseDate2.Checked = _rule.ReconGeneral.DateUseDate2;
            }


            // Ledger/banking reconciliation when the relationship is not 'Sum'
            if (_rule.ReconGeneral.TransRelationship != "Sum" && !_rule.ReconGeneral.ReconType)
            {
                // ReconType false is labelled ledger/bank and true debit/credit; in both non-Sum
                // cases the advanced caption is the simple caption plus " (-/+)".
                labelDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_AllowedMaxDeviationBetween") + " " + AppSetting.resourceManager.GetString("DateDeviation_Ledger") + "/" + AppSetting.resourceManager.GetString("DateDeviation_Bank");
                labelAdvancedDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_AllowedMaxDeviationBetween") + " " + AppSetting.resourceManager.GetString("DateDeviation_Ledger") + "/" + AppSetting.resourceManager.GetString("DateDeviation_Bank") + " (-/+)";
                labelLeftInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_Ledger");
                labelRightInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_Bank");
            }
            // Debit/credit reconciliation when the relationship is not 'Sum'
            else if (_rule.ReconGeneral.TransRelationship != "Sum" && _rule.ReconGeneral.ReconType)
            {
                labelDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_AllowedMaxDeviationBetween") + " " + AppSetting.resourceManager.GetString("DateDeviation_Debet") + "/" + AppSetting.resourceManager.GetString("DateDeviation_Credit");
                labelAdvancedDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_AllowedMaxDeviationBetween") + " " + AppSetting.resourceManager.GetString("DateDeviation_Debet") + "/" + AppSetting.resourceManager.GetString("DateDeviation_Credit") + " (-/+)";
                labelLeftInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_Debet");
                labelRightInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_Credit");
            }
            else if (_rule.ReconGeneral.TransRelationship == "Sum")
            {
                // For Sum the sides are Term1/Term2; without RightCheckRef the simple caption
                // speaks only of deviation within Term1, which matches the advanced option being
                // hidden further down.
                labelAdvancedDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_AllowedMaxDeviationBetween") + " " + AppSetting.resourceManager.GetString("DateDeviation_Term1") +"/" + AppSetting.resourceManager.GetString("DateDeviation_Term2") + " (-/+)";
                labelLeftInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_Term1");
                labelRightInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_Term2");

                if (_rule.ReconGeneral.RightCheckRef)
                {
                    labelDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_AllowedMaxDeviationBetween") + " " + AppSetting.resourceManager.GetString("DateDeviation_Term1") + "/" + AppSetting.resourceManager.GetString("DateDeviation_Term2");
                }
                else
                {
                    labelDateSettingInfo.Text = AppSetting.resourceManager.GetString("DateDeviation_MaximumDeviationWithinTerm1");
                }
            }

            // Show advanced settings option
            checkBoxDateDivAdvanced.Visible = true;

            // Disable fields which are not in use
            if (_rule.ReconGeneral.TransRelationship == "OneToOne" || _rule.ReconGeneral.TransRelationship == "OneToOneUnique" || _rule.ReconGeneral.TransRelationship == "OneToOneUniqueReconWhenAllAmountCorrect")
            {
                // For the three one-to-one relationship values, both bundle groups and their
                // caption are disabled; ManyToOne disables only the right group and OneToMany only
                // the left.
                labelDeviationWithinBundlesInfo.Enabled = false;
                EnableLeftDeviationBundlesSettings(false);
                EnableRightDeviationBundlesSettings(false);
            }

            if (_rule.ReconGeneral.TransRelationship == "ManyToOne")
            {
                EnableRightDeviationBundlesSettings(false);
            }

            if (_rule.ReconGeneral.TransRelationship == "OneToMany")
            {
                EnableLeftDeviationBundlesSettings(false);
            }

            // Hide advance option
            if (_rule.ReconGeneral.TransRelationship == "Sum" && !_rule.ReconGeneral.RightCheckRef)
            {
                // Forcing Checked to false switches the panels back to simple mode through the
                // handler, but because _refreshRule is still set, the rule's DateDivAdvanced keeps
                // its stored value until a later edit runs UpdateRule.
                checkBoxDateDivAdvanced.Checked = false;
                checkBoxDateDivAdvanced.Visible = false;
            }


            // Cleared only at the end, because the events raised above run synchronously and have
            // all been ignored by UpdateRule by this point.
            _refreshRule = false;

        }

        /// <summary>
        /// Enables or disables one side's bundle box pair together with its - and + sign labels.
        /// </summary>
        private void EnableLeftDeviationBundlesSettings(bool enable)
        {
            numericUpDownDateDivBundleLeftN.Enabled = enable;
            labelLeftNeg.Enabled = enable;
            numericUpDownDateDivBundleLeftR.Enabled = enable;
            labelLeftPos.Enabled = enable;
        }

        private void EnableRightDeviationBundlesSettings(bool enable)
        {
            numericUpDownDateDivBundleRightN.Enabled = enable;
            labelRightNeg.Enabled = enable;
            numericUpDownDateDivBundleRightP.Enabled = enable;
            labelRightPos.Enabled = enable;
        }

        private void checkBoxDateDivAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            // Runs during RefreshRuleSettings as well; there, only the layout switch takes effect,
            // because UpdateRule returns early.
            ShowAdvancedSettings(checkBoxDateDivAdvanced.Checked);
            UpdateRule();
        }

        private void ShowAdvancedSettings(bool enable)
        {
            // Restoring the captured distances first makes each call subtract from the same base;
            // without this, repeated toggling would shrink splitContainerThird's top panel again
            // each time. With the designer sizes, advanced mode gives 233 - 63 = 170.
            ResetPanels();
            if (enable)
            {
                splitContainerFourth.Panel1Collapsed = true;
                splitContainerThird.SplitterDistance = splitContainerThird.SplitterDistance - _panelHightSettings;
            }
            else
            {
                // .NET shows the other panel when one collapses; Mono leaves both collapsed.
                splitContainerFourth.Panel1Collapsed = false;
                splitContainerFourth.Panel2Collapsed = true;
                // With the designer sizes the advanced panel is 233 - 63 - 4 = 166 high, so the
                // distance becomes 67: the simple panel plus the splitter.
                splitContainerThird.SplitterDistance = splitContainerThird.SplitterDistance - _panelHightAdvancedSettings;
            }
        }

        private void ResetPanels()
        {
            // Reset panels to default view
            splitContainerFourth.Panel2Collapsed = false;
            // Panel2 is uncollapsed before Panel1 is collapsed, so the same state is reached on
            // either runtime; ShowAdvancedSettings then chooses which panel stays visible.
            splitContainerFourth.Panel1Collapsed = true;

            // Reset splitter distances
            splitContainerFourth.SplitterDistance = _panelFourSplitterDistance;
            splitContainerThird.SplitterDistance = _panelThirdSplitterDistance;

        }

        private void numericUpDownDateDiv_ValueChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void numericUpDownDateDivLeftN_ValueChanged(object sender, EventArgs e)
        {
            // Keeps LeftN at or below RightP by moving the other box. If RightP is 2 and LeftN is
            // set to 5, RightP becomes 5; that assignment fires the RightP handler, which finds no
            // conflict and calls UpdateRule, so UpdateRule runs twice for one edit.
            if (numericUpDownDateDivLeftN.Value > numericUpDownDateDivRightP.Value)
            {
                numericUpDownDateDivRightP.Value = numericUpDownDateDivLeftN.Value;
            }
            UpdateRule();
        }
        private void numericUpDownDateDivRightP_ValueChanged(object sender, EventArgs e)
        {
            // Lowering RightP below LeftN pulls LeftN down to it: with LeftN at 4, setting RightP
            // to 1 makes LeftN 1.
            if (numericUpDownDateDivLeftN.Value > numericUpDownDateDivRightP.Value)
            {
                numericUpDownDateDivLeftN.Value = numericUpDownDateDivRightP.Value;
            }

            UpdateRule();
        }
        /// <summary>
        /// The bundle boxes have no cross-checks; only their designer ranges keep their signs.
        /// </summary>
        private void numericUpDownDateDivBundleLeftN_ValueChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void numericUpDownDateDivBundleLeftR_ValueChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }
        private void numericUpDownDateDivBundleRightN_ValueChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void numericUpDownDateDivBundleRightP_ValueChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void checkBoxMaxDiv_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void checkBoxDateUseDate2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRule();
        }

        private void UpdateRule()
        {
            // Prevent unexpected changes to rule while refreshing the form
            if (_fEditReconRule == null || _refreshRule) return;


            // Only the active mode's fields are written. The other mode's values in the rule stay
            // as stored, so switching modes keeps both sets; in simple mode DateDivLeftN,
            // DateDivRightP and the bundle fields stay untouched.
            if (!checkBoxDateDivAdvanced.Checked)
            {
                _rule.ReconGeneral.DateDivAdvanced = checkBoxDateDivAdvanced.Checked;

                // The boxes use no decimal places, so Value is a whole number and Convert.ToInt32
                // passes it through unchanged.
                _rule.ReconGeneral.DateDiv = Convert.ToInt32(numericUpDownDateDiv.Value);
                _rule.ReconGeneral.MaxDiv = checkBoxMaxDiv.Checked;
                _rule.ReconGeneral.DateUseDate2 = checkBoxDateUseDate2.Checked;
            }
            else
            {
                _rule.ReconGeneral.DateDivAdvanced = checkBoxDateDivAdvanced.Checked;

                _rule.ReconGeneral.DateDivLeftN = Convert.ToInt32(numericUpDownDateDivLeftN.Value);
                _rule.ReconGeneral.DateDivRightP = Convert.ToInt32(numericUpDownDateDivRightP.Value);

                _rule.ReconGeneral.DateDivBundleLeftN = Convert.ToInt32(numericUpDownDateDivBundleLeftN.Value);
                _rule.ReconGeneral.DateDivBundleLeftR = Convert.ToInt32(numericUpDownDateDivBundleLeftR.Value);

                _rule.ReconGeneral.DateDivBundleRightN = Convert.ToInt32(numericUpDownDateDivBundleRightN.Value);
                _rule.ReconGeneral.DateDivBundleRightP = Convert.ToInt32(numericUpDownDateDivBundleRightP.Value);

                // Reconciliation option to reconcile with maximum date deviation
                _rule.ReconGeneral.MaxDiv = checkBoxMaxDiv.Checked;

                // Reconciliation option to set date2 on instead of date1
                _rule.ReconGeneral.DateUseDate2 = checkBoxDateUseDate2.Checked;
            }

            // Refresh and integrity check the rule
            _fEditReconRule.RefreshAllControls(_rule);
        }
    }
}
