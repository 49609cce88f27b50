using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// Edits one column's filter settings, exchanged through FColumnsSettings.strFilterSettings.
    /// </summary>
    public partial class FColumnFilter : Form
    {
    }
}
