using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("KONFIG_TEXT")]   
    [DataContract(IsReference=true)]
    [ProtoContract]     
    public class ComponentDocument: IComponentDocument, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Constructor

        public ComponentDocument()
        {
            this._Compressed = 0;
        }

        #endregion

        #region Private variables declaration

        private Guid _ComponentTextID;
        private Guid? _ComponentID;
        private string _Language;
        private int? _DocumentType;
        private string _Description;
        private byte[] _FileData;
        private DateTime? _CreateDate;
        private DateTime? _ModifyDate;
        private Guid? _CreatorID;
        private Guid? _ModifierID;
        private int? _Compressed;
        private int? _EditStatus;
        private ConfigurationItem _ConfigurationItem;
        private LBUser _Creator;
        private LBUser _Modifier;

        #endregion

        #region Public properties

        [SqlColumn("KONFIG_TEXT_ID")]
        [ProtoMember(501)]
        [Key]
        [Required]
        [DataMember]
        public virtual Guid ComponentTextID
        {
            get { return this._ComponentTextID; }
            set
            {
                if (this._ComponentTextID != value)
                {
                    this.SendPropertyChanging("ComponentTextID");
                    this._ComponentTextID = value;
                    this.SendPropertyChanged("ComponentTextID");
                }
            }
        }
        [SqlColumn("KONFIG_BASE_ID")]
        [ProtoMember(502)]
        [DataMember]
        public virtual Guid? ComponentID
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
        [SqlColumn("SPRACHE")]
        [ProtoMember(503)]
        [StringLength(15)]
        [DataMember]
        public virtual string Language
        {
            get { return this._Language; }
            set
            {
                if (this._Language != value)
                {
                    this.SendPropertyChanging("Language");
                    this._Language = value;
                    this.SendPropertyChanged("Language");
                }
            }
        }
        [SqlColumn("TBSART")]
        [ProtoMember(504)]
        [DataMember]
        public virtual int? DocumentType
        {
            get { return this._DocumentType; }
            set
            {
                if (this._DocumentType != value)
                {
                    this.SendPropertyChanging("DocumentType");
                    this._DocumentType = value;
                    this.SendPropertyChanged("DocumentType");
                }
            }
        }
        [SqlColumn("BENENNUNG")]
        [ProtoMember(505)]
        [StringLength(60)]
        [DataMember]
        public virtual string Description
        {
            get { return this._Description; }
            set
            {
                if (this._Description != value)
                {
                    this.SendPropertyChanging("Description");
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }
        [SqlColumn("FILEDATA")]
        [ProtoMember(506)]
        [DataMember]
        public virtual byte[] FileData
        {
            get { return this._FileData; }
            set
            {
                if (this._FileData != value)
                {
                    this.SendPropertyChanging("FileData");
                    this._FileData = value;
                    this.SendPropertyChanged("FileData");
                }
            }
        }
        [SqlColumn("REC_DATE")]
        [ProtoMember(507)]
        [DataMember]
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
        [SqlColumn("CHG_DATE")]
        [ProtoMember(508)]
        [DataMember]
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
        [SqlColumn("REC_USER")]
        [ProtoMember(509)]
        [DataMember]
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
        [SqlColumn("CHG_USER")]
        [ProtoMember(510)]
        [DataMember]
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
        [SqlColumn("COMPRESSED")]
        [ProtoMember(511)]
        [DataMember]
        public virtual int? Compressed
        {
            get { return this._Compressed; }
            set
            {
                if (this._Compressed != value)
                {
                    this.SendPropertyChanging("Compressed");
                    this._Compressed = value;
                    this.SendPropertyChanged("Compressed");
                }
            }
        }
        [SqlColumn("BASTATUS")]
        [ProtoMember(512)]
        [DataMember]
        public virtual int? EditStatus
        {
            get { return this._EditStatus; }
            set
            {
                if (this._EditStatus != value)
                {
                    this.SendPropertyChanging("EditStatus");
                    this._EditStatus = value;
                    this.SendPropertyChanged("EditStatus");
                }
            }
        }
        [ProtoMember(5013)]
        [DataMember]
        public virtual ConfigurationItem ConfigurationItem
        {
            get { return this._ConfigurationItem; }
            set
            {
                if (!ReferenceEquals(this._ConfigurationItem, value))
                {
                    this.SendPropertyChanging("ConfigurationItem");
                    this._ConfigurationItem = value;
                    this.SendPropertyChanged("ConfigurationItem");
                }
            }
        }
        [ProtoMember(5014)]
        [DataMember]
        public virtual LBUser Creator
        {
            get { return this._Creator; }
            set
            {
                if (!ReferenceEquals(this._Creator, value))
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        [ProtoMember(5015)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get { return this._Modifier; }
            set
            {
                if (!ReferenceEquals(this._Modifier, value))
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion
        #region INotifyPropertyChanging Members

        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging()
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        private static readonly PropertyChangingEventArgs emptyChangingEventArgs =
            new PropertyChangingEventArgs(String.Empty);

        #endregion
        #region INotifyPropertyChanged Members

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    } // class ComponentDocument
} // namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
