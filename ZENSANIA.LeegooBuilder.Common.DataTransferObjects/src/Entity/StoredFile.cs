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
[SqlTable("SYS_FILES")]
[DataContract(IsReference = true)]
[ProtoContract()]
public class StoredFile 
    : INotifyPropertyChanging, INotifyPropertyChanged
{

  #region Private Fields

  private Guid _StoredFileID;

  private string _Name;

  private string _Extension;

  private long _Size;

  private string _Hash;

  private string _Description;

  private bool _IsCompressed;

  private DateTime? _CreateDate;

  private DateTime? _ModifyDate;

  private Guid? _CreatorID;

  private Guid? _ModifierID;

  private LBUser _Modifier;
  
  private LBUser _Creator;
  
  private StoredFileData _Data;
  
  private ScriptDocumentation _ScriptDocumentation;

  #endregion

  #region Constructors

  public StoredFile()
  {
    this._IsCompressed = false;
  }

  #endregion

  #region Public Properties

  [SqlColumn("SYS_FILES_ID")]
  [DataMember]
  [Key]
  [ProtoMember(501)]
  [Required]
  public Guid StoredFileID
  {
    get { return this._StoredFileID; }
    set
    {
      if (this._StoredFileID != value)
      {
        this.SendPropertyChanging("StoredFileID");
        this._StoredFileID = value;
        this.SendPropertyChanged("StoredFileID");
      }
    }
  }

  [SqlColumn("FILENAME")]
  [DataMember]
  [ProtoMember(502)]
  [StringLength(260)]
  [Required]
  public string Name
  {
    get { return this._Name; }
    set
    {
      if (this._Name != value)
      {
        this.SendPropertyChanging("Name");
        this._Name = value;
        this.SendPropertyChanged("Name");
      }
    }
  }

  [SqlColumn("EXTENSION")]
  [DataMember]
  [ProtoMember(503)]
  [StringLength(32)]
  [Required]
  public string Extension
  {
    get { return this._Extension; }
    set
    {
      if (this._Extension != value)
      {
        this.SendPropertyChanging("Extension");
        this._Extension = value;
        this.SendPropertyChanged("Extension");
      }
    }
  }

  [SqlColumn("SIZE")]
  [DataMember]
  [ProtoMember(504)]
  [Required]
  public long Size
  {
    get { return this._Size; }
    set
    {
      if (this._Size != value)
      {
        this.SendPropertyChanging("Size");
        this._Size = value;
        this.SendPropertyChanged("Size");
      }
    }
  }

  [SqlColumn("HASHCODE")]
  [DataMember]
  [ProtoMember(505)]
  [StringLength(80)]
  public string Hash
  {
    get { return this._Hash; }
    set
    {
      if (this._Hash != value)
      {
        this.SendPropertyChanging("Hash");
        this._Hash = value;
        this.SendPropertyChanged("Hash");
      }
    }
  }

  [SqlColumn("DESCRIPTION")]
  [DataMember]
  [ProtoMember(506)]
  [StringLength(500)]
  public string Description
  {
    get { return this._Description; }
    set
    {
      if (this._Description != value)
      {
        this.SendPropertyChanging("Description");
        this._Description = value;
        this.SendPropertyChanged("Description");
      }
    }
  }

  [SqlColumn("COMPRESSED")]
  [DataMember]
  [ProtoMember(507)]
  [Required]
  public bool IsCompressed
  {
    get { return this._IsCompressed; }
    set
    {
      if (this._IsCompressed != value)
      {
        this.SendPropertyChanging("IsCompressed");
        this._IsCompressed = value;
        this.SendPropertyChanged("IsCompressed");
      }
    }
  }

  [SqlColumn("REC_DATE")]
  [DataMember]
  [ProtoMember(508)]
  public DateTime? CreateDate
  {
    get { return this._CreateDate; }
    set
    {
      if (this._CreateDate != value)
      {
        this.SendPropertyChanging("CreateDate");
        this._CreateDate = value;
        this.SendPropertyChanged("CreateDate");
      }
    }
  }

  [SqlColumn("CHG_DATE")]
  [DataMember]
  [ProtoMember(509)]
  public DateTime? ModifyDate
  {
    get { return this._ModifyDate; }
    set
    {
      if (this._ModifyDate != value)
      {
        this.SendPropertyChanging("ModifyDate");
        this._ModifyDate = value;
        this.SendPropertyChanged("ModifyDate");
      }
    }
  }

  [SqlColumn("REC_USER")]
  [DataMember]
  [ProtoMember(510)]
  public Guid? CreatorID
  {
    get { return this._CreatorID; }
    set
    {
      if (this._CreatorID != value)
      {
        this.SendPropertyChanging("CreatorID");
        this._CreatorID = value;
        this.SendPropertyChanged("CreatorID");
      }
    }
  }

  [SqlColumn("CHG_USER")]
  [DataMember]
  [ProtoMember(511)]
  public Guid? ModifierID
  {
    get { return this._ModifierID; }
    set
    {
      if (this._ModifierID != value)
      {
        this.SendPropertyChanging("ModifierID");
        this._ModifierID = value;
        this.SendPropertyChanged("ModifierID");
      }
    }
  }


  [DataMember]
  [ProtoMember(5012)]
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

  [DataMember]
  [ProtoMember(5013)]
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
  [ProtoMember(5014)]
  public virtual StoredFileData Data
  {
    get { return this._Data; }
    set
    {
      if (this._Data != value)
      {
        this.SendPropertyChanging("Data");
        this._Data = value;
        this.SendPropertyChanged("Data");
      }
    }
  }

  [DataMember]
  [ProtoMember(5015)]
  public virtual ScriptDocumentation ScriptDocumentation
  {
    get { return this._ScriptDocumentation; }
    set
    {
      if (this._ScriptDocumentation != value)
      {
        this.SendPropertyChanging("ScriptDocumentation");
        this._ScriptDocumentation = value;
        this.SendPropertyChanged("ScriptDocumentation");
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
