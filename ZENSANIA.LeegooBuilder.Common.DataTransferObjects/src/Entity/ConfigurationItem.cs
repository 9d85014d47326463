using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [ProtoContract]
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable()]
    [DataContract(IsReference=true)]
    [SqlTable("KONFIG_BASE")]
    public class ConfigurationItem : ICreatorModifier, IConfigurationItem, INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region constructor
    
        public ConfigurationItem()
        {
            this._Switches = ConfigurationItemSwitch.None;
            this._Children = new List<ConfigurationItem>();
            this._KONFIG_BASE_AWMENGE_LFDID1 = new List<ConfigurationItem>();
            this._ComponentCustomDefinitionValues = new List<ComponentCustomDefinitionValueItem>();
            this._ComponentVarfields = new List<ComponentVarField>();
            this._GlobalAttributes = new List<GlobalAttribute>();
            this._LocalAttributes = new List<LocalAttribute>();
            this._DictionaryEntries = new List<ComponentDictionaryEntry>();
            this._ConfigEntries = new List<ConfigEntry>();
            this._ConfigMaterialData = new List<ConfigMaterialDataItem>();
            this._ComponentDocuments = new List<ComponentDocument>();
            this._ComponentTexts = new List<ComponentText>();
            this._ConfigCalculationData = new List<KONFIG_CALCULATIONDATA>();
        }

    #endregion constructor

    #region Events 
    
        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }
    
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
    
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

		/// <summary>
		/// Occurs when a property value is changing
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging;
        
		/// <summary>
		/// Occurs when a property value is changed
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    #endregion Events

    #region Properties

        [ProtoMember(501)]
        [DataMember]
        [SqlColumn("KONFIG_BASE_ID")]
        [Key]
        [Required]
        public virtual Guid ComponentID
        {
            get { return this._ComponentID; }
            set
            {
                if (this._ComponentID != value)
                {
                    this.SendPropertyChanging("ComponentID");
                    this._ComponentID = value;
                    this.SendPropertyChanged("ComponentID");
                }
            }
        }
    
        [ProtoMember(502)]
        [DataMember]
        [SqlColumn("LFDNR")]
        [StringLength(10)]
        public virtual string LFDNR
        {
            get { return this._LFDNR; }
            set
            {
                if (this._LFDNR != value)
                {
                    this.SendPropertyChanging("LFDNR");
                    this._LFDNR = value;
                    this.SendPropertyChanged("LFDNR");
                }
            }
        }
    
        [ProtoMember(503)]
        [DataMember]
        [SqlColumn("PAREN")]
        public virtual Guid? ParentID
        {
            get { return this._ParentID; }
            set
            {
                if (this._ParentID != value)
                {
                    this.SendPropertyChanging("ParentID");
                    this._ParentID = value;
                    this.SendPropertyChanged("ParentID");
                }
            }
        }
    
        [ProtoMember(504)]
        [DataMember]
        [SqlColumn("POSI")]
        public virtual Int32? Posi
        {
            get { return this._Posi; }
            set
            {
                if (this._Posi != value)
                {
                    this.SendPropertyChanging("Posi");
                    this._Posi = value;
                    this.SendPropertyChanged("Posi");
                }
            }
        }
    
        [ProtoMember(505)]
        [DataMember]
        [SqlColumn("KONFIG_BELEG_ID")]
        public virtual Guid? InternalProposalID
        {
            get { return this._InternalProposalID; }
            set
            {
                if (this._InternalProposalID != value)
                {
                    this.SendPropertyChanging("InternalProposalID");
                    this._InternalProposalID = value;
                    this.SendPropertyChanged("InternalProposalID");
                }
            }
        }
    
        [ProtoMember(506)]
        [DataMember]
        [SqlColumn("BGRNR")]
        [StringLength(25)]
        public virtual string CatalogueID
        {
            get { return this._CatalogueID; }
            set
            {
                if (this._CatalogueID != value)
                {
                    this.SendPropertyChanging("CatalogueID");
                    this._CatalogueID = value;
                    this.SendPropertyChanged("CatalogueID");
                }
            }
        }
    
        [ProtoMember(507)]
        [DataMember]
        [SqlColumn("SACHBER")]
        public virtual Int32? TechnicalArea
        {
            get { return this._TechnicalArea; }
            set
            {
                if (this._TechnicalArea != value)
                {
                    this.SendPropertyChanging("TechnicalArea");
                    this._TechnicalArea = value;
                    this.SendPropertyChanged("TechnicalArea");
                }
            }
        }
    
        [ProtoMember(508)]
        [DataMember]
        [SqlColumn("STLMATNR")]
        [StringLength(20)]
        public virtual string MaterialNumber
        {
            get { return this._MaterialNumber; }
            set
            {
                if (this._MaterialNumber != value)
                {
                    this.SendPropertyChanging("MaterialNumber");
                    this._MaterialNumber = value;
                    this.SendPropertyChanged("MaterialNumber");
                }
            }
        }
    
        [ProtoMember(509)]
        [DataMember]
        [SqlColumn("FO_CONFIGURATOR_ID")]
        public virtual Guid? ConfiguratorVersionID
        {
            get { return this._ConfiguratorVersionID; }
            set
            {
                if (this._ConfiguratorVersionID != value)
                {
                    this.SendPropertyChanging("ConfiguratorVersionID");
                    this._ConfiguratorVersionID = value;
                    this.SendPropertyChanged("ConfiguratorVersionID");
                }
            }
        }
    
        [ProtoMember(510)]
        [DataMember]
        [SqlColumn("STAMM_BAUKASTEN_ID")]
        public virtual Guid? MasterStructureItemID
        {
            get { return this._MasterStructureItemID; }
            set
            {
                if (this._MasterStructureItemID != value)
                {
                    this.SendPropertyChanging("MasterStructureItemID");
                    this._MasterStructureItemID = value;
                    this.SendPropertyChanged("MasterStructureItemID");
                }
            }
        }
    
        [ProtoMember(511)]
        [DataMember]
        [SqlColumn("STAMM_BASE_ID")]
        public virtual Guid? InternalElementID
        {
            get { return this._InternalElementID; }
            set
            {
                if (this._InternalElementID != value)
                {
                    this.SendPropertyChanging("InternalElementID");
                    this._InternalElementID = value;
                    this.SendPropertyChanged("InternalElementID");
                }
            }
        }
    
        [ProtoMember(512)]
        [DataMember]
        [SqlColumn("MATNR")]
        [StringLength(20)]
        public virtual string ElementID
        {
            get { return this._ElementID; }
            set
            {
                if (this._ElementID != value)
                {
                    this.SendPropertyChanging("ElementID");
                    this._ElementID = value;
                    this.SendPropertyChanged("ElementID");
                }
            }
        }
    
        [ProtoMember(513)]
        [DataMember]
        [SqlColumn("EPREIS")]
        public virtual Double? PricePerPiece
        {
            get { return this._PricePerPiece; }
            set
            {
                if (this._PricePerPiece != value)
                {
                    this.SendPropertyChanging("PricePerPiece");
                    this._PricePerPiece = value;
                    this.SendPropertyChanged("PricePerPiece");
                }
            }
        }
    
        [ProtoMember(514)]
        [DataMember]
        [SqlColumn("MENGE")]
        public virtual Double? Quantity
        {
            get { return this._Quantity; }
            set
            {
                if (this._Quantity != value)
                {
                    this.SendPropertyChanging("Quantity");
                    this._Quantity = value;
                    this.SendPropertyChanged("Quantity");
                }
            }
        }
    
        [ProtoMember(515)]
        [DataMember]
        [SqlColumn("AWMENGE")]
        public virtual Double? DifferingQuantity
        {
            get { return this._DifferingQuantity; }
            set
            {
                if (this._DifferingQuantity != value)
                {
                    this.SendPropertyChanging("DifferingQuantity");
                    this._DifferingQuantity = value;
                    this.SendPropertyChanged("DifferingQuantity");
                }
            }
        }
    
        [ProtoMember(516)]
        [DataMember]
        [SqlColumn("MENGEHERKUNFT")]
        public virtual Int32? DifferingQuantitySource
        {
            get { return this._DifferingQuantitySource; }
            set
            {
                if (this._DifferingQuantitySource != value)
                {
                    this.SendPropertyChanging("DifferingQuantitySource");
                    this._DifferingQuantitySource = value;
                    this.SendPropertyChanged("DifferingQuantitySource");
                }
            }
        }
    
        [ProtoMember(517)]
        [DataMember]
        [SqlColumn("AWMENGE_LFDID")]
        public virtual Guid? DifferingQuantityReferenceID
        {
            get { return this._DifferingQuantityReferenceID; }
            set
            {
                if (this._DifferingQuantityReferenceID != value)
                {
                    this.SendPropertyChanging("DifferingQuantityReferenceID");
                    this._DifferingQuantityReferenceID = value;
                    this.SendPropertyChanged("DifferingQuantityReferenceID");
                }
            }
        }
    
        [ProtoMember(518)]
        [DataMember]
        [SqlColumn("BESCHART")]
        public virtual Int32? TypeOfProcurement
        {
            get { return this._TypeOfProcurement; }
            set
            {
                if (this._TypeOfProcurement != value)
                {
                    this.SendPropertyChanging("TypeOfProcurement");
                    this._TypeOfProcurement = value;
                    this.SendPropertyChanged("TypeOfProcurement");
                }
            }
        }
    
        [ProtoMember(519)]
        [DataMember]
        [SqlColumn("LANGLAUF")]
        public virtual Int32? IsLongLeadItem
        {
            get { return this._IsLongLeadItem; }
            set
            {
                if (this._IsLongLeadItem != value)
                {
                    this.SendPropertyChanging("IsLongLeadItem");
                    this._IsLongLeadItem = value;
                    this.SendPropertyChanged("IsLongLeadItem");
                }
            }
        }
    
        [ProtoMember(520)]
        [DataMember]
        [SqlColumn("AUSGLEV")]
        public virtual Int32? OutputLevel
        {
            get { return this._OutputLevel; }
            set
            {
                if (this._OutputLevel != value)
                {
                    this.SendPropertyChanging("OutputLevel");
                    this._OutputLevel = value;
                    this.SendPropertyChanged("OutputLevel");
                }
            }
        }
    
        [ProtoMember(521)]
        [DataMember]
        [SqlColumn("NOTIZ")]
        [StringLength(500)]
        public virtual string TechnicalData
        {
            get { return this._TechnicalData; }
            set
            {
                if (this._TechnicalData != value)
                {
                    this.SendPropertyChanging("TechnicalData");
                    this._TechnicalData = value;
                    this.SendPropertyChanged("TechnicalData");
                }
            }
        }
    
        [ProtoMember(522)]
        [DataMember]
        [SqlColumn("SOURCED")]
        public virtual Int32? Origin
        {
            get { return this._Origin; }
            set
            {
                if (this._Origin != value)
                {
                    this.SendPropertyChanging("Origin");
                    this._Origin = value;
                    this.SendPropertyChanged("Origin");
                }
            }
        }
    
        [ProtoMember(523)]
        [DataMember]
        [SqlColumn("EGEWICHT")]
        public virtual Double? WeightPerPiece
        {
            get { return this._WeightPerPiece; }
            set
            {
                if (this._WeightPerPiece != value)
                {
                    this.SendPropertyChanging("WeightPerPiece");
                    this._WeightPerPiece = value;
                    this.SendPropertyChanged("WeightPerPiece");
                }
            }
        }
    
        [ProtoMember(524)]
        [DataMember]
        [SqlColumn("VGEWICHT")]
        public virtual Double? TotalWeight
        {
            get { return this._TotalWeight; }
            set
            {
                if (this._TotalWeight != value)
                {
                    this.SendPropertyChanging("TotalWeight");
                    this._TotalWeight = value;
                    this.SendPropertyChanged("TotalWeight");
                }
            }
        }
    
        [ProtoMember(525)]
        [DataMember]
        [SqlColumn("GGEWICHT")]
        public virtual Double? TotalWeightPerPiece
        {
            get { return this._TotalWeightPerPiece; }
            set
            {
                if (this._TotalWeightPerPiece != value)
                {
                    this.SendPropertyChanging("TotalWeightPerPiece");
                    this._TotalWeightPerPiece = value;
                    this.SendPropertyChanged("TotalWeightPerPiece");
                }
            }
        }
    
        [ProtoMember(526)]
        [DataMember]
        [SqlColumn("KOSTEN")]
        public virtual Double? CostPerPiece
        {
            get { return this._CostPerPiece; }
            set
            {
                if (this._CostPerPiece != value)
                {
                    this.SendPropertyChanging("CostPerPiece");
                    this._CostPerPiece = value;
                    this.SendPropertyChanged("CostPerPiece");
                }
            }
        }
    
        [ProtoMember(527)]
        [DataMember]
        [SqlColumn("SSITEMNR")]
        [StringLength(30)]
        public virtual string ItemNumber
        {
            get { return this._ItemNumber; }
            set
            {
                if (this._ItemNumber != value)
                {
                    this.SendPropertyChanging("ItemNumber");
                    this._ItemNumber = value;
                    this.SendPropertyChanged("ItemNumber");
                }
            }
        }
    
        [ProtoMember(528)]
        [DataMember]
        [SqlColumn("MGKOSTENGRP")]
        public virtual Int32? CostGroup
        {
            get { return this._CostGroup; }
            set
            {
                if (this._CostGroup != value)
                {
                    this.SendPropertyChanging("CostGroup");
                    this._CostGroup = value;
                    this.SendPropertyChanged("CostGroup");
                }
            }
        }
    
        [ProtoMember(529)]
        [DataMember]
        [SqlColumn("BU01")]
        [StringLength(500)]
        public virtual string BU01
        {
            get { return this._BU01; }
            set
            {
                if (this._BU01 != value)
                {
                    this.SendPropertyChanging("BU01");
                    this._BU01 = value;
                    this.SendPropertyChanged("BU01");
                }
            }
        }
    
        [ProtoMember(530)]
        [DataMember]
        [SqlColumn("BU02")]
        [StringLength(500)]
        public virtual string BU02
        {
            get { return this._BU02; }
            set
            {
                if (this._BU02 != value)
                {
                    this.SendPropertyChanging("BU02");
                    this._BU02 = value;
                    this.SendPropertyChanged("BU02");
                }
            }
        }
    
        [ProtoMember(531)]
        [DataMember]
        [SqlColumn("BOOLS")]
        [StringLength(100)]
        public virtual string GroupCharacteristics
        {
            get { return this._GroupCharacteristics; }
            set
            {
                if (this._GroupCharacteristics != value)
                {
                    this.SendPropertyChanging("GroupCharacteristics");
                    this._GroupCharacteristics = value;
                    this.SendPropertyChanged("GroupCharacteristics");
                }
            }
        }
    
        [ProtoMember(532)]
        [DataMember]
        [SqlColumn("AOSELECT")]
        [StringLength(1)]
        public virtual string Aoselect
        {
            get { return this._Aoselect; }
            set
            {
                if (this._Aoselect != value)
                {
                    this.SendPropertyChanging("Aoselect");
                    this._Aoselect = value;
                    this.SendPropertyChanged("Aoselect");
                }
            }
        }
    
        [ProtoMember(533)]
        [DataMember]
        [SqlColumn("VALIDP")]
        public virtual Int32? IsValid
        {
            get { return this._IsValid; }
            set
            {
                if (this._IsValid != value)
                {
                    this.SendPropertyChanging("IsValid");
                    this._IsValid = value;
                    this.SendPropertyChanged("IsValid");
                }
            }
        }
    
        [ProtoMember(534)]
        [DataMember]
        [SqlColumn("PREISINFO")]
        [StringLength(500)]
        public virtual string PriceInfo
        {
            get { return this._PriceInfo; }
            set
            {
                if (this._PriceInfo != value)
                {
                    this.SendPropertyChanging("PriceInfo");
                    this._PriceInfo = value;
                    this.SendPropertyChanged("PriceInfo");
                }
            }
        }
    
        [ProtoMember(535)]
        [DataMember]
        [SqlColumn("PRODPRGRP")]
        public virtual Int32? ProductPriceGroup
        {
            get { return this._ProductPriceGroup; }
            set
            {
                if (this._ProductPriceGroup != value)
                {
                    this.SendPropertyChanging("ProductPriceGroup");
                    this._ProductPriceGroup = value;
                    this.SendPropertyChanged("ProductPriceGroup");
                }
            }
        }
    
        [ProtoMember(536)]
        [DataMember]
        [SqlColumn("FREMDP")]
        public virtual Int32? IsExternalSupplyItem
        {
            get { return this._IsExternalSupplyItem; }
            set
            {
                if (this._IsExternalSupplyItem != value)
                {
                    this.SendPropertyChanging("IsExternalSupplyItem");
                    this._IsExternalSupplyItem = value;
                    this.SendPropertyChanged("IsExternalSupplyItem");
                }
            }
        }
    
        [ProtoMember(537)]
        [DataMember]
        [SqlColumn("CURBUY")]
        [StringLength(5)]
        public virtual string CurBuy
        {
            get { return this._CurBuy; }
            set
            {
                if (this._CurBuy != value)
                {
                    this.SendPropertyChanging("CurBuy");
                    this._CurBuy = value;
                    this.SendPropertyChanged("CurBuy");
                }
            }
        }
    
        [ProtoMember(538)]
        [DataMember]
        [SqlColumn("CURSEL")]
        [StringLength(5)]
        public virtual string CurSel
        {
            get { return this._CurSel; }
            set
            {
                if (this._CurSel != value)
                {
                    this.SendPropertyChanging("CurSel");
                    this._CurSel = value;
                    this.SendPropertyChanged("CurSel");
                }
            }
        }
    
        [ProtoMember(539)]
        [DataMember]
        [SqlColumn("DELIVER1")]
        public virtual Int32? Deliver1
        {
            get { return this._Deliver1; }
            set
            {
                if (this._Deliver1 != value)
                {
                    this.SendPropertyChanging("Deliver1");
                    this._Deliver1 = value;
                    this.SendPropertyChanged("Deliver1");
                }
            }
        }
    
        [ProtoMember(540)]
        [DataMember]
        [SqlColumn("DELIVTYP1")]
        public virtual Int32? DeliverTyp1
        {
            get { return this._DeliverTyp1; }
            set
            {
                if (this._DeliverTyp1 != value)
                {
                    this.SendPropertyChanging("DeliverTyp1");
                    this._DeliverTyp1 = value;
                    this.SendPropertyChanged("DeliverTyp1");
                }
            }
        }
    
        [ProtoMember(541)]
        [DataMember]
        [SqlColumn("DELIVER2")]
        public virtual Int32? Deliver2
        {
            get { return this._Deliver2; }
            set
            {
                if (this._Deliver2 != value)
                {
                    this.SendPropertyChanging("Deliver2");
                    this._Deliver2 = value;
                    this.SendPropertyChanged("Deliver2");
                }
            }
        }
    
        [ProtoMember(542)]
        [DataMember]
        [SqlColumn("DELIVTYP2")]
        public virtual Int32? DeliverTyp2
        {
            get { return this._DeliverTyp2; }
            set
            {
                if (this._DeliverTyp2 != value)
                {
                    this.SendPropertyChanging("DeliverTyp2");
                    this._DeliverTyp2 = value;
                    this.SendPropertyChanged("DeliverTyp2");
                }
            }
        }
    
        [ProtoMember(543)]
        [DataMember]
        [SqlColumn("DEPARTMENT")]
        public virtual Int32? Department
        {
            get { return this._Department; }
            set
            {
                if (this._Department != value)
                {
                    this.SendPropertyChanging("Department");
                    this._Department = value;
                    this.SendPropertyChanged("Department");
                }
            }
        }
    
        [ProtoMember(544)]
        [DataMember]
        [SqlColumn("INCOTERM")]
        public virtual Int32? Incoterm
        {
            get { return this._Incoterm; }
            set
            {
                if (this._Incoterm != value)
                {
                    this.SendPropertyChanging("Incoterm");
                    this._Incoterm = value;
                    this.SendPropertyChanged("Incoterm");
                }
            }
        }
    
        [ProtoMember(545)]
        [DataMember]
        [SqlColumn("PREISPERIOD")]
        public virtual Int32? PricePeriod
        {
            get { return this._PricePeriod; }
            set
            {
                if (this._PricePeriod != value)
                {
                    this.SendPropertyChanging("PricePeriod");
                    this._PricePeriod = value;
                    this.SendPropertyChanged("PricePeriod");
                }
            }
        }
    
        [ProtoMember(546)]
        [DataMember]
        [SqlColumn("INCOTLOC")]
        public virtual Int32? IncotermSourceLocation
        {
            get { return this._IncotermSourceLocation; }
            set
            {
                if (this._IncotermSourceLocation != value)
                {
                    this.SendPropertyChanging("IncotermSourceLocation");
                    this._IncotermSourceLocation = value;
                    this.SendPropertyChanged("IncotermSourceLocation");
                }
            }
        }
    
        [ProtoMember(547)]
        [DataMember]
        [SqlColumn("INCOTOINC")]
        public virtual Int32? IncotermDestination
        {
            get { return this._IncotermDestination; }
            set
            {
                if (this._IncotermDestination != value)
                {
                    this.SendPropertyChanging("IncotermDestination");
                    this._IncotermDestination = value;
                    this.SendPropertyChanged("IncotermDestination");
                }
            }
        }
    
        [ProtoMember(548)]
        [DataMember]
        [SqlColumn("INCOTOLOC")]
        public virtual Int32? IncotermDestinationLocation
        {
            get { return this._IncotermDestinationLocation; }
            set
            {
                if (this._IncotermDestinationLocation != value)
                {
                    this.SendPropertyChanging("IncotermDestinationLocation");
                    this._IncotermDestinationLocation = value;
                    this.SendPropertyChanged("IncotermDestinationLocation");
                }
            }
        }
    
        [ProtoMember(549)]
        [DataMember]
        [SqlColumn("POSNO")]
        [StringLength(30)]
        public virtual string Posno
        {
            get { return this._Posno; }
            set
            {
                if (this._Posno != value)
                {
                    this.SendPropertyChanging("Posno");
                    this._Posno = value;
                    this.SendPropertyChanged("Posno");
                }
            }
        }
    
        [ProtoMember(550)]
        [DataMember]
        [SqlColumn("VALUESOURCES")]
        [StringLength(40)]
        public virtual string ValueSources
        {
            get { return this._ValueSources; }
            set
            {
                if (this._ValueSources != value)
                {
                    this.SendPropertyChanging("ValueSources");
                    this._ValueSources = value;
                    this.SendPropertyChanged("ValueSources");
                }
            }
        }
    
        [ProtoMember(551)]
        [DataMember]
        [SqlColumn("MENGEAUFTR")]
        public virtual Double? QuantityTotal
        {
            get { return this._QuantityTotal; }
            set
            {
                if (this._QuantityTotal != value)
                {
                    this.SendPropertyChanging("QuantityTotal");
                    this._QuantityTotal = value;
                    this.SendPropertyChanged("QuantityTotal");
                }
            }
        }
    
        [ProtoMember(552)]
        [DataMember]
        [SqlColumn("FLAGS")]
        [StringLength(20)]
        public virtual string Flags
        {
            get { return this._Flags; }
            set
            {
                if (this._Flags != value)
                {
                    this.SendPropertyChanging("Flags");
                    this._Flags = value;
                    this.SendPropertyChanged("Flags");
                }
            }
        }
    
        [ProtoMember(553)]
        [DataMember]
        [SqlColumn("VKFAK")]
        public virtual Double? CalculationFactor
        {
            get { return this._CalculationFactor; }
            set
            {
                if (this._CalculationFactor != value)
                {
                    this.SendPropertyChanging("CalculationFactor");
                    this._CalculationFactor = value;
                    this.SendPropertyChanged("CalculationFactor");
                }
            }
        }
    
        [ProtoMember(554)]
        [DataMember]
        [SqlColumn("LOESCHSCHUTZ")]
        public virtual Int32? IsProtectedFromDeletion
        {
            get { return this._IsProtectedFromDeletion; }
            set
            {
                if (this._IsProtectedFromDeletion != value)
                {
                    this.SendPropertyChanging("IsProtectedFromDeletion");
                    this._IsProtectedFromDeletion = value;
                    this.SendPropertyChanged("IsProtectedFromDeletion");
                }
            }
        }
    
        [ProtoMember(555)]
        [DataMember]
        [SqlColumn("TENDER")]
        public virtual Int32? IsPricingItem
        {
            get { return this._IsPricingItem; }
            set
            {
                if (this._IsPricingItem != value)
                {
                    this.SendPropertyChanging("IsPricingItem");
                    this._IsPricingItem = value;
                    this.SendPropertyChanged("IsPricingItem");
                }
            }
        }
    
        [ProtoMember(556)]
        [DataMember]
        [SqlColumn("CALCPO")]
        public virtual string CalculationResults
        {
            get { return this._CalculationResults; }
            set
            {
                if (this._CalculationResults != value)
                {
                    this.SendPropertyChanging("CalculationResults");
                    this._CalculationResults = value;
                    this.SendPropertyChanged("CalculationResults");
                }
            }
        }
    
        [ProtoMember(557)]
        [DataMember]
        [SqlColumn("GUIDREF")]
        public virtual Guid? ReferenceID
        {
            get { return this._ReferenceID; }
            set
            {
                if (this._ReferenceID != value)
                {
                    this.SendPropertyChanging("ReferenceID");
                    this._ReferenceID = value;
                    this.SendPropertyChanged("ReferenceID");
                }
            }
        }
    
        [ProtoMember(558)]
        [DataMember]
        [SqlColumn("CONSTRTYPE")]
        public virtual Int32? ConstructionType
        {
            get { return this._ConstructionType; }
            set
            {
                if (this._ConstructionType != value)
                {
                    this.SendPropertyChanging("ConstructionType");
                    this._ConstructionType = value;
                    this.SendPropertyChanged("ConstructionType");
                }
            }
        }
    
        [ProtoMember(559)]
        [DataMember]
        [SqlColumn("BENIDFLAG")]
        public virtual Int32? HasSpecializedDescription
        {
            get { return this._HasSpecializedDescription; }
            set
            {
                if (this._HasSpecializedDescription != value)
                {
                    this.SendPropertyChanging("HasSpecializedDescription");
                    this._HasSpecializedDescription = value;
                    this.SendPropertyChanged("HasSpecializedDescription");
                }
            }
        }

        [ProtoMember(560)]
        [DataMember]
        [SqlColumn("REC_DATE")]
        public virtual DateTime? CreateDate
        {
            get { return this._CreateDate; }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        [ProtoMember(561)]
        [DataMember]
        [SqlColumn("CHG_DATE")]
        public virtual DateTime? ModifyDate
        {
            get { return this._ModifyDate; }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        [ProtoMember(562)]
        [DataMember]
        [SqlColumn("REC_USER")]
        public virtual Guid? CreatorID
        {
            get { return this._CreatorID; }
            set
            {
                if (this._CreatorID != value)
                {
                    this.SendPropertyChanging("CreatorID");
                    this._CreatorID = value;
                    this.SendPropertyChanged("CreatorID");
                }
            }
        }

        [ProtoMember(563)]
        [DataMember]
        [SqlColumn("CHG_USER")]
        public virtual Guid? ModifierID
        {
            get { return this._ModifierID; }
            set
            {
                if (this._ModifierID != value)
                {
                    this.SendPropertyChanging("ModifierID");
                    this._ModifierID = value;
                    this.SendPropertyChanged("ModifierID");
                }
            }
        }
    
        [ProtoMember(564)]
        [DataMember]
        [SqlColumn("INCOCTRY")]
        public virtual Int32? IncoCountry
        {
            get { return this._IncoCountry; }
            set
            {
                if (this._IncoCountry != value)
                {
                    this.SendPropertyChanging("IncoCountry");
                    this._IncoCountry = value;
                    this.SendPropertyChanged("IncoCountry");
                }
            }
        }
    
        [ProtoMember(565)]
        [DataMember]
        [SqlColumn("CALCPOTEXT")]
        public virtual string CalculationTextResults
        {
            get { return this._CalculationTextResults; }
            set
            {
                if (this._CalculationTextResults != value)
                {
                    this.SendPropertyChanging("CalculationTextResults");
                    this._CalculationTextResults = value;
                    this.SendPropertyChanged("CalculationTextResults");
                }
            }
        }
    
        [ProtoMember(566)]
        [DataMember]
        [SqlColumn("AOSELECTSOURCE")]
        public virtual Int32? AoSelectValueSource
        {
            get { return this._AoSelectValueSource; }
            set
            {
                if (this._AoSelectValueSource != value)
                {
                    this.SendPropertyChanging("AoSelectValueSource");
                    this._AoSelectValueSource = value;
                    this.SendPropertyChanged("AoSelectValueSource");
                }
            }
        }
    
        [ProtoMember(567)]
        [DataMember]
        [SqlColumn("BOOLSSOURCE")]
        [StringLength(100)]
        public virtual string BoolsValueSource
        {
            get { return this._BoolsValueSource; }
            set
            {
                if (this._BoolsValueSource != value)
                {
                    this.SendPropertyChanging("BoolsValueSource");
                    this._BoolsValueSource = value;
                    this.SendPropertyChanged("BoolsValueSource");
                }
            }
        }
    
        [ProtoMember(568)]
        [DataMember]
        [SqlColumn("HASMATERIALDATA")]
        public virtual Int32? HasMaterialData
        {
            get { return this._HasMaterialData; }
            set
            {
                if (this._HasMaterialData != value)
                {
                    this.SendPropertyChanging("HasMaterialData");
                    this._HasMaterialData = value;
                    this.SendPropertyChanged("HasMaterialData");
                }
            }
        }
    
        [ProtoMember(569)]
        [DataMember]
        [SqlColumn("MEINHEIT")]
        public virtual Int32? Unit
        {
            get { return this._Unit; }
            set
            {
                if (this._Unit != value)
                {
                    this.SendPropertyChanging("Unit");
                    this._Unit = value;
                    this.SendPropertyChanged("Unit");
                }
            }
        }
    
        [ProtoMember(570)]
        [DataMember]
        [SqlColumn("MATART")]
        public virtual Int32? ElementGroup
        {
            get { return this._ElementGroup; }
            set
            {
                if (this._ElementGroup != value)
                {
                    this.SendPropertyChanging("ElementGroup");
                    this._ElementGroup = value;
                    this.SendPropertyChanged("ElementGroup");
                }
            }
        }
    
        [ProtoMember(571)]
        [DataMember]
        [SqlColumn("SWITCHES")]
        [Required]
        public ConfigurationItemSwitch Switches
        {
            get { return this._Switches; }
            set
            {
                if (this._Switches != value)
                {
                    this.SendPropertyChanging("Switches");
                    this._Switches = value;
                    this.SendPropertyChanged("Switches");
                }
            }
        }

        [ProtoMember(572)]
        [DataMember]
        [SqlColumn("LIEFERZEIT")]
        public virtual Double? DeliveryTime
        {
            get { return this._DeliveryTime; }
            set
            {
                if (this._DeliveryTime != value)
                {
                    this.SendPropertyChanging("DeliveryTime");
                    this._DeliveryTime = value;
                    this.SendPropertyChanged("DeliveryTime");
                }
            }
        }

    #endregion Properties

    #region Navigation Properties

        [ProtoMember(5071)]
        [DataMember]
        public virtual FO_CONFIGURATOR ConfiguratorVersionItem
        {
            get { return this._ConfiguratorVersionItem; }
            set
            {
                if (this._ConfiguratorVersionItem != value)
                {
                    this.SendPropertyChanging("ConfiguratorVersionItem");
                    this._ConfiguratorVersionItem = value;
                    this.SendPropertyChanged("ConfiguratorVersionItem");
                }
            }
        }

        [ProtoMember(5072)]
        [DataMember]
        public virtual IList<ConfigurationItem> Children
        {
            get { return this._Children; }
            set { this._Children = value; }
        }

        [ProtoMember(5073)]
        [DataMember]
        public virtual ConfigurationItem Parent
        {
            get { return this._Parent; }
            set
            {
                if (this._Parent != value)
                {
                    this.SendPropertyChanging("Parent");
                    this._Parent = value;
                    this.SendPropertyChanged("Parent");
                }
            }
        }

        [ProtoMember(5074)]
        [DataMember]
        public virtual IList<ConfigurationItem> KONFIG_BASE_AWMENGE_LFDID1
        {
            get { return this._KONFIG_BASE_AWMENGE_LFDID1; }
            set { this._KONFIG_BASE_AWMENGE_LFDID1 = value; }
        }

        [ProtoMember(5075)]
        [DataMember]
        public virtual ConfigurationItem KONFIG_BASE_AWMENGE_LFDID
        {
            get { return this._KONFIG_BASE_AWMENGE_LFDID; }
            set
            {
                if (this._KONFIG_BASE_AWMENGE_LFDID != value)
                {
                    this.SendPropertyChanging("KONFIG_BASE_AWMENGE_LFDID");
                    this._KONFIG_BASE_AWMENGE_LFDID = value;
                    this.SendPropertyChanged("KONFIG_BASE_AWMENGE_LFDID");
                }
            }
        }

        [ProtoMember(5076)]
        [DataMember]
        public virtual Proposal Proposal
        {
            get { return this._Proposal; }
            set
            {
                if (this._Proposal != value)
                {
                    this.SendPropertyChanging("Proposal");
                    this._Proposal = value;
                    this.SendPropertyChanged("Proposal");
                }
            }
        }

        [ProtoMember(5077)]
        [DataMember]
        public virtual Element Element
        {
            get { return this._Element; }
            set
            {
                if (this._Element != value)
                {
                    this.SendPropertyChanging("Element");
                    this._Element = value;
                    this.SendPropertyChanged("Element");
                }
            }
        }

        [ProtoMember(5078)]
        [DataMember]
        public virtual IList<ComponentCustomDefinitionValueItem> ComponentCustomDefinitionValues
        {
            get { return this._ComponentCustomDefinitionValues; }
            set { this._ComponentCustomDefinitionValues = value; }
        }

        [ProtoMember(5079)]
        [DataMember]
        public virtual IList<ComponentVarField> ComponentVarfields
        {
            get { return this._ComponentVarfields; }
            set { this._ComponentVarfields = value; }
        }

        [ProtoMember(5080)]
        [DataMember]
        public virtual IList<GlobalAttribute> GlobalAttributes
        {
            get { return this._GlobalAttributes; }
            set { this._GlobalAttributes = value; }
        }

        [ProtoMember(5081)]
        [DataMember]
        public virtual IList<LocalAttribute> LocalAttributes
        {
            get { return this._LocalAttributes; }
            set { this._LocalAttributes = value; }
        }

        [ProtoMember(5082)]
        [DataMember]
        public virtual IList<ComponentDictionaryEntry> DictionaryEntries
        {
            get { return this._DictionaryEntries; }
            set { this._DictionaryEntries = value; }
        }

        [ProtoMember(5083)]
        [DataMember]
        public virtual IList<ConfigEntry> ConfigEntries
        {
            get { return this._ConfigEntries; }
            set { this._ConfigEntries = value; }
        }

        [ProtoMember(5084)]
        [DataMember]
        public virtual IList<ConfigMaterialDataItem> ConfigMaterialData
        {
            get { return this._ConfigMaterialData; }
            set { this._ConfigMaterialData = value; }
        }

        [ProtoMember(5085)]
        [DataMember]
        public virtual IList<ComponentDocument> ComponentDocuments
        {
            get { return this._ComponentDocuments; }
            set { this._ComponentDocuments = value; }
        }

        [ProtoMember(5086)]
        [DataMember]
        public virtual IList<ComponentText> ComponentTexts
        {
            get { return this._ComponentTexts; }
            set { this._ComponentTexts = value; }
        }

        [ProtoMember(5087)]
        [DataMember]
        public virtual IList<KONFIG_CALCULATIONDATA> ConfigCalculationData
        {
            get { return this._ConfigCalculationData; }
            set { this._ConfigCalculationData = value; }
        }

        [ProtoMember(5088)]
        [DataMember]
        public virtual LBUser Creator
        {
            get { return this._Creator; }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        [ProtoMember(5089)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get { return this._Modifier; }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

    #endregion Navigation Properties

    #region Private Fields
    
        private Guid _ComponentID;
        private String _LFDNR;
        private Nullable<Guid> _ParentID;
        private Nullable<Int32> _Posi;
        private Nullable<Guid> _InternalProposalID;
        private String _CatalogueID;
        private Nullable<Int32> _TechnicalArea;
        private String _MaterialNumber;
        private Nullable<Guid> _ConfiguratorVersionID;
        private Nullable<Guid> _MasterStructureItemID;
        private Nullable<Guid> _InternalElementID;
        private String _ElementID;
        private Nullable<Double> _PricePerPiece;
        private Nullable<Double> _Quantity;
        private Nullable<Double> _DifferingQuantity;
        private Nullable<Int32> _DifferingQuantitySource;
        private Nullable<Guid> _DifferingQuantityReferenceID;
        private Nullable<Int32> _TypeOfProcurement;
        private Nullable<Int32> _IsLongLeadItem;
        private Nullable<Int32> _OutputLevel;
        private String _TechnicalData;
        private Nullable<Int32> _Origin;
        private Nullable<Double> _WeightPerPiece;
        private Nullable<Double> _TotalWeight;
        private Nullable<Double> _TotalWeightPerPiece;
        private Nullable<Double> _CostPerPiece;
        private String _ItemNumber;
        private Nullable<Int32> _CostGroup;
        private String _BU01;
        private String _BU02;
        private String _GroupCharacteristics;
        private String _Aoselect;
        private Nullable<Int32> _IsValid;
        private String _PriceInfo;
        private Nullable<Int32> _ProductPriceGroup;
        private Nullable<Int32> _IsExternalSupplyItem;
        private String _CurBuy;
        private String _CurSel;
        private Nullable<Int32> _Deliver1;
        private Nullable<Int32> _DeliverTyp1;
        private Nullable<Int32> _Deliver2;
        private Nullable<Int32> _DeliverTyp2;
        private Nullable<Int32> _Department;
        private Nullable<Int32> _Incoterm;
        private Nullable<Int32> _PricePeriod;
        private Nullable<Int32> _IncotermSourceLocation;
        private Nullable<Int32> _IncotermDestination;
        private Nullable<Int32> _IncotermDestinationLocation;
        private String _Posno;
        private String _ValueSources;
        private Nullable<Double> _QuantityTotal;
        private String _Flags;
        private Nullable<Double> _CalculationFactor;
        private Nullable<Int32> _IsProtectedFromDeletion;
        private Nullable<Int32> _IsPricingItem;
        private String _CalculationResults;
        private Nullable<Guid> _ReferenceID;
        private Nullable<Int32> _ConstructionType;
        private Nullable<Int32> _HasSpecializedDescription;
        private Nullable<DateTime> _CreateDate;
        private Nullable<DateTime> _ModifyDate;
        private Nullable<Guid> _CreatorID;
        private Nullable<Guid> _ModifierID;
        private Nullable<Int32> _IncoCountry;
        private String _CalculationTextResults;
        private Nullable<Int32> _AoSelectValueSource;
        private String _BoolsValueSource;
        private Nullable<Int32> _HasMaterialData;
        private Nullable<Int32> _Unit;
        private Nullable<Int32> _ElementGroup;
        private ConfigurationItemSwitch _Switches;
        private Nullable<Double> _DeliveryTime;
    
        // Navigation property
        private FO_CONFIGURATOR _ConfiguratorVersionItem;
        private IList<ConfigurationItem> _Children;
        private ConfigurationItem _Parent;
        private IList<ConfigurationItem> _KONFIG_BASE_AWMENGE_LFDID1;
        private ConfigurationItem _KONFIG_BASE_AWMENGE_LFDID;
        private Proposal _Proposal;
        private Element _Element;
        private IList<ComponentCustomDefinitionValueItem> _ComponentCustomDefinitionValues;
        private IList<ComponentVarField> _ComponentVarfields;
        private IList<GlobalAttribute> _GlobalAttributes;
        private IList<LocalAttribute> _LocalAttributes;
        private IList<ComponentDictionaryEntry> _DictionaryEntries;
        private IList<ConfigEntry> _ConfigEntries;
        private IList<ConfigMaterialDataItem> _ConfigMaterialData;
        private IList<ComponentDocument> _ComponentDocuments;
        private IList<ComponentText> _ComponentTexts;
        private IList<KONFIG_CALCULATIONDATA> _ConfigCalculationData;
        private LBUser _Creator;
        private LBUser _Modifier;
    #endregion Private Fields
    }
}
