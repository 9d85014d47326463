namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  using System;
  using System.ComponentModel;
  using System.CodeDom.Compiler;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using System.ComponentModel.DataAnnotations;
  using ProtoBuf;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
  
  [Serializable()]
  [DataContract(IsReference = true)]
  [ProtoContract()]  [SqlTable(@"FO_MERKMALLOGAT")]
  [GeneratedCode("Devart Entity Developer", "")]
  public partial class FO_MERKMALLOGAT : INotifyPropertyChanging, INotifyPropertyChanged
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
    
    private System.Guid _FO_MERKMALLOGAT_ID;
    private System.Nullable<System.Guid> _FO_MERKMALLOGKP_ID;
    private System.Nullable<int> _RULENR;
    private string _ARANGE;
    private string _AVALUE;
    private string _AENABLED;
    private string _AVIEWONLY;
    private string _AMULTSEL;
    private string _AINFOTEXT;
    private string _AFORMULA;
    private string _AVISIBLE;
    private System.Nullable<System.DateTime> _REC_DATE;
    private System.Nullable<System.DateTime> _CHG_DATE;
    private System.Nullable<System.Guid> _REC_USER;
    private System.Nullable<System.Guid> _CHG_USER;
    private FO_MERKMALLOGKP _FO_MERKMALLOGKP;
    private IList<FO_TEXTMERKMALDICTIONARY> _FO_TEXTMERKMALDICTIONARY;
    private LBUser _Creator;
    private LBUser _Modifier;

    #region Extensibility Method Declarations
    
    partial void OnCreated();
	
    partial void OnFO_MERKMALLOGAT_IDChanging(System.Guid value);
    partial void OnFO_MERKMALLOGAT_IDChanged();
	
    partial void OnFO_MERKMALLOGKP_IDChanging(System.Nullable<System.Guid> value);
    partial void OnFO_MERKMALLOGKP_IDChanged();
	
    partial void OnRULENRChanging(System.Nullable<int> value);
    partial void OnRULENRChanged();
	
    partial void OnARANGEChanging(string value);
    partial void OnARANGEChanged();
	
    partial void OnAVALUEChanging(string value);
    partial void OnAVALUEChanged();
	
    partial void OnAENABLEDChanging(string value);
    partial void OnAENABLEDChanged();
	
    partial void OnAVIEWONLYChanging(string value);
    partial void OnAVIEWONLYChanged();
	
    partial void OnAMULTSELChanging(string value);
    partial void OnAMULTSELChanged();
	
    partial void OnAINFOTEXTChanging(string value);
    partial void OnAINFOTEXTChanged();
	
    partial void OnAFORMULAChanging(string value);
    partial void OnAFORMULAChanged();
	
    partial void OnAVISIBLEChanging(string value);
    partial void OnAVISIBLEChanged();
	
    partial void OnREC_DATEChanging(System.Nullable<System.DateTime> value);
    partial void OnREC_DATEChanged();
	
    partial void OnCHG_DATEChanging(System.Nullable<System.DateTime> value);
    partial void OnCHG_DATEChanged();
	
    partial void OnREC_USERChanging(System.Nullable<System.Guid> value);
    partial void OnREC_USERChanged();
	
    partial void OnCHG_USERChanging(System.Nullable<System.Guid> value);
    partial void OnCHG_USERChanged();
    #endregion
    
    public FO_MERKMALLOGAT()
    {
      _FO_TEXTMERKMALDICTIONARY = new List<FO_TEXTMERKMALDICTIONARY>();
      OnCreated();
    }

	  [SqlColumn("FO_MERKMALLOGAT_ID")]
    [Key]
    [Required()]
    [DataMember]
	  [ProtoMember(501)]
    public virtual System.Guid FO_MERKMALLOGAT_ID
    {
      get { return _FO_MERKMALLOGAT_ID; }
      set {
        if (_FO_MERKMALLOGAT_ID != value)
        {
          OnFO_MERKMALLOGAT_IDChanging(value);
          SendPropertyChanging("FO_MERKMALLOGAT_ID");
          _FO_MERKMALLOGAT_ID = value;
          SendPropertyChanged("FO_MERKMALLOGAT_ID");
          OnFO_MERKMALLOGAT_IDChanged();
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
    
	  [SqlColumn("RULENR")]
    [DataMember]
	  [ProtoMember(503)]
    public virtual System.Nullable<int> RULENR
    {
      get { return _RULENR; }
      set {
        if (_RULENR != value)
        {
          OnRULENRChanging(value);
          SendPropertyChanging("RULENR");
          _RULENR = value;
          SendPropertyChanged("RULENR");
          OnRULENRChanged();
        }
      }
    }
    
	  [SqlColumn("ARANGE")]
    [StringLength(4000)]
    [DataMember]
	  [ProtoMember(504)]
    public virtual string ARANGE
    {
      get { return _ARANGE; }
      set {
        if (_ARANGE != value)
        {
          OnARANGEChanging(value);
          SendPropertyChanging("ARANGE");
          _ARANGE = value;
          SendPropertyChanged("ARANGE");
          OnARANGEChanged();
        }
      }
    }
    
	  [SqlColumn("AVALUE")]
    [StringLength(4000)]
    [DataMember]
	  [ProtoMember(505)]
    public virtual string AVALUE
    {
      get { return _AVALUE; }
      set {
        if (_AVALUE != value)
        {
          OnAVALUEChanging(value);
          SendPropertyChanging("AVALUE");
          _AVALUE = value;
          SendPropertyChanged("AVALUE");
          OnAVALUEChanged();
        }
      }
    }
    
	  [SqlColumn("AENABLED")]
    [StringLength(255)]
    [DataMember]
	  [ProtoMember(506)]
    public virtual string AENABLED
    {
      get { return _AENABLED; }
      set {
        if (_AENABLED != value)
        {
          OnAENABLEDChanging(value);
          SendPropertyChanging("AENABLED");
          _AENABLED = value;
          SendPropertyChanged("AENABLED");
          OnAENABLEDChanged();
        }
      }
    }
    
	  [SqlColumn("AVIEWONLY")]
    [StringLength(255)]
    [DataMember]
	  [ProtoMember(507)]
    public virtual string AVIEWONLY
    {
      get { return _AVIEWONLY; }
      set {
        if (_AVIEWONLY != value)
        {
          OnAVIEWONLYChanging(value);
          SendPropertyChanging("AVIEWONLY");
          _AVIEWONLY = value;
          SendPropertyChanged("AVIEWONLY");
          OnAVIEWONLYChanged();
        }
      }
    }
    
	  [SqlColumn("AMULTSEL")]
    [StringLength(255)]
    [DataMember]
	  [ProtoMember(508)]
    public virtual string AMULTSEL
    {
      get { return _AMULTSEL; }
      set {
        if (_AMULTSEL != value)
        {
          OnAMULTSELChanging(value);
          SendPropertyChanging("AMULTSEL");
          _AMULTSEL = value;
          SendPropertyChanged("AMULTSEL");
          OnAMULTSELChanged();
        }
      }
    }
    
	  [SqlColumn("AINFOTEXT")]
    [StringLength(4000)]
    [DataMember]
	  [ProtoMember(509)]
    public virtual string AINFOTEXT
    {
      get { return _AINFOTEXT; }
      set {
        if (_AINFOTEXT != value)
        {
          OnAINFOTEXTChanging(value);
          SendPropertyChanging("AINFOTEXT");
          _AINFOTEXT = value;
          SendPropertyChanged("AINFOTEXT");
          OnAINFOTEXTChanged();
        }
      }
    }
    
	  [SqlColumn("AFORMULA")]
    [StringLength(4000)]
    [DataMember]
	  [ProtoMember(510)]
    public virtual string AFORMULA
    {
      get { return _AFORMULA; }
      set {
        if (_AFORMULA != value)
        {
          OnAFORMULAChanging(value);
          SendPropertyChanging("AFORMULA");
          _AFORMULA = value;
          SendPropertyChanged("AFORMULA");
          OnAFORMULAChanged();
        }
      }
    }
    
	  [SqlColumn("AVISIBLE")]
    [StringLength(255)]
    [DataMember]
	  [ProtoMember(511)]
    public virtual string AVISIBLE
    {
      get { return _AVISIBLE; }
      set {
        if (_AVISIBLE != value)
        {
          OnAVISIBLEChanging(value);
          SendPropertyChanging("AVISIBLE");
          _AVISIBLE = value;
          SendPropertyChanged("AVISIBLE");
          OnAVISIBLEChanged();
        }
      }
    }
    
	  [SqlColumn("REC_DATE")]
    [DataMember]
	  [ProtoMember(512)]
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
	  [ProtoMember(513)]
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
	  [ProtoMember(514)]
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
	  [ProtoMember(515)]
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
	  [ProtoMember(5016)]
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
	  [ProtoMember(5017)]
    public virtual IList<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FO_TEXTMERKMALDICTIONARY> FO_TEXTMERKMALDICTIONARY
    {
      get { return _FO_TEXTMERKMALDICTIONARY; }
      set { _FO_TEXTMERKMALDICTIONARY = value; }
    }
    
	  [DataMember]
	  [ProtoMember(5018)]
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
	  [ProtoMember(5019)]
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
