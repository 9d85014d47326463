
/*
 * Registers three SQL Server tables in the dbo schema with the Entity Framework Core model, one
 * private method per table, each taking the shared ModelBuilder. Every method follows the same
 * order: map the entity to its table, then configure each column's name, store type, length and
 * value-generation policy, and finally declare a single GUID primary key. The audit columns use
 * names held in RecDateName, ChgDateName, RecUserName and ChgUserName, so all three tables follow
 * whatever those names are. No relationships are declared, so the shared FO_MERKMALLOGKP_ID column
 * is mapped as a plain value in each table.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	using Common = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Data.Common;
	using System.Linq.Expressions;
	using Microsoft.EntityFrameworkCore;
	using Microsoft.EntityFrameworkCore.ChangeTracking;
	using Microsoft.EntityFrameworkCore.Diagnostics;
	using Microsoft.Data.SqlClient;
	using Microsoft.EntityFrameworkCore.Metadata;
	using Microsoft.EntityFrameworkCore.Metadata.Builders;

	public partial class Entity : DbContext
	{
		private void FO_MERKMALLOGATMapping(ModelBuilder modelBuilder)
		{
			// modelBuilder.Entity<T>() returns the builder for the same entity type on every call,
			// so the later calls below add to this configuration rather than replacing it.
			var entityBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>();
			entityBuilder.ToTable("FO_MERKMALLOGAT", "dbo");

			PropertyBuilder propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.FO_MERKMALLOGAT_ID);
			propertyBuilder.HasColumnName("FO_MERKMALLOGAT_ID");
			// With ValueGeneratedOnAdd and the newsequentialid() default, EF leaves this key out
			// of the INSERT when it still holds Guid.Empty and reads back the value the server
			// generates.
			propertyBuilder.HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd();
			propertyBuilder.HasDefaultValueSql("newsequentialid()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.FO_MERKMALLOGKP_ID);
			propertyBuilder.HasColumnName("FO_MERKMALLOGKP_ID");
			// ValueGeneratedNever makes EF always send the property's current value. Without
			// IsRequired, whether NULL is allowed depends on the property's CLR type.
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.RULENR);
			propertyBuilder.HasColumnName("RULENR");
			// Precision 10 with scale 0 matches the digit range of a SQL Server int.
			propertyBuilder.HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.ARANGE);
			propertyBuilder.HasColumnName("ARANGE");
			// The max length matches the declared nvarchar(4000) type, which also sizes the
			// SqlClient parameter. A longer string does not fit the column when it is saved.
			propertyBuilder.HasColumnType("nvarchar(4000)").HasMaxLength(4000).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AVALUE);
			propertyBuilder.HasColumnName("AVALUE");
			propertyBuilder.HasColumnType("nvarchar(4000)").HasMaxLength(4000).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AENABLED);
			propertyBuilder.HasColumnName("AENABLED");
			propertyBuilder.HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AVIEWONLY);
			propertyBuilder.HasColumnName("AVIEWONLY");
			propertyBuilder.HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AMULTSEL);
			propertyBuilder.HasColumnName("AMULTSEL");
			propertyBuilder.HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AINFOTEXT);
			propertyBuilder.HasColumnName("AINFOTEXT");
			propertyBuilder.HasColumnType("nvarchar(4000)").HasMaxLength(4000).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AFORMULA);
			propertyBuilder.HasColumnName("AFORMULA");
			propertyBuilder.HasColumnType("nvarchar(4000)").HasMaxLength(4000).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.AVISIBLE);
			propertyBuilder.HasColumnName("AVISIBLE");
			propertyBuilder.HasColumnType("nvarchar(255)").HasMaxLength(255).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.REC_DATE);
			// The column name comes from a shared member, so changing RecDateName renames this
			// column in every table that uses it.
			propertyBuilder.HasColumnName(RecDateName);
			propertyBuilder.HasColumnType("datetime").ValueGeneratedOnAdd();
			// The database fills this date with the UTC time only when a row is inserted and the
			// property is still at its default. The datetime type stores about 3 ms precision, so
			// a value read back can differ slightly from a DateTime set in code.
			propertyBuilder.HasDefaultValueSql("getutcdate()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.CHG_DATE);
			propertyBuilder.HasColumnName(ChgDateName);
			propertyBuilder.HasColumnType("datetime").ValueGeneratedOnAdd();
			// This value is generated on insert only, so on later updates EF writes whatever the
			// property holds. Nothing in this mapping refreshes it.
			propertyBuilder.HasDefaultValueSql("getutcdate()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.REC_USER);
			propertyBuilder.HasColumnName(RecUserName);
			// No default is configured for the user columns, so the caller must set them before
			// saving, or the CLR default is written.
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGAT>().Property(x => x.CHG_USER);
			propertyBuilder.HasColumnName(ChgUserName);
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The key is named by string, so it must match the property name exactly. A rename
			// that skips this string fails when the model is built.
			modelBuilder.Entity<Common.FO_MERKMALLOGAT>().HasKey(new[] { "FO_MERKMALLOGAT_ID" });
		}

		private void FO_MERKMALLOGBMMapping(ModelBuilder modelBuilder)
		{
			var entityBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>();
			entityBuilder.ToTable("FO_MERKMALLOGBM", "dbo");

			PropertyBuilder propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.FO_MERKMALLOGBM_ID);
			propertyBuilder.HasColumnName("FO_MERKMALLOGBM_ID");
			propertyBuilder.HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd();
			// This uses the same server-generated sequential GUID key scheme as FO_MERKMALLOGAT_ID
			// above.
			propertyBuilder.HasDefaultValueSql("newsequentialid()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.FO_MERKMALLOGKP_ID);
			propertyBuilder.HasColumnName("FO_MERKMALLOGKP_ID");
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.CONDNR);
			propertyBuilder.HasColumnName("CONDNR");
			// CONDNR is a plain int with no generation, so the caller must assign it on insert.
			propertyBuilder.HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.NAME);
			propertyBuilder.HasColumnName("NAME");
			// NAME is limited to 100 characters, both in the column type and in the max length EF
			// reports.
			propertyBuilder.HasColumnType("nvarchar(100)").HasMaxLength(100).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.REC_DATE);
			propertyBuilder.HasColumnName(RecDateName);
			propertyBuilder.HasColumnType("datetime").ValueGeneratedOnAdd();
			// These audit columns are configured the same way as in FO_MERKMALLOGATMapping: the
			// insert-time dates come from getutcdate(), and the user GUIDs are supplied by the
			// caller.
			propertyBuilder.HasDefaultValueSql("getutcdate()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.CHG_DATE);
			propertyBuilder.HasColumnName(ChgDateName);
			propertyBuilder.HasColumnType("datetime").ValueGeneratedOnAdd();
			propertyBuilder.HasDefaultValueSql("getutcdate()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.REC_USER);
			propertyBuilder.HasColumnName(RecUserName);
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBM>().Property(x => x.CHG_USER);
			propertyBuilder.HasColumnName(ChgUserName);
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The key is a single column. CONDNR is not part of it, so this mapping does not make
			// CONDNR values unique.
			modelBuilder.Entity<Common.FO_MERKMALLOGBM>().HasKey(new[] { "FO_MERKMALLOGBM_ID" });
		}

		private void FO_MERKMALLOGBTMapping(ModelBuilder modelBuilder)
		{
			var entityBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>();
			entityBuilder.ToTable("FO_MERKMALLOGBT", "dbo");

			PropertyBuilder propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.FO_MERKMALLOGBT_ID);
			propertyBuilder.HasColumnName("FO_MERKMALLOGBT_ID");
			propertyBuilder.HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd();
			// The key is again server-generated by newsequentialid() when left at Guid.Empty.
			propertyBuilder.HasDefaultValueSql("newsequentialid()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.FO_MERKMALLOGKP_ID);
			propertyBuilder.HasColumnName("FO_MERKMALLOGKP_ID");
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.CONDNR);
			propertyBuilder.HasColumnName("CONDNR");
			// This table stores both CONDNR and RULENR as plain ints. They are not keys or foreign
			// keys here, so EF does not check that they match rows in other tables.
			propertyBuilder.HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.RULENR);
			propertyBuilder.HasColumnName("RULENR");
			propertyBuilder.HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.OPERATOR);
			propertyBuilder.HasColumnName("OPERATOR");
			// OPERATOR allows at most five characters, so any operator text stored here must fit
			// within nvarchar(5).
			propertyBuilder.HasColumnType("nvarchar(5)").HasMaxLength(5).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.MWERT);
			propertyBuilder.HasColumnName("MWERT");
			// MWERT uses the same 4000-character limit as the long text columns of
			// FO_MERKMALLOGAT.
			propertyBuilder.HasColumnType("nvarchar(4000)").HasMaxLength(4000).ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.REC_DATE);
			propertyBuilder.HasColumnName(RecDateName);
			propertyBuilder.HasColumnType("datetime").ValueGeneratedOnAdd();
			propertyBuilder.HasDefaultValueSql("getutcdate()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.CHG_DATE);
			propertyBuilder.HasColumnName(ChgDateName);
			propertyBuilder.HasColumnType("datetime").ValueGeneratedOnAdd();
			// As in the other tables, CHG_DATE is generated only on insert. Updates keep whatever
			// value the entity carries.
			propertyBuilder.HasDefaultValueSql("getutcdate()");

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.REC_USER);
			propertyBuilder.HasColumnName(RecUserName);
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();

			propertyBuilder = modelBuilder.Entity<Common.FO_MERKMALLOGBT>().Property(x => x.CHG_USER);
			propertyBuilder.HasColumnName(ChgUserName);
			propertyBuilder.HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The key is declared last, after all the properties it refers to have been
			// configured.
			modelBuilder.Entity<Common.FO_MERKMALLOGBT>().HasKey(new[] { "FO_MERKMALLOGBT_ID" });
		}
	}
}
