/*
 * Maps five entity types onto SQL Server tables with the Entity Framework Core fluent API, using
 * one private method per type, each taking the shared ModelBuilder. Every method follows the same
 * order: get the type's builder, name the table, map each property to a column with its type,
 * length, default and value-generation rule, then declare a single-column primary key by property
 * name. The audit date and user columns take their names from RecDateName, ChgDateName,
 * RecUserName and ChgUserName, so every mapping here uses the same names. Each method touches only
 * its own entity type, so their calling order doesn't matter, but each must run while the model is
 * still being built.
 */
using ZENSANIAEntit = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Microsoft.EntityFrameworkCore;
using Models = Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity
    {
        /// <summary>
        /// Maps ProjectDocument to KONFIG_DOC_PROJECT without a schema argument, so the table uses
        /// the model's default schema, unlike the dbo-qualified tables below. The key is given by
        /// property name as a string, so renaming ProjectDocumentID breaks model building.
        /// </summary>
        private void ProjectDocumentMapping(ModelBuilder modelBuilder)
        {
            // The later modelBuilder.Entity call that sets the key returns the configuration for
            // this same type, so both calls shape one entity.
            Models.EntityTypeBuilder<ZENSANIAEntit.ProjectDocument> builderProjectDocument = modelBuilder.Entity<ZENSANIAEntit.ProjectDocument>();
            // Properties
            builderProjectDocument.ToTable("KONFIG_DOC_PROJECT");
            // With ValueGeneratedOnAdd, EF leaves the key out of the INSERT when none is set, lets
            // newsequentialid() supply it, and reads the generated value back into the entity.
            builderProjectDocument.Property(x => x.ProjectDocumentID).HasColumnName("KONFIG_DOC_PROJECT_ID").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            // This column is required and never generated, so every new document must carry its
            // project's ID before saving.
            builderProjectDocument.Property(x => x.ProjectID).HasColumnName("KONFIG_PROJEKT_ID").IsRequired().ValueGeneratedNever();
            builderProjectDocument.Property(x => x.Title).HasColumnName("TITLE").HasMaxLength(200).IsRequired().ValueGeneratedNever();
            builderProjectDocument.Property(x => x.Language).HasColumnName("LANGUAGE").HasMaxLength(50).ValueGeneratedNever();
            builderProjectDocument.Property(x => x.Category).HasColumnName("CATEGORY").IsRequired().ValueGeneratedNever();
            builderProjectDocument.Property(x => x.Extension).HasColumnName("EXT").HasMaxLength(10).ValueGeneratedNever();
            builderProjectDocument.Property(x => x.ParentID).HasColumnName("PARENT_ID").ValueGeneratedNever();
            builderProjectDocument.Property(x => x.DocumentType).HasColumnName("DOCUMENTTYPE").ValueGeneratedNever();
            // Because Switches is never generated, EF always writes the entity's value on insert;
            // the SQL default of 0 only applies to rows inserted by other means.
            builderProjectDocument.Property(x => x.Switches).HasColumnName("SWITCHES").HasDefaultValueSql("0").IsRequired().ValueGeneratedNever();
            // When the entity leaves CreateDate unset on insert, getutcdate() fills it and EF
            // reads the value back.
            builderProjectDocument.Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            // ModifyDate has the same default as CreateDate, but being ValueGeneratedNever, EF
            // sends whatever the entity holds on insert instead of leaving it to the database.
            builderProjectDocument.Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedNever();
            builderProjectDocument.Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
            builderProjectDocument.Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
            // Keys
            modelBuilder.Entity<ZENSANIAEntit.ProjectDocument>().HasKey(new string[] { "ProjectDocumentID" });
        }
        /// <summary>
        /// Maps combination-matrix constraints to dbo.STAMM_BAUKASTEN_CONSTRAINTS; each row links a
        /// construction kit, a component and a dependent component, all three required, and carries
        /// an int Value.
        /// </summary>
        private void CombinationMatrixConstraintMapping(ModelBuilder modelBuilder)
        {
            Models.EntityTypeBuilder<ZENSANIAEntit.CombinationMatrixConstraint> builderCombinationMatrixConstraint = modelBuilder.Entity<ZENSANIAEntit.CombinationMatrixConstraint>();
            // Properties
            builderCombinationMatrixConstraint.ToTable("STAMM_BAUKASTEN_CONSTRAINTS", "dbo");
            builderCombinationMatrixConstraint.Property(x => x.ConstraintId).HasColumnName("STAMM_BAUKASTEN_CONSTRAINTS_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            builderCombinationMatrixConstraint.Property(x => x.ConstructionKitId).HasColumnName("STAMM_BAUKASTENKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            builderCombinationMatrixConstraint.Property(x => x.ComponentId).HasColumnName("STAMM_BAUKASTEN_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            builderCombinationMatrixConstraint.Property(x => x.ComponentIdDependent).HasColumnName("DEPENDENT_STAMM_BAUKASTEN_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            // The explicit int column type fixes the stored type; precision 10, 0 matches the ten
            // digits an int can hold, as in 2147483647.
            builderCombinationMatrixConstraint.Property(x => x.Value).HasColumnName("VALUE").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
            builderCombinationMatrixConstraint.Property(x => x.CreationDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            // Unlike ProjectDocument.ModifyDate, ModificationDate is ValueGeneratedOnAdd, so an
            // unset value on insert is left to getutcdate(); updates still send the entity's
            // value.
            builderCombinationMatrixConstraint.Property(x => x.ModificationDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            builderCombinationMatrixConstraint.Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            builderCombinationMatrixConstraint.Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            // Keys
            modelBuilder.Entity<ZENSANIAEntit.CombinationMatrixConstraint>().HasKey(new string[] { "ConstraintId" });
        }
        /// <summary>
        /// Maps FO_TEXTMERKMALDICTIONARY to the dbo table of the same name. Property names equal
        /// the column names except for the audit columns and SourceAttributeValue, and neither of
        /// the two referenced IDs is marked required.
        /// </summary>
        private void FO_TEXTMERKMALDICTIONARYMapping(ModelBuilder modelBuilder)
        {
            Models.EntityTypeBuilder<ZENSANIAEntit.FO_TEXTMERKMALDICTIONARY> builderFO_TEXTMERKMALDICTIONARY = modelBuilder.Entity<ZENSANIAEntit.FO_TEXTMERKMALDICTIONARY>();
            // Properties
            builderFO_TEXTMERKMALDICTIONARY.ToTable("FO_TEXTMERKMALDICTIONARY", "dbo");
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.FO_TEXTMERKMALDICTIONARY_ID).HasColumnName("FO_TEXTMERKMALDICTIONARY_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.FO_MERKMALDEF_ID).HasColumnName("FO_MERKMALDEF_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.FO_MERKMALLOGAT_ID).HasColumnName("FO_MERKMALLOGAT_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.RULENR).HasColumnName("RULENR").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
            // The length appears twice, in the nvarchar type and in HasMaxLength; change both
            // together so the model stays consistent.
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").HasMaxLength(15).ValueGeneratedNever();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.OBJTEXT).HasColumnName("OBJTEXT").HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
            builderFO_TEXTMERKMALDICTIONARY.Property(x => x.SourceAttributeValue).HasColumnName("SOURCEATTRIBUTEVALUE").HasColumnType("nvarchar(120)").HasMaxLength(120).ValueGeneratedNever();
            // Keys
            modelBuilder.Entity<ZENSANIAEntit.FO_TEXTMERKMALDICTIONARY>().HasKey(new string[] { "FO_TEXTMERKMALDICTIONARY_ID" });
        }        
        /// <summary>
        /// Maps ComponentTextData to KONFIG_DOC_BASE with only a key and the raw DOCUMENT_DATA
        /// bytes, so loading this entity reads the document content without the other columns of
        /// the row.
        /// </summary>
        private void ComponentTextDataMapping(ModelBuilder modelBuilder)
        {
            Models.EntityTypeBuilder<ZENSANIAEntit.ComponentTextData> builderComponentTextData = modelBuilder.Entity<ZENSANIAEntit.ComponentTextData>();
            // Properties
            builderComponentTextData.ToTable("KONFIG_DOC_BASE");
            // Although the column has a newsequentialid() default, ValueGeneratedNever makes EF
            // always send the key from the entity, so callers must assign ComponentTextID before
            // inserting.
            builderComponentTextData.Property(x => x.ComponentTextID).HasColumnName("KONFIG_DOC_BASE_ID").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedNever();
            // No length or column type is given, so EF's default mapping for the property's type
            // decides the column type.
            builderComponentTextData.Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            // Keys
            modelBuilder.Entity<ZENSANIAEntit.ComponentTextData>().HasKey(new string[] { "ComponentTextID" });
        }
        /// <summary>
        /// Has the same shape as ComponentTextData, but for KONFIG_DOC_BELEG, keyed by
        /// ProposalDocumentID.
        /// </summary>
        private void ProposalDocumentDataMapping(ModelBuilder modelBuilder)
        {
            Models.EntityTypeBuilder<ZENSANIAEntit.ProposalDocumentData> builderProposlaDocumentData = modelBuilder.Entity<ZENSANIAEntit.ProposalDocumentData>();
            // Properties
            builderProposlaDocumentData.ToTable("KONFIG_DOC_BELEG");
            // As with ComponentTextID, EF never generates this key, so the caller supplies
            // ProposalDocumentID before saving.
            builderProposlaDocumentData.Property(x => x.ProposalDocumentID).HasColumnName("KONFIG_DOC_BELEG_ID").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedNever();
            builderProposlaDocumentData.Property(x => x.Bytes).HasColumnName("DOCUMENT_DATA").ValueGeneratedNever();
            // Keys
            modelBuilder.Entity<ZENSANIAEntit.ProposalDocumentData>().HasKey(new string[] { "ProposalDocumentID" });
        }
    }
}
