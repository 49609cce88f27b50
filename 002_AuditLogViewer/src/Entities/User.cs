namespace AuditLogViewer.Entities
{
    /// <summary>
    /// A row of dbo.Users. ToString gives the name shown and filtered in the user list.
    /// </summary>
    class User
    {
        public int Id { get; set; }
        public string UserName { get; set; }

        public override string ToString()
        {
            return UserName;
        }
    }
}
