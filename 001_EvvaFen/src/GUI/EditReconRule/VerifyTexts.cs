using System.Windows.Forms;
using EvvaFen.BusinessLogic.EditReconRule;
using EvvaFen.BusinessLogic.ManageReconRules;

namespace EvvaFen.GUI.EditReconRule
{
    /// <summary>
    /// One side's reference conditions of a rule (columns, type, expression, enabled and checked),
    /// edited in the rule editor and checked against texts.
    /// </summary>
    public partial class VerifyTexts : UserControl
    {
        private FEditReconRule _parentForm;
        private CReconRule.NewDataSet _rule;
        private CEditReconRule.VerifyTextsType _type;
        private int? _reconGroupID;

        public VerifyTexts()
        {
        }

        public void SetParentForm(FEditReconRule parentForm)
        {
            _parentForm = parentForm;
        }

        public void SetupColumnSettings(int? reconGroupID)
        {
            _reconGroupID = reconGroupID;
        }

        public void RefreshRuleSettings(CReconRule.NewDataSet rule, CEditReconRule.VerifyTextsType type)
        {
            _rule = rule;
            _type = type;
        }
    }
}
