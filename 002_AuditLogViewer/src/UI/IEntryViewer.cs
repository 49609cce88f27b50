/*
 * Receives a new list of search results, or is told to clear them.
 */
using MiteVio;
using System.Collections.Generic;

namespace AuditLogViewer.UI
{
    public interface IEntryViewer
    {
        void NewEntriesList(IEnumerable<Entry> entries);
        void ClearEntriesList();
    }
}
