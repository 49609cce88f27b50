/*
 * Holds one column's display settings as a plain record: its column and grid names, whether it is
 * shown, editable and filtered, its filter settings text and its sort order.
 */
namespace EvvaFen.BusinessLogic.ColumnSetting
{
    class CColumnSetting
    {
        public class ColumnSetting
        {
            public int ColumnsSettingsID { get; set; }
            public string ColumnsSettingsName { get; set; }
            public string ColumnName { get; set; }
            public string GridColumnName { get; set; }
            public bool ShowColumn { get; set; }
            public bool IsEditable { get; set; }
            public bool IsFiltered { get; set; }
            public string FilterSettings { get; set; }
            public int Order { get; set; }
        }
    }
}
