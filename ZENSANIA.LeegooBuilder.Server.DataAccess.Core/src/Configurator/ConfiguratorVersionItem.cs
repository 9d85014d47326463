/*
 * Holds one version row of a configurator as a change-tracked entity. Public fields carry the
 * column mappings, and matching data-contract properties route every change through the change
 * tracker. Most scalar setters do four things in order: raise PropertyChanging, record the old
 * value, assign, then raise PropertyChanged, which marks the entity Modified. ConfiguratorItem and
 * ConfiguratorID keep each other consistent unless a deserialization is running. Serialization
 * callbacks strip entity-valued original values before writing and switch tracking on after
 * reading. BeginUpdate and EndUpdate form a nestable pair that suspends tracking in between.
 */
using ZENSANIA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Z.Core.Extensions;
using Z.ExtensionMethods;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    [DatabaseTableMapping("FO_CONFIGURATOR")]
    [DataContract]
    public class ConfiguratorVersionItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Set only through the second constructor or the ConfiguratorVersionsRepository property;
        /// the parameterless constructor leaves it null.
        /// </summary>
        private IConfiguratorVersionsRepository configuratorVersionsRepository;

        /// <summary>
        /// Writing these public fields directly bypasses the change events and the tracker, so
        /// tracked edits must go through the properties below.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID", IsPrimaryKey = true)]
        public Guid _ConfiguratorVersionID;

        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid? _ConfiguratorID;

        [DatabaseFieldMapping(DbField = "VERSION")]
        [DatabaseFieldSize(5)]
        public string _Version;

        [DatabaseFieldMapping(DbField = "BEMERKUNG")]
        [DatabaseFieldSize(2000)]
        public string _Remark;

        [DatabaseFieldMapping(DbField = "FREIG")]
        public int? _ReleaseStatus;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// Unlike the fields above, the two name fields carry no column mapping; they are only
        /// exposed through data-contract properties.
        /// </summary>
        public String _CreatorName;
        public String _ModifierName;

        public String DescriptionWithVersion
        {
            get
            {
                // Example: Remark "Base" and Version "2" give "Base (2)"; a null Remark gives "
                // (2)", because interpolation renders null as empty.
                return $"{ Remark } ({ Version })";
            }
        }

        public ConfiguratorReleaseStatus? ConfiguratorReleaseStatus
        {
            // A plain cast in both directions, so null maps to null and an integer with no
            // matching enum member is passed through without error; setting this goes through the
            // ReleaseStatus setter and its tracking.
            get => (ConfiguratorReleaseStatus?)ReleaseStatus;
            set => ReleaseStatus = (int?)value;
        }

        /// <summary>
        /// Has neither a column mapping nor DataMember, so it is neither persisted by the mapping
        /// attributes nor carried by the data contract.
        /// </summary>
        public LoadConfiguratorMode LoadConfiguratorMode { get; set; }

        public ConfiguratorVersionItem() { }

        public ConfiguratorVersionItem(IConfiguratorVersionsRepository configuratorVersionsRepository): this()
        {
            this.configuratorVersionsRepository = configuratorVersionsRepository;
        }

        public IConfiguratorVersionsRepository ConfiguratorVersionsRepository
        {
            get => configuratorVersionsRepository; set => configuratorVersionsRepository = value;
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID", IsPrimaryKey = true)]
        public Guid ConfiguratorVersionID
        {
            get { return _ConfiguratorVersionID; }
            set
            {
                // Reassigning the current value raises no events and leaves the tracker state
                // alone; the same guard is used by every setter below.
                if (_ConfiguratorVersionID != value)
                {
                    SendPropertyChanging("ConfiguratorVersionID");
                    // The key may change only while tracking is off or the entity is Added;
                    // PropertyChanging has already fired when this throws, and the key setter
                    // records no original value.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ConfiguratorVersionID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ConfiguratorVersionID = value;
                    SendPropertyChanged("ConfiguratorVersionID");
                }
            }
        }
  
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid? ConfiguratorID
        {
            get { return _ConfiguratorID; }
            set
            {
                if (_ConfiguratorID != value)
                {
                    SendPropertyChanging("ConfiguratorID");
                    this.ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
                    // While deserializing, members arrive in serializer order, so the cross-check
                    // with the navigation property is skipped to avoid clearing an item that is
                    // still being filled in.
                    if (!IsDeserializing)
                    {
                        // Setting ConfiguratorItem to null runs its setter, which sets
                        // ConfiguratorID to null through a nested call with its own events. This
                        // outer setter then writes value. Trace: ID Y with item Y, set to X gives
                        // Y, then null, then X.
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
  
        [DataMember]
        [DatabaseFieldMapping(DbField = "VERSION")]
        [DatabaseFieldSize(5)]
        public string Version
        {
            get { return _Version; }
            set
            {
                // Comparison is by string value; the size limits of 5 here and 2000 for Remark are
                // not checked by the setters.
                if (_Version != value)
                {
                    SendPropertyChanging("Version");
                    this.ChangeTracker.RecordOriginalValue("Version", _Version);
                    _Version = value;
                    SendPropertyChanged("Version");
                }
            }
        }
  
        [DataMember]
        [DatabaseFieldMapping(DbField = "BEMERKUNG")]
        [DatabaseFieldSize(2000)]
        public string Remark
        {
            get { return _Remark; }
            set
            {
                if (_Remark != value)
                {
                    SendPropertyChanging("Remark");
                    this.ChangeTracker.RecordOriginalValue("Remark", _Remark);
                    _Remark = value;
                    SendPropertyChanged("Remark");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FREIG")]
        public int? ReleaseStatus
        {
            // Raw backing value for ConfiguratorReleaseStatus, so changes made through either
            // property are tracked under the name "ReleaseStatus".
            get { return _ReleaseStatus; }
            set
            {
                if (_ReleaseStatus != value)
                {
                    SendPropertyChanging("ReleaseStatus");
                    this.ChangeTracker.RecordOriginalValue("ReleaseStatus", _ReleaseStatus);
                    _ReleaseStatus = value;
                    SendPropertyChanged("ReleaseStatus");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        [DataMember]
        public String CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMember]
        public String ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }
  
        private ConfiguratorItem _ConfiguratorItem;
        public virtual ConfiguratorItem ConfiguratorItem
        {
            get { return _ConfiguratorItem; }
            set
            {
                // Compares references, so assigning a different instance with the same
                // ConfiguratorID still counts as a change.
                if (!object.ReferenceEquals(_ConfiguratorItem, value))
                {
                    // Captured before the assignment so it can be recorded as the original value
                    // further down.
                    var previousValue = _ConfiguratorItem;
                    SendPropertyChanging("ConfiguratorItem");
                    _ConfiguratorItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorItem != null)
                        {
                            // _ConfiguratorItem is assigned before this call, so the ID setter
                            // sees matching IDs and does not null the new item again; reversing
                            // the order would detach it.
                            ConfiguratorID = ConfiguratorItem.ConfiguratorID;
                        }
                        else
                        {
                            ConfiguratorID = null;
                        }
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Setting the item back to the recorded original drops the entry, so a
                            // round trip leaves no recorded change; any other change records the
                            // previous item. The comparison is by reference.
                            if (this.ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem") && (this.ChangeTracker.OriginalValues["ConfiguratorItem"] == this.ConfiguratorItem))
                            {
                                this.ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("ConfiguratorItem", previousValue);
                            }
                            // Starts tracking on a newly attached item so that item's own edits
                            // are recorded too.
                            if (ConfiguratorItem != null && !ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConfiguratorItem.StartTracking();
                            }
                        }
                    }
                    // Raises PropertyChanged without going through SendPropertyChanged, so
                    // relinking alone does not mark this entity Modified.
                    SendNavigationPropertyChanged("ConfiguratorItem");
                }
            }
        }

        private GUIDefinitions _GuiDefinitions;
        /// <summary>
        /// Unlike ConfiguratorItem, this and the next two navigation properties only raise events;
        /// they record no original value and sync no key.
        /// </summary>
        public virtual GUIDefinitions GuiDefinitions
        {
            get { return _GuiDefinitions; }
            set
            {
                if (!object.ReferenceEquals(_GuiDefinitions, value))
                {
                    SendPropertyChanging("GuiDefinitions");
                    _GuiDefinitions = value;
                    SendNavigationPropertyChanged("GuiDefinitions");
                }
            }
        }

        private Configuration.Configuration _ConfigurationItems_L;
        public virtual Configuration.Configuration ConfigurationItems_L
        {
            get { return _ConfigurationItems_L; }
            set
            {
                if (!object.ReferenceEquals(_ConfigurationItems_L, value))
                {
                    SendPropertyChanging("ConfigurationItems_L");
                    _ConfigurationItems_L = value;
                    SendNavigationPropertyChanged("ConfigurationItems_L");
                }
            }
        }

        private Elements.Elements _Element;
        public virtual Elements.Elements Element
        {
            get { return _Element; }
            set
            {
                if (!object.ReferenceEquals(_Element, value))
                {
                    SendPropertyChanging("Element");
                    _Element = value;
                    SendNavigationPropertyChanged("Element");
                }
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are kept so that an
            // insert or delete is not turned into an update. This method itself does not check
            // ChangeTrackingEnabled.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging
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


        private ObjectChangeTracker _changeTracker;

        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily on first access, so setters never see a null tracker even on an
                // instance that was never tracked.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the subscription from the old tracker to the new one so a replaced tracker
                // stays unhooked from this entity.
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

        #region Serialization
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Original values that are other tracked entities, such as a previous
            // ConfiguratorItem, are removed before writing so only plain values travel. The keys
            // are collected first because removing entries while enumerating OriginalValues would
            // break the loop.
            if (_changeTracker != null)
            {
                var originalValuesToRemove = new List<string>();
                foreach (var originalValue in ChangeTracker.OriginalValues)
                {
                    if (originalValue.Value is IObjectWithChangeTracker)
                    {
                        originalValuesToRemove.Add(originalValue.Key);
                    }
                }
                originalValuesToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks; the ConfiguratorID and
        /// ConfiguratorItem setters check it to suspend their mutual syncing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Points the deserialized tracker back at this instance and turns tracking on, so an
            // entity read from the wire records edits from then on. IsDeserializing is cleared
            // first so later setters sync normally.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled holds the tracking state
        /// saved by the outermost call.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the state and stops tracking. Example: Begin, Begin,
            // End leaves the depth at 1 with tracking still off; the second End restores it.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Restores the saved state rather than switching tracking on, so tracking that was off
            // before BeginUpdate stays off.
            if ((--lockUpdate) == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is still awaiting its EndUpdate.
        /// </summary>
        public bool IsLockUpdate { get => lockUpdate != 0; }
    }
}
