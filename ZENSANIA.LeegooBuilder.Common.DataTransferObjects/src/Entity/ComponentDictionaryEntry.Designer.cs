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
    [SqlTable("KONFIG_DICTIONARY")]   
    [DataContract(IsReference=true)]
    [ProtoContract]    
    public class ComponentDictionaryEntry: IComponentDictionaryEntry, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Constructor

        public ComponentDictionaryEntry()
        {
        }

        #endregion

        #region Private variables declaration

        private Guid _ComponentDescriptionID;
        private Guid? _ComponentID;
        private string _Language;
        private string _Description;
        private DateTime? _CreateDate;
        private DateTime? _ModifyDate;
        private Guid? _CreatorID;
        private Guid? _ModifierID;
        private string _LFDNR;
        private ConfigurationItem _ConfigurationItem;
        private LBUser _Creator;
        private LBUser _Modifier;

        #endregion

        #region Public properties

        [SqlColumn("KONFIG_DICTIONARY_ID")]
        [ProtoMember(501)]
        [Key]
        [Required]
        [DataMember]
        public virtual Guid ComponentDescriptionID
        {
            get { return this._ComponentDescriptionID; }
            set
            {
                if (this._ComponentDescriptionID != value)
                {
                    this.SendPropertyChanging("ComponentDescriptionID");
                    this._ComponentDescriptionID = value;
                    this.SendPropertyChanged("ComponentDescriptionID");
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
        [SqlColumn("OBJTEXT")]
        [ProtoMember(504)]
        [StringLength(255)]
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
        [SqlColumn("REC_DATE")]
        [ProtoMember(505)]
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
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        [SqlColumn("LFDNR")]
        [ProtoMember(509)]
        [StringLength(10)]
        [DataMember]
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
        [ProtoMember(5010)]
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
        [ProtoMember(5011)]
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
        [ProtoMember(5012)]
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
    } // class ComponentDictionaryEntry
} // namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
