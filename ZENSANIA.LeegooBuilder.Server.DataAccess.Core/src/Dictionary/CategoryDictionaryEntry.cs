/*
 * Represents one row of STAMM_CATEGORIESDICTIONARY: a language-tagged text tied to a category
 * through a nullable foreign key, plus creation and change audit columns. The mapped columns sit
 * in public underscore fields, and the properties wrap them so that each real change raises
 * PropertyChanging, records the old value in a lazily created ObjectChangeTracker, stores the
 * value and raises PropertyChanged, which also marks the tracker Modified. CategoryID and the
 * Category navigation keep each other in step except while the object is being deserialized.
 * Serialization callbacks strip entity references from the tracker and turn tracking on after
 * loading, and BeginUpdate/EndUpdate suspend tracking for nested bulk edits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	[DataContract]
	[DatabaseTableMapping("STAMM_CATEGORIESDICTIONARY")]
	public class CategoryDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
        private ICategoryDictionaryRepository categoryDictionaryRepository;
        public ICategoryDictionaryRepository CategoryDictionaryRepository
        {
            get => categoryDictionaryRepository;
            set => categoryDictionaryRepository = value;
        }

        public CategoryDictionaryEntry() { }

		/// <summary>
		/// Chains to the parameterless constructor and then stores the repository as given, without
		/// a null check.
		/// </summary>
		public CategoryDictionaryEntry(ICategoryDictionaryRepository categoryDictionaryRepository) : this()
        {
            this.categoryDictionaryRepository = categoryDictionaryRepository;
        }


		/// <summary>
		/// Writing these public fields directly skips the property setters, so no events fire and
		/// the tracker records nothing.
		/// </summary>
		[DatabaseFieldMapping(DbField = "STAMM_CATEGORIESDICTIONARY_ID",      IsPrimaryKey = true)]
		public Guid _CategoryDictionaryID;

		[DatabaseFieldMapping(DbField = "STAMM_CATEGORIES_ID")]
		public Guid? _CategoryID;

		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string _Language;

		[DatabaseFieldMapping(DbField = "TEXT")]
		[DatabaseFieldSize(255)]
		public string _Description;

		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;

		/// <summary>
		/// The two name fields have no column mapping, unlike the user ids beside them, yet their
		/// properties are still data members.
		/// </summary>
		public string _CreatorName;

		public string _ModifierName;


        /// <summary>
        /// Only CategoryID is serialized with the entry, because the Category property carries no
        /// DataMember attribute.
        /// </summary>
        private Category _Category;


		/// <summary>
		/// Primary key: once tracking is enabled and the state is anything but Added, a different
		/// value throws InvalidOperationException, so assign the id before tracking starts or while
		/// the entry is new. Its old value is not recorded as an original.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_CATEGORIESDICTIONARY_ID",      IsPrimaryKey = true)]
		public Guid CategoryDictionaryID
		{
			get { return _CategoryDictionaryID; }
			set
			{
				if (_CategoryDictionaryID != value)
				{
					this.SendPropertyChanging("CategoryDictionaryID");
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'CategoryDictionaryID' is part of the object's key and cannot be changed. " +
							"Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_CategoryDictionaryID = value;
					this.SendPropertyChanged("CategoryDictionaryID");
				}
			}
		}


		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_CATEGORIES_ID")]
		public Guid? CategoryID
		{
			get { return _CategoryID; }
			set
			{
				// Assigning the current value returns here without events, original-value
				// recording or a state change.
				if (_CategoryID != value)
				{
					this.SendPropertyChanging("CategoryID");
					ChangeTracker.RecordOriginalValue("CategoryID", _CategoryID);
					// Outside deserialization, a Category whose own id differs from the new value
					// is dropped, so the navigation never points at another category than the key.
					if (!IsDeserializing) 
					{
						// Example: with Category.CategoryID = A, setting B clears Category; that
						// Category setter in turn sets CategoryID to null, and this outer call
						// then stores B. Setting A keeps Category.
						if (Category != null && Category.CategoryID != value) 
						{
							Category = null;
						}
					}
					_CategoryID = value;
					this.SendPropertyChanged("CategoryID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string Language
		{
			get { return _Language; }
			set
			{
				if (_Language != value)
				{
					this.SendPropertyChanging("Language");
					ChangeTracker.RecordOriginalValue("Language", _Language);
					_Language = value;
					this.SendPropertyChanged("Language");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TEXT")]
		[DatabaseFieldSize(255)]
		public string Description
		{
			get { return _Description; }
			set
			{
				if (_Description != value)
				{
					this.SendPropertyChanging("Description");
					ChangeTracker.RecordOriginalValue("Description", _Description);
					_Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate
		{
			get { return _CreateDate; }
			set
			{
				if (_CreateDate != value)
				{
					this.SendPropertyChanging("CreateDate");
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
					this.SendPropertyChanged("CreateDate");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{
			get { return _ModifyDate; }
			set
			{
				if (_ModifyDate != value)
				{
					this.SendPropertyChanging("ModifyDate");
					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					_ModifyDate = value;
					this.SendPropertyChanged("ModifyDate");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{
			get { return _Creator; }
			set
			{
				if (_Creator != value)
				{
					this.SendPropertyChanging("Creator");
					ChangeTracker.RecordOriginalValue("Creator", _Creator);
					_Creator = value;
					this.SendPropertyChanged("Creator");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{
			get { return _Modifier; }
			set
			{
				if (_Modifier != value)
				{
					this.SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
					this.SendPropertyChanged("Modifier");
				}
			}
		}

		[DataMember]
		public string CreatorName
		{
			get { return _CreatorName; }
			set
			{
				if (_CreatorName != value)
				{
					this.SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					this.SendPropertyChanged("CreatorName");
				}
			}
		}

		[DataMember]
		public string ModifierName
		{
			get { return _ModifierName; }
			set
			{
				if (_ModifierName != value)
				{
					this.SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					this.SendPropertyChanged("ModifierName");
				}
			}
		}

		#region Navigation Properties

		public virtual Category Category
		{
			get { return _Category; }
			set
			{
				// Compared by reference, so a different object with the same id still counts as a
				// change.
				if (!ReferenceEquals(_Category, value))
				{
					this.SendPropertyChanging("Category");
					var previousValue = _Category;
					// The field is assigned before CategoryID is set, so the CategoryID setter
					// sees the new Category with a matching id and does not clear it again.
					_Category = value;
					if (!IsDeserializing) 
					{
						if (Category != null)
						{
							CategoryID = _Category.CategoryID;
						}
						else
						{
							CategoryID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled) 
						{
							// Assigning back the recorded original Category removes the record;
							// any other assignment records the previous reference.
							if (ChangeTracker.OriginalValues.ContainsKey("Category") && (ChangeTracker.OriginalValues["Category"] == Category))
								ChangeTracker.OriginalValues.Remove("Category"); 
							else
								ChangeTracker.RecordOriginalValue("Category", previousValue);
							// StartTracking is called on a newly attached Category that is not yet
							// being tracked.
							if (Category != null && !Category.ChangeTracker.ChangeTrackingEnabled)
								Category.StartTracking();
						}
					}
					// The navigation event leaves the tracker state alone; the Modified mark comes
					// from the CategoryID assignment above when the id really changes.
					this.SendNavigationPropertyChanged("Category");
				}
			}
		}
		#endregion

		[field: NonSerialized]
		private event PropertyChangedEventHandler _propertyChanged;
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		/// <summary>
		/// Any state other than Added or Deleted becomes Modified, so a new or removed row keeps
		/// its state. Reading ChangeTracker here creates the tracker if none exists yet.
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
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		[field: NonSerialized]
		private event PropertyChangingEventHandler _propertyChanging;
		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if (_propertyChanging != null)
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}


		/// <summary>
		/// Order 1000 places the tracker after the other data members. The getter creates a tracker
		/// on first access, and the setter moves the state-changing subscription from the old
		/// tracker to the new one.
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
		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Called by the change tracker when the object's state is changing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
            var newState = e.NewState;
		}
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			if (_changeTracker == null)
				return;

			// Original values that are themselves tracked entities, such as a previous Category,
			// are removed before serializing. Their keys are gathered first so the collection is
			// not changed while it is being enumerated.
			var originalValues = new List<string>();
			foreach (var originalValue in ChangeTracker.OriginalValues)
			{
				if (originalValue.Value is IObjectWithChangeTracker) originalValues.Add(originalValue.Key);
			}
			originalValues.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}
        /// <summary>
        /// True from the deserializing callback until the deserialized one; the CategoryID and
        /// Category setters then skip keeping each other in step.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Points the loaded tracker back at this entry and enables tracking, so edits after
			// loading are recorded.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

        /// <summary>
        /// Nesting depth of BeginUpdate; the tracking flag saved by the outermost call is restored
        /// by the matching outermost EndUpdate.
        /// </summary>
        private int lockUpdate = 0;

        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Example: Begin, Begin, End, End moves the count 0→1→2→1→0; tracking is saved and stopped
        /// at the first Begin and restored at the last End. Calls must be paired.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<CategoryDictionaryEntry>();
                this.StopTracking<CategoryDictionaryEntry>();
            }
        }

        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while inside at least one BeginUpdate/EndUpdate pair.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;
    }
}
