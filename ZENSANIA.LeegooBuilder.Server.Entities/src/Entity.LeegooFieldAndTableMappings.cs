/*
 * Maps two metadata tables for the Entity Framework Core context, one describing database tables
 * and one describing their columns, onto SQL Server tables in the dbo schema. Each method takes
 * the ModelBuilder and applies fluent settings to one entity type: the table name, then each
 * property's column name, SQL type, length or precision and how its value is generated, then the
 * primary key. Both methods set up the same four audit columns in the same way.
 */
using System.ComponentModel.Design;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Runtime.CompilerServices;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity : Microsoft.EntityFrameworkCore.DbContext
	{
	
	    /// <summary>
	    /// Configures SYS_LEEGOOFIELD, where each row describes one column of a table. This method
	    /// maps the table's fields as plain values and sets up no navigations or foreign keys.
	    /// </summary>
	    private void SYS_LEEGOOFIELDMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
	    {
	    	// Binds the entity to dbo.SYS_LEEGOOFIELD explicitly, so the mapping does not depend
	    	// on the class or DbSet name.
	    	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().ToTable("SYS_LEEGOOFIELD", "dbo");
	        // With ValueGeneratedOnAdd and a newsequentialid() default, EF Core leaves the key out
	        // of the INSERT and reads back the Guid that SQL Server creates. Sequential Guids keep
	        // new rows near the end of the clustered index rather than scattered through it.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.SYS_LEEGOOFIELD_ID).HasColumnName(@"SYS_LEEGOOFIELD_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
	        // ValueGeneratedNever means EF Core always writes whatever value the entity holds. The
	        // owning table's id must therefore be set before saving.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.SYS_LEEGOOTABLE_ID).HasColumnName(@"SYS_LEEGOOTABLE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        // The nvarchar(50) type and HasMaxLength(50) must be changed together. With SQL
	        // Server's default settings, a string longer than 50 characters makes the save fail
	        // rather than being cut short.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.TABLE_NAME).HasColumnName(@"TABLE_NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        // HasPrecision(10, 0) only records metadata that matches SQL Server's int. It does not
	        // change how the value is stored.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FIELD_POS).HasColumnName(@"FIELD_POS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FIELD_NAME).HasColumnName(@"FIELD_NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FIELD_TYPE).HasColumnName(@"FIELD_TYPE").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        // FIELD_LENGTH is stored as text, not as a number, so any length arithmetic has to
	        // parse it first.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FIELD_LENGTH).HasColumnName(@"FIELD_LENGTH").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FIELD_NULL).HasColumnName(@"FIELD_NULL").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FIELD_DEFAULT).HasColumnName(@"FIELD_DEFAULT").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.COMMENT).HasColumnName(@"COMMENT").HasColumnType("nvarchar(400)").ValueGeneratedNever().HasMaxLength(400);
	        // The three 150-character columns below are wider than the 50-character name columns.
	        // Each of them has its own limit that must stay in step with its SQL type.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.KEY_TO).HasColumnName(@"KEY_TO").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.CLASSPROPERTY_NAME).HasColumnName(@"CLASSPROPERTY_NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.PRIMARY_TABLE_ID).HasColumnName(@"PRIMARY_TABLE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.PRIMARY_FIELD_ID).HasColumnName(@"PRIMARY_FIELD_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.FOREIGN_CONSTRAINTNAME).HasColumnName(@"FOREIGN_CONSTRAINTNAME").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.CHILD_CLASS_PROPERTY).HasColumnName(@"CHILD_CLASS_PROPERTY").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.PARENT_CLASS_PROPERTY).HasColumnName(@"PARENT_CLASS_PROPERTY").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
	        // The four audit columns take their names from RecUserName, RecDateName, ChgUserName
	        // and ChgDateName rather than from literals, so both tables pick up the same values.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        // The database fills REC_DATE with getutcdate() on insert, so it holds UTC time and
	        // not server-local time.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        // CHG_DATE is also generated only on add. On update EF Core sends whatever value the
	        // entity holds, so the database does not refresh it automatically.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
	        // The key is named by string, not by lambda, so renaming the property without updating
	        // this text makes model building fail.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD>().HasKey(new string[] { "SYS_LEEGOOFIELD_ID" });
	    }
	    
	    /// <summary>
	    /// Configures SYS_LEEGOOTABLE, where each row describes one table and the class, container
	    /// and assembly names tied to it. The key and audit columns follow the same pattern as
	    /// SYS_LEEGOOFIELDMapping.
	    /// </summary>
	    private void SYS_LEEGOOTABLEMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
	    {
	    	modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().ToTable("SYS_LEEGOOTABLE", "dbo");
	        // The key is created by the database on insert in the same way as SYS_LEEGOOFIELD_ID,
	        // through newsequentialid().
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.SYS_LEEGOOTABLE_ID).HasColumnName(@"SYS_LEEGOOTABLE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.TABLE_NAME).HasColumnName(@"TABLE_NAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.CODE_FLAG).HasColumnName(@"CODE_FLAG").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.COMMENT).HasColumnName(@"COMMENT").HasColumnType("nvarchar(400)").ValueGeneratedNever().HasMaxLength(400);
	        // Unlike the nvarchar columns, these three are varchar. They store non-Unicode text,
	        // so characters outside the column's code page cannot be kept exactly.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.CLASS_NAME).HasColumnName(@"CLASS_NAME").HasColumnType("varchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.CONTAINER_NAME).HasColumnName(@"CONTAINER_NAME").HasColumnType("varchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.ASSEMBLY_NAME).HasColumnName(@"ASSEMBLY_NAME").HasColumnType("varchar(50)").ValueGeneratedNever().HasMaxLength(50);
	        // Because the property is ValueGeneratedNever, EF Core always sends the entity's value
	        // on insert. The SQL default of 0 only applies to rows inserted without naming this
	        // column.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.IS_TREESTRUCTURE).HasColumnName(@"IS_TREESTRUCTURE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0).HasDefaultValueSql("0");
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
	        // The key string must match the property name SYS_LEEGOOTABLE_ID exactly, as in the
	        // field mapping.
	        modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE>().HasKey(new string[] { "SYS_LEEGOOTABLE_ID" });
	    }
	}
}
