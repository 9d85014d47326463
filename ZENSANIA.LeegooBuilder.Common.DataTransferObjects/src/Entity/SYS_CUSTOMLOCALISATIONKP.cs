using System;
using System.Collections.Generic;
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
    [SqlTable("SYS_CUSTOMLOCALISATIONKP")]
    public partial class SYS_CUSTOMLOCALISATIONKP: INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Attributes
    
        private System.Guid _SYS_CUSTOMLOCALISATIONKP_ID;

        private string _TERM_ID;

        private string _OBJ_TYP;

        private string _PROPERTY;

        private Nullable<int> _TRANSLATE_NOT;

        private Nullable<System.DateTime> _REC_DATE;

        private Nullable<System.DateTime> _CHG_DATE;

        private Nullable<System.Guid> _REC_USER;

        private Nullable<System.Guid> _CHG_USER;

        private Nullable<int> _FUNCTION_NO;

        private IList<SYS_CUSTOMLOCALISATION> _SYS_CUSTOMLOCALISATION;

        private LBUser _Creator;

        private LBUser _Modifier;

        #endregion

        public SYS_CUSTOMLOCALISATIONKP()
        {
            _SYS_CUSTOMLOCALISATION = new List<SYS_CUSTOMLOCALISATION>();
		}
        #region Properties
        
        [Key(), Required()]
        [DataMember()]
        [SqlColumn("SYS_CUSTOMLOCALISATIONKP_ID")]
        [ProtoMember(501)]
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
        [StringLength(100)]
        [SqlColumn("TERM_ID")]
        [ProtoMember(502)]
        public virtual string TERM_ID
        {
            get
            {
                return _TERM_ID;
            }
			set
            {
                if (_TERM_ID != value)
                {
                    SendPropertyChanging("TERM_ID");
                    _TERM_ID = value;
                    SendPropertyChanged("TERM_ID");
                }
            }
        }

        [DataMember()]
        [StringLength(20)]
        [SqlColumn("OBJ_TYP")]
        [ProtoMember(503)]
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

        [DataMember()]
        [StringLength(10)]
        [SqlColumn("PROPERTY")]
        [ProtoMember(504)]
        public virtual string PROPERTY
        {
            get
            {
                return _PROPERTY;
            }
			set
            {
                if (_PROPERTY != value)
                {
                    SendPropertyChanging("PROPERTY");
                    _PROPERTY = value;
                    SendPropertyChanged("PROPERTY");
                }
            }
        }

        [DataMember()]
        [SqlColumn("TRANSLATE_NOT")]
        [ProtoMember(505)]
        public virtual Nullable<int> TRANSLATE_NOT
        {
            get
            {
                return _TRANSLATE_NOT;
            }
			set
            {
                if (_TRANSLATE_NOT != value)
                {
                    SendPropertyChanging("TRANSLATE_NOT");
                    _TRANSLATE_NOT = value;
                    SendPropertyChanged("TRANSLATE_NOT");
                }
            }
        }

        [DataMember()]
        [SqlColumn("REC_DATE")]
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        [ProtoMember(509)]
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
        [SqlColumn("FUNCTION_NO")]
        [ProtoMember(510)]
        public virtual Nullable<int> FUNCTION_NO
        {
            get
            {
                return _FUNCTION_NO;
            }
			set
            {
                if (_FUNCTION_NO != value)
                {
                    SendPropertyChanging("FUNCTION_NO");
                    _FUNCTION_NO = value;
                    SendPropertyChanged("FUNCTION_NO");
                }
            }
        }
        #endregion
        #region Associations
        
        [DataMember()]
        [ProtoMember(5011)]
        public virtual IList<SYS_CUSTOMLOCALISATION> SYS_CUSTOMLOCALISATION
        {
            get
            {
                return _SYS_CUSTOMLOCALISATION;
            }
			set
            {
                _SYS_CUSTOMLOCALISATION = value;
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
