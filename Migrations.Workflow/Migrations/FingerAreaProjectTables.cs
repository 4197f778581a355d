/*
 * Builds the PostgreSQL schema for the workflow context as an Entity Framework Core migration:
 * projects and their process nodes, per-project workflow totals, activity categories, skill
 * levels, job titles, employees and their organisations, and link tables between categories,
 * projects and nodes. Up makes sure the pg_trgm extension exists, creates the tables, and adds
 * each foreign key only after both of its tables exist, so the order of the CreateTable and
 * AddForeignKey calls matters. It then queues raw SQL that puts database comments on tables and
 * columns. That SQL also installs PL/pgSQL functions for dropping the tables, writing notification
 * records and computing the next notification time, plus a trigger that refreshes a materialized
 * view. Down drops all twelve tables in reverse dependency order, removing the employee foreign
 * keys before the employee tables.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using DAL.Workflow.ApplicationContext;

namespace Migrations.Workflow.Migrations
{
    [DbContext(typeof(WorkflowContext))]
    [Migration("20250422113209_FingerAreaProjectTables")]
    public partial class FingerAreaProjectTables : Migration
    {

        /// <summary>
        /// EF Core records each call on migrationBuilder as an operation and runs them in the order
        /// they were added. A table must therefore be created before any AddForeignKey or COMMENT
        /// ON statement that names it. The Npgsql EnsurePostgresExtension call at the top emits
        /// CREATE EXTENSION IF NOT EXISTS, so it does not fail when pg_trgm is already installed.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // 确保拓展已创建
            migrationBuilder.EnsurePostgresExtension("pg_trgm");

            #region 创建表

            // This is the project table at the centre of the schema. fat_process_node,
            // fat_finger_workflow_info and fat_finger_category_project each point to its id with
            // Restrict, so a project row cannot be deleted while any of those rows still refer to
            // it. Each CreateTable call here passes the table name, then a lambda declaring the
            // identity id column, then one for the remaining columns and the key, then one for the
            // indexes.
            migrationBuilder.CreateTable("fat_finger_area_project",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   // id is the single-column key. Every foreign key in this migration that targets
                   // this table points at it. UseIdentityColumn makes PostgreSQL assign the value
                   // on insert.
                   builder.HasKey("id");
                   // code and name are capped at 50 characters. No unique index is declared on
                   // either, so two projects may share a code.
                   builder.Property<string>("code").HasMaxLength(50);
                   builder.Property<string>("name").HasMaxLength(50);
                   // The columns from material_code_id through material_code_classification_id,
                   // except project_phase_name, are non-nullable ints, so a row must carry a value
                   // for each. This migration adds no foreign key for any of them; only the
                   // indexes below back them.
                   builder.Property<int>("material_code_id").HasComment("物料编码配置表 id");
                   builder.Property<int>("supplier_id").HasComment("供应商配置表 id");
                   builder.Property<int>("factory_id").HasComment("工厂配置表 id");
                   builder.Property<int>("factory_site_id").HasComment("站点配置表 id");
                   builder.Property<int>("product_type_id").HasComment("产品型号表 id");
                   builder.Property<int>("fat_project_phase_item_id").HasComment("FAT 与项目阶段的对应关系表 id");
                   // project_phase_name is plain text with no link to fat_project_phase_item_id.
                   // Keeping the two in step is left to whatever writes the row.
                   builder.Property<string>("project_phase_name").HasMaxLength(50).HasComment("项目阶段");
                   builder.Property<int>("material_code_classification_id").HasComment("物料编码分类表 id");
                   // work_flow_id is a required int. process_workflow_notifications picks the
                   // projects for a schedule by matching this column, and the index below serves
                   // that WHERE clause.
                   builder.Property<int>("work_flow_id");
                   // The database default of false means an insert that omits this column starts
                   // the project as not approved.
                   builder.Property<bool>("is_approval_pass").HasDefaultValue(false);
                   // latest_status_id is nullable, so a new project may have no status yet. It is
                   // still indexed below.
                   builder.Property<int?>("latest_status_id");
                   // Unlike the other text columns on this table, work_flow_code has no length
                   // cap.
                   builder.Property<string>("work_flow_code");
                   // Npgsql maps DateTimeOffset to timestamp with time zone, which stores an
                   // instant. Nothing here checks that the planned end is after the planned start.
                   builder.Property<DateTimeOffset?>("product_plan_start_time");
                   builder.Property<DateTimeOffset?>("product_plan_end_time");
                   // inquiry_sheet_name allows 200 characters, four times the 50 used for most
                   // names here.
                   builder.Property<string>("inquiry_sheet_name").HasMaxLength(200);
                   // These name columns sit beside the matching id columns as plain text. No
                   // constraint ties a name to its id, so a name stays as written if the
                   // referenced row changes.
                   builder.Property<string>("project_phase_stakeholder_name").HasMaxLength(50);
                   builder.Property<string>("material_code_name").HasMaxLength(50);
                   builder.Property<string>("material_code_classification_name").HasMaxLength(50);
                   builder.Property<string>("supplier_name").HasMaxLength(50);
                   // is_delivered defaults to false. delivery_date is nullable and is not tied to
                   // the flag by any constraint.
                   builder.Property<bool>("is_delivered").HasDefaultValue(false);
                   builder.Property<DateTimeOffset?>("delivery_date");
                   // is_overdue is nullable, so it has three states: true, false, or null when
                   // nothing has set it.
                   builder.Property<bool?>("is_overdue");
                   // remaining_days and expected_delivery_days are nullable whole numbers of days.
                   // Nothing here computes them.
                   builder.Property<int?>("remaining_days");
                   builder.Property<int?>("expected_delivery_days");
                   // process_step_type is a nullable int. Its values are not defined in this
                   // migration.
                   builder.Property<int?>("process_step_type");
                   // These three timestamps are nullable. How the two deadlines are derived is
                   // described only by the column comments set further down.
                   builder.Property<DateTimeOffset?>("review_date");
                   builder.Property<DateTimeOffset?>("review_deadline");
                   builder.Property<DateTimeOffset?>("special_handle_deadline");
                   // latest_total_record_status is a nullable int. No lookup table or check
                   // constraint limits its values.
                   builder.Property<int?>("latest_total_record_status");
                   builder.Property<string>("product_type_name").HasMaxLength(50);
                   // buyer_id and current_activity_id are nullable ints with indexes but no
                   // foreign key.
                   builder.Property<int?>("buyer_id");
                   builder.Property<int?>("product_type_stakeholder_type");
                   builder.Property<int?>("current_activity_id");
                   // The PascalCase name creates the quoted identifier "FactoryId". Raw SQL must
                   // quote it, as the COMMENT ON statements below do. It is a separate, nullable
                   // column from the required factory_id.
                   builder.Property<int?>("FactoryId").HasComment("基础工厂表id");
                   // The ERP inquiry form fields are all nullable. Code and name allow 150
                   // characters, the link 300 and the old state 50, while the current state is an
                   // int.
                   builder.Property<string>("ERPInquiryFormCode").HasMaxLength(150).HasComment("ERP询价单编码");
                   builder.Property<string>("ERPInquiryFormName").HasMaxLength(150).HasComment("ERP询价单描述");
                   builder.Property<string>("ERPInquiryFormLink").HasMaxLength(300).HasComment("ERP询价单链接");
                   builder.Property<int?>("ERPInquiryFormState").HasComment("ERP询价单状态");
                   builder.Property<string>("ERPInquiryFormOldState").HasMaxLength(50).HasComment("ERP询价单旧状态");
               },
               builder =>
               {
                   // These are twelve single-column, non-unique indexes, one per id column,
                   // including the nullable ones. A lookup by any of these ids avoids a full table
                   // scan, at the cost of one more index update on every insert or change.
                   builder.HasIndex(new[] { "material_code_id" });
                   builder.HasIndex(new[] { "supplier_id" });
                   builder.HasIndex(new[] { "product_type_id" });
                   builder.HasIndex(new[] { "fat_project_phase_item_id" });
                   builder.HasIndex(new[] { "material_code_classification_id" });
                   builder.HasIndex(new[] { "latest_status_id" });
                   builder.HasIndex(new[] { "current_activity_id" });
                   builder.HasIndex(new[] { "buyer_id" });
                   builder.HasIndex(new[] { "factory_id" });
                   builder.HasIndex(new[] { "factory_site_id" });
                   builder.HasIndex(new[] { "work_flow_id" });
                   builder.HasIndex(new[] { "FactoryId" });
               });


            // Each row is a node belonging to one project. It tracks pause, breakdown and bypass
            // periods, each with a flag, a start and end time, a running hour total and, for pause
            // and bypass, a reason. Nothing in the schema checks that a flag and its times agree.
            migrationBuilder.CreateTable("fat_process_node",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   builder.HasKey("id");
                   builder.Property<string>("code").HasMaxLength(50);
                   builder.Property<string>("name").HasMaxLength(50);
                   builder.Property<string>("description").HasMaxLength(200);
                   builder.Property<DateTimeOffset?>("start_time");
                   builder.Property<DateTimeOffset?>("end_time");
                   // fat_finger_area_project_id is a required int. Its foreign key is added only
                   // after both this table and the project table exist.
                   builder.Property<int>("fat_finger_area_project_id").HasComment("指纹领域项目表 id");
                   // Both state flags default to false, so a node inserted without them is neither
                   // paused nor broken down.
                   builder.Property<bool>("is_paused").HasDefaultValue(false);
                   builder.Property<bool>("is_breakdown").HasDefaultValue(false);
                   // The pause and breakdown start and end times are all nullable. No check keeps
                   // an end time after its start time.
                   builder.Property<DateTimeOffset?>("pause_start_time");
                   builder.Property<DateTimeOffset?>("pause_end_time");
                   builder.Property<DateTimeOffset?>("breakdown_start_time");
                   builder.Property<DateTimeOffset?>("breakdown_end_time");
                   // The three hour totals are whole-number ints that default to 0. Any fraction
                   // of an hour is lost when a value is written.
                   builder.Property<int>("breakdown_total_hours").HasDefaultValue(0);
                   builder.Property<int>("pause_total_hours").HasDefaultValue(0);
                   builder.Property<int>("bypass_total_hours").HasDefaultValue(0);
                   // is_bypass defaults to false. Its times and bypass_total_hours follow the same
                   // pattern as the pause and breakdown columns.
                   builder.Property<bool>("is_bypass").HasDefaultValue(false);
                   builder.Property<DateTimeOffset?>("bypass_start_time");
                   builder.Property<DateTimeOffset?>("bypass_end_time");
                   // bypass_reason and pause_reason allow up to 200 characters. There is no reason
                   // column for breakdowns.
                   builder.Property<string>("bypass_reason").HasMaxLength(200);
                   builder.Property<string>("pause_reason").HasMaxLength(200);
                   // latest_process_node_status is a nullable int. The COMMENT ON statement
                   // further down lists the status names stored with it.
                   builder.Property<int?>("latest_process_node_status");
                   // is_review and is_special_handle default to false, so a node is an ordinary
                   // node unless one of them is set.
                   builder.Property<bool>("is_review").HasDefaultValue(false);
                   builder.Property<bool>("is_special_handle").HasDefaultValue(false);
                   // A node inserted without a level gets 1.
                   builder.Property<int>("level").HasDefaultValue(1);
                   // is_active defaults to false, so a new node is not the active one until
                   // something sets it.
                   builder.Property<bool>("is_active").HasDefaultValue(false);
               },
               builder =>
               {
                   // PostgreSQL does not index referencing columns automatically. This index lets
                   // a project's nodes be listed, and lets the Restrict check on a project delete
                   // run, without scanning the whole table.
                   builder.HasIndex(new[] { "fat_finger_area_project_id" });
               });

            // This table holds per-project duration and overtime totals. There is no unique index
            // on fat_finger_area_project_id, so a project may have several rows here.
            migrationBuilder.CreateTable("fat_finger_workflow_info",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   builder.HasKey("id");
                   // The self, other and total durations are hour counts stored as ints that
                   // default to 0, per their column comments.
                   builder.Property<int>("total_self_duration").HasDefaultValue(0).HasComment("活动自身执行时长（单位：小时）");
                   builder.Property<int>("total_other_duration").HasDefaultValue(0).HasComment("活动外部位置耗时（单位：小时）");
                   builder.Property<int>("total_duration").HasDefaultValue(0).HasComment("项目总耗时（单位：小时，需与 pause_total_hours、breakdown_total_hours 区分）");
                   // The workday and calendar totals are counted in days, while
                   // total_workhour_duration is counted in hours.
                   builder.Property<int>("total_workday_duration").HasDefaultValue(0).HasComment("总工作日耗时（单位：天）");
                   builder.Property<int>("total_calendar_duration").HasDefaultValue(0).HasComment("总自然日耗时（单位：天）");
                   builder.Property<int>("total_workhour_duration").HasDefaultValue(0).HasComment("总工作时耗时（单位：小时）");
                   // project_stage is the only int here without a default, so each insert must
                   // supply it. The column comment names 0, 1 and 2, but no check constraint
                   // rejects other values.
                   builder.Property<int>("project_stage").HasComment("活动阶段（0-未开始，1-进行中，2-已完成，建议枚举管理）");
                   // is_overtime defaults to false. overtime_hours defaults to 0 and is not tied
                   // to the flag by any constraint.
                   builder.Property<bool>("is_overtime").HasDefaultValue(false).HasComment("是否有超时（0-无超时，1-有超时）");
                   builder.Property<int>("overtime_hours").HasDefaultValue(0).HasComment("总超期时长（单位：小时）");
                   // fat_finger_area_project_id is a required int. Its Restrict foreign key is
                   // added after the project table exists.
                   builder.Property<int>("fat_finger_area_project_id").HasComment("指纹领域项目表 id");
               },
               builder =>
               {
                   // This index backs the foreign key to the project table, for lookups and for
                   // delete checks on the project.
                   builder.HasIndex(new[] { "fat_finger_area_project_id" });
               });

            // This is a lookup table of skill levels with code, name and description. The empty
            // last lambda declares no indexes. fat_employee.user_level references its id.
            migrationBuilder.CreateTable("fat_skills_level",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
                   builder =>
                   {
                       // This id is the target of fk_fat_employee_user_levels.
                       builder.HasKey("id");
                       builder.Property<string>("code").HasMaxLength(50);
                       builder.Property<string>("name").HasMaxLength(50);
                       builder.Property<string>("description").HasMaxLength(200);
                   },
               builder => { });
            // This is a lookup table of activity categories. fat_process_node_category references
            // its id, and no indexes are declared beyond the key.
            migrationBuilder.CreateTable("fat_activity_category",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   // This id is the target of the activity category foreign key on
                   // fat_process_node_category.
                   builder.HasKey("id");
                   builder.Property<string>("code").HasMaxLength(50);
                   builder.Property<string>("name").HasMaxLength(50);
                   builder.Property<string>("description").HasMaxLength(200);
               },
               builder => { });



            // This is a lookup table of job titles. Unlike the other CreateTable calls, no index
            // lambda is passed, so the table has no index beyond its key.
            // fat_employee.job_title_id references its id.
            migrationBuilder.CreateTable("fat_job_title",
                       builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
                       builder =>
                       {
                           // This id is the target of fk_fat_employee_job_titles.
                           builder.HasKey("id");
                           builder.Property<string>("code").HasMaxLength(50);
                           builder.Property<string>("name").HasMaxLength(50);
                           builder.Property<string>("description").HasMaxLength(200);
                       });



            // Employee table tying a base user to a job title, a skill level and a superior. The
            // job title and skill level links are required ints with Restrict, so the referenced
            // rows must be present first.
            migrationBuilder.CreateTable("fat_employee",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   // This id is referenced by fat_employee_org_info.employee_id and by this
                   // table's own super_id.
                   builder.HasKey("id");
                   // user_id is nullable and has a unique index below, so each base user maps to
                   // at most one employee row.
                   builder.Property<int?>("user_id").HasComment("BASE_员工表ID");
                   // code, name and description follow the same 50/50/200 length pattern as the
                   // lookup tables.
                   builder.Property<string>("code").HasMaxLength(50);
                   builder.Property<string>("name").HasMaxLength(50);
                   builder.Property<string>("description").HasMaxLength(200);
                   // super_id is nullable, so a top-level employee is saved without a superior id.
                   builder.Property<int?>("super_id").HasComment("上级表ID");
                   // job_title_id is a non-nullable int, so every employee needs a job title.
                   builder.Property<int>("job_title_id").HasComment("职称表ID");
                   // user_level is a non-nullable int whose foreign key targets
                   // fat_skills_level.id, not a numeric level.
                   builder.Property<int>("user_level").HasComment("技能等级表ID");
               },
               builder =>
               {
                   // These are indexes on each column that later gets a foreign key, plus user_id.
                   builder.HasIndex(new[] { "job_title_id" });
                   builder.HasIndex(new[] { "super_id" });
                   // The unique index rejects a second employee row for the same user_id.
                   // PostgreSQL treats NULLs as distinct here, so any number of rows may leave
                   // user_id null.
                   builder.HasIndex(new[] { "user_id" }).IsUnique();
                   builder.HasIndex(new[] { "user_level" });
               });

            // Each row links one employee to one organisation. No unique index covers employee_id
            // and org_id, so the same pair may appear twice, and several rows for one employee may
            // have is_main set.
            migrationBuilder.CreateTable("fat_employee_org_info",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   builder.HasKey("id");
                   // employee_id has a Restrict foreign key to fat_employee. org_id is required
                   // but has no foreign key in this migration.
                   builder.Property<int>("employee_id").HasComment("员工表ID");
                   builder.Property<int>("org_id").HasComment("基础组织Id");
                   // org_code and org_name are text stored beside org_id. No constraint ties them
                   // to it.
                   builder.Property<string>("org_code").HasMaxLength(50);
                   builder.Property<string>("org_name").HasMaxLength(50);
                   // is_main defaults to false, so a new link is not the main organisation unless
                   // it is set.
                   builder.Property<bool>("is_main").HasDefaultValue(false);
               },
               builder =>
               {
                   // Both link columns are indexed. employee_id also backs the Restrict check when
                   // an employee row is deleted.
                   builder.HasIndex(new[] { "employee_id" });
                   builder.HasIndex(new[] { "org_id" });
               });

            // This is added only after both employee tables exist. With Restrict, deleting an
            // employee that still has organisation rows fails until those rows are removed.
            migrationBuilder.AddForeignKey("fk_fat_employee_org_info_fat_employee_employee_id",
                table: "fat_employee_org_info",
                column: "employee_id",
                principalTable: "fat_employee",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);

            // This ties user_level to fat_skills_level.id. For example, deleting skill level 2 is
            // rejected while any employee has user_level 2.
            migrationBuilder.AddForeignKey("fk_fat_employee_user_levels",
                table: "fat_employee",
                column: "user_level",
                principalTable: "fat_skills_level",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);

            // This ties job_title_id to fat_job_title.id. A job title still held by any employee
            // cannot be deleted.
            migrationBuilder.AddForeignKey("fk_fat_employee_job_titles",
                table: "fat_employee",
                column: "job_title_id",
                principalTable: "fat_job_title",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);

            // Self-reference: an employee's superior, when given, must be an existing fat_employee row.
            migrationBuilder.AddForeignKey("fk_fat_employee_employee",
                table: "fat_employee",
                column: "super_id",
                principalTable: "fat_employee",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);


            // This links each process node to its project. It is added only after both tables
            // exist. Deleting a project with nodes fails until the nodes are removed.
            migrationBuilder.AddForeignKey("fk_fat_finger_area_project_fat_process_node_fat_finger_area_pr",
                   table: "fat_process_node",
                   column: "fat_finger_area_project_id",
                   principalTable: "fat_finger_area_project",
                   principalColumn: "id",
                   onDelete: ReferentialAction.Restrict);

            // This links workflow totals to their project with Restrict. A project with workflow
            // rows cannot be deleted first.
            migrationBuilder.AddForeignKey("fk_fat_finger_workflow_info_fat_finger_area_project_fat_finger_",
               table: "fat_finger_workflow_info",
               column: "fat_finger_area_project_id",
               principalTable: "fat_finger_area_project",
               principalColumn: "id",
               onDelete: ReferentialAction.Restrict);


            // This is a link table between process nodes and activity categories. It is created
            // after both of those tables so its foreign keys can be added.
            migrationBuilder.CreateTable("fat_process_node_category",
               builder => builder.Property<int>("id").ValueGeneratedOnAdd().UseIdentityColumn(),
               builder =>
               {
                   // Both link columns are nullable, so a row may name only a node, only a
                   // category or neither. A foreign key does not check a null value.
                   builder.HasKey("id");
                   builder.Property<int?>("fat_process_node_id");
                   builder.Property<int?>("fat_activity_category_id");
               },
               builder =>
               {
                   // These indexes let the link rows be looked up from either side, and back the
                   // Restrict checks on node and category deletes.
                   builder.HasIndex(new[] { "fat_process_node_id" });
                   builder.HasIndex(new[] { "fat_activity_category_id" });
               });



            // This table uses PascalCase column names and a key called FingerCategoryId instead of
            // id. Foreign keys that target it must name FingerCategoryId, and raw SQL must quote
            // these names.
            migrationBuilder.CreateTable("fat_finger_categories",
                      builder => builder.Property<int>("FingerCategoryId").ValueGeneratedOnAdd().UseIdentityColumn(),
                      builder =>
                      {
                          builder.HasKey("FingerCategoryId");
                          builder.Property<string>("Code").HasMaxLength(50);
                          builder.Property<string>("Name").HasMaxLength(50);
                          builder.Property<string>("Description").HasMaxLength(200);
                          // ProductTypeId is nullable. Its foreign key points to
                          // fat_product_types.id, a table that Up does not create, so it must
                          // already exist.
                          builder.Property<int?>("ProductTypeId").HasComment("采购件型号");
                      },
                      builder =>
                      {
                          // This index on ProductTypeId backs the foreign key to
                          // fat_product_types.
                          builder.HasIndex(new[] { "ProductTypeId" });
                      });
            // This links a finger category to a project. Both ids are required, and this table is
            // in turn the parent of fat_finger_category_project_node.
            migrationBuilder.CreateTable("fat_finger_category_project",
              builder => builder.Property<int>("FingerCategoryProjectId").ValueGeneratedOnAdd().UseIdentityColumn(),
              builder =>
              {
                  builder.HasKey("FingerCategoryProjectId");
                  builder.Property<string>("Code").HasMaxLength(50);
                  builder.Property<string>("Name").HasMaxLength(50);
                  builder.Property<string>("Description").HasMaxLength(200);
                  // FatFingerCategoryId refers to fat_finger_categories.FingerCategoryId, not to a
                  // column named id.
                  builder.Property<int>("FatFingerCategoryId").HasComment("采购件-模块");
                  // FatFingerAreaProjectId refers to fat_finger_area_project.id, under a
                  // PascalCase name unlike the snake_case fat_finger_area_project_id used
                  // elsewhere.
                  builder.Property<int>("FatFingerAreaProjectId").HasComment("采购件项目");
              },
              builder =>
              {
                  // Both foreign key columns are indexed. No unique index prevents the same
                  // category and project pair from appearing twice.
                  builder.HasIndex(new[] { "FatFingerAreaProjectId" });
                  builder.HasIndex(new[] { "FatFingerCategoryId" });
              });
            // This links a category-project row to a process node. Both ids are required, and both
            // foreign keys are Restrict.
            migrationBuilder.CreateTable("fat_finger_category_project_node",
             builder => builder.Property<int>("FingerCategoryProjectNodeId").ValueGeneratedOnAdd().UseIdentityColumn(),
             builder =>
             {
                 builder.HasKey("FingerCategoryProjectNodeId");
                 builder.Property<string>("Code").HasMaxLength(50);
                 builder.Property<string>("Name").HasMaxLength(50);
                 builder.Property<string>("Description").HasMaxLength(200);
                 // FingerCategoryProjectId refers to fat_finger_category_project's key.
                 // FatProcessNodeId refers to fat_process_node.id.
                 builder.Property<int>("FingerCategoryProjectId").HasComment("采购件-工艺路线");
                 builder.Property<int>("FatProcessNodeId").HasComment("工艺路线-节点");
             },
             builder =>
             {
                 // These two indexes back the Restrict checks when a process node or a
                 // category-project row is deleted.
                 builder.HasIndex(new[] { "FatProcessNodeId" });
                 builder.HasIndex(new[] { "FingerCategoryProjectId" });
             });



            // Added after fat_activity_category exists. Deleting a category still named by a link
            // row fails.
            migrationBuilder.AddForeignKey("fk_fat_process_node_category_fat_activity_category_fat_activity",
               table: "fat_process_node_category",
               column: "fat_activity_category_id",
               principalTable: "fat_activity_category",
               principalColumn: "id",
               onDelete: ReferentialAction.Restrict);

            // Added after fat_process_node exists. Together with the category-project-node key
            // below, a node cannot be deleted while either link table still references it.
            migrationBuilder.AddForeignKey("fk_fat_process_node_category_fat_process_node_fat_process_node_",
               table: "fat_process_node_category",
               column: "fat_process_node_id",
               principalTable: "fat_process_node",
               principalColumn: "id",
               onDelete: ReferentialAction.Restrict);
            // This points at fat_product_types, which Up does not create. The migration stops here
            // with an error if that table or its id column is not already in the database.
            migrationBuilder.AddForeignKey("FK_fat_finger_categories_fat_product_type_ProductTypeId",
                table: "fat_finger_categories",
                column: "ProductTypeId",
                principalTable: "fat_product_types",
                principalColumn: "id",
                onDelete: ReferentialAction.Restrict);
            // This links category projects to the project table. A project with category-project
            // rows cannot be deleted first.
            migrationBuilder.AddForeignKey("fk_fat_finger_category_projects_fat_finger_area_projects_fat_fin",
                   table: "fat_finger_category_project",
                   column: "FatFingerAreaProjectId",
                   principalTable: "fat_finger_area_project",
                   principalColumn: "id",
                   onDelete: ReferentialAction.Restrict);

            // The principal column is FingerCategoryId, the key name chosen for
            // fat_finger_categories.
            migrationBuilder.AddForeignKey("fk_fat_finger_category_projects_fat_finger_categories_FatFingerC",
                   table: "fat_finger_category_project",
                   column: "FatFingerCategoryId",
                   principalTable: "fat_finger_categories",
                   principalColumn: "FingerCategoryId",
                   onDelete: ReferentialAction.Restrict);

            // The principal column is FingerCategoryProjectId, the key of
            // fat_finger_category_project.
            migrationBuilder.AddForeignKey("fk_fat_finger_category_project_node_fat_finger_category_projects",
                   table: "fat_finger_category_project_node",
                   column: "FingerCategoryProjectId",
                   principalTable: "fat_finger_category_project",
                   principalColumn: "FingerCategoryProjectId",
                   onDelete: ReferentialAction.Restrict);

            // This closes the chain project → category project → node link → process node. A
            // delete at any level is rejected while rows below it remain.
            migrationBuilder.AddForeignKey("fk_fat_finger_category_project_node_fat_process_node_FatProcessN",
                   table: "fat_finger_category_project_node",
                   column: "FatProcessNodeId",
                   principalTable: "fat_process_node",
                   principalColumn: "id",
                   onDelete: ReferentialAction.Restrict);
            #endregion


            #region 注释以及默认视图
            // Each Sql call queues one statement after the CREATE TABLE operations above. COMMENT
            // ON replaces any comment already on the object, so each statement sets the final text
            // for its table or column. The snake_case names need no quotes because they are
            // already lower case.
            var RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_process_node is '指纹领域工 节点表'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.id is '主键ID'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.code is '节点编码'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.name is '节点名称'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.description is '节点描述'");
            // start_time and end_time get their own comments here. Neither has a HasComment in the
            // table definition.
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.start_time is '实际比开始时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.end_time is '实际比完成时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.is_paused is '是否处于暂停状态'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.pause_start_time is '暂停操作开始时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.pause_end_time is '暂停操作结束时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.is_breakdown is '是否处于故障状态'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.breakdown_start_time is '故障操作开始时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.breakdown_end_time is '故障操作结束时间'");
            // The three hour-total comments give the unit as hours, matching the int columns that
            // default to 0.
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.breakdown_total_hours is '故障总耗时（单位：小时）'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.pause_total_hours is '暂停总耗时（单位：小时）'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.bypass_total_hours is '当前阶段内忽略总耗时（单位：小时）'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.is_bypass is '阶段内是否有忽略'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.bypass_start_time is '当前阶段真正忽略开始时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.bypass_end_time is '当前阶段真正忽略结束时间'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.bypass_reason is '忽略原因'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.pause_reason is '暂停原因'");
            // The <br/> in this text is stored literally. PostgreSQL keeps comment text as given
            // and does not interpret markup.
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.latest_process_node_status is '最新的工艺路线状态 <br/> 待开工 ,已开工 ,已暂停 工艺路线[],已完成,故障挂起,已取消,逾期异常,忽略,已跳过,重开工,中止'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.is_review is '是否为评审节点'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.is_special_handle is '是否为特殊处理节点'");
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.level is '节点层级'");
            // After this statement every fat_process_node column has a comment except
            // fat_finger_area_project_id, which keeps its HasComment text.
            RGN_fat_process_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node.is_active is '是否为活动节点'");

            #region fat_finger_workflow_info 表注释
            // These texts match the HasComment values on the same columns. Because COMMENT ON
            // overwrites, these are the ones left in the database.
            var RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_finger_workflow_info is '指纹工作流信息存储表'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.id is '工作流信息ID（主键）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.total_self_duration is '活动自身执行时长（单位：小时）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.total_other_duration is '活动外部位置耗时（单位：小时）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.total_duration is '项目总耗时（单位：小时，需与 pause_total_hours、breakdown_total_hours 区分）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.total_workday_duration is '总工作日耗时（单位：天）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.total_calendar_duration is '总自然日耗时（单位：天）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.total_workhour_duration is '总工作时耗时（单位：小时）'");
            // This comment documents 0, 1 and 2 for project_stage, but the column accepts any int.
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.project_stage is '活动阶段（0-未开始，1-进行中，2-已完成，建议枚举管理）'");
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.is_overtime is '是否有超时（0-无超时，1-有超时）'");
            // fat_finger_area_project_id gets no COMMENT ON here. Its only comment is its
            // HasComment text.
            RGN_fat_finger_workflow_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_workflow_info.overtime_hours is '总超期时长（单位：小时）'");
            #endregion fat_finger_workflow_info 表注释

            #region fat_skills_level 表注释
            // The skill level table gets a table comment plus one comment for each of its four
            // columns.
            var RGN_fat_skills_level_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_skills_level is '技能等级表'");
            RGN_fat_skills_level_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_skills_level.id is '技能等级ID（主键）'");
            RGN_fat_skills_level_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_skills_level.code is '技能等级编码'");
            // The level names listed in this comment are sample values for name. The table itself
            // holds no rows after this migration.
            RGN_fat_skills_level_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_skills_level.name is '技能等级名称  <br/> 1级、2级、3级、4级'");
            RGN_fat_skills_level_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_skills_level.description is '技能等级描述'");
            #endregion fat_skills_level 表注释

            #region fat_activity_category 表注释
            // The activity category table and its four columns are commented the same way as the
            // skill levels.
            var RGN_fat_activity_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_activity_category is '活动类别表'");
            RGN_fat_activity_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_activity_category.id is '活动类别ID（主键）'");
            RGN_fat_activity_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_activity_category.code is '活动类别编码'");
            // The category names here are described in the comment only. This migration inserts no
            // rows.
            RGN_fat_activity_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_activity_category.name is '活动类别名称   <br /> 自身时长,自身工时,外部耗时,完成项目'");
            RGN_fat_activity_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_activity_category.description is '活动类别描述'");
            #endregion fat_activity_category 表注释

            #region fat_finger_categories 表注释
            // In a verbatim C# string, doubled quotes produce a literal quote, so the SQL reads
            // "FingerCategoryId". Without the quotes PostgreSQL folds the name to lower case and
            // does not find the column.
            var RGN_fat_finger_categories_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_finger_categories is '采购件型号'");
            RGN_fat_finger_categories_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_categories.""FingerCategoryId"" is '采购件型号ID（主键）'");
            RGN_fat_finger_categories_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_categories.""Code"" is '采购件型号编码'");
            RGN_fat_finger_categories_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_categories.""Name"" is '采购件型号名称'");
            RGN_fat_finger_categories_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_categories.""Description"" is '采购件型号描述'");
            // ProductTypeId gets the same comment text as the table itself.
            RGN_fat_finger_categories_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_categories.""ProductTypeId"" is '采购件型号'");
            #endregion fat_finger_categories 表注释

            #region fat_finger_category_project 表注释
            // The quoted PascalCase names follow the same rule as for fat_finger_categories.
            var RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_finger_category_project is '关联采购件型号与采购件项目'");
            RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project.""FingerCategoryProjectId"" is '指纹品类项目表ID（主键）'");
            RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project.""Code"" is '指纹品类项目表编码'");
            RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project.""Name"" is '指纹品类项目表名称'");
            RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project.""Description"" is '指纹品类项目表描述'");
            RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project.""FatFingerCategoryId"" is '采购件-模块'");
            // These two comments match the HasComment values on FatFingerCategoryId and
            // FatFingerAreaProjectId.
            RGN_fat_finger_category_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project.""FatFingerAreaProjectId"" is '采购件项目'");
            #endregion fat_finger_category_project 表注释

            #region fat_finger_category_project_node 表注释
            // No COMMENT ON here covers FingerCategoryProjectId or FatProcessNodeId. Their
            // HasComment texts are the only comments declared for them.
            var RGN_fat_finger_category_project_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_finger_category_project_node is '关联采购件型号项目工艺路线和路线节点'");
            RGN_fat_finger_category_project_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project_node.""FingerCategoryProjectNodeId"" is '指纹品类项目工艺路线节点表ID（主键）'");
            RGN_fat_finger_category_project_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project_node.""Code"" is '指纹品类项目工艺路线节点表编码'");
            RGN_fat_finger_category_project_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project_node.""Name"" is '指纹品类项目工艺路线节点表名称'");
            RGN_fat_finger_category_project_node_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_category_project_node.""Description"" is '指纹品类项目工艺路线节点表描述'");
            #endregion fat_finger_category_project_node 表注释

            #region fat_job_title 表注释
            // The job title table gets a table comment and one per column.
            var RGN_fat_job_title_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_job_title is '职称表'");
            RGN_fat_job_title_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_job_title.id is '职称ID（主键）'");
            RGN_fat_job_title_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_job_title.code is '职称编码'");
            // The title names listed are descriptive only. No rows are inserted.
            RGN_fat_job_title_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_job_title.name is '职称名称  <br/> 品质职称1、品质职称2、生产职称1、生产职称2、采购职称、包装职称、工艺职称'");
            RGN_fat_job_title_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_job_title.description is '职称描述'");
            #endregion fat_job_title 表注释

            #region fat_employee 表注释
            // Every fat_employee column is commented here, so these texts replace the HasComment
            // values on user_id, super_id, job_title_id and user_level.
            var RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_employee is 'FAT员工表'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.id is 'FAT员工表ID（主键）'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.user_id is 'BASE_员工表ID'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.code is 'FAT员工表编码'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.name is 'FAT员工表名称'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.description is 'FAT员工表描述'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.super_id is '上级表ID'");
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.job_title_id is '职称ID'");
            // This comment names user_level as the skill level table id, which matches its foreign
            // key to fat_skills_level.
            RGN_fat_employee_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee.user_level is '技能等级表ID'");
            #endregion fat_employee 表注释

            #region fat_employee_org_info 表注释
            // All six fat_employee_org_info columns get comments. org_id and employee_id had
            // HasComment text that is replaced here.
            var RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_employee_org_info is 'FAT员工表的员工与组织的关系'");
            RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee_org_info.id is 'FAT员工表的员工与组织的关系ID（主键）'");
            RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee_org_info.org_id is '基础组织Id'");
            RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee_org_info.org_code is '基础组织编码'");
            RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee_org_info.org_name is '基础组织名称'");
            RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee_org_info.employee_id is '员工ID'");
            // The comment calls is_main the main department flag. No constraint limits it to one
            // row per employee.
            RGN_fat_employee_org_info_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_employee_org_info.is_main is '是否为主要部门'");
            #endregion fat_employee_org_info 表注释

            #region fat_process_node_category 表注释
            // The link table and both of its nullable id columns get comments.
            var RGN_fat_process_node_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_process_node_category is '指纹领域工艺路线节点对应活动类别表'");
            RGN_fat_process_node_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node_category.id is '指纹领域工艺路线节点对应活动类别表ID（主键）'");
            RGN_fat_process_node_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node_category.fat_process_node_id is '指纹领域工艺路线节点表ID'");
            RGN_fat_process_node_category_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_process_node_category.fat_activity_category_id is '活动类别ID'");
            #endregion fat_process_node_category 表注释


            // The table comment includes a trailing space inside the quotes, which is stored as
            // written.
            var RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON table fat_finger_area_project is '指纹领域项目表 '");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.id is '主键 ID'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.code is '指纹领域项目编码'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.name is '指纹领域项目名称'");
            // These id comments repeat the HasComment texts on the same columns, so the result is
            // unchanged whichever is applied last.
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.material_code_id is '物料编码配置表 id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.supplier_id is '供应商配置表 id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.factory_id is '工厂配置表 id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.factory_site_id is '站点配置表 id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.product_type_id is '产品型号表 id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.fat_project_phase_item_id is 'FAT 与项目阶段的对应关系表 id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.project_phase_name is '项目阶段'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.material_code_classification_id is '物料编码分类表 id'");
            // work_flow_id had no HasComment. This is its only comment.
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.work_flow_id is '工作流ID'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.is_approval_pass is '是否通过审批'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.latest_status_id is '最新 状态ID'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.work_flow_code is '工作流编码'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.product_plan_start_time is '生产计划开始时间'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.product_plan_end_time is '生产计划完成时间'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.inquiry_sheet_name is '询价单 描述'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.project_phase_stakeholder_name is '项目阶段干系人名称'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.material_code_name is '物料编码名称'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.material_code_classification_name is '物料编码分类名称'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.supplier_name is '供应商名称'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.is_delivered is '是否交付'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.delivery_date is '交付日期'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.is_overdue is '是否逾期'");
            // remaining_days and expected_delivery_days are commented as day counts, which matches
            // their int type.
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.remaining_days is '预计剩余天数'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.expected_delivery_days is '预计交付天数'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.process_step_type is '工艺路线节点类型'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.review_date is '评审日期'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.review_deadline is '遍历节点的评审截至时间按照时间大小取最小或者取最大'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.special_handle_deadline is '遍历节点的特殊处理截至时间按照时间大小取最小或者取最大'");
            // latest_total_record_status is commented here but has no HasComment in the table
            // definition.
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.latest_total_record_status is '最新的工艺路线大状态'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.buyer_id is '采购员ID'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.product_type_stakeholder_type is '产品型号的干系人类型'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.current_activity_id is '当前正在进行的活动节点ID'");
            // The PascalCase columns added at the end of the table are quoted, as for
            // fat_finger_categories.
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.""FactoryId"" is '基础工厂表id'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.""ERPInquiryFormCode"" is 'ERP询价单编码'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.""ERPInquiryFormName"" is 'ERP询价单描述'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.""ERPInquiryFormLink"" is 'ERP询价单链接'");
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.""ERPInquiryFormState"" is 'ERP询价单状态'");
            // After this statement every column of fat_finger_area_project has a COMMENT ON text.
            RGN_fat_finger_area_project_AddComment_SqlQuery = migrationBuilder.Sql($@"Comment ON column fat_finger_area_project.""ERPInquiryFormOldState"" is 'ERP询价单旧状态'");




            // Creates delete_tables_with_prefix(), which drops every table in the public schema
            // whose name matches LIKE 'fat_%'. In LIKE the underscore matches any single
            // character, so the match is "fat" followed by at least one more character. The loop
            // goes in information_schema order, not dependency order, so CASCADE drops the foreign
            // keys that still reference a table along with it.
            var RGN_index_SqlQuery = migrationBuilder.Sql($@"CREATE OR REPLACE FUNCTION delete_tables_with_prefix() RETURNS void AS $$
DECLARE
    rec RECORD;
BEGIN
    FOR rec IN 
        SELECT table_name 
        FROM information_schema.tables 
        WHERE table_schema = 'public' 
          AND table_name LIKE 'fat_%' 
    LOOP
        EXECUTE 'DROP TABLE IF EXISTS ' || rec.table_name || ' CASCADE;';
    END LOOP;
END;
$$ LANGUAGE plpgsql;");

            // This creates process_workflow_notifications(), one pass over due schedules. NOW()
            // returns the transaction start time, so every record and timestamp written in one
            // call share it. A schedule is due when its status is 1 and it is active, and either
            // it is immediate, has frequency 1 and has never been evaluated, so it fires once, or
            // it is not immediate and its next date is null or already reached. For each due
            // schedule, one notification record is inserted per project with the same
            // work_flow_id. A later call writes new records again. PL/pgSQL resolves
            // calculate_next_notification_date only when called, so creating it afterwards works.
            var RGN_process_SqlQuery = migrationBuilder.Sql(@"CREATE OR REPLACE FUNCTION process_workflow_notifications()
RETURNS void AS $$
DECLARE
    notification_schedule RECORD;
    project_record RECORD;
    template_record RECORD;
    subscriber_record RECORD;
    notification_id UUID;
    execution_time TIMESTAMPTZ := NOW();
BEGIN
    -- 处理所有到期的通知计划
    FOR notification_schedule IN 
        SELECT ns.*, wts.title, wts.content, wts.code as template_code
        FROM ""public"".""selvavio_notification_schedule"" ns
        JOIN ""public"".""selvavio_workflow_template_setting"" wts ON ns.template_setting_id = wts.id
        WHERE ns.status = 1 
          AND ns.active = true
          AND (
              (ns.should_notify_immediately = true AND ns.push_frequency_id = 1 AND ns.last_evaluation_time IS NULL)
              OR 
              (ns.should_notify_immediately = false AND 
               (ns.next_notification_date IS NULL OR ns.next_notification_date <= execution_time))
          )
    LOOP
        -- 处理该通知计划下的所有项目
        FOR project_record IN 
            SELECT * FROM fat_finger_area_project 
            WHERE work_flow_id = notification_schedule.work_flow_id
        LOOP
            -- 获取模板信息
            SELECT * INTO template_record 
            FROM ""public"".""selvavio_workflow_template_setting""
            WHERE id = notification_schedule.template_setting_id;
            
            -- 创建通知记录
            notification_id := gen_random_uuid();
            INSERT INTO ""public"".""selvavio_notification_record""(
                id, created_user_id, created_on_utc, modify_user_id, modified_on_utc,
                record_title, record_content, record_status, send_time,
                business_key, process_code, node_identifier, project_plan_name,
                project_responsible, responsible_full_name, responsible_phone, responsible_email,
                variables, notification_type, result, sort_id
            ) VALUES (
                notification_id,
                0, -- created_user_id (0或true表示未已读)
                execution_time, -- created_on_utc
                NULL, -- modify_user_id
                NULL, -- modified_on_utc
                notification_schedule.title,
                notification_schedule.content,
                0, -- record_status (0表未读, 1-发送，-2-发送失败)
                NULL, -- send_time
                project_record.id::TEXT,-- business_key
                notification_schedule.template_code, -- process_code
                notification_schedule.node_definition_id::text,
                project_record.name,-- project_plan_name,
                'admin',-- project_responsible collection
                NULL,-- responsible_full_name collection
                NULL,-- responsible_phone collection
                NULL,-- responsible_email collection
                '{}', -- 变量替换信息
                'Workflow', -- notification_type
                '{}', -- result,
                0
            );

            -- 为该计划下的所有订阅者创建消息
            FOR subscriber_record IN 
                SELECT * FROM ""public"".""selvavio_notification_subscriber""
                WHERE notification_schedule_id = notification_schedule.id
                  AND active = true
            LOOP
                -- 这里 可以添加实际的通知
            END LOOP;
        END LOOP;
        
        -- 更新调度记录的时间
        UPDATE ""public"".""selvavio_notification_schedule""
        SET last_evaluation_time = execution_time
        WHERE id = notification_schedule.id;
        
        -- 如果定时推送则计算下次推送的时间
        IF notification_schedule.should_notify_immediately = false THEN
            UPDATE ""public"".""selvavio_notification_schedule""
            SET next_notification_date = calculate_next_notification_date(notification_schedule.id, execution_time)
            WHERE id = notification_schedule.id;
        END IF;
    END LOOP;
END;
$$ LANGUAGE plpgsql;");

            // Creates calculate_next_notification_date(), which returns the next send time for a
            // schedule, measured from p_current_date. Frequency 1 and any unknown frequency return
            // p_current_date unchanged, so the schedule is due again on the next run. Daily (2):
            // the cast to DATE drops the time of day in the session time zone, so the result is
            // the next day plus the stored time of day. Weekly (3): DOW runs 0 for Sunday to 6 for
            // Saturday. A Wednesday (DOW 3) with day_of_week 1 gives (3 - 1 + 7) % 7 = 2, so the
            // result is 7 - 2 = 5 days ahead, the next Monday; the same weekday lands 7 days
            // ahead. Monthly (4): the start of the next month plus (day_of_week - 1) days. From
            // the 15th with day_of_week 10, the result is the 10th of the next month; a value past
            // the month's length spills into the month after. If no schedule has p_schedule_id, every variable stays null;
            // CASE on a null frequency takes the ELSE branch, so the result is p_current_date.
            var RGN_function_SqlQuery= migrationBuilder.Sql(@"
CREATE OR REPLACE FUNCTION calculate_next_notification_date(
    p_schedule_id UUID,
    p_current_date TIMESTAMPTZ
) RETURNS TIMESTAMPTZ AS $$
DECLARE
    v_frequency_id INTEGER;
    v_execution_time INTERVAL;
    v_day_of_week INTEGER;
    v_next_date TIMESTAMPTZ;
BEGIN
    -- 获取计划的推送频率和执行时间
    SELECT push_frequency_id, 
           STORAGE,
           day_of_week
    INTO v_frequency_id, v_execution_time, v_day_of_week
    FROM ""selvavio_notification_schedule""
    WHERE id = p_schedule_id;
    
    -- 根据不同的推送频率计算下次推送时间
    CASE v_frequency_id
        WHEN 1 THEN -- 立即推送
            v_next_date := p_current_date;
        WHEN 2 THEN -- 每天推送
            v_next_date := (p_current_date::DATE + INTERVAL '1 day') + v_execution_time;
        WHEN 3 THEN -- 每周推送
            -- 计算下周的周几
            v_next_date := (p_current_date::DATE + INTERVAL '7 day' - 
                           ((EXTRACT(DOW FROM p_current_date) - v_day_of_week + 7) % 7 || ' day')::INTERVAL) 
                           + v_execution_time;
        WHEN 4 THEN -- 每月推送
            v_next_date := (DATE_TRUNC('month', p_current_date) + INTERVAL '1 month' + 
                           (v_day_of_week - 1 || ' day')::INTERVAL) 
                           + v_execution_time;
        ELSE
            v_next_date := p_current_date;
    END CASE;
    
    RETURN v_next_date;
END;
$$ LANGUAGE plpgsql;
            ");

            // This creates a row-level AFTER trigger on public.notification_record. That table
            // must exist when this statement runs. The materialized view must exist, with a unique
            // index as REFRESH CONCURRENTLY requires, whenever a row changes. The refresh runs
            // once per affected row, so a statement touching 50 rows refreshes the view 50 times.
            // For an AFTER row trigger the returned value is ignored, so returning NEW has no
            // effect even on DELETE, where NEW is null.
            var RGN_SqlQuery= migrationBuilder.Sql(@"-- 创建触发器函数
CREATE OR REPLACE FUNCTION refresh_notification_view()
RETURNS TRIGGER AS $$
BEGIN
    -- 刷新物化视图
    REFRESH MATERIALIZED VIEW CONCURRENTLY public.notification_3d_aggregation;
    RETURN NEW;
END;
$$ LANGUAGE plpgsql;

-- 创建触发器
CREATE OR REPLACE TRIGGER trigger_refresh_notification_view
    AFTER INSERT OR UPDATE OR DELETE ON public.notification_record
    FOR EACH ROW
    EXECUTE FUNCTION refresh_notification_view();");

            #endregion
        }

        /// <summary>
        /// Down drops child tables before the tables they reference, so no Restrict foreign key
        /// blocks a drop. Dropping a table also removes its own foreign keys and indexes, which is
        /// why the project-side keys need no DropForeignKey calls.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // fat_process_node_category goes first because it references both fat_process_node and
            // fat_activity_category.
            migrationBuilder.DropTable("fat_process_node_category");

            // fat_finger_workflow_info references the project table, so it must go before
            // fat_finger_area_project.
            migrationBuilder.DropTable("fat_finger_workflow_info");

            // The node link table references both fat_finger_category_project and
            // fat_process_node, so it goes before either of them.
            migrationBuilder.DropTable("fat_finger_category_project_node");

            // fat_finger_category_project is dropped after its node links and before
            // fat_finger_categories and the project table it points to.
            migrationBuilder.DropTable("fat_finger_category_project");

            // Both tables that reference fat_process_node are gone by now. Its own key to the
            // project table is dropped with it.
            migrationBuilder.DropTable("fat_process_node");

            // Dropping fat_finger_categories removes its foreign key to fat_product_types and
            // leaves that table in place.
            migrationBuilder.DropTable("fat_finger_categories");

            migrationBuilder.DropTable("fat_activity_category");

            // The project table goes last among the project tables, after every table that pointed
            // to it.
            migrationBuilder.DropTable("fat_finger_area_project");

            // The employee foreign keys are removed by name first, including the self-reference on
            // super_id. After that the four employee tables can be dropped without any key
            // blocking them.
            migrationBuilder.DropForeignKey("fk_fat_employee_org_info_fat_employee_employee_id",
                table: "fat_employee_org_info");

            migrationBuilder.DropForeignKey("fk_fat_employee_user_levels",
              table: "fat_employee");

            migrationBuilder.DropForeignKey("fk_fat_employee_job_titles",
                table: "fat_employee");

            migrationBuilder.DropForeignKey("fk_fat_employee_employee",
                table: "fat_employee");

            // fat_employee_org_info goes before fat_employee, whose rows it referenced.
            migrationBuilder.DropTable("fat_employee_org_info");

            // fat_employee is dropped before the two lookup tables it pointed to.
            migrationBuilder.DropTable("fat_employee");

            // fat_skills_level and fat_job_title have no remaining references, so they are dropped
            // last.
            migrationBuilder.DropTable("fat_skills_level");

            migrationBuilder.DropTable("fat_job_title");
        }
    }
}
