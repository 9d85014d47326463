using System;
using System.Collections.Generic;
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
  [SqlTable("STAMM_BAUKASTEN_CUSTOMDEFINITION")]
  public class ConstructionKitCustomDefinitionItem : IConstructionKitCustomDefinitionItem, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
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
    
    private Guid _ConstructionKitCustomDefinitionID;
    private string _CustomFieldName;
    private string _CustomFieldDescription;
    private string _CustomPropertyName;
    private string _CustomDataType;
    private int? _CustomFieldLength;
    private string _DataGroup;
    private DateTime? _CreateDate;
    private DateTime? _ModifyDate;
    private Guid? _CreatorID;
    private Guid? _ModifierID;
    private int? _SequentialNumber;
    private int? _CustomFieldScale;
    private IList<ConstructionKitCustomDefinitionValueItem> _ConstructionKitCustomDefinitionValueItems;
    private LBUser _Creator;
    private LBUser _Modifier;
    

		#region Constructors

    public ConstructionKitCustomDefinitionItem()
    {
      this._ConstructionKitCustomDefinitionValueItems = new List<ConstructionKitCustomDefinitionValueItem>();
    }

		#endregion

    [SqlColumn("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID")]
    [Key]
    [ProtoMember(501)]
    [Required, DataMember]
    public virtual Guid ConstructionKitCustomDefinitionID
    {
      get { return this._ConstructionKitCustomDefinitionID; }
      set
      {
        if (this._ConstructionKitCustomDefinitionID != value)
        {
          this.SendPropertyChanging("ConstructionKitCustomDefinitionID");
          this._ConstructionKitCustomDefinitionID = value;
          this.SendPropertyChanged("ConstructionKitCustomDefinitionID");
        }
      }
    }
    
    [SqlColumn("FIELDNAME")]
    [ProtoMember(502)]
    [StringLength(50), DataMember]
    public virtual string CustomFieldName
    {
      get { return this._CustomFieldName; }
      set
      {
        if (this._CustomFieldName != value)
        {
          this.SendPropertyChanging("CustomFieldName");
          this._CustomFieldName = value;
          this.SendPropertyChanged("CustomFieldName");
        }
      }
    }
    
    [SqlColumn("TERM_ID")]
    [ProtoMember(503)]
    [StringLength(500), DataMember]
    public virtual string CustomFieldDescription
    {
      get { return this._CustomFieldDescription; }
      set
      {
        if (this._CustomFieldDescription != value)
        {
          this.SendPropertyChanging("CustomFieldDescription");
          this._CustomFieldDescription = value;
          this.SendPropertyChanged("CustomFieldDescription");
        }
      }
    }
    
    [SqlColumn("PROPERTYNAME")]
    [ProtoMember(504)]
    [StringLength(100), DataMember]
    public virtual string CustomPropertyName
    {
      get { return this._CustomPropertyName; }
      set
      {
        if (this._CustomPropertyName != value)
        {
          this.SendPropertyChanging("CustomPropertyName");
          this._CustomPropertyName = value;
          this.SendPropertyChanged("CustomPropertyName");
        }
      }
    }
    
    [SqlColumn("DATATYPE")]
    [ProtoMember(505)]
    [StringLength(20), DataMember]
    public virtual string CustomDataType
    {
      get { return this._CustomDataType; }
      set
      {
        if (this._CustomDataType != value)
        {
          this.SendPropertyChanging("CustomDataType");
          this._CustomDataType = value;
          this.SendPropertyChanged("CustomDataType");
        }
      }
    }
    
    [SqlColumn("FIELDLENGTH")]
    [ProtoMember(506)]
    [DataMember]
    public virtual int? CustomFieldLength
    {
      get { return this._CustomFieldLength; }
      set
      {
        if (this._CustomFieldLength != value)
        {
          this.SendPropertyChanging("CustomFieldLength");
          this._CustomFieldLength = value;
          this.SendPropertyChanged("CustomFieldLength");
        }
      }
    }
    
    [SqlColumn("DATAGRP")]
    [ProtoMember(507)]
    [StringLength(30), DataMember]
    public virtual string DataGroup
    {
      get { return this._DataGroup; }
      set
      {
        if (this._DataGroup != value)
        {
          this.SendPropertyChanging("DataGroup");
          this._DataGroup = value;
          this.SendPropertyChanged("DataGroup");
        }
      }
    }
    
    [SqlColumn("REC_DATE")]
    [ProtoMember(508)]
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
    [ProtoMember(509)]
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
    [ProtoMember(510)]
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
    [ProtoMember(511)]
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
    
    [SqlColumn("LFD")]
    [ProtoMember(512)]
    [DataMember]
    public virtual int? SequentialNumber
    {
      get { return this._SequentialNumber; }
      set
      {
        if (this._SequentialNumber != value)
        {
          this.SendPropertyChanging("SequentialNumber");
          this._SequentialNumber = value;
          this.SendPropertyChanged("SequentialNumber");
        }
      }
    }
    
    [SqlColumn("FIELDSCALE")]
    [ProtoMember(513)]
    [DataMember]
    public virtual int? CustomFieldScale
    {
      get { return this._CustomFieldScale; }
      set
      {
        if (this._CustomFieldScale != value)
        {
          this.SendPropertyChanging("CustomFieldScale");
          this._CustomFieldScale = value;
          this.SendPropertyChanged("CustomFieldScale");
        }
      }
    }
    
    [ProtoMember(5014)]
    [DataMember]
    public virtual IList<ConstructionKitCustomDefinitionValueItem> ConstructionKitCustomDefinitionValueItems
    {
      get { return this._ConstructionKitCustomDefinitionValueItems; }
      set
      { this._ConstructionKitCustomDefinitionValueItems = value; }
    }
    
    [ProtoMember(5015)]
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
    
    [ProtoMember(5016)]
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
