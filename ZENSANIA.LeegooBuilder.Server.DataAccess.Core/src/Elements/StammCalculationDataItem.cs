/*
 * Represents one row of the STAMM_CALCULATIONDATA table as a serializable entity that reports its
 * own edits, plus a list container for material data items. Each mapped property setter raises
 * PropertyChanging, records the old value in the shared ObjectChangeTracker, stores the value and
 * raises PropertyChanged, which also marks the object Modified. Named calculation values reach a
 * lazily built CalculationFields collection through a string indexer. The Element reference and
 * InternalElementID are kept in step with each other except while deserializing.
 * BeginUpdate/EndUpdate pause tracking for batches of edits and restore the earlier setting when
 * the outermost call ends.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Data;
    using global::System.Runtime.Serialization;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

    /// <summary>
    /// The class-level table mapping pairs with the DatabaseFieldMapping attributes on the public
    /// fields and properties to tie each value to a column of that table.
    /// </summary>
    [DataContract()]
    [DatabaseTableMapping("STAMM_CALCULATIONDATA")]
    public class StammCalculationDataItem : ICustomizableObjectWithChangeTracker, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Serialized as a private field, so the calculation values travel with the object even
        /// though the CalculationFields property has no setter; its Owner is reattached after
        /// deserialization.
        /// </summary>
        [DataMember]
        private CalculationFields _CalculationFields;

        private IStammCalculationDataRepository _stammCalculationDataRepository;
        /// <summary>
        /// The mapped public fields hold the stored values directly; writing them bypasses the
        /// property setters, so no notifications are raised, no original value is recorded and the
        /// tracker state stays unchanged.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_CALCULATIONDATA_ID", IsPrimaryKey = true)]
        public Guid _ElementCalculationDataID;
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid? _InternalElementID;
        [DatabaseFieldMapping(DbField = "BAUSTEINID")]
        [DatabaseFieldSize(20)]
        public string _ElementID;
        [DatabaseFieldMapping(DbField = "GUEVON")]
        public DateTime? _ValidFrom;
        [DatabaseFieldMapping(DbField = "GUEBIS")]
        public DateTime? _ValidTo;
        [DatabaseFieldMapping(DbField = "PASSIV")]
        public int? _IsPassiv;
        [DatabaseFieldMapping(DbField = "BEMERKUNG")]
        [DatabaseFieldSize(200)]
        public string _Remark;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        /// <summary>
        /// Unlike the fields above, these two carry no DatabaseFieldMapping, though their
        /// properties are still serialized and change-tracked.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        private Element _Element;
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking is paused while it is above zero.
        /// </summary>
        private int lockUpdate = 0;
        /// <summary>
        /// Tracking setting captured by the outermost BeginUpdate and restored by the matching
        /// outermost EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        public IList<CustomParam> CustomSqlInsertParams { get; set; }

        public IList<CustomParam> CustomSqlUpdateParams { get; set; }

        /// <summary>
        /// Created on first access with this item as owner, so callers never see null even when no
        /// calculation values were loaded.
        /// </summary>
        public CalculationFields CalculationFields 
        { 
            get 
            {
                if (this._CalculationFields == null)
                {
                    this._CalculationFields = new CalculationFields(this);
                }

                return _CalculationFields; 
            } 
        }

        /// <summary>
        /// Gives access to calculation values by field name. Reading an unknown name returns null
        /// rather than throwing, so null can mean either a missing field or a stored null.
        /// </summary>
        public object this[string fieldName]
        {
            get
            {
                CalculationField result;

                if (this.CalculationFields.TryGetValue(fieldName, out result))
                {
                    return result.Value;
                }

                return null;
            }
            set
            {
                // Writing an unknown name is silently ignored; the indexer never adds new fields,
                // it only updates ones already in CalculationFields.
                if (this.CalculationFields.ContainsKey(fieldName))
                {
                    this.CalculationFields[fieldName].Value = value;
                }                
            }
        }
    
        public StammCalculationDataItem() : base()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and keeps the repository for later use through
        /// the StammCalculationDataRepository property.
        /// </summary>
        public StammCalculationDataItem(IStammCalculationDataRepository stammCalculationDataRepository) : this()
        {
            this._stammCalculationDataRepository = stammCalculationDataRepository;
        }

        public IStammCalculationDataRepository StammCalculationDataRepository
        {
            get
            {
                return _stammCalculationDataRepository;
            }
            set
            {
                _stammCalculationDataRepository = value;
            }
        }

    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "STAMM_CALCULATIONDATA_ID", IsPrimaryKey = true)]
    	public Guid ElementCalculationDataID
    	{
    	    get
    	    {
    	        return this._ElementCalculationDataID;
    	    }
            set
            {
                // Unlike the other setters, this key setter records no original value, so a key
                // change is not reverted through the tracker.
                if (this._ElementCalculationDataID != value)
                {
                    this.SendPropertyChanging("ElementCalculationDataID");
                    // The key may only change while tracking is off or the object is still Added;
                    // PropertyChanging has already fired when this throws, but the field keeps its
                    // old value.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ElementCalculationDataID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    this._ElementCalculationDataID = value;
                    this.SendPropertyChanged("ElementCalculationDataID");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
    	public Guid? InternalElementID
    	{
    	    get
    	    {
    	        return this._InternalElementID;
    	    }
            set
            {
                if (this._InternalElementID != value)
                {
                    this.SendPropertyChanging("InternalElementID");                    
                    // The old value is recorded before the Element check so the tracker can
                    // restore the id even when the navigation reference gets dropped below.
                    this.ChangeTracker.RecordOriginalValue("InternalElementID", this._InternalElementID);
                    // During deserialization members arrive in no guaranteed order, so the
                    // cross-check with Element is skipped to avoid clearing a reference that was
                    // just read.
                    if (!IsDeserializing)
                    {
						if (this.Element != null)
						{
						    // A loaded Element whose id differs from the new value is cleared. For
						    // example, Element with id A and a new value of B, or null, sets
						    // Element to null; a new value equal to A keeps it.
						    if (value == null || !this.Element.InternalElementID.Equals(value))
						    {
						        this.Element = null;
						    }
						}
                    }
                    this._InternalElementID = value;
                    this.SendPropertyChanged("InternalElementID");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "BAUSTEINID")]
        [DatabaseFieldSize(20)]
    	public string ElementID
    	{
    	    get
    	    {
    	        return this._ElementID;
    	    }
            // Same pattern as every tracked setter below: nothing happens when the value is
            // unchanged; otherwise Changing fires, the old value is recorded, the field is set and
            // Changed fires.
            set
            {
                if (this._ElementID != value)
                {
                    this.SendPropertyChanging("ElementID");                    
                    this.ChangeTracker.RecordOriginalValue("ElementID", this._ElementID);
                    this._ElementID = value;
                    this.SendPropertyChanged("ElementID");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "GUEVON")]
    	public DateTime? ValidFrom
    	{
    	    get
    	    {
    	        return this._ValidFrom;
    	    }
            set
            {
                if (this._ValidFrom != value)
                {
                    this.SendPropertyChanging("ValidFrom");                    
                    this.ChangeTracker.RecordOriginalValue("ValidFrom", this._ValidFrom);
                    this._ValidFrom = value;
                    this.SendPropertyChanged("ValidFrom");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "GUEBIS")]
    	public DateTime? ValidTo
    	{
    	    get
    	    {
    	        return this._ValidTo;
    	    }
            set
            {
                if (this._ValidTo != value)
                {
                    this.SendPropertyChanging("ValidTo");                    
                    this.ChangeTracker.RecordOriginalValue("ValidTo", this._ValidTo);
                    this._ValidTo = value;
                    this.SendPropertyChanged("ValidTo");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "PASSIV")]
    	public int? IsPassiv
    	{
    	    get
    	    {
    	        return this._IsPassiv;
    	    }
            set
            {
                if (this._IsPassiv != value)
                {
                    this.SendPropertyChanging("IsPassiv");                    
                    this.ChangeTracker.RecordOriginalValue("IsPassiv", this._IsPassiv);
                    this._IsPassiv = value;
                    this.SendPropertyChanged("IsPassiv");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "BEMERKUNG")]
        [DatabaseFieldSize(200)]
    	public string Remark
    	{
    	    get
    	    {
    	        return this._Remark;
    	    }
            set
            {
                if (this._Remark != value)
                {
                    this.SendPropertyChanging("Remark");                    
                    this.ChangeTracker.RecordOriginalValue("Remark", this._Remark);
                    this._Remark = value;
                    this.SendPropertyChanged("Remark");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "REC_DATE")]
    	public DateTime? CreateDate
    	{
    	    get
    	    {
    	        return this._CreateDate;
    	    }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");                    
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "CHG_DATE")]
    	public DateTime? ModifyDate
    	{
    	    get
    	    {
    	        return this._ModifyDate;
    	    }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");                    
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "REC_USER")]
    	public Guid? Creator
    	{
    	    get
    	    {
    	        return this._Creator;
    	    }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");                    
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
    	}
    
    	[DataMember()]
    	[DatabaseFieldMapping(DbField = "CHG_USER")]
    	public Guid? Modifier
    	{
    	    get
    	    {
    	        return this._Modifier;
    	    }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");                    
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
    	}
    
	    /// <summary>
	    /// Display name tracked like the mapped values; a change here also marks the object
	    /// Modified.
	    /// </summary>
	    [DataMember()]
	    public string CreatorName
	    {
	        get
	        {
	            return this._CreatorName;
	        }
	        set
	        {
	            if (this._CreatorName != value)
	            {
	                this.SendPropertyChanging("CreatorName");                    
	                this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
	                this._CreatorName = value;
	                this.SendPropertyChanged("CreatorName");
	            }
	        }
	    }
    
	    [DataMember()]
	    public string ModifierName
	    {
	        get
	        {
	            return this._ModifierName;
	        }
	        set
	        {
	            if (this._ModifierName != value)
	            {
	                this.SendPropertyChanging("ModifierName");                    
	                this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
	                this._ModifierName = value;
	                this.SendPropertyChanged("ModifierName");
	            }
	        }
	    }
    
		/// <value>The Element.</value>
		public virtual Element Element
		{
		    get
		    {
		        return _Element;
		    }
            // Sets the navigation reference and copies its id into InternalElementID, or clears
            // the id when the reference is null.
            set
            {
                if (this._Element != value)
                {
                    this.SendPropertyChanging("Element");
                    var oldValue = _Element;
                    // The field is assigned before InternalElementID is set, so that setter sees
                    // the new Element, finds matching ids and does not clear the reference again.
                    this._Element = value;
                    if (!IsDeserializing)
                    {
                        if (this.Element != null)
                        {
                            this.InternalElementID = this._Element.InternalElementID;
						}
						else
						{
							this.InternalElementID = null;
						}
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the tracker already holds this same Element as the original, the
                            // edit is a revert and the entry is removed; otherwise the previous
                            // reference is stored as the original.
                            if (this.ChangeTracker.OriginalValues.ContainsKey("Element") && this.ChangeTracker.OriginalValues["Element"] == this.Element)
                                this.ChangeTracker.OriginalValues.Remove("Element");
                            else
                                this.ChangeTracker.RecordOriginalValue("Element", oldValue);
                            // A newly attached Element that is not being tracked is switched to
                            // tracking, so edits made through it are recorded as well.
                            if (this.Element != null && !this.Element.ChangeTracker.ChangeTrackingEnabled)
                                this.Element.StartTracking();
                        }
                    }
                    // Uses the navigation variant, which does not touch the state itself; the
                    // InternalElementID assignment above has already marked the object Modified
                    // when the id changed.
                    this.SendNavigationPropertyChanged("Element");
                }
            }
		}

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Any data change moves an Unchanged object to Modified, while Added and Deleted are kept
        /// so the pending insert or delete is not lost. Listeners are notified only when
        /// subscribed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged without changing the tracker state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanging Members
        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Fired before a value changes so listeners can still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region ChangeTracking
        /// <summary>
        /// Order 1000 puts the tracker after the other members, so a deserialized tracker replaces
        /// any one created lazily while earlier setters ran.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Built lazily and subscribed at once, so the state-changing handler is always
                // attached to whichever tracker is in use.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the tracker being replaced before subscribing to the new one,
                // so a discarded tracker no longer calls back into this object.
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

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker != null)
            {
                // Original values that are themselves tracked objects, such as a previous Element,
                // are collected by key.
                var dependents =
                    from e in ChangeTracker.OriginalValues
                    where e.Value is IObjectWithChangeTracker
                    select e.Key;

                // Keys are copied to a list first because the dictionary cannot be changed while
                // the query enumerates it; after this, originals of related objects are no longer
                // serialized.
                dependents.ToList().ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the Element and
        /// InternalElementID setters check it to skip their cross-updates.
        /// </summary>
        protected bool IsDeserializing
        {
            get;
            private set;
        }
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
			// Points the deserialized tracker back at this instance, then restores owners of
			// nested data before clearing the flag and turning tracking on.
			_changeTracker.Owner = this;
            OnDeserialized(context);
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Reattaches the deserialized calculation fields to this item; a null collection is left
        /// for the lazy getter to create.
        /// </summary>
        private void OnDeserialized(StreamingContext context)
        {
            if (this._CalculationFields != null)
            {
                this._CalculationFields.Owner = this;
            }
        }        
        #endregion

        #region ChangeTracking Methods
        public virtual void BeginUpdate()
        {
            // Only the outermost call captures the current setting and stops tracking. Example:
            // Begin, Begin, End, End moves the counter 0→1→2→1→0; only the first Begin and the
            // last End act.
            if (this.lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // The setting is restored only when the counter drops back to zero; an EndUpdate
            // without a matching BeginUpdate makes the counter negative and skips the restore.
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while any BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return (this.lockUpdate != 0); }
        }   
        #endregion
    }

	/// <summary>
	/// Typed list container for StammMaterialDataItem objects; each constructor only forwards to
	/// the matching base constructor, starting empty or filled from a list or sequence.
	/// </summary>
	public class StammMaterialData : LeegooBuilderContainer<StammMaterialDataItem>
    {
        public StammMaterialData() : base()
        {        }

        public StammMaterialData(List<StammMaterialDataItem> list) : base(list)
        {        }

        public StammMaterialData(IEnumerable<StammMaterialDataItem> collection) : base(collection)
        {        }
    }

}
