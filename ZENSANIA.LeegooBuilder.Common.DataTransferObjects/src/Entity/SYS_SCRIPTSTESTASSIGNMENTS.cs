using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  /// <summary>
  /// There are no comments for SYS_SCRIPTSTESTASSIGNMENTS in the schema.
  /// </summary>
  [Serializable()]
  [DataContract(IsReference = true)]
  [global::ProtoBuf.ProtoContract()]
  [GeneratedCode("Devart Entity Developer", "4.1")]
  [SqlTable("SYS_SCRIPTSTESTASSIGNMENTS")]
  public class SYS_SCRIPTSTESTASSIGNMENTS : INotifyPropertyChanging, INotifyPropertyChanged
  {
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    private System.Guid _SYS_SCRIPTSTESTASSIGNMENTS_ID;
    private System.Guid _SYS_SCRIPTSKP_ID;
    private System.Guid _SYS_BENUTZER_ID;
    private System.Nullable<System.DateTime> _REC_DATE;
    private System.Nullable<System.DateTime> _CHG_DATE;
    private System.Nullable<System.Guid> _REC_USER;
    private System.Nullable<System.Guid> _CHG_USER;
    private SYS_SCRIPTSKP _SYS_SCRIPTSKP;
    private LBUser _SYS_BENUTZER;
    private LBUser _Creator;
    private LBUser _Modifier;

    [global::ProtoBuf.ProtoMember(501)]
    [DataMember]
    [SqlColumn("SYS_SCRIPTSTESTASSIGNMENTS_ID")]
    [Key]
    [Required]
    public virtual System.Guid SYS_SCRIPTSTESTASSIGNMENTS_ID
    {
      get { return _SYS_SCRIPTSTESTASSIGNMENTS_ID; }
      set
      { 
        if (_SYS_SCRIPTSTESTASSIGNMENTS_ID != value)
        {
          SendPropertyChanging("SYS_SCRIPTSTESTASSIGNMENTS_ID");
          _SYS_SCRIPTSTESTASSIGNMENTS_ID = (value);
          SendPropertyChanged("SYS_SCRIPTSTESTASSIGNMENTS_ID");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(502)]
    [DataMember]
    [SqlColumn("SYS_SCRIPTSKP_ID")]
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

    [global::ProtoBuf.ProtoMember(503)]
    [DataMember]
    [SqlColumn("SYS_BENUTZER_ID")]
    [Required]
    public virtual System.Guid SYS_BENUTZER_ID
    {
      get { return _SYS_BENUTZER_ID; }
      set
      { 
        if (_SYS_BENUTZER_ID != value)
        {
          SendPropertyChanging("SYS_BENUTZER_ID");
          _SYS_BENUTZER_ID = (value);
          SendPropertyChanged("SYS_BENUTZER_ID");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(504)]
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

    [global::ProtoBuf.ProtoMember(505)]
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

    [global::ProtoBuf.ProtoMember(506)]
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

    [global::ProtoBuf.ProtoMember(507)]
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
    
    [global::ProtoBuf.ProtoMember(5008)]
    [DataMember]
    public virtual SYS_SCRIPTSKP SYS_SCRIPTSKP
    {
      get { return _SYS_SCRIPTSKP; }
      set
      {
        if (_SYS_SCRIPTSKP != value)
        {
          SendPropertyChanging("SYS_SCRIPTSKP");
          _SYS_SCRIPTSKP = value;
          SendPropertyChanged("SYS_SCRIPTSKP");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(5009)]
    [DataMember]
    public virtual LBUser SYS_BENUTZER
    {
      get { return _SYS_BENUTZER; }
      set
      {
        if (_SYS_BENUTZER != value)
        {
          SendPropertyChanging("SYS_BENUTZER");
          _SYS_BENUTZER = value;
          SendPropertyChanged("SYS_BENUTZER");
        }
      }
    }

    [global::ProtoBuf.ProtoMember(5010)]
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

    [global::ProtoBuf.ProtoMember(5011)]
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
    /// Initializes a new instance of the <see cref="SYS_SCRIPTSTESTASSIGNMENTS"/> class.
    /// </summary>
    public SYS_SCRIPTSTESTASSIGNMENTS()
    {
    }
  }

}
