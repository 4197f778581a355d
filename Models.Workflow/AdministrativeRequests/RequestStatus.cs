namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// A lookup row. The grid's Filter matches on RequestStatusName.
    /// </summary>
    public class RequestStatus
    {
        public int RequestStatusId { get; set; }

        public string RequestStatusName { get; set; }
    }
}
