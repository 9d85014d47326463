#region ReSharper warnings
// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable UnusedMember.Global
// ReSharper disable PartialMethodWithSinglePart
#endregion

using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Microsoft.Data.SqlClient;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	#region Entity Data Context

	public partial class Entity : DbContext
    {
		#region Mapping

		/// <summary>
		/// Configures the EF Core model for four tables in the dbo schema: links between user
		/// groups and roles, per-user access entries for proposals and for projects, and metrics.
		/// Each method takes the caller's ModelBuilder and, for its entity, names the table, maps
		/// each property to a column with its store type and value-generation rule, then declares
		/// the primary key by property name. The first three follow one pattern: a GUID key filled
		/// by a database default on insert, a 32-character checksum, and four audit columns named
		/// by the shared RecDateName, ChgDateName, RecUserName and ChgUserName members. Metric
		/// differs in that the caller supplies every value, its key included.
		/// </summary>
		private void SystemUserRoleGroupMapping(ModelBuilder modelBuilder)
	    {
	        modelBuilder.Entity<SystemUserRoleGroup>().ToTable("SYS_USER_ROLEGRP", "dbo");

				// ValueGeneratedOnAdd together with the newsequentialid() default makes the key
				// store-generated: EF leaves it out of the INSERT and reads the database's value
				// back into the entity.
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.SystemUserRoleGroupID).HasColumnName("SYS_USER_ROLEGRP_ID").HasColumnType("uniqueidentifier").IsRequired().HasDefaultValueSql("newsequentialid()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.GroupID).HasColumnName("SYS_USERGROUP_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever() ;
				// Because of ValueGeneratedNever, EF always writes this column itself. The SQL
				// default therefore only applies to rows inserted without EF.
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.SystemUserRoleID).HasColumnName("SYS_USER_ROLE_ID").HasColumnType("uniqueidentifier").HasDefaultValueSql("newsequentialid()").ValueGeneratedNever() ;
				// The database rejects values longer than 32 characters when changes are saved.
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar(32)").ValueGeneratedNever().HasMaxLength(32) ;
				// getutcdate() fills the column only on insert. ValueGeneratedOnAdd does not cover
				// updates, so ModifyDate is not refreshed by the database when an existing row
				// changes; whatever value the entity holds is written.
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever() ;
				modelBuilder.Entity<SystemUserRoleGroup>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever() ;

				// The key is named by string, so renaming the property breaks this only when the
				// model is built, not at compile time.
				modelBuilder.Entity<SystemUserRoleGroup>().HasKey("SystemUserRoleGroupID") ;
			}
		/// <summary>
		/// Maps one user's access entry on a proposal. The same column layout is used for projects.
		/// </summary>
		private void ProposalUserAccessMapping(ModelBuilder modelBuilder)
	    {
	        modelBuilder.Entity<ProposalUserAccess>().ToTable("KONFIG_BELEG_USERACCESS", "dbo");

				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.ProposalUserAccessID).HasColumnName("KONFIG_BELEG_USERACCESS_ID").HasColumnType("uniqueidentifier").IsRequired().HasDefaultValueSql("newsequentialid()").ValueGeneratedOnAdd() ;
				// No store type is set here, so the column type follows EF's convention for the
				// property's CLR type, unlike the project mapping's explicit uniqueidentifier.
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.InternalProposalID).HasColumnName("KONFIG_BELEG_ID").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.UserID).HasColumnName("SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever() ;
				// The access role is stored as an int column and must always be set.
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.UserAccessRole).HasColumnName("USER_ACCESS_ROLE").HasColumnType("int").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar(32)").ValueGeneratedNever().HasMaxLength(32) ;
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever() ;
				modelBuilder.Entity<ProposalUserAccess>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever() ;

				modelBuilder.Entity<ProposalUserAccess>().HasKey("ProposalUserAccessID") ;
			}
		/// <summary>
		/// Mirrors the proposal access mapping for project access entries, with the project id
		/// explicitly typed as uniqueidentifier.
		/// </summary>
		private void ProjectUserAccessMapping(ModelBuilder modelBuilder)
	    {
	        modelBuilder.Entity<ProjectUserAccess>().ToTable("KONFIG_PROJEKT_USERACCESS", "dbo");

				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.ProjectUserAccessID).HasColumnName("KONFIG_PROJEKT_USERACCESS_ID").HasColumnType("uniqueidentifier").IsRequired().HasDefaultValueSql("newsequentialid()").ValueGeneratedOnAdd() ;
				// Set by the caller. EF never generates it, so an unset GUID would be written as
				// all zeros.
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.InternalProjectID).HasColumnName("KONFIG_PROJEKT_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.UserID).HasColumnName("SYS_BENUTZER_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever() ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.UserAccessRole).HasColumnName("USER_ACCESS_ROLE").HasColumnType("int").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.Checksum).HasColumnName("CHECKSUM").HasColumnType("nvarchar(32)").ValueGeneratedNever().HasMaxLength(32) ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").HasDefaultValueSql("getutcdate()").ValueGeneratedOnAdd() ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever() ;
				modelBuilder.Entity<ProjectUserAccess>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever() ;

				modelBuilder.Entity<ProjectUserAccess>().HasKey("ProjectUserAccessID") ;
			}
		/// <summary>
		/// Maps a metric row holding duration statistics. No HasColumnType calls are made, so store
		/// types come from the CLR property types and the given max lengths.
		/// </summary>
		private void MetricMapping(ModelBuilder modelBuilder)
	    {
	        modelBuilder.Entity<Metric>().ToTable("SYS_METRIC", "dbo");

				// The key is ValueGeneratedNever, so EF sends the caller's value on every insert
				// and the newsequentialid() default is never used through EF. A metric added
				// without an id is stored with an empty GUID, and a second such row would collide
				// on the key.
				modelBuilder.Entity<Metric>().Property(x => x.MetricId).HasColumnName("SYS_METRIC_ID").IsRequired().HasDefaultValueSql("newsequentialid()").ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.Context).HasColumnName("CONTEXT").IsRequired().ValueGeneratedNever() ;
				// ShortName is limited to 40 characters, Description to 255 and the host name to
				// 60.
				modelBuilder.Entity<Metric>().Property(x => x.ShortName).HasColumnName("SHORTNAME").IsRequired().ValueGeneratedNever().HasMaxLength(40) ;
				modelBuilder.Entity<Metric>().Property(x => x.Description).HasColumnName("DESCRIPTION").ValueGeneratedNever().HasMaxLength(255) ;
				modelBuilder.Entity<Metric>().Property(x => x.TotalDuration).HasColumnName("TOTALDURATION").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.TotalValues).HasColumnName("TOTALVALUES").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.DurationMin).HasColumnName("DURATIONMIN").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.DurationMax).HasColumnName("DURATIONMAX").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.LastDuration).HasColumnName("LASTDURATION").IsRequired().ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.RelatedHostName).HasColumnName("HOSTNAME").ValueGeneratedNever().HasMaxLength(60) ;
				modelBuilder.Entity<Metric>().Property(x => x.RelatedUserID).HasColumnName("USERID").ValueGeneratedNever() ;
				// Unlike the other three entities, the audit dates here are also
				// ValueGeneratedNever. The caller must set them, because EF always writes the
				// entity's value and the getutcdate() default is not applied.
				modelBuilder.Entity<Metric>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasDefaultValueSql("getutcdate()").ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.CreatorID).HasColumnName(RecUserName).ValueGeneratedNever() ;
				modelBuilder.Entity<Metric>().Property(x => x.ModifierID).HasColumnName(ChgUserName).ValueGeneratedNever() ;

				// The key is declared by property name, which must match MetricId exactly,
				// including its casing.
				modelBuilder.Entity<Metric>().HasKey("MetricId") ;
			}
		#endregion

	}

	#endregion
}
