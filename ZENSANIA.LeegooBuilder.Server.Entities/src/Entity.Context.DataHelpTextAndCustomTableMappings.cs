/*
 * Builds the Entity Framework Core model for document-blob tables and custom-table records by
 * mapping entity types onto SQL Server tables and columns. Each private method takes the shared
 * ModelBuilder and configures one entity type: its table, its Guid key column and, where present,
 * its data and audit columns. The methods share no state and don't depend on each other, so they
 * can run in any order during model creation. Six document mappings and the two help-text mappings
 * follow the same pattern: a Guid key plus a DOCUMENT_DATA blob.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System.Linq.Expressions;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Data.SqlTypes;
    using System.Runtime.CompilerServices;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using ZENSANIA.DataTransfer;
    using System.CodeDom.Compiler;
    using ZENSANIA.BasicHelpers;

    /// <summary>
    /// Der Datenbankkontext mit Datenbankmapping für die Datenbankentitäten.
    /// </summary>
#pragma warning disable CS8981
    public partial class Entity : Microsoft.EntityFrameworkCore.DbContext
    {
    #region Mapping Methods

        private void ProjectDocumentDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProjectDocumentData>().ToTable("KONFIG_DOC_PROJECT");
            // Because of ValueGeneratedNever, EF always writes the entity's own ProjectDocumentID
            // on insert. The newsequentialid() default therefore only fills rows inserted without
            // this column. An unset key goes in as Guid.Empty.
            modelBuilder.Entity<ProjectDocumentData>().Property(x => x.ProjectDocumentID).HasColumnName("KONFIG_DOC_PROJECT_ID").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            // Several tables in this file use the same DOCUMENT_DATA column name. Each entity's
            // Bytes maps to the column of its own table only.
            modelBuilder.Entity<ProjectDocumentData>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            // The anonymous type holds a single member, so this is a one-column primary key rather
            // than a composite one.
            modelBuilder.Entity<ProjectDocumentData>().HasKey(x => new { x.ProjectDocumentID });
        }

        private void ElementTextDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ElementTextData>().ToTable("STAMM_DOC_BASE");
            // As in the project-document mapping, the caller supplies the key. The sequential-GUID
            // default does not apply to inserts made through EF.
            modelBuilder.Entity<ElementTextData>().Property(x => x.ElementTextID).HasColumnName("STAMM_DOC_BASE_ID").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ElementTextData>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<ElementTextData>().HasKey(x => new { x.ElementTextID });
        }

        private void SerialPrintDataMapping(ModelBuilder modelBuilder)
        {
            // Uses the default schema, while ProjectData and ProposalData below name dbo
            // explicitly.
            modelBuilder.Entity<SerialPrintData>().ToTable("STAMM_DOC_SERIAL");
            modelBuilder.Entity<SerialPrintData>().Property(x => x.SerialPrintID).HasColumnName("STAMM_DOC_SERIAL_ID").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<SerialPrintData>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<SerialPrintData>().HasKey(x => new { x.SerialPrintID });
        }

        private void TemplateDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<TemplateData>().ToTable("STAMM_DOC_TEMPLATE");
            modelBuilder.Entity<TemplateData>().Property(x => x.TemplateID).HasColumnName("STAMM_DOC_TEMPLATE_ID").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<TemplateData>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<TemplateData>().HasKey(x => new { x.TemplateID });
        }

        private void ProjectDataMapping(ModelBuilder modelBuilder)
        {
            // Unlike the mappings above, this one names the dbo schema and fixes the key's column
            // type to uniqueidentifier.
            modelBuilder.Entity<ProjectData>().ToTable("KONFIG_PROJEKT", "dbo");
            modelBuilder.Entity<ProjectData>().Property(x => x.InternalProjectID).HasColumnName("KONFIG_PROJEKT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ProjectData>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<ProjectData>().HasKey(x => new { x.InternalProjectID });
        }

        private void ProposalDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ProposalData>().ToTable("KONFIG_BELEG", "dbo");
            // Configured the same way as ProjectData. Only the key and the DOCUMENT_DATA column
            // are set up here for the KONFIG_BELEG table.
            modelBuilder.Entity<ProposalData>().Property(x => x.InternalProposalID).HasColumnName("KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<ProposalData>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<ProposalData>().HasKey(x => new { x.InternalProposalID });
        }

        private void AttributeDefinitionHelpTextMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<AttributeDefinitionHelpText>().ToTable("FO_MERKMALDEF", "dbo");
            // Here the property name matches the column name, and HasColumnName states it anyway.
            modelBuilder.Entity<AttributeDefinitionHelpText>().Property(x => x.FO_MERKMALDEF_ID).HasColumnName("FO_MERKMALDEF_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<AttributeDefinitionHelpText>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<AttributeDefinitionHelpText>().HasKey(x => new { x.FO_MERKMALDEF_ID });
        }

        private void AttributeValueHelpTextMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<AttributeValueHelpText>().ToTable("FO_MERKMALVAL", "dbo");
            // Same shape as the attribute-definition mapping, applied to the value table
            // FO_MERKMALVAL.
            modelBuilder.Entity<AttributeValueHelpText>().Property(x => x.FO_MERKMALVAL_ID).HasColumnName("FO_MERKMALVAL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            modelBuilder.Entity<AttributeValueHelpText>().Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            modelBuilder.Entity<AttributeValueHelpText>().HasKey(x => new { x.FO_MERKMALVAL_ID });
        }

        private void ImageDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ImageData>().ToTable("STAMM_IMAGES", "dbo");
            modelBuilder.Entity<ImageData>().Property(x => x.ID).HasColumnName("STAMM_IMAGES_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever().HasDefaultValueSql("newsequentialid()");
            // This is the only blob in the file with an explicit varbinary(max) type and a column
            // name other than DOCUMENT_DATA.
            modelBuilder.Entity<ImageData>().Property(x => x.Bytes).HasColumnName("IMAGEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
            modelBuilder.Entity<ImageData>().HasKey(x => new { x.ID});
        }

        private void CustomTableMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<CustomTable>().ToTable("SYS_CUSTOMTABLE");
            // ValueGeneratedOnAdd with a SQL default means EF leaves out an ID still at Guid.Empty
            // when inserting. EF then reads back the newsequentialid() value after SaveChanges.
            // This differs from the document mappings, which always send the key.
            modelBuilder.Entity<CustomTable>().Property(x => x.ID).HasColumnName("SYS_CUSTOMTABLE_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // Required with HasMaxLength(100), matching the NVARCHAR(100) column type. Longer
            // names fail on save.
            modelBuilder.Entity<CustomTable>().Property(x => x.TableName).HasColumnName("TABLENAME").HasColumnType("NVARCHAR(100)").IsRequired().ValueGeneratedNever().HasMaxLength(100);
            // With ValueGeneratedOnAdd, a CreateDate left at its default is filled by the server
            // with getutcdate() and read back. A value set explicitly is written as given.
            modelBuilder.Entity<CustomTable>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            // The caller must set ModifyDate; the database never fills it.
            modelBuilder.Entity<CustomTable>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever();
            // The four audit columns take their names from the same members in both custom-table
            // mappings. Changing one of those members renames the column in both tables.
            modelBuilder.Entity<CustomTable>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<CustomTable>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
            modelBuilder.Entity<CustomTable>().Property(x => x.Description).HasColumnName("DESCRIPTION").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
            // Category and RelevantType are stored as plain int columns.
            modelBuilder.Entity<CustomTable>().Property(x => x.Category).HasColumnName("CATEGORY").HasColumnType("int").ValueGeneratedNever();
            modelBuilder.Entity<CustomTable>().Property(x => x.RelevantType).HasColumnName("RELEVANTTYPE").HasColumnType("int").ValueGeneratedNever();
            // Required with a database default of 0. EF still always sends the entity's value, so
            // the default only covers inserts made outside EF.
            modelBuilder.Entity<CustomTable>().Property(x => x.Switches).HasColumnName("SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
            modelBuilder.Entity<CustomTable>().HasKey(x => new { x.ID });
        }

        private void CustomTableRightMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<CustomTableRight>().ToTable("SYS_CUSTOMTABLE_RIGHT");
            // The key behaves like CustomTable.ID: an unset ID is generated by the server and read
            // back after insert.
            modelBuilder.Entity<CustomTableRight>().Property(x => x.ID).HasColumnName("SYS_CUSTOMTABLE_RIGHT_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
            // SYS_CUSTOMTABLE_ID and SYS_BENUTZER_ID are mapped only as required scalar columns.
            // No navigation or foreign key is configured in this method.
            modelBuilder.Entity<CustomTableRight>().Property(x => x.CustomTableID).HasColumnName("SYS_CUSTOMTABLE_ID").IsRequired().ValueGeneratedNever();
            modelBuilder.Entity<CustomTableRight>().Property(x => x.UserID).HasColumnName("SYS_BENUTZER_ID").IsRequired().ValueGeneratedNever();
            // Audit columns behave as in CustomTable: the server fills an unset creation date, and
            // the caller supplies the modification values.
            modelBuilder.Entity<CustomTableRight>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
            modelBuilder.Entity<CustomTableRight>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever();
            modelBuilder.Entity<CustomTableRight>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            modelBuilder.Entity<CustomTableRight>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
            modelBuilder.Entity<CustomTableRight>().HasKey(x => new { x.ID });
        }

    #endregion
    }
#pragma warning restore CS8981
}
