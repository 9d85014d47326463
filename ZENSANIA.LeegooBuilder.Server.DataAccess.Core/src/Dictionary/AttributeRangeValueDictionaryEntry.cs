/*
 * Maps one STAMM_ATTRRANGEVALDICTIONARY row to a self-tracking entity that holds Language and
 * Description strings, creation and modification audit fields, and an AttributeRangeValueID that
 * links to an AttributeRangeValue. Apart from the key, each property setter acts only on a real
 * change: it raises PropertyChanging, hands the old value to the ObjectChangeTracker, stores the
 * value and raises PropertyChanged, which marks an unchanged entity Modified. The
 * AttributeRangeValueID foreign key and the AttributeRangeValue navigation property keep each
 * other consistent, except while deserializing. Serialization callbacks prune entity-valued
 * originals and re-enable tracking on arrival, and BeginUpdate and EndUpdate pause tracking across
 * nested edit batches.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
// using ZENSANIA.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    /// <summary>
    /// The navigation property and the repository reference lack DataMember. A deserialized entry
    /// therefore carries AttributeRangeValueID but no AttributeRangeValue instance.
    /// </summary>
    [DataContract()]
    [DatabaseTableMapping("STAMM_ATTRRANGEVALDICTIONARY")]
    public class AttributeRangeValueDictionaryEntry : global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IObjectWithChangeTracker, IControlFields, IBaseControlFields
    {

        #region Factory Method

        /// <summary>
    	/// Create a new AttributeRangeValueDictionaryEntry object.
    	/// </summary>
        public AttributeRangeValueDictionaryEntry()
        {
        }

        #endregion

        /// <summary>
        /// Repository reference set through the second constructor or the property. It is not
        /// serialized.
        /// </summary>
        private IAttributeRangeValueDictionaryRepository attributeRangeValueDictionaryRepository;

        public IAttributeRangeValueDictionaryRepository AttributeRangeValueDictionaryRepository
        {
            get { return attributeRangeValueDictionaryRepository; }
            set { attributeRangeValueDictionaryRepository = value; }
        }

        /// <summary>
        /// Chains to the parameterless constructor, then stores the repository.
        /// </summary>
        public AttributeRangeValueDictionaryEntry(IAttributeRangeValueDictionaryRepository attributeRangeValueDictionaryRepository) : this()
        {
            this.attributeRangeValueDictionaryRepository = attributeRangeValueDictionaryRepository;
        }
    
        #region Properties
        /// <summary>
        /// The mapped public backing fields can be written directly, which skips events, the key
        /// check and original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_ATTRRANGEVALDICTIONARY_ID", IsPrimaryKey = true)]
    public global::System.Guid _AttributeRangeValueDictionaryID;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "STAMM_ATTRRANGEVALDICTIONARY_ID", IsPrimaryKey = true)]
    public global::System.Guid AttributeRangeValueDictionaryID
    {
        get
        {
            return _AttributeRangeValueDictionaryID;
        }
        set
        {
            if (_AttributeRangeValueDictionaryID != value)
            {
                SendPropertyChanging(nameof(AttributeRangeValueDictionaryID));
                // With tracking on, only an Added entity may take a new key, and any other tracked
                // state throws. The changing event has already fired when the throw happens.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new global::System.InvalidOperationException($"The property '{nameof(AttributeRangeValueDictionaryID)}' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.") ;
                }
                // No original value is recorded for the key, unlike every other setter here.
                _AttributeRangeValueDictionaryID = value;
                SendPropertyChanged(nameof(AttributeRangeValueDictionaryID));
            }
        }
    }

        [DatabaseFieldMapping(DbField = "STAMM_ATTRRANGEVAL_ID", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.Guid> _AttributeRangeValueID;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "STAMM_ATTRRANGEVAL_ID", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.Guid> AttributeRangeValueID
    {
        get
        {
            return _AttributeRangeValueID;
        }
        set
        {
            if (_AttributeRangeValueID != value)
            {
                SendPropertyChanging(nameof(AttributeRangeValueID));
                // The old ID is recorded before the navigation check, because that check can
                // re-enter this setter.
                ChangeTracker.RecordOriginalValue(nameof(AttributeRangeValueID), _AttributeRangeValueID);
    // While deserializing, the ID is stored as received and the navigation property is left
    // untouched.
    if (!IsDeserializing)
    {
        // Example: the range value's ID is A and this property is set to B. The navigation setter
        // clears the range value and, nested inside it, sets this property to null with its own
        // events. The outer call then stores B, so the entry ends with B and no range value. When
        // the navigation setter assigns the range value's own ID, the values match and nothing is
        // cleared.
        if (AttributeRangeValue != null && AttributeRangeValue.AttributeRangeValueID != value)
        {
            AttributeRangeValue = null;
        }
    }
                _AttributeRangeValueID = value;
                SendPropertyChanged(nameof(AttributeRangeValueID));
            }
        }
    }

        /// <summary>
        /// Column width 15 comes from DatabaseFieldSize and is not enforced by the setter.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SPRACHE", IsPrimaryKey = false)]
        [DatabaseFieldSize(15)]
    public string _Language;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "SPRACHE", IsPrimaryKey = false)]
    [DatabaseFieldSize(15)]
    public string Language
    {
        get
        {
            return _Language;
        }
        set
        {
            // String values compare by content, so an equal string is a no-op.
            if (_Language != value)
            {
                SendPropertyChanging(nameof(Language));
                ChangeTracker.RecordOriginalValue(nameof(Language), _Language);
                _Language = value;
                SendPropertyChanged(nameof(Language));
            }
        }
    }

        /// <summary>
        /// Column width 255 is likewise only declared, not checked on assignment.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OBJTEXT", IsPrimaryKey = false)]
        [DatabaseFieldSize(255)]
    public string _Description;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "OBJTEXT", IsPrimaryKey = false)]
    [DatabaseFieldSize(255)]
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
                SendPropertyChanging(nameof(Description));
                ChangeTracker.RecordOriginalValue(nameof(Description), _Description);
                _Description = value;
                SendPropertyChanged(nameof(Description));
            }
        }
    }

        [DatabaseFieldMapping(DbField = "REC_DATE", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.DateTime> _CreateDate;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "REC_DATE", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.DateTime> CreateDate
    {
        get
        {
            return _CreateDate;
        }
        set
        {
            // Nullable dates count null-to-value and value-to-null as changes, and two nulls do
            // not.
            if (_CreateDate != value)
            {
                SendPropertyChanging(nameof(CreateDate));
                ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                _CreateDate = value;
                SendPropertyChanged(nameof(CreateDate));
            }
        }
    }

        [DatabaseFieldMapping(DbField = "CHG_DATE", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.DateTime> _ModifyDate;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "CHG_DATE", IsPrimaryKey = false)]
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
                SendPropertyChanging(nameof(ModifyDate));
                ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                _ModifyDate = value;
                SendPropertyChanged(nameof(ModifyDate));
            }
        }
    }

        [DatabaseFieldMapping(DbField = "REC_USER", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.Guid> _Creator;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "REC_USER", IsPrimaryKey = false)]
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
                SendPropertyChanging(nameof(Creator));
                ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                _Creator = value;
                SendPropertyChanged(nameof(Creator));
            }
        }
    }

        [DatabaseFieldMapping(DbField = "CHG_USER", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.Guid> _Modifier;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "CHG_USER", IsPrimaryKey = false)]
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
                SendPropertyChanging(nameof(Modifier));
                ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                _Modifier = value;
                SendPropertyChanged(nameof(Modifier));
            }
        }
    }

    /// <summary>
    /// CreatorName and ModifierName have no column mapping attribute. They are still serialized as
    /// DataMembers, and their setters record originals like the others.
    /// </summary>
    public string _CreatorName;
    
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
                SendPropertyChanging(nameof(CreatorName));
                ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                _CreatorName = value;
                SendPropertyChanged(nameof(CreatorName));
            }
        }
    }

    public string _ModifierName;
    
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
                SendPropertyChanging(nameof(ModifierName));
                ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                _ModifierName = value;
                SendPropertyChanged(nameof(ModifierName));
            }
        }
    }
    private AttributeRangeValue _AttributeRangeValue;
    /// <summary>
    /// Compared by reference, so an equal but distinct instance still triggers the full update.
    /// </summary>
    public virtual AttributeRangeValue AttributeRangeValue
    {
        get
        {
            return _AttributeRangeValue;
        }
        set
        {
            if (!ReferenceEquals(_AttributeRangeValue, value))
            {
                var previousValue = _AttributeRangeValue;
                SendPropertyChanging(nameof(AttributeRangeValue));
                // Storing the field before updating AttributeRangeValueID means the key setter
                // finds a matching ID and leaves the new range value in place.
                _AttributeRangeValue = value;
                if (!IsDeserializing)
                {
                    // The key follows the range value, or becomes null when it is cleared. This
                    // runs through the key setter, so the entity turns Modified only when the ID
                    // really changes.
                    if (AttributeRangeValue != null)
                    {
                        AttributeRangeValueID = _AttributeRangeValue.AttributeRangeValueID;
                    }
                    else
                    {
                        AttributeRangeValueID = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // Assigning back the range value held as the original removes that
                        // original entry, treating the edit as reverted. Any other assignment
                        // records the replaced instance.
                        if (ChangeTracker.OriginalValues.ContainsKey("AttributeRangeValue")
                            && (ChangeTracker.OriginalValues["AttributeRangeValue"] == AttributeRangeValue))
                        {
                            ChangeTracker.OriginalValues.Remove("AttributeRangeValue");
                        }
                        else
                        {
                            ChangeTracker.RecordOriginalValue("AttributeRangeValue", previousValue);
                        }
                        // An attached range value that is not tracking yet is started, so its own
                        // changes are recorded.
                        if (AttributeRangeValue != null && !AttributeRangeValue.ChangeTracker.ChangeTrackingEnabled)
                        {
                            AttributeRangeValue.StartTracking();
                        }
                    }
                }

                // This notification does not alter the object state, and it fires even during
                // deserialization.
                SendNavigationPropertyChanged(nameof(AttributeRangeValue));
            }
        }
    }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Explicit add and remove accessors over a private event let the Send methods check for
        /// subscribers before invoking them.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Fires after the value is stored. Unchanged and Modified become Modified, while Added and
        /// Deleted are left as they are, regardless of ChangeTrackingEnabled.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged only; state changes for a navigation swap come from the key
        /// setter it triggers.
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

        /// <summary>
        /// Fires before the value is stored, so handlers still see the previous value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region IObjectWithChangeTracker implementation

        /// <summary>
        /// Lazily created with this entity as owner on first access, and each tracker assigned here
        /// gets the state-changing handler.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 makes the tracker deserialize after the other members. The setters of those
        /// members run first against a temporary lazily created tracker, and the received tracker
        /// then replaces it here.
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
            set
            {
                // Unhooks the handler from the outgoing tracker before replacing it.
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
            var newState = e.NewState;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes originals that are tracked entities, such as a replaced AttributeRangeValue,
        /// from the live tracker before serializing, so they are neither sent nor kept afterwards.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // This caters for entity framework change tracking
            if (_changeTracker != null)
            {
                // Keys are gathered first because standard .NET collections throw when modified
                // during enumeration.
                var deleteList = new global::System.Collections.Generic.List<string>();
                foreach (var originalValue in ChangeTracker.OriginalValues)
                {
                    if (originalValue.Value is IObjectWithChangeTracker)
                    {
                        deleteList.Add(originalValue.Key);
                    }
                }
                deleteList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// Set by OnDeserializing and cleared by OnDeserialized. The key and navigation setters
        /// read it to skip syncing with each other.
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
            // This caters for deserialization over WCF
            _changeTracker.Owner = this;
            // After the tracker is re-owned, the flag is cleared and tracking is enabled, so every
            // received entity starts tracking.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Counts nested BeginUpdate calls. oldChangeTrackingEnabled keeps the tracking flag seen
        /// by the outermost call.
        /// </summary>
        private int lockUpdate;
        
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the first of nested calls saves the flag and stops tracking. With two Begin
            // calls, tracking stays stopped until the second matching End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            lockUpdate--;
            // When the depth returns to zero, the flag saved by the outermost BeginUpdate is
            // restored.
            if (lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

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
