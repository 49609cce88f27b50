// Replacement for DevExpress.XtraEditors.BaseEdit (not served by any registry here).
// BaseEdit is an interface here, so that each editor can derive from its natural System.Windows.Forms control
// (TextEdit : TextBox, CheckEdit : CheckBox, ComboBoxEdit : ComboBox) and still be handled as one editor type
// (GridView.ActiveEditor, "(sender as BaseEdit).Parent", "ActiveEditor is CheckEdit ce").
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public interface BaseEdit
    {
        /// <summary>The control holding the editor; a GridControl for an in-place grid editor.</summary>
        Control Parent { get; }
        Color BackColor { get; set; }
        bool ReadOnly { get; }
        /// <summary>The edited value (text, checked state, or an image-combo item's Value).</summary>
        object EditValue { get; set; }
        /// <summary>The editor's settings; shared with the grid column's repository item for in-place editors.</summary>
        RepositoryItem Properties { get; }
    }
}
