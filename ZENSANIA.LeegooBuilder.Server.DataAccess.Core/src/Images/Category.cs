/*
 * Represents one row of STAMM_CATEGORIES: a category with a parent key, a nullable type value and
 * audit columns, plus navigation collections for its dictionary texts, images and templates.
 * Public fields carry the column mappings, and the scalar properties wrap them with change events
 * and original-value recording in a lazily created ObjectChangeTracker, marking the object
 * Modified on each real change. The navigation setters only swap references and raise events.
 * Before serializing, entity references are stripped from the tracker; after loading, tracking is
 * turned on. BeginUpdate/EndUpdate suspend tracking across nested bulk edits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
	[DataContract]
	[DatabaseTableMapping("STAMM_CATEGORIES")]
	public class Category : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
        private ICategoriesRepository categoriesRepository;
        public ICategoriesRepository CategoriesRepository
        {
            get => categoriesRepository;
            set => categoriesRepository = value;
        }

        public Category() { }

		/// <summary>
		/// Stores the repository as given after running the parameterless constructor; no null
		/// check is made.
		/// </summary>
		public Category(ICategoriesRepository categoriesRepository) : this()
        {
            this.categoriesRepository = categoriesRepository;
        }


		/// <summary>
		/// Setting these public fields directly bypasses events and the tracker.
		/// </summary>
		[DatabaseFieldMapping(DbField = "STAMM_CATEGORIES_ID",      IsPrimaryKey = true)]
		public Guid _CategoryID;

		/// <summary>
		/// PK des nächsthöheren Ordners
		/// </summary>
		[DatabaseFieldMapping(DbField = "PARENT")]
		public Guid? _ParentID;

		[DatabaseFieldMapping(DbField = "TYPE")]
		public int? _Type;

		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;

		/// <summary>
		/// No column mapping on the name fields, though their properties are data members.
		/// </summary>
		public string _CreatorName;

		public string _ModifierName;


        /// <summary>
        /// The navigation collections have no column mapping, and their properties are not data
        /// members, so they are left out of the serialized contract.
        /// </summary>
        private CategoryDictionary _Dictionary;

        private StammImages _Images;

        private StammTemplates _Templates;



		/// <summary>
		/// Primary key: a different value throws InvalidOperationException once tracking is enabled
		/// and the state is not Added, so set it before tracking or while the category is new. No
		/// original value is recorded for it.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_CATEGORIES_ID",      IsPrimaryKey = true)]
		public Guid CategoryID
		{
			get { return _CategoryID; }
			set
			{
				if (_CategoryID != value)
				{
					this.SendPropertyChanging("CategoryID");
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'CategoryID' is part of the object's key and cannot be changed. " +
							"Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_CategoryID = value;
					this.SendPropertyChanged("CategoryID");
				}
			}
		}


		/// <summary>
		/// PK des nächsthöheren Ordners
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "PARENT")]
		public Guid? ParentID
		{
			get { return _ParentID; }
			set
			{
				// Changing ParentID only updates this value; no tree or navigation object in this
				// class is adjusted with it.
				if (_ParentID != value)
				{
					this.SendPropertyChanging("ParentID");
					ChangeTracker.RecordOriginalValue("ParentID", _ParentID);
					_ParentID = value;
					this.SendPropertyChanged("ParentID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "TYPE")]
		public int? Type
		{
			get { return _Type; }
			set
			{
				// Assigning the current value does nothing, so no event fires and the state stays
				// as it is.
				if (_Type != value)
				{
					this.SendPropertyChanging("Type");
					ChangeTracker.RecordOriginalValue("Type", _Type);
					_Type = value;
					this.SendPropertyChanged("Type");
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

		/// <summary>
		/// These setters compare by reference and only raise the two events; nothing is recorded
		/// and the tracker state is unchanged, so replacing a collection alone does not mark the
		/// category Modified.
		/// </summary>
		public virtual CategoryDictionary Dictionary
		{
			get { return _Dictionary; }
			set
			{
				if (!ReferenceEquals(_Dictionary, value))
				{
					this.SendPropertyChanging("Dictionary");
					_Dictionary = value;
					this.SendNavigationPropertyChanged("Dictionary");
				}
			}
		}

		public virtual StammImages Images
		{
			get { return _Images; }
			set
			{
				if (!ReferenceEquals(_Images, value))
				{
					this.SendPropertyChanging("Images");
					_Images = value;
					this.SendNavigationPropertyChanged("Images");
				}
			}
		}

		public virtual StammTemplates Templates
		{
			get { return _Templates; }
			set
			{
				if (!ReferenceEquals(_Templates, value))
				{
					this.SendPropertyChanging("Templates");
					_Templates = value;
					this.SendNavigationPropertyChanged("Templates");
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
		/// Added and Deleted states are kept; any other state turns Modified on a scalar change.
		/// Accessing ChangeTracker here creates the tracker on first use.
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
		/// Serialized last because of Order 1000. The getter never returns null because it creates
		/// a tracker on first access; the setter moves the state-changing subscription to the new
		/// tracker.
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
			// Nothing to trim when no tracker has been created.
			if (_changeTracker == null)
				return;

			// Drops recorded originals that are tracked entities, keeping scalar ones; the keys
			// are listed first so the collection is not modified while it is being enumerated.
			var originalValues = new List<string>();
			foreach (var originalValue in ChangeTracker.OriginalValues)
			{
				if (originalValue.Value is IObjectWithChangeTracker) originalValues.Add(originalValue.Key);
			}
			originalValues.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}
        /// <summary>
        /// Protected, so derived classes can see whether the serializer is still filling in
        /// members.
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
			// Reattaches the loaded tracker to this category and enables tracking for later edits.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

        /// <summary>
        /// Counts nested BeginUpdate calls; only the outermost pair saves and restores the tracking
        /// flag.
        /// </summary>
        private int lockUpdate = 0;

        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Example: two Begins then two Ends take the count 0→1→2→1→0; tracking stops at the first
        /// Begin and its saved flag returns at the last End. Pair every call.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<Category>();
                this.StopTracking<Category>();
            }
        }

        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while any BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;
    }
}
