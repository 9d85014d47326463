/*
 * Maps the FO_MERKMALVALDICTIONARY entity onto the dbo table of the same name with Entity
 * Framework Core's fluent API, fixing each column's name, SQL type and length and saying whether
 * the value comes from the caller or the database. The ModelBuilder passed in collects this
 * configuration while the context's model is built. The audit columns take their names from the
 * context's shared name members. A unique index allows at most one row per FO_MERKMALVAL_ID and
 * SPRACHE pair.
 */
using ZENSANIA.BasicHelpers;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Data.Common;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity : DbContext
    {
        #region Configuration methods

        #region Configure FO_MERKMALVALDICTIONARY entity type

        private void FO_MERKMALVALDICTIONARYMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>()
                .ToTable("FO_MERKMALVALDICTIONARY", "dbo");

            // When the key still holds Guid.Empty on insert, EF leaves it out of the INSERT and
            // reads back the sequential GUID that the database default produced.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.FO_MERKMALVALDICTIONARY_ID)
                .HasColumnName("FO_MERKMALVALDICTIONARY_ID")
                .HasColumnType("uniqueidentifier")
                .IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");

            // Never generated, so the caller must set the referenced value id before saving.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.FO_MERKMALVAL_ID)
                .HasColumnName("FO_MERKMALVAL_ID")
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            
            // The max length matches nvarchar(15), so EF's parameter sizing agrees with the
            // column.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.SPRACHE)
                .HasColumnName("SPRACHE")
                .HasColumnType("nvarchar(15)")
                .HasMaxLength(15)
                .ValueGeneratedNever();
            
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.OBJTEXT)
                .HasColumnName("OBJTEXT")
                .HasColumnType("nvarchar(255)")
                .HasMaxLength(255)
                .ValueGeneratedNever();

            // The database fills this with the UTC time only on insert, and only when the property
            // still holds its default value.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.REC_DATE)
                .HasColumnName(RecDateName)
                .HasColumnType("datetime")
                .ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

            // Configured like REC_DATE, so an update does not refresh it through this mapping.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.CHG_DATE)
                .HasColumnName(ChgDateName)
                .HasColumnType("datetime")
                .ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

            // The user columns are never generated and stay empty unless the caller fills them.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.REC_USER)
                .HasColumnName(RecUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().Property(x => x.CHG_USER)
                .HasColumnName(ChgUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>().HasKey(new[] { "FO_MERKMALVALDICTIONARY_ID" });

            // Saving a second row with the same FO_MERKMALVAL_ID and SPRACHE, such as two rows for
            // one value id in the same language, fails with a database exception.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALVALDICTIONARY>()
                .HasIndex(new[]
                {
                    "FO_MERKMALVAL_ID",
                    "SPRACHE"
                })
                .IsUnique()
                .HasDatabaseName("IX_FO_MERKMALVALDICTIONARY_FO_MERKMALVAL_ID_SPRACHE");
        }

        #endregion
        #endregion
    }
}
