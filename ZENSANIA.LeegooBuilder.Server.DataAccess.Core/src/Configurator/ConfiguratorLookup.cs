/*
 * Holds one lookup row as an entity that tracks its own changes; the mapping attributes tie its
 * fields to FO_LOOKUP columns. Every scalar setter except LookupID follows the same steps: it
 * skips equal values, raises PropertyChanging, records the old value in ChangeTracker, stores the
 * new value, then raises PropertyChanged, which marks the tracker Modified. The ConfiguratorID
 * setter and the ConfiguratorItem setter keep the foreign key and the navigation reference in step
 * with each other. Serialization hooks drop entity-valued original values before writing, pause
 * that key–navigation syncing while reading, and switch tracking on afterwards. BeginUpdate and
 * EndUpdate nest to suspend tracking during bulk edits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	[DataContract]
	[DatabaseTableMapping("FO_LOOKUP")]
	public class ConfiguratorLookup : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// Read or written only through the initialization constructor and the
		/// ConfiguratorLookupsRepository property; nothing else in the class uses it.
		/// </summary>
		private IConfiguratorLookupsRepository configuratorLookupsRepository;

		/// <summary>
		/// These public backing fields carry the same column mappings as the properties, but
		/// writing them directly skips the change events, the original-value recording and the
		/// Modified state.
		/// </summary>
		[DatabaseFieldMapping(DbField = "FO_LOOKUP_ID", IsPrimaryKey = true)]
		public Guid _LookupID;

		[DatabaseFieldMapping(DbField = "LFDNR")]
		[DatabaseFieldSize(10)]
		public string _LFDNR;

		[DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
		public Guid? _ConfiguratorID;
		[DatabaseFieldMapping(DbField = "NAME")]
		[DatabaseFieldSize(50)]
		public string _Name;

		[DatabaseFieldMapping(DbField = "STATEMENT")]
		[DatabaseFieldSize(-1)]
		public string _Statement;

		[DatabaseFieldMapping(DbField = "COMMENT")]
		[DatabaseFieldSize(500)]
		public string _Comment;

		[DatabaseFieldMapping(DbField = "ELSEVAL")]
		[DatabaseFieldSize(50)]
		public string _ElseValue;

		[DatabaseFieldMapping(DbField = "SINGLEVALUE")]
		public int? _SingleValue;

		[DatabaseFieldMapping(DbField = "NOCACHE")]
		public int? _NoCache;

		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;

		/// <summary>
		/// True only when SingleValue is exactly 1; null, 0 and any other number all read as false.
		/// </summary>
		public bool IsSingleValue
		{
			get
			{
				return SingleValue == 1;
			}
		}

		/// <summary>
		/// Reads true only when NoCache is 1.
		/// </summary>
		public bool IsCacheDeactivated
		{
			get
			{
				return NoCache == 1;
			}
			set
			{
				// Writing false stores null rather than 0, so a row loaded with 0 and then set to
				// false changes to null and is tracked as a modification.
				NoCache = (value ? 1 : (int?)null);
			}
		}

		/// <summary>
		/// Returns Name unchanged, so this gives null when no name is set.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

	    /// <summary>
	    /// A read-only alias of Comment; it has no mapping or change events of its own.
	    /// </summary>
	    public string Description => Comment;

		#region Additional fields

		/// <summary>
		/// Unlike the fields above, these have no column mapping; they are filled alongside the row
		/// and are serialized and change-tracked through CreatorName and ModifierName.
		/// </summary>
		public string _CreatorName;
	    public string _ModifierName;

	    #endregion



        #region Constructors

		/// <summary>Default constructor.</summary>
		public ConfiguratorLookup()
		{
		}

		/// <summary>Initialization constructor.</summary>
		public ConfiguratorLookup(IConfiguratorLookupsRepository configuratorLookupsRepository) : this()
		{
			this.configuratorLookupsRepository = configuratorLookupsRepository;
		}


		#endregion

		#region Public properties

		public IConfiguratorLookupsRepository ConfiguratorLookupsRepository
		{
			get
			{
				return configuratorLookupsRepository;
			}
			set
			{
				configuratorLookupsRepository = value;
			}
		}

		/// <summary>FO_LOOKUP_ID.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "FO_LOOKUP_ID", IsPrimaryKey = true)]
		public Guid LookupID
		{
			get
			{
				return _LookupID;
			}
			set
			{
				// Does not record an original value, because a key is only expected to change
				// before the row is persisted.
				if (_LookupID != value)
				{
					SendPropertyChanging("LookupID");

					#region [ Key ]
					// The key may change only while tracking is off or the object is still Added;
					// for example, a new lookup in the Added state can have its Guid assigned, but
					// a loaded Unchanged one throws.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'LookupID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					#endregion
					_LookupID = value;
					SendPropertyChanged("LookupID");
				}
			}
		}

		/// <summary>LFDNR.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "LFDNR")]
		[DatabaseFieldSize(10)]
		public string LFDNR
		{
			get
			{
				return _LFDNR;
			}
			set
			{
				// String != compares content, so assigning equal text raises no events and leaves
				// the state unchanged.
				if (_LFDNR != value)
				{
					SendPropertyChanging("LFDNR");
					#region [ Concurrency/Timestamp ]
					// Recorded before the field is overwritten so that the tracker sees the value
					// held before this change.
					ChangeTracker.RecordOriginalValue("LFDNR", _LFDNR);
					#endregion
					_LFDNR = value;
					SendPropertyChanged("LFDNR");
				}
			}
		}

		/// <summary>FO_CONFIGURATORKP_ID.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
		public Guid? ConfiguratorID
		{
			get
			{
				return _ConfiguratorID;
			}
			set
			{
				if (_ConfiguratorID != value)
				{
					SendPropertyChanging("ConfiguratorID");
					ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
					// Skipped while deserializing, because members arrive in serializer order and
					// the navigation must not be cleared against a half-restored key.
					if (!IsDeserializing)
					{
						if (ConfiguratorItem != null)
						{
							// A loaded item that points at another configurator is dropped.
							// Setting it to null runs the ConfiguratorItem setter, which assigns
							// null to ConfiguratorID through this setter again. For example, going
							// from A to B: the nested call sets A to null, then the line below
							// stores B, so listeners see two ConfiguratorID changes.
							if (ConfiguratorItem.ConfiguratorID != value)
							{
								ConfiguratorItem = null;
							}
						}
					}
					_ConfiguratorID = value;
					SendPropertyChanged("ConfiguratorID");
				}
			}
		}

		/// <summary>NAME.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "NAME")]
		[DatabaseFieldSize(50)]
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				if (_Name != value)
				{
					SendPropertyChanging("Name");
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("Name", _Name);
					#endregion
					_Name = value;
					SendPropertyChanged("Name");
				}
			}
		}

		/// <summary>STATEMENT.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "STATEMENT")]
		[DatabaseFieldSize(-1)]
		public string Statement
		{
			get
			{
				return _Statement;
			}
			set
			{
				if (_Statement != value)
				{
					SendPropertyChanging("Statement");
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("Statement", _Statement);
					#endregion
					_Statement = value;
					SendPropertyChanged("Statement");
				}
			}
		}

		/// <summary>COMMENT.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "COMMENT")]
		[DatabaseFieldSize(500)]
		public string Comment
		{
			get
			{
				return _Comment;
			}
			set
			{
				if (_Comment != value)
				{
					SendPropertyChanging("Comment");
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("Comment", _Comment);
					#endregion
					_Comment = value;
					SendPropertyChanged("Comment");
				}
			}
		}

		/// <summary>ELSEVAL.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "ELSEVAL")]
		[DatabaseFieldSize(50)]
		public string ElseValue
		{
			get
			{
				return _ElseValue;
			}
			set
			{
				if (_ElseValue != value)
				{
					SendPropertyChanging("ElseValue");
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("ElseValue", _ElseValue);
					#endregion
					_ElseValue = value;
					SendPropertyChanged("ElseValue");
				}
			}
		}

		/// <summary>SINGLEVALUE.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "SINGLEVALUE")]
		public int? SingleValue
		{
			get
			{
				return _SingleValue;
			}
			set
			{
				if (_SingleValue != value)
				{
					SendPropertyChanging("SingleValue");
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("SingleValue", _SingleValue);
					#endregion
					_SingleValue = value;
					SendPropertyChanged("SingleValue");
				}
			}
		}

		/// <summary>NOCACHE.</summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "NOCACHE")]
		public int? NoCache
		{
			get
			{
				return _NoCache;
			}
			set
			{
				if (_NoCache != value)
				{
					SendPropertyChanging("NoCache");
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("NoCache", _NoCache);
					#endregion
					_NoCache = value;
					SendPropertyChanged("NoCache");
				}
			}
		}
        /// <summary>REC_DATE.
        /// Индикация времени создания
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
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
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					#endregion
					_CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        /// <summary>CHG_DATE.
        /// Индикация времени модификации записи
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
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
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					#endregion
					_ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        /// <summary>REC_USER.
        /// Создатель записи
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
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
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("Creator", _Creator);
					#endregion
					_Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>CHG_USER.
        /// Модификатор записи
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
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
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					#endregion
					_Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        /// <summary>CreatorName.</summary>
        [DataMember]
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
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					#endregion
					_CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
        /// <summary>ModifierName.</summary>
        [DataMember]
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
					#region [ Concurrency/Timestamp ]
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					#endregion
					_ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        #endregion

        #region Navigation properties

        /// <summary>
        /// Backing field for the navigation; the setter reads it back through the property when
        /// syncing.
        /// </summary>
        private ConfiguratorItem _ConfiguratorItem;
		public virtual ConfiguratorItem ConfiguratorItem
        {
            get
            {
                return _ConfiguratorItem;
            }
            set
            {
                // Uses reference equality, so a different instance with the same key still counts
                // as a change.
                if (!ReferenceEquals(_ConfiguratorItem, value))
                {
                    SendPropertyChanging("ConfiguratorItem");
                    var previousValue = _ConfiguratorItem;
                    // The field is assigned before ConfiguratorID is synced. The nested
                    // ConfiguratorID setter then finds the new item with a matching key and leaves
                    // it in place instead of clearing it again.
                    _ConfiguratorItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorItem != null)
                        {
                            ConfiguratorID = _ConfiguratorItem.ConfiguratorID;
                        }
                        else
                        {
                            ConfiguratorID = default(Guid?);
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the item is being set back to the recorded original, that record
                            // is removed, which undoes the navigation change in the tracker;
                            // otherwise the previous item is kept as the original.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem") && ChangeTracker.OriginalValues["ConfiguratorItem"] == (object)ConfiguratorItem)
                                ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
                            else
                                ChangeTracker.RecordOriginalValue("ConfiguratorItem", previousValue);
                            // A newly attached item that is not yet tracking is started, so that
                            // its own edits are recorded as well.
                            if (ConfiguratorItem != null && !ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled)
                                ConfiguratorItem.StartTracking();
                        }
                    }
                    // Raises the event without touching the object state; the state is changed
                    // instead through the ConfiguratorID setter above.
                    SendNavigationPropertyChanged("ConfiguratorItem");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Public wrapper around the private event, so only this class can raise it.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Unchanged and Modified become Modified, while Added and Deleted are kept so that
            // inserts and deletes are not downgraded. This line does not check
            // ChangeTrackingEnabled.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted) ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised when a navigation property on this object has a new value.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            // Only notifies listeners; unlike SendPropertyChanged, it never sets the state.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }


        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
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
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Raised when a property on this object is about to be changed.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            // Raised before the value changes, and before LookupID's key check, so a listener can
            // see a changing notice for a set that then throws.
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region IObjectWithChangeTracker Members

        private ObjectChangeTracker _changeTracker;

        /// <summary>Gets the ObjectChangeTracker for this object.</summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Any access creates the tracker on demand, including from the setters, so the
            // property is never null once it has been read.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Unsubscribes from the old tracker before the swap, so a replaced tracker no longer
            // calls back into this object; assigning null is accepted.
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

        /// <summary>Handles the object change state event.</summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region Serialization Handling

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Reads the field, not the property, so serializing an object that was never tracked
            // does not create a tracker.
            if (_changeTracker == null) return;
            // Keys are collected first and removed afterwards, because removing entries while
            // enumerating the dictionary would break the foreach.
            var removedItems = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                // Entity-valued originals, such as a previous ConfiguratorItem, are stripped so
                // that the serialized graph does not carry them along.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    removedItems.Add(originalValue.Key);
                }
            }
            removedItems.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is populated, so the ConfiguratorID and ConfiguratorItem
            // setters skip their syncing while values arrive.
            IsDeserializing = true;
            
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The tracker must have arrived in the serialized data (it is ordered last, at 1000);
            // its Owner is pointed back at this instance before tracking is re-enabled.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is always on after deserialization, whatever it was before serializing.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region Local Cache Support

        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means no bulk update is running.
        /// </summary>
        int lockUpdate = 0;
        /// <summary>
        /// The tracking setting saved by the outermost BeginUpdate, restored by the matching final
        /// EndUpdate.
        /// </summary>
        bool oldChangeTrackingEnabled;

        /// <summary>
        /// Begins the update.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the setting and stops tracking. For example, Begin,
            // Begin, End, End moves the count 0→1→2→1→0, and tracking is restored only at the last
            // End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Each call must pair with an earlier BeginUpdate; the saved setting is reapplied only
            // when the count returns to zero.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is lock update.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is lock update; otherwise, <c>false</c>.
        /// </value>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }



        #endregion
    }
}
