using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.CodeDom.Compiler;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.Runtime.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable()]
    [DataContract(IsReference=true)]
    [ProtoContract()]
    [SqlTable("SYS_CUSTOMLOCALISATION")]
    public partial class SYS_CUSTOMLOCALISATION: INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Attributes
    
        private System.Guid _SYS_CUSTOMLOCALISATION_ID;

        private System.Guid _SYS_CUSTOMLOCALISATIONKP_ID;

        private string _SPRACHE;

        private string _TERM;

        private Nullable<System.DateTime> _REC_DATE;

        private Nullable<System.DateTime> _CHG_DATE;

        private Nullable<System.Guid> _REC_USER;

        private Nullable<System.Guid> _CHG_USER;

        private Nullable<int> _STATUS;

        private string _TOOLTIP;

        private SYS_CUSTOMLOCALISATIONKP _SYS_CUSTOMLOCALISATIONKP;

        private LBUser _Creator;

        private LBUser _Modifier;

        #endregion

        public SYS_CUSTOMLOCALISATION()
        {
		}
        #region Properties
        
        [Key(), Required()]
        [DataMember()]
        [SqlColumn("SYS_CUSTOMLOCALISATION_ID")]
        [ProtoMember(501)]
        public virtual System.Guid SYS_CUSTOMLOCALISATION_ID
        {
            get
            {
                return _SYS_CUSTOMLOCALISATION_ID;
            }
			set
            {
                if (_SYS_CUSTOMLOCALISATION_ID != value)
                {
                    SendPropertyChanging("SYS_CUSTOMLOCALISATION_ID");
                    _SYS_CUSTOMLOCALISATION_ID = value;
                    SendPropertyChanged("SYS_CUSTOMLOCALISATION_ID");
                }
            }
        }

        [Required()]
        [DataMember()]
        [SqlColumn("SYS_CUSTOMLOCALISATIONKP_ID")]
        [ProtoMember(502)]
        public virtual System.Guid SYS_CUSTOMLOCALISATIONKP_ID
        {
            get
            {
                return _SYS_CUSTOMLOCALISATIONKP_ID;
            }
			set
            {
                if (_SYS_CUSTOMLOCALISATIONKP_ID != value)
                {
                    SendPropertyChanging("SYS_CUSTOMLOCALISATIONKP_ID");
                    _SYS_CUSTOMLOCALISATIONKP_ID = value;
                    SendPropertyChanged("SYS_CUSTOMLOCALISATIONKP_ID");
                }
            }
        }

        [DataMember()]
        [StringLength(15)]
        [SqlColumn("SPRACHE")]
        [ProtoMember(503)]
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

        [DataMember()]
        [StringLength(2000)]
        [SqlColumn("TERM")]
        [ProtoMember(504)]
        public virtual string TERM
        {
            get
            {
                return _TERM;
            }
			set
            {
                if (_TERM != value)
                {
                    SendPropertyChanging("TERM");
                    _TERM = value;
                    SendPropertyChanged("TERM");
                }
            }
        }

        [DataMember()]
        [SqlColumn("REC_DATE")]
        [ProtoMember(505)]
        public virtual Nullable<System.DateTime> REC_DATE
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

        [DataMember()]
        [SqlColumn("CHG_DATE")]
        [ProtoMember(506)]
        public virtual Nullable<System.DateTime> CHG_DATE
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

        [DataMember()]
        [SqlColumn("REC_USER")]
        [ProtoMember(507)]
        public virtual Nullable<System.Guid> REC_USER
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

        [DataMember()]
        [SqlColumn("CHG_USER")]
        [ProtoMember(508)]
        public virtual Nullable<System.Guid> CHG_USER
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

        [DataMember()]
        [SqlColumn("STATUS")]
        [ProtoMember(509)]
        public virtual Nullable<int> STATUS
        {
            get
            {
                return _STATUS;
            }
			set
            {
                if (_STATUS != value)
                {
                    SendPropertyChanging("STATUS");
                    _STATUS = value;
                    SendPropertyChanged("STATUS");
                }
            }
        }

        [DataMember()]
        [SqlColumn("TOOLTIP")]
        [ProtoMember(510)]
        public virtual string TOOLTIP
        {
            get
            {
                return _TOOLTIP;
            }
			set
            {
                if (_TOOLTIP != value)
                {
                    SendPropertyChanging("TOOLTIP");
                    _TOOLTIP = value;
                    SendPropertyChanged("TOOLTIP");
                }
            }
        }
        #endregion
        #region Associations
        
        [DataMember()]
        [ProtoMember(5011)]
        public virtual SYS_CUSTOMLOCALISATIONKP SYS_CUSTOMLOCALISATIONKP
        {
            get
            {
                return _SYS_CUSTOMLOCALISATIONKP;
            }
			set
            {
                if (_SYS_CUSTOMLOCALISATIONKP != value)
                {
                    SendPropertyChanging("SYS_CUSTOMLOCALISATIONKP");
                    _SYS_CUSTOMLOCALISATIONKP = value;
                    SendPropertyChanged("SYS_CUSTOMLOCALISATIONKP");
                }
            }
        }

        [DataMember()]
        [ProtoMember(5012)]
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

        [DataMember()]
        [ProtoMember(5013)]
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

        #region INotifyPropertyChanging and INotifyPropertyChanged
        
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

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
        #endregion
    }
}
