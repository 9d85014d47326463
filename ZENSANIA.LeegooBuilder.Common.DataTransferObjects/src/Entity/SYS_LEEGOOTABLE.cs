namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf;
    
[Serializable]
[GeneratedCode("Devart Entity Developer", "")]
[SqlTable("SYS_LEEGOOTABLE")]
[DataContract(IsReference=true)]
[ProtoContract]
public class SYS_LEEGOOTABLE : INotifyPropertyChanging, INotifyPropertyChanged
{
    #region Private fields

    private System.Guid _SYS_LEEGOOTABLE_ID;
    private string _TABLE_NAME;
    private System.Nullable<int> _CODE_FLAG;
    private string _COMMENT;
    private string _CLASS_NAME;
    private string _CONTAINER_NAME;
    private string _ASSEMBLY_NAME;
    private System.Nullable<int> _IS_TREESTRUCTURE;
    private System.Nullable<System.Guid> _REC_USER;
    private System.Nullable<System.DateTime> _REC_DATE;
    private System.Nullable<System.Guid> _CHG_USER;
    private System.Nullable<System.DateTime> _CHG_DATE;
    private IList<SYS_LEEGOOFIELD> _SYS_LEEGOOFIELD;
    private LBUser _Creator;
    private LBUser _Modifier;

    #endregion

    #region Constructors

    public SYS_LEEGOOTABLE()
    {
        _IS_TREESTRUCTURE = 0;
        _SYS_LEEGOOFIELD = new List<SYS_LEEGOOFIELD>();
    }

    #endregion

    #region Columns mapping

    [SqlColumn("SYS_LEEGOOTABLE_ID")]
    [ProtoMember(501)]
    [Key]
    [Required]
    [DataMember]
    public virtual System.Guid SYS_LEEGOOTABLE_ID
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
    [ProtoMember(502)]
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

    [SqlColumn("CODE_FLAG")]
    [ProtoMember(503)]
    [DataMember]
    public virtual System.Nullable<int> CODE_FLAG
    {
        get { return _CODE_FLAG; }
        set
        {
            if (_CODE_FLAG != value)
            {
                SendPropertyChanging("CODE_FLAG");
                _CODE_FLAG = value;
                SendPropertyChanged("CODE_FLAG");
            }
        }
    }

    [SqlColumn("COMMENT")]
    [ProtoMember(504)]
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

    [SqlColumn("CLASS_NAME")]
    [ProtoMember(505)]
    [StringLength(50)]
    [DataMember]
    public virtual string CLASS_NAME
    {
        get { return _CLASS_NAME; }
        set
        {
            if (_CLASS_NAME != value)
            {
                SendPropertyChanging("CLASS_NAME");
                _CLASS_NAME = value;
                SendPropertyChanged("CLASS_NAME");
            }
        }
    }

    [SqlColumn("CONTAINER_NAME")]
    [ProtoMember(506)]
    [StringLength(50)]
    [DataMember]
    public virtual string CONTAINER_NAME
    {
        get { return _CONTAINER_NAME; }
        set
        {
            if (_CONTAINER_NAME != value)
            {
                SendPropertyChanging("CONTAINER_NAME");
                _CONTAINER_NAME = value;
                SendPropertyChanged("CONTAINER_NAME");
            }
        }
    }

    [SqlColumn("ASSEMBLY_NAME")]
    [ProtoMember(507)]
    [StringLength(50)]
    [DataMember]
    public virtual string ASSEMBLY_NAME
    {
        get { return _ASSEMBLY_NAME; }
        set
        {
            if (_ASSEMBLY_NAME != value)
            {
                SendPropertyChanging("ASSEMBLY_NAME");
                _ASSEMBLY_NAME = value;
                SendPropertyChanged("ASSEMBLY_NAME");
            }
        }
    }

    [SqlColumn("IS_TREESTRUCTURE")]
    [ProtoMember(508)]
    [DataMember]
    public virtual System.Nullable<int> IS_TREESTRUCTURE
    {
        get { return _IS_TREESTRUCTURE; }
        set
        {
            if (_IS_TREESTRUCTURE != value)
            {
                SendPropertyChanging("IS_TREESTRUCTURE");
                _IS_TREESTRUCTURE = value;
                SendPropertyChanged("IS_TREESTRUCTURE");
            }
        }
    }

    [SqlColumn("REC_USER")]
    [ProtoMember(509)]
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
    [ProtoMember(510)]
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
    [ProtoMember(511)]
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
    [ProtoMember(512)]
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

    [ProtoMember(5013)]
    [DataMember]
    public virtual IList<SYS_LEEGOOFIELD> SYS_LEEGOOFIELD
    {
        get { return _SYS_LEEGOOFIELD; }
        set { _SYS_LEEGOOFIELD = value; }
    }

    [ProtoMember(5014)]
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

    [ProtoMember(5015)]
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
