using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// Searches the transactions of the selected recon group (AppSetting.intSelectedReconGroup).
    /// </summary>
    public partial class FSearchTrans : Form
    {
    }
}
