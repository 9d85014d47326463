namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;
    using Runtime = System.Runtime;
    using ProtoBuf;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf.Meta;
    
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [Serializable()]
    [ProtoContract()]
    [Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [SqlTable("FO_MERKMALLOGKP")]
    public class FO_MERKMALLOGKP : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private Guid _FO_MERKMALLOGKP_ID;
        private System.Nullable<Guid> _FO_CONFIGURATORKP_ID;
        private System.Nullable<Guid> _FO_MERKMALDEF_ID;
        private System.Nullable<Guid> _STAMM_BAUKASTEN_ID;
        private string _TKZ;
        private System.Nullable<int> _POSI;
        private System.Nullable<int> _MEHRTREF;
        private string _COMMENT_;
        private string _GUEVON;
        private string _GUEBIS;
        private System.Nullable<int> _STATUS;
        private System.Nullable<DateTime> _REC_DATE;
        private System.Nullable<DateTime> _CHG_DATE;
        private System.Nullable<Guid> _REC_USER;
        private System.Nullable<Guid> _CHG_USER;
        
        private IList<FO_AUSWAHLLOGAT> _FO_AUSWAHLLOGAT;
        private IList<FO_MERKMALLOGAT> _FO_MERKMALLOGAT;
        private IList<FO_MERKMALLOGBM> _FO_MERKMALLOGBM;
        private IList<FO_MERKMALLOGBT> _FO_MERKMALLOGBT;
        
        private ConstructionKitItem _STAMM_BAUKASTEN;
        private FO_CONFIGURATORKP _FO_CONFIGURATORKP;
        private LBUser _Creator;
        private LBUser _Modifier;
	
        public FO_MERKMALLOGKP()
        {
            this._FO_AUSWAHLLOGAT = new List<FO_AUSWAHLLOGAT>();
            this._FO_MERKMALLOGAT = new List<FO_MERKMALLOGAT>();
            this._FO_MERKMALLOGBM = new List<FO_MERKMALLOGBM>();
            this._FO_MERKMALLOGBT = new List<FO_MERKMALLOGBT>();
        }
        
        [Attributes.SqlColumn("FO_MERKMALLOGKP_ID")]
        [System.ComponentModel.DataAnnotations.Key()]
        [System.ComponentModel.DataAnnotations.Required()]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(501)]
        public virtual Guid FO_MERKMALLOGKP_ID
        {
            get
            {
                return this._FO_MERKMALLOGKP_ID;
            }
            set
            {
                if (this._FO_MERKMALLOGKP_ID != value)
                {
                    this.SendPropertyChanging("FO_MERKMALLOGKP_ID");
                    this._FO_MERKMALLOGKP_ID = value;
                    this.SendPropertyChanged("FO_MERKMALLOGKP_ID");
                }
            }
        }
        
        [Attributes.SqlColumn("FO_CONFIGURATORKP_ID")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(502)]
        public virtual System.Nullable<Guid> FO_CONFIGURATORKP_ID
        {
            get
            {
                return this._FO_CONFIGURATORKP_ID;
            }
            set
            {
                if (this._FO_CONFIGURATORKP_ID != value)
                {
                    this.SendPropertyChanging("FO_CONFIGURATORKP_ID");
                    this._FO_CONFIGURATORKP_ID = value;
                    this.SendPropertyChanged("FO_CONFIGURATORKP_ID");
                }
            }
        }
        
        [Attributes.SqlColumn("FO_MERKMALDEF_ID")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(503)]
        public virtual System.Nullable<Guid> FO_MERKMALDEF_ID
        {
            get
            {
                return this._FO_MERKMALDEF_ID;
            }
            set
            {
                if (this._FO_MERKMALDEF_ID != value)
                {
                    this.SendPropertyChanging("FO_MERKMALDEF_ID");
                    this._FO_MERKMALDEF_ID = value;
                    this.SendPropertyChanged("FO_MERKMALDEF_ID");
                }
            }
        }
        
        [Attributes.SqlColumn("STAMM_BAUKASTEN_ID")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(504)]
        public virtual System.Nullable<Guid> STAMM_BAUKASTEN_ID
        {
            get
            {
                return this._STAMM_BAUKASTEN_ID;
            }
            set
            {
                if (this._STAMM_BAUKASTEN_ID != value)
                {
                    this.SendPropertyChanging("STAMM_BAUKASTEN_ID");
                    this._STAMM_BAUKASTEN_ID = value;
                    this.SendPropertyChanged("STAMM_BAUKASTEN_ID");
                }
            }
        }
        
        [Attributes.SqlColumn("TKZ")]
        [System.ComponentModel.DataAnnotations.StringLength(1)]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(505)]
        public virtual string TKZ
        {
            get
            {
                return this._TKZ;
            }
            set
            {
                if (this._TKZ != value)
                {
                    this.SendPropertyChanging("TKZ");
                    this._TKZ = value;
                    this.SendPropertyChanged("TKZ");
                }
            }
        }
        
        [Attributes.SqlColumn("POSI")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(506)]
        public virtual System.Nullable<int> POSI
        {
            get
            {
                return this._POSI;
            }
            set
            {
                if (this._POSI != value)
                {
                    this.SendPropertyChanging("POSI");
                    this._POSI = value;
                    this.SendPropertyChanged("POSI");
                }
            }
        }
        
        [Attributes.SqlColumn("MEHRTREF")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(507)]
        public virtual System.Nullable<int> MEHRTREF
        {
            get
            {
                return this._MEHRTREF;
            }
            set
            {
                if (this._MEHRTREF != value)
                {
                    this.SendPropertyChanging("MEHRTREF");
                    this._MEHRTREF = value;
                    this.SendPropertyChanged("MEHRTREF");
                }
            }
        }
        
        [Attributes.SqlColumn("COMMENT_")]
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(508)]
        public virtual string COMMENT_
        {
            get
            {
                return this._COMMENT_;
            }
            set
            {
                if (this._COMMENT_ != value)
                {
                    this.SendPropertyChanging("COMMENT_");
                    this._COMMENT_ = value;
                    this.SendPropertyChanged("COMMENT_");
                }
            }
        }
        
        [Attributes.SqlColumn("GUEVON")]
        [System.ComponentModel.DataAnnotations.StringLength(5)]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(509)]
        public virtual string GUEVON
        {
            get
            {
                return this._GUEVON;
            }
            set
            {
                if (this._GUEVON != value)
                {
                    this.SendPropertyChanging("GUEVON");
                    this._GUEVON = value;
                    this.SendPropertyChanged("GUEVON");
                }
            }
        }
        
        [Attributes.SqlColumn("GUEBIS")]
        [System.ComponentModel.DataAnnotations.StringLength(5)]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(510)]
        public virtual string GUEBIS
        {
            get
            {
                return this._GUEBIS;
            }
            set
            {
                if (this._GUEBIS != value)
                {
                    this.SendPropertyChanging("GUEBIS");
                    this._GUEBIS = value;
                    this.SendPropertyChanged("GUEBIS");
                }
            }
        }
        
        [Attributes.SqlColumn("STATUS")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(511)]
        public virtual System.Nullable<int> STATUS
        {
            get
            {
                return this._STATUS;
            }
            set
            {
                if (this._STATUS != value)
                {
                    this.SendPropertyChanging("STATUS");
                    this._STATUS = value;
                    this.SendPropertyChanged("STATUS");
                }
            }
        }
        
        [Attributes.SqlColumn("REC_DATE")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(512)]
        public virtual System.Nullable<DateTime> REC_DATE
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
        
        [Attributes.SqlColumn("CHG_DATE")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(513)]
        public virtual System.Nullable<DateTime> CHG_DATE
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
        
        [Attributes.SqlColumn("REC_USER")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(514)]
        public virtual System.Nullable<Guid> REC_USER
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
        
        [Attributes.SqlColumn("CHG_USER")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(515)]
        public virtual System.Nullable<Guid> CHG_USER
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
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5016)]
        public virtual IList<FO_AUSWAHLLOGAT> FO_AUSWAHLLOGAT
        {
            get
            {
                return this._FO_AUSWAHLLOGAT;
            }
            set
            {
                this._FO_AUSWAHLLOGAT = value;
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5017)]
        public virtual IList<FO_MERKMALLOGAT> FO_MERKMALLOGAT
        {
            get
            {
                return this._FO_MERKMALLOGAT;
            }
            set
            {
                this._FO_MERKMALLOGAT = value;
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5018)]
        public virtual IList<FO_MERKMALLOGBM> FO_MERKMALLOGBM
        {
            get
            {
                return this._FO_MERKMALLOGBM;
            }
            set
            {
                this._FO_MERKMALLOGBM = value;
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5019)]
        public virtual IList<FO_MERKMALLOGBT> FO_MERKMALLOGBT
        {
            get
            {
                return this._FO_MERKMALLOGBT;
            }
            set
            {
                this._FO_MERKMALLOGBT = value;
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5020)]
        public virtual ConstructionKitItem STAMM_BAUKASTEN
        {
            get
            {
                return this._STAMM_BAUKASTEN;
            }
            set
            {
                if (this._STAMM_BAUKASTEN != value)
                {
                    this.SendPropertyChanging("STAMM_BAUKASTEN");
                    this._STAMM_BAUKASTEN = value;
                    this.SendPropertyChanged("STAMM_BAUKASTEN");
                }
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5021)]
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP
        {
            get
            {
                return this._FO_CONFIGURATORKP;
            }
            set
            {
                if (this._FO_CONFIGURATORKP != value)
                {
                    this.SendPropertyChanging("FO_CONFIGURATORKP");
                    this._FO_CONFIGURATORKP = value;
                    this.SendPropertyChanged("FO_CONFIGURATORKP");
                }
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5022)]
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
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5023)]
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
        
        #region INotifyPropertyChanging Members
        public event PropertyChangingEventHandler PropertyChanging;
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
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
        #endregion
        
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
