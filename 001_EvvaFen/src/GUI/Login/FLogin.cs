using System.Windows.Forms;

namespace EvvaFen.GUI.Login
{
    public partial class FLogin : Form
    {
    }
}
