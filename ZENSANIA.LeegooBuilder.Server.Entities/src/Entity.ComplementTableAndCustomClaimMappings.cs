/*
 * Maps two entity types onto SQL Server tables in the dbo schema for EF Core:
 * SYS_COMPLEMENTTABLES, which holds table and link-field names with four integer CONDUCT flags,
 * and SYS_CUSTOMCLAIMS, which holds action, resource and description text with an integer
 * identifier. Each private method receives the ModelBuilder while the model is being built and
 * sets the table, column names, SQL types, nullability, generated values and primary key for one
 * type. Both tables share the same four audit columns, whose names come from RecDateName,
 * ChgDateName, RecUserName and ChgUserName, so both tables follow any change to those names.
 */
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
  public partial class Entity : DbContext
  {
    /// <summary>
    /// Configures SYS_COMPLEMENTTABLES with a Guid key and required 100-character names; each call
    /// repeats Entity&lt;T&gt;() and adds to the same type configuration.
    /// </summary>
    private void SYS_COMPLEMENTTABLESMapping(ModelBuilder modelBuilder)
    {
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().ToTable("SYS_COMPLEMENTTABLES", "dbo");
      // ValueGeneratedOnAdd with a SQL default means EF Core leaves a key that still holds its CLR
      // default out of the INSERT. It then reads back the value that newsequentialid() produced.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.SYS_COMPLEMENTTABLES_ID).HasColumnName("SYS_COMPLEMENTTABLES_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
      // IsRequired makes the column NOT NULL, and HasMaxLength(100) matches nvarchar(100), so a
      // longer string is rejected by the database.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.RELATEDTABLENAME).HasColumnName("RELATEDTABLENAME").HasColumnType("nvarchar(100)").IsRequired().ValueGeneratedNever().HasMaxLength(100);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.RELATEDTABLELINKFIELDNAME).HasColumnName("RELATEDTABLELINKFIELDNAME").HasColumnType("nvarchar(100)").IsRequired().ValueGeneratedNever().HasMaxLength(100);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.COMPLEMENTTABLENAME).HasColumnName("COMPLEMENTTABLENAME").HasColumnType("nvarchar(100)").IsRequired().ValueGeneratedNever().HasMaxLength(100);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.COMPLEMENTTABLELINKFIELDNAME).HasColumnName("COMPLEMENTTABLELINKFIELDNAME").HasColumnType("nvarchar(100)").IsRequired().ValueGeneratedNever().HasMaxLength(100);
      // Has no IsRequired, unlike the four names above, so whether it may be null follows the
      // property's CLR type.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.COMPLEMENTTABLEKEYFIELDNAME).HasColumnName("COMPLEMENTTABLEKEYFIELDNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
      // HasPrecision(10, 0) records precision 10 and scale 0 for this int column in the model; the
      // four CONDUCT columns share this setup.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.CONDUCTCOPYOFPROPOSAL).HasColumnName("CONDUCTCOPYOFPROPOSAL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.CONDUCTAPPENDIXTOPROPOSAL).HasColumnName("CONDUCTAPPENDIXTOPROPOSAL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.CONDUCTDELETEPROPOSAL).HasColumnName("CONDUCTDELETEPROPOSAL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.CONDUCTEXPORTIMPORTPROPOSAL).HasColumnName("CONDUCTEXPORTIMPORTPROPOSAL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      // The getutcdate() default stores UTC time and is applied only on insert.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      // Also filled only on insert, so after an update the column keeps whatever value the code
      // assigns and is not refreshed by the database.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      // Never generated, so the user Guid must be set by the caller; no default is configured.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      // The key is named by a string, so renaming the property breaks the model when it is built,
      // not at compile time.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES>().HasKey("SYS_COMPLEMENTTABLES_ID");
    }

    /// <summary>
    /// Configures SYS_CUSTOMCLAIMS the same way, but its text columns are nvarchar(max) with no
    /// length limit and no IsRequired.
    /// </summary>
    private void SYS_CUSTOMCLAIMSMapping(ModelBuilder modelBuilder)
    {
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().ToTable("SYS_CUSTOMCLAIMS", "dbo");
      // Sequential Guids from SQL Server, read back after insert as for the other table.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.SYS_CUSTOMCLAIMS_ID).HasColumnName("SYS_CUSTOMCLAIMS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.ACTION).HasColumnName("ACTION").HasColumnType("nvarchar(max)").ValueGeneratedNever();
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.DESCRIPTION).HasColumnName("DESCRIPTION").HasColumnType("nvarchar(max)").ValueGeneratedNever();
      // Required is not set, so a null IDENTIFIER is allowed only if the CLR property type is
      // nullable.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.IDENTIFIER).HasColumnName("IDENTIFIER").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.RESOURCE).HasColumnName("RESOURCE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      // String key name; it must match the property SYS_CUSTOMCLAIMS_ID exactly.
      modelBuilder.Entity<LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS>().HasKey("SYS_CUSTOMCLAIMS_ID");
    }
  }


}
