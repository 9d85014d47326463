/*
 * Maps the ProposalText entity onto the dbo.KONFIG_TEXTBELEG table through EF Core's fluent API,
 * setting each property's column name, SQL type and value-generation rule. The method only
 * configures the ModelBuilder it is given, so it has an effect only while the context's model is
 * being built. Audit columns take their names from the context members RecDateName, ChgDateName,
 * RecUserName and ChgUserName rather than from literals.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

	public partial class Entity: DbContext
	{
		/// <summary>
		/// Each statement asks the ModelBuilder for the ProposalText entity builder again. EF hands
		/// back the builder for the same entity type, so the settings add up on one entity instead
		/// of replacing each other.
		/// </summary>
		private void ProposalTextMapping(ModelBuilder modelBuilder)
		{
			// Places the entity in the dbo schema. Every column name below is resolved against
			// this table.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().ToTable("KONFIG_TEXTBELEG", "dbo");
			// The primary key has a SQL default, newsequentialid(). On insert, EF leaves the value
			// to the server when the property holds its CLR default and reads the generated GUID
			// back.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.ProposalTextID).HasColumnName("KONFIG_TEXTBELEG_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			// ValueGeneratedNever means EF never generates this value, so the caller must set it
			// before saving.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.InternalProposalID).HasColumnName("KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The column type is already fixed as int. The precision of 10, 0 matches the ten
			// decimal digits a SQL int can hold, and the same pattern repeats for every int column
			// below.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.SequentialNumber).HasColumnName("POSI").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// The max length of 15 agrees with nvarchar(15), so the model and the store type stay
			// consistent.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Language).HasColumnName("SPRACHE").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.TemplateName).HasColumnName("VORLAGENAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.TemplateSet).HasColumnName("VORLAGENSET").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			// The column holds a single character, as nvarchar(1) with a max length of 1.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.TemplateType).HasColumnName("VORLAGETYP").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.DocType).HasColumnName("DOKART").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Description).HasColumnName("BENENNUNG").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Remark).HasColumnName("BEMERKUNG").HasColumnType("nvarchar(250)").ValueGeneratedNever().HasMaxLength(250);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.IsReleased).HasColumnName("STATFRG").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Company1ID).HasColumnName("STAMM_FIRMA_ID1").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Person1ID).HasColumnName("STAMM_KONTAKT_ID1").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Company2ID).HasColumnName("STAMM_FIRMA_ID2").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Person2ID).HasColumnName("STAMM_KONTAKT_ID2").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.CanDoSubsequentialGenerationOfDocuments).HasColumnName("SUBSEQUENT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// Binary content is stored as varbinary(max), with no length limit in the model.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.Filedata).HasColumnName("FILEDATA").HasColumnType("varbinary(max)").ValueGeneratedNever();
			// The create timestamp is filled by the server with getutcdate() on insert only, so it
			// is stored in UTC.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// This is also ValueGeneratedOnAdd and not on update, so the database stamps the value
			// only when the row is inserted. Code that modifies a row must set ModifyDate itself
			// if the value should change.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			// Creator and modifier IDs are never generated, so they must be supplied by the code
			// that saves the entity.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.RecordType).HasColumnName("TYPE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.ParentID).HasColumnName("PARENT").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.IsCopyRelevant).HasColumnName("COPYRELEVANT").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			// Unlike the other int flags, this column also declares a SQL default of 0, alongside
			// the explicit ValueGeneratedNever.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.IsCompressed).HasColumnName("COMPRESSED").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0).HasDefaultValueSql("0");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.SecondLanguage).HasColumnName("SPRACHE2").HasColumnType("nvarchar(15)").ValueGeneratedNever().HasMaxLength(15);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().Property(x => x.ProfileID).HasColumnName("SYS_PROFILE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			// The key is declared after the property mappings. The order does not matter, because
			// all fluent settings land in the same model before it is finalized.
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalText>().HasKey(x => x.ProposalTextID);
		}
	}
}
