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
    [SqlTable("SYS_CUSTOMQUERIES")]
    public partial class SYS_CUSTOMQUERIES: INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Attributes
    
        private System.Guid _SYS_CUSTOMQUERIES_ID;

        private Nullable<int> _TYPE;

        private string _NAME;

        private string _DESCRIPTION;

        private string _STATEMENT;

        private string _ELSEVALUE;

        private Nullable<System.DateTime> _REC_DATE;

        private Nullable<System.DateTime> _CHG_DATE;

        private Nullable<System.Guid> _REC_USER;

        private Nullable<System.Guid> _CHG_USER;

        private LBUser _Creator;

        private LBUser _Modifier;

        #endregion

        public SYS_CUSTOMQUERIES()
        {
		}
        #region Properties
        
        [Key(), Required()]
        [DataMember()]
        [SqlColumn("SYS_CUSTOMQUERIES_ID")]
        [ProtoMember(501)]
        public virtual System.Guid SYS_CUSTOMQUERIES_ID
        {
            get
            {
                return _SYS_CUSTOMQUERIES_ID;
            }
			set
            {
                if (_SYS_CUSTOMQUERIES_ID != value)
                {
                    SendPropertyChanging("SYS_CUSTOMQUERIES_ID");
                    _SYS_CUSTOMQUERIES_ID = value;
                    SendPropertyChanged("SYS_CUSTOMQUERIES_ID");
                }
            }
        }

        [DataMember()]
        [SqlColumn("TYPE")]
        [ProtoMember(502)]
        public virtual Nullable<int> TYPE
        {
            get
            {
                return _TYPE;
            }
			set
            {
                if (_TYPE != value)
                {
                    SendPropertyChanging("TYPE");
                    _TYPE = value;
                    SendPropertyChanged("TYPE");
                }
            }
        }

        [DataMember()]
        [StringLength(25)]
        [SqlColumn("NAME")]
        [ProtoMember(503)]
        public virtual string NAME
        {
            get
            {
                return _NAME;
            }
			set
            {
                if (_NAME != value)
                {
                    SendPropertyChanging("NAME");
                    _NAME = value;
                    SendPropertyChanged("NAME");
                }
            }
        }

        [DataMember()]
        [StringLength(70)]
        [SqlColumn("DESCRIPTION")]
        [ProtoMember(504)]
        public virtual string DESCRIPTION
        {
            get
            {
                return _DESCRIPTION;
            }
			set
            {
                if (_DESCRIPTION != value)
                {
                    SendPropertyChanging("DESCRIPTION");
                    _DESCRIPTION = value;
                    SendPropertyChanged("DESCRIPTION");
                }
            }
        }

        [DataMember()]
        [StringLength(2000)]
        [SqlColumn("STATEMENT")]
        [ProtoMember(505)]
        public virtual string STATEMENT
        {
            get
            {
                return _STATEMENT;
            }
			set
            {
                if (_STATEMENT != value)
                {
                    SendPropertyChanging("STATEMENT");
                    _STATEMENT = value;
                    SendPropertyChanged("STATEMENT");
                }
            }
        }

        [DataMember()]
        [StringLength(40)]
        [SqlColumn("ELSEVALUE")]
        [ProtoMember(506)]
        public virtual string ELSEVALUE
        {
            get
            {
                return _ELSEVALUE;
            }
			set
            {
                if (_ELSEVALUE != value)
                {
                    SendPropertyChanging("ELSEVALUE");
                    _ELSEVALUE = value;
                    SendPropertyChanged("ELSEVALUE");
                }
            }
        }

        [DataMember()]
        [SqlColumn("REC_DATE")]
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        [ProtoMember(509)]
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
        [ProtoMember(510)]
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
        #endregion
        #region Associations
        
        [DataMember()]
        [ProtoMember(5011)]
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
        [ProtoMember(5012)]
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
