using System.Threading.Tasks;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.AdministrativeRequests.Dto.OverTimeRequest;
using SST.ExtensionMethods.Paging;

namespace BLL.Workflow._IAppServices.AdministrativeRequests
{
    public interface IOverTimeRequestAppService
    {
        Task<PagingResult<OverTimeRequestGridDto>> GetAllForGridAsync(PagingRequestModel<OverTimeRequestViewModel> model);

        /// <summary>
        /// displayUserName is a byte defaulting to 0, so callers that omit it pass 0.
        /// </summary>
        Task<PagingResult<OverTimeRequestGridDto>> GetAllForGrid(RequestSearchDto search, byte displayUserName = 0);
    }
}
