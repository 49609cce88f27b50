using System.Windows.Forms;

namespace EvvaFen.GUI.ManageReconRules
{
    /// <summary>
    /// Creates a standard rule group (selection null) or renames the selected one, and returns the
    /// group's name.
    /// </summary>
    public partial class FAutoReconGroupStandardAdd : Form
    {
        private readonly object _selection;

        public FAutoReconGroupStandardAdd(object selection)
        {
            _selection = selection;
        }

        public string ReturnValue_ReconRulesStandardGroupName { get; private set; } = "";
    }
}
