/*
 * Wraps a DevExpress ListBoxControl whose items are arbitrary objects. Selection changes are
 * re-raised with this selector as the sender, and owner-draw handlers are attached straight to the
 * inner list. RefreshData reloads the items and chooses the selection either by a value-member
 * match or by the previous position. It raises the change event once more at its end, so screens
 * can update after each refresh whether or not the index moved.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace EvvaFen.GUI.StandardControls
{
    /// <summary>
    /// A list of objects shown by their display member; the screens read the selected object and
    /// are told when the selection changes.
    /// </summary>
    public class ListBoxSelector : UserControl
    {
        public delegate void ListBoxSelectorSelectedIndexChangedHandler(object sender, EventArgs e);
        public delegate void ListBoxSelectorDrawItemHandler(object sender, ListBoxDrawItemEventArgs e);

        /// <summary>
        /// A subscriber may be notified more than once per RefreshData, through the inner list's
        /// own event and again through the explicit call at its end.
        /// </summary>
        public event ListBoxSelectorSelectedIndexChangedHandler ListBoxSelectorSelectedIndexChanged;
        public event ListBoxSelectorDrawItemHandler ListBoxSelectorDrawItem
        {
            // Remove builds an equal wrapper around the same caller delegate, so unsubscribing
            // finds the handler that add attached.
            add { listBox.DrawItem += new ListBoxDrawItemEventHandler(value); }
            remove { listBox.DrawItem -= new ListBoxDrawItemEventHandler(value); }
        }

        private readonly ListBoxControl listBox = new ListBoxControl();
        /// <summary>
        /// Kept separately because RefreshData looks up this property on each item by reflection.
        /// </summary>
        private string valueMember = "";

        public ListBoxSelector()
        {
            listBox.Dock = DockStyle.Fill;
            listBox.IntegralHeight = false;
            listBox.SelectedIndexChanged += (s, e) => ListBoxSelectorSelectedIndexChanged?.Invoke(this, e);
            Controls.Add(listBox);
        }

        public void SetValueMember(string member)
        {
            valueMember = member;
            listBox.ValueMember = member;
        }

        public void SetDisplayMember(string member)
        {
            listBox.DisplayMember = member;
        }

        public void SetFont(Font font)
        {
            listBox.Font = font;
        }

        public void EnableMultiColumn(bool enable)
        {
            listBox.MultiColumn = enable;
            // Columns are 200 pixels wide in multi-column mode; 0 is set when that mode is off.
            listBox.ColumnWidth = enable ? 200 : 0;
        }

        /// <summary>
        /// Shows the objects of the list. The item whose value member equals selectedValue is
        /// selected; without one, the previous position is kept where it still exists.
        /// </summary>
        public void RefreshData(IEnumerable data, object selectedValue = null)
        {
            // Read before Clear, because clearing the items drops the selection.
            int oldIndex = listBox.SelectedIndex;
            listBox.BeginUpdate();
            listBox.Items.Clear();
            foreach (object item in data)
            {
                listBox.Items.Add(item);
            }

            listBox.EndUpdate();
            int index = -1;
            if (selectedValue != null)
            {
                // The search stops at the first match. Items without the property yield null,
                // which never equals a non-null selectedValue, and if no item matches, index stays
                // -1, so nothing is selected.
                for (int i = 0; i < listBox.Items.Count && index < 0; i++)
                {
                    object value = listBox.Items[i].GetType().GetProperty(valueMember)?.GetValue(listBox.Items[i]);
                    if (Equals(value, selectedValue))
                    {
                        index = i;
                    }
                }
            }
            else
            {
                // The old position is clamped into the new list. For example, old index 7 with 5
                // items gives 4, and no previous selection (-1) gives 0. An empty list gives -1.
                index = Math.Min(Math.Max(oldIndex, 0), listBox.Items.Count - 1);
            }

            listBox.SelectedIndex = index;
            ListBoxSelectorSelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        public object GetSelected()
        {
            return listBox.SelectedItem;
        }

        public void SetSelectedIndex(int index)
        {
            listBox.SelectedIndex = index;
        }

        public int GetItemCount()
        {
            return listBox.Items.Count;
        }

        public void SetListBoxSelectorInFocus()
        {
            listBox.Focus();
        }

        public void EnableListBoxSelector(bool enable)
        {
            listBox.Enabled = enable;
        }
    }
}
