using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for LeegooBuilder.Model.KONFIG_CALCULATIONDATA in the schema.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable()]
    [DataContract(IsReference = true)]
    [ProtoContract()]
    [SqlTable("KONFIG_CALCULATIONDATA")]
    public partial class KONFIG_CALCULATIONDATA : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Private Fields

        private Guid _KONFIG_CALCULATIONDATA_ID;

        private Nullable<Guid> _KONFIG_BASE_ID;

        private string _BAUSTEINID;

        private Nullable<DateTime> _REC_DATE;

        private Nullable<DateTime> _CHG_DATE;

        private Nullable<Guid> _REC_USER;

        private Nullable<Guid> _CHG_USER;

        private Nullable<DateTime> _GUEVON;

        private Nullable<DateTime> _GUEBIS;
        
        private ConfigurationItem _KONFIG_BASE;

        private LBUser _Creator;

        private LBUser _Modifier;
        #endregion

        public KONFIG_CALCULATIONDATA()
        {
            OnCreated();
        }

        /// <summary>
        /// There are no comments for KONFIG_CALCULATIONDATA_ID in the schema.
        /// </summary>
        [DataMember]
        [Key]
        [Required]
        [ProtoMember(501)]
        [SqlColumn("KONFIG_CALCULATIONDATA_ID")]
        public Guid KONFIG_CALCULATIONDATA_ID
        {
            get
            {
                return this._KONFIG_CALCULATIONDATA_ID;
            }
            set
            {
                if (this._KONFIG_CALCULATIONDATA_ID != value)
                {
                    this.OnKONFIG_CALCULATIONDATA_IDChanging(value);
                    this.SendPropertyChanging("KONFIG_CALCULATIONDATA_ID");
                    this._KONFIG_CALCULATIONDATA_ID = value;
                    this.SendPropertyChanged("KONFIG_CALCULATIONDATA_ID");
                    this.OnKONFIG_CALCULATIONDATA_IDChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for KONFIG_BASE_ID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(502)]
        [SqlColumn("KONFIG_BASE_ID")]
        public Nullable<Guid> KONFIG_BASE_ID
        {
            get
            {
                return this._KONFIG_BASE_ID;
            }
            set
            {
                if (this._KONFIG_BASE_ID != value)
                {
                    this.OnKONFIG_BASE_IDChanging(value);
                    this.SendPropertyChanging("KONFIG_BASE_ID");
                    this._KONFIG_BASE_ID = value;
                    this.SendPropertyChanged("KONFIG_BASE_ID");
                    this.OnKONFIG_BASE_IDChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for BAUSTEINID in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(503)]
        [StringLength(250)]
        [SqlColumn("BAUSTEINID")]
        public string BAUSTEINID
        {
            get
            {
                return this._BAUSTEINID;
            }
            set
            {
                if (this._BAUSTEINID != value)
                {
                    this.OnBAUSTEINIDChanging(value);
                    this.SendPropertyChanging("BAUSTEINID");
                    this._BAUSTEINID = value;
                    this.SendPropertyChanged("BAUSTEINID");
                    this.OnBAUSTEINIDChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for REC_DATE in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(504)]
        [SqlColumn("REC_DATE")]
        public Nullable<DateTime> REC_DATE
        {
            get
            {
                return this._REC_DATE;
            }
            set
            {
                if (this._REC_DATE != value)
                {
                    this.OnREC_DATEChanging(value);
                    this.SendPropertyChanging("REC_DATE");
                    this._REC_DATE = value;
                    this.SendPropertyChanged("REC_DATE");
                    this.OnREC_DATEChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for CHG_DATE in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(505)]
        [SqlColumn("CHG_DATE")]
        public Nullable<DateTime> CHG_DATE
        {
            get
            {
                return this._CHG_DATE;
            }
            set
            {
                if (this._CHG_DATE != value)
                {
                    this.OnCHG_DATEChanging(value);
                    this.SendPropertyChanging("CHG_DATE");
                    this._CHG_DATE = value;
                    this.SendPropertyChanged("CHG_DATE");
                    this.OnCHG_DATEChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for REC_USER in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(506)]
        [SqlColumn("REC_USER")]
        public Nullable<Guid> REC_USER
        {
            get
            {
                return this._REC_USER;
            }
            set
            {
                if (this._REC_USER != value)
                {
                    this.OnREC_USERChanging(value);
                    this.SendPropertyChanging("REC_USER");
                    this._REC_USER = value;
                    this.SendPropertyChanged("REC_USER");
                    this.OnREC_USERChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for CHG_USER in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(507)]
        [SqlColumn("CHG_USER")]
        public Nullable<Guid> CHG_USER
        {
            get
            {
                return this._CHG_USER;
            }
            set
            {
                if (this._CHG_USER != value)
                {
                    this.OnCHG_USERChanging(value);
                    this.SendPropertyChanging("CHG_USER");
                    this._CHG_USER = value;
                    this.SendPropertyChanged("CHG_USER");
                    this.OnCHG_USERChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for GUEVON in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(508)]
        [SqlColumn("GUEVON")]
        public Nullable<DateTime> GUEVON
        {
            get
            {
                return this._GUEVON;
            }
            set
            {
                if (this._GUEVON != value)
                {
                    this.OnGUEVONChanging(value);
                    this.SendPropertyChanging("GUEVON");
                    this._GUEVON = value;
                    this.SendPropertyChanged("GUEVON");
                    this.OnGUEVONChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for GUEBIS in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(509)]
        [SqlColumn("GUEBIS")]
        public Nullable<DateTime> GUEBIS
        {
            get
            {
                return this._GUEBIS;
            }
            set
            {
                if (this._GUEBIS != value)
                {
                    this.OnGUEBISChanging(value);
                    this.SendPropertyChanging("GUEBIS");
                    this._GUEBIS = value;
                    this.SendPropertyChanged("GUEBIS");
                    this.OnGUEBISChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for KONFIG_BASE in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5010)]
        public virtual ConfigurationItem KONFIG_BASE
        {
            get
            {
                return this._KONFIG_BASE;
            }
            set
            {
                if (this._KONFIG_BASE != value)
                {
                    this.OnKONFIG_BASEChanging(value);
                    this.SendPropertyChanging("KONFIG_BASE");
                    this._KONFIG_BASE = value;
                    this.SendPropertyChanged("KONFIG_BASE");
                    this.OnKONFIG_BASEChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for Creator in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5011)]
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
                    this.OnCreatorChanging(value);
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                    this.OnCreatorChanged();
                }
            }
        }

        /// <summary>
        /// There are no comments for Modifier in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5012)]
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
                    this.OnModifierChanging(value);
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                    this.OnModifierChanged();
                }
            }
        }

        #region INotifyPropertyChanging

        /// <summary>
        /// Occurs when the value of a property is about to be changed.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when the value of a property is changed.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Extensibility Method Declarations

        partial void OnKONFIG_CALCULATIONDATA_IDChanging(Guid value);
        partial void OnKONFIG_CALCULATIONDATA_IDChanged();
        partial void OnKONFIG_BASE_IDChanging(Nullable<Guid> value);
        partial void OnKONFIG_BASE_IDChanged();
        partial void OnBAUSTEINIDChanging(string value);
        partial void OnBAUSTEINIDChanged();
        partial void OnREC_DATEChanging(Nullable<DateTime> value);
        partial void OnREC_DATEChanged();
        partial void OnCHG_DATEChanging(Nullable<DateTime> value);
        partial void OnCHG_DATEChanged();
        partial void OnREC_USERChanging(Nullable<Guid> value);
        partial void OnREC_USERChanged();
        partial void OnCHG_USERChanging(Nullable<Guid> value);
        partial void OnCHG_USERChanged();
        partial void OnGUEVONChanging(Nullable<DateTime> value);
        partial void OnGUEVONChanged();
        partial void OnGUEBISChanging(Nullable<DateTime> value);
        partial void OnGUEBISChanged();
        partial void OnKONFIG_BASEChanging(ConfigurationItem value);
        partial void OnKONFIG_BASEChanged();
        partial void OnCreatorChanging(LBUser value);
        partial void OnCreatorChanged();
        partial void OnModifierChanging(LBUser value);
        partial void OnModifierChanged();

        #endregion

        partial void OnCreated();
    }
}
