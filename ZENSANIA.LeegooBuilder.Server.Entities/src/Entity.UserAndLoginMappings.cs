/*
 * Maps two entity classes onto dbo tables for an Entity Framework Core context: one table of user
 * accounts and one of per-user login records. Each mapping method sets, property by property, the
 * column name, SQL type, maximum length and how the value is generated, then declares the primary
 * key. Both tables take their audit column names from the same context members, and both let SQL
 * Server fill in the key and the timestamps when a row is inserted.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;using Microsoft.EntityFrameworkCore;using System;using System.CodeDom.Compiler;using System.Collections;using System.Collections.Generic;using System.ComponentModel.DataAnnotations.Schema;using System.ComponentModel.DataAnnotations;using System.Data;using System.Diagnostics;using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.Entities {

  public partial class Entity: DbContext {

    /// <summary>
    /// Configures LBUser against SYS_BENUTZER. Only the key and the two timestamps are filled in by
    /// the database. Every other column is written exactly as the application sets it, because it
    /// is marked ValueGeneratedNever.
    /// </summary>
    void LBUserMapping(ModelBuilder modelBuilder) {
      modelBuilder.Entity<LBUser>().ToTable("SYS_BENUTZER", "dbo");
      // The newsequentialid() default creates the key on insert. ValueGeneratedOnAdd makes EF read
      // the generated value back into UserID after SaveChanges, so callers need not assign it.
      modelBuilder.Entity<LBUser>().Property(x => x.UserID).HasColumnName("SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
      // Flag-like columns such as PASSIVE, AUTO_LOGIN, UEBERSETZER and DEFAULTUSER are stored as
      // int with precision 10 and scale 0, not as bit.
      modelBuilder.Entity<LBUser>().Property(x => x.IsPassive).HasColumnName("PASSIVE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LBUser>().Property(x => x.PersonID).HasColumnName("STAMM_KONTAKT_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      // HasMaxLength mirrors the nvarchar length, so EF's parameter sizing matches the column.
      // Changing one of the two without the other lets EF and the schema disagree.
      modelBuilder.Entity<LBUser>().Property(x => x.LoginName).HasColumnName("USERNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
      modelBuilder.Entity<LBUser>().Property(x => x.IsAutoLoginAllowed).HasColumnName("AUTO_LOGIN").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LBUser>().Property(x => x.PasswordExpiryDate).HasColumnName("KENN_DATE").HasColumnType("datetime").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.Language).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
      modelBuilder.Entity<LBUser>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar(32)").ValueGeneratedNever().HasMaxLength(32);
      modelBuilder.Entity<LBUser>().Property(x => x.MasterStructureID).HasColumnName("STAMM_BAUKASTENKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.InternalProposalID).HasColumnName("KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.SystemViewHeaderID).HasColumnName("SYS_CUSTOMIZEKP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.IsTranslator).HasColumnName("UEBERSETZER").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LBUser>().Property(x => x.SelectedProfileID).HasColumnName("SYS_PROFILE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.IsDefaultUser).HasColumnName("DEFAULTUSER").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LBUser>().Property(x => x.Department).HasColumnName("DEPARTMENT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      // FILEDATA and, further down, KENNWORT are varbinary(max), so UserData and Password hold raw
      // bytes with no length limit.
      modelBuilder.Entity<LBUser>().Property(x => x.UserData).HasColumnName("FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.LegacyUserID).HasColumnName("USERID").HasColumnType("nvarchar(11)").ValueGeneratedNever().HasMaxLength(11);
      // Both timestamps get getutcdate() only when the row is inserted. On update this mapping
      // does not refresh ModifyDate, so any code that changes a row must set it itself if it
      // should move.
      modelBuilder.Entity<LBUser>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      modelBuilder.Entity<LBUser>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      // Creator and modifier IDs are never generated and stay whatever the caller puts in them.
      modelBuilder.Entity<LBUser>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.Password).HasColumnName("KENNWORT").HasColumnType("varbinary(max)").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.WindowsLogin).HasColumnName("WINDOWSLOGIN").HasColumnType("nvarchar(256)").ValueGeneratedNever().HasMaxLength(256);
      modelBuilder.Entity<LBUser>().Property(x => x.LastLogin).HasColumnName("LASTLOGIN").HasColumnType("datetime").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.AccountDomainSID).HasColumnName("ACCOUNTDOMAINSID").HasColumnType("nvarchar(184)").ValueGeneratedNever().HasMaxLength(184);
      modelBuilder.Entity<LBUser>().Property(x => x.SystemViewWebHeaderID).HasColumnName("SYS_CUSTOMIZEKP_WEB_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.MailAccount).HasColumnName("MAILACCOUNT").HasColumnType("nvarchar(max)").ValueGeneratedNever();
      modelBuilder.Entity<LBUser>().Property(x => x.Traveling).HasColumnName("TRAVELING").HasColumnType("nvarchar(200)").ValueGeneratedNever().HasMaxLength(200);
      // The Role property is stored in the VIEWONLY int column. Renaming either side must keep
      // this pairing.
      modelBuilder.Entity<LBUser>().Property(x => x.Role).HasColumnName("VIEWONLY").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
      modelBuilder.Entity<LBUser>().Property(x => x.LoginChecksum).HasColumnName("LOGIN_CHECKSUM").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
      modelBuilder.Entity<LBUser>().Property(x => x.ExternalCredentials).HasColumnName("EXTERNAL_CREDENTIALS").HasColumnType("nvarchar(max)").ValueGeneratedNever();

      // nameof ties the key to the UserID property at compile time, so renaming the property
      // cannot silently leave the key pointing at a missing name.
      modelBuilder.Entity<LBUser>().HasKey(nameof(Common.DataTransferObjects.Entity.LBUser.UserID));
    }


    /// <summary>
    /// Configures LBUserLogin against SYS_BENUTZER_LOGIN. It uses the same key-generation and
    /// audit-column pattern as the user mapping.
    /// </summary>
    void LBUserLoginMapping(ModelBuilder modelBuilder) {
      modelBuilder.Entity<LBUserLogin>().ToTable("SYS_BENUTZER_LOGIN", "dbo");
      modelBuilder.Entity<LBUserLogin>().Property(x => x.LBUserLoginID).HasColumnName("SYS_BENUTZER_LOGIN_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
      // Stores the owning user's ID under the same column name as the user table's key. This
      // method declares no relationship or foreign key for it.
      modelBuilder.Entity<LBUserLogin>().Property(x => x.LBUserID).HasColumnName("SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUserLogin>().Property(x => x.LoginDate).HasColumnName("LOGIN_DATE").HasColumnType("datetime").ValueGeneratedNever();
      // This table's checksum allows 100 characters, while the user table's CHECKSUM allows only
      // 32.
      modelBuilder.Entity<LBUserLogin>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
      modelBuilder.Entity<LBUserLogin>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      modelBuilder.Entity<LBUserLogin>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
      modelBuilder.Entity<LBUserLogin>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      modelBuilder.Entity<LBUserLogin>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
      // Type is stored as a plain int with precision 10 and scale 0, and its values are written as
      // the caller sets them.
      modelBuilder.Entity<LBUserLogin>().Property(x => x.Type).HasColumnName("TYPE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);

      // As with the user table, nameof keeps the key bound to the LBUserLoginID property name.
      modelBuilder.Entity<LBUserLogin>().HasKey(nameof(Common.DataTransferObjects.Entity.LBUserLogin.LBUserLoginID));
    }
  }
}
