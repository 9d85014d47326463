/*
 * Gives every new LBUser an empty, non-null list for each of its collection fields, so an instance
 * built with the parameterless constructor can be enumerated, counted or added to at once, with a
 * foreach over any of these fields running zero times instead of throwing. The constructor does
 * nothing else. It reads no state, takes no input and writes the backing fields directly, so its
 * steps can run in any order and no property setter runs while the object is being built. After a
 * short run of singly named lists, most lists come in pairs of one element type, named with either
 * a REC_USER/CHG_USER or a CreatorID/ModifierID suffix.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    
    
    public partial class LBUser : ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.IChecksumProtected, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ILBEntity, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ILBUser, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {

        /// <summary>
        /// Each call allocates 281 separate List&lt;T&gt; objects, one per field assigned below.
        /// List&lt;T&gt;() starts every list at Count 0 and capacity 0, so no element storage is
        /// reserved until the first Add. Building many LBUser instances still costs one small list
        /// object per field, even when most collections stay empty. The fields are set directly,
        /// not through properties, so this constructor raises none of the PropertyChanging or
        /// PropertyChanged events that the class's interfaces declare.
        /// </summary>
        public LBUser() {
            // The three owner lists share the Proposal element type but are distinct objects.
            // Adding a Proposal to _ProposalsToOwner1 leaves _ProposalsToOwner2 and
            // _ProposalsToOwner3 unchanged. Code that wants every proposal reachable through all
            // three must read each one, and drop any proposal that appears in more than one list
            // if it needs each proposal only once.
            this._ProposalsToOwner1 = new System.Collections.Generic.List<Proposal>();
            // Growth follows the usual List<T> rule. The first Add raises capacity from 0 to 4,
            // and the fifth Add doubles it to 8, so small collections stay cheap.
            this._ProposalsToOwner2 = new System.Collections.Generic.List<Proposal>();
            // With _Proposal_CreatorID and _Proposal_ModifierID further down, each user holds five
            // independent Proposal lists. Any change to one is invisible through the other four.
            this._ProposalsToOwner3 = new System.Collections.Generic.List<Proposal>();
            // _ConfigEntries is one of three ConfigEntry lists on the user. The others are
            // _ConfigEntry_CreatorID and _ConfigEntry_ModifierID below, and all three start empty
            // and unrelated.
            this._ConfigEntries = new System.Collections.Generic.List<ConfigEntry>();
            // _Projects shares its element type with _Project_CreatorID and _Project_ModifierID
            // further down. Those are three separate Project lists, so filling one does not fill
            // the others.
            this._Projects = new System.Collections.Generic.List<Project>();
            // The field is named _STAMM_BASE, but its element type is Element, not a STAMM_ type.
            // Together with _Element_CreatorID and _Element_ModifierID, that makes three Element
            // lists per user.
            this._STAMM_BASE = new System.Collections.Generic.List<Element>();
            // _STAMM_TEXT_TRANSLATOR and _STAMM_TEXT_CREATOR below it both hold STAMM_TEXT. So do
            // _STAMM_TEXT_REC_USER and _STAMM_TEXT_CHG_USER near the end, which gives four
            // independent STAMM_TEXT lists, each needing separate handling.
            this._STAMM_TEXT_TRANSLATOR = new System.Collections.Generic.List<STAMM_TEXT>();
            this._STAMM_TEXT_CREATOR = new System.Collections.Generic.List<STAMM_TEXT>();
            // _LBUserLogins is one of three LBUserLogin lists, alongside _LBUserLogin_CreatorID
            // and _LBUserLogin_ModifierID. An LBUserLogin placed in one of them is not present in
            // the other two.
            this._LBUserLogins = new System.Collections.Generic.List<LBUserLogin>();
            // The element type is LBUsergroupAssignment. The same type also fills
            // _LBUsergroupAssignment_CreatorID and _LBUsergroupAssignment_ModifierID further down,
            // so there are three separate assignment lists.
            this._UserGroupAssignments = new System.Collections.Generic.List<LBUsergroupAssignment>();
            // A singly named SYS_SCRIPTSTESTASSIGNMENTS list. It sits beside the
            // _SYS_SCRIPTSTESTASSIGNMENTS_REC_USER and _CHG_USER pair further down, making three
            // lists of that type.
            this._SYS_SCRIPTSTESTASSIGNMENTS = new System.Collections.Generic.List<SYS_SCRIPTSTESTASSIGNMENTS>();
            // _UserSettingItems is distinct from _UserSettingItem_CreatorID and
            // _UserSettingItem_ModifierID near the end, even though all three hold
            // UserSettingItem.
            this._UserSettingItems = new System.Collections.Generic.List<UserSettingItem>();
            // for reverse navigation
            this._CustomTableRight = new System.Collections.Generic.List<CustomTableRight>();
            // Like _CustomTableRight above, these two lists have counterparts further down of the
            // same element type. ProposalUserAccess also fills _ProposalUserAccess_CreatorID and
            // _ModifierID, and ProjectUserAccess also fills _ProjectUserAccess_CreatorID and
            // _ModifierID. That gives three lists per type, none sharing storage.
            this._ProposalUserAccess = new System.Collections.Generic.List<ProposalUserAccess>();
            this._ProjectUserAccess = new System.Collections.Generic.List<ProjectUserAccess>();
            // The paired section begins here. Each FO_ type from FO_AUSWAHLLOGAT through
            // FO_TEXTMERKMALDICTIONARY gets exactly one REC_USER list followed by one CHG_USER
            // list. The two halves of a pair are separate List objects, so an item added to one
            // never appears in the other.
            this._FO_AUSWAHLLOGAT_REC_USER = new System.Collections.Generic.List<FO_AUSWAHLLOGAT>();
            this._FO_AUSWAHLLOGAT_CHG_USER = new System.Collections.Generic.List<FO_AUSWAHLLOGAT>();
            this._FO_CONFIGURATOR_REC_USER = new System.Collections.Generic.List<FO_CONFIGURATOR>();
            this._FO_CONFIGURATOR_CHG_USER = new System.Collections.Generic.List<FO_CONFIGURATOR>();
            this._FO_CONFIGURATOR_DATACARD_REC_USER = new System.Collections.Generic.List<FO_CONFIGURATOR_DATACARD>();
            this._FO_CONFIGURATOR_DATACARD_CHG_USER = new System.Collections.Generic.List<FO_CONFIGURATOR_DATACARD>();
            this._FO_CONFIGURATOR_DATACARDDICTIONARY_REC_USER = new System.Collections.Generic.List<FO_CONFIGURATOR_DATACARDDICTIONARY>();
            this._FO_CONFIGURATOR_DATACARDDICTIONARY_CHG_USER = new System.Collections.Generic.List<FO_CONFIGURATOR_DATACARDDICTIONARY>();
            this._FO_CONFIGURATORKP_REC_USER = new System.Collections.Generic.List<FO_CONFIGURATORKP>();
            this._FO_CONFIGURATORKP_CHG_USER = new System.Collections.Generic.List<FO_CONFIGURATORKP>();
            // Within the FO_ run, every REC_USER assignment comes right before the CHG_USER
            // assignment of the same type. Because no line reads another field, the pairs could be
            // reordered freely without changing the result.
            this._FO_FORMEL_REC_USER = new System.Collections.Generic.List<FO_FORMEL>();
            this._FO_FORMEL_CHG_USER = new System.Collections.Generic.List<FO_FORMEL>();
            this._FO_GUIDEFS_REC_USER = new System.Collections.Generic.List<FO_GUIDEFS>();
            this._FO_GUIDEFS_CHG_USER = new System.Collections.Generic.List<FO_GUIDEFS>();
            this._FO_GUIDEFSDICTIONARY_REC_USER = new System.Collections.Generic.List<FO_GUIDEFSDICTIONARY>();
            this._FO_GUIDEFSDICTIONARY_CHG_USER = new System.Collections.Generic.List<FO_GUIDEFSDICTIONARY>();
            this._FO_LOOKUP_REC_USER = new System.Collections.Generic.List<FO_LOOKUP>();
            this._FO_LOOKUP_CHG_USER = new System.Collections.Generic.List<FO_LOOKUP>();
            this._FO_MERKMALDEF_REC_USER = new System.Collections.Generic.List<FO_MERKMALDEF>();
            this._FO_MERKMALDEF_CHG_USER = new System.Collections.Generic.List<FO_MERKMALDEF>();
            this._FO_MERKMALDEFDICTIONARY_REC_USER = new System.Collections.Generic.List<FO_MERKMALDEFDICTIONARY>();
            this._FO_MERKMALDEFDICTIONARY_CHG_USER = new System.Collections.Generic.List<FO_MERKMALDEFDICTIONARY>();
            this._FO_MERKMALGRP_REC_USER = new System.Collections.Generic.List<FO_MERKMALGRP>();
            this._FO_MERKMALGRP_CHG_USER = new System.Collections.Generic.List<FO_MERKMALGRP>();
            this._FO_MERKMALGRPDICTIONARY_REC_USER = new System.Collections.Generic.List<FO_MERKMALGRPDICTIONARY>();
            this._FO_MERKMALGRPDICTIONARY_CHG_USER = new System.Collections.Generic.List<FO_MERKMALGRPDICTIONARY>();
            this._FO_MERKMALLOGAT_REC_USER = new System.Collections.Generic.List<FO_MERKMALLOGAT>();
            this._FO_MERKMALLOGAT_CHG_USER = new System.Collections.Generic.List<FO_MERKMALLOGAT>();
            this._FO_MERKMALLOGBM_REC_USER = new System.Collections.Generic.List<FO_MERKMALLOGBM>();
            this._FO_MERKMALLOGBM_CHG_USER = new System.Collections.Generic.List<FO_MERKMALLOGBM>();
            this._FO_MERKMALLOGBT_REC_USER = new System.Collections.Generic.List<FO_MERKMALLOGBT>();
            this._FO_MERKMALLOGBT_CHG_USER = new System.Collections.Generic.List<FO_MERKMALLOGBT>();
            this._FO_MERKMALLOGKP_REC_USER = new System.Collections.Generic.List<FO_MERKMALLOGKP>();
            this._FO_MERKMALLOGKP_CHG_USER = new System.Collections.Generic.List<FO_MERKMALLOGKP>();
            this._FO_MERKMALVAL_REC_USER = new System.Collections.Generic.List<FO_MERKMALVAL>();
            this._FO_MERKMALVAL_CHG_USER = new System.Collections.Generic.List<FO_MERKMALVAL>();
            this._FO_MERKMALVALDICTIONARY_REC_USER = new System.Collections.Generic.List<FO_MERKMALVALDICTIONARY>();
            this._FO_MERKMALVALDICTIONARY_CHG_USER = new System.Collections.Generic.List<FO_MERKMALVALDICTIONARY>();
            this._FO_TEXTMERKMALDICTIONARY_REC_USER = new System.Collections.Generic.List<FO_TEXTMERKMALDICTIONARY>();
            this._FO_TEXTMERKMALDICTIONARY_CHG_USER = new System.Collections.Generic.List<FO_TEXTMERKMALDICTIONARY>();
            // From here the CreatorID/ModifierID suffix appears, interleaved with more
            // REC_USER/CHG_USER pairs such as KONFIG_CALCULATIONDATA and the STAMM_ and SYS_ runs.
            // Finding every list of a given element type means searching both spellings.
            this._ConfigurationItem_CreatorID = new System.Collections.Generic.List<ConfigurationItem>();
            this._ConfigurationItem_ModifierID = new System.Collections.Generic.List<ConfigurationItem>();
            this._ComponentCustomDefinitionItem_CreatorID = new System.Collections.Generic.List<ComponentCustomDefinitionItem>();
            this._ComponentCustomDefinitionItem_ModifierID = new System.Collections.Generic.List<ComponentCustomDefinitionItem>();
            this._ComponentCustomDefinitionValueItem_CreatorID = new System.Collections.Generic.List<ComponentCustomDefinitionValueItem>();
            this._ComponentCustomDefinitionValueItem_ModifierID = new System.Collections.Generic.List<ComponentCustomDefinitionValueItem>();
            this._ComponentVarField_CreatorID = new System.Collections.Generic.List<ComponentVarField>();
            this._ComponentVarField_ModifierID = new System.Collections.Generic.List<ComponentVarField>();
            // These two Proposal lists are the fourth and fifth Proposal collections on the user,
            // after the three owner lists at the top. All five start empty and independent.
            this._Proposal_CreatorID = new System.Collections.Generic.List<Proposal>();
            this._Proposal_ModifierID = new System.Collections.Generic.List<Proposal>();
            this._ProposalCustomDefinitions_CreatorID = new System.Collections.Generic.List<ProposalCustomDefinitions>();
            this._ProposalCustomDefinitions_ModifierID = new System.Collections.Generic.List<ProposalCustomDefinitions>();
            this._ProposalCustomValues_CreatorID = new System.Collections.Generic.List<ProposalCustomValues>();
            this._ProposalCustomValues_ModifierID = new System.Collections.Generic.List<ProposalCustomValues>();
            this._ProposalUserAccess_CreatorID = new System.Collections.Generic.List<ProposalUserAccess>();
            this._ProposalUserAccess_ModifierID = new System.Collections.Generic.List<ProposalUserAccess>();
            // KONFIG_CALCULATIONDATA returns to the REC_USER/CHG_USER naming in the middle of
            // CreatorID/ModifierID pairs. The suffix style does not follow the element type's
            // prefix alone, since ConfigurationItem, for example, uses CreatorID/ModifierID.
            this._KONFIG_CALCULATIONDATA_REC_USER = new System.Collections.Generic.List<KONFIG_CALCULATIONDATA>();
            this._KONFIG_CALCULATIONDATA_CHG_USER = new System.Collections.Generic.List<KONFIG_CALCULATIONDATA>();
            this._GlobalAttribute_CreatorID = new System.Collections.Generic.List<GlobalAttribute>();
            this._GlobalAttribute_ModifierID = new System.Collections.Generic.List<GlobalAttribute>();
            this._LocalAttribute_CreatorID = new System.Collections.Generic.List<LocalAttribute>();
            this._LocalAttribute_ModifierID = new System.Collections.Generic.List<LocalAttribute>();
            this._ComponentDictionaryEntry_CreatorID = new System.Collections.Generic.List<ComponentDictionaryEntry>();
            this._ComponentDictionaryEntry_ModifierID = new System.Collections.Generic.List<ComponentDictionaryEntry>();
            this._ComponentText_CreatorID = new System.Collections.Generic.List<ComponentText>();
            this._ComponentText_ModifierID = new System.Collections.Generic.List<ComponentText>();
            this._ProposalDocument_CreatorID = new System.Collections.Generic.List<ProposalDocument>();
            this._ProposalDocument_ModifierID = new System.Collections.Generic.List<ProposalDocument>();
            this._ProjectDocument_CreatorID = new System.Collections.Generic.List<ProjectDocument>();
            this._ProjectDocument_ModifierID = new System.Collections.Generic.List<ProjectDocument>();
            // These ConfigEntry lists join _ConfigEntries from the top, so there are three
            // unrelated ConfigEntry collections.
            this._ConfigEntry_CreatorID = new System.Collections.Generic.List<ConfigEntry>();
            this._ConfigEntry_ModifierID = new System.Collections.Generic.List<ConfigEntry>();
            this._FavoriteProposal_CreatorID = new System.Collections.Generic.List<FavoriteProposal>();
            this._FavoriteProposal_ModifierID = new System.Collections.Generic.List<FavoriteProposal>();
            this._FavoriteProject_CreatorID = new System.Collections.Generic.List<FavoriteProject>();
            this._FavoriteProject_ModifierID = new System.Collections.Generic.List<FavoriteProject>();
            this._ConfigMaterialDataItem_CreatorID = new System.Collections.Generic.List<ConfigMaterialDataItem>();
            this._ConfigMaterialDataItem_ModifierID = new System.Collections.Generic.List<ConfigMaterialDataItem>();
            // These Project lists are the second and third Project collections, next to _Projects
            // at the start.
            this._Project_CreatorID = new System.Collections.Generic.List<Project>();
            this._Project_ModifierID = new System.Collections.Generic.List<Project>();
            this._ProjectCustomDefinitions_CreatorID = new System.Collections.Generic.List<ProjectCustomDefinitions>();
            this._ProjectCustomDefinitions_ModifierID = new System.Collections.Generic.List<ProjectCustomDefinitions>();
            this._ProjectCustomValues_CreatorID = new System.Collections.Generic.List<ProjectCustomValues>();
            this._ProjectCustomValues_ModifierID = new System.Collections.Generic.List<ProjectCustomValues>();
            this._ProjectUserAccess_CreatorID = new System.Collections.Generic.List<ProjectUserAccess>();
            this._ProjectUserAccess_ModifierID = new System.Collections.Generic.List<ProjectUserAccess>();
            this._ConfigurationProtocol_CreatorID = new System.Collections.Generic.List<ConfigurationProtocol>();
            this._ConfigurationProtocol_ModifierID = new System.Collections.Generic.List<ConfigurationProtocol>();
            this._ComponentDocument_CreatorID = new System.Collections.Generic.List<ComponentDocument>();
            this._ComponentDocument_ModifierID = new System.Collections.Generic.List<ComponentDocument>();
            this._ProposalText_CreatorID = new System.Collections.Generic.List<ProposalText>();
            this._ProposalText_ModifierID = new System.Collections.Generic.List<ProposalText>();
            this._ProjectText_CreatorID = new System.Collections.Generic.List<ProjectText>();
            this._ProjectText_ModifierID = new System.Collections.Generic.List<ProjectText>();
            // A STAMM_ run with REC_USER/CHG_USER naming starts here. Each STAMM_ type, including
            // the DICTIONARY and RANGEVAL variants, gets its own pair of empty lists.
            this._STAMM_ATTRDEF_REC_USER = new System.Collections.Generic.List<STAMM_ATTRDEF>();
            this._STAMM_ATTRDEF_CHG_USER = new System.Collections.Generic.List<STAMM_ATTRDEF>();
            this._STAMM_ATTRDEFDICTIONARY_REC_USER = new System.Collections.Generic.List<STAMM_ATTRDEFDICTIONARY>();
            this._STAMM_ATTRDEFDICTIONARY_CHG_USER = new System.Collections.Generic.List<STAMM_ATTRDEFDICTIONARY>();
            this._STAMM_ATTRRANGEVAL_REC_USER = new System.Collections.Generic.List<STAMM_ATTRRANGEVAL>();
            this._STAMM_ATTRRANGEVAL_CHG_USER = new System.Collections.Generic.List<STAMM_ATTRRANGEVAL>();
            this._STAMM_ATTRRANGEVALDICTIONARY_REC_USER = new System.Collections.Generic.List<STAMM_ATTRRANGEVALDICTIONARY>();
            this._STAMM_ATTRRANGEVALDICTIONARY_CHG_USER = new System.Collections.Generic.List<STAMM_ATTRRANGEVALDICTIONARY>();
            this._STAMM_ATTRVAL_REC_USER = new System.Collections.Generic.List<STAMM_ATTRVAL>();
            this._STAMM_ATTRVAL_CHG_USER = new System.Collections.Generic.List<STAMM_ATTRVAL>();
            this._STAMM_ATTRVALDICTIONARY_REC_USER = new System.Collections.Generic.List<STAMM_ATTRVALDICTIONARY>();
            this._STAMM_ATTRVALDICTIONARY_CHG_USER = new System.Collections.Generic.List<STAMM_ATTRVALDICTIONARY>();
            // These are the second and third Element lists, beside _STAMM_BASE at the top. Code
            // that collects Elements linked to a user through all three fields reads three
            // separate lists.
            this._Element_CreatorID = new System.Collections.Generic.List<Element>();
            this._Element_ModifierID = new System.Collections.Generic.List<Element>();
            this._ElementCustomDefinitionItem_CreatorID = new System.Collections.Generic.List<ElementCustomDefinitionItem>();
            this._ElementCustomDefinitionItem_ModifierID = new System.Collections.Generic.List<ElementCustomDefinitionItem>();
            this._ElementCustomDefinitionValueItem_CreatorID = new System.Collections.Generic.List<ElementCustomDefinitionValueItem>();
            this._ElementCustomDefinitionValueItem_ModifierID = new System.Collections.Generic.List<ElementCustomDefinitionValueItem>();
            // Here the ModifierID list is assigned before the CreatorID list, the reverse of the
            // neighbouring pairs. Since no assignment depends on another, the order makes no
            // difference to the finished object.
            this._ElementExternalDocument_ModifierID = new System.Collections.Generic.List<ElementExternalDocument>();
            this._ElementExternalDocument_CreatorID = new System.Collections.Generic.List<ElementExternalDocument>();
            // STAMM_BASEVARFIELD uses the REC_USER/CHG_USER suffix even though the pairs around it
            // use CreatorID/ModifierID. The field name must be taken as written.
            this._STAMM_BASEVARFIELD_REC_USER = new System.Collections.Generic.List<STAMM_BASEVARFIELD>();
            this._STAMM_BASEVARFIELD_CHG_USER = new System.Collections.Generic.List<STAMM_BASEVARFIELD>();
            this._ConstructionKitItem_CreatorID = new System.Collections.Generic.List<ConstructionKitItem>();
            this._ConstructionKitItem_ModifierID = new System.Collections.Generic.List<ConstructionKitItem>();
            this._CombinationMatrixConstraint_CreatorID = new System.Collections.Generic.List<CombinationMatrixConstraint>();
            this._CombinationMatrixConstraint_ModifierID = new System.Collections.Generic.List<CombinationMatrixConstraint>();
            this._ConstructionKitCustomDefinitionItem_CreatorID = new System.Collections.Generic.List<ConstructionKitCustomDefinitionItem>();
            this._ConstructionKitCustomDefinitionItem_ModifierID = new System.Collections.Generic.List<ConstructionKitCustomDefinitionItem>();
            this._ConstructionKitCustomDefinitionValueItem_CreatorID = new System.Collections.Generic.List<ConstructionKitCustomDefinitionValueItem>();
            this._ConstructionKitCustomDefinitionValueItem_ModifierID = new System.Collections.Generic.List<ConstructionKitCustomDefinitionValueItem>();
            this._ConstructionKitHeader_CreatorID = new System.Collections.Generic.List<ConstructionKitHeader>();
            this._ConstructionKitHeader_ModifierID = new System.Collections.Generic.List<ConstructionKitHeader>();
            this._ElementCalculationData_CreatorID = new System.Collections.Generic.List<ElementCalculationData>();
            this._ElementCalculationData_ModifierID = new System.Collections.Generic.List<ElementCalculationData>();
            this._Category_CreatorID = new System.Collections.Generic.List<Category>();
            this._Category_ModifierID = new System.Collections.Generic.List<Category>();
            this._CategoryTranslation_CreatorID = new System.Collections.Generic.List<CategoryTranslation>();
            this._CategoryTranslation_ModifierID = new System.Collections.Generic.List<CategoryTranslation>();
            // Another STAMM_ run, covering the CLASS, DG and DICTIONARY types, each as a REC_USER
            // list followed by a CHG_USER list, every one a fresh empty List.
            this._STAMM_CLASSDICTIONARY_REC_USER = new System.Collections.Generic.List<STAMM_CLASSDICTIONARY>();
            this._STAMM_CLASSDICTIONARY_CHG_USER = new System.Collections.Generic.List<STAMM_CLASSDICTIONARY>();
            this._STAMM_CLASSIFICATION_REC_USER = new System.Collections.Generic.List<STAMM_CLASSIFICATION>();
            this._STAMM_CLASSIFICATION_CHG_USER = new System.Collections.Generic.List<STAMM_CLASSIFICATION>();
            this._STAMM_DGCOMMENT_REC_USER = new System.Collections.Generic.List<STAMM_DGCOMMENT>();
            this._STAMM_DGCOMMENT_CHG_USER = new System.Collections.Generic.List<STAMM_DGCOMMENT>();
            this._STAMM_DGTEMPLATE_REC_USER = new System.Collections.Generic.List<STAMM_DGTEMPLATE>();
            this._STAMM_DGTEMPLATE_CHG_USER = new System.Collections.Generic.List<STAMM_DGTEMPLATE>();
            this._STAMM_DGTEMPLATEKP_REC_USER = new System.Collections.Generic.List<STAMM_DGTEMPLATEKP>();
            this._STAMM_DGTEMPLATEKP_CHG_USER = new System.Collections.Generic.List<STAMM_DGTEMPLATEKP>();
            this._STAMM_DGTEMPLATEKPMATRIX_REC_USER = new System.Collections.Generic.List<STAMM_DGTEMPLATEKPMATRIX>();
            this._STAMM_DGTEMPLATEKPMATRIX_CHG_USER = new System.Collections.Generic.List<STAMM_DGTEMPLATEKPMATRIX>();
            this._STAMM_DGTEXTMODULE_REC_USER = new System.Collections.Generic.List<STAMM_DGTEXTMODULE>();
            this._STAMM_DGTEXTMODULE_CHG_USER = new System.Collections.Generic.List<STAMM_DGTEXTMODULE>();
            this._STAMM_DGTEXTWDH_REC_USER = new System.Collections.Generic.List<STAMM_DGTEXTWDH>();
            this._STAMM_DGTEXTWDH_CHG_USER = new System.Collections.Generic.List<STAMM_DGTEXTWDH>();
            this._STAMM_DICTIONARY_REC_USER = new System.Collections.Generic.List<STAMM_DICTIONARY>();
            this._STAMM_DICTIONARY_CHG_USER = new System.Collections.Generic.List<STAMM_DICTIONARY>();
            this._ElementText_CreatorID = new System.Collections.Generic.List<ElementText>();
            this._ElementText_ModifierID = new System.Collections.Generic.List<ElementText>();
            // The CreatorID/ModifierID pairs resume with SerialPrint and the Template types. Each
            // one is a plain empty list with no link to any other field.
            this._SerialPrint_CreatorID = new System.Collections.Generic.List<SerialPrint>();
            this._SerialPrint_ModifierID = new System.Collections.Generic.List<SerialPrint>();
            this._TemplateSetEntry_CreatorID = new System.Collections.Generic.List<TemplateSetEntry>();
            this._TemplateSetEntry_ModifierID = new System.Collections.Generic.List<TemplateSetEntry>();
            this._TemplateSet_CreatorID = new System.Collections.Generic.List<TemplateSet>();
            this._TemplateSet_ModifierID = new System.Collections.Generic.List<TemplateSet>();
            this._Template_CreatorID = new System.Collections.Generic.List<Template>();
            this._Template_ModifierID = new System.Collections.Generic.List<Template>();
            this._TemplateDescription_CreatorID = new System.Collections.Generic.List<TemplateDescription>();
            this._TemplateDescription_ModifierID = new System.Collections.Generic.List<TemplateDescription>();
            this._CompanyItem_CreatorID = new System.Collections.Generic.List<CompanyItem>();
            this._CompanyItem_ModifierID = new System.Collections.Generic.List<CompanyItem>();
            this._CompanyCustomDefinitions_CreatorID = new System.Collections.Generic.List<CompanyCustomDefinitions>();
            this._CompanyCustomDefinitions_ModifierID = new System.Collections.Generic.List<CompanyCustomDefinitions>();
            this._CompanyCustomValues_CreatorID = new System.Collections.Generic.List<CompanyCustomValues>();
            this._CompanyCustomValues_ModifierID = new System.Collections.Generic.List<CompanyCustomValues>();
            this._Image_CreatorID = new System.Collections.Generic.List<Image>();
            this._Image_ModifierID = new System.Collections.Generic.List<Image>();
            this._PersonItem_CreatorID = new System.Collections.Generic.List<PersonItem>();
            this._PersonItem_ModifierID = new System.Collections.Generic.List<PersonItem>();
            this._ElementCalculationMaterialData_CreatorID = new System.Collections.Generic.List<ElementCalculationMaterialData>();
            this._ElementCalculationMaterialData_ModifierID = new System.Collections.Generic.List<ElementCalculationMaterialData>();
            this._STAMM_PRODGRP_REC_USER = new System.Collections.Generic.List<STAMM_PRODGRP>();
            this._STAMM_PRODGRP_CHG_USER = new System.Collections.Generic.List<STAMM_PRODGRP>();
            this._STAMM_TEMPLATES_REC_USER = new System.Collections.Generic.List<STAMM_TEMPLATES>();
            this._STAMM_TEMPLATES_CHG_USER = new System.Collections.Generic.List<STAMM_TEMPLATES>();
            // This pair brings the number of STAMM_TEXT lists to four, with _STAMM_TEXT_TRANSLATOR
            // and _STAMM_TEXT_CREATOR at the top.
            this._STAMM_TEXT_REC_USER = new System.Collections.Generic.List<STAMM_TEXT>();
            this._STAMM_TEXT_CHG_USER = new System.Collections.Generic.List<STAMM_TEXT>();
            this._SYS_APPLICATIONS_REC_USER = new System.Collections.Generic.List<SYS_APPLICATIONS>();
            this._SYS_APPLICATIONS_CHG_USER = new System.Collections.Generic.List<SYS_APPLICATIONS>();
            // With _LBUserLogins, these make three LBUserLogin lists. The next pair likewise joins
            // _UserGroupAssignments as the second and third LBUsergroupAssignment lists.
            this._LBUserLogin_CreatorID = new System.Collections.Generic.List<LBUserLogin>();
            this._LBUserLogin_ModifierID = new System.Collections.Generic.List<LBUserLogin>();
            this._LBUsergroupAssignment_CreatorID = new System.Collections.Generic.List<LBUsergroupAssignment>();
            this._LBUsergroupAssignment_ModifierID = new System.Collections.Generic.List<LBUsergroupAssignment>();
            // The SYS_ run starts here and mostly uses REC_USER/CHG_USER. Pairs such as
            // CustomTable, CustomTableRight, GroupRightItem and RegionProfile switch to
            // CreatorID/ModifierID inside it.
            this._SYS_CODES_REC_USER = new System.Collections.Generic.List<SYS_CODES>();
            this._SYS_CODES_CHG_USER = new System.Collections.Generic.List<SYS_CODES>();
            this._SYS_CODES_MAPPING_REC_USER = new System.Collections.Generic.List<SYS_CODES_MAPPING>();
            this._SYS_CODES_MAPPING_CHG_USER = new System.Collections.Generic.List<SYS_CODES_MAPPING>();
            this._SYS_COMPLEMENTTABLES_REC_USER = new System.Collections.Generic.List<SYS_COMPLEMENTTABLES>();
            this._SYS_COMPLEMENTTABLES_CHG_USER = new System.Collections.Generic.List<SYS_COMPLEMENTTABLES>();
            this._SYS_CUSTOMCLAIMS_REC_USER = new System.Collections.Generic.List<SYS_CUSTOMCLAIMS>();
            this._SYS_CUSTOMCLAIMS_CHG_USER = new System.Collections.Generic.List<SYS_CUSTOMCLAIMS>();
            this._SYS_CUSTOMIZEAVAILABLE_REC_USER = new System.Collections.Generic.List<SYS_CUSTOMIZEAVAILABLE>();
            this._SYS_CUSTOMIZEAVAILABLE_CHG_USER = new System.Collections.Generic.List<SYS_CUSTOMIZEAVAILABLE>();
            // The SYS_CUSTOMIZEKP lists hold SystemViewHeader, and the SYS_CUSTOMIZEPO lists after
            // them hold SystemViewItem. Their field names do not match their element types, so any
            // lookup by type must go by the type given here.
            this._SYS_CUSTOMIZEKP_REC_USER = new System.Collections.Generic.List<SystemViewHeader>();
            this._SYS_CUSTOMIZEKP_CHG_USER = new System.Collections.Generic.List<SystemViewHeader>();
            this._SYS_CUSTOMIZEPO_REC_USER = new System.Collections.Generic.List<SystemViewItem>();
            this._SYS_CUSTOMIZEPO_CHG_USER = new System.Collections.Generic.List<SystemViewItem>();
            this._SYS_CUSTOMLOCALISATION_REC_USER = new System.Collections.Generic.List<SYS_CUSTOMLOCALISATION>();
            this._SYS_CUSTOMLOCALISATION_CHG_USER = new System.Collections.Generic.List<SYS_CUSTOMLOCALISATION>();
            this._SYS_CUSTOMLOCALISATIONKP_REC_USER = new System.Collections.Generic.List<SYS_CUSTOMLOCALISATIONKP>();
            this._SYS_CUSTOMLOCALISATIONKP_CHG_USER = new System.Collections.Generic.List<SYS_CUSTOMLOCALISATIONKP>();
            this._SYS_CUSTOMQUERIES_REC_USER = new System.Collections.Generic.List<SYS_CUSTOMQUERIES>();
            this._SYS_CUSTOMQUERIES_CHG_USER = new System.Collections.Generic.List<SYS_CUSTOMQUERIES>();
            this._CustomTable_CreatorID = new System.Collections.Generic.List<CustomTable>();
            this._CustomTable_ModifierID = new System.Collections.Generic.List<CustomTable>();
            // This pair adds the second and third CustomTableRight lists, after the
            // reverse-navigation _CustomTableRight near the top.
            this._CustomTableRight_CreatorID = new System.Collections.Generic.List<CustomTableRight>();
            this._CustomTableRight_ModifierID = new System.Collections.Generic.List<CustomTableRight>();
            this._SYS_DATABASEPERMISSION_REC_USER = new System.Collections.Generic.List<SYS_DATABASEPERMISSION>();
            this._SYS_DATABASEPERMISSION_CHG_USER = new System.Collections.Generic.List<SYS_DATABASEPERMISSION>();
            this._SYS_DATAGROUP_REC_USER = new System.Collections.Generic.List<SYS_DATAGROUP>();
            this._SYS_DATAGROUP_CHG_USER = new System.Collections.Generic.List<SYS_DATAGROUP>();
            this._SYS_DATAGROUPDICTIONARY_REC_USER = new System.Collections.Generic.List<SYS_DATAGROUPDICTIONARY>();
            this._SYS_DATAGROUPDICTIONARY_CHG_USER = new System.Collections.Generic.List<SYS_DATAGROUPDICTIONARY>();
            this._GroupRightItem_CreatorID = new System.Collections.Generic.List<GroupRightItem>();
            this._GroupRightItem_ModifierID = new System.Collections.Generic.List<GroupRightItem>();
            this._SYS_LEEGOOFIELD_REC_USER = new System.Collections.Generic.List<SYS_LEEGOOFIELD>();
            this._SYS_LEEGOOFIELD_CHG_USER = new System.Collections.Generic.List<SYS_LEEGOOFIELD>();
            this._SYS_LEEGOOTABLE_REC_USER = new System.Collections.Generic.List<SYS_LEEGOOTABLE>();
            this._SYS_LEEGOOTABLE_CHG_USER = new System.Collections.Generic.List<SYS_LEEGOOTABLE>();
            this._SYS_LOCALISATION_REC_USER = new System.Collections.Generic.List<SYS_LOCALISATION>();
            this._SYS_LOCALISATION_CHG_USER = new System.Collections.Generic.List<SYS_LOCALISATION>();
            this._SYS_LOCALISATIONKP_REC_USER = new System.Collections.Generic.List<SYS_LOCALISATIONKP>();
            this._SYS_LOCALISATIONKP_CHG_USER = new System.Collections.Generic.List<SYS_LOCALISATIONKP>();
            // SYS_LOG, and SYS_TRACELOG further down, get the same empty REC_USER/CHG_USER pair as
            // every other SYS_ type. This constructor gives no collection a starting capacity or
            // content of its own.
            this._SYS_LOG_REC_USER = new System.Collections.Generic.List<SYS_LOG>();
            this._SYS_LOG_CHG_USER = new System.Collections.Generic.List<SYS_LOG>();
            this._RegionProfile_CreatorID = new System.Collections.Generic.List<RegionProfile>();
            this._RegionProfile_ModifierID = new System.Collections.Generic.List<RegionProfile>();
            this._SYS_PROTOKOLLFIELDS_REC_USER = new System.Collections.Generic.List<SYS_PROTOKOLLFIELDS>();
            this._SYS_PROTOKOLLFIELDS_CHG_USER = new System.Collections.Generic.List<SYS_PROTOKOLLFIELDS>();
            this._SYS_SCRIPTSCOMPILATIONS_REC_USER = new System.Collections.Generic.List<SYS_SCRIPTSCOMPILATIONS>();
            this._SYS_SCRIPTSCOMPILATIONS_CHG_USER = new System.Collections.Generic.List<SYS_SCRIPTSCOMPILATIONS>();
            this._SYS_SCRIPTSKP_REC_USER = new System.Collections.Generic.List<SYS_SCRIPTSKP>();
            this._SYS_SCRIPTSKP_CHG_USER = new System.Collections.Generic.List<SYS_SCRIPTSKP>();
            // This pair holds the same element type as the singly named
            // _SYS_SCRIPTSTESTASSIGNMENTS at the top, making three independent lists of that type.
            this._SYS_SCRIPTSTESTASSIGNMENTS_REC_USER = new System.Collections.Generic.List<SYS_SCRIPTSTESTASSIGNMENTS>();
            this._SYS_SCRIPTSTESTASSIGNMENTS_CHG_USER = new System.Collections.Generic.List<SYS_SCRIPTSTESTASSIGNMENTS>();
            this._SYS_SCRIPTSVERSIONS_REC_USER = new System.Collections.Generic.List<SYS_SCRIPTSVERSIONS>();
            this._SYS_SCRIPTSVERSIONS_CHG_USER = new System.Collections.Generic.List<SYS_SCRIPTSVERSIONS>();
            this._SYS_SETTINGS_REC_USER = new System.Collections.Generic.List<SYS_SETTINGS>();
            this._SYS_SETTINGS_CHG_USER = new System.Collections.Generic.List<SYS_SETTINGS>();
            this._CustomToolRight_CreatorID = new System.Collections.Generic.List<CustomToolRight>();
            this._CustomToolRight_ModifierID = new System.Collections.Generic.List<CustomToolRight>();
            this._SYS_TOOLS_REC_USER = new System.Collections.Generic.List<SYS_TOOLS>();
            this._SYS_TOOLS_CHG_USER = new System.Collections.Generic.List<SYS_TOOLS>();
            // SYS_TOOLSDICTIONARY has its CHG_USER list assigned before its REC_USER list, the
            // reverse of the other SYS_ pairs. The order is harmless, as nothing here reads a
            // field.
            this._SYS_TOOLSDICTIONARY_CHG_USER = new System.Collections.Generic.List<SYS_TOOLSDICTIONARY>();
            this._SYS_TOOLSDICTIONARY_REC_USER = new System.Collections.Generic.List<SYS_TOOLSDICTIONARY>();
            this._SYS_TOOLSSCHEMA_REC_USER = new System.Collections.Generic.List<SYS_TOOLSSCHEMA>();
            this._SYS_TOOLSSCHEMA_CHG_USER = new System.Collections.Generic.List<SYS_TOOLSSCHEMA>();
            this._SYS_TRACELOG_REC_USER = new System.Collections.Generic.List<SYS_TRACELOG>();
            this._SYS_TRACELOG_CHG_USER = new System.Collections.Generic.List<SYS_TRACELOG>();
            this._SYS_TRANSLATION_REC_USER = new System.Collections.Generic.List<SYS_TRANSLATION>();
            this._SYS_TRANSLATION_CHG_USER = new System.Collections.Generic.List<SYS_TRANSLATION>();
            this._UnitsItem_CreatorID = new System.Collections.Generic.List<UnitsItem>();
            this._UnitsItem_ModifierID = new System.Collections.Generic.List<UnitsItem>();
            // SystemUserRole, SystemUserRoleGroup and LBUsergroup each receive a
            // CreatorID/ModifierID pair. These lists are separate from the group assignment lists
            // near the top.
            this._SystemUserRole_CreatorID = new System.Collections.Generic.List<SystemUserRole>();
            this._SystemUserRole_ModifierID = new System.Collections.Generic.List<SystemUserRole>();
            this._SystemUserRoleGroup_CreatorID = new System.Collections.Generic.List<SystemUserRoleGroup>();
            this._SystemUserRoleGroup_ModifierID = new System.Collections.Generic.List<SystemUserRoleGroup>();
            this._LBUsergroup_CreatorID = new System.Collections.Generic.List<LBUsergroup>();
            this._LBUsergroup_ModifierID = new System.Collections.Generic.List<LBUsergroup>();
            // These join _UserSettingItems as the second and third UserSettingItem lists.
            this._UserSettingItem_CreatorID = new System.Collections.Generic.List<UserSettingItem>();
            this._UserSettingItem_ModifierID = new System.Collections.Generic.List<UserSettingItem>();
            // This is the last allocation. Once it runs, every collection field set in this
            // constructor is non-null and empty. A collection field not listed here would keep the
            // reference-type default of null on an instance built by this constructor, unlike all
            // the rest.
            this._SYS_WAEHRUNGSKURSE_REC_USER = new System.Collections.Generic.List<SYS_WAEHRUNGSKURSE>();
            this._SYS_WAEHRUNGSKURSE_CHG_USER = new System.Collections.Generic.List<SYS_WAEHRUNGSKURSE>();
        }
    }
}
