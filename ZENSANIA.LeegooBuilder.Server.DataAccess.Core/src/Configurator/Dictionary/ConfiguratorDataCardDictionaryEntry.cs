/*
 * Holds one change-tracked row mapped to FO_CONFIGURATOR_DATACARDDICTIONARY: a Guid key, a
 * required data-card link kept both as an ID and as an object, a language, a description and audit
 * fields. Scalar setters skip equal values, raise PropertyChanging, record the old value in
 * ChangeTracker, assign, and raise PropertyChanged, which also turns the state to Modified. The
 * ConfiguratorDataCardID and ConfiguratorDataCard members keep each other consistent except during
 * deserialization, when the serialization callbacks set IsDeserializing. BeginUpdate and EndUpdate
 * pause tracking around nested edits.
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
    /// Serialization covers only the DataMember members. The table mapping appears on the type, and
    /// each column mapping is repeated on the field and its property.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("FO_CONFIGURATOR_DATACARDDICTIONARY")]
    
    public   class ConfiguratorDataCardDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// The repository is not a data member, so it does not travel with a serialized entry.
        /// </summary>
        private IConfiguratorDataCardDictionaryRepository configuratorDataCardDictionaryRepository;

        /// <summary>
        /// The tracker is not built here; the first read of ChangeTracker creates it.
        /// </summary>
        public ConfiguratorDataCardDictionaryEntry()
        {
        }

        
        /// <summary>
        /// Runs the parameterless constructor and then keeps the repository.
        /// </summary>
        public ConfiguratorDataCardDictionaryEntry(IConfiguratorDataCardDictionaryRepository configuratorDataCardDictionaryRepository) :this()
        {
            this.configuratorDataCardDictionaryRepository = configuratorDataCardDictionaryRepository;
        }

        public IConfiguratorDataCardDictionaryRepository ConfiguratorDataCardDictionaryRepository {
			get { return configuratorDataCardDictionaryRepository; }
			set { configuratorDataCardDictionaryRepository = value; }
		}
		
        /// <summary>
        /// Writing these public fields directly bypasses the events, the original-value records and
        /// the state change that the properties perform.
        /// </summary>
        [DatabaseFieldMapping(DbField="FO_CONFIGURATOR_DATACARDDICTIONARY_ID",IsPrimaryKey=true)]
        public Guid _ConfiguratorDataCardDictionaryEntryID;
        [DataMember]
        [DatabaseFieldMapping(DbField="FO_CONFIGURATOR_DATACARDDICTIONARY_ID",IsPrimaryKey=true)]
        public  Guid ConfiguratorDataCardDictionaryEntryID
        {
            get { return _ConfiguratorDataCardDictionaryEntryID; }
            set
            {
                // Assigning the key it already holds does nothing.
                if (_ConfiguratorDataCardDictionaryEntryID != value)
                {
                    
                    // PropertyChanging fires before the guard below, so handlers are notified even
                    // when the change is then rejected.
                    SendPropertyChanging("ConfiguratorDataCardDictionaryEntryID");
                    
                    
                    // The key can change only while tracking is disabled or the entry is Added.
                    // For example, a freshly created tracked entry may be given a new Guid, but a
                    // tracked Unchanged entry throws. The key's old value is not recorded.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ConfiguratorDataCardDictionaryEntryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    
                    _ConfiguratorDataCardDictionaryEntryID  = value;
                    // Besides notifying, this turns an Unchanged or Modified entry into Modified,
                    // whether or not tracking is enabled.
                    SendPropertyChanged("ConfiguratorDataCardDictionaryEntryID");
                    
                }
            }
        }
        
        [DatabaseFieldMapping(DbField="FO_CONFIGURATOR_DATACARD_ID")]
        public Guid _ConfiguratorDataCardID;
        [DataMember]
        [DatabaseFieldMapping(DbField="FO_CONFIGURATOR_DATACARD_ID")]
        public  Guid ConfiguratorDataCardID
        {
            get { return _ConfiguratorDataCardID; }
            set
            {
                // The ID is a non-nullable Guid, so the link cannot be cleared through this
                // property; Guid.Empty is just another value.
                if (_ConfiguratorDataCardID != value)
                {
                    
                    SendPropertyChanging("ConfiguratorDataCardID");
                    
                    // The previous ID is recorded before the field is overwritten.
                    ChangeTracker.RecordOriginalValue("ConfiguratorDataCardID", _ConfiguratorDataCardID);
                    
                    // While deserializing, only the field is set and the related card is not
                    // looked at.
                    if (!IsDeserializing)
                    {
                        // A related card whose own ID no longer matches is released. If the card
                        // already has this ID, as when the navigation setter calls in, it is kept.
                        if (ConfiguratorDataCard != null && ConfiguratorDataCard.ConfiguratorDataCardID != value)
                        {                            
                            // The navigation setter runs with null, which leaves the ID alone
                            // here. For example, changing X to Y while holding a card with ID X
                            // clears the card without touching the ID; then the lines below store
                            // Y and raise the change once.
                            ConfiguratorDataCard = null;
                        }
                    }
                    _ConfiguratorDataCardID  = value;
                    SendPropertyChanged("ConfiguratorDataCardID");
                    
                }
            }
        }
        
        /// <summary>
        /// Language and Description carry size attributes of 15 and 255, which these setters do not
        /// enforce.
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
                // Content comparison: an equal string is a no-op, while null versus empty is a
                // change.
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
        /// The audit dates and users follow the same tracked-setter pattern. This class never sets
        /// them itself.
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
        /// CreatorName travels in serialization without a column mapping. It is still tracked and
        /// still marks the entry Modified.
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
        /// The card object is kept in memory only. It has no DataMember and is not serialized with
        /// the entry.
        /// </summary>
        private ConfiguratorDataCard _ConfiguratorDataCard;
        public virtual ConfiguratorDataCard ConfiguratorDataCard
        {
            get
            {
                return _ConfiguratorDataCard;
            }
            set
            {
                // Reference comparison, so a different instance with the same ID still goes
                // through the setter.
                if (!ReferenceEquals(_ConfiguratorDataCard, value))
                {
                                        
                    SendPropertyChanging("ConfiguratorDataCard");
                    var previousValue = _ConfiguratorDataCard;
                    // The field is assigned before the ID sync so that the ID setter sees a card
                    // whose ID already matches and does not release it.
                    _ConfiguratorDataCard = value;
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorDataCard != null)
                        {
                            // For example, assigning a card with ID Z while the ID is X stores Z,
                            // records X and marks the entry Modified. Assigning null skips this
                            // step, so the entry keeps its last card ID.
                            ConfiguratorDataCardID = _ConfiguratorDataCard.ConfiguratorDataCardID;

                        }
                       

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Going back cancels the record. After A to B records A, setting A
                            // again finds A stored and deletes the entry. Otherwise the replaced
                            // card is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorDataCard") && ChangeTracker.OriginalValues["ConfiguratorDataCard"] == ConfiguratorDataCard)
                            {
                                 ChangeTracker.OriginalValues.Remove("ConfiguratorDataCard");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfiguratorDataCard", previousValue);
                            }
                            // Assigning a card to a tracked entry switches tracking on for the
                            // card too, through StartTracking.
                            if (ConfiguratorDataCard != null && !ConfiguratorDataCard.ChangeTracker.ChangeTrackingEnabled)
                                ConfiguratorDataCard.StartTracking();                      
                        }
              
                        
                    }

                    // Notifies listeners but leaves the state alone. The Modified state, if any,
                    // came from the ID sync.
                    SendNavigationPropertyChanged("ConfiguratorDataCard");
                   
                   
                }
            }
        }
        

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// All scalar setters end here. States other than Added and Deleted become Modified, so an
        /// Added row stays Added until it is saved.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;

            // Reading the event into a local first means a handler removed after the check is not
            // called as null.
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
        /// Notification only; the tracker state is not changed here.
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
        /// Built lazily by the getter or replaced through the setter, which the serializer also
        /// uses because the property is a data member.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 makes the tracker serialize after this class's other data members.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {                
                // The first read anywhere, including inside a setter, builds a tracker owned by
                // this entry and subscribes the state-changing handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);             
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;

                }

              
                return _changeTracker;
            }
            set
            {
                // The handler is removed from the outgoing tracker and added to the incoming one,
                // so only one tracker is subscribed. A null value leaves a fresh tracker to be
                // built on the next read.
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
        /// Before writing, entries in this object's tracker whose original value is a tracked
        /// object, such as a replaced ConfiguratorDataCard, are deleted. They stay deleted after
        /// serialization.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {

            if (_changeTracker != null)
            {
                // Matching keys are gathered in a separate list and removed afterwards, so
                // OriginalValues is not modified mid-enumeration.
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
        /// Set between the deserializing and deserialized callbacks. While it is true, the ID and
        /// navigation setters skip syncing and tracking.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After all members are read, the deserialized tracker gets this entry as its owner, the
        /// flag is cleared and tracking is enabled, so later edits are recorded.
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
        /// BeginUpdate nesting count, plus the tracking setting captured when the count left zero.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
        public virtual void BeginUpdate()
        {
            
            // Only the first, outermost call captures the setting and stops tracking. For example,
            // two Begins and two Ends move the count 0 to 1 to 2 to 1 to 0, restoring on the last
            // End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            
            // Calls must pair with BeginUpdate. An extra EndUpdate makes the count -1, and the
            // following BeginUpdate then skips saving the setting and stopping tracking.
            if (--lockUpdate == 0)
            {
               (this).SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// True while at least one BeginUpdate has not been closed.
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
