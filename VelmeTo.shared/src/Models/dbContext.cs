/*
 * Maps five MySQL tables and one view onto Entity Framework Core entity types, fixing column
 * names, lengths, text types, character sets and server-side defaults column by column. A caller
 * creates the context with options that carry the provider and connection, then reads or writes
 * through the DbSet properties. EF Core runs OnModelCreating when it first builds the model for
 * this context type, then reuses that model for every later instance. The database as a whole
 * defaults to utf8mb4, but the configs and userdetails tables and each text column of the
 * v_apilogins view switch to latin1. The five tables are tracked, writable entities, while the
 * view is keyless and can only be read.
 */
using Microsoft.EntityFrameworkCore;

namespace VelmeTo.shared.Models;

/// <summary>
/// Each instance tracks the entities it loads or adds until SaveChanges writes them. Instances
/// share the cached model but keep separate change-tracking state.
/// </summary>
public class dbContext : DbContext
{
    /// <summary>
    /// Passes no options to the base class, so a context built this way gets no provider or
    /// connection from this class. Only the options constructor below supplies them.
    /// </summary>
    public dbContext()
    {
    }

    /// <summary>
    /// The options are handed straight to DbContext, which takes the database provider, the
    /// connection and any other settings from them.
    /// </summary>
    public dbContext(DbContextOptions<dbContext> options)
        : base(options)
    {
    }

    /// <summary>
    /// The DbSets are virtual, so a subclass or test double can replace them. Each one is the
    /// query, add and remove entry point for the table mapped in OnModelCreating under the same
    /// entity type.
    /// </summary>
    public virtual DbSet<Configs> Configs { get; set; }

    public virtual DbSet<Inspectionanswers> Inspectionanswers { get; set; }

    public virtual DbSet<Inspectionquestions> Inspectionquestions { get; set; }

    /// <summary>
    /// The inspections table has the most columns in this model.
    /// </summary>
    public virtual DbSet<Inspections> Inspections { get; set; }

    public virtual DbSet<Userdetails> Userdetails { get; set; }

    /// <summary>
    /// This set is keyless, so it can be queried but not saved. EF Core needs a key to track
    /// changes, so added or removed objects here cannot be written.
    /// </summary>
    public virtual DbSet<VApilogins> VApilogins { get; set; }

    /// <summary>
    /// Model-wide settings come first and the per-entity blocks follow. Where a table or column
    /// sets its own character set or collation, that setting wins over the model default.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Database-wide default of utf8mb4 with an accent- and case-insensitive collation. It
        // applies to every table and column that does not set its own, and migrations or
        // EnsureCreated use it when they create the schema.
        modelBuilder
            .UseCollation("utf8mb4_0900_ai_ci")
            .HasCharSet("utf8mb4");

