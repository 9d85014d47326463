using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [SqlTable("STAMM_BAUKASTEN")]
    [Serializable]
    [DataContract(IsReference = true)]
    [GeneratedCode("Devart Entity Developer", "")]
    [ProtoContract]
    public class ConstructionKitItem : ILBEntity, ICreatorModifier, IConstructionKitItem, INotifyPropertyChanging, INotifyPropertyChanged
    {
        [DataMember]
        [NotMapped]
        public Guid? InfoDocumentID { get; set; }

        [DataMember]
        [NotMapped]
        public int? ProductFavoriteIndex { get; set; }

        public ConstructionKitItem()
        {
            _FO_MERKMALLOGKP = new List<FO_MERKMALLOGKP>();
            _STAMM_BAUKASTEN_ALTERN1 = new List<ConstructionKitItem>();
            _Children = new List<ConstructionKitItem>();
            _ConstructionKitCustomDefinitionValueItems = new List<ConstructionKitCustomDefinitionValueItem>();
            _STAMM_BAUKASTEN_CONSTRAINTS_STAMM_BAUKASTEN_ID = new List<CombinationMatrixConstraint>();
            _STAMM_BAUKASTEN_CONSTRAINTS_DEPENDENT_STAMM_BAUKASTEN_ID = new List<CombinationMatrixConstraint>();
        }

        [SqlColumn("STAMM_BAUKASTEN_ID")]
        [DataMember]
        [ProtoMember(501)]
        [Key]
        [Required]
        public virtual System.Guid MasterStructureItemID
        {
            get
            {
                return _MasterStructureItemID;
            }
            set
            {
                if (!object.Equals(_MasterStructureItemID, value))
                {
                    this.SendPropertyChanging("MasterStructureItemID");
                    this._MasterStructureItemID = value;
                    this.SendPropertyChanged("MasterStructureItemID");
                }
            }
        }

        [SqlColumn("BGRNR")]
        [DataMember]
        [ProtoMember(502)]
        [StringLength(25, MinimumLength=0)]
        public virtual string CatalogueID
        {
            get
            {
                return _CatalogueID;
            }
            set
            {
                if (!object.Equals(_CatalogueID, value))
                {
                    this.SendPropertyChanging("CatalogueID");
                    this._CatalogueID = value;
                    this.SendPropertyChanged("CatalogueID");
                }
            }
        }

        [SqlColumn("POSI")]
        [DataMember]
        [ProtoMember(503)]
        public virtual System.Nullable<int> SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            set
            {
                if (!object.Equals(_SequentialNumber, value))
                {
                    this.SendPropertyChanging("SequentialNumber");
                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [SqlColumn("PAREN")]
        [DataMember]
        [ProtoMember(504)]
        public virtual System.Nullable<System.Guid> ParentItemID
        {
            get
            {
                return _ParentItemID;
            }
            set
            {
                if (!object.Equals(_ParentItemID, value))
                {
                    this.SendPropertyChanging("ParentItemID");
                    this._ParentItemID = value;
                    this.SendPropertyChanged("ParentItemID");
                }
            }
        }

        [SqlColumn("ALTERN")]
        [DataMember]
        [ProtoMember(505)]
        public virtual System.Nullable<System.Guid> AlternativeItemID
        {
            get
            {
                return _AlternativeItemID;
            }
            set
            {
                if (!object.Equals(_AlternativeItemID, value))
                {
                    this.SendPropertyChanging("AlternativeItemID");
                    this._AlternativeItemID = value;
                    this.SendPropertyChanged("AlternativeItemID");
                }
            }
        }

        [SqlColumn("MENGE")]
        [DataMember]
        [ProtoMember(506)]
        public virtual System.Nullable<double> Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                if (!object.Equals(_Quantity, value))
                {
                    this.SendPropertyChanging("Quantity");
                    this._Quantity = value;
                    this.SendPropertyChanged("Quantity");
                }
            }
        }

        [SqlColumn("STAMM_BASE_ID")]
        [DataMember]
        [ProtoMember(507)]
        public virtual System.Nullable<System.Guid> InternalElementID
        {
            get
            {
                return _InternalElementID;
            }
            set
            {
                if (!object.Equals(_InternalElementID, value))
                {
                    this.SendPropertyChanging("InternalElementID");
                    this._InternalElementID = value;
                    this.SendPropertyChanged("InternalElementID");
                }
            }
        }

        [SqlColumn("STAMM_BAUKASTENKP_ID")]
        [DataMember]
        [ProtoMember(508)]
        public virtual System.Nullable<System.Guid> MasterStructureID
        {
            get
            {
                return _MasterStructureID;
            }
            set
            {
                if (!object.Equals(_MasterStructureID, value))
                {
                    this.SendPropertyChanging("MasterStructureID");
                    this._MasterStructureID = value;
                    this.SendPropertyChanged("MasterStructureID");
                }
            }
        }

        [SqlColumn("GUEVON")]
        [DataMember]
        [ProtoMember(509)]
        public virtual System.Nullable<System.DateTime> DateValidFrom
        {
            get
            {
                return _DateValidFrom;
            }
            set
            {
                if (!object.Equals(_DateValidFrom, value))
                {
                    this.SendPropertyChanging("DateValidFrom");
                    this._DateValidFrom = value;
                    this.SendPropertyChanged("DateValidFrom");
                }
            }
        }

        [SqlColumn("GUEBIS")]
        [DataMember]
        [ProtoMember(510)]
        public virtual System.Nullable<System.DateTime> DateValidTo
        {
            get
            {
                return _DateValidTo;
            }
            set
            {
                if (!object.Equals(_DateValidTo, value))
                {
                    this.SendPropertyChanging("DateValidTo");
                    this._DateValidTo = value;
                    this.SendPropertyChanged("DateValidTo");
                }
            }
        }

        [SqlColumn("ALWAYS")]
        [DataMember]
        [ProtoMember(511)]
        public virtual System.Nullable<int> IsAlwaysSelected
        {
            get
            {
                return _IsAlwaysSelected;
            }
            set
            {
                if (!object.Equals(_IsAlwaysSelected, value))
                {
                    this.SendPropertyChanging("IsAlwaysSelected");
                    this._IsAlwaysSelected = value;
                    this.SendPropertyChanged("IsAlwaysSelected");
                }
            }
        }

        [SqlColumn("CONFIR_")]
        [DataMember]
        [ProtoMember(512)]
        public virtual System.Nullable<int> MustBeConfirmed
        {
            get
            {
                return _MustBeConfirmed;
            }
            set
            {
                if (!object.Equals(_MustBeConfirmed, value))
                {
                    this.SendPropertyChanging("MustBeConfirmed");
                    this._MustBeConfirmed = value;
                    this.SendPropertyChanged("MustBeConfirmed");
                }
            }
        }

        [SqlColumn("RULETXT")]
        [DataMember]
        [ProtoMember(513)]
        [StringLength(255, MinimumLength=0)]
        public virtual string RuleText
        {
            get
            {
                return _RuleText;
            }
            set
            {
                if (!object.Equals(_RuleText, value))
                {
                    this.SendPropertyChanging("RuleText");
                    this._RuleText = value;
                    this.SendPropertyChanged("RuleText");
                }
            }
        }

        [SqlColumn("MENGEHERKUNFT")]
        [DataMember]
        [ProtoMember(514)]
        public virtual System.Nullable<int> DifferingQuantitySource
        {
            get
            {
                return _DifferingQuantitySource;
            }
            set
            {
                if (!object.Equals(_DifferingQuantitySource, value))
                {
                    this.SendPropertyChanging("DifferingQuantitySource");
                    this._DifferingQuantitySource = value;
                    this.SendPropertyChanged("DifferingQuantitySource");
                }
            }
        }

        [SqlColumn("ISTITLE")]
        [DataMember]
        [ProtoMember(515)]
        public virtual System.Nullable<int> IsTitleItem
        {
            get
            {
                return _IsTitleItem;
            }
            set
            {
                if (!object.Equals(_IsTitleItem, value))
                {
                    this.SendPropertyChanging("IsTitleItem");
                    this._IsTitleItem = value;
                    this.SendPropertyChanged("IsTitleItem");
                }
            }
        }

        [SqlColumn("RELEVANTTYP")]
        [DataMember]
        [ProtoMember(516)]
        public virtual System.Nullable<int> Relevance
        {
            get
            {
                return _Relevance;
            }
            set
            {
                if (!object.Equals(_Relevance, value))
                {
                    this.SendPropertyChanging("Relevance");
                    this._Relevance = value;
                    this.SendPropertyChanged("Relevance");
                }
            }
        }

        [SqlColumn("NOCOHERENCE")]
        [DataMember]
        [ProtoMember(517)]
        public virtual System.Nullable<int> NoCoherence
        {
            get
            {
                return _NoCoherence;
            }
            set
            {
                if (!object.Equals(_NoCoherence, value))
                {
                    this.SendPropertyChanging("NoCoherence");
                    this._NoCoherence = value;
                    this.SendPropertyChanged("NoCoherence");
                }
            }
        }

        [SqlColumn("SOURCING")]
        [DataMember]
        [ProtoMember(518)]
        public virtual System.Nullable<int> HasSourcing
        {
            get
            {
                return _HasSourcing;
            }
            set
            {
                if (!object.Equals(_HasSourcing, value))
                {
                    this.SendPropertyChanging("HasSourcing");
                    this._HasSourcing = value;
                    this.SendPropertyChanged("HasSourcing");
                }
            }
        }

        [SqlColumn("LFDNR")]
        [DataMember]
        [ProtoMember(519)]
        [StringLength(10, MinimumLength=0)]
        public virtual string LFDNR
        {
            get
            {
                return _LFDNR;
            }
            set
            {
                if (!object.Equals(_LFDNR, value))
                {
                    this.SendPropertyChanging("LFDNR");
                    this._LFDNR = value;
                    this.SendPropertyChanged("LFDNR");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(520)]
        public virtual System.Nullable<System.DateTime> CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                if (!object.Equals(_CreateDate, value))
                {
                    this.SendPropertyChanging("CreateDate");
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(521)]
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                if (!object.Equals(_ModifyDate, value))
                {
                    this.SendPropertyChanging("ModifyDate");
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        [SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(522)]
        public virtual System.Nullable<System.Guid> CreatorID
        {
            get
            {
                return _CreatorID;
            }
            set
            {
                if (!object.Equals(_CreatorID, value))
                {
                    this.SendPropertyChanging("CreatorID");
                    this._CreatorID = value;
                    this.SendPropertyChanged("CreatorID");
                }
            }
        }

        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(523)]
        public virtual System.Nullable<System.Guid> ModifierID
        {
            get
            {
                return _ModifierID;
            }
            set
            {
                if (!object.Equals(_ModifierID, value))
                {
                    this.SendPropertyChanging("ModifierID");
                    this._ModifierID = value;
                    this.SendPropertyChanged("ModifierID");
                }
            }
        }

        [SqlColumn("STATUS")]
        [DataMember]
        [ProtoMember(524)]
        [StringLength(1, MinimumLength=0)]
        public virtual string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                if (!object.Equals(_Status, value))
                {
                    this.SendPropertyChanging("Status");
                    this._Status = value;
                    this.SendPropertyChanged("Status");
                }
            }
        }

        [DataMember]
        [ProtoMember(5025)]
        public virtual IList<FO_MERKMALLOGKP> FO_MERKMALLOGKP
        {
            get
            {
                return _FO_MERKMALLOGKP;
            }
            set
            {
                _FO_MERKMALLOGKP = value;
            }
        }

        [DataMember]
        [ProtoMember(5026)]
        public virtual IList<ConstructionKitItem> STAMM_BAUKASTEN_ALTERN1
        {
            get
            {
                return _STAMM_BAUKASTEN_ALTERN1;
            }
            set
            {
                _STAMM_BAUKASTEN_ALTERN1 = value;
            }
        }

        [DataMember]
        [ProtoMember(5027)]
        public virtual ConstructionKitItem STAMM_BAUKASTEN_ALTERN
        {
            get
            {
                return _STAMM_BAUKASTEN_ALTERN;
            }
            set
            {
                if (!object.ReferenceEquals(_STAMM_BAUKASTEN_ALTERN, value))
                {
                    this.SendPropertyChanging("STAMM_BAUKASTEN_ALTERN");
                    this._STAMM_BAUKASTEN_ALTERN = value;
                    this.SendPropertyChanged("STAMM_BAUKASTEN_ALTERN");
                }
            }
        }

        [DataMember]
        [ProtoMember(5028)]
        public virtual ConstructionKitHeader STAMM_BAUKASTENKP
        {
            get
            {
                return _STAMM_BAUKASTENKP;
            }
            set
            {
                if (!object.ReferenceEquals(_STAMM_BAUKASTENKP, value))
                {
                    this.SendPropertyChanging("STAMM_BAUKASTENKP");
                    this._STAMM_BAUKASTENKP = value;
                    this.SendPropertyChanged("STAMM_BAUKASTENKP");
                }
            }
        }

        [DataMember]
        [ProtoMember(5029)]
        public virtual Element Element
        {
            get
            {
                return _Element;
            }
            set
            {
                if (!object.ReferenceEquals(_Element, value))
                {
                    this.SendPropertyChanging("Element");
                    this._Element = value;
                    this.SendPropertyChanged("Element");
                }
            }
        }

        [DataMember]
        [ProtoMember(5030)]
        public virtual IList<ConstructionKitItem> Children
        {
            get
            {
                return _Children;
            }
            set
            {
                _Children = value;
            }
        }

        [DataMember]
        [ProtoMember(5031)]
        public virtual ConstructionKitItem Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                if (!object.ReferenceEquals(_Parent, value))
                {
                    this.SendPropertyChanging("Parent");
                    this._Parent = value;
                    this.SendPropertyChanged("Parent");
                }
            }
        }

        [DataMember]
        [ProtoMember(5032)]
        public virtual IList<ConstructionKitCustomDefinitionValueItem> ConstructionKitCustomDefinitionValueItems
        {
            get
            {
                return _ConstructionKitCustomDefinitionValueItems;
            }
            set
            {
                _ConstructionKitCustomDefinitionValueItems = value;
            }
        }

        [DataMember]
        [ProtoMember(5033)]
        public virtual IList<CombinationMatrixConstraint> STAMM_BAUKASTEN_CONSTRAINTS_STAMM_BAUKASTEN_ID
        {
            get
            {
                return _STAMM_BAUKASTEN_CONSTRAINTS_STAMM_BAUKASTEN_ID;
            }
            set
            {
                _STAMM_BAUKASTEN_CONSTRAINTS_STAMM_BAUKASTEN_ID = value;
            }
        }

        [DataMember]
        [ProtoMember(5034)]
        public virtual IList<CombinationMatrixConstraint> STAMM_BAUKASTEN_CONSTRAINTS_DEPENDENT_STAMM_BAUKASTEN_ID
        {
            get
            {
                return _STAMM_BAUKASTEN_CONSTRAINTS_DEPENDENT_STAMM_BAUKASTEN_ID;
            }
            set
            {
                _STAMM_BAUKASTEN_CONSTRAINTS_DEPENDENT_STAMM_BAUKASTEN_ID = value;
            }
        }

        [DataMember]
        [ProtoMember(5035)]
        public virtual LBUser Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if (!object.ReferenceEquals(_Creator, value))
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [ProtoMember(5036)]
        public virtual LBUser Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if (!object.ReferenceEquals(_Modifier, value))
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(System.String propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        protected virtual void SendPropertyChanged(System.String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private Guid _MasterStructureItemID;

        private string _CatalogueID;

        private System.Nullable<int> _SequentialNumber;

        private System.Nullable<System.Guid> _ParentItemID;

        private System.Nullable<System.Guid> _AlternativeItemID;

        private System.Nullable<double> _Quantity;

        private System.Nullable<System.Guid> _InternalElementID;

        private System.Nullable<System.Guid> _MasterStructureID;

        private System.Nullable<System.DateTime> _DateValidFrom;

        private System.Nullable<System.DateTime> _DateValidTo;

        private System.Nullable<int> _IsAlwaysSelected;

        private System.Nullable<int> _MustBeConfirmed;

        private string _RuleText;

        private System.Nullable<int> _DifferingQuantitySource;

        private System.Nullable<int> _IsTitleItem;

        private System.Nullable<int> _Relevance;

        private System.Nullable<int> _NoCoherence;

        private System.Nullable<int> _HasSourcing;

        private string _LFDNR;

        private System.Nullable<System.DateTime> _CreateDate;

        private System.Nullable<System.DateTime> _ModifyDate;

        private System.Nullable<System.Guid> _CreatorID;

        private System.Nullable<System.Guid> _ModifierID;

        private string _Status;

        private IList<FO_MERKMALLOGKP> _FO_MERKMALLOGKP;

        private IList<ConstructionKitItem> _STAMM_BAUKASTEN_ALTERN1;

        private ConstructionKitItem _STAMM_BAUKASTEN_ALTERN;

        private ConstructionKitHeader _STAMM_BAUKASTENKP;

        private Element _Element;

        private IList<ConstructionKitItem> _Children;

        private ConstructionKitItem _Parent;

        private IList<ConstructionKitCustomDefinitionValueItem> _ConstructionKitCustomDefinitionValueItems;

        private IList<CombinationMatrixConstraint> _STAMM_BAUKASTEN_CONSTRAINTS_STAMM_BAUKASTEN_ID;

        private IList<CombinationMatrixConstraint> _STAMM_BAUKASTEN_CONSTRAINTS_DEPENDENT_STAMM_BAUKASTEN_ID;

        private LBUser _Creator;

        private LBUser _Modifier;

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
    }
}
