/*
 * Configures the Entity Framework Core model for two entities on this partial DbContext.
 * SYS_CUSTOMIZEAVAILABLE maps to table dbo.SYS_CUSTOMIZEAVAILABLE, and SystemViewHeader maps to
 * dbo.SYS_CUSTOMIZEKP. Each mapping method receives the shared ModelBuilder and sets the table,
 * the column names and SQL types, the database-generated defaults, the primary key and a unique
 * index. The audit columns take their names from the RecDateName, ChgDateName, RecUserName and
 * ChgUserName members, so both entities use the same audit column names.
 * CustomizeSYS_CUSTOMIZEAVAILABLEMapping configures DATATYP again; where both methods set the same
 * setting, the later call wins.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity : DbContext
	{
		#region Entity Builder

		/// <summary>
		/// Builds the full mapping for SYS_CUSTOMIZEAVAILABLE: its table, every column, the key and
		/// a unique index over the MODNAME and PROPERTYNAME pair.
		/// </summary>
		private void SYS_CUSTOMIZEAVAILABLEMapping(ModelBuilder modelBuilder)
		{
			#region Entity Mapping
			#region Class & Table Mapping

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().ToTable("SYS_CUSTOMIZEAVAILABLE", schema: "dbo");

			#endregion

			#region Property Mapping

            // With a SQL default and ValueGeneratedOnAdd, EF Core leaves the Guid key to
            // newsequentialid() on insert and reads the generated value back.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.SYS_CUSTOMIZEAVAILABLE_ID).HasColumnName(@"SYS_CUSTOMIZEAVAILABLE_ID").HasColumnType(@"uniqueidentifier").IsRequired().HasDefaultValueSql(@"newsequentialid()").ValueGeneratedOnAdd();
            // The nvarchar length and HasMaxLength agree, so EF Core's length metadata matches the
            // column. ValueGeneratedNever means the application always supplies the value.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.MODNAME).HasColumnName(@"MODNAME").HasColumnType(@"nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.CLASSNAME).HasColumnName(@"CLASSNAME").HasColumnType(@"nvarchar(500)").HasMaxLength(500).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.PROPERTYNAME).HasColumnName(@"PROPERTYNAME").HasColumnType(@"nvarchar(500)").HasMaxLength(500).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.TABNAME).HasColumnName(@"TABNAME").HasColumnType(@"nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.FIELDNAME).HasColumnName(@"FIELDNAME").HasColumnType(@"nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
            // These int columns carry precision 10, scale 0, the natural precision of a SQL int,
            // so they hold whole numbers only.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.POSI).HasColumnName(@"POSI").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.RULE).HasColumnName(@"RULE").HasColumnType(@"nvarchar(500)").HasMaxLength(500).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.COMMENT).HasColumnName(@"COMMENT").HasColumnType(@"nvarchar(500)").HasMaxLength(500).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.DATATYP).HasColumnName(@"DATATYP").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();
            // REC_DATE and CHG_DATE both default to the UTC time of insert. Because generation is
            // OnAdd only, this mapping does not make the database refresh CHG_DATE on update.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType(@"datetime").HasDefaultValueSql(@"getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType(@"datetime").HasDefaultValueSql(@"getutcdate()").ValueGeneratedOnAdd();
            // The user columns have no default and are never generated, so the caller must fill
            // them or they are written as given.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.VIEWONLY).HasColumnName(@"VIEWONLY").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.NACHKOMMASTELLEN).HasColumnName(@"NACHKOMMASTELLEN").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.FIXED).HasColumnName(@"FIXED").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();
            // STATUS holds at most 5 characters; a longer value is rejected by the column.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.STATUS).HasColumnName(@"STATUS").HasColumnType(@"nvarchar(5)").HasMaxLength(5).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.FIELDCATEGORY).HasColumnName(@"FIELDCATEGORY").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.SYSCODE_FUNC_TYPE).HasColumnName(@"SYSCODE_FUNC_TYPE").HasColumnType(@"int").HasPrecision(10, 0).ValueGeneratedNever();

			#endregion

			#region Association Mapping


			#endregion

			#region Primary & Foreign Key

            // The key is named by its CLR property name, not the column name, so renaming the
            // property means changing this string too.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().HasKey(@"SYS_CUSTOMIZEAVAILABLE_ID");

            // The unique index covers the pair, so two rows may share a MODNAME only with
            // different PROPERTYNAME values. For example, a second row with the same MODNAME and
            // PROPERTYNAME makes SaveChanges fail when the database rejects the insert.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().HasIndex(@"MODNAME", @"PROPERTYNAME").IsUnique().HasDatabaseName(@"UIX_CUSTOMIZEAVAILABLE_MODNAME_PROPNAME");

			#endregion
			#endregion
		}

        /// <summary>
        /// Repeats the DATATYP column name and type and keeps it non-generated. It sets no
        /// precision, so precision configured earlier for DATATYP is left as it was.
        /// </summary>
        private void CustomizeSYS_CUSTOMIZEAVAILABLEMapping(ModelBuilder modelBuilder)
		{
			#region Property Mapping

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE>().Property(x => x.DATATYP).HasColumnName(@"DATATYP").HasColumnType(@"int").ValueGeneratedNever();

			#endregion
		}

		/// <summary>
		/// Maps SystemViewHeader onto table SYS_CUSTOMIZEKP. Here the property names differ from
		/// the column names, so queries use the names in this mapping rather than the column names.
		/// </summary>
		private void SystemViewHeaderMapping(ModelBuilder modelBuilder)
		{
			#region Entity Mapping
			#region Class & Table Mapping

            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().ToTable("SYS_CUSTOMIZEKP", schema: "dbo");

			#endregion

			#region Property Mapping

            // The SystemViewHeaderID property is stored in column SYS_CUSTOMIZEKP_ID and is filled
            // by newsequentialid() on insert, as with the other entity's key.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.SystemViewHeaderID).HasColumnName(@"SYS_CUSTOMIZEKP_ID").HasColumnType(@"uniqueidentifier").IsRequired().HasDefaultValueSql(@"newsequentialid()").ValueGeneratedOnAdd();
            // Name is limited to 30 characters, and the unique index below also applies to it.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.Name).HasColumnName(@"NAME").HasColumnType(@"nvarchar(30)").HasMaxLength(30).ValueGeneratedNever();
            // CreateDate and ModifyDate use the shared audit column names and, like the other
            // entity, get the UTC time only on insert.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType(@"datetime").HasDefaultValueSql(@"getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType(@"datetime").HasDefaultValueSql(@"getutcdate()").ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType(@"uniqueidentifier").ValueGeneratedNever();
            // The Type property maps to column TYP.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().Property(x => x.Type).HasColumnName(@"TYP").HasColumnType(@"nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();

			#endregion

			#region Association Mapping


			#endregion

			#region Primary & Foreign Key

            // The key string must match the CLR property SystemViewHeaderID, not the column
            // SYS_CUSTOMIZEKP_ID.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().HasKey(@"SystemViewHeaderID");

            // Two headers may not share a Name. The index has no HasDatabaseName call, so EF Core
            // picks the index name by its own convention.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader>().HasIndex(@"Name").IsUnique();

			#endregion
			#endregion
		}

		#endregion
	}
}
