/*
 * Holds one grid column's display settings as plain properties: its names, whether it is shown,
 * editable or filtered, its filter text and its order.
 */
namespace EvvaFen
{
    // Handling settings for columns in each grid.
    class CColumnSettings
    {

        public int ID { get; set; }

        public string Name { get; set; }

        public string ColumnName { get; set; }

        public string GridColumnName { get; set; }

        public bool ShowColumn { get; set; }

        public bool IsEditable { get; set; }

        public bool IsFiltered { get; set; }

        public string FilterSettings { get; set; }

        public int Order { get; set; }

       
    }
       
}
