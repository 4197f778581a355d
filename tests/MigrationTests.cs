/*
 * Checks the EF Core migrations of WorkflowContext against a real PostgreSQL database. One test
 * migrates the database named in WORKFLOW_CONNECTION through the design-time factory, then reads
 * the catalog for the fat_ tables, their key counts, an index, column settings, comments,
 * functions and a trigger. The other fully migrates a separate database and then migrates it back
 * down to updateJobOfferRequest. Both rely on TestDatabase to drop and recreate their database
 * first, so reruns start from the prerequisites script alone.
 */
using System;
using System.Linq;
using DAL.Workflow.ApplicationContext;
using Dapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql;
using Xunit;

namespace Workflow.Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// The twelve tables the full migration must add, in the order TablesLike sorts them;
        /// fat_product_types is left out because, as the revert test shows, it already exists at
        /// updateJobOfferRequest.
        /// </summary>
        private static readonly string[] FatTables =
        {
            "fat_activity_category", "fat_employee", "fat_employee_org_info", "fat_finger_area_project",
            "fat_finger_categories", "fat_finger_category_project", "fat_finger_category_project_node",
            "fat_finger_workflow_info", "fat_job_title", "fat_process_node", "fat_process_node_category",
            "fat_skills_level"
        };

        /// <summary>
        /// Callers escape the underscore as \_ because in LIKE a bare _ matches any one character;
        /// "fat\\_%" thus keeps only names that begin with a literal "fat_".
        /// </summary>
        private static string[] TablesLike(NpgsqlConnection connection, string pattern)
        {
            return connection.Query<string>(
                "SELECT table_name FROM information_schema.tables WHERE table_schema = 'public' AND table_name LIKE @pattern ORDER BY table_name",
                new { pattern }).ToArray();
        }

        [Fact]
        public void DatabaseUpdateOnTheConnectionOfTheToolsCreatesTheWorkflowSchema()
        {
            // As the README runs it: prerequisites, then the EF tools through the design-time factory.
            var database = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("WORKFLOW_CONNECTION")).Database;
            var connectionString = TestDatabase.Create(database);
            using (var context = new WorkflowContextFactory().CreateDbContext(new string[0]))
            {
                // Migrate with no target applies every pending migration. The context is disposed
                // before the catalog is read.
                context.GetService<IMigrator>().Migrate();
            }

            using var connection = new NpgsqlConnection(connectionString);
            // Filtering out fat_product_types leaves exactly the twelve listed tables, which must
            // match in name and order.
            Assert.Equal(FatTables, TablesLike(connection, "fat\\_%").Where(t => t != "fat_product_types"));
            // Twelve primary keys means one for each listed table.
            Assert.Equal(12, connection.ExecuteScalar<int>(
                "SELECT count(*) FROM pg_constraint WHERE contype = 'p' AND conrelid::regclass::text LIKE 'fat\\_%' AND conrelid::regclass::text <> 'fat_product_types'"));
            // The foreign-key count includes fat_product_types, unlike the primary-key count
            // above.
            Assert.Equal(13, connection.ExecuteScalar<int>(
                "SELECT count(*) FROM pg_constraint WHERE contype = 'f' AND conrelid::regclass::text LIKE 'fat\\_%'"));
            Assert.Equal("CREATE UNIQUE INDEX \"IX_fat_employee_user_id\" ON public.fat_employee USING btree (user_id)",
                connection.ExecuteScalar<string>("SELECT indexdef FROM pg_indexes WHERE indexname = 'IX_fat_employee_user_id'"));
            // Three single-value lookups are joined by UNION ALL: identity generation BY DEFAULT
            // on FingerCategoryId, a false default for is_paused, and a nullable
            // ERPInquiryFormCode.
            Assert.Equal(new[] { "BY DEFAULT", "false", "YES" }, connection.Query<string>(
                "SELECT identity_generation FROM information_schema.columns WHERE table_name = 'fat_finger_categories' AND column_name = 'FingerCategoryId'"
                + " UNION ALL SELECT column_default FROM information_schema.columns WHERE table_name = 'fat_process_node' AND column_name = 'is_paused'"
                + " UNION ALL SELECT is_nullable FROM information_schema.columns WHERE table_name = 'fat_finger_area_project' AND column_name = 'ERPInquiryFormCode'"));
            // A top-level employee is inserted without a superior.
            connection.Execute(
                @"INSERT INTO fat_job_title (name) VALUES ('lead'); INSERT INTO fat_skills_level (name) VALUES ('senior');
                  INSERT INTO fat_employee (name, job_title_id, user_level) SELECT 'head', j.id, s.id FROM fat_job_title j, fat_skills_level s");
            // col_description with ordinal 1 reads the comment on the first column of
            // fat_finger_categories, and obj_description with 'pg_class' reads the table comment
            // of fat_process_node.
            Assert.Equal(new[] { "采购件型号ID（主键）", "指纹领域工 节点表" }, connection.Query<string>(
                "SELECT col_description('fat_finger_categories'::regclass, 1) UNION ALL SELECT obj_description('fat_process_node'::regclass, 'pg_class')"));
            // A count of exactly four also shows that none of these function names has a second
            // overload.
            Assert.Equal(4, connection.ExecuteScalar<int>(
                "SELECT count(*) FROM pg_proc WHERE proname IN ('delete_tables_with_prefix', 'process_workflow_notifications', 'calculate_next_notification_date', 'refresh_notification_view')"));
            Assert.Equal("notification_record", connection.ExecuteScalar<string>(
                "SELECT tgrelid::regclass::text FROM pg_trigger WHERE tgname = 'trigger_refresh_notification_view'"));
        }

        [Fact]
        public void RevertingToUpdateJobOfferRequestDropsTheTablesOfTheLaterMigrations()
        {
            // A separate database name keeps this test from disturbing the database the other test
            // migrates.
            var connectionString = TestDatabase.CreateMigrated("workflow_revert");
            using (var context = TestDatabase.Context(connectionString))
            {
                // Migrating to a named migration runs the Down steps of every later migration.
                context.GetService<IMigrator>().Migrate("updateJobOfferRequest");
                // One applied row shows that updateJobOfferRequest is the earliest migration and
                // everything after it was reverted.
                Assert.Equal(new[] { "20230731122602_updateJobOfferRequest" }, context.Database.GetAppliedMigrations());
            }

            using var connection = new NpgsqlConnection(connectionString);
            // fat_product_types survives the revert, while the other fat_ tables and every table
            // starting with "Request" are gone.
            Assert.Equal(new[] { "fat_product_types" }, TablesLike(connection, "fat\\_%"));
            Assert.Empty(TablesLike(connection, "Request%"));
        }
    }
}
