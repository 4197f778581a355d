/*
 * Returns one page of overtime requests for the grid, for the current user and language, with the
 * total number of matching rows. Two repository calls run in turn and take the same search
 * filters. The first counts every match and the second fetches only the requested slice.
 */
using BLL.Workflow._IAppServices;
using BLL.Workflow._IAppServices.AdministrativeRequests;
using DAL.Workflow.Repositories.IRepositories;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.AdministrativeRequests.Dto.OverTimeRequest;
using SST.ExtensionMethods.Paging;
using System;
using System.Threading.Tasks;
using System.Transactions;

namespace BLL.Workflow.AppServices.AdministrativeRequests
{
    public partial class OverTimeRequestAppService : WFCommonRequestFunctions , IOverTimeRequestAppService, ILogData, ISendMailData
    {
        public async Task<PagingResult<OverTimeRequestGridDto>> GetAllForGridAsync(
    PagingRequestModel<OverTimeRequestViewModel> model)
        {
            // The count takes the same status, schedule and eps filters as the page query but no
            // skip or size, so the total covers every matching row.
            var totalCount = await _overTimeRequestRepository.GetCountAllSP_ForGrid(
                model.SearchModel.RequestStatusEnum,
                userId: _userId,
                lang: _userLang,
                scheduleBy: model.SearchModel.ScheduleBy,
                inEpsOrBackToThisEpsBefore: model.SearchModel.InEpsOrBackToThisEpsBefore
                );

            // SkipCount and PageSize are passed by position after scheduleBy, so they must stay in
            // this order.
            var queryResult = await _overTimeRequestRepository.GetAllSP_ForGrid(
                  model.SearchModel.RequestStatusEnum,
                  userId: _userId,
                  lang: _userLang,
                  scheduleBy: model.SearchModel.ScheduleBy,
                  model.SkipCount,
                  model.PageSize,
                  inEpsOrBackToThisEpsBefore: model.SearchModel.InEpsOrBackToThisEpsBefore);

            // The total is the overall match count, not the number of rows on this page.
            return new PagingResult<OverTimeRequestGridDto>(queryResult, totalCount);
        }
    }
}
