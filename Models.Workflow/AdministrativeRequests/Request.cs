using System;
using System.Collections.Generic;

namespace Models.Workflow.AdministrativeRequests
{
    public class Request
    {
        public int RequestId { get; set; }

        public string TrackingNo { get; set; }

        public DateTime RequestDate { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// GetAllForGridAsync returns only requests whose Lang matches the service's language;
        /// GetAllForGrid ignores it.
        /// </summary>
        public string Lang { get; set; }

        public int RequestTypeId { get; set; }

        public RequestType RequestType { get; set; }

        public int BelongsToUserId { get; set; }

        public User BelongsToUser { get; set; }

        public int EmployeeId { get; set; }

        public Employee Employee { get; set; }

        public int RequestStatusId { get; set; }

        public RequestStatus RequestStatus { get; set; }

        /// <summary>
        /// Both lookups are optional, and the grid shows a null name when one is unset.
        /// </summary>
        public int? CancellationNecessityTypeId { get; set; }

        public CancellationNecessityType CancellationNecessityType { get; set; }

        public int? CompaniesProcessId { get; set; }

        public CompaniesProcess CompaniesProcess { get; set; }

        public ICollection<RequestIssueArchive> RequestIssueArchives { get; set; }
    }
}
