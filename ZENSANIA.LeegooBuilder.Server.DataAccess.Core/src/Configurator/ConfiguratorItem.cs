/*
 * Maps one row of table FO_CONFIGURATORKP to a serializable entity. Public fields carry the column
 * mappings, and matching properties wrap them. Every scalar setter does nothing when the value is
 * equal; otherwise it raises PropertyChanging, hands the old value to the ChangeTracker, assigns,
 * and calls SendPropertyChanged, which also marks the item Modified. Navigation setters only raise
 * events, except ConstructionKitHeader and AttributeDefinition, which also keep their ID columns
 * in step and record their own original values. The deserialization callbacks toggle
 * IsDeserializing so this syncing is skipped while a serializer fills the object. The
 * BoolProperties string packs several flags by character position.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Data;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
  [DataContract()]
  [DatabaseTableMappingAttribute("FO_CONFIGURATORKP")]
  public partial class ConfiguratorItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged,IControlFields,IBaseControlFields
  {
    private IConfiguratorRepository configuratorRepository;
    /// <summary>
    /// The public backing fields repeat the mapping attributes of their properties; writing a field
    /// directly skips the events, the recorded original value and the Modified state.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "FO_CONFIGURATORKP_ID", IsPrimaryKey = true)]
    public global::System.Guid _ConfiguratorID;

    [DatabaseFieldMapping(DbField = "KFID")]
    [DatabaseFieldSize(10)]
    public string _KFID;

    [DatabaseFieldMapping(DbField = "KFCODE")]
    [DatabaseFieldSize(50)]
    public string _Name;

    [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID")]
    public Guid? _MasterStructureID;

    [DatabaseFieldMapping(DbField = "KFBENENN")]
    [DatabaseFieldSize(250)]
    public string _Description;

    /// <summary>
    /// Stored as a nullable int; IsTypeAttributeDefinition treats only the value 1 as true.
    /// </summary>
    [DatabaseFieldMapping(DbField = "TOPFKZ")]
    public int? _IsAttributeDefinition;

    [DatabaseFieldMapping(DbField = "TOPFID")]
    public Guid? _AttributeDefinitionID;

    [DatabaseFieldMapping(DbField = "PRODCODEMASK")]
    [DatabaseFieldSize(50)]
    public string _ProductCodeMask;

    [DatabaseFieldMapping(DbField = "VARICODEMASK")]
    [DatabaseFieldSize(50)]
    public string _VariantCodeMask;

    [DatabaseFieldMapping(DbField = "INFOTEXT")]
    [DatabaseFieldSize(2000)]
    public string _InfoText;

    [DatabaseFieldMapping(DbField = "HASGUI")]
    public int? _HasGUI;

    [DatabaseFieldMapping(DbField = "RULETEXT")]
    [DatabaseFieldSize(250)]
    public string _RuleText;

    /// <summary>
    /// Each character position holds one flag, read and written through the private indexer below;
    /// positions 0 to 9 fit the size of 10.
    /// </summary>
    [DatabaseFieldMapping(DbField = "BOOLPROPERTIES")]
    [DatabaseFieldSize(10)]
    public string _BoolProperties;

    [DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? _CreateDate;

    [DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? _ModifyDate;

    [DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? _Creator;

    [DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? _Modifier;

    [DatabaseFieldMapping(DbField = "CONFIGURINGEXPANDLEVEL")]
    public int? _ConfiguringExpandLevel;

    [DatabaseFieldMapping(DbField = "BUSIFIELD")]
    public int? _BusinessField;

    [DatabaseFieldMapping(DbField = "DEPARTMENT")]
    public int? _Department;

    #region bool eigenschaften
    /// <summary>
    /// Null or any value other than 1 reads as false; setting always writes 1 or 0, never null.
    /// </summary>
    public bool HasGUIConfigurator { get { return HasGUI.GetValueOrDefault() == 1; } set { HasGUI = (value ? (int?)1 : (int?)0); } }
    /// <summary>
    /// Reads position boolPropertyIndex of BoolProperties. Only the character '1' counts as true,
    /// so null, a space, '0' or an index past the end all read false; ElementAtOrDefault yields the
    /// default char there instead of throwing.
    /// </summary>
    bool this[int boolPropertyIndex]
    {
      get
      {
        return BoolProperties == null ? false : BoolProperties.ElementAtOrDefault(boolPropertyIndex) == '1';
      }
      set
      {
        // Setting pads with spaces so the index exists. For example, "1" with index 6 set true
        // pads to seven characters and gives "1     1". Clearing writes a space rather than '0'.
        // The result goes through the BoolProperties setter, so it is tracked like any other
        // column.
        var boolProperties = BoolProperties ?? string.Empty;
        if (boolProperties.Length <= boolPropertyIndex)
        {
          boolProperties = boolProperties.PadRight(boolPropertyIndex + 1);
        }
        var charArray = boolProperties.ToCharArray();
        charArray[boolPropertyIndex] = value ? '1' : ' ';
        BoolProperties = new string(charArray);
      }
    }
    /// <summary>
    /// Flag positions used here are 0 to 3 and 6 to 9; positions 4 and 5 are not touched by these
    /// properties.
    /// </summary>
    public bool HasConfirmBeforeConfiguring { get { return this[0]; } set { this[0] = value; } }
    public bool IsRealTimeConfiguring { get { return this[1]; } set { this[1] = value; } }
    public bool HasRegeneration { get { return this[2]; } set { this[2] = value; } }
    public bool HasPreventElementScriptExecution { get { return this[3]; } set { this[3] = value; } }
    public bool IsAutomaticConfiguring { get { return this[6]; } set { this[6] = value; } }
    public bool IsTypeAttributeDefinition { get { return IsAttributeDefinition.GetValueOrDefault() == 1; } }
    public bool IsRealTimeCalculation { get { return this[7]; } set { this[7] = value; } }
    public bool IsSuppressProgressbarWhileConfiguring { get { return this[8]; } set { this[8] = value; } }
    public bool IsSuppressProgressbarWhileOpeningConfigurator { get { return this[9]; } set { this[9] = value; } }
    #endregion

    /// <summary>
    /// These read through RootElement and are null while RootElement is null.
    /// </summary>
    public int? RootElementBusinessField { get { return RootElement?.BusinessField; } }
    public int? RootElementDepartment { get { return RootElement?.Department; } }
    public Guid? RootElementProductGroupID { get { return RootElement?.ProductGroupID; } }

    public ConfiguratorItem()
    {
    }

    /// <summary>
    /// Chains to the parameterless constructor, then keeps the repository for later use through
    /// ConfiguratorRepository.
    /// </summary>
    public ConfiguratorItem(IConfiguratorRepository configuratorRepository) : this()
    {
      this.configuratorRepository = configuratorRepository;
    }

    public IConfiguratorRepository ConfiguratorRepository
    {
      get
      {
        return configuratorRepository;
      }

      set
      {
        configuratorRepository = value;
      }
    }

    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "FO_CONFIGURATORKP_ID", IsPrimaryKey = true)]
    public Guid ConfiguratorID
    {
      get
      {
        return _ConfiguratorID;
      }

      set
      {
        // The ID is the primary key. PropertyChanging is raised before the check, so if the throw
        // happens, listeners see Changing with no matching Changed. No original value is recorded
        // for the key.
        if (_ConfiguratorID != value)
        {
          SendPropertyChanging(nameof(ConfiguratorID));
          if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
          {
            throw new InvalidOperationException("The property 'ConfiguratorID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
          }

          _ConfiguratorID = value;
          SendPropertyChanged(nameof(ConfiguratorID));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "KFID")]
    [DatabaseFieldSize(10)]
    public string KFID
    {
      get
      {
        return _KFID;
      }

      set
      {
        if (_KFID != value)
        {
          SendPropertyChanging(nameof(KFID));
          // The old value is recorded before the field is overwritten, so the tracker sees the
          // value the change started from.
          ChangeTracker.RecordOriginalValue(nameof(KFID), _KFID);
          _KFID = value;
          SendPropertyChanged(nameof(KFID));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "KFCODE")]
    [DatabaseFieldSize(50)]
    public string Name
    {
      get
      {
        return _Name;
      }

      set
      {
        if (_Name != value)
        {
          SendPropertyChanging(nameof(Name));
          ChangeTracker.RecordOriginalValue(nameof(Name), _Name);
          _Name = value;
          SendPropertyChanged(nameof(Name));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID")]
    public Guid? MasterStructureID
    {
      get
      {
        return _MasterStructureID;
      }

      set
      {
        if (_MasterStructureID != value)
        {
          SendPropertyChanging(nameof(MasterStructureID));
          ChangeTracker.RecordOriginalValue(nameof(MasterStructureID), _MasterStructureID);
          // Outside deserialization, a loaded header whose MasterStructureID no longer matches the
          // new ID is dropped, so the reference and the ID cannot disagree.
          if (!IsDeserializing)
          {
            if (ConstructionKitHeader != null && ConstructionKitHeader.MasterStructureID != value)
              ConstructionKitHeader = null;
          }
          _MasterStructureID = value;
          SendPropertyChanged(nameof(MasterStructureID));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "KFBENENN")]
    [DatabaseFieldSize(250)]
    public string Description
    {
      get
      {
        return _Description;
      }

      set
      {
        if (_Description != value)
        {
          SendPropertyChanging(nameof(Description));
          ChangeTracker.RecordOriginalValue(nameof(Description), _Description);
          _Description = value;
          SendPropertyChanged(nameof(Description));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "TOPFKZ")]
    public int? IsAttributeDefinition
    {
      get
      {
        return _IsAttributeDefinition;
      }

      set
      {
        if (_IsAttributeDefinition != value)
        {
          SendPropertyChanging(nameof(IsAttributeDefinition));
          ChangeTracker.RecordOriginalValue(nameof(IsAttributeDefinition), _IsAttributeDefinition);
          _IsAttributeDefinition = value;
          SendPropertyChanged(nameof(IsAttributeDefinition));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "TOPFID")]
    public Guid? AttributeDefinitionID
    {
      get
      {
        return _AttributeDefinitionID;
      }

      set
      {
        if (_AttributeDefinitionID != value)
        {
          SendPropertyChanging(nameof(AttributeDefinitionID));
          ChangeTracker.RecordOriginalValue(nameof(AttributeDefinitionID), _AttributeDefinitionID);
          if (!IsDeserializing)
          {
            // Same rule as MasterStructureID: the referenced item is dropped when its
            // ConfiguratorID differs from the new ID.
            if (AttributeDefinition != null && AttributeDefinition.ConfiguratorID != value)
              AttributeDefinition = null;
          }
          _AttributeDefinitionID = value;
          SendPropertyChanged(nameof(AttributeDefinitionID));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "PRODCODEMASK")]
    [DatabaseFieldSize(50)]
    public string ProductCodeMask
    {
      get
      {
        return _ProductCodeMask;
      }

      set
      {
        if (_ProductCodeMask != value)
        {
          SendPropertyChanging(nameof(ProductCodeMask));
          ChangeTracker.RecordOriginalValue(nameof(ProductCodeMask), _ProductCodeMask);
          _ProductCodeMask = value;
          SendPropertyChanged(nameof(ProductCodeMask));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "VARICODEMASK")]
    [DatabaseFieldSize(50)]
    public string VariantCodeMask
    {
      get
      {
        return _VariantCodeMask;
      }

      set
      {
        if (_VariantCodeMask != value)
        {
          SendPropertyChanging(nameof(VariantCodeMask));
          ChangeTracker.RecordOriginalValue(nameof(VariantCodeMask), _VariantCodeMask);
          _VariantCodeMask = value;
          SendPropertyChanged(nameof(VariantCodeMask));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "INFOTEXT")]
    [DatabaseFieldSize(2000)]
    public string InfoText
    {
      get
      {
        return _InfoText;
      }

      set
      {
        if (_InfoText != value)
        {
          SendPropertyChanging(nameof(InfoText));
          ChangeTracker.RecordOriginalValue(nameof(InfoText), _InfoText);
          _InfoText = value;
          SendPropertyChanged(nameof(InfoText));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "HASGUI")]
    public int? HasGUI
    {
      get
      {
        return _HasGUI;
      }

      set
      {
        if (_HasGUI != value)
        {
          SendPropertyChanging(nameof(HasGUI));
          ChangeTracker.RecordOriginalValue(nameof(HasGUI), _HasGUI);
          _HasGUI = value;
          SendPropertyChanged(nameof(HasGUI));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "RULETEXT")]
    [DatabaseFieldSize(250)]
    public string RuleText
    {
      get
      {
        return _RuleText;
      }

      set
      {
        if (_RuleText != value)
        {
          SendPropertyChanging(nameof(RuleText));
          ChangeTracker.RecordOriginalValue(nameof(RuleText), _RuleText);
          _RuleText = value;
          SendPropertyChanged(nameof(RuleText));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "BOOLPROPERTIES")]
    [DatabaseFieldSize(10)]
    public string BoolProperties
    {
      get
      {
        return _BoolProperties;
      }

      set
      {
        if (_BoolProperties != value)
        {
          SendPropertyChanging(nameof(BoolProperties));
          ChangeTracker.RecordOriginalValue(nameof(BoolProperties), _BoolProperties);
          _BoolProperties = value;
          SendPropertyChanged(nameof(BoolProperties));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? CreateDate
    {
      get
      {
        return _CreateDate;
      }

      set
      {
        if (_CreateDate != value)
        {
          SendPropertyChanging(nameof(CreateDate));
          ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
          _CreateDate = value;
          SendPropertyChanged(nameof(CreateDate));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? ModifyDate
    {
      get
      {
        return _ModifyDate;
      }

      set
      {
        if (_ModifyDate != value)
        {
          SendPropertyChanging(nameof(ModifyDate));
          ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
          _ModifyDate = value;
          SendPropertyChanged(nameof(ModifyDate));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? Creator
    {
      get
      {
        return _Creator;
      }

      set
      {
        if (_Creator != value)
        {
          SendPropertyChanging(nameof(Creator));
          ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
          _Creator = value;
          SendPropertyChanged(nameof(Creator));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? Modifier
    {
      get
      {
        return _Modifier;
      }

      set
      {
        if (_Modifier != value)
        {
          SendPropertyChanging(nameof(Modifier));
          ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
          _Modifier = value;
          SendPropertyChanged(nameof(Modifier));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "CONFIGURINGEXPANDLEVEL")]
    public int? ConfiguringExpandLevel
    {
      get
      {
        return _ConfiguringExpandLevel;
      }

      set
      {
        if (_ConfiguringExpandLevel != value)
        {
          SendPropertyChanging(nameof(ConfiguringExpandLevel));
          ChangeTracker.RecordOriginalValue(nameof(ConfiguringExpandLevel), _ConfiguringExpandLevel);
          _ConfiguringExpandLevel = value;
          SendPropertyChanged(nameof(ConfiguringExpandLevel));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "BUSIFIELD")]
    public int? BusinessField
    {
      get
      {
        return _BusinessField;
      }

      set
      {
        if (_BusinessField != value)
        {
          SendPropertyChanging(nameof(BusinessField));
          ChangeTracker.RecordOriginalValue(nameof(BusinessField), _BusinessField);
          _BusinessField = value;
          SendPropertyChanged(nameof(BusinessField));
        }
      }
    }

    [DataMember]
    [DatabaseFieldMapping(DbField = "DEPARTMENT")]
    public int? Department
    {
      get
      {
        return _Department;
      }

      set
      {
        if (_Department != value)
        {
          SendPropertyChanging(nameof(Department));
          ChangeTracker.RecordOriginalValue(nameof(Department), _Department);
          _Department = value;
          SendPropertyChanged(nameof(Department));
        }
      }
    }

    #region Calculated fields
    /// <summary>
    /// These two names have no column mapping, yet they are serialized, and their setters record
    /// original values and mark the item Modified like the mapped columns.
    /// </summary>
    public string _CreatorName;

    public string _ModifierName;

    [DataMember]
    public string CreatorName
    {
      get
      {
        return _CreatorName;
      }

      set
      {
        if (_CreatorName != value)
        {
          SendPropertyChanging(nameof(CreatorName));
          ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
          _CreatorName = value;
          SendPropertyChanged(nameof(CreatorName));
        }
      }
    }

    [DataMember]
    public string ModifierName
    {
      get
      {
        return _ModifierName;
      }

      set
      {
        if (_ModifierName != value)
        {
          SendPropertyChanging(nameof(ModifierName));
          ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
          _ModifierName = value;
          SendPropertyChanged(nameof(ModifierName));
        }
      }
    }
    #endregion

    #region Navigation Properties

    private ConfiguratorVersions _ConfiguratorVersions;

    public virtual ConfiguratorVersions ConfiguratorVersions
    {
      get
      {
        return _ConfiguratorVersions;
      }

      set
      {
        // Navigation setters compare by reference and call SendNavigationPropertyChanged, which
        // raises the event without changing the tracker state.
        if (!ReferenceEquals(_ConfiguratorVersions, value))
        {
          SendPropertyChanging(nameof(ConfiguratorVersions));
          _ConfiguratorVersions = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorVersions));
        }
      }
    }

    private ConstructionKitHeader _ConstructionKitHeader;

    public virtual ConstructionKitHeader ConstructionKitHeader
    {
      get
      {
        return _ConstructionKitHeader;
      }

      set
      {
        if (!ReferenceEquals(_ConstructionKitHeader, value))
        {
          SendPropertyChanging(nameof(ConstructionKitHeader));
          // The previous header is kept so it can be recorded as the original value below.
          var oldValue = _ConstructionKitHeader;
          _ConstructionKitHeader = value;
          if (!IsDeserializing)
          {

            if (ConstructionKitHeader != null)
            {
              // The field is assigned before this step on purpose. The MasterStructureID setter
              // then finds the header's ID equal to the new value and keeps the header instead of
              // nulling it. That setter also records the old ID and marks the item Modified.
              MasterStructureID = _ConstructionKitHeader.MasterStructureID;
            }
            else
            {
              MasterStructureID = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
              // When the header is set back to the value recorded as original, the record is
              // removed instead of overwritten. For example, A to B records A; going back from B
              // to A removes that entry.
              if (ChangeTracker.OriginalValues.ContainsKey(nameof(ConstructionKitHeader))
          && ChangeTracker.OriginalValues[nameof(ConstructionKitHeader)] == ConstructionKitHeader)
              {
                ChangeTracker.OriginalValues.Remove(nameof(ConstructionKitHeader));
              }
              else
              {
                ChangeTracker.RecordOriginalValue(nameof(ConstructionKitHeader), oldValue);
              }
              // A header attached while tracking is on gets its own tracking started, so its later
              // edits are recorded too.
              if (ConstructionKitHeader != null && !ConstructionKitHeader.ChangeTracker.ChangeTrackingEnabled)
              {
                ConstructionKitHeader.StartTracking();
              }
            }
          }
          SendNavigationPropertyChanged(nameof(ConstructionKitHeader));
        }
      }
    }

    private Configurator _Configurator;

    public virtual Configurator Configurator
    {
      get
      {
        return _Configurator;
      }

      set
      {
        if (!ReferenceEquals(_Configurator, value))
        {
          SendPropertyChanging(nameof(Configurator));
          _Configurator = value;
          SendNavigationPropertyChanged(nameof(Configurator));
        }
      }
    }

    private ConfiguratorItem _AttributeDefinition;

    public virtual ConfiguratorItem AttributeDefinition
    {
      get
      {
        return _AttributeDefinition;
      }

      set
      {
        if (!ReferenceEquals(_AttributeDefinition, value))
        {
          SendPropertyChanging(nameof(AttributeDefinition));
          // The previous definition is kept so it can be recorded as the original value below.
          var oldValue = _AttributeDefinition;
          _AttributeDefinition = value;
          if (!IsDeserializing)
          {

            if (AttributeDefinition != null)
            {
              // Works like ConstructionKitHeader: the field is set first, so the
              // AttributeDefinitionID setter sees a matching ConfiguratorID and keeps the
              // reference.
              AttributeDefinitionID = _AttributeDefinition.ConfiguratorID;
            }
            else
            {
              AttributeDefinitionID = null;
            }

            if (ChangeTracker.ChangeTrackingEnabled)
            {
              // Setting the definition back to its recorded original removes the record; any other
              // change records the previous definition.
              if (ChangeTracker.OriginalValues.ContainsKey(nameof(AttributeDefinition))
          && ChangeTracker.OriginalValues[nameof(AttributeDefinition)] == AttributeDefinition)
              {
                ChangeTracker.OriginalValues.Remove(nameof(AttributeDefinition));
              }
              else
              {
                ChangeTracker.RecordOriginalValue(nameof(AttributeDefinition), oldValue);
              }
              // A definition attached while tracking is on gets its own tracking started.
              if (AttributeDefinition != null && !AttributeDefinition.ChangeTracker.ChangeTrackingEnabled)
              {
                AttributeDefinition.StartTracking();
              }
            }
          }
          SendNavigationPropertyChanged(nameof(AttributeDefinition));
        }
      }
    }

    private ConfiguratorFormulas _ConfiguratorFormulas;

    public virtual ConfiguratorFormulas ConfiguratorFormulas
    {
      get
      {
        return _ConfiguratorFormulas;
      }

      set
      {
        if (!ReferenceEquals(_ConfiguratorFormulas, value))
        {
          SendPropertyChanging(nameof(ConfiguratorFormulas));
          _ConfiguratorFormulas = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorFormulas));
        }
      }
    }

    private ConfiguratorLookups _ConfiguratorLookups;

    public virtual ConfiguratorLookups ConfiguratorLookups
    {
      get
      {
        return _ConfiguratorLookups;
      }

      set
      {
        if (!ReferenceEquals(_ConfiguratorLookups, value))
        {
          SendPropertyChanging(nameof(ConfiguratorLookups));
          _ConfiguratorLookups = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorLookups));
        }
      }
    }

    private ConfiguratorAttributes _ConfiguratorAttributes;

    public virtual ConfiguratorAttributes ConfiguratorAttributes
    {
      get
      {
        return _ConfiguratorAttributes;
      }

      set
      {
        if (!ReferenceEquals(_ConfiguratorAttributes, value))
        {
          SendPropertyChanging(nameof(ConfiguratorAttributes));
          _ConfiguratorAttributes = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorAttributes));
        }
      }
    }

    private ConfiguratorAttributes _ConfiguratorAttributesToSourceConfigurator;

    public virtual ConfiguratorAttributes ConfiguratorAttributesToSourceConfigurator
    {
      get
      {
        return _ConfiguratorAttributesToSourceConfigurator;
      }

      set
      {
        if (!ReferenceEquals(_ConfiguratorAttributesToSourceConfigurator, value))
        {
          SendPropertyChanging(nameof(ConfiguratorAttributesToSourceConfigurator));
          _ConfiguratorAttributesToSourceConfigurator = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorAttributesToSourceConfigurator));
        }
      }
    }

    private ConfiguratorAttributeGroups _ConfiguratorAttributeGroups;

    public virtual ConfiguratorAttributeGroups ConfiguratorAttributeGroups
    {
      get
      {
        return _ConfiguratorAttributeGroups;
      }

      set
      {
        if (!ReferenceEquals(_ConfiguratorAttributeGroups, value))
        {
          SendPropertyChanging(nameof(ConfiguratorAttributeGroups));
          _ConfiguratorAttributeGroups = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorAttributeGroups));
        }
      }
    }

    /// <summary>
    /// A plain auto-property with no events or tracking; the RootElement values above read from it.
    /// </summary>
    [DataMember]
    public Elements.Element RootElement { get; set; }

    private Logic.RuleHeaders _RuleHeaders;

    public virtual Logic.RuleHeaders RuleHeaders
    {
      get
      {
        return _RuleHeaders;
      }

      set
      {
        if (!ReferenceEquals(_RuleHeaders, value))
        {
          SendPropertyChanging(nameof(RuleHeaders));
          _RuleHeaders = value;
          SendNavigationPropertyChanged(nameof(RuleHeaders));
        }
      }
    }

    private ConfiguratorDataCards _ConfiguratorDataCards;

    public virtual ConfiguratorDataCards ConfiguratorDataCards
    {
      get
      {
        return _ConfiguratorDataCards;
      }

      set
      {
        if (!ReferenceEquals(_ConfiguratorDataCards, value))
        {
          SendPropertyChanging(nameof(ConfiguratorDataCards));
          _ConfiguratorDataCards = value;
          SendNavigationPropertyChanged(nameof(ConfiguratorDataCards));
        }
      }
    }

    #endregion

    #region PropertyChanged event, according to method pattern

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      add { _propertyChanged += value; }
      remove { _propertyChanged -= value; }
    }

    private event PropertyChangedEventHandler _propertyChanged;

    /// <summary>
    /// Called when a property value changes.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void SendPropertyChanged(String propertyName)
    {
      // Any scalar change moves the tracker to Modified unless the item is Added or Deleted, which
      // keep their state. Reading ChangeTracker here creates a tracker if none exists yet.
      if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
        ChangeTracker.State = ObjectState.Modified;
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Called when a navigation property value changes.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void SendNavigationPropertyChanged(String propertyName)
    {
      // Navigation changes notify listeners only; the tracker state stays as it was.
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

    #region PropertyChanging event, according to method pattern

    /// <summary>
    /// Occurs when a property value is changing.
    /// </summary>
    public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
    {
      add { _propertyChanging += value; }
      remove { _propertyChanging -= value; }
    }

    private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

    /// <summary>
    /// Called when a property value is changing.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    protected virtual void SendPropertyChanging(String propertyName)
    {
      // Raised before the field changes, so handlers can still read the old value.
      if ((_propertyChanging != null))
      {
        _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    #endregion

    #region ChangeTracking

    /// <summary>
    /// Set only by the two serialization callbacks below; the navigation setters skip their ID
    /// syncing and tracking while it is true.
    /// </summary>
    protected bool IsDeserializing { get; private set; }

    [OnDeserializedAttribute()]
    public void OnDeserializedMethod(StreamingContext context)
    {
      // Reads the field set by the serializer from the ChangeTracker member, points it back at
      // this instance, and clears IsDeserializing before enabling tracking, so later setter calls
      // are recorded normally.
      _changeTracker.Owner = this;
      IsDeserializing = false;
      ChangeTracker.ChangeTrackingEnabled = true;
    }

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
      // Set before the serializer assigns any member, so setters run during deserialization do not
      // clear navigation references or record them.
      IsDeserializing = true;
    }
    #endregion
  }
}
