/*
 * Writes arrays of Entry to a temporary file through JSonEntryFile and reads them back with a
 * second instance, so only what reached the file survives. A second test checks that a JSON object
 * which is not a list is refused. Each test deletes its file in finally, even when an assertion
 * fails.
 */
using System;
using System.IO;
using System.Linq;
using AuditLogViewer.Persistence;
using MiteVio;
using Newtonsoft.Json;
using Xunit;

namespace Tests.AuditLogViewer
{
    /// <summary>
    /// Saving search results to a JSON file and opening them again (File menu of the main window).
    /// </summary>
    public class EntryFileTests
    {
        [Fact]
        public void SaveAndOpenResults_KeepsTheEntries()
        {
            // The second entry covers an empty user name, a time stamp with milliseconds late in
            // the day, and nested JSON data.
            var entries = new[]
            {
                new Entry { UserName = "sysadmin", EntryType = "LoginOk", TimeStampUTC = new DateTime(2024, 3, 1, 8, 15, 30, 120), JsonData = "{\"LogData\":\"a\"}" },
                new Entry { UserName = "", EntryType = "UndoUpdate", TimeStampUTC = new DateTime(2024, 3, 2, 23, 59, 59, 997), JsonData = "{\"LogData\":{\"Rows\":[1,2]}}" },
            };
            var file = Path.GetTempFileName();
            try
            {
                new JSonEntryFile(file).WriteEntitiesToFile(entries);
                var read = new JSonEntryFile(file).ReadEntitiesFromFile().ToList();

                // Comparing tuples requires the same order and every field equal, including
                // TimeStamp, which the test never sets itself.
                Assert.Equal(entries.Select(x => (x.UserName, x.EntryType, x.TimeStampUTC, x.TimeStamp, x.JsonData)),
                             read.Select(x => (x.UserName, x.EntryType, x.TimeStampUTC, x.TimeStamp, x.JsonData)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OpenResults_OfAJsonFileThatIsNoResultsList_Throws()
        {
            var file = Path.GetTempFileName();
            try
            {
                // A single object where the reader expects an array.
                File.WriteAllText(file, "{\"UserName\":\"sysadmin\"}");

                // The call itself must throw, so reading happens inside it and not when the result
                // is enumerated.
                Assert.Throws<JsonSerializationException>(() => new JSonEntryFile(file).ReadEntitiesFromFile());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
