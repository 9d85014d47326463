using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  using System.CodeDom.Compiler;

  using ProtoBuf;

  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

  #region Model

  [Serializable()]
  [DataContract(IsReference=true)]
  [ProtoContract]
  [SqlTable("FO_AUSWAHLLOGAT")]
  [GeneratedCode("Devart Entity Developer", "")]
  public class FO_AUSWAHLLOGAT : INotifyPropertyChanging, INotifyPropertyChanged
  {
    #region Properties
    
    [DataMember]
    [ProtoMember(501)]
    [Key]
    [SqlColumn("FO_AUSWAHLLOGAT_ID")]
    [Required()]
    public virtual System.Guid FO_AUSWAHLLOGAT_ID
    {
      get
      {
          return _FO_AUSWAHLLOGAT_ID;
      }
      set
      {
        if (_FO_AUSWAHLLOGAT_ID != value)
        {
          SendPropertyChanging("FO_AUSWAHLLOGAT_ID");
          _FO_AUSWAHLLOGAT_ID = value;
          SendPropertyChanged("FO_AUSWAHLLOGAT_ID");
        }
      }
    }
    private System.Guid _FO_AUSWAHLLOGAT_ID;
    
    [DataMember]
    [ProtoMember(502)]
    [SqlColumn("FO_MERKMALLOGKP_ID")]
    public virtual System.Nullable<System.Guid> FO_MERKMALLOGKP_ID
    {
      get
      {
          return _FO_MERKMALLOGKP_ID;
      }
      set
      {
        if (_FO_MERKMALLOGKP_ID != value)
        {
          SendPropertyChanging("FO_MERKMALLOGKP_ID");
          _FO_MERKMALLOGKP_ID = value;
          SendPropertyChanged("FO_MERKMALLOGKP_ID");
        }
      }
    }
    private System.Nullable<System.Guid> _FO_MERKMALLOGKP_ID;
    
    [DataMember]
    [ProtoMember(503)]
    [SqlColumn("RULENR")]
    public virtual System.Nullable<int> RULENR
    {
      get
      {
          return _RULENR;
      }
      set
      {
        if (_RULENR != value)
        {
          SendPropertyChanging("RULENR");
          _RULENR = value;
          SendPropertyChanged("RULENR");
        }
      }
    }
    private System.Nullable<int> _RULENR;
    
    [DataMember]
    [ProtoMember(504)]
    [SqlColumn("MENGE")]
    [StringLength(4000)]
    public virtual string MENGE
    {
      get
      {
          return _MENGE;
      }
      set
      {
        if (_MENGE != value)
        {
          SendPropertyChanging("MENGE");
          _MENGE = value;
          SendPropertyChanged("MENGE");
        }
      }
    }
    private string _MENGE;
    
    [DataMember]
    [ProtoMember(505)]
    [SqlColumn("PREIS")]
    [StringLength(4000)]
    public virtual string PREIS
    {
      get
      {
          return _PREIS;
      }
      set
      {
        if (_PREIS != value)
        {
          SendPropertyChanging("PREIS");
          _PREIS = value;
          SendPropertyChanged("PREIS");
        }
      }
    }
    private string _PREIS;
    
    [DataMember]
    [ProtoMember(506)]
    [SqlColumn("BAUSTEINID")]
    [StringLength(2000)]
    public virtual string BAUSTEINID
    {
      get
      {
          return _BAUSTEINID;
      }
      set
      {
        if (_BAUSTEINID != value)
        {
          SendPropertyChanging("BAUSTEINID");
          _BAUSTEINID = value;
          SendPropertyChanged("BAUSTEINID");
        }
      }
    }
    private string _BAUSTEINID;
    
    [DataMember]
    [ProtoMember(507)]
    [SqlColumn("INFO")]
    [StringLength(2000)]
    public virtual string INFO
    {
      get
      {
          return _INFO;
      }
      set
      {
        if (_INFO != value)
        {
          SendPropertyChanging("INFO");
          _INFO = value;
          SendPropertyChanged("INFO");
        }
      }
    }
    private string _INFO;
    
    [DataMember]
    [ProtoMember(508)]
    [SqlColumn("SPEC")]
    [StringLength(2000)]
    public virtual string SPEC
    {
      get
      {
          return _SPEC;
      }
      set
      {
        if (_SPEC != value)
        {
          SendPropertyChanging("SPEC");
          _SPEC = value;
          SendPropertyChanged("SPEC");
        }
      }
    }
    private string _SPEC;
    
    [DataMember]
    [ProtoMember(509)]
    [SqlColumn("FORMULA")]
    [StringLength(4000)]
    public virtual string FORMULA
    {
      get
      {
          return _FORMULA;
      }
      set
      {
        if (_FORMULA != value)
        {
          SendPropertyChanging("FORMULA");
          _FORMULA = value;
          SendPropertyChanged("FORMULA");
        }
      }
    }
    private string _FORMULA;
    
    [DataMember]
    [ProtoMember(510)]
    [SqlColumn("GEWICHT")]
    [StringLength(50)]
    public virtual string GEWICHT
    {
      get
      {
          return _GEWICHT;
      }
      set
      {
        if (_GEWICHT != value)
        {
          SendPropertyChanging("GEWICHT");
          _GEWICHT = value;
          SendPropertyChanged("GEWICHT");
        }
      }
    }
    private string _GEWICHT;
    
    [DataMember]
    [ProtoMember(511)]
    [SqlColumn("KOSTEN")]
    [StringLength(50)]
    public virtual string KOSTEN
    {
      get
      {
          return _KOSTEN;
      }
      set
      {
        if (_KOSTEN != value)
        {
          SendPropertyChanging("KOSTEN");
          _KOSTEN = value;
          SendPropertyChanged("KOSTEN");
        }
      }
    }
    private string _KOSTEN;
    
    [DataMember]
    [ProtoMember(512)]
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
    [ProtoMember(513)]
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
    [ProtoMember(514)]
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
    [ProtoMember(515)]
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
    [ProtoMember(516)]
    [SqlColumn("USED")]
    [StringLength(2000)]
    public virtual string USED
    {
      get
      {
          return _USED;
      }
      set
      {
        if (_USED != value)
        {
          SendPropertyChanging("USED");
          _USED = value;
          SendPropertyChanged("USED");
        }
      }
    }
    private string _USED;
    
    [DataMember]
    
    [ProtoMember(5017)]
    public virtual FO_MERKMALLOGKP FO_MERKMALLOGKP
    {
      get
      {
        return this._FO_MERKMALLOGKP;
      }
      set
      {
        if (this._FO_MERKMALLOGKP != value)
        {
          this.SendPropertyChanging("FO_MERKMALLOGKP");
          this._FO_MERKMALLOGKP = value;
          this.SendPropertyChanged("FO_MERKMALLOGKP");
        }
      }
    }
    private FO_MERKMALLOGKP _FO_MERKMALLOGKP;
    
    [DataMember]
    [ProtoMember(5018)]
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
    [ProtoMember(5019)]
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
    
    public FO_AUSWAHLLOGAT ()
    {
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
