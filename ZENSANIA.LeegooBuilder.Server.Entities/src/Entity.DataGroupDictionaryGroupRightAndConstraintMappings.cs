/*
 * Configures the Entity Framework Core model for three tables in the dbo schema. Each private
 * method takes the ModelBuilder, maps one entity class to its table, then sets the column name,
 * SQL type, maximum length and value-generation mode of each property, and ends by declaring the
 * primary key. Only the first method also adds a unique index. The methods share the audit
 * column-name members RecDateName, ChgDateName, RecUserName and ChgUserName, so both audited
 * tables use the same audit column names. The settings take effect only if these methods run while
 * the model is being built.
 */
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.Entities {
	using System;
	using System.ComponentModel.DataAnnotations.Schema;
	using Microsoft.EntityFrameworkCore;
	using System.Linq.Expressions;

	#region Type mappings

	/// <summary>
	/// No further description for this entity available.
	/// </summary>
	public partial class Entity : DbContext {
		/// <summary>
		/// Maps SYS_DATAGROUPDICTIONARY, which holds one text (OBJTEXT) per data group and SPRACHE
		/// value, together with audit dates and users.
		/// </summary>
		private void SYS_DATAGROUPDICTIONARYMapping(ModelBuilder modelBuilder) {
			// Edm.Type = SYS_DATAGROUPDICTIONARY
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().ToTable("SYS_DATAGROUPDICTIONARY", "dbo");
			
			// Through ValueGeneratedOnAdd with a SQL default, a row whose ID is still Guid.Empty
			// is inserted without that column. EF then reads back the sequential GUID the server
			// created. A non-empty ID set by the caller is inserted as given.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.SYS_DATAGROUPDICTIONARY_ID).HasColumnName("SYS_DATAGROUPDICTIONARY_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			
			// SYS_DATAGROUP_ID and SPRACHE together form the unique index declared after the key.
			// A second row for the same data group with the same SPRACHE value is rejected by the
			// database on save.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.SYS_DATAGROUP_ID).HasColumnName("SYS_DATAGROUP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			// HasMaxLength(15) matches the nvarchar(15) column, so EF and the schema agree on the
			// 15-character limit.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.SPRACHE).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.OBJTEXT).HasColumnName("OBJTEXT").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			
			// On insert, a REC_DATE left at its default value is omitted, and the server fills it
			// with getutcdate(), which is UTC rather than local time.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.REC_DATE).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			
			// CHG_DATE has the same insert-only default as REC_DATE. No database default applies
			// on update, so a changed CHG_DATE is saved only when the code assigns it.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.CHG_DATE).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			
			// The audit user columns have no default, so they keep whatever Guid the object holds
			// when it is saved.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.REC_USER).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().Property(x => x.CHG_USER).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// Primary Key
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().HasKey(x => new { x.SYS_DATAGROUPDICTIONARY_ID});
			// Index
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY>().HasIndex(x => new { x.SYS_DATAGROUP_ID, x.SPRACHE }).IsUnique().HasDatabaseName("IX_SYS_DATAGROUPDICTIONARY_SYS_DATAGROUP_ID_SPRACHE");
		}
		
		/// <summary>
		/// Maps GroupRightItem, whose property names differ from its column names. For example,
		/// GroupRightID is stored as SYS_GROUPRIGHTS_ID and UsergroupID as SYS_USERGROUP_ID.
		/// </summary>
		private void GroupRightItemMapping(ModelBuilder modelBuilder) {
			// Edm.Type = Entity.GroupRightItem
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().ToTable("SYS_GROUPRIGHTS", "dbo");
			
			// The key is generated the same way as in the dictionary table: Guid.Empty is left to
			// newsequentialid(), and any other value is kept.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.GroupRightID).HasColumnName("SYS_GROUPRIGHTS_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.UsergroupID).HasColumnName("SYS_USERGROUP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			// RESOURCE allows at most 30 characters and ACTION at most 50. A longer value surfaces
			// as a database error when saving.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.Resource).HasColumnName("RESOURCE").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.Action).HasColumnName("ACTION").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			
			// CHECKSUM is stored as text of at most 32 characters.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar(32)").ValueGeneratedNever().HasMaxLength(32);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			// Unlike the dictionary table, both audit dates here are ValueGeneratedNever with no
			// SQL default. The values on the object are written as they are on both insert and
			// update.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedNever();
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			// ModifyDate maps to the shared change-date column name, so it lines up with CHG_DATE
			// in the dictionary table.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedNever();
			// Primary Key
			modelBuilder.Entity<Common.DataTransferObjects.Entity.GroupRightItem>().HasKey(x => new { x.GroupRightID});
		}
	}
	
	/// <summary>
	/// No further description for this entity available.
	/// </summary>
	public partial class Entity : DbContext {
		/// <summary>
		/// Maps SYS_LEEGOOCONSTRAINT, which records a relation between a foreign and a primary
		/// table and field, stored both by ID and by name, along with class-property names and
		/// attribute text. It has no audit columns.
		/// </summary>
		private void SYS_LEEGOOCONSTRAINTMapping(ModelBuilder modelBuilder) {
			// Edm.Type = SYS_LEEGOOCONSTRAINT
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().ToTable("SYS_LEEGOOCONSTRAINT", "dbo");
			
			// This is the only generated value in the table: newsequentialid() fills it on insert
			// when it is Guid.Empty.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.SYS_LEEGOOCONSTRAINT_ID).HasColumnName("SYS_LEEGOOCONSTRAINT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.FOREIGN_TABLE_ID).HasColumnName("FOREIGN_TABLE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			// The table and field name columns are each limited to 50 characters.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.FOREIGN_TABLENAME).HasColumnName("FOREIGN_TABLENAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.FOREIGN_FIELD_ID).HasColumnName("FOREIGN_FIELD_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.FOREIGN_FIELDNAME).HasColumnName("FOREIGN_FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.PRIMARY_TABLE_ID).HasColumnName("PRIMARY_TABLE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.PRIMARY_TABLENAME).HasColumnName("PRIMARY_TABLENAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.PRIMARY_FIELD_ID).HasColumnName("PRIMARY_FIELD_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.PRIMARY_FIELDNAME).HasColumnName("PRIMARY_FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			
			// FOREIGN_CONSTRAINTNAME and the two class-property columns allow up to 150
			// characters.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.FOREIGN_CONSTRAINTNAME).HasColumnName("FOREIGN_CONSTRAINTNAME").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.CHILD_CLASS_PROPERTY).HasColumnName("CHILD_CLASS_PROPERTY").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.PARENT_CLASS_PROPERTY).HasColumnName("PARENT_CLASS_PROPERTY").HasColumnType("nvarchar(150)").ValueGeneratedNever().HasMaxLength(150);
			
			// The attribute columns are nvarchar(max) and have no HasMaxLength, so EF sets no
			// length limit on them.
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.CHILD_CLASS_ATTRIBUTES).HasColumnName("CHILD_CLASS_ATTRIBUTES").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().Property(x => x.PARENT_CLASS_ATTRIBUTES).HasColumnName("PARENT_CLASS_ATTRIBUTES").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			// Primary Key
			modelBuilder.Entity<Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT>().HasKey(x => new { x.SYS_LEEGOOCONSTRAINT_ID});
		}
	}

	#endregion

}
#pragma warning restore 1591
