/*
 * Maps three script tables in the dbo schema onto entity classes for Entity Framework Core: a
 * script header, per-user test assignments and numbered script versions. Each private method
 * receives the shared ModelBuilder and sets table, column names, SQL types, value generation and
 * primary key for one entity. Audit column names come from the class-wide RecDateName,
 * ChgDateName, RecUserName and ChgUserName members, so all three tables share them. No
 * relationships are declared, so the SYS_SCRIPTSKP_ID columns in the assignment and version tables
 * are plain GUID columns with no navigation or foreign key in this model.
 */
using System.ComponentModel.Design;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity: Microsoft.EntityFrameworkCore.DbContext
    {
        /// <summary>
        /// Header row for a script: name, description, type, category and lock and export flags,
        /// keyed by a database-generated GUID.
        /// </summary>
        private void SYS_SCRIPTSKPMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_SCRIPTSKP>().ToTable("SYS_SCRIPTSKP", "dbo");
            // ValueGeneratedOnAdd with newsequentialid() lets SQL Server create the key: when the
            // property is still Guid.Empty on insert, EF omits it and reads the generated value
            // back.
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.SYS_SCRIPTSKP_ID).HasColumnName("SYS_SCRIPTSKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // ValueGeneratedNever means EF always sends whatever the entity holds, so the caller
            // must fill LFDNR; HasMaxLength(10) bounds it in the model to match nvarchar(10).
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.DESCRIPTION).HasColumnName("DESCRIPTION").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.TYPE).HasColumnName("TYPE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.NAME).HasColumnName("NAME").HasColumnType("nvarchar(120)").ValueGeneratedNever().HasMaxLength(120);
            // Both dates default to getutcdate() only on insert; as ValueGeneratedOnAdd, later
            // updates write the property value as is, so CHG_DATE changes only if code sets it.
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // The user GUIDs get no default and are never generated, so they stay null or empty
            // unless the saving code supplies them.
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.LOCKED).HasColumnName("LOCKED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.EXPORTSTATUS).HasColumnName("EXPORTSTATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.SYS_SCRIPTS_IDREF).HasColumnName("SYS_SCRIPTS_IDREF").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSKP>().Property(x => x.CATEGORY).HasColumnName("CATEGORY").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            // The key is named by string, so the name must match the property mapped above exactly
            // or model building fails.
            modelBuilder.Entity<SYS_SCRIPTSKP>().HasKey(new string[] {"SYS_SCRIPTSKP_ID"});
        }

        /// <summary>
        /// One row pairs a script header (SYS_SCRIPTSKP_ID) with a user (SYS_BENUTZER_ID); both are
        /// required, and no unique index is declared on the pair here.
        /// </summary>
        private void SYS_SCRIPTSTESTASSIGNMENTSMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().ToTable("SYS_SCRIPTSTESTASSIGNMENTS", "dbo");
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.SYS_SCRIPTSTESTASSIGNMENTS_ID).HasColumnName("SYS_SCRIPTSTESTASSIGNMENTS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.SYS_SCRIPTSKP_ID).HasColumnName("SYS_SCRIPTSKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.SYS_BENUTZER_ID).HasColumnName("SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSTESTASSIGNMENTS>().HasKey(new string[] {"SYS_SCRIPTSTESTASSIGNMENTS_ID"});
        }

        /// <summary>
        /// Version rows of a script: the script text, status, release comment, environment and
        /// checksum, tied to a header by SYS_SCRIPTSKP_ID.
        /// </summary>
        private void SYS_SCRIPTSVERSIONSMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().ToTable("SYS_SCRIPTSVERSIONS", "dbo");
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.SYS_SCRIPTSVERSIONS_ID).HasColumnName("SYS_SCRIPTSVERSIONS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.SYS_SCRIPTSKP_ID).HasColumnName("SYS_SCRIPTSKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();                       
            // ValueGeneratedNever is applied after the SQL default, so EF includes VERSION in
            // every insert: an entity left at 0 is stored as 0, and the default 1 applies only to
            // inserts that omit the column.
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.VERSION).HasColumnName("VERSION").HasDefaultValueSql("1").IsRequired().HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // nvarchar(max) with no length limit, so the whole script body fits in one row.
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.SCRIPT).HasColumnName("SCRIPT").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.STATUS).HasColumnName("STATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // Unlike the other two mappings, no default SQL is set here; a date left at its CLR
            // default is omitted on insert and read back from whatever the table supplies.
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.EXPORTESPID).HasColumnName("EXPORTESPID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.RELEASECOMMENT).HasColumnName("RELEASECOMMENT").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.ENVIRONMENT).HasColumnName("ENVIRONMENT").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            // CHECKSUM is capped at 100 characters, matching nvarchar(100).
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().Property(x => x.CHECKSUM).HasColumnName("CHECKSUM").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            modelBuilder.Entity<SYS_SCRIPTSVERSIONS>().HasKey(new string[] {"SYS_SCRIPTSVERSIONS_ID"});
        }

    }
}
