/*
 * Holds the settings for a SQL Server connection and builds a connection string from them. The
 * Category, Description and DisplayName attributes group and label the properties when they are
 * shown in a property grid. GetConnectionString passes a fixed template with $ placeholders to
 * FormatConnectionString, which fills each placeholder from one property. QuoteValue wraps the
 * user name and password only when they need it.
 */
using System.ComponentModel;

namespace AuditLogViewer.Persistence
{
    class DatabaseConnectionProperties
    {
        [Category("Database")]
        public string Server { get; set; } = "";
        [Category("Database")]
        public string Database { get; set; } = "";
        [Category("Database")]
        [Description("Timeout used when connecting to the database in seconds, default 30")]
        public int Timeout { get; set; } = 30;
        [Category("Login")]
        [Description("When used User name and password will not be used")]
        [DisplayName("Use windows authentication")]
        public bool UseWindowsAuthentication { get; set; } = true;
        [Category("Login")]
        [Description("User Name to use when login into the database")]
        [DisplayName("User name")]
        public string UserName { get; set; }
        [Category("Login")]
        [Description("Password to use when login into the database")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        public string GetConnectionString()
        {
            // With Server "db1", Database "Audit", Timeout 30 and Windows authentication on, this
            // yields "Data Source=db1; Initial Catalog=Audit;Connect Timeout=30;Integrated
            // Security=SSPI;User Id=;Password=".
            return FormatConnectionString("Data Source=$Server; " +
                                          "Initial Catalog=$Database;" +
                                          "Connect Timeout=$Timeout;" +
                                          "Integrated Security=$WinAuth;" +
                                          "User Id=$Username;" +
                                          "Password=$Password");
        }

        /// <summary>
        /// Every $ placeholder is replaced by plain text substitution, except that user name and
        /// password are quoted when they contain characters that would break connection string parsing.
        /// With Windows authentication on, user name and password are replaced by empty strings.
        /// </summary>
        public string FormatConnectionString(string formatString)
        {
            // Each chained Replace scans the whole string, and Server and Database go in without
            // quoting. A placeholder missing from formatString is simply skipped, so callers may
            // pass their own template.
            return formatString.Replace("$Server", Server)
                .Replace("$Database", Database)
                .Replace("$Timeout", Timeout.ToString())
                .Replace("$Username", UseWindowsAuthentication ? "" : QuoteValue(UserName))
                .Replace("$Password", UseWindowsAuthentication ? "" : QuoteValue(Password))
                .Replace("$WinAuth", UseWindowsAuthentication ? "SSPI" : "false");
        }

        /// <summary>
        /// Null, empty, and values with none of ; = ' " and no leading or trailing spaces are
        /// returned unchanged.
        /// </summary>
        private static string QuoteValue(string value)
        {
            if (string.IsNullOrEmpty(value) ||
                (value.IndexOfAny(new[] { ';', '=', '\'', '"' }) < 0 && value.Trim() == value))
                return value;
            // Any other value is wrapped in double quotes, and each inner quote is doubled: a;b
            // becomes "a;b", and ab"c becomes "ab""c".
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
