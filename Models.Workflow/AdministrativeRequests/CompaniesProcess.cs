namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// A lookup row. Request.CompaniesProcessId refers to it and may be null.
    /// </summary>
    public class CompaniesProcess
    {
        public int CompaniesProcessId { get; set; }

        public string CompaniesProcessName { get; set; }
    }
}
