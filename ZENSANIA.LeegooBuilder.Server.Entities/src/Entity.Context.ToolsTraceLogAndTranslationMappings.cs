/*
 * Maps four entity classes onto tables in the dbo schema for Entity Framework Core on SQL Server,
 * fixing column names, SQL types, length limits, required flags, which values the database
 * generates, primary keys and one unique index. Each private method configures a single entity on
 * the ModelBuilder passed in, so it only has effect while the model is being built. The methods
 * share no state beyond that builder and the audit column names RecDateName, ChgDateName,
 * RecUserName and ChgUserName, so they can run in any order. Every table gets the same pattern: a
 * GUID key filled by the database and four audit columns.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    #region Context

    public partial class Entity : DbContext
    {
        #region Mappings
        /// <summary>
        /// Text for one tool per language: OBJTEXT holds up to 255 characters and SPRACHE up to 15.
        /// </summary>
        private void SYS_TOOLSDICTIONARYMapping(ModelBuilder modelBuilder)
        {
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().ToTable("SYS_TOOLSDICTIONARY", schema: "dbo");
    		// With ValueGeneratedOnAdd and a newsequentialid() default, EF Core leaves the key out
    		// of the INSERT when it still holds Guid.Empty and reads back the value the database
    		// made. Sequential GUIDs keep inserts near the end of the index.
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.SYS_TOOLSDICTIONARY_ID).HasColumnName(@"SYS_TOOLSDICTIONARY_ID").HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()");
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.SYS_TOOLS_ID).HasColumnName(@"SYS_TOOLS_ID").HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.SPRACHE).HasColumnName(@"SPRACHE").HasColumnType(@"nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.OBJTEXT).HasColumnName(@"OBJTEXT").HasColumnType(@"nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
    		// getutcdate() fills the date only on insert and only when the property still holds
    		// its default value. EF does not treat CHG_DATE as generated on update, so later
    		// changes have to be set on the entity.
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType(@"datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType(@"datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		// ValueGeneratedNever means the user GUIDs are always written exactly as the entity
    		// holds them.
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TOOLSDICTIONARY>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_TOOLSDICTIONARY>().HasKey(@"SYS_TOOLSDICTIONARY_ID");
            // A tool can have only one row per language: saving a second row with the same
            // SYS_TOOLS_ID and SPRACHE fails with a DbUpdateException from SaveChanges.
            modelBuilder.Entity<SYS_TOOLSDICTIONARY>().HasIndex(@"SYS_TOOLS_ID", @"SPRACHE").IsUnique().HasDatabaseName(@"IX_SYS_TOOLSDICTIONARY_SYS_TOOLS_ID_SPRACHE");
        }
        
        /// <summary>
        /// Links a SYS_CUSTOMIZEKP_ID to a SYS_TOOLS_ID, and both are required. No unique index is
        /// declared here, so the same pair can be stored more than once.
        /// </summary>
        private void SYS_TOOLSSCHEMAMapping(ModelBuilder modelBuilder)
        {
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().ToTable("SYS_TOOLSSCHEMA", schema: "dbo");
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.SYS_TOOLSSCHEMA_ID).HasColumnName(@"SYS_TOOLSSCHEMA_ID").HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()");
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.SYS_CUSTOMIZEKP_ID).HasColumnName(@"SYS_CUSTOMIZEKP_ID").HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.SYS_TOOLS_ID).HasColumnName(@"SYS_TOOLS_ID").HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType(@"datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType(@"datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TOOLSSCHEMA>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<SYS_TOOLSSCHEMA>().HasKey(@"SYS_TOOLSSCHEMA_ID");
        }
        
        /// <summary>
        /// One log entry per row. Unlike the other three tables, the audit columns here are
        /// required, so REC_USER and CHG_USER must be set before saving because the database does
        /// not supply them.
        /// </summary>
        private void SYS_TRACELOGMapping(ModelBuilder modelBuilder)
        {
    		modelBuilder.Entity<SYS_TRACELOG>().ToTable("SYS_TRACELOG", schema: "dbo");
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.SYS_TRACELOG_ID).HasColumnName(@"SYS_TRACELOG_ID").HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()");
    		// HasMaxLength does not shorten values, so a SEVERITY or ORIGIN longer than 150
    		// characters makes SQL Server reject the INSERT.
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.SEVERITY).HasColumnName(@"SEVERITY").HasColumnType(@"nvarchar(150)").IsRequired().ValueGeneratedNever().HasMaxLength(150);
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.ORIGIN).HasColumnName(@"ORIGIN").HasColumnType(@"nvarchar(150)").IsRequired().ValueGeneratedNever().HasMaxLength(150);
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.REFERENCE).HasColumnName(@"REFERENCE").HasColumnType(@"nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
    		// nvarchar(max) puts no length limit on MESSAGE, but it must not be null.
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.MESSAGE).HasColumnName(@"MESSAGE").HasColumnType(@"nvarchar(max)").IsRequired().ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.REC_USERNAME).HasColumnName(@"REC_USERNAME").HasColumnType(@"nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.HOST).HasColumnName(@"HOST").HasColumnType(@"nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
    		// The datetime type keeps about 3 ms precision, so stored times are rounded and can
    		// differ slightly from the DateTime that was saved.
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType(@"datetime").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType(@"datetime").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TRACELOG>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<SYS_TRACELOG>().HasKey(@"SYS_TRACELOG_ID");
        }
        
        /// <summary>
        /// A row pairs a text in one language (SPRACHE1, OBJTEXT1) with a text in another
        /// (SPRACHE2, OBJTEXT2). WBUCH holds at most two characters.
        /// </summary>
        private void SYS_TRANSLATIONMapping(ModelBuilder modelBuilder)
        {
    		modelBuilder.Entity<SYS_TRANSLATION>().ToTable("SYS_TRANSLATION", schema: "dbo");
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.SYS_TRANSLATION_ID).HasColumnName(@"SYS_TRANSLATION_ID").HasColumnType(@"uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()");
    		// Every column except the key is optional, and no index limits duplicates, so the same
    		// pair of texts can appear in several rows.
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.WBUCH).HasColumnName(@"WBUCH").HasColumnType(@"nvarchar(2)").ValueGeneratedNever().HasMaxLength(2);
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.SPRACHE1).HasColumnName(@"SPRACHE1").HasColumnType(@"nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.SPRACHE2).HasColumnName(@"SPRACHE2").HasColumnType(@"nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.OBJTEXT1).HasColumnName(@"OBJTEXT1").HasColumnType(@"nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.OBJTEXT2).HasColumnName(@"OBJTEXT2").HasColumnType(@"nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType(@"datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType(@"datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<SYS_TRANSLATION>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            // The key is named by string, so it resolves to the SYS_TRANSLATION_ID property mapped
            // above.
            modelBuilder.Entity<SYS_TRANSLATION>().HasKey(@"SYS_TRANSLATION_ID");
        }
        #endregion
    }
    #endregion
}
