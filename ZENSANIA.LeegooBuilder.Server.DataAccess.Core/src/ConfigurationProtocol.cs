/*
 * A change-tracked entity for one row of the KONFIG_PROTOKOLL table. It records a configuration
 * change as an action code, property name, reference id, old and new value and free information,
 * plus creator and modifier control fields. Every tracked setter follows the same order: return if
 * the value is equal, raise PropertyChanging, hand the previous value to the ChangeTracker,
 * assign, then raise PropertyChanged. PropertyChanged also marks the object Modified unless it is
 * Added or Deleted. The ChangeTracker is created lazily, trimmed before serialization and
 * re-enabled after deserialization. BeginUpdate and EndUpdate suspend tracking for nested batches
 * of edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core {

	using global::System;
	using global::System.Runtime.Serialization;
	using global::System.ComponentModel;
	using global::System.Collections.Generic;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

	#region Entity 'ConfigurationProtocol'.

	/// <summary>
	/// Business class for the 'ConfigurationProtocol' entity.
	/// </summary>
	[DataContract]
	[DatabaseTableMapping("KONFIG_PROTOKOLL")]
	public class ConfigurationProtocol :
		IConfigurationProtocol
		, ICreatorModifier
		, IObjectWithChangeTracker
		, INotifyPropertyChanging, INotifyPropertyChanged
		, IControlFields
		, IBaseControlFields
	{

		/// <summary>
		/// Parses the Action code by enum member name or by number. A null or unknown code gives
		/// null instead of throwing.
		/// </summary>
		public ProtocolAction? ProtocolAction
		{
			get { if(Enum.TryParse(Action, out ProtocolAction protocolAction)) { return protocolAction; } else { return null; } }
		}

		/// <summary>
		/// Matches on content only: action, property, reference, old and new value, and
		/// information, using ordinal string equality with null equal to null. Id, language,
		/// comment, dates and users are ignored, so two entries for the same change written at
		/// different times match. compareProtocol must not be null.
		/// </summary>
		public bool IsMatching(ConfigurationProtocol compareProtocol)
		{
			return (Action == compareProtocol.Action)
				&& (PropertyName == compareProtocol.PropertyName)
				&& (ReferenceID == compareProtocol.ReferenceID)
				&& (OldValue == compareProtocol.OldValue)
				&& (NewValue == compareProtocol.NewValue)
				&& (Information == compareProtocol.Information);
		}

		/// <summary>
		/// These aliases route through Creator and Modifier, so writes made through the interface
		/// are still tracked and notified.
		/// </summary>
		public Guid? CreatorID { get => Creator; set => Creator = value; }
		public Guid? ModifierID { get => Modifier; set => Modifier = value; }

		#region Constructors.

		public ConfigurationProtocol() { }

		public ConfigurationProtocol(IConfigurationProtocolsRepository configurationProtocolsRepository) : this()
		{
			// The repository is only stored here and exposed through
			// ConfigurationProtocolsRepository.
			this.configurationProtocolsRepository = configurationProtocolsRepository;
		}

		#endregion

		private IConfigurationProtocolsRepository configurationProtocolsRepository;
		public IConfigurationProtocolsRepository ConfigurationProtocolsRepository
		{
			get { return configurationProtocolsRepository; }
			set { configurationProtocolsRepository = value; }
		}

		#region Basic Fields.

		#region ConfigurationProtocolID.

		/// <summary>
		/// Backing fields are public and carry the same mappings as their properties. Writing one
		/// directly bypasses change tracking, the notifications and the key check.
		/// </summary>
		[DatabaseFieldMapping(DbField = "KONFIG_PROTOKOLL_ID", IsPrimaryKey = true)]
		public Guid _ConfigurationProtocolID;

		[DataMember]
		[DatabaseFieldMapping(DbField = "KONFIG_PROTOKOLL_ID", IsPrimaryKey = true)]
		public Guid ConfigurationProtocolID
		{
			get { return _ConfigurationProtocolID; }
			set
			{
				if(_ConfigurationProtocolID != value)
				{
					SendPropertyChanging(nameof(ConfigurationProtocolID));
					// No original value is recorded for the key. While tracking is enabled, the
					// key may change only in the Added state; otherwise the setter throws
					// InvalidOperationException.
					if((ChangeTracker.ChangeTrackingEnabled == true) && (ChangeTracker.State != ObjectState.Added))
					{
						throw new InvalidOperationException("The property '" + nameof(ConfigurationProtocolID) + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					_ConfigurationProtocolID = value;
					SendPropertyChanged(nameof(ConfigurationProtocolID));
				}
			}
		}

		#endregion
		#region PropertyName.

		/// <summary>
		/// The setter does not check the size attribute, so it accepts longer names.
		/// </summary>
		[DatabaseFieldMapping(DbField = "PROPERTYNAME")]
		[DatabaseFieldSize(100)]
		public String _PropertyName;

		[DataMember]
		[DatabaseFieldMapping(DbField = "PROPERTYNAME")]
		[DatabaseFieldSize(100)]
		public String PropertyName
		{
			get { return _PropertyName; }
			set
			{
				// The equality check makes assigning the same value again a no-op: no events, no
				// recorded original and no move to Modified.
				if(_PropertyName != value)
				{
					SendPropertyChanging(nameof(PropertyName));
					// The previous value is passed before assignment; swapping these two lines
					// would record the new value as the original.
					ChangeTracker.RecordOriginalValue(nameof(PropertyName), _PropertyName);
					_PropertyName = value;
					SendPropertyChanged(nameof(PropertyName));
				}
			}
		}

		#endregion
		#region Action.

		[DatabaseFieldMapping(DbField = "ACTION")]
		[DatabaseFieldSize(3)]
		public String _Action;

		/// <summary>
		/// A short code of up to 3 characters, which ProtocolAction parses into the enum.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "ACTION")]
		[DatabaseFieldSize(3)]
		public String Action
		{
			get { return _Action; }
			set
			{
				if(_Action != value)
				{
					SendPropertyChanging(nameof(Action));
					ChangeTracker.RecordOriginalValue(nameof(Action), _Action);
					_Action = value;
					SendPropertyChanged(nameof(Action));
				}
			}
		}

		#endregion
		#region ReferenceID.

		[DatabaseFieldMapping(DbField = "REFERENCEID")]
		public Guid? _ReferenceID;

		[DataMember]
		[DatabaseFieldMapping(DbField = "REFERENCEID")]
		public Guid? ReferenceID
		{
			get { return _ReferenceID; }
			set
			{
				// The nullable comparison treats two nulls as equal, so setting null over null
				// raises nothing.
				if(_ReferenceID != value)
				{
					SendPropertyChanging(nameof(ReferenceID));
					ChangeTracker.RecordOriginalValue(nameof(ReferenceID), _ReferenceID);
					_ReferenceID = value;
					SendPropertyChanged(nameof(ReferenceID));
				}
			}
		}

		#endregion

		#region Language.

		[DatabaseFieldMapping(DbField = "LANGUAGE")]
		[DatabaseFieldSize(5)]
		public String _Language;

		[DataMember]
		[DatabaseFieldMapping(DbField = "LANGUAGE")]
		[DatabaseFieldSize(5)]
		public String Language
		{
			get { return _Language; }
			set
			{
				if(_Language != value)
				{
					SendPropertyChanging(nameof(Language));
					ChangeTracker.RecordOriginalValue(nameof(Language), _Language);
					_Language = value;
					SendPropertyChanged(nameof(Language));
				}
			}
		}

		#endregion
		#region OldValue.

		/// <summary>
		/// Old and new values are kept as strings, so IsMatching compares them as text.
		/// </summary>
		[DatabaseFieldMapping(DbField = "OLDVALUE")]
		[DatabaseFieldSize(1000)]
		public String _OldValue;

		[DataMember]
		[DatabaseFieldMapping(DbField = "OLDVALUE")]
		[DatabaseFieldSize(1000)]
		public String OldValue
		{
			get { return _OldValue; }
			set
			{
				if(_OldValue != value)
				{
					SendPropertyChanging(nameof(OldValue));
					ChangeTracker.RecordOriginalValue(nameof(OldValue), _OldValue);
					_OldValue = value;
					SendPropertyChanged(nameof(OldValue));
				}
			}
		}
		#endregion
		#region NewValue.

		[DatabaseFieldMapping(DbField = "NEWVALUE")]
		[DatabaseFieldSize(1000)]
		public String _NewValue;

		[DataMember]
		[DatabaseFieldMapping(DbField = "NEWVALUE")]
		[DatabaseFieldSize(1000)]
		public String NewValue
		{
			get { return _NewValue; }
			set
			{
				if(_NewValue != value)
				{
					SendPropertyChanging(nameof(NewValue));
					ChangeTracker.RecordOriginalValue(nameof(NewValue), _NewValue);
					_NewValue = value;
					SendPropertyChanged(nameof(NewValue));
				}
			}
		}
		#endregion
		#region Information.

		[DatabaseFieldMapping(DbField = "INFORMATION")]
		[DatabaseFieldSize(1000)]
		public String _Information;

		[DataMember]
		[DatabaseFieldMapping(DbField = "INFORMATION")]
		[DatabaseFieldSize(1000)]
		public String Information
		{
			get { return _Information; }
			set
			{
				if(_Information != value)
				{
					SendPropertyChanging(nameof(Information));
					ChangeTracker.RecordOriginalValue(nameof(Information), _Information);
					_Information = value;
					SendPropertyChanged(nameof(Information));
				}
			}
		}

		#endregion
		#region CreateDate.

		#region IControlFields Support

		/// <summary>
		/// Nothing in this class assigns the control fields; they are set from outside.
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
				if(_CreateDate != value)
				{
					SendPropertyChanging(nameof(CreateDate));
					ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
					_CreateDate = value;
					SendPropertyChanged(nameof(CreateDate));
				}
			}
		}

		#endregion

		#endregion
		#region ModifyDate.

		#region IControlFields Support

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{
			get { return _ModifyDate; }
			set
			{
				if(_ModifyDate != value)
				{
					SendPropertyChanging(nameof(ModifyDate));
					ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged(nameof(ModifyDate));
				}
			}
		}

		#endregion

		#endregion
		#region Creator.

		#region IControlFields Support

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{
			get { return _Creator; }
			set
			{
				if(_Creator != value)
				{
					SendPropertyChanging(nameof(Creator));
					ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
					_Creator = value;
					SendPropertyChanged(nameof(Creator));
				}
			}
		}

		#endregion

		#endregion
		#region Modifier.

		#region IControlFields Support

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{
			get { return _Modifier; }
			set
			{
				if(_Modifier != value)
				{
					SendPropertyChanging(nameof(Modifier));
					ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
					_Modifier = value;
					SendPropertyChanged(nameof(Modifier));
				}
			}
		}

		#endregion

		#endregion
		#region Comment.

		[DatabaseFieldMapping(DbField = "COMMENT")]
		[DatabaseFieldSize(200)]
		public String _Comment;

		[DataMember]
		[DatabaseFieldMapping(DbField = "COMMENT")]
		[DatabaseFieldSize(200)]
		public String Comment
		{
			get { return _Comment; }
			set
			{
				if(_Comment != value)
				{
					SendPropertyChanging(nameof(Comment));
					ChangeTracker.RecordOriginalValue(nameof(Comment), _Comment);
					_Comment = value;
					SendPropertyChanged(nameof(Comment));
				}
			}
		}

		#endregion

		#endregion

		#region Custom Fields

		#region CreatorName.

		/// <summary>
		/// CreatorName and ModifierName have no database mapping, only a DataMember. Even so, they
		/// are tracked and mark the object Modified like the mapped fields.
		/// </summary>
		public String _CreatorName;

		[DataMember]
		public String CreatorName
		{
			get { return _CreatorName; }
			set
			{
				if(_CreatorName != value)
				{
					SendPropertyChanging(nameof(CreatorName));
					ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
					_CreatorName = value;
					SendPropertyChanged(nameof(CreatorName));
				}
			}
		}

		#endregion
		#region ModifierName.

		public String _ModifierName;

		[DataMember]
		public String ModifierName
		{
			get { return _ModifierName; }
			set
			{
				if(_ModifierName != value)
				{
					SendPropertyChanging(nameof(ModifierName));
					ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
					_ModifierName = value;
					SendPropertyChanged(nameof(ModifierName));
				}
			}
		}

		#endregion

		#endregion

		#region NotifyPropertyChanged Members.

		/// <summary>
		/// The public event delegates to a private field, so the raise methods can check for
		/// subscribers and invoke it.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged { add => _propertyChanged += value; remove => _propertyChanged -= value; }
		private event PropertyChangedEventHandler _propertyChanged;
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// The state moves to Modified on every property change, even when there are no
			// subscribers. Objects in the Added or Deleted state keep that state.
			if(ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
				ChangeTracker.State = ObjectState.Modified;

			if(_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Navigation property changes only notify and do not touch the object state.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if(_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region NotifyPropertyChanging Members.

		public event PropertyChangingEventHandler PropertyChanging { add => _propertyChanging += value; remove => _propertyChanging -= value; }
		private event PropertyChangingEventHandler _propertyChanging;
		/// <summary>
		/// Raising PropertyChanging leaves the state alone; only SendPropertyChanged changes it.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if((_propertyChanging != null))
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region ObjectChangeTracker Members.

		/// <summary>
		/// ChangeTracker used to monitor changes on an object tracking graph.<br/>
		/// Gets instantiated if not set.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Reading ChangeTracker never returns null: on first access a tracker is created
				// and subscribed to HandleObjectStateChanging.
				if(_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
				}
				return _changeTracker;
			}
			set
			{
				if(_changeTracker != null)
				{
					// Unsubscribing with a new delegate works because delegates compare by target
					// and method. The handler moves from the old tracker to the new one.
					_changeTracker.ObjectStateChanging -= new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
				}

				_changeTracker = value;
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging += new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
				}

			}
		}

		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Handles the ObjectStateChanging event if the ChangeTracker.<br/>
		/// This event gets raised when the state of the change tracker is going to change.
		/// </summary>
		/// <param name="sender">The sender object, which is the ObjectChangeTracker.</param>
		/// <param name="e">The <see cref="ObjectStateChangingEventArgs"/> instance containing the event data.</param>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}
		/// <summary>
		/// Removes IObjectWithChangeTracker objects from the OrginalValues dictionary where the object has not changed.
		/// This prevents additional objects from being serialized when sent over a network connection.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Reads the field, not the property, so serializing does not create a tracker.
			if(_changeTracker == null) return;

			// Keys are collected first and removed afterwards, because a dictionary cannot be
			// changed while it is being enumerated.
			var serializationRecognizedObjects = new List<string>();
			foreach(var originalValue in ChangeTracker.OriginalValues)
			{
				// Only original values that are themselves change-tracked objects are dropped;
				// plain values such as strings and Guids stay.
				if(originalValue.Value is IObjectWithChangeTracker)
				{
					serializationRecognizedObjects.Add(originalValue.Key);
				}
			}

			serializationRecognizedObjects.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}

		/// <summary>
		/// Gets a value indicating whether this instance is being deserialized.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is being deserialized; otherwise, <c>false</c>.
		/// </value>
		protected bool IsDeserializing { get; private set; }

		/// <summary>
		/// Handles object deserialization.
		/// </summary>
		/// <param name="context"></param>
		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// IsDeserializing stays true from here until OnDeserializedMethod resets it, so
			// derived code can tell deserialization apart from normal edits.
			IsDeserializing = true;
		}

		/// <summary>
		/// Handles object deserialization.
		/// </summary>
		/// <param name="context"></param>
		[OnDeserialized()]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Rebinds the deserialized tracker to this instance and turns tracking on, whatever
			// state it had before. The field is used directly, so a ChangeTracker must have been
			// deserialized.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		#endregion

		#region Additional Client Features Support.

		/// <summary>
		/// Counts how deeply BeginUpdate calls are nested. oldChangeTrackingEnabled holds the
		/// tracking flag from before the outermost call.
		/// </summary>
		private int lockUpdate = 0;
		private bool oldChangeTrackingEnabled;

		public virtual void BeginUpdate()
		{
			// Only the outermost BeginUpdate saves the tracking flag and stops tracking; inner
			// calls just count. Example: Begin, Begin, End, End restores tracking only at the
			// second End.
			if(lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}
		public virtual void EndUpdate()
		{
			// Restores the flag saved by the outermost BeginUpdate once the count returns to zero.
			if(--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}
		public bool IsLockUpdate
		{
			// True while at least one BeginUpdate has no matching EndUpdate.
			get { return lockUpdate != 0; }
		}
		#endregion
	}

	#endregion
}
