/*
 * Self-tracking entity for one row of SYS_TOOLSDICTIONARY, holding a tool reference, a language, a
 * text of up to 255 characters and audit columns, plus a container type for lists of these
 * entries. Each primitive setter raises PropertyChanging, passes the old value to
 * ChangeTracker.RecordOriginalValue, stores the new value, then raises PropertyChanged, which also
 * moves the entity to Modified unless it is Added or Deleted. The ToolID foreign key and the
 * CustomTool navigation property keep each other in step. The serialization callbacks switch that
 * syncing off while the serializer fills the object and turn tracking on once it is done.
 * BeginUpdate/EndUpdate suspend tracking for a nested batch of edits.
 */
using ZENSANIA.DataTransfer;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [DatabaseTableMapping("SYS_TOOLSDICTIONARY")]
    public class CustomToolsDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Fields
        /// <summary>
        /// Only stored and handed back through CustomToolsDictionaryRepository; nothing else in
        /// this class reads it.
        /// </summary>
        private ICustomToolsDictionaryRepository customToolsDictionaryRepository = null;
        /// <summary>
        /// Public and mapped like its property, so writing the field directly skips the key guard,
        /// notifications and tracking that the ToolsDictionaryID setter applies.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_TOOLSDICTIONARY_ID", IsPrimaryKey = true)] public Guid _ToolsDictionaryID;
        [DatabaseFieldMapping(DbField = "SYS_TOOLS_ID")] public Guid? _ToolID;
        [DatabaseFieldMapping(DbField = "SPRACHE")][DatabaseFieldSize(15)] public string? _Language;
        [DatabaseFieldMapping(DbField = "OBJTEXT")][DatabaseFieldSize(255)] public string? _Description;
        [DatabaseFieldMapping(DbField = "REC_DATE")] public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")] public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")] public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")] public Guid? _Modifier;
        /// <summary>
        /// Unlike the fields above, the two name fields carry no DatabaseFieldMapping, but their
        /// properties are still data members and are tracked like the others.
        /// </summary>
        public string? _CreatorName;
        public string? _ModifierName;
        #endregion
		#region Associations

		/// <summary>
		/// Navigation reference that the CustomTool and ToolID setters keep consistent with
		/// _ToolID.
		/// </summary>
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTool? _CustomTool = null;
		#endregion

		#region Constructors

		public CustomToolsDictionaryEntry()
		{
		}

		/// <summary>
		/// Same as the parameterless constructor, but also stores the repository.
		/// </summary>
		public CustomToolsDictionaryEntry(ICustomToolsDictionaryRepository customToolsDictionaryRepository) : this()
		{
			this.customToolsDictionaryRepository = customToolsDictionaryRepository;
		}

		public ICustomToolsDictionaryRepository CustomToolsDictionaryRepository
		{
			get { return customToolsDictionaryRepository; }
			set { customToolsDictionaryRepository = value; }
		}
		#endregion

		#region Primitive Properties

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "SYS_TOOLSDICTIONARY_ID", IsPrimaryKey = true)]
		public Guid ToolsDictionaryID
		{
			get { return _ToolsDictionaryID; }
			set
			{
				if (_ToolsDictionaryID != value)
				{
					SendPropertyChanging("ToolsDictionaryID");
					// Key guard: once tracking is on, only an Added entity may change its key;
					// otherwise this throws after PropertyChanging has already been raised, and
					// the value stays unchanged.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new InvalidOperationException("The property 'ToolsDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_ToolsDictionaryID = value;
					SendPropertyChanged("ToolsDictionaryID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "SYS_TOOLS_ID")]
		public Guid? ToolID
		{
			get { return _ToolID; }
			set
			{
				if (_ToolID != value)
				{
					SendPropertyChanging("ToolID");
					ChangeTracker.RecordOriginalValue("ToolID", _ToolID);
					// Drops a loaded tool whose ToolID differs from the new key, so the reference
					// and the key cannot disagree. Clearing CustomTool re-enters this setter with
					// null, so _ToolID briefly becomes null, with its own notifications, before
					// the new value is stored below. This is skipped while deserializing, so
					// restored members do not reset each other.
					if (!IsDeserializing && CustomTool != null && CustomTool.ToolID != value)
					{
						CustomTool = null;
					}
					_ToolID = value;
					SendPropertyChanged("ToolID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMemberAttribute()]
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string? Language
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
		public string? Description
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
		public string? CreatorName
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
		public string? ModifierName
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

		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTool? CustomTool
		{
			get { return _CustomTool; }
			set
			{
				// Uses reference identity, so a different instance of the same tool still counts
				// as a change.
				if (!ReferenceEquals(_CustomTool, value))
				{
					SendPropertyChanging("CustomTool");
					var previousValue = _CustomTool;
					// The field is set before ToolID is copied. The nested ToolID setter then sees
					// a CustomTool whose ToolID matches the value and does not clear the reference
					// again.
					_CustomTool = value;
					// While deserializing, only the field is stored: no key copy, original-value
					// bookkeeping or tracking start.
					if (!IsDeserializing)
					{
						if (CustomTool != null)
						{
							ToolID = _CustomTool.ToolID;
						}
						else
						{
							ToolID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the entity is set back to the reference recorded as its original,
							// that entry is removed, so the revert leaves no pending navigation
							// change. Otherwise the value being replaced is recorded.
							if (ChangeTracker.OriginalValues.ContainsKey("CustomTool") && ReferenceEquals(ChangeTracker.OriginalValues["CustomTool"], CustomTool))
							{
								ChangeTracker.OriginalValues.Remove("CustomTool");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("CustomTool", previousValue);
							}
							// A newly attached tool that is not being tracked starts tracking
							// here.
							if (CustomTool != null && !CustomTool.ChangeTracker.ChangeTrackingEnabled)
							{
								ObjectChangeTrackerExtensions.StartTracking(CustomTool);
							}
						}
					}
					// Only notifies; any state change comes from the nested ToolID assignment.
					SendNavigationPropertyChanged("CustomTool");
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
		/// Unchanged or Modified becomes Modified, while Added and Deleted are kept. The method
		/// does not look at ChangeTrackingEnabled before changing State.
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
		/// Raised before the value is stored, and before the key guard can throw.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			_propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}
		#endregion

		#region ObjectChangeTracker
		private ObjectChangeTracker? _changeTracker = null;
		
		[global::System.Runtime.Serialization.DataMemberAttribute(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created on first access. Any setter or getter that touches ChangeTracker
				// therefore creates a tracker owned by this entity.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker((CustomToolsDictionaryEntry)this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			// Replacing the tracker moves the ObjectStateChanging subscription. Assigning null
			// lets the getter create a fresh tracker on next access.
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
		/// Subscribed to every tracker this entity holds, but has an empty body.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}
		#endregion

		#region OnDeserializingImplementation

		[global::System.Runtime.Serialization.OnSerializingAttribute]
		public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// Reads the field, not the property, so serializing an untracked entity does not
			// create a tracker.
			if (_changeTracker == null)
			{
				return;
			}
			// Keys are collected first and removed afterwards, because removing entries from
			// OriginalValues while enumerating it would fail. Only original values that are
			// themselves tracked entities are stripped; scalar originals stay.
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
			// The serializer sets data members through the property setters, and this flag keeps
			// the CustomTool/ToolID cross-updates out of that process.
			IsDeserializing = true;
		}

		
		[global::System.Runtime.Serialization.OnDeserializedAttribute()]
		public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// Expects the serializer to have filled _changeTracker, since it is read directly and
			// not through the creating getter. Only then is the owner reattached, the flag
			// cleared, and tracking switched on.
			_changeTracker.Owner = this;
			this.IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		
		protected bool IsDeserializing { get; private set; }
		#endregion

		#region ExtensionMethodsImplementation
		
        /// <summary>
        /// Nesting depth of BeginUpdate calls that have not yet been matched by EndUpdate.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
        
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the tracking state and stops tracking. For example,
            // Begin, Begin, End, End takes the count 0→1 (save), 1→2, 2→1, 1→0 (restore).
            if(lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        public virtual void EndUpdate()
        {
            // The saved state is restored only when the count returns to 0, so inner EndUpdate
            // calls leave tracking off.
            if(--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate => lockUpdate != 0;
	    #endregion
	}

	/// <summary>
	/// Adds no members and passes its list or sequence straight to the LeegooBuilderContainer base
	/// constructors.
	/// </summary>
	public class CustomToolsDictionary : LeegooBuilderContainer<CustomToolsDictionaryEntry>
	{
		public CustomToolsDictionary() {}
		public CustomToolsDictionary(List<CustomToolsDictionaryEntry> list) : base(list) {}
		public CustomToolsDictionary(IEnumerable<CustomToolsDictionaryEntry> collection) : base(collection) {}
	}
}
