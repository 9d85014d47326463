/*
 * Represents one document row of the KONFIG_TEXT table attached to a component: the file bytes
 * plus language, type, description, compression flag, edit status and creator/modifier audit data.
 * Each mapped column has a public backing field and a wrapping property. Most setters raise
 * PropertyChanging, record the old value in the ObjectChangeTracker, write the field and raise
 * PropertyChanged, which in turn marks an unchanged object as Modified. The ConfigurationItem
 * navigation and the ComponentID foreign key keep each other in step. Serialization callbacks and
 * the paired BeginUpdate/EndUpdate calls switch change tracking off and on around bulk writes.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
    [global::System.Runtime.Serialization.DataContract]
    [DatabaseTableMapping("KONFIG_TEXT")]
    public class ComponentDocument: global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, ICompressedFileData, IObjectWithChangeTracker, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IComponentDocument, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Supplied by the second constructor or the ComponentDocumentsRepository property, and
        /// returned unchanged by that property.
        /// </summary>
        private IComponentDocumentsRepository componentDocumentsRepository;
        /// <summary>
        /// The public backing fields carry the same mapping attributes as their properties. Writing
        /// a field directly skips the change events, the recording of original values and the
        /// Modified state.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_TEXT_ID", IsPrimaryKey = true)]
        public global::System.Guid _ComponentTextID;

        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public global::System.Nullable<global::System.Guid> _ComponentID;

        [DatabaseFieldMapping(DbField = "SPRACHE"), DatabaseFieldSize(15)]
        public string _Language;

        [DatabaseFieldMapping(DbField = "TBSART")]
        public global::System.Nullable<int> _DocumentType;

        [DatabaseFieldMapping(DbField = "BENENNUNG"), DatabaseFieldSize(60)]
        public string _Description;

        [DatabaseFieldMapping(DbField = "FILEDATA"), DatabaseFieldSize(-1)]
        public byte[] _FileData;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> _Modifier;

        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public global::System.Nullable<int> _Compressed;

        [DatabaseFieldMapping(DbField = "BASTATUS")]
        public global::System.Nullable<int> _EditStatus;

        /// <summary>
        /// Has no DatabaseFieldMapping, so it is not a mapped column. Its property still raises
        /// notifications and records original values like the mapped ones.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        /// <summary>
        /// Navigation to the owning configuration item. It is kept consistent with _ComponentID by
        /// the two setters below.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem _ConfigurationItem;

        // --------------------------------
        // zusätzliche Helper Properties
        // --------------------------------
        public string FileDataPropertyName
        {
            // Returns the name of the property that holds the file bytes. It must stay equal to
            // the FileData property name and to the strings that property passes to
            // SendPropertyChanging and SendPropertyChanged.
            get
            {
                return "FileData";
            }
        }

        // --------------------------------
        // Helper Properties für das Common-BO
        // --------------------------------
        public global::System.Guid? CreatorID
        {
            // Alias of Creator. Both reading and writing go through the Creator property, so
            // writes are tracked exactly as Creator writes are.
            get => Creator;
            set => Creator = value;
        }

        public global::System.Guid? ModifierID
        {
            // Alias of Modifier, tracked through the Modifier setter.
            get => Modifier;
            set => Modifier = value;
        }


        /// <summary>
        /// Leaves the repository null. The change tracker is not created here; it is created lazily
        /// on the first ChangeTracker access.
        /// </summary>
        public ComponentDocument()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor before storing the repository.
        /// </summary>
        public ComponentDocument(IComponentDocumentsRepository componentDocumentsRepository)
            : this()
        {
            this.componentDocumentsRepository = componentDocumentsRepository;
        }

        public IComponentDocumentsRepository ComponentDocumentsRepository { get => componentDocumentsRepository; set => componentDocumentsRepository = value; }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_TEXT_ID", IsPrimaryKey = true)]
        public global::System.Guid ComponentTextID
        {
            get
            {
                return _ComponentTextID;
            }
            set
            {
                // Equal values return early, so assigning the current key raises no events.
                if (this._ComponentTextID != value)
                {
                    SendPropertyChanging("ComponentTextID");
                    // The key may change only while tracking is off or the object is still Added;
                    // otherwise it throws. PropertyChanging has already fired at this point, so
                    // listeners can see a Changing event for a set that then fails. No original
                    // value is recorded for the key.
                    if ((ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added)))
                    {
                        throw new global::System.InvalidOperationException("The property 'ComponentTextID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ComponentTextID = value;
                    SendPropertyChanged("ComponentTextID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public global::System.Nullable<global::System.Guid> ComponentID
        {
            get
            {
                return _ComponentID;
            }
            set
            {
                // Lifted Nullable comparison: null compared with a Guid counts as a change, and
                // two nulls count as equal.
                if (this._ComponentID != value)
                {
                    SendPropertyChanging("ComponentID");
                    // The old value is recorded before any other step so the tracker keeps what
                    // was loaded.
                    ChangeTracker.RecordOriginalValue("ComponentID", _ComponentID);
                    // A linked item for another component is dropped. Clearing it re-enters this
                    // setter through the ConfigurationItem setter with null. For example, going
                    // from A to B, ComponentID first passes through null with its events, then the
                    // outer line stores B. The check is skipped while deserializing, so the order
                    // in which members are restored cannot discard the loaded item.
                    if (!IsDeserializing && ConfigurationItem != null && ConfigurationItem.ComponentID != value)
                    {
                        ConfigurationItem = null;
                    }
                    _ComponentID = value;
                    SendPropertyChanged("ComponentID");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "SPRACHE"), DatabaseFieldSize(15)]
        public string Language
        {
            get
            {
                return _Language;
            }
            set
            {
                if (this._Language != value)
                {
                    SendPropertyChanging("Language");
                    ChangeTracker.RecordOriginalValue("Language", _Language);
                    _Language = value;
                    SendPropertyChanged("Language");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "TBSART")]
        public global::System.Nullable<int> DocumentType
        {
            get
            {
                return _DocumentType;
            }
            set
            {
                // DocumentType uses the same change-tracked pattern as the other scalar columns.
                if (_DocumentType != value)
                {
                    SendPropertyChanging("DocumentType");
                    ChangeTracker.RecordOriginalValue("DocumentType", _DocumentType);
                    _DocumentType = value;
                    SendPropertyChanged("DocumentType");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "BENENNUNG"), DatabaseFieldSize(60)]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (this._Description != value)
                {
                    SendPropertyChanging("Description");
                    ChangeTracker.RecordOriginalValue("Description", _Description);
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "FILEDATA"), DatabaseFieldSize(-1)]
        public byte[] FileData
        {
            get
            {
                return _FileData;
            }
            set
            {
                // Arrays are compared by reference. Assigning a new array with identical bytes
                // counts as a change, while editing the current array in place raises nothing and
                // records nothing.
                if (_FileData != value)
                {
                    SendPropertyChanging("FileData");
                    ChangeTracker.RecordOriginalValue("FileData", _FileData);
                    _FileData = value;
                    SendPropertyChanged("FileData");
                }
            }
        }


        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                if (this._CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                if (this._ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if (this._Creator != value)
                {
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if (this._Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public global::System.Nullable<int> Compressed
        {
            get
            {
                return _Compressed;
            }
            set
            {
                if (this._Compressed != value)
                {
                    SendPropertyChanging("Compressed");
                    ChangeTracker.RecordOriginalValue("Compressed", _Compressed);
                    _Compressed = value;
                    SendPropertyChanged("Compressed");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "BASTATUS")]
        public global::System.Nullable<int> EditStatus
        {
            get
            {
                return _EditStatus;
            }
            set
            {
                if (this._EditStatus != value)
                {
                    SendPropertyChanging("EditStatus");
                    ChangeTracker.RecordOriginalValue("EditStatus", _EditStatus);
                    _EditStatus = value;
                    SendPropertyChanged("EditStatus");
                }
            }
        }

        /// <summary>
        /// CreatorName is tracked like the mapped columns even though it has no database field.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        public string CreatorName
        {
            get
            {
                return _CreatorName;
            }
            set
            {
                if (this._CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        [global::System.Runtime.Serialization.DataMember]
        public string ModifierName
        {
            get
            {
                return _ModifierName;
            }
            set
            {
                if (this._ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem ConfigurationItem
        {
            get
            {
                return _ConfigurationItem;
            }
            set
            {
                // Reference comparison, so only assigning a different instance triggers the
                // synchronisation below.
                if (!ReferenceEquals(_ConfigurationItem, value))
                {
                    SendPropertyChanging("ConfigurationItem");
                    // Captured before the field is overwritten. It is the value recorded as the
                    // original further down.
                    var previousValue = _ConfigurationItem;
                    _ConfigurationItem = value;
                    // During deserialization only the field is set. The foreign key is not touched
                    // and nothing is recorded.
                    if (!IsDeserializing)
                    {
                        if (ConfigurationItem != null)
                        {
                            // Goes through the ComponentID property so the key change is tracked.
                            // Because the item already carries this ID, the ComponentID setter
                            // does not clear the item again.
                            ComponentID = _ConfigurationItem.ComponentID;
                        }
                        else
                        {
                            ComponentID = default(global::System.Guid?);
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the item being assigned is the one recorded as the original, the
                            // entry is removed instead. Switching A to B and back to A therefore
                            // leaves no recorded change for the navigation.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem")
                                && (ChangeTracker.OriginalValues["ConfigurationItem"] == ConfigurationItem))
                            {
                                // Restoring original values
                                ChangeTracker.OriginalValues.Remove("ConfigurationItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfigurationItem", previousValue);
                            }
                            // An attached item that is not yet tracking starts tracking, so edits
                            // made to it afterwards are recorded.
                            if ((ConfigurationItem != null) && !ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConfigurationItem.StartTracking();
                            }
                        }
                    }
                    // Uses the navigation variant, which does not mark this object Modified. Any
                    // state change comes from the ComponentID assignment above.
                    SendNavigationPropertyChanged("ConfigurationItem");
                }
            }
        }

        /// <summary>
        /// Explicit accessors forward to the private event, which SendPropertyChanged and
        /// SendNavigationPropertyChanged raise.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Added and Deleted are preserved so a new row stays an insert and a removed row stays a
        /// delete. Any other state becomes Modified before listeners are notified.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            _propertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Only notifies; the tracker state is left untouched.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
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
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Raised before the field changes, so handlers still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            _propertyChanging?.Invoke(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Order 1000 serializes the tracker after the unordered members. During deserialization, a
        /// tracker created lazily by earlier setters is then replaced by the transmitted one
        /// through the setter below.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first use and subscribed to ObjectStateChanging, so callers never get
                // null from this getter.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the old tracker before the swap, so a replaced tracker does
                // not keep a handler into this object.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Removes original values that are themselves change-tracked objects, such as a recorded
        /// ConfigurationItem, so only scalar originals are serialized with the tracker.
        /// </summary>
        [global::System.Runtime.Serialization.OnSerializing]
        public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // Reads the field rather than the property so serializing never creates a tracker.
            // Matching keys are collected first because removing entries while enumerating the
            // dictionary would fail.
            if (_changeTracker != null)
            {
                var objectsToRemove = new List<string>();
                foreach (var originalValue in ChangeTracker.OriginalValues)
                {
                    var value = originalValue.Value as IObjectWithChangeTracker;
                    if (value != null)
                    {
                        // We found a entity or a complex object in the original values pipeline, that shouldn't be here
                        // So we will remove it before serialization
                        objectsToRemove.Add(originalValue.Key);
                    }
                }
                objectsToRemove.ForEach(o => ChangeTracker.OriginalValues.Remove(o));
            }
        }

        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks. The ComponentID and
        /// ConfigurationItem setters read it to skip their synchronisation.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }

        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // Expects a tracker to exist by now, either transmitted or created by a setter during
            // deserialization. Ownership is pointed back at this instance before tracking is
            // switched on, so later edits are recorded.
            this._changeTracker.Owner = this;
            IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Nesting counter: only the outermost call saves the tracking flag and stops tracking. For
        /// example, Begin, Begin, End, End restores the flag only on the last End, so calls must be
        /// paired.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // The counter is decremented before the check, so an EndUpdate without a matching
            // BeginUpdate drives it below zero and never restores the saved flag.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Current nesting depth of BeginUpdate calls. Zero means no update is in progress.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;

        /// <summary>
        /// True while at least one BeginUpdate is open.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }
    }
}
