/*
 * Holds the private state of a user entity that the class attributes map to the SYS_BENUTZER table
 * and mark for binary, protobuf-net and data-contract serialization. The fields fall into three
 * groups: nullable scalar columns around one non-nullable Guid, single references to other
 * entities, and IList collections of related entities, most of them declared in pairs of the same
 * element type. No field has an initializer, so every reference and list starts as null and every
 * nullable value starts without a value until code assigns one. Because [Serializable] works on
 * fields rather than properties, a field added here joins the binary serialization graph unless it
 * is marked [NonSerialized].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomAttributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.SerializationSurrogates;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity

{
  /// <summary>
	/// Abstraction layer between entity definition and entity connection.
	/// </summary>
	
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
  [Serializable()]
  [global::ProtoBuf.ProtoContractAttribute()]
	[DataContract(IsReference=true)]
  [SqlTable("SYS_BENUTZER")]
  
	public partial class LBUser: IChecksumProtected, ILBEntity, ICreatorModifier, ILBUser, INotifyPropertyChanging, INotifyPropertyChanged
  
  { 
  #region Members
  /// <summary>
  /// Typed as LBUser itself, so an object graph of users can loop back on itself, for example a
  /// user that is its own creator. DataContract(IsReference=true) on the class lets the
  /// data-contract serializer write such a loop as a reference instead of recursing without end.
  /// </summary>
  private LBUser _creator;
  /// <summary>
  /// Kept apart from the nullable Guid _ModifierID below, as _creator is from _CreatorID; each is
  /// its own field, so assigning only the object or only the key lets the two disagree.
  /// </summary>
  private LBUser _modifier;
  
  /// <summary>
  /// The only non-nullable value-type field, so it cannot express "not set" through null the way
  /// _PersonID or _MasterStructureID can; code that needs that distinction has to track it some
  /// other way.
  /// </summary>
  private System.Guid _UserID;
  /// <summary>
  /// Holds three states rather than two. With the field null, both _IsPassive == true and
  /// _IsPassive == false are false, and _IsPassive.Value throws InvalidOperationException, so each
  /// check must decide on which side a missing value falls, for example with ?? false.
  /// </summary>
  private bool? _IsPassive;
  /// <summary>
  /// Like every Guid? here, null means no value; read it through HasValue or GetValueOrDefault,
  /// since .Value throws when nothing is stored.
  /// </summary>
  private System.Guid? _PersonID;
  private string _LoginName;
  /// <summary>
  /// Same three states as _IsPassive: an expression such as _IsAutoLoginAllowed ?? false treats a
  /// missing value as not allowed, while ?? true would treat it as allowed.
  /// </summary>
  private bool? _IsAutoLoginAllowed;
  /// <summary>
  /// Comparisons on a DateTime? are lifted, so with the field null, _PasswordExpiryDate &lt;
  /// DateTime.Now is false and so is _PasswordExpiryDate &gt;= DateTime.Now; a null date therefore
  /// counts neither as past nor as still valid unless the check handles null itself.
  /// </summary>
  private System.DateTime? _PasswordExpiryDate;
  private string _Language;
  private string _Checksum;
  private System.Guid? _MasterStructureID;
  private System.Guid? _InternalProposalID;
  private System.Guid? _SystemViewHeaderID;
  private bool? _IsTranslator;
  private System.Guid? _SelectedProfileID;
  private bool? _IsDefaultUser;
  /// <summary>
  /// Arithmetic and comparison on an int? are lifted too: with the field null, _Department + 1 is
  /// null and _Department &gt; 0 is false, so a missing value quietly propagates instead of
  /// throwing.
  /// </summary>
  private int? _Department;
  /// <summary>
  /// An array is a mutable reference type, so any holder of the same array sees changes made
  /// through another, and == between two byte arrays compares references, not contents.
  /// </summary>
  private byte[] _UserData;
  private string _LegacyUserID;
  private System.DateTime? _CreateDate;
  private System.DateTime? _ModifyDate;
  private System.Guid? _CreatorID;
  private System.Guid? _ModifierID;
  /// <summary>
  /// Raw bytes rather than a string; comparing these bytes with another array needs an element-wise
  /// check such as SequenceEqual, because == is true only for the very same array object.
  /// </summary>
  private byte[] _Password;
  private string _WindowsLogin;
  private System.DateTime? _LastLogin;
  private string _AccountDomainSID;
  private System.Guid? _SystemViewWebHeaderID;
  private string _MailAccount;
  private string _Traveling;
  /// <summary>
  /// A nullable enum: null is distinct from every UserRole member, and since a cast such as
  /// (UserRole)42 compiles and runs, a stored value need not match any named member.
  /// </summary>
  private UserRole? _Role;
  private string _LoginChecksum;
  private string _ExternalCredentials;
  /// <summary>
  /// One of five IList&lt;Proposal&gt; fields, with _ProposalsToOwner2, _ProposalsToOwner3,
  /// _Proposal_CreatorID and _Proposal_ModifierID; each is a separate list, so the same Proposal
  /// object can sit in several, and removing it from one leaves it in the others.
  /// </summary>
  private IList<Proposal> _ProposalsToOwner1;
  private IList<Proposal> _ProposalsToOwner2;
  private IList<Proposal> _ProposalsToOwner3;
  /// <summary>
  /// ConfigEntry is also the element type of _ConfigEntry_CreatorID and _ConfigEntry_ModifierID;
  /// the three lists are independent of one another.
  /// </summary>
  private IList<ConfigEntry> _ConfigEntries;
  private IList<Project> _Projects;
  /// <summary>
  /// Despite its name, the element type is Element, the same as _Element_CreatorID and
  /// _Element_ModifierID; go by the type when matching this list to its entities.
  /// </summary>
  private IList<Element> _STAMM_BASE;
  /// <summary>
  /// One of four IList&lt;STAMM_TEXT&gt; fields, with _STAMM_TEXT_CREATOR, _STAMM_TEXT_REC_USER and
  /// _STAMM_TEXT_CHG_USER, each a separate list of the same element type.
  /// </summary>
  private IList<STAMM_TEXT> _STAMM_TEXT_TRANSLATOR;
  private IList<STAMM_TEXT> _STAMM_TEXT_CREATOR;
  /// <summary>
  /// A single reference, while PersonItem also appears as the element type of _PersonItem_CreatorID
  /// and _PersonItem_ModifierID; the reference and the lists are unrelated fields.
  /// </summary>
  private PersonItem _PersonItem;
  /// <summary>
  /// Holds a SystemViewHeader object, not a key, despite the _ID ending;
  /// _SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID is a second field of the same type, and lists of that
  /// type follow as _SYS_CUSTOMIZEKP_REC_USER and _SYS_CUSTOMIZEKP_CHG_USER.
  /// </summary>
  private SystemViewHeader _SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_ID;
  /// <summary>
  /// A single RegionProfile reference; the same type is the element type of
  /// _RegionProfile_CreatorID and _RegionProfile_ModifierID.
  /// </summary>
  private RegionProfile _RegionProfile;
  private SystemViewHeader _SYS_CUSTOMIZEKP_SYS_CUSTOMIZEKP_WEB_ID;
  /// <summary>
  /// LBUserLogin is also the element type of _LBUserLogin_CreatorID and _LBUserLogin_ModifierID,
  /// giving three independent lists of logins.
  /// </summary>
  private IList<LBUserLogin> _LBUserLogins;
  private IList<LBUsergroupAssignment> _UserGroupAssignments;
  /// <summary>
  /// SYS_SCRIPTSTESTASSIGNMENTS is also the element type of the _REC_USER and _CHG_USER pair
  /// further down, so this type is held in three lists.
  /// </summary>
  private IList<SYS_SCRIPTSTESTASSIGNMENTS> _SYS_SCRIPTSTESTASSIGNMENTS;
  private IList<UserSettingItem> _UserSettingItems;
  /// <summary>
  /// CustomTableRight also fills _CustomTableRight_CreatorID and _CustomTableRight_ModifierID; the
  /// same holds for ProposalUserAccess and ProjectUserAccess below, each in three lists.
  /// </summary>
  private IList<CustomTableRight> _CustomTableRight;
  private IList<ProposalUserAccess> _ProposalUserAccess;
  private IList<ProjectUserAccess> _ProjectUserAccess;
  /// <summary>
  /// From here on, fields come in pairs named _REC_USER and _CHG_USER, each pair sharing one
  /// element type; the names are used as they stand, and a new type in this block follows the same
  /// two-field shape.
  /// </summary>
  private IList<FO_AUSWAHLLOGAT> _FO_AUSWAHLLOGAT_REC_USER;
	private IList<FO_AUSWAHLLOGAT> _FO_AUSWAHLLOGAT_CHG_USER;
	private IList<FO_CONFIGURATOR> _FO_CONFIGURATOR_REC_USER;
	private IList<FO_CONFIGURATOR> _FO_CONFIGURATOR_CHG_USER;
	private IList<FO_CONFIGURATOR_DATACARD> _FO_CONFIGURATOR_DATACARD_REC_USER;
	private IList<FO_CONFIGURATOR_DATACARD> _FO_CONFIGURATOR_DATACARD_CHG_USER;
	private IList<FO_CONFIGURATOR_DATACARDDICTIONARY> _FO_CONFIGURATOR_DATACARDDICTIONARY_REC_USER;
	private IList<FO_CONFIGURATOR_DATACARDDICTIONARY> _FO_CONFIGURATOR_DATACARDDICTIONARY_CHG_USER;
	private IList<FO_CONFIGURATORKP> _FO_CONFIGURATORKP_REC_USER;
	private IList<FO_CONFIGURATORKP> _FO_CONFIGURATORKP_CHG_USER;
	private IList<FO_FORMEL> _FO_FORMEL_REC_USER;
	private IList<FO_FORMEL> _FO_FORMEL_CHG_USER;
	private IList<FO_GUIDEFS> _FO_GUIDEFS_REC_USER;
	private IList<FO_GUIDEFS> _FO_GUIDEFS_CHG_USER;
	private IList<FO_GUIDEFSDICTIONARY> _FO_GUIDEFSDICTIONARY_REC_USER;
	private IList<FO_GUIDEFSDICTIONARY> _FO_GUIDEFSDICTIONARY_CHG_USER;
	private IList<FO_LOOKUP> _FO_LOOKUP_REC_USER;
	private IList<FO_LOOKUP> _FO_LOOKUP_CHG_USER;
	private IList<FO_MERKMALDEF> _FO_MERKMALDEF_REC_USER;
	private IList<FO_MERKMALDEF> _FO_MERKMALDEF_CHG_USER;
	private IList<FO_MERKMALDEFDICTIONARY> _FO_MERKMALDEFDICTIONARY_REC_USER;
	private IList<FO_MERKMALDEFDICTIONARY> _FO_MERKMALDEFDICTIONARY_CHG_USER;
	private IList<FO_MERKMALGRP> _FO_MERKMALGRP_REC_USER;
	private IList<FO_MERKMALGRP> _FO_MERKMALGRP_CHG_USER;
	private IList<FO_MERKMALGRPDICTIONARY> _FO_MERKMALGRPDICTIONARY_REC_USER;
	private IList<FO_MERKMALGRPDICTIONARY> _FO_MERKMALGRPDICTIONARY_CHG_USER;
	private IList<FO_MERKMALLOGAT> _FO_MERKMALLOGAT_REC_USER;
	private IList<FO_MERKMALLOGAT> _FO_MERKMALLOGAT_CHG_USER;
	private IList<FO_MERKMALLOGBM> _FO_MERKMALLOGBM_REC_USER;
	private IList<FO_MERKMALLOGBM> _FO_MERKMALLOGBM_CHG_USER;
	private IList<FO_MERKMALLOGBT> _FO_MERKMALLOGBT_REC_USER;
	private IList<FO_MERKMALLOGBT> _FO_MERKMALLOGBT_CHG_USER;
	private IList<FO_MERKMALLOGKP> _FO_MERKMALLOGKP_REC_USER;
	private IList<FO_MERKMALLOGKP> _FO_MERKMALLOGKP_CHG_USER;
	private IList<FO_MERKMALVAL> _FO_MERKMALVAL_REC_USER;
	private IList<FO_MERKMALVAL> _FO_MERKMALVAL_CHG_USER;
	private IList<FO_MERKMALVALDICTIONARY> _FO_MERKMALVALDICTIONARY_REC_USER;
	private IList<FO_MERKMALVALDICTIONARY> _FO_MERKMALVALDICTIONARY_CHG_USER;
	private IList<FO_TEXTMERKMALDICTIONARY> _FO_TEXTMERKMALDICTIONARY_REC_USER;
	private IList<FO_TEXTMERKMALDICTIONARY> _FO_TEXTMERKMALDICTIONARY_CHG_USER;
  /// <summary>
  /// A second naming pattern: pairs ending in _CreatorID and _ModifierID, again one element type
  /// per pair, though these fields hold entity lists and not Guid keys.
  /// </summary>
  private IList<ConfigurationItem> _ConfigurationItem_CreatorID;
  private IList<ConfigurationItem> _ConfigurationItem_ModifierID;
  private IList<ComponentCustomDefinitionItem> _ComponentCustomDefinitionItem_CreatorID;
  private IList<ComponentCustomDefinitionItem> _ComponentCustomDefinitionItem_ModifierID;
  private IList<ComponentCustomDefinitionValueItem> _ComponentCustomDefinitionValueItem_CreatorID;
  private IList<ComponentCustomDefinitionValueItem> _ComponentCustomDefinitionValueItem_ModifierID;
  private IList<ComponentVarField> _ComponentVarField_CreatorID;
  private IList<ComponentVarField> _ComponentVarField_ModifierID;
  private IList<Proposal> _Proposal_CreatorID;
  private IList<Proposal> _Proposal_ModifierID;
  private IList<ProposalCustomDefinitions> _ProposalCustomDefinitions_CreatorID;
  private IList<ProposalCustomDefinitions> _ProposalCustomDefinitions_ModifierID;
  private IList<ProposalCustomValues> _ProposalCustomValues_CreatorID;
  private IList<ProposalCustomValues> _ProposalCustomValues_ModifierID;
  private IList<ProposalUserAccess> _ProposalUserAccess_CreatorID;
  private IList<ProposalUserAccess> _ProposalUserAccess_ModifierID;
  /// <summary>
  /// This pair keeps the _REC_USER and _CHG_USER naming while its neighbours use _CreatorID and
  /// _ModifierID; both patterns describe pairs of lists of one element type.
  /// </summary>
  private IList<KONFIG_CALCULATIONDATA> _KONFIG_CALCULATIONDATA_REC_USER;
	private IList<KONFIG_CALCULATIONDATA> _KONFIG_CALCULATIONDATA_CHG_USER;
  private IList<GlobalAttribute> _GlobalAttribute_CreatorID;
  private IList<GlobalAttribute> _GlobalAttribute_ModifierID;
  private IList<LocalAttribute> _LocalAttribute_CreatorID;
  private IList<LocalAttribute> _LocalAttribute_ModifierID;
  private IList<ComponentDictionaryEntry> _ComponentDictionaryEntry_CreatorID;
  private IList<ComponentDictionaryEntry> _ComponentDictionaryEntry_ModifierID;
  private IList<ComponentText> _ComponentText_CreatorID;
  private IList<ComponentText> _ComponentText_ModifierID;
  private IList<ProposalDocument> _ProposalDocument_CreatorID;
  private IList<ProposalDocument> _ProposalDocument_ModifierID;
  private IList<ProjectDocument> _ProjectDocument_CreatorID;
  private IList<ProjectDocument> _ProjectDocument_ModifierID;
  private IList<ConfigEntry> _ConfigEntry_CreatorID;
  private IList<ConfigEntry> _ConfigEntry_ModifierID;
  private IList<FavoriteProposal> _FavoriteProposal_CreatorID;
  private IList<FavoriteProposal> _FavoriteProposal_ModifierID;
  private IList<FavoriteProject> _FavoriteProject_CreatorID;
  private IList<FavoriteProject> _FavoriteProject_ModifierID;
  private IList<ConfigMaterialDataItem> _ConfigMaterialDataItem_CreatorID;
  private IList<ConfigMaterialDataItem> _ConfigMaterialDataItem_ModifierID;
  private IList<Project> _Project_CreatorID;
  private IList<Project> _Project_ModifierID;
  private IList<ProjectCustomDefinitions> _ProjectCustomDefinitions_CreatorID;
  private IList<ProjectCustomDefinitions> _ProjectCustomDefinitions_ModifierID;
  private IList<ProjectCustomValues> _ProjectCustomValues_CreatorID;
  private IList<ProjectCustomValues> _ProjectCustomValues_ModifierID;
  private IList<ProjectUserAccess> _ProjectUserAccess_CreatorID;
  private IList<ProjectUserAccess> _ProjectUserAccess_ModifierID;
  private IList<ConfigurationProtocol> _ConfigurationProtocol_CreatorID;
  private IList<ConfigurationProtocol> _ConfigurationProtocol_ModifierID;
  private IList<ComponentDocument> _ComponentDocument_CreatorID;
  private IList<ComponentDocument> _ComponentDocument_ModifierID;
  private IList<ProposalText> _ProposalText_CreatorID;
  private IList<ProposalText> _ProposalText_ModifierID;
  private IList<ProjectText> _ProjectText_CreatorID;
  private IList<ProjectText> _ProjectText_ModifierID;
  private IList<STAMM_ATTRDEF> _STAMM_ATTRDEF_REC_USER;
	private IList<STAMM_ATTRDEF> _STAMM_ATTRDEF_CHG_USER;
	private IList<STAMM_ATTRDEFDICTIONARY> _STAMM_ATTRDEFDICTIONARY_REC_USER;
	private IList<STAMM_ATTRDEFDICTIONARY> _STAMM_ATTRDEFDICTIONARY_CHG_USER;
	private IList<STAMM_ATTRRANGEVAL> _STAMM_ATTRRANGEVAL_REC_USER;
	private IList<STAMM_ATTRRANGEVAL> _STAMM_ATTRRANGEVAL_CHG_USER;
	private IList<STAMM_ATTRRANGEVALDICTIONARY> _STAMM_ATTRRANGEVALDICTIONARY_REC_USER;
	private IList<STAMM_ATTRRANGEVALDICTIONARY> _STAMM_ATTRRANGEVALDICTIONARY_CHG_USER;
	private IList<STAMM_ATTRVAL> _STAMM_ATTRVAL_REC_USER;
	private IList<STAMM_ATTRVAL> _STAMM_ATTRVAL_CHG_USER;
	private IList<STAMM_ATTRVALDICTIONARY> _STAMM_ATTRVALDICTIONARY_REC_USER;
	private IList<STAMM_ATTRVALDICTIONARY> _STAMM_ATTRVALDICTIONARY_CHG_USER;
  private IList<Element> _Element_CreatorID;
  private IList<Element> _Element_ModifierID;
  private IList<ElementCustomDefinitionItem> _ElementCustomDefinitionItem_CreatorID;
  private IList<ElementCustomDefinitionItem> _ElementCustomDefinitionItem_ModifierID;
  private IList<ElementCustomDefinitionValueItem> _ElementCustomDefinitionValueItem_CreatorID;
  private IList<ElementCustomDefinitionValueItem> _ElementCustomDefinitionValueItem_ModifierID;
  /// <summary>
  /// This pair is declared with _ModifierID before _CreatorID, unlike its neighbours; fields are
  /// reached by name, so declaration order has no effect on access.
  /// </summary>
  private IList<ElementExternalDocument> _ElementExternalDocument_ModifierID;
  private IList<ElementExternalDocument> _ElementExternalDocument_CreatorID;
  private IList<STAMM_BASEVARFIELD> _STAMM_BASEVARFIELD_REC_USER;
	private IList<STAMM_BASEVARFIELD> _STAMM_BASEVARFIELD_CHG_USER;
  private IList<ConstructionKitItem> _ConstructionKitItem_CreatorID;
  private IList<ConstructionKitItem> _ConstructionKitItem_ModifierID;
  private IList<CombinationMatrixConstraint> _CombinationMatrixConstraint_CreatorID;
  private IList<CombinationMatrixConstraint> _CombinationMatrixConstraint_ModifierID;
  private IList<ConstructionKitCustomDefinitionItem> _ConstructionKitCustomDefinitionItem_CreatorID;
  private IList<ConstructionKitCustomDefinitionItem> _ConstructionKitCustomDefinitionItem_ModifierID;
  private IList<ConstructionKitCustomDefinitionValueItem> _ConstructionKitCustomDefinitionValueItem_CreatorID;
  private IList<ConstructionKitCustomDefinitionValueItem> _ConstructionKitCustomDefinitionValueItem_ModifierID;
  private IList<ConstructionKitHeader> _ConstructionKitHeader_CreatorID;
  private IList<ConstructionKitHeader> _ConstructionKitHeader_ModifierID;
  private IList<ElementCalculationData> _ElementCalculationData_CreatorID;
  private IList<ElementCalculationData> _ElementCalculationData_ModifierID;
  private IList<Category> _Category_CreatorID;
  private IList<Category> _Category_ModifierID;
  private IList<CategoryTranslation> _CategoryTranslation_CreatorID;
  private IList<CategoryTranslation> _CategoryTranslation_ModifierID;
  private IList<STAMM_CLASSDICTIONARY> _STAMM_CLASSDICTIONARY_REC_USER;
	private IList<STAMM_CLASSDICTIONARY> _STAMM_CLASSDICTIONARY_CHG_USER;
	private IList<STAMM_CLASSIFICATION> _STAMM_CLASSIFICATION_REC_USER;
	private IList<STAMM_CLASSIFICATION> _STAMM_CLASSIFICATION_CHG_USER;
	private IList<STAMM_DGCOMMENT> _STAMM_DGCOMMENT_REC_USER;
	private IList<STAMM_DGCOMMENT> _STAMM_DGCOMMENT_CHG_USER;
	private IList<STAMM_DGTEMPLATE> _STAMM_DGTEMPLATE_REC_USER;
	private IList<STAMM_DGTEMPLATE> _STAMM_DGTEMPLATE_CHG_USER;
	private IList<STAMM_DGTEMPLATEKP> _STAMM_DGTEMPLATEKP_REC_USER;
	private IList<STAMM_DGTEMPLATEKP> _STAMM_DGTEMPLATEKP_CHG_USER;
	private IList<STAMM_DGTEMPLATEKPMATRIX> _STAMM_DGTEMPLATEKPMATRIX_REC_USER;
	private IList<STAMM_DGTEMPLATEKPMATRIX> _STAMM_DGTEMPLATEKPMATRIX_CHG_USER;
	private IList<STAMM_DGTEXTMODULE> _STAMM_DGTEXTMODULE_REC_USER;
	private IList<STAMM_DGTEXTMODULE> _STAMM_DGTEXTMODULE_CHG_USER;
	private IList<STAMM_DGTEXTWDH> _STAMM_DGTEXTWDH_REC_USER;
	private IList<STAMM_DGTEXTWDH> _STAMM_DGTEXTWDH_CHG_USER;
	private IList<STAMM_DICTIONARY> _STAMM_DICTIONARY_REC_USER;
	private IList<STAMM_DICTIONARY> _STAMM_DICTIONARY_CHG_USER;
  private IList<ElementText> _ElementText_CreatorID;
  private IList<ElementText> _ElementText_ModifierID;
  private IList<SerialPrint> _SerialPrint_CreatorID;
  private IList<SerialPrint> _SerialPrint_ModifierID;
  private IList<TemplateSetEntry> _TemplateSetEntry_CreatorID;
  private IList<TemplateSetEntry> _TemplateSetEntry_ModifierID;
  private IList<TemplateSet> _TemplateSet_CreatorID;
  private IList<TemplateSet> _TemplateSet_ModifierID;
  private IList<Template> _Template_CreatorID;
  private IList<Template> _Template_ModifierID;
  private IList<TemplateDescription> _TemplateDescription_CreatorID;
  private IList<TemplateDescription> _TemplateDescription_ModifierID;
  private IList<CompanyItem> _CompanyItem_CreatorID;
  private IList<CompanyItem> _CompanyItem_ModifierID;
  private IList<CompanyCustomDefinitions> _CompanyCustomDefinitions_CreatorID;
  private IList<CompanyCustomDefinitions> _CompanyCustomDefinitions_ModifierID;
  private IList<CompanyCustomValues> _CompanyCustomValues_CreatorID;
  private IList<CompanyCustomValues> _CompanyCustomValues_ModifierID;
  private IList<Image> _Image_CreatorID;
  private IList<Image> _Image_ModifierID;
  /// <summary>
  /// PersonItem lists, separate from the single _PersonItem reference near the top.
  /// </summary>
  private IList<PersonItem> _PersonItem_CreatorID;
  private IList<PersonItem> _PersonItem_ModifierID;
  private IList<ElementCalculationMaterialData> _ElementCalculationMaterialData_CreatorID;
  private IList<ElementCalculationMaterialData> _ElementCalculationMaterialData_ModifierID;
  private IList<STAMM_PRODGRP> _STAMM_PRODGRP_REC_USER;
	private IList<STAMM_PRODGRP> _STAMM_PRODGRP_CHG_USER;
	private IList<STAMM_TEMPLATES> _STAMM_TEMPLATES_REC_USER;
	private IList<STAMM_TEMPLATES> _STAMM_TEMPLATES_CHG_USER;
	private IList<STAMM_TEXT> _STAMM_TEXT_REC_USER;
	private IList<STAMM_TEXT> _STAMM_TEXT_CHG_USER;
	private IList<SYS_APPLICATIONS> _SYS_APPLICATIONS_REC_USER;
	private IList<SYS_APPLICATIONS> _SYS_APPLICATIONS_CHG_USER;
  private IList<LBUserLogin> _LBUserLogin_CreatorID;
  private IList<LBUserLogin> _LBUserLogin_ModifierID;
  private IList<LBUsergroupAssignment> _LBUsergroupAssignment_CreatorID;
  private IList<LBUsergroupAssignment> _LBUsergroupAssignment_ModifierID;
  private IList<SYS_CODES> _SYS_CODES_REC_USER;
	private IList<SYS_CODES> _SYS_CODES_CHG_USER;
	private IList<SYS_CODES_MAPPING> _SYS_CODES_MAPPING_REC_USER;
	private IList<SYS_CODES_MAPPING> _SYS_CODES_MAPPING_CHG_USER;
	private IList<SYS_COMPLEMENTTABLES> _SYS_COMPLEMENTTABLES_REC_USER;
	private IList<SYS_COMPLEMENTTABLES> _SYS_COMPLEMENTTABLES_CHG_USER;
	private IList<SYS_CUSTOMCLAIMS> _SYS_CUSTOMCLAIMS_REC_USER;
	private IList<SYS_CUSTOMCLAIMS> _SYS_CUSTOMCLAIMS_CHG_USER;
	private IList<SYS_CUSTOMIZEAVAILABLE> _SYS_CUSTOMIZEAVAILABLE_REC_USER;
	private IList<SYS_CUSTOMIZEAVAILABLE> _SYS_CUSTOMIZEAVAILABLE_CHG_USER;
	/// <summary>
	/// Despite the SYS_CUSTOMIZEKP names, the element type is SystemViewHeader, the same type as
	/// the two single references near the top.
	/// </summary>
	private IList<SystemViewHeader> _SYS_CUSTOMIZEKP_REC_USER;
	private IList<SystemViewHeader> _SYS_CUSTOMIZEKP_CHG_USER;
	/// <summary>
	/// Likewise the element type here is SystemViewItem, not a type named after SYS_CUSTOMIZEPO.
	/// </summary>
	private IList<SystemViewItem> _SYS_CUSTOMIZEPO_REC_USER;
	private IList<SystemViewItem> _SYS_CUSTOMIZEPO_CHG_USER;
	private IList<SYS_CUSTOMLOCALISATION> _SYS_CUSTOMLOCALISATION_REC_USER;
	private IList<SYS_CUSTOMLOCALISATION> _SYS_CUSTOMLOCALISATION_CHG_USER;
	private IList<SYS_CUSTOMLOCALISATIONKP> _SYS_CUSTOMLOCALISATIONKP_REC_USER;
	private IList<SYS_CUSTOMLOCALISATIONKP> _SYS_CUSTOMLOCALISATIONKP_CHG_USER;
	private IList<SYS_CUSTOMQUERIES> _SYS_CUSTOMQUERIES_REC_USER;
	private IList<SYS_CUSTOMQUERIES> _SYS_CUSTOMQUERIES_CHG_USER;
  private IList<CustomTable> _CustomTable_CreatorID;
  private IList<CustomTable> _CustomTable_ModifierID;
  private IList<CustomTableRight> _CustomTableRight_CreatorID;
  private IList<CustomTableRight> _CustomTableRight_ModifierID;
  private IList<SYS_DATABASEPERMISSION> _SYS_DATABASEPERMISSION_REC_USER;
	private IList<SYS_DATABASEPERMISSION> _SYS_DATABASEPERMISSION_CHG_USER;
	private IList<SYS_DATAGROUP> _SYS_DATAGROUP_REC_USER;
	private IList<SYS_DATAGROUP> _SYS_DATAGROUP_CHG_USER;
	private IList<SYS_DATAGROUPDICTIONARY> _SYS_DATAGROUPDICTIONARY_REC_USER;
	private IList<SYS_DATAGROUPDICTIONARY> _SYS_DATAGROUPDICTIONARY_CHG_USER;
  private IList<GroupRightItem> _GroupRightItem_CreatorID;
  private IList<GroupRightItem> _GroupRightItem_ModifierID;
  private IList<SYS_LEEGOOFIELD> _SYS_LEEGOOFIELD_REC_USER;
	private IList<SYS_LEEGOOFIELD> _SYS_LEEGOOFIELD_CHG_USER;
	private IList<SYS_LEEGOOTABLE> _SYS_LEEGOOTABLE_REC_USER;
	private IList<SYS_LEEGOOTABLE> _SYS_LEEGOOTABLE_CHG_USER;
	private IList<SYS_LOCALISATION> _SYS_LOCALISATION_REC_USER;
	private IList<SYS_LOCALISATION> _SYS_LOCALISATION_CHG_USER;
	private IList<SYS_LOCALISATIONKP> _SYS_LOCALISATIONKP_REC_USER;
	private IList<SYS_LOCALISATIONKP> _SYS_LOCALISATIONKP_CHG_USER;
	private IList<SYS_LOG> _SYS_LOG_REC_USER;
	private IList<SYS_LOG> _SYS_LOG_CHG_USER;
  /// <summary>
  /// RegionProfile lists, apart from the single _RegionProfile reference.
  /// </summary>
  private IList<RegionProfile> _RegionProfile_CreatorID;
  private IList<RegionProfile> _RegionProfile_ModifierID;
  private IList<SYS_PROTOKOLLFIELDS> _SYS_PROTOKOLLFIELDS_REC_USER;
	private IList<SYS_PROTOKOLLFIELDS> _SYS_PROTOKOLLFIELDS_CHG_USER;
	private IList<SYS_SCRIPTSCOMPILATIONS> _SYS_SCRIPTSCOMPILATIONS_REC_USER;
	private IList<SYS_SCRIPTSCOMPILATIONS> _SYS_SCRIPTSCOMPILATIONS_CHG_USER;
	private IList<SYS_SCRIPTSKP> _SYS_SCRIPTSKP_REC_USER;
	private IList<SYS_SCRIPTSKP> _SYS_SCRIPTSKP_CHG_USER;
	/// <summary>
	/// The _REC_USER and _CHG_USER lists of SYS_SCRIPTSTESTASSIGNMENTS, independent of
	/// _SYS_SCRIPTSTESTASSIGNMENTS declared earlier.
	/// </summary>
	private IList<SYS_SCRIPTSTESTASSIGNMENTS> _SYS_SCRIPTSTESTASSIGNMENTS_REC_USER;
	private IList<SYS_SCRIPTSTESTASSIGNMENTS> _SYS_SCRIPTSTESTASSIGNMENTS_CHG_USER;
	private IList<SYS_SCRIPTSVERSIONS> _SYS_SCRIPTSVERSIONS_REC_USER;
	private IList<SYS_SCRIPTSVERSIONS> _SYS_SCRIPTSVERSIONS_CHG_USER;
	private IList<SYS_SETTINGS> _SYS_SETTINGS_REC_USER;
	private IList<SYS_SETTINGS> _SYS_SETTINGS_CHG_USER;
  private IList<CustomToolRight> _CustomToolRight_CreatorID;
  private IList<CustomToolRight> _CustomToolRight_ModifierID;
  private IList<SYS_TOOLS> _SYS_TOOLS_REC_USER;
	private IList<SYS_TOOLS> _SYS_TOOLS_CHG_USER;
	/// <summary>
	/// Declared _CHG_USER first, the reverse of the surrounding pairs; as with the
	/// ElementExternalDocument pair, this order does not change how the fields are used.
	/// </summary>
	private IList<SYS_TOOLSDICTIONARY> _SYS_TOOLSDICTIONARY_CHG_USER;
	private IList<SYS_TOOLSDICTIONARY> _SYS_TOOLSDICTIONARY_REC_USER;
	private IList<SYS_TOOLSSCHEMA> _SYS_TOOLSSCHEMA_REC_USER;
	private IList<SYS_TOOLSSCHEMA> _SYS_TOOLSSCHEMA_CHG_USER;
	private IList<SYS_TRACELOG> _SYS_TRACELOG_REC_USER;
	private IList<SYS_TRACELOG> _SYS_TRACELOG_CHG_USER;
	private IList<SYS_TRANSLATION> _SYS_TRANSLATION_REC_USER;
	private IList<SYS_TRANSLATION> _SYS_TRANSLATION_CHG_USER;
  private IList<UnitsItem> _UnitsItem_CreatorID;
  private IList<UnitsItem> _UnitsItem_ModifierID;
  private IList<SystemUserRole> _SystemUserRole_CreatorID;
  private IList<SystemUserRole> _SystemUserRole_ModifierID;
  private IList<SystemUserRoleGroup> _SystemUserRoleGroup_CreatorID;
  private IList<SystemUserRoleGroup> _SystemUserRoleGroup_ModifierID;
  private IList<LBUsergroup> _LBUsergroup_CreatorID;
  private IList<LBUsergroup> _LBUsergroup_ModifierID;
  /// <summary>
  /// UserSettingItem also fills _UserSettingItems, declared among the first lists.
  /// </summary>
  private IList<UserSettingItem> _UserSettingItem_CreatorID;
  private IList<UserSettingItem> _UserSettingItem_ModifierID;
  /// <summary>
  /// Like every list field here, it starts null; a foreach over it, or a call such as Count, throws
  /// NullReferenceException until a list is assigned, so a reader must check for null or assign an
  /// empty list first.
  /// </summary>
  private IList<SYS_WAEHRUNGSKURSE> _SYS_WAEHRUNGSKURSE_REC_USER;
	private IList<SYS_WAEHRUNGSKURSE> _SYS_WAEHRUNGSKURSE_CHG_USER;

  #endregion
    }
}
