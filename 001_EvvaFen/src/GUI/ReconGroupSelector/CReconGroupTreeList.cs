/*
 * Holds ReconGroupSelections, a plain pair of entity ID and reconciliation group ID.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;


namespace EvvaFen.GUI.ReconGroupSelector
{
    public class CReconGroupTreeList
    {
        public class ReconGroupSelections
        {
            public int EntityID { get; set; }
            public int ReconGroupID { get; set; }
        }
    }
}
