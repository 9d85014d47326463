/*
 * Holds one row of STAMM_CLASSDICTIONARY as a change-tracked entity that DataContract
 * serialization can carry, with column names given by the mapping attributes on its fields and
 * properties. Each non-key scalar setter skips equal values, raises PropertyChanging, hands the
 * old value to ChangeTracker.RecordOriginalValue, stores the new value and calls
 * SendPropertyChanged, which marks the tracker Modified unless it is Added or Deleted.
 * InternalClassificationID and ElementClassItem keep each other in step, except while
 * IsDeserializing is set between the two deserialization callbacks. BeginUpdate and EndUpdate nest
 * to switch tracking off for a batch of edits and restore it afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Diagnostics;




using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	[DataContract()]	
	[DatabaseTableMappingAttribute("STAMM_CLASSDICTIONARY")]

	public class ElementClassDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
	
		private IElementClassDictionaryRepository elementClassDictionaryRepository;
	
		public ElementClassDictionaryEntry()
		{
		}
		/// <summary>
		/// Chains to the parameterless constructor before storing the repository, which can also be
		/// replaced later through the ElementClassDictionaryRepository property.
		/// </summary>
		public ElementClassDictionaryEntry(IElementClassDictionaryRepository elementClassDictionaryRepository): this()
		{
			this.elementClassDictionaryRepository = elementClassDictionaryRepository;
		}
		
		
		public IElementClassDictionaryRepository ElementClassDictionaryRepository
		{
		  get {
		  	return elementClassDictionaryRepository;
		  }  
		  set {
		  	elementClassDictionaryRepository = value;
		  }
		}

		
		#region Primitive Properties

		/// <summary>
		/// The backing field carries the same primary-key mapping as the property, and writing it
		/// directly bypasses the key guard, both events and change tracking.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "STAMM_CLASSDICTIONARY_ID", IsPrimaryKey = true)]
        public Guid _StammClassDictionaryID;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_CLASSDICTIONARY_ID", IsPrimaryKey = true)]
		public Guid StammClassDictionaryID
		{
			get
			{
			   	return _StammClassDictionaryID;
			}
			set
			{
				// Guard for identity change during a tracking operation
				if (_StammClassDictionaryID != value)
				{
					SendPropertyChanging("StammClassDictionaryID");
					// PropertyChanging has already been raised here, so a rejected change leaves
					// listeners with a Changing event and no matching Changed. For example, a new
					// entry in the Added state may still take its ID, and so may any entry while
					// tracking is off, but a tracked entry in any other state throws.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
						throw new InvalidOperationException("The property 'StammClassDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					_StammClassDictionaryID = value;

					// The key setter records no original value; it only updates the tracker state
					// and raises the event.
					SendPropertyChanged("StammClassDictionaryID");
				}
			}
		}

		[DatabaseFieldMappingAttribute(DbField = "STAMM_CLASSIFICATION_ID")]
        public Guid? _InternalClassificationID;
		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_CLASSIFICATION_ID")]
		public Guid? InternalClassificationID
		{
			get
			{
			   	return _InternalClassificationID;
			}
			set
			{
				if (_InternalClassificationID != value)
				{
					SendPropertyChanging("InternalClassificationID");
					ChangeTracker.RecordOriginalValue("InternalClassificationID", _InternalClassificationID);
  
				    // Skipped while deserializing, so that a restored ID and a restored item stand
				    // as received instead of clearing each other.
				    if (!IsDeserializing)
				    {
				        // Worked example: with ElementClassItem linked to an item whose ID is A,
				        // assigning B clears the item first, and the item setter sets this
				        // property to null through a nested call, so listeners see
				        // InternalClassificationID go to null and then to B; assigning A keeps the
				        // link.
				        if (this.ElementClassItem != null && this.ElementClassItem.InternalClassificationID != value)
				        {
				            this.ElementClassItem = null;
				        }
				    }
					_InternalClassificationID = value;
					SendPropertyChanged("InternalClassificationID");
				}
			}
		}

		/// <summary>
		/// The size attribute is mapping metadata only; the setter accepts a string of any length.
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
		/// CreateDate, ModifyDate, Creator and Modifier follow the same setter pattern, and this
		/// class fills in none of them itself; callers assign them.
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
        /// Unlike the four audit columns above, this name and ModifierName carry no
        /// DatabaseFieldMappingAttribute, so they are serialized as data members but mapped to no
        /// column by these attributes.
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
		
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses.ElementClassItem _ElementClassItem;
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		public virtual ElementClassItem ElementClassItem
      {
          get
          {
              return _ElementClassItem;
          }
          set
          {					
              // Compared by reference, so assigning a different instance that describes the same
              // classification still counts as a change.
              if (!object.ReferenceEquals(_ElementClassItem, value))
              {
				 SendPropertyChanging("ElementClassItem");
				 var previousValue = _ElementClassItem;
              	_ElementClassItem = value;
					// Worked example: assigning an item whose InternalClassificationID is A sets
					// this entry's ID to A, and the ID setter then finds the item's ID equal to
					// the new value and keeps the link; assigning null sets the ID to null.
					if (!IsDeserializing)
					{
              		if (ElementClassItem != null)
              		{
					 		InternalClassificationID = _ElementClassItem.InternalClassificationID;
                   }
                   else
                   {
							InternalClassificationID = default(Guid?);
                   }
					 if (this.ChangeTracker.ChangeTrackingEnabled)
					 {
					 	// If the recorded original already equals the new value, the assignment
					 	// returns to the starting state, so the record is dropped instead of
					 	// overwritten; otherwise the previous item is recorded as the original.
					 	if (ChangeTracker.OriginalValues.ContainsKey("ElementClassItem")
							&& (ChangeTracker.OriginalValues["ElementClassItem"] == value))
					 	{
							ChangeTracker.OriginalValues.Remove("ElementClassItem");
					 	}
					 	else
					 	{
					 	 	ChangeTracker.RecordOriginalValue("ElementClassItem", previousValue);
					 	}
					 	// A newly linked item that is not yet tracking is started, so that it is
					 	// tracked from the moment it is linked.
					 	if (ElementClassItem != null && !ElementClassItem.ChangeTracker.ChangeTrackingEnabled)
					 		ElementClassItem.StartTracking();
					 }
				  }
				  // Raises the event without touching the tracker state; when not deserializing,
				  // the state was already changed by the ID setter above.
				  SendNavigationPropertyChanged("ElementClassItem");
              }
          }
      }

		#endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every scalar setter ends here: an Added entry stays Added and a Deleted one stays
        /// Deleted, while any other state becomes Modified before PropertyChanged is raised.
        /// Reading ChangeTracker creates a tracker if none exists yet.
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
        /// Raised before any value is stored or any guard runs, so a handler still sees the old
        /// value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {

			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

		#region ChangeTracking

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order = 1000 places the tracker after the other data members, so during deserialization
        /// the scalar setters can run against a lazily created tracker that the serialized one then
        /// replaces.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first read rather than in a constructor, because DataContract
                // deserialization runs no constructor and the setters reach this property while
                // members are being restored.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker, as the deserializer does for this data member, moves the
                // state-changing handler from the old tracker to the new one, so no handler stays
                // attached to a discarded tracker.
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
            // Only writes a debug trace of the transition, read while the old state is still
            // current; Debug.WriteLine calls are compiled only into DEBUG builds.
            Debug.WriteLine("ElementClassDictionaryEntry changing change tracking state from {0} to {1}", ChangeTracker.State, newState);
        }

        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
			// Reads the field, not the property, so serializing an entry that never had a tracker
			// does not create one.
			if (_changeTracker == null)
				return;

			// Original values that are entities themselves are not serialized.
			var entityKeys = new List<string>();
			// Keys are collected first and removed afterwards, because removing from
			// OriginalValues while enumerating it would break the loop. The removal changes this
			// live instance too, so a recorded ElementClassItem original is gone after
			// serializing.
			foreach (var pair in ChangeTracker.OriginalValues)
			{
				if (pair.Value is IObjectWithChangeTracker)
					entityKeys.Add(pair.Key);
			}

			foreach (var key in entityKeys)
				ChangeTracker.OriginalValues.Remove(key);
		}

        /// <summary>
        /// True between OnDeserializingMethod and OnDeserializedMethod; the ID and navigation
        /// setters check it to skip their cross-updates and the tracking of the link.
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
			// Uses the field directly, expecting a tracker to exist by now, and points its Owner
			// back at this instance; tracking is switched on only after IsDeserializing is
			// cleared.
			this._changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
        }
		
        #endregion

		#region BeginUpdate/EndUpdate

		/// <summary>
		/// Holds the tracking setting saved by the outermost BeginUpdate and restored by the
		/// matching EndUpdate, while lockUpdate counts the open BeginUpdate calls.
		/// </summary>
		bool oldChangeTrackingEnabled;
		int lockUpdate = 0;

		/// <summary>
		/// This methods lock the update of the entry and stop the Changetracker.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Worked example: two BeginUpdate calls move the counter from 0 to 1, saving the
			// setting and stopping tracking, and then from 1 to 2. Two EndUpdate calls move it
			// from 2 to 1 and then from 1 to 0, where the saved setting comes back, so calls must
			// be paired.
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
