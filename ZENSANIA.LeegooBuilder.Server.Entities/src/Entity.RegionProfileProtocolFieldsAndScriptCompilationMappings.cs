/*
 * Configures the Entity Framework Core model for three tables in the dbo schema: SYS_PROFILE,
 * SYS_PROTOKOLLFIELDS and SYS_SCRIPTSCOMPILATIONS. Each private method takes the ModelBuilder,
 * maps one entity type to its table, gives every property a column name, SQL type, length or
 * precision and value-generation rule, and finally declares a single-column key. All three reuse
 * the RecDateName, ChgDateName, RecUserName and ChgUserName members for their date and user
 * columns, so those column names match across the tables. Each method configures a different
 * entity type and writes only to the builder it is given.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity : DbContext
	{
		#region Class RegionProfileMapping
		/// <summary>
		/// Maps RegionProfile properties, whose names differ from the column names, onto
		/// SYS_PROFILE columns.
		/// </summary>
		private void RegionProfileMapping(ModelBuilder modelBuilder)
		{
			#region Class Property Mapping

			modelBuilder.Entity<RegionProfile>().ToTable("SYS_PROFILE", "dbo");

			// When an added profile's key is still Guid.Empty, EF Core leaves it out of the
			// INSERT. The server then fills it from newsequentialid() and the value is read back
			// into ProfileID.
			modelBuilder.Entity<RegionProfile>().Property(x => x.ProfileID).HasColumnName("SYS_PROFILE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");

			// ValueGeneratedNever means EF Core sends whatever the entity holds, including 0, and
			// the database supplies no value.
			modelBuilder.Entity<RegionProfile>().Property(x => x.Code).HasColumnName("PROFCODE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);

			modelBuilder.Entity<RegionProfile>().Property(x => x.Name).HasColumnName("PROFILNAME").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);

			modelBuilder.Entity<RegionProfile>().Property(x => x.Description).HasColumnName("DESCRIPTION").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);

			modelBuilder.Entity<RegionProfile>().Property(x => x.DecimalSeparator).HasColumnName("SEPDECIMAL").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);

			// Digits is stored as text of at most two characters, such as "2" or "10", not as a
			// number.
			modelBuilder.Entity<RegionProfile>().Property(x => x.Digits).HasColumnName("DECIMALCOUNT").HasColumnType("nvarchar(2)").ValueGeneratedNever().HasMaxLength(2);

			modelBuilder.Entity<RegionProfile>().Property(x => x.ThousandSeparator).HasColumnName("SEPTHOUSEND").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);

			// The property name and the column name here do not line up; whatever int the entity
			// holds is written to the column unchanged.
			modelBuilder.Entity<RegionProfile>().Property(x => x.UseImperial).HasColumnName("METRIC").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);

			modelBuilder.Entity<RegionProfile>().Property(x => x.DateFormat).HasColumnName("DATEMASK").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);

			modelBuilder.Entity<RegionProfile>().Property(x => x.LoginFlag).HasColumnName("SHOWLOGIN").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);

			modelBuilder.Entity<RegionProfile>().Property(x => x.PricePostFix).HasColumnName("PRICEPOSTFIX").HasColumnType("nvarchar(5)").ValueGeneratedNever().HasMaxLength(5);

			// The server default applies only on insert and only when CreateDate is still
			// default(DateTime). A value set on the entity is sent as is.
			modelBuilder.Entity<RegionProfile>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

			// ModifyDate gets getutcdate() only when the row is inserted. This mapping does not
			// refresh it on later updates, so code that changes a profile must set it itself.
			modelBuilder.Entity<RegionProfile>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

			// The creator and modifier IDs have no default, so the caller must fill them.
			// Otherwise the values the entity holds are stored.
			modelBuilder.Entity<RegionProfile>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			modelBuilder.Entity<RegionProfile>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			#endregion Class Property Mapping

            // The key is named with nameof, so renaming ProfileID fails at compile time instead of
            // leaving a key with no matching property.
            modelBuilder.Entity<RegionProfile>().HasKey(
                    new string[] { nameof(Common.DataTransferObjects.Entity.RegionProfile.ProfileID) }
                );

        }
		#endregion Class RegionProfileMapping 


		#region Class SYS_PROTOKOLLFIELDSMapping
		/// <summary>
		/// Maps SYS_PROTOKOLLFIELDS, whose property names equal their column names except for the
		/// four shared date and user columns.
		/// </summary>
		private void SYS_PROTOKOLLFIELDSMapping(ModelBuilder modelBuilder)
		{
			#region Class Property Mapping

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().ToTable("SYS_PROTOKOLLFIELDS", "dbo");

			// The key is filled by the server from newsequentialid() in the same way as the
			// profile key.
			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.SYS_PROTOKOLLFIELDS_ID).HasColumnName("SYS_PROTOKOLLFIELDS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.PROPERTYNAME).HasColumnName("PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.MODUS).HasColumnName("MODUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);

			// ACTION holds at most three characters, so longer values do not fit the nvarchar(3)
			// column.
			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.ACTION).HasColumnName("ACTION").HasColumnType("nvarchar(3)").ValueGeneratedNever().HasMaxLength(3);

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().Property(x => x.COMMENTMODE).HasColumnName("COMMENTMODE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);

			#endregion Class Property Mapping

            modelBuilder.Entity<SYS_PROTOKOLLFIELDS>().HasKey(
                    new string[] { nameof(Common.DataTransferObjects.Entity.SYS_PROTOKOLLFIELDS.SYS_PROTOKOLLFIELDS_ID) }
                );

        }
		#endregion Class SYS_PROTOKOLLFIELDSMapping


		#region Class SYS_SCRIPTSCOMPILATIONSMapping
		/// <summary>
		/// Maps SYS_SCRIPTSCOMPILATIONS, where each row stores binary data alongside a hash and a
		/// script-version ID.
		/// </summary>
		private void SYS_SCRIPTSCOMPILATIONSMapping(ModelBuilder modelBuilder)
		{
			#region Class Property Mapping

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().ToTable("SYS_SCRIPTSCOMPILATIONS", "dbo");

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.SYS_SCRIPTSCOMPILATIONS_ID).HasColumnName("SYS_SCRIPTSCOMPILATIONS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");

			// This ID is required and never generated, so every row must be given one. This method
			// declares no relationship or foreign key for it.
			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.SYS_SCRIPTSVERSIONS_ID).HasColumnName("SYS_SCRIPTSVERSIONS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.HASH).HasColumnName("HASH").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);

			// varbinary(max) with no max length means the byte array is stored whole, with no size
			// limit in the model.
			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.ASSEMBLYDATA).HasColumnName("ASSEMBLYDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();

			// DEBUGDATA uses the same unbounded binary mapping as ASSEMBLYDATA.
			modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().Property(x => x.DEBUGDATA).HasColumnName("DEBUGDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();

			#endregion Class Property Mapping

            // The single-column key again uses nameof, keeping it in step with the property name.
            modelBuilder.Entity<SYS_SCRIPTSCOMPILATIONS>().HasKey(
                    new string[] { nameof(Common.DataTransferObjects.Entity.SYS_SCRIPTSCOMPILATIONS.SYS_SCRIPTSCOMPILATIONS_ID) }
                );

        }
		#endregion Class SYS_SCRIPTSCOMPILATIONSMapping 
	}
}
