/*
 * Shows and edits the rule's EqualRef flag with a checkbox, swapping the icon and panel colour to
 * match its state. The parent form supplies the shared rule through RefreshRuleSettings and itself
 * through SetParentForm. When the user toggles the box, the new value is written into the rule and
 * the parent reloads every child control. The _refreshRule flag keeps that write-back from running
 * while the parent is pushing values in.
 */
using EvvaFen.BusinessLogic.ManageReconRules;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvvaFen.GUI.EditReconRule
{
    public partial class Equal : System.Windows.Forms.UserControl
    {
        private FEditReconRule  _fEditReconRule;
        private CReconRule.NewDataSet _rule;
        /// <summary>
        /// True only while RefreshRuleSettings is setting the checkbox, so the CheckedChanged it
        /// may raise does not write back to the parent.
        /// </summary>
        private bool _refreshRule = false;

        public Equal()
        {
            this.InitializeComponent();
            // In the designer the control stops here, so AppSetting fonts and strings are not
            // read.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            this.SetupForm();
            this.SetupLang();
        }

        private void SetupForm()
        {
            this.labelEqual.Font = AppSetting.fontStandard;
            this.checkBoxEqualRef.Font = AppSetting.fontStandard;
        }

        private void SetupLang()
        {
            this.labelEqual.Text = AppSetting.resourceManager.GetString("Equal_labelEqual");
        }

        public void RefreshRuleSettings(CReconRule.NewDataSet rule)
        {
            _refreshRule = true;
            _rule = rule;
            checkBoxEqualRef.Checked = _rule.ReconGeneral.EqualRef;
            _refreshRule = false;
        }
        public void SetParentForm(FEditReconRule parentForm)
        {
            _fEditReconRule = parentForm; 
        }

        private void UpdateRule()
        {
            // Setting Checked in RefreshRuleSettings can raise CheckedChanged; without this guard
            // it would call RefreshAllControls again from inside a refresh.
            if (_fEditReconRule == null || _refreshRule)
                return;
            _rule.ReconGeneral.EqualRef = checkBoxEqualRef.Checked;
            _fEditReconRule.RefreshAllControls(_rule);
        }

        private void checkBoxEqualRef_CheckedChanged(object sender, EventArgs e)
        {
            // Image index 0 is the disabled icon and index 1 the enabled one, following the key
            // names set on imageList.
            if (!checkBoxEqualRef.Checked)
            {
                pictureBoxEqual.Image = imageList.Images[0];
                this.panelEqual.BackColor = System.Drawing.SystemColors.Control;
            }
            else if (checkBoxEqualRef.Checked)
            {
                pictureBoxEqual.Image = imageList.Images[1];
                this.panelEqual.BackColor = AppSetting.colorAppColor1;
            }
            UpdateRule();
        }
    }
}
