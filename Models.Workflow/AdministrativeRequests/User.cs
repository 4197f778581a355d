namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// Employee.UserId and Request.BelongsToUserId both point at UserId.
    /// </summary>
    public class User
    {
        public int UserId { get; set; }

        public string UserName { get; set; }
    }
}
