using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;

namespace DAL.Workflow.Repositories.IRepositories
{
    public interface IOverTimeRequestRepository
    {
        /// <summary>
        /// Takes the same filters as GetAllSP_ForGrid minus skipCount and pageSize. Pass identical
        /// values so the total matches the pages.
        /// </summary>
        Task<int> GetCountAllSP_ForGrid(RequestStatusEnum? requestStatusEnum, int userId, string lang, DateTime? scheduleBy, bool inEpsOrBackToThisEpsBefore);

        Task<IEnumerable<OverTimeRequestGridDto>> GetAllSP_ForGrid(RequestStatusEnum? requestStatusEnum, int userId, string lang, DateTime? scheduleBy, int skipCount, int pageSize, bool inEpsOrBackToThisEpsBefore);
    }
}
