/*
 * Maps two entity types of the EF Core context onto SQL Server tables in the dbo schema: Project
 * onto KONFIG_PROJEKT and ProjectCustomDefinitions onto KONFIG_PROJEKT_CUSTOMDEFINITION. Each
 * method uses the ModelBuilder fluent API to bind every property to a column name and SQL type,
 * marks which values the database generates, and sets the key. Both methods reuse the same four
 * audit column names, RecDateName, ChgDateName, RecUserName and ChgUserName, so the audit columns
 * are named alike in both tables. The mappings must be applied while the model is built, before
 * any query or save runs.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using System.Linq.Expressions;
using System.Data.Common;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Storage;

using System.CodeDom.Compiler;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	/// <summary>
	/// Kontextklasse für das Entity Framework
	/// </summary>
	public partial class Entity : DbContext
	{
		/// <summary>
		/// Table, columns, key and the two unique indexes for Project. Renaming a column string
		/// here changes the SQL that EF emits, so it must match the live table or a migration.
		/// </summary>
		private void ProjectMapping(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<Project>().ToTable("KONFIG_PROJEKT", "dbo");
			// HasDefaultValueSql makes the key store-generated: on insert, a Guid left at
			// Guid.Empty is omitted and SQL Server fills it with newsequentialid(), which EF reads
			// back into InternalProjectID.
			modelBuilder.Entity<Project>().Property(x => x.InternalProjectID).HasColumnName("KONFIG_PROJEKT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// ValueGeneratedNever, here and on the plain columns below, means EF always writes the
			// value held by the entity. HasMaxLength repeats the length given in the column type,
			// so the two must be changed together.
			modelBuilder.Entity<Project>().Property(x => x.Lfdnr).HasColumnName("LFDNR").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
			modelBuilder.Entity<Project>().Property(x => x.ProjectID).HasColumnName("PRJNUM").HasColumnType("nvarchar(40)").ValueGeneratedNever().HasMaxLength(40);
			modelBuilder.Entity<Project>().Property(x => x.Description).HasColumnName("PRJBEZ").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			// The SQL date type stores no time of day, so any time part of ProjectDate is lost on
			// save.
			modelBuilder.Entity<Project>().Property(x => x.ProjectDate).HasColumnName("PRJDAT").HasColumnType("date").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.BusinessField).HasColumnName("BUSIFIELD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// ParentID is mapped only as a plain column; this method declares no relationship or
			// foreign key for it.
			modelBuilder.Entity<Project>().Property(x => x.ParentID).HasColumnName("PAREN").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.ProjectType).HasColumnName("PRJTYP").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.Note).HasColumnName("NOTIZ").HasColumnType("nvarchar(1000)").ValueGeneratedNever().HasMaxLength(1000);
			modelBuilder.Entity<Project>().Property(x => x.ProjectCode).HasColumnName("PRJCODE").HasColumnType("nvarchar(40)").ValueGeneratedNever().HasMaxLength(40);
			modelBuilder.Entity<Project>().Property(x => x.Company2ID).HasColumnName("STAMM_FIRMA_ID2").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.Company1ID).HasColumnName("STAMM_FIRMA_ID1").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.OwnerID).HasColumnName("SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.InstallationCountry).HasColumnName("INSTALLCTRY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.IsInvalide).HasColumnName("INVALIDE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.IsCustomerDefault).HasColumnName("CUSTOMERDEFAULT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.Description2).HasColumnName("PRJBEZ_U").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			// The UTC default only applies on insert. With ValueGeneratedOnAdd, EF still writes
			// the property value on later updates, so ModifyDate in the next line is not refreshed
			// by the database when a row changes. The datetime type rounds to about 3 ms and
			// cannot store dates before 1753.
			modelBuilder.Entity<Project>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Project>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// Creator and modifier IDs are never generated and must be set by the caller.
			modelBuilder.Entity<Project>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<Project>().Property(x => x.SFPhase).HasColumnName("SFPHASE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.SFNoProposal).HasColumnName("SFNOPROPOSAL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.SFNoReport).HasColumnName("SFNOREPORT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.SFPriority).HasColumnName("SFPRIORITY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.SFProjectExit).HasColumnName("SFPROJECTEXIT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<Project>().Property(x => x.SFProjectWon).HasColumnName("SFPROJECTWON").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// FILEDATA holds an unbounded binary payload. Loading a Project reads it unless the
			// query projects it away.
			modelBuilder.Entity<Project>().Property(x => x.FileData).HasColumnName("FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
			// The column has a database default of 0 in its definition. Its value is stored next
			// to FILEDATA.
			modelBuilder.Entity<Project>().Property(x => x.Compressed).HasColumnName("COMPRESSED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0).HasDefaultValueSql("0");
			modelBuilder.Entity<Project>().Property(x => x.ExternalId).HasColumnName("EXTERNALID").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			// HasKey and HasIndex take CLR property names, not column names. For example,
			// "InternalProjectID" resolves to the column KONFIG_PROJEKT_ID.
			modelBuilder.Entity<Project>().HasKey(new string[] { "InternalProjectID" });
			// The unique index on PRJNUM makes SQL Server reject a second project with the same
			// ProjectID. SaveChanges then fails with a DbUpdateException.
			modelBuilder.Entity<Project>().HasIndex(new string[] { "ProjectID" }).IsUnique();
			// ExternalId carries the same uniqueness rule on EXTERNALID, independent of the
			// ProjectID index.
			modelBuilder.Entity<Project>().HasIndex(new string[] { "ExternalId" }).IsUnique();
		}

		/// <summary>
		/// Maps the rows that describe custom project fields. Each row holds a field name, a
		/// property name, a data type as text, a length, a scale and a data group.
		/// </summary>
		private void ProjectCustomDefinitionsMapping(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<ProjectCustomDefinitions>().ToTable("KONFIG_PROJEKT_CUSTOMDEFINITION", "dbo");
			// The key is filled by SQL Server on insert, the same way as the project key.
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.ProjectCustomDefinitionID).HasColumnName("KONFIG_PROJEKT_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CustomFieldName).HasColumnName("FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			// CustomFieldDescription is stored in the TERM_ID column, up to 500 characters.
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CustomFieldDescription).HasColumnName("TERM_ID").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CustomPropertyName).HasColumnName("PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CustomDataType).HasColumnName("DATATYPE").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CustomFieldLength).HasColumnName("FIELDLENGTH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.DataGroup).HasColumnName("DATAGRP").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
			// The audit columns follow the same rules as on Project: UTC defaults only on insert,
			// and creator and modifier IDs are supplied by the caller.
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// SequentialNumber maps to LFD and is never generated, so the caller assigns the
			// ordering value.
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.SequentialNumber).HasColumnName("LFD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ProjectCustomDefinitions>().Property(x => x.CustomFieldScale).HasColumnName("FIELDSCALE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// Only the key is configured for this table, so no index here enforces unique
			// FIELDNAME or PROPERTYNAME values.
			modelBuilder.Entity<ProjectCustomDefinitions>().HasKey(new string[] { "ProjectCustomDefinitionID" });
		}
	}
}
