/*
 * Represents one KONFIG_BASEVARFIELD row as a change-tracked data-contract entity, and adds a
 * typed container for lists of such rows. Each mapped setter follows the same steps: it returns
 * early on an equal value, raises PropertyChanging, hands the old value to the ObjectChangeTracker
 * and assigns. It then calls SendPropertyChanged, which moves the tracker state to Modified unless
 * the state is Added or Deleted. ComponentID and the ConfigurationItem link keep each other in
 * step except during deserialization. The serialization callbacks prune tracked entities from the
 * original values and switch tracking back on, and BeginUpdate/EndUpdate suspend tracking for
 * nested batches of edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{

    using global::System;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Xml.Serialization;
    using global::System.Runtime.Serialization;
    using global::System.Collections.Generic;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

    [DataContract()]
    [DatabaseTableMapping("KONFIG_BASEVARFIELD")]
    public class ComponentVarField : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields, IComponentVarField, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier
    {
        private IComponentVarFieldsRepository componentVarFieldsRepository;

        /// <summary>
        /// The public backing fields carry the same column mappings as the properties below.
        /// Writing them directly skips change notification and original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_BASEVARFIELD_ID", IsPrimaryKey = true)]
        public Guid _ComponentVarfieldID;
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public Nullable<Guid> _ComponentiD;
        [DatabaseFieldMapping(DbField = "VARFIELD")]
        public Nullable<int> _VarFieldType;
        [DatabaseFieldMapping(DbField = "VARDATA")]
        [DatabaseFieldSize(4000)]
        public string _VarFieldData;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<DateTime> _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public Nullable<DateTime> _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<Guid> _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<Guid> _Modifier;
        /// <summary>
        /// The two name fields have no column mapping; their properties are data members only.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        /// <summary>
        /// This is the linked item. Outside deserialization, ComponentID is rewritten to match its
        /// ComponentID whenever the link is set.
        /// </summary>
        private ConfigurationItem _ConfigurationItem;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// This is the depth of open BeginUpdate calls. oldChangeTrackingEnabled keeps the tracking
        /// flag read at the outermost call so that the matching EndUpdate can restore it.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Reads and writes go through Creator, so a write here raises the same events and records
        /// the same original value as writing Creator directly.
        /// </summary>
        public Nullable<Guid> CreatorID
        {
            get
            {
                return Creator;
            }
            set
            {
                Creator = value;
            }
        }

        public Nullable<Guid> ModifierID
        {
            get
            {
                return Modifier;
            }
            set
            {
                Modifier = value;
            }
        }

        /// <summary>
        /// Forwards to VarFieldType, so both names share one change-tracking path.
        /// </summary>
        public Nullable<int> VarFieldTypeInt
        {
            get
            {
                return VarFieldType;
            }
            set
            {
                VarFieldType = value;
            }
        }

        public ComponentVarField()
        {
        }

        public ComponentVarField(IComponentVarFieldsRepository componentVarFieldsRepository)
            : this()
        {
            this.componentVarFieldsRepository = componentVarFieldsRepository;
        }

        public IComponentVarFieldsRepository ComponentVarFieldsRepository
        {
            get
            {
                return componentVarFieldsRepository;
            }
            set
            {
                componentVarFieldsRepository = value;
            }
        }

        #region Primitive Properties

        /// <summary>
        /// Primary key: while tracking is enabled, the key may change only in the Added state. A
        /// new Added entity can receive its ID, but an Unchanged or Modified one throws
        /// InvalidOperationException.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "KONFIG_BASEVARFIELD_ID", IsPrimaryKey = true)]
        public Guid ComponentVarfieldID
        {
            get
            {
                return _ComponentVarfieldID;
            }
            set
            {
                // Assigning the current ID returns without events, so the key guard only applies
                // to real changes.
                if (_ComponentVarfieldID != value)
                {
                    SendPropertyChanging("ComponentVarfieldID");
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ComponentVarfieldID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ComponentVarfieldID = value;
                    SendPropertyChanged("ComponentVarfieldID");
                }
            }
        }
        [DataMember()]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public Nullable<Guid> ComponentID
        {
            get
            {
                return _ComponentiD;
            }
            set
            {
                if (_ComponentiD != value)
                {
                    SendPropertyChanging("ComponentID");
                    // The old value is recorded before the link check, because clearing the link
                    // below calls back into this setter while the old value is still in the field.
                    ChangeTracker.RecordOriginalValue("ComponentID", _ComponentiD);
                    // The link is dropped when the linked item points at another component.
                    // Example: the item has ComponentID A and A is stored, and B is assigned.
                    // ConfigurationItem is cleared, its setter writes ComponentID = null through
                    // this setter, and B is then assigned below. The row ends with B and no link.
                    // Assigning after the clear keeps that null from overwriting B.
                    if (!IsDeserializing && ConfigurationItem != null && ConfigurationItem.ComponentID != value)
                    {
                        ConfigurationItem = null;
                    }
                    _ComponentiD = value;
                    SendPropertyChanged("ComponentID");
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "VARFIELD")]
        public Nullable<int> VarFieldType
        {
            get
            {
                return _VarFieldType;
            }
            set
            {
                // This is a lifted nullable comparison: null against null counts as equal, while
                // null against 5 is a change.
                if (_VarFieldType != value)
                {
                    SendPropertyChanging("VarFieldType");
                    ChangeTracker.RecordOriginalValue("VarFieldType", _VarFieldType);
                    _VarFieldType = value;
                    SendPropertyChanged("VarFieldType");
                }
            }
        }
        [DataMember()]
        [DatabaseFieldMapping(DbField = "VARDATA")]
        [DatabaseFieldSize(4000)]
        public string VarFieldData
        {
            get
            {
                return _VarFieldData;
            }
            set
            {
                // Strings compare by value, so assigning an equal string raises nothing and leaves
                // the state as it was.
                if (_VarFieldData != value)
                {
                    SendPropertyChanging("VarFieldData");
                    ChangeTracker.RecordOriginalValue("VarFieldData", _VarFieldData);
                    _VarFieldData = value;
                    SendPropertyChanged("VarFieldData");
                }
            }
        }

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
        /// The name is serialized but not column-mapped. A change still marks the entity Modified
        /// through SendPropertyChanged.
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
        /// Outside deserialization, setting the link rewrites ComponentID to the item's
        /// ComponentID, or to null when unlinking. That write is what marks the entity Modified.
        /// The link change itself only raises PropertyChanged.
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
                    // While deserializing, only the reference is stored, so the order in which
                    // members arrive cannot overwrite ComponentID.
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
                            // This is a reference comparison. If the item being set is the one
                            // stored as the original, the entry is removed; for example, with A
                            // stored, the link going A→B→A removes it on the second step.
                            // Otherwise the previous item is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem") && ChangeTracker.OriginalValues["ConfigurationItem"] == ConfigurationItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConfigurationItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfigurationItem", previousValue);
                            }
                            // A newly linked item whose tracker reports tracking disabled is
                            // passed to StartTracking.
                            if (ConfigurationItem != null && !ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ObjectChangeTrackerExtensions.StartTracking(ConfigurationItem);
                            }
                        }
                    }
                    SendNavigationPropertyChanged("ConfigurationItem");
                }
            }
        }

        #endregion
        #region ChangeTracking

        /// <summary>
        /// The explicit accessors wrap private delegates so that the Send methods below can invoke
        /// them directly.
        /// </summary>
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
        /// The state moves to Modified unless it is Added or Deleted, so an Unchanged row becomes
        /// Modified while Added and Deleted rows keep their state. Handlers run after the state
        /// change.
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
        /// Used only for the navigation property: it notifies listeners without touching the
        /// tracker state.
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

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Order = 1000 places the tracker after the members with no explicit order in the
        /// serialized data. The getter creates a tracker on first read, so this property never
        /// returns null.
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
            // Swapping trackers moves the ObjectStateChanging subscription from the old tracker to
            // the new one.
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
        /// Before serialization, original-value entries that hold change-tracked entities are
        /// removed, so only plain values go out with the tracker. If no tracker was ever created,
        /// there is nothing to prune.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;
            }
            // Keys are collected first because removing entries inside the foreach would break the
            // enumeration.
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
        /// This flag is true between the OnDeserializing and OnDeserialized callbacks. The
        /// ComponentID and ConfigurationItem setters read it to skip their cross-updates.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After arrival, the restored tracker is pointed back at this instance, the flag is
        /// cleared and tracking is switched on. Edits made from then on are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Calls nest. Only the outermost BeginUpdate saves the tracking flag and stops tracking.
        /// Example: Begin, Begin gives depth 2; End gives 1 with tracking still off; the second End
        /// gives 0 and writes the saved flag back. Each call must be paired with EndUpdate.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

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

    /// <summary>
    /// This container of ComponentVarField starts empty or passes a list or any sequence straight
    /// to its base.
    /// </summary>
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
    public class ComponentVarFields : LeegooBuilderContainer<ComponentVarField>
    {
        public ComponentVarFields()
        {
        }

        public ComponentVarFields(List<ComponentVarField> list)
            : base(list)
        {
        }

        public ComponentVarFields(IEnumerable<ComponentVarField> collection)
            : base(collection)
        {
        }
    }
}
