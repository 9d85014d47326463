/*
 * Maps two entity types onto SQL Server tables in the dbo schema through Entity Framework Core's
 * fluent API: a text record with language, status and binary file fields, and an application
 * record with source path, parameter and binary file fields. Each method takes the ModelBuilder,
 * binds each listed property to a named column with an explicit SQL Server type, and sets the
 * primary key last. Both tables follow one pattern: a GUID key filled by the database, and audit
 * columns whose names come from members of the partial class rather than literals. Missing XML doc
 * warnings are silenced for the whole file.
 */
#pragma warning disable 1591
#nullable disable

using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity : DbContext
	{
		/// <summary>
		/// Each modelBuilder.Entity&lt;T&gt;() call returns the builder for the same entity type,
		/// so the repeated calls below all add to one configuration; where one chain sets the same
		/// facet twice, the later call wins.
		/// </summary>
		private void STAMM_TEXTMapping (ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.ToTable(@"STAMM_TEXT", @"dbo");
			// With a database default and ValueGeneratedOnAdd, a key left at Guid.Empty is not
			// sent on insert; SQL Server's newsequentialid() fills it and EF reads the value back
			// into the entity.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.STAMM_TEXT_ID)
				.HasColumnName(@"STAMM_TEXT_ID")
				.HasColumnType("uniqueidentifier")
				.HasDefaultValueSql("newsequentialid()")
				.IsRequired()
				.ValueGeneratedOnAdd();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.STAMM_BASE_ID)
				.HasColumnName(@"STAMM_BASE_ID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// The max length repeats the nvarchar(15) size so that EF's parameter sizing matches
			// the column; change both together.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.SPRACHE)
				.HasColumnName(@"SPRACHE")
				.HasColumnType("nvarchar(15)")
				.HasMaxLength(15)
				.ValueGeneratedNever();
			// Precision 10, scale 0 matches the ten decimal digits of a SQL int; the column type
			// itself is still the explicit "int".
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.TBSART)
				.HasColumnName(@"TBSART")
				.HasColumnType("int")
				.HasPrecision(10, 0)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.BENENNUNG)
				.HasColumnName(@"BENENNUNG")
				.HasColumnType("nvarchar(60)")
				.HasMaxLength(60)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.TXTAUS)
				.HasColumnName(@"TXTAUS")
				.HasColumnType("int")
				.HasPrecision(10, 0)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.TXTSTAT)
				.HasColumnName(@"TXTSTAT")
				.HasColumnType("int")
				.HasPrecision(10, 0)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.TXTIDX)
				.HasColumnName(@"TXTIDX")
				.HasColumnType("nvarchar(2)")
				.HasMaxLength(2)
				.ValueGeneratedNever();
			// The SQL date type keeps no time of day, so any time part of the value is lost when
			// the row is stored.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.DATE_TRANSLATOR)
				.HasColumnName(@"DATE_TRANSLATOR")
				.HasColumnType("date")
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.TRANSLATOR)
				.HasColumnName(@"TRANSLATOR")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.DATE_CREATOR)
				.HasColumnName(@"DATE_CREATOR")
				.HasColumnType("date")
				.ValueGeneratedNever();
			// The property name differs from its column: CREATOR_ID is stored in the column named
			// CREATOR, so raw SQL must use CREATOR.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.CREATOR_ID)
				.HasColumnName(@"CREATOR")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// varbinary(max) holds the whole byte array in the row, and it is loaded with every
			// query of this entity unless the query projects it away.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.FILEDATA)
				.HasColumnName(@"FILEDATA")
				.HasColumnType("varbinary(max)")
				.ValueGeneratedNever();
			// The audit column name comes from a shared member, so both tables here use the same
			// name; getutcdate() fills it only when EF inserts a row without a value.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.REC_DATE)
				.HasColumnName(RecDateName)
				.HasColumnType("datetime")
				.HasDefaultValueSql("getutcdate()")
				.ValueGeneratedOnAdd();
			// Because it is generated only on add, nothing in this mapping refreshes CHG_DATE when
			// a row is updated; code that changes a row must set it itself.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.CHG_DATE)
				.HasColumnName(ChgDateName)
				.HasColumnType("datetime")
				.HasDefaultValueSql("getutcdate()")
				.ValueGeneratedOnAdd();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.REC_USER)
				.HasColumnName(RecUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.CHG_USER)
				.HasColumnName(ChgUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// ValueGeneratedNever comes after HasDefaultValueSql and overrides it, so EF always
			// sends the property's value on insert; the SQL default of 0 applies only to inserts
			// made outside this model.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.Property(x => x.COMPRESSED)
				.HasColumnName(@"COMPRESSED")
				.HasColumnType("int")
				.HasDefaultValueSql("0")
				.HasPrecision(10, 0)
				.ValueGeneratedNever();
			// The key is named by its property name as a string, so renaming STAMM_TEXT_ID needs
			// this string changed too.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_TEXT>()
				.HasKey(new string[] { @"STAMM_TEXT_ID" });
		}

		/// <summary>
		/// Follows the same pattern as the text mapping: sequential GUID key, explicit column
		/// types, shared audit column names, key set last.
		/// </summary>
		private void SYS_APPLICATIONSMapping (ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.ToTable(@"SYS_APPLICATIONS", @"dbo");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.SYS_APPLICATIONS_ID)
				.HasColumnName(@"SYS_APPLICATIONS_ID")
				.HasColumnType("uniqueidentifier")
				.HasDefaultValueSql("newsequentialid()")
				.IsRequired()
				.ValueGeneratedOnAdd();
			// LFDNR is stored as text, not a number, so ordering by it compares strings; for
			// example "10" sorts before "9".
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.LFDNR)
				.HasColumnName(@"LFDNR")
				.HasColumnType("nvarchar(10)")
				.HasMaxLength(10)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.SOURCECOMPUTERNAME)
				.HasColumnName(@"SOURCECOMPUTERNAME")
				.HasColumnType("nvarchar(255)")
				.HasMaxLength(255)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.SOURCEFILENAME)
				.HasColumnName(@"SOURCEFILENAME")
				.HasColumnType("nvarchar(500)")
				.HasMaxLength(500)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.PARAMETERSTRING)
				.HasColumnName(@"PARAMETERSTRING")
				.HasColumnType("nvarchar(500)")
				.HasMaxLength(500)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.RUNMODAL)
				.HasColumnName(@"RUNMODAL")
				.HasColumnType("int")
				.HasPrecision(10, 0)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.TEMPLATE)
				.HasColumnName(@"TEMPLATE")
				.HasColumnType("int")
				.HasPrecision(10, 0)
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.FILEDATA)
				.HasColumnName(@"FILEDATA")
				.HasColumnType("varbinary(max)")
				.ValueGeneratedNever();
			// The audit columns use the same shared names and UTC defaults as the text table,
			// filled only on insert.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.REC_DATE)
				.HasColumnName(RecDateName)
				.HasColumnType("datetime")
				.HasDefaultValueSql("getutcdate()")
				.ValueGeneratedOnAdd();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.CHG_DATE)
				.HasColumnName(ChgDateName)
				.HasColumnType("datetime")
				.HasDefaultValueSql("getutcdate()")
				.ValueGeneratedOnAdd();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.REC_USER)
				.HasColumnName(RecUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.Property(x => x.CHG_USER)
				.HasColumnName(ChgUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
			// As with the text table, the key is given by property name, so the string must follow
			// any rename of SYS_APPLICATIONS_ID.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_APPLICATIONS>()
				.HasKey(new string[] { @"SYS_APPLICATIONS_ID" });
		}
	}
}
