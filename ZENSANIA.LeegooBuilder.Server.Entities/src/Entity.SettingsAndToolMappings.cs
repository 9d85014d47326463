/*
 * Maps three entity types onto SQL Server tables in the dbo schema through the EF Core fluent API:
 * SYS_SETTINGS, CustomToolRight (stored in SYS_TOOLRIGHTS) and SYS_TOOLS. Each private method
 * takes the ModelBuilder being built and sets table, column names and types, value generation and
 * primary key for one entity. The audit columns take their names from the shared RecDateName,
 * ChgDateName, RecUserName and ChgUserName members, so the three tables use identical audit column
 * names.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities;

using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

#region Contexts

public partial class Entity : DbContext
{
	#region EntitySetMapping
	
	/// <summary>
	/// No Metadata Documentation available.
	/// </summary>
	private void SYS_SETTINGSMapping(ModelBuilder modelBuilder)
	{
		modelBuilder.Entity<SYS_SETTINGS>().ToTable("SYS_SETTINGS", "dbo");
		// With ValueGeneratedOnAdd and a newsequentialid() default, EF leaves the column out of
		// the INSERT when the key is still Guid.Empty and reads the value the server creates back
		// into the entity.
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.SYS_SETTINGS_ID).HasColumnName("SYS_SETTINGS_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
		// HasColumnType is called twice; the later "nvarchar(50)" replaces the earlier "nvarchar",
		// so the store type is nvarchar(50).
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.PARAMETER).HasColumnName("PARAMETER").HasColumnType("nvarchar").HasMaxLength(50).HasColumnType("nvarchar(50)").ValueGeneratedNever();
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.VALUE).HasColumnName("VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
		// getutcdate() applies on insert only, so the database sets this timestamp when the row is
		// added.
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
		// CHG_DATE is also marked ValueGeneratedOnAdd, so this mapping has the database fill it on
		// insert but not on later updates; code that updates a row must set it itself.
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
		// ValueGeneratedNever means EF always sends the value it holds, so the caller sets the
		// user IDs.
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<SYS_SETTINGS>().Property(x => x.REMARK).HasColumnName("REMARK").HasColumnType("nvarchar").HasMaxLength(2000).HasColumnType("nvarchar(2000)").ValueGeneratedNever();
		// The key is named with nameof on the DTO type, so renaming that property also renames the
		// key it points to.
		modelBuilder.Entity<SYS_SETTINGS>().HasKey(nameof(Common.DataTransferObjects.Entity.SYS_SETTINGS.SYS_SETTINGS_ID));
	}
	
	/// <summary>
	/// No Metadata Documentation available.
	/// </summary>
	private void CustomToolRightMapping(ModelBuilder modelBuilder)
	{
		// The CLR property names differ from the column names, for example ToolRightID is stored
		// as SYS_TOOLRIGHTS_ID, so queries against the raw table must use the column names.
		modelBuilder.Entity<CustomToolRight>().ToTable("SYS_TOOLRIGHTS", "dbo");
		modelBuilder.Entity<CustomToolRight>().Property(x => x.ToolRightID).HasColumnName("SYS_TOOLRIGHTS_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
		// ToolID and GroupID are mapped as plain columns; this method declares no relationship or
		// foreign key for them.
		modelBuilder.Entity<CustomToolRight>().Property(x => x.ToolID).HasColumnName("SYS_TOOLS_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<CustomToolRight>().Property(x => x.GroupID).HasColumnName("SYS_USERGROUP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
		// Precision 10 with scale 0 matches the range of int: 2147483647 has 10 digits.
		modelBuilder.Entity<CustomToolRight>().Property(x => x.Permission).HasColumnName("PERMISSION").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<CustomToolRight>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
		modelBuilder.Entity<CustomToolRight>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
		modelBuilder.Entity<CustomToolRight>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<CustomToolRight>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
		// As with the settings mapping, the second HasColumnType call leaves the store type as
		// nvarchar(32).
		modelBuilder.Entity<CustomToolRight>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar").HasMaxLength(32).HasColumnType("nvarchar(32)").ValueGeneratedNever();
		// The primary key is the server-generated ToolRightID column configured above.
		modelBuilder.Entity<CustomToolRight>().HasKey(nameof(Common.DataTransferObjects.Entity.CustomToolRight.ToolRightID));
	}
	
	/// <summary>
	/// No Metadata Documentation available.
	/// </summary>
	private void SYS_TOOLSMapping(ModelBuilder modelBuilder)
	{
		// SYS_TOOLS uses the same key and audit column pattern as SYS_SETTINGS, with the same
		// insert-only date defaults.
		modelBuilder.Entity<SYS_TOOLS>().ToTable("SYS_TOOLS", "dbo");
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.SYS_TOOLS_ID).HasColumnName("SYS_TOOLS_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.SYS_APPLICATIONS_ID).HasColumnName("SYS_APPLICATIONS_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.SYS_SCRIPTS_ID).HasColumnName("SYS_SCRIPTS_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.LFD).HasColumnName("LFD").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.PROGRAMM).HasColumnName("PROGRAMM").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
		// PARENT is stored as a plain uniqueidentifier; no navigation or relationship is declared
		// for it here.
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.PARENT).HasColumnName("PARENT").HasColumnType("uniqueidentifier").ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.TYPE).HasColumnName("TYPE").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.STAMM_IMAGES_ID).HasColumnName("STAMM_IMAGES_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
		// These modification, command and option values are stored as int columns, not bit, so any
		// value fitting in int is accepted.
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.BASEDATAMODIFICATION).HasColumnName("BASEDATAMODIFICATION").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.CONFIGURATIONDATAMODIFICATION).HasColumnName("CONFIGURATIONDATAMODIFICATION").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.COMMANDTYPE).HasColumnName("COMMANDTYPE").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		// nvarchar(max) places no length limit on the stored command parameters.
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.COMMANDPARAMETERS).HasColumnName("COMMANDPARAMETERS").HasColumnType("nvarchar(max)").ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.MODAL).HasColumnName("MODAL").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.ISSTATIC).HasColumnName("ISSTATIC").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		modelBuilder.Entity<SYS_TOOLS>().Property(x => x.ALLOWINCONTEXTMENU).HasColumnName("ALLOWINCONTEXTMENU").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
		// The primary key is the server-generated SYS_TOOLS_ID column configured above.
		modelBuilder.Entity<SYS_TOOLS>().HasKey(nameof(Common.DataTransferObjects.Entity.SYS_TOOLS.SYS_TOOLS_ID));
	}
	
	#endregion
}

#endregion
