/*
 * Holds one row mapped to SYS_CODES_MAPPING: a data group key, name and code, plus a second set of
 * the same values prefixed Ref, along with creation and change stamps. Each scalar setter except
 * the key follows the same order: return if unchanged, raise PropertyChanging, record the old
 * value in the ChangeTracker, assign, then raise PropertyChanged, which also marks a tracked row
 * Modified. The two foreign keys and their DataGroupItem navigation properties keep each other in
 * step. Setting a navigation copies its ID into the key, and changing a key to a different ID
 * drops the loaded navigation. The serialization callbacks set IsDeserializing, which pauses that
 * syncing while members are filled in and re-enables tracking afterwards. BeginUpdate and
 * EndUpdate bracket nested edits, saving the tracking state at the outermost call and restoring it
 * at the matching end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    [DatabaseTableMapping("SYS_CODES_MAPPING")]
    [DataContract()]
    public class MappingDatagroup : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields
    {

        /// <summary>
        /// Optional repository reference, null after the parameterless constructor until set
        /// through the other constructor or the property; it has no DataMember, so it is not part
        /// of the serialized data.
        /// </summary>
        private IMappingDatagroupsRepository mappingDatagroupsRepository;

        public MappingDatagroup()
        {

        }

        public MappingDatagroup(IMappingDatagroupsRepository mappingDatagroupsRepository) : this()
        {
            this.mappingDatagroupsRepository = mappingDatagroupsRepository;
        }

        public IMappingDatagroupsRepository MappingDatagroupsRepository
        {
            get
            {
                return mappingDatagroupsRepository;
            }
            set
            {
                mappingDatagroupsRepository = value;
            }
        }

        [DatabaseFieldMapping(DbField = "SYS_CODES_MAPPING_ID", IsPrimaryKey = true)]
        [DataMember()]
        public Guid MappingDatagroupID
        {
            get
            {
                return _MappingDatagroupID;
            }
            set
            {
                // Assigning an equal value returns early with no events. Once tracking is enabled,
                // the key may change only in the Added state; otherwise the exception is thrown
                // after PropertyChanging has already fired. Unlike the other setters, no original
                // value is recorded for the key.
                if (this._MappingDatagroupID != value)
                {
                    SendPropertyChanging("MappingDatagroupID");
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'MappingDatagroupID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }

                    this._MappingDatagroupID = value;
                    SendPropertyChanged("MappingDatagroupID");
                }
            }
        }
        /// <summary>
        /// Public backing field: writing it directly bypasses the change events, the tracker and
        /// the key-state check above.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_CODES_MAPPING_ID", IsPrimaryKey = true)]
        public global::System.Guid _MappingDatagroupID;

        [DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID")]
        [DataMember()]
        public Guid DataGroupID
        {
            get
            {
                return _DataGroupID;
            }
            set
            {
                if (this._DataGroupID != value)
                {
                    SendPropertyChanging("DataGroupID");
                    ChangeTracker.RecordOriginalValue("DataGroupID", _DataGroupID);
                    // If a loaded DataGroupItem points at another ID, it is cleared so that key
                    // and navigation never disagree. For example, with DataGroupItem.DataGroupID =
                    // A, setting DataGroupID = B nulls DataGroupItem, while setting A again
                    // returns early at the equality check.
                    if (!IsDeserializing)
                    {
                        if (this.DataGroupItem != null)
                        {
                            if (this.DataGroupItem.DataGroupID != value)
                            {
                                this.DataGroupItem = null;
                            }
                        }
                    }

                    this._DataGroupID = value;
                    SendPropertyChanged("DataGroupID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID")]
        public global::System.Guid _DataGroupID;

        [DatabaseFieldMapping(DbField = "DATAGROUP")]
        [DatabaseFieldSize(255)]
        [DataMember()]
        public string DataGroup
        {
            get
            {
                return _DataGroup;
            }
            set
            {
                // Strings compare by value, so assigning an equal string, or null over null,
                // raises nothing and records nothing.
                if (_DataGroup != value)
                {
                    SendPropertyChanging("DataGroup");
                    ChangeTracker.RecordOriginalValue("DataGroup", _DataGroup);
                    this._DataGroup = value;
                    SendPropertyChanged("DataGroup");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "DATAGROUP")]
        [DatabaseFieldSize(255)]
        public string _DataGroup;

        [DatabaseFieldMapping(DbField = "LFD")]
        [DataMember()]
        public Nullable<int> Code
        {
            get
            {
                return _Code;
            }
            set
            {
                // Lifted Nullable<int> comparison: null against null counts as equal, but null
                // against 0 counts as a change and is tracked.
                if (_Code != value)
                {
                    SendPropertyChanging("Code");
                    ChangeTracker.RecordOriginalValue("Code", _Code);
                    this._Code = value;
                    SendPropertyChanged("Code");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "LFD")]
        public global::System.Nullable<int> _Code;

        [DatabaseFieldMapping(DbField = "REF_DATAGROUP_ID")]
        [DataMember()]
        public Guid RefDataGroupID
        {
            get
            {
                return _RefDataGroupID;
            }
            set
            {
                if (this._RefDataGroupID != value)
                {
                    SendPropertyChanging("RefDataGroupID");
                    ChangeTracker.RecordOriginalValue("RefDataGroupID", _RefDataGroupID);
                    // Same key-to-navigation rule as DataGroupID, applied to DataGroupItemRef.
                    if (!IsDeserializing)
                    {
                        if (this.DataGroupItemRef != null)
                        {
                            if (this.DataGroupItemRef.DataGroupID != value)
                            {
                                this.DataGroupItemRef = null;
                            }
                        }
                    }

                    this._RefDataGroupID = value;
                    SendPropertyChanged("RefDataGroupID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REF_DATAGROUP_ID")]
        public global::System.Guid _RefDataGroupID;

        [DatabaseFieldMapping(DbField = "REF_DATAGROUP")]
        [DatabaseFieldSize(255)]
        [DataMember()]
        public string RefDataGroup
        {
            get
            {
                return _RefDataGroup;
            }
            set
            {
                if (_RefDataGroup != value)
                {
                    SendPropertyChanging("RefDataGroup");
                    ChangeTracker.RecordOriginalValue("RefDataGroup", _RefDataGroup);
                    this._RefDataGroup = value;
                    SendPropertyChanged("RefDataGroup");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REF_DATAGROUP")]
        [DatabaseFieldSize(255)]
        public string _RefDataGroup;

        [DatabaseFieldMapping(DbField = "REF_LFD")]
        [DataMember()]
        public Nullable<int> RefCode
        {
            get
            {
                return _RefCode;
            }
            set
            {
                if (_RefCode != value)
                {
                    SendPropertyChanging("RefCode");
                    ChangeTracker.RecordOriginalValue("RefCode", _RefCode);
                    this._RefCode = value;
                    SendPropertyChanged("RefCode");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REF_LFD")]
        public global::System.Nullable<int> _RefCode;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        [DataMember()]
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
                    this._CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        [DataMember()]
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
                    this._ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        [DataMember()]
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
                    this._Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        [DataMember()]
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
                    this._Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> _Modifier;

        /// <summary>
        /// CreatorName and ModifierName carry DataMember but no DatabaseFieldMapping, unlike the
        /// other values, yet their changes are tracked the same way.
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
                    this._CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
        public string _CreatorName;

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
                    this._ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }
        public string _ModifierName;




        public virtual DataGroupItem DataGroupItemRef
        {
            get { return _DataGroupItemRef; }
            set
            {
                // Uses reference equality, so a different DataGroupItem instance with the same ID
                // still counts as a change and is recorded.
                if (!ReferenceEquals(_DataGroupItemRef, value))
                {
                    SendPropertyChanging("DataGroupItemRef");
                    var previousValue = _DataGroupItemRef;
                    // The field is assigned before RefDataGroupID is set. As a result, the key
                    // setter sees the new item, whose ID matches, and leaves it alone. In the
                    // reverse order, the setter would find the previous item with a different ID
                    // and null the navigation just assigned.
                    _DataGroupItemRef = value;
                    if (!IsDeserializing)
                    {
                        // Assigning null leaves RefDataGroupID at its old value; only a non-null
                        // item pushes its ID into the key.
                        if (DataGroupItemRef != null)
                        {
                            RefDataGroupID = _DataGroupItemRef.DataGroupID;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("DataGroupItemRef")
                                && (ChangeTracker.OriginalValues["DataGroupItemRef"] == DataGroupItemRef))
                            {
                                // don't set the property as modified if current value and original value are the same
                                // since this potentially causes a concurrency check to happen in the DataContext
                                ChangeTracker.OriginalValues.Remove("DataGroupItemRef");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("DataGroupItemRef", previousValue);
                            }
                            // A newly attached item that is not yet tracking is started, so edits
                            // made to it are also recorded.
                            if ((DataGroupItemRef != null) && !DataGroupItemRef.ChangeTracker.ChangeTrackingEnabled)
                            {
                                DataGroupItemRef.StartTracking();
                            }
                        }
                    }

                    // Navigation changes notify through SendNavigationPropertyChanged, which does
                    // not touch the state; any Modified mark comes from the key setter called
                    // above.
                    SendNavigationPropertyChanged("DataGroupItemRef");
                }
            }
        }

        /// <summary>
        /// Mirror of DataGroupItemRef for the DataGroupItem and DataGroupID pair; the same
        /// assign-before-key order applies.
        /// </summary>
        public virtual DataGroupItem DataGroupItem
        {
            get { return _DataGroupItem; }
            set
            {
                if (!ReferenceEquals(_DataGroupItem, value))
                {
                    SendPropertyChanging("DataGroupItem");
                    var previousValue = _DataGroupItem;
                    _DataGroupItem = value;
                    if (!IsDeserializing)
                    {
                        if (DataGroupItem != null)
                        {
                            DataGroupID = _DataGroupItem.DataGroupID;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("DataGroupItem")
                                && (ChangeTracker.OriginalValues["DataGroupItem"] == DataGroupItem))
                            {
                                // don't set the property as modified if current value and original value are the same
                                // since this potentially causes a concurrency check to happen in the DataContext
                                ChangeTracker.OriginalValues.Remove("DataGroupItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("DataGroupItem", previousValue);
                            }
                            if ((DataGroupItem != null) && !DataGroupItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                DataGroupItem.StartTracking();
                            }
                        }
                    }

                    SendNavigationPropertyChanged("DataGroupItem");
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

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Any property change moves a row in any state other than Added or Deleted to
            // Modified; Added and Deleted rows keep their state. The ChangeTracker getter creates
            // a tracker on first use, so this line never sees null.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the same PropertyChanged event but leaves the object state as it is.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged

        #region INotifyPropertyChanging

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanging

        #region IObjectWithChangeTracker Members

        /// <summary>
        /// Order = 1000 serializes the tracker after the data members that have no explicit order.
        /// The getter creates it lazily with the state-changing handler attached. The setter moves
        /// that subscription from the old tracker to the new one, so the handler is not left on a
        /// replaced tracker.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if ((_changeTracker == null))
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        private DataGroupItem _DataGroupItemRef;
        private DataGroupItem _DataGroupItem;

        #endregion IObjectWithChangeTracker Members

        #region Serialization Helpers

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // With no tracker yet there is nothing to strip, and returning here avoids creating
            // one just for serialization.
            if (_changeTracker == null)
            {
                return;
            }

            // Original values that are themselves tracked entities, such as recorded previous
            // navigation items, are removed before serialization, so only non-entity originals go
            // out. Keys are collected first and removed after the loop so the collection is not
            // changed while it is being enumerated.
            var originalValuesToPreserve = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    originalValuesToPreserve.Add(originalValue.Key);
                }
            }

            originalValuesToPreserve.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True from OnDeserializing until OnDeserialized. The key and navigation setters check it
        /// to skip cross-syncing and tracker bookkeeping while the serializer assigns members.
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
            // Points the deserialized tracker back at this instance, ends the deserializing phase
            // and turns tracking on, so edits made after transfer are recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion Serialization Helpers

        #region Update bracketing
        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled keeps the tracking flag
        /// seen at the outermost call.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;


        public virtual void BeginUpdate()
        {
            // Only the first call, going from depth 0 to 1, saves the flag and stops tracking;
            // inner calls just deepen the count.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Each BeginUpdate needs one EndUpdate. For example, Begin, Begin, End, End gives
            // depths 1, 2, 1, 0, and the saved flag is restored only at 0. An EndUpdate with no
            // open BeginUpdate drives the count to -1, and the restore is skipped.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }

        }
        public bool IsLockUpdate
        {
            get
            {
                // True while any BeginUpdate is still unmatched.
                return lockUpdate != 0;
            }
        }
        #endregion

    }
}
