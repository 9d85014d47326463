namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.ComponentModel.DataAnnotations;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf;

    [Serializable()]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("FO_GUIDEFSDICTIONARY")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class FO_GUIDEFSDICTIONARY : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        #region Privated fields
        private System.Guid _FO_GUIDEFSDICTIONARY_ID;
        private System.Nullable<System.Guid> _FO_GUIDEFS_ID;
        private string _SPRACHE;
        private string _OBJTEXT;
        private System.Nullable<System.DateTime> _REC_DATE;
        private System.Nullable<System.DateTime> _CHG_DATE;
        private System.Nullable<System.Guid> _REC_USER;
        private System.Nullable<System.Guid> _CHG_USER;
        private FO_GUIDEFS _FO_GUIDEFS;
        private LBUser _Creator;
        private LBUser _Modifier;
        #endregion

        #region Mapping properties

        [SqlColumn("FO_GUIDEFSDICTIONARY_ID")]
        [DataMember]
        [ProtoMember(501)]
        [Key, Required]
        public virtual System.Guid FO_GUIDEFSDICTIONARY_ID
        {
            get
            {
                return _FO_GUIDEFSDICTIONARY_ID;
            }
            set
            {
                if (_FO_GUIDEFSDICTIONARY_ID != value)
                {
                    SendPropertyChanging("FO_GUIDEFSDICTIONARY_ID");
                    _FO_GUIDEFSDICTIONARY_ID = value;
                    SendPropertyChanged("FO_GUIDEFSDICTIONARY_ID");
                }
            }
        }

        [SqlColumn("FO_GUIDEFS_ID")]
        [DataMember]
        [ProtoMember(502)]
        public virtual System.Nullable<System.Guid> FO_GUIDEFS_ID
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

        [SqlColumn("SPRACHE")]
        [DataMember]
        [ProtoMember(503)]
        [StringLength(15)]
        public virtual string SPRACHE
        {
            get
            {
                return _SPRACHE;
            }
            set
            {
                if (_SPRACHE != value)
                {
                    SendPropertyChanging("SPRACHE");
                    _SPRACHE = value;
                    SendPropertyChanged("SPRACHE");
                }
            }
        }

        [SqlColumn("OBJTEXT")]
        [DataMember]
        [ProtoMember(504)]
        [StringLength(255)]
        public virtual string OBJTEXT
        {
            get
            {
                return _OBJTEXT;
            }
            set
            {
                if (_OBJTEXT != value)
                {
                    SendPropertyChanging("OBJTEXT");
                    _OBJTEXT = value;
                    SendPropertyChanged("OBJTEXT");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(505)]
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
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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

        [DataMember]
        [ProtoMember(5009)]
        public virtual FO_GUIDEFS FO_GUIDEFS
        {
            get
            {
                return _FO_GUIDEFS;
            }
            set
            {
                if (_FO_GUIDEFS != value)
                {
                    SendPropertyChanging("FO_GUIDEFS");
                    _FO_GUIDEFS = value;
                    SendPropertyChanged("FO_GUIDEFS");
                }
            }
        }

        [DataMember]
        [ProtoMember(5010)]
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
        [ProtoMember(5011)]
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
