/*
 * Defines the change-tracked entity for a KONFIG_DICTIONARY row, a language-specific description
 * of a component with an extra LFDNR column. Each setter follows one pattern: raise
 * PropertyChanging, record the prior value in the ObjectChangeTracker, store the value, then raise
 * PropertyChanged. That last step marks the entity Modified unless it is Added or Deleted. Outside
 * deserialization, ComponentID and the ConfigurationItem navigation are kept consistent. CreatorID
 * and ModifierID forward to Creator and Modifier. Serialization callbacks remove entity references
 * from the original values and re-enable tracking after loading, while BeginUpdate/EndUpdate
 * suspend tracking for nested update blocks.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	using DataMember = global::System.Runtime.Serialization.DataMemberAttribute;
	using DataContract = global::System.Runtime.Serialization.DataContractAttribute;
	using IgnoreDataMember = global::System.Runtime.Serialization.IgnoreDataMemberAttribute;
	using KnownType = global::System.Runtime.Serialization.KnownTypeAttribute;
	using IComponentDictionaryEntry = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.IComponentDictionaryEntry;
	using ICreatorModifier = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier;
	using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;

	#region Entities

	#region ComponentDictionaryEntry

	/// <summary>
	/// Each column is mapped on both the public field and the DataMember property that wraps it.
	/// </summary>
	[DatabaseTableMapping(@"KONFIG_DICTIONARY")]
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public class ComponentDictionaryEntry : IComponentDictionaryEntry, ICreatorModifier, IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// Stored from the constructor or the property; nothing else in this class reads it.
		/// </summary>
		private IComponentDictionaryRepository componentDictionaryRepository;

		[DatabaseFieldMapping(DbField = @"KONFIG_DICTIONARY_ID", IsPrimaryKey = true)]
		public global::System.Guid _ComponentDescriptionID;
		[DatabaseFieldMapping(DbField = @"KONFIG_BASE_ID")]
		public global::System.Guid? _ComponentID = default(global::System.Guid?);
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
		[DatabaseFieldMapping(DbField = @"LFDNR")]
		[DatabaseFieldSize(10)]
		public string _LFDNR;
		/// <summary>
		/// These are unmapped, so they are filled and carried only through their DataMember
		/// properties.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
		/// <summary>
		/// This alias goes through the Creator setter, so change recording and notifications still
		/// happen.
		/// </summary>
		public global::System.Guid? CreatorID
		{
			get
			{
				return this.Creator;
			}

			set
			{
				this.Creator = value;
			}
		}
		/// <summary>
		/// This alias goes through the Modifier setter, with the same tracking as setting Modifier
		/// directly.
		/// </summary>
		public global::System.Guid? ModifierID
		{
			get
			{
				return this.Modifier;
			}

			set
			{
				this.Modifier = value;
			}
		}

		public ComponentDictionaryEntry()
		{
		}

		public ComponentDictionaryEntry(IComponentDictionaryRepository componentDictionaryRepository) : this()
		{
			this.componentDictionaryRepository = componentDictionaryRepository;
		}
		public IComponentDictionaryRepository ComponentDictionaryRepository { get { return componentDictionaryRepository; } set { componentDictionaryRepository = value; } }

		[DataMember]
		[DatabaseFieldMapping(DbField = @"KONFIG_DICTIONARY_ID", IsPrimaryKey = true)]
		public global::System.Guid ComponentDescriptionID
		{
			get
			{
				return this._ComponentDescriptionID;
			}

			set
			{
				if (this._ComponentDescriptionID != value)
				{
					this.SendPropertyChanging("ComponentDescriptionID");

					// A tracked entity that is not Added rejects a new key. The exception comes
					// after PropertyChanging has fired, and the stored key stays unchanged.
					if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
					{
						throw new global::System.InvalidOperationException("The property 'ComponentDescriptionID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}

					this._ComponentDescriptionID = value;
					this.SendPropertyChanged("ComponentDescriptionID");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = @"KONFIG_BASE_ID")]
		public global::System.Guid? ComponentID
		{
			get
			{
				return this._ComponentID;
			}

			set
			{
				if (this._ComponentID != value)
				{
					this.SendPropertyChanging("ComponentID");
					// The previous ComponentID is recorded before the navigation is cleared or the
					// field is replaced.
					this.ChangeTracker.RecordOriginalValue("ComponentID", this._ComponentID);
					if (!this.IsDeserializing)
					{
						// If the attached configuration item points at another component than the
						// new ID, it is detached. During deserialization this check is skipped.
						if (this.ConfigurationItem != null && this.ConfigurationItem.ComponentID != value)
						{
							this.ConfigurationItem = null;
						}
					}
					this._ComponentID = value;
					this.SendPropertyChanged("ComponentID");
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
		[DatabaseFieldMapping(DbField = @"LFDNR")]
		[DatabaseFieldSize(10)]
		public string LFDNR
		{
			get
			{
				return this._LFDNR;
			}

			set
			{
				if (this._LFDNR != value)
				{
					this.SendPropertyChanging("LFDNR");
					this.ChangeTracker.RecordOriginalValue("LFDNR", this._LFDNR);
					this._LFDNR = value;
					this.SendPropertyChanged("LFDNR");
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
		/// Navigation to the configuration item that ComponentID refers to.
		/// </summary>
		private ConfigurationItem _ConfigurationItem;
		public virtual ConfigurationItem ConfigurationItem
		{
			get
			{
				return this._ConfigurationItem;
			}

			set
			{
				// Only a different instance triggers the update; assigning the same object again
				// does nothing.
				if ((object)this._ConfigurationItem != (object)value)
				{
					this.SendPropertyChanging("ConfigurationItem");
					var oldValue = this._ConfigurationItem;
					// The item is stored before ComponentID is synced. As a result, the
					// ComponentID setter sees a matching ID and leaves this navigation in place.
					this._ConfigurationItem = value;
					if (!this.IsDeserializing)
					{
						if (this.ConfigurationItem != null)
						{
							this.ComponentID = this._ConfigurationItem.ComponentID;
						}
						else
						{
							// Removing the item nulls ComponentID as well.
							this.ComponentID = default(global::System.Guid?);
						}
						if (this.ChangeTracker.ChangeTrackingEnabled)
						{
							// Setting the navigation back to its recorded original cancels the
							// pending change by removing the entry. Otherwise the replaced item is
							// recorded. For example, X to Y records X; Y back to X removes it.
							if (this.ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem") && this.ChangeTracker.OriginalValues["ConfigurationItem"] == (object)this.ConfigurationItem)
							{
								this.ChangeTracker.OriginalValues.Remove("ConfigurationItem");
							}
							else
							{
								this.ChangeTracker.RecordOriginalValue("ConfigurationItem", oldValue);
							}
							// An attached item that isn't tracking yet has tracking started, so
							// its edits are recorded too.
							if (this.ConfigurationItem != null && !this.ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
							{
								this.ConfigurationItem.StartTracking();
							}
						}
					}
					// This notification leaves the state alone; the state change comes from the
					// ComponentID setter when the ID differs.
					this.SendNavigationPropertyChanged("ConfigurationItem");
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
		/// Moving to Modified only from Unchanged or Modified keeps Added and Deleted entities as
		/// pending inserts and deletes.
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
		/// With Order 1000, the tracker is written after the entity's data members.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// On first access, a tracker is built for this entity and the state-changing
				// handler is attached.
				if (this._changeTracker == null)
				{
					this._changeTracker = new ObjectChangeTracker(this);
					this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return this._changeTracker;
			}
			set
			{
				// Detaching from the previous tracker before attaching to the new one keeps
				// exactly one subscription.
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
			// Reading the field, not the getter, avoids creating a tracker just to serialize.
			if (this._changeTracker == null)
			{
				return;
			}

			// Original values holding tracked entities are dropped before serialization. The keys
			// are collected first, because removing entries during the foreach would alter the
			// collection being enumerated.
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
		/// Set only inside the deserialization callbacks; the setters read it to leave ComponentID
		/// and ConfigurationItem unsynced while members are restored.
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
			// The deserialized tracker is bound back to this object, the flag is cleared, and
			// tracking is enabled.
			this._changeTracker.Owner = this;
			this.IsDeserializing = false;
			this.ChangeTracker.ChangeTrackingEnabled = true;
		}

		#endregion

		#region BeginUpdate
		/// <summary>
		/// Count of BeginUpdate calls not yet closed by EndUpdate.
		/// </summary>
		private int lockUpdate;

		/// <summary>
		/// Tracking setting captured when the outermost update block opens.
		/// </summary>
		private bool oldChangeTrackingEnabled;

		public virtual void BeginUpdate()
		{
			// Nested calls only increment the counter. For example, two Begins then two Ends gives
			// 1, 2, 1, 0; tracking stops at the first Begin and is restored at the last End.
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
		/// This reports whether an update block is still open.
		/// </summary>
		public bool IsLockUpdate => lockUpdate != 0;

		#endregion

	}
	#endregion

	#endregion
}
