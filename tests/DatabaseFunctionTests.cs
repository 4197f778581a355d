using System;
using System.Linq;
using Dapper;
using Npgsql;
using Xunit;

namespace Workflow.Tests
{
    /// <summary>
    /// The functions and the trigger that FingerAreaProjectTables creates, each run in a
    /// transaction that is rolled back, on rows the test writes.
    /// </summary>
    public class DatabaseFunctionTests
    {
        /// <summary>
        /// Lazy, so the migrated database is created once, on first use, and shared by every test
        /// in this class.
        /// </summary>
        private static readonly Lazy<string> Database = new Lazy<string>(() => TestDatabase.CreateMigrated("workflow_functions"));

        /// <summary>
        /// The caller disposes both the connection and the transaction. The transaction is never
        /// committed, so nothing the test writes is kept.
        /// </summary>
        private static NpgsqlTransaction Begin(out NpgsqlConnection connection)
        {
            connection = new NpgsqlConnection(Database.Value);
            connection.Open();
            var transaction = connection.BeginTransaction();
            // SET LOCAL lasts only for this transaction. UTC fixes the wall-clock values that the
            // asserts compare.
            connection.Execute("SET LOCAL TIME ZONE 'UTC'", transaction: transaction);
            return transaction;
        }

        /// <summary>
        /// Status 1 and active true are fixed for every schedule. Storage is cast to an interval,
        /// and the results show it as the time of day on the chosen date.
        /// </summary>
        private static Guid Schedule(NpgsqlConnection connection, object values)
        {
            return connection.ExecuteScalar<Guid>(
                @"INSERT INTO selvavio_notification_schedule (template_setting_id, work_flow_id, status, active, should_notify_immediately,
                      push_frequency_id, storage, day_of_week, next_notification_date)
                  VALUES (@Template, @WorkFlowId, 1, true, @Immediately, @Frequency, @Storage::interval, @DayOfWeek, @Next) RETURNING id", values);
        }

        [Fact]
        public void CalculateNextNotificationDateFollowsTheFrequency()
        {
            using var transaction = Begin(out var connection);
            using (connection)
            {
                // Inserts a fresh schedule on each call, then asks the function for the next date
                // after the current one.
                DateTime Next(int? frequency, int? dayOfWeek, string current)
                {
                    var id = Schedule(connection, new { Template = (Guid?)null, WorkFlowId = 0, Immediately = false, Frequency = frequency, Storage = "08:30", DayOfWeek = dayOfWeek, Next = (DateTime?)null });
                    return connection.ExecuteScalar<DateTime>("SELECT calculate_next_notification_date(@id, @current::timestamptz)", new { id, current });
                }

                // 2025-04-23 is a Wednesday.
                Assert.Equal(new DateTime(2025, 4, 28, 8, 30, 0), Next(3, 1, "2025-04-23 10:00+00"));
                // Frequency 3 is weekly, and day 0 is Sunday. From Sunday the 27th the result is
                // the following Sunday, never the same day.
                Assert.Equal(new DateTime(2025, 5, 4, 8, 30, 0), Next(3, 0, "2025-04-27 10:00+00"));
                // Frequency 4 treats the day as a day of the month. The 10th has already passed on
                // the 15th, so the result falls on 10 May.
                Assert.Equal(new DateTime(2025, 5, 10, 8, 30, 0), Next(4, 10, "2025-04-15 10:00+00"));
                // Frequency 2 is daily: the next day at the stored time.
                Assert.Equal(new DateTime(2025, 4, 24, 8, 30, 0), Next(2, null, "2025-04-23 10:00+00"));
                // Frequency 1, and an unhandled value such as 9, return the current time
                // unchanged.
                Assert.Equal(new DateTime(2025, 4, 23, 10, 0, 0), Next(1, null, "2025-04-23 10:00+00"));
                Assert.Equal(new DateTime(2025, 4, 23, 10, 0, 0), Next(9, null, "2025-04-23 10:00+00"));
                // No schedule with that id: the null frequency takes the ELSE branch too.
                Assert.Equal(new DateTime(2025, 4, 23, 10, 0, 0), connection.ExecuteScalar<DateTime>(
                    "SELECT calculate_next_notification_date(gen_random_uuid(), '2025-04-23 10:00+00')"));
            }
        }

