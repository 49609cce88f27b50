namespace EvvaFen.BusinessLogic
{
    /// <summary>
    /// One saved layout of the open-transactions grid: the grid's layout XML, the split view and
    /// its own layout, and whether it is a global layout (GlobalID) or the user's own (ID).
    /// </summary>
    public class CTransactionGridLayout
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string XML { get; set; }
        public string SplitXML { get; set; }
        public E_SPLIT Split { get; set; }
        public bool SplitSyncronized { get; set; }
        public bool IsGlobal { get; set; }
        public int GlobalID { get; set; }

        public CTransactionGridLayoutInfo LayoutInfo
        {
            get { return new CTransactionGridLayoutInfo { ID = ID, Name = Name, IsGlobal = IsGlobal, GlobalID = GlobalID }; }
        }
    }
}
