namespace Models.Workflow.AdministrativeRequests
{
    /// <summary>
    /// The request statuses; each value is the RequestStatusId of its RequestStatus row.
    /// </summary>
    public enum RequestStatusEnum
    {
        InProgress = 1,
        Approved = 2,
        Rejected = 3
    }
}
