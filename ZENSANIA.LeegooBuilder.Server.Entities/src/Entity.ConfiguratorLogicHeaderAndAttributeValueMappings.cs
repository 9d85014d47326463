/*
 * Maps two entity types onto tables in the dbo schema by giving Entity Framework Core each
 * property's column name, SQL type, length and value-generation rule, then the primary key. Each
 * method works only on the ModelBuilder it is passed and touches a single entity, so the two are
 * independent of each other. Audit columns take their names from RecDateName, ChgDateName,
 * RecUserName and ChgUserName, so both tables share one naming for those fields.
 */
using System;
using System.Data.Common;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity : DbContext
    {
		/// <summary>
		/// Registers entity <see cref="FO_MERKMALLOGKP"/> mapping in <paramref name="modelBuilder"/>.
		/// </summary>
		private void FO_MERKMALLOGKPMapping(ModelBuilder modelBuilder)
		{
            // Each property line restates the exact SQL Server type, so the model matches the
            // existing schema rather than EF's default type choices.
            modelBuilder.Entity<FO_MERKMALLOGKP>().ToTable("FO_MERKMALLOGKP", "dbo");
			// Because the key has a SQL default and is generated on add, EF omits a key left unset
			// from the INSERT and reads back the value newsequentialid() produced.
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.FO_MERKMALLOGKP_ID).HasColumnName(@"FO_MERKMALLOGKP_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()"); ;
			// ValueGeneratedNever means EF sends the application's value as is, so the foreign
			// keys in this and the next two lines must be filled in by the caller.
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.FO_CONFIGURATORKP_ID).HasColumnName(@"FO_CONFIGURATORKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.FO_MERKMALDEF_ID).HasColumnName(@"FO_MERKMALDEF_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.STAMM_BAUKASTEN_ID).HasColumnName(@"STAMM_BAUKASTEN_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			// The max length is set alongside the column type so EF's validation and parameter
			// sizing agree with the one-character column.
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.TKZ).HasColumnName(@"TKZ").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.POSI).HasColumnName(@"POSI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.MEHRTREF).HasColumnName(@"MEHRTREF").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.COMMENT_).HasColumnName(@"COMMENT_").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.GUEVON).HasColumnName(@"GUEVON").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.GUEBIS).HasColumnName(@"GUEBIS").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.STATUS).HasColumnName(@"STATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// Both dates get getutcdate() only on insert; on update EF writes whatever the
			// property holds, so this mapping does not refresh CHG_DATE.
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()"); ;
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()"); ;
			// The user columns have no default, so whoever saves the entity must set REC_USER and
			// CHG_USER.
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			modelBuilder.Entity<FO_MERKMALLOGKP>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
            // The key is named by string, so renaming FO_MERKMALLOGKP_ID needs this literal
            // changed too.
            modelBuilder.Entity<FO_MERKMALLOGKP>().HasKey(new[] { @"FO_MERKMALLOGKP_ID" });
		}
        
		/// <summary>
		/// Registers entity <see cref="FO_MERKMALVAL"/> mapping in <paramref name="modelBuilder"/>.
		/// </summary>
		private void FO_MERKMALVALMapping(ModelBuilder modelBuilder)
		{
            // Same pattern as FO_MERKMALLOGKP: sequential GUID key, caller-supplied foreign keys,
            // shared audit columns.
            modelBuilder.Entity<FO_MERKMALVAL>().ToTable("FO_MERKMALVAL", "dbo");
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.FO_MERKMALVAL_ID).HasColumnName(@"FO_MERKMALVAL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql(@"newsequentialid()"); ;
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.FO_MERKMALDEF_ID).HasColumnName(@"FO_MERKMALDEF_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.LFDW).HasColumnName(@"LFDW").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.MWERT).HasColumnName(@"MWERT").HasColumnType("nvarchar(120)").ValueGeneratedNever().HasMaxLength(120);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.DEFAU).HasColumnName(@"DEFAU").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.COMMENT_).HasColumnName(@"COMMENT_").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.NOTMULTISELECTABLE).HasColumnName(@"NOTMULTISELECTABLE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.GUEVON).HasColumnName(@"GUEVON").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.GUEBIS).HasColumnName(@"GUEBIS").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.STAMM_IMAGES_ID).HasColumnName(@"STAMM_IMAGES_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			// FILEDATA holds unbounded binary content with no length limit in the model.
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.FILEDATA).HasColumnName(@"FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever(); 
			// The property name TextStatus differs from the column FILEDATAKZ, so this
			// HasColumnName is what links them and must stay if either side is renamed.
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.TextStatus).HasColumnName(@"FILEDATAKZ").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()"); ;
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql(@"getutcdate()"); ;
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever(); 
			// Flags is explicitly never generated, so EF always writes the CLR value on insert;
			// the SQL default of 0 applies only to rows inserted without this column.
			modelBuilder.Entity<FO_MERKMALVAL>().Property(x => x.Flags).HasColumnName(@"FLAGS").HasColumnType("int").IsRequired().ValueGeneratedNever().HasDefaultValueSql(@"0");
            // Single-column primary key on FO_MERKMALVAL_ID, again given by name as a string.
            modelBuilder.Entity<FO_MERKMALVAL>().HasKey(new[] { @"FO_MERKMALVAL_ID" });
		}
    }
}
