/*
 * Gives the user entity many lists of related records, one list per record type and name suffix.
 * Almost every element type appears twice: once under a _CreatorID or _REC_USER suffix and once
 * under a _ModifierID or _CHG_USER suffix. Each property is a virtual wrapper over a backing field
 * with no logic of its own. Each also carries a protobuf-net field number and a data-contract
 * marker, so the same list can travel through either serializer. The field numbers run without
 * gaps from 5218 to 5295, which is 78 tags for 78 lists.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    public partial class LBUser : IChecksumProtected, ILBEntity, ICreatorModifier, ILBUser, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Tag 5218 is the protobuf field number, and protobuf-net writes every element of this
        /// list under it. It must stay unique within LBUser and unchanged once data has been stored
        /// or sent; otherwise older payloads map onto the wrong list or are skipped. As a worked
        /// key: an element is length-delimited (wire type 2), so its key is 5218 × 8 + 2 = 41746,
        /// which takes three varint bytes because it is above 16383.
        /// </summary>
        [ProtoBuf.ProtoMember(5218), DataMember()]
        public virtual IList<CompanyCustomValues> CompanyCustomValues_ModifierID
        {
            // The getter returns the field itself, not a copy, so adding to or removing from the
            // returned list changes what this user serializes.
            get { return _CompanyCustomValues_ModifierID; }
            // The setter replaces the whole list reference and accepts null without a check. It
            // only assigns the field, so this assignment raises no PropertyChanging or
            // PropertyChanged event.
            set { _CompanyCustomValues_ModifierID = value; }
        }

        /// <summary>
        /// Image takes two neighbouring tags: 5219 for the _CreatorID list and 5220 for the
        /// _ModifierID list. The two are linked only by name and tag order. They are separate list
        /// objects, and nothing here keeps their contents in step.
        /// </summary>
        [ProtoBuf.ProtoMember(5219), DataMember()]
        public virtual IList<Image> Image_CreatorID
        {
            // Callers get back exactly the reference last passed to the setter, so two callers
            // reading this property share one list.
            get { return _Image_CreatorID; }
            set { _Image_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5220), DataMember()]
        public virtual IList<Image> Image_ModifierID
        {
            get { return _Image_ModifierID; }
            set { _Image_ModifierID = value; }
        }

        /// <summary>
        /// A DataMember with no arguments makes the data-contract serializer use the property name,
        /// PersonItem_CreatorID, as the member name. Renaming the property therefore changes the
        /// contract even though protobuf tag 5221 stays the same.
        /// </summary>
        [ProtoBuf.ProtoMember(5221), DataMember()]
        public virtual IList<PersonItem> PersonItem_CreatorID
        {
            get { return _PersonItem_CreatorID; }
            set { _PersonItem_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5222), DataMember()]
        public virtual IList<PersonItem> PersonItem_ModifierID
        {
            get { return _PersonItem_ModifierID; }
            set { _PersonItem_ModifierID = value; }
        }

        /// <summary>
        /// Because the property is virtual, a derived type can override the accessors. Both
        /// serializers read and write through the property, so an override changes what is stored
        /// and restored, not just what callers see.
        /// </summary>
        [ProtoBuf.ProtoMember(5223), DataMember()]
        public virtual IList<ElementCalculationMaterialData> ElementCalculationMaterialData_CreatorID
        {
            get { return _ElementCalculationMaterialData_CreatorID; }
            set { _ElementCalculationMaterialData_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5224), DataMember()]
        public virtual IList<ElementCalculationMaterialData> ElementCalculationMaterialData_ModifierID
        {
            get { return _ElementCalculationMaterialData_ModifierID; }
            set { _ElementCalculationMaterialData_ModifierID = value; }
        }

        /// <summary>
        /// From tag 5225 the pairs use the _REC_USER / _CHG_USER suffixes. The suffix is part of
        /// the property name, and so of the data-contract member name. Renaming these to the
        /// _CreatorID style would change the serialized shape.
        /// </summary>
        [ProtoBuf.ProtoMember(5225), DataMember()]
        public virtual IList<STAMM_PRODGRP> STAMM_PRODGRP_REC_USER
        {
            get { return _STAMM_PRODGRP_REC_USER; }
            set { _STAMM_PRODGRP_REC_USER = value; }
        }

        /// <summary>
        /// Both lists in this pair hold STAMM_PRODGRP, so protobuf can tell them apart only by tag.
        /// Swapping 5225 and 5226 would still deserialize without error, but each list's content
        /// would land in the other.
        /// </summary>
        [ProtoBuf.ProtoMember(5226), DataMember()]
        public virtual IList<STAMM_PRODGRP> STAMM_PRODGRP_CHG_USER
        {
            get { return _STAMM_PRODGRP_CHG_USER; }
            set { _STAMM_PRODGRP_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5227), DataMember()]
        public virtual IList<STAMM_TEMPLATES> STAMM_TEMPLATES_REC_USER
        {
            get { return _STAMM_TEMPLATES_REC_USER; }
            set { _STAMM_TEMPLATES_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5228), DataMember()]
        public virtual IList<STAMM_TEMPLATES> STAMM_TEMPLATES_CHG_USER
        {
            get { return _STAMM_TEMPLATES_CHG_USER; }
            set { _STAMM_TEMPLATES_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5229), DataMember()]
        public virtual IList<STAMM_TEXT> STAMM_TEXT_REC_USER
        {
            get { return _STAMM_TEXT_REC_USER; }
            set { _STAMM_TEXT_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5230), DataMember()]
        public virtual IList<STAMM_TEXT> STAMM_TEXT_CHG_USER
        {
            get { return _STAMM_TEXT_CHG_USER; }
            set { _STAMM_TEXT_CHG_USER = value; }
        }

        /// <summary>
        /// SYS_APPLICATIONS uses tags 5231 and 5232. As with every pair here, the _REC_USER list
        /// takes the lower number and the _CHG_USER list the higher one.
        /// </summary>
        [ProtoBuf.ProtoMember(5231), DataMember()]
        public virtual IList<SYS_APPLICATIONS> SYS_APPLICATIONS_REC_USER
        {
            get { return _SYS_APPLICATIONS_REC_USER; }
            set { _SYS_APPLICATIONS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5232), DataMember()]
        public virtual IList<SYS_APPLICATIONS> SYS_APPLICATIONS_CHG_USER
        {
            get { return _SYS_APPLICATIONS_CHG_USER; }
            set { _SYS_APPLICATIONS_CHG_USER = value; }
        }

        /// <summary>
        /// These lists hold LBUserLogin elements, a type separate from LBUser, so the user does not
        /// list itself here. Tags 5233 and 5234 keep the creator-then-modifier order.
        /// </summary>
        [ProtoBuf.ProtoMember(5233), DataMember()]
        public virtual IList<LBUserLogin> LBUserLogin_CreatorID
        {
            get { return _LBUserLogin_CreatorID; }
            set { _LBUserLogin_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5234), DataMember()]
        public virtual IList<LBUserLogin> LBUserLogin_ModifierID
        {
            get { return _LBUserLogin_ModifierID; }
            set { _LBUserLogin_ModifierID = value; }
        }

        [ProtoBuf.ProtoMember(5235), DataMember()]
        public virtual IList<LBUsergroupAssignment> LBUsergroupAssignment_CreatorID
        {
            get { return _LBUsergroupAssignment_CreatorID; }
            set { _LBUsergroupAssignment_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5236), DataMember()]
        public virtual IList<LBUsergroupAssignment> LBUsergroupAssignment_ModifierID
        {
            get { return _LBUsergroupAssignment_ModifierID; }
            set { _LBUsergroupAssignment_ModifierID = value; }
        }

        /// <summary>
        /// By default, protobuf-net adds incoming elements to a list already present on the object
        /// rather than replacing it. If the same user instance is read twice, it can end up holding
        /// entries from both payloads.
        /// </summary>
        [ProtoBuf.ProtoMember(5237), DataMember()]
        public virtual IList<SYS_CODES> SYS_CODES_REC_USER
        {
            get { return _SYS_CODES_REC_USER; }
            set { _SYS_CODES_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5238), DataMember()]
        public virtual IList<SYS_CODES> SYS_CODES_CHG_USER
        {
            get { return _SYS_CODES_CHG_USER; }
            set { _SYS_CODES_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5239), DataMember()]
        public virtual IList<SYS_CODES_MAPPING> SYS_CODES_MAPPING_REC_USER
        {
            get { return _SYS_CODES_MAPPING_REC_USER; }
            set { _SYS_CODES_MAPPING_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5240), DataMember()]
        public virtual IList<SYS_CODES_MAPPING> SYS_CODES_MAPPING_CHG_USER
        {
            get { return _SYS_CODES_MAPPING_CHG_USER; }
            set { _SYS_CODES_MAPPING_CHG_USER = value; }
        }

        /// <summary>
        /// Each list is its own storage. Clearing SYS_COMPLEMENTTABLES_REC_USER has no effect on
        /// SYS_COMPLEMENTTABLES_CHG_USER, even though both hold the same element type.
        /// </summary>
        [ProtoBuf.ProtoMember(5241), DataMember()]
        public virtual IList<SYS_COMPLEMENTTABLES> SYS_COMPLEMENTTABLES_REC_USER
        {
            get { return _SYS_COMPLEMENTTABLES_REC_USER; }
            set { _SYS_COMPLEMENTTABLES_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5242), DataMember()]
        public virtual IList<SYS_COMPLEMENTTABLES> SYS_COMPLEMENTTABLES_CHG_USER
        {
            get { return _SYS_COMPLEMENTTABLES_CHG_USER; }
            set { _SYS_COMPLEMENTTABLES_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5243), DataMember()]
        public virtual IList<SYS_CUSTOMCLAIMS> SYS_CUSTOMCLAIMS_REC_USER
        {
            get { return _SYS_CUSTOMCLAIMS_REC_USER; }
            set { _SYS_CUSTOMCLAIMS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5244), DataMember()]
        public virtual IList<SYS_CUSTOMCLAIMS> SYS_CUSTOMCLAIMS_CHG_USER
        {
            get { return _SYS_CUSTOMCLAIMS_CHG_USER; }
            set { _SYS_CUSTOMCLAIMS_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5245), DataMember()]
        public virtual IList<SYS_CUSTOMIZEAVAILABLE> SYS_CUSTOMIZEAVAILABLE_REC_USER
        {
            get { return _SYS_CUSTOMIZEAVAILABLE_REC_USER; }
            set { _SYS_CUSTOMIZEAVAILABLE_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5246), DataMember()]
        public virtual IList<SYS_CUSTOMIZEAVAILABLE> SYS_CUSTOMIZEAVAILABLE_CHG_USER
        {
            get { return _SYS_CUSTOMIZEAVAILABLE_CHG_USER; }
            set { _SYS_CUSTOMIZEAVAILABLE_CHG_USER = value; }
        }

        /// <summary>
        /// The SYS_CUSTOMIZEKP pair holds SystemViewHeader objects, so here the property name does
        /// not match the element type. Code that searches by type must look for SystemViewHeader,
        /// while serialized data uses this property name and tag 5247.
        /// </summary>
        [ProtoBuf.ProtoMember(5247), DataMember()]
        public virtual IList<SystemViewHeader> SYS_CUSTOMIZEKP_REC_USER
        {
            get { return _SYS_CUSTOMIZEKP_REC_USER; }
            set { _SYS_CUSTOMIZEKP_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5248), DataMember()]
        public virtual IList<SystemViewHeader> SYS_CUSTOMIZEKP_CHG_USER
        {
            get { return _SYS_CUSTOMIZEKP_CHG_USER; }
            set { _SYS_CUSTOMIZEKP_CHG_USER = value; }
        }

        /// <summary>
        /// In the same way, the SYS_CUSTOMIZEPO pair at tags 5249 and 5250 holds SystemViewItem
        /// objects rather than a type named after the property.
        /// </summary>
        [ProtoBuf.ProtoMember(5249), DataMember()]
        public virtual IList<SystemViewItem> SYS_CUSTOMIZEPO_REC_USER
        {
            get { return _SYS_CUSTOMIZEPO_REC_USER; }
            set { _SYS_CUSTOMIZEPO_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5250), DataMember()]
        public virtual IList<SystemViewItem> SYS_CUSTOMIZEPO_CHG_USER
        {
            get { return _SYS_CUSTOMIZEPO_CHG_USER; }
            set { _SYS_CUSTOMIZEPO_CHG_USER = value; }
        }

        /// <summary>
        /// SYS_CUSTOMLOCALISATION (5251, 5252) and SYS_CUSTOMLOCALISATIONKP (5253, 5254) are
        /// separate element types with separate tags. Similar names do not mean shared lists.
        /// </summary>
        [ProtoBuf.ProtoMember(5251), DataMember()]
        public virtual IList<SYS_CUSTOMLOCALISATION> SYS_CUSTOMLOCALISATION_REC_USER
        {
            get { return _SYS_CUSTOMLOCALISATION_REC_USER; }
            set { _SYS_CUSTOMLOCALISATION_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5252), DataMember()]
        public virtual IList<SYS_CUSTOMLOCALISATION> SYS_CUSTOMLOCALISATION_CHG_USER
        {
            get { return _SYS_CUSTOMLOCALISATION_CHG_USER; }
            set { _SYS_CUSTOMLOCALISATION_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5253), DataMember()]
        public virtual IList<SYS_CUSTOMLOCALISATIONKP> SYS_CUSTOMLOCALISATIONKP_REC_USER
        {
            get { return _SYS_CUSTOMLOCALISATIONKP_REC_USER; }
            set { _SYS_CUSTOMLOCALISATIONKP_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5254), DataMember()]
        public virtual IList<SYS_CUSTOMLOCALISATIONKP> SYS_CUSTOMLOCALISATIONKP_CHG_USER
        {
            get { return _SYS_CUSTOMLOCALISATIONKP_CHG_USER; }
            set { _SYS_CUSTOMLOCALISATIONKP_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5255), DataMember()]
        public virtual IList<SYS_CUSTOMQUERIES> SYS_CUSTOMQUERIES_REC_USER
        {
            get { return _SYS_CUSTOMQUERIES_REC_USER; }
            set { _SYS_CUSTOMQUERIES_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5256), DataMember()]
        public virtual IList<SYS_CUSTOMQUERIES> SYS_CUSTOMQUERIES_CHG_USER
        {
            get { return _SYS_CUSTOMQUERIES_CHG_USER; }
            set { _SYS_CUSTOMQUERIES_CHG_USER = value; }
        }

        /// <summary>
        /// CustomTable and CustomTableRight switch back to the _CreatorID / _ModifierID suffixes at
        /// tags 5257 to 5260. Since the suffix style changes between neighbouring pairs, the tag
        /// number, not the name pattern, is the reliable ordering key.
        /// </summary>
        [ProtoBuf.ProtoMember(5257), DataMember()]
        public virtual IList<CustomTable> CustomTable_CreatorID
        {
            get { return _CustomTable_CreatorID; }
            set { _CustomTable_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5258), DataMember()]
        public virtual IList<CustomTable> CustomTable_ModifierID
        {
            get { return _CustomTable_ModifierID; }
            set { _CustomTable_ModifierID = value; }
        }

        [ProtoBuf.ProtoMember(5259), DataMember()]
        public virtual IList<CustomTableRight> CustomTableRight_CreatorID
        {
            get { return _CustomTableRight_CreatorID; }
            set { _CustomTableRight_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5260), DataMember()]
        public virtual IList<CustomTableRight> CustomTableRight_ModifierID
        {
            get { return _CustomTableRight_ModifierID; }
            set { _CustomTableRight_ModifierID = value; }
        }

        /// <summary>
        /// The setter stores null if given null, so any of these lists can be null after such an
        /// assignment. Code that iterates them has to allow for that.
        /// </summary>
        [ProtoBuf.ProtoMember(5261), DataMember()]
        public virtual IList<SYS_DATABASEPERMISSION> SYS_DATABASEPERMISSION_REC_USER
        {
            get { return _SYS_DATABASEPERMISSION_REC_USER; }
            set { _SYS_DATABASEPERMISSION_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5262), DataMember()]
        public virtual IList<SYS_DATABASEPERMISSION> SYS_DATABASEPERMISSION_CHG_USER
        {
            get { return _SYS_DATABASEPERMISSION_CHG_USER; }
            set { _SYS_DATABASEPERMISSION_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5263), DataMember()]
        public virtual IList<SYS_DATAGROUP> SYS_DATAGROUP_REC_USER
        {
            get { return _SYS_DATAGROUP_REC_USER; }
            set { _SYS_DATAGROUP_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5264), DataMember()]
        public virtual IList<SYS_DATAGROUP> SYS_DATAGROUP_CHG_USER
        {
            get { return _SYS_DATAGROUP_CHG_USER; }
            set { _SYS_DATAGROUP_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5265), DataMember()]
        public virtual IList<SYS_DATAGROUPDICTIONARY> SYS_DATAGROUPDICTIONARY_REC_USER
        {
            get { return _SYS_DATAGROUPDICTIONARY_REC_USER; }
            set { _SYS_DATAGROUPDICTIONARY_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5266), DataMember()]
        public virtual IList<SYS_DATAGROUPDICTIONARY> SYS_DATAGROUPDICTIONARY_CHG_USER
        {
            get { return _SYS_DATAGROUPDICTIONARY_CHG_USER; }
            set { _SYS_DATAGROUPDICTIONARY_CHG_USER = value; }
        }

        /// <summary>
        /// GroupRightItem takes tags 5267 and 5268. Adding a new pair anywhere needs fresh numbers
        /// that no other member of LBUser uses. Reusing or shifting an existing number changes how
        /// stored data is read back.
        /// </summary>
        [ProtoBuf.ProtoMember(5267), DataMember()]
        public virtual IList<GroupRightItem> GroupRightItem_CreatorID
        {
            get { return _GroupRightItem_CreatorID; }
            set { _GroupRightItem_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5268), DataMember()]
        public virtual IList<GroupRightItem> GroupRightItem_ModifierID
        {
            get { return _GroupRightItem_ModifierID; }
            set { _GroupRightItem_ModifierID = value; }
        }

        [ProtoBuf.ProtoMember(5269), DataMember()]
        public virtual IList<SYS_LEEGOOFIELD> SYS_LEEGOOFIELD_REC_USER
        {
            get { return _SYS_LEEGOOFIELD_REC_USER; }
            set { _SYS_LEEGOOFIELD_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5270), DataMember()]
        public virtual IList<SYS_LEEGOOFIELD> SYS_LEEGOOFIELD_CHG_USER
        {
            get { return _SYS_LEEGOOFIELD_CHG_USER; }
            set { _SYS_LEEGOOFIELD_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5271), DataMember()]
        public virtual IList<SYS_LEEGOOTABLE> SYS_LEEGOOTABLE_REC_USER
        {
            get { return _SYS_LEEGOOTABLE_REC_USER; }
            set { _SYS_LEEGOOTABLE_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5272), DataMember()]
        public virtual IList<SYS_LEEGOOTABLE> SYS_LEEGOOTABLE_CHG_USER
        {
            get { return _SYS_LEEGOOTABLE_CHG_USER; }
            set { _SYS_LEEGOOTABLE_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5273), DataMember()]
        public virtual IList<SYS_LOCALISATION> SYS_LOCALISATION_REC_USER
        {
            get { return _SYS_LOCALISATION_REC_USER; }
            set { _SYS_LOCALISATION_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5274), DataMember()]
        public virtual IList<SYS_LOCALISATION> SYS_LOCALISATION_CHG_USER
        {
            get { return _SYS_LOCALISATION_CHG_USER; }
            set { _SYS_LOCALISATION_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5275), DataMember()]
        public virtual IList<SYS_LOCALISATIONKP> SYS_LOCALISATIONKP_REC_USER
        {
            get { return _SYS_LOCALISATIONKP_REC_USER; }
            set { _SYS_LOCALISATIONKP_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5276), DataMember()]
        public virtual IList<SYS_LOCALISATIONKP> SYS_LOCALISATIONKP_CHG_USER
        {
            get { return _SYS_LOCALISATIONKP_CHG_USER; }
            set { _SYS_LOCALISATIONKP_CHG_USER = value; }
        }

        /// <summary>
        /// SYS_LOG lists use tags 5277 and 5278. Each element is written as its own field
        /// occurrence under that tag, so serialized size grows with the number of entries.
        /// </summary>
        [ProtoBuf.ProtoMember(5277), DataMember()]
        public virtual IList<SYS_LOG> SYS_LOG_REC_USER
        {
            get { return _SYS_LOG_REC_USER; }
            set { _SYS_LOG_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5278), DataMember()]
        public virtual IList<SYS_LOG> SYS_LOG_CHG_USER
        {
            get { return _SYS_LOG_CHG_USER; }
            set { _SYS_LOG_CHG_USER = value; }
        }

        /// <summary>
        /// RegionProfile, at tags 5279 and 5280, is another pair using the _CreatorID / _ModifierID
        /// suffix in the middle of the _REC_USER run. It keeps the same creator-lower,
        /// modifier-higher tag order.
        /// </summary>
        [ProtoBuf.ProtoMember(5279), DataMember()]
        public virtual IList<RegionProfile> RegionProfile_CreatorID
        {
            get { return _RegionProfile_CreatorID; }
            set { _RegionProfile_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5280), DataMember()]
        public virtual IList<RegionProfile> RegionProfile_ModifierID
        {
            get { return _RegionProfile_ModifierID; }
            set { _RegionProfile_ModifierID = value; }
        }

        [ProtoBuf.ProtoMember(5281), DataMember()]
        public virtual IList<SYS_PROTOKOLLFIELDS> SYS_PROTOKOLLFIELDS_REC_USER
        {
            get { return _SYS_PROTOKOLLFIELDS_REC_USER; }
            set { _SYS_PROTOKOLLFIELDS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5282), DataMember()]
        public virtual IList<SYS_PROTOKOLLFIELDS> SYS_PROTOKOLLFIELDS_CHG_USER
        {
            get { return _SYS_PROTOKOLLFIELDS_CHG_USER; }
            set { _SYS_PROTOKOLLFIELDS_CHG_USER = value; }
        }

        /// <summary>
        /// The four SYS_SCRIPTS element types take eight consecutive tags, 5283 to 5290, in the
        /// order COMPILATIONS, KP, TESTASSIGNMENTS, VERSIONS. Each type has its _REC_USER list
        /// first.
        /// </summary>
        [ProtoBuf.ProtoMember(5283), DataMember()]
        public virtual IList<SYS_SCRIPTSCOMPILATIONS> SYS_SCRIPTSCOMPILATIONS_REC_USER
        {
            get { return _SYS_SCRIPTSCOMPILATIONS_REC_USER; }
            set { _SYS_SCRIPTSCOMPILATIONS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5284), DataMember()]
        public virtual IList<SYS_SCRIPTSCOMPILATIONS> SYS_SCRIPTSCOMPILATIONS_CHG_USER
        {
            get { return _SYS_SCRIPTSCOMPILATIONS_CHG_USER; }
            set { _SYS_SCRIPTSCOMPILATIONS_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5285), DataMember()]
        public virtual IList<SYS_SCRIPTSKP> SYS_SCRIPTSKP_REC_USER
        {
            get { return _SYS_SCRIPTSKP_REC_USER; }
            set { _SYS_SCRIPTSKP_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5286), DataMember()]
        public virtual IList<SYS_SCRIPTSKP> SYS_SCRIPTSKP_CHG_USER
        {
            get { return _SYS_SCRIPTSKP_CHG_USER; }
            set { _SYS_SCRIPTSKP_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5287), DataMember()]
        public virtual IList<SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS_REC_USER
        {
            get { return _SYS_SCRIPTSTESTASSIGNMENTS_REC_USER; }
            set { _SYS_SCRIPTSTESTASSIGNMENTS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5288), DataMember()]
        public virtual IList<SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS_CHG_USER
        {
            get { return _SYS_SCRIPTSTESTASSIGNMENTS_CHG_USER; }
            set { _SYS_SCRIPTSTESTASSIGNMENTS_CHG_USER = value; }
        }

        [ProtoBuf.ProtoMember(5289), DataMember()]
        public virtual IList<SYS_SCRIPTSVERSIONS> SYS_SCRIPTSVERSIONS_REC_USER
        {
            get { return _SYS_SCRIPTSVERSIONS_REC_USER; }
            set { _SYS_SCRIPTSVERSIONS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5290), DataMember()]
        public virtual IList<SYS_SCRIPTSVERSIONS> SYS_SCRIPTSVERSIONS_CHG_USER
        {
            get { return _SYS_SCRIPTSVERSIONS_CHG_USER; }
            set { _SYS_SCRIPTSVERSIONS_CHG_USER = value; }
        }

        /// <summary>
        /// SYS_SETTINGS uses tags 5291 and 5292. Both accessors are plain field access, so reading
        /// either list costs nothing beyond returning the reference.
        /// </summary>
        [ProtoBuf.ProtoMember(5291), DataMember()]
        public virtual IList<SYS_SETTINGS> SYS_SETTINGS_REC_USER
        {
            get { return _SYS_SETTINGS_REC_USER; }
            set { _SYS_SETTINGS_REC_USER = value; }
        }

        [ProtoBuf.ProtoMember(5292), DataMember()]
        public virtual IList<SYS_SETTINGS> SYS_SETTINGS_CHG_USER
        {
            get { return _SYS_SETTINGS_CHG_USER; }
            set { _SYS_SETTINGS_CHG_USER = value; }
        }

        /// <summary>
        /// CustomToolRight, at tags 5293 and 5294, is the last pair in the file with the _CreatorID
        /// / _ModifierID suffix.
        /// </summary>
        [ProtoBuf.ProtoMember(5293), DataMember()]
        public virtual IList<CustomToolRight> CustomToolRight_CreatorID
        {
            get { return _CustomToolRight_CreatorID; }
            set { _CustomToolRight_CreatorID = value; }
        }

        [ProtoBuf.ProtoMember(5294), DataMember()]
        public virtual IList<CustomToolRight> CustomToolRight_ModifierID
        {
            get { return _CustomToolRight_ModifierID; }
            set { _CustomToolRight_ModifierID = value; }
        }

        /// <summary>
        /// SYS_TOOLS_REC_USER takes tag 5295, directly after 5294. It is the only list in this file
        /// with no second list of the same element type.
        /// </summary>
        [ProtoBuf.ProtoMember(5295), DataMember()]
        public virtual IList<SYS_TOOLS> SYS_TOOLS_REC_USER
        {
            // Like the other getters, this returns the stored reference unchanged and creates no
            // list on demand.
            get { return _SYS_TOOLS_REC_USER; }
            // Assigning here replaces any earlier list, and the previous list object is no longer
            // reachable through this property.
            set { _SYS_TOOLS_REC_USER = value; }
        }
    }
}
