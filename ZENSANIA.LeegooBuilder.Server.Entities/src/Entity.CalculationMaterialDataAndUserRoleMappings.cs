/*
 * Maps three entity classes onto SQL Server tables in the dbo schema with EF Core's fluent
 * ModelBuilder API: material data rows, configuration calculation data rows and system user roles.
 * Each private method configures one entity in the same order: its table, then each property's
 * column name, SQL type and value generation, and finally its primary key. The audit columns of
 * all three tables take their names from the members RecDateName, ChgDateName, RecUserName and
 * ChgUserName, so a change there affects every mapping here.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity : DbContext
    {
        /// <summary>
        /// Maps ElementCalculationMaterialData, whose CLR property names differ from the column
        /// names. The columns that hold ids of other rows (STAMM_BASE_ID, STAMM_CALCULATIONDATA_ID)
        /// are mapped as plain Guid columns, and no relationship is configured for them.
        /// </summary>
        private void ElementCalculationMaterialDataMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ElementCalculationMaterialData>().ToTable("STAMM_MATERIALDATA", "dbo");
            // The key combines newsequentialid() with ValueGeneratedOnAdd, so EF Core leaves an
            // unset Guid out of the INSERT and reads back the value the database generated.
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.MaterialDataID).HasColumnName("STAMM_MATERIALDATA_ID").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.InternalElementID).HasColumnName("STAMM_BASE_ID").ValueGeneratedNever().HasColumnType("uniqueidentifier");
            // The precision of 10 with scale 0 matches the range of a 32-bit SQL int and adds no
            // extra constraint.
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.SequentialNumber).HasColumnName("LFD").ValueGeneratedNever().HasColumnType("int").HasPrecision(10, 0);
            // The CLR string has no length limit, so a value longer than 25 characters is rejected
            // by the database when it is saved.
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.ID).HasColumnName("ID").ValueGeneratedNever().HasColumnType("nvarchar(25)").HasMaxLength(25);
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.Description).HasColumnName("BENENNUNG").ValueGeneratedNever().HasColumnType("nvarchar(255)").HasMaxLength(255);
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.Remark).HasColumnName("BEMERKUNG").ValueGeneratedNever().HasColumnType("nvarchar(255)").HasMaxLength(255);
            // A float(53) column is an 8-byte double, so it holds a C# double without loss.
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.Quantity).HasColumnName("MENGE").ValueGeneratedNever().HasColumnType("float").HasPrecision(53);
            // The getutcdate() default applies only on insert when the property is unset. On later
            // updates, the column receives whatever value the entity holds, for this date and for
            // ModifyDate alike.
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            // ValueGeneratedNever means EF Core always writes the entity's value, so an unset user
            // id is stored as an empty Guid rather than left to the database.
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<ElementCalculationMaterialData>().Property(x => x.ElementCalculationDataID).HasColumnName("STAMM_CALCULATIONDATA_ID").ValueGeneratedNever().HasColumnType("uniqueidentifier");
            // HasKey takes CLR property names, not column names, so this string must be changed if
            // MaterialDataID is renamed, or building the model fails.
            modelBuilder.Entity<ElementCalculationMaterialData>().HasKey(["MaterialDataID"]);
        }

        /// <summary>
        /// The property names of KONFIG_CALCULATIONDATA repeat their column names, apart from the
        /// four audit columns, which use the shared names.
        /// </summary>
        private void KONFIG_CALCULATIONDATAMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().ToTable("KONFIG_CALCULATIONDATA", "dbo");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.KONFIG_CALCULATIONDATA_ID).HasColumnName("KONFIG_CALCULATIONDATA_ID").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.KONFIG_BASE_ID).HasColumnName("KONFIG_BASE_ID").ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.BAUSTEINID).HasColumnName("BAUSTEINID").ValueGeneratedNever().HasColumnType("nvarchar(250)").HasMaxLength(250);
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.REC_USER).HasColumnName(RecUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            // GUEVON and GUEBIS are both nullable-free datetime columns that the database never
            // fills; their values come entirely from the entity.
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.GUEVON).HasColumnName("GUEVON").ValueGeneratedNever().HasColumnType("datetime");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().Property(x => x.GUEBIS).HasColumnName("GUEBIS").ValueGeneratedNever().HasColumnType("datetime");
            modelBuilder.Entity<KONFIG_CALCULATIONDATA>().HasKey(["KONFIG_CALCULATIONDATA_ID"]);
        }

        /// <summary>
        /// Maps SystemUserRole. Its view header ids point to SYS_CUSTOMIZEKP rows only by value,
        /// with no navigation or foreign key configured here.
        /// </summary>
        private void SystemUserRoleMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<SystemUserRole>().ToTable("SYS_USER_ROLE", "dbo");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.SystemUserRoleID).HasColumnName("SYS_USER_ROLE_ID").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd().HasColumnType("uniqueidentifier");
            // IsPassive is stored in an int column, so its CLR type must convert to int, either
            // directly or through a converter defined elsewhere.
            modelBuilder.Entity<SystemUserRole>().Property(x => x.IsPassive).HasColumnName("PASSIVE").ValueGeneratedNever().HasColumnType("int");
            // UserAccessRole is the only non-key column in this file marked IsRequired, so a NULL
            // value cannot be saved for it.
            modelBuilder.Entity<SystemUserRole>().Property(x => x.UserAccessRole).HasColumnName("USER_ACCESS_ROLE").IsRequired().ValueGeneratedNever().HasColumnType("int");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.SystemViewHeaderID).HasColumnName("SYS_CUSTOMIZEKP_ID").ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.SystemViewWebHeaderID).HasColumnName("SYS_CUSTOMIZEKP_WEB_ID").ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.Checksum).HasColumnName("CHECKSUM").ValueGeneratedNever().HasColumnType("nvarchar(32)").HasMaxLength(32);
            modelBuilder.Entity<SystemUserRole>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd().HasColumnType("datetime");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            modelBuilder.Entity<SystemUserRole>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever().HasColumnType("uniqueidentifier");
            // The key string must match the CLR property SystemUserRoleID, not the
            // SYS_USER_ROLE_ID column.
            modelBuilder.Entity<SystemUserRole>().HasKey(["SystemUserRoleID"]);
        }
    }
}
