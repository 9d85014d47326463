/*
 * Represents one row of the SYS_TOOLSSCHEMA table, linking a SystemViewSchema to a CustomTool
 * through two foreign-key IDs, as a self-tracking entity that can be sent through data-contract
 * serialization. Every scalar setter follows the same path: raise PropertyChanging, hand the old
 * value to the ObjectChangeTracker, store the new value, then raise PropertyChanged, which also
 * sets the tracker state to Modified unless the object is Added or Deleted. The ID setters and the
 * navigation setters keep each other in step: assigning a related object copies its ID, and
 * assigning a different ID drops a related object that no longer matches. Serialization callbacks
 * suspend that syncing while data is read and switch tracking on afterwards, and
 * BeginUpdate/EndUpdate pause tracking across a batch of assignments.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Runtime.Serialization;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    [DataContract()]
    [DatabaseTableMapping("SYS_TOOLSSCHEMA")]
    public class CustomToolsSchemaItem : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
        // Internal field to link to the CustomToolsSchemasRepository. 
        private ICustomToolsSchemasRepository customToolsSchemasRepository;

        public CustomToolsSchemaItem()
        {
        }

        /// <summary>
        /// Stores the given repository so it can be read back through CustomToolsSchemasRepository;
        /// the parameterless constructor runs first and does nothing.
        /// </summary>
        public CustomToolsSchemaItem(ICustomToolsSchemasRepository customToolsSchemasRepository)
            : this()
        {
            this.customToolsSchemasRepository = customToolsSchemasRepository;
        }

        public ICustomToolsSchemasRepository CustomToolsSchemasRepository
        {
            get { return customToolsSchemasRepository; }
            set { customToolsSchemasRepository = value; }
        }

        /// <summary>
        /// The backing fields are public and carry the same column mappings as their properties, so
        /// code that writes a field directly gets no notifications and no change tracking.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_TOOLSSCHEMA_ID", IsPrimaryKey = true)]
        public global::System.Guid _ToolsSchemaItemID;

        [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_ID")]
        public global::System.Guid _SystemViewHeaderID;

        [DatabaseFieldMapping(DbField = "SYS_TOOLS_ID")]
        public global::System.Guid _ToolID;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<global::System.Guid> _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<global::System.Guid> _Modifier;

        /// <summary>
        /// The two name fields have no column mapping; they travel only as the CreatorName and
        /// ModifierName data members.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_TOOLSSCHEMA_ID", IsPrimaryKey = true)]
        public Guid ToolsSchemaItemID
        {
            get
            {
                return _ToolsSchemaItemID;
            }
            // The key cannot be changed while tracking is enabled unless the state is Added; in
            // that case InvalidOperationException is thrown. PropertyChanging has already been
            // raised by the time this check runs.
            set
            {
                if (_ToolsSchemaItemID != value)
                {
                    SendPropertyChanging("ToolsSchemaItemID");
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                            throw new InvalidOperationException("The property 'ToolsSchemaItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ToolsSchemaItemID = value;
                    SendPropertyChanged("ToolsSchemaItemID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_ID")]
        public Guid SystemViewHeaderID
        {
            get
            {
                return _SystemViewHeaderID;
            }
            // Outside deserialization, a loaded SystemViewHeader whose own ID differs from the new
            // value is set to null before the key changes, so the reference and the key never
            // disagree. Example: the header has ID A and the key is set to B, so SystemViewHeader
            // becomes null and the key becomes B. A header whose ID already equals the new value
            // is kept, which is the case when the SystemViewHeader setter calls back into this
            // one.
            set
            {
                if (_SystemViewHeaderID != value)
                {
                    SendPropertyChanging("SystemViewHeaderID");
                    ChangeTracker.RecordOriginalValue("SystemViewHeaderID", _SystemViewHeaderID);

                    if (!IsDeserializing)
                    {
                        if (this.SystemViewHeader != null && this.SystemViewHeader.SystemViewHeaderID != value)
                        {
                            this.SystemViewHeader = null;
                        }
                    }

                    _SystemViewHeaderID = value;
                    SendPropertyChanged("SystemViewHeaderID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_TOOLS_ID")]
        public Guid ToolID
        {
            get
            {
                return _ToolID;
            }
            // Same rule as SystemViewHeaderID, applied to CustomTool: outside deserialization, a
            // CustomTool whose ToolID differs from the new value is set to null before the key
            // changes.
            set
            {
                if (_ToolID != value)
                {
                    SendPropertyChanging("ToolID");
                    ChangeTracker.RecordOriginalValue("ToolID", _ToolID);

                    if (!IsDeserializing)
                    {
                        if (this.CustomTool != null && this.CustomTool.ToolID != value)
                        {
                            this.CustomTool = null;
                        }
                    }

                    _ToolID = value;
                    SendPropertyChanged("ToolID");
                }
            }
        }

        #region Audit properties

        /// <summary>
        /// Audit values are handled like any other column: each change is handed to the tracker as
        /// an original value and sets the state to Modified through SendPropertyChanged.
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

        #region Navigation Properties

        private SystemViewSchema _SystemViewHeader;

        public virtual SystemViewSchema SystemViewHeader
        {
            get
            {
                return _SystemViewHeader;
            }
            // Assigning a header copies its SystemViewHeaderID into the key; assigning null clears
            // only the reference and leaves SystemViewHeaderID unchanged.
            set
            {
                if (!ReferenceEquals(_SystemViewHeader, value))
                {
                    SendPropertyChanging("SystemViewHeader");

                    var previousValue = _SystemViewHeader;
                    // This must come before the ID copy below: if the old header were still stored
                    // and had another ID, the key setter would reset SystemViewHeader to null and
                    // wipe out this assignment.
                    _SystemViewHeader = value;
                    if (!IsDeserializing)
                    {
                        if (this.SystemViewHeader != null)
                        {
                            this.SystemViewHeaderID = _SystemViewHeader.SystemViewHeaderID;
                        }
                        // Record original Value in the change tracker.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the reference being assigned is the one stored as the original,
                            // the assignment undoes an earlier change, so the entry is removed;
                            // otherwise the previous reference is recorded as the original.
                            if (ChangeTracker.OriginalValues.ContainsKey("SystemViewHeader") &&
                                ChangeTracker.OriginalValues["SystemViewHeader"] == this.SystemViewHeader)
                            {
                                ChangeTracker.OriginalValues.Remove("SystemViewHeader");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("SystemViewHeader", previousValue);
                            }

                            // A newly attached header whose tracker is switched off is started
                            // with StartTracking, so changes made through it are tracked as well.
                            if (this.SystemViewHeader != null && !this.SystemViewHeader.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.SystemViewHeader.StartTracking();
                            }
                        }
                    }
                    // Only the notification is raised here, without touching the state; the object
                    // becomes Modified only if the copied ID differed and the key setter ran.
                    // Example: attaching a header whose ID equals the current key leaves the state
                    // as it was.
                    SendNavigationPropertyChanged("SystemViewHeader");
                }
            }
        }

        private CustomTool _CustomTool;

        public virtual CustomTool CustomTool
        {
            get
            {
                return _CustomTool;
            }
            // Mirrors the SystemViewHeader setter for the CustomTool reference and the ToolID key,
            // including storing the field before ToolID is copied.
            set
            {
                if (!ReferenceEquals(_CustomTool, value))
                {
                    SendPropertyChanging("CustomTool");

                    var previousValue = _CustomTool;
                    _CustomTool = value;
                    if (!IsDeserializing)
                    {
                        if (this.CustomTool != null)
                        {
                            this.ToolID = _CustomTool.ToolID;
                        }
                        // Record original Value in the change tracker.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("CustomTool") &&
                                ChangeTracker.OriginalValues["CustomTool"] == this.CustomTool)
                            {
                                ChangeTracker.OriginalValues.Remove("CustomTool");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("CustomTool", previousValue);
                            }

                            if (this.CustomTool != null && !this.CustomTool.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.CustomTool.StartTracking();
                            }
                        }
                    }
                    SendNavigationPropertyChanged("CustomTool");
                }
            }
        }
        #endregion

        #region ChangeTracking
        #region INotifyPropertyChanged

        /// <summary>
        /// The public event forwards subscriptions to a private event, which SendPropertyChanged
        /// and SendNavigationPropertyChanged raise.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Called by every scalar setter after the field is stored. It sets the tracker state to
        /// Modified unless the object is Added or Deleted, so those two states are kept, and only
        /// then raises PropertyChanged.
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
        /// Order = 1000 places the tracker after the other data members in the serialized form.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first access and subscribed to ObjectStateChanging, so
            // this getter returns null only in a case the setter allows: never, because a null
            // assignment is followed by a fresh tracker on the next read.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moves the ObjectStateChanging subscription from the old tracker to the new one, so a
            // replaced tracker no longer calls back into this object; assigning null leaves no
            // subscription.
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
        /// Before serialization, removes every original value that is itself an
        /// IObjectWithChangeTracker, so entity references are dropped while scalar originals are
        /// kept. The keys are collected first and removed after the loop, so the collection is not
        /// modified while it is being enumerated. When no tracker has been created there is nothing
        /// to clean up, and the early return avoids creating one.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null) return;

            List<string> removeKey = new List<string>();
            foreach (var original in ChangeTracker.OriginalValues)
                if (original.Value is IObjectWithChangeTracker) removeKey.Add(original.Key);
            removeKey.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        // Track whether object is being deserialized
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Set before any member is read, so the ID setters and the navigation setters skip syncing
        /// and the navigation setters skip original-value bookkeeping during deserialization.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After all members are read, points the deserialized tracker's Owner at this instance,
        /// clears the flag and switches tracking on, so a deserialized object comes back with
        /// tracking enabled.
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
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled holds the tracking flag
        /// saved by the outermost call.
        /// </summary>
        private int lockUpdate = 0;

        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Only the outermost call saves the current tracking flag and stops tracking; nested calls
        /// only raise the count. Example: Begin, Begin, End, End moves the count through 1, 2, 1,
        /// 0, and tracking is restored only at the last EndUpdate.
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
        /// Restores the saved flag when the count returns to zero, so tracking that was off before
        /// the outer BeginUpdate stays off.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True from the outermost BeginUpdate until its matching EndUpdate.
        /// </summary>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }
        #endregion
        #endregion

    }
}
