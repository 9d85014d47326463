using System.ComponentModel.DataAnnotations.Schema;
using System.CodeDom.Compiler;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	#region Contexts
	
	public partial class Entity : DbContext
	{
		private void ProposalCustomDefinitionsMapping(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().ToTable("KONFIG_BELEG_CUSTOMDEFINITION", "dbo");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.ProposalCustomDefinitionID).HasColumnName(@"KONFIG_BELEG_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CustomFieldName).HasColumnName(@"FIELDNAME").HasColumnType("nvarchar(50)").ValueGeneratedNever().HasMaxLength(50);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CustomFieldDescription).HasColumnName(@"TERM_ID").HasColumnType("nvarchar(500)").ValueGeneratedNever().HasMaxLength(500);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CustomPropertyName).HasColumnName(@"PROPERTYNAME").HasColumnType("nvarchar(100)").ValueGeneratedNever().HasMaxLength(100);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CustomDataType).HasColumnName(@"DATATYPE").HasColumnType("nvarchar(20)").ValueGeneratedNever().HasMaxLength(20);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CustomFieldLength).HasColumnName(@"FIELDLENGTH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.DataGroup).HasColumnName(@"DATAGRP").HasColumnType("nvarchar(30)").ValueGeneratedNever().HasMaxLength(30);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.SequentialNumber).HasColumnName(@"LFD").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().Property(x => x.CustomFieldScale).HasColumnName(@"FIELDSCALE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions>().HasKey(new[] { "ProposalCustomDefinitionID" });
		}

		private void ProposalCustomValuesMapping(ModelBuilder modelBuilder)
		{
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().ToTable("KONFIG_BELEG_CUSTOMVALUE", "dbo");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.ProposalCustomValueID).HasColumnName(@"KONFIG_BELEG_CUSTOMVALUE_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.ProposalCustomDefinitionID).HasColumnName(@"KONFIG_BELEG_CUSTOMDEFINITION_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.InternalProposalID).HasColumnName(@"KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.StringValue).HasColumnName(@"CUSTOM_VALUE").HasColumnType("nvarchar(max)").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().HasKey(new[] { "ProposalCustomValueID" });
            modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomValues>().HasIndex(new[] { "ProposalCustomDefinitionID", "InternalProposalID" }).IsUnique(true).HasDatabaseName("UIX_KONFIG_BELEG_CUSTOMVALUE_KBID_DEFID");

		}

		private void GlobalAttributeMapping(ModelBuilder modelBuilder)
		{
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().ToTable("KONFIG_DATAGLOBAL", "dbo");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.GlobalConfigurationAttributeID).HasColumnName(@"KONFIG_DATAGLOBAL_ID").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedOnAdd().HasDefaultValueSql("newsequentialid()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.ComponentID).HasColumnName(@"KONFIG_BASE_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.InternalProposalID).HasColumnName(@"KONFIG_BELEG_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.ConfiguratorAttributeID).HasColumnName(@"FO_MERKMALDEF_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.AttributeValue).HasColumnName(@"TDATA").HasColumnType("nvarchar(120)").ValueGeneratedNever().HasMaxLength(120);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.ValueSource).HasColumnName(@"SCSOURCE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.SpecialRequirement).HasColumnName(@"TEXTSOND").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.InformationText).HasColumnName(@"TEXTINFO").HasColumnType("nvarchar(255)").ValueGeneratedNever().HasMaxLength(255);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.Unit).HasColumnName(@"SYSEINH").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.RequirementStatus).HasColumnName(@"REQSTATUS").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.IsInvisible).HasColumnName(@"INVISIBLE").HasColumnType("int").ValueGeneratedNever().HasPrecision(10, 0);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.VariableDataType).HasColumnName(@"DATTYP").HasColumnType("nvarchar(1)").ValueGeneratedNever().HasMaxLength(1);
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.AttributeValueID).HasColumnName(@"FO_MERKMALVAL_ID").HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.CreateDate).HasColumnName(RecDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.ModifyDate).HasColumnName(ChgDateName).HasColumnType("datetime").ValueGeneratedOnAdd().HasDefaultValueSql("getutcdate()");
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.CreatorID).HasColumnName(RecUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().Property(x => x.ModifierID).HasColumnName(ChgUserName).HasColumnType("uniqueidentifier").ValueGeneratedNever();
			modelBuilder.Entity<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GlobalAttribute>().HasKey(new[] { "GlobalConfigurationAttributeID" });
		}
	}

	#endregion
}
