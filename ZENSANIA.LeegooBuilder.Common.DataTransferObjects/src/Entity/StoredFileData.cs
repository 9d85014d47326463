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
public class StoredFileData 
    : INotifyPropertyChanging, INotifyPropertyChanged
{

  #region Private Fields

  private Guid _StoredFileID;

  private byte[] _Bytes;

  #endregion

  #region Constructors

  public StoredFileData(byte[] bytes)
    : this()
  {
    this.Bytes = bytes;
  }

  public StoredFileData()
  {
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

  [SqlColumn("FILEDATA")]
  [DataMember]
  [ProtoMember(502)]
  [Required]
  public byte[] Bytes
  {
    get { return this._Bytes; }
    set
    {
      if (this._Bytes != value)
      {
        this.SendPropertyChanging("Bytes");
        this._Bytes = value;
        this.SendPropertyChanged("Bytes");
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
