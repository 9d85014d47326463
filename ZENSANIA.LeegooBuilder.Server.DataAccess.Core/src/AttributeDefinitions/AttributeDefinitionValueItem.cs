// using ZENSANIA.LeegooBuilder.CommonPartialAttributes;
// using ZENSANIA.LeegooBuilder.Resources;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System.Collections.Generic;
// using ZENSANIA.LeegooBuilder.Resources.ConfigItems;
// using ZENSANIA.Data;
// using ZENSANIA.Serializers;
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions
{
    /// <summary>
    /// Scalar setters follow one pattern: skip if the value is unchanged, raise PropertyChanging,
    /// record the old value in the ChangeTracker, store the new one, then raise PropertyChanged,
    /// which also moves the state to Modified unless it is Added or Deleted. The Element and
    /// AttributeDefinitionItem setters keep their foreign-key IDs in step with the referenced
    /// object. The ID setters drop a referenced object whose ID no longer matches. Both kinds of
    /// fix-up are skipped while IsDeserializing is true.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("STAMM_ATTRVAL")]
    public class AttributeDefinitionValueItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged
, IControlFields, IBaseControlFields
    {
    
        private IAttributeDefinitionValuesRepository attributeDefinitionValuesRepository;
        public AttributeDefinitionValueItem()
        {
            
            
        }
        /// <summary>
        /// Chains to the parameterless constructor, then keeps the repository, which is also
        /// readable and writable through AttributeDefinitionValuesRepository.
        /// </summary>
        public AttributeDefinitionValueItem(IAttributeDefinitionValuesRepository attributeDefinitionValuesRepository)
            : this()
        {
            this.attributeDefinitionValuesRepository = attributeDefinitionValuesRepository;	
        }
	
        #region Primitive Properties
        
        public IAttributeDefinitionValuesRepository AttributeDefinitionValuesRepository
        {
            get { return attributeDefinitionValuesRepository; }
            set { attributeDefinitionValuesRepository = value; }
        }
    	
        /// <summary>
        /// Public backing field with the same key mapping as the property; writing it directly
        /// bypasses the key check, the change tracker and both events.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_ATTRVAL_ID", IsPrimaryKey = true)]
    			public Guid _LocalAttributeValueID;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_ATTRVAL_ID", IsPrimaryKey = true)]
        public Guid LocalAttributeValueID
	    {
	        get { return _LocalAttributeValueID; }
	        set
	        {
	            // Assigning the current value does nothing: no events fire and the state is not
	            // touched.
	            if (_LocalAttributeValueID != value)
	            {   
	                SendPropertyChanging("LocalAttributeValueID");
	                   
	                // The key may change only while tracking is off or the object is Added;
	                // otherwise the setter throws. PropertyChanging has already been raised by
	                // then, and unlike the other setters no original value is recorded for the
	                // key.
	                if (ChangeTracker.ChangeTrackingEnabled) 
	                {
	                    if (ChangeTracker.State != ObjectState.Added)
	                    {
	                        throw new InvalidOperationException("The property 'LocalAttributeValueID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
	                    }
	                }
	                _LocalAttributeValueID = value;
	                SendPropertyChanged("LocalAttributeValueID");
	            }
	        }
	    }
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
    			public Guid? _InternalElementID;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid? InternalElementID
	    {
	        get { return _InternalElementID; }
	        set
	        {
	            if (_InternalElementID != value)
	            {   
	                SendPropertyChanging("InternalElementID");
	                    
	                // The old value is recorded before the field is overwritten, so the tracker
	                // holds what was there before this assignment.
	                ChangeTracker.RecordOriginalValue("InternalElementID", _InternalElementID);
	                // Outside deserialization, a loaded Element whose ID differs from the new
	                // value is dropped, so the reference and the foreign key cannot point at
	                // different rows.
	                if (!IsDeserializing)
	                {
	                    if (Element != null && Element.InternalElementID != value)
	                    {
	                        // This re-enters the setter. If Element holds ID A and the value is B,
	                        // Element = null makes the Element setter assign null here, which
	                        // stores null and marks the change. Control then returns, and the next
	                        // line stores B, so the field ends as B with Element null.
	                        Element = null;
	                    }
	                }
	                _InternalElementID = value;
	                SendPropertyChanged("InternalElementID");
	            }
	        }
	    }
        [DatabaseFieldMapping(DbField = "STAMM_ATTRDEF_ID")]
    			public Guid? _LocalAttributeID;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_ATTRDEF_ID")]
        public Guid? LocalAttributeID
	    {
	        get { return _LocalAttributeID; }
	        set
	        {
	            if (_LocalAttributeID != value)
	            {   
	                SendPropertyChanging("LocalAttributeID");
	                    
	                ChangeTracker.RecordOriginalValue("LocalAttributeID", _LocalAttributeID);
	                // Same fix-up as InternalElementID: an AttributeDefinitionItem with a
	                // different LocalAttributeID is released, and that release briefly writes null
	                // through this setter before the new value is stored.
	                if (!IsDeserializing)
	                {
	                    if (AttributeDefinitionItem != null && AttributeDefinitionItem.LocalAttributeID != value)
	                    {
	                        AttributeDefinitionItem = null;
	                    }
	                }
	                _LocalAttributeID = value;
	                SendPropertyChanged("LocalAttributeID");
	            }
	        }
	    }
        /// <summary>
        /// The size attribute is not enforced here; a longer string is stored as given.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MWERT")]
        [DatabaseFieldSize(120)]
    			public string _Value;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "MWERT")]
        [DatabaseFieldSize(120)]
        public string Value
	    {
	        get { return _Value; }
	        set
	        {
	            if (_Value != value)
	            {   
	                SendPropertyChanging("Value");
	                    
	                ChangeTracker.RecordOriginalValue("Value", _Value);
	                _Value = value;
	                SendPropertyChanged("Value");
	            }
	        }
	    }
        /// <summary>
        /// Held as a nullable int rather than a bool, so null, zero and any other number are
        /// distinct values to this class.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VIEWONLY")]
    			public int? _IsViewOnly;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "VIEWONLY")]
        public int? IsViewOnly
	    {
	        get { return _IsViewOnly; }
	        set
	        {
	            if (_IsViewOnly != value)
	            {   
	                SendPropertyChanging("IsViewOnly");
	                    
	                ChangeTracker.RecordOriginalValue("IsViewOnly", _IsViewOnly);
	                _IsViewOnly = value;
	                SendPropertyChanged("IsViewOnly");
	            }
	        }
	    }
        [DatabaseFieldMapping(DbField = "AUSGLEV")]
    			public int? _OutputLevel;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "AUSGLEV")]
        public int? OutputLevel
	    {
	        get { return _OutputLevel; }
	        set
	        {
	            if (_OutputLevel != value)
	            {   
	                SendPropertyChanging("OutputLevel");
	                    
	                ChangeTracker.RecordOriginalValue("OutputLevel", _OutputLevel);
	                _OutputLevel = value;
	                SendPropertyChanged("OutputLevel");
	            }
	        }
	    }
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
    			public string _LFDNR;
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string LFDNR
	    {
	        get { return _LFDNR; }
	        set
	        {
	            if (_LFDNR != value)
	            {   
	                SendPropertyChanging("LFDNR");
	                    
	                ChangeTracker.RecordOriginalValue("LFDNR", _LFDNR);
	                _LFDNR = value;
	                SendPropertyChanged("LFDNR");
	            }
	        }
	    }
        /// <summary>
        /// Nothing in this class fills the date and user columns; they change only when callers
        /// assign them, and each assignment is tracked like any other.
        /// </summary>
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
    			/// Has no DatabaseFieldMapping, unlike the user ID fields, yet it is serialized,
    			/// and its changes are still recorded and mark the object Modified.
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
        
    		/// <summary>
    		/// Unlike the other navigation properties, this one is not a DataMember and has no
    		/// foreign-key sync or original-value recording. Assigning it only raises the two
    		/// events and leaves the state alone.
    		/// </summary>
    		private  LocalAttributes _LocalAttributes;
        public virtual LocalAttributes LocalAttributes
        {
            get
            {
                return _LocalAttributes;
            }
            set
            {
                if (!ReferenceEquals(_LocalAttributes, value))
                {
                    SendPropertyChanging("LocalAttributes");
                    _LocalAttributes = value;
                    SendNavigationPropertyChanged("LocalAttributes");
                }
            }
        }
        
    		private  AttributeDefinitionItem _AttributeDefinitionItem;
        [DataMember]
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
                    SendPropertyChanging("AttributeDefinitionItem");
                    // Captured before the overwrite so it can be stored below as the original
                    // value.
                    var previousValue = _AttributeDefinitionItem;
                    _AttributeDefinitionItem = value;
                    if (!IsDeserializing)
                    {
                        // The property already returns the new object here. Copying its
                        // LocalAttributeID goes through the ID setter, which records the old ID
                        // and marks the object Modified if the ID differs.
                        if (AttributeDefinitionItem != null)
                        {
                            LocalAttributeID = _AttributeDefinitionItem.LocalAttributeID;
                        }
                        else
                        {
                            LocalAttributeID = default(global::System.Nullable<global::System.Guid>);
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the object is set back to the one recorded as original, the entry
                            // is removed so the reference no longer counts as changed; otherwise
                            // the previous object is recorded. Both sides are typed as object, so
                            // the comparison is by reference.
                            if (ChangeTracker.OriginalValues.ContainsKey("AttributeDefinitionItem") && (ChangeTracker.OriginalValues["AttributeDefinitionItem"] == AttributeDefinitionItem))
                            {
                                ChangeTracker.OriginalValues.Remove("AttributeDefinitionItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("AttributeDefinitionItem", previousValue);
                            }
                            // A newly attached item that is not yet tracking is started, so later
                            // edits to it are recorded by its own tracker.
                            if (AttributeDefinitionItem != null && !AttributeDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                AttributeDefinitionItem.StartTracking();
                            }
                        }
                    }
                    // This only notifies; any state change came from the ID assignment above.
                    SendNavigationPropertyChanged("AttributeDefinitionItem");
                }
            }
        }
        
    		/// <summary>
    		/// Serialized, but has no foreign key to keep in step, so assigning it only raises the
    		/// events.
    		/// </summary>
    		private  AttributeValueDictionary _Dictionary;
        [DataMember]
        public virtual AttributeValueDictionary Dictionary
        {
            get
            {
                return _Dictionary;
            }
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
        
    		/// <summary>
    		/// Not a DataMember: only InternalElementID crosses serialization, so a deserialized
    		/// copy has Element null until one is assigned.
    		/// </summary>
    		private  Element _Element;
        
        public virtual Element Element
        {
            get
            {
                return _Element;
            }
            set
            {
                if (!ReferenceEquals(_Element, value))
                {
                    SendPropertyChanging("Element");
                    var previousValue = _Element;
                    _Element = value;
                    if (!IsDeserializing)
                    {
                        if (Element != null)
                        {
                            InternalElementID = _Element.InternalElementID;
                        }
                        else
                        {
                            InternalElementID = default(global::System.Nullable<global::System.Guid>);
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Same original-value bookkeeping as AttributeDefinitionItem: going
                            // back to the recorded Element removes the entry, and any other change
                            // records the previous one.
                            if (ChangeTracker.OriginalValues.ContainsKey("Element") && (ChangeTracker.OriginalValues["Element"] == Element))
                            {
                                ChangeTracker.OriginalValues.Remove("Element");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("Element", previousValue);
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
       
        #endregion
    
        #region ChangeTracking
    
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Any state other than Added or Deleted becomes Modified on a scalar change, so a pending
        /// insert or delete is not turned into an update. The state is set even when change
        /// tracking is disabled.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                    ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        
        /// <summary>
        /// Used by the navigation setters; raises PropertyChanged without touching the state.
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
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Created lazily on first access with this object as owner. With Order = 1000 it is
        /// serialized after the data members.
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
                // The handler moves from the old tracker to the new one, so a replaced tracker no
                // longer calls into this object.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
        
        #endregion
        #region Serialization
        /// <summary>
        /// Before serialization, this drops originals that are themselves tracked entities, such as
        /// replaced navigation objects, so only scalar originals travel with the tracker. It does
        /// nothing if no tracker has been created yet.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null) return;
            // Keys are gathered first and removed after the loop, rather than while OriginalValues
            // is being enumerated.
            List<String> itemsToRemove = new List<String>();
            foreach (KeyValuePair<String, Object> originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    itemsToRemove.Add(originalValue.Key);
                }
            }
            itemsToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        
        /// <summary>
        /// Keeps track of whether the entity is currently deserializing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this is true, the ID and navigation setters skip their fix-up, so members
            // arriving in any order do not clear or overwrite each other.
            IsDeserializing = true;
        }
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Expects _changeTracker to be set by now, either from the serialized member or lazily
            // by a setter. It points the tracker at this instance, clears the flag and enables
            // tracking, so every deserialized item comes out tracked.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
        #region Update Methods
        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking stays suspended while it is above zero.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Tracking flag saved by the outermost BeginUpdate and restored by the EndUpdate that
        /// brings the depth back to zero.
        /// </summary>
        private bool oldChangeTrackingEnabled;
    
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the flag and stops tracking. For example, Begin,
            // Begin, End leaves the depth at 1 with tracking off; the final End brings it to 0 and
            // restores the saved flag.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            // Each EndUpdate must pair with an earlier BeginUpdate; only the call that returns the
            // depth to zero restores tracking.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        public bool IsLockUpdate => lockUpdate != 0;
        #endregion
    
        /// <summary>
        /// Null until ChangeTracker is first read or assigned; OnSerializingMethod checks this
        /// field directly so it does not create a tracker.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
    }
}
