namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  using System;
  using System.ComponentModel;
  using System.CodeDom.Compiler;
  using System.Runtime.Serialization;
  using System.ComponentModel.DataAnnotations;
  using ProtoBuf;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
  
  [Serializable()]
  [DataContract(IsReference = true)]
  [ProtoContract()]  [SqlTable(@"FO_MERKMALLOGBM")]
  [GeneratedCode("Devart Entity Developer", "")]
  public partial class FO_MERKMALLOGBM : INotifyPropertyChanging, INotifyPropertyChanged
  {
  
    #region Event Handling Logic
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    /// <summary>Occurs before a change to any property is applied.</summary>
    public virtual event PropertyChangingEventHandler PropertyChanging;
    
    /// <summary>Occurs after changing any property is applied.</summary>
    public virtual event PropertyChangedEventHandler PropertyChanged;
    
    /// <summary>Raises the PropertyChanging event.</summary>
    protected virtual void SendPropertyChanging() {
      var changing = PropertyChanging;
      if (changing != null) {
        changing(this, emptyChangingEventArgs);
      }
    }

    /// <summary>Raises the PropertyChanging event.</summary>
    /// <param name="propertyName">A string representing the name of the property that is changing.</param>
    protected virtual void SendPropertyChanging(string propertyName) {
      var changing = PropertyChanging;
      if (changing != null)
      {
        changing(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    /// <summary>Raises the PropertyChanged event.</summary>
    /// <param name="propertyName">A string representing the name of the property that changed.</param>
    protected virtual void SendPropertyChanged(string propertyName) {
      var changed = PropertyChanged;
      if (changed != null) {
        changed(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
    
    private System.Guid _FO_MERKMALLOGBM_ID;
    private System.Nullable<System.Guid> _FO_MERKMALLOGKP_ID;
    private System.Nullable<int> _CONDNR;
    private string _NAME;
    private System.Nullable<System.DateTime> _REC_DATE;
    private System.Nullable<System.DateTime> _CHG_DATE;
    private System.Nullable<System.Guid> _REC_USER;
    private System.Nullable<System.Guid> _CHG_USER;
    private FO_MERKMALLOGKP _FO_MERKMALLOGKP;
    private LBUser _Creator;
    private LBUser _Modifier;

    #region Extensibility Method Declarations
    
    partial void OnCreated();
	
    partial void OnFO_MERKMALLOGBM_IDChanging(System.Guid value);
    partial void OnFO_MERKMALLOGBM_IDChanged();
	
    partial void OnFO_MERKMALLOGKP_IDChanging(System.Nullable<System.Guid> value);
    partial void OnFO_MERKMALLOGKP_IDChanged();
	
    partial void OnCONDNRChanging(System.Nullable<int> value);
    partial void OnCONDNRChanged();
	
    partial void OnNAMEChanging(string value);
    partial void OnNAMEChanged();
	
    partial void OnREC_DATEChanging(System.Nullable<System.DateTime> value);
    partial void OnREC_DATEChanged();
	
    partial void OnCHG_DATEChanging(System.Nullable<System.DateTime> value);
    partial void OnCHG_DATEChanged();
	
    partial void OnREC_USERChanging(System.Nullable<System.Guid> value);
    partial void OnREC_USERChanged();
	
    partial void OnCHG_USERChanging(System.Nullable<System.Guid> value);
    partial void OnCHG_USERChanged();
    #endregion
    
    public FO_MERKMALLOGBM()
    {
      OnCreated();
    }

	  [SqlColumn("FO_MERKMALLOGBM_ID")]
    [Key]
    [Required()]
    [DataMember]
	  [ProtoMember(501)]
    public virtual System.Guid FO_MERKMALLOGBM_ID
    {
      get { return _FO_MERKMALLOGBM_ID; }
      set {
        if (_FO_MERKMALLOGBM_ID != value)
        {
          OnFO_MERKMALLOGBM_IDChanging(value);
          SendPropertyChanging("FO_MERKMALLOGBM_ID");
          _FO_MERKMALLOGBM_ID = value;
          SendPropertyChanged("FO_MERKMALLOGBM_ID");
          OnFO_MERKMALLOGBM_IDChanged();
        }
      }
    }
    
	  [SqlColumn("FO_MERKMALLOGKP_ID")]
    [DataMember]
	  [ProtoMember(502)]
    public virtual System.Nullable<System.Guid> FO_MERKMALLOGKP_ID
    {
      get { return _FO_MERKMALLOGKP_ID; }
      set {
        if (_FO_MERKMALLOGKP_ID != value)
        {
          OnFO_MERKMALLOGKP_IDChanging(value);
          SendPropertyChanging("FO_MERKMALLOGKP_ID");
          _FO_MERKMALLOGKP_ID = value;
          SendPropertyChanged("FO_MERKMALLOGKP_ID");
          OnFO_MERKMALLOGKP_IDChanged();
        }
      }
    }
    
	  [SqlColumn("CONDNR")]
    [DataMember]
	  [ProtoMember(503)]
    public virtual System.Nullable<int> CONDNR
    {
      get { return _CONDNR; }
      set {
        if (_CONDNR != value)
        {
          OnCONDNRChanging(value);
          SendPropertyChanging("CONDNR");
          _CONDNR = value;
          SendPropertyChanged("CONDNR");
          OnCONDNRChanged();
        }
      }
    }
    
	  [SqlColumn("NAME")]
    [StringLength(100)]
    [DataMember]
	  [ProtoMember(504)]
    public virtual string NAME
    {
      get { return _NAME; }
      set {
        if (_NAME != value)
        {
          OnNAMEChanging(value);
          SendPropertyChanging("NAME");
          _NAME = value;
          SendPropertyChanged("NAME");
          OnNAMEChanged();
        }
      }
    }
    
	  [SqlColumn("REC_DATE")]
    [DataMember]
	  [ProtoMember(505)]
    public virtual System.Nullable<System.DateTime> REC_DATE
    {
      get { return _REC_DATE; }
      set {
        if (_REC_DATE != value)
        {
          OnREC_DATEChanging(value);
          SendPropertyChanging("REC_DATE");
          _REC_DATE = value;
          SendPropertyChanged("REC_DATE");
          OnREC_DATEChanged();
        }
      }
    }
    
	  [SqlColumn("CHG_DATE")]
    [DataMember]
	  [ProtoMember(506)]
    public virtual System.Nullable<System.DateTime> CHG_DATE
    {
      get { return _CHG_DATE; }
      set {
        if (_CHG_DATE != value)
        {
          OnCHG_DATEChanging(value);
          SendPropertyChanging("CHG_DATE");
          _CHG_DATE = value;
          SendPropertyChanged("CHG_DATE");
          OnCHG_DATEChanged();
        }
      }
    }
    
	  [SqlColumn("REC_USER")]
    [DataMember]
	  [ProtoMember(507)]
    public virtual System.Nullable<System.Guid> REC_USER
    {
      get { return _REC_USER; }
      set {
        if (_REC_USER != value)
        {
          OnREC_USERChanging(value);
          SendPropertyChanging("REC_USER");
          _REC_USER = value;
          SendPropertyChanged("REC_USER");
          OnREC_USERChanged();
        }
      }
    }
    
	  [SqlColumn("CHG_USER")]
    [DataMember]
	  [ProtoMember(508)]
    public virtual System.Nullable<System.Guid> CHG_USER
    {
      get { return _CHG_USER; }
      set {
        if (_CHG_USER != value)
        {
          OnCHG_USERChanging(value);
          SendPropertyChanging("CHG_USER");
          _CHG_USER = value;
          SendPropertyChanged("CHG_USER");
          OnCHG_USERChanged();
        }
      }
    }
	  [DataMember]
	  [ProtoMember(5009)]
    public virtual ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_MERKMALLOGKP FO_MERKMALLOGKP
    {
      get { return _FO_MERKMALLOGKP; }
      set {
        if (_FO_MERKMALLOGKP != value)
        {
          SendPropertyChanging("FO_MERKMALLOGKP");
          _FO_MERKMALLOGKP = value;
          SendPropertyChanged("FO_MERKMALLOGKP");
        }
      }
    }
    
	  [DataMember]
	  [ProtoMember(5010)]
    public virtual ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUser Creator
    {
      get { return _Creator; }
      set {
        if (_Creator != value)
        {
          SendPropertyChanging("Creator");
          _Creator = value;
          SendPropertyChanged("Creator");
        }
      }
    }
    
	  [DataMember]
	  [ProtoMember(5011)]
    public virtual ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.LBUser Modifier
    {
      get { return _Modifier; }
      set {
        if (_Modifier != value)
        {
          SendPropertyChanging("Modifier");
          _Modifier = value;
          SendPropertyChanged("Modifier");
        }
      }
    }
  } // End of Class

} // End of Namespace
