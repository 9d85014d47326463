/*
 * Self-tracking entity for one row of FO_EXCELFILES, holding a stored file's bytes, name,
 * description, global-use value, audit stamps and an optional link to a configurator item. Each
 * mapped property setter compares old and new values, raises PropertyChanging, records the old
 * value on the ObjectChangeTracker, stores the new value, then raises PropertyChanged, which also
 * moves the object to Modified unless it is Added or Deleted. The ConfiguratorItem navigation and
 * the ConfiguratorID foreign key keep each other in step, except while the object is being
 * deserialized. Serialization hooks strip entity-valued original values before writing and
 * re-enable tracking after reading. BeginUpdate and EndUpdate must be called in pairs and nest
 * through a counter.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;

    [DataContract]
    [DatabaseTableMapping("FO_EXCELFILES")]
    public class ConfiguratorExcelFile : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Private Fields

        /// <summary>
        /// Backing fields are public and carry the same column mappings as their properties;
        /// writing them directly skips change notification, state changes and original-value
        /// recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_EXCELFILES_ID", IsPrimaryKey = true)]
        public Guid _ExcelFilesID;
        [DatabaseFieldMapping(DbField = "EXCELNAME")]
        [DatabaseFieldSize(50)]
        public string _ExcelName;
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid? _ConfiguratorID;
        [DatabaseFieldMapping(DbField = "DESCRIPTION")]
        [DatabaseFieldSize(250)]
        public string _Description;
        [DatabaseFieldMapping(DbField = "EXCELDATA")]
        [DatabaseFieldSize(-1)]
        public byte[] _ExcelData;
        [DatabaseFieldMapping(DbField = "GLOBALUSE")]
        public int? _IsGlobal;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        /// <summary>
        /// The name fields have no column mapping, yet their properties are still serialized and
        /// tracked like the mapped ones.
        /// </summary>
        public String _CreatorName;
        public String _ModifierName;
        private ConfiguratorItem _ConfiguratorItem;
        private ConfiguratorExcelFileParameters _ConfiguratorExcelFileParameters;

        #endregion Private Fields

        /// <summary>
        /// Only stored and exposed here; nothing in this class calls the repository.
        /// </summary>
        private IConfiguratorExcelFilesRepository configuratorExcelFilesRepository;
        public ConfiguratorExcelFile()
        {
        }


        public ConfiguratorExcelFile(IConfiguratorExcelFilesRepository configuratorExcelFilesRepository) : this()
        {
            this.configuratorExcelFilesRepository = configuratorExcelFilesRepository;
        }

        public IConfiguratorExcelFilesRepository ConfiguratorExcelFilesRepository
        {
            get { return this.configuratorExcelFilesRepository; }
            set { this.configuratorExcelFilesRepository = value; }
        }


        #region Primitive Properties

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_EXCELFILES_ID", IsPrimaryKey = true)]
        public Guid ExcelFilesID
        {
            get
            {
                return _ExcelFilesID;
            }
            set
            {
                // Only a real change proceeds; PropertyChanging is raised before the key guard, so
                // listeners can be notified of a change that then throws. Unlike the other
                // setters, no original value is recorded for the key.
                if (_ExcelFilesID != value)
                {
                    SendPropertyChanging("ExcelFilesID");
                    // With tracking on, the key may change only while the object is Added; after
                    // StopTracking, such as inside BeginUpdate, it can be set freely.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ExcelFilesID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ExcelFilesID = value;
                    SendPropertyChanged("ExcelFilesID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "EXCELNAME")]
        [DatabaseFieldSize(50)]
        public string ExcelName
        {
            get
            {
                return _ExcelName;
            }
            set
            {
                // String comparison is by value, so assigning an equal string raises no events and
                // leaves the state unchanged.
                if (_ExcelName != value)
                {
                    SendPropertyChanging("ExcelName");
                    ChangeTracker.RecordOriginalValue("ExcelName", _ExcelName);
                    _ExcelName = value;
                    SendPropertyChanged("ExcelName");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid? ConfiguratorID
        {
            get
            {
                return _ConfiguratorID;
            }
            set
            {
                if (_ConfiguratorID != value)
                {
                    SendPropertyChanging("ConfiguratorID");
                    ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
                    // During deserialization both the key and the navigation come from the stream,
                    // so the cross-check is skipped to avoid dropping an item restored before its
                    // key.
                    if (!IsDeserializing)
                    {
                        // Drops the attached item when the key now points elsewhere. The setter is
                        // re-entered from ConfiguratorItem: there the item is assigned first, so
                        // its ConfiguratorID equals the new value and the item is kept.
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
        [DatabaseFieldMapping(DbField = "DESCRIPTION")]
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
                    SendPropertyChanging("Description");
                    ChangeTracker.RecordOriginalValue("Description", _Description);
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "EXCELDATA")]
        [DatabaseFieldSize(-1)]
        public byte[] ExcelData
        {
            get
            {
                return _ExcelData;
            }
            set
            {
                // byte[] is compared by reference, so assigning a new array with identical content
                // still counts as a change, records the old array and marks the object Modified.
                if (_ExcelData != value)
                {
                    SendPropertyChanging("ExcelData");
                    ChangeTracker.RecordOriginalValue("ExcelData", _ExcelData);
                    _ExcelData = value;
                    SendPropertyChanged("ExcelData");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GLOBALUSE")]
        public int? IsGlobal
        {
            get
            {
                return _IsGlobal;
            }
            set
            {
                if (_IsGlobal != value)
                {
                    SendPropertyChanging("IsGlobal");
                    ChangeTracker.RecordOriginalValue("IsGlobal", _IsGlobal);
                    _IsGlobal = value;
                    SendPropertyChanged("IsGlobal");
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
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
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
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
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
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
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
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        [DataMember]
        public String CreatorName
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

        [DataMember]
        public String ModifierName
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


        #endregion Primitive Properties

        #region Navigation Properties

        public virtual ConfiguratorItem ConfiguratorItem
        {
            get
            {
                return _ConfiguratorItem;
            }
            set
            {
                // Reference comparison: assigning the same instance does nothing, while a
                // different instance with equal data is a real change.
                if (!ReferenceEquals(_ConfiguratorItem, value))
                {
                    // The previous item is captured before overwriting, because it is the value
                    // recorded as original further down.
                    var previousValue = _ConfiguratorItem;
                    SendPropertyChanging("ConfiguratorItem");
                    _ConfiguratorItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorItem != null)
                        {
                            // Keeps the foreign key in step with the new item. Clearing the item
                            // sets the key to null, which goes through the ConfiguratorID setter
                            // and so also marks the object Modified.
                            ConfiguratorID = ConfiguratorItem.ConfiguratorID;
                        }
                        else
                        {
                            ConfiguratorID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Reverting to the recorded original cancels the record instead of
                            // adding a new one. Example: item A replaced by B records A; setting A
                            // back removes the entry, since the stored value is A.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem")
                                && ChangeTracker.OriginalValues["ConfiguratorItem"] == ConfiguratorItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfiguratorItem", previousValue);
                            }
                            // A newly attached item that is not being tracked starts tracking, so
                            // its own changes are recorded from this point on.
                            if (ConfiguratorItem != null && !ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConfiguratorItem.StartTracking();
                            }
                        }
                    }
                    // The navigation event does not change the object state itself; any move to
                    // Modified comes from the ConfiguratorID assignment above.
                    SendNavigationPropertyChanged("ConfiguratorItem");
                }
            }
        }

        public virtual ConfiguratorExcelFileParameters ConfiguratorExcelFileParameters
        {
            get
            {
                return _ConfiguratorExcelFileParameters;
            }
            set
            {
                // Unlike ConfiguratorItem, this navigation has no foreign key to sync, records no
                // original value and never changes the object state.
                if (!ReferenceEquals(_ConfiguratorExcelFileParameters, value))
                {
                    SendPropertyChanging("ConfiguratorExcelFileParameters");
                    _ConfiguratorExcelFileParameters = value;
                    SendNavigationPropertyChanged("ConfiguratorExcelFileParameters");
                }
            }
        }

        #endregion

        #region ChangeTracking

        #region INotifyPropertyChanged

        /// <summary>
        /// Explicit accessors forward to the private event, so only this class raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Property changes move Unchanged or Modified objects to Modified, while Added and Deleted
        /// are kept. This runs whether or not ChangeTrackingEnabled is set.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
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
        /// <summary>
        /// Fires before the field is overwritten, so handlers can still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Order 1000 makes the tracker serialize after the unordered members. Property setters run
        /// during deserialization and touch ChangeTracker, so a lazy tracker may be created first
        /// and then replaced by the deserialized one through the setter.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and subscribed to state changes once at
                // creation.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);

                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            set
            {
                // Moves the ObjectStateChanging subscription from the old tracker to the new one,
                // so a replaced tracker no longer calls into this object.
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

        /// <summary>
        /// The handler is empty; subscribing it has no effect on behaviour here.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Before serialization, drops original values that are themselves tracked entities, so the
        /// tracker does not drag related objects into the serialized graph.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Returns early when no tracker was ever created, so serialization does not create one
            // through the getter.
            if (_changeTracker == null)
                return;

            // Keys are collected first and removed afterwards, because removing from the
            // dictionary while enumerating it would throw.
            var snapshotKeysToRemove = new List<string>();
            foreach (var entry in ChangeTracker.OriginalValues)
            {
                IObjectWithChangeTracker change = entry.Value as IObjectWithChangeTracker;
                if (change != null)
                {
                    snapshotKeysToRemove.Add(entry.Key);
                }
            }
            snapshotKeysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True only between OnDeserializing and OnDeserialized; setters check it to skip key and
        /// navigation syncing.
        /// </summary>
        protected bool IsDeserializing
        {
            get;
            private set;
        }

        #endregion ChangeTracking

        #region WeekSerialization

        /// <summary>
        /// Set before any member is read, so every setter called by the serializer sees the flag.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Points the deserialized tracker back at this instance, then clears the flag and
            // turns tracking on, so only changes made after loading are recorded.
            _changeTracker.Owner = this;

            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region UpdateData

        /// <summary>
        /// Only the outermost call saves the current tracking setting and stops tracking; nested
        /// calls just increment the counter.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Tracking is restored only when the counter returns to zero. Example: Begin, Begin, End
        /// leaves the counter at 1 with tracking still off; the second End restores the setting
        /// saved by the first Begin. Each EndUpdate must match an earlier BeginUpdate.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;

        private ObjectChangeTracker _changeTracker;

        private int lockUpdate = 0;
        /// <summary>
        /// Holds the tracking setting from before the outermost BeginUpdate; it is meaningful only
        /// while the counter is above zero.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        #endregion UpdateData
    }
}
