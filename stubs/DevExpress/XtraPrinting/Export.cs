// Replacement for DevExpress.XtraPrinting and DevExpress.Export (not served by any registry here): the xlsx export
// options 001_EvvaFen passes to GridView.ExportToXlsx.
namespace DevExpress.Export
{
    public enum ExportType { Default, DataAware, WYSIWYG }
}

namespace DevExpress.XtraPrinting
{
    public class XlsxExportOptionsEx
    {
        public DevExpress.Export.ExportType ExportType { get; set; }
    }
}
