/*
 * Maps three entity classes onto tables in the dbo schema through Entity Framework Core's fluent
 * API, one private method per class, each taking the ModelBuilder of the partial Entity context.
 * Each method names the table, gives every mapped property its column name and SQL type, states
 * whether the database or the code supplies its value, and ends by declaring the key. The audit
 * columns take their names from the shared members RecDateName, ChgDateName, RecUserName and
 * ChgUserName, so these three tables use the same audit column names as each other.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities {
	using Microsoft.EntityFrameworkCore;
	using Microsoft.EntityFrameworkCore.Proxies;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

	public partial class Entity : DbContext {

		#region Mapping ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementCalculationData

		/// <summary>
		/// Maps ElementCalculationData onto STAMM_CALCULATIONDATA. Properties without
		/// HasColumnType, such as ValidFrom and ValidTo, get their SQL type from the property's CLR
		/// type by EF convention.
		/// </summary>
		private void ElementCalculationDataMapping(ModelBuilder modelBuilder) {
			modelBuilder.Entity<ElementCalculationData>()
				.ToTable("STAMM_CALCULATIONDATA", "dbo");
			// ValueGeneratedOnAdd with no default SQL means the database is expected to produce
			// the key on insert, and EF reads the generated value back into the entity after
			// SaveChanges.
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.ElementCalculationDataID)
				.HasColumnName("STAMM_CALCULATIONDATA_ID")
				.IsRequired()
				.ValueGeneratedOnAdd();
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.InternalElementID)
				.HasColumnName("STAMM_BASE_ID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.ElementID)
				.HasColumnName("BAUSTEINID")
				.HasColumnType("nvarchar(20)")
				.ValueGeneratedNever()
				.HasMaxLength(20);
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.ValidFrom)
				.HasColumnName("GUEVON")
				.ValueGeneratedNever();
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.ValidTo)
				.HasColumnName("GUEBIS")
				.ValueGeneratedNever();
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.Remark)
				.HasColumnName("BEMERKUNG")
				.HasColumnType("nvarchar(200)")
				.ValueGeneratedNever()
				.HasMaxLength(200);
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.Passive)
				.HasColumnName("PASSIV")
				.HasColumnType("int")
				.ValueGeneratedNever();
			// The getutcdate() default applies only on insert. On update EF sends whatever the
			// entity holds, so the database never refreshes these dates by itself, including
			// ModifyDate.
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.CreateDate)
				.HasColumnName(RecDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.ModifyDate)
				.HasColumnName(ChgDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
			// ValueGeneratedNever means EF always writes the entity's value, so the code that
			// saves the row must set the creator and modifier ids itself.
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.CreatorID)
				.HasColumnName(RecUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<ElementCalculationData>()
				.Property(x => x.ModifierID)
				.HasColumnName(ChgUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// The key is found by property name when the model is built, so this string must be
			// changed together with any rename of ElementCalculationDataID.
			modelBuilder.Entity<ElementCalculationData>()
				.HasKey(new string[]{ "ElementCalculationDataID" });
		}
		#endregion

		#region Mapping ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_PRODGRP

		/// <summary>
		/// Maps STAMM_PRODGRP onto its own table, with the property names used directly as column
		/// names.
		/// </summary>
		private void STAMM_PRODGRPMapping(ModelBuilder modelBuilder) {
			modelBuilder.Entity<STAMM_PRODGRP>()
				.ToTable("STAMM_PRODGRP", "dbo");
			// When the Guid key is left empty at insert, SQL Server fills it from
			// newsequentialid() and EF reads the new value back into the entity.
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.STAMM_PRODGRP_ID)
				.HasColumnName("STAMM_PRODGRP_ID")
				.HasColumnType("uniqueidentifier")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("newsequentialid()");
			// The four int columns are plain values that the caller must supply; this mapping sets
			// up no relationship for them.
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.BUSIFIELD)
				.HasColumnName("BUSIFIELD")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.POSI)
				.HasColumnName("POSI")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.PRODGRPMAIN)
				.HasColumnName("PRODGRPMAIN")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.PRODGRP)
				.HasColumnName("PRODGRP")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.REC_DATE)
				.HasColumnName(RecDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.CHG_DATE)
				.HasColumnName(ChgDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.REC_USER)
				.HasColumnName(RecUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<STAMM_PRODGRP>()
				.Property(x => x.CHG_USER)
				.HasColumnName(ChgUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<STAMM_PRODGRP>()
				.HasKey(new string[]{ "STAMM_PRODGRP_ID" });
		}
		#endregion

		#region Mapping ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEMPLATES

		/// <summary>
		/// Maps STAMM_TEMPLATES, which keeps a stored file's type, name, contents and description
		/// in one row.
		/// </summary>
		private void STAMM_TEMPLATESMapping(ModelBuilder modelBuilder) {
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.ToTable("STAMM_TEMPLATES", "dbo");
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.STAMM_TEMPLATES_ID)
				.HasColumnName("STAMM_TEMPLATES_ID")
				.HasColumnType("uniqueidentifier")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.FILETYPE)
				.HasColumnName("FILETYPE")
				.HasColumnType("nvarchar(16)")
				.ValueGeneratedNever()
				.HasMaxLength(16);
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.FILENAME)
				.HasColumnName("FILENAME")
				.HasColumnType("nvarchar(4000)")
				.ValueGeneratedNever()
				.HasMaxLength(4000);
			// FILEDATA holds the whole file as varbinary(max) in the same row, so any query that
			// loads the full entity also loads the file contents.
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.FILEDATA)
				.HasColumnName("FILEDATA")
				.HasColumnType("varbinary(max)")
				.ValueGeneratedNever();
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.DESCRIPTION)
				.HasColumnName("DESCRIPTION")
				.HasColumnType("nvarchar(200)")
				.ValueGeneratedNever()
				.HasMaxLength(200);
			// Stored as a string of at most 40 characters and never generated, so the saving code
			// must compute and set it.
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.HASHCODE)
				.HasColumnName("HASHCODE")
				.HasColumnType("nvarchar(40)")
				.ValueGeneratedNever()
				.HasMaxLength(40);
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.REC_DATE)
				.HasColumnName(RecDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.CHG_DATE)
				.HasColumnName(ChgDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.REC_USER)
				.HasColumnName(RecUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.CHG_USER)
				.HasColumnName(ChgUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// Only a plain Guid column is mapped here. No relationship to a categories table is
			// configured, so EF does not enforce or follow a link through this value.
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.Property(x => x.STAMM_CATEGORIES_ID)
				.HasColumnName("STAMM_CATEGORIES_ID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// As in the other mappings, the key is given by property name and must match
			// STAMM_TEMPLATES_ID exactly.
			modelBuilder.Entity<STAMM_TEMPLATES>()
				.HasKey(new string[]{ "STAMM_TEMPLATES_ID" });
		}
		#endregion
	}
}
