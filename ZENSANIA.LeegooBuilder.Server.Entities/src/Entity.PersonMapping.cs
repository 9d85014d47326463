/*
 * Maps the PersonItem transfer object onto the dbo.STAMM_KONTAKT table through the Entity
 * Framework Core fluent API, as one part of this context's model configuration. PersonItemMapping
 * has to run while the model is being built, with the ModelBuilder that the context passes in.
 * Each modelBuilder.Entity<PersonItem>() call returns the builder for the same entity type, so the
 * separate statements add up to one mapping. The method sets the column names, SQL Server types
 * and lengths, and lets the database fill the key and both audit dates on insert. It finishes by
 * declaring the primary key and a unique index on ExternalID.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public partial class Entity : DbContext
	{
		/// <summary>
		/// There are no comments for PersonItems in the schema.
		/// </summary>
		private void PersonItemMapping(ModelBuilder modelBuilder)
		{
			// Every later statement configures this same entity, so any rename of the table or
			// schema only needs to happen here.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().ToTable("STAMM_KONTAKT", "dbo");
			// With ValueGeneratedOnAdd and a default SQL, a key left at Guid.Empty is left out of
			// the INSERT. SQL Server then fills it from newsequentialid(), and EF reads the new
			// value back into the entity after SaveChanges. A non-empty Guid that was set
			// beforehand is sent as it is.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.InternalPersonID).HasColumnName("STAMM_KONTAKT_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").IsRequired().ValueGeneratedOnAdd();
			// This stays a plain uniqueidentifier column, because the method configures no
			// relationship or foreign key for it. ValueGeneratedNever means EF writes whatever the
			// entity holds, even Guid.Empty.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.InternalCompanyID).HasColumnName("STAMM_FIRMA_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// EF Core does not check HasMaxLength when saving. A PersonID longer than 20
			// characters reaches SQL Server and fails the save there with a truncation error. The
			// same applies to every other length limit in this method.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.PersonID).HasColumnName("PERSONID").HasColumnType("nvarchar(20)").HasMaxLength(20).ValueGeneratedNever();
			// IsActive is stored in an int column named STATUS rather than a bit column, so the
			// property must convert to int for reads and writes to succeed.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.IsActive).HasColumnName("STATUS").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Type).HasColumnName("TYPE").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Gender).HasColumnName("GESCHLECHT").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			// Name, FirstName and Department share the nvarchar(80) limit, while ShortName in
			// NAMESC allows only 12 characters.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Name).HasColumnName("NAME").HasColumnType("nvarchar(80)").HasMaxLength(80).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.ShortName).HasColumnName("NAMESC").HasColumnType("nvarchar(12)").HasMaxLength(12).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.FirstName).HasColumnName("VORNAME").HasColumnType("nvarchar(80)").HasMaxLength(80).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Title).HasColumnName("TITEL").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Department).HasColumnName("ABT").HasColumnType("nvarchar(80)").HasMaxLength(80).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Position).HasColumnName("STELLUNG").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Telephone).HasColumnName("TEL").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.MobileNumber).HasColumnName("TELMOBIL").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Fax).HasColumnName("FAX").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Email).HasColumnName("EMAIL").HasColumnType("nvarchar(100)").HasMaxLength(100).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.HomeTelephone).HasColumnName("TELPRIV").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			// Note has the widest bounded column here, at 2000 characters. Only PositionString and
			// PositionStringU, which are nvarchar(max), accept longer text.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Note).HasColumnName("NOTIZ").HasColumnType("nvarchar(2000)").HasMaxLength(2000).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.Assistant).HasColumnName("ASSISTENT").HasColumnType("nvarchar(40)").HasMaxLength(40).ValueGeneratedNever();
			// UserField1 through UserField10 follow one pattern: F1 to F10, each nvarchar(50) and
			// written exactly as set. A new field in this series should copy the same shape.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField1).HasColumnName("F1").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField2).HasColumnName("F2").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField3).HasColumnName("F3").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField4).HasColumnName("F4").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField5).HasColumnName("F5").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField6).HasColumnName("F6").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField7).HasColumnName("F7").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField8).HasColumnName("F8").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField9).HasColumnName("F9").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.UserField10).HasColumnName("F10").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.BusinessField).HasColumnName("BUSIFIELD").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			// Each property ending in U mirrors a base property with the same SQL type and length.
			// For example, EmailU is nvarchar(100) like Email, and PositionU is int like Position.
			// A type change to one of a pair should probably be made to both.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.EmailU).HasColumnName("EMAIL_U").HasColumnType("nvarchar(100)").HasMaxLength(100).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.HomeTelephoneU).HasColumnName("TELPRIV_U").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.FaxU).HasColumnName("FAX_U").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.MobileNumberU).HasColumnName("TELMOBIL_U").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.TelephoneU).HasColumnName("TEL_U").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.PositionU).HasColumnName("STELLUNG_U").HasColumnType("int").HasPrecision(10, 0).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.DepartmentU).HasColumnName("ABT_U").HasColumnType("nvarchar(80)").HasMaxLength(80).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.TitleU).HasColumnName("TITEL_U").HasColumnType("nvarchar(60)").HasMaxLength(60).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.FirstNameU).HasColumnName("VORNAME_U").HasColumnType("nvarchar(80)").HasMaxLength(80).ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.NameU).HasColumnName("NAME_U").HasColumnType("nvarchar(80)").HasMaxLength(80).ValueGeneratedNever();
			// ExternalID is the column that backs the unique index declared at the end of this
			// method.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.ExternalID).HasColumnName("EXTERNALID").HasColumnType("nvarchar(50)").HasMaxLength(50).ValueGeneratedNever();
			// The column name comes from a member of this context rather than a literal. When
			// CreateDate is left at default(DateTime), EF leaves it out of the INSERT and SQL
			// Server stores the UTC time from getutcdate(). A value set by the caller is stored as
			// given, so a local time stays local.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
			// ValueGeneratedOnAdd only covers inserts. On an update EF writes the ModifyDate held
			// in the entity, so the column keeps its insert time unless the caller changes the
			// property before saving.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd();
			// CreatorID and ModifierID are never produced by the database. The user ids have to be
			// set on the entity before SaveChanges, or the column gets whatever value the property
			// holds.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The column name here matches the property name. Because nvarchar(max) is given
			// without a max length, no length limit applies.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.PositionString).HasColumnName("PositionString").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().Property(x => x.PositionStringU).HasColumnName("PositionStringU").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			// The key is declared as an anonymous type with a single member, which makes it a
			// single-column key on STAMM_KONTAKT_ID. EF tracks PersonItem instances by this value,
			// so two tracked instances with the same InternalPersonID cannot be attached to one
			// context at the same time.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().HasKey(x => new { x.InternalPersonID });
			// A unique index makes the database reject a second row with the same ExternalID. The
			// save fails with a DbUpdateException, and EF does not check for duplicates before
			// sending the statement.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem>().HasIndex(x => new { x.ExternalID }).IsUnique(true);
		}
	}
}
