namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    using System;
    
    [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("SYS_CUSTOMTABLE")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
    [System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomTable : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        
        private System.Guid _ID;
        
        private string _TableName;
        
        private System.Nullable<System.DateTime> _CreateDate;
        
        private System.Nullable<System.DateTime> _ModifyDate;
        
        private System.Nullable<System.Guid> _CreatorID;
        
        private System.Nullable<System.Guid> _ModifierID;
        
        private string _Description;
        
        private global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableCategory? _Category;
        
        private global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DataRelevantType? _RelevantType;
        
        private global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch _Switches;
        
        private System.Collections.Generic.IList<CustomTableRight> _CustomTableRight;
        
        private LBUser _Creator;
        
        private LBUser _Modifier;
        
        #region Extensibility Method Definitions
        #endregion
    
        public CustomTable() {
            _Switches = ((global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch)(System.Enum.Parse(typeof(global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch), "0")));
            this._CustomTableRight = new System.Collections.Generic.List<CustomTableRight>();
        }
    
        #region Properties

        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_CUSTOMTABLE_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(501)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.KeyAttribute()]
        [global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
        public virtual System.Guid ID {
            get {
                return this._ID;
            }
            set {
                if ((this._ID != value)) {
                    this.SendPropertyChanging("ID");
                    this._ID = value;
                    this.SendPropertyChanged("ID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("TABLENAME")]
        [global::ProtoBuf.ProtoMemberAttribute(502)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
        [global::System.ComponentModel.DataAnnotations.StringLengthAttribute(100)]
        public virtual string TableName {
            get {
                return this._TableName;
            }
            set {
                if ((this._TableName != value)) {
                    this.SendPropertyChanging("TableName");
                    this._TableName = value;
                    this.SendPropertyChanged("TableName");
                }
            }
        }

        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
        [global::ProtoBuf.ProtoMemberAttribute(503)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Nullable<System.DateTime> CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                if ((this._CreateDate != value)) {
                    this.SendPropertyChanging("CreateDate");
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_DATE")]
        [global::ProtoBuf.ProtoMemberAttribute(504)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Nullable<System.DateTime> ModifyDate {
            get {
                return this._ModifyDate;
            }
            set {
                if ((this._ModifyDate != value)) {
                    this.SendPropertyChanging("ModifyDate");
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_USER")]
        [global::ProtoBuf.ProtoMemberAttribute(505)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Nullable<System.Guid> CreatorID {
            get {
                return this._CreatorID;
            }
            set {
                if ((this._CreatorID != value)) {
                    this.SendPropertyChanging("CreatorID");
                    this._CreatorID = value;
                    this.SendPropertyChanged("CreatorID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_USER")]
        [global::ProtoBuf.ProtoMemberAttribute(506)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Nullable<System.Guid> ModifierID {
            get {
                return this._ModifierID;
            }
            set {
                if ((this._ModifierID != value)) {
                    this.SendPropertyChanging("ModifierID");
                    this._ModifierID = value;
                    this.SendPropertyChanged("ModifierID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("DESCRIPTION")]
        [global::ProtoBuf.ProtoMemberAttribute(507)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.StringLengthAttribute(500)]
        public virtual string Description {
            get {
                return this._Description;
            }
            set {
                if ((this._Description != value)) {
                    this.SendPropertyChanging("Description");
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CATEGORY")]
        [global::ProtoBuf.ProtoMemberAttribute(508)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableCategory? Category {
            get {
                return this._Category;
            }
            set {
                if ((this._Category != value)) {
                    this.SendPropertyChanging("Category");
                    this._Category = value;
                    this.SendPropertyChanged("Category");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("RELEVANTTYPE")]
        [global::ProtoBuf.ProtoMemberAttribute(509)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.DataRelevantType? RelevantType {
            get {
                return this._RelevantType;
            }
            set {
                if ((this._RelevantType != value)) {
                    this.SendPropertyChanging("RelevantType");
                    this._RelevantType = value;
                    this.SendPropertyChanged("RelevantType");
                }
            }
        }

        [global::System.ComponentModel.DataAnnotations.Schema.NotMappedAttribute()]
        [global::System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        public bool IsDynamicEntityRelevant
        {
            get
            {
                return (Switches & global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch.IsDynamicEntityRelevant)
                    == global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch.IsDynamicEntityRelevant;
            }
            set
            {
                SendPropertyChanging("IsDynamicEntityRelevant");
                Switches = value 
                    ? Switches | global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch.IsDynamicEntityRelevant
                    : Switches & ~global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch.IsDynamicEntityRelevant;
                SendPropertyChanged("IsDynamicEntityRelevant");
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SWITCHES")]
        [global::ProtoBuf.ProtoMemberAttribute(510)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
        public global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CustomTableSwitch Switches {
            get {
                return this._Switches;
            }
            set {
                if ((this._Switches != value)) {
                    this.SendPropertyChanging("Switches");
                    this._Switches = value;
                    this.SendPropertyChanged("Switches");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5011)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Collections.Generic.IList<CustomTableRight> CustomTableRight {
            get {
                return this._CustomTableRight;
            }
            set {
                this._CustomTableRight = value;
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5012)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual LBUser Creator {
            get {
                return this._Creator;
            }
            set {
                if ((this._Creator != value)) {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5013)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual LBUser Modifier {
            get {
                return this._Modifier;
            }
            set {
                if ((this._Modifier != value)) {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion
    
        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void SendPropertyChanging() {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanging(string propertyName) {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
