using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace EvvaFen.GUI.StandardControls
{
    /// <summary>
    /// A list of objects with a check box each; the check member names the bool property that
    /// gives an object's initial check state, and the checked objects are read back.
    /// </summary>
    public class CheckedListBoxSelector : UserControl
    {
        private readonly CheckedListBoxControl listBox = new CheckedListBoxControl();
        private string checkMember = "";

        public CheckedListBoxSelector()
        {
            listBox.Dock = DockStyle.Fill;
            listBox.IntegralHeight = false;
            listBox.CheckOnClick = true;
            Dock = DockStyle.Fill;
            Controls.Add(listBox);
        }

        public void SetValueMember(string member)
        {
            listBox.ValueMember = member;
        }

        public void SetDisplayMember(string member)
        {
            listBox.DisplayMember = member;
        }

        public void SetCheckMember(string member)
        {
            checkMember = member;
        }

        public void RefreshData(IEnumerable data)
        {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            foreach (object item in data)
            {
                object isChecked = item.GetType().GetProperty(checkMember)?.GetValue(item);
                listBox.Items.Add(item, isChecked is bool b && b);
            }

            listBox.EndUpdate();
        }

        public CheckedListBoxControl.CheckedItemCollection GetCheckedItems()
        {
            return listBox.CheckedItems;
        }

        /// <summary>A read-only list shows the check states but does not let them change.</summary>
        public void ReadOnly(bool readOnly)
        {
            listBox.Enabled = !readOnly;
        }
    }
}
