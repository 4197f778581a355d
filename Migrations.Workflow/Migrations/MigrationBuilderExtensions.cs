using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

namespace Migrations.Workflow.Migrations
{
    /// <summary>
    /// Creates a table from EF Core's own EntityTypeBuilder calls: the first builder declares the
    /// id, the second the key and the other columns, the optional third the indexes.
    /// </summary>
    public static class MigrationBuilderExtensions
    {
        public static void CreateTable(this MigrationBuilder migrationBuilder, string name,
            Action<EntityTypeBuilder> idBuilder, Action<EntityTypeBuilder> columnsBuilder,
            Action<EntityTypeBuilder> indexesBuilder = null)
        {
            var entityType = new ModelBuilder().Entity(name);
            idBuilder(entityType);
            columnsBuilder(entityType);
            indexesBuilder?.Invoke(entityType);

            var table = new CreateTableOperation { Name = name };
            foreach (var property in entityType.Metadata.GetProperties())
            {
                var column = new AddColumnOperation
                {
                    Name = property.Name,
                    Table = name,
                    ClrType = Nullable.GetUnderlyingType(property.ClrType) ?? property.ClrType,
                    IsNullable = property.IsNullable,
                    MaxLength = property.GetMaxLength(),
                    Comment = property.GetComment()
                };
                if (property.FindAnnotation(RelationalAnnotationNames.DefaultValue) != null)
                {
                    column.DefaultValue = property.GetDefaultValue();
                }
                column.AddAnnotations(property.GetAnnotations().Where(a => a.Name.StartsWith("Npgsql:", StringComparison.Ordinal)));
                table.Columns.Add(column);
            }

            table.PrimaryKey = new AddPrimaryKeyOperation
            {
                Name = "PK_" + name,
                Table = name,
                Columns = entityType.Metadata.FindPrimaryKey().Properties.Select(p => p.Name).ToArray()
            };
            migrationBuilder.Operations.Add(table);

            foreach (var index in entityType.Metadata.GetIndexes())
            {
                var columns = index.Properties.Select(p => p.Name).ToArray();
                migrationBuilder.Operations.Add(new CreateIndexOperation
                {
                    Name = "IX_" + name + "_" + string.Join("_", columns),
                    Table = name,
                    Columns = columns,
                    IsUnique = index.IsUnique
                });
            }
        }
    }
}
