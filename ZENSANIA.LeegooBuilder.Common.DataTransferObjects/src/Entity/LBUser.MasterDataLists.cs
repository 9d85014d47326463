/*
 * Attaches to the user data-transfer object 80 list-valued properties, each holding items of one
 * entity type. Every property passes straight through to its own backing field and has no logic of
 * its own. Each one carries a protobuf-net field tag and a DataMember attribute, so protobuf-net
 * and data-contract serializers both pick it up. The tags run one per property and without gaps
 * from 5138 to 5217. Most item types appear twice in a row under a _CreatorID/_ModifierID or
 * _REC_USER/_CHG_USER suffix pair. The properties share no state and need no call order.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Attributes;
    using Interfaces;
    using Enums;

    public partial class LBUser : global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.IChecksumProtected, INotifyPropertyChanged, INotifyPropertyChanging, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ILBEntity, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ILBUser {

        /// <summary>
        /// Tag 5138 is the field number written on the wire for this list. Protobuf readers match
        /// members by that number, not by name or declaration position. Renaming the property
        /// therefore keeps existing protobuf data readable. Changing the number stops stored data
        /// under 5138 from reaching this property.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5138)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConfigurationProtocol> ConfigurationProtocol_ModifierID {
            get {
                // Returns the backing field's own reference, not a copy, so items added or removed
                // through the result change this entity's list directly. No list is created on
                // demand: whatever the field holds, null included, is what comes back.
                return this._ConfigurationProtocol_ModifierID;
            }
            set {
                // Stores the given reference as is, so the caller and this entity share one list
                // object afterwards. Null is accepted without a check. No PropertyChanging or
                // PropertyChanged event is raised here, so listeners on this entity are not told
                // the list was swapped.
                this._ConfigurationProtocol_ModifierID = value;
            }
        }
        
        /// <summary>
        /// From tag 5139 onward, two consecutive tags go to the two lists of one item type, for
        /// example 5139/5140 for ComponentDocument and 5141/5142 for ProposalText. Any tag added to
        /// LBUser must differ from every other ProtoMember number on the type, since protobuf-net
        /// rejects a type with duplicate field numbers.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5139)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ComponentDocument> ComponentDocument_CreatorID {
            get {
                // Two reads return the same list object. A caller that keeps the result sees later
                // item changes, but not a replacement made through the setter.
                return this._ComponentDocument_CreatorID;
            }
            set {
                // Assigning a new list drops this entity's reference to the old one. Items in the
                // old list are neither moved nor cleared.
                this._ComponentDocument_CreatorID = value;
            }
        }
        
        /// <summary>
        /// Nothing in this class links the two lists of a pair. Setting one leaves the other
        /// untouched, and an item may sit in both, in one, or in neither.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5140)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ComponentDocument> ComponentDocument_ModifierID {
            get {
                // There is no locking. A read racing a write on another thread gets either the old
                // or the new reference, because .NET reference assignment is atomic. Concurrent
                // edits to the list's contents are another matter and are not guarded here.
                return this._ComponentDocument_ModifierID;
            }
            set {
                this._ComponentDocument_ModifierID = value;
            }
        }
        
        /// <summary>
        /// Each element of a repeated message field is written under its own key, computed as (tag
        /// &lt;&lt; 3) | wire type. Worked through for 5141: 5141 × 8 = 41128, plus 2 for
        /// length-delimited gives 41130. That falls between 16384 and 2097151, so it takes a 3-byte
        /// varint. Every tag from 2048 to 262143, and so all 80 here, costs 3 key bytes per
        /// element.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5141)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ProposalText> ProposalText_CreatorID {
            get {
                return this._ProposalText_CreatorID;
            }
            set {
                this._ProposalText_CreatorID = value;
            }
        }
        
        /// <summary>
        /// An empty list emits no entries under its tag, so on the wire it looks the same as a list
        /// that was never set. What a reader then holds in the field depends on the serializer, not
        /// on this property.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5142)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ProposalText> ProposalText_ModifierID {
            get {
                return this._ProposalText_ModifierID;
            }
            set {
                this._ProposalText_ModifierID = value;
            }
        }
        
        /// <summary>
        /// ProjectText takes tags 5143/5144 in the usual order: CreatorID gets the lower number and
        /// ModifierID the next.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5143)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ProjectText> ProjectText_CreatorID {
            get {
                return this._ProjectText_CreatorID;
            }
            set {
                this._ProjectText_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5144)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ProjectText> ProjectText_ModifierID {
            get {
                return this._ProjectText_ModifierID;
            }
            set {
                this._ProjectText_ModifierID = value;
            }
        }
        
        /// <summary>
        /// The STAMM_ lists use _REC_USER/_CHG_USER suffixes instead of _CreatorID/_ModifierID, but
        /// they are stored and serialized exactly like the others. The _REC_USER list takes the
        /// lower tag (5145 here) and _CHG_USER the next (5146), an order kept by every STAMM_ pair
        /// in the class.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5145)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRDEF> STAMM_ATTRDEF_REC_USER {
            get {
                return this._STAMM_ATTRDEF_REC_USER;
            }
            set {
                this._STAMM_ATTRDEF_REC_USER = value;
            }
        }
        
        /// <summary>
        /// A tag cannot be reused once data has been written with it. If this property were
        /// deleted, 5146 would still have to stay unassigned, or old payloads would be read into
        /// whatever member took it over.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5146)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRDEF> STAMM_ATTRDEF_CHG_USER {
            get {
                return this._STAMM_ATTRDEF_CHG_USER;
            }
            set {
                this._STAMM_ATTRDEF_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// The STAMM_ run begun at 5145 continues here with STAMM_ATTRDEFDICTIONARY (5147/5148),
        /// then STAMM_ATTRRANGEVAL, STAMM_ATTRRANGEVALDICTIONARY, STAMM_ATTRVAL and
        /// STAMM_ATTRVALDICTIONARY. That gives six pairs ending at 5156.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5147)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRDEFDICTIONARY> STAMM_ATTRDEFDICTIONARY_REC_USER {
            get {
                return this._STAMM_ATTRDEFDICTIONARY_REC_USER;
            }
            set {
                this._STAMM_ATTRDEFDICTIONARY_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5148)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRDEFDICTIONARY> STAMM_ATTRDEFDICTIONARY_CHG_USER {
            get {
                return this._STAMM_ATTRDEFDICTIONARY_CHG_USER;
            }
            set {
                this._STAMM_ATTRDEFDICTIONARY_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// Tags 5149/5150 keep the one-step spacing. Inserting a new property between existing ones
        /// would mean renumbering, so new lists go under fresh numbers instead.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5149)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRRANGEVAL> STAMM_ATTRRANGEVAL_REC_USER {
            get {
                return this._STAMM_ATTRRANGEVAL_REC_USER;
            }
            set {
                this._STAMM_ATTRRANGEVAL_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5150)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRRANGEVAL> STAMM_ATTRRANGEVAL_CHG_USER {
            get {
                return this._STAMM_ATTRRANGEVAL_CHG_USER;
            }
            set {
                this._STAMM_ATTRRANGEVAL_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_ATTRRANGEVALDICTIONARY uses tags 5151/5152. Its type name differs from
        /// STAMM_ATTRRANGEVAL only by the suffix, so the tag, not the name, is what keeps the two
        /// apart on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5151)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRRANGEVALDICTIONARY> STAMM_ATTRRANGEVALDICTIONARY_REC_USER {
            get {
                return this._STAMM_ATTRRANGEVALDICTIONARY_REC_USER;
            }
            set {
                this._STAMM_ATTRRANGEVALDICTIONARY_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5152)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRRANGEVALDICTIONARY> STAMM_ATTRRANGEVALDICTIONARY_CHG_USER {
            get {
                return this._STAMM_ATTRRANGEVALDICTIONARY_CHG_USER;
            }
            set {
                this._STAMM_ATTRRANGEVALDICTIONARY_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_ATTRVAL lists use tags 5153/5154.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5153)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRVAL> STAMM_ATTRVAL_REC_USER {
            get {
                return this._STAMM_ATTRVAL_REC_USER;
            }
            set {
                this._STAMM_ATTRVAL_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5154)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRVAL> STAMM_ATTRVAL_CHG_USER {
            get {
                return this._STAMM_ATTRVAL_CHG_USER;
            }
            set {
                this._STAMM_ATTRVAL_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_ATTRVALDICTIONARY at 5155/5156 closes the first STAMM_ block. The next tag, 5157,
        /// returns to the CreatorID/ModifierID naming.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5155)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRVALDICTIONARY> STAMM_ATTRVALDICTIONARY_REC_USER {
            get {
                return this._STAMM_ATTRVALDICTIONARY_REC_USER;
            }
            set {
                this._STAMM_ATTRVALDICTIONARY_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5156)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_ATTRVALDICTIONARY> STAMM_ATTRVALDICTIONARY_CHG_USER {
            get {
                return this._STAMM_ATTRVALDICTIONARY_CHG_USER;
            }
            set {
                this._STAMM_ATTRVALDICTIONARY_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// Element takes 5157/5158, and its related types follow right after:
        /// ElementCustomDefinitionItem at 5159/5160 and ElementCustomDefinitionValueItem at
        /// 5161/5162.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5157)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<Element> Element_CreatorID {
            get {
                return this._Element_CreatorID;
            }
            set {
                this._Element_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5158)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<Element> Element_ModifierID {
            get {
                return this._Element_ModifierID;
            }
            set {
                this._Element_ModifierID = value;
            }
        }
        
        /// <summary>
        /// The item type here, ElementCustomDefinitionItem, differs from the one at 5161 only by
        /// the Value part of its name. Assigning a list of the wrong element type fails at compile
        /// time, because each property is typed to its own item class.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5159)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementCustomDefinitionItem> ElementCustomDefinitionItem_CreatorID {
            get {
                return this._ElementCustomDefinitionItem_CreatorID;
            }
            set {
                this._ElementCustomDefinitionItem_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5160)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementCustomDefinitionItem> ElementCustomDefinitionItem_ModifierID {
            get {
                return this._ElementCustomDefinitionItem_ModifierID;
            }
            set {
                this._ElementCustomDefinitionItem_ModifierID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5161)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementCustomDefinitionValueItem> ElementCustomDefinitionValueItem_CreatorID {
            get {
                return this._ElementCustomDefinitionValueItem_CreatorID;
            }
            set {
                this._ElementCustomDefinitionValueItem_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5162)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementCustomDefinitionValueItem> ElementCustomDefinitionValueItem_ModifierID {
            get {
                return this._ElementCustomDefinitionValueItem_ModifierID;
            }
            set {
                this._ElementCustomDefinitionValueItem_ModifierID = value;
            }
        }
        
        /// <summary>
        /// This pair reverses the usual order: ModifierID holds 5163 and CreatorID holds 5164.
        /// Because members are matched by tag, the reversal is part of the stored format. Swapping
        /// the numbers to match the other pairs would load existing ElementExternalDocument data
        /// into the opposite list.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5163)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementExternalDocument> ElementExternalDocument_ModifierID {
            get {
                return this._ElementExternalDocument_ModifierID;
            }
            set {
                this._ElementExternalDocument_ModifierID = value;
            }
        }
        
        /// <summary>
        /// CreatorID takes the higher tag of its pair, 5164, unlike every other _CreatorID list in
        /// the class.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5164)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementExternalDocument> ElementExternalDocument_CreatorID {
            get {
                return this._ElementExternalDocument_CreatorID;
            }
            set {
                this._ElementExternalDocument_CreatorID = value;
            }
        }
        
        /// <summary>
        /// STAMM_BASEVARFIELD at 5165/5166 is a single STAMM_ pair placed between the Element types
        /// and the ConstructionKit types. It keeps the _REC_USER-then-_CHG_USER tag order.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5165)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_BASEVARFIELD> STAMM_BASEVARFIELD_REC_USER {
            get {
                return this._STAMM_BASEVARFIELD_REC_USER;
            }
            set {
                this._STAMM_BASEVARFIELD_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5166)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_BASEVARFIELD> STAMM_BASEVARFIELD_CHG_USER {
            get {
                return this._STAMM_BASEVARFIELD_CHG_USER;
            }
            set {
                this._STAMM_BASEVARFIELD_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// ConstructionKitItem opens a block of five pairs, tags 5167 to 5176: ConstructionKitItem,
        /// CombinationMatrixConstraint, ConstructionKitCustomDefinitionItem,
        /// ConstructionKitCustomDefinitionValueItem and ConstructionKitHeader.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5167)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitItem> ConstructionKitItem_CreatorID {
            get {
                return this._ConstructionKitItem_CreatorID;
            }
            set {
                this._ConstructionKitItem_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5168)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitItem> ConstructionKitItem_ModifierID {
            get {
                return this._ConstructionKitItem_ModifierID;
            }
            set {
                this._ConstructionKitItem_ModifierID = value;
            }
        }
        
        /// <summary>
        /// CombinationMatrixConstraint sits inside the ConstructionKit block at 5169/5170. Tags
        /// reflect only the order in which members were numbered, not any relation between types.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5169)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CombinationMatrixConstraint> CombinationMatrixConstraint_CreatorID {
            get {
                return this._CombinationMatrixConstraint_CreatorID;
            }
            set {
                this._CombinationMatrixConstraint_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5170)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CombinationMatrixConstraint> CombinationMatrixConstraint_ModifierID {
            get {
                return this._CombinationMatrixConstraint_ModifierID;
            }
            set {
                this._CombinationMatrixConstraint_ModifierID = value;
            }
        }
        
        /// <summary>
        /// ConstructionKitCustomDefinitionItem lists use tags 5171/5172.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5171)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitCustomDefinitionItem> ConstructionKitCustomDefinitionItem_CreatorID {
            get {
                return this._ConstructionKitCustomDefinitionItem_CreatorID;
            }
            set {
                this._ConstructionKitCustomDefinitionItem_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5172)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitCustomDefinitionItem> ConstructionKitCustomDefinitionItem_ModifierID {
            get {
                return this._ConstructionKitCustomDefinitionItem_ModifierID;
            }
            set {
                this._ConstructionKitCustomDefinitionItem_ModifierID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5173)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitCustomDefinitionValueItem> ConstructionKitCustomDefinitionValueItem_CreatorID {
            get {
                return this._ConstructionKitCustomDefinitionValueItem_CreatorID;
            }
            set {
                this._ConstructionKitCustomDefinitionValueItem_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5174)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitCustomDefinitionValueItem> ConstructionKitCustomDefinitionValueItem_ModifierID {
            get {
                return this._ConstructionKitCustomDefinitionValueItem_ModifierID;
            }
            set {
                this._ConstructionKitCustomDefinitionValueItem_ModifierID = value;
            }
        }
        
        /// <summary>
        /// ConstructionKitHeader at 5175/5176 ends the ConstructionKit block.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5175)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitHeader> ConstructionKitHeader_CreatorID {
            get {
                return this._ConstructionKitHeader_CreatorID;
            }
            set {
                this._ConstructionKitHeader_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5176)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ConstructionKitHeader> ConstructionKitHeader_ModifierID {
            get {
                return this._ConstructionKitHeader_ModifierID;
            }
            set {
                this._ConstructionKitHeader_ModifierID = value;
            }
        }
        
        /// <summary>
        /// ElementCalculationData uses tags 5177/5178, and Category and CategoryTranslation follow
        /// at 5179 to 5182.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5177)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementCalculationData> ElementCalculationData_CreatorID {
            get {
                return this._ElementCalculationData_CreatorID;
            }
            set {
                this._ElementCalculationData_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5178)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementCalculationData> ElementCalculationData_ModifierID {
            get {
                return this._ElementCalculationData_ModifierID;
            }
            set {
                this._ElementCalculationData_ModifierID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5179)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<Category> Category_CreatorID {
            get {
                return this._Category_CreatorID;
            }
            set {
                this._Category_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5180)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<Category> Category_ModifierID {
            get {
                return this._Category_ModifierID;
            }
            set {
                this._Category_ModifierID = value;
            }
        }
        
        /// <summary>
        /// CategoryTranslation lists take 5181/5182, directly after Category.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5181)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CategoryTranslation> CategoryTranslation_CreatorID {
            get {
                return this._CategoryTranslation_CreatorID;
            }
            set {
                this._CategoryTranslation_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5182)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CategoryTranslation> CategoryTranslation_ModifierID {
            get {
                return this._CategoryTranslation_ModifierID;
            }
            set {
                this._CategoryTranslation_ModifierID = value;
            }
        }
        
        /// <summary>
        /// STAMM_CLASSDICTIONARY opens the longest STAMM_ block: nine pairs, from CLASSDICTIONARY
        /// through DICTIONARY, on tags 5183 to 5200. Each pair puts _REC_USER on the odd tag and
        /// _CHG_USER on the even one.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5183)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_CLASSDICTIONARY> STAMM_CLASSDICTIONARY_REC_USER {
            get {
                return this._STAMM_CLASSDICTIONARY_REC_USER;
            }
            set {
                this._STAMM_CLASSDICTIONARY_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5184)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_CLASSDICTIONARY> STAMM_CLASSDICTIONARY_CHG_USER {
            get {
                return this._STAMM_CLASSDICTIONARY_CHG_USER;
            }
            set {
                this._STAMM_CLASSDICTIONARY_CHG_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5185)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_CLASSIFICATION> STAMM_CLASSIFICATION_REC_USER {
            get {
                return this._STAMM_CLASSIFICATION_REC_USER;
            }
            set {
                this._STAMM_CLASSIFICATION_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5186)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_CLASSIFICATION> STAMM_CLASSIFICATION_CHG_USER {
            get {
                return this._STAMM_CLASSIFICATION_CHG_USER;
            }
            set {
                this._STAMM_CLASSIFICATION_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_DGCOMMENT lists take 5187/5188. Counting from 5183 in steps of two, the k-th pair
        /// of this block starts at 5183 + 2(k − 1); for k = 3 that is 5187.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5187)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGCOMMENT> STAMM_DGCOMMENT_REC_USER {
            get {
                return this._STAMM_DGCOMMENT_REC_USER;
            }
            set {
                this._STAMM_DGCOMMENT_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5188)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGCOMMENT> STAMM_DGCOMMENT_CHG_USER {
            get {
                return this._STAMM_DGCOMMENT_CHG_USER;
            }
            set {
                this._STAMM_DGCOMMENT_CHG_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5189)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE_REC_USER {
            get {
                return this._STAMM_DGTEMPLATE_REC_USER;
            }
            set {
                this._STAMM_DGTEMPLATE_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5190)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE_CHG_USER {
            get {
                return this._STAMM_DGTEMPLATE_CHG_USER;
            }
            set {
                this._STAMM_DGTEMPLATE_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_DGTEMPLATEKP (5191/5192) and STAMM_DGTEMPLATEKPMATRIX (5193/5194) are separate
        /// types with separate tags, even though one name extends the other.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5191)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP_REC_USER {
            get {
                return this._STAMM_DGTEMPLATEKP_REC_USER;
            }
            set {
                this._STAMM_DGTEMPLATEKP_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5192)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP_CHG_USER {
            get {
                return this._STAMM_DGTEMPLATEKP_CHG_USER;
            }
            set {
                this._STAMM_DGTEMPLATEKP_CHG_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5193)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEMPLATEKPMATRIX> STAMM_DGTEMPLATEKPMATRIX_REC_USER {
            get {
                return this._STAMM_DGTEMPLATEKPMATRIX_REC_USER;
            }
            set {
                this._STAMM_DGTEMPLATEKPMATRIX_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5194)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEMPLATEKPMATRIX> STAMM_DGTEMPLATEKPMATRIX_CHG_USER {
            get {
                return this._STAMM_DGTEMPLATEKPMATRIX_CHG_USER;
            }
            set {
                this._STAMM_DGTEMPLATEKPMATRIX_CHG_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5195)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEXTMODULE> STAMM_DGTEXTMODULE_REC_USER {
            get {
                return this._STAMM_DGTEXTMODULE_REC_USER;
            }
            set {
                this._STAMM_DGTEXTMODULE_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5196)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEXTMODULE> STAMM_DGTEXTMODULE_CHG_USER {
            get {
                return this._STAMM_DGTEXTMODULE_CHG_USER;
            }
            set {
                this._STAMM_DGTEXTMODULE_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_DGTEXTWDH lists take tags 5197/5198.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5197)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEXTWDH> STAMM_DGTEXTWDH_REC_USER {
            get {
                return this._STAMM_DGTEXTWDH_REC_USER;
            }
            set {
                this._STAMM_DGTEXTWDH_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5198)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DGTEXTWDH> STAMM_DGTEXTWDH_CHG_USER {
            get {
                return this._STAMM_DGTEXTWDH_CHG_USER;
            }
            set {
                this._STAMM_DGTEXTWDH_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// STAMM_DICTIONARY at 5199/5200 is the ninth and last pair of the block, since 5183 + 2 ×
        /// 8 = 5199.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5199)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DICTIONARY> STAMM_DICTIONARY_REC_USER {
            get {
                return this._STAMM_DICTIONARY_REC_USER;
            }
            set {
                this._STAMM_DICTIONARY_REC_USER = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5200)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<STAMM_DICTIONARY> STAMM_DICTIONARY_CHG_USER {
            get {
                return this._STAMM_DICTIONARY_CHG_USER;
            }
            set {
                this._STAMM_DICTIONARY_CHG_USER = value;
            }
        }
        
        /// <summary>
        /// ElementText takes 5201/5202, returning to the CreatorID/ModifierID naming with the
        /// CreatorID list on the odd tag.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5201)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementText> ElementText_CreatorID {
            get {
                return this._ElementText_CreatorID;
            }
            set {
                this._ElementText_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5202)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<ElementText> ElementText_ModifierID {
            get {
                return this._ElementText_ModifierID;
            }
            set {
                this._ElementText_ModifierID = value;
            }
        }
        
        /// <summary>
        /// SerialPrint lists take tags 5203/5204.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5203)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<SerialPrint> SerialPrint_CreatorID {
            get {
                return this._SerialPrint_CreatorID;
            }
            set {
                this._SerialPrint_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5204)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<SerialPrint> SerialPrint_ModifierID {
            get {
                return this._SerialPrint_ModifierID;
            }
            set {
                this._SerialPrint_ModifierID = value;
            }
        }
        
        /// <summary>
        /// The template types follow in four pairs: TemplateSetEntry at 5205/5206, TemplateSet at
        /// 5207/5208, Template at 5209/5210 and TemplateDescription at 5211/5212.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5205)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<TemplateSetEntry> TemplateSetEntry_CreatorID {
            get {
                return this._TemplateSetEntry_CreatorID;
            }
            set {
                this._TemplateSetEntry_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5206)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<TemplateSetEntry> TemplateSetEntry_ModifierID {
            get {
                return this._TemplateSetEntry_ModifierID;
            }
            set {
                this._TemplateSetEntry_ModifierID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5207)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<TemplateSet> TemplateSet_CreatorID {
            get {
                return this._TemplateSet_CreatorID;
            }
            set {
                this._TemplateSet_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5208)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<TemplateSet> TemplateSet_ModifierID {
            get {
                return this._TemplateSet_ModifierID;
            }
            set {
                this._TemplateSet_ModifierID = value;
            }
        }
        
        /// <summary>
        /// Template lists use tags 5209/5210. Like every list here, they are read and written only
        /// through these accessors, with no filtering or sorting applied.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5209)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<Template> Template_CreatorID {
            get {
                return this._Template_CreatorID;
            }
            set {
                this._Template_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5210)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<Template> Template_ModifierID {
            get {
                return this._Template_ModifierID;
            }
            set {
                this._Template_ModifierID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5211)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<TemplateDescription> TemplateDescription_CreatorID {
            get {
                return this._TemplateDescription_CreatorID;
            }
            set {
                this._TemplateDescription_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5212)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<TemplateDescription> TemplateDescription_ModifierID {
            get {
                return this._TemplateDescription_ModifierID;
            }
            set {
                this._TemplateDescription_ModifierID = value;
            }
        }
        
        /// <summary>
        /// CompanyItem takes 5213/5214 and CompanyCustomDefinitions takes 5215/5216.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5213)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CompanyItem> CompanyItem_CreatorID {
            get {
                return this._CompanyItem_CreatorID;
            }
            set {
                this._CompanyItem_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5214)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CompanyItem> CompanyItem_ModifierID {
            get {
                return this._CompanyItem_ModifierID;
            }
            set {
                this._CompanyItem_ModifierID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5215)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CompanyCustomDefinitions> CompanyCustomDefinitions_CreatorID {
            get {
                return this._CompanyCustomDefinitions_CreatorID;
            }
            set {
                this._CompanyCustomDefinitions_CreatorID = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5216)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CompanyCustomDefinitions> CompanyCustomDefinitions_ModifierID {
            get {
                return this._CompanyCustomDefinitions_ModifierID;
            }
            set {
                this._CompanyCustomDefinitions_ModifierID = value;
            }
        }
        
        /// <summary>
        /// Tag 5217 is the highest in this run. Any new list needs a number checked against every
        /// ProtoMember on LBUser, not just this sequence, before it is used.
        /// </summary>
        [global::ProtoBuf.ProtoMemberAttribute(5217)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual IList<CompanyCustomValues> CompanyCustomValues_CreatorID {
            get {
                return this._CompanyCustomValues_CreatorID;
            }
            set {
                // Like every other setter in this class, this one replaces the whole list. To
                // change single items, edit the list returned by the getter instead.
                this._CompanyCustomValues_CreatorID = value;
            }
        }

    }

}
