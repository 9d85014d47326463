namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    using System;
    
    [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("SYS_CUSTOMTABLE_RIGHT")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
    [System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomTableRight : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        
        private System.Guid _ID;
        
        private System.Guid _CustomTableID;
        
        private System.Guid _UserID;
        
        private System.Nullable<System.DateTime> _CreateDate;
        
        private System.Nullable<System.DateTime> _ModifyDate;

        private System.Nullable<System.Guid> _CreatorID;
        
        private System.Nullable<System.Guid> _ModifierID;
        
        private CustomTable _CustomTable;
        
        private LBUser _LBUser;

        private LBUser _Creator;
        
        private LBUser _Modifier;
        
        #region Extensibility Method Definitions
        #endregion
    
        public CustomTableRight() {
        }   
        
        #region Properties
    
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_CUSTOMTABLE_RIGHT_ID")]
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
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_CUSTOMTABLE_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(502)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
        public virtual System.Guid CustomTableID {
            get {
                return this._CustomTableID;
            }
            set {
                if ((this._CustomTableID != value)) {
                    this.SendPropertyChanging("CustomTableID");
                    this._CustomTableID = value;
                    this.SendPropertyChanged("CustomTableID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_BENUTZER_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(503)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.DataAnnotations.RequiredAttribute()]
        public virtual System.Guid UserID {
            get {
                return this._UserID;
            }
            set {
                if ((this._UserID != value)) {
                    this.SendPropertyChanging("UserID");
                    this._UserID = value;
                    this.SendPropertyChanged("UserID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
        [global::ProtoBuf.ProtoMemberAttribute(504)]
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
        [global::ProtoBuf.ProtoMemberAttribute(505)]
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
        [global::ProtoBuf.ProtoMemberAttribute(506)]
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
        [global::ProtoBuf.ProtoMemberAttribute(507)]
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
        
        [global::ProtoBuf.ProtoMemberAttribute(5008)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual CustomTable CustomTable {
            get {
                return this._CustomTable;
            }
            set {
                if ((this._CustomTable != value)) {
                    this.SendPropertyChanging("CustomTable");
                    this._CustomTable = value;
                    this.SendPropertyChanged("CustomTable");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5009)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual LBUser LBUser {
            get {
                return this._LBUser;
            }
            set {
                if ((this._LBUser != value)) {
                    this.SendPropertyChanging("LBUser");
                    this._LBUser = value;
                    this.SendPropertyChanged("LBUser");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5010)]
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
        
        [global::ProtoBuf.ProtoMemberAttribute(5011)]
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
