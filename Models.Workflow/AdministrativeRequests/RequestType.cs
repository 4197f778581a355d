namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// A lookup row. Its name fills OverTimeRequestGridDto.RequestTypeName.
    /// </summary>
    public class RequestType
    {
        public int RequestTypeId { get; set; }

        public string RequestTypeName { get; set; }
    }
}
