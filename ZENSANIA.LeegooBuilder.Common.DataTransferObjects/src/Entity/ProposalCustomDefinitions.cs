/*
 * Represents one custom definition record: its descriptive columns, audit stamps, the list of
 * value records that belong to it, and the users who created and last changed it. Every setter
 * except the one for ProposalCustomValues compares the incoming value with its backing field. Only
 * when they differ does it call SendPropertyChanging, store the value, then call
 * SendPropertyChanged, so PropertyChanging handlers can still read the old value. The class is
 * marked for both DataContract and protobuf serialization, where the numeric ProtoMember tags, not
 * the property names, identify each field.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  [Serializable, GeneratedCode("Devart Entity Developer", "")]
  [SqlTable("KONFIG_BELEG_CUSTOMDEFINITION")]
  [DataContract(IsReference = true)]
  [ProtoContract]
  public partial class ProposalCustomDefinitions : ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
  {

    /// <summary>
    /// One shared argument object with an empty property name, used only by the parameterless
    /// SendPropertyChanging overload. By the INotifyPropertyChanged convention an empty name means
    /// any property may have changed, and sharing the instance avoids an allocation per call.
    /// </summary>
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    private System.Guid _ProposalCustomDefinitionID;
    private string _CustomFieldName;
    private string _CustomFieldDescription;
    private string _CustomPropertyName;
    private string _CustomDataType;
    private int? _CustomFieldLength;
    private string _DataGroup;
    private DateTime? _CreateDate;
    private DateTime? _ModifyDate;
    private System.Guid? _CreatorID;
    private System.Guid? _ModifierID;
    private int? _SequentialNumber;
    private int? _CustomFieldScale;

    /// <summary>
    /// Each child value also references this definition back, and DataContract(IsReference = true)
    /// on both types lets the serializer write that cycle once instead of recursing into it.
    /// </summary>
    private IList<ProposalCustomValues> _ProposalCustomValues;

    private LBUser _Creator;
    private LBUser _Modifier;

    public ProposalCustomDefinitions()
    {
      // Starting with an empty list lets a new definition take values without a null check; the
      // getter returns null only after a caller assigns null through the setter.
      _ProposalCustomValues = new List<ProposalCustomValues>();
    }

    /// <summary>
    /// The ProtoMember tags of this class run from 501 to 513 for columns and from 5014 to 5016 for
    /// associations; changing a tag breaks reading data written with the old number.
    /// </summary>
    [SqlColumn("KONFIG_BELEG_CUSTOMDEFINITION_ID")]
    [ProtoMember(501)]
    [Key]
    [Required]
    [DataMember]
    public virtual Guid ProposalCustomDefinitionID
    {
      get { return _ProposalCustomDefinitionID; }
      set
      {
        // Guid != compares by value, so assigning the current ID again raises no events.
        if (_ProposalCustomDefinitionID != value)
        {
          this.SendPropertyChanging("ProposalCustomDefinitionID");
          _ProposalCustomDefinitionID = value;
          this.SendPropertyChanged("ProposalCustomDefinitionID");
        }
      }
    }

    /// <summary>
    /// StringLength(50) is honoured only by validation that reads data annotations; the setter
    /// itself stores a string of any length.
    /// </summary>
    [SqlColumn("FIELDNAME")]
    [ProtoMember(502)]
    [StringLength(50)]
    [DataMember]
    public virtual string CustomFieldName
    {
      get { return _CustomFieldName; }
      set
      {
        // String != compares contents, not instances, so an equal string held in a different
        // object counts as no change and raises nothing.
        if (_CustomFieldName != value)
        {
          this.SendPropertyChanging("CustomFieldName");
          _CustomFieldName = value;
          this.SendPropertyChanged("CustomFieldName");
        }
      }
    }

    [SqlColumn("TERM_ID")]
    [ProtoMember(503)]
    [StringLength(500)]
    [DataMember]
    public virtual string CustomFieldDescription
    {
      get { return _CustomFieldDescription; }
      set
      {
        if (_CustomFieldDescription != value)
        {
          this.SendPropertyChanging("CustomFieldDescription");
          _CustomFieldDescription = value;
          this.SendPropertyChanged("CustomFieldDescription");
        }
      }
    }

    [SqlColumn("PROPERTYNAME")]
    [ProtoMember(504)]
    [StringLength(100)]
    [DataMember]
    public virtual string CustomPropertyName
    {
      get { return _CustomPropertyName; }
      set
      {
        if (_CustomPropertyName != value)
        {
          this.SendPropertyChanging("CustomPropertyName");
          _CustomPropertyName = value;
          this.SendPropertyChanged("CustomPropertyName");
        }
      }
    }

    [SqlColumn("DATATYPE")]
    [ProtoMember(505)]
    [StringLength(20)]
    [DataMember]
    public virtual string CustomDataType
    {
      get { return _CustomDataType; }
      set
      {
        if (_CustomDataType != value)
        {
          this.SendPropertyChanging("CustomDataType");
          _CustomDataType = value;
          this.SendPropertyChanged("CustomDataType");
        }
      }
    }

    [SqlColumn("FIELDLENGTH")]
    [ProtoMember(506)]
    [DataMember]
    public virtual int? CustomFieldLength
    {
      get { return _CustomFieldLength; }
      set
      {
        // Lifted != on int? treats two nulls as equal and raises nothing, while null and any
        // number, 0 included, differ; for example, changing 0 to null raises both events.
        if (_CustomFieldLength != value)
        {
          this.SendPropertyChanging("CustomFieldLength");
          _CustomFieldLength = value;
          this.SendPropertyChanged("CustomFieldLength");
        }
      }
    }

    [SqlColumn("DATAGRP")]
    [ProtoMember(507)]
    [StringLength(30)]
    [DataMember]
    public virtual string DataGroup
    {
      get { return _DataGroup; }
      set
      {
        if (_DataGroup != value)
        {
          this.SendPropertyChanging("DataGroup");
          _DataGroup = value;
          this.SendPropertyChanged("DataGroup");
        }
      }
    }

    /// <summary>
    /// No code here stamps the audit dates or user IDs; each keeps whatever a caller or
    /// deserializer assigns.
    /// </summary>
    [SqlColumn("REC_DATE")]
    [ProtoMember(508)]
    [DataMember]
    public virtual DateTime? CreateDate
    {
      get { return _CreateDate; }
      set
      {
        if (_CreateDate != value)
        {
          this.SendPropertyChanging("CreateDate");
          _CreateDate = value;
          this.SendPropertyChanged("CreateDate");
        }
      }
    }

    [SqlColumn("CHG_DATE")]
    [ProtoMember(509)]
    [DataMember]
    public virtual DateTime? ModifyDate
    {
      get { return _ModifyDate; }
      set
      {
        if (_ModifyDate != value)
        {
          this.SendPropertyChanging("ModifyDate");
          _ModifyDate = value;
          this.SendPropertyChanged("ModifyDate");
        }
      }
    }

    /// <summary>
    /// Setting CreatorID does not update Creator, nor the reverse, so code that changes one must
    /// keep the other consistent itself.
    /// </summary>
    [SqlColumn("REC_USER")]
    [ProtoMember(510)]
    [DataMember]
    public virtual Guid? CreatorID
    {
      get { return _CreatorID; }
      set
      {
        if (_CreatorID != value)
        {
          this.SendPropertyChanging("CreatorID");
          _CreatorID = value;
          this.SendPropertyChanged("CreatorID");
        }
      }
    }

    [SqlColumn("CHG_USER")]
    [ProtoMember(511)]
    [DataMember]
    public virtual Guid? ModifierID
    {
      get { return _ModifierID; }
      set
      {
        if (_ModifierID != value)
        {
          this.SendPropertyChanging("ModifierID");
          _ModifierID = value;
          this.SendPropertyChanged("ModifierID");
        }
      }
    }

    [SqlColumn("LFD")]
    [ProtoMember(512)]
    [DataMember]
    public virtual int? SequentialNumber
    {
      get { return _SequentialNumber; }
      set
      {
        if (_SequentialNumber != value)
        {
          this.SendPropertyChanging("SequentialNumber");
          _SequentialNumber = value;
          this.SendPropertyChanged("SequentialNumber");
        }
      }
    }

    [SqlColumn("FIELDSCALE")]
    [ProtoMember(513)]
    [DataMember]
    public virtual int? CustomFieldScale
    {
      get { return _CustomFieldScale; }
      set
      {
        if (_CustomFieldScale != value)
        {
          this.SendPropertyChanging("CustomFieldScale");
          _CustomFieldScale = value;
          this.SendPropertyChanged("CustomFieldScale");
        }
      }
    }

    #region Associations

    /// <summary>
    /// Association on ProposalCustomDefinition [ProposalCustomDefinitions.ProposalCustomDefinitionID, ProposalCustomValue.ProposalCustomDefinitionID, 0..*]
    /// </summary>
    [ProtoMember(5014)]
    [DataMember]
    public virtual IList<ProposalCustomValues> ProposalCustomValues
    {
      get { return _ProposalCustomValues; }
      set
      {
        // Swaps the list reference directly, with no comparison and no PropertyChanging or
        // PropertyChanged events, so listeners learn nothing when the whole list is replaced.
        // Items added to or removed from the list are not reported by this class either.
        _ProposalCustomValues = value;
      }
    }

    /// <summary>
    /// Association on Creator [Creator.LoginID, Creator.LoginID, 0..1]
    /// </summary>
    [ProtoMember(5015)]
    [DataMember]
    public virtual LBUser Creator
    {
      get { return _Creator; }
      set
      {
        // LBUser is compared with !=, which for a class without its own operator overload is
        // reference identity, so assigning a separate but equal LBUser object still raises both
        // events.
        if (_Creator != value)
        {
          this.SendPropertyChanging("Creator");
          _Creator = value;
          this.SendPropertyChanged("Creator");
        }
      }
    }

    /// <summary>
    /// Association on Modifier [Modifier.LoginID, Modifier.LoginID, 0..1]
    /// </summary>
    [ProtoMember(5016)]
    [DataMember]
    public virtual LBUser Modifier
    {
      get { return _Modifier; }
      set
      {
        if (_Modifier != value)
        {
          this.SendPropertyChanging("Modifier");
          _Modifier = value;
          this.SendPropertyChanged("Modifier");
        }
      }
    }

    #endregion Associations

    #region PropertyChanging/PropertyChanged events

    public virtual event PropertyChangingEventHandler PropertyChanging;
    public virtual event PropertyChangedEventHandler PropertyChanged;

    protected virtual void SendPropertyChanging()
    {
      // With no subscribers the event field is null, so a setter used before anyone subscribes
      // only stores its value.
      if ((PropertyChanging != null))
      {
        PropertyChanging(this, emptyChangingEventArgs);
      }
    }

    protected virtual void SendPropertyChanging(string propertyName)
    {
      if ((PropertyChanging != null))
      {
        // A new argument object carries the literal name each setter passes; renaming a property
        // without renaming that literal leaves listeners watching a name that no longer exists.
        PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }

    protected virtual void SendPropertyChanged(String propertyName)
    {
      if ((PropertyChanged != null))
      {
        // Raised only after the setter has stored the new value, so handlers that read the
        // property see the updated state.
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
