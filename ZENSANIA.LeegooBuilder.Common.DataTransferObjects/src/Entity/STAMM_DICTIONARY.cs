using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    #region STAMM_DICTIONARY
    
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [SqlTable("STAMM_DICTIONARY")]
    public class STAMM_DICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Constructors
    
        public STAMM_DICTIONARY()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// This event is raised before the value of the property is changed.
        /// </summary>
        public virtual event PropertyChangingEventHandler PropertyChanging;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// This event is raised after the value of the property is changed.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        /// <param name="propertyName">The name of the property that is being changed.</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region STAMM_DICTIONARY_ID Property

        private Guid _STAMM_DICTIONARY_ID;
        [Key()]
        [Required()]
        [SqlColumn("STAMM_DICTIONARY_ID")]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid STAMM_DICTIONARY_ID
        {
            get
            {
                return this._STAMM_DICTIONARY_ID;
            }
            set
            {
                if (this._STAMM_DICTIONARY_ID != value)
                {
                    this.SendPropertyChanging("STAMM_DICTIONARY_ID");
                    this._STAMM_DICTIONARY_ID = value;
                    this.SendPropertyChanged("STAMM_DICTIONARY_ID");
                }
            }
        }

        #endregion

        #region STAMM_BASE_ID Property

        private Nullable<Guid> _STAMM_BASE_ID;
        [SqlColumn("STAMM_BASE_ID")]
        [ProtoMember(502)]
        [DataMember]
        public virtual Nullable<Guid> STAMM_BASE_ID
        {
            get
            {
                return this._STAMM_BASE_ID;
            }
            set
            {
                if (this._STAMM_BASE_ID != value)
                {
                    this.SendPropertyChanging("STAMM_BASE_ID");
                    this._STAMM_BASE_ID = value;
                    this.SendPropertyChanged("STAMM_BASE_ID");
                }
            }
        }

        #endregion

        #region SPRACHE Property

        private String _SPRACHE;
        [StringLength(15)]
        [SqlColumn("SPRACHE")]
        [ProtoMember(503)]
        [DataMember]
        public virtual String SPRACHE
        {
            get
            {
                return this._SPRACHE;
            }
            set
            {
                if (this._SPRACHE != value)
                {
                    this.SendPropertyChanging("SPRACHE");
                    this._SPRACHE = value;
                    this.SendPropertyChanged("SPRACHE");
                }
            }
        }

        #endregion

        #region OBJTEXT Property

        private String _OBJTEXT;
        [StringLength(255)]
        [SqlColumn("OBJTEXT")]
        [ProtoMember(504)]
        [DataMember]
        public virtual String OBJTEXT
        {
            get
            {
                return this._OBJTEXT;
            }
            set
            {
                if (this._OBJTEXT != value)
                {
                    this.SendPropertyChanging("OBJTEXT");
                    this._OBJTEXT = value;
                    this.SendPropertyChanged("OBJTEXT");
                }
            }
        }

        #endregion

        #region REC_DATE Property

        private Nullable<DateTime> _REC_DATE;
        [SqlColumn("REC_DATE")]
        [ProtoMember(505)]
        [DataMember]
        public virtual Nullable<DateTime> REC_DATE
        {
            get
            {
                return this._REC_DATE;
            }
            set
            {
                if (this._REC_DATE != value)
                {
                    this.SendPropertyChanging("REC_DATE");
                    this._REC_DATE = value;
                    this.SendPropertyChanged("REC_DATE");
                }
            }
        }

        #endregion

        #region CHG_DATE Property

        private Nullable<DateTime> _CHG_DATE;
        [SqlColumn("CHG_DATE")]
        [ProtoMember(506)]
        [DataMember]
        public virtual Nullable<DateTime> CHG_DATE
        {
            get
            {
                return this._CHG_DATE;
            }
            set
            {
                if (this._CHG_DATE != value)
                {
                    this.SendPropertyChanging("CHG_DATE");
                    this._CHG_DATE = value;
                    this.SendPropertyChanged("CHG_DATE");
                }
            }
        }

        #endregion

        #region REC_USER Property

        private Nullable<Guid> _REC_USER;
        [SqlColumn("REC_USER")]
        [ProtoMember(507)]
        [DataMember]
        public virtual Nullable<Guid> REC_USER
        {
            get
            {
                return this._REC_USER;
            }
            set
            {
                if (this._REC_USER != value)
                {
                    this.SendPropertyChanging("REC_USER");
                    this._REC_USER = value;
                    this.SendPropertyChanged("REC_USER");
                }
            }
        }

        #endregion

        #region CHG_USER Property

        private Nullable<Guid> _CHG_USER;
        [SqlColumn("CHG_USER")]
        [ProtoMember(508)]
        [DataMember]
        public virtual Nullable<Guid> CHG_USER
        {
            get
            {
                return this._CHG_USER;
            }
            set
            {
                if (this._CHG_USER != value)
                {
                    this.SendPropertyChanging("CHG_USER");
                    this._CHG_USER = value;
                    this.SendPropertyChanged("CHG_USER");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private Element _STAMM_BASE;
        [ProtoMember(5009, IsRequired=false)]
        [DataMember]
        public virtual Element STAMM_BASE
        {
            get
            {
                return this._STAMM_BASE;
            }
            set
            {
                if (this._STAMM_BASE != value)
                {
                    this.SendPropertyChanging("STAMM_BASE");
                    this._STAMM_BASE = value;
                    this.SendPropertyChanged("STAMM_BASE");
                }
            }
        }
    
        private LBUser _Creator;
        [ProtoMember(5010, IsRequired=false)]
        [DataMember]
        public virtual LBUser Creator
        {
            get
            {
                return this._Creator;
            }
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
    
        private LBUser _Modifier;
        [ProtoMember(5011, IsRequired=false)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get
            {
                return this._Modifier;
            }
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

        #endregion
    
    }

    #endregion
}
