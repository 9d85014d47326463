using System;
using System.CodeDom.Compiler;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using System.Text.Json.Serialization;
    
    /// <summary>
    /// There are no comments for Element in the schema.
    /// </summary>
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [Serializable()]
    [SqlTable("STAMM_BASE")]
    [ProtoContract]
    public class Element : ICreatorModifier, IElement, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// There are no comments for Property InternalElementID in the schema.
        /// </summary>
        private System.Guid _InternalElementID;
    
        /// <summary>
        /// There are no comments for Property LFDNR in the schema.
        /// </summary>
        private string _LFDNR;
    
        /// <summary>
        /// There are no comments for Property ProductGroupID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _ProductGroupID;
    
        /// <summary>
        /// There are no comments for Property ElementID in the schema.
        /// </summary>
        private string _ElementID;
    
        /// <summary>
        /// There are no comments for Property CatalogueID in the schema.
        /// </summary>
        private string _CatalogueID;
    
        /// <summary>
        /// There are no comments for Property ElementGroup in the schema.
        /// </summary>
        private System.Nullable<int> _ElementGroup;
    
        /// <summary>
        /// There are no comments for Property BusinessField in the schema.
        /// </summary>
        private System.Nullable<int> _BusinessField;
    
        /// <summary>
        /// There are no comments for Property TypeOfProcurement in the schema.
        /// </summary>
        private System.Nullable<int> _TypeOfProcurement;
    
        /// <summary>
        /// There are no comments for Property Unit in the schema.
        /// </summary>
        private System.Nullable<int> _Unit;
    
        /// <summary>
        /// There are no comments for Property ElementType in the schema.
        /// </summary>
        private string _ElementType;
    
        /// <summary>
        /// There are no comments for Property StructureTypeOfElement in the schema.
        /// </summary>
        private System.Nullable<int> _StructureTypeOfElement;
    
        /// <summary>
        /// There are no comments for Property IsLongLeadItem in the schema.
        /// </summary>
        private System.Nullable<int> _IsLongLeadItem;
    
        /// <summary>
        /// There are no comments for Property OutputLevel in the schema.
        /// </summary>
        private System.Nullable<int> _OutputLevel;
    
        /// <summary>
        /// There are no comments for Property IsPricedItem in the schema.
        /// </summary>
        private System.Nullable<int> _IsPricedItem;
    
        /// <summary>
        /// There are no comments for Property TechnicalData in the schema.
        /// </summary>
        private string _TechnicalData;
    
        /// <summary>
        /// There are no comments for Property InternalClassificationID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _InternalClassificationID;
    
        /// <summary>
        /// There are no comments for Property TechnicalArea in the schema.
        /// </summary>
        private System.Nullable<int> _TechnicalArea;
    
        /// <summary>
        /// There are no comments for Property MaterialNumber in the schema.
        /// </summary>
        private string _MaterialNumber;
    
        /// <summary>
        /// There are no comments for Property DrawingNumber in the schema.
        /// </summary>
        private string _DrawingNumber;
    
        /// <summary>
        /// There are no comments for Property ConfiguratorVersionID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _ConfiguratorVersionID;
    
        /// <summary>
        /// There are no comments for Property MasterStructureID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _MasterStructureID;
    
        /// <summary>
        /// There are no comments for Property DeliveryTime in the schema.
        /// </summary>
        private System.Nullable<double> _DeliveryTime;
    
        /// <summary>
        /// There are no comments for Property WeightPerPiece in the schema.
        /// </summary>
        private System.Nullable<double> _WeightPerPiece;
    
        /// <summary>
        /// There are no comments for Property DifferingQuantitySource in the schema.
        /// </summary>
        private System.Nullable<int> _DifferingQuantitySource;
    
        /// <summary>
        /// There are no comments for Property GroupCharacteristics in the schema.
        /// </summary>
        private string _GroupCharacteristics;
    
        /// <summary>
        /// There are no comments for Property ProductPriceGroup in the schema.
        /// </summary>
        private System.Nullable<int> _ProductPriceGroup;
    
        /// <summary>
        /// There are no comments for Property ParentInternalElementID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _ParentInternalElementID;
    
        /// <summary>
        /// There are no comments for Property IsExternalSupply in the schema.
        /// </summary>
        private System.Nullable<int> _IsExternalSupply;
    
        /// <summary>
        /// There are no comments for Property DeliverID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _DeliverID;
    
        /// <summary>
        /// There are no comments for Property Department in the schema.
        /// </summary>
        private System.Nullable<int> _Department;
    
        /// <summary>
        /// There are no comments for Property IsFixed in the schema.
        /// </summary>
        private System.Nullable<int> _IsFixed;
    
        /// <summary>
        /// There are no comments for Property LockedByUserID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _LockedByUserID;
    
        /// <summary>
        /// There are no comments for Property ScriptID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _ScriptID;
    
        /// <summary>
        /// There are no comments for Property Flags in the schema.
        /// </summary>
        private string _Flags;
    
        /// <summary>
        /// There are no comments for Property ReferenceTextInternalElementID in the schema.
        /// </summary>
        private string _ReferenceTextInternalElementID;
    
        /// <summary>
        /// There are no comments for Property IsEntryPoint in the schema.
        /// </summary>
        private System.Nullable<int> _IsEntryPoint;
    
        /// <summary>
        /// There are no comments for Property IsHiddenInNavigator in the schema.
        /// </summary>
        private System.Nullable<int> _IsHiddenInNavigator;
    
        /// <summary>
        /// There are no comments for Property PriceFamily in the schema.
        /// </summary>
        private System.Nullable<int> _PriceFamily;
    
        /// <summary>
        /// There are no comments for Property LoadAlwaysInEntryPointDialog in the schema.
        /// </summary>
        private System.Nullable<int> _LoadAlwaysInEntryPointDialog;
    
        /// <summary>
        /// There are no comments for Property IsServiceElement in the schema.
        /// </summary>
        private System.Nullable<int> _IsServiceElement;
    
        /// <summary>
        /// There are no comments for Property ServiceInternalElementID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _ServiceInternalElementID;
    
        /// <summary>
        /// There are no comments for Property ConstructionType in the schema.
        /// </summary>
        private System.Nullable<int> _ConstructionType;
    
        /// <summary>
        /// There are no comments for Property CreateDate in the schema.
        /// </summary>
        private System.Nullable<System.DateTime> _CreateDate;
    
        /// <summary>
        /// There are no comments for Property ModifyDate in the schema.
        /// </summary>
        private System.Nullable<System.DateTime> _ModifyDate;
    
        /// <summary>
        /// There are no comments for Property CreatorID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _CreatorID;
    
        /// <summary>
        /// There are no comments for Property ModifierID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _ModifierID;
    
        /// <summary>
        /// There are no comments for Property IsFreeItem in the schema.
        /// </summary>
        private System.Nullable<int> _IsFreeItem;
    
        /// <summary>
        /// There are no comments for Property IsSumItem in the schema.
        /// </summary>
        private System.Nullable<int> _IsSumItem;
    
        /// <summary>
        /// There are no comments for Property CostGroup in the schema.
        /// </summary>
        private System.Nullable<int> _CostGroup;
    
        /// <summary>
        /// There are no comments for Property MasterElementID in the schema.
        /// </summary>
        private System.Nullable<System.Guid> _MasterElementID;
    
        /// <summary>
        /// There are no comments for Property ConfigurationItems in the schema.
        /// </summary>
        private IList<ConfigurationItem> _ConfigurationItems;
    
        /// <summary>
        /// There are no comments for Property AttributeDefinitionValues in the schema.
        /// </summary>
        private IList<STAMM_ATTRVAL> _AttributeDefinitionValues;
    
        /// <summary>
        /// There are no comments for Property SYS_SCRIPTSKP_SCRIPTID in the schema.
        /// </summary>
        private SYS_SCRIPTSKP _SYS_SCRIPTSKP_SCRIPTID;
    
        /// <summary>
        /// There are no comments for Property ElementClassItem in the schema.
        /// </summary>
        private STAMM_CLASSIFICATION _ElementClassItem;
    
        /// <summary>
        /// There are no comments for Property LockUser in the schema.
        /// </summary>
        private LBUser _LockUser;
    
        /// <summary>
        /// There are no comments for Property ProductGroupItem in the schema.
        /// </summary>
        private STAMM_PRODGRP _ProductGroupItem;
    
        /// <summary>
        /// There are no comments for Property Company in the schema.
        /// </summary>
        private CompanyItem _Company;
    
        /// <summary>
        /// There are no comments for Property FO_CONFIGURATOR in the schema.
        /// </summary>
        private FO_CONFIGURATOR _FO_CONFIGURATOR;
    
        /// <summary>
        /// There are no comments for Property Children in the schema.
        /// </summary>
        private IList<Element> _Children;
    
        /// <summary>
        /// There are no comments for Property Parent in the schema.
        /// </summary>
        private Element _Parent;
    
        /// <summary>
        /// There are no comments for Property STAMM_BASE_SERVICEID1 in the schema.
        /// </summary>
        private IList<Element> _STAMM_BASE_SERVICEID1;
    
        /// <summary>
        /// There are no comments for Property STAMM_BASE_SERVICEID in the schema.
        /// </summary>
        private Element _STAMM_BASE_SERVICEID;
    
        /// <summary>
        /// There are no comments for Property ConstructionKitHeader in the schema.
        /// </summary>
        private ConstructionKitHeader _ConstructionKitHeader;
    
        /// <summary>
        /// There are no comments for Property STAMM_BASE_ALTERNATIVEREF1 in the schema.
        /// </summary>
        private IList<Element> _STAMM_BASE_ALTERNATIVEREF1;
    
        /// <summary>
        /// There are no comments for Property STAMM_BASE_ALTERNATIVEREF in the schema.
        /// </summary>
        private Element _STAMM_BASE_ALTERNATIVEREF;
    
        /// <summary>
        /// There are no comments for Property ElementCustomDefinitionValues in the schema.
        /// </summary>
        private IList<ElementCustomDefinitionValueItem> _ElementCustomDefinitionValues;
    
        /// <summary>
        /// There are no comments for Property ElementExternalDocuments in the schema.
        /// </summary>
        private IList<ElementExternalDocument> _ElementExternalDocuments;
    
        /// <summary>
        /// There are no comments for Property ElementVarfields in the schema.
        /// </summary>
        private IList<STAMM_BASEVARFIELD> _ElementVarfields;
    
        /// <summary>
        /// There are no comments for Property STAMM_BAUKASTEN in the schema.
        /// </summary>
        private IList<ConstructionKitItem> _STAMM_BAUKASTEN;
    
        /// <summary>
        /// There are no comments for Property Dictionary in the schema.
        /// </summary>
        private IList<STAMM_DICTIONARY> _Dictionary;
    
        /// <summary>
        /// There are no comments for Property ElementCalculationData in the schema.
        /// </summary>
        private IList<ElementCalculationData> _ElementCalculationData;
    
        /// <summary>
        /// There are no comments for Property ElementDocuments in the schema.
        /// </summary>
        private IList<STAMM_TEXT> _ElementDocuments;
    
        /// <summary>
        /// There are no comments for Property ElementTexts in the schema.
        /// </summary>
        private IList<ElementText> _ElementTexts;

        /// <summary>
        /// There are no comments for Property Creator in the schema.
        /// </summary>
        private LBUser _Creator;

        /// <summary>
        /// There are no comments for Property Modifier in the schema.
        /// </summary>
        private LBUser _Modifier;

        [IgnoreDataMember, JsonIgnore]
        public bool IsPriced => IsPricedItem.GetValueOrDefault() == 1;

        [IgnoreDataMember,JsonIgnore, NotMapped]
        ILBUser IElement.Creator
        {
            get => Creator;
            set => Creator = value as LBUser;
        }

        [IgnoreDataMember, JsonIgnore, NotMapped]
        ILBUser IElement.Modifier
        {
            get => Modifier;
            set => Modifier = value as LBUser;
        }

        [IgnoreDataMember, JsonIgnore, NotMapped]
        ICompanyItem IElement.Company
        {
            get => Company;
            set => Company = value as CompanyItem;
        }

        /// <summary>
        /// Initializes a new instance of the Element class.
        /// </summary>
        public Element()
        {
            _Flags = "000000000000";
            _ConfigurationItems = new List<ConfigurationItem>();
            _AttributeDefinitionValues = new List<STAMM_ATTRVAL>();
            _Children = new List<Element>();
            _STAMM_BASE_SERVICEID1 = new List<Element>();
            _STAMM_BASE_ALTERNATIVEREF1 = new List<Element>();
            _ElementCustomDefinitionValues = new List<ElementCustomDefinitionValueItem>();
            _ElementExternalDocuments = new List<ElementExternalDocument>();
            _ElementVarfields = new List<STAMM_BASEVARFIELD>();
            _STAMM_BAUKASTEN = new List<ConstructionKitItem>();
            _Dictionary = new List<STAMM_DICTIONARY>();
            _ElementCalculationData = new List<ElementCalculationData>();
            _ElementDocuments = new List<STAMM_TEXT>();
            _ElementTexts = new List<ElementText>();
        }

        /// <summary>
        /// There are no comments for InternalElementID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(501)]
        [Key]
        [Required]
        [SqlColumn("STAMM_BASE_ID")]
        public virtual System.Guid InternalElementID
        {
            get => _InternalElementID;
            set
            {
                if (_InternalElementID != value)
                {
                    SendPropertyChanging("InternalElementID");
                    _InternalElementID = value;
                    SendPropertyChanged("InternalElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for LFDNR in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(502)]
        [SqlColumn("LFDNR")]
        [StringLength(10)]
        public virtual string LFDNR
        {
            get=> _LFDNR;
            set
            {
                if (_LFDNR != value)
                {
                    SendPropertyChanging("LFDNR");
                    _LFDNR = value;
                    SendPropertyChanged("LFDNR");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ProductGroupID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(503)]
        [SqlColumn("STAMM_PRODGRP_ID")]
        public virtual System.Nullable<System.Guid> ProductGroupID
        {
            get=> _ProductGroupID;
            set
            {
                if (_ProductGroupID != value)
                {
                    SendPropertyChanging("ProductGroupID");
                    _ProductGroupID = value;
                    SendPropertyChanged("ProductGroupID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ElementID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(504)]
        [SqlColumn("MATNR")]
        [StringLength(20)]
        public virtual string ElementID
        {
            get=> _ElementID;
            set
            {
                if (_ElementID != value)
                {
                    SendPropertyChanging("ElementID");
                    _ElementID = value;
                    SendPropertyChanged("ElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for CatalogueID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(505)]
        [SqlColumn("BGRNR")]
        [StringLength(25)]
        public virtual string CatalogueID
        {
            get=> _CatalogueID;
            set
            {
                if (_CatalogueID != value)
                {
                    SendPropertyChanging("CatalogueID");
                    _CatalogueID = value;
                    SendPropertyChanged("CatalogueID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ElementGroup in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(506)]
        [SqlColumn("MATART")]
        public virtual System.Nullable<int> ElementGroup
        {
            get=> _ElementGroup;
            set
            {
                if (_ElementGroup != value)
                {
                    SendPropertyChanging("ElementGroup");
                    _ElementGroup = value;
                    SendPropertyChanged("ElementGroup");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for BusinessField in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(507)]
        [SqlColumn("BUSIFIELD")]
        public virtual System.Nullable<int> BusinessField
        {
            get=> _BusinessField;
            set
            {
                if (_BusinessField != value)
                {
                    SendPropertyChanging("BusinessField");
                    _BusinessField = value;
                    SendPropertyChanged("BusinessField");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for TypeOfProcurement in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(508)]
        [SqlColumn("BESCHART")]
        public virtual System.Nullable<int> TypeOfProcurement
        {
            get=> _TypeOfProcurement;
            set
            {
                if (_TypeOfProcurement != value)
                {
                    SendPropertyChanging("TypeOfProcurement");
                    _TypeOfProcurement = value;
                    SendPropertyChanged("TypeOfProcurement");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Unit in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(509)]
        [SqlColumn("MEINHEIT")]
        public virtual System.Nullable<int> Unit
        {
            get=> _Unit;
            set
            {
                if (_Unit != value)
                {
                    SendPropertyChanging("Unit");
                    _Unit = value;
                    SendPropertyChanged("Unit");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ElementType in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(510)]
        [SqlColumn("TYPFLAG")]
        [StringLength(1)]
        public virtual string ElementType
        {
            get=> _ElementType;
            set
            {
                if (_ElementType != value)
                {
                    SendPropertyChanging("ElementType");
                    _ElementType = value;
                    SendPropertyChanged("ElementType");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for StructureTypeOfElement in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(511)]
        [SqlColumn("GLIEDERP")]
        public virtual System.Nullable<int> StructureTypeOfElement
        {
            get=> _StructureTypeOfElement;
            set
            {
                if (_StructureTypeOfElement != value)
                {
                    SendPropertyChanging("StructureTypeOfElement");
                    _StructureTypeOfElement = value;
                    SendPropertyChanged("StructureTypeOfElement");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsLongLeadItem in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(512)]
        [SqlColumn("LANGLAUF")]
        public virtual System.Nullable<int> IsLongLeadItem
        {
            get=> _IsLongLeadItem;
            set
            {
                if (_IsLongLeadItem != value)
                {
                    SendPropertyChanging("IsLongLeadItem");
                    _IsLongLeadItem = value;
                    SendPropertyChanged("IsLongLeadItem");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for OutputLevel in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(513)]
        [SqlColumn("AUSGLEV")]
        public virtual System.Nullable<int> OutputLevel
        {
            get=> _OutputLevel;
            set
            {
                if (_OutputLevel != value)
                {
                    SendPropertyChanging("OutputLevel");
                    _OutputLevel = value;
                    SendPropertyChanged("OutputLevel");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsPricedItem in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(514)]
        [SqlColumn("GEPREIST")]
        public virtual System.Nullable<int> IsPricedItem
        {
            get=> _IsPricedItem;
            set
            {
                if (_IsPricedItem != value)
                {
                    SendPropertyChanging("IsPricedItem");
                    _IsPricedItem = value;
                    SendPropertyChanged("IsPricedItem");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for TechnicalData in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(515)]
        [SqlColumn("NOTIZ")]
        [StringLength(500)]
        public virtual string TechnicalData
        {
            get=> _TechnicalData;
            set
            {
                if (_TechnicalData != value)
                {
                    SendPropertyChanging("TechnicalData");
                    _TechnicalData = value;
                    SendPropertyChanged("TechnicalData");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for InternalClassificationID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(516)]
        [SqlColumn("STAMM_CLASSIFICATION_ID")]
        public virtual System.Nullable<System.Guid> InternalClassificationID
        {
            get=> _InternalClassificationID;
            set
            {
                if (_InternalClassificationID != value)
                {
                    SendPropertyChanging("InternalClassificationID");
                    _InternalClassificationID = value;
                    SendPropertyChanged("InternalClassificationID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for TechnicalArea in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(517)]
        [SqlColumn("SACHBER")]
        public virtual System.Nullable<int> TechnicalArea
        {
            get=> _TechnicalArea;
            set
            {
                if (_TechnicalArea != value)
                {
                    SendPropertyChanging("TechnicalArea");
                    _TechnicalArea = value;
                    SendPropertyChanged("TechnicalArea");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for MaterialNumber in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(518)]
        [SqlColumn("STLMATNR")]
        [StringLength(20)]
        public virtual string MaterialNumber
        {
            get=> _MaterialNumber;
            set
            {
                if (_MaterialNumber != value)
                {
                    SendPropertyChanging("MaterialNumber");
                    _MaterialNumber = value;
                    SendPropertyChanged("MaterialNumber");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for DrawingNumber in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(519)]
        [SqlColumn("ZEICHNGNR")]
        [StringLength(30)]
        public virtual string DrawingNumber
        {
            get=> _DrawingNumber;
            set
            {
                if (_DrawingNumber != value)
                {
                    SendPropertyChanging("DrawingNumber");
                    _DrawingNumber = value;
                    SendPropertyChanged("DrawingNumber");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ConfiguratorVersionID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(520)]
        [SqlColumn("FO_CONFIGURATOR_ID")]
        public virtual System.Nullable<System.Guid> ConfiguratorVersionID
        {
            get=> _ConfiguratorVersionID;
            set
            {
                if (_ConfiguratorVersionID != value)
                {
                    SendPropertyChanging("ConfiguratorVersionID");
                    _ConfiguratorVersionID = value;
                    SendPropertyChanged("ConfiguratorVersionID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for MasterStructureID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(521)]
        [SqlColumn("STAMM_BAUKASTENKP_ID")]
        public virtual System.Nullable<System.Guid> MasterStructureID
        {
            get=> _MasterStructureID;
            set
            {
                if (_MasterStructureID != value)
                {
                    SendPropertyChanging("MasterStructureID");
                    _MasterStructureID = value;
                    SendPropertyChanged("MasterStructureID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for DeliveryTime in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(522)]
        [SqlColumn("LIEFERZEIT")]
        public virtual System.Nullable<double> DeliveryTime
        {
            get=> _DeliveryTime;
            set
            {
                if (_DeliveryTime != value)
                {
                    SendPropertyChanging("DeliveryTime");
                    _DeliveryTime = value;
                    SendPropertyChanged("DeliveryTime");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for WeightPerPiece in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(523)]
        [SqlColumn("GEWICHT")]
        public virtual System.Nullable<double> WeightPerPiece
        {
            get=> _WeightPerPiece;
            set
            {
                if (_WeightPerPiece != value)
                {
                    SendPropertyChanging("WeightPerPiece");
                    _WeightPerPiece = value;
                    SendPropertyChanged("WeightPerPiece");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for DifferingQuantitySource in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(524)]
        [SqlColumn("MENGEHERKUNFT")]
        public virtual System.Nullable<int> DifferingQuantitySource
        {
            get=> _DifferingQuantitySource;
            set
            {
                if (_DifferingQuantitySource != value)
                {
                    SendPropertyChanging("DifferingQuantitySource");
                    _DifferingQuantitySource = value;
                    SendPropertyChanged("DifferingQuantitySource");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for GroupCharacteristics in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(525)]
        [SqlColumn("BOOLS")]
        [StringLength(100)]
        public virtual string GroupCharacteristics
        {
            get=> _GroupCharacteristics;
            set
            {
                if (_GroupCharacteristics != value)
                {
                    SendPropertyChanging("GroupCharacteristics");
                    _GroupCharacteristics = value;
                    SendPropertyChanged("GroupCharacteristics");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ProductPriceGroup in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(526)]
        [SqlColumn("PRODPRGRP")]
        public virtual System.Nullable<int> ProductPriceGroup
        {
            get=> _ProductPriceGroup;
            set
            {
                if (_ProductPriceGroup != value)
                {
                    SendPropertyChanging("ProductPriceGroup");
                    _ProductPriceGroup = value;
                    SendPropertyChanged("ProductPriceGroup");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ParentInternalElementID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(527)]
        [SqlColumn("PAREN")]
        public virtual System.Nullable<System.Guid> ParentInternalElementID
        {
            get=> _ParentInternalElementID;
            set
            {
                if (_ParentInternalElementID != value)
                {
                    SendPropertyChanging("ParentInternalElementID");
                    _ParentInternalElementID = value;
                    SendPropertyChanged("ParentInternalElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsExternalSupply in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(528)]
        [SqlColumn("FREMDP")]
        public virtual System.Nullable<int> IsExternalSupply
        {
            get=> _IsExternalSupply;
            set
            {
                if (_IsExternalSupply != value)
                {
                    SendPropertyChanging("IsExternalSupply");
                    _IsExternalSupply = value;
                    SendPropertyChanged("IsExternalSupply");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for DeliverID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(529)]
        [SqlColumn("STAMM_FIRMA_ID")]
        public virtual System.Nullable<System.Guid> DeliverID
        {
            get=> _DeliverID;
            set
            {
                if (_DeliverID != value)
                {
                    SendPropertyChanging("DeliverID");
                    _DeliverID = value;
                    SendPropertyChanged("DeliverID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Department in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(530)]
        [SqlColumn("DEPARTMENT")]
        public virtual System.Nullable<int> Department
        {
            get=> _Department;
            set
            {
                if (_Department != value)
                {
                    SendPropertyChanging("Department");
                    _Department = value;
                    SendPropertyChanged("Department");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsFixed in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(531)]
        [SqlColumn("FIX")]
        public virtual System.Nullable<int> IsFixed
        {
            get=> _IsFixed;
            set
            {
                if (_IsFixed != value)
                {
                    SendPropertyChanging("IsFixed");
                    _IsFixed = value;
                    SendPropertyChanged("IsFixed");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for LockedByUserID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(532)]
        [SqlColumn("STATUSLK")]
        public virtual System.Nullable<System.Guid> LockedByUserID
        {
            get=> _LockedByUserID;
            set
            {
                if (_LockedByUserID != value)
                {
                    SendPropertyChanging("LockedByUserID");
                    _LockedByUserID = value;
                    SendPropertyChanged("LockedByUserID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ScriptID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(533)]
        [SqlColumn("SCRIPTID")]
        public virtual System.Nullable<System.Guid> ScriptID
        {
            get=> _ScriptID;
            set
            {
                if (_ScriptID != value)
                {
                    SendPropertyChanging("ScriptID");
                    _ScriptID = value;
                    SendPropertyChanged("ScriptID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Flags in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(534)]
        [SqlColumn("FLAGS")]
        [StringLength(20)]
        public virtual string Flags
        {
            get=> _Flags;
            set
            {
                if (_Flags != value)
                {
                    SendPropertyChanging("Flags");
                    _Flags = value;
                    SendPropertyChanged("Flags");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ReferenceTextInternalElementID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(535)]
        [SqlColumn("REFERENZTEXT")]
        [StringLength(20)]
        public virtual string ReferenceTextInternalElementID
        {
            get=> _ReferenceTextInternalElementID;
            set
            {
                if (_ReferenceTextInternalElementID != value)
                {
                    SendPropertyChanging("ReferenceTextInternalElementID");
                    _ReferenceTextInternalElementID = value;
                    SendPropertyChanged("ReferenceTextInternalElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsEntryPoint in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(536)]
        [SqlColumn("ENTRYPOINT")]
        public virtual System.Nullable<int> IsEntryPoint
        {
            get=> _IsEntryPoint;
            set
            {
                if (_IsEntryPoint != value)
                {
                    SendPropertyChanging("IsEntryPoint");
                    _IsEntryPoint = value;
                    SendPropertyChanged("IsEntryPoint");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsHiddenInNavigator in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(537)]
        [SqlColumn("HIDEINNAVIGATOR")]
        public virtual System.Nullable<int> IsHiddenInNavigator
        {
            get=> _IsHiddenInNavigator;
            set
            {
                if (_IsHiddenInNavigator != value)
                {
                    SendPropertyChanging("IsHiddenInNavigator");
                    _IsHiddenInNavigator = value;
                    SendPropertyChanged("IsHiddenInNavigator");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for PriceFamily in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(538)]
        [SqlColumn("PRICEFAMILY")]
        public virtual System.Nullable<int> PriceFamily
        {
            get=> _PriceFamily;
            set
            {
                if (_PriceFamily != value)
                {
                    SendPropertyChanging("PriceFamily");
                    _PriceFamily = value;
                    SendPropertyChanged("PriceFamily");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for LoadAlwaysInEntryPointDialog in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(539)]
        [SqlColumn("CELOADALWAYS")]
        public virtual System.Nullable<int> LoadAlwaysInEntryPointDialog
        {
            get=> _LoadAlwaysInEntryPointDialog;
            set
            {
                if (_LoadAlwaysInEntryPointDialog != value)
                {
                    SendPropertyChanging("LoadAlwaysInEntryPointDialog");
                    _LoadAlwaysInEntryPointDialog = value;
                    SendPropertyChanged("LoadAlwaysInEntryPointDialog");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsServiceElement in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(540)]
        [SqlColumn("SERVICEELEMENT")]
        public virtual System.Nullable<int> IsServiceElement
        {
            get=> _IsServiceElement;
            set
            {
                if (_IsServiceElement != value)
                {
                    SendPropertyChanging("IsServiceElement");
                    _IsServiceElement = value;
                    SendPropertyChanged("IsServiceElement");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ServiceInternalElementID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(541)]
        [SqlColumn("SERVICEID")]
        public virtual System.Nullable<System.Guid> ServiceInternalElementID
        {
            get=> _ServiceInternalElementID;
            set
            {
                if (_ServiceInternalElementID != value)
                {
                    SendPropertyChanging("ServiceInternalElementID");
                    _ServiceInternalElementID = value;
                    SendPropertyChanged("ServiceInternalElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ConstructionType in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(542)]
        [SqlColumn("CONSTRTYPE")]
        public virtual System.Nullable<int> ConstructionType
        {
            get=> _ConstructionType;
            set
            {
                if (_ConstructionType != value)
                {
                    SendPropertyChanging("ConstructionType");
                    _ConstructionType = value;
                    SendPropertyChanged("ConstructionType");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for CreateDate in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(543)]
        [SqlColumn("REC_DATE")]
        public virtual System.Nullable<System.DateTime> CreateDate
        {
            get=> _CreateDate;
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ModifyDate in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(544)]
        [SqlColumn("CHG_DATE")]
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
            get=> _ModifyDate;
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for CreatorID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(545)]
        [SqlColumn("REC_USER")]
        public virtual System.Nullable<System.Guid> CreatorID
        {
            get=> _CreatorID;
            set
            {
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ModifierID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(546)]
        [SqlColumn("CHG_USER")]
        public virtual System.Nullable<System.Guid> ModifierID
        {
            get=> _ModifierID;
            set
            {
                if (_ModifierID != value)
                {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsFreeItem in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(547)]
        [SqlColumn("FREEITEM")]
        public virtual System.Nullable<int> IsFreeItem
        {
            get=> _IsFreeItem;
            set
            {
                if (_IsFreeItem != value)
                {
                    SendPropertyChanging("IsFreeItem");
                    _IsFreeItem = value;
                    SendPropertyChanged("IsFreeItem");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for IsSumItem in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(548)]
        [SqlColumn("SUMITEM")]
        public virtual System.Nullable<int> IsSumItem
        {
            get=> _IsSumItem;
            set
            {
                if (_IsSumItem != value)
                {
                    SendPropertyChanging("IsSumItem");
                    _IsSumItem = value;
                    SendPropertyChanged("IsSumItem");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for CostGroup in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(549)]
        [SqlColumn("MGKOSTENGRP")]
        public virtual System.Nullable<int> CostGroup
        {
            get=> _CostGroup;
            set
            {
                if (_CostGroup != value)
                {
                    SendPropertyChanging("CostGroup");
                    _CostGroup = value;
                    SendPropertyChanged("CostGroup");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for MasterElementID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(550)]
        [SqlColumn("ALTERNATIVEREF")]
        public virtual System.Nullable<System.Guid> MasterElementID
        {
            get=> _MasterElementID;
            set
            {
                if (_MasterElementID != value)
                {
                    SendPropertyChanging("MasterElementID");
                    _MasterElementID = value;
                    SendPropertyChanged("MasterElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ConfigurationItems in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5051)]
        public virtual IList<ConfigurationItem> ConfigurationItems
        {
            get => _ConfigurationItems;
            set => _ConfigurationItems = value;
        }
    
        /// <summary>
        /// There are no comments for AttributeDefinitionValues in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5052)]
        public virtual IList<STAMM_ATTRVAL> AttributeDefinitionValues
        {
            get => _AttributeDefinitionValues;
            set => _AttributeDefinitionValues = value;
        }
    
        /// <summary>
        /// There are no comments for SYS_SCRIPTSKP_SCRIPTID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5053)]
        public virtual SYS_SCRIPTSKP SYS_SCRIPTSKP_SCRIPTID
        {
            get => _SYS_SCRIPTSKP_SCRIPTID;
            set
            {
                if (_SYS_SCRIPTSKP_SCRIPTID != value)
                {
                    SendPropertyChanging("SYS_SCRIPTSKP_SCRIPTID");
                    _SYS_SCRIPTSKP_SCRIPTID = value;
                    SendPropertyChanged("SYS_SCRIPTSKP_SCRIPTID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ElementClassItem in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5054)]
        public virtual STAMM_CLASSIFICATION ElementClassItem
        {
            get => _ElementClassItem;
            set
            {
                if (_ElementClassItem != value)
                {
                    SendPropertyChanging("ElementClassItem");
                    _ElementClassItem = value;
                    SendPropertyChanged("ElementClassItem");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for LockUser in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5055)]
        public virtual LBUser LockUser
        {
            get => _LockUser;
            set
            {
                if (_LockUser != value)
                {
                    SendPropertyChanging("LockUser");
                    _LockUser = value;
                    SendPropertyChanged("LockUser");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ProductGroupItem in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5056)]
        public virtual STAMM_PRODGRP ProductGroupItem
        {
            get => _ProductGroupItem;
            set
            {
                if (_ProductGroupItem != value)
                {
                    SendPropertyChanging("ProductGroupItem");
                    _ProductGroupItem = value;
                    SendPropertyChanged("ProductGroupItem");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Company in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5057)]
        public virtual CompanyItem Company
        {
            get => _Company;
            set
            {
                if (_Company != value)
                {
                    SendPropertyChanging("Company");
                    _Company = value;
                    SendPropertyChanged("Company");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for FO_CONFIGURATOR in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5058)]
        public virtual FO_CONFIGURATOR FO_CONFIGURATOR
        {
            get => _FO_CONFIGURATOR;
            set
            {
                if (_FO_CONFIGURATOR != value)
                {
                    SendPropertyChanging("FO_CONFIGURATOR");
                    _FO_CONFIGURATOR = value;
                    SendPropertyChanged("FO_CONFIGURATOR");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Children in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5059)]
        public virtual IList<Element> Children
        {
            get => _Children;
            set => _Children = value;
        }
    
        /// <summary>
        /// There are no comments for Parent in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5060)]
        public virtual Element Parent
        {
            get => _Parent;
            set
            {
                if (_Parent != value)
                {
                    SendPropertyChanging("Parent");
                    _Parent = value;
                    SendPropertyChanged("Parent");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for STAMM_BASE_SERVICEID1 in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5061)]
        public virtual IList<Element> STAMM_BASE_SERVICEID1
        {
            get => _STAMM_BASE_SERVICEID1;
            set => _STAMM_BASE_SERVICEID1 = value;
        }
    
        /// <summary>
        /// There are no comments for STAMM_BASE_SERVICEID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5062)]
        public virtual Element STAMM_BASE_SERVICEID
        {
            get => _STAMM_BASE_SERVICEID;
            set
            {
                if (_STAMM_BASE_SERVICEID != value)
                {
                    SendPropertyChanging("STAMM_BASE_SERVICEID");
                    _STAMM_BASE_SERVICEID = value;
                    SendPropertyChanged("STAMM_BASE_SERVICEID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ConstructionKitHeader in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5063)]
        public virtual ConstructionKitHeader ConstructionKitHeader
        {
            get => _ConstructionKitHeader;
            set
            {
                if (_ConstructionKitHeader != value)
                {
                    SendPropertyChanging("ConstructionKitHeader");
                    _ConstructionKitHeader = value;
                    SendPropertyChanged("ConstructionKitHeader");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for STAMM_BASE_ALTERNATIVEREF1 in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5064)]
        public virtual IList<Element> STAMM_BASE_ALTERNATIVEREF1
        {
            get => _STAMM_BASE_ALTERNATIVEREF1;
            set => _STAMM_BASE_ALTERNATIVEREF1 = value;
        }
    
        /// <summary>
        /// There are no comments for STAMM_BASE_ALTERNATIVEREF in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5065)]
        public virtual Element STAMM_BASE_ALTERNATIVEREF
        {
            get => _STAMM_BASE_ALTERNATIVEREF;
            set
            {
                if (_STAMM_BASE_ALTERNATIVEREF != value)
                {
                    SendPropertyChanging("STAMM_BASE_ALTERNATIVEREF");
                    _STAMM_BASE_ALTERNATIVEREF = value;
                    SendPropertyChanged("STAMM_BASE_ALTERNATIVEREF");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for ElementCustomDefinitionValues in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5066)]
        public virtual IList<ElementCustomDefinitionValueItem> ElementCustomDefinitionValues
        {
            get => _ElementCustomDefinitionValues;
            set => _ElementCustomDefinitionValues = value;
        }
    
        /// <summary>
        /// There are no comments for ElementExternalDocuments in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5067)]
        public virtual IList<ElementExternalDocument> ElementExternalDocuments
        {
            get => _ElementExternalDocuments;
            set => _ElementExternalDocuments = value;
        }
    
        /// <summary>
        /// There are no comments for ElementVarfields in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5068)]
        public virtual IList<STAMM_BASEVARFIELD> ElementVarfields
        {
            get => _ElementVarfields;
            set => _ElementVarfields = value;
        }
    
        /// <summary>
        /// There are no comments for STAMM_BAUKASTEN in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5069)]
        public virtual IList<ConstructionKitItem> STAMM_BAUKASTEN
        {
            get => _STAMM_BAUKASTEN;
            set => _STAMM_BAUKASTEN = value;
        }
    
        /// <summary>
        /// There are no comments for Dictionary in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5070)]
        public virtual IList<STAMM_DICTIONARY> Dictionary
        {
            get => _Dictionary;
            set => _Dictionary = value;
        }
    
        /// <summary>
        /// There are no comments for ElementCalculationData in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5071)]
        public virtual IList<ElementCalculationData> ElementCalculationData
        {
            get => _ElementCalculationData;
            set => _ElementCalculationData = value;
        }
    
        /// <summary>
        /// There are no comments for ElementDocuments in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5072)]
        public virtual IList<STAMM_TEXT> ElementDocuments
        {
            get => _ElementDocuments;
            set => _ElementDocuments = value;
        }
    
        /// <summary>
        /// There are no comments for ElementTexts in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5073)]
        public virtual IList<ElementText> ElementTexts
        {
            get => _ElementTexts;
            set => _ElementTexts = value;
        }

        /// <summary>
        /// There are no comments for Creator in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5074)]
        public virtual LBUser Creator
        {
            get => _Creator;
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>
        /// There are no comments for Modifier in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5075)]
        public virtual LBUser Modifier
        {
            get => _Modifier;
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            var propertyChanging = PropertyChanging;

            propertyChanging?.Invoke(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            var propertyChanging = PropertyChanging;

            propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;

            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
    }
}
