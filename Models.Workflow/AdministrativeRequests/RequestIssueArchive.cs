namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// One stage of a request's way through the workflow: the employee who executed it, and
    /// IsLast on the stage the request stands at now.
    /// </summary>
    public class RequestIssueArchive
    {
        public int RequestIssueArchiveId { get; set; }

        public int RequestId { get; set; }

        public int ExecuteEmployeeId { get; set; }

        public bool IsLast { get; set; }
    }
}
