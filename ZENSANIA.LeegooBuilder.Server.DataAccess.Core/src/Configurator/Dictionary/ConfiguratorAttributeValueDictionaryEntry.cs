/*
 * Holds one change-tracked row mapped to FO_MERKMALVALDICTIONARY: a Guid key, an optional
 * attribute-value link kept both as an ID and as an object, a language, a description and audit
 * fields. Each scalar setter follows the same order: it does nothing if the value is equal, raises
 * PropertyChanging, records the old value in ChangeTracker, assigns, then raises PropertyChanged,
 * which also moves the tracker state to Modified. The ID and the ConfiguratorAttributeValue
 * navigation keep each other in step except while IsDeserializing is set by the serialization
 * callbacks. BeginUpdate and EndUpdate suspend tracking around a nested batch of edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

// using ZENSANIA.Transfer;
// using ZENSANIA.Transfer.Json.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    /// <summary>
    /// Only members marked DataMember take part in the data contract. Each mapped column is
    /// declared on both the public backing field and its property.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("FO_MERKMALVALDICTIONARY")]
    
    public   class ConfiguratorAttributeValueDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Neither the field nor its property is a data member, so the repository is not serialized
        /// with the entry.
        /// </summary>
        private IConfiguratorAttributeValueDictionaryRepository configuratorAttributeValueDictionaryRepository;

        /// <summary>
        /// Leaves the change tracker unset. It is created lazily on the first read of
        /// ChangeTracker.
        /// </summary>
        public ConfiguratorAttributeValueDictionaryEntry()
        {
        }

        
        /// <summary>
        /// Chains to the parameterless constructor and then keeps the repository. The tracker is
        /// still created lazily.
        /// </summary>
        public ConfiguratorAttributeValueDictionaryEntry(IConfiguratorAttributeValueDictionaryRepository configuratorAttributeValueDictionaryRepository) :this()
        {
            this.configuratorAttributeValueDictionaryRepository = configuratorAttributeValueDictionaryRepository;
        }

        public IConfiguratorAttributeValueDictionaryRepository ConfiguratorAttributeValueDictionaryRepository {
			get { return configuratorAttributeValueDictionaryRepository; }
			set { configuratorAttributeValueDictionaryRepository = value; }
		}
		
        /// <summary>
        /// The public backing fields can be written directly, which skips the notifications, the
        /// original-value recording and the move to Modified that the properties perform.
        /// </summary>
        [DatabaseFieldMapping(DbField="FO_MERKMALVALDICTIONARY_ID",IsPrimaryKey=true)]
        public Guid _AttributeValueDictionaryID;
        [DataMember]
        [DatabaseFieldMapping(DbField="FO_MERKMALVALDICTIONARY_ID",IsPrimaryKey=true)]
        public  Guid AttributeValueDictionaryID
        {
            get { return _AttributeValueDictionaryID; }
            set
            {
                // Guids compare by value, so assigning the current key raises no events.
                if (_AttributeValueDictionaryID != value)
                {
                    
                    // This is raised before the key check below, so PropertyChanging handlers see
                    // the attempt even when the exception follows.
                    SendPropertyChanging("AttributeValueDictionaryID");
                    
                    
                    // The key may change only while tracking is off or the entry is still Added.
                    // For example, a new entry can take a fresh Guid, but a tracked entry in
                    // Unchanged or Modified state throws. No original value is recorded for the
                    // key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'AttributeValueDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    
                    _AttributeValueDictionaryID  = value;
                    // This also moves the state to Modified unless it is Added or Deleted. That
                    // happens even with tracking off, because SendPropertyChanged checks only the
                    // state.
                    SendPropertyChanged("AttributeValueDictionaryID");
                    
                }
            }
        }
        
        [DatabaseFieldMapping(DbField="FO_MERKMALVAL_ID")]
        public Guid? _AttributeValueID;
        [DataMember]
        [DatabaseFieldMapping(DbField="FO_MERKMALVAL_ID")]
        public  Guid? AttributeValueID
        {
            get { return _AttributeValueID; }
            set
            {
                // This is a lifted Guid? comparison: null equals null and differs from any Guid,
                // so setting or clearing the link counts as a change.
                if (_AttributeValueID != value)
                {
                    
                    SendPropertyChanging("AttributeValueID");
                    
                    // The old ID is handed to the tracker before any field changes, so it
                    // describes the value being replaced.
                    ChangeTracker.RecordOriginalValue("AttributeValueID", _AttributeValueID);
                    
                    // During deserialization only the field is written and the related object is
                    // not examined.
                    if (!IsDeserializing)
                    {
                        // A related object whose own ID differs from the new value is dropped, so
                        // the ID and the navigation do not point at different values. If the
                        // object already has this ID, as when the navigation setter calls in here,
                        // it is kept.
                        if (ConfiguratorAttributeValue != null && ConfiguratorAttributeValue.AttributeValueID != value)
                        {                            
                            // This re-enters this setter through the navigation setter with null.
                            // For example, changing X to Y while linked to an object with ID X
                            // first stores null and raises AttributeValueID changed; then the
                            // lines below store Y and raise it again.
                            ConfiguratorAttributeValue = null;
                        }
                    }
                    _AttributeValueID  = value;
                    SendPropertyChanged("AttributeValueID");
                    
                }
            }
        }
        
        /// <summary>
        /// Language and Description carry size attributes of 15 and 255. The setters themselves do
        /// not check string length.
        /// </summary>
        [DatabaseFieldMapping(DbField="SPRACHE"), DatabaseFieldSizeAttribute(15)]
        public string _Language;
        [DataMember]
        [DatabaseFieldMapping(DbField="SPRACHE"), DatabaseFieldSizeAttribute(15)]
        public  string Language
        {
            get { return _Language; }
            set
            {
                // Strings compare by content, so assigning an equal string does nothing. Null and
                // empty count as different values.
                if (_Language != value)
                {
                    
                    SendPropertyChanging("Language");
                    
                    ChangeTracker.RecordOriginalValue("Language", _Language);
                    
                    _Language  = value;
                    SendPropertyChanged("Language");
                    
                }
            }
        }
        
        [DatabaseFieldMapping(DbField="OBJTEXT"), DatabaseFieldSizeAttribute(255)]
        public string _Description;
        [DataMember]
        [DatabaseFieldMapping(DbField="OBJTEXT"), DatabaseFieldSizeAttribute(255)]
        public  string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    
                    SendPropertyChanging("Description");
                    
                    ChangeTracker.RecordOriginalValue("Description", _Description);
                    
                    _Description  = value;
                    SendPropertyChanged("Description");
                    
                }
            }
        }
        
        /// <summary>
        /// The four audit columns use the same setter pattern. Nothing in this class fills them, so
        /// callers supply the dates and user IDs.
        /// </summary>
        [DatabaseFieldMapping(DbField="REC_DATE")]
        public DateTime? _CreateDate;
        [DataMember]
        [DatabaseFieldMapping(DbField="REC_DATE")]
        public  DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    
                    SendPropertyChanging("CreateDate");
                    
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    
                    _CreateDate  = value;
                    SendPropertyChanged("CreateDate");
                    
                }
            }
        }
        
        [DatabaseFieldMapping(DbField="CHG_DATE")]
        public DateTime? _ModifyDate;
        [DataMember]
        [DatabaseFieldMapping(DbField="CHG_DATE")]
        public  DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    
                    SendPropertyChanging("ModifyDate");
                    
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    
                    _ModifyDate  = value;
                    SendPropertyChanged("ModifyDate");
                    
                }
            }
        }
        
        [DatabaseFieldMapping(DbField="REC_USER")]
        public Guid? _Creator;
        [DataMember]
        [DatabaseFieldMapping(DbField="REC_USER")]
        public  Guid? Creator
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    
                    SendPropertyChanging("Creator");
                    
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    
                    _Creator  = value;
                    SendPropertyChanged("Creator");
                    
                }
            }
        }
        
        [DatabaseFieldMapping(DbField="CHG_USER")]
        public  Guid? _Modifier;
        [DataMember]
        [DatabaseFieldMapping(DbField="CHG_USER")]
        public  Guid? Modifier
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    
                    SendPropertyChanging("Modifier");
                    
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    
                    _Modifier  = value;
                    SendPropertyChanged("Modifier");
                    
                }
            }
        }
        
        
        /// <summary>
        /// CreatorName has no column mapping and is only serialized. Its changes are still recorded
        /// and still mark the entry Modified.
        /// </summary>
        public string _CreatorName;
        [DataMember]
        public  string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    
                    SendPropertyChanging("CreatorName");
                    
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    
                    _CreatorName  = value;
                    SendPropertyChanged("CreatorName");
                    
                }
            }
        }
        
        
        public string _ModifierName;
        [DataMember]
        public  string ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    
                    SendPropertyChanging("ModifierName");
                    
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    
                    _ModifierName  = value;
                    SendPropertyChanged("ModifierName");
                    
                }
            }
        }
        
        /// <summary>
        /// This is held only in memory. It has no DataMember, so it is not part of the serialized
        /// contract.
        /// </summary>
        private ConfiguratorAttributeValue _ConfiguratorAttributeValue;
        public virtual ConfiguratorAttributeValue ConfiguratorAttributeValue
        {
            get
            {
                return _ConfiguratorAttributeValue;
            }
            set
            {
                // The comparison is by reference, so assigning a different object that has the
                // same ID still runs the setter.
                if (!ReferenceEquals(_ConfiguratorAttributeValue, value))
                {
                                        
                    SendPropertyChanging("ConfiguratorAttributeValue");
                    var previousValue = _ConfiguratorAttributeValue;
                    // The field is stored before the ID is synced, so the ID setter finds a
                    // related object whose ID already matches and keeps it. Syncing the ID first
                    // would see the old object, whose ID differs, and clear it.
                    _ConfiguratorAttributeValue = value;
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorAttributeValue != null)
                        {
                            // For example, assigning an object with ID Z while the ID is X sets
                            // the ID to Z, recording X and marking the entry Modified. If the ID
                            // is already Z, the ID setter does nothing.
                            AttributeValueID = this._ConfiguratorAttributeValue.AttributeValueID;

                        }
                        else
                        {
                            // Clearing the object also clears the nullable ID, which marks the
                            // entry Modified if the ID held a value.
                            AttributeValueID = null;

                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Reverting cancels the record. After A to B records A, assigning A
                            // again finds A stored and removes the entry. Any other change records
                            // the object being replaced.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttributeValue") && ChangeTracker.OriginalValues["ConfiguratorAttributeValue"] == ConfiguratorAttributeValue)
                            {
                                 ChangeTracker.OriginalValues.Remove("ConfiguratorAttributeValue");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfiguratorAttributeValue", previousValue);
                            }
                            // A related object assigned to a tracked entry has its own tracking
                            // switched on through StartTracking.
                            if (ConfiguratorAttributeValue != null && !ConfiguratorAttributeValue.ChangeTracker.ChangeTrackingEnabled)
                                ConfiguratorAttributeValue.StartTracking();                      
                        }
              
                        
                    }

                    // This raises PropertyChanged without touching the state. Any state change
                    // comes from the ID setter above.
                    SendNavigationPropertyChanged("ConfiguratorAttributeValue");
                   
                   
                }
            }
        }
        

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Each scalar change passes through here. Any state other than Added or Deleted becomes
        /// Modified, while Added and Deleted stay as they are.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;

            // The handler is copied to a local before the null check, so a handler removed between
            // the check and the call is not invoked as null.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
           var  propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
		
		#region INotifyPropertyChanging
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// This only notifies and leaves the tracker state unchanged.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            var propertyChanging = PropertyChanging;
            if (propertyChanging != null)
            {
                propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// The tracker is created on the first read of ChangeTracker, or assigned through its
        /// setter, for example by the serializer, which treats it as a data member.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 places the tracker after the other data members of this class in the
        /// serialized form.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {                
                // Any read, including the ones inside the setters, creates a tracker owned by this
                // entry and hooks the state-changing handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);             
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;

                }

              
                return _changeTracker;
            }
            set
            {
                // The old tracker is unhooked before the swap, so the handler stays attached only
                // to the current one. Assigning null leaves no tracker, and the next read creates
                // a fresh one.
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

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
       
        #region Serialization/Deserialization
        /// <summary>
        /// Original values that are tracked objects, such as a previous ConfiguratorAttributeValue,
        /// are removed from this entry's own tracker before writing, so only scalar originals are
        /// serialized. The removal remains after serialization ends.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {

            if (_changeTracker != null)
            {
                // Keys are collected first and removed after the loop, so the collection is not
                // changed while it is being enumerated.
                List<string> keys = new List<string>();
                foreach (var pair in ChangeTracker.OriginalValues)
                {
                    if (pair.Value is IObjectWithChangeTracker)
                    {
                        keys.Add(pair.Key);
                    }
                }

                keys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// This is true only between the deserializing and deserialized callbacks. The ID and
        /// navigation setters check it to skip their syncing and tracking work.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// This runs after all members are read. The tracker read from the stream is pointed back
        /// at this entry, the flag is cleared, and tracking is switched on, so edits made
        /// afterwards are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {          
                _changeTracker.Owner = this;           
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        /// <summary>
        /// Holds the nesting depth of BeginUpdate calls. The tracking setting that was active at
        /// the outermost call is kept in oldChangeTrackingEnabled.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
        public virtual void BeginUpdate()
        {
            
            // Only the outermost call saves the setting and stops tracking. For example, Begin,
            // Begin, End, End moves the counter 0 to 1 to 2 to 1 to 0, and tracking is restored at
            // the last End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            
            // Each EndUpdate must match an earlier BeginUpdate. An unmatched call leaves the
            // counter at -1, and the next BeginUpdate then neither saves the setting nor stops
            // tracking.
            if (--lockUpdate == 0)
            {
               (this).SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// This is true while any BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }
        
    }
}
