namespace MiteVio
{
    using System;

    /// <summary>
    /// An object to represent a log entry in the database.
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// Gets or sets the name of the user that performed the action.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the JSON string that contains the information that was logged in the database.
        /// </summary>
        /// <value>A JSON string.</value>
        public string JsonData { get; set; }

        /// <summary>
        /// Gets or sets the time of the event.
        /// </summary>
        /// <value>The date and time is in UTC format.</value>
        public DateTime TimeStampUTC { get; set; }

        /// <summary>
        /// Gets the time of the event.
        /// </summary>
        public DateTime TimeStamp => TimeStampUTC.ToLocalTime();

        /// <summary>
        /// Gets or sets the type of entry in the log.
        /// </summary>
        /// <value>The string value should correspond to an element of <see cref="AuditLog.EntryTypesPk"/>.</value>
        public string EntryType { get; set; }
    }
}
