/*
 * Maps three entity types from the shared data-transfer-object namespace to SQL Server tables in
 * the dbo schema, as part of the partial DbContext class. Each of the three methods receives the
 * same ModelBuilder and sets up one entity: its table, its columns with their types, lengths and
 * generation rules, and its key. The same four audit columns recur in every table, and their names
 * come from members of the partial class, so all tables share one naming. The order of calls
 * inside a method does not matter, because each call only adds to the model built before the
 * context is first used.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.EntityFrameworkCore.Metadata;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class Entity : Microsoft.EntityFrameworkCore.DbContext
    {
        /// <summary>
        /// Configures the units table, in which each row links a pair of unit numbers with a
        /// conversion factor and a display format.
        /// </summary>
        void UnitsItemMapping(ModelBuilder modelBuilder)
        {
            // Every later call in this method fetches the same entity builder again, so these
            // calls add up on one entity's configuration rather than replacing one another.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .ToTable(@"SYS_UNITS", @"dbo");
            // With a database default plus ValueGeneratedOnAdd, EF omits the key from the insert
            // when the Guid holds its CLR default and reads the server-made sequential value back.
            // A key that is already set is sent as it is, and the default is then not used.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<System.Guid>(x => x.UnitsItemID)
                .HasColumnName(@"SYS_UNITS_ID")
                .HasColumnType("uniqueidentifier")
                .IsRequired()
                .HasDefaultValueSql("newsequentialid()")
                .ValueGeneratedOnAdd();
            // ValueGeneratedNever means EF always writes whatever the entity holds, including
            // null, so the database never fills these unit columns itself.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<int?>(x => x.SysUnit)
                .HasColumnName(@"SYSEINH")
                .HasColumnType("int")
                .ValueGeneratedNever()
                .HasPrecision(10, 0);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<int?>(x => x.SysUnit2)
                .HasColumnName(@"SYSEINH2")
                .HasColumnType("int")
                .ValueGeneratedNever()
                .HasPrecision(10, 0);
            // Precision 53 marks the full double-width SQL float, so a C# double round-trips
            // without narrowing.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<double?>(x => x.Factor)
                .HasColumnName(@"FAKTOR")
                .HasColumnType("float")
                .ValueGeneratedNever()
                .HasPrecision(53);
            // The length of 20 is a model limit. EF does not check it before saving, so a longer
            // string fails at the database.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<string>(x => x.Format)
                .HasColumnName(@"FORMAT")
                .HasColumnType("nvarchar(20)")
                .ValueGeneratedNever()
                .HasMaxLength(20);
            // The creation timestamp is filled by the server in UTC only when the insert leaves it
            // null. A value set in code is written as given.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<System.DateTime?>(x => x.CreateDate)
                .HasColumnName(RecDateName)
                .HasColumnType("datetime")
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd();
            // These rules are the same as for the creation date, so the server fills this column
            // only on insert. An update writes whatever value the entity carries, and this mapping
            // does not refresh it.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<System.DateTime?>(x => x.ModifyDate)
                .HasColumnName(ChgDateName)
                .HasColumnType("datetime")
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd();
            // The creator and modifier columns get no database default, so they stay null unless
            // the calling code sets them.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<System.Guid?>(x => x.CreatorID)
                .HasColumnName(RecUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .Property<System.Guid?>(x => x.ModifierID)
                .HasColumnName(ChgUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            // The key is named through nameof, so renaming the property keeps the mapping in step
            // at compile time.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>().HasKey(new[] {
                    nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem.UnitsItemID)});
            // The unique index spans the two unit columns together. For example, rows (1, 2) and
            // (1, 2) cannot coexist, while (1, 2) and (2, 1) can, so each ordered pair has at most
            // one factor row.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem>()
                .HasIndex(new[] {
                    nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem.SysUnit),
                    nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem.SysUnit2)})
                .HasDatabaseName(@"UIX_SYS_UNITS_SYSEINH_SYSEINH2")
                .IsUnique();
        }

        /// <summary>
        /// Configures the user-group table: a new Guid key, a name, a checksum, an older string
        /// group identifier, a type number and the shared audit columns.
        /// </summary>
        void LBUsergroupMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .ToTable(@"SYS_USERGROUP", @"dbo");
            // This key follows the same server-side sequential Guid rule as the units key above.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<System.Guid>(x => x.GroupID)
                .HasColumnName(@"SYS_USERGROUP_ID")
                .HasColumnType("uniqueidentifier")
                .IsRequired()
                .HasDefaultValueSql("newsequentialid()")
                .ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<string>(x => x.Name)
                .HasColumnName(@"GROUPNAME")
                .HasColumnType("nvarchar(50)")
                .ValueGeneratedNever()
                .HasMaxLength(50);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<string>(x => x.Checksum)
                .HasColumnName(@"CHECKSUM")
                .HasColumnType("nvarchar(32)")
                .ValueGeneratedNever()
                .HasMaxLength(32);
            // The older identifier is a separate string column capped at 11 characters. It is
            // neither a key nor indexed here, so duplicates are not blocked by this model.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<string>(x => x.LegacyGroupID)
                .HasColumnName(@"GROUPID")
                .HasColumnType("nvarchar(11)")
                .ValueGeneratedNever()
                .HasMaxLength(11);
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<System.DateTime?>(x => x.CreateDate)
                .HasColumnName(RecDateName)
                .HasColumnType("datetime")
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<System.DateTime?>(x => x.ModifyDate)
                .HasColumnName(ChgDateName)
                .HasColumnType("datetime")
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<System.Guid?>(x => x.CreatorID)
                .HasColumnName(RecUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<System.Guid?>(x => x.ModifierID)
                .HasColumnName(ChgUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            // The group type is an unconstrained nullable integer. Its allowed values are not
            // enforced by this mapping.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>()
                .Property<int?>(x => x.GroupType)
                .HasColumnName(@"GROUPTYPE")
                .HasColumnType("int")
                .ValueGeneratedNever()
                .HasPrecision(10, 0);
            // Only GroupID forms the key, and no unique index is declared on the group name, so
            // two groups can share a name as far as this model is concerned.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup>().HasKey(new[] {
                    nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup.GroupID)});
        }

        /// <summary>
        /// Configures the per-user settings table, where each row stores one text value for a user
        /// under a parameter name and an optional context.
        /// </summary>
        void UserSettingItemMapping(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .ToTable(@"SYS_USERSETTINGS", @"dbo");
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<System.Guid>(x => x.UserSettingID)
                .HasColumnName(@"SYS_USERSETTINGS_ID")
                .HasColumnType("uniqueidentifier")
                .IsRequired()
                .HasDefaultValueSql("newsequentialid()")
                .ValueGeneratedOnAdd();
            // The user reference is required and never generated, so code that adds a setting must
            // assign the user Guid itself before saving.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<System.Guid>(x => x.UserID)
                .HasColumnName(@"SYS_BENUTZER_ID")
                .HasColumnType("uniqueidentifier")
                .IsRequired()
                .ValueGeneratedNever();
            // The parameter name allows up to 1000 characters. No index on the user, parameter and
            // context columns is declared here, so the model does not prevent duplicate settings
            // for one user.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<string>(x => x.UserSettingParameter)
                .HasColumnName(@"PARAMETER")
                .HasColumnType("nvarchar(1000)")
                .ValueGeneratedNever()
                .HasMaxLength(1000);
            // Without HasMaxLength, the value column stays nvarchar(max), so settings of any
            // length are stored unchanged.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<string>(x => x.UserSettingValue)
                .HasColumnName(@"VALUE")
                .HasColumnType("nvarchar(max)")
                .ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<System.DateTime?>(x => x.CreateDate)
                .HasColumnName(RecDateName)
                .HasColumnType("datetime")
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<System.DateTime?>(x => x.ModifyDate)
                .HasColumnName(ChgDateName)
                .HasColumnType("datetime")
                .HasDefaultValueSql("getutcdate()")
                .ValueGeneratedOnAdd();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<System.Guid?>(x => x.CreatorID)
                .HasColumnName(RecUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<System.Guid?>(x => x.ModifierID)
                .HasColumnName(ChgUserName)
                .HasColumnType("uniqueidentifier")
                .ValueGeneratedNever();
            // The context column is capped at 100 characters and may be null, which lets the same
            // parameter hold values under different contexts.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>()
                .Property<string>(x => x.Context)
                .HasColumnName(@"KONTEXT")
                .HasColumnType("nvarchar(100)")
                .ValueGeneratedNever()
                .HasMaxLength(100);
            // The table key is the generated setting Guid alone, not the user and parameter
            // columns, so lookups by user and parameter go through ordinary queries rather than
            // key access.
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem>().HasKey(new[] {
                    nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem.UserSettingID)});
        }
    }
}
