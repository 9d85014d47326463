/*
 * Maps three data-transfer entity types onto existing dbo tables through EF Core's fluent API:
 * per-project custom values, a configuration protocol log, and component documents with file data.
 * Each private method takes the ModelBuilder handed to it and registers one entity type. It names
 * the table, binds each property to a column with an explicit SQL Server type, and declares the
 * primary key. The four audit columns take their names from the context's RecDateName,
 * ChgDateName, RecUserName and ChgUserName members, so all three tables share that naming.
 */
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Data.Common;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;

    public partial class Entity : DbContext
    {
        /// <summary>
        /// Registers ProjectCustomValues with a Guid key and a uniqueness rule that allows only one
        /// stored value per definition and project.
        /// </summary>
        private void ProjectCustomValuesMapping(ModelBuilder modelBuilder)
        {
            #region ZENSANIA.LeegooBuilder.Common.ProjectCustomValues
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().ToTable("KONFIG_PROJEKT_CUSTOMVALUE", schema: "dbo");
            // With ValueGeneratedOnAdd plus the newsequentialid() default, EF omits the key from
            // the INSERT when the entity still holds Guid.Empty and reads back the Guid that SQL
            // Server generated; a non-empty Guid set by the caller is sent as is.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.ProjectCustomValueID).HasColumnName(@"KONFIG_PROJEKT_CUSTOMVALUE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // ValueGeneratedNever means EF always writes whatever Guid the entity carries;
            // IsRequired makes the column non-nullable in the model.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.ProjectCustomDefinitionID).HasColumnName(@"KONFIG_PROJEKT_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.InternalProjectID).HasColumnName(@"KONFIG_PROJEKT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            // nvarchar(max) places no length limit on the stored value; any typed meaning is left
            // to the code that reads it.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.StringValue).HasColumnName(@"CUSTOM_VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            // getutcdate() fills the creation time in UTC, and only on insert when the entity
            // leaves the value unset.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // Also generated only on add, so updates send whatever ModifyDate the entity holds;
            // nothing in this mapping refreshes it on change.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The key is named by a string, so renaming the ProjectCustomValueID property without
            // changing this literal makes model building fail at runtime.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().HasKey(new string[]{"ProjectCustomValueID"});
            // For example, a second row with the same definition ID and project ID is rejected by
            // the database on save, so callers must update the existing row instead of adding
            // another.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectCustomValues>().HasIndex(new string[]{"ProjectCustomDefinitionID","InternalProjectID"}).IsUnique().HasDatabaseName("UIX_KONFIG_PROJEKT_CUSTOMVALUE_KBID_DEFID");
            #endregion
        }
        
        /// <summary>
        /// Registers ConfigurationProtocol, a log of property changes holding old and new values, a
        /// reference, a language and a comment, with only its Guid key as a constraint.
        /// </summary>
        private void ConfigurationProtocolMapping(ModelBuilder modelBuilder)
        {
            #region ZENSANIA.LeegooBuilder.Common.ConfigurationProtocol
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().ToTable("KONFIG_PROTOKOLL", schema: "dbo");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.ConfigurationProtocolID).HasColumnName(@"KONFIG_PROTOKOLL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.PropertyName).HasColumnName(@"PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            // The column holds at most three characters, so Action carries only a short code.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.Action).HasColumnName(@"ACTION").HasColumnType("nvarchar(3)").ValueGeneratedNever().HasMaxLength(3);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.ReferenceID).HasColumnName(@"REFERENCEID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.Language).HasColumnName(@"LANGUAGE").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
            // OldValue, NewValue and Information are each capped at 1000 characters in the schema;
            // callers logging longer text must shorten it before saving.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.OldValue).HasColumnName(@"OLDVALUE").HasColumnType("nvarchar(1000)").ValueGeneratedNever().HasMaxLength(1000);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.NewValue).HasColumnName(@"NEWVALUE").HasColumnType("nvarchar(1000)").ValueGeneratedNever().HasMaxLength(1000);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.Information).HasColumnName(@"INFORMATION").HasColumnType("nvarchar(1000)").ValueGeneratedNever().HasMaxLength(1000);
            // Protocol rows share the same UTC insert-time defaults and audit column names as the
            // other two tables.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // Comment is capped at 200 characters, a smaller limit than the value columns above.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().Property(x => x.Comment).HasColumnName(@"COMMENT").HasColumnType("nvarchar(200)").ValueGeneratedNever().HasMaxLength(200);
            // Only the primary key is declared; no index or uniqueness is placed on ReferenceID or
            // PropertyName, so repeated entries for the same reference are allowed.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ConfigurationProtocol>().HasKey(new string[]{"ConfigurationProtocolID"});
            #endregion
        }
        
        /// <summary>
        /// Registers ComponentDocument, which stores per-component, per-language documents as
        /// binary file data in KONFIG_TEXT, with a type, a description, a compression flag and an
        /// edit status.
        /// </summary>
        private void ComponentDocumentMapping(ModelBuilder modelBuilder)
        {
            #region ZENSANIA.LeegooBuilder.Common.ComponentDocument
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().ToTable("KONFIG_TEXT", schema: "dbo");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.ComponentTextID).HasColumnName(@"KONFIG_TEXT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // ComponentID has no IsRequired call, unlike the key columns, so the model does not
            // force a component reference here.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.ComponentID).HasColumnName(@"KONFIG_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.Language).HasColumnName(@"SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
            // HasPrecision(10, 0) on an int column records precision metadata only; the stored
            // type stays int.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.DocumentType).HasColumnName(@"TBSART").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The description is limited to 60 characters.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.Description).HasColumnName(@"BENENNUNG").HasColumnType("nvarchar(60)").ValueGeneratedNever().HasMaxLength(60);
            // varbinary(max) holds the whole file in the row; EF loads it with the entity unless a
            // query projects it away.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.FileData).HasColumnName(@"FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // Because generation is marked Never, EF always inserts the property's own value, and
            // the SQL default of 0 applies only to rows inserted by other means.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.Compressed).HasColumnName(@"COMPRESSED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0).HasDefaultValueSql("0");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().Property(x => x.EditStatus).HasColumnName(@"BASTATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The key refers to ComponentTextID by string name, and it must match the property
            // mapped to KONFIG_TEXT_ID above.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentDocument>().HasKey(new string[]{"ComponentTextID"});
            #endregion
        }
    }
}
