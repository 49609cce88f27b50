/*
 * Whether a selection is passed decides the mode: a standard rule group is edited in place, and
 * anything else, null included, creates a new group. The OK handler rejects an empty or
 * already-used name, saves the group, publishes the name and closes with OK. Cancel closes through
 * the designer-set DialogResult and leaves the return value empty.
 */
using System;
using System.Windows.Forms;
using EvvaFen.BusinessLogic.ManageReconRules;

namespace EvvaFen.GUI.ManageReconRules
{
    /// <summary>
    /// Creates a standard rule group (selection null) or renames the selected
    /// CManageStandardReconRules.ReconRulesStandardGroup, and returns the group's name.
    /// </summary>
    public partial class FAutoReconGroupStandardAdd : Form
    {
        private readonly CManageStandardReconRules.ReconRulesStandardGroup _reconRulesStandardGroup;

        public FAutoReconGroupStandardAdd(object selection)
        {
            InitializeComponent();
            // The "as" cast yields null for any object that is not a ReconRulesStandardGroup, so a
            // selection of another type silently opens the dialog in create mode.
            _reconRulesStandardGroup = selection as CManageStandardReconRules.ReconRulesStandardGroup;
            // Both setup steps read _reconRulesStandardGroup, so they must run after it is
            // assigned. SetupLang also replaces the designer's placeholder texts.
            SetupForm();
            SetupLang();
        }

        /// <summary>
        /// Stays "" after Cancel or a rejected entry; it is set only once a group has been saved.
        /// </summary>
        public string ReturnValue_ReconRulesStandardGroupName { get; private set; } = "";

        private void SetupForm()
        {
            foreach (Control control in Controls)
                control.Font = AppSetting.fontStandard;

            if (_reconRulesStandardGroup != null)
            {
                textBoxName.Text = _reconRulesStandardGroup.SReconRuleGroupName;
                textBoxDescription.Text = _reconRulesStandardGroup.SReconRuleGroupDescription;
            }
        }

        private void SetupLang()
        {
            Text = AppSetting.resourceManager.GetString(_reconRulesStandardGroup == null ? "FAutoReconGroupStandardAdd_TextNew" : "FAutoReconGroupStandardAdd_TextEdit");
            labelName.Text = AppSetting.resourceManager.GetString("FAutoReconGroupStandardAdd_labelName");
            labelDescription.Text = AppSetting.resourceManager.GetString("FAutoReconGroupStandardAdd_labelDescription");
            buttonOK.Text = AppSetting.resourceManager.GetString("FAutoReconGroupStandardAdd_buttonOK");
            buttonCancel.Text = AppSetting.resourceManager.GetString("FAutoReconGroupStandardAdd_buttonCancel");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The trimmed name is the one checked and stored, so " Bank " is saved as "Bank". The
            // description is stored as typed.
            string name = textBoxName.Text.Trim();
            if (name == "")
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FAutoReconGroupStandardAdd_NameEmpty"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The group's own name is no clash when it is renamed.
            if (CManageStandardReconRulesHandler.CheckIfSReconRuleGroupNameExist(name, _reconRulesStandardGroup?.SReconRuleGroupID))
            {
                MessageBox.Show(AppSetting.resourceManager.GetString("FAutoReconGroupStandardAdd_NameExists"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (_reconRulesStandardGroup == null)
            {
                CManageStandardReconRulesHandler.AddStandardReconRuleGroup(name, textBoxDescription.Text);
            }
            else
            {
                // The caller's group object is changed in place before the update call, so any
                // list holding it already shows the new name and description.
                _reconRulesStandardGroup.SReconRuleGroupName = name;
                _reconRulesStandardGroup.SReconRuleGroupDescription = textBoxDescription.Text;
                CManageStandardReconRulesHandler.UpdateStandardReconRuleGroup(_reconRulesStandardGroup);
            }

            // Set before Close so the caller can read it once ShowDialog returns OK.
            ReturnValue_ReconRulesStandardGroupName = name;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
