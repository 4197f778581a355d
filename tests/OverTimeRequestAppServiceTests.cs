/*
 * Exercises both grid queries of OverTimeRequestAppService against one shared migrated database
 * seeded with five overtime requests of employee 2. GetAllForGridAsync takes a PagingRequestModel
 * search, and the test checks which requests each search returns, their order, the total count and
 * the joined names. GetAllForGrid takes a RequestSearchDto, and EF command logging counts the SQL
 * commands it sends. Each service is built for user 2 with a language, and the expected rows
 * follow from the seed's owners, statuses, languages and archive rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BLL.Workflow.AppServices.AdministrativeRequests;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Repositories;
using Dapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Models.Workflow.AdministrativeRequests;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.AdministrativeRequests.Dto.OverTimeRequest;
using Npgsql;
using SST.ExtensionMethods.Paging;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// Both grids of OverTimeRequestAppService, joined as the example joins them, on five
    /// requests of employee Ali Rezaei. User 2 is Sara Karimi's; user 1 is Global.CommonUserId.
    /// </summary>
    public class OverTimeRequestAppServiceTests
    {
        /// <summary>
        /// Lazy seeds the database once for both tests, which only read it. Key seed facts: request
        /// 4 belongs to user 3 and alone has cancellation and process values; request 2 is
        /// approved, belongs to user 1, and has two archive rows, the last one naming employee 3;
        /// request 3 is in "fa"; request 5 has no archive row.
        /// </summary>
        private static readonly Lazy<string> Database = new Lazy<string>(() =>
        {
            var connectionString = TestDatabase.CreateMigrated("workflow_grid");
            using var connection = new NpgsqlConnection(connectionString);
            connection.Execute(@"
INSERT INTO ""User"" (""UserId"", ""UserName"") VALUES (1, 'common'), (2, 'sara'), (3, 'omid');
INSERT INTO ""Employees"" (""EmployeeId"", ""UserId"", ""FirstName"", ""LastName"") VALUES (1, 2, 'Sara', 'Karimi'), (2, NULL, 'Ali', 'Rezaei'), (3, 3, 'Omid', 'Nazari');
INSERT INTO ""RequestType"" VALUES (1, 'Overtime');
INSERT INTO ""RequestStatus"" VALUES (1, 'In progress'), (2, 'Approved');
INSERT INTO ""CancellationNecessityType"" VALUES (1, 'Necessary');
INSERT INTO ""CompaniesProcess"" VALUES (1, 'Payroll');
INSERT INTO ""Requests"" (""RequestId"", ""TrackingNo"", ""RequestDate"", ""Description"", ""Lang"", ""RequestTypeId"", ""BelongsToUserId"", ""EmployeeId"", ""RequestStatusId"", ""CancellationNecessityTypeId"", ""CompaniesProcessId"") VALUES
    (1, 'OT-1', '2026-12-01+00', 'first', 'en', 1, 2, 2, 1, NULL, NULL),
    (2, 'OT-2', '2026-12-02+00', 'second', 'en', 1, 1, 2, 2, NULL, NULL),
    (3, 'OT-3', '2026-12-03+00', 'third', 'fa', 1, 2, 2, 1, NULL, NULL),
    (4, 'OT-4', '2026-12-04+00', 'fourth', 'en', 1, 3, 2, 1, 1, 1),
    (5, 'OT-5', '2026-12-05+00', 'fifth', 'en', 1, 2, 2, 1, NULL, NULL);
INSERT INTO ""RequestIssueArchive"" (""RequestId"", ""ExecuteEmployeeId"", ""IsLast"") VALUES
    (1, 1, true), (2, 1, false), (2, 3, true), (3, 1, true), (4, 1, true);");
            return connectionString;
        });

        /// <summary>
        /// The repository shares the service's context. The expectations below hold for the
        /// argument 2, the seeded user whose employee is employee 1.
        /// </summary>
        private static OverTimeRequestAppService Service(WorkflowContext context, string lang = "en")
        {
            return new OverTimeRequestAppService(context, new OverTimeRequestRepository(context), 2, lang);
        }

        /// <summary>
        /// Renders a page as "total: tracking numbers", for example "2: OT-4,OT-1", so one
        /// assertion checks the count, membership and order; an empty page gives "0: ".
        /// </summary>
        private static string Rows(PagingResult<OverTimeRequestGridDto> page)
        {
            return page.TotalCount + ": " + string.Join(",", page.Items.Select(r => r.TrackingNo));
        }

        [Fact]
        public async Task GetAllForGridAsyncPagesTheUsersRequestsThroughTheStoredFunctions()
        {
            using var context = TestDatabase.Context(Database.Value);
            async Task<string> Grid(OverTimeRequestViewModel search, int skipCount = 0, int pageSize = 10, string lang = "en")
            {
                return Rows(await Service(context, lang).GetAllForGridAsync(
                    new PagingRequestModel<OverTimeRequestViewModel> { SearchModel = search, SkipCount = skipCount, PageSize = pageSize }));
            }

            // With the flag set, the English requests that have any archive row naming employee 1
            // are returned newest first: OT-4, OT-2 and OT-1. OT-3 is excluded because it is in
            // "fa", and OT-5 because it has no archive row.
            var page = (await Service(context).GetAllForGridAsync(new PagingRequestModel<OverTimeRequestViewModel>
            {
                SearchModel = new OverTimeRequestViewModel { InEpsOrBackToThisEpsBefore = true },
                PageSize = 10
            })).Items.ToArray();
            Assert.Equal(new[] { "OT-4", "OT-2", "OT-1" }, page.Select(r => r.TrackingNo));
            var fourth = page[0];
            // The executor comes from request 4's last archive row, which names employee 1; the
            // cancellation and process names come from the only request with those ids set.
            Assert.Equal(
                ("Overtime", new DateTime(2026, 12, 4), "Ali Rezaei", "Sara Karimi", "In progress", "Necessary", "Payroll", "fourth"),
                (fourth.RequestTypeName, fourth.RequestDate, fourth.EmployeeFullName, fourth.ExecutorFullName, fourth.RequestStatusName,
                    fourth.CancellationNecessityTypeName, fourth.CompaniesProcessName, fourth.Description));
            // OT-2 matched through its earlier archive row, but its executor is taken from the
            // last row, which names employee 3.
            Assert.Equal("Omid Nazari", page[1].ExecutorFullName);

            // Without the flag, only requests whose last archive row names employee 1 remain; OT-2
            // drops out because its last row names employee 3.
            Assert.Equal("2: OT-4,OT-1", await Grid(new OverTimeRequestViewModel()));
            Assert.Equal("1: OT-2", await Grid(new OverTimeRequestViewModel { RequestStatusEnum = RequestStatusEnum.Approved, InEpsOrBackToThisEpsBefore = true }));
            // Without the flag, the approved OT-2 disappears, because it currently sits with
            // employee 3.
            Assert.Equal("0: ", await Grid(new OverTimeRequestViewModel { RequestStatusEnum = RequestStatusEnum.Approved }));
            Assert.Equal("1: OT-3", await Grid(new OverTimeRequestViewModel(), lang: "fa"));
            // A ScheduleBy equal to OT-2's date keeps OT-2 and OT-1 and drops OT-4, so it acts as
            // an inclusive upper bound on RequestDate.
            Assert.Equal("2: OT-2,OT-1", await Grid(new OverTimeRequestViewModel { ScheduleBy = new DateTime(2026, 12, 2, 0, 0, 0, DateTimeKind.Utc), InEpsOrBackToThisEpsBefore = true }));
            // Skipping one row with a page size of one still reports the full total of 3 and
            // returns the second-newest request.
            Assert.Equal("3: OT-2", await Grid(new OverTimeRequestViewModel { InEpsOrBackToThisEpsBefore = true }, skipCount: 1, pageSize: 1));
        }

        [Fact]
        public async Task GetAllForGridProjectsFiltersSortsAndPagesInOneQuery()
        {
            // Collects the text of every executed command, so the test can count the round trips
            // that GetAllForGrid makes.
            var commands = new List<string>();
            using var context = new WorkflowContext(new DbContextOptionsBuilder<WorkflowContext>()
                .UseNpgsql(Database.Value)
                .LogTo(commands.Add, new[] { RelationalEventId.CommandExecuted })
                .Options);
            var service = Service(context);

            // With 1 as the second argument, EmployeeFullName shows the owning user's UserName,
            // except for OT-2, which is owned by user 1 and shows the employee name.
            // ExecutorFullName comes from the last archive row and is null for OT-5, which has
            // none.
            var byUser = (await service.GetAllForGrid(new RequestSearchDto { PageNumber = 1, PageSize = 10, Sort = "TrackingNo" }, 1)).Items.ToArray();
            Assert.Equal(new[] { "sara", "Ali Rezaei", "sara", "omid", "sara" }, byUser.Select(r => r.EmployeeFullName));
            Assert.Equal(new[] { "Sara Karimi", "Omid Nazari", "Sara Karimi", "Sara Karimi", null }, byUser.Select(r => r.ExecutorFullName));
            // Two commands for five rows, the second of which mentions Employees, show that the
            // names are joined in SQL rather than fetched row by row.
            Assert.Equal(2, commands.Count);
            Assert.Contains("\"Employees\"", commands[1]);

            var byEmployee = await service.GetAllForGrid(new RequestSearchDto { PageNumber = 1, PageSize = 10 });
            Assert.All(byEmployee.Items, r => Assert.Equal("Ali Rezaei", r.EmployeeFullName));

            // The in-progress rows are OT-1, OT-3, OT-4 and OT-5, giving a total of 4. Sorted
            // newest first, they run OT-5, OT-4, OT-3, OT-1, so the 1-based page 2 of size 2 holds
            // OT-3 and OT-1.
            var filtered = await service.GetAllForGrid(new RequestSearchDto
            {
                PageNumber = 2,
                PageSize = 2,
                Sort = "RequestDate desc",
                Filter = "RequestStatusName == \"In progress\""
            });
            Assert.Equal("4: OT-3,OT-1", Rows(filtered));
        }
    }
}
