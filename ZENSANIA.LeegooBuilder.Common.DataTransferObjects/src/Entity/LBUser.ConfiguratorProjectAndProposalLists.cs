/*
 * Declares a portion of the LBUser data transfer object as a long run of list-valued properties,
 * each exposing a collection of another entity type through a plain get/set pair over a backing
 * field. Each property carries both a protobuf-net ProtoMember tag and a DataContract DataMember,
 * so the same list travels through either serializer. The entity types mostly appear in pairs: one
 * list suffixed _REC_USER or _CreatorID and one suffixed _CHG_USER or _ModifierID, with
 * consecutive tags from 5057 to 5137. No accessor validates, copies or lazily creates a list, and
 * none raises change notifications. Callers therefore share and mutate the stored lists directly.
 */
#pragma warning disable CS1591
#pragma warning disable 0169, 1591, 612
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for LBUser in the schema.
    /// </summary>
    public partial class LBUser : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IChecksumProtected, ILBEntity, ICreatorModifier, ILBUser
    {
        /// <summary>
        /// Tags in this run rise by exactly one per property, starting here at 5057: the odd tag
        /// goes to the first list of a pair and the even tag to the second. protobuf-net identifies
        /// members on the wire by tag alone, so each number must stay unique within LBUser and must
        /// never be reassigned once data has been written with it.
        /// </summary>
        [ProtoMember(5057)]
        [DataMember]
        public virtual IList<FO_CONFIGURATOR_DATACARDDICTIONARY> FO_CONFIGURATOR_DATACARDDICTIONARY_REC_USER
        {
            // Every getter in this run only reads the backing field and builds no list of its own,
            // so it returns exactly what was last assigned or deserialized.
            get
            {
                // The caller receives the stored IList reference itself, not a copy. Items added
                // or removed through it change this object's contents, and anyone holding the same
                // reference sees the change.
                return _FO_CONFIGURATOR_DATACARDDICTIONARY_REC_USER;
            }

            // The setters here perform no check or conversion, so null, an empty list or a list
            // shared with another object are all accepted as given.
            set
            {
                // Assignment replaces the reference outright without raising PropertyChanging or
                // PropertyChanged, although the class implements both interfaces. Anything bound
                // to this property is therefore not told the list was swapped.
                _FO_CONFIGURATOR_DATACARDDICTIONARY_REC_USER = value;
            }
        }
        /// <summary>
        /// This is the second half of the pair opened at 5057 and holds the same element type. The
        /// two properties keep independent references, so the same entity can appear in both lists,
        /// and editing one list leaves the other untouched unless both were set to one instance.
        /// </summary>
        [ProtoMember(5058)]
        [DataMember]
        public virtual IList<FO_CONFIGURATOR_DATACARDDICTIONARY> FO_CONFIGURATOR_DATACARDDICTIONARY_CHG_USER
        {
            get
            {
                // Returns whichever list was stored last; it has no link to the 5057 list beyond
                // sharing the element type.
                return _FO_CONFIGURATOR_DATACARDDICTIONARY_CHG_USER;
            }

            set
            {
                _FO_CONFIGURATOR_DATACARDDICTIONARY_CHG_USER = value;
            }
        }
        /// <summary>
        /// Renaming one of these properties keeps protobuf data readable, because only tag 5059 is
        /// written. DataMember without an explicit Name, however, uses the member name, so
        /// DataContract payloads produced before the rename would no longer map to it.
        /// </summary>
        [ProtoMember(5059)]
        [DataMember]
        public virtual IList<FO_CONFIGURATORKP> FO_CONFIGURATORKP_REC_USER
        {
            get
            {
                // Because the returned list is live, iterating it while another caller mutates it
                // can throw the usual collection-modified exception of the concrete list type.
                return _FO_CONFIGURATORKP_REC_USER;
            }

            set
            {
                _FO_CONFIGURATORKP_REC_USER = value;
            }
        }
        /// <summary>
        /// The tag for the second list of a pair is always one above the first: 5059 + 1 = 5060
        /// here.
        /// </summary>
        [ProtoMember(5060)]
        [DataMember]
        public virtual IList<FO_CONFIGURATORKP> FO_CONFIGURATORKP_CHG_USER
        {
            get
            {
                return _FO_CONFIGURATORKP_CHG_USER;
            }

            set
            {
                _FO_CONFIGURATORKP_CHG_USER = value;
            }
        }
        /// <summary>
        /// The first tag of the k-th pair, counting from zero, is 5057 + 2k. FO_FORMEL is pair 2,
        /// giving 5057 + 4 = 5061 here and 5062 on the next property.
        /// </summary>
        [ProtoMember(5061)]
        [DataMember]
        public virtual IList<FO_FORMEL> FO_FORMEL_REC_USER
        {
            get
            {
                return _FO_FORMEL_REC_USER;
            }

            set
            {
                // Assigning null here makes the getter return null afterwards, so readers of
                // FO_FORMEL_REC_USER must allow for that as well as for an empty list.
                _FO_FORMEL_REC_USER = value;
            }
        }
        [ProtoMember(5062)]
        [DataMember]
        public virtual IList<FO_FORMEL> FO_FORMEL_CHG_USER
        {
            get
            {
                return _FO_FORMEL_CHG_USER;
            }

            set
            {
                _FO_FORMEL_CHG_USER = value;
            }
        }
        /// <summary>
        /// Changing a list's element type while keeping its tag changes what the bytes under that
        /// tag decode into. Data already written under 5063 would then no longer be read back as
        /// before.
        /// </summary>
        [ProtoMember(5063)]
        [DataMember]
        public virtual IList<FO_GUIDEFS> FO_GUIDEFS_REC_USER
        {
            get
            {
                return _FO_GUIDEFS_REC_USER;
            }

            set
            {
                _FO_GUIDEFS_REC_USER = value;
            }
        }
        [ProtoMember(5064)]
        [DataMember]
        public virtual IList<FO_GUIDEFS> FO_GUIDEFS_CHG_USER
        {
            get
            {
                return _FO_GUIDEFS_CHG_USER;
            }

            set
            {
                _FO_GUIDEFS_CHG_USER = value;
            }
        }
        /// <summary>
        /// The DICTIONARY-suffixed types get their own pair of tags, 5065 and 5066. They are placed
        /// straight after their base type's pair, so that placement follows the same odd/even rule.
        /// </summary>
        [ProtoMember(5065)]
        [DataMember]
        public virtual IList<FO_GUIDEFSDICTIONARY> FO_GUIDEFSDICTIONARY_REC_USER
        {
            get
            {
                return _FO_GUIDEFSDICTIONARY_REC_USER;
            }

            set
            {
                _FO_GUIDEFSDICTIONARY_REC_USER = value;
            }
        }
        [ProtoMember(5066)]
        [DataMember]
        public virtual IList<FO_GUIDEFSDICTIONARY> FO_GUIDEFSDICTIONARY_CHG_USER
        {
            get
            {
                return _FO_GUIDEFSDICTIONARY_CHG_USER;
            }

            set
            {
                _FO_GUIDEFSDICTIONARY_CHG_USER = value;
            }
        }
        /// <summary>
        /// Each property is virtual, so a derived type can override the accessors. Code reading
        /// through an LBUser reference would then run the override rather than the plain field
        /// access shown here.
        /// </summary>
        [ProtoMember(5067)]
        [DataMember]
        public virtual IList<FO_LOOKUP> FO_LOOKUP_REC_USER
        {
            get
            {
                return _FO_LOOKUP_REC_USER;
            }

            set
            {
                // As with every setter in the run, the incoming list is kept by reference. Later
                // changes the caller makes to it appear in FO_LOOKUP_REC_USER without another
                // assignment.
                _FO_LOOKUP_REC_USER = value;
            }
        }
        [ProtoMember(5068)]
        [DataMember]
        public virtual IList<FO_LOOKUP> FO_LOOKUP_CHG_USER
        {
            get
            {
                return _FO_LOOKUP_CHG_USER;
            }

            set
            {
                _FO_LOOKUP_CHG_USER = value;
            }
        }
        /// <summary>
        /// FO_MERKMALDEF begins a block of MERKMAL-prefixed types that keeps the same pairing. Its
        /// tags are 5069 and 5070, i.e. pair 6, since 5057 + 12 = 5069.
        /// </summary>
        [ProtoMember(5069)]
        [DataMember]
        public virtual IList<FO_MERKMALDEF> FO_MERKMALDEF_REC_USER
        {
            get
            {
                return _FO_MERKMALDEF_REC_USER;
            }

            set
            {
                _FO_MERKMALDEF_REC_USER = value;
            }
        }
        [ProtoMember(5070)]
        [DataMember]
        public virtual IList<FO_MERKMALDEF> FO_MERKMALDEF_CHG_USER
        {
            get
            {
                return _FO_MERKMALDEF_CHG_USER;
            }

            set
            {
                _FO_MERKMALDEF_CHG_USER = value;
            }
        }
        /// <summary>
        /// Dictionary-suffixed types stay adjacent to their base type here too, taking 5071 and
        /// 5072 right after FO_MERKMALDEF's 5069 and 5070.
        /// </summary>
        [ProtoMember(5071)]
        [DataMember]
        public virtual IList<FO_MERKMALDEFDICTIONARY> FO_MERKMALDEFDICTIONARY_REC_USER
        {
            get
            {
                return _FO_MERKMALDEFDICTIONARY_REC_USER;
            }

            set
            {
                _FO_MERKMALDEFDICTIONARY_REC_USER = value;
            }
        }
        [ProtoMember(5072)]
        [DataMember]
        public virtual IList<FO_MERKMALDEFDICTIONARY> FO_MERKMALDEFDICTIONARY_CHG_USER
        {
            get
            {
                return _FO_MERKMALDEFDICTIONARY_CHG_USER;
            }

            set
            {
                _FO_MERKMALDEFDICTIONARY_CHG_USER = value;
            }
        }
        [ProtoMember(5073)]
        [DataMember]
        public virtual IList<FO_MERKMALGRP> FO_MERKMALGRP_REC_USER
        {
            get
            {
                return _FO_MERKMALGRP_REC_USER;
            }

            set
            {
                _FO_MERKMALGRP_REC_USER = value;
            }
        }
        [ProtoMember(5074)]
        [DataMember]
        public virtual IList<FO_MERKMALGRP> FO_MERKMALGRP_CHG_USER
        {
            get
            {
                return _FO_MERKMALGRP_CHG_USER;
            }

            set
            {
                _FO_MERKMALGRP_CHG_USER = value;
            }
        }
        [ProtoMember(5075)]
        [DataMember]
        public virtual IList<FO_MERKMALGRPDICTIONARY> FO_MERKMALGRPDICTIONARY_REC_USER
        {
            get
            {
                return _FO_MERKMALGRPDICTIONARY_REC_USER;
            }

            set
            {
                _FO_MERKMALGRPDICTIONARY_REC_USER = value;
            }
        }
        [ProtoMember(5076)]
        [DataMember]
        public virtual IList<FO_MERKMALGRPDICTIONARY> FO_MERKMALGRPDICTIONARY_CHG_USER
        {
            get
            {
                return _FO_MERKMALGRPDICTIONARY_CHG_USER;
            }

            set
            {
                _FO_MERKMALGRPDICTIONARY_CHG_USER = value;
            }
        }
        /// <summary>
        /// The four MERKMALLOG types, AT, BM, BT and KP, occupy 5077 through 5084 as four
        /// back-to-back pairs. Inserting a new pair between them would require new tags beyond the
        /// used range rather than renumbering these.
        /// </summary>
        [ProtoMember(5077)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGAT> FO_MERKMALLOGAT_REC_USER
        {
            get
            {
                return _FO_MERKMALLOGAT_REC_USER;
            }

            set
            {
                _FO_MERKMALLOGAT_REC_USER = value;
            }
        }
        [ProtoMember(5078)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGAT> FO_MERKMALLOGAT_CHG_USER
        {
            get
            {
                return _FO_MERKMALLOGAT_CHG_USER;
            }

            set
            {
                _FO_MERKMALLOGAT_CHG_USER = value;
            }
        }
        [ProtoMember(5079)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGBM> FO_MERKMALLOGBM_REC_USER
        {
            get
            {
                return _FO_MERKMALLOGBM_REC_USER;
            }

            set
            {
                _FO_MERKMALLOGBM_REC_USER = value;
            }
        }
        [ProtoMember(5080)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGBM> FO_MERKMALLOGBM_CHG_USER
        {
            get
            {
                return _FO_MERKMALLOGBM_CHG_USER;
            }

            set
            {
                _FO_MERKMALLOGBM_CHG_USER = value;
            }
        }
        /// <summary>
        /// Tag 5081 is pair 12, from 5057 + 2 × 12 = 5081, and its partner below takes 5082.
        /// </summary>
        [ProtoMember(5081)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGBT> FO_MERKMALLOGBT_REC_USER
        {
            get
            {
                return _FO_MERKMALLOGBT_REC_USER;
            }

            set
            {
                _FO_MERKMALLOGBT_REC_USER = value;
            }
        }
        [ProtoMember(5082)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGBT> FO_MERKMALLOGBT_CHG_USER
        {
            get
            {
                return _FO_MERKMALLOGBT_CHG_USER;
            }

            set
            {
                _FO_MERKMALLOGBT_CHG_USER = value;
            }
        }
        [ProtoMember(5083)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGKP> FO_MERKMALLOGKP_REC_USER
        {
            get
            {
                return _FO_MERKMALLOGKP_REC_USER;
            }

            set
            {
                _FO_MERKMALLOGKP_REC_USER = value;
            }
        }
        [ProtoMember(5084)]
        [DataMember]
        public virtual IList<FO_MERKMALLOGKP> FO_MERKMALLOGKP_CHG_USER
        {
            get
            {
                return _FO_MERKMALLOGKP_CHG_USER;
            }

            set
            {
                _FO_MERKMALLOGKP_CHG_USER = value;
            }
        }
        /// <summary>
        /// FO_MERKMALVAL takes 5085 and 5086; its dictionary type follows with 5087 and 5088, so
        /// the value type and its dictionary stay together in tag order.
        /// </summary>
        [ProtoMember(5085)]
        [DataMember]
        public virtual IList<FO_MERKMALVAL> FO_MERKMALVAL_REC_USER
        {
            get
            {
                return _FO_MERKMALVAL_REC_USER;
            }

            set
            {
                _FO_MERKMALVAL_REC_USER = value;
            }
        }
        [ProtoMember(5086)]
        [DataMember]
        public virtual IList<FO_MERKMALVAL> FO_MERKMALVAL_CHG_USER
        {
            get
            {
                return _FO_MERKMALVAL_CHG_USER;
            }

            set
            {
                _FO_MERKMALVAL_CHG_USER = value;
            }
        }
        [ProtoMember(5087)]
        [DataMember]
        public virtual IList<FO_MERKMALVALDICTIONARY> FO_MERKMALVALDICTIONARY_REC_USER
        {
            get
            {
                return _FO_MERKMALVALDICTIONARY_REC_USER;
            }

            set
            {
                _FO_MERKMALVALDICTIONARY_REC_USER = value;
            }
        }
        [ProtoMember(5088)]
        [DataMember]
        public virtual IList<FO_MERKMALVALDICTIONARY> FO_MERKMALVALDICTIONARY_CHG_USER
        {
            get
            {
                return _FO_MERKMALVALDICTIONARY_CHG_USER;
            }

            set
            {
                _FO_MERKMALVALDICTIONARY_CHG_USER = value;
            }
        }
        /// <summary>
        /// FO_TEXTMERKMALDICTIONARY, at 5089 and 5090, is the last _REC_USER/_CHG_USER pair before
        /// the naming switches to _CreatorID and _ModifierID.
        /// </summary>
        [ProtoMember(5089)]
        [DataMember]
        public virtual IList<FO_TEXTMERKMALDICTIONARY> FO_TEXTMERKMALDICTIONARY_REC_USER
        {
            get
            {
                return _FO_TEXTMERKMALDICTIONARY_REC_USER;
            }

            set
            {
                _FO_TEXTMERKMALDICTIONARY_REC_USER = value;
            }
        }
        [ProtoMember(5090)]
        [DataMember]
        public virtual IList<FO_TEXTMERKMALDICTIONARY> FO_TEXTMERKMALDICTIONARY_CHG_USER
        {
            get
            {
                return _FO_TEXTMERKMALDICTIONARY_CHG_USER;
            }

            set
            {
                _FO_TEXTMERKMALDICTIONARY_CHG_USER = value;
            }
        }
        /// <summary>
        /// From here most suffixes are _CreatorID and _ModifierID instead of _REC_USER and
        /// _CHG_USER. The tagging does not change: ConfigurationItem takes 5091 and 5092,
        /// continuing the count without a gap.
        /// </summary>
        [ProtoMember(5091)]
        [DataMember]
        public virtual IList<ConfigurationItem> ConfigurationItem_CreatorID
        {
            get
            {
                return _ConfigurationItem_CreatorID;
            }

            set
            {
                // Nothing here links this list to the ICreatorModifier members of the class.
                // Keeping the list's contents consistent with any creator value is left to whoever
                // fills it.
                _ConfigurationItem_CreatorID = value;
            }
        }
        [ProtoMember(5092)]
        [DataMember]
        public virtual IList<ConfigurationItem> ConfigurationItem_ModifierID
        {
            get
            {
                return _ConfigurationItem_ModifierID;
            }

            set
            {
                _ConfigurationItem_ModifierID = value;
            }
        }
        /// <summary>
        /// Two related custom-definition types, ComponentCustomDefinitionItem and
        /// ComponentCustomDefinitionValueItem, take 5093 through 5096 as consecutive pairs.
        /// </summary>
        [ProtoMember(5093)]
        [DataMember]
        public virtual IList<ComponentCustomDefinitionItem> ComponentCustomDefinitionItem_CreatorID
        {
            get
            {
                return _ComponentCustomDefinitionItem_CreatorID;
            }

            set
            {
                _ComponentCustomDefinitionItem_CreatorID = value;
            }
        }
        [ProtoMember(5094)]
        [DataMember]
        public virtual IList<ComponentCustomDefinitionItem> ComponentCustomDefinitionItem_ModifierID
        {
            get
            {
                return _ComponentCustomDefinitionItem_ModifierID;
            }

            set
            {
                _ComponentCustomDefinitionItem_ModifierID = value;
            }
        }
        [ProtoMember(5095)]
        [DataMember]
        public virtual IList<ComponentCustomDefinitionValueItem> ComponentCustomDefinitionValueItem_CreatorID
        {
            get
            {
                return _ComponentCustomDefinitionValueItem_CreatorID;
            }

            set
            {
                _ComponentCustomDefinitionValueItem_CreatorID = value;
            }
        }
        [ProtoMember(5096)]
        [DataMember]
        public virtual IList<ComponentCustomDefinitionValueItem> ComponentCustomDefinitionValueItem_ModifierID
        {
            get
            {
                return _ComponentCustomDefinitionValueItem_ModifierID;
            }

            set
            {
                _ComponentCustomDefinitionValueItem_ModifierID = value;
            }
        }
        /// <summary>
        /// ComponentVarField follows at 5097 and 5098. Each pair is self-contained, so removing one
        /// would leave a gap in the tags rather than shifting the others.
        /// </summary>
        [ProtoMember(5097)]
        [DataMember]
        public virtual IList<ComponentVarField> ComponentVarField_CreatorID
        {
            get
            {
                return _ComponentVarField_CreatorID;
            }

            set
            {
                _ComponentVarField_CreatorID = value;
            }
        }
        [ProtoMember(5098)]
        [DataMember]
        public virtual IList<ComponentVarField> ComponentVarField_ModifierID
        {
            get
            {
                return _ComponentVarField_ModifierID;
            }

            set
            {
                _ComponentVarField_ModifierID = value;
            }
        }
        /// <summary>
        /// Proposal is pair 21, so its first list gets 5057 + 42 = 5099 and its second 5100. The
        /// ProposalCustomDefinitions, ProposalCustomValues and ProposalUserAccess pairs follow in
        /// order up to 5106.
        /// </summary>
        [ProtoMember(5099)]
        [DataMember]
        public virtual IList<Proposal> Proposal_CreatorID
        {
            get
            {
                return _Proposal_CreatorID;
            }

            set
            {
                _Proposal_CreatorID = value;
            }
        }
        [ProtoMember(5100)]
        [DataMember]
        public virtual IList<Proposal> Proposal_ModifierID
        {
            get
            {
                return _Proposal_ModifierID;
            }

            set
            {
                _Proposal_ModifierID = value;
            }
        }
        /// <summary>
        /// ProposalCustomDefinitions uses 5101 and 5102; its values counterpart comes next at 5103
        /// and 5104, matching the pattern used for the Project types further down.
        /// </summary>
        [ProtoMember(5101)]
        [DataMember]
        public virtual IList<ProposalCustomDefinitions> ProposalCustomDefinitions_CreatorID
        {
            get
            {
                return _ProposalCustomDefinitions_CreatorID;
            }

            set
            {
                _ProposalCustomDefinitions_CreatorID = value;
            }
        }
        [ProtoMember(5102)]
        [DataMember]
        public virtual IList<ProposalCustomDefinitions> ProposalCustomDefinitions_ModifierID
        {
            get
            {
                return _ProposalCustomDefinitions_ModifierID;
            }

            set
            {
                _ProposalCustomDefinitions_ModifierID = value;
            }
        }
        [ProtoMember(5103)]
        [DataMember]
        public virtual IList<ProposalCustomValues> ProposalCustomValues_CreatorID
        {
            get
            {
                return _ProposalCustomValues_CreatorID;
            }

            set
            {
                _ProposalCustomValues_CreatorID = value;
            }
        }
        [ProtoMember(5104)]
        [DataMember]
        public virtual IList<ProposalCustomValues> ProposalCustomValues_ModifierID
        {
            get
            {
                return _ProposalCustomValues_ModifierID;
            }

            set
            {
                _ProposalCustomValues_ModifierID = value;
            }
        }
        /// <summary>
        /// ProposalUserAccess closes the Proposal group at 5105 and 5106.
        /// </summary>
        [ProtoMember(5105)]
        [DataMember]
        public virtual IList<ProposalUserAccess> ProposalUserAccess_CreatorID
        {
            get
            {
                return _ProposalUserAccess_CreatorID;
            }

            set
            {
                _ProposalUserAccess_CreatorID = value;
            }
        }
        [ProtoMember(5106)]
        [DataMember]
        public virtual IList<ProposalUserAccess> ProposalUserAccess_ModifierID
        {
            get
            {
                return _ProposalUserAccess_ModifierID;
            }

            set
            {
                _ProposalUserAccess_ModifierID = value;
            }
        }
        /// <summary>
        /// KONFIG_CALCULATIONDATA returns to the _REC_USER/_CHG_USER suffixes in the middle of the
        /// _CreatorID/_ModifierID block. Its tags still continue the sequence at 5107 and 5108, so
        /// the suffix has no effect on numbering.
        /// </summary>
        [ProtoMember(5107)]
        [DataMember]
        public virtual IList<KONFIG_CALCULATIONDATA> KONFIG_CALCULATIONDATA_REC_USER
        {
            get
            {
                return _KONFIG_CALCULATIONDATA_REC_USER;
            }

            set
            {
                _KONFIG_CALCULATIONDATA_REC_USER = value;
            }
        }
        [ProtoMember(5108)]
        [DataMember]
        public virtual IList<KONFIG_CALCULATIONDATA> KONFIG_CALCULATIONDATA_CHG_USER
        {
            get
            {
                return _KONFIG_CALCULATIONDATA_CHG_USER;
            }

            set
            {
                _KONFIG_CALCULATIONDATA_CHG_USER = value;
            }
        }
        /// <summary>
        /// GlobalAttribute and LocalAttribute follow as separate pairs at 5109–5110 and 5111–5112.
        /// Each holds only its own element type, so a list of one cannot hold the other.
        /// </summary>
        [ProtoMember(5109)]
        [DataMember]
        public virtual IList<GlobalAttribute> GlobalAttribute_CreatorID
        {
            get
            {
                return _GlobalAttribute_CreatorID;
            }

            set
            {
                _GlobalAttribute_CreatorID = value;
            }
        }
        [ProtoMember(5110)]
        [DataMember]
        public virtual IList<GlobalAttribute> GlobalAttribute_ModifierID
        {
            get
            {
                return _GlobalAttribute_ModifierID;
            }

            set
            {
                _GlobalAttribute_ModifierID = value;
            }
        }
        [ProtoMember(5111)]
        [DataMember]
        public virtual IList<LocalAttribute> LocalAttribute_CreatorID
        {
            get
            {
                return _LocalAttribute_CreatorID;
            }

            set
            {
                _LocalAttribute_CreatorID = value;
            }
        }
        [ProtoMember(5112)]
        [DataMember]
        public virtual IList<LocalAttribute> LocalAttribute_ModifierID
        {
            get
            {
                return _LocalAttribute_ModifierID;
            }

            set
            {
                _LocalAttribute_ModifierID = value;
            }
        }
        /// <summary>
        /// ComponentDictionaryEntry and ComponentText take 5113 through 5116 in two pairs.
        /// </summary>
        [ProtoMember(5113)]
        [DataMember]
        public virtual IList<ComponentDictionaryEntry> ComponentDictionaryEntry_CreatorID
        {
            get
            {
                return _ComponentDictionaryEntry_CreatorID;
            }

            set
            {
                _ComponentDictionaryEntry_CreatorID = value;
            }
        }
        [ProtoMember(5114)]
        [DataMember]
        public virtual IList<ComponentDictionaryEntry> ComponentDictionaryEntry_ModifierID
        {
            get
            {
                return _ComponentDictionaryEntry_ModifierID;
            }

            set
            {
                _ComponentDictionaryEntry_ModifierID = value;
            }
        }
        /// <summary>
        /// Since nothing in this code marks these lists with JsonIgnore, System.Text.Json includes
        /// each of them when an LBUser is written, along with the entities the list holds.
        /// </summary>
        [ProtoMember(5115)]
        [DataMember]
        public virtual IList<ComponentText> ComponentText_CreatorID
        {
            get
            {
                return _ComponentText_CreatorID;
            }

            set
            {
                _ComponentText_CreatorID = value;
            }
        }
        [ProtoMember(5116)]
        [DataMember]
        public virtual IList<ComponentText> ComponentText_ModifierID
        {
            get
            {
                return _ComponentText_ModifierID;
            }

            set
            {
                _ComponentText_ModifierID = value;
            }
        }
        /// <summary>
        /// ProposalDocument and ProjectDocument take 5117 through 5120. The Proposal-side type
        /// again comes before the Project-side one.
        /// </summary>
        [ProtoMember(5117)]
        [DataMember]
        public virtual IList<ProposalDocument> ProposalDocument_CreatorID
        {
            get
            {
                return _ProposalDocument_CreatorID;
            }

            set
            {
                _ProposalDocument_CreatorID = value;
            }
        }
        [ProtoMember(5118)]
        [DataMember]
        public virtual IList<ProposalDocument> ProposalDocument_ModifierID
        {
            get
            {
                return _ProposalDocument_ModifierID;
            }

            set
            {
                _ProposalDocument_ModifierID = value;
            }
        }
        [ProtoMember(5119)]
        [DataMember]
        public virtual IList<ProjectDocument> ProjectDocument_CreatorID
        {
            get
            {
                return _ProjectDocument_CreatorID;
            }

            set
            {
                _ProjectDocument_CreatorID = value;
            }
        }
        [ProtoMember(5120)]
        [DataMember]
        public virtual IList<ProjectDocument> ProjectDocument_ModifierID
        {
            get
            {
                return _ProjectDocument_ModifierID;
            }

            set
            {
                _ProjectDocument_ModifierID = value;
            }
        }
        /// <summary>
        /// ConfigEntry takes 5121 and 5122; each list is exposed only as IList, so the concrete
        /// collection type is whatever the caller or serializer supplied.
        /// </summary>
        [ProtoMember(5121)]
        [DataMember]
        public virtual IList<ConfigEntry> ConfigEntry_CreatorID
        {
            get
            {
                return _ConfigEntry_CreatorID;
            }

            set
            {
                _ConfigEntry_CreatorID = value;
            }
        }
        [ProtoMember(5122)]
        [DataMember]
        public virtual IList<ConfigEntry> ConfigEntry_ModifierID
        {
            get
            {
                return _ConfigEntry_ModifierID;
            }

            set
            {
                _ConfigEntry_ModifierID = value;
            }
        }
        /// <summary>
        /// FavoriteProposal and FavoriteProject are separate pairs at 5123–5124 and 5125–5126, with
        /// Proposal again preceding Project.
        /// </summary>
        [ProtoMember(5123)]
        [DataMember]
        public virtual IList<FavoriteProposal> FavoriteProposal_CreatorID
        {
            get
            {
                return _FavoriteProposal_CreatorID;
            }

            set
            {
                _FavoriteProposal_CreatorID = value;
            }
        }
        [ProtoMember(5124)]
        [DataMember]
        public virtual IList<FavoriteProposal> FavoriteProposal_ModifierID
        {
            get
            {
                return _FavoriteProposal_ModifierID;
            }

            set
            {
                _FavoriteProposal_ModifierID = value;
            }
        }
        [ProtoMember(5125)]
        [DataMember]
        public virtual IList<FavoriteProject> FavoriteProject_CreatorID
        {
            get
            {
                return _FavoriteProject_CreatorID;
            }

            set
            {
                _FavoriteProject_CreatorID = value;
            }
        }
        [ProtoMember(5126)]
        [DataMember]
        public virtual IList<FavoriteProject> FavoriteProject_ModifierID
        {
            get
            {
                return _FavoriteProject_ModifierID;
            }

            set
            {
                _FavoriteProject_ModifierID = value;
            }
        }
        /// <summary>
        /// ConfigMaterialDataItem sits at 5127 and 5128, between the favorites and the Project
        /// block.
        /// </summary>
        [ProtoMember(5127)]
        [DataMember]
        public virtual IList<ConfigMaterialDataItem> ConfigMaterialDataItem_CreatorID
        {
            get
            {
                return _ConfigMaterialDataItem_CreatorID;
            }

            set
            {
                _ConfigMaterialDataItem_CreatorID = value;
            }
        }
        [ProtoMember(5128)]
        [DataMember]
        public virtual IList<ConfigMaterialDataItem> ConfigMaterialDataItem_ModifierID
        {
            get
            {
                return _ConfigMaterialDataItem_ModifierID;
            }

            set
            {
                _ConfigMaterialDataItem_ModifierID = value;
            }
        }
        /// <summary>
        /// Project is pair 36: 5057 + 72 = 5129 for this list and 5130 for its partner. The Project
        /// custom-definition, custom-value and user-access pairs then mirror the Proposal group at
        /// 5131 through 5136.
        /// </summary>
        [ProtoMember(5129)]
        [DataMember]
        public virtual IList<Project> Project_CreatorID
        {
            get
            {
                return _Project_CreatorID;
            }

            set
            {
                _Project_CreatorID = value;
            }
        }
        [ProtoMember(5130)]
        [DataMember]
        public virtual IList<Project> Project_ModifierID
        {
            get
            {
                return _Project_ModifierID;
            }

            set
            {
                _Project_ModifierID = value;
            }
        }
        /// <summary>
        /// ProjectCustomDefinitions uses 5131 and 5132, in the same relative slot that
        /// ProposalCustomDefinitions holds within the Proposal group.
        /// </summary>
        [ProtoMember(5131)]
        [DataMember]
        public virtual IList<ProjectCustomDefinitions> ProjectCustomDefinitions_CreatorID
        {
            get
            {
                return _ProjectCustomDefinitions_CreatorID;
            }

            set
            {
                _ProjectCustomDefinitions_CreatorID = value;
            }
        }
        [ProtoMember(5132)]
        [DataMember]
        public virtual IList<ProjectCustomDefinitions> ProjectCustomDefinitions_ModifierID
        {
            get
            {
                return _ProjectCustomDefinitions_ModifierID;
            }

            set
            {
                _ProjectCustomDefinitions_ModifierID = value;
            }
        }
        [ProtoMember(5133)]
        [DataMember]
        public virtual IList<ProjectCustomValues> ProjectCustomValues_CreatorID
        {
            get
            {
                return _ProjectCustomValues_CreatorID;
            }

            set
            {
                _ProjectCustomValues_CreatorID = value;
            }
        }
        [ProtoMember(5134)]
        [DataMember]
        public virtual IList<ProjectCustomValues> ProjectCustomValues_ModifierID
        {
            get
            {
                return _ProjectCustomValues_ModifierID;
            }

            set
            {
                _ProjectCustomValues_ModifierID = value;
            }
        }
        /// <summary>
        /// ProjectUserAccess takes 5135 and 5136, closing the Project group in the same order as
        /// ProposalUserAccess closed the Proposal group.
        /// </summary>
        [ProtoMember(5135)]
        [DataMember]
        public virtual IList<ProjectUserAccess> ProjectUserAccess_CreatorID
        {
            get
            {
                return _ProjectUserAccess_CreatorID;
            }

            set
            {
                _ProjectUserAccess_CreatorID = value;
            }
        }
        [ProtoMember(5136)]
        [DataMember]
        public virtual IList<ProjectUserAccess> ProjectUserAccess_ModifierID
        {
            get
            {
                return _ProjectUserAccess_ModifierID;
            }

            set
            {
                _ProjectUserAccess_ModifierID = value;
            }
        }
        /// <summary>
        /// ConfigurationProtocol_CreatorID ends the run at 5137 and is the only property here
        /// without a second list. Counting gives 5137 − 5057 + 1 = 81 properties: 40 pairs plus
        /// this one. Any new list needs a tag not yet used anywhere in LBUser.
        /// </summary>
        [ProtoMember(5137)]
        [DataMember]
        public virtual IList<ConfigurationProtocol> ConfigurationProtocol_CreatorID
        {
            get
            {
                return _ConfigurationProtocol_CreatorID;
            }

            set
            {
                // The assignment follows the same rules as every setter above: the reference is
                // stored as is, null is accepted, and no change notification is raised.
                _ConfigurationProtocol_CreatorID = value;
            }
        }
    }
}
#pragma warning restore 1591
