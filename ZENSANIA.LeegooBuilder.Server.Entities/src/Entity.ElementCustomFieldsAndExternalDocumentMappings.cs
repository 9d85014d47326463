/*
 * Maps three element-related entity types onto dbo tables through the EF Core fluent API: custom
 * field definitions, per-element values for those definitions, and documents attached to elements.
 * Each private method takes the ModelBuilder of the partial Entity context and configures one
 * entity's table, columns, SQL types, value generation and key. The methods share no state. All
 * three use the same audit column names ChgDateName, ChgUserName, RecDateName and RecUserName for
 * the create and modify date and user fields. Value rows point at a definition and at an element
 * through plain Guid columns with a unique index on that pair, and no navigation or foreign key
 * relationship is configured here.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity : DbContext
    {
        /// <summary>
        /// Configures ElementCustomDefinitionItem, the definition of one custom field: its field
        /// and property names, data type text, length, scale, unit, data group and sequence number.
        /// </summary>
        private void ElementCustomDefinitionItemMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ElementCustomDefinitionItem>()
                .ToTable("STAMM_BASE_CUSTOMDEFINITION", "dbo");

            // The key is a sequential Guid made by SQL Server: when an entity is added with
            // Guid.Empty, EF Core leaves the column out of the INSERT and reads back the
            // newsequentialid() value.
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.ElementCustomDefinitionID).HasColumnName("STAMM_BASE_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CustomFieldName).HasColumnName("FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
            // CustomFieldDescription is stored in column TERM_ID, so raw SQL against this table
            // must use that column name.
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CustomFieldDescription).HasColumnName("TERM_ID").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CustomPropertyName).HasColumnName("PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CustomDataType).HasColumnName("DATATYPE").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CustomFieldLength).HasColumnName("FIELDLENGTH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.DataGroup).HasColumnName("DATAGRP").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            // Both dates get getutcdate() on insert when left at default(DateTime);
            // ValueGeneratedOnAdd means this mapping does not refresh ModifyDate on update, so an
            // update keeps whatever value the entity carries.
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // Creator and modifier IDs are never generated, so the values come from the entity as
            // set by the caller.
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // SequentialNumber (column LFD) is a plain int with no generation and no uniqueness
            // configured.
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.SequentialNumber).HasColumnName("LFD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.CustomFieldScale).HasColumnName("FIELDSCALE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ElementCustomDefinitionItem>().Property(x => x.Unit).HasColumnName("UNIT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // HasKey names the CLR property by string, so renaming ElementCustomDefinitionID
            // without changing this string makes model building fail.
            modelBuilder.Entity<ElementCustomDefinitionItem>().HasKey(new string[] { "ElementCustomDefinitionID" });
        }
        /// <summary>
        /// Configures ElementCustomDefinitionValueItem, which holds one custom field value for one
        /// element, linked by Guids to a definition and an element.
        /// </summary>
        private void ElementCustomDefinitionValueItemMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ElementCustomDefinitionValueItem>()
                .ToTable("STAMM_BASE_CUSTOMVALUE", "dbo");

            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.ElementCustomValuesItemID).HasColumnName("STAMM_BASE_CUSTOMVALUE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Both link columns are required and never generated, so a Guid.Empty left in the
            // entity is written as is.
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.ElementCustomDefinitionID).HasColumnName("STAMM_BASE_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.ElementID).HasColumnName("STAMM_BASE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            // Every value is held as nvarchar(max) text, whatever the definition's CustomDataType
            // says.
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.StringValue).HasColumnName("CUSTOM_VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().HasKey(new string[] { "ElementCustomValuesItemID" });
            // Each element has at most one value per definition: a second row with the same
            // definition and element Guids fails at SaveChanges with a database update error
            // instead of adding a duplicate.
            modelBuilder.Entity<ElementCustomDefinitionValueItem>().HasIndex(new string[] { "ElementCustomDefinitionID", "ElementID" }).HasDatabaseName("UIX_STAMM_BASE_CUSTOMVALUE_KBID_DEFID").IsUnique();
        }
        /// <summary>
        /// Configures ElementExternalDocument, which stores a file's bytes in FILEDATA together
        /// with its extension, flags and description, linked to an element by ElementID.
        /// </summary>
        private void ElementExternalDocumentMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ElementExternalDocument>()
                .ToTable("STAMM_BASE_DOCUMENT", "dbo");

            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.ID).HasColumnName("STAMM_BASE_DOCUMENT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // ElementID is not marked required here, so the column is nullable exactly when the
            // CLR property type allows null.
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.ElementID).HasColumnName("STAMM_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.FileData).HasColumnName("FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.Flags).HasColumnName("FLAGS").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            // Extension is capped at 5 characters, e.g. "docx" or ".docx" fits, while a sixth
            // character exceeds the column.
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.Extension).HasColumnName("EXTENSION").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.Description).HasColumnName("DESCRIPTION").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // ModifiyDate keeps the property's own spelling; like the other audit dates it gets
            // getutcdate() only on insert.
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.ModifiyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // With ValueGeneratedNever EF Core always sends the entity's value on insert, so the
            // SQL default 0 applies only to inserts that omit the column.
            modelBuilder.Entity<ElementExternalDocument>().Property(x => x.Compressed).HasColumnName("COMPRESSED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0).HasDefaultValueSql("0");
            // The key is again named by CLR property string, so it must match the ID property's
            // name.
            modelBuilder.Entity<ElementExternalDocument>().HasKey(new string[] { "ID" });
        }
    }
}
