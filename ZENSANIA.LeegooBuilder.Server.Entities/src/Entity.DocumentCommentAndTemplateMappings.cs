/*
 * Configures the Entity Framework Core model for three SQL Server tables in the dbo schema, with
 * one private method per table that writes its settings into the ModelBuilder it is given. Each
 * table gets a GUID primary key that SQL Server fills with newsequentialid() on insert. Each also
 * gets four audit columns, whose names come from the RecDateName, ChgDateName, RecUserName and
 * ChgUserName members of this partial class. Column types are pinned explicitly rather than left
 * to EF's conventions. No relationships are configured, so the shared *_ID columns are plain GUID
 * properties.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System.Data.Common;
    using Microsoft.EntityFrameworkCore;
    using System.Diagnostics.CodeAnalysis;
    using ZENSANIA.DataTransfer;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
       
    public partial class Entity : DbContext    
    {
        /// <summary>
        /// Maps STAMM_DGCOMMENT, a text of at most 100 characters per LANGUAGE value, plus GUID
        /// columns named like other tables' keys, such as STAMM_DGTEMPLATEKP_ID, which this file
        /// maps as the key of STAMM_DGTEMPLATEKP.
        /// </summary>
        private void STAMM_DGCOMMENTMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_DGCOMMENT>().ToTable("STAMM_DGCOMMENT", "dbo");
            // With ValueGeneratedOnAdd and a SQL default, EF leaves the column out of the INSERT
            // while the property holds Guid.Empty and reads back the generated GUID; a non-empty
            // value set in code is sent as is.
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.STAMM_DGCOMMENT_ID).HasColumnName("STAMM_DGCOMMENT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.STAMM_DGTEXTMODULE_ID).HasColumnName("STAMM_DGTEXTMODULE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.LANGUAGE).HasColumnName("LANGUAGE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.TCOMMENT).HasColumnName("TCOMMENT").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.STAMM_DGTEMPLATEKP_ID).HasColumnName("STAMM_DGTEMPLATEKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.SYS_PROFILE_ID).HasColumnName("SYS_PROFILE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // REC_DATE is stamped with getutcdate() on insert when left at default(DateTime), so
            // it holds the server's UTC time, not the client's local time.
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // CHG_DATE shares that insert-time default, but ValueGeneratedOnAdd does nothing on
            // update, so later saves write whatever value the entity holds.
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGCOMMENT>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The key is named by string, so it must match the STAMM_DGCOMMENT_ID property mapped
            // above; renaming the property alone leaves this string pointing at nothing.
            modelBuilder.Entity<STAMM_DGCOMMENT>().HasKey(new[] { "STAMM_DGCOMMENT_ID" });
        }
        /// <summary>
        /// Maps STAMM_DGTEMPLATE, whose int columns POSI, IMAGEIDX and INSUMMARY sit beside GUID
        /// columns matching the key names of STAMM_DGTEMPLATEKP and of this table itself.
        /// </summary>
        private void STAMM_DGTEMPLATEMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_DGTEMPLATE>().ToTable("STAMM_DGTEMPLATE", "dbo");
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.STAMM_DGTEMPLATE_ID).HasColumnName("STAMM_DGTEMPLATE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // HasPrecision(10, 0) only adds metadata, since the column type is fixed as int; ten
            // digits cover the int range of ±2,147,483,647.
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.POSI).HasColumnName("POSI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.IMAGEIDX).HasColumnName("IMAGEIDX").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.INSUMMARY).HasColumnName("INSUMMARY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.STAMM_DGTEMPLATEKP_ID).HasColumnName("STAMM_DGTEMPLATEKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.STAMM_DGTEXTMODULE_ID).HasColumnName("STAMM_DGTEXTMODULE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // LFDNR is varchar, not nvarchar, so it stores non-Unicode text of up to 10
            // characters.
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("varchar(10)").ValueGeneratedNever().HasMaxLength(10);
            // PARENT_DGTEMPLATE_ID has the same type as this table's key, so a row can name
            // another STAMM_DGTEMPLATE row, but with no foreign key or navigation configured, EF
            // neither checks nor loads that parent.
            modelBuilder.Entity<STAMM_DGTEMPLATE>().Property(x => x.PARENT_DGTEMPLATE_ID).HasColumnName("PARENT_DGTEMPLATE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATE>().HasKey(new[] { "STAMM_DGTEMPLATE_ID" });
        }
        /// <summary>
        /// Maps STAMM_DGTEMPLATEKP, whose key shares its name and GUID type with columns in the two
        /// tables above.
        /// </summary>
        private void STAMM_DGTEMPLATEKPMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().ToTable("STAMM_DGTEMPLATEKP", "dbo");
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.STAMM_DGTEMPLATEKP_ID).HasColumnName("STAMM_DGTEMPLATEKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // This table calls its language column SPRACHE, while STAMM_DGCOMMENT uses LANGUAGE;
            // both are nvarchar(15).
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.NAME).HasColumnName("NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.STAMM_DGTEXTMODULE_ID).HasColumnName("STAMM_DGTEXTMODULE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.BENENNUNG).HasColumnName("BENENNUNG").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.SYS_PROFILE_ID).HasColumnName("SYS_PROFILE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.SUBSEQUENT).HasColumnName("SUBSEQUENT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.SECTION).HasColumnName("SECTION").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.LOCKING).HasColumnName("LOCKING").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // STRID, like LFDNR, is non-Unicode varchar capped at 10 characters.
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().Property(x => x.STRID).HasColumnName("STRID").HasColumnType("varchar(10)").ValueGeneratedNever().HasMaxLength(10);
            // As in the other two methods, the key is one GUID column named by string and must
            // stay in step with the property name.
            modelBuilder.Entity<STAMM_DGTEMPLATEKP>().HasKey(new[] { "STAMM_DGTEMPLATEKP_ID" });
        }
    }
}
