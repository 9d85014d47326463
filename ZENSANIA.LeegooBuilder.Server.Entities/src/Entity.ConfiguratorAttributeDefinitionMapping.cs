/*
 * Configures how Entity Framework Core stores the FO_MERKMALDEF entity in the dbo.FO_MERKMALDEF
 * SQL Server table, as one piece of the partial Entity context. A single private method takes the
 * ModelBuilder it is handed and registers each mapped property with its column name, store type,
 * length or precision and value-generation rule. The method then declares the primary key. Apart
 * from the builder, it reads only the shared audit column-name constants RecDateName, ChgDateName,
 * RecUserName and ChgUserName.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants;

using Microsoft.EntityFrameworkCore;

#nullable disable
namespace ZENSANIA.LeegooBuilder.Server.Entities;

public partial class Entity : DbContext
{
	/// <summary>
	/// Each statement calls modelBuilder.Entity&lt;FO_MERKMALDEF&gt;() again, which returns a
	/// builder for the same entity type, so every setting adds to one shared configuration.
	/// </summary>
	private void FO_MERKMALDEFMapping(ModelBuilder modelBuilder)
	{
		modelBuilder.Entity<FO_MERKMALDEF>()
			.ToTable("FO_MERKMALDEF", "dbo");
		// If an inserted row leaves the key at its CLR default, EF Core lets SQL Server fill it
		// with newsequentialid() and reads the generated value back into the entity.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FO_MERKMALDEF_ID)
				.HasColumnName("FO_MERKMALDEF_ID")
				.HasColumnType("uniqueidentifier")
				.IsRequired()
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("newsequentialid()");
		// ValueGeneratedNever makes EF send whatever the property holds. These reference columns
		// get no database default, so callers must set them.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FO_CONFIGURATORKP_ID)
				.HasColumnName("FO_CONFIGURATORKP_ID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FO_MERKMALGRP_ID)
				.HasColumnName("FO_MERKMALGRP_ID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
		// For int columns the store type already fixes the range. Precision 10, scale 0 matches
		// int's ten decimal digits, up to 2147483647.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.LFDM)
				.HasColumnName("LFDM")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		// HasMaxLength(20) agrees with nvarchar(20) and sizes the command parameter. EF does not
		// shorten a longer string, so a 21-character NAME fails at SQL Server on save.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.NAME)
				.HasColumnName("NAME")
				.HasColumnType("nvarchar(20)")
				.ValueGeneratedNever()
				.HasMaxLength(20);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.SYSEINH)
				.HasColumnName("SYSEINH")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.DATTYP)
				.HasColumnName("DATTYP")
				.HasColumnType("nvarchar(1)")
				.ValueGeneratedNever()
				.HasMaxLength(1);
		// SQL Server float with precision 53 is the 8-byte double type, matching a C# double.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.RANGEVON)
				.HasColumnName("RANGEVON")
				.HasColumnType("float")
				.ValueGeneratedNever()
				.HasPrecision(53);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.RANGEBIS)
				.HasColumnName("RANGEBIS")
				.HasColumnType("float")
				.ValueGeneratedNever()
				.HasPrecision(53);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FORMAT)
				.HasColumnName("FORMAT")
				.HasColumnType("nvarchar(10)")
				.ValueGeneratedNever()
				.HasMaxLength(10);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.DEFAUNUM)
				.HasColumnName("DEFAUNUM")
				.HasColumnType("float")
				.ValueGeneratedNever()
				.HasPrecision(53);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.GUEVON)
				.HasColumnName("GUEVON")
				.HasColumnType("nvarchar(5)")
				.ValueGeneratedNever()
				.HasMaxLength(5);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.GUEBIS)
				.HasColumnName("GUEBIS")
				.HasColumnType("nvarchar(5)")
				.ValueGeneratedNever()
				.HasMaxLength(5);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.COMMENT_)
				.HasColumnName("COMMENT_")
				.HasColumnType("nvarchar(500)")
				.ValueGeneratedNever()
				.HasMaxLength(500);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.MULSEL)
				.HasColumnName("MULSEL")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.REQCLASS)
				.HasColumnName("REQCLASS")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.REQSTATUS)
				.HasColumnName("REQSTATUS")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.SUPERP)
				.HasColumnName("SUPERP")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.AUSGLEV)
				.HasColumnName("AUSGLEV")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.STAMM_IMAGES_ID)
				.HasColumnName("STAMM_IMAGES_ID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FUEHREND)
				.HasColumnName("FUEHREND")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.MUSTFILL)
				.HasColumnName("MUSTFILL")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FREMDTOPFID)
				.HasColumnName("FREMDTOPFID")
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
		// varbinary(max) puts no length limit on FILEDATA in the mapping.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FILEDATA)
				.HasColumnName("FILEDATA")
				.HasColumnType("varbinary(max)")
				.ValueGeneratedNever();
		// The property name and the column name differ here: TextStatus is stored in FILEDATAKZ.
		// Renaming either side means keeping this HasColumnName in step, or EF will look for a
		// column that does not exist.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.TextStatus)
				.HasColumnName("FILEDATAKZ")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		// REC_DATE and CHG_DATE get getutcdate() only when a row is inserted, and EF reads both
		// back afterwards. This mapping does not regenerate either column on update.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.REC_DATE)
				.HasColumnName(RecDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.CHG_DATE)
				.HasColumnName(ChgDateName)
				.HasColumnType("datetime")
				.ValueGeneratedOnAdd()
				.HasDefaultValueSql("getutcdate()");
		// The user audit columns have no default, so their values come entirely from the entity.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.REC_USER)
				.HasColumnName(RecUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.CHG_USER)
				.HasColumnName(ChgUserName)
				.HasColumnType("uniqueidentifier")
				.ValueGeneratedNever();
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.NOGUI)
				.HasColumnName("NOGUI")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.DEFAULTTEXT)
				.HasColumnName("DEFAULTTEXT")
				.HasColumnType("nvarchar(120)")
				.ValueGeneratedNever()
				.HasMaxLength(120);
		modelBuilder.Entity<FO_MERKMALDEF>()
			.Property(x => x.FIXED)
				.HasColumnName("FIXED")
				.HasColumnType("int")
				.ValueGeneratedNever()
				.HasPrecision(10, 0);
		// HasKey takes the property name, not the column name, so it must match the
		// FO_MERKMALDEF_ID property configured at the top of the method.
		modelBuilder.Entity<FO_MERKMALDEF>()
			.HasKey(new[] {"FO_MERKMALDEF_ID"});
	}
}
