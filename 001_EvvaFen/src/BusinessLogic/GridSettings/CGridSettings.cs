/*
 * Record for one saved grid layout: its ID, grid type, name and the layout XML text.
 */
namespace EvvaFen.BusinessLogic.GridSettings
{
    class CGridSettings
    {
        public class GridLayout 
        {
            public int GridLayoutID { get; set; }
            public int GridType { get; set; }
            public string Name { get; set; }
            public string XML { get; set; }
        }
    }
}
