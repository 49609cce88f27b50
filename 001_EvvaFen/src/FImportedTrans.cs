using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// The list of imported updates; it opens FBrowseImported for one update, showing its excluded
    /// rows when boolFBrowseExcluded is set.
    /// </summary>
    public partial class FImportedTrans : Form
    {
        public static bool boolFBrowseExcluded;
    }
}
