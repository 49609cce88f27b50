// Part of the DevExpress.XtraGrid replacement (not served by any registry here): the System.Windows.Forms.DataGridView
// a GridControl shows its GridView in (virtual mode, read-only: cell values, editing, selection, keys and mouse are
// handled by the view, see GridView.Display.cs). Internal: no DevExpress type of this name.
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    internal sealed class GridTable : DataGridView
    {
        internal GridTable(GridControl grid)
        {
            Grid = grid;
            VirtualMode = true;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            AutoGenerateColumns = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
            BackgroundColor = System.Drawing.SystemColors.Window;
            BorderStyle = BorderStyle.None;
            EditMode = DataGridViewEditMode.EditProgrammatically;
            StandardTab = true;
            DoubleBuffered = true;
            RowHeadersWidth = 24;
        }

        internal GridControl Grid { get; }
        GridView View => Grid.MainView as GridView;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var v = View;
            if (v != null && v.TableKeyDown(e)) return;
            base.OnKeyDown(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            var v = View;
            var code = keyData & Keys.KeyCode;
            if (v != null && (code == Keys.Tab || code == Keys.Escape || code == Keys.Enter) && v.TableKeyDown(new KeyEventArgs(keyData))) return true;
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            View?.TableKeyUp(e);
            if (!e.Handled) base.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            View?.TableKeyPress(e);
            if (!e.Handled) base.OnKeyPress(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var v = View;
            if (v != null && v.TableMouseDown(e)) return;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            var v = View;
            if (v != null && v.TableMouseUp(e)) return;
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            View?.TableMouseMove(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            View?.TableDoubleClick(e);
        }

        // Mono's DataGridView shows each scroll bar by the other one's current state, so when the rows and the columns
        // only just fit, the two bars swap on every paint and the window never stops repainting. Both are shown then.
        protected override void OnPaint(PaintEventArgs e)
        {
            bool horizontal = HorizontalScrollBar.Visible, vertical = VerticalScrollBar.Visible;
            base.OnPaint(e);
            if (horizontal != vertical && HorizontalScrollBar.Visible == vertical && VerticalScrollBar.Visible == horizontal)
            {
                HorizontalScrollBar.Visible = VerticalScrollBar.Visible = true;
            }
        }
    }
}