        [Fact]
        public void ProcessWorkflowNotificationsRecordsEachProjectOfADueSchedule()
        {
            using var transaction = Begin(out var connection);
            using (connection)
            {
                // Every record copies its title, content and code from this template.
                var template = connection.ExecuteScalar<Guid>(
                    "INSERT INTO selvavio_workflow_template_setting (code, title, content) VALUES ('T1', 'title', 'content') RETURNING id");
                // A null next date counts as due. notDue is dated tomorrow, so the function skips
                // it.
                var timed = Schedule(connection, new { Template = template, WorkFlowId = 7, Immediately = false, Frequency = 2, Storage = "08:00", DayOfWeek = (int?)null, Next = (DateTime?)null });
                var immediate = Schedule(connection, new { Template = template, WorkFlowId = 8, Immediately = true, Frequency = 1, Storage = (string)null, DayOfWeek = (int?)null, Next = (DateTime?)null });
                var notDue = Schedule(connection, new { Template = template, WorkFlowId = 7, Immediately = false, Frequency = 2, Storage = "08:00", DayOfWeek = (int?)null, Next = (DateTime?)DateTime.UtcNow.AddDays(1) });
                // Two projects are on workflow 7 and one on workflow 8. Workflow 9 has no
                // schedule, so its project gets no record.
                var projects = connection.Query<int>(
                    @"INSERT INTO fat_finger_area_project (name, work_flow_id, material_code_id, supplier_id, factory_id, factory_site_id,
                          product_type_id, fat_project_phase_item_id, material_code_classification_id)
                      SELECT 'project ' || w, w, 0, 0, 0, 0, 0, 0, 0 FROM unnest(ARRAY[7, 7, 8, 9]) AS w RETURNING id").ToArray();

                // The second run finds nothing due: the immediate schedule was sent once already.
                connection.Execute("SELECT process_workflow_notifications(); SELECT process_workflow_notifications()");

                // Exactly one record per project of a due schedule. notDue adds no duplicates for
                // workflow 7.
                Assert.Equal(projects.Take(3).Select(p => p.ToString()),
                    connection.Query<string>("SELECT business_key FROM selvavio_notification_record ORDER BY business_key::int"));
                // DISTINCT: every record of the first project carries the same template fields and
                // status 0.
                Assert.Equal(new[] { "title|content|T1|project 7|0" }, connection.Query<string>(
                    "SELECT DISTINCT record_title || '|' || record_content || '|' || process_code || '|' || project_plan_name || '|' || record_status FROM selvavio_notification_record WHERE business_key = @key",
                    new { key = projects[0].ToString() }));
                // now() is the transaction's start time, so it equals the evaluation time the
                // function stamped. The third column is null when no next date was set.
                var schedules = connection.Query<(Guid Id, bool Evaluated, bool? NextIsTomorrowAtEight)>(
                    @"SELECT id, last_evaluation_time = now(), next_notification_date = date_trunc('day', now()) + interval '1 day 8 hours'
                      FROM selvavio_notification_schedule").ToDictionary(s => s.Id);
                // Daily at a stored time of 08:00 gives tomorrow at 08:00.
                Assert.Equal((timed, true, true), schedules[timed]);
                // Evaluated, but left without a next date.
                Assert.Equal((immediate, true, null), schedules[immediate]);
                Assert.False(schedules[notDue].Evaluated);
            }
        }

        [Fact]
        public void InsertingANotificationRecordRefreshesTheAggregation()
        {
            using var transaction = Begin(out var connection);
            using (connection)
            {
                // Both rows go in through one statement. The trigger must have refreshed the
                // aggregation before the count below.
                connection.Execute("INSERT INTO notification_record (notification_type) VALUES ('Workflow'), ('Workflow')");

                Assert.Equal(2, connection.ExecuteScalar<int>("SELECT total FROM notification_3d_aggregation WHERE notification_type = 'Workflow'"));
            }
        }

        [Fact]
        public void DeleteTablesWithPrefixDropsTheFatTablesAndTheirForeignKeys()
        {
            using var transaction = Begin(out var connection);
            using (connection)
            {
                // The backslash makes LIKE match a literal underscore; a bare _ would match any
                // single character.
                const string fatTables = "SELECT count(*) FROM information_schema.tables WHERE table_schema = 'public' AND table_name LIKE 'fat\\_%'";
                // The twelve tables from later migrations, plus fat_product_types.
                Assert.Equal(13, connection.ExecuteScalar<int>(fatTables));

                // PostgreSQL DDL is transactional, so the drops are undone with the rollback and
                // the shared database keeps its tables.
                connection.Execute("SELECT delete_tables_with_prefix()");

                Assert.Equal(0, connection.ExecuteScalar<int>(fatTables));
            }
        }
    }
}
