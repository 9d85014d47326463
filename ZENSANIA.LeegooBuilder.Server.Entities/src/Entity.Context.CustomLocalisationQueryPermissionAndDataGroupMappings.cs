/*
 * Configures the Entity Framework Core model for four tables in the dbo schema: a custom
 * localisation table, a custom queries table, a database permission table and a data group table.
 * Each private method takes the ModelBuilder and handles one entity type. It maps the type to its
 * table, then sets each property's column name, SQL Server type, length or precision and value
 * generation, and finally declares the primary key and any index. The methods do not depend on
 * each other's results and can be called in any order. They share only the RecDateName,
 * ChgDateName, RecUserName and ChgUserName column-name members of the partial class, used for the
 * audit columns.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System.Linq.Expressions;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

    /// <summary>
    /// Entity Data Context
    /// </summary>
    public partial class Entity : DbContext
    {
        #region Mapping
        /// <summary>
        /// Maps SYS_CUSTOMLOCALISATIONKP, the only entity in this group that also gets a unique
        /// index beside its key.
        /// </summary>
        private void SYS_CUSTOMLOCALISATIONKPMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>().ToTable("SYS_CUSTOMLOCALISATIONKP", "dbo");
            // The Guid key is filled by SQL Server's newsequentialid() on insert. When the
            // entity's key is still Guid.Empty, EF leaves it out of the INSERT and reads the
            // generated value back after SaveChanges.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.SYS_CUSTOMLOCALISATIONKP_ID)
              .HasColumnName("SYS_CUSTOMLOCALISATIONKP_ID")
              .HasColumnType("uniqueidentifier")
              .IsRequired()
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("newsequentialid()");
            // TERM_ID is not marked required, so its nullability follows the CLR property type. A
            // string longer than 100 characters is rejected by the database when saved, not by
            // this mapping.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.TERM_ID)
              .HasColumnName("TERM_ID")
              .HasColumnType("nvarchar(100)")
              .ValueGeneratedNever()
              .HasMaxLength(100);
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.OBJ_TYP)
              .HasColumnName("OBJ_TYP")
              .HasColumnType("nvarchar(20)")
              .ValueGeneratedNever()
              .HasMaxLength(20);
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.PROPERTY)
              .HasColumnName("PROPERTY")
              .HasColumnType("nvarchar(10)")
              .ValueGeneratedNever()
              .HasMaxLength(10);
            // The precision of 10 and scale of 0 only mirror what an int column already holds. The
            // explicit column type "int" decides the actual column type.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.TRANSLATE_NOT)
              .HasColumnName("TRANSLATE_NOT")
              .HasColumnType("int")
              .ValueGeneratedNever()
              .HasPrecision(10, 0);
            // This default applies only when EF inserts a row, so REC_DATE records the creation
            // time in UTC.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.REC_DATE)
              .HasColumnName(RecDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            // CHG_DATE gets the same insert-time default as REC_DATE. Nothing in this mapping
            // changes it on update, so code that changes a row has to set it itself.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.CHG_DATE)
              .HasColumnName(ChgDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            // ValueGeneratedNever means EF always writes the property's own value. The caller must
            // set REC_USER and CHG_USER, or the CLR default is stored.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.REC_USER)
              .HasColumnName(RecUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.CHG_USER)
              .HasColumnName(ChgUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>()
              .Property(x => x.FUNCTION_NO)
              .HasColumnName("FUNCTION_NO")
              .HasColumnType("int")
              .ValueGeneratedNever()
              .HasPrecision(10, 0);
            // The key is named by string, so it must match the CLR property name exactly.
            // Otherwise model building throws.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>().HasKey(new[] {
                "SYS_CUSTOMLOCALISATIONKP_ID"
            });
            // Only one row may carry a given TERM_ID. A second insert with the same value makes
            // SaveChanges throw a DbUpdateException from the database's unique constraint.
            modelBuilder.Entity<SYS_CUSTOMLOCALISATIONKP>().HasIndex(new[] {
                "TERM_ID"
            }).IsUnique(true);
        }

        /// <summary>
        /// Maps SYS_CUSTOMQUERIES. Apart from the key it declares no index or uniqueness, so two
        /// rows may share the same NAME.
        /// </summary>
        private void SYS_CUSTOMQUERIESMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_CUSTOMQUERIES>().ToTable("SYS_CUSTOMQUERIES", "dbo");
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.SYS_CUSTOMQUERIES_ID)
              .HasColumnName("SYS_CUSTOMQUERIES_ID")
              .HasColumnType("uniqueidentifier")
              .IsRequired()
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("newsequentialid()");
            // TYPE is a plain int column written exactly as the entity holds it. Its meaning is
            // not set here.
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.TYPE)
              .HasColumnName("TYPE")
              .HasColumnType("int")
              .ValueGeneratedNever()
              .HasPrecision(10, 0);
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.NAME)
              .HasColumnName("NAME")
              .HasColumnType("nvarchar(25)")
              .ValueGeneratedNever()
              .HasMaxLength(25);
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.DESCRIPTION)
              .HasColumnName("DESCRIPTION")
              .HasColumnType("nvarchar(70)")
              .ValueGeneratedNever()
              .HasMaxLength(70);
            // STATEMENT holds at most 2000 characters. For example, a 2500-character value passes
            // EF but fails at the database when saved.
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.STATEMENT)
              .HasColumnName("STATEMENT")
              .HasColumnType("nvarchar(2000)")
              .ValueGeneratedNever()
              .HasMaxLength(2000);
            // ELSEVALUE is a free text column of up to 40 characters, with no default and no
            // generation.
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.ELSEVALUE)
              .HasColumnName("ELSEVALUE")
              .HasColumnType("nvarchar(40)")
              .ValueGeneratedNever()
              .HasMaxLength(40);
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.REC_DATE)
              .HasColumnName(RecDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.CHG_DATE)
              .HasColumnName(ChgDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.REC_USER)
              .HasColumnName(RecUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            modelBuilder.Entity<SYS_CUSTOMQUERIES>()
              .Property(x => x.CHG_USER)
              .HasColumnName(ChgUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            // The primary key is the only constraint declared for this table.
            modelBuilder.Entity<SYS_CUSTOMQUERIES>().HasKey(new[] {
                "SYS_CUSTOMQUERIES_ID"
            });
        }

        /// <summary>
        /// Maps SYS_DATABASEPERMISSION, whose two text columns are the only required non-key
        /// columns in this file.
        /// </summary>
        private void SYS_DATABASEPERMISSIONMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_DATABASEPERMISSION>().ToTable("SYS_DATABASEPERMISSION", "dbo");
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.SYS_DATABASEPERMISSION_ID)
              .HasColumnName("SYS_DATABASEPERMISSION_ID")
              .HasColumnType("uniqueidentifier")
              .IsRequired()
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("newsequentialid()");
            // IsRequired makes GROUPNAME a NOT NULL column. Saving an entity with a null GROUPNAME
            // fails.
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.GROUPNAME)
              .HasColumnName("GROUPNAME")
              .HasColumnType("nvarchar(50)")
              .IsRequired()
              .ValueGeneratedNever()
              .HasMaxLength(50);
            // DATABASENAME is required as well, at up to 100 characters. No index joins it with
            // GROUPNAME, so the same pair can be stored more than once.
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.DATABASENAME)
              .HasColumnName("DATABASENAME")
              .HasColumnType("nvarchar(100)")
              .IsRequired()
              .ValueGeneratedNever()
              .HasMaxLength(100);
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.REC_DATE)
              .HasColumnName(RecDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.CHG_DATE)
              .HasColumnName(ChgDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.REC_USER)
              .HasColumnName(RecUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            modelBuilder.Entity<SYS_DATABASEPERMISSION>()
              .Property(x => x.CHG_USER)
              .HasColumnName(ChgUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            // The table is keyed only by its generated Guid.
            modelBuilder.Entity<SYS_DATABASEPERMISSION>().HasKey(new[] {
                "SYS_DATABASEPERMISSION_ID"
            });
        }

        /// <summary>
        /// Maps SYS_DATAGROUP, which carries the same four audit columns as the other tables plus
        /// two flag columns.
        /// </summary>
        private void SYS_DATAGROUPMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SYS_DATAGROUP>().ToTable("SYS_DATAGROUP", "dbo");
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.SYS_DATAGROUP_ID)
              .HasColumnName("SYS_DATAGROUP_ID")
              .HasColumnType("uniqueidentifier")
              .IsRequired()
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.DATAGRP)
              .HasColumnName("DATAGRP")
              .HasColumnType("nvarchar(50)")
              .ValueGeneratedNever()
              .HasMaxLength(50);
            // ValueGeneratedNever is set explicitly, so EF puts the property's own value into
            // every INSERT. The SQL default of 1 therefore only takes effect for inserts that
            // leave the column out, such as ones made outside EF.
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.CUSTOMIZEFLAG)
              .HasColumnName("CUSTOMIZEFLAG")
              .HasColumnType("int")
              .ValueGeneratedNever()
              .HasPrecision(10, 0)
              .HasDefaultValueSql("1");
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.REC_DATE)
              .HasColumnName(RecDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.CHG_DATE)
              .HasColumnName(ChgDateName)
              .HasColumnType("datetime")
              .ValueGeneratedOnAdd()
              .HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.REC_USER)
              .HasColumnName(RecUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.CHG_USER)
              .HasColumnName(ChgUserName)
              .HasColumnType("uniqueidentifier")
              .ValueGeneratedNever();
            // MAPPINGFLAGS is stored as text of up to 20 characters rather than as a number. How
            // it is parsed is not set here.
            modelBuilder.Entity<SYS_DATAGROUP>()
              .Property(x => x.MAPPINGFLAGS)
              .HasColumnName("MAPPINGFLAGS")
              .HasColumnType("nvarchar(20)")
              .ValueGeneratedNever()
              .HasMaxLength(20);
            // Unlike the other methods, the key is declared after all properties, including
            // MAPPINGFLAGS. Order of these calls on the builder does not change the resulting
            // model.
            modelBuilder.Entity<SYS_DATAGROUP>().HasKey(new[] { "SYS_DATAGROUP_ID" });
        }

        #endregion

    }
}
