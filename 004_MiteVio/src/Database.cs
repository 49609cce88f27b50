namespace MiteVio
{
    /// <summary>
    /// A static class containing values specific to the database Audit.NET uses to save logs.
    /// </summary>
    internal class Database
    {
        /// <summary>
        /// These names must match the existing table, since the provider does not create the
        /// schema. AuditLogReader also looks for dbo.AuditLog by these literal values.
        /// </summary>
        public const string SchemaName = "dbo";
        public const string TableName = "AuditLog";
        public const string IdColumnName = "EventId";
        public const string JSonColumnName = "JsonData";
        public const string UserIdColumnName = "UserId";
        public const string TimeStampColumnName = "TimeStamp";
        public const string EntryTypeColumnName = "EntryType";
    }
}
