/*
 * Defines a change-tracked entity for one row of STAMM_ATTRVALDICTIONARY, which holds a
 * language-specific text for an attribute value. It also defines a list container for these
 * entries. Each scalar setter raises PropertyChanging, records the old value in the
 * ObjectChangeTracker, stores the new value and raises PropertyChanged, which also moves the
 * tracker state to Modified. Outside deserialization, the foreign key LocalAttributeValueID and
 * the AttributeDefinitionValueItem navigation keep each other in step. Serialization callbacks
 * strip entity references from the recorded original values and switch tracking back on after
 * loading, and BeginUpdate/EndUpdate suspend tracking for nested batches of edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	using DataMember = global::System.Runtime.Serialization.DataMemberAttribute;
	using DataContract = global::System.Runtime.Serialization.DataContractAttribute;
	using IgnoreDataMember = global::System.Runtime.Serialization.IgnoreDataMemberAttribute;
	using KnownType = global::System.Runtime.Serialization.KnownTypeAttribute;
	using IComponentDictionaryEntry = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IComponentDictionaryEntry;
	using ICreatorModifier = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier;
	using AttributeDefinitionValueItem = LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitionValueItem;
	using ConfigurationItem = LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;

	#region Entities

	#region AttributeValueDictionaryEntry

	/// <summary>
	/// Each column name appears twice: on the public backing field and on the DataMember property
	/// of the same name.
	/// </summary>
	[DatabaseTableMapping(@"STAMM_ATTRVALDICTIONARY")]
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public class AttributeValueDictionaryEntry : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// Set through the constructor or the property below; no other member of this class reads
		/// it.
		/// </summary>
		private IAttributeValueDictionaryRepository attributeValueDictionaryRepository;

		[DatabaseFieldMapping(DbField = @"STAMM_ATTRVALDICTIONARY_ID", IsPrimaryKey = true)]
		public global::System.Guid _AttributeValueDictionaryID;
		[DatabaseFieldMapping(DbField = @"STAMM_ATTRVAL_ID")]
		public global::System.Guid? _LocalAttributeValueID = default(global::System.Guid?);
		[DatabaseFieldMapping(DbField = @"SPRACHE")]
		[DatabaseFieldSize(15)]
		public string _Language;
		[DatabaseFieldMapping(DbField = @"OBJTEXT")]
		[DatabaseFieldSize(255)]
		public string _Description;
		[DatabaseFieldMapping(DbField = @"REC_DATE")]
		public global::System.DateTime? _CreateDate = default(global::System.DateTime? );
		[DatabaseFieldMapping(DbField = @"CHG_DATE")]
		public global::System.DateTime? _ModifyDate = default(global::System.DateTime? );
		[DatabaseFieldMapping(DbField = @"REC_USER")]
		public global::System.Guid? _Creator = default(global::System.Guid?);
		[DatabaseFieldMapping(DbField = @"CHG_USER")]
		public global::System.Guid? _Modifier = default(global::System.Guid?);
		/// <summary>
		/// These two names have no column mapping, so they travel only through serialization via
		/// their DataMember properties.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;

		public AttributeValueDictionaryEntry()
		{
		}

		public AttributeValueDictionaryEntry(IAttributeValueDictionaryRepository attributeValueDictionaryRepository) : this()
		{
			this.attributeValueDictionaryRepository = attributeValueDictionaryRepository;
		}
		public IAttributeValueDictionaryRepository AttributeValueDictionaryRepository { get { return attributeValueDictionaryRepository; } set { attributeValueDictionaryRepository = value; } }

		[DataMember]
		[DatabaseFieldMapping(DbField = @"STAMM_ATTRVALDICTIONARY_ID", IsPrimaryKey = true)]
		public global::System.Guid AttributeValueDictionaryID
		{
			get
			{
				return this._AttributeValueDictionaryID;
			}

			set
			{
				if (this._AttributeValueDictionaryID != value)
				{
					this.SendPropertyChanging("AttributeValueDictionaryID");

					// The key may change only while tracking is off or the entity is still Added.
					// Otherwise the setter throws after PropertyChanging has already been raised,
					// and the old key is kept.
					if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
					{
						throw new global::System.InvalidOperationException("The property 'AttributeValueDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}

					this._AttributeValueDictionaryID = value;
					this.SendPropertyChanged("AttributeValueDictionaryID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = @"STAMM_ATTRVAL_ID")]
		public global::System.Guid? LocalAttributeValueID
		{
			get
			{
				return this._LocalAttributeValueID;
			}

			set
			{
				if (this._LocalAttributeValueID != value)
				{
					this.SendPropertyChanging("LocalAttributeValueID");
					// The pre-edit value is recorded before the navigation check and the
					// assignment.
					this.ChangeTracker.RecordOriginalValue("LocalAttributeValueID", this._LocalAttributeValueID);
					if (!this.IsDeserializing)
					{
						// If the loaded item's ID differs from the new key, the navigation is
						// dropped so the two don't disagree. The check is skipped while
						// deserializing, so restored members are left as they arrive.
						if (this.AttributeDefinitionValueItem != null && this.AttributeDefinitionValueItem.LocalAttributeValueID != value)
						{
							this.AttributeDefinitionValueItem = null;
						}
					}
					this._LocalAttributeValueID = value;
					this.SendPropertyChanged("LocalAttributeValueID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = @"SPRACHE")]
		[DatabaseFieldSize(15)]
		public string Language
		{
			get
			{
				return this._Language;
			}

			set
			{
				if (this._Language != value)
				{
					this.SendPropertyChanging("Language");
					this.ChangeTracker.RecordOriginalValue("Language", this._Language);
					this._Language = value;
					this.SendPropertyChanged("Language");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = @"OBJTEXT")]
		[DatabaseFieldSize(255)]
		public string Description
		{
			get
			{
				return this._Description;
			}

			set
			{
				if (this._Description != value)
				{
					this.SendPropertyChanging("Description");
					this.ChangeTracker.RecordOriginalValue("Description", this._Description);
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = @"REC_DATE")]
		public global::System.DateTime? CreateDate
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

		[DataMember]
		[DatabaseFieldMapping(DbField = @"CHG_DATE")]
		public global::System.DateTime? ModifyDate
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

		[DataMember]
		[DatabaseFieldMapping(DbField = @"REC_USER")]
		public global::System.Guid? Creator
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

		[DataMember]
		[DatabaseFieldMapping(DbField = @"CHG_USER")]
		public global::System.Guid? Modifier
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

		[DataMember]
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

		[DataMember]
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

		/// <summary>
		/// Navigation to the attribute value item that LocalAttributeValueID refers to.
		/// </summary>
		private AttributeDefinitionValueItem _AttributeDefinitionValueItem;
		public virtual AttributeDefinitionValueItem AttributeDefinitionValueItem
		{
			get
			{
				return this._AttributeDefinitionValueItem;
			}

			set
			{
				// This is a reference comparison, so assigning a different instance with equal
				// data still counts as a change.
				if ((object)this._AttributeDefinitionValueItem != (object)value)
				{
					this.SendPropertyChanging("AttributeDefinitionValueItem");
					var oldValue = this._AttributeDefinitionValueItem;
					// The field is assigned before the foreign key is synced. When
					// LocalAttributeValueID's setter then compares this item's ID with the new
					// key, they match, so it doesn't clear the navigation again.
					this._AttributeDefinitionValueItem = value;
					if (!this.IsDeserializing)
					{
						if (this.AttributeDefinitionValueItem != null)
						{
							this.LocalAttributeValueID = this._AttributeDefinitionValueItem.LocalAttributeValueID;
						}
						else
						{
							// Detaching the item also nulls the foreign key.
							this.LocalAttributeValueID = default(global::System.Guid?);
						}
						if (this.ChangeTracker.ChangeTrackingEnabled)
						{
							// If the recorded original is the item now being set, the edit has
							// been undone and the entry is removed. For example, changing A to B
							// records A; changing B back to A finds A recorded and drops it.
							if (this.ChangeTracker.OriginalValues.ContainsKey("AttributeDefinitionValueItem") && this.ChangeTracker.OriginalValues["AttributeDefinitionValueItem"] == (object)this.AttributeDefinitionValueItem)
							{
								this.ChangeTracker.OriginalValues.Remove("AttributeDefinitionValueItem");
							}
							else
							{
								this.ChangeTracker.RecordOriginalValue("AttributeDefinitionValueItem", oldValue);
							}
							// A newly attached item that isn't tracking yet is told to start, so
							// its own edits are captured too.
							if (this.AttributeDefinitionValueItem != null && !this.AttributeDefinitionValueItem.ChangeTracker.ChangeTrackingEnabled)
							{
								this.AttributeDefinitionValueItem.StartTracking();
							}
						}
					}
					// Navigation changes notify without touching the state; the foreign key setter
					// above marks Modified when the ID actually changes.
					this.SendNavigationPropertyChanged("AttributeDefinitionValueItem");
				}
			}
		}

		#region INotifyPropertyChanged Members

		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add { this._propertyChanged += value; }
			remove { this._propertyChanged -= value; }
		}
		private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// A scalar change on an Unchanged or Modified entity marks it Modified. Added and Deleted
		/// are kept, so a pending insert or delete is not turned into an update.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
			{
				this.ChangeTracker.State = ObjectState.Modified;
			}
			if (this._propertyChanged != null)
			{
				this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		protected virtual void SendNavigationPropertyChanged(string propertyName)
		{
			if (this._propertyChanged != null)
			{
				this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region INotifyPropertyChanging Members

		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add { this._propertyChanging += value; }
			remove { this._propertyChanging -= value; }
		}
		private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region ChangeTracking

		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Order 1000 places the tracker after the data members in the serialized form.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// The tracker is created lazily and hooked on first access, so reading
				// ChangeTracker never yields null.
				if (this._changeTracker == null)
				{
					this._changeTracker = new ObjectChangeTracker(this);
					this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return this._changeTracker;
			}
			set
			{
				// The handler is removed from the old tracker before the new one is hooked, so a
				// replaced tracker no longer calls back into this entity.
				if (this._changeTracker != null)
				{
					this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}
				this._changeTracker = value;
				if (this._changeTracker != null)
				{
					this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
			}
		}

		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			var newState = e.NewState;
		}

		[global::System.Runtime.Serialization.OnSerializingAttribute()]
		public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// The field is checked instead of the getter, so serializing does not create a tracker
			// that never existed.
			if (this._changeTracker == null)
			{
				return;
			}

			// Recorded navigation references (values that are themselves tracked entities) are
			// removed before writing. The keys are gathered first, so the collection isn't
			// modified while it is being enumerated.
			var foreignKeys = new global::System.Collections.Generic.List<string>();
			foreach (var item in this.ChangeTracker.OriginalValues)
			{
				if (item.Value is IObjectWithChangeTracker)
				{
					foreignKeys.Add(item.Key);
				}
			}
			foreignKeys.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
		}

		#endregion

		#region Deserialize

		/// <summary>
		/// This is true between the deserializing and deserialized callbacks; the setters check it
		/// to skip foreign key and navigation syncing.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[global::System.Runtime.Serialization.OnDeserializingAttribute()]
		public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			this.IsDeserializing = true;
		}

		[global::System.Runtime.Serialization.OnDeserializedAttribute()]
		public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
		{
			// The tracker restored from the stream is pointed back at this instance, then tracking
			// is enabled once all members are in place.
			this._changeTracker.Owner = this;
			this.IsDeserializing = false;
			this.ChangeTracker.ChangeTrackingEnabled = true;
		}

		#endregion

		#region BeginUpdate
		/// <summary>
		/// Nesting depth of unmatched BeginUpdate calls.
		/// </summary>
		private int lockUpdate;

		/// <summary>
		/// Tracking setting saved by the outermost BeginUpdate and restored by the matching
		/// EndUpdate.
		/// </summary>
		private bool oldChangeTrackingEnabled;

		public virtual void BeginUpdate()
		{
			// Only the outermost call saves the setting and stops tracking. With Begin, Begin,
			// End, End, the counter goes 1, 2, 1, 0, and only the last End restores the saved
			// setting.
			if (lockUpdate++ == 0)
			{
				this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}
		public virtual void EndUpdate()
		{
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
			}
		}

		/// <summary>
		/// This is true while at least one BeginUpdate has no matching EndUpdate.
		/// </summary>
		public bool IsLockUpdate => lockUpdate != 0;

		#endregion

	}

	#region AttributeValueDictionary

	/// <summary>
	/// Typed container of entries. Each constructor hands its list or sequence straight to the base
	/// container.
	/// </summary>
	public class AttributeValueDictionary : LeegooBuilderContainer<AttributeValueDictionaryEntry>
	{
		#region Construction
		public AttributeValueDictionary() : base()
		{
		}
		public AttributeValueDictionary(global::System.Collections.Generic.List<AttributeValueDictionaryEntry> list) : base(list)
		{
		}
		public AttributeValueDictionary(global::System.Collections.Generic.IEnumerable<AttributeValueDictionaryEntry> collection) : base(collection)
		{
		}
		#endregion
	}
	#endregion

	#endregion

	#endregion
}
