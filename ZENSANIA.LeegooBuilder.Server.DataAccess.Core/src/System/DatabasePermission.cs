/*
 * Represents one row of SYS_DATABASEPERMISSION, pairing a group name with a database name, as a
 * self-tracking entity that can be sent through data-contract serialization. Each setter raises
 * PropertyChanging, hands the old value to its ObjectChangeTracker, stores the new value and
 * raises PropertyChanged, which sets the tracker state to Modified unless the object is Added or
 * Deleted. The primary key can change only while tracking is off or the object is Added.
 * Serialization callbacks strip entity-valued originals before writing and switch tracking on
 * after reading, and BeginUpdate/EndUpdate suspend tracking across a batch of assignments.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Runtime.Serialization;
    using global::System.Xml.Serialization;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    [DataContract()]
    [DatabaseTableMapping("SYS_DATABASEPERMISSION")]
    public class DatabasePermission : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
        // Internal field to link to the DatabasePermissionsRepository. 
        private IDatabasePermissionsRepository databasePermissionsRepository;

        public DatabasePermission()
        {
        }

        /// <summary>
        /// Keeps the given repository so it can be read back through DatabasePermissionsRepository;
        /// the parameterless constructor runs first and does nothing.
        /// </summary>
        public DatabasePermission(IDatabasePermissionsRepository databasePermissionsRepository)
            : this()
        {
            this.databasePermissionsRepository = databasePermissionsRepository;
        }

        public IDatabasePermissionsRepository DatabasePermissionsRepository
        {
            get { return databasePermissionsRepository; }
            set { databasePermissionsRepository = value; }
        }

        /// <summary>
        /// The public backing fields carry the same column mappings as their properties; writing
        /// them directly raises no events and records no original values.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_DATABASEPERMISSION_ID", IsPrimaryKey = true)]
        public global::System.Guid _DatabasePermisisonID;

        [DatabaseFieldMapping(DbField = "GROUPNAME")]
        [DatabaseFieldSize(50)]
        public string _GroupName;

        [DatabaseFieldMapping(DbField = "DATABASENAME")]
        [DatabaseFieldSize(100)]
        public string _DatabaseName;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<global::System.Guid> _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<global::System.Guid> _Modifier;

        /// <summary>
        /// The two name fields have no column mapping and reach other tiers only through the
        /// CreatorName and ModifierName data members.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_DATABASEPERMISSION_ID", IsPrimaryKey = true)]
        public Guid DatabasePermisisonID
        {
            get
            {
                return _DatabasePermisisonID;
            }
            // While tracking is enabled, any state other than Added makes a key change throw
            // InvalidOperationException. PropertyChanging is raised before this check, so it fires
            // even for a change that is then refused.
            set
            {
                if (_DatabasePermisisonID != value)
                {
                    SendPropertyChanging("DatabasePermisisonID");
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                            throw new InvalidOperationException("The property 'DatabasePermisisonID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _DatabasePermisisonID = value;
                    SendPropertyChanged("DatabasePermisisonID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GROUPNAME")]
        [DatabaseFieldSize(50)]
        public string GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                // Strings are compared by value, so assigning an equal string raises no events and
                // records nothing, while going from null to a name or back counts as a change.
                if (_GroupName != value)
                {
                    SendPropertyChanging("GroupName");
                    ChangeTracker.RecordOriginalValue("GroupName", _GroupName);

                    _GroupName = value;
                    SendPropertyChanged("GroupName");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "DATABASENAME")]
        [DatabaseFieldSize(100)]
        public string DatabaseName
        {
            get
            {
                return _DatabaseName;
            }
            set
            {
                if (_DatabaseName != value)
                {
                    SendPropertyChanging("DatabaseName");
                    ChangeTracker.RecordOriginalValue("DatabaseName", _DatabaseName);

                    _DatabaseName = value;
                    SendPropertyChanged("DatabaseName");
                }
            }
        }

        #region Audit properties

        /// <summary>
        /// Each audit value change is recorded as an original value and, through
        /// SendPropertyChanged, sets the state to Modified unless the object is Added or Deleted.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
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
        public global::System.Nullable<global::System.DateTime> ModifyDate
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
        public global::System.Nullable<global::System.Guid> Creator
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
        public global::System.Nullable<global::System.Guid> Modifier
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

        #endregion

        #region ChangeTracking
        #region INotifyPropertyChanged

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Runs after each field is stored. It sets the state to Modified before notifying
        /// listeners, so handlers already see the new state, and it keeps the Added and Deleted
        /// states as they are.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
            { ChangeTracker.State = ObjectState.Modified; }

            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Raises PropertyChanged without touching the tracker state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region INotifyPropertyChanging

        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
        #region ChangeTracker

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order = 1000 writes the tracker after the other data members.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Created lazily and subscribed to ObjectStateChanging, so reading the property after
            // a null assignment yields a fresh tracker.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Unsubscribes from the outgoing tracker before subscribing to the incoming one, so
            // only the current tracker calls HandleObjectStateChanging.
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

        #endregion
        #region Serialize handlers

        /// <summary>
        /// Drops original values that are themselves IObjectWithChangeTracker entities before
        /// writing. The keys are gathered first so the collection is not changed during
        /// enumeration, and returning early without a tracker avoids creating one.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if(_changeTracker==null) return;

            List<string> removeKey = new List<string>();
            foreach (var original in ChangeTracker.OriginalValues)
                if (original.Value is IObjectWithChangeTracker) removeKey.Add(original.Key);
            removeKey.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        // Track whether object is being deserialized
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Raises the flag before members are read; the flag is cleared again in
        /// OnDeserializedMethod.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Binds the deserialized tracker's Owner to this instance and then switches tracking on,
        /// so later setter calls are tracked.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
        #region update tracking

        /// <summary>
        /// Counts nested BeginUpdate calls; oldChangeTrackingEnabled keeps the flag saved by the
        /// outermost one.
        /// </summary>
        private int lockUpdate = 0;

        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// The first call saves the tracking flag and stops tracking; later calls only increase the
        /// count. Example: two Begin calls and one End leave the count at 1 and tracking still
        /// stopped.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// When the count reaches zero, restores the flag saved at the outermost BeginUpdate.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate has not been matched by an EndUpdate.
        /// </summary>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }
        #endregion
        #endregion

    }
}
