using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dapper;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Repositories.IRepositories;
using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;

namespace DAL.Workflow.Repositories
{
    /// <summary>
    /// Reads the overtime request grid from the database functions that the
    /// OverTimeRequestGridTables migration creates, over the context's connection.
    /// </summary>
    public class OverTimeRequestRepository : IOverTimeRequestRepository
    {
        private readonly WorkflowContext _context;

        public OverTimeRequestRepository(WorkflowContext context)
        {
            _context = context;
        }

        public Task<int> GetCountAllSP_ForGrid(RequestStatusEnum? requestStatusEnum, int userId, string lang, DateTime? scheduleBy, bool inEpsOrBackToThisEpsBefore)
        {
            // The enum is cast to int?, so a null status reaches the function as SQL NULL. Dapper
            // binds each anonymous property to the @ parameter of that name, so a rename on either
            // side breaks the binding.
            return _context.Database.GetDbConnection().ExecuteScalarAsync<int>(
                "SELECT get_count_all_overtime_requests_for_grid(@requestStatusId, @userId, @lang, @scheduleBy, @inEpsOrBackToThisEpsBefore)",
                new { requestStatusId = (int?)requestStatusEnum, userId, lang, scheduleBy, inEpsOrBackToThisEpsBefore });
        }

        public Task<IEnumerable<OverTimeRequestGridDto>> GetAllSP_ForGrid(RequestStatusEnum? requestStatusEnum, int userId, string lang, DateTime? scheduleBy, int skipCount, int pageSize, bool inEpsOrBackToThisEpsBefore)
        {
            // Dapper fills OverTimeRequestGridDto properties by column name, so the function's
            // output column names decide what gets populated.
            return _context.Database.GetDbConnection().QueryAsync<OverTimeRequestGridDto>(
                "SELECT * FROM get_all_overtime_requests_for_grid(@requestStatusId, @userId, @lang, @scheduleBy, @skipCount, @pageSize, @inEpsOrBackToThisEpsBefore)",
                new { requestStatusId = (int?)requestStatusEnum, userId, lang, scheduleBy, skipCount, pageSize, inEpsOrBackToThisEpsBefore });
        }
    }
}
