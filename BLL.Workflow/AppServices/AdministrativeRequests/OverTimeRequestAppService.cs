/*
 * Pages the request set into overtime grid rows. The constructor captures the context's Requests
 * set, and GetAllForGrid reads it without change tracking through a paging extension driven by
 * criteria built from the search DTO. Each row's employee name is either the owning user's name or
 * the employee's full name.
 */
using Dapper;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Repositories.IRepositories;
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using Microsoft.EntityFrameworkCore;
using SST.ExtensionMethods.Paging;
using System;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using SST.ExtensionMethods;
using Models.Workflow;
using BLL.Workflow;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService : WFCommonRequestFunctions, IOverTimeRequestAppService, ILogData, ISendMailData
    {
        private readonly IOverTimeRequestRepository _overTimeRequestRepository;
        private readonly IQueryable<Request> _requests;

        public OverTimeRequestAppService(WorkflowContext context, IOverTimeRequestRepository overTimeRequestRepository, int userId, string userLang)
            : base(context, userId, userLang)
        {
            _overTimeRequestRepository = overTimeRequestRepository;
            // A DbSet is a query source, so nothing is loaded here; every grid call composes a
            // fresh query against it.
            _requests = context.Requests;
        }

        /// <summary>
        /// Only displayUserName == 1 switches to user names. For example, with 1 and
        /// BelongsToUserId equal to Global.CommonUserId, the employee's first and last name is
        /// still shown. ExecutorFullName is null when no archive entry has IsLast set. When several
        /// employees match a last entry, FirstOrDefault keeps one of them without any defined
        /// order.
        /// </summary>
        public async Task<PagingResult<OverTimeRequestGridDto>> GetAllForGrid(RequestSearchDto search, byte displayUserName = 0)
        {
            //بناء الگوی صفحهبندی بر اساس پارامترهای ورودی که از صفحه 
            //ارسال شده است
            var pagingCriteria = new PagingCriteria<RequestSearchDto>(search);

            //فرآیند صفحهبندی نتایج جستوجو و نمایش آنها
            return await _requests.AsNoTracking().GetPaginationOutPutAsync(pagingCriteria, r => new OverTimeRequestGridDto
            {
                TrackingNo = r.TrackingNo,
                RequestTypeName = r.RequestType.RequestTypeName,
                RequestDate = r.RequestDate,
                EmployeeFullName =
                    displayUserName == 1 && r.BelongsToUserId != Global.CommonUserId
                        ? r.BelongsToUser.UserName
                        : r.Employee.FirstName + " " + r.Employee.LastName,
                ExecutorFullName = r.RequestIssueArchives.Any(o => o.IsLast)
                    ? _context.Employees.Where(e => r.RequestIssueArchives.Any(o => o.IsLast && o.ExecuteEmployeeId == e.EmployeeId)).Select(o => o.FirstName + " " + o.LastName).FirstOrDefault()
                    : null,
                RequestStatusName = r.RequestStatus.RequestStatusName,
                CancellationNecessityTypeName = r.CancellationNecessityType.CancellationNecessityTypeName,
                CompaniesProcessName = r.CompaniesProcess.CompaniesProcessName,
                Description = r.Description
            }, search);
        }
    }
}
