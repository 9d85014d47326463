/*
 * Maps STAMM_DICTIONARY onto the dbo.STAMM_DICTIONARY table, fixing column types, lengths,
 * database defaults, the key and a composite unique index; the method only takes effect if it is
 * called while the model is built.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities {
  using System.Data.Common;
  using Microsoft.EntityFrameworkCore;
  using System.ComponentModel.DataAnnotations.Schema;
  using Microsoft.EntityFrameworkCore.Proxies;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
  using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
  
  
  public partial class Entity : DbContext {

    private void STAMM_DICTIONARYMapping(ModelBuilder modelBuilder) {
        modelBuilder.Entity<STAMM_DICTIONARY>().ToTable("STAMM_DICTIONARY", "dbo");
        // When a row is added, the key comes from the database default newsequentialid().
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.STAMM_DICTIONARY_ID).HasColumnType("uniqueidentifier").HasColumnName("STAMM_DICTIONARY_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.STAMM_BASE_ID).HasColumnType("uniqueidentifier").HasColumnName("STAMM_BASE_ID").ValueGeneratedNever();
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.SPRACHE).HasColumnType("nvarchar(15)").HasColumnName("SPRACHE").ValueGeneratedNever().HasMaxLength(15);
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.OBJTEXT).HasColumnType("nvarchar(255)").HasColumnName("OBJTEXT").ValueGeneratedNever().HasMaxLength(255);
        // Both timestamps default to getutcdate() only on insert, so CHG_DATE is not refreshed on
        // later updates by this mapping; the audit column names come from the context's shared
        // name members.
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.REC_DATE).HasColumnType("datetime").HasColumnName(RecDateName).ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.CHG_DATE).HasColumnType("datetime").HasColumnName(ChgDateName).ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.REC_USER).HasColumnType("uniqueidentifier").HasColumnName(RecUserName).ValueGeneratedNever();
        modelBuilder.Entity<STAMM_DICTIONARY>().Property(x => x.CHG_USER).HasColumnType("uniqueidentifier").HasColumnName(ChgUserName).ValueGeneratedNever();
        modelBuilder.Entity<STAMM_DICTIONARY>().HasKey(new[] { "STAMM_DICTIONARY_ID" });
        // This index allows at most one row per STAMM_BASE_ID and SPRACHE pair, so inserting a
        // second row with the same pair fails in the database.
        modelBuilder.Entity<STAMM_DICTIONARY>().HasIndex(new[] { "STAMM_BASE_ID", "SPRACHE" }).IsUnique(true).HasDatabaseName("IX_STAMM_DICTIONARY_STAMM_BASE_ID_SPRACHE");
    }
  }
}
