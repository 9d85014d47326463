/*
 * Holds one custom field value, stored as a string, for one element, and is mapped to the
 * STAMM_BASE_CUSTOMVALUE table through foreign keys to its definition and its element. Each
 * tracked scalar setter first raises PropertyChanging, then records the old value in the
 * ChangeTracker, stores the new value and raises PropertyChanged. Raising PropertyChanged moves
 * the object to Modified unless it is Added or Deleted. The two navigation setters keep the
 * foreign keys and the referenced objects in step. While deserialization runs, that syncing is
 * skipped, and tracking is switched on once it ends. BeginUpdate and EndUpdate nest so that
 * tracking can be suspended during a batch of edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_BASE_CUSTOMVALUE")]
    public class ElementCustomDefinitionValueItem : ICustomDefinitionValueInfo, IElementCustomDefinitionValueItem, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields
    {
        /// <summary>
        /// Pairs the definition's property name with the raw string, so a definition named Width
        /// with StringValue "12" prints "Width = 12". Without a loaded definition it falls back to
        /// the default object text.
        /// </summary>
        public override string ToString()
        {
            if (ElementCustomDefinitionItem != null)
            {
                return ElementCustomDefinitionItem.CustomPropertyName + " = " + StringValue;
            }

            return base.ToString();
        }

        private IElementCustomDefinitionValuesRepository elementCustomDefinitionValuesRepository;

        /// <summary>
        /// Alias for the primary key that goes through the key setter and its rules. It then raises
        /// an extra notification for "ID", and does so even when the value was already equal.
        /// </summary>
        public Guid ID
        {
            get => ElementCustomValuesItemID;
            set
            {
                ElementCustomValuesItemID = value;
                SendPropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// This and the following definition-derived properties read through to the loaded
        /// definition and return an empty string when no definition is loaded.
        /// </summary>
        public string Description => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.Description : string.Empty;

        public string CustomFieldName => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.CustomFieldName : string.Empty;

        public string CustomDataType => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.CustomDataType : string.Empty;

        public string DataGroup => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.DataGroup : string.Empty;

        /// <summary>
        /// When no definition is loaded, length and scale return 0 rather than null. A loaded
        /// definition can still pass null through.
        /// </summary>
        public int? CustomFieldLength => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.CustomFieldLength : 0;

        public int? CustomFieldScale => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.CustomFieldScale : 0;

        public string CustomPropertyName => ElementCustomDefinitionItem != null ? ElementCustomDefinitionItem.CustomPropertyName : string.Empty;

        /// <summary>
        /// Created lazily on first access, wrapping this instance, and reused afterwards.
        /// OnStringValueChanged relies on this field staying null until someone has asked for
        /// ValueInfo.
        /// </summary>
        private BaseCustomDefinitionValueInfo _ValueInfo;
        public BaseCustomDefinitionValueInfo ValueInfo => _ValueInfo ?? (_ValueInfo = new BaseCustomDefinitionValueInfo(this));

        /// <summary>
        /// CreatorID and ModifierID forward to Creator and Modifier, so writes through these names
        /// are still tracked and notified.
        /// </summary>
        public Guid? CreatorID
        {
            get => Creator;
            set => Creator = value;
        }

        public Guid? ModifierID
        {
            get => Modifier;
            set => Modifier = value;
        }

        public ElementCustomDefinitionValueItem()
        {
        }

        public ElementCustomDefinitionValueItem(IElementCustomDefinitionValuesRepository elementCustomDefinitionValuesRepository) : this()
        {
            ElementCustomDefinitionValuesRepository = elementCustomDefinitionValuesRepository;                        
        }

        /// <summary>
        /// Has no DataMember, so after deserialization it stays null until it is assigned again.
        /// </summary>
        public IElementCustomDefinitionValuesRepository ElementCustomDefinitionValuesRepository
        {
            get => elementCustomDefinitionValuesRepository;
            set => elementCustomDefinitionValuesRepository = value;
        }

        [DatabaseFieldMapping(DbField = "STAMM_BASE_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid _ElementCustomValuesItemID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid ElementCustomValuesItemID
        {
            get => _ElementCustomValuesItemID;
            set
            {
                // The key may change only while tracking is off or the object is Added. For
                // example, an Unchanged object with tracking on throws here, after
                // PropertyChanging has already been raised.
                if (_ElementCustomValuesItemID != value)
                {
                    SendPropertyChanging("ElementCustomValuesItemID");
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ElementCustomValuesItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ElementCustomValuesItemID = value;
                    SendPropertyChanged("ElementCustomValuesItemID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "STAMM_BASE_CUSTOMDEFINITION_ID")]
        public Guid _ElementCustomDefinitionID;
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_CUSTOMDEFINITION_ID")]
        public Guid ElementCustomDefinitionID
        {
            get  => _ElementCustomDefinitionID;
            set 
            {
                // If a definition is loaded whose ID differs from the new value, the reference is
                // cleared through its own setter, so key and navigation object never disagree.
                // That setter records and notifies the removal.
                if (_ElementCustomDefinitionID != value)
                {
                    SendPropertyChanging("ElementCustomDefinitionID");
                    ChangeTracker.RecordOriginalValue("ElementCustomDefinitionID", _ElementCustomDefinitionID);
                    if (!IsDeserializing)
                    {
                        if (ElementCustomDefinitionItem != null && ElementCustomDefinitionItem.ElementCustomDefinitionID != value)
                        {
                            ElementCustomDefinitionItem = null;
                        }
                    }
                    // The field is assigned after any stale navigation object has been dropped.
                    // Clearing a navigation object leaves the ID untouched, so this order is
                    // harmless.
                    _ElementCustomDefinitionID = value;
                    SendPropertyChanged("ElementCustomDefinitionID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid _ElementID;
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid ElementID
        {
            get  => _ElementID;
            set 
            {
                if (_ElementID != value)
                {
                    SendPropertyChanging("ElementID");
                    ChangeTracker.RecordOriginalValue("ElementID", _ElementID);
                    if (!IsDeserializing)
                    {
                        if (Element != null && Element.InternalElementID != value)
                        {
                            Element = null;
                        }
                    }
                    _ElementID = value;
                    SendPropertyChanged("ElementID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string _StringValue;
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string StringValue
        {
            get  => _StringValue;
            set 
            {
                // String inequality compares contents, so assigning an equal string raises no
                // events and records no original value.
                if (_StringValue != value)
                {
                    SendPropertyChanging("StringValue");
                    ChangeTracker.RecordOriginalValue("StringValue", _StringValue);
                    _StringValue = value;
                    SendPropertyChanged("StringValue");
                    // Runs after PropertyChanged, so listeners on ValueInfo hear about the change
                    // only after StringValue itself has been reported.
                    OnStringValueChanged();
                }
            }
        }

        /// <summary>
        /// Notifies about ValueInfo only once it has been created, and uses the navigation variant
        /// so the object state is not touched a second time.
        /// </summary>
        private void OnStringValueChanged()
        {
            if (_ValueInfo != null)
            {
                SendNavigationPropertyChanged(nameof(ValueInfo));
            }
        }

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get  => _CreateDate;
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
            get  => _ModifyDate;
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
            get  => _Creator;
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
            get  => _Modifier;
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
        /// This field and ModifierName have no column mapping, but they are serialized and tracked
        /// like the mapped values.
        /// </summary>
        public string _CreatorName;
        
		[DataMember]
		public string CreatorName
        {
            get => _CreatorName;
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

        public string _ModifierName;

		[DataMember]
		public string ModifierName
        {
            get => _ModifierName;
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
        private ElementCustomDefinitionItem _ElementCustomDefinitionItem;
        
        /// <summary>
        /// Setting a definition copies its ID into ElementCustomDefinitionID. Setting null leaves
        /// the ID as it was.
        /// </summary>
        [DataMember]
        public virtual ElementCustomDefinitionItem ElementCustomDefinitionItem
        {
            get   => _ElementCustomDefinitionItem;
            set  
            {
                // Compares references through object casts, so any equality overloads on the
                // entity are bypassed.
                if ((object) _ElementCustomDefinitionItem != (object)value)
                {
                    SendPropertyChanging("ElementCustomDefinitionItem");
            		var oldValue = _ElementCustomDefinitionItem;
                    // The field is assigned before the ID sync, so the ID setter sees the new item
                    // and does not clear it again.
                    _ElementCustomDefinitionItem = value; 
                    if (!IsDeserializing)
                    {
                        if (ElementCustomDefinitionItem != null)
                        {
                            ElementCustomDefinitionID = _ElementCustomDefinitionItem.ElementCustomDefinitionID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the object is set back to the value already recorded as original,
                            // that entry is removed so the navigation no longer counts as changed.
                            // Otherwise the previous object is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(ElementCustomDefinitionItem)) && ChangeTracker.OriginalValues[nameof(ElementCustomDefinitionItem)] == ElementCustomDefinitionItem)
                            {
                                ChangeTracker.OriginalValues.Remove(nameof(ElementCustomDefinitionItem));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(ElementCustomDefinitionItem), oldValue);
                            }

                            // A newly attached definition starts tracking if it was not tracking
                            // already, so later edits to it are recorded too.
                            if (ElementCustomDefinitionItem != null && !ElementCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ElementCustomDefinitionItem.StartTracking();
                            }
                        }
                    }
                    // Uses the navigation notification, which leaves the state alone. Any change
                    // to Modified comes from the ID setter called above.
                    SendNavigationPropertyChanged("ElementCustomDefinitionItem");
                }
            }
        }
        
        private Element _Element;
        
        /// <summary>
        /// Mirrors the definition navigation, using Element.InternalElementID as the key. Having no
        /// DataMember, it is not serialized.
        /// </summary>
        public virtual Element Element
        {
            get   => _Element;
            set  
            {
                if ((object) _Element != (object)value)
                {
                    SendPropertyChanging("Element");
            		var oldValue = _Element;
                    _Element = value; 
                    if (!IsDeserializing)
                    {
                        if (Element != null)
                        {
                            ElementID = _Element.InternalElementID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(Element)) && ChangeTracker.OriginalValues[nameof(Element)] == Element)
                            {
                                ChangeTracker.OriginalValues.Remove(nameof(Element));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(Element), oldValue);
                            }

                            if (Element != null && !Element.ChangeTracker.ChangeTrackingEnabled)
                            {
                                Element.StartTracking();
                            }
                        }
                    }
                    SendNavigationPropertyChanged("Element");
                }
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Marks the object Modified unless it is Added or Deleted: Unchanged becomes Modified,
        /// while Added stays Added. This happens even when nobody listens, and every tracked scalar
        /// setter ends here.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the event without changing the object state. It is used for navigation objects
        /// and for derived values such as ValueInfo.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add => _propertyChanging += value;
            remove => _propertyChanging -= value;
        }

        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #region ChangeTracking 
    
        // Lazy loading ensures that we always have a ChangeTracker
        
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 makes the tracker deserialize after the other members, so it replaces any
        /// tracker that their setters created lazily through the getter.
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
            // Detaches the handler from the old tracker before attaching it to the new one, so
            // only the current tracker's events reach this object.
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
        
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Drops original values that are themselves tracked objects, such as a previous
        /// definition, so that only scalar originals are serialized. Keys are collected first
        /// because removing entries while enumerating the dictionary would break the loop.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker != null)
            {                
                List<string> keysToRemove = new List<string>(); 
                foreach (var x in ChangeTracker.OriginalValues)
                {   
                    if (x.Value is IObjectWithChangeTracker)
                    {
                        keysToRemove.Add(x.Key);
                    }   
                }
                keysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }
        
        /// <summary>
        /// True between OnDeserializing and OnDeserialized. The ID setters check it so that keys
        /// and navigation objects arriving in any order do not clear each other.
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
            // Points the deserialized tracker at this instance. Once the flag is cleared, tracking
            // is turned on so that later edits are recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Nesting depth of BeginUpdate calls. Only the outermost pair saves the tracking setting
        /// and restores it.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;
        /// <summary>
        /// Begin, Begin, End, End: tracking stops on the first call, and the saved setting is
        /// restored only on the fourth call, when the counter returns to 0.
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
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is still waiting for its matching EndUpdate.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;

        #endregion
    }
}
