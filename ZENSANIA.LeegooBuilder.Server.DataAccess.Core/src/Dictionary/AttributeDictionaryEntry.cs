/*
 * Maps one STAMM_ATTRDEFDICTIONARY row to a self-tracking entity that holds Language and
 * Description strings, creation and modification audit fields, and a LocalAttributeID that links
 * to an AttributeDefinitionItem. Most properties have a public backing field and a setter that
 * acts only when the value differs: it raises PropertyChanging, passes the old value to the
 * ObjectChangeTracker, stores the new value and raises PropertyChanged, which also moves an
 * unchanged entity to Modified. The foreign key and the AttributeDefinitionItem navigation
 * property update each other so they stay in step. Data-contract callbacks suspend that syncing
 * while deserializing and strip entity-valued originals before serializing. BeginUpdate and
 * EndUpdate suspend tracking for nested batches of edits.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
// using ZENSANIA.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    /// <summary>
    /// Only DataMember members travel in data-contract serialization. The navigation property and
    /// the repository reference have no DataMember, so a received entry arrives with
    /// LocalAttributeID set and AttributeDefinitionItem null.
    /// </summary>
    [DataContract()]
    [DatabaseTableMapping("STAMM_ATTRDEFDICTIONARY")]
    public class AttributeDictionaryEntry : global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IObjectWithChangeTracker, IControlFields, IBaseControlFields
    {

        #region Factory Method

        /// <summary>
    	/// Create a new AttributeDictionaryEntry object.
    	/// </summary>
        public AttributeDictionaryEntry()
        {
        }

        #endregion

        /// <summary>
        /// Repository reference supplied by the second constructor or by the property. It is not a
        /// DataMember, so it does not survive data-contract serialization.
        /// </summary>
        private IAttributeDictionaryRepository attributeDictionaryRepository;

        public IAttributeDictionaryRepository AttributeDictionaryRepository
        {
            get { return attributeDictionaryRepository; }
            set { attributeDictionaryRepository = value; }
        }

        /// <summary>
        /// Runs the empty constructor first, then keeps the given repository.
        /// </summary>
        public AttributeDictionaryEntry(IAttributeDictionaryRepository attributeDictionaryRepository) : this()
        {
            this.attributeDictionaryRepository = attributeDictionaryRepository;
        }
    
        #region Properties
        /// <summary>
        /// Public backing field with the same column mapping as its property. Writing such a field
        /// directly bypasses the setter's checks, notifications and tracking.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_ATTRDEFDICTIONARY_ID", IsPrimaryKey = true)]
    public global::System.Guid _AttributeDefitionDictionaryID;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "STAMM_ATTRDEFDICTIONARY_ID", IsPrimaryKey = true)]
    public global::System.Guid AttributeDefitionDictionaryID
    {
        get
        {
            return _AttributeDefitionDictionaryID;
        }
        set
        {
            if (_AttributeDefitionDictionaryID != value)
            {
                SendPropertyChanging(nameof(AttributeDefitionDictionaryID));
                // Once tracking is enabled, the key may change only while the entity is Added, and
                // a tracked Unchanged, Modified or Deleted entity throws. PropertyChanging has
                // already been raised by then, so listeners can see a changing notification for an
                // assignment that then fails.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new global::System.InvalidOperationException($"The property '{nameof(AttributeDefitionDictionaryID)}' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.") ;
                }
                // Unlike the other properties, no original value is recorded for the key.
                _AttributeDefitionDictionaryID = value;
                SendPropertyChanged(nameof(AttributeDefitionDictionaryID));
            }
        }
    }

        [DatabaseFieldMapping(DbField = "STAMM_ATTRDEF_ID", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.Guid> _LocalAttributeID;
    
    [DataMember()]
    [DatabaseFieldMapping(DbField = "STAMM_ATTRDEF_ID", IsPrimaryKey = false)]
    public global::System.Nullable<global::System.Guid> LocalAttributeID
    {
        get
        {
            return _LocalAttributeID;
        }
        set
        {
            if (_LocalAttributeID != value)
            {
                SendPropertyChanging(nameof(LocalAttributeID));
                // The old value goes to the tracker before the navigation check below, and that
                // check may itself reset this property in a nested call.
                ChangeTracker.RecordOriginalValue(nameof(LocalAttributeID), _LocalAttributeID);
    // Skipped while deserializing, so incoming values are stored without touching the navigation
    // property.
    if (!IsDeserializing)
    {
        // Example: the item's LocalAttributeID is Y and this property is set to X. The item is
        // cleared through its setter, which sets this property to null in a nested call with its
        // own events. The outer setter then stores X, leaving X with no item. When the navigation
        // setter assigns the item's own ID, the values match and the item is kept.
        if (AttributeDefinitionItem != null && AttributeDefinitionItem.LocalAttributeID != value)
        {
            AttributeDefinitionItem = null;
        }
    }
                _LocalAttributeID = value;
                SendPropertyChanged(nameof(LocalAttributeID));
            }
        }
    }

        /// <summary>
        /// DatabaseFieldSize gives the column width as 15; the setter does not check the length.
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
            // String inequality compares by value, so assigning an equal string raises no events
            // and records nothing.
            if (_Language != value)
            {
                SendPropertyChanging(nameof(Language));
                ChangeTracker.RecordOriginalValue(nameof(Language), _Language);
                _Language = value;
                SendPropertyChanged(nameof(Language));
            }
        }
    }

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
            // Nullable comparison: going from null to a value or from a value to null counts as a
            // change, and two nulls do not.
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
    /// CreatorName and ModifierName have no DatabaseFieldMapping. They are still DataMembers, so
    /// they are serialized and their setters record originals like the mapped properties.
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
    private AttributeDefinitionItem _AttributeDefinitionItem;
    /// <summary>
    /// Change detection uses reference equality, so a different instance with identical content
    /// still counts as a change.
    /// </summary>
    public virtual AttributeDefinitionItem AttributeDefinitionItem
    {
        get
        {
            return _AttributeDefinitionItem;
        }
        set
        {
            if (!ReferenceEquals(_AttributeDefinitionItem, value))
            {
                var previousValue = _AttributeDefinitionItem;
                SendPropertyChanging(nameof(AttributeDefinitionItem));
                // The field is stored before LocalAttributeID is updated. The key setter then sees
                // the new item, finds that its ID matches and does not clear it again.
                _AttributeDefinitionItem = value;
                if (!IsDeserializing)
                {
                    // Setting the item copies its LocalAttributeID into the key, and clearing it
                    // sets the key to null. Both paths go through the key setter, so the entity
                    // becomes Modified only if the ID actually differs.
                    if (AttributeDefinitionItem != null)
                    {
                        LocalAttributeID = _AttributeDefinitionItem.LocalAttributeID;
                    }
                    else
                    {
                        LocalAttributeID = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // If the tracker already holds the newly assigned item as this
                        // navigation's original, the edit counts as undone and the entry is
                        // dropped. Otherwise the replaced item is recorded as the original.
                        if (ChangeTracker.OriginalValues.ContainsKey("AttributeDefinitionItem")
                            && (ChangeTracker.OriginalValues["AttributeDefinitionItem"] == AttributeDefinitionItem))
                        {
                            ChangeTracker.OriginalValues.Remove("AttributeDefinitionItem");
                        }
                        else
                        {
                            ChangeTracker.RecordOriginalValue("AttributeDefinitionItem", previousValue);
                        }
                        // A newly attached item that is not yet tracking is started, so its own
                        // edits are tracked too.
                        if (AttributeDefinitionItem != null && !AttributeDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                        {
                            AttributeDefinitionItem.StartTracking();
                        }
                    }
                }

                // Raised outside the deserializing check and through
                // SendNavigationPropertyChanged, which leaves the object state alone.
                SendNavigationPropertyChanged(nameof(AttributeDefinitionItem));
            }
        }
    }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Explicit accessors over a private event field let the Send methods test for subscribers
        /// and invoke the handlers.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Called after the value is stored, so handlers read the new value. Any state other than
        /// Added or Deleted becomes Modified, so a new entity stays Added and a deleted one stays
        /// Deleted. ChangeTrackingEnabled is not consulted here.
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
        /// Notifies without touching state. A navigation swap marks the entity Modified only
        /// through the key setter it triggers.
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
        /// Called before the value is stored, so handlers still read the old value.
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
        /// Created lazily with this entity as owner, so any setter can use ChangeTracker without
        /// setup. The state-changing handler is attached to every tracker this class creates or is
        /// given.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 places the tracker after the unordered members. During deserialization the
        /// property setters therefore run first against a lazily created tracker, and the
        /// deserialized tracker then replaces it through the setter.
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
                // The handler is detached from the old tracker before the swap, so a replaced
                // tracker stops calling into this entity.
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
        /// Original values that are themselves tracked entities, such as a replaced
        /// AttributeDefinitionItem, are removed from the live tracker. They are not serialized, and
        /// they are also gone on this side afterwards.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // This caters for entity framework change tracking
            if (_changeTracker != null)
            {
                // Keys are collected first and removed afterwards, because standard .NET
                // collections throw when modified during enumeration.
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
        /// True between the OnDeserializing and OnDeserialized callbacks. The key and navigation
        /// setters check it to skip syncing with each other.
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
            // After the tracker is re-pointed at this instance, the flag is cleared and tracking
            // is switched on, so every entity received through data-contract deserialization
            // starts out tracking.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Nesting depth of BeginUpdate calls. oldChangeTrackingEnabled holds the tracking flag
        /// saved by the outermost call.
        /// </summary>
        private int lockUpdate;
        
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the flag and stops tracking. Example: Begin, Begin,
            // End leaves the depth at 1 with tracking still stopped, and the second End restores
            // the saved flag.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            lockUpdate--;
            // Restores the flag saved by the outermost BeginUpdate, so tracking that was off
            // before the batch stays off.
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