        modelBuilder.Entity<Configs>(entity =>
        {
            entity.ToTable("configs");

            // With latin1, a tinytext column in this table holds up to 255 characters at one byte
            // each. In the utf8mb4 tables, the same 255-byte limit can mean as few as 63 four-byte
            // characters. Characters outside latin1 cannot be stored as themselves here.
            entity.HasCharSet("latin1")
                .UseCollation("latin1_swedish_ci");

            // By EF Core convention, the property named Id is this table's primary key, and the
            // same holds for every table mapped below.
            entity.Property(e => e.Id).HasColumnName("id");
            // HasMaxLength(100) becomes varchar(100). The limit is enforced by MySQL when the row
            // is written, not checked by EF Core before saving.
            entity.Property(e => e.Accountname)
                .HasMaxLength(100)
                .HasColumnName("accountname");
            // The default is a quoted SQL literal, which MySQL converts to the column's numeric
            // type. EF Core treats a column with a SQL default as generated on insert. If the
            // property holds its CLR default on insert (0 for a non-nullable number, null for a
            // nullable one), EF Core leaves the column out and MySQL stores -10987430. An explicit
            // 0 therefore also ends up as -10987430 when the property is non-nullable.
            entity.Property(e => e.Backcolor)
                .HasColumnName("backcolor")
                .HasDefaultValueSql("'-10987430'");
            entity.Property(e => e.Buttonbackcolor)
                .HasColumnName("buttonbackcolor")
                .HasDefaultValueSql("'-351717'");
            entity.Property(e => e.Buttonforecolor)
                .HasColumnName("buttonforecolor")
                .HasDefaultValueSql("'-10987430'");
            // The cert colours come in back and fore pairs for five states: expired, expiring,
            // good, missing and not required. All of them follow the same insert-default rule as
            // Backcolor.
            entity.Property(e => e.Certexpiredbackcolor)
                .HasColumnName("certexpiredbackcolor")
                .HasDefaultValueSql("'-65536'");
            entity.Property(e => e.Certexpiredforecolor)
                .HasColumnName("certexpiredforecolor")
                .HasDefaultValueSql("'-1'");
            entity.Property(e => e.Certexpiringbackcolor)
                .HasColumnName("certexpiringbackcolor")
                .HasDefaultValueSql("'-23222'");
            entity.Property(e => e.Certexpiringforecolor)
                .HasColumnName("certexpiringforecolor")
                .HasDefaultValueSql("'-16777216'");
            entity.Property(e => e.Certgoodbackcolor)
                .HasColumnName("certgoodbackcolor")
                .HasDefaultValueSql("'-16744448'");
            entity.Property(e => e.Certgoodforecolor)
                .HasColumnName("certgoodforecolor")
                .HasDefaultValueSql("'-1'");
            entity.Property(e => e.Certmissingbackcolor)
                .HasColumnName("certmissingbackcolor")
                .HasDefaultValueSql("'-128'");
            entity.Property(e => e.Certmissingforecolor)
                .HasColumnName("certmissingforecolor")
                .HasDefaultValueSql("'-16777216'");
            entity.Property(e => e.Certnotrequiredbackcolor)
                .HasColumnName("certnotrequiredbackcolor")
                .HasDefaultValueSql("'-1'");
            entity.Property(e => e.Certnotrequiredforecolor)
                .HasColumnName("certnotrequiredforecolor")
                .HasDefaultValueSql("'-16777216'");
            // The dashboard defaults are 15, 50, 4 and 60. For example, a new Configs row added
            // with Dashboardchartmonths left at its CLR default is saved with 4, not 0.
            entity.Property(e => e.Dashboardchartcyclesecs)
                .HasColumnName("dashboardchartcyclesecs")
                .HasDefaultValueSql("'15'");
            entity.Property(e => e.Dashboardchartincidenttypescnt)
                .HasColumnName("dashboardchartincidenttypescnt")
                .HasDefaultValueSql("'50'");
            entity.Property(e => e.Dashboardchartmonths)
                .HasColumnName("dashboardchartmonths")
                .HasDefaultValueSql("'4'");
            entity.Property(e => e.Dashboardchartrestartsecs)
                .HasColumnName("dashboardchartrestartsecs")
                .HasDefaultValueSql("'60'");
            entity.Property(e => e.Email)
                .HasMaxLength(100)
                .HasColumnName("email");
            // TINYTEXT is capped at 255 bytes by MySQL. No HasMaxLength is set, so EF Core does
            // not know the limit.
            entity.Property(e => e.Emailfrom)
                .HasColumnType("tinytext")
                .HasColumnName("emailfrom");
            entity.Property(e => e.Forecolor)
                .HasColumnName("forecolor")
                .HasDefaultValueSql("'-351717'");
            // This column becomes varchar(1000), the longest varchar in this table.
            entity.Property(e => e.Inductionemailbody)
                .HasMaxLength(1000)
                .HasColumnName("inductionemailbody");
            entity.Property(e => e.Inductionemailsubject)
                .HasColumnType("tinytext")
                .HasColumnName("inductionemailsubject");
            entity.Property(e => e.Inerrorbackcolor)
                .HasColumnName("inerrorbackcolor")
                .HasDefaultValueSql("'-20304'");
            entity.Property(e => e.Inerrorforecolor)
                .HasColumnName("inerrorforecolor")
                .HasDefaultValueSql("'-16777216'");
            // Isshowemployer and Smtpssl default to 0, so leaving them unset on insert gives the
            // same stored value as setting them to 0.
            entity.Property(e => e.Isshowemployer)
                .HasColumnName("isshowemployer")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Lwshiftstartdayno)
                .HasColumnName("lwshiftstartdayno")
                .HasDefaultValueSql("'1'");
            // The default 5242880 equals 5 × 1024 × 1024.
            entity.Property(e => e.Maxfilesize)
                .HasColumnName("maxfilesize")
                .HasDefaultValueSql("'5242880'");
            entity.Property(e => e.Numdaysexpiring)
                .HasColumnName("numdaysexpiring")
                .HasDefaultValueSql("'30'");
            // The default is an SQL string literal. An insert that leaves this property null gets
            // that default instead of NULL.
            entity.Property(e => e.Password)
                .HasMaxLength(45)
                .HasColumnName("password")
                .HasDefaultValueSql("''");
            entity.Property(e => e.Readonlybackcolor)
                .HasColumnName("readonlybackcolor")
                .HasDefaultValueSql("'-5761'");
            entity.Property(e => e.Readonlyforecolor)
                .HasColumnName("readonlyforecolor")
                .HasDefaultValueSql("'-351717'");
            entity.Property(e => e.Smtppassword)
                .HasColumnType("tinytext")
                .HasColumnName("smtppassword");
            // Smtpport is mapped to a text column, not a numeric one.
            entity.Property(e => e.Smtpport)
                .HasColumnType("tinytext")
                .HasColumnName("smtpport");
            entity.Property(e => e.Smtpserver)
                .HasColumnType("tinytext")
                .HasColumnName("smtpserver");
            entity.Property(e => e.Smtpssl)
                .HasColumnName("smtpssl")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Smtpusername)
                .HasColumnType("tinytext")
                .HasColumnName("smtpusername");
            // The defaults are 14 and 7, applied under the same insert rule as the colour columns.
            entity.Property(e => e.Tabletappraisaldays)
                .HasColumnName("tabletappraisaldays")
                .HasDefaultValueSql("'14'");
            entity.Property(e => e.Tabletmanagementdays)
                .HasColumnName("tabletmanagementdays")
                .HasDefaultValueSql("'7'");
            entity.Property(e => e.Taskbarname)
                .HasColumnType("tinytext")
                .HasColumnName("taskbarname");
            entity.Property(e => e.Telnooncall)
                .HasMaxLength(45)
                .HasColumnName("telnooncall");
            entity.Property(e => e.Textboxbackcolor)
                .HasColumnName("textboxbackcolor")
                .HasDefaultValueSql("'-1'");
            entity.Property(e => e.Textboxforecolor)
                .HasColumnName("textboxforecolor")
                .HasDefaultValueSql("'-16777216'");
            // MySQL DATETIME holds no time-zone offset. Values come back exactly as written, so
            // every reader must assume the same zone the writer used.
            entity.Property(e => e.Timeavailrun1)
                .HasColumnType("datetime")
                .HasColumnName("timeavailrun1");
            entity.Property(e => e.Timeavailrun2)
                .HasColumnType("datetime")
                .HasColumnName("timeavailrun2");
            entity.Property(e => e.Timeavailrun3)
                .HasColumnType("datetime")
                .HasColumnName("timeavailrun3");
            entity.Property(e => e.Timecheckinend)
                .HasColumnType("datetime")
                .HasColumnName("timecheckinend");
            entity.Property(e => e.Timecheckinstart)
                .HasColumnType("datetime")
                .HasColumnName("timecheckinstart");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timelastcall)
                .HasColumnType("datetime")
                .HasColumnName("timelastcall");
            entity.Property(e => e.Timelastlwshiftprocessed)
                .HasColumnType("datetime")
                .HasColumnName("timelastlwshiftprocessed");
            entity.Property(e => e.Timeserviceend)
                .HasColumnType("datetime")
                .HasColumnName("timeserviceend");
            entity.Property(e => e.Timeservicestart)
                .HasColumnType("datetime")
                .HasColumnName("timeservicestart");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            // The uc colour pair repeats the Backcolor and Forecolor defaults and is the last
            // column set for configs.
            entity.Property(e => e.Ucbackcolor)
                .HasColumnName("ucbackcolor")
                .HasDefaultValueSql("'-10987430'");
            entity.Property(e => e.Ucforecolor)
                .HasColumnName("ucforecolor")
                .HasDefaultValueSql("'-351717'");
        });

        // Answers link to their inspection, question and config through plain id columns. No
        // relationship is declared in this method, so joins must match those ids explicitly.
        modelBuilder.Entity<Inspectionanswers>(entity =>
        {
            entity.ToTable("inspectionanswers");

            entity.Property(e => e.Id).HasColumnName("id");
            entity.Property(e => e.Comments)
                .HasColumnType("tinytext")
                .HasColumnName("comments");
            // The link and audit id columns default to 0. A new answer whose ids are left at their
            // CLR default is stored with 0 in those columns.
            entity.Property(e => e.Configsid)
                .HasColumnName("configsid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Createdbycontactid)
                .HasColumnName("createdbycontactid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasColumnName("createdbyuserid")
                .HasDefaultValueSql("'0'");
            // With no HasColumnType, this column takes the provider's default mapping for the
            // property's CLR type. That leaves it free to differ from the datetime columns below.
            entity.Property(e => e.Dateexpires)
                .HasColumnName("dateexpires");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasColumnName("deletedbyuserid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Inspectionid)
                .HasColumnName("inspectionid")
                .HasDefaultValueSql("'0'");
            // Isyes defaults to 0, so an answer saved without setting it is stored as 0.
            entity.Property(e => e.Isyes)
                .HasColumnName("isyes")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Questionid)
                .HasColumnName("questionid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Sitesurveyid)
                .HasColumnName("sitesurveyid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            // No query filter is configured in this model. Rows with Timedeleted set are still
            // returned by plain queries unless each query filters them out.
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            // Timetakenmins defaults to 0 under the same insert rule.
            entity.Property(e => e.Timetakenmins)
                .HasColumnName("timetakenmins")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            // The created, updated and deleted by-user ids and pc names, together with the three
            // time columns, appear in the same form on each table mapped here.
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasColumnName("updatedbyuserid")
                .HasDefaultValueSql("'0'");
        });

        // Question rows define the items that answers point to through Questionid.
        modelBuilder.Entity<Inspectionquestions>(entity =>
        {
            entity.ToTable("inspectionquestions");

            entity.Property(e => e.Id).HasColumnName("id");
            // Unlike the other tables, Configsid defaults to 1 here. A new question whose
            // Configsid is left at its CLR default is stored with 1.
            entity.Property(e => e.Configsid)
                .HasColumnName("configsid")
                .HasDefaultValueSql("'1'");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasColumnName("createdbyuserid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasColumnName("deletedbyuserid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Heading)
                .HasColumnType("tinytext")
                .HasColumnName("heading");
            // These three flags each default to 0.
            entity.Property(e => e.Isnocomment)
                .HasColumnName("isnocomment")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Ispatroltime)
                .HasColumnName("ispatroltime")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Issiadateexpires)
                .HasColumnName("issiadateexpires")
                .HasDefaultValueSql("'0'");
            // Qtype and Section are varchar(45), while Heading and Question are tinytext, which is
            // limited to 255 bytes under utf8mb4.
            entity.Property(e => e.Qtype)
                .HasMaxLength(45)
                .HasColumnName("qtype");
            entity.Property(e => e.Question)
                .HasColumnType("tinytext")
                .HasColumnName("question");
            entity.Property(e => e.Section)
                .HasMaxLength(45)
                .HasColumnName("section");
            // Sortno has no default and no explicit column type. Its type and nullability follow
            // the property's CLR type.
            entity.Property(e => e.Sortno)
                .HasColumnName("sortno");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasColumnName("updatedbyuserid")
                .HasDefaultValueSql("'0'");
        });

        // Inspection rows are what answers refer to through Inspectionid.
        modelBuilder.Entity<Inspections>(entity =>
        {
            entity.ToTable("inspections");

            entity.Property(e => e.Id).HasColumnName("id");
            entity.Property(e => e.Clientid)
                .HasColumnName("clientid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Configsid)
                .HasColumnName("configsid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Contactid)
                .HasColumnName("contactid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Createdbycontactid)
                .HasColumnName("createdbycontactid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasColumnName("createdbyuserid")
                .HasDefaultValueSql("'0'");
            // Like Dateexpires, this column has no explicit type, so its mapping follows the
            // property's CLR type.
            entity.Property(e => e.Dateinspection)
                .HasColumnName("dateinspection");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasColumnName("deletedbyuserid")
                .HasDefaultValueSql("'0'");
            // MySQL TEXT holds up to 65,535 bytes, far more than the tinytext columns in this
            // table.
            entity.Property(e => e.Details)
                .HasColumnType("text")
                .HasColumnName("details");
            // Fuel0 to Fuel4 are five separate columns, each defaulting to 0, rather than one
            // column holding a list.
            entity.Property(e => e.Fuel0)
                .HasColumnName("fuel0")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Fuel1)
                .HasColumnName("fuel1")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Fuel2)
                .HasColumnName("fuel2")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Fuel3)
                .HasColumnName("fuel3")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Fuel4)
                .HasColumnName("fuel4")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Inspectiontype)
                .HasColumnName("inspectiontype")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Isdayshift)
                .HasColumnName("isdayshift")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Isfuelspill)
                .HasColumnName("isfuelspill")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Islanddamage)
                .HasColumnName("islanddamage")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Issiterubbish)
                .HasColumnName("issiterubbish")
                .HasDefaultValueSql("'0'");
            // Both coordinates default to 0. A row inserted with Latitude and Longitude left at
            // their CLR default therefore reads back as 0 and 0, whether or not the properties are
            // nullable.
            entity.Property(e => e.Latitude)
                .HasColumnName("latitude")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Longitude)
                .HasColumnName("longitude")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Mileage)
                .HasMaxLength(45)
                .HasColumnName("mileage");
            entity.Property(e => e.Otherenvironment)
                .HasColumnType("tinytext")
                .HasColumnName("otherenvironment");
            entity.Property(e => e.Regno)
                .HasMaxLength(45)
                .HasColumnName("regno");
            // The S3 columns all default to 0, so a new inspection with these left unset is stored
            // with 0 in each.
            entity.Property(e => e.S3guardsig)
                .HasColumnName("s3guardsig")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.S3opssig)
                .HasColumnName("s3opssig")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.S3photoid1)
                .HasColumnName("s3photoid1")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.S3photoid2)
                .HasColumnName("s3photoid2")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.S3vehicle)
                .HasColumnName("s3vehicle")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Sitelocationfreeformat)
                .HasMaxLength(45)
                .HasColumnName("sitelocationfreeformat");
            entity.Property(e => e.Sitelocationid)
                .HasColumnName("sitelocationid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            // The signature times are datetime columns with no default, so they stay as written or
            // NULL.
            entity.Property(e => e.Timeguardsig)
                .HasColumnType("datetime")
                .HasColumnName("timeguardsig");
            entity.Property(e => e.Timeopssig)
                .HasColumnType("datetime")
                .HasColumnName("timeopssig");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            // The viewed time, user id and pc name follow the same pattern as the created and
            // updated audit columns.
            entity.Property(e => e.Timeviewed)
                .HasColumnType("datetime")
                .HasColumnName("timeviewed");
            entity.Property(e => e.Towernoyard)
                .HasColumnType("tinytext")
                .HasColumnName("towernoyard");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasColumnName("updatedbyuserid")
                .HasDefaultValueSql("'0'");
            // Useridops defaults to 0 under the same insert rule.
            entity.Property(e => e.Useridops)
                .HasColumnName("useridops")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Viewedbypcname)
                .HasMaxLength(45)
                .HasColumnName("viewedbypcname");
            entity.Property(e => e.Viewedbyuserid)
                .HasColumnName("viewedbyuserid")
                .HasDefaultValueSql("'0'");
        });

        modelBuilder.Entity<Userdetails>(entity =>
        {
            entity.ToTable("userdetails");

            // With latin1_swedish_ci, a LINQ filter translated to SQL ignores case, so a query for
            // Uname "Admin" also matches "admin". Comparisons done in memory after the rows are
            // loaded use .NET rules instead.
            entity.HasCharSet("latin1")
                .UseCollation("latin1_swedish_ci");

            // This declares a separate non-unique index named "ID" on the key column, alongside
            // the primary key.
            entity.HasIndex(e => e.Id, "ID");

            entity.Property(e => e.Id).HasColumnName("id");
            // Chartcolor follows the same quoted-literal, insert-default rule as the configs
            // colours.
            entity.Property(e => e.Chartcolor)
                .HasColumnName("chartcolor")
                .HasDefaultValueSql("'-12171706'");
            entity.Property(e => e.Configsid)
                .HasColumnName("configsid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Createdbypcname)
                .HasMaxLength(45)
                .HasColumnName("createdbypcname");
            entity.Property(e => e.Createdbyuserid)
                .HasColumnName("createdbyuserid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Deletedbypcname)
                .HasMaxLength(45)
                .HasColumnName("deletedbypcname");
            entity.Property(e => e.Deletedbyuserid)
                .HasColumnName("deletedbyuserid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Email)
                .HasMaxLength(45)
                .HasColumnName("email");
            entity.Property(e => e.Fullname)
                .HasColumnType("tinytext")
                .HasColumnName("fullname");
            entity.Property(e => e.Initials)
                .HasMaxLength(45)
                .HasColumnName("initials");
            // Each access flag defaults to 0, so a new user saved without setting them gets 0 in
            // every flag.
            entity.Property(e => e.Isaccesshr)
                .HasColumnName("isaccesshr")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Isaccessincidents)
                .HasColumnName("isaccessincidents")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Isadmin)
                .HasColumnName("isadmin")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Isapproveincidents)
                .HasColumnName("isapproveincidents")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Isdisabled)
                .HasColumnName("isdisabled")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Istabletonly)
                .HasColumnName("istabletonly")
                .HasDefaultValueSql("'0'");
            // Password is varchar(255). Refreshtoken is tinytext, which in this latin1 table
            // allows 255 characters.
            entity.Property(e => e.Password)
                .HasMaxLength(255)
                .HasColumnName("password");
            entity.Property(e => e.Pincode)
                .HasMaxLength(45)
                .HasColumnName("pincode");
            entity.Property(e => e.Refreshtoken)
                .HasColumnType("tinytext")
                .HasColumnName("refreshtoken");
            // If Role is left null on insert, the row is stored with 'user'.
            entity.Property(e => e.Role)
                .HasMaxLength(45)
                .HasColumnName("role")
                .HasDefaultValueSql("'user'");
            entity.Property(e => e.S3emailsigid)
                .HasColumnName("s3emailsigid")
                .HasDefaultValueSql("'0'");
            entity.Property(e => e.Timecreated)
                .HasColumnType("datetime")
                .HasColumnName("timecreated");
            entity.Property(e => e.Timedeleted)
                .HasColumnType("datetime")
                .HasColumnName("timedeleted");
            entity.Property(e => e.Timeupdated)
                .HasColumnType("datetime")
                .HasColumnName("timeupdated");
            // Uname shares Password's 255 limit, while Email and Initials are varchar(45).
            entity.Property(e => e.Uname)
                .HasMaxLength(255)
                .HasColumnName("uname");
            entity.Property(e => e.Updatedbypcname)
                .HasMaxLength(45)
                .HasColumnName("updatedbypcname");
            entity.Property(e => e.Updatedbyuserid)
                .HasColumnName("updatedbyuserid")
                .HasDefaultValueSql("'0'");
        });

        // This entity reads the v_apilogins view instead of a table.
        modelBuilder.Entity<VApilogins>(entity =>
        {
            // HasNoKey and ToView together mean migrations never create or alter this view. Query
            // results are not tracked, and SaveChanges cannot write through this entity.
            entity
                .HasNoKey()
                .ToView("v_apilogins");

            // No entity-level character set is declared, so each text column sets latin1 itself.
            // Without that, they would inherit the model's utf8mb4 default. Lengths, types and the
            // 'user' default match the same-named userdetails columns.
            entity.Property(e => e.Email)
                .HasMaxLength(45)
                .HasColumnName("email")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Fullname)
                .HasColumnType("tinytext")
                .HasColumnName("fullname")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Password)
                .HasMaxLength(255)
                .HasColumnName("password")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            entity.Property(e => e.Refreshtoken)
                .HasColumnType("tinytext")
                .HasColumnName("refreshtoken")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            // EF Core never inserts through this keyless entity, so this default does not affect
            // saving.
            entity.Property(e => e.Role)
                .HasMaxLength(45)
                .HasColumnName("role")
                .HasDefaultValueSql("'user'")
                .UseCollation("latin1_swedish_ci")
                .HasCharSet("latin1");
            // With no key declared, EF Core does no identity resolution on this value. Two result
            // rows with the same Userdetailid come back as separate objects.
            entity.Property(e => e.Userdetailid).HasColumnName("userdetailid");
        });
    }
}
