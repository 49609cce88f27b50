namespace AuditLogViewer
{
    /// <summary>
    /// A SaaS build picks its database among the connections stored in the registry; this
    /// build lets the user type the connection in.
    /// </summary>
    static class AppSettings
    {
        public static bool IsSaasBuild { get; } = false;
    }
}
