/*
 * Loads each user's id and name from the Users table of the database whose connection string
 * AuditLogReader holds. It returns null without querying when that string is null or empty.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using AuditLogViewer.Entities;
using MiteVio;

namespace AuditLogViewer.Persistence
{
    static class UserPersistence
    {
        public static List<User> GetUserList()
        {
            if (AuditLogReader.ConnectionString == null || AuditLogReader.ConnectionString.Equals(string.Empty))
            {
                return null;
            }

            var users = new List<User>();

            using (var conn = new SqlConnection(AuditLogReader.ConnectionString))
            {
                using (var command = new SqlCommand("SELECT UserID, UserName FROM Users", conn))
                {
                    conn.Open();

                    var sqlDataReader = command.ExecuteReader();
                    // Column 0 must be an int and column 1 a non-null string, since GetString
                    // throws on DBNull. There is no ORDER BY, so rows arrive in database order.
                    while (sqlDataReader.Read())
                    {
                        users.Add(new User { Id = sqlDataReader.GetInt32(0), UserName = sqlDataReader.GetString(1) });
                    }

                    conn.Close();
                    return users;
                }
            }
        }
    }
}
