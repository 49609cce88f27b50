namespace AuditLogViewer.UI
{
    /// <summary>
    /// An item of a checked list box that remembers its own check mark, so the mark survives
    /// filtering and rebinding the box.
    /// </summary>
    class CheckedItem
    {
        public object Item { get; }
        public bool IsChecked { get; set; }

        public CheckedItem(object item)
        {
            Item = item;
        }

        public override string ToString()
        {
            return Item.ToString();
        }
    }
}
