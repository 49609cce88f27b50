// Replacement for DevExpress.XtraEditors.ScrollBarBase (not served by any registry here): a System.Windows.Forms
// vertical scroll bar; 001_EvvaFen reads Enabled and Width of the ones RichEditControl and TreeList expose.
namespace DevExpress.XtraEditors
{
    public class ScrollBarBase : System.Windows.Forms.VScrollBar { }
}
