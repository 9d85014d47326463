/*
 * Holds one row of the SYS_UNITS table as a change-tracked data-contract entity. Each mapped
 * setter that sees a new value raises PropertyChanging, records the old value with the tracker,
 * stores the value and raises PropertyChanged. Raising PropertyChanged also marks the tracker
 * Modified unless it is Added or Deleted. Factor drives two derived ratios, ConvertTo and
 * ConvertFrom, and a Factor change announces both without touching the tracker again. The class
 * also exposes a small INotifyDataErrorInfo surface backed by one boolean, plus the same
 * serialization callbacks and nestable BeginUpdate/EndUpdate.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using global::System;
    using global::System.Collections;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    [DataContract()]
    [IsScriptRelevant]
    [DatabaseTableMapping("SYS_UNITS")]
    public partial class UnitsItem : INotifyDataErrorInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields
    {
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Returns null for every property name, so no per-property error list is available and
        /// only HasErrors carries error state.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        { return null; }

        /// <summary>
        /// Reads the same field as hasErrors, so setting hasErrors changes what HasErrors reports.
        /// </summary>
        public bool HasErrors { get { return _hasErrors; } }

        /// <summary>
        /// Writing this public field directly changes HasErrors without any notification.
        /// </summary>
        public bool _hasErrors;

        /// <summary>
        /// IgnoreDataMember keeps the error flag out of serialization. Its setter goes through
        /// SendPropertyChanged, so flipping the flag also moves a tracker that is not Added or
        /// Deleted to Modified, and the notification names "hasErrors", not "HasErrors".
        /// </summary>
        [IgnoreDataMember]
        public bool hasErrors
        {
            get
            {
                return _hasErrors;
            }
            set
            {
                if (_hasErrors != value)
                {
                    _hasErrors = value;
                    SendPropertyChanged("hasErrors");
                }
            }
        }

        /// <summary>
        /// Factor multiplied by one. A null Factor makes the lifted product null, and the fallback
        /// returns 1. A Factor of 0 gives a product of 0, which is not null, so ConvertTo is 0.
        /// Example: Factor 2.5 gives 2.5.
        /// </summary>
        public double ConvertTo
        {
            get
            {
                const double UnitToConvert = 1;

                return (UnitToConvert * this.Factor) ?? 1;
            }
        }
        
        /// <summary>
        /// Reciprocal of Factor. A Factor of 0 is replaced by 1 before dividing, so ConvertFrom is
        /// 1 instead of infinity; a null Factor makes the division null and the fallback gives 1.
        /// Example: Factor 4 gives 0.25.
        /// </summary>
        public double ConvertFrom
        {
            get
            {
                const double UnitFromConvert = 1;

                // Comparing a null Factor with 0 yields false, so a null Factor passes through
                // here unchanged.
                var factor = Factor == 0 ? 1 : Factor;

                return (UnitFromConvert / factor) ?? 1;
            }
        }
        
        public UnitsItem()
        { }

        /// <summary>
        /// Chains to the parameterless constructor, then stores the repository as given, null
        /// included.
        /// </summary>
        public UnitsItem(IUnitsRepository unitsRepository) : this()
        {
            this.unitsRepository = unitsRepository;
        }

        public IUnitsRepository UnitsRepository
        {
            get { return unitsRepository; }
            set { unitsRepository = value; }
        }

        /// <summary>
        /// Stored and returned only; the parameterless constructor leaves it null.
        /// </summary>
        private IUnitsRepository unitsRepository;

        /// <summary>
        /// Primary key. It records no original value, and with tracking enabled it can change only
        /// while the tracker is Added.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_UNITS_ID", IsPrimaryKey = true)]
        public Guid UnitsItemID
        {
            get
            {
                return _UnitsItemID;
            }
            set
            {
                if (_UnitsItemID != value)
                {
                    SendPropertyChanging("UnitsItemID");
                    // PropertyChanging has already fired by now, so listeners see it even when the
                    // exception below is thrown; reading ChangeTracker may also create the
                    // tracker.
                    if (this.ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (this.ChangeTracker.State != ObjectState.Added)
                            throw new InvalidOperationException("The property 'UnitsItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _UnitsItemID = value;
                    SendPropertyChanged("UnitsItemID");
                }
            }
        }

        /// <summary>
        /// Public backing field; assigning it directly skips the events, the key check and the
        /// tracker.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_UNITS_ID", IsPrimaryKey = true)]
        public global::System.Guid _UnitsItemID;

        /// <summary>
        /// SysUnit and SysUnit2 compare as nullable ints, so null to null raises nothing while null
        /// to a number counts as a change.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYSEINH")]
        public int? SysUnit
        {
            get
            {
                return _SysUnit;
            }
            set
            {
                if (_SysUnit != value)
                {
                    SendPropertyChanging("SysUnit");
                    ChangeTracker.RecordOriginalValue("SysUnit", _SysUnit);
                    _SysUnit = value;
                    SendPropertyChanged("SysUnit");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SYSEINH")]
        public global::System.Int32? _SysUnit;

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYSEINH2")]
        public int? SysUnit2
        {
            get
            {
                return _SysUnit2;
            }
            set
            {
                if (_SysUnit2 != value)
                {
                    SendPropertyChanging("SysUnit2");
                    ChangeTracker.RecordOriginalValue("SysUnit2", _SysUnit2);
                    _SysUnit2 = value;
                    SendPropertyChanged("SysUnit2");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SYSEINH2")]
        public global::System.Int32? _SysUnit2;

        /// <summary>
        /// Unlike the other setters, this one also announces ConvertTo and ConvertFrom after its
        /// own PropertyChanged.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FAKTOR")]
        public double? Factor
        {
            get
            {
                return _Factor;
            }
            set
            {
                if (_Factor != value)
                {
                    SendPropertyChanging("Factor");
                    ChangeTracker.RecordOriginalValue("Factor", _Factor);
                    _Factor = value;
                    SendPropertyChanged("Factor");
                    // Called after the new value is stored, so handlers that read ConvertTo or
                    // ConvertFrom see results from the new Factor.
                    OnFactorChanged();
                }
            }
        }

        /// <summary>
        /// Uses SendNavigationPropertyChanged, so the two derived notifications leave the tracker
        /// state as SendPropertyChanged for Factor set it. Example: Factor changing from 2 to 4
        /// raises Factor, then ConvertTo (now 4), then ConvertFrom (now 0.25).
        /// </summary>
        private void OnFactorChanged()
        {
            SendNavigationPropertyChanged(nameof(ConvertTo));
            SendNavigationPropertyChanged(nameof(ConvertFrom));
        }

        [DatabaseFieldMapping(DbField = "FAKTOR")]
        public global::System.Double? _Factor;

        /// <summary>
        /// Equal strings compare by value, so reassigning the same format raises no events and
        /// records nothing.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FORMAT")]
        [DatabaseFieldSize(20)]
        public string Format
        {
            get
            {
                return _Format;
            }
            set
            {
                if (_Format != value)
                {
                    SendPropertyChanging("Format");
                    ChangeTracker.RecordOriginalValue("Format", _Format);
                    _Format = value;
                    SendPropertyChanged("Format");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "FORMAT")]
        [DatabaseFieldSize(20)]
        public string _Format;

        /// <summary>
        /// The audit columns use lifted nullable equality, so a change between null and a value
        /// counts while null to null does not.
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

        /// <summary>
        /// CreatorName and ModifierName are serialized and tracked like the mapped properties, but
        /// they have no DatabaseFieldMapping attribute.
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
        /// Add and remove combine handlers into the private event, which the Send methods invoke
        /// directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
            remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
        }

        private event PropertyChangedEventHandler _propertyChanged;

#pragma warning disable IDE1006
        /// <summary>
        /// Called after each property change. It sets Modified only when the tracker is neither
        /// Added nor Deleted, so new and deleted objects keep their state, and it then notifies
        /// listeners.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
#pragma warning restore IDE1006
        {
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
        /// Notifies listeners without changing the tracker state; this is what the Factor setter
        /// uses for the derived values.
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
        /// Fires before the field is written, so handlers still see the old value; the tracker is
        /// left alone.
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
            // Creates a tracker owned by this object on first read and subscribes to its state
            // changes, so even a read attaches one.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this as IObjectWithChangeTracker);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moves the state-change subscription from the old tracker to the new one, so a
            // replaced tracker no longer reaches this object; null leaves no tracker until the
            // next read.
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
        /// Reacts only when the new state is Deleted; every other transition is ignored.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// Partial hook that does nothing unless another part of the class supplies a body.
        /// </summary>
        partial void ClearNavigationProperties();

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Checks the field so that serializing an untracked object does not create a tracker.
            if (_changeTracker == null)
                return;
            
            // Collects the keys first and removes them after the loop, so OriginalValues is not
            // modified while it is enumerated.
            var removeOriginalValues = new global::System.Collections.Generic.List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                // Only original values that are themselves change-tracked objects are removed;
                // scalar originals are kept.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    removeOriginalValues.Add(originalValue.Key);
                }
            }
            
            removeOriginalValues.ForEach(p => ChangeTracker.OriginalValues.Remove(p));
        }

        /// <summary>
        /// Set to true by OnDeserializingMethod and cleared by OnDeserializedMethod.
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


        [OnDeserializedAttribute]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Expects the tracker, written after the other members because of its Order of 1000,
            // to be restored already, and points its Owner back at this instance.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is switched on after every deserialization, so later key changes throw
            // unless the object is Added.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// call BeginUpdate/EndUpdate to disable recording oldValues on property changes unless calling a partial methode.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the tracking flag and stops tracking. Example: Begin,
            // Begin, End leaves lockUpdate at 1 and tracking off; the second End brings it to 0
            // and restores the flag.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<UnitsItem>();
                this.StopTracking<UnitsItem>();
            }
        }

        public virtual void EndUpdate()
        {
            // Calls must pair with BeginUpdate; only the call that brings the count back to 0
            // restores the saved flag.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Number of BeginUpdate calls still open.
        /// </summary>
        private int lockUpdate;
        
        /// <summary>
        /// Tracking flag as it was before the outermost BeginUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// True while any BeginUpdate has not yet been matched by EndUpdate.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;
    }
}
