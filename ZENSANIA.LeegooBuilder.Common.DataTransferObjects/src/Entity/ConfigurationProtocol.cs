using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  [GeneratedCode("Devart Entity Developer", "")]
  [DataContract(IsReference=true), Serializable, ProtoContract]
  [SqlTable("KONFIG_PROTOKOLL")]
  public class ConfigurationProtocol : IConfigurationProtocol, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
  {
		#region Event Handling
		
    public virtual event PropertyChangingEventHandler PropertyChanging;
    public virtual event PropertyChangedEventHandler PropertyChanged;

    protected virtual void SendPropertyChanging()
    {
      if (this.PropertyChanging != null)
        this.PropertyChanging(this, emptyChangingEventArgs);
    }
    protected virtual void SendPropertyChanging(String propertyName)
    {
      if (this.PropertyChanging != null)
        this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
    }
    protected virtual void SendPropertyChanged(String propertyName)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
		#endregion
    
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    
    private Guid _ConfigurationProtocolID;
    private string _PropertyName;
    private string _Action;
    private Guid? _ReferenceID;
    private string _Language;
    private string _OldValue;
    private string _NewValue;
    private string _Information;
    private DateTime? _CreateDate;
    private DateTime? _ModifyDate;
    private Guid? _CreatorID;
    private Guid? _ModifierID;
    private string _Comment;
    private LBUser _Creator;
    private LBUser _Modifier;
    

		#region Constructors

    public ConfigurationProtocol()
    {
    }

		#endregion

    [SqlColumn("KONFIG_PROTOKOLL_ID")]
    [Key]
    [ProtoMember(501)]
    [Required, DataMember]
    public virtual Guid ConfigurationProtocolID
    {
      get { return this._ConfigurationProtocolID; }
      set
      {
        if (this._ConfigurationProtocolID != value)
        {
          this.SendPropertyChanging("ConfigurationProtocolID");
          this._ConfigurationProtocolID = value;
          this.SendPropertyChanged("ConfigurationProtocolID");
        }
      }
    }
    
    [SqlColumn("PROPERTYNAME")]
    [ProtoMember(502)]
    [StringLength(100), DataMember]
    public virtual string PropertyName
    {
      get { return this._PropertyName; }
      set
      {
        if (this._PropertyName != value)
        {
          this.SendPropertyChanging("PropertyName");
          this._PropertyName = value;
          this.SendPropertyChanged("PropertyName");
        }
      }
    }
    
    [SqlColumn("ACTION")]
    [ProtoMember(503)]
    [StringLength(3), DataMember]
    public virtual string Action
    {
      get { return this._Action; }
      set
      {
        if (this._Action != value)
        {
          this.SendPropertyChanging("Action");
          this._Action = value;
          this.SendPropertyChanged("Action");
        }
      }
    }
    
    [SqlColumn("REFERENCEID")]
    [ProtoMember(504)]
    [DataMember]
    public virtual Guid? ReferenceID
    {
      get { return this._ReferenceID; }
      set
      {
        if (this._ReferenceID != value)
        {
          this.SendPropertyChanging("ReferenceID");
          this._ReferenceID = value;
          this.SendPropertyChanged("ReferenceID");
        }
      }
    }
    
    [SqlColumn("LANGUAGE")]
    [ProtoMember(505)]
    [StringLength(5), DataMember]
    public virtual string Language
    {
      get { return this._Language; }
      set
      {
        if (this._Language != value)
        {
          this.SendPropertyChanging("Language");
          this._Language = value;
          this.SendPropertyChanged("Language");
        }
      }
    }
    
    [SqlColumn("OLDVALUE")]
    [ProtoMember(506)]
    [StringLength(1000), DataMember]
    public virtual string OldValue
    {
      get { return this._OldValue; }
      set
      {
        if (this._OldValue != value)
        {
          this.SendPropertyChanging("OldValue");
          this._OldValue = value;
          this.SendPropertyChanged("OldValue");
        }
      }
    }
    
    [SqlColumn("NEWVALUE")]
    [ProtoMember(507)]
    [StringLength(1000), DataMember]
    public virtual string NewValue
    {
      get { return this._NewValue; }
      set
      {
        if (this._NewValue != value)
        {
          this.SendPropertyChanging("NewValue");
          this._NewValue = value;
          this.SendPropertyChanged("NewValue");
        }
      }
    }
    
    [SqlColumn("INFORMATION")]
    [ProtoMember(508)]
    [StringLength(1000), DataMember]
    public virtual string Information
    {
      get { return this._Information; }
      set
      {
        if (this._Information != value)
        {
          this.SendPropertyChanging("Information");
          this._Information = value;
          this.SendPropertyChanged("Information");
        }
      }
    }
    
    [SqlColumn("REC_DATE")]
    [ProtoMember(509)]
    [DataMember]
    public virtual DateTime? CreateDate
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
    [ProtoMember(510)]
    [DataMember]
    public virtual DateTime? ModifyDate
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
    [ProtoMember(511)]
    [DataMember]
    public virtual Guid? CreatorID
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
    [ProtoMember(512)]
    [DataMember]
    public virtual Guid? ModifierID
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
    
    [SqlColumn("COMMENT")]
    [ProtoMember(513)]
    [StringLength(200), DataMember]
    public virtual string Comment
    {
      get { return this._Comment; }
      set
      {
        if (this._Comment != value)
        {
          this.SendPropertyChanging("Comment");
          this._Comment = value;
          this.SendPropertyChanged("Comment");
        }
      }
    }
    
    [ProtoMember(5014)]
    [DataMember]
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
    
    [ProtoMember(5015)]
    [DataMember]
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
   }
}
