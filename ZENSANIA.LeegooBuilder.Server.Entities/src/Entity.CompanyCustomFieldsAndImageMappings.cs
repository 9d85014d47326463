/*
 * Maps three entity classes to SQL Server tables in the dbo schema for Entity Framework Core:
 * custom field definitions for companies, each company's values for those fields, and image
 * records. Each private method takes the ModelBuilder that EF Core supplies while it builds the
 * model. For one entity type, the method sets the table, each property's column name and store
 * type, which values the database generates, and the primary key. The four audit columns take
 * their names from RecDateName, ChgDateName, RecUserName and ChgUserName, so they are named alike
 * in all three tables.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace ZENSANIA.LeegooBuilder.Server.Entities {
    public partial class Entity: DbContext
    {
        #region Mappings

        /// <summary>
        /// Every call here targets the same entity type. A property renamed on that class must also
        /// be renamed in its lambda, and for the key, in the string passed to HasKey, which the
        /// compiler does not check.
        /// </summary>
        private void CompanyCustomDefinitionsMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().ToTable(@"STAMM_FIRMA_CUSTOMDEFINITION", @"dbo");
            // Because a default SQL is set, EF Core leaves a key that still holds Guid.Empty out
            // of the INSERT. SQL Server's newsequentialid() then fills it, and EF Core reads it
            // back after SaveChanges. An id assigned in code is written as given.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CompanyCustomDefinitionID).HasColumnName(@"STAMM_FIRMA_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CustomFieldName).HasColumnName(@"FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
            // The description is stored in the TERM_ID column, not in a column named for
            // descriptions, so raw SQL must use TERM_ID.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CustomFieldDescription).HasColumnName(@"TERM_ID").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CustomPropertyName).HasColumnName(@"PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CustomDataType).HasColumnName(@"DATATYPE").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
            // HasPrecision(10, 0) on an int column matches the ten digits of SQL Server's int (up
            // to 2147483647). The store type stays int.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CustomFieldLength).HasColumnName(@"FIELDLENGTH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.DataGroup).HasColumnName(@"DATAGRP").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.SequentialNumber).HasColumnName(@"LFD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CustomFieldScale).HasColumnName(@"FIELDSCALE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // A create date left at DateTime's default is omitted from the INSERT, so the server
            // writes the current UTC time. A date set in code is written instead.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // The modify date is configured the same way, so the database fills it only on insert.
            // On later updates it changes only when code assigns a new value.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // Creator and modifier ids are never generated, so whatever value the entity holds is
            // written unchanged.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // The key is named by a string that must match the property name exactly. A mismatch
            // surfaces only when the model is built, not at compile time.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomDefinitions>().HasKey(@"CompanyCustomDefinitionID");
        }

        /// <summary>
        /// Each value row links one custom field definition to one company by id and holds that
        /// company's value for the field as text.
        /// </summary>
        private void CompanyCustomValuesMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().ToTable(@"STAMM_FIRMA_CUSTOMVALUE", @"dbo");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.CompanyCustomValuesItemID).HasColumnName(@"STAMM_FIRMA_CUSTOMVALUE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Both the definition id and the company id are required and never generated, so code
            // must set them before saving.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.CompanyCustomDefinitionID).HasColumnName(@"STAMM_FIRMA_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.InternalCompanyID).HasColumnName(@"STAMM_FIRMA_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            // nvarchar(max) holds the value as text of any length, whatever data type the
            // definition names. Any conversion to or from that type happens elsewhere.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.StringValue).HasColumnName(@"CUSTOM_VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().HasKey(@"CompanyCustomValuesItemID");
            // The unique index allows at most one value per field per company. For example, saving
            // a second row with the same definition id and company id as an existing row violates
            // UIX_STAMM_FIRMA_CUSTOMVALUE_KBID_DEFID, and SaveChanges throws a DbUpdateException.
            // Changing a value means updating the existing row.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CompanyCustomValues>().HasIndex(@"CompanyCustomDefinitionID", @"InternalCompanyID").IsUnique().HasDatabaseName(@"UIX_STAMM_FIRMA_CUSTOMVALUE_KBID_DEFID");
        }

        /// <summary>
        /// Maps the image table's columns: a short image code, file type, description, width,
        /// height, hash and category, plus the shared audit columns.
        /// </summary>
        private void ImageMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().ToTable(@"STAMM_IMAGES", @"dbo");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.ID).HasColumnName(@"STAMM_IMAGES_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // ImageId is a text code of at most 10 characters. It is separate from the generated
            // GUID key ID, so it does not identify the row for EF Core.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.ImageId).HasColumnName(@"IMAGEID").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.Type).HasColumnName(@"FILETYPE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.Description).HasColumnName(@"DESCRIPTION").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.Width).HasColumnName(@"WIDTH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.Height).HasColumnName(@"HEIGHT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
            // The hash is text of at most 40 characters. No index or uniqueness rule is set on it
            // here, so this mapping allows two images with the same hash.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.Hash).HasColumnName(@"HASHCODE").HasColumnType("nvarchar(40)").ValueGeneratedNever().HasMaxLength(40);
            // The category id is mapped as a plain column, with no required flag and no
            // relationship configured in this method.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().Property(x => x.CategoryID).HasColumnName(@"STAMM_CATEGORIES_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // ID, not ImageId, is the primary key that EF Core uses to track and update image
            // rows.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image>().HasKey(@"ID");
        }

        #endregion
    }
}
