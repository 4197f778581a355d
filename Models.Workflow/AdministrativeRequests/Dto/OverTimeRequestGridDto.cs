using System;

namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class OverTimeRequestGridDto
    {
        public string TrackingNo { get; set; }

        public string RequestTypeName { get; set; }

        public DateTime RequestDate { get; set; }

        public string EmployeeFullName { get; set; }

        /// <summary>
        /// Null when the request has no executor archive entry, as for OT-5 in the tests.
        /// </summary>
        public string ExecutorFullName { get; set; }

        public string RequestStatusName { get; set; }

        public string CancellationNecessityTypeName { get; set; }

        public string CompaniesProcessName { get; set; }

        public string Description { get; set; }
    }
}
