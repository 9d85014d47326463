using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  using System.Collections.Generic;

  using System.CodeDom.Compiler;

  using ProtoBuf;

  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

  #region Model

  [Serializable()]
  [DataContract(IsReference=true)]
  [ProtoContract]
  [SqlTable("FO_CONFIGURATOR")]
  [GeneratedCode("Devart Entity Developer", "")]
  public class FO_CONFIGURATOR : INotifyPropertyChanging, INotifyPropertyChanged
  {
    #region Properties
    
    [DataMember]
    [ProtoMember(501)]
    [Key]
    [SqlColumn("FO_CONFIGURATOR_ID")]
    [Required()]
    public virtual System.Guid FO_CONFIGURATOR_ID
    {
      get
      {
          return _FO_CONFIGURATOR_ID;
      }
      set
      {
        if (_FO_CONFIGURATOR_ID != value)
        {
          SendPropertyChanging("FO_CONFIGURATOR_ID");
          _FO_CONFIGURATOR_ID = value;
          SendPropertyChanged("FO_CONFIGURATOR_ID");
        }
      }
    }
    private System.Guid _FO_CONFIGURATOR_ID;
    
    [DataMember]
    [ProtoMember(502)]
    [SqlColumn("FO_CONFIGURATORKP_ID")]
    public virtual System.Nullable<System.Guid> FO_CONFIGURATORKP_ID
    {
      get
      {
          return _FO_CONFIGURATORKP_ID;
      }
      set
      {
        if (_FO_CONFIGURATORKP_ID != value)
        {
          SendPropertyChanging("FO_CONFIGURATORKP_ID");
          _FO_CONFIGURATORKP_ID = value;
          SendPropertyChanged("FO_CONFIGURATORKP_ID");
        }
      }
    }
    private System.Nullable<System.Guid> _FO_CONFIGURATORKP_ID;
    
    [DataMember]
    [ProtoMember(503)]
    [SqlColumn("VERSION")]
    [StringLength(5)]
    public virtual string VERSION
    {
      get
      {
          return _VERSION;
      }
      set
      {
        if (_VERSION != value)
        {
          SendPropertyChanging("VERSION");
          _VERSION = value;
          SendPropertyChanged("VERSION");
        }
      }
    }
    private string _VERSION;
    
    [DataMember]
    [ProtoMember(504)]
    [SqlColumn("BEMERKUNG")]
    [StringLength(2000)]
    public virtual string BEMERKUNG
    {
      get
      {
          return _BEMERKUNG;
      }
      set
      {
        if (_BEMERKUNG != value)
        {
          SendPropertyChanging("BEMERKUNG");
          _BEMERKUNG = value;
          SendPropertyChanged("BEMERKUNG");
        }
      }
    }
    private string _BEMERKUNG;
    
    [DataMember]
    [ProtoMember(505)]
    [SqlColumn("FREIG")]
    public virtual System.Nullable<int> FREIG
    {
      get
      {
          return _FREIG;
      }
      set
      {
        if (_FREIG != value)
        {
          SendPropertyChanging("FREIG");
          _FREIG = value;
          SendPropertyChanged("FREIG");
        }
      }
    }
    private System.Nullable<int> _FREIG;
    
    [DataMember]
    [ProtoMember(506)]
    [SqlColumn("REC_DATE")]
    public virtual System.Nullable<System.DateTime> REC_DATE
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
    private System.Nullable<System.DateTime> _REC_DATE;
    
    [DataMember]
    [ProtoMember(507)]
    [SqlColumn("CHG_DATE")]
    public virtual System.Nullable<System.DateTime> CHG_DATE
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
    private System.Nullable<System.DateTime> _CHG_DATE;
    
    [DataMember]
    [ProtoMember(508)]
    [SqlColumn("REC_USER")]
    public virtual System.Nullable<System.Guid> REC_USER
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
    private System.Nullable<System.Guid> _REC_USER;
    
    [DataMember]
    [ProtoMember(509)]
    [SqlColumn("CHG_USER")]
    public virtual System.Nullable<System.Guid> CHG_USER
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
    private System.Nullable<System.Guid> _CHG_USER;
    
    [DataMember]
    
    [ProtoMember(5010)]
    public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP
    {
      get
      {
        return this._FO_CONFIGURATORKP;
      }
      set
      {
        if (this._FO_CONFIGURATORKP != value)
        {
          this.SendPropertyChanging("FO_CONFIGURATORKP");
          this._FO_CONFIGURATORKP = value;
          this.SendPropertyChanged("FO_CONFIGURATORKP");
        }
      }
    }
    private FO_CONFIGURATORKP _FO_CONFIGURATORKP;
    
    [DataMember]
    [ProtoMember(5011)]
    public virtual IList<FO_GUIDEFS> FO_GUIDEFS 
    {
        get
        {
          return _FO_GUIDEFS;
        }
        set
        {
          _FO_GUIDEFS = value;
        }
    }

    private IList<FO_GUIDEFS> _FO_GUIDEFS;
    
    [DataMember]
    [ProtoMember(5012)]
    public virtual IList<ConfigurationItem> KONFIG_BASE 
    {
        get
        {
          return _KONFIG_BASE;
        }
        set
        {
          _KONFIG_BASE = value;
        }
    }

    private IList<ConfigurationItem> _KONFIG_BASE;
    
    [DataMember]
    [ProtoMember(5013)]
    public virtual IList<Element> STAMM_BASE 
    {
        get
        {
          return _STAMM_BASE;
        }
        set
        {
          _STAMM_BASE = value;
        }
    }

    private IList<Element> _STAMM_BASE;
    
    [DataMember]
    [ProtoMember(5014)]
    public virtual LBUser Creator
    {
      get
      {
        return this._Creator;
      }
      set
      {
        if (this._Creator != value)
        {
          this.SendPropertyChanging("Creator");
          this._Creator = value;
          this.SendPropertyChanged("Creator");
        }
      }
    }
    private LBUser _Creator;
    
    [DataMember]
    [ProtoMember(5015)]
    public virtual LBUser Modifier
    {
      get
      {
        return this._Modifier;
      }
      set
      {
        if (this._Modifier != value)
        {
          this.SendPropertyChanging("Modifier");
          this._Modifier = value;
          this.SendPropertyChanged("Modifier");
        }
      }
    }
    private LBUser _Modifier;
    #endregion
    
    public FO_CONFIGURATOR ()
    {
      _FO_GUIDEFS = new List<FO_GUIDEFS>();
      _KONFIG_BASE = new List<ConfigurationItem>();
      _STAMM_BASE = new List<Element>();
    }
    
    #region INotifyPropertyChanging, INotifyPropertyChanged
    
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
    
    protected virtual void SendPropertyChanging(String propertyName)
    {
      if ((PropertyChanging != null))
      {
        PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    
    protected virtual void SendPropertyChanged(String propertyName)
    {
      if ((PropertyChanged != null))
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
  #endregion
}
