/*
 * Defines two serializable entity classes that each map one database table: a custom value row
 * tied to a kit and a custom definition, and a kit header row with child collections. Table and
 * column names come from the SqlTable and SqlColumn attributes, ProtoBuf tags and DataContract
 * members make the same objects transferable by two serializers, and DataAnnotations attributes
 * mark keys, required fields and length limits. Almost every scalar or single-object setter raises
 * PropertyChanging, stores the value, then raises PropertyChanged, and only when the value
 * actually differs. The header's list properties are the exception: they are created empty in the
 * constructor and their setters raise no events.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  #region ConstructionKitCustomDefinitionValueItem

  /// <summary>
  /// Holds one custom value for one kit and one custom definition, with audit fields;
  /// IsReference=true makes DataContractSerializer keep object identity, so a graph where two
  /// values share one ConstructionKitItem instance deserializes with one shared instance rather
  /// than two copies.
  /// </summary>
  [global::System.Serializable]
  [global::System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  [SqlTable("STAMM_BAUKASTEN_CUSTOMVALUE")]
  [ProtoBuf.ProtoContract()]
  [global::System.Runtime.Serialization.DataContract(IsReference=true)]
  public class ConstructionKitCustomDefinitionValueItem : Interfaces.IConstructionKitCustomDefinitionValueItem, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ILBEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
  {
    #region Primitive Properties
    
    /// <summary>
    /// Primary key of the value row; Key and Required are metadata for validation or mapping, and
    /// nothing here generates or checks the Guid, so a new object starts with Guid.Empty until a
    /// caller assigns one.
    /// </summary>
    private  global::System.Guid _ConstructionKitCustomValuesItemID;
    /// <summary>
    /// The ProtoBuf tag numbers on this class, 501 to 508 for columns and 5009 to 5012 for
    /// references, identify each field in the binary stream; renumbering one stops data written
    /// with the old number from reading back into this property.
    /// </summary>
    [SqlColumn("STAMM_BAUKASTEN_CUSTOMVALUE_ID")]
    [Key]
    [Required()]
    [ProtoBuf.ProtoMember(501)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual global::System.Guid ConstructionKitCustomValuesItemID
    {
      get
      {
        return _ConstructionKitCustomValuesItemID;
      }
      set
      {
        // Guid comparison is by value, so assigning the same identifier again returns without
        // raising either event; listeners only hear about real changes.
        if (_ConstructionKitCustomValuesItemID != value)
        {
          // Changing is raised before the field is written so handlers can still read the old
          // value through the getter; Changed is raised afterwards, when the getter already
          // returns the new one.
          SendPropertyChanging("ConstructionKitCustomValuesItemID");
          _ConstructionKitCustomValuesItemID = value;
          SendPropertyChanged("ConstructionKitCustomValuesItemID");
        }
      }
    }
    
    /// <summary>
    /// Foreign key value only; setting it does not touch the ConstructionKitCustomDefinitionItem
    /// reference below, and setting that reference does not update this Guid, so callers must keep
    /// the two in step themselves.
    /// </summary>
    private  global::System.Guid _ConstructionKitCustomDefinitionID;
    [SqlColumn("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID")]
    [Required()]
    [ProtoBuf.ProtoMember(502)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual global::System.Guid ConstructionKitCustomDefinitionID
    {
      get
      {
        return _ConstructionKitCustomDefinitionID;
      }
      set
      {
        if (_ConstructionKitCustomDefinitionID != value)
        {
          SendPropertyChanging("ConstructionKitCustomDefinitionID");
          _ConstructionKitCustomDefinitionID = value;
          SendPropertyChanged("ConstructionKitCustomDefinitionID");
        }
      }
    }
    
    /// <summary>
    /// Same rule as the definition key: this Guid and the ConstructionKitItem reference are stored
    /// independently and nothing in this class synchronizes them.
    /// </summary>
    private  global::System.Guid _ConstructionKitID;
    [SqlColumn("STAMM_BAUKASTEN_ID")]
    [Required()]
    [ProtoBuf.ProtoMember(503)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual global::System.Guid ConstructionKitID
    {
      get
      {
        return _ConstructionKitID;
      }
      set
      {
        if (_ConstructionKitID != value)
        {
          SendPropertyChanging("ConstructionKitID");
          _ConstructionKitID = value;
          SendPropertyChanged("ConstructionKitID");
        }
      }
    }
    
    private  string _StringValue;
    [SqlColumn("CUSTOM_VALUE")]
    [ProtoBuf.ProtoMember(504)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual  string StringValue
    {
      get
      {
        return _StringValue;
      }
      set
      {
        // C# string inequality compares contents, so replacing "abc" with a different string
        // instance that also holds "abc" raises no events, while changing null to an empty string
        // does raise them.
        if (_StringValue != value)
        {
          SendPropertyChanging("StringValue");
          _StringValue = value;
          SendPropertyChanged("StringValue");
        }
      }
    }

    /// <summary>
    /// Nullable, so a row with no stored creation time keeps null here; the setter does not stamp
    /// the date itself, whoever saves the row has to fill it.
    /// </summary>
    private System.Nullable<global::System.DateTime> _CreateDate;
    [SqlColumn("REC_DATE")]
    [ProtoBuf.ProtoMember(505)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.DateTime> CreateDate
    {
      get
      {
        return _CreateDate;
      }
      set
      {
        // Lifted nullable comparison: null to null counts as equal and raises nothing, null to any
        // date counts as different and raises both events, and two equal dates raise nothing.
        if (_CreateDate != value)
        {
          SendPropertyChanging("CreateDate");
          _CreateDate = value;
          SendPropertyChanged("CreateDate");
        }
      }
    }
    
    private System.Nullable<global::System.DateTime> _ModifyDate;
    [SqlColumn("CHG_DATE")]
    [ProtoBuf.ProtoMember(506)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.DateTime> ModifyDate
    {
      get
      {
        return _ModifyDate;
      }
      set
      {
        if (_ModifyDate != value)
        {
          SendPropertyChanging("ModifyDate");
          _ModifyDate = value;
          SendPropertyChanged("ModifyDate");
        }
      }
    }
    
    /// <summary>
    /// Raw user key for the creator; it and the Creator object further down are separate fields,
    /// and changing one leaves the other as it was.
    /// </summary>
    private System.Nullable<global::System.Guid> _CreatorID;
    [SqlColumn("REC_USER")]
    [ProtoBuf.ProtoMember(507)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.Guid> CreatorID
    {
      get
      {
        return _CreatorID;
      }
      set
      {
        if (_CreatorID != value)
        {
          SendPropertyChanging("CreatorID");
          _CreatorID = value;
          SendPropertyChanged("CreatorID");
        }
      }
    }
    
    private System.Nullable<global::System.Guid> _ModifierID;
    [SqlColumn("CHG_USER")]
    [ProtoBuf.ProtoMember(508)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.Guid> ModifierID
    {
      get
      {
        return _ModifierID;
      }
      set
      {
        if (_ModifierID != value)
        {
          SendPropertyChanging("ModifierID");
          _ModifierID = value;
          SendPropertyChanged("ModifierID");
        }
      }
    }
    
    #endregion

    #region Navigation Properties
    
    /// <summary>
    /// Reference to the related kit item object; it carries no SqlColumn attribute, so the column
    /// mapping covers only the Guid keys above.
    /// </summary>
    private ConstructionKitItem _ConstructionKitItem;
    [ProtoBuf.ProtoMember(5009)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual ConstructionKitItem ConstructionKitItem
    {
      get
      {
        return _ConstructionKitItem;
      }
      set
      {
        // Object references are compared by identity, not content: assigning a freshly loaded
        // ConstructionKitItem with the same data as the current one still raises both events, and
        // assigning the very same instance raises none.
        if (!ReferenceEquals(_ConstructionKitItem, value))
        {
          SendPropertyChanging("ConstructionKitItem");
          _ConstructionKitItem = value;
          SendPropertyChanged("ConstructionKitItem");
        }
      }
    }
    
    private ConstructionKitCustomDefinitionItem _ConstructionKitCustomDefinitionItem;
    [ProtoBuf.ProtoMember(5010)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual ConstructionKitCustomDefinitionItem ConstructionKitCustomDefinitionItem
    {
      get
      {
        return _ConstructionKitCustomDefinitionItem;
      }
      set
      {
        if (!ReferenceEquals(_ConstructionKitCustomDefinitionItem, value))
        {
          SendPropertyChanging("ConstructionKitCustomDefinitionItem");
          _ConstructionKitCustomDefinitionItem = value;
          SendPropertyChanged("ConstructionKitCustomDefinitionItem");
        }
      }
    }

    /// <summary>
    /// Same identity rule as the other references; a new LBUser instance for the same user is
    /// treated as a change.
    /// </summary>
    private LBUser _Creator;
    [ProtoBuf.ProtoMember(5011)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual LBUser Creator
    {
      get
      {
        return _Creator;
      }
      set
      {
        if (!ReferenceEquals(_Creator, value))
        {
          SendPropertyChanging("Creator");
          _Creator = value;
          SendPropertyChanged("Creator");
        }
      }
    }
     
    private LBUser _Modifier;
    [ProtoBuf.ProtoMember(5012)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual LBUser Modifier
    {
      get
      {
        return _Modifier;
      }
      set
      {
        if (!ReferenceEquals(_Modifier, value))
        {
          SendPropertyChanging("Modifier");
          _Modifier = value;
          SendPropertyChanged("Modifier");
        }
      }
    }
    
    #endregion

    #region Implementation of INotifyPropertyChanging and INotifyPropertyChanged
    
    /// <summary>
    /// Virtual so a derived or proxy class can override subscription; handlers run synchronously on
    /// the thread that calls the setter.
    /// </summary>
    public virtual event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

    public virtual event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Reuses the single static args object instead of allocating one per call; no property setter
    /// in this class calls this overload.
    /// </summary>
    protected virtual void SendPropertyChanging()
    {
      // Copying the delegate into a local before the null test means a handler removed on another
      // thread between the test and the call cannot turn the invocation into a null dereference.
      global::System.ComponentModel.PropertyChangingEventHandler propertyChanging = this.PropertyChanging;
      if ((propertyChanging != null))
      {
        propertyChanging(this, emptyChangingEventArgs);
      }
    }
       
    /// <summary>
    /// Allocates new args carrying the property name, so a listener can tell which property is
    /// about to change; with no subscribers nothing is allocated.
    /// </summary>
    protected virtual void SendPropertyChanging(string propertyName)
    {
      global::System.ComponentModel.PropertyChangingEventHandler propertyChanging = this.PropertyChanging;
      if ((propertyChanging != null))
      {
        propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
      }
    }
        
    /// <summary>
    /// Mirror of the named Changing helper, raised after the backing field already holds the new
    /// value.
    /// </summary>
    protected virtual void SendPropertyChanged(string propertyName)
    {
      global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if ((propertyChanged != null))
      {
        propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// One shared instance for every object of this class, created once when the type is first
    /// used.
    /// </summary>
    private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
    #endregion

  }

  #endregion


  #region ConstructionKitHeader

  /// <summary>
  /// Header row for a kit, identified by MasterStructureID, with audit fields and four child lists;
  /// like the value class it keeps object identity under DataContractSerializer.
  /// </summary>
  [global::System.Serializable]
  [global::System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  [SqlTable("STAMM_BAUKASTENKP")]
  [ProtoBuf.ProtoContract()]
  [global::System.Runtime.Serialization.DataContract(IsReference=true)]
  public class ConstructionKitHeader : Interfaces.IConstructionKitHeader, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ILBEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
  {
    #region Primitive Properties
    
    /// <summary>
    /// Primary key; its column is STAMM_BAUKASTENKP_ID even though the property is named
    /// MasterStructureID, so queries that go through the mapping attributes must use this name.
    /// </summary>
    private  global::System.Guid _MasterStructureID;
    [SqlColumn("STAMM_BAUKASTENKP_ID")]
    [Key]
    [Required()]
    [ProtoBuf.ProtoMember(501)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual global::System.Guid MasterStructureID
    {
      get
      {
        return _MasterStructureID;
      }
      set
      {
        if (_MasterStructureID != value)
        {
          SendPropertyChanging("MasterStructureID");
          _MasterStructureID = value;
          SendPropertyChanged("MasterStructureID");
        }
      }
    }
    
    /// <summary>
    /// StringLength(100) is only metadata for validators; the setter accepts and stores a longer
    /// string without complaint, so the limit bites only where validation or the database applies
    /// it.
    /// </summary>
    private  string _Name;
    [SqlColumn("NAME")]
    [StringLength(100)]
    [ProtoBuf.ProtoMember(502)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual  string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        if (_Name != value)
        {
          SendPropertyChanging("Name");
          _Name = value;
          SendPropertyChanged("Name");
        }
      }
    }
    
    /// <summary>
    /// Stored as nullable ints rather than enums or bools, so null, 0 and other numbers are all
    /// distinct values that pass through unchanged; the setters accept any int.
    /// </summary>
    private System.Nullable<int> _ReleaseStatus;
    [SqlColumn("FREIG")]
    [ProtoBuf.ProtoMember(503)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<int> ReleaseStatus
    {
      get
      {
        return _ReleaseStatus;
      }
      set
      {
        if (_ReleaseStatus != value)
        {
          SendPropertyChanging("ReleaseStatus");
          _ReleaseStatus = value;
          SendPropertyChanged("ReleaseStatus");
        }
      }
    }
    
    private System.Nullable<int> _TypeOfMasterStructure;
    [SqlColumn("TYP")]
    [ProtoBuf.ProtoMember(504)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<int> TypeOfMasterStructure
    {
      get
      {
        return _TypeOfMasterStructure;
      }
      set
      {
        if (_TypeOfMasterStructure != value)
        {
          SendPropertyChanging("TypeOfMasterStructure");
          _TypeOfMasterStructure = value;
          SendPropertyChanged("TypeOfMasterStructure");
        }
      }
    }
    
    /// <summary>
    /// An int, not a bool, despite the Is prefix; any integer or null can be stored, and the class
    /// does not interpret the number.
    /// </summary>
    private System.Nullable<int> _IsUsedForCustomerConfigurator;
    [SqlColumn("CUSTOMERCONFIGURATOR")]
    [ProtoBuf.ProtoMember(505)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<int> IsUsedForCustomerConfigurator
    {
      get
      {
        return _IsUsedForCustomerConfigurator;
      }
      set
      {
        if (_IsUsedForCustomerConfigurator != value)
        {
          SendPropertyChanging("IsUsedForCustomerConfigurator");
          _IsUsedForCustomerConfigurator = value;
          SendPropertyChanged("IsUsedForCustomerConfigurator");
        }
      }
    }
    
    /// <summary>
    /// StringLength(10) is likewise advisory; the setter keeps whatever string it is given.
    /// </summary>
    private  string _STRID;
    [SqlColumn("STRID")]
    [StringLength(10)]
    [ProtoBuf.ProtoMember(506)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual  string STRID
    {
      get
      {
        return _STRID;
      }
      set
      {
        if (_STRID != value)
        {
          SendPropertyChanging("STRID");
          _STRID = value;
          SendPropertyChanged("STRID");
        }
      }
    }

    /// <summary>
    /// Header audit fields use tags 507 to 510 while the value class uses 505 to 508 for the same
    /// columns; tags are per class, so the two need not match.
    /// </summary>
    private System.Nullable<global::System.DateTime> _CreateDate;
    [SqlColumn("REC_DATE")]
    [ProtoBuf.ProtoMember(507)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.DateTime> CreateDate
    {
      get
      {
        return _CreateDate;
      }
      set
      {
        if (_CreateDate != value)
        {
          SendPropertyChanging("CreateDate");
          _CreateDate = value;
          SendPropertyChanged("CreateDate");
        }
      }
    }
    
    private System.Nullable<global::System.DateTime> _ModifyDate;
    [SqlColumn("CHG_DATE")]
    [ProtoBuf.ProtoMember(508)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.DateTime> ModifyDate
    {
      get
      {
        return _ModifyDate;
      }
      set
      {
        if (_ModifyDate != value)
        {
          SendPropertyChanging("ModifyDate");
          _ModifyDate = value;
          SendPropertyChanged("ModifyDate");
        }
      }
    }
    
    private System.Nullable<global::System.Guid> _CreatorID;
    [SqlColumn("REC_USER")]
    [ProtoBuf.ProtoMember(509)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.Guid> CreatorID
    {
      get
      {
        return _CreatorID;
      }
      set
      {
        if (_CreatorID != value)
        {
          SendPropertyChanging("CreatorID");
          _CreatorID = value;
          SendPropertyChanged("CreatorID");
        }
      }
    }
    
    private System.Nullable<global::System.Guid> _ModifierID;
    [SqlColumn("CHG_USER")]
    [ProtoBuf.ProtoMember(510)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual System.Nullable<global::System.Guid> ModifierID
    {
      get
      {
        return _ModifierID;
      }
      set
      {
        if (_ModifierID != value)
        {
          SendPropertyChanging("ModifierID");
          _ModifierID = value;
          SendPropertyChanged("ModifierID");
        }
      }
    }

    #endregion

    #region Navigation Properties
    
    /// <summary>
    /// The list setters below skip the equality check and both events: replacing a whole list, or
    /// adding to it, is invisible to PropertyChanged listeners.
    /// </summary>
    private  System.Collections.Generic.IList<FO_CONFIGURATORKP> _FO_CONFIGURATORKP;
    [DataMember]
    [ProtoBuf.ProtoMember(5011)]
    public virtual System.Collections.Generic.IList<FO_CONFIGURATORKP> FO_CONFIGURATORKP
    {
      get
      {
        return _FO_CONFIGURATORKP;
      }
      set
      {
        // Stores whatever list is passed, including null, so code that reads this property after
        // someone assigns null must handle a null list.
        _FO_CONFIGURATORKP=value;
      }
    }
    
    private  System.Collections.Generic.IList<Element> _Elements;
    [DataMember]
    [ProtoBuf.ProtoMember(5012)]
    public virtual System.Collections.Generic.IList<Element> Elements
    {
      get
      {
        return _Elements;
      }
      set
      {
        _Elements=value;
      }
    }
    
    /// <summary>
    /// Child kit items of this header; the list is held by reference, so items added through the
    /// getter change this object's contents directly.
    /// </summary>
    private  System.Collections.Generic.IList<ConstructionKitItem> _ConstructionKitItems;
    [DataMember]
    [ProtoBuf.ProtoMember(5013)]
    public virtual System.Collections.Generic.IList<ConstructionKitItem> ConstructionKitItems
    {
      get
      {
        return _ConstructionKitItems;
      }
      set
      {
        _ConstructionKitItems=value;
      }
    }
    
    private  System.Collections.Generic.IList<CombinationMatrixConstraint> _STAMM_BAUKASTEN_CONSTRAINTS;
    [DataMember]
    [ProtoBuf.ProtoMember(5014)]
    public virtual System.Collections.Generic.IList<CombinationMatrixConstraint> STAMM_BAUKASTEN_CONSTRAINTS
    {
      get
      {
        return _STAMM_BAUKASTEN_CONSTRAINTS;
      }
      set
      {
        _STAMM_BAUKASTEN_CONSTRAINTS=value;
      }
    }

    /// <summary>
    /// Identity-compared like the references in the value class; assigning a different instance for
    /// the same user raises both events.
    /// </summary>
    private LBUser _Creator;
    [ProtoBuf.ProtoMember(5015)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual LBUser Creator
    {
      get
      {
        return _Creator;
      }
      set
      {
        if (!ReferenceEquals(_Creator, value))
        {
          SendPropertyChanging("Creator");
          _Creator = value;
          SendPropertyChanged("Creator");
        }
      }
    }
     
    private LBUser _Modifier;
    [ProtoBuf.ProtoMember(5016)]
    [global::System.Runtime.Serialization.DataMember]
    public virtual LBUser Modifier
    {
      get
      {
        return _Modifier;
      }
      set
      {
        if (!ReferenceEquals(_Modifier, value))
        {
          SendPropertyChanging("Modifier");
          _Modifier = value;
          SendPropertyChanged("Modifier");
        }
      }
    }
    
    #endregion

    #region Constructors
    
    /// <summary>
    /// Starts every list empty so callers can Add without a null check; DataContractSerializer does
    /// not run constructors, so an object it creates gets its lists only from the incoming data.
    /// </summary>
    public ConstructionKitHeader()
    {
      this._FO_CONFIGURATORKP = new System.Collections.Generic.List<FO_CONFIGURATORKP>();
      this._Elements = new System.Collections.Generic.List<Element>();
      this._ConstructionKitItems = new System.Collections.Generic.List<ConstructionKitItem>();
      this._STAMM_BAUKASTEN_CONSTRAINTS = new System.Collections.Generic.List<CombinationMatrixConstraint>();
    }

    #endregion

    #region Implementation of INotifyPropertyChanging and INotifyPropertyChanged
    
    /// <summary>
    /// Header events behave exactly like the value class's: synchronous, raised only by the helpers
    /// below, and overridable because they are virtual.
    /// </summary>
    public virtual event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

    public virtual event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Uses the shared static args below; the header's setters call only the named overload.
    /// </summary>
    protected virtual void SendPropertyChanging()
    {
      global::System.ComponentModel.PropertyChangingEventHandler propertyChanging = this.PropertyChanging;
      if ((propertyChanging != null))
      {
        propertyChanging(this, emptyChangingEventArgs);
      }
    }
       
    protected virtual void SendPropertyChanging(string propertyName)
    {
      global::System.ComponentModel.PropertyChangingEventHandler propertyChanging = this.PropertyChanging;
      if ((propertyChanging != null))
      {
        propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
      }
    }
        
    /// <summary>
    /// Called from scalar and user-reference setters only, never from the list setters.
    /// </summary>
    protected virtual void SendPropertyChanged(string propertyName)
    {
      global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if ((propertyChanged != null))
      {
        propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Separate static instance from the value class's, shared by all header objects and created on
    /// first use of this type.
    /// </summary>
    private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
    #endregion

  }

  #endregion

}
