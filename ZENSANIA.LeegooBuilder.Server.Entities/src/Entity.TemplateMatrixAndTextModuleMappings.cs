/*
 * Maps two entity classes to their SQL Server tables in the dbo schema through EF Core's fluent
 * API, as part of the partial Entity DbContext. Each method takes the ModelBuilder it is given and
 * registers, for its one entity, the table, every mapped column with its store type and
 * value-generation rule, and the primary key. Both methods use the same audit-column pattern, with
 * column names taken from the shared RecDateName, ChgDateName, RecUserName and ChgUserName
 * members, so every mapping here writes audit data to the same column names.
 */
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System.Data.Common;
    using Microsoft.Data.SqlClient;
    using Microsoft.EntityFrameworkCore;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    

    public partial class Entity : Microsoft.EntityFrameworkCore.DbContext
    {

        #region STAMM_DGTEMPLATEKPMATRIXMapping 
    	/// <summary>
    	/// Configures STAMM_DGTEMPLATEKPMATRIX: a GUID key generated by the database, three plain
    	/// values the application always supplies, and the four audit columns.
    	/// </summary>
    	private void STAMM_DGTEMPLATEKPMATRIXMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) 
    	{ 
    		// The explicit schema makes EF address the table as dbo.STAMM_DGTEMPLATEKPMATRIX.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().ToTable(@"STAMM_DGTEMPLATEKPMATRIX", @"dbo");

    		// When the key still holds Guid.Empty on insert, EF leaves it out of the INSERT, lets
    		// newsequentialid() fill it, and reads the new value back into the entity.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.STAMM_DGTEMPLATEKPMATRIX_ID).HasColumnName(@"STAMM_DGTEMPLATEKPMATRIX_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()");
    		// With ValueGeneratedNever, EF always writes whatever the entity holds, so an unset
    		// Guid is stored as all zeros rather than replaced by the database.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.STAMM_DGTEMPLATEKP_ID).HasColumnName(@"STAMM_DGTEMPLATEKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.BUSIFIELD).HasColumnName(@"BUSIFIELD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0);
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.STAMM_FIRMA_ID).HasColumnName(@"STAMM_FIRMA_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
    		// getutcdate() fills the date only when a row is inserted and the column is omitted;
    		// nothing in this mapping refreshes it on later updates, and the same holds for
    		// CHG_DATE below.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		// The user columns have no default, so the caller must set them or they are written as
    		// given.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

    		// The key is named by string, so it must match the property name exactly or model
    		// building fails.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEMPLATEKPMATRIX>().HasKey(@"STAMM_DGTEMPLATEKPMATRIX_ID");
    	}

    	#endregion

        #region STAMM_DGTEXTMODULEMapping 
    	/// <summary>
    	/// Configures STAMM_DGTEXTMODULE, which stores file content with its metadata, using the
    	/// same key and audit pattern as the matrix mapping above.
    	/// </summary>
    	private void STAMM_DGTEXTMODULEMapping(Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder) 
    	{ 
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().ToTable(@"STAMM_DGTEXTMODULE", @"dbo");

    		// Same key rule as the matrix table: EF omits Guid.Empty and reads back the value
    		// newsequentialid() produced.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.STAMM_DGTEXTMODULE_ID).HasColumnName(@"STAMM_DGTEXTMODULE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()");
    		// HasMaxLength repeats the length in the column type, here 15 characters, so EF's
    		// model and the nvarchar(15) column agree on the size.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.SPRACHE).HasColumnName(@"SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.DOKART).HasColumnName(@"DOKART").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0);
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.BENENNUNG).HasColumnName(@"BENENNUNG").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.BEMERKUNG).HasColumnName(@"BEMERKUNG").HasColumnType("nvarchar(200)").ValueGeneratedNever().HasMaxLength(200);
    		// varbinary(max) puts no length limit on the stored file bytes.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.FILEDATA).HasColumnName(@"FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.SYS_PROFILE_ID).HasColumnName(@"SYS_PROFILE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.SUBSEQUENT).HasColumnName(@"SUBSEQUENT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0);
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()");
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.FILEEXT).HasColumnName(@"FILEEXT").HasColumnType("nvarchar(6)").ValueGeneratedNever().HasMaxLength(6);
    		// LFDNR is the one text column mapped as varchar, so it holds non-Unicode text, up to
    		// 10 characters.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.LFDNR).HasColumnName(@"LFDNR").HasColumnType("varchar(10)").ValueGeneratedNever().HasMaxLength(10);
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.MULTIPLECALLABLEFLAG).HasColumnName(@"MULTIPLECALLABLEFLAG").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
    		// ValueGeneratedNever makes EF send COMPRESSED on every insert, so the SQL default of
    		// 0 only applies to inserts that leave the column out; an entity left at its int
    		// default of 0 stores 0 either way.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().Property(x => x.COMPRESSED).HasColumnName(@"COMPRESSED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10,0).HasDefaultValueSql(@"0");

    		// As in the matrix mapping, the key is named by string and must match the property
    		// name exactly.
    		modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DGTEXTMODULE>().HasKey(@"STAMM_DGTEXTMODULE_ID");
    	}

    	#endregion

    }
}
#pragma warning restore 1591
