/*
 * Maps three entity classes onto tables in the dbo schema through Entity Framework Core's fluent
 * API, one private method per entity, each taking the shared ModelBuilder. Each method names the
 * table, pins every column's SQL Server type and how its value is generated, and declares a
 * single-column primary key. All three share one pattern: a uniqueidentifier key filled by the
 * database, plus record and change date and user columns whose names come from the class's
 * RecDateName, ChgDateName, RecUserName and ChgUserName members.
 */
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity
	{
		/// <summary>
		/// Configures the entity that stores text per language for a data card, keyed by its own
		/// GUID and tied to a data card through FO_CONFIGURATOR_DATACARD_ID.
		/// </summary>
		private void FO_CONFIGURATOR_DATACARDDICTIONARYMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().ToTable("FO_CONFIGURATOR_DATACARDDICTIONARY", "dbo");
			// Because the key is ValueGeneratedOnAdd with a newsequentialid() default, EF leaves
			// it out of the INSERT while it holds Guid.Empty and reads back the GUID that SQL
			// Server creates. newsequentialid() is only allowed as a column default, so it cannot
			// be called from client code.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.FO_CONFIGURATOR_DATACARDDICTIONARY_ID).HasColumnName("FO_CONFIGURATOR_DATACARDDICTIONARY_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// Required and ValueGeneratedNever, so the caller must set the data card GUID before
			// saving; EF sends whatever value the property holds.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.FO_CONFIGURATOR_DATACARD_ID).HasColumnName("FO_CONFIGURATOR_DATACARD_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
			// Not marked IsRequired, so the column is optional unless the property's own type is
			// non-nullable; the explicit nvarchar(15) type is what the column gets, and
			// HasMaxLength carries the same limit in the model.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.OBJTEXT).HasColumnName("OBJTEXT").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			// getutcdate() fills this only on insert when the property holds its default; nothing
			// here makes the database refresh it later.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// Configured like REC_DATE, so on update EF writes whatever the entity holds, and the
			// change date moves only if the caller sets it.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// The user GUIDs are never generated, so the calling code is responsible for filling
			// them on insert and update.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The key is named by string, so it must match the property name exactly; renaming the
			// property without changing this string makes model building fail.
			modelBuilder.Entity<FO_CONFIGURATOR_DATACARDDICTIONARY>().HasKey(new string[] { "FO_CONFIGURATOR_DATACARDDICTIONARY_ID"});
		}

		/// <summary>
		/// Configures the configurator entity whose GUID key is referenced by FO_FORMEL rows
		/// through their FO_CONFIGURATORKP_ID column.
		/// </summary>
		private void FO_CONFIGURATORKPMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<FO_CONFIGURATORKP>().ToTable("FO_CONFIGURATORKP", "dbo");
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.FO_CONFIGURATORKP_ID).HasColumnName("FO_CONFIGURATORKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.KFID).HasColumnName("KFID").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.KFCODE).HasColumnName("KFCODE").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.STAMM_BAUKASTENKP_ID).HasColumnName("STAMM_BAUKASTENKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.KFBENENN).HasColumnName("KFBENENN").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
			// The int columns also carry HasPrecision(10, 0), which matches the 10-digit precision
			// of SQL Server int and leaves the stored type unchanged.
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.TOPFKZ).HasColumnName("TOPFKZ").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.TOPFID).HasColumnName("TOPFID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.PRODCODEMASK).HasColumnName("PRODCODEMASK").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.VARICODEMASK).HasColumnName("VARICODEMASK").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.INFOTEXT).HasColumnName("INFOTEXT").HasColumnType("nvarchar(2000)").ValueGeneratedNever().HasMaxLength(2000);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.HASGUI).HasColumnName("HASGUI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.RULETEXT).HasColumnName("RULETEXT").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.BOOLPROPERTIES).HasColumnName("BOOLPROPERTIES").HasColumnType("nvarchar(10)").ValueGeneratedNever().HasMaxLength(10);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.CONFIGURINGEXPANDLEVEL).HasColumnName("CONFIGURINGEXPANDLEVEL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.BUSIFIELD).HasColumnName("BUSIFIELD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_CONFIGURATORKP>().Property(x => x.DEPARTMENT).HasColumnName("DEPARTMENT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_CONFIGURATORKP>().HasKey(new string[] { "FO_CONFIGURATORKP_ID"});
		}

		/// <summary>
		/// Configures formula rows, each holding a name, the formula text and a comment.
		/// </summary>
		private void FO_FORMELMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<FO_FORMEL>().ToTable("FO_FORMEL", "dbo");
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.FO_FORMEL_ID).HasColumnName("FO_FORMEL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// Holds the key of an FO_CONFIGURATORKP row as a plain optional GUID column; this
			// method sets up no navigation or foreign key constraint for it.
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.FO_CONFIGURATORKP_ID).HasColumnName("FO_CONFIGURATORKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.NAME).HasColumnName("NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			// nvarchar(max) with no HasMaxLength, so formula text has no length limit from this
			// mapping, unlike the 500-character comment column below.
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.FORMEL).HasColumnName("FORMEL").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.COMMENT_).HasColumnName("COMMENT_").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_FORMEL>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<FO_FORMEL>().HasKey(new string[] { "FO_FORMEL_ID"});
		}
	}
}
