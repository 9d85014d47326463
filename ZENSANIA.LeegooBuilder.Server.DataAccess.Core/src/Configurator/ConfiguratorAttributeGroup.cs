/*
 * Models one attribute group row, mapped column by column through the database mapping attributes,
 * as a data-contract entity that tracks its own changes. Each scalar setter ignores equal values,
 * raises PropertyChanging, hands the old value to the ObjectChangeTracker, and then raises
 * PropertyChanged, which also moves the tracker state to Modified. The ConfiguratorItem reference
 * and the ConfiguratorID key keep each other in step, except while the serializer is filling the
 * object. Serialization hooks strip entity references from the tracker's original values and turn
 * tracking on after deserialization. BeginUpdate and EndUpdate pause tracking around batched
 * edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
  [DataContract()]
  [DatabaseTableMappingAttribute("FO_MERKMALGRP")]
  public class ConfiguratorAttributeGroup : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
  {
    public ConfiguratorAttributeGroup()
    {
    }

    #region Factory Method

    private IConfiguratorAttributeGroupsRepository configuratorAttributeGroupsRepository;

    public ConfiguratorAttributeGroup(IConfiguratorAttributeGroupsRepository configuratorAttributeGroupsRepository)
      : this()
    {
      ConfiguratorAttributeGroupsRepository = configuratorAttributeGroupsRepository;
    }

    public IConfiguratorAttributeGroupsRepository ConfiguratorAttributeGroupsRepository
    {
      get { return configuratorAttributeGroupsRepository; }
      set { configuratorAttributeGroupsRepository = value; }
    }
    #endregion
    #region Primitive Properties

    /// <summary>
    /// FO_MERKMALGRP_ID
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "FO_MERKMALGRP_ID", IsPrimaryKey = true)]
    public global::System.Guid AttributeGroupID
    {
      get { return _AttributeGroupID; }
      set
      {
        if (_AttributeGroupID != value)
        {
          SendPropertyChanging("AttributeGroupID");
          // The key may change only while tracking is off or the object is still Added; a tracked
          // object in any other state throws, after PropertyChanging has already been raised.
          // Unlike the other setters, this one records no original value for the key.
          if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
          {
            throw new global::System.InvalidOperationException("The property 'AttributeGroupID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
          }

          _AttributeGroupID = value;
          SendPropertyChanged("AttributeGroupID");
        }
      }
    }

    /// <summary>
    /// The public backing fields repeat the column mapping of their properties, so code that writes
    /// a field directly skips change notification, original-value recording and the state change to
    /// Modified.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "FO_MERKMALGRP_ID", IsPrimaryKey = true)]
    public global::System.Guid _AttributeGroupID;
    /// <summary>
    /// FO_CONFIGURATORKP_ID
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "FO_CONFIGURATORKP_ID")]
    public global::System.Guid? ConfiguratorID
    {
      get { return _ConfiguratorID; }
      set
      {
        if (_ConfiguratorID != value)
        {
          SendPropertyChanging("ConfiguratorID");
          ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
          // Outside deserialization, a loaded ConfiguratorItem whose ConfiguratorID differs from
          // the new value is dropped. Setting it to null runs the ConfiguratorItem setter, which
          // sets this property to null in a nested call; the outer call then stores the new value.
          // For an item with key A and a new value B, the field therefore ends as B.
          if (!IsDeserializing)
          {
            if (ConfiguratorItem != null && ConfiguratorItem.ConfiguratorID != value)
            {
              ConfiguratorItem = null;
            }
          }

          _ConfiguratorID = value;
          SendPropertyChanged("ConfiguratorID");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "FO_CONFIGURATORKP_ID")]
    public global::System.Nullable<global::System.Guid> _ConfiguratorID;
    /// <summary>
    /// LFD
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "LFD")]
    public global::System.Int32? SequentialNumber
    {
      get { return _SequentialNumber; }
      set
      {
        if (_SequentialNumber != value)
        {
          SendPropertyChanging("SequentialNumber");
          ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
          _SequentialNumber = value;
          SendPropertyChanged("SequentialNumber");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "LFD")]
    public global::System.Nullable<global::System.Int32> _SequentialNumber;
    /// <summary>
    /// NAME
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "NAME")]
    [DatabaseFieldSizeAttribute(50)]
    public String Name
    {
      get { return _Name; }
      set
      {
        if (_Name != value)
        {
          SendPropertyChanging("Name");
          ChangeTracker.RecordOriginalValue("Name", _Name);
          _Name = value;
          SendPropertyChanged("Name");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "NAME")]
    [DatabaseFieldSizeAttribute(50)]
    public string _Name;
    /// <summary>
    /// PARENT
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "PARENT")]
    public global::System.Guid? ParentAttributeGroupID
    {
      get { return _ParentAttributeGroupID; }
      set
      {
        if (_ParentAttributeGroupID != value)
        {
          SendPropertyChanging("ParentAttributeGroupID");
          ChangeTracker.RecordOriginalValue("ParentAttributeGroupID", _ParentAttributeGroupID);
          _ParentAttributeGroupID = value;
          SendPropertyChanged("ParentAttributeGroupID");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "PARENT")]
    public global::System.Nullable<global::System.Guid> _ParentAttributeGroupID;
    /// <summary>
    /// REC_DATE
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
    public global::System.DateTime? CreateDate
    {
      get { return _CreateDate; }
      set
      {
        if (_CreateDate != value)
        {
          SendPropertyChanging("CreateDate");
          ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
          _CreateDate = value;
          SendPropertyChanged("CreateDate");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
    public global::System.Nullable<global::System.DateTime> _CreateDate;
    /// <summary>
    /// CHG_DATE
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
    public global::System.DateTime? ModifyDate
    {
      get { return _ModifyDate; }
      set
      {
        if (_ModifyDate != value)
        {
          SendPropertyChanging("ModifyDate");
          ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
          _ModifyDate = value;
          SendPropertyChanged("ModifyDate");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
    public global::System.Nullable<global::System.DateTime> _ModifyDate;
    /// <summary>
    /// REC_USER
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
    public global::System.Guid? Creator
    {
      get { return _Creator; }
      set
      {
        if (_Creator != value)
        {
          SendPropertyChanging("Creator");
          ChangeTracker.RecordOriginalValue("Creator", _Creator);
          _Creator = value;
          SendPropertyChanged("Creator");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
    public global::System.Nullable<global::System.Guid> _Creator;
    /// <summary>
    /// CHG_USER
    /// </summary>
    [DataMember]
    [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
    public global::System.Guid? Modifier
    {
      get { return _Modifier; }
      set
      {
        if (_Modifier != value)
        {
          SendPropertyChanging("Modifier");
          ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
          _Modifier = value;
          SendPropertyChanged("Modifier");
        }
      }
    }

    [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
    public global::System.Nullable<global::System.Guid> _Modifier;
    /// <summary>
    /// CreatorName
    /// </summary>
    [DataMember]
    public string CreatorName
    {
      get { return _CreatorName; }
      set
      {
        if (_CreatorName != value)
        {
          SendPropertyChanging("CreatorName");
          ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
          _CreatorName = value;
          SendPropertyChanged("CreatorName");
        }
      }
    }
    public string _CreatorName;
    /// <summary>
    /// ModifierName
    /// </summary>
    [DataMember]
    public string ModifierName
    {
      get { return _ModifierName; }
      set
      {
        if (_ModifierName != value)
        {
          SendPropertyChanging("ModifierName");
          ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
          _ModifierName = value;
          SendPropertyChanged("ModifierName");
        }
      }
    }
    public string _ModifierName;
    #endregion


    #region Navigation Properties

    private ConfiguratorItem _ConfiguratorItem;
    public virtual ConfiguratorItem ConfiguratorItem
    {
      get { return _ConfiguratorItem; }
      set
      {
        if (!ReferenceEquals(_ConfiguratorItem, value))
        {
          this.SendPropertyChanging("ConfiguratorItem");
          var previousValue = _ConfiguratorItem;
          // The field is assigned before ConfiguratorID is synced, so the nested ConfiguratorID
          // setter finds an item with a matching key and does not clear the reference again.
          _ConfiguratorItem = value;
          if (!IsDeserializing)
          {
            if (ConfiguratorItem != null)
            {
              ConfiguratorID = _ConfiguratorItem.ConfiguratorID;
            }
            else
            { ConfiguratorID = null; }
            // With tracking on, setting the reference back to its recorded original removes that
            // entry, so a reverted change leaves no trace. Any other change records the previous
            // reference.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
              if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem") && ChangeTracker.OriginalValues["ConfiguratorItem"] == ConfiguratorItem)
              {
                ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
              }
              else
              {
                ChangeTracker.RecordOriginalValue("ConfiguratorItem", previousValue);
              }
              // A newly attached item that is not being tracked is switched into tracking as well.
              if (ConfiguratorItem != null && !ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled)
              {
                ConfiguratorItem.StartTracking();
              }
            }
          }
          // Navigation changes notify listeners without touching the tracker state. This object
          // becomes Modified only if the ConfiguratorID setter above actually changed the key.
          this.SendNavigationPropertyChanged("ConfiguratorItem");
        }
      }
    }

    private ConfiguratorAttributes _ConfiguratorAttributes;
    public virtual ConfiguratorAttributes ConfiguratorAttributes
    {
      get { return _ConfiguratorAttributes; }
      set
      {
        if (!ReferenceEquals(_ConfiguratorAttributes, value))
        {
          this.SendPropertyChanging("ConfiguratorAttributes");
          // This setter only raises notifications; the attribute collection is neither recorded as
          // an original value nor tied to a key.
          _ConfiguratorAttributes = value;
          
          this.SendNavigationPropertyChanged("ConfiguratorAttributes");
        }
      }
    }
    #region other Properties

    public bool IsUsedInConfigurators { get; set; }
    /// <summary>
    /// True whenever the State() extension reports anything other than Deleted.
    /// </summary>
    public bool IsNotDeleted => this.State() != ObjectState.Deleted;

    public ConfiguratorAttributeGroupDictionaryEntry CurrentDictionaryEntry { get; set; }

    public string Description
    {
      get
      {
        // The description is resolved in this order: the current dictionary entry, then the sole
        // entry of a one-entry dictionary if it has text, then FallbackDescription, and then an
        // empty string. For example, a dictionary with two entries and no current entry yields
        // FallbackDescription.
        if (CurrentDictionaryEntry != null)
        {
          return CurrentDictionaryEntry.Description;
        }

        if (Dictionary?.Count == 1)
        {
          if (!string.IsNullOrEmpty(Dictionary[0]?.Description))
          {
            return Dictionary[0].Description;
          }
        }

        if (!string.IsNullOrEmpty(FallbackDescription)) return FallbackDescription;
        return string.Empty;
      }
      set
      {
        // Without a current dictionary entry the assigned value is discarded, even if a
        // single-entry dictionary or a fallback supplied the text that was read.
        if (CurrentDictionaryEntry != null)
        {
          CurrentDictionaryEntry.Description = value;
        }
      }
    }

    public string FallbackDescription { get; set; }
    private ConfiguratorAttributeGroupDictionary _Dictionary;
    public virtual ConfiguratorAttributeGroupDictionary Dictionary
    {
      get { return _Dictionary; }
      set
      {
        if (!ReferenceEquals(_Dictionary, value))
        {
          this.SendPropertyChanging("Dictionary");
          _Dictionary = value;
          this.SendNavigationPropertyChanged("Dictionary");
        }
      }
    }
    #endregion

    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged
    {
      add { _propertyChanged += value; }
      remove { _propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;
    protected virtual void SendPropertyChanged(String propertyName)
    {
      // Any state other than Added or Deleted becomes Modified, even while tracking is disabled.
      // Added and Deleted objects keep their state, so a pending insert or delete is not turned
      // into an update.
      if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
      {
        ChangeTracker.State = ObjectState.Modified;
      } 
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Used by the navigation setters. Unlike SendPropertyChanged, it leaves the tracker state
    /// untouched.
    /// </summary>
    protected virtual void SendNavigationPropertyChanged(String propertyName)
    {
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

    #region Additional Methods

    public override string ToString()
    {
      // A null Name falls back to object.ToString, which gives the type name; an empty Name is
      // returned as it is.
      return Name ?? base.ToString();
    }

    #endregion

    #region INotifyPropertyChanging Members
    public event PropertyChangingEventHandler PropertyChanging
    {
      add { _propertyChanging += value; }
      remove { _propertyChanging -= value; }
    }
    private event PropertyChangingEventHandler _propertyChanging;
    protected virtual void SendPropertyChanging(String propertyName)
    {
      if ((_propertyChanging != null))
      {
        _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
      } 
    }

    #endregion

    #region ChangeTracking
    private ObjectChangeTracker _changeTracker;

    /// <summary>
    /// The high Order makes the data contract serializer place the tracker after the other members.
    /// On deserialization it therefore replaces any tracker that the property setters created
    /// lazily while they were being filled.
    /// </summary>
    [DataMember(Order = 1000)]
    public ObjectChangeTracker ChangeTracker
    {
      get
      {
        // The tracker is created on first access, and that includes the first setter call. It is
        // bound to this instance and subscribed to state changes.
        if (_changeTracker == null)
        {
          _changeTracker = new ObjectChangeTracker(this);
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
        return _changeTracker;
      }
      set
      {
        // The handler is detached from the old tracker before the swap, so the replaced tracker no
        // longer holds a reference to this object.
        if (_changeTracker != null)
        {
          _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
        }
        _changeTracker = value;
        if (_changeTracker != null)
        {
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
      }
    }

    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }

    #region ChangeTrackingNotifications
    [OnSerializing()]
    public void OnSerializingMethod(StreamingContext context)
    {
      // If no tracker exists, no original values were recorded and there is nothing to strip.
      if (_changeTracker == null) return;
      // Keys are collected first and removed afterwards, because removing entries from the
      // dictionary while enumerating it would throw. Entity references, such as the previous
      // ConfiguratorItem, are dropped so that they are not serialized along with the tracker.
      var originals = new List<string>();
      foreach (var originalItem in ChangeTracker.OriginalValues)
      {
        if (originalItem.Value is IObjectWithChangeTracker)
          originals.Add(originalItem.Key);
      }

      originals.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
    }

    /// <summary>
    /// This is true between OnDeserializing and OnDeserialized. The ConfiguratorID and
    /// ConfiguratorItem setters check it to skip their mutual syncing and reference tracking while
    /// the serializer assigns members.
    /// </summary>
    protected bool IsDeserializing { get; private set; }

    [OnDeserializing()]
    public void OnDeserializingMethod(StreamingContext context)
    {
      IsDeserializing = true;
    }

    [OnDeserialized()]
    public void OnDeserializedMethod(StreamingContext context)
    {
      // The deserialized tracker is rebound to this instance, and tracking is enabled so that
      // edits made after loading are recorded.
      _changeTracker.Owner = this;
      IsDeserializing = false;
      ChangeTracker.ChangeTrackingEnabled = true;
    }

    #endregion

    #endregion

    #region Fixes

    /// <summary>
    /// This is the nesting depth of BeginUpdate calls. The tracking flag saved at the outermost
    /// call is restored when the depth returns to zero.
    /// </summary>
    private int lockUpdate;
    private bool oldChangeTrackingEnabled;

    public virtual void BeginUpdate()
    {
      // Only the outermost call saves the flag and stops tracking. For the sequence Begin, Begin,
      // End, tracking stays off; the second End restores it.
      if (lockUpdate++ == 0)
      {
        oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<ConfiguratorAttributeGroup>();
        this.StopTracking<ConfiguratorAttributeGroup>();
      }
    }

    public virtual void EndUpdate()
    {
      // Every BeginUpdate needs a matching EndUpdate. Only the call that brings the depth back to
      // zero restores the saved flag.
      if (--lockUpdate == 0)
      {
        this.SetChangeTrackingEnabled<ConfiguratorAttributeGroup>(oldChangeTrackingEnabled);
      }
    }

    /// <summary>
    /// This is true while at least one BeginUpdate has not yet been matched by an EndUpdate.
    /// </summary>
    public bool IsLockUpdate => lockUpdate != 0;

    #endregion
  }
}
