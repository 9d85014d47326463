namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using ProtoBuf;

    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable()]
	[SqlTable("KONFIG_BASEVARFIELD")]
	[ProtoContract()]
    [DataContract(IsReference = true)]
    public class ComponentVarField : INotifyPropertyChanging, INotifyPropertyChanged, IComponentVarField, ICreatorModifier, ILBEntity {

        private Guid _ComponentVarfieldID;
        private Nullable<Guid> _ComponentID;
        private Nullable<VarFieldType> _VarFieldType;
        private String _VarFieldData;
        private Nullable<DateTime> _CreateDate;
        private Nullable<DateTime> _ModifyDate;
        private Nullable<Guid> _CreatorID;
        private Nullable<Guid> _ModifierID;
        private ConfigurationItem _ConfigurationItem;
        private LBUser _Creator;
        private LBUser _Modifier;

        [ProtoMember(20000)]
        [DataMember]
        [NotMapped]
        public Nullable<Int32> VarFieldTypeInt
        {
            get => (Nullable<Int32>)VarFieldType;
            set => this.VarFieldType = value == null ? (Nullable<VarFieldType>)null : (VarFieldType)value;
        }


        public ComponentVarField() {
        }

        [SqlColumn("KONFIG_BASEVARFIELD_ID")]
        [Required]
        [Key]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid ComponentVarfieldID {
            get {
                return this._ComponentVarfieldID;
            }
            set {
                if ((this._ComponentVarfieldID != value)) {
                    this.SendPropertyChanging("ComponentVarfieldID");
                    this._ComponentVarfieldID = value;
                    this.SendPropertyChanged("ComponentVarfieldID");
                }
            }
        }

        [SqlColumn("KONFIG_BASE_ID")]
        [ProtoMember(502)]
        [DataMember]
        public virtual Nullable<Guid> ComponentID {
            get {
                return this._ComponentID;
            }
            set {
                if ((this._ComponentID != value)) {
                    this.SendPropertyChanging("ComponentID");
                    this._ComponentID = value;
                    this.SendPropertyChanged("ComponentID");
                }
            }
        }

		[SqlColumn("VARFIELD")]
        [ProtoMember(503)]
        [DataMember]
        public virtual Nullable<VarFieldType> VarFieldType {
            get {
                return this._VarFieldType;
            }
            set {
                if ((this._VarFieldType != value)) {
                    this.SendPropertyChanging("VarFieldType");
                    this._VarFieldType = value;
                    this.SendPropertyChanged("VarFieldType");
                }
            }
        }

        [SqlColumn("VARDATA")]
        [StringLength(4000)]
        [ProtoMember(504)]
        [DataMember]
        public virtual String VarFieldData {
            get {
                return this._VarFieldData;
            }
            set {
                if ((this._VarFieldData != value)) {
                    this.SendPropertyChanging("VarFieldData");
                    this._VarFieldData = value;
                    this.SendPropertyChanged("VarFieldData");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [ProtoMember(505)]
        [DataMember]
        public virtual Nullable<DateTime> CreateDate {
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

        [SqlColumn("CHG_DATE")]
        [ProtoMember(506)]
        [DataMember]
        public virtual Nullable<DateTime> ModifyDate {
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

        [SqlColumn("REC_USER")]
        [ProtoMember(507)]
        [DataMember]
        public virtual Nullable<Guid> CreatorID {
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

        [SqlColumn("CHG_USER")]
        [ProtoMember(508)]
        [DataMember]
        public virtual Nullable<Guid> ModifierID {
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

        [ProtoMember(5009)]
        [DataMember]
        public virtual ConfigurationItem ConfigurationItem {
            get {
                return this._ConfigurationItem;
            }
            set {
                if ((this._ConfigurationItem != value)) {
                    this.SendPropertyChanging("ConfigurationItem");
                    this._ConfigurationItem = value;
                    this.SendPropertyChanged("ConfigurationItem");
                }
            }
        }

        [ProtoMember(5010)]
        [DataMember]
        public virtual LBUser Creator
        {
            get => this._Creator;
            set
            {
                if ((this._Creator != value))
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        [ProtoMember(5011)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get => this._Modifier;
            set
            {
                if ((this._Modifier != value))
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging() {
            PropertyChangingEventHandler eventHandler = this.PropertyChanging;
            if ((eventHandler != null)) {
                eventHandler(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(String propertyName) {
            PropertyChangingEventHandler eventHandler = this.PropertyChanging;
            if ((eventHandler != null)) {
                eventHandler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        protected virtual void SendPropertyChanged(String propertyName) {
            PropertyChangedEventHandler eventHandler = this.PropertyChanged;
            if ((eventHandler != null)) {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }
}
