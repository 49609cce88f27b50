using System.Drawing;
using System.Windows.Forms;

namespace EvvaFen
{
    public partial class FMain : Form
    {
        public void PopOutTab(Form form) { }
        public void PopInTab(Form form) { }
        public void RemovePopedOutTab(Form form) { }
        public void GetAccountTreeStatus() { }
        public void BlinkLine(Color color) { }
        public void RefreshTreeView() { }
        public void ReloadAllOpenTabs() { }
    }
}
