/*
 * Maps two DTO types from the shared data-transfer namespace onto SQL Server tables in the dbo
 * schema for this EF Core context. Each private mapping method takes the ModelBuilder, binds the
 * entity to its table, maps every property to a column name and SQL type, and ends by declaring
 * the primary key. The methods only take effect if they run during model creation, before the
 * context's model is first used. The audit columns in both methods are named through the same
 * RecDateName, ChgDateName, RecUserName and ChgUserName members, so both tables share those column
 * names.
 */
#pragma warning disable 1591

using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Proxies;
using System.CodeDom.Compiler;

namespace ZENSANIA.LeegooBuilder.Server.Entities 
{
	/// <summary>
	/// EntityFramework Context for "Entity"
	/// </summary>
	///
	public partial class Entity : DbContext {
		#region Builder methods
		/// <summary>
		/// Re-fetches the same entity builder on every line; each call returns the configuration
		/// for one entity type, so the calls add up rather than replace each other.
		/// </summary>
		private void SystemViewItemMapping (ModelBuilder modelBuilder)
		{
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().ToTable ("SYS_CUSTOMIZEPO", "dbo");
			// The key is generated by SQL Server with newsequentialid() on insert, so EF leaves
			// the value to the database and reads it back after saving.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.SystemViewItemID).HasColumnName ("SYS_CUSTOMIZEPO_ID").HasColumnType ("uniqueidentifier").IsRequired ().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// This is mapped as a plain column that EF always writes from the client value; no
			// navigation or foreign key to a header is declared in this method.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.SystemViewHeaderID).HasColumnName ("SYS_CUSTOMIZEKP_ID").HasColumnType ("uniqueidentifier").ValueGeneratedNever ();
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.ModuleName).HasColumnName ("MODNAME").HasColumnType ("nvarchar(50)").ValueGeneratedNever ().HasMaxLength (50);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.ReferenceName).HasColumnName ("TABNAME").HasColumnType ("nvarchar(50)").ValueGeneratedNever ().HasMaxLength (50);
			// The nvarchar size and HasMaxLength agree (500), so EF sizes its parameters the same
			// as the column, and a value of up to 500 characters fits.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.FieldName).HasColumnName ("FIELDNAME").HasColumnType ("nvarchar(500)").ValueGeneratedNever ().HasMaxLength (500);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Status).HasColumnName ("STATUS").HasColumnType ("nvarchar(5)").ValueGeneratedNever ().HasMaxLength (5);
			// Precision 10 with scale 0 matches the range of int, whose largest value, 2147483647,
			// has ten digits.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.SequentialNumber).HasColumnName ("POSI").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			// Although the name reads like a flag, the column is an int, so the property's values
			// are stored as whole numbers.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.IsViewOnly).HasColumnName ("VIEWONLY").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.PricingRequirement).HasColumnName ("ANWEISUNG").HasColumnType ("varchar(50)").ValueGeneratedNever ().HasMaxLength (50);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Digits).HasColumnName ("NACHKOMMASTELLEN").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.PricingDialogView).HasColumnName ("VIEWCODE").HasColumnType ("nvarchar(5)").ValueGeneratedNever ().HasMaxLength (5);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.DataType).HasColumnName ("DATATYP").HasColumnType ("Int32").ValueGeneratedNever ().HasMaxLength (50);
			// getutcdate() fills this only on insert. With ValueGeneratedOnAdd, EF writes whatever
			// the property holds on update, so timestamps are UTC and ModifyDate changes after the
			// first save only if callers set it.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.CreateDate).HasColumnName (RecDateName).HasColumnType ("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.ModifyDate).HasColumnName (ChgDateName).HasColumnType ("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// Creator and modifier IDs are never generated here; callers must supply them, or the
			// column takes whatever the property holds.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.CreatorID).HasColumnName (RecUserName).HasColumnType ("uniqueidentifier").ValueGeneratedNever ();
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.ModifierID).HasColumnName (ChgUserName).HasColumnType ("uniqueidentifier").ValueGeneratedNever ();
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.ReferenceNumber).HasColumnName ("TABNO").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Fixed).HasColumnName ("FIXED").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.FieldCategory).HasColumnName ("FIELDCATEGORY").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Comment).HasColumnName ("COMMENT").HasColumnType ("nvarchar(500)").ValueGeneratedNever ().HasMaxLength (500);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Alignment).HasColumnName ("ALIGNMENT").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.FontFormat).HasColumnName ("FONTFORMAT").HasColumnType ("nvarchar(max)").ValueGeneratedNever ();
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Required).HasColumnName ("REQUIRED").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.Title).HasColumnName ("TITLE").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.IsEditableAfterRelease).HasColumnName ("EDITAFTERRELEASE").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.SysCodeFunctionType).HasColumnName ("SYSCODE_FUNC_TYPE").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			// With no column type given, EF infers the SQL type from the property's CLR type under
			// the provider's defaults.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().Property (x => x.FontAttributes).HasColumnName ("FONT_ATTRIBUTES").ValueGeneratedNever ();

			// The single-member anonymous type gives a one-column primary key, which EF also uses
			// to identify tracked instances.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem > ().HasKey (x => new { x.SystemViewItemID });
		}

