/*
 * Tests the viewer's reading side against a live database: each test first calls
 * AuditLogTestDatabase.Connect, which checks the connection and sets it on AuditLogReader. The
 * search test then points MiteVio.AuditLog at the same connection string, writes four entries, and
 * reads them back through AuditLogReader.GetMatchingEntries, so writer and reader meet only in the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AuditLogViewer.Persistence;
using MiteVio;
using Newtonsoft.Json.Linq;
using Xunit;
using static MiteVio.AuditLog;

namespace Tests.AuditLogViewer
{
    /// <summary>
    /// The viewer's jobs on the EvvaFen database: connect, list the users, and search the entries
    /// that MiteVio.AuditLog wrote.
    /// </summary>
    [Collection("MiteVio.AuditLog")]
    public class AuditLogSearchTests
    {
        [Fact]
        public void UserList_OfTheEvvaFenDatabase_HoldsItsUsers()
        {
            AuditLogTestDatabase.Connect();

            var users = UserPersistence.GetUserList();

            // The schema seeds the sysadmin user.
            Assert.Contains(users, user => user.UserName == "sysadmin" && user.Id > 0);
        }

        [Fact]
        public void Search_ByDateRangeEntryTypesAndUser_ReturnsTheEntriesWrittenThroughMiteVioAndNoOthers()
        {
            var connectionString = AuditLogTestDatabase.Connect();
            // A user id no other test or run writes, so earlier entries cannot match.
            var userId = new Random().Next(1000000, 2000000);
            // The lambda passed to Initialize captures this variable rather than its value, so
            // reassigning it further down changes the user of the entries written after that.
            var currentUserId = userId;
            var marker = Guid.NewGuid().ToString();
            AuditLog.Initialize(connectionString, ev => currentUserId, () => "viewer test", () => "tester");

            // Taken before any write, so every entry written here has a time stamp after it; the
            // last assertion checks exactly that.
            var dateFromUtc = DateTime.UtcNow.AddMinutes(-5);
            AuditLog.CreateLogEntry(EntryTypesPk.ManualRegistration, new { Marker = marker, Step = 1 });
            AuditLog.CreateLogEntry(EntryTypesPk.LoginOk, new { Marker = marker, Step = 2 });
            AuditLog.CreateLogEntry(EntryTypesPk.UndoUpdate, new { Marker = marker, Step = 3 });
            currentUserId = userId + 1;
            AuditLog.CreateLogEntry(EntryTypesPk.ManualRegistration, new { Marker = marker, Step = 4 });

            var entries = AuditLogReader.GetMatchingEntries(new SearchCriteria
            {
                DateFromUtc = dateFromUtc,
                DateToUtc = DateTime.UtcNow.AddMinutes(5),
                EntryTypesPk = new List<EntryTypesPk> { EntryTypesPk.ManualRegistration, EntryTypesPk.UndoUpdate },
                UserIds = new List<int> { userId },
            });

            // Of the four entries, step 2 is dropped by its type (LoginOk) and step 4 by its user
            // (userId + 1), leaving steps 1 and 3 in the order they were written.
            Assert.Equal(new[] { "ManualRegistration", "UndoUpdate" }, entries.Select(x => x.EntryType));
            // The written object comes back inside JsonData under "LogData", so its Step field
            // identifies each entry.
            Assert.Equal(new[] { 1, 3 }, entries.Select(x => (int)JObject.Parse(x.JsonData)["LogData"]["Step"]));
            Assert.All(entries, entry => Assert.Equal(marker, (string)JObject.Parse(entry.JsonData)["LogData"]["Marker"]));
            Assert.All(entries, entry => Assert.InRange(entry.TimeStampUTC, dateFromUtc, DateTime.UtcNow.AddMinutes(1)));
        }
    }
}
