namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using Runtime = System.Runtime;
    using ProtoBuf;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf.Meta;
    
    
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [Serializable()]
    [ProtoContract()]
    [Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [SqlTable("FO_MERKMALLOGBT")]
    public class FO_MERKMALLOGBT : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        private Guid _FO_MERKMALLOGBT_ID;
        private System.Nullable<Guid> _FO_MERKMALLOGKP_ID;
        private System.Nullable<int> _CONDNR;
        private System.Nullable<int> _RULENR;
        private string _OPERATOR;
        private string _MWERT;
        private System.Nullable<DateTime> _REC_DATE;
        private System.Nullable<DateTime> _CHG_DATE;
        private System.Nullable<Guid> _REC_USER;
        private System.Nullable<Guid> _CHG_USER;
        
        private FO_MERKMALLOGKP _FO_MERKMALLOGKP;
        private LBUser _Creator;
        private LBUser _Modifier;
	
        public FO_MERKMALLOGBT()
        {
        }
        
        [Attributes.SqlColumn("FO_MERKMALLOGBT_ID")]
        [System.ComponentModel.DataAnnotations.Key()]
        [System.ComponentModel.DataAnnotations.Required()]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(501)]
        public virtual Guid FO_MERKMALLOGBT_ID
        {
            get
            {
                return this._FO_MERKMALLOGBT_ID;
            }
            set
            {
                if (this._FO_MERKMALLOGBT_ID != value)
                {
                    this.SendPropertyChanging("FO_MERKMALLOGBT_ID");
                    this._FO_MERKMALLOGBT_ID = value;
                    this.SendPropertyChanged("FO_MERKMALLOGBT_ID");
                }
            }
        }
        
        [Attributes.SqlColumn("FO_MERKMALLOGKP_ID")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(502)]
        public virtual System.Nullable<Guid> FO_MERKMALLOGKP_ID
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
        
        [Attributes.SqlColumn("CONDNR")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(503)]
        public virtual System.Nullable<int> CONDNR
        {
            get
            {
                return this._CONDNR;
            }
            set
            {
                if (this._CONDNR != value)
                {
                    this.SendPropertyChanging("CONDNR");
                    this._CONDNR = value;
                    this.SendPropertyChanged("CONDNR");
                }
            }
        }
        
        [Attributes.SqlColumn("RULENR")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(504)]
        public virtual System.Nullable<int> RULENR
        {
            get
            {
                return this._RULENR;
            }
            set
            {
                if (this._RULENR != value)
                {
                    this.SendPropertyChanging("RULENR");
                    this._RULENR = value;
                    this.SendPropertyChanged("RULENR");
                }
            }
        }
        
        [Attributes.SqlColumn("OPERATOR")]
        [System.ComponentModel.DataAnnotations.StringLength(5)]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(505)]
        public virtual string OPERATOR
        {
            get
            {
                return this._OPERATOR;
            }
            set
            {
                if (this._OPERATOR != value)
                {
                    this.SendPropertyChanging("OPERATOR");
                    this._OPERATOR = value;
                    this.SendPropertyChanged("OPERATOR");
                }
            }
        }
        
        [Attributes.SqlColumn("MWERT")]
        [System.ComponentModel.DataAnnotations.StringLength(4000)]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(506)]
        public virtual string MWERT
        {
            get
            {
                return this._MWERT;
            }
            set
            {
                if (this._MWERT != value)
                {
                    this.SendPropertyChanging("MWERT");
                    this._MWERT = value;
                    this.SendPropertyChanged("MWERT");
                }
            }
        }
        
        [Attributes.SqlColumn("REC_DATE")]
        [Runtime.Serialization.DataMember()]
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        [ProtoMember(509)]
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
        [ProtoMember(510)]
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
        [ProtoMember(5011)]
        public virtual FO_MERKMALLOGKP FO_MERKMALLOGKP
        {
            get
            {
                return this._FO_MERKMALLOGKP;
            }
            set
            {
                if (this._FO_MERKMALLOGKP != value)
                {
                    this.SendPropertyChanging("FO_MERKMALLOGKP");
                    this._FO_MERKMALLOGKP = value;
                    this.SendPropertyChanged("FO_MERKMALLOGKP");
                }
            }
        }
        
        [Runtime.Serialization.DataMember()]
        [ProtoMember(5012)]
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
        [ProtoMember(5013)]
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
