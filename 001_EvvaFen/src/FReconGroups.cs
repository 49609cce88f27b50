using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// The recon groups and their column-settings profiles; FColumnsSettings hands back the
    /// profile chosen there through intNewColumnsSettingsID.
    /// </summary>
    public partial class FReconGroups : Form
    {
        public static int intNewColumnsSettingsID;
    }
}
