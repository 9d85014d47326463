/*
 * Maps three entity types onto SQL Server tables with EF Core's fluent API: exchange rates,
 * document templates and template translations. Each private method takes the shared ModelBuilder
 * and binds one type to its table. It sets column names, types, lengths, value generation and the
 * primary key. Audit columns take their names from the RecDateName, ChgDateName, RecUserName and
 * ChgUserName members, so all three tables use the same names for them. No relationships are
 * declared here; the link columns are mapped as plain properties.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

#pragma warning disable

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity: DbContext
	{
		/// <summary>
		/// Binds the exchange rate type to its table in the dbo schema and gives every column an
		/// explicit SQL Server type.
		/// </summary>
		private void SYS_WAEHRUNGSKURSEMapping(ModelBuilder modelBuilder)
		{
			var entityBuilder = modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().ToTable("SYS_WAEHRUNGSKURSE", "dbo");
			// The key is generated on add, so EF lets the database fill it from newsequentialid()
			// when the property holds its default value and reads the new value back after insert.
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.SYS_WAEHRUNGSKURSE_ID).HasColumnName(@"SYS_WAEHRUNGSKURSE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// The date type stores no time of day, so DATUMVON and DATUMBIS keep only the calendar
			// day of any DateTime written to them.
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.DATUMVON).HasColumnName(@"DATUMVON").HasColumnType("date").ValueGeneratedNever();
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.DATUMBIS).HasColumnName(@"DATUMBIS").HasColumnType("date").ValueGeneratedNever();
			// The max length of 5 matches the nvarchar(5) column type, so the same limit applies
			// to both the base and the target currency code.
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.CURBASIS).HasColumnName(@"CURBASIS").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.CURZIEL).HasColumnName(@"CURZIEL").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
			// A float column with precision 53 is SQL Server's 8-byte double, so it matches a C#
			// double without loss; the same holds for KURS1, KURS2 and KURS3.
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.KURS).HasColumnName(@"KURS").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.KURS1).HasColumnName(@"KURS1").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
			// Both audit dates default to getutcdate() only on insert; nothing in this mapping
			// refreshes CHG_DATE on update.
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.KURS2).HasColumnName(@"KURS2").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().Property(x => x.KURS3).HasColumnName(@"KURS3").HasColumnType("float").ValueGeneratedNever().HasPrecision(53);
			modelBuilder.Entity<SYS_WAEHRUNGSKURSE>().HasKey(a => new { a.SYS_WAEHRUNGSKURSE_ID });
		}

		private void TemplateMapping(ModelBuilder modelBuilder)
		{
			// No schema is given here, unlike the exchange rate table, so the model's default
			// schema applies.
			var entityBuilder = modelBuilder.Entity<Template>().ToTable("STAMM_DOC_TEMPLATE");
			modelBuilder.Entity<Template>().Property(x => x.TemplateID).HasColumnName(@"STAMM_DOC_TEMPLATE_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<Template>().Property(x => x.Title).HasColumnName(@"TITLE").IsRequired().ValueGeneratedNever().HasMaxLength(200);
			modelBuilder.Entity<Template>().Property(x => x.Language).HasColumnName(@"LANGUAGE").ValueGeneratedNever();
			modelBuilder.Entity<Template>().Property(x => x.DocumentType).HasColumnName(@"DOCUMENTTYPE").ValueGeneratedNever();
			modelBuilder.Entity<Template>().Property(x => x.DisplayCondition).HasColumnName(@"DISPLAY_CONDITION").ValueGeneratedNever();
			// Switches is required and defaults to 0 in the database.
			modelBuilder.Entity<Template>().Property(x => x.Switches).HasColumnName(@"SWITCHES").IsRequired().ValueGeneratedNever().HasDefaultValueSql("0");
			// CreateDate is generated on add, so an unset value is filled by the database with the
			// current UTC time.
			modelBuilder.Entity<Template>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// ModifyDate is explicitly marked as never generated, so EF sends the property's own
			// value on insert; the SQL default only fills rows inserted without this column.
			modelBuilder.Entity<Template>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<Template>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
			modelBuilder.Entity<Template>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
			modelBuilder.Entity<Template>().HasKey(a => new { a.TemplateID });
		}

		private void TemplateDescriptionMapping(ModelBuilder modelBuilder)
		{
			// Translation rows point to a template and to a template set through plain ID columns;
			// this method declares no navigation or foreign key for them.
			var entityBuilder = modelBuilder.Entity<TemplateDescription>().ToTable("STAMM_DOC_TRANSLATION");
			modelBuilder.Entity<TemplateDescription>().Property(x => x.TemplateDescriptionID).HasColumnName(@"STAMM_DOC_TRANSLATION_ID").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<TemplateDescription>().Property(x => x.TemplateID).HasColumnName(@"STAMM_DOC_TEMPLATE_ID").ValueGeneratedNever();
			modelBuilder.Entity<TemplateDescription>().Property(x => x.TemplateSetID).HasColumnName(@"STAMM_DOC_SET_HEADER_ID").ValueGeneratedNever();
			modelBuilder.Entity<TemplateDescription>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<TemplateDescription>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<TemplateDescription>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever();
			modelBuilder.Entity<TemplateDescription>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever();
			// Text is capped at 200 characters and Language at 50, while the template's own
			// Language column has no length set.
			modelBuilder.Entity<TemplateDescription>().Property(x => x.Text).HasColumnName(@"TEXT").ValueGeneratedNever().HasMaxLength(200);
			modelBuilder.Entity<TemplateDescription>().Property(x => x.Language).HasColumnName(@"LANGUAGE").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<TemplateDescription>().HasKey(a => new { a.TemplateDescriptionID });
		}

	} // Entity
} // ZENSANIA.LeegooBuilder.Server.Entities
