/*
 * Builds throwaway PostgreSQL databases on the server that WORKFLOW_CONNECTION points to,
 * optionally migrates them, and makes WorkflowContext instances for them. Create always rebuilds
 * from scratch, and CreateMigrated adds every migration on top of it.
 */
using System;
using System.IO;
using DAL.Workflow.ApplicationContext;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace Workflow.Tests
{
    /// <summary>
    /// Makes a fresh database on the cluster that WORKFLOW_CONNECTION names and runs
    /// stubs/prerequisites.sql on it, as the README does before the migrations.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// Drop and create run while connected to the postgres database, because a database cannot
        /// be dropped while connected to itself; WITH (FORCE) ends other sessions on it. The
        /// prerequisites script is then read from the test output folder and run on the new
        /// database, whose connection string is returned.
        /// </summary>
        public static string Create(string name)
        {
            var builder = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("WORKFLOW_CONNECTION"));
            builder.Database = "postgres";
            Execute(builder.ConnectionString, $"DROP DATABASE IF EXISTS \"{name}\" WITH (FORCE)");
            Execute(builder.ConnectionString, $"CREATE DATABASE \"{name}\"");
            builder.Database = name;
            Execute(builder.ConnectionString, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "prerequisites.sql")));
            return builder.ConnectionString;
        }

        /// <summary>
        /// Migrate applies all migrations, and the context is disposed before the string is
        /// returned.
        /// </summary>
        public static string CreateMigrated(string name)
        {
            var connectionString = Create(name);
            using (var context = Context(connectionString))
            {
                context.Database.Migrate();
            }
            return connectionString;
        }

        public static WorkflowContext Context(string connectionString)
        {
            return new WorkflowContext(new DbContextOptionsBuilder<WorkflowContext>().UseNpgsql(connectionString).Options);
        }

        /// <summary>
        /// Each call opens and disposes its own connection and sends the whole SQL text as one
        /// command.
        /// </summary>
        private static void Execute(string connectionString, string sql)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
