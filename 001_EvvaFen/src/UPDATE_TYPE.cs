namespace EvvaFen
{
    /// <summary>
    /// UpdateTrans.UpdateType of an accepted update. Imports are 1, deviations of the automatic
    /// reconciliation 3, manual registrations 4 and exports to an account 5; a deviation added by
    /// a reconciliation by hand is Add.
    /// </summary>
    public enum UPDATE_TYPE
    {
        Add = 2
    }
}
