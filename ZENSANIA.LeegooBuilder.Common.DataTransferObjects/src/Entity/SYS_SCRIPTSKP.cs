using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{

  /// <summary>
  /// There are no comments for SYS_SCRIPTSKP in the schema.
  /// </summary>
  [Serializable()]
  [DataContract(IsReference = true)]
  [global::ProtoBuf.ProtoContract()]
  [GeneratedCode("Devart Entity Developer", "4.1")]
  [SqlTable("SYS_SCRIPTSKP")]
  public class SYS_SCRIPTSKP : INotifyPropertyChanging, INotifyPropertyChanged
  {
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    private System.Guid _SYS_SCRIPTSKP_ID;
    private System.String _LFDNR;
    private System.String _DESCRIPTION;
    private System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptType> _TYPE;
    private System.String _NAME;
    private System.Nullable<System.DateTime> _REC_DATE;
    private System.Nullable<System.DateTime> _CHG_DATE;
    private System.Nullable<System.Guid> _REC_USER;
    private System.Nullable<System.Guid> _CHG_USER;
    private System.Nullable<System.Int32> _LOCKED;
    private System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptExportStatus> _EXPORTSTATUS;
    private System.Nullable<System.Guid> _SYS_SCRIPTS_IDREF;
    private System.String _CATEGORY;
    private IList<Element> _STAMM_BASE_SCRIPTID;
    private IList<SYS_SCRIPTSTESTASSIGNMENTS> _SYS_SCRIPTSTESTASSIGNMENTS;
    private IList<SYS_SCRIPTSVERSIONS> _SYS_SCRIPTSVERSIONS;
    private LBUser _Creator;
    private LBUser _Modifier;
    private IList<ScriptDocumentation> _Documentations;

    [global::ProtoBuf.ProtoMember(501)]
    [DataMember]
    [SqlColumn("SYS_SCRIPTSKP_ID")]
    [Key]
    [Required]
    public virtual System.Guid SYS_SCRIPTSKP_ID
    {
      get { return _SYS_SCRIPTSKP_ID; }
      set
      { 
        if (_SYS_SCRIPTSKP_ID != value)
        {
          SendPropertyChanging("SYS_SCRIPTSKP_ID");
          _SYS_SCRIPTSKP_ID = (value);
          SendPropertyChanged("SYS_SCRIPTSKP_ID");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(502)]
    [StringLength(10)]
    [DataMember]
    [SqlColumn("LFDNR")]
    public virtual System.String LFDNR
    {
      get { return _LFDNR; }
      set
      { 
        if (_LFDNR != value)
        {
          SendPropertyChanging("LFDNR");
          _LFDNR = (value);
          SendPropertyChanged("LFDNR");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(503)]
    [StringLength(250)]
    [DataMember]
    [SqlColumn("DESCRIPTION")]
    public virtual System.String DESCRIPTION
    {
      get { return _DESCRIPTION; }
      set
      { 
        if (_DESCRIPTION != value)
        {
          SendPropertyChanging("DESCRIPTION");
          _DESCRIPTION = (value);
          SendPropertyChanged("DESCRIPTION");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(504)]
    [DataMember]
    [SqlColumn("TYPE")]
    public virtual System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptType> TYPE
    {
      get { return _TYPE; }
      set
      { 
        if (_TYPE != value)
        {
          SendPropertyChanging("TYPE");
          _TYPE = (value);
          SendPropertyChanged("TYPE");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(505)]
    [StringLength(120)]
    [DataMember]
    [SqlColumn("NAME")]
    public virtual System.String NAME
    {
      get { return _NAME; }
      set
      { 
        if (_NAME != value)
        {
          SendPropertyChanging("NAME");
          _NAME = (value);
          SendPropertyChanged("NAME");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(506)]
    [DataMember]
    [SqlColumn("REC_DATE")]
    public virtual System.Nullable<System.DateTime> REC_DATE
    {
      get { return _REC_DATE; }
      set
      { 
        if (_REC_DATE != value)
        {
          SendPropertyChanging("REC_DATE");
          _REC_DATE = (value);
          SendPropertyChanged("REC_DATE");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(507)]
    [DataMember]
    [SqlColumn("CHG_DATE")]
    public virtual System.Nullable<System.DateTime> CHG_DATE
    {
      get { return _CHG_DATE; }
      set
      { 
        if (_CHG_DATE != value)
        {
          SendPropertyChanging("CHG_DATE");
          _CHG_DATE = (value);
          SendPropertyChanged("CHG_DATE");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(508)]
    [DataMember]
    [SqlColumn("REC_USER")]
    public virtual System.Nullable<System.Guid> REC_USER
    {
      get { return _REC_USER; }
      set
      { 
        if (_REC_USER != value)
        {
          SendPropertyChanging("REC_USER");
          _REC_USER = (value);
          SendPropertyChanged("REC_USER");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(509)]
    [DataMember]
    [SqlColumn("CHG_USER")]
    public virtual System.Nullable<System.Guid> CHG_USER
    {
      get { return _CHG_USER; }
      set
      { 
        if (_CHG_USER != value)
        {
          SendPropertyChanging("CHG_USER");
          _CHG_USER = (value);
          SendPropertyChanged("CHG_USER");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(510)]
    [DataMember]
    [SqlColumn("LOCKED")]
    public virtual System.Nullable<System.Int32> LOCKED
    {
      get { return _LOCKED; }
      set
      { 
        if (_LOCKED != value)
        {
          SendPropertyChanging("LOCKED");
          _LOCKED = (value);
          SendPropertyChanged("LOCKED");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(511)]
    [DataMember]
    [SqlColumn("EXPORTSTATUS")]
    public virtual System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptExportStatus> EXPORTSTATUS
    {
      get { return _EXPORTSTATUS; }
      set
      { 
        if (_EXPORTSTATUS != value)
        {
          SendPropertyChanging("EXPORTSTATUS");
          _EXPORTSTATUS = (value);
          SendPropertyChanged("EXPORTSTATUS");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(512)]
    [DataMember]
    [SqlColumn("SYS_SCRIPTS_IDREF")]
    public virtual System.Nullable<System.Guid> SYS_SCRIPTS_IDREF
    {
      get { return _SYS_SCRIPTS_IDREF; }
      set
      { 
        if (_SYS_SCRIPTS_IDREF != value)
        {
          SendPropertyChanging("SYS_SCRIPTS_IDREF");
          _SYS_SCRIPTS_IDREF = (value);
          SendPropertyChanged("SYS_SCRIPTS_IDREF");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(513)]
    [StringLength(100)]
    [DataMember]
    [SqlColumn("CATEGORY")]
    public virtual System.String CATEGORY
    {
      get { return _CATEGORY; }
      set
      { 
        if (_CATEGORY != value)
        {
          SendPropertyChanging("CATEGORY");
          _CATEGORY = (value);
          SendPropertyChanged("CATEGORY");
        }
      }
    }
    
    [global::ProtoBuf.ProtoMember(5014)]
    [DataMember]
    public virtual IList<Element> STAMM_BASE_SCRIPTID
    {
      get { return _STAMM_BASE_SCRIPTID; }
      set { _STAMM_BASE_SCRIPTID = value; }
    }

    [global::ProtoBuf.ProtoMember(5015)]
    [DataMember]
    public virtual IList<SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS
    {
      get { return _SYS_SCRIPTSTESTASSIGNMENTS; }
      set { _SYS_SCRIPTSTESTASSIGNMENTS = value; }
    }

    [global::ProtoBuf.ProtoMember(5016)]
    [DataMember]
    public virtual IList<SYS_SCRIPTSVERSIONS> SYS_SCRIPTSVERSIONS
    {
      get { return _SYS_SCRIPTSVERSIONS; }
      set { _SYS_SCRIPTSVERSIONS = value; }
    }
    
    [global::ProtoBuf.ProtoMember(5017)]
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

    [global::ProtoBuf.ProtoMember(5018)]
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
    
    [global::ProtoBuf.ProtoMember(5019)]
    [DataMember]
    public virtual IList<ScriptDocumentation> Documentations
    {
      get { return _Documentations; }
      set { _Documentations = value; }
    }

    #region INotifyPropertyChanging Members

    public virtual event PropertyChangingEventHandler PropertyChanging;

    /// <summary>
    /// Sends an event when a property is changing.
    /// </summary>
    protected virtual void SendPropertyChanging()
    {
      PropertyChangingEventHandler temp = PropertyChanging;
      if (temp != null)
      {
        temp(this, emptyChangingEventArgs);
      }
    }

    /// <summary>
    /// Sends an event when a property is changing.
    /// </summary>
    /// <param name="propertyName">Name of the property which is changing.</param>
    protected virtual void SendPropertyChanging(string propertyName)
    {
      PropertyChangingEventHandler temp = PropertyChanging;
      if (temp != null)
      {
        temp(this, new PropertyChangingEventArgs(propertyName));
      }
    }

    #endregion
    #region INotifyPropertyChanged Members

    public virtual event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Sends the event when the property has changed.
    /// </summary>
    /// <param name="propertyName">Name of the property which has changed.</param>
    protected virtual void SendPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler temp = PropertyChanged;
      if (temp != null)
      {
        temp(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="SYS_SCRIPTSKP"/> class.
    /// </summary>
    public SYS_SCRIPTSKP()
    {
      _STAMM_BASE_SCRIPTID = new List<Element>();
      _SYS_SCRIPTSTESTASSIGNMENTS = new List<SYS_SCRIPTSTESTASSIGNMENTS>();
      _SYS_SCRIPTSVERSIONS = new List<SYS_SCRIPTSVERSIONS>();
      _Documentations = new List<ScriptDocumentation>();
    }
  }

}
