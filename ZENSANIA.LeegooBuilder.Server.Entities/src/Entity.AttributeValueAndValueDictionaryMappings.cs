/*
 * Maps two attribute-value entity types onto their dbo tables through EF Core's fluent API, with
 * column names, SQL types, key generation and audit defaults. Each private method takes the shared
 * ModelBuilder and configures one entity, so it only has an effect when invoked while the model is
 * being built. The dictionary table stores per-language texts for a value row and is tied to it by
 * STAMM_ATTRVAL_ID. No relationship is declared between the two, only a unique index.
 */
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.CodeDom.Compiler;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using Microsoft.EntityFrameworkCore;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;


    public partial class Entity : DbContext
    {
        /// <summary>
        /// Configures STAMM_ATTRVAL: its columns, their generation rules and the single-column GUID
        /// primary key.
        /// </summary>
        private void STAMM_ATTRVALMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<STAMM_ATTRVAL>().ToTable("STAMM_ATTRVAL", "dbo");
            // The key is generated by SQL Server on insert via newsequentialid() when EF sends no
            // value, and EF reads it back after SaveChanges.
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.STAMM_ATTRVAL_ID).HasColumnName("STAMM_ATTRVAL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Reference IDs are never generated, so the caller must assign them; no foreign key
            // constraint is configured here.
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.STAMM_BASE_ID).HasColumnName("STAMM_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.STAMM_ATTRDEF_ID).HasColumnName("STAMM_ATTRDEF_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The max length matches nvarchar(120), so EF sizes parameters to the column.
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.MWERT).HasColumnName("MWERT").HasColumnType("nvarchar(120)").ValueGeneratedNever().HasMaxLength(120);
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.VIEWONLY).HasColumnName("VIEWONLY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.AUSGLEV).HasColumnName("AUSGLEV").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.LFDNR).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            // Both dates default to getutcdate() only on insert; EF sends the entity's value on
            // later updates, so code must set CHG_DATE itself when a row changes.
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // The audit column names come from class members instead of literals, so changing
            // those members renames these columns in both mappings.
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_ATTRVAL>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

            // Primary Key
            modelBuilder.Entity<STAMM_ATTRVAL>().HasKey(x => new { x.STAMM_ATTRVAL_ID });
        }
        /// <summary>
        /// Configures STAMM_ATTRVALDICTIONARY, which holds a text for one value row in one
        /// language.
        /// </summary>
        private void STAMM_ATTRVALDICTIONARYMapping(ModelBuilder modelBuilder)
        {
            // Table & Column Mappings
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().ToTable("STAMM_ATTRVALDICTIONARY", "dbo");
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.STAMM_ATTRVALDICTIONARY_ID).HasColumnName("STAMM_ATTRVALDICTIONARY_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.STAMM_ATTRVAL_ID).HasColumnName("STAMM_ATTRVAL_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.OBJTEXT).HasColumnName("OBJTEXT").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

            // Primary Key
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().HasKey(x => new { x.STAMM_ATTRVALDICTIONARY_ID });
            // This allows at most one text per value and language; saving a second row with the
            // same pair fails at the database. The explicit name keeps the index name fixed
            // instead of using EF's generated one.
            modelBuilder.Entity<STAMM_ATTRVALDICTIONARY>().HasIndex(x => new { x.STAMM_ATTRVAL_ID, x.SPRACHE }).IsUnique().HasDatabaseName("IX_STAMM_ATTRVALDICTIONARY_STAMM_ATTRVAL_ID_SPRACHE");
        }
    }
}
