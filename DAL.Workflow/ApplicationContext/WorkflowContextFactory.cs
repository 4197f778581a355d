using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace DAL.Workflow.ApplicationContext
{
    /// <summary>
    /// Creates the context for the EF tools (dotnet ef database update), on the database that
    /// the WORKFLOW_CONNECTION environment variable names.
    /// </summary>
    public class WorkflowContextFactory : IDesignTimeDbContextFactory<WorkflowContext>
    {
        public WorkflowContext CreateDbContext(string[] args)
        {
            var options = new DbContextOptionsBuilder<WorkflowContext>()
                .UseNpgsql(Environment.GetEnvironmentVariable("WORKFLOW_CONNECTION"))
                .Options;
            return new WorkflowContext(options);
        }
    }
}
