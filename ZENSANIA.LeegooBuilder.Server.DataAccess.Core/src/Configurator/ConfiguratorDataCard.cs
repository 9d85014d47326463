/*
 * Represents one FO_CONFIGURATOR_DATACARD row as a self-tracking entity: each mapped scalar setter
 * raises PropertyChanging, records the old value in the shared ChangeTracker, and raises
 * PropertyChanged, which moves the object to Modified. The foreign key IDs and their navigation
 * references keep each other in step, except while deserialization is running. Serialization hooks
 * strip entity references from the recorded original values before writing, and after reading they
 * rebind the tracker and turn tracking on. BeginUpdate and EndUpdate pause tracking for nested
 * batches of edits, and ConfiguratorDataCards is the collection type for these cards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator {
#region Entity

    // Dateikette für FO_CONFIGURATOR_DATACARD
    [DataContract]
    [DatabaseTableMapping("FO_CONFIGURATOR_DATACARD")]
    public class ConfiguratorDataCard: IObjectWithChangeTracker, INotifyPropertyChanged, INotifyPropertyChanging, IControlFields, IBaseControlFields
    {

        #region Private Fields

        /// <summary>
        /// Optional repository reference, set only through the second constructor or the
        /// ConfiguratorDataCardsRepository property, so it is null after the parameterless
        /// constructor or deserialization.
        /// </summary>
        private IConfiguratorDataCardsRepository configuratorDataCardsRepository;

        #endregion

        #region Primitive Properties
    
    
        //KeyField
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_DATACARD_ID", IsPrimaryKey = true)]
        public Guid _ConfiguratorDataCardID;

        //KeyField
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_DATACARD_ID", IsPrimaryKey = true)]
        public Guid ConfiguratorDataCardID
        {
            get { return _ConfiguratorDataCardID; }
            // The key may change only when tracking is off or the object is in the Added state;
            // otherwise the setter throws, and no original value is ever recorded for the key.
            set
            {
                if (_ConfiguratorDataCardID != value)
                {
                    SendPropertyChanging("ConfiguratorDataCardID");
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        // SendPropertyChanging has already fired at this point, so listeners can
                        // receive a Changing notification for the key with no matching Changed.
                        throw new InvalidOperationException("The property '" + "ConfiguratorDataCardID" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ConfiguratorDataCardID = value;
                    SendPropertyChanged("ConfiguratorDataCardID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid _ConfiguratorID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid ConfiguratorID
        {
            get { return _ConfiguratorID; }
            set
            {
                if (_ConfiguratorID != value)
                {
                    SendPropertyChanging("ConfiguratorID");
                    // Records the old value before assigning, so the tracker sees the value as it
                    // was prior to this edit.
                    ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
                    // Outside deserialization, a loaded ConfiguratorItem whose ConfiguratorID no
                    // longer matches is dropped, so the reference never points at a different item
                    // than the key. While deserializing, member order is not guaranteed, so the
                    // check is skipped.
                    if (!IsDeserializing)
                    {
                        if (this.ConfiguratorItem != null && this.ConfiguratorItem.ConfiguratorID != value)
                        {
                            this.ConfiguratorItem = null;
                        }
                    }
                    _ConfiguratorID = value;
                    SendPropertyChanged("ConfiguratorID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? _SequentialNumber;

        [DataMember]
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? SequentialNumber
        {
            get { return _SequentialNumber; }
            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public Guid? _ConfiguratorAttributeID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public Guid? ConfiguratorAttributeID
        {
            get { return _ConfiguratorAttributeID; }
            set
            {
                if (_ConfiguratorAttributeID != value)
                {
                    SendPropertyChanging("ConfiguratorAttributeID");
                    ChangeTracker.RecordOriginalValue("ConfiguratorAttributeID", _ConfiguratorAttributeID);
                    if (!IsDeserializing)
                    {
                        if (this.ConfiguratorAttribute != null && this.ConfiguratorAttribute.ConfiguratorAttributeID != value)
                        {
                            this.ConfiguratorAttribute = null;
                        }
                    }
                    _ConfiguratorAttributeID = value;
                    SendPropertyChanged("ConfiguratorAttributeID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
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
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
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
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get { return _Creator; }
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
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get { return _Modifier; }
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

        /// <summary>
        /// CreatorName and ModifierName have no DatabaseFieldMapping and are not stored in the
        /// mapped table, but they are serialized and change-tracked like the mapped fields.
        /// </summary>
        public string _CreatorName;

        [DataMember]
        public string CreatorName
        {
            get { return _CreatorName; }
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

        /// <summary>
        /// Auto-property with no change notification or tracking: setting Description neither marks
        /// the object Modified nor records an original value. It is serialized and appears in
        /// ToString.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        public string _ModifierName;

        [DataMember]
        public string ModifierName
        {
            get { return _ModifierName; }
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
    
        private ConfiguratorItem _ConfiguratorItem;
    
        /// <summary>
        /// Navigation to the parent item, which also drives ConfiguratorID. Only the FK is mapped
        /// to the table; the reference itself carries no DataMember.
        /// </summary>
        public virtual ConfiguratorItem ConfiguratorItem
        {
            get { return _ConfiguratorItem; }
            set
            {
                if (!ReferenceEquals(_ConfiguratorItem, value))
                {
                    var previousValue = _ConfiguratorItem;
                    SendPropertyChanging("ConfiguratorItem");
                    // The field is assigned before the FK is updated, so the ConfiguratorID setter
                    // sees a matching item and does not clear it again. For example, assigning an
                    // item whose ConfiguratorID is G sets _ConfiguratorItem, then ConfiguratorID =
                    // G, whose check finds the item's ID equal to G and leaves the reference
                    // alone.
                    _ConfiguratorItem = value;
    	
    			// Update the foreign key to match the Related End's key value.
    			if (!IsDeserializing)
    			 {
    				// Setting the reference to null leaves ConfiguratorID unchanged, because the
    				// non-nullable Guid key is only overwritten when an item is present.
    				if (this.ConfiguratorItem != null)
    				{
    				this.ConfiguratorID = _ConfiguratorItem.ConfiguratorID;
    				}
    				if (ChangeTracker.ChangeTrackingEnabled)
    				{
    					 // If the reference is being set back to the value recorded as original,
    					 // the entry is removed, so a change and its undo leave no navigation
    					 // entry behind; any other change records the previous reference.
    					 if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem") 
    						&& (ChangeTracker.OriginalValues["ConfiguratorItem"] == this.ConfiguratorItem))
    					{
    						ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
    					}
    					else
    					{
    						ChangeTracker.RecordOriginalValue("ConfiguratorItem", previousValue);
    					}
    					// A newly attached item that is not yet tracking is started, so edits made
    					// through this card's navigation are tracked on the related object as
    					// well.
    					if (this.ConfiguratorItem != null && !this.ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled) 
    					{
    						this.ConfiguratorItem.StartTracking();
    					}
    				}
    			}
    			
                    SendNavigationPropertyChanged("ConfiguratorItem");
                }
            }
        }
    
        private ConfiguratorAttribute _ConfiguratorAttribute;
    
        /// <summary>
        /// Optional navigation to the attribute definition; unlike ConfiguratorItem, clearing it
        /// also clears ConfiguratorAttributeID to null, because that FK is nullable.
        /// </summary>
        public virtual ConfiguratorAttribute ConfiguratorAttribute
        {
            get { return _ConfiguratorAttribute; }
            set
            {
                if (!ReferenceEquals(_ConfiguratorAttribute, value))
                {
                    var previousValue = _ConfiguratorAttribute;
                    SendPropertyChanging("ConfiguratorAttribute");
                    _ConfiguratorAttribute = value;
    	
    			// Update the foreign key to match the Related End's key value.
    			if (!IsDeserializing)
    			 {
    				if (this.ConfiguratorAttribute != null)
    				{
    				this.ConfiguratorAttributeID = _ConfiguratorAttribute.ConfiguratorAttributeID;
    				}
    				else
    				{
    				this.ConfiguratorAttributeID = default(Guid?);
    				}
    				if (ChangeTracker.ChangeTrackingEnabled)
    				{
    					 if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttribute") 
    						&& (ChangeTracker.OriginalValues["ConfiguratorAttribute"] == this.ConfiguratorAttribute))
    					{
    						ChangeTracker.OriginalValues.Remove("ConfiguratorAttribute");
    					}
    					else
    					{
    						ChangeTracker.RecordOriginalValue("ConfiguratorAttribute", previousValue);
    					}
    					if (this.ConfiguratorAttribute != null && !this.ConfiguratorAttribute.ChangeTracker.ChangeTrackingEnabled) 
    					{
    						this.ConfiguratorAttribute.StartTracking();
    					}
    				}
    			}
    			
                    SendNavigationPropertyChanged("ConfiguratorAttribute");
                }
            }
        }

        private ConfiguratorDataCardDictionary _Dictionary;

        /// <summary>
        /// The dictionary reference is not tied to any key, records no original value and does not
        /// change the object's state, since it only raises the navigation notifications.
        /// </summary>
        public virtual ConfiguratorDataCardDictionary Dictionary
        {
            get { return _Dictionary; }
            set
            {
                if (!ReferenceEquals(_Dictionary, value))
                {
                    SendPropertyChanging("Dictionary");
                    _Dictionary = value;
                    SendNavigationPropertyChanged("Dictionary");
                }
            }
        }
    
        #endregion
        #region ChangeTracking

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The public event forwards to a private backing event, so the SendProperty methods can
        /// test for subscribers and invoke it directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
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
        private event PropertyChangedEventHandler _propertyChanged;
        // This method is used in property setters to notify listeners that a property value has changed.
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Any scalar change marks the object Modified unless it is Added or Deleted, which
            // keeps a new row as an insert and a removed row as a delete. This method does not
            // itself check ChangeTrackingEnabled.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // This method is used in navigation property setters to notify listeners that a property value has changed.
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            // Navigation changes only notify listeners and leave ChangeTracker.State as it is; the
            // state changes through the FK setter instead.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging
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
        private event PropertyChangingEventHandler _propertyChanging;

        // This method is used in property setters to notify listeners that a property value is about to change.
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion
        
        #region IObjectWithChangeTracker Members
    
        private ObjectChangeTracker _changeTracker;
        
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first access, and the state-change handler is
                // attached once here.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker first detaches the handler from the old one, so a
                // discarded tracker no longer calls into this object.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
    
        /// <summary>
        /// Subscribed to every tracker this object holds, but it takes no action.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
    
        #endregion
        
        #region ObjectStateManagement
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // With no tracker created yet there are no original values, so nothing is stripped.
            if (_changeTracker != null)
            {
                // Keys are collected first and removed afterwards, because removing from
                // OriginalValues while enumerating it would invalidate the enumerator. Only values
                // that are entities, such as a recorded previous ConfiguratorItem, are removed, so
                // scalar originals are still serialized.
                var foreignKeysInChangeTracker = new List<string>();
                foreach (var kvp in ChangeTracker.OriginalValues)
                {
                    if (kvp.Value != null && kvp.Value is IObjectWithChangeTracker)
                    {
                        foreignKeysInChangeTracker.Add(kvp.Key);
                    }
                }
                foreignKeysInChangeTracker.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the FK setters use it
        /// to skip clearing navigation references, and the navigation setters use it to skip FK
        /// sync and tracking.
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
            // Uses the field, not the lazy property, so the serialized data must carry the
            // ChangeTracker member for its Owner to be pointed back at this deserialized instance.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Every deserialized card comes back with tracking switched on, regardless of the
            // state it had before serialization.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means no update batch is open.
        /// </summary>
        private int lockUpdate = 0;

        /// <summary>
        /// Tracking flag saved by the outermost BeginUpdate and restored by the matching outermost
        /// EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the transition from 0 to 1 saves the flag and stops tracking. For example,
            // Begin, Begin, End, End moves the counter 0→1→2→1→0; tracking stops at the first call
            // and is restored only at the last.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Calls must be paired: an EndUpdate without a prior BeginUpdate takes the counter to
            // -1, skips the restore, and leaves IsLockUpdate true.
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while at least one BeginUpdate is open, that is whenever the counter is non-zero.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }   

        #endregion
        #endregion
        #region ToString
        public override string ToString()
        {
            // Joins SequentialNumber and Description with a space; for example 3 and "Motor" give
            // "3 Motor", and a null number gives " Motor".
            return $"{this.SequentialNumber} {this.Description}";
        }
        #endregion
        #region Constructors
        public ConfiguratorDataCard()
        {}

        /// <summary>
        /// Chains to the parameterless constructor, then keeps the supplied repository for later
        /// access through ConfiguratorDataCardsRepository.
        /// </summary>
        public ConfiguratorDataCard(IConfiguratorDataCardsRepository configuratorDataCardsRepository)
            : this()
        {
            this.configuratorDataCardsRepository = configuratorDataCardsRepository;
        }

        public IConfiguratorDataCardsRepository ConfiguratorDataCardsRepository
        {
            get { return configuratorDataCardsRepository; }
            set { configuratorDataCardsRepository = value; }
        }

        #endregion
    }

    // Aufzählung für FO_CONFIGURATOR_DATACARD
    public class ConfiguratorDataCards : LeegooBuilderContainer<ConfiguratorDataCard>
    {
        /// <summary>
        /// Typed collection of cards; each constructor passes its argument straight to the
        /// LeegooBuilderContainer base without further checks.
        /// </summary>
        public ConfiguratorDataCards(): base()
        {}

        public ConfiguratorDataCards(List<ConfiguratorDataCard> list)
            : base(list)
        { }

        public ConfiguratorDataCards(IEnumerable<ConfiguratorDataCard> collection)
            : base(collection)
        {}
    }
#endregion
}
