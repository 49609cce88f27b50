using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// The import dialog: the import interfaces and their files, and the start of an import.
    /// CImport reads the cancel flag and, for database sources, the script chosen here.
    /// </summary>
    public partial class FUpdateSelections : Form
    {
        public static bool boolCancelImport;
        public static string strScript = "";
    }
}
