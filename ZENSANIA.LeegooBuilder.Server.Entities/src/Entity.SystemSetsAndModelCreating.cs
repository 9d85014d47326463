/*
 * Builds the Entity Framework Core model for the Entity context. This part of the context exposes
 * a DbSet for each of a long list of entity types. Its OnModelCreating override passes one
 * ModelBuilder through a fixed sequence of mapping helpers, and each helper adds its configuration
 * to that same builder, so the final model is the sum of all their calls. The DbSets give queries
 * and change tracking a typed entry point, while the helpers decide how each type maps to tables
 * and columns.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities {
	using System.CodeDom.Compiler;
	using System.ComponentModel.Design;
	using System.Linq.Expressions;
	using System.Data.Common;
	using Microsoft.EntityFrameworkCore;
	using Microsoft.EntityFrameworkCore.Metadata.Builders;
	using LeegooBuilder = global::ZENSANIA.LeegooBuilder;

	public partial class Entity : DbContext {

		/// <summary>
		/// Every set below follows the same pattern. EF Core finds public DbSet properties when a
		/// context is created, fills them through their setters and adds the element type to the
		/// model. Unless a mapping helper names a table explicitly, the property name becomes the
		/// table name by convention. The properties are virtual so that a derived context or a test
		/// double can replace a set. The element types are written fully qualified because their
		/// namespace is not imported in this file.
		/// </summary>
		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUserLogin> LBUserLogin { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroupAssignment> LBUsergroupAssignment { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CODES> SYS_CODES { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CODES_MAPPING> SYS_CODES_MAPPING { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_COMPLEMENTTABLES> SYS_COMPLEMENTTABLES { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMCLAIMS> SYS_CUSTOMCLAIMS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMIZEAVAILABLE> SYS_CUSTOMIZEAVAILABLE { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewHeader> SystemViewHeader { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemViewItem> SystemViewItem { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATION> SYS_CUSTOMLOCALISATION { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMLOCALISATIONKP> SYS_CUSTOMLOCALISATIONKP { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_CUSTOMQUERIES> SYS_CUSTOMQUERIES { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_DATABASEPERMISSION> SYS_DATABASEPERMISSION { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_DATAGROUP> SYS_DATAGROUP { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_DATAGROUPDICTIONARY> SYS_DATAGROUPDICTIONARY { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.GroupRightItem> GroupRightItem { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOCONSTRAINT> SYS_LEEGOOCONSTRAINT { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOFIELD> SYS_LEEGOOFIELD { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LEEGOOTABLE> SYS_LEEGOOTABLE { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOCALISATION> SYS_LOCALISATION { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOCALISATIONKP> SYS_LOCALISATIONKP { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOG> SYS_LOG { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.RegionProfile> RegionProfile { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_PROTOKOLLFIELDS> SYS_PROTOKOLLFIELDS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_SCRIPTSCOMPILATIONS> SYS_SCRIPTSCOMPILATIONS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_SCRIPTSKP> SYS_SCRIPTSKP { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_SCRIPTSVERSIONS> SYS_SCRIPTSVERSIONS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_SETTINGS> SYS_SETTINGS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CustomToolRight> CustomToolRight { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_TOOLS> SYS_TOOLS { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_TOOLSDICTIONARY> SYS_TOOLSDICTIONARY { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_TOOLSSCHEMA> SYS_TOOLSSCHEMA { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_TRACELOG> SYS_TRACELOG { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_TRANSLATION> SYS_TRANSLATION { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem> UnitsItem { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUsergroup> LBUsergroup { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem> UserSettingItem { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_WAEHRUNGSKURSE> SYS_WAEHRUNGSKURSE { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Template> Template { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateDescription> TemplateDescription { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint> SerialPrint { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentText> ComponentText { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText> ElementText { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument> ProposalDocument { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSet> TemplateSet { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSetEntry> TemplateSetEntry { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocument> ProjectDocument { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CombinationMatrixConstraint> CombinationMatrixConstraint { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_TEXTMERKMALDICTIONARY> FO_TEXTMERKMALDICTIONARY { get; set; }

		/// <summary>
		/// The sets from ComponentTextData to ProposalData are separate entity types from
		/// ComponentText, ProposalDocument, ProjectDocument, ElementText, SerialPrint and Template
		/// above. Each has its own mapping call in OnModelCreating, so a change to one type's
		/// layout means keeping both its set and its helper in step.
		/// </summary>
		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ComponentTextData> ComponentTextData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocumentData> ProposalDocumentData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocumentData> ProjectDocumentData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementTextData> ElementTextData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrintData> SerialPrintData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateData> TemplateData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectData> ProjectData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalData> ProposalData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.AttributeDefinitionHelpText> AttributeDefinitionHelpText { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.AttributeValueHelpText> AttributeValueHelpText { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ImageData> ImageData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CustomTable> CustomTable { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.CustomTableRight> CustomTableRight { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementCalculationMaterialData> ElementCalculationMaterialData { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.KONFIG_CALCULATIONDATA> KONFIG_CALCULATIONDATA { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemUserRole> SystemUserRole { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SystemUserRoleGroup> SystemUserRoleGroup { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalUserAccess> ProposalUserAccess { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectUserAccess> ProjectUserAccess { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Metric> Metric { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.StoredFile> StoredFile { get; set; }

		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.StoredFileData> StoredFileData { get; set; }

		/// <summary>
		/// Adding a type means adding both a set here and a helper call in OnModelCreating. A set
		/// without a helper is still mapped, but only by EF Core conventions: table name from the
		/// property name, key from a property named Id or TypeNameId.
		/// </summary>
		public virtual DbSet<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ScriptDocumentation> ScriptDocumentation { get; set; }

		/// <summary>
		/// EF Core calls this when it first builds the model for this context type and, by default,
		/// caches the result. The helper calls therefore run once per context type in a process,
		/// not once per instance. Conventions and data annotations are applied before this method
		/// runs, and the fluent calls made here override them.
		/// </summary>
		protected override void OnModelCreating(ModelBuilder modelBuilder) {
			// Runs before the helpers, so any configuration from the base class comes first and
			// later calls on the same entity take precedence over it.
			base.OnModelCreating(modelBuilder);

			// The list is not in dependency order. For example, LBUsergroupAssignmentMapping runs
			// long before LBUsergroupMapping. EF Core tolerates this because naming a type in
			// configuration adds it to the model, and relationships are resolved when the model is
			// finalized after this method returns. Where two helpers configure the same entity or
			// property, the later call overrides the earlier one.
			FO_AUSWAHLLOGATMapping(modelBuilder);
			FO_CONFIGURATORMapping(modelBuilder);
			FO_CONFIGURATOR_DATACARDMapping(modelBuilder);
			FO_CONFIGURATOR_DATACARDDICTIONARYMapping(modelBuilder);
			FO_CONFIGURATORKPMapping(modelBuilder);
			FO_FORMELMapping(modelBuilder);
			FO_GUIDEFSMapping(modelBuilder);
			FO_GUIDEFSDICTIONARYMapping(modelBuilder);
			FO_LOOKUPMapping(modelBuilder);
			FO_MERKMALDEFMapping(modelBuilder);
			FO_MERKMALDEFDICTIONARYMapping(modelBuilder);
			FO_MERKMALGRPMapping(modelBuilder);
			FO_MERKMALGRPDICTIONARYMapping(modelBuilder);
			FO_MERKMALLOGATMapping(modelBuilder);
			FO_MERKMALLOGBMMapping(modelBuilder);
			FO_MERKMALLOGBTMapping(modelBuilder);
			FO_MERKMALLOGKPMapping(modelBuilder);
			FO_MERKMALVALMapping(modelBuilder);
			FO_MERKMALVALDICTIONARYMapping(modelBuilder);
			ConfigurationItemMapping(modelBuilder);
			ComponentCustomDefinitionItemMapping(modelBuilder);
			ComponentCustomDefinitionValueItemMapping(modelBuilder);
			ComponentVarFieldMapping(modelBuilder);
			// Proposal, Project and Company each get consecutive calls: the entity first, then its
			// custom-definition and custom-value mappings. Keeping a new helper of that kind next
			// to its entity keeps the list readable, but correctness depends only on the override
			// rule, not on placement.
			ProposalMapping(modelBuilder);
			ProposalCustomDefinitionsMapping(modelBuilder);
			ProposalCustomValuesMapping(modelBuilder);
			GlobalAttributeMapping(modelBuilder);
			LocalAttributeMapping(modelBuilder);
			ComponentDictionaryEntryMapping(modelBuilder);
			ConfigEntryMapping(modelBuilder);
			FavoriteProposalMapping(modelBuilder);
			FavoriteProjectMapping(modelBuilder);
			ConfigMaterialDataItemMapping(modelBuilder);
			ProjectMapping(modelBuilder);
			ProjectCustomDefinitionsMapping(modelBuilder);
			ProjectCustomValuesMapping(modelBuilder);
			ConfigurationProtocolMapping(modelBuilder);
			ComponentDocumentMapping(modelBuilder);
			ProposalTextMapping(modelBuilder);
			ProjectTextMapping(modelBuilder);
			STAMM_ATTRDEFMapping(modelBuilder);
			STAMM_ATTRDEFDICTIONARYMapping(modelBuilder);
			STAMM_ATTRRANGEVALMapping(modelBuilder);
			STAMM_ATTRRANGEVALDICTIONARYMapping(modelBuilder);
			STAMM_ATTRVALMapping(modelBuilder);
			STAMM_ATTRVALDICTIONARYMapping(modelBuilder);
			ElementMapping(modelBuilder);
			ElementCustomDefinitionItemMapping(modelBuilder);
			ElementCustomDefinitionValueItemMapping(modelBuilder);
			ElementExternalDocumentMapping(modelBuilder);
			STAMM_BASEVARFIELDMapping(modelBuilder);
			ConstructionKitItemMapping(modelBuilder);
			ConstructionKitCustomDefinitionItemMapping(modelBuilder);
			ConstructionKitCustomDefinitionValueItemMapping(modelBuilder);
			ConstructionKitHeaderMapping(modelBuilder);
			CategoryMapping(modelBuilder);
			CategoryTranslationMapping(modelBuilder);
			STAMM_CLASSDICTIONARYMapping(modelBuilder);
			STAMM_CLASSIFICATIONMapping(modelBuilder);
			STAMM_DGCOMMENTMapping(modelBuilder);
			STAMM_DGTEMPLATEMapping(modelBuilder);
			STAMM_DGTEMPLATEKPMapping(modelBuilder);
			STAMM_DGTEMPLATEKPMATRIXMapping(modelBuilder);
			STAMM_DGTEXTMODULEMapping(modelBuilder);
			STAMM_DGTEXTWDHMapping(modelBuilder);
			STAMM_DICTIONARYMapping(modelBuilder);
			CompanyItemMapping(modelBuilder);
			CompanyCustomDefinitionsMapping(modelBuilder);
			CompanyCustomValuesMapping(modelBuilder);
			ImageMapping(modelBuilder);
			PersonItemMapping(modelBuilder);
			ElementCalculationDataMapping(modelBuilder);
			STAMM_PRODGRPMapping(modelBuilder);
			STAMM_TEMPLATESMapping(modelBuilder);
			STAMM_TEXTMapping(modelBuilder);
			// Any table, key or column names set from here on replace the convention-based names
			// EF Core would otherwise take from the DbSet properties declared above.
			SYS_APPLICATIONSMapping(modelBuilder);
			LBUserMapping(modelBuilder);
			LBUserLoginMapping(modelBuilder);
			LBUsergroupAssignmentMapping(modelBuilder);
			SYS_CODESMapping(modelBuilder);
			SYS_CODES_MAPPINGMapping(modelBuilder);
			SYS_COMPLEMENTTABLESMapping(modelBuilder);
			SYS_CUSTOMCLAIMSMapping(modelBuilder);
			SYS_CUSTOMIZEAVAILABLEMapping(modelBuilder);
			// Runs directly after SYS_CUSTOMIZEAVAILABLEMapping. If both configure the same
			// entity, this call's settings win for any property they both touch, so moving it
			// above that helper would reverse the precedence.
			CustomizeSYS_CUSTOMIZEAVAILABLEMapping(modelBuilder);
			SystemViewHeaderMapping(modelBuilder);
			SystemViewItemMapping(modelBuilder);
			SYS_CUSTOMLOCALISATIONMapping(modelBuilder);
			SYS_CUSTOMLOCALISATIONKPMapping(modelBuilder);
			SYS_CUSTOMQUERIESMapping(modelBuilder);
			SYS_DATABASEPERMISSIONMapping(modelBuilder);
			SYS_DATAGROUPMapping(modelBuilder);
			SYS_DATAGROUPDICTIONARYMapping(modelBuilder);
			GroupRightItemMapping(modelBuilder);
			SYS_LEEGOOCONSTRAINTMapping(modelBuilder);
			SYS_LEEGOOFIELDMapping(modelBuilder);
			SYS_LEEGOOTABLEMapping(modelBuilder);
			SYS_LOCALISATIONMapping(modelBuilder);
			SYS_LOCALISATIONKPMapping(modelBuilder);
			SYS_LOGMapping(modelBuilder);
			RegionProfileMapping(modelBuilder);
			SYS_PROTOKOLLFIELDSMapping(modelBuilder);
			SYS_SCRIPTSCOMPILATIONSMapping(modelBuilder);
			SYS_SCRIPTSKPMapping(modelBuilder);
			SYS_SCRIPTSTESTASSIGNMENTSMapping(modelBuilder);
			SYS_SCRIPTSVERSIONSMapping(modelBuilder);
			SYS_SETTINGSMapping(modelBuilder);
			CustomToolRightMapping(modelBuilder);
			SYS_TOOLSMapping(modelBuilder);
			SYS_TOOLSDICTIONARYMapping(modelBuilder);
			SYS_TOOLSSCHEMAMapping(modelBuilder);
			SYS_TRACELOGMapping(modelBuilder);
			SYS_TRANSLATIONMapping(modelBuilder);
			UnitsItemMapping(modelBuilder);
			// Registered well after LBUsergroupAssignmentMapping. The gap is harmless as long as
			// neither helper reconfigures something the other one sets.
			LBUsergroupMapping(modelBuilder);
			UserSettingItemMapping(modelBuilder);
			SYS_WAEHRUNGSKURSEMapping(modelBuilder);
			TemplateMapping(modelBuilder);
			TemplateDescriptionMapping(modelBuilder);
			SerialPrintMapping(modelBuilder);
			ComponentTextMapping(modelBuilder);
			ElementTextMapping(modelBuilder);
			ProposalDocumentMapping(modelBuilder);
			TemplateSetMapping(modelBuilder);
			TemplateSetEntryMapping(modelBuilder);
			ProjectDocumentMapping(modelBuilder);
			CombinationMatrixConstraintMapping(modelBuilder);
			FO_TEXTMERKMALDICTIONARYMapping(modelBuilder);
			// The Data helpers run after the helpers for their counterparts, such as
			// ComponentTextMapping. If a Data helper reconfigures something its counterpart's
			// helper already set, such as a shared table, key or relationship, its settings are
			// the ones that stay.
			ComponentTextDataMapping(modelBuilder);
			ProposalDocumentDataMapping(modelBuilder);
			ProjectDocumentDataMapping(modelBuilder);
			ElementTextDataMapping(modelBuilder);
			SerialPrintDataMapping(modelBuilder);
			TemplateDataMapping(modelBuilder);
			ProjectDataMapping(modelBuilder);
			ProposalDataMapping(modelBuilder);
			AttributeDefinitionHelpTextMapping(modelBuilder);
			AttributeValueHelpTextMapping(modelBuilder);
			ImageDataMapping(modelBuilder);
			CustomTableMapping(modelBuilder);
			CustomTableRightMapping(modelBuilder);
			ElementCalculationMaterialDataMapping(modelBuilder);
			KONFIG_CALCULATIONDATAMapping(modelBuilder);
			SystemUserRoleMapping(modelBuilder);
			SystemUserRoleGroupMapping(modelBuilder);
			ProposalUserAccessMapping(modelBuilder);
			ProjectUserAccessMapping(modelBuilder);
			MetricMapping(modelBuilder);
			StoredFileMapping(modelBuilder);
			StoredFileDataMapping(modelBuilder);
			ScriptDocumentationMapping(modelBuilder);
			ProposalListViewMapping(modelBuilder);
			// Called last, so whatever it configures is applied after every per-entity helper.
			// Where it repeats a key or navigation already set earlier, this call decides the
			// final shape. A helper added after it would in turn override it.
			RelationshipsMapping(modelBuilder);
		}
	}
}
