/*
 * Maps three entity types onto SQL Server tables in the dbo schema for Entity Framework Core, with
 * one private method per table, each taking the ModelBuilder used while the context's model is
 * built. Every method names the table, binds each property to a column with an explicit store
 * type, declares which values the database generates, and sets a GUID primary key. The dictionary
 * mapping also adds a unique index. All three types share the REC_/CHG_ audit columns and the
 * KONFIG_BASE_ID column, but no relationships between them are configured here.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Common;
    using Microsoft.EntityFrameworkCore;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    
    public partial class Entity: DbContext
    {
        #region Mapping
        /// <summary>
        /// Конфигурирование модели - таблица 'KONFIG_DATALOCAL'
        /// </summary>
        private void LocalAttributeMapping(ModelBuilder modelBuilder)
		{
			// Each Entity<LocalAttribute>() call returns the builder for the same entity type, so
			// the settings on the following lines accumulate on one mapping.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().ToTable("KONFIG_DATALOCAL", "dbo");
			// The key is a GUID filled by newsequentialid(): with ValueGeneratedOnAdd and default
			// SQL, EF Core leaves the column out of the INSERT while the key still holds
			// Guid.Empty and reads the generated value back. HasKey below names this property by
			// string, so a rename must be mirrored there.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.LocalConfigurationAttributeID).HasColumnName(@"KONFIG_DATALOCAL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// ValueGeneratedNever makes EF Core write whatever the object holds, including an
			// unset default. The same KONFIG_BASE_ID column links rows of all three tables to a
			// component.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.ComponentID).HasColumnName(@"KONFIG_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.InternalProposalID).HasColumnName(@"KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.LocalAttributeID).HasColumnName(@"STAMM_ATTRDEF_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// EF Core does not shorten strings to HasMaxLength, so a value over 120 characters
			// must be trimmed before saving or it will not fit nvarchar(120).
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.AttributeValue).HasColumnName(@"TDATA").HasColumnType("nvarchar(120)").ValueGeneratedNever().HasMaxLength(120);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.Unit).HasColumnName(@"SYSEINH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0);
			// Only a single character fits this column.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.VariableDataType).HasColumnName(@"DATTYP").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.LocalAttributeValueID).HasColumnName(@"STAMM_ATTRVAL_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// On insert with this property unset, getutcdate() fills REC_DATE with the server's
			// UTC time, which EF Core reads back.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.CreateDate).HasColumnName(@"REC_DATE").HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// CHG_DATE gets the same insert-only default; nothing in this mapping refreshes it on
			// update, so code that changes a row must set it.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.ModifyDate).HasColumnName(@"CHG_DATE").HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// Creator and modifier IDs are never generated and hold only what the code assigns.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.CreatorID).HasColumnName(@"REC_USER").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.ModifierID).HasColumnName(@"CHG_USER").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().Property(x => x.ValueSource).HasColumnName(@"SCSOURCE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0);
        // primary key
        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LocalAttribute>().HasKey(new string[] { "LocalConfigurationAttributeID" });
        }
        /// <summary>
        /// Конфигурирование модели - таблица 'KONFIG_DICTIONARY'
        /// </summary>
        private void ComponentDictionaryEntryMapping(ModelBuilder modelBuilder)
		{
			// dbo.KONFIG_DICTIONARY stores text per component and language, mapped with the same
			// pattern as the local attribute table.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().ToTable("KONFIG_DICTIONARY", "dbo");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.ComponentDescriptionID).HasColumnName(@"KONFIG_DICTIONARY_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.ComponentID).HasColumnName(@"KONFIG_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// Language, up to 15 characters, forms with ComponentID the unique index declared
			// below. For example, a second row for the same component and language "de" is
			// rejected by the database wherever that index exists.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.Language).HasColumnName(@"SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.Description).HasColumnName(@"OBJTEXT").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.CreateDate).HasColumnName(@"REC_DATE").HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.ModifyDate).HasColumnName(@"CHG_DATE").HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.CreatorID).HasColumnName(@"REC_USER").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.ModifierID).HasColumnName(@"CHG_USER").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// LFDNR is stored as text, not a number, so it orders as a string: "10" sorts before
			// "9".
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().Property(x => x.LFDNR).HasColumnName(@"LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
        // primary key
        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>().HasKey(new string[] { "ComponentDescriptionID" });
            // Indexes
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDictionaryEntry>()
                .HasIndex(new string[] { "ComponentID", "Language" })
                .IsUnique()
                .HasDatabaseName("IX_KONFIG_DICTIONARY_KONFIG_BASE_ID_SPRACHE");
        }
        /// <summary>
        /// Конфигурирование модели - таблица 'KONFIG_ENTRY'
        /// </summary>
        private void ConfigEntryMapping(ModelBuilder modelBuilder)
		{
			// dbo.KONFIG_ENTRY declares no index besides its primary key.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().ToTable("KONFIG_ENTRY", "dbo");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.EntryID).HasColumnName(@"KONFIG_ENTRY_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.ComponentID).HasColumnName(@"KONFIG_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// CheckoutDate and CheckoutUserID are written exactly as assigned; nothing here
			// generates or clears them, so code that changes one should keep the other consistent.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.CheckoutDate).HasColumnName(@"DATST").HasColumnType("datetime").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.CheckoutUserID).HasColumnName(@"SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// Status is a plain int; its meaning comes from the values the code writes, not from
			// this mapping.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.Status).HasColumnName(@"STATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0);
			// This column allows 500 characters, against 255 for the dictionary's OBJTEXT, so text
			// copied from here into a dictionary entry can exceed that limit.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.Description).HasColumnName(@"DESCRIPTION").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			// Same audit pattern as the other tables: REC_DATE and CHG_DATE default to
			// getutcdate() on insert only.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.CreateDate).HasColumnName(@"REC_DATE").HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.ModifyDate).HasColumnName(@"CHG_DATE").HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.CreatorID).HasColumnName(@"REC_USER").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().Property(x => x.ModifierID).HasColumnName(@"CHG_USER").HasColumnType("uniqueidentifier").ValueGeneratedNever();
        // primary key
        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigEntry>().HasKey(new string[] { "EntryID" });
        }
        #endregion
    }
}
