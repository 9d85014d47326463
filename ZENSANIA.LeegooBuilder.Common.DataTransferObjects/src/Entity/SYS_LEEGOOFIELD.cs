namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf;
    
[Serializable]
[GeneratedCode("Devart Entity Developer", "")]
[SqlTable("SYS_LEEGOOFIELD")]
[DataContract(IsReference=true)]
[ProtoContract]
public class SYS_LEEGOOFIELD : INotifyPropertyChanging, INotifyPropertyChanged
{
    #region Private fields

    private System.Guid _SYS_LEEGOOFIELD_ID;
    private System.Nullable<System.Guid> _SYS_LEEGOOTABLE_ID;
    private string _TABLE_NAME;
    private System.Nullable<int> _FIELD_POS;
    private string _FIELD_NAME;
    private string _FIELD_TYPE;
    private string _FIELD_LENGTH;
    private System.Nullable<int> _FIELD_NULL;
    private string _FIELD_DEFAULT;
    private string _COMMENT;
    private string _KEY_TO;
    private string _CLASSPROPERTY_NAME;
    private System.Nullable<System.Guid> _PRIMARY_TABLE_ID;
    private System.Nullable<System.Guid> _PRIMARY_FIELD_ID;
    private string _FOREIGN_CONSTRAINTNAME;
    private string _CHILD_CLASS_PROPERTY;
    private string _PARENT_CLASS_PROPERTY;
    private System.Nullable<System.Guid> _REC_USER;
    private System.Nullable<System.DateTime> _REC_DATE;
    private System.Nullable<System.Guid> _CHG_USER;
    private System.Nullable<System.DateTime> _CHG_DATE;
    private SYS_LEEGOOTABLE _SYS_LEEGOOTABLE;
    private LBUser _Creator;
    private LBUser _Modifier;

    #endregion

    #region Constructors

    public SYS_LEEGOOFIELD()
    {
    }

    #endregion

    #region Columns mapping

    [SqlColumn("SYS_LEEGOOFIELD_ID")]
    [ProtoMember(501)]
    [Key]
    [Required]
    [DataMember]
    public virtual System.Guid SYS_LEEGOOFIELD_ID
    {
        get { return _SYS_LEEGOOFIELD_ID; }
        set
        {
            if (_SYS_LEEGOOFIELD_ID != value)
            {
                SendPropertyChanging("SYS_LEEGOOFIELD_ID");
                _SYS_LEEGOOFIELD_ID = value;
                SendPropertyChanged("SYS_LEEGOOFIELD_ID");
            }
        }
    }

    [SqlColumn("SYS_LEEGOOTABLE_ID")]
    [ProtoMember(502)]
    [DataMember]
    public virtual System.Nullable<System.Guid> SYS_LEEGOOTABLE_ID
    {
        get { return _SYS_LEEGOOTABLE_ID; }
        set
        {
            if (_SYS_LEEGOOTABLE_ID != value)
            {
                SendPropertyChanging("SYS_LEEGOOTABLE_ID");
                _SYS_LEEGOOTABLE_ID = value;
                SendPropertyChanged("SYS_LEEGOOTABLE_ID");
            }
        }
    }

    [SqlColumn("TABLE_NAME")]
    [ProtoMember(503)]
    [StringLength(50)]
    [DataMember]
    public virtual string TABLE_NAME
    {
        get { return _TABLE_NAME; }
        set
        {
            if (_TABLE_NAME != value)
            {
                SendPropertyChanging("TABLE_NAME");
                _TABLE_NAME = value;
                SendPropertyChanged("TABLE_NAME");
            }
        }
    }

    [SqlColumn("FIELD_POS")]
    [ProtoMember(504)]
    [DataMember]
    public virtual System.Nullable<int> FIELD_POS
    {
        get { return _FIELD_POS; }
        set
        {
            if (_FIELD_POS != value)
            {
                SendPropertyChanging("FIELD_POS");
                _FIELD_POS = value;
                SendPropertyChanged("FIELD_POS");
            }
        }
    }

    [SqlColumn("FIELD_NAME")]
    [ProtoMember(505)]
    [StringLength(50)]
    [DataMember]
    public virtual string FIELD_NAME
    {
        get { return _FIELD_NAME; }
        set
        {
            if (_FIELD_NAME != value)
            {
                SendPropertyChanging("FIELD_NAME");
                _FIELD_NAME = value;
                SendPropertyChanged("FIELD_NAME");
            }
        }
    }

    [SqlColumn("FIELD_TYPE")]
    [ProtoMember(506)]
    [StringLength(50)]
    [DataMember]
    public virtual string FIELD_TYPE
    {
        get { return _FIELD_TYPE; }
        set
        {
            if (_FIELD_TYPE != value)
            {
                SendPropertyChanging("FIELD_TYPE");
                _FIELD_TYPE = value;
                SendPropertyChanged("FIELD_TYPE");
            }
        }
    }

    [SqlColumn("FIELD_LENGTH")]
    [ProtoMember(507)]
    [StringLength(50)]
    [DataMember]
    public virtual string FIELD_LENGTH
    {
        get { return _FIELD_LENGTH; }
        set
        {
            if (_FIELD_LENGTH != value)
            {
                SendPropertyChanging("FIELD_LENGTH");
                _FIELD_LENGTH = value;
                SendPropertyChanged("FIELD_LENGTH");
            }
        }
    }

