using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ClassTables;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

[Serializable]
[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
[SqlTable("SYS_TOOLS")]
[DataContract(IsReference = true)]
[ProtoContract]
public class SYS_TOOLS: INotifyPropertyChanging, INotifyPropertyChanged
{
    private Guid _SYS_TOOLS_ID;
    private Nullable<Guid> _SYS_APPLICATIONS_ID;
    private Nullable<Guid> _SYS_SCRIPTS_ID;
    private Nullable<int> _LFD;
    private Nullable<int> _PROGRAMM;
    private Nullable<DateTime> _REC_DATE;
    private Nullable<DateTime> _CHG_DATE;
    private Nullable<Guid> _REC_USER;
    private Nullable<Guid> _CHG_USER;
    private Nullable<Guid> _PARENT;
    private Nullable<int> _TYPE;
    private Nullable<Guid> _STAMM_IMAGES_ID;
    private Nullable<int> _BASEDATAMODIFICATION;
    private Nullable<int> _CONFIGURATIONDATAMODIFICATION;
    private Nullable<int> _COMMANDTYPE;
    private string _COMMANDPARAMETERS;
    private Nullable<int> _MODAL;
    private Nullable<int> _ISSTATIC;
    private Nullable<int> _ALLOWINCONTEXTMENU;

    public SYS_TOOLS()
    {
        _SYS_TOOLRIGHTS = new List<CustomToolRight>();
        _SYS_TOOLS_PARENT1 = new List<SYS_TOOLS>();
        _SYS_TOOLSDICTIONARY = new List<SYS_TOOLSDICTIONARY>();
        _SYS_TOOLSSCHEMA = new List<SYS_TOOLSSCHEMA>();
    }

    [SqlColumn("SYS_TOOLS_ID")]
    [ProtoMember(501)]
    [Key, Required]
    [DataMember]
    public virtual Guid SYS_TOOLS_ID {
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

    [SqlColumn("SYS_APPLICATIONS_ID")]
    [ProtoMember(502)]
    [DataMember]
    public virtual Nullable<Guid> SYS_APPLICATIONS_ID {
        get { return _SYS_APPLICATIONS_ID; }
        set
        {
            if (_SYS_APPLICATIONS_ID != value)
            {
                SendPropertyChanging("SYS_APPLICATIONS_ID");
                _SYS_APPLICATIONS_ID = value;
                SendPropertyChanged("SYS_APPLICATIONS_ID");
            }
        }
    }

    [SqlColumn("SYS_SCRIPTS_ID")]
    [ProtoMember(503)]
    [DataMember]
    public virtual Nullable<Guid> SYS_SCRIPTS_ID {
        get { return _SYS_SCRIPTS_ID; }
        set
        {
            if (_SYS_SCRIPTS_ID != value)
            {
                SendPropertyChanging("SYS_SCRIPTS_ID");
                _SYS_SCRIPTS_ID = value;
                SendPropertyChanged("SYS_SCRIPTS_ID");
            }
        }
    }

    [SqlColumn("LFD")]
    [ProtoMember(504)]
    [DataMember]
    public virtual Nullable<int> LFD {
        get { return _LFD; }
        set
        {
            if (_LFD != value)
            {
                SendPropertyChanging("LFD");
                _LFD = value;
                SendPropertyChanged("LFD");
            }
        }
    }

    [SqlColumn("PROGRAMM")]
    [ProtoMember(505)]
    [DataMember]
    public virtual Nullable<int> PROGRAMM {
        get { return _PROGRAMM; }
        set
        {
            if (_PROGRAMM != value)
            {
                SendPropertyChanging("PROGRAMM");
                _PROGRAMM = value;
                SendPropertyChanged("PROGRAMM");
            }
        }
    }

    [SqlColumn("REC_DATE")]
    [ProtoMember(506)]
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
    [ProtoMember(507)]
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
    [ProtoMember(508)]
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
    [ProtoMember(509)]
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

    [SqlColumn("PARENT")]
    [ProtoMember(510)]
    [DataMember]
    public virtual Nullable<Guid> PARENT {
        get { return _PARENT; }
        set
        {
            if (_PARENT != value)
            {
                SendPropertyChanging("PARENT");
                _PARENT = value;
                SendPropertyChanged("PARENT");
            }
        }
    }

    [SqlColumn("TYPE")]
    [ProtoMember(511)]
    [DataMember]
    public virtual Nullable<int> TYPE {
        get { return _TYPE; }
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

    [SqlColumn("STAMM_IMAGES_ID")]
    [ProtoMember(512)]
    [DataMember]
    public virtual Nullable<Guid> STAMM_IMAGES_ID {
        get { return _STAMM_IMAGES_ID; }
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

    [SqlColumn("BASEDATAMODIFICATION")]
    [ProtoMember(513)]
    [DataMember]
    public virtual Nullable<int> BASEDATAMODIFICATION {
        get { return _BASEDATAMODIFICATION; }
        set
        {
            if (_BASEDATAMODIFICATION != value)
            {
                SendPropertyChanging("BASEDATAMODIFICATION");
                _BASEDATAMODIFICATION = value;
                SendPropertyChanged("BASEDATAMODIFICATION");
            }
        }
    }

    [SqlColumn("CONFIGURATIONDATAMODIFICATION")]
    [ProtoMember(514)]
    [DataMember]
    public virtual Nullable<int> CONFIGURATIONDATAMODIFICATION {
        get { return _CONFIGURATIONDATAMODIFICATION; }
        set
        {
            if (_CONFIGURATIONDATAMODIFICATION != value)
            {
                SendPropertyChanging("CONFIGURATIONDATAMODIFICATION");
                _CONFIGURATIONDATAMODIFICATION = value;
                SendPropertyChanged("CONFIGURATIONDATAMODIFICATION");
            }
        }
    }

    [SqlColumn("COMMANDTYPE")]
    [ProtoMember(515)]
    [DataMember]
    public virtual Nullable<int> COMMANDTYPE {
        get { return _COMMANDTYPE; }
        set
        {
            if (_COMMANDTYPE != value)
            {
                SendPropertyChanging("COMMANDTYPE");
                _COMMANDTYPE = value;
                SendPropertyChanged("COMMANDTYPE");
            }
        }
    }

    [SqlColumn("COMMANDPARAMETERS")]
    [ProtoMember(516)]
    [DataMember]
    public virtual string COMMANDPARAMETERS {
        get { return _COMMANDPARAMETERS; }
        set
        {
            if (_COMMANDPARAMETERS != value)
            {
                SendPropertyChanging("COMMANDPARAMETERS");
                _COMMANDPARAMETERS = value;
                SendPropertyChanged("COMMANDPARAMETERS");
            }
        }
    }

    [SqlColumn("MODAL")]
    [ProtoMember(517)]
    [DataMember]
    public virtual Nullable<int> MODAL {
        get { return _MODAL; }
        set
        {
            if (_MODAL != value)
            {
                SendPropertyChanging("MODAL");
                _MODAL = value;
                SendPropertyChanged("MODAL");
            }
        }
    }

    [SqlColumn("ISSTATIC")]
    [ProtoMember(518)]
    [DataMember]
    public virtual Nullable<int> ISSTATIC {
        get { return _ISSTATIC; }
        set
        {
            if (_ISSTATIC != value)
            {
                SendPropertyChanging("ISSTATIC");
                _ISSTATIC = value;
                SendPropertyChanged("ISSTATIC");
            }
        }
    }

    [SqlColumn("ALLOWINCONTEXTMENU")]
    [ProtoMember(519)]
    [DataMember]
    public virtual Nullable<int> ALLOWINCONTEXTMENU {
        get { return _ALLOWINCONTEXTMENU; }
        set
        {
            if (_ALLOWINCONTEXTMENU != value)
            {
                SendPropertyChanging("ALLOWINCONTEXTMENU");
                _ALLOWINCONTEXTMENU = value;
                SendPropertyChanged("ALLOWINCONTEXTMENU");
            }
        }
    }

    #region Associations

    private IList<CustomToolRight> _SYS_TOOLRIGHTS;

    [ProtoMember(5020)]
    [DataMember]
    public virtual IList<CustomToolRight> SYS_TOOLRIGHTS
    {
        get { return _SYS_TOOLRIGHTS; }
        set
        {
            _SYS_TOOLRIGHTS = value;
        }
    }

    private SYS_APPLICATIONS _SYS_APPLICATIONS;

    [ProtoMember(5021)]
    [DataMember]
    public virtual SYS_APPLICATIONS SYS_APPLICATIONS
    {
        get { return _SYS_APPLICATIONS; }
        set
        {
            if (_SYS_APPLICATIONS != value)
            {
                SendPropertyChanging("SYS_APPLICATIONS");
                _SYS_APPLICATIONS = value;
                SendPropertyChanged("SYS_APPLICATIONS");
            }
        }
    }

    private Image _STAMM_IMAGES;

    [ProtoMember(5022)]
    [DataMember]
    public virtual Image STAMM_IMAGES
    {
        get { return _STAMM_IMAGES; }
        set
        {
            if (_STAMM_IMAGES != value)
            {
                SendPropertyChanging("STAMM_IMAGES");
                _STAMM_IMAGES = value;
                SendPropertyChanged("STAMM_IMAGES");
            }
        }
    }

    private IList<SYS_TOOLS> _SYS_TOOLS_PARENT1;

    [ProtoMember(5023)]
    [DataMember]
    public virtual IList<SYS_TOOLS> SYS_TOOLS_PARENT1
    {
        get { return _SYS_TOOLS_PARENT1; }
        set
        {
            _SYS_TOOLS_PARENT1 = value;
        }
    }

    private SYS_TOOLS _SYS_TOOLS_PARENT;

    [ProtoMember(5024)]
    [DataMember]
    public virtual SYS_TOOLS SYS_TOOLS_PARENT
    {
        get { return _SYS_TOOLS_PARENT; }
        set
        {
            if (_SYS_TOOLS_PARENT != value)
            {
                SendPropertyChanging("SYS_TOOLS_PARENT");
                _SYS_TOOLS_PARENT = value;
                SendPropertyChanged("SYS_TOOLS_PARENT");
            }
        }
    }

    private IList<SYS_TOOLSDICTIONARY> _SYS_TOOLSDICTIONARY;

    [ProtoMember(5025)]
    [DataMember]
    public virtual IList<SYS_TOOLSDICTIONARY> SYS_TOOLSDICTIONARY
    {
        get { return _SYS_TOOLSDICTIONARY; }
        set
        {
            _SYS_TOOLSDICTIONARY = value;
        }
    }

    private IList<SYS_TOOLSSCHEMA> _SYS_TOOLSSCHEMA;

    [ProtoMember(5026)]
    [DataMember]
    public virtual IList<SYS_TOOLSSCHEMA> SYS_TOOLSSCHEMA
    {
        get { return _SYS_TOOLSSCHEMA; }
        set
        {
            _SYS_TOOLSSCHEMA = value;
        }
    }

    private LBUser _Creator;

    [ProtoMember(5027)]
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

    private LBUser _Modifier;

    [ProtoMember(5028)]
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
