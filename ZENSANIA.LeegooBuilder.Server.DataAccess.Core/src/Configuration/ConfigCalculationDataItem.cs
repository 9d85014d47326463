/*
 * Represents one KONFIG_CALCULATIONDATA row, keyed by its own ID and linked to a component and an
 * element ID, as a change-tracked data-contract entity. Its mapped setters skip equal values,
 * raise PropertyChanging, record the old value and then call SendPropertyChanged, which marks the
 * item Modified unless it is Added or Deleted. A CalculationFields object owned by the item is
 * created lazily, serialized through its private field and re-attached to the item after
 * deserialization. ComponentID and the ConfigurationItem link stay in step outside
 * deserialization, and BeginUpdate/EndUpdate suspend tracking for nested edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{

    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Xml.Serialization;
    using global::System.Runtime.Serialization;
    using global::System.Collections.Generic;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

    /// <summary>
    /// Component Calculation Data
    /// </summary> 
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
    [DataContract()]
    [DatabaseTableMapping("KONFIG_CALCULATIONDATA")]
    public class ConfigCalculationDataItem : ICustomizableObjectWithChangeTracker, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// As a private data member, this field lets the CalculationFields object travel with the
        /// item even though its property has no setter. OnDeserialized re-points its owner.
        /// </summary>
        [DataMember]
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CalculationFields _CalculationFields;
        private IConfigCalculationDataRepository configCalculationDataRepository;

        /// <summary>
        /// Public backing fields share the properties' column mappings. Direct writes skip
        /// notifications and original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_CALCULATIONDATA_ID", IsPrimaryKey = true)]
        public Guid _ComponentCalculationDataID;
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public Nullable<Guid> _ComponentID;
        [DatabaseFieldMapping(DbField = "BAUSTEINID")]
        [DatabaseFieldSize(250)]
        public string _ElementID;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<DateTime> _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public Nullable<DateTime> _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<Guid> _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<Guid> _Modifier;
        public string _CreatorName;
        public string _ModifierName;
        /// <summary>
        /// This is the linked item whose ComponentID the row mirrors.
        /// </summary>
        private ConfigurationItem _ConfigurationItem;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// This counts open BeginUpdate calls. The tracking flag is saved at the first of them.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        public IList<CustomParam> CustomSqlInsertParams { get; set; }
        public IList<CustomParam> CustomSqlUpdateParams { get; set; }

        /// <summary>
        /// The object is created on first read with this item as its owner, so callers never get
        /// null. Later reads return the same instance.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CalculationFields CalculationFields
        {
            get
            {
                if (this._CalculationFields == null)
                {
                    this._CalculationFields = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CalculationFields(this);
                }
                return this._CalculationFields;
            }
        }

        public ConfigCalculationDataItem()
        {
        }

        public ConfigCalculationDataItem(IConfigCalculationDataRepository configCalculationDataRepository)
            : this()
        {
            this.configCalculationDataRepository = configCalculationDataRepository;
        }

        public IConfigCalculationDataRepository ConfigCalculationDataRepository
        {
            get
            {
                return configCalculationDataRepository;
            }
            set
            {
                configCalculationDataRepository = value;
            }
        }

		#region Primitive Properties

        /// <summary>
        /// Key guard: with tracking enabled, a new ID is accepted only in the Added state;
        /// otherwise InvalidOperationException is thrown. With tracking disabled, any change is
        /// allowed.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "KONFIG_CALCULATIONDATA_ID", IsPrimaryKey = true)]
        public Guid ComponentCalculationDataID
        {
            get
            {
                return _ComponentCalculationDataID;
            }
            set
            {
                if (_ComponentCalculationDataID != value)
                {
                    SendPropertyChanging("ComponentCalculationDataID");
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ComponentCalculationDataID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ComponentCalculationDataID = value;
                    SendPropertyChanged("ComponentCalculationDataID");
                }
            }
        }
        [DataMember()]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public Nullable<Guid> ComponentID
        {
            get
            {
                return _ComponentID;
            }
            set
            {
                if (_ComponentID != value)
                {
                    SendPropertyChanging("ComponentID");
                    // Recording comes before the link check because clearing ConfigurationItem
                    // below calls back into this setter with null while the old value is still in
                    // the field.
                    ChangeTracker.RecordOriginalValue("ComponentID", _ComponentID);
                    // Worked case: the linked item carries C1 and C2 is assigned. The link is
                    // cleared, which passes through ComponentID = null, and C2 is stored
                    // afterwards, so the row ends unlinked with C2. If the new value equals the
                    // item's ComponentID, the link stays.
                    if (!IsDeserializing && ConfigurationItem != null && ConfigurationItem.ComponentID != value)
                    {
                        ConfigurationItem = null;
                    }
                    _ComponentID = value;
                    SendPropertyChanged("ComponentID");
                }
            }
        }

        /// <summary>
        /// This element identifier has a size-250 column attribute. Equal strings compare by value
        /// and cause no change.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "BAUSTEINID")]
        [DatabaseFieldSize(250)]
        public string ElementID
        {
            get
            {
                return _ElementID;
            }
            set
            {
                if (_ElementID != value)
                {
                    SendPropertyChanging("ElementID");
                    ChangeTracker.RecordOriginalValue("ElementID", _ElementID);
                    _ElementID = value;
                    SendPropertyChanged("ElementID");
                }
            }
        }

        /// <summary>
        /// The audit fields below follow the same pattern. A change to any of them marks the item
        /// Modified unless it is Added or Deleted.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<DateTime> CreateDate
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
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public Nullable<DateTime> ModifyDate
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
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<Guid> Creator
        {
            get
            {
                return _Creator;
            }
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

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<Guid> Modifier
        {
            get
            {
                return _Modifier;
            }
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
        /// <summary>
        /// The name properties are data members without a column mapping, yet they still record
        /// original values and mark the item Modified.
        /// </summary>
        [DataMember()]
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
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMember()]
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
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }
		#endregion
        #region Navigation Properties

        /// <summary>
        /// Linking copies the item's ComponentID into this row, or writes null when unlinking. For
        /// example, linking an item with C1 sets ComponentID to C1 and marks this row Modified
        /// through that write.
        /// </summary>
        public virtual ConfigurationItem ConfigurationItem
        {
            get
            {
                return _ConfigurationItem;
            }
            set
            {
                if (!ReferenceEquals(_ConfigurationItem, value))
                {
                    SendPropertyChanging("ConfigurationItem");
                    ConfigurationItem previousValue = _ConfigurationItem;
                    _ConfigurationItem = value;
                    // This is skipped while deserializing, so the received ComponentID is kept
                    // rather than overwritten by a link that arrives in between.
                    if (!IsDeserializing)
                    {
                        if (ConfigurationItem != null)
                        {
                            ComponentID = _ConfigurationItem.ComponentID;
                        }
                        else
                        {
                            ComponentID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the new item is the same reference as the recorded original, the
                            // entry is dropped as if the link had never changed. Otherwise the
                            // outgoing item is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem") && ChangeTracker.OriginalValues["ConfigurationItem"] == ConfigurationItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConfigurationItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfigurationItem", previousValue);
                            }
                            // A linked item whose tracker reports tracking disabled is passed to
                            // StartTracking.
                            if (ConfigurationItem != null && !ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ObjectChangeTrackerExtensions.StartTracking(ConfigurationItem);
                            }
                        }
                    }
                    // This notification leaves the tracker state alone; any Modified state comes
                    // from the ComponentID write above.
                    SendNavigationPropertyChanged("ConfigurationItem");
                }
            }
        }

        #endregion
        #region ChangeTracking

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// An Unchanged item becomes Modified, while Added and Deleted items keep their state.
        /// Listeners are notified afterwards.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only the navigation property uses this; it notifies listeners without changing the
        /// state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                _propertyChanging += value;
            }
            remove
            {
                _propertyChanging -= value;
            }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Raised before any tracking work, including before the key guard can throw.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Because the getter creates the tracker lazily, reading ChangeTracker never returns null.
        /// Order = 1000 serializes it after the members with no explicit order.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Replacing the tracker moves the ObjectStateChanging subscription from the old
            // tracker to the new one.
            set
            {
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

        /// <summary>
        /// Before the item is written, original-value entries that are change-tracked entities are
        /// stripped. The keys are collected first because the dictionary cannot be changed while it
        /// is being enumerated. Without a tracker there is nothing to strip.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;
            }
            List<string> keysToRemove = new List<string>();
            foreach (KeyValuePair<string, object> entry in ChangeTracker.OriginalValues)
            {
                if (entry.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(entry.Key);
                }
            }
            keysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// Set only by the two deserialization callbacks. While it is true, the ComponentID and
        /// ConfigurationItem setters skip their cross-updates.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Ownership of the tracker and of CalculationFields is restored first. Clearing
        /// IsDeserializing and enabling tracking come last, so setters used after arrival run their
        /// link updates and record changes.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            OnDeserialized(context);
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// CalculationFields is non-null here only if it arrived in the serialized data. It then
        /// gets this item as owner, as the lazy getter does for a new instance.
        /// </summary>
        private void OnDeserialized(StreamingContext context)
        {
            if (_CalculationFields != null)
            {
                _CalculationFields.Owner = this;
            }
        }

        /// <summary>
        /// The first call saves the tracking flag and stops tracking; nested calls only count.
        /// Example: three Begins followed by two Ends leave depth 1 with tracking still off.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        /// <summary>
        /// The saved flag is restored only when the depth returns to 0, so every EndUpdate must
        /// pair with a BeginUpdate.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is open.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion
    }
}
