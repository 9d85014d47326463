namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.ComponentModel.DataAnnotations;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf;

    [Serializable()]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("FO_GUIDEFS")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class FO_GUIDEFS : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        #region Privated fields
        private System.Guid _FO_GUIDEFS_ID;
        private string _GUIDEFID;
        private System.Nullable<System.Guid> _FO_CONFIGURATOR_ID;
        private string _OBJ_NAME;
        private string _OBJ_TYP;
        private System.Nullable<System.Guid> _PARENT;
        private System.Nullable<int> _POSX;
        private System.Nullable<int> _POSY;
        private System.Nullable<int> _SIZEX;
        private System.Nullable<int> _SIZEY;
        private string _PROPERTIES;
        private System.Nullable<System.Guid> _STAMM_IMAGES_ID;
        private System.Nullable<System.DateTime> _REC_DATE;
        private System.Nullable<System.DateTime> _CHG_DATE;
        private System.Nullable<System.Guid> _REC_USER;
        private System.Nullable<System.Guid> _CHG_USER;
        private System.Nullable<int> _POSI;
        private FO_CONFIGURATOR _FO_CONFIGURATOR;
        private IList<FO_GUIDEFS> _FO_GUIDEFS_PARENT1;
        private FO_GUIDEFS _FO_GUIDEFS_PARENT;
        private Image _STAMM_IMAGES;
        private IList<FO_GUIDEFSDICTIONARY> _FO_GUIDEFSDICTIONARY;
        private LBUser _Creator;
        private LBUser _Modifier;
        #endregion

        #region Custom constructor
        public FO_GUIDEFS()
        {
            _FO_GUIDEFS_PARENT1 = new System.Collections.Generic.List<FO_GUIDEFS>();
            _FO_GUIDEFSDICTIONARY = new System.Collections.Generic.List<FO_GUIDEFSDICTIONARY>();
        }
        #endregion

        #region Mapping properties

        [SqlColumn("FO_GUIDEFS_ID")]
        [DataMember]
        [ProtoMember(501)]
        [Key, Required]
        public virtual System.Guid FO_GUIDEFS_ID
        {
            get
            {
                return _FO_GUIDEFS_ID;
            }
            set
            {
                if (_FO_GUIDEFS_ID != value)
                {
                    SendPropertyChanging("FO_GUIDEFS_ID");
                    _FO_GUIDEFS_ID = value;
                    SendPropertyChanged("FO_GUIDEFS_ID");
                }
            }
        }

        [SqlColumn("GUIDEFID")]
        [DataMember]
        [ProtoMember(502)]
        [StringLength(10)]
        public virtual string GUIDEFID
        {
            get
            {
                return _GUIDEFID;
            }
            set
            {
                if (_GUIDEFID != value)
                {
                    SendPropertyChanging("GUIDEFID");
                    _GUIDEFID = value;
                    SendPropertyChanged("GUIDEFID");
                }
            }
        }

        [SqlColumn("FO_CONFIGURATOR_ID")]
        [DataMember]
        [ProtoMember(503)]
        public virtual System.Nullable<System.Guid> FO_CONFIGURATOR_ID
        {
            get
            {
                return _FO_CONFIGURATOR_ID;
            }
            set
            {
                if (_FO_CONFIGURATOR_ID != value)
                {
                    SendPropertyChanging("FO_CONFIGURATOR_ID");
                    _FO_CONFIGURATOR_ID = value;
                    SendPropertyChanged("FO_CONFIGURATOR_ID");
                }
            }
        }

        [SqlColumn("OBJ_NAME")]
        [DataMember]
        [ProtoMember(504)]
        [StringLength(70)]
        public virtual string OBJ_NAME
        {
            get
            {
                return _OBJ_NAME;
            }
            set
            {
                if (_OBJ_NAME != value)
                {
                    SendPropertyChanging("OBJ_NAME");
                    _OBJ_NAME = value;
                    SendPropertyChanged("OBJ_NAME");
                }
            }
        }

        [SqlColumn("OBJ_TYP")]
        [DataMember]
        [ProtoMember(505)]
        [StringLength(50)]
        public virtual string OBJ_TYP
        {
            get
            {
                return _OBJ_TYP;
            }
            set
            {
                if (_OBJ_TYP != value)
                {
                    SendPropertyChanging("OBJ_TYP");
                    _OBJ_TYP = value;
                    SendPropertyChanged("OBJ_TYP");
                }
            }
        }

        [SqlColumn("PARENT")]
        [DataMember]
        [ProtoMember(506)]
        public virtual System.Nullable<System.Guid> PARENT
        {
            get
            {
                return _PARENT;
            }
            set
            {
                if (_PARENT != value)
                {
                    SendPropertyChanging("PARENT");
                    _PARENT = value;
                    SendPropertyChanged("PARENT");
                }
            }
        }

        [SqlColumn("POSX")]
        [DataMember]
        [ProtoMember(507)]
        public virtual System.Nullable<int> POSX
        {
            get
            {
                return _POSX;
            }
            set
            {
                if (_POSX != value)
                {
                    SendPropertyChanging("POSX");
                    _POSX = value;
                    SendPropertyChanged("POSX");
                }
            }
        }

        [SqlColumn("POSY")]
        [DataMember]
        [ProtoMember(508)]
        public virtual System.Nullable<int> POSY
        {
            get
            {
                return _POSY;
            }
            set
            {
                if (_POSY != value)
                {
                    SendPropertyChanging("POSY");
                    _POSY = value;
                    SendPropertyChanged("POSY");
                }
            }
        }

        [SqlColumn("SIZEX")]
        [DataMember]
        [ProtoMember(509)]
        public virtual System.Nullable<int> SIZEX
        {
            get
            {
                return _SIZEX;
            }
            set
            {
                if (_SIZEX != value)
                {
                    SendPropertyChanging("SIZEX");
                    _SIZEX = value;
                    SendPropertyChanged("SIZEX");
                }
            }
        }

        [SqlColumn("SIZEY")]
        [DataMember]
        [ProtoMember(510)]
        public virtual System.Nullable<int> SIZEY
        {
            get
            {
                return _SIZEY;
            }
            set
            {
                if (_SIZEY != value)
                {
                    SendPropertyChanging("SIZEY");
                    _SIZEY = value;
                    SendPropertyChanged("SIZEY");
                }
            }
        }

        [SqlColumn("PROPERTIES")]
        [DataMember]
        [ProtoMember(511)]
        public virtual string PROPERTIES
        {
            get
            {
                return _PROPERTIES;
            }
            set
            {
                if (_PROPERTIES != value)
                {
                    SendPropertyChanging("PROPERTIES");
                    _PROPERTIES = value;
                    SendPropertyChanged("PROPERTIES");
                }
            }
        }

        [SqlColumn("STAMM_IMAGES_ID")]
        [DataMember]
        [ProtoMember(512)]
        public virtual System.Nullable<System.Guid> STAMM_IMAGES_ID
        {
            get
            {
                return _STAMM_IMAGES_ID;
            }
            set
            {
                if (_STAMM_IMAGES_ID != value)
                {
                    SendPropertyChanging("STAMM_IMAGES_ID");
                    _STAMM_IMAGES_ID = value;
                    SendPropertyChanged("STAMM_IMAGES_ID");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(513)]
        public virtual System.Nullable<System.DateTime> REC_DATE
        {
            get
            {
                return _REC_DATE;
            }
            set
            {
                if (_REC_DATE != value)
                {
                    SendPropertyChanging("REC_DATE");
                    _REC_DATE = value;
                    SendPropertyChanged("REC_DATE");
                }
            }
        }

        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(514)]
        public virtual System.Nullable<System.DateTime> CHG_DATE
        {
            get
            {
                return _CHG_DATE;
            }
            set
            {
                if (_CHG_DATE != value)
                {
                    SendPropertyChanging("CHG_DATE");
                    _CHG_DATE = value;
                    SendPropertyChanged("CHG_DATE");
                }
            }
        }

        [SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(515)]
        public virtual System.Nullable<System.Guid> REC_USER
        {
            get
            {
                return _REC_USER;
            }
            set
            {
                if (_REC_USER != value)
                {
                    SendPropertyChanging("REC_USER");
                    _REC_USER = value;
                    SendPropertyChanged("REC_USER");
                }
            }
        }

        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(516)]
        public virtual System.Nullable<System.Guid> CHG_USER
        {
            get
            {
                return _CHG_USER;
            }
            set
            {
                if (_CHG_USER != value)
                {
                    SendPropertyChanging("CHG_USER");
                    _CHG_USER = value;
                    SendPropertyChanged("CHG_USER");
                }
            }
        }

        [SqlColumn("POSI")]
        [DataMember]
        [ProtoMember(517)]
        public virtual System.Nullable<int> POSI
        {
            get
            {
                return _POSI;
            }
            set
            {
                if (_POSI != value)
                {
                    SendPropertyChanging("POSI");
                    _POSI = value;
                    SendPropertyChanged("POSI");
                }
            }
        }

        [DataMember]
        [ProtoMember(5018)]
        public virtual FO_CONFIGURATOR FO_CONFIGURATOR
        {
            get
            {
                return _FO_CONFIGURATOR;
            }
            set
            {
                if (_FO_CONFIGURATOR != value)
                {
                    SendPropertyChanging("FO_CONFIGURATOR");
                    _FO_CONFIGURATOR = value;
                    SendPropertyChanged("FO_CONFIGURATOR");
                }
            }
        }

        [DataMember]
        [ProtoMember(5019)]
        public virtual IList<FO_GUIDEFS> FO_GUIDEFS_PARENT1
        {
            get
            {
                return _FO_GUIDEFS_PARENT1;
            }
            set
            {
                _FO_GUIDEFS_PARENT1 = value;
            }
        }

        [DataMember]
        [ProtoMember(5020)]
        public virtual FO_GUIDEFS FO_GUIDEFS_PARENT
        {
            get
            {
                return _FO_GUIDEFS_PARENT;
            }
            set
            {
                if (_FO_GUIDEFS_PARENT != value)
                {
                    SendPropertyChanging("FO_GUIDEFS_PARENT");
                    _FO_GUIDEFS_PARENT = value;
                    SendPropertyChanged("FO_GUIDEFS_PARENT");
                }
            }
        }

        [DataMember]
        [ProtoMember(5021)]
        public virtual Image STAMM_IMAGES
        {
            get
            {
                return _STAMM_IMAGES;
            }
            set
            {
                if (_STAMM_IMAGES != value)
                {
                    SendPropertyChanging("STAMM_IMAGES");
                    _STAMM_IMAGES = value;
                    SendPropertyChanged("STAMM_IMAGES");
                }
            }
        }

        [DataMember]
        [ProtoMember(5022)]
        public virtual IList<FO_GUIDEFSDICTIONARY> FO_GUIDEFSDICTIONARY
        {
            get
            {
                return _FO_GUIDEFSDICTIONARY;
            }
            set
            {
                _FO_GUIDEFSDICTIONARY = value;
            }
        }

        [DataMember]
        [ProtoMember(5023)]
        public virtual LBUser Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [ProtoMember(5024)]
        public virtual LBUser Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion

        #region Change tracking
        /// <summary>
        /// Occurs before the value of any property is changed
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Occurs after the value of any property is changed
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Raises the PropertyChanging event
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Raises the PropertyChanging event
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
