/*
 * Holds one row of the SYS_SETTINGS table as a data-contract entity whose property setters feed an
 * ObjectChangeTracker. Each mapped setter that sees a new value raises PropertyChanging, records
 * the old value with the tracker, stores the value and raises PropertyChanged. Raising
 * PropertyChanged also moves the tracker to Modified unless it is Added or Deleted. The tracker is
 * created on first access and reacts when the state changes to Deleted. Serialization callbacks
 * prune original values before writing and switch tracking on after reading, and
 * BeginUpdate/EndUpdate suspend tracking across nested calls.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    [DataContract()]
    [DatabaseTableMapping("SYS_SETTINGS")]
    public partial class SysSettingItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields
    {
        /// <summary>
        /// The class only stores and returns this repository; the parameterless constructor leaves
        /// it null until the property is set.
        /// </summary>
        private ISysSettingsRepository sysSettingsRepository;

        public SysSettingItem()
        { }

        /// <summary>
        /// Chains to the parameterless constructor and then keeps the given repository; a null
        /// argument is stored as is.
        /// </summary>
        public SysSettingItem(ISysSettingsRepository sysSettingsRepository) : this()
        {
            this.sysSettingsRepository = sysSettingsRepository;
        }

        public ISysSettingsRepository SysSettingsRepository
        {
            get { return sysSettingsRepository; }
            set { sysSettingsRepository = value; }
        }

        /// <summary>
        /// Primary key. Unlike the other setters it records no original value, and once tracking is
        /// enabled it may only change while the tracker is in the Added state.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_SETTINGS_ID", IsPrimaryKey = true)]
        public Guid SystemSettingID
        {
            get
            {
                return _SystemSettingID;
            }
            set
            {
                if (_SystemSettingID != value)
                {
                    SendPropertyChanging("SystemSettingID");
                    // PropertyChanging has already been raised here, so listeners see it even when
                    // the check below throws; reading ChangeTracker also creates a tracker if none
                    // exists yet.
                    if (this.ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (this.ChangeTracker.State != ObjectState.Added)
                            throw new InvalidOperationException("The property 'SystemSettingID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Reached only when tracking is off or the object is Added;
                    // SendPropertyChanged then leaves an Added state as it is.
                    _SystemSettingID = value;
                    SendPropertyChanged("SystemSettingID");
                }
            }
        }

        /// <summary>
        /// Public backing field with the same column mapping as the property; assigning it directly
        /// skips the events, the key check and the tracker.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_SETTINGS_ID", IsPrimaryKey = true)]
        public global::System.Guid _SystemSettingID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "PARAMETER")]
        [DatabaseFieldSize(50)]
        public string ParameterName
        {
            get
            {
                return _ParameterName;
            }
            set
            {
                // Strings compare by value, so assigning an equal string raises no events and
                // records nothing.
                if (_ParameterName != value)
                {
                    SendPropertyChanging("ParameterName");
                    ChangeTracker.RecordOriginalValue("ParameterName", _ParameterName);
                    _ParameterName = value;
                    SendPropertyChanged("ParameterName");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "PARAMETER")]
        [DatabaseFieldSize(50)]
        public string _ParameterName;

        /// <summary>
        /// Read-only view of ParameterName as a SysSettingsParameter, computed on each read; it has
        /// no DataMember attribute, so it is not serialized.
        /// </summary>
        public SysSettingsParameter? SettingsParameter
        {
            get
            {
                SysSettingsParameter outValue;
                // Matching ignores case, so "abc" and "ABC" give the same member; Enum.TryParse
                // also accepts numeric text, and a null or unmatched name makes it return false.
                bool success = Enum.TryParse<SysSettingsParameter>(ParameterName, ignoreCase: true, out outValue);
                if (success)
                {
                    return outValue;
                }
                // Null separates unknown names from real enum members, including the member whose
                // value is the default.
                return null;
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "VALUE")]
        [DatabaseFieldSize(-1)]
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (_Value != value)
                {
                    SendPropertyChanging("Value");
                    ChangeTracker.RecordOriginalValue("Value", _Value);
                    _Value = value;
                    SendPropertyChanged("Value");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "VALUE")]
        [DatabaseFieldSize(-1)]
        public string _Value;

        /// <summary>
        /// The four audit columns use the same setter pattern; nullable values compare with lifted
        /// equality, so null to null is no change while null to a value is one.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.DateTime? CreateDate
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

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.DateTime? _CreateDate;

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.DateTime? ModifyDate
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

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.DateTime? _ModifyDate;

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

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Guid? _Creator;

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

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Guid? _Modifier;

        [DataMember]
        [DatabaseFieldMapping(DbField = "REMARK")]
        [DatabaseFieldSize(2000)]
        public string Remark
        {
            get
            {
                return _Remark;
            }
            set
            {
                if (_Remark != value)
                {
                    SendPropertyChanging("Remark");
                    ChangeTracker.RecordOriginalValue("Remark", _Remark);
                    _Remark = value;
                    SendPropertyChanged("Remark");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "REMARK")]
        [DatabaseFieldSize(2000)]
        public string _Remark;

        /// <summary>
        /// CreatorName and ModifierName are serialized and go through the tracker like the mapped
        /// properties, but they carry no DatabaseFieldMapping attribute.
        /// </summary>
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
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        public string _CreatorName;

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
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        public string _ModifierName;

        #region INotifyPropertyChanged event implementations

        /// <summary>
        /// The public add and remove forward to the private _propertyChanged event, so the Send
        /// methods below can invoke the combined delegate directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }

        private event PropertyChangedEventHandler _propertyChanged;

#pragma warning disable IDE1006
        /// <summary>
        /// Runs after every mapped property change. It marks the object Modified unless it is
        /// Added, because a new object stays Added, or Deleted, because a deleted one stays
        /// Deleted. It then notifies listeners.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
#pragma warning restore IDE1006
        {
            // Reading ChangeTracker here creates a tracker on the first change if none was
            // assigned.
            if ((ChangeTracker.State != ObjectState.Added) &&
                (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

#pragma warning disable IDE1006
        /// <summary>
        /// Raises PropertyChanged without touching the tracker state, for notifications that must
        /// not mark the object Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
#pragma warning restore IDE1006
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanging event implementations

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging = (PropertyChangingEventHandler)Delegate.Combine(_propertyChanging, value); }
            remove { _propertyChanging = (PropertyChangingEventHandler)Delegate.Remove(_propertyChanging, value); }
        }

        private event PropertyChangingEventHandler _propertyChanging;

#pragma warning disable IDE1006
        /// <summary>
        /// Raised before the field changes, so listeners can still read the old value; it leaves
        /// the tracker alone.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
#pragma warning restore IDE1006
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// The ChangeTracker is used to track changes on object properties.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Builds a tracker owned by this object on first access and subscribes to its state
            // changes, so even a plain read of ChangeTracker attaches one.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this as IObjectWithChangeTracker);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Unsubscribes from the old tracker before subscribing to the new one, so a replaced
            // tracker no longer reaches this object and the handler is not added twice; assigning
            // null leaves no tracker until the next read.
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

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Only a change to Deleted calls ClearNavigationProperties; every other state change is
        /// ignored.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Partial hook; if no part of the class gives it a body, the call does nothing.
        /// </summary>
        partial void ClearNavigationProperties();

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Checks the field, not the property, so serializing an object that never had a
            // tracker does not create one.
            if (_changeTracker == null)
                return;
            
            // Keys are collected in a separate list and removed after the loop, so OriginalValues
            // is not changed while it is being enumerated.
            var removeOriginalValues = new global::System.Collections.Generic.List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                // Only original values that are themselves change-tracked objects are dropped;
                // scalar originals such as old strings and dates stay in the stream.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    removeOriginalValues.Add(originalValue.Key);
                }
            }
            
            removeOriginalValues.ForEach(p => ChangeTracker.OriginalValues.Remove(p));
        }

        /// <summary>
        /// Set to true by OnDeserializingMethod and back to false by OnDeserializedMethod, so it is
        /// true only while members are being read.
        /// </summary>
        protected bool IsDeserializing
        {
            get; private set;
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }


        /// <summary>
        /// Runs after all members are read, including the ChangeTracker, whose DataMember Order of
        /// 1000 places it after the other members.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Reads the field directly and expects a tracker restored from the stream; it points
            // the tracker's Owner back at this instance.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is on after every deserialization, so a later key change throws unless the
            // tracker is in the Added state.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// call BeginUpdate/EndUpdate to disable recording oldValues on property changes unless calling a partial methode.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // The counter lets calls nest, and only the outermost BeginUpdate saves the tracking
            // flag and stops tracking. Example: Begin, Begin, End leaves lockUpdate at 1 with
            // tracking still off; the final End brings it to 0 and restores the saved flag.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<SysSettingItem>();
                this.StopTracking<SysSettingItem>();
            }
        }

        public virtual void EndUpdate()
        {
            // Each BeginUpdate needs one matching EndUpdate; only the call that brings the count
            // back to 0 restores the flag.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Number of BeginUpdate calls not yet closed by EndUpdate.
        /// </summary>
        private int lockUpdate;
        
        /// <summary>
        /// Tracking flag as it was before the outermost BeginUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;
    }
}
