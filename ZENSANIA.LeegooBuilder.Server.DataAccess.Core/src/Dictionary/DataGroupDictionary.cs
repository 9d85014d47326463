/*
 * Self-tracking entity for one row of SYS_DATAGROUPDICTIONARY, holding a data group reference, a
 * language, a text of up to 255 characters and audit columns, plus a container type for lists of
 * these entries. Primitive setters raise PropertyChanging, hand the old value to
 * ChangeTracker.RecordOriginalValue, store the value, then raise PropertyChanged, which marks the
 * entity Modified unless it is Added or Deleted. DataGroupID and the DataGroupItem navigation
 * property update each other so they stay consistent. Deserialization callbacks pause that syncing
 * and re-enable tracking at the end. BeginUpdate/EndUpdate switch tracking off around a nested
 * batch of edits.
 */
using ZENSANIA.DataTransfer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [DatabaseTableMapping("SYS_DATAGROUPDICTIONARY")]
    public class DataGroupDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Fields
        /// <summary>
        /// Kept only for the DataGroupDictionaryRepository property; no other member here uses it.
        /// </summary>
        private IDataGroupDictionaryRepository dataGroupDictionaryRepository = null;
        /// <summary>
        /// Public and mapped, so a direct write bypasses the key guard, change notification and
        /// tracking of the DatagroupDictionaryID setter.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_DATAGROUPDICTIONARY_ID", IsPrimaryKey = true)] public Guid _DatagroupDictionaryID;
        [DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID")] public Guid? _DataGroupID;
        [DatabaseFieldMapping(DbField = "SPRACHE")][DatabaseFieldSize(15)] public string _Language;
        [DatabaseFieldMapping(DbField = "OBJTEXT")][DatabaseFieldSize(255)] public string _Description;
        [DatabaseFieldMapping(DbField = "REC_DATE")] public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")] public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")] public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")] public Guid? _Modifier;
        /// <summary>
        /// The name fields have no database mapping, yet their properties are serialized and
        /// tracked like the mapped ones.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        #endregion
		#region Associations

		/// <summary>
		/// Navigation reference that DataGroupItem and DataGroupID keep aligned with _DataGroupID.
		/// </summary>
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroupItem _DataGroupItem = null;
		#endregion

		#region Constructors

		public DataGroupDictionaryEntry()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor, then keeps the repository.
		/// </summary>
		public DataGroupDictionaryEntry(IDataGroupDictionaryRepository dataGroupDictionaryRepository) : this()
		{
			this.dataGroupDictionaryRepository = dataGroupDictionaryRepository;
		}

		public IDataGroupDictionaryRepository DataGroupDictionaryRepository
		{
			get { return dataGroupDictionaryRepository; }
			set { dataGroupDictionaryRepository = value; }
		}
		#endregion

		#region Primitive Properties

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "SYS_DATAGROUPDICTIONARY_ID", IsPrimaryKey = true)]
		public Guid DatagroupDictionaryID
		{
			get { return _DatagroupDictionaryID; }
			set
			{
				if (_DatagroupDictionaryID != value)
				{
					SendPropertyChanging("DatagroupDictionaryID");
					// The key can change only while tracking is off or the entity is Added.
					// Otherwise this throws, after PropertyChanging has fired, and leaves the key
					// as it was.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'DatagroupDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_DatagroupDictionaryID = value;
					SendPropertyChanged("DatagroupDictionaryID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID")]
		public Guid? DataGroupID
		{
			get { return _DataGroupID; }
			set
			{
				if (_DataGroupID != value)
				{
					SendPropertyChanging("DataGroupID");
					ChangeTracker.RecordOriginalValue("DataGroupID", _DataGroupID);
					// Clears a loaded item that belongs to another data group. That nested
					// assignment runs the DataGroupItem setter, which sets DataGroupID to null
					// first, so the field passes through null before the new value lands. It is
					// skipped during deserialization.
					if (!IsDeserializing && DataGroupItem != null && DataGroupItem.DataGroupID != value)
					{
						DataGroupItem = null;
					}
					_DataGroupID = value;
					SendPropertyChanged("DataGroupID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string Language
		{
			get { return _Language; }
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "OBJTEXT")]
		[DatabaseFieldSize(255)]
		public string Description
		{
			get { return _Description; }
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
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

		[global::System.Runtime.Serialization.DataMemberAttribute()]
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

		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.DataGroupItem DataGroupItem
		{
			get { return _DataGroupItem; }
			set
			{
				// Compares references, not values, so swapping in another instance with the same
				// data counts as a change.
				if (!ReferenceEquals(_DataGroupItem, value))
				{
					SendPropertyChanging("DataGroupItem");
					var previousValue = _DataGroupItem;
					// Stored before DataGroupID is copied. The re-entered DataGroupID setter then
					// finds a matching DataGroupItem and leaves it in place.
					_DataGroupItem = value;
					// During deserialization only the field is set; the key copy and
					// original-value bookkeeping are skipped.
					if (!IsDeserializing)
					{
						if (DataGroupItem != null)
						{
							DataGroupID = _DataGroupItem.DataGroupID;
						}
						else
						{
							DataGroupID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// Assigning back the recorded original reference removes its
							// original-value entry, so no pending change remains. Any other
							// assignment records the replaced reference.
							if (ChangeTracker.OriginalValues.ContainsKey("DataGroupItem") && ReferenceEquals(ChangeTracker.OriginalValues["DataGroupItem"], DataGroupItem))
							{
								ChangeTracker.OriginalValues.Remove("DataGroupItem");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("DataGroupItem", previousValue);
							}
							// Starts tracking on a newly attached item that is not yet tracked.
							if (DataGroupItem != null && !DataGroupItem.ChangeTracker.ChangeTrackingEnabled)
							{
								ObjectChangeTrackerExtensions.StartTracking(DataGroupItem);
							}
						}
					}
					// Notification only; the state change comes from the nested DataGroupID
					// assignment.
					SendNavigationPropertyChanged("DataGroupItem");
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
		/// Any state other than Added or Deleted becomes Modified, whether or not
		/// ChangeTrackingEnabled is set.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			_propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void SendNavigationPropertyChanged(string propertyName)
		{
			_propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;

		/// <summary>
		/// Fires before the field changes, and ahead of any exception from the key guard.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			_propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}
		#endregion

		#region ObjectChangeTracker
		private ObjectChangeTracker _changeTracker = null;
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Lazily created, so the first setter call or any read of ChangeTracker attaches a
				// tracker owned by this entity.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker((DataGroupDictionaryEntry)this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			// Moves the ObjectStateChanging handler from the old tracker to the new one. Null is
			// allowed, and the getter then creates a new tracker later.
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
		
		/// <summary>
		/// Attached to each tracker, but does nothing.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}
		#endregion

		#region OnDeserializingImplementation

		[global::System.Runtime.Serialization.OnSerializingAttribute]
		public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// Checks the field so that serializing an entity that has never been tracked does not
			// create a tracker.
			if (_changeTracker == null)
			{
				return;
			}
			// Keys are gathered before removal, because OriginalValues cannot be modified during
			// enumeration. Only originals that are tracked entities are removed, while scalar
			// originals are kept.
			var originalValuesToRemove = new List<string>();
			foreach (var originalValue in this.ChangeTracker.OriginalValues)
			{
				if (originalValue.Value is IObjectWithChangeTracker)
				{
					originalValuesToRemove.Add(originalValue.Key);
				}
			}
			originalValuesToRemove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
		}
		
		[global::System.Runtime.Serialization.OnDeserializingAttribute()]
		public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// Setters run while the serializer fills data members. This flag stops DataGroupItem
			// and DataGroupID from resetting each other during that time.
			IsDeserializing = true;
		}

		
		[global::System.Runtime.Serialization.OnDeserializedAttribute()]
		public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// Relies on a tracker having been deserialized into _changeTracker, which is read
			// without the creating getter. It rebinds the owner, clears the flag, and enables
			// tracking.
			_changeTracker.Owner = this;
			this.IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		
		protected bool IsDeserializing { get; private set; }
		#endregion

		#region ExtensionMethodsImplementation
		
        /// <summary>
        /// Counts BeginUpdate calls that have no matching EndUpdate yet.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
        
        public virtual void BeginUpdate()
        {
            // The tracking state is saved and tracking stopped only when the count goes from 0 to
            // 1. Three nested Begins save the state once.
            if(lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        public virtual void EndUpdate()
        {
            // Tracking is restored only when the matching outermost EndUpdate brings the count
            // back to 0.
            if(--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate => lockUpdate != 0;
	    #endregion
	}

	/// <summary>
	/// Collection type for these entries; it only forwards a list or sequence to the
	/// LeegooBuilderContainer base constructors.
	/// </summary>
	public class DataGroupDictionary : LeegooBuilderContainer<DataGroupDictionaryEntry>
	{
		public DataGroupDictionary() {}
		public DataGroupDictionary(List<DataGroupDictionaryEntry> list) : base(list) {}
		public DataGroupDictionary(IEnumerable<DataGroupDictionaryEntry> collection) : base(collection) {}
	}
}