    [SqlColumn("FIELD_NULL")]
    [ProtoMember(508)]
    [DataMember]
    public virtual System.Nullable<int> FIELD_NULL
    {
        get { return _FIELD_NULL; }
        set
        {
            if (_FIELD_NULL != value)
            {
                SendPropertyChanging("FIELD_NULL");
                _FIELD_NULL = value;
                SendPropertyChanged("FIELD_NULL");
            }
        }
    }

    [SqlColumn("FIELD_DEFAULT")]
    [ProtoMember(509)]
    [StringLength(50)]
    [DataMember]
    public virtual string FIELD_DEFAULT
    {
        get { return _FIELD_DEFAULT; }
        set
        {
            if (_FIELD_DEFAULT != value)
            {
                SendPropertyChanging("FIELD_DEFAULT");
                _FIELD_DEFAULT = value;
                SendPropertyChanged("FIELD_DEFAULT");
            }
        }
    }

    [SqlColumn("COMMENT")]
    [ProtoMember(510)]
    [StringLength(400)]
    [DataMember]
    public virtual string COMMENT
    {
        get { return _COMMENT; }
        set
        {
            if (_COMMENT != value)
            {
                SendPropertyChanging("COMMENT");
                _COMMENT = value;
                SendPropertyChanged("COMMENT");
            }
        }
    }

    [SqlColumn("KEY_TO")]
    [ProtoMember(511)]
    [StringLength(150)]
    [DataMember]
    public virtual string KEY_TO
    {
        get { return _KEY_TO; }
        set
        {
            if (_KEY_TO != value)
            {
                SendPropertyChanging("KEY_TO");
                _KEY_TO = value;
                SendPropertyChanged("KEY_TO");
            }
        }
    }

    [SqlColumn("CLASSPROPERTY_NAME")]
    [ProtoMember(512)]
    [StringLength(50)]
    [DataMember]
    public virtual string CLASSPROPERTY_NAME
    {
        get { return _CLASSPROPERTY_NAME; }
        set
        {
            if (_CLASSPROPERTY_NAME != value)
            {
                SendPropertyChanging("CLASSPROPERTY_NAME");
                _CLASSPROPERTY_NAME = value;
                SendPropertyChanged("CLASSPROPERTY_NAME");
            }
        }
    }

    [SqlColumn("PRIMARY_TABLE_ID")]
    [ProtoMember(513)]
    [DataMember]
    public virtual System.Nullable<System.Guid> PRIMARY_TABLE_ID
    {
        get { return _PRIMARY_TABLE_ID; }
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

    [SqlColumn("PRIMARY_FIELD_ID")]
    [ProtoMember(514)]
    [DataMember]
    public virtual System.Nullable<System.Guid> PRIMARY_FIELD_ID
    {
        get { return _PRIMARY_FIELD_ID; }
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

    [SqlColumn("FOREIGN_CONSTRAINTNAME")]
    [ProtoMember(515)]
    [StringLength(150)]
    [DataMember]
    public virtual string FOREIGN_CONSTRAINTNAME
    {
        get { return _FOREIGN_CONSTRAINTNAME; }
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

    [SqlColumn("CHILD_CLASS_PROPERTY")]
    [ProtoMember(516)]
    [StringLength(150)]
    [DataMember]
    public virtual string CHILD_CLASS_PROPERTY
    {
        get { return _CHILD_CLASS_PROPERTY; }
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

    [SqlColumn("PARENT_CLASS_PROPERTY")]
    [ProtoMember(517)]
    [StringLength(150)]
    [DataMember]
    public virtual string PARENT_CLASS_PROPERTY
    {
        get { return _PARENT_CLASS_PROPERTY; }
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

    [SqlColumn("REC_USER")]
    [ProtoMember(518)]
    [DataMember]
    public virtual System.Nullable<System.Guid> REC_USER
    {
        get { return _REC_USER; }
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

    [SqlColumn("REC_DATE")]
    [ProtoMember(519)]
    [DataMember]
    public virtual System.Nullable<System.DateTime> REC_DATE
    {
        get { return _REC_DATE; }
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

    [SqlColumn("CHG_USER")]
    [ProtoMember(520)]
    [DataMember]
    public virtual System.Nullable<System.Guid> CHG_USER
    {
        get { return _CHG_USER; }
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

    [SqlColumn("CHG_DATE")]
    [ProtoMember(521)]
    [DataMember]
    public virtual System.Nullable<System.DateTime> CHG_DATE
    {
        get { return _CHG_DATE; }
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

    #endregion

    #region Associations

    [ProtoMember(5022)]
    [DataMember]
    public virtual SYS_LEEGOOTABLE SYS_LEEGOOTABLE
    {
        get { return _SYS_LEEGOOTABLE; }
        set
        {
            if (_SYS_LEEGOOTABLE != value)
            {
                SendPropertyChanging("SYS_LEEGOOTABLE");
                _SYS_LEEGOOTABLE = value;
                SendPropertyChanged("SYS_LEEGOOTABLE");
            }
        }
    }

    [ProtoMember(5023)]
    [DataMember]
    public virtual LBUser Creator
    {
        get { return _Creator; }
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

    [ProtoMember(5024)]
    [DataMember]
    public virtual LBUser Modifier
    {
        get { return _Modifier; }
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

    #region INotifyPropertyChanging

    public virtual event PropertyChangingEventHandler PropertyChanging;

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

    private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

    #endregion

    #region INotifyPropertyChanged

    public virtual event PropertyChangedEventHandler PropertyChanged;

    protected virtual void SendPropertyChanged(String propertyName)
    {
        if (PropertyChanged != null)
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

}

}
