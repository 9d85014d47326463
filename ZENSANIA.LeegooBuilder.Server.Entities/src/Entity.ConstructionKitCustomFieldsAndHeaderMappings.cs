/*
 * Maps three entity types onto tables in the dbo schema through EF Core's ModelBuilder: custom
 * field definitions, custom values stored per construction kit, and construction kit headers. Each
 * private method takes the ModelBuilder and does the same steps for its type: it picks the table,
 * maps each property to a column name and SQL type, and declares a single Guid primary key. The
 * value mapping also adds a unique index that links one definition to one kit. All three types
 * share four audit columns whose names come from RecDateName, ChgDateName, RecUserName and
 * ChgUserName, so renaming those members changes the columns for every mapping here.
 */
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity : DbContext
	{
		#region Entity ConstructionKitCustomDefinitionItem Mapping
		/// <summary>
		/// No metadata documentation available.
		/// </summary>
		private void ConstructionKitCustomDefinitionItemMapping(ModelBuilder modelBuilder)
		{
			// Properties

			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().ToTable("STAMM_BAUKASTEN_CUSTOMDEFINITION", "dbo");
			// The key value comes from the database default newsequentialid() when a row is
			// inserted. ValueGeneratedOnAdd tells EF to read the stored value back, so new
			// entities get their ID after SaveChanges.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.ConstructionKitCustomDefinitionID).HasColumnName("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// HasMaxLength repeats the nvarchar length so that EF validation and the generated
			// column width stay the same. Change both if the column is resized.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CustomFieldName).HasColumnName("FIELDNAME").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			// The CustomFieldDescription property is stored in the TERM_ID column, not in a column
			// named after the property. Queries and raw SQL must use TERM_ID.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CustomFieldDescription).HasColumnName("TERM_ID").HasColumnType("nvarchar(500)").HasMaxLength(500).ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CustomPropertyName).HasColumnName("PROPERTYNAME").HasColumnType("nvarchar(100)").HasMaxLength(100).ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CustomDataType).HasColumnName("DATATYPE").HasColumnType("nvarchar(20)").HasMaxLength(20).ValueGeneratedNever();
			// FieldLength and FieldScale are plain int columns. ValueGeneratedNever means whatever
			// the entity holds is written, including zero.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CustomFieldLength).HasColumnName("FIELDLENGTH").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.DataGroup).HasColumnName("DATAGRP").HasColumnType("nvarchar(30)").HasMaxLength(30).ValueGeneratedNever();
			// On insert, CreateDate and ModifyDate both default to getutcdate(). They are marked
			// OnAdd only, so on update EF writes whatever value ModifyDate holds, and the database
			// does not refresh it.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// CreatorID and ModifierID are never generated. The calling code must set them, or the
			// stored value is whatever the entity holds.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// SequentialNumber (column LFD) has no default and no generation, so the code that
			// creates the entity must assign its value.
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.SequentialNumber).HasColumnName("LFD").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().Property(x => x.CustomFieldScale).HasColumnName("FIELDSCALE").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();

			// Primary Key

			modelBuilder.Entity<ConstructionKitCustomDefinitionItem>().HasKey(x => new { x.ConstructionKitCustomDefinitionID });
        }
		#endregion Entity ConstructionKitCustomDefinitionItem Mapping

		#region Entity ConstructionKitCustomDefinitionValueItem Mapping
		/// <summary>
		/// No metadata documentation available.
		/// </summary>
		private void ConstructionKitCustomDefinitionValueItemMapping(ModelBuilder modelBuilder)
		{
			// Properties

			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().ToTable("STAMM_BAUKASTEN_CUSTOMVALUE", "dbo");
			// Each value row has its own sequential Guid key. It is separate from the composite of
			// definition and kit that the unique index below enforces.
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.ConstructionKitCustomValuesItemID).HasColumnName("STAMM_BAUKASTEN_CUSTOMVALUE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// The definition ID and kit ID are both required, and together they form the unique
			// index UIX_STAMM_BAUKASTEN_CUSTOMVALUE_KBID_DEFID. A kit can therefore hold at most
			// one value per custom definition. Inserting a second row with the same pair fails in
			// the database when SaveChanges runs.
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.ConstructionKitCustomDefinitionID).HasColumnName("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.ConstructionKitID).HasColumnName("STAMM_BAUKASTEN_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
			// nvarchar(max) has no length limit. The value is kept as a string whatever the
			// definition's DATATYPE says, so readers convert it themselves.
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.StringValue).HasColumnName("CUSTOM_VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			// Primary Key

			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().HasKey(x => new { x.ConstructionKitCustomValuesItemID });

			// Indexes

			modelBuilder.Entity<ConstructionKitCustomDefinitionValueItem>().HasIndex(x => new { x.ConstructionKitCustomDefinitionID, x.ConstructionKitID }).HasDatabaseName("UIX_STAMM_BAUKASTEN_CUSTOMVALUE_KBID_DEFID").IsUnique();
        }
		#endregion Entity ConstructionKitCustomDefinitionValueItem Mapping

		#region Entity ConstructionKitHeader Mapping
		/// <summary>
		/// No metadata documentation available.
		/// </summary>
		private void ConstructionKitHeaderMapping(ModelBuilder modelBuilder)
		{
			// Properties

			modelBuilder.Entity<ConstructionKitHeader>().ToTable("STAMM_BAUKASTENKP", "dbo");
			// The header's key property is MasterStructureID, but its column is
			// STAMM_BAUKASTENKP_ID. It is filled by newsequentialid() on insert, in the same way
			// as the other two keys.
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.MasterStructureID).HasColumnName("STAMM_BAUKASTENKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.Name).HasColumnName("NAME").HasColumnType("nvarchar(100)").HasMaxLength(100).ValueGeneratedNever();
			// ReleaseStatus (FREIG) and TypeOfMasterStructure (TYP) are stored as plain int
			// columns, and EF never generates them.
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.ReleaseStatus).HasColumnName("FREIG").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.TypeOfMasterStructure).HasColumnName("TYP").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			// IsUsedForCustomerConfigurator is stored in an int column with precision 10 and scale
			// 0, not in a bit column.
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.IsUsedForCustomerConfigurator).HasColumnName("CUSTOMERCONFIGURATOR").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			// STRID is limited to 10 characters by both the column type and HasMaxLength.
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.STRID).HasColumnName("STRID").HasColumnType("nvarchar(10)").HasMaxLength(10).ValueGeneratedNever();
			// The audit columns follow the same rules as in the other two mappings: the dates
			// default on insert only, and the user IDs must be supplied by the caller.
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ConstructionKitHeader>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			// Primary Key

			modelBuilder.Entity<ConstructionKitHeader>().HasKey(x => new { x.MasterStructureID });
		}
		#endregion Entity ConstructionKitHeader Mapping
	}
}
