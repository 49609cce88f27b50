namespace MiteVio
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// A search object that builds a SQL query out of the search criteria and returns all entries that fulfil the criteria.
    /// </summary>
    public class SearchCriteria
    {
        /// <summary>
        /// Gets or sets the start date to be used when searching the database.
        /// </summary>
        /// <value>The time to base a search on, an entry that has been logged before this time will not be found.</value>
        public DateTime? DateFromUtc { get; set; }

        /// <summary>
        /// Gets or sets the end date to be used when searching the database.
        /// </summary>
        /// <value>The time to base a search on, an entry that has been logged after this time will not be found.</value>
        public DateTime? DateToUtc { get; set; }

        /// <summary>
        /// Gets or sets the types of log entries to look for for Konto app.
        /// </summary>
        public List<AuditLog.EntryTypesPk> EntryTypesPk { get; set; }

        /// <summary>
        /// Gets or sets the types of log entries to look for for Bokslut app.
        /// </summary>
        /// <value>The list. </value>
        public List<AuditLog.EntryTypesPb> EntryTypesPb { get; set; }

        /// <summary>
        /// Gets or sets the users of the application to look for.
        /// </summary>
        public List<int> UserIds { get; set; }

        /// <summary>
        /// Produces a value such as "yyyy-MM-dd HH:mm:ss:fff" text, or an empty string for null.
        /// </summary>
        private string DateString(DateTime? date)
        {
            return date.HasValue ? date?.ToString("yyyy-MM-dd HH:mm:ss:fff") : string.Empty;
        }

        private string GetDateCriteria()
        {
            if (!DateFromUtc.HasValue && !DateToUtc.HasValue)
            {
                return null;
            }

            StringBuilder dateCriteria = new StringBuilder($"{Database.TimeStampColumnName} ");

            // BETWEEN includes both ends, but a single bound uses > or <, which excludes the bound
            // itself.
            if (DateFromUtc.HasValue && DateToUtc.HasValue)
            {
                dateCriteria.Append($"BETWEEN '{DateString(DateFromUtc)}' AND '{DateString(DateToUtc)}' ");
            }
            else if (DateFromUtc.HasValue)
            {
                dateCriteria.Append($"> '{DateString(DateFromUtc)}'");
            }
            else if (DateToUtc.HasValue)
            {
                dateCriteria.Append($"< '{DateString(DateToUtc)}'");
            }

            return dateCriteria.ToString();
        }

        private string GetEntryTypeCriteria()
        {
            if (EntryTypesPk == null && EntryTypesPb == null)
            {
                return null;
            }

            List<string> entryTypes;
            // If both lists are set, EntryTypesPk wins and EntryTypesPb is ignored.
            if (EntryTypesPk != null)
            {
                entryTypes = EntryTypesPk.Select(entryType => entryType.ToString()).ToList();
            }
            else
            {
                entryTypes = EntryTypesPb.Select(entryType => entryType.ToString()).ToList();
            }

            // An empty list adds no filter, so all types match rather than none.
            if (entryTypes.Count == 0)
            {
                return null;
            }

            // For [LoginOk, LogOff] this builds "EntryType IN ('LoginOk', 'LogOff')".
            StringBuilder entryTypeCriteria = new StringBuilder($"{Database.EntryTypeColumnName} IN (");
            foreach (var entryType in entryTypes)
            {
                entryTypeCriteria.Append("'" + entryType + "', ");
            }

            entryTypeCriteria.Remove(entryTypeCriteria.Length - 2, 2); // Remove final ', '
            entryTypeCriteria.Append(")");

            return entryTypeCriteria.ToString();
        }

        private string GetUserIdCriteria()
        {
            if (UserIds == null || UserIds.Count == 0)
            {
                return null;
            }

            // The column is qualified with the table name, so it does not clash with the joined
            // Users table. For [3, 7] this builds "[AuditLog].UserId IN (3, 7)".
            StringBuilder userIdCriteria = new StringBuilder($"[{Database.TableName}].{Database.UserIdColumnName} IN (");
            foreach (var userId in UserIds)
            {
                userIdCriteria.Append(userId.ToString() + ", ");
            }

            userIdCriteria.Remove(userIdCriteria.Length - 2, 2); // Remove final ', '
            userIdCriteria.Append(")");

            return userIdCriteria.ToString();
        }

        /// <summary>
        /// Each filter that is null or empty is left out. With none set, every entry is returned in
        /// timestamp order.
        /// </summary>
        internal string ToSql()
        {
            StringBuilder selectAuditLSqlQuery = new StringBuilder($"SELECT [{Database.TimeStampColumnName}], [UserName], [{Database.EntryTypeColumnName}], [{Database.JSonColumnName}] FROM [{Database.SchemaName}].[{Database.TableName}] LEFT JOIN [{Database.SchemaName}].[Users] ON [Users].UserID = [{Database.TableName}].[{Database.UserIdColumnName}]");
            string dateCriteria = GetDateCriteria();
            string entryTypeCriteria = GetEntryTypeCriteria();
            string userIdCriteria = GetUserIdCriteria();

            if ((dateCriteria != null) || (entryTypeCriteria != null) || (userIdCriteria != null))
            {
                selectAuditLSqlQuery.AppendLine("WHERE");
            }

            // Clauses are joined with AND in a fixed order: date, then entry type, then user.
            bool needAndInstr = false; // A boolean to control that only one instance of "AND" can appear between the two conditional clauses.
            if (dateCriteria != null)
            {
                selectAuditLSqlQuery.AppendLine(dateCriteria);
                needAndInstr = true;
            }

            if (entryTypeCriteria != null)
            {
                selectAuditLSqlQuery.AppendLine();
                if (needAndInstr)
                {
                    selectAuditLSqlQuery.Append("AND ");
                }

                selectAuditLSqlQuery.Append(entryTypeCriteria);
                needAndInstr = true;
            }

            if (userIdCriteria != null)
            {
                selectAuditLSqlQuery.AppendLine();
                if (needAndInstr)
                {
                    selectAuditLSqlQuery.Append("AND ");
                }

                selectAuditLSqlQuery.Append(userIdCriteria);
            }

            // Sort in time order
            selectAuditLSqlQuery.AppendLine($"ORDER BY [{Database.TimeStampColumnName}]");

            return selectAuditLSqlQuery.ToString();
        }
    }
}