#pragma warning restore 1591

		/// <summary>
		/// This follows the same pattern as the SystemViewItem mapping, but property and column
		/// names are identical here, so the table layout can be read directly from the property
		/// names.
		/// </summary>
		private void SYS_CUSTOMLOCALISATIONMapping (ModelBuilder modelBuilder)
		{
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().ToTable ("SYS_CUSTOMLOCALISATION", "dbo");
			// As with the other table, SQL Server assigns the key on insert through
			// newsequentialid().
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.SYS_CUSTOMLOCALISATION_ID).HasColumnName ("SYS_CUSTOMLOCALISATION_ID").HasColumnType ("uniqueidentifier").IsRequired ().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// IsRequired makes the column non-nullable in the model, so saving a row needs a value
			// here, while ValueGeneratedNever means EF never expects the database to produce it.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.SYS_CUSTOMLOCALISATIONKP_ID).HasColumnName ("SYS_CUSTOMLOCALISATIONKP_ID").HasColumnType ("uniqueidentifier").IsRequired ().ValueGeneratedNever ();
			// The language column allows at most 15 characters, and TERM allows 2000, matching
			// each nvarchar size.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.SPRACHE).HasColumnName ("SPRACHE").HasColumnType ("nvarchar(15)").ValueGeneratedNever ().HasMaxLength (15);
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.TERM).HasColumnName ("TERM").HasColumnType ("nvarchar(2000)").ValueGeneratedNever ().HasMaxLength (2000);
			// These creation and change timestamps come from the same shared column-name members
			// and getutcdate() defaults as on SystemViewItem, so they behave the same: set by the
			// database only on insert.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.REC_DATE).HasColumnName (RecDateName).HasColumnType ("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.CHG_DATE).HasColumnName (ChgDateName).HasColumnType ("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.REC_USER).HasColumnName (RecUserName).HasColumnType ("uniqueidentifier").ValueGeneratedNever ();
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.CHG_USER).HasColumnName (ChgUserName).HasColumnType ("uniqueidentifier").ValueGeneratedNever ();
			// Unlike SystemViewItem, whose STATUS is nvarchar(5), this table stores STATUS as an
			// int.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.STATUS).HasColumnName ("STATUS").HasColumnType ("int").ValueGeneratedNever ().HasPrecision (10, 0);
			// nvarchar(max) has no length limit, so unlike TERM no HasMaxLength is set.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().Property (x => x.TOOLTIP).HasColumnName ("TOOLTIP").HasColumnType ("nvarchar(max)").ValueGeneratedNever ();

			// The key is declared last, and the order is free because EF applies the configuration
			// when the model is finished rather than per call.
			modelBuilder.Entity < ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION > ().HasKey (x => new { x.SYS_CUSTOMLOCALISATION_ID });
		}

		#endregion
	}
}
