namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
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
	[SqlTable("KONFIG_DOC_BASE")]
	[ProtoContract()]
    [DataContract(IsReference = true)]
    public class ComponentText : IText, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged {

        private Guid _ComponentTextID;
        private Guid _ComponentID;
        private String _Language;
        private Int32 _TextType;
        private Nullable<ComponentTextStatus> _Status;
        private Nullable<DateTime> _CreateDate;
        private Nullable<DateTime> _ModifyDate;
        private Nullable<Guid> _CreatorID;
        private Nullable<Guid> _ModifierID;
        private String _Extension;
        private ConfigurationItem _Component;
        private ComponentTextData _Data;
        private LBUser _Creator;
        private LBUser _Modifier;

        [NotMapped]
        [IgnoreDataMember]
        public Guid TextID => ComponentTextID;

        [NotMapped]
        [IgnoreDataMember]
        public DateTime? LastChangeDate => ModifyDate ?? CreateDate;

        public ComponentText() {
            this._Extension = ".docx";
            this.OnCreated();
        }

        [SqlColumn("KONFIG_DOC_BASE_ID")]
        [Required]
        [Key]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid ComponentTextID {
            get {
                return this._ComponentTextID;
            }
            set {
                if ((this._ComponentTextID != value)) {
                    this.SendPropertyChanging("ComponentTextID");
                    this._ComponentTextID = value;
                    this.SendPropertyChanged("ComponentTextID");
                }
            }
        }

        [SqlColumn("KONFIG_BASE_ID")]
        [Required]
        [ProtoMember(502)]
        [DataMember]
        public virtual Guid ComponentID {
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

        [SqlColumn("LANGUAGE")]
        [Required]
        [StringLength(50)]
        [ProtoMember(503)]
        [DataMember]
        public virtual String Language {
            get {
                return this._Language;
            }
            set {
                if ((this._Language != value)) {
                    this.SendPropertyChanging("Language");
                    this._Language = value;
                    this.SendPropertyChanged("Language");
                }
            }
        }

        [SqlColumn("TEXT_TYPE")]
        [Required]
        [ProtoMember(504)]
        [DataMember]
        public virtual Int32 TextType {
            get {
                return this._TextType;
            }
            set {
                if ((this._TextType != value)) {
                    this.SendPropertyChanging("TextType");
                    this._TextType = value;
                    this.SendPropertyChanged("TextType");
                }
            }
        }

        [SqlColumn("STATUS")]
        [ProtoMember(505)]
        [DataMember]
        public ComponentTextStatus? Status {
            get {
                return this._Status;
            }
            set {
                if ((this._Status != value)) {
                    this.SendPropertyChanging("Status");
                    this._Status = value;
                    this.SendPropertyChanged("Status");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        [ProtoMember(509)]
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

        [SqlColumn("EXT")]
        [Required]
        [StringLength(10)]
        [ProtoMember(510)]
        [DataMember]
        public virtual String Extension {
            get {
                return this._Extension;
            }
            set {
                if ((this._Extension != value)) {
                    this.SendPropertyChanging("Extension");
                    this._Extension = value;
                    this.SendPropertyChanged("Extension");
                }
            }
        }

        [ProtoMember(5011)]
        [DataMember]
        public virtual ConfigurationItem Component {
            get {
                return this._Component;
            }
            set {
                if ((this._Component != value)) {
                    this.SendPropertyChanging("Component");
                    this._Component = value;
                    this.SendPropertyChanged("Component");
                }
            }
        }

        [ProtoMember(5012)]
        [DataMember]
        public virtual ComponentTextData Data {
            get {
                return this._Data;
            }
            set {
                if ((this._Data != value)) {
                    this.SendPropertyChanging("Data");
                    this._Data = value;
                    this.SendPropertyChanged("Data");
                }
            }
        }

        [ProtoMember(5013)]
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

        [ProtoMember(5014)]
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

        private void OnCreated() {
            this.PropertyChanged += (sender, args) => {
                if (args.PropertyName == nameof(CreateDate) || args.PropertyName == nameof(ModifyDate)) {
                    SendPropertyChanged(nameof(LastChangeDate));
                }
            };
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
