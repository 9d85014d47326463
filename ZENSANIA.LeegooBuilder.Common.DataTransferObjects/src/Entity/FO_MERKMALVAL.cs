#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ProtoBuf;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

    [Serializable()]
    [DataContract(IsReference = true)]
    [SqlTable("FO_MERKMALVAL")]
    [GeneratedCode("Devart Entity Developer", "")]
    [ProtoContract] 
    public class FO_MERKMALVAL : ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Event
        public virtual event PropertyChangingEventHandler PropertyChanging;
    
        public virtual event PropertyChangedEventHandler PropertyChanged;
    
        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }
    
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((PropertyChanged != null))
            {
               PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        #endregion
    
        #region Private fields
        private Guid _FO_MERKMALVAL_ID;
        
        private Guid? _FO_MERKMALDEF_ID;
        
        private int? _LFDW;
        
        private string _MWERT;
        
        private int? _DEFAU;
        
        private string _COMMENT_;
        
        private int? _NOTMULTISELECTABLE;
        
        private string _GUEVON;
        
        private string _GUEBIS;
        
        private Guid? _STAMM_IMAGES_ID;
        
        private byte[] _FILEDATA;
        
        private InformationTextStatus? _TextStatus;
        
        private DateTime? _REC_DATE;
        
        private DateTime? _CHG_DATE;
        
        private Guid? _REC_USER;
        
        private Guid? _CHG_USER;
        
        private ConfiguratorAttributeValueFlag _Flags;
        
        private FO_MERKMALDEF _FO_MERKMALDEF;
        
        private Image _STAMM_IMAGES;
        
        private IList<FO_MERKMALVALDICTIONARY> _FO_MERKMALVALDICTIONARY;
        
        private IList<GlobalAttribute> _KONFIG_DATAGLOBAL;
        
        private AttributeValueHelpText _HelpText;
        
        private LBUser _Creator;
        
        private LBUser _Modifier;
        #endregion
    
        #region Public properties
        [NotMapped]
        [IgnoreDataMember]  
        public Guid ID
        {
            get { return FO_MERKMALVAL_ID; }
            set { FO_MERKMALVAL_ID = value; }
        }
    
        [NotMapped]
        [IgnoreDataMember] 
        public Guid? CreatorID
        {
            get { return REC_USER ?? Guid.Empty; }
            set { REC_USER = value; }
        }
    
        [NotMapped]
        [IgnoreDataMember] 
        public DateTime? CreateDate
        {
            get { return REC_DATE ?? DateTime.MinValue; }
            set { REC_DATE = value; }
        }
    
        [NotMapped]
        [IgnoreDataMember] 
        public Guid? ModifierID
        {
            get { return CHG_USER; }
            set { CHG_USER = value; }
        }
    
        [NotMapped]
        [IgnoreDataMember]    
        public DateTime? ModifyDate
        {
            get { return CHG_DATE; }
            set { CHG_DATE = value; }
        }

        public FO_MERKMALVAL()
        {
            _Flags = ConfiguratorAttributeValueFlag.None;
    
            this._FO_MERKMALVALDICTIONARY = new List<FO_MERKMALVALDICTIONARY>();
            this._KONFIG_DATAGLOBAL = new List<GlobalAttribute>();
        }
    
        [ProtoMember(501)]
        [SqlColumn("FO_MERKMALVAL_ID")]
        [DataMember()]
        [Key()]
        [Required()]
        public virtual Guid FO_MERKMALVAL_ID
        {
            get
            {
                return _FO_MERKMALVAL_ID;
            }
            set
            {
                if (_FO_MERKMALVAL_ID != value)
                {
                    SendPropertyChanging("FO_MERKMALVAL_ID");
                    _FO_MERKMALVAL_ID = value;
                    SendPropertyChanged("FO_MERKMALVAL_ID");
                }
            }
        }
    
        [ProtoMember(502)]
        [SqlColumn("FO_MERKMALDEF_ID")]
        [DataMember()]
        public virtual Guid? FO_MERKMALDEF_ID
        {
            get
            {
                return _FO_MERKMALDEF_ID;
            }
            set
            {
                if (_FO_MERKMALDEF_ID != value)
                {
                    SendPropertyChanging("FO_MERKMALDEF_ID");
                    _FO_MERKMALDEF_ID = value;
                    SendPropertyChanged("FO_MERKMALDEF_ID");
                }
            }
        }
    
        [ProtoMember(503)]
        [SqlColumn("LFDW")]
        [DataMember()]
        public virtual int? LFDW
        {
            get
            {
                return _LFDW;
            }
            set
            {
                if (_LFDW != value)
                {
                    SendPropertyChanging("LFDW");
                    _LFDW = value;
                    SendPropertyChanged("LFDW");
                }
            }
        }
    
        [ProtoMember(504)]
        [SqlColumn("MWERT")]
        [DataMember()]
        [System.ComponentModel.DataAnnotations.StringLength(120)]
        public virtual string MWERT
        {
            get
            {
                return _MWERT;
            }
            set
            {
                if (_MWERT != value)
                {
                    SendPropertyChanging("MWERT");
                    _MWERT = value;
                    SendPropertyChanged("MWERT");
                }
            }
        }
    
        [ProtoMember(505)]
        [SqlColumn("DEFAU")]
        [DataMember()]
        public virtual int? DEFAU
        {
            get
            {
                return _DEFAU;
            }
            set
            {
                if (_DEFAU != value)
                {
                    SendPropertyChanging("DEFAU");
                    _DEFAU = value;
                    SendPropertyChanged("DEFAU");
                }
            }
        }
    
        [ProtoMember(506)]
        [SqlColumn("COMMENT_")]
        [DataMember()]
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        public virtual string COMMENT_
        {
            get
            {
                return _COMMENT_;
            }
            set
            {
                if (_COMMENT_ != value)
                {
                    SendPropertyChanging("COMMENT_");
                    _COMMENT_ = value;
                    SendPropertyChanged("COMMENT_");
                }
            }
        }
    
        [ProtoMember(507)]
        [SqlColumn("NOTMULTISELECTABLE")]
        [DataMember()]
        public virtual int? NOTMULTISELECTABLE
        {
            get
            {
                return _NOTMULTISELECTABLE;
            }
            set
            {
                if (_NOTMULTISELECTABLE != value)
                {
                    SendPropertyChanging("NOTMULTISELECTABLE");
                    _NOTMULTISELECTABLE = value;
                    SendPropertyChanged("NOTMULTISELECTABLE");
                }
            }
        }
    
        [ProtoMember(508)]
        [SqlColumn("GUEVON")]
        [DataMember()]
        [System.ComponentModel.DataAnnotations.StringLength(5)]
        public virtual string GUEVON
        {
            get
            {
                return _GUEVON;
            }
            set
            {
                if (_GUEVON != value)
                {
                    SendPropertyChanging("GUEVON");
                    _GUEVON = value;
                    SendPropertyChanged("GUEVON");
                }
            }
        }
    
        [ProtoMember(509)]
        [SqlColumn("GUEBIS")]
        [DataMember()]
        [System.ComponentModel.DataAnnotations.StringLength(5)]
        public virtual string GUEBIS
        {
            get
            {
                return _GUEBIS;
            }
            set
            {
                if (_GUEBIS != value)
                {
                    SendPropertyChanging("GUEBIS");
                    _GUEBIS = value;
                    SendPropertyChanged("GUEBIS");
                }
            }
        }
    
        [ProtoMember(510)]
        [SqlColumn("STAMM_IMAGES_ID")]
        [DataMember()]
        public virtual Guid? STAMM_IMAGES_ID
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
    
        [ProtoMember(511)]
        [SqlColumn("FILEDATA")]
        [DataMember()]
        public virtual byte[] FILEDATA
        {
            get
            {
                return _FILEDATA;
            }
            set
            {
                if (_FILEDATA != value)
                {
                    SendPropertyChanging("FILEDATA");
                    _FILEDATA = value;
                    SendPropertyChanged("FILEDATA");
                }
            }
        }
    
        [ProtoMember(512)]
        [SqlColumn("FILEDATAKZ")]
        [DataMember()]
        public virtual InformationTextStatus? TextStatus
        {
            get
            {
                return _TextStatus;
            }
            set
            {
                if (_TextStatus != value)
                {
                    SendPropertyChanging("TextStatus");
                    _TextStatus = value;
                    SendPropertyChanged("TextStatus");
                }
            }
        }
    
        [ProtoMember(513)]
        [SqlColumn("REC_DATE")]
        [DataMember()]
        public virtual DateTime? REC_DATE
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
    
        [ProtoMember(514)]
        [SqlColumn("CHG_DATE")]
        [DataMember()]
        public virtual DateTime? CHG_DATE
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
    
        [ProtoMember(515)]
        [SqlColumn("REC_USER")]
        [DataMember()]
        public virtual Guid? REC_USER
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
    
        [ProtoMember(516)]
        [SqlColumn("CHG_USER")]
        [DataMember()]
        public virtual Guid? CHG_USER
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
    
        [ProtoMember(517)]
        [SqlColumn("FLAGS")]
        [DataMember()]
        [Required()]
        public ConfiguratorAttributeValueFlag Flags
        {
            get
            {
                return _Flags;
            }
            set
            {
                if (_Flags != value)
                {
                    SendPropertyChanging("Flags");
                    _Flags = value;
                    SendPropertyChanged("Flags");
                }
            }
        }
    
        [ProtoMember(5018)]
        [DataMember]
        public virtual FO_MERKMALDEF FO_MERKMALDEF
        {
            get
            {
                return _FO_MERKMALDEF;
            }
            set
            {
                if ((_FO_MERKMALDEF != value))
                {
                    SendPropertyChanging("FO_MERKMALDEF");
                    _FO_MERKMALDEF = value;
                    SendPropertyChanged("FO_MERKMALDEF");
                }
            }
        }
    
        [ProtoMember(5019)]
        [DataMember]
        public virtual Image STAMM_IMAGES
        {
            get
            {
                return _STAMM_IMAGES;
            }
            set
            {
                if ((_STAMM_IMAGES != value))
                {
                    SendPropertyChanging("STAMM_IMAGES");
                    _STAMM_IMAGES = value;
                    SendPropertyChanged("STAMM_IMAGES");
                }
            }
        }
    
        [ProtoMember(5020)]
        [DataMember]
        public virtual IList<FO_MERKMALVALDICTIONARY> FO_MERKMALVALDICTIONARY
        {
            get
            {
                return _FO_MERKMALVALDICTIONARY;
            }
            set
            {
                _FO_MERKMALVALDICTIONARY = value;
            }
        }
    
        [ProtoMember(5021)]
        [DataMember]
        public virtual IList<GlobalAttribute> KONFIG_DATAGLOBAL
        {
            get
            {
                return _KONFIG_DATAGLOBAL;
            }
            set
            {
                _KONFIG_DATAGLOBAL = value;
            }
        }
    
        [ProtoMember(5022)]
        [DataMember]
        public virtual AttributeValueHelpText HelpText
        {
            get
            {
                return _HelpText;
            }
            set
            {
                if ((_HelpText != value))
                {
                    SendPropertyChanging("HelpText");
                    _HelpText = value;
                    SendPropertyChanged("HelpText");
                }
            }
        }
    
        [ProtoMember(5023)]
        [DataMember]
        public virtual LBUser Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if ((_Creator != value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
    
        [ProtoMember(5024)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if ((_Modifier != value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion
    }
    
    [Serializable()]
    [DataContract(IsReference = true)]
    [SqlTable("FO_MERKMALVALDICTIONARY")]
    [GeneratedCode("Devart Entity Developer", "")]
    [ProtoContract]
    public class FO_MERKMALVALDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Event
        public virtual event PropertyChangingEventHandler PropertyChanging;
    
        public virtual event PropertyChangedEventHandler PropertyChanged;
    
        protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }
    
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((PropertyChanged != null))
            {
               PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
        #endregion
    
        #region Private fields
        private Guid _FO_MERKMALVALDICTIONARY_ID;
        
        private Guid? _FO_MERKMALVAL_ID;
        
        private string _SPRACHE;
        
        private string _OBJTEXT;
        
        private DateTime? _REC_DATE;
        
        private DateTime? _CHG_DATE;
        
        private Guid? _REC_USER;
        
        private Guid? _CHG_USER;
        
        private FO_MERKMALVAL _FO_MERKMALVAL;
        
        private LBUser _Creator;
        
        private LBUser _Modifier;
        #endregion
    
        public FO_MERKMALVALDICTIONARY()
        {
        }
    
        [ProtoMember(501)]
        [SqlColumn("FO_MERKMALVALDICTIONARY_ID")]
        [DataMember()]
        [Key()]
        [Required()]
        public virtual Guid FO_MERKMALVALDICTIONARY_ID
        {
            get
            {
                return _FO_MERKMALVALDICTIONARY_ID;
            }
            set
            {
                if (_FO_MERKMALVALDICTIONARY_ID != value)
                {
                    SendPropertyChanging("FO_MERKMALVALDICTIONARY_ID");
                    _FO_MERKMALVALDICTIONARY_ID = value;
                    SendPropertyChanged("FO_MERKMALVALDICTIONARY_ID");
                }
            }
        }
    
        [ProtoMember(502)]
        [SqlColumn("FO_MERKMALVAL_ID")]
        [DataMember()]
        public virtual Guid? FO_MERKMALVAL_ID
        {
            get
            {
                return _FO_MERKMALVAL_ID;
            }
            set
            {
                if (_FO_MERKMALVAL_ID != value)
                {
                    SendPropertyChanging("FO_MERKMALVAL_ID");
                    _FO_MERKMALVAL_ID = value;
                    SendPropertyChanged("FO_MERKMALVAL_ID");
                }
            }
        }
    
        [ProtoMember(503)]
        [SqlColumn("SPRACHE")]
        [DataMember()]
        [System.ComponentModel.DataAnnotations.StringLength(15)]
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
    
        [ProtoMember(504)]
        [SqlColumn("OBJTEXT")]
        [DataMember()]
        [System.ComponentModel.DataAnnotations.StringLength(255)]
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
    
        [ProtoMember(505)]
        [SqlColumn("REC_DATE")]
        [DataMember()]
        public virtual DateTime? REC_DATE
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
    
        [ProtoMember(506)]
        [SqlColumn("CHG_DATE")]
        [DataMember()]
        public virtual DateTime? CHG_DATE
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
    
        [ProtoMember(507)]
        [SqlColumn("REC_USER")]
        [DataMember()]
        public virtual Guid? REC_USER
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
    
        [ProtoMember(508)]
        [SqlColumn("CHG_USER")]
        [DataMember()]
        public virtual Guid? CHG_USER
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
    
        [ProtoMember(5009)]
        [DataMember]
        public virtual FO_MERKMALVAL FO_MERKMALVAL
        {
            get
            {
                return _FO_MERKMALVAL;
            }
            set
            {
                if ((_FO_MERKMALVAL != value))
                {
                    SendPropertyChanging("FO_MERKMALVAL");
                    _FO_MERKMALVAL = value;
                    SendPropertyChanged("FO_MERKMALVAL");
                }
            }
        }
    
        [ProtoMember(5010)]
        [DataMember]
        public virtual LBUser Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if ((_Creator != value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
    
        [ProtoMember(5011)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if ((_Modifier != value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
    }
}
#pragma warning restore 1591
