using System;

namespace Models.Workflow.AdministrativeRequests.Dto.OverTimeRequest
{
    public class OverTimeRequestViewModel
    {
        public RequestStatusEnum? RequestStatusEnum { get; set; }

        public DateTime? ScheduleBy { get; set; }

        /// <summary>
        /// When true, the results also include requests this user's employee executed before,
        /// though not last.
        /// </summary>
        public bool InEpsOrBackToThisEpsBefore { get; set; }
    }
}
