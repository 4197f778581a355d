using Microsoft.EntityFrameworkCore;
using Models.Workflow.AdministrativeRequests;

namespace DAL.Workflow.ApplicationContext
{
    /// <summary>
    /// The workflow database on PostgreSQL. The tables of the administrative requests are
    /// reached through Requests and Employees; the types they point at are mapped with them.
    /// </summary>
    public class WorkflowContext : DbContext
    {
        public WorkflowContext(DbContextOptions<WorkflowContext> options)
            : base(options)
        {
        }

        public DbSet<Request> Requests { get; set; }

        public DbSet<Employee> Employees { get; set; }
    }
}
