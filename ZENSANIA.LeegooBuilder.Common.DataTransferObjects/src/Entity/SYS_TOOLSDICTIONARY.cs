using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ClassTables;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

[Serializable]
[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
[SqlTable("SYS_TOOLSDICTIONARY")]
[DataContract(IsReference = true)]
[ProtoContract]
public class SYS_TOOLSDICTIONARY: INotifyPropertyChanging, INotifyPropertyChanged
{
    private Guid _SYS_TOOLSDICTIONARY_ID;
    private Nullable<Guid> _SYS_TOOLS_ID;
    private string _SPRACHE;
    private string _OBJTEXT;
    private Nullable<DateTime> _REC_DATE;
    private Nullable<DateTime> _CHG_DATE;
    private Nullable<Guid> _REC_USER;
    private Nullable<Guid> _CHG_USER;

    public SYS_TOOLSDICTIONARY()
    {}

    [SqlColumn("SYS_TOOLSDICTIONARY_ID")]
    [ProtoMember(501)]
    [Key, Required]
    [DataMember]
    public virtual Guid SYS_TOOLSDICTIONARY_ID {
        get { return _SYS_TOOLSDICTIONARY_ID; }
        set
        {
            if (_SYS_TOOLSDICTIONARY_ID != value)
            {
                SendPropertyChanging("SYS_TOOLSDICTIONARY_ID");
                _SYS_TOOLSDICTIONARY_ID = value;
                SendPropertyChanged("SYS_TOOLSDICTIONARY_ID");
            }
        }
    }

    [SqlColumn("SYS_TOOLS_ID")]
    [ProtoMember(502)]
    [DataMember]
    public virtual Nullable<Guid> SYS_TOOLS_ID {
        get { return _SYS_TOOLS_ID; }
        set
        {
            if (_SYS_TOOLS_ID != value)
            {
                SendPropertyChanging("SYS_TOOLS_ID");
                _SYS_TOOLS_ID = value;
                SendPropertyChanged("SYS_TOOLS_ID");
            }
        }
    }

    [SqlColumn("SPRACHE")]
    [ProtoMember(503)]
    [StringLength(15)]
    [DataMember]
    public virtual string SPRACHE {
        get { return _SPRACHE; }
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
    [ProtoMember(504)]
    [StringLength(255)]
    [DataMember]
    public virtual string OBJTEXT {
        get { return _OBJTEXT; }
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
    [ProtoMember(505)]
    [DataMember]
    public virtual Nullable<DateTime> REC_DATE {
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

    [SqlColumn("CHG_DATE")]
    [ProtoMember(506)]
    [DataMember]
    public virtual Nullable<DateTime> CHG_DATE {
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

    [SqlColumn("REC_USER")]
    [ProtoMember(507)]
    [DataMember]
    public virtual Nullable<Guid> REC_USER {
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

    [SqlColumn("CHG_USER")]
    [ProtoMember(508)]
    [DataMember]
    public virtual Nullable<Guid> CHG_USER {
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

    #region Associations

    private SYS_TOOLS _SYS_TOOLS;

    [ProtoMember(5009)]
    [DataMember]
    public virtual SYS_TOOLS SYS_TOOLS
    {
        get { return _SYS_TOOLS; }
        set
        {
            if (_SYS_TOOLS != value)
            {
                SendPropertyChanging("SYS_TOOLS");
                _SYS_TOOLS = value;
                SendPropertyChanged("SYS_TOOLS");
            }
        }
    }

    private LBUser _Modifier;

    [ProtoMember(5010)]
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

    private LBUser _Creator;

    [ProtoMember(5011)]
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
    #endregion

    #region INotifyPropertyChanging, INotifyPropertyChanged implementation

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
}
