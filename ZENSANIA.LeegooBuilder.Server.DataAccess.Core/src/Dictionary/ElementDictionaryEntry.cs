/*
 * Holds one row of STAMM_DICTIONARY as a change-tracked entity that DataContract serialization can
 * carry, with the mapping attributes naming each column. Every non-key scalar setter ignores
 * unchanged values, raises PropertyChanging, records the old value in ChangeTracker, stores the
 * new one and calls SendPropertyChanged, which moves the tracker to Modified unless it is Added or
 * Deleted. InternalElementID and the Element navigation property update each other, but not while
 * IsDeserializing is true. Nested BeginUpdate and EndUpdate calls suspend tracking for a batch of
 * edits and restore the earlier setting when the outermost pair closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Diagnostics;




using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	[DataContract()]	
	[DatabaseTableMappingAttribute("STAMM_DICTIONARY")]

	public class ElementDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
	
		private IElementDictionaryEntriesRepository elementDictionaryEntriesRepository;
	
		public ElementDictionaryEntry()
		{
		}
		/// <summary>
		/// Runs the parameterless constructor first and then keeps the repository, which the
		/// ElementDictionaryEntriesRepository property can also swap later.
		/// </summary>
		public ElementDictionaryEntry(IElementDictionaryEntriesRepository elementDictionaryEntriesRepository): this()
		{
			this.elementDictionaryEntriesRepository = elementDictionaryEntriesRepository;
		}
		
		
		public IElementDictionaryEntriesRepository ElementDictionaryEntriesRepository
		{
		  get {
		  	return elementDictionaryEntriesRepository;
		  }  
		  set {
		  	elementDictionaryEntriesRepository = value;
		  }
		}

		
		#region Primitive Properties

		/// <summary>
		/// Writing this public backing field directly skips the key guard, both events and the
		/// tracker, even though it carries the same primary-key mapping as the property.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "STAMM_DICTIONARY_ID", IsPrimaryKey = true)]
        public Guid _StammDictionaryID;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_DICTIONARY_ID", IsPrimaryKey = true)]
		public Guid StammDictionaryID
		{
			get
			{
			   	return _StammDictionaryID;
			}
			set
			{
				// Guard for identity change during a tracking operation
				if (_StammDictionaryID != value)
				{
					SendPropertyChanging("StammDictionaryID");
					// The Changing event has already fired when this throws, so a refused key
					// change produces no Changed event. For example, an Added entry, or any entry
					// with tracking off, may take a new ID, but a tracked entry in any other state
					// throws.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
						throw new InvalidOperationException("The property 'StammDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					_StammDictionaryID = value;

					// No original value is recorded for the key; only the tracker state and the
					// event are updated.
					SendPropertyChanged("StammDictionaryID");
				}
			}
		}

		[DatabaseFieldMappingAttribute(DbField = "STAMM_BASE_ID")]
        public Guid? _InternalElementID;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_BASE_ID")]
		public Guid? InternalElementID
		{
			get
			{
			   	return _InternalElementID;
			}
			set
			{
				if (_InternalElementID != value)
				{
					SendPropertyChanging("InternalElementID");
					ChangeTracker.RecordOriginalValue("InternalElementID", _InternalElementID);
  
				    // Not done while deserializing, so that a restored ID and a restored Element
				    // are kept as received instead of one clearing the other.
				    if (!IsDeserializing)
				    {
				        // Worked example: if Element has ID A and B is assigned, the link is
				        // cleared first, and the Element setter sets this property to null through
				        // a nested call, so listeners see InternalElementID become null and then
				        // B; assigning A keeps the link.
				        if (this.Element != null && this.Element.InternalElementID != value)
				        {
				            this.Element = null;
				        }
				    }
					_InternalElementID = value;
					SendPropertyChanged("InternalElementID");
				}
			}
		}

		/// <summary>
		/// The size attribute only describes the column; the setter itself takes strings of any
		/// length.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "SPRACHE")]
		[DatabaseFieldSizeAttribute(15)]
        public string _Language;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "SPRACHE")]
		[DatabaseFieldSizeAttribute(15)]
		public string Language
		{
			get
			{
			   	return _Language;
			}
			set
			{
				if (_Language != value)
				{
					SendPropertyChanging("Language");
					ChangeTracker.RecordOriginalValue("Language", _Language);
  
					_Language = value;
					SendPropertyChanged("Language");
				}
			}
		}

		[DatabaseFieldMappingAttribute(DbField = "OBJTEXT")]
		[DatabaseFieldSizeAttribute(255)]
        public string _Description;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "OBJTEXT")]
		[DatabaseFieldSizeAttribute(255)]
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
					SendPropertyChanging("Description");
					ChangeTracker.RecordOriginalValue("Description", _Description);
  
					_Description = value;
					SendPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// CreateDate, ModifyDate, Creator and Modifier use the same setter pattern, and nothing in
		/// this class assigns them; callers do.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
		public DateTime? CreateDate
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

		[DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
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

		[DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public Guid? _Creator;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "REC_USER")]
		public Guid? Creator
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

		[DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public Guid? _Modifier;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
		public Guid? Modifier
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

        /// <summary>
        /// CreatorName and ModifierName have no DatabaseFieldMappingAttribute, so they travel as
        /// data members but are tied to no column by these attributes.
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
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					SendPropertyChanged("CreatorName");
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
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
        }

		#endregion

		#region Navigation Properties		
		
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element _Element;
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual Element Element
      {
          get
          {
              return _Element;
          }
          set
          {					
              // Reference comparison, so a different instance describing the same element is still
              // treated as a change.
              if (!object.ReferenceEquals(_Element, value))
              {
				 SendPropertyChanging("Element");
				 var previousValue = _Element;
              	_Element = value;
					// Worked example: linking an Element whose InternalElementID is A sets this
					// entry's ID to A, and the ID setter then sees the element's ID equal to the
					// new value and leaves the link alone; linking null sets the ID to null.
					if (!IsDeserializing)
					{
              		if (Element != null)
              		{
					 		InternalElementID = _Element.InternalElementID;
                   }
                   else
                   {
							InternalElementID = default(Guid?);
                   }
					 if (this.ChangeTracker.ChangeTrackingEnabled)
					 {
					 	// When the recorded original equals the new value, the entry is back where
					 	// it started and the record is removed; otherwise the previous Element
					 	// becomes the recorded original.
					 	if (ChangeTracker.OriginalValues.ContainsKey("Element")
							&& (ChangeTracker.OriginalValues["Element"] == value))
					 	{
							ChangeTracker.OriginalValues.Remove("Element");
					 	}
					 	else
					 	{
					 	 	ChangeTracker.RecordOriginalValue("Element", previousValue);
					 	}
					 	// An Element that is not tracking yet is started here, so it is tracked
					 	// from the moment it is linked.
					 	if (Element != null && !Element.ChangeTracker.ChangeTrackingEnabled)
					 		Element.StartTracking();
					 }
				  }
				  // Raises the event only; outside deserialization, the tracker state was already
				  // changed by the ID setter above.
				  SendNavigationPropertyChanged("Element");
              }
          }
      }

		#endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every scalar setter finishes here: Added and Deleted are kept, and any other state is
        /// set to Modified before PropertyChanged is raised. Reading ChangeTracker creates a
        /// tracker when none exists.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
			if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
        		this.ChangeTracker.State = ObjectState.Modified;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Raised before a value is stored or the key guard runs, so handlers still see the old
        /// value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {

			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

		#region ChangeTracking

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// With Order = 1000 the tracker is restored after the other data members, so setters that
        /// run first may create a temporary tracker that this one then replaces.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Built lazily because DataContract deserialization runs no constructor, while the
                // property setters already need a tracker when members are restored.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the state-changing handler from the replaced tracker to the new one, so a
                // discarded tracker keeps no handler that points back at this entry.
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
            // Only a debug trace of the old and new states; Debug.WriteLine calls are compiled
            // only into DEBUG builds.
            Debug.WriteLine("ElementDictionaryEntry changing change tracking state from {0} to {1}", ChangeTracker.State, newState);
        }

        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
			// Checks the field rather than the property, so an entry without a tracker is
			// serialized without creating one.
			if (_changeTracker == null)
				return;

			// Original values that are entities themselves are not serialized.
			var entityKeys = new List<string>();
			// Keys are gathered before removal, because changing OriginalValues during enumeration
			// would break the loop. The removal affects this live instance as well, so a recorded
			// Element original is lost once the entry is serialized.
			foreach (var pair in ChangeTracker.OriginalValues)
			{
				if (pair.Value is IObjectWithChangeTracker)
					entityKeys.Add(pair.Key);
			}

			foreach (var key in entityKeys)
				ChangeTracker.OriginalValues.Remove(key);
		}

        /// <summary>
        /// Set from OnDeserializingMethod until OnDeserializedMethod; the InternalElementID and
        /// Element setters read it to skip their cross-updates and the tracking of the link.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
			// Reads the field directly, relying on a tracker already being present, and makes this
			// instance its Owner; tracking is enabled only after IsDeserializing is reset.
			this._changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
        }
		
        #endregion

		#region BeginUpdate/EndUpdate

		/// <summary>
		/// The saved flag is written only by the outermost BeginUpdate and read only when
		/// lockUpdate returns to zero in EndUpdate.
		/// </summary>
		bool oldChangeTrackingEnabled;
		int lockUpdate = 0;

		/// <summary>
		/// This methods lock the update of the entry and stop the Changetracker.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Worked example: with tracking on, one BeginUpdate saves true and stops tracking, and
			// a nested BeginUpdate only raises the count to 2. The first EndUpdate drops it to 1,
			// and the second reaches 0 and turns tracking back on, so calls must be paired.
			if (lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}

		/// <summary>
		/// This methods ends the lock of the entry and restores the Changetracker state when the outermost lock ends.
		/// </summary>
		public virtual void EndUpdate()
		{
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}

		/// <summary>
		/// Is true if the entry is currently locked.
		/// </summary>
		public bool IsLockUpdate
		{
			get { return lockUpdate != 0; }
		}

		#endregion

	}
}
