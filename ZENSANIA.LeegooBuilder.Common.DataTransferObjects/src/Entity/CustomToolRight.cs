namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;

    [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("SYS_TOOLRIGHTS")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
    [System.Serializable()]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::ProtoBuf.ProtoContractAttribute()]
    public class CustomToolRight : IChecksumProtected, ILBEntity, ICreatorModifier, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ICustomToolRight, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        public object[] GetProtectedFields()
        {
            return new[] { ToolRightID as object, ToolID, GroupID, PermissionAsInt };
        }

        private int? PermissionAsInt => Permission == true ? 1 : 0;

        [NotMapped, IgnoreDataMember]
        public List<string> AdditionalChecksums => new List<string>();

        #region Extensibility Method Definitions
        #endregion

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        
        private System.Guid _ToolRightID;
        
        private System.Nullable<System.Guid> _ToolID;
        
        private System.Nullable<System.Guid> _GroupID;
        
        private System.Nullable<bool> _Permission;
        
        private System.Nullable<System.DateTime> _CreateDate;
        
        private System.Nullable<System.DateTime> _ModifyDate;
        
        private System.Nullable<System.Guid> _CreatorID;
        
        private System.Nullable<System.Guid> _ModifierID;
        
        private string _Checksum;
        
        private SYS_TOOLS _SYS_TOOLS;
        
        private LBUsergroup _SYS_USERGROUP;

        private LBUser _Creator;
        
        private LBUser _Modifier;
        
        #region Extensibility Method Definitions
        #endregion
    
        public CustomToolRight() {
        }
    
        #region Properties

        [NotMapped, IgnoreDataMember]
        public int? PermissionInt
        {
            get => Permission == true ? 1 : 0;
            set => Permission = value == 1;
        }

        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_TOOLRIGHTS_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(501)]
        [DataMember]
        [KeyAttribute]
        [RequiredAttribute]
        public virtual System.Guid ToolRightID {
            get {
                return this._ToolRightID;
            }
            set {
                if ((this._ToolRightID != value)) {
                    this.SendPropertyChanging("ToolRightID");
                    this._ToolRightID = value;
                    this.SendPropertyChanged("ToolRightID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_TOOLS_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(502)]
        [DataMember]
        public virtual System.Nullable<System.Guid> ToolID {
            get {
                return this._ToolID;
            }
            set {
                if ((this._ToolID != value)) {
                    this.SendPropertyChanging("ToolID");
                    this._ToolID = value;
                    this.SendPropertyChanged("ToolID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_USERGROUP_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(503)]
        [DataMember]
        public virtual System.Nullable<System.Guid> GroupID {
            get {
                return this._GroupID;
            }
            set {
                if ((this._GroupID != value)) {
                    this.SendPropertyChanging("GroupID");
                    this._GroupID = value;
                    this.SendPropertyChanged("GroupID");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PERMISSION")]
        [global::ProtoBuf.ProtoMemberAttribute(504)]
        [DataMember]
        public virtual System.Nullable<bool> Permission {
            get {
                return this._Permission;
            }
            set {
                if ((this._Permission != value)) {
                    this.SendPropertyChanging("Permission");
                    this._Permission = value;
                    this.SendPropertyChanged("Permission");
                }
            }
        }
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
        [global::ProtoBuf.ProtoMemberAttribute(505)]
        [DataMember]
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
        [global::ProtoBuf.ProtoMemberAttribute(506)]
        [DataMember]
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
        [global::ProtoBuf.ProtoMemberAttribute(507)]
        [DataMember]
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
        [global::ProtoBuf.ProtoMemberAttribute(508)]
        [DataMember]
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
        
        [global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHECKSUM")]
        [global::ProtoBuf.ProtoMemberAttribute(509)]
        [DataMember]
        [StringLength(32)]
        public virtual string Checksum {
            get {
                return this._Checksum;
            }
            set {
                if ((this._Checksum != value)) {
                    this.SendPropertyChanging("Checksum");
                    this._Checksum = value;
                    this.SendPropertyChanged("Checksum");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5010)]
        [DataMember]
        public virtual SYS_TOOLS SYS_TOOLS {
            get {
                return this._SYS_TOOLS;
            }
            set {
                if ((this._SYS_TOOLS != value)) {
                    this.SendPropertyChanging("SYS_TOOLS");
                    this._SYS_TOOLS = value;
                    this.SendPropertyChanged("SYS_TOOLS");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5011)]
        [DataMember]
        public virtual LBUsergroup SYS_USERGROUP {
            get {
                return this._SYS_USERGROUP;
            }
            set {
                if ((this._SYS_USERGROUP != value)) {
                    this.SendPropertyChanging("SYS_USERGROUP");
                    this._SYS_USERGROUP = value;
                    this.SendPropertyChanged("SYS_USERGROUP");
                }
            }
        }
        
        [global::ProtoBuf.ProtoMemberAttribute(5012)]
        [DataMember]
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
        [DataMember]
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
