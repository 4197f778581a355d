using System;
using System.Threading.Tasks;
using BLL.Workflow.AppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Repositories;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.AdministrativeRequests.Dto.OverTimeRequest;
using SST.ExtensionMethods.Paging;

namespace Example
{
    /// <summary>
    /// Pages the overtime requests of a user both ways, on the database that WORKFLOW_CONNECTION
    /// names: dotnet run --project example -- USER_ID LANG
    /// </summary>
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            using var context = new WorkflowContextFactory().CreateDbContext(args);
            // args[0] is the user id and args[1] the language. A missing or non-numeric id throws
            // before any query runs.
            var service = new OverTimeRequestAppService(context, new OverTimeRequestRepository(context), int.Parse(args[0]), args[1]);

            // SkipCount is a row offset here, while the LINQ grid below takes a one-based page
            // number.
            Print("GetAllForGridAsync (stored functions)", await service.GetAllForGridAsync(new PagingRequestModel<OverTimeRequestViewModel>
            {
                SearchModel = new OverTimeRequestViewModel { InEpsOrBackToThisEpsBefore = true },
                SkipCount = 0,
                PageSize = 10
            }));
            // The trailing 1 selects the grid that the tests call "by user".
            Print("GetAllForGrid (LINQ)", await service.GetAllForGrid(new RequestSearchDto { PageNumber = 1, PageSize = 10, Sort = "RequestDate desc" }, 1));
        }

        private static void Print(string title, PagingResult<OverTimeRequestGridDto> page)
        {
            Console.WriteLine($"{title}: {page.TotalCount} in all");
            foreach (var row in page.Items)
            {
                // A request without an executor prints a dash.
                Console.WriteLine($"  {row.TrackingNo} | {row.RequestDate:yyyy-MM-dd} | {row.RequestTypeName} | {row.RequestStatusName} | {row.EmployeeFullName} | executor: {row.ExecutorFullName ?? "-"} | {row.Description}");
            }
        }
    }
}
