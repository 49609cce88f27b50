/*
 * Lets a view be told the current data source as a string.
 */
namespace AuditLogViewer.UI
{
    public interface IDataSourceViewer
    {
        void SetDataSource(string dataSource);
    }
}
