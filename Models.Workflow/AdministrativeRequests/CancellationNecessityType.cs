namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// A lookup row. Request.CancellationNecessityTypeId refers to it and may be null.
    /// </summary>
    public class CancellationNecessityType
    {
        public int CancellationNecessityTypeId { get; set; }

        public string CancellationNecessityTypeName { get; set; }
    }
}
