using System;
using System.CodeDom.Compiler;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.Runtime.Serialization;
using ProtoBuf;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  [Serializable()]
[GeneratedCode("Devart Entity Developer", "")]
[SqlTable("STAMM_TEXT")]
[DataContract(IsReference = true)]
[ProtoContract()]
public class STAMM_TEXT 
    : INotifyPropertyChanging, INotifyPropertyChanged
{

  #region Private Fields

  private Guid _STAMM_TEXT_ID;

  private Guid? _STAMM_BASE_ID;

  private string _SPRACHE;

  private int? _TBSART;

  private string _BENENNUNG;

  private int? _TXTAUS;

  private int? _TXTSTAT;

  private string _TXTIDX;

  private DateTime? _DATE_TRANSLATOR;

  private Guid? _TRANSLATOR;

  private DateTime? _DATE_CREATOR;

  private Guid? _CREATOR_ID;

  private byte[] _FILEDATA;

  private DateTime? _REC_DATE;

  private DateTime? _CHG_DATE;

  private Guid? _REC_USER;

  private Guid? _CHG_USER;

  private int? _COMPRESSED;

  private LBUser _SYS_BENUTZER_TRANSLATOR;
  
  private Element _STAMM_BASE;
  
  private LBUser _SYS_BENUTZER_CREATOR;
  
  private LBUser _Creator;
  
  private LBUser _Modifier;

  #endregion

  #region Constructors

  public STAMM_TEXT()
  {
    this._COMPRESSED = 0;
  }

  #endregion

  #region Public Properties

  [SqlColumn("STAMM_TEXT_ID")]
  [DataMember]
  [Key]
  [ProtoMember(501)]
  [Required]
  public virtual Guid STAMM_TEXT_ID
  {
    get { return this._STAMM_TEXT_ID; }
    set
    {
      if (this._STAMM_TEXT_ID != value)
      {
        this.SendPropertyChanging("STAMM_TEXT_ID");
        this._STAMM_TEXT_ID = value;
        this.SendPropertyChanged("STAMM_TEXT_ID");
      }
    }
  }

  [SqlColumn("STAMM_BASE_ID")]
  [DataMember]
  [ProtoMember(502)]
  public virtual Guid? STAMM_BASE_ID
  {
    get { return this._STAMM_BASE_ID; }
    set
    {
      if (this._STAMM_BASE_ID != value)
      {
        this.SendPropertyChanging("STAMM_BASE_ID");
        this._STAMM_BASE_ID = value;
        this.SendPropertyChanged("STAMM_BASE_ID");
      }
    }
  }

  [SqlColumn("SPRACHE")]
  [DataMember]
  [ProtoMember(503)]
  [StringLength(15)]
  public virtual string SPRACHE
  {
    get { return this._SPRACHE; }
    set
    {
      if (this._SPRACHE != value)
      {
        this.SendPropertyChanging("SPRACHE");
        this._SPRACHE = value;
        this.SendPropertyChanged("SPRACHE");
      }
    }
  }

  [SqlColumn("TBSART")]
  [DataMember]
  [ProtoMember(504)]
  public virtual int? TBSART
  {
    get { return this._TBSART; }
    set
    {
      if (this._TBSART != value)
      {
        this.SendPropertyChanging("TBSART");
        this._TBSART = value;
        this.SendPropertyChanged("TBSART");
      }
    }
  }

  [SqlColumn("BENENNUNG")]
  [DataMember]
  [ProtoMember(505)]
  [StringLength(60)]
  public virtual string BENENNUNG
  {
    get { return this._BENENNUNG; }
    set
    {
      if (this._BENENNUNG != value)
      {
        this.SendPropertyChanging("BENENNUNG");
        this._BENENNUNG = value;
        this.SendPropertyChanged("BENENNUNG");
      }
    }
  }

  [SqlColumn("TXTAUS")]
  [DataMember]
  [ProtoMember(506)]
  public virtual int? TXTAUS
  {
    get { return this._TXTAUS; }
    set
    {
      if (this._TXTAUS != value)
      {
        this.SendPropertyChanging("TXTAUS");
        this._TXTAUS = value;
        this.SendPropertyChanged("TXTAUS");
      }
    }
  }

  [SqlColumn("TXTSTAT")]
  [DataMember]
  [ProtoMember(507)]
  public virtual int? TXTSTAT
  {
    get { return this._TXTSTAT; }
    set
    {
      if (this._TXTSTAT != value)
      {
        this.SendPropertyChanging("TXTSTAT");
        this._TXTSTAT = value;
        this.SendPropertyChanged("TXTSTAT");
      }
    }
  }

  [SqlColumn("TXTIDX")]
  [DataMember]
  [ProtoMember(508)]
  [StringLength(2)]
  public virtual string TXTIDX
  {
    get { return this._TXTIDX; }
    set
    {
      if (this._TXTIDX != value)
      {
        this.SendPropertyChanging("TXTIDX");
        this._TXTIDX = value;
        this.SendPropertyChanged("TXTIDX");
      }
    }
  }

  [SqlColumn("DATE_TRANSLATOR")]
  [DataMember]
  [ProtoMember(509)]
  public virtual DateTime? DATE_TRANSLATOR
  {
    get { return this._DATE_TRANSLATOR; }
    set
    {
      if (this._DATE_TRANSLATOR != value)
      {
        this.SendPropertyChanging("DATE_TRANSLATOR");
        this._DATE_TRANSLATOR = value;
        this.SendPropertyChanged("DATE_TRANSLATOR");
      }
    }
  }

  [SqlColumn("TRANSLATOR")]
  [DataMember]
  [ProtoMember(510)]
  public virtual Guid? TRANSLATOR
  {
    get { return this._TRANSLATOR; }
    set
    {
      if (this._TRANSLATOR != value)
      {
        this.SendPropertyChanging("TRANSLATOR");
        this._TRANSLATOR = value;
        this.SendPropertyChanged("TRANSLATOR");
      }
    }
  }

  [SqlColumn("DATE_CREATOR")]
  [DataMember]
  [ProtoMember(511)]
  public virtual DateTime? DATE_CREATOR
  {
    get { return this._DATE_CREATOR; }
    set
    {
      if (this._DATE_CREATOR != value)
      {
        this.SendPropertyChanging("DATE_CREATOR");
        this._DATE_CREATOR = value;
        this.SendPropertyChanged("DATE_CREATOR");
      }
    }
  }

  [SqlColumn("CREATOR")]
  [DataMember]
  [ProtoMember(512)]
  public virtual Guid? CREATOR_ID
  {
    get { return this._CREATOR_ID; }
    set
    {
      if (this._CREATOR_ID != value)
      {
        this.SendPropertyChanging("CREATOR_ID");
        this._CREATOR_ID = value;
        this.SendPropertyChanged("CREATOR_ID");
      }
    }
  }

  [SqlColumn("FILEDATA")]
  [DataMember]
  [ProtoMember(513)]
  public virtual byte[] FILEDATA
  {
    get { return this._FILEDATA; }
    set
    {
      if (this._FILEDATA != value)
      {
        this.SendPropertyChanging("FILEDATA");
        this._FILEDATA = value;
        this.SendPropertyChanged("FILEDATA");
      }
    }
  }

  [SqlColumn("REC_DATE")]
  [DataMember]
  [ProtoMember(514)]
  public virtual DateTime? REC_DATE
  {
    get { return this._REC_DATE; }
    set
    {
      if (this._REC_DATE != value)
      {
        this.SendPropertyChanging("REC_DATE");
        this._REC_DATE = value;
        this.SendPropertyChanged("REC_DATE");
      }
    }
  }

  [SqlColumn("CHG_DATE")]
  [DataMember]
  [ProtoMember(515)]
  public virtual DateTime? CHG_DATE
  {
    get { return this._CHG_DATE; }
    set
    {
      if (this._CHG_DATE != value)
      {
        this.SendPropertyChanging("CHG_DATE");
        this._CHG_DATE = value;
        this.SendPropertyChanged("CHG_DATE");
      }
    }
  }

  [SqlColumn("REC_USER")]
  [DataMember]
  [ProtoMember(516)]
  public virtual Guid? REC_USER
  {
    get { return this._REC_USER; }
    set
    {
      if (this._REC_USER != value)
      {
        this.SendPropertyChanging("REC_USER");
        this._REC_USER = value;
        this.SendPropertyChanged("REC_USER");
      }
    }
  }

  [SqlColumn("CHG_USER")]
  [DataMember]
  [ProtoMember(517)]
  public virtual Guid? CHG_USER
  {
    get { return this._CHG_USER; }
    set
    {
      if (this._CHG_USER != value)
      {
        this.SendPropertyChanging("CHG_USER");
        this._CHG_USER = value;
        this.SendPropertyChanged("CHG_USER");
      }
    }
  }

  [SqlColumn("COMPRESSED")]
  [DataMember]
  [ProtoMember(518)]
  public virtual int? COMPRESSED
  {
    get { return this._COMPRESSED; }
    set
    {
      if (this._COMPRESSED != value)
      {
        this.SendPropertyChanging("COMPRESSED");
        this._COMPRESSED = value;
        this.SendPropertyChanged("COMPRESSED");
      }
    }
  }


  [DataMember]
  [ProtoMember(5019)]
  public virtual LBUser SYS_BENUTZER_TRANSLATOR
  {
    get { return this._SYS_BENUTZER_TRANSLATOR; }
    set
    {
      if (this._SYS_BENUTZER_TRANSLATOR != value)
      {
        this.SendPropertyChanging("SYS_BENUTZER_TRANSLATOR");
        this._SYS_BENUTZER_TRANSLATOR = value;
        this.SendPropertyChanged("SYS_BENUTZER_TRANSLATOR");
      }
    }
  }

  [DataMember]
  [ProtoMember(5020)]
  public virtual Element STAMM_BASE
  {
    get { return this._STAMM_BASE; }
    set
    {
      if (this._STAMM_BASE != value)
      {
        this.SendPropertyChanging("STAMM_BASE");
        this._STAMM_BASE = value;
        this.SendPropertyChanged("STAMM_BASE");
      }
    }
  }

  [DataMember]
  [ProtoMember(5021)]
  public virtual LBUser SYS_BENUTZER_CREATOR
  {
    get { return this._SYS_BENUTZER_CREATOR; }
    set
    {
      if (this._SYS_BENUTZER_CREATOR != value)
      {
        this.SendPropertyChanging("SYS_BENUTZER_CREATOR");
        this._SYS_BENUTZER_CREATOR = value;
        this.SendPropertyChanged("SYS_BENUTZER_CREATOR");
      }
    }
  }

  [DataMember]
  [ProtoMember(5022)]
  public virtual LBUser Creator
  {
    get { return this._Creator; }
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

  [DataMember]
  [ProtoMember(5023)]
  public virtual LBUser Modifier
  {
    get { return this._Modifier; }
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

  #endregion

  #region INotifyPropertyChanging & INotifyPropertyChanged

  public virtual event PropertyChangingEventHandler PropertyChanging;

  public virtual event PropertyChangedEventHandler PropertyChanged;

  protected virtual void SendPropertyChanging()
  {
    if ((this.PropertyChanging != null))
    {
      this.PropertyChanging(this, emptyChangingEventArgs);
    }
  }

  protected virtual void SendPropertyChanging(String propertyName)
  {
    if ((this.PropertyChanging != null))
    {
      this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
    }
  }

  protected virtual void SendPropertyChanged(String propertyName)
  {
    if ((this.PropertyChanged != null))
    {
      this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }

  private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

  #endregion

}
}
