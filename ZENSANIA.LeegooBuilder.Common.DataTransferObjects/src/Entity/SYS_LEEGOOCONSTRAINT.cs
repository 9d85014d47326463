using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable]
    [DataContract(IsReference = true)]
    [System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("SYS_LEEGOOCONSTRAINT")]
    [ProtoContract]
    public class SYS_LEEGOOCONSTRAINT
        : INotifyPropertyChanging, INotifyPropertyChanged
    {
        public SYS_LEEGOOCONSTRAINT()
        {
        }


        private Guid _SYS_LEEGOOCONSTRAINT_ID;

        [Key, Required]
        [SqlColumn("SYS_LEEGOOCONSTRAINT_ID")]
        [DataMember]
        [ProtoMember(501)]
        public virtual Guid SYS_LEEGOOCONSTRAINT_ID
        {
            get => _SYS_LEEGOOCONSTRAINT_ID;
            set
            {
                if (_SYS_LEEGOOCONSTRAINT_ID != value)
                {
                    SendPropertyChanging("SYS_LEEGOOCONSTRAINT_ID");
                    _SYS_LEEGOOCONSTRAINT_ID = value;
                    SendPropertyChanged("SYS_LEEGOOCONSTRAINT_ID");
                }
            }
        }


        private Guid? _FOREIGN_TABLE_ID;

        [SqlColumn("FOREIGN_TABLE_ID")]
        [DataMember]
        [ProtoMember(502)]
        public virtual Guid? FOREIGN_TABLE_ID
        {
            get => _FOREIGN_TABLE_ID;
            set
            {
                if (_FOREIGN_TABLE_ID != value)
                {
                    SendPropertyChanging("FOREIGN_TABLE_ID");
                    _FOREIGN_TABLE_ID = value;
                    SendPropertyChanged("FOREIGN_TABLE_ID");
                }
            }
        }


        private string _FOREIGN_TABLENAME;

        [SqlColumn("FOREIGN_TABLENAME")]
        [DataMember]
        [StringLength(50)]
        [ProtoMember(503)]
        public virtual string FOREIGN_TABLENAME
        {
            get => _FOREIGN_TABLENAME;
            set
            {
                if (_FOREIGN_TABLENAME != value)
                {
                    SendPropertyChanging("FOREIGN_TABLENAME");
                    _FOREIGN_TABLENAME = value;
                    SendPropertyChanged("FOREIGN_TABLENAME");
                }
            }
        }


        private Guid? _FOREIGN_FIELD_ID;

        [SqlColumn("FOREIGN_FIELD_ID")]
        [DataMember]
        [ProtoMember(504)]
        public virtual Guid? FOREIGN_FIELD_ID
        {
            get => _FOREIGN_FIELD_ID;
            set
            {
                if (_FOREIGN_FIELD_ID != value)
                {
                    SendPropertyChanging("FOREIGN_FIELD_ID");
                    _FOREIGN_FIELD_ID = value;
                    SendPropertyChanged("FOREIGN_FIELD_ID");
                }
            }
        }


        private string _FOREIGN_FIELDNAME;

        [SqlColumn("FOREIGN_FIELDNAME")]
        [DataMember]
        [StringLength(50)]
        [ProtoMember(505)]
        public virtual string FOREIGN_FIELDNAME
        {
            get => _FOREIGN_FIELDNAME;
            set
            {
                if (_FOREIGN_FIELDNAME != value)
                {
                    SendPropertyChanging("FOREIGN_FIELDNAME");
                    _FOREIGN_FIELDNAME = value;
                    SendPropertyChanged("FOREIGN_FIELDNAME");
                }
            }
        }


        private Guid? _PRIMARY_TABLE_ID;

        [SqlColumn("PRIMARY_TABLE_ID")]
        [DataMember]
        [ProtoMember(506)]
        public virtual Guid? PRIMARY_TABLE_ID
        {
            get => _PRIMARY_TABLE_ID;
            set
            {
                if (_PRIMARY_TABLE_ID != value)
                {
                    SendPropertyChanging("PRIMARY_TABLE_ID");
                    _PRIMARY_TABLE_ID = value;
                    SendPropertyChanged("PRIMARY_TABLE_ID");
                }
            }
        }


        private string _PRIMARY_TABLENAME;

        [SqlColumn("PRIMARY_TABLENAME")]
        [DataMember]
        [StringLength(50)]
        [ProtoMember(507)]
        public virtual string PRIMARY_TABLENAME
        {
            get => _PRIMARY_TABLENAME;
            set
            {
                if (_PRIMARY_TABLENAME != value)
                {
                    SendPropertyChanging("PRIMARY_TABLENAME");
                    _PRIMARY_TABLENAME = value;
                    SendPropertyChanged("PRIMARY_TABLENAME");
                }
            }
        }


        private Guid? _PRIMARY_FIELD_ID;

        [SqlColumn("PRIMARY_FIELD_ID")]
        [DataMember]
        [ProtoMember(508)]
        public virtual Guid? PRIMARY_FIELD_ID
        {
            get => _PRIMARY_FIELD_ID;
            set
            {
                if (_PRIMARY_FIELD_ID != value)
                {
                    SendPropertyChanging("PRIMARY_FIELD_ID");
                    _PRIMARY_FIELD_ID = value;
                    SendPropertyChanged("PRIMARY_FIELD_ID");
                }
            }
        }


        private string _PRIMARY_FIELDNAME;

        [SqlColumn("PRIMARY_FIELDNAME")]
        [DataMember]
        [StringLength(50)]
        [ProtoMember(509)]
        public virtual string PRIMARY_FIELDNAME
        {
            get => _PRIMARY_FIELDNAME;
            set
            {
                if (_PRIMARY_FIELDNAME != value)
                {
                    SendPropertyChanging("PRIMARY_FIELDNAME");
                    _PRIMARY_FIELDNAME = value;
                    SendPropertyChanged("PRIMARY_FIELDNAME");
                }
            }
        }


        private string _FOREIGN_CONSTRAINTNAME;

        [SqlColumn("FOREIGN_CONSTRAINTNAME")]
        [DataMember]
        [StringLength(150)]
        [ProtoMember(510)]
        public virtual string FOREIGN_CONSTRAINTNAME
        {
            get => _FOREIGN_CONSTRAINTNAME;
            set
            {
                if (_FOREIGN_CONSTRAINTNAME != value)
                {
                    SendPropertyChanging("FOREIGN_CONSTRAINTNAME");
                    _FOREIGN_CONSTRAINTNAME = value;
                    SendPropertyChanged("FOREIGN_CONSTRAINTNAME");
                }
            }
        }


        private string _CHILD_CLASS_PROPERTY;

        [SqlColumn("CHILD_CLASS_PROPERTY")]
        [DataMember]
        [StringLength(150)]
        [ProtoMember(511)]
        public virtual string CHILD_CLASS_PROPERTY
        {
            get => _CHILD_CLASS_PROPERTY;
            set
            {
                if (_CHILD_CLASS_PROPERTY != value)
                {
                    SendPropertyChanging("CHILD_CLASS_PROPERTY");
                    _CHILD_CLASS_PROPERTY = value;
                    SendPropertyChanged("CHILD_CLASS_PROPERTY");
                }
            }
        }


        private string _PARENT_CLASS_PROPERTY;

        [SqlColumn("PARENT_CLASS_PROPERTY")]
        [DataMember]
        [StringLength(150)]
        [ProtoMember(512)]
        public virtual string PARENT_CLASS_PROPERTY
        {
            get => _PARENT_CLASS_PROPERTY;
            set
            {
                if (_PARENT_CLASS_PROPERTY != value)
                {
                    SendPropertyChanging("PARENT_CLASS_PROPERTY");
                    _PARENT_CLASS_PROPERTY = value;
                    SendPropertyChanged("PARENT_CLASS_PROPERTY");
                }
            }
        }


        private string _CHILD_CLASS_ATTRIBUTES;

        [SqlColumn("CHILD_CLASS_ATTRIBUTES")]
        [DataMember]
        [ProtoMember(513)]
        public virtual string CHILD_CLASS_ATTRIBUTES
        {
            get => _CHILD_CLASS_ATTRIBUTES;
            set
            {
                if (_CHILD_CLASS_ATTRIBUTES != value)
                {
                    SendPropertyChanging("CHILD_CLASS_ATTRIBUTES");
                    _CHILD_CLASS_ATTRIBUTES = value;
                    SendPropertyChanged("CHILD_CLASS_ATTRIBUTES");
                }
            }
        }


        private string _PARENT_CLASS_ATTRIBUTES;

        [SqlColumn("PARENT_CLASS_ATTRIBUTES")]
        [DataMember]
        [ProtoMember(514)]
        public virtual string PARENT_CLASS_ATTRIBUTES
        {
            get => _PARENT_CLASS_ATTRIBUTES;
            set
            {
                if (_PARENT_CLASS_ATTRIBUTES != value)
                {
                    SendPropertyChanging("PARENT_CLASS_ATTRIBUTES");
                    _PARENT_CLASS_ATTRIBUTES = value;
                    SendPropertyChanged("PARENT_CLASS_ATTRIBUTES");
                }
            }
        }


        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private static readonly PropertyChangingEventArgs emptyChangingEventArgs =
            new PropertyChangingEventArgs(String.Empty);
    }
}
