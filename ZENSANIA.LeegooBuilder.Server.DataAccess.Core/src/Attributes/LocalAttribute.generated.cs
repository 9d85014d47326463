/*
 * Holds one attribute value for a component and a proposal, mapped column by column to a database
 * table and serializable as a data contract. Each scalar setter ignores unchanged values, records
 * the old value in the ObjectChangeTracker, and raises the changing and changed events; the
 * changed path also marks the entity Modified. The four navigation properties keep their
 * foreign-key IDs in step: assigning an object copies its key, and assigning a different key
 * detaches the object. Serialization callbacks strip tracked related entities from the original
 * values and pause the ID/navigation sync while IsDeserializing is set, and BeginUpdate/EndUpdate
 * suspend tracking for batched edits.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.ComponentModel;
using System.Runtime.Serialization;

using K4os.Compression.LZ4;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ChangeTracking;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
	[DataContract]
	[DatabaseTableMappingAttribute("KONFIG_DATALOCAL")]
	public class LocalAttribute : ILocalAttribute, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanged, INotifyPropertyChanging, IControlFields, IBaseControlFields
	{
		#region Fields
		/// <summary>
		/// The backing fields are public and carry the same column mappings as their properties, so
		/// code that writes them directly skips change tracking and events.
		/// </summary>
		[DatabaseFieldMappingAttribute(IsPrimaryKey = true, DbField = "KONFIG_DATALOCAL_ID")] public Guid _LocalConfigurationAttributeID;
		[DatabaseFieldMappingAttribute(DbField = "KONFIG_BASE_ID")] public Guid? _ComponentID;
		[DatabaseFieldMappingAttribute(DbField = "KONFIG_BELEG_ID")] public Guid? _InternalProposalID;
		[DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRDEF_ID")] public Guid? _LocalAttributeID;
		[DatabaseFieldMappingAttribute(DbField = "TDATA")] [DatabaseFieldSizeAttribute(120)] public string _AttributeValue;
		[DatabaseFieldMappingAttribute(DbField = "SYSEINH")] public int? _Unit;
		[DatabaseFieldMappingAttribute(DbField = "DATTYP")] [DatabaseFieldSizeAttribute(1)] public string _VariableDataType;
		[DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRVAL_ID")] public Guid? _LocalAttributeValueID;
		[DatabaseFieldMappingAttribute(DbField = "REC_DATE")] public DateTime? _CreateDate;
		[DatabaseFieldMappingAttribute(DbField = "CHG_DATE")] public DateTime? _ModifyDate;
		[DatabaseFieldMappingAttribute(DbField = "REC_USER")] public Guid? _Creator;
		[DatabaseFieldMappingAttribute(DbField = "CHG_USER")] public Guid? _Modifier;
		[DatabaseFieldMappingAttribute(DbField = "SCSOURCE")] public int? _ValueSource;
		/// <summary>
		/// Unlike the fields above, the two name fields have no column mapping; their properties
		/// are data members only.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
		/// <summary>
		/// Navigation targets; the setters below keep each one consistent with its matching
		/// nullable ID field.
		/// </summary>
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem _ConfigurationItem;
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal _Proposal;
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitionItem _AttributeDefinitionItem;
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitionValueItem _AttributeDefinitionValueItem;
		#endregion

		#region Constructors
		/// <summary>
		/// Chains to the parameterless constructor, then asks the core utils repository for a fresh
		/// key, which passes through the key setter and its tracking check.
		/// </summary>
		public LocalAttribute(ILeegooBuilderProvider provider) : this()
		{
			LocalConfigurationAttributeID = provider.RepositoryFactory.Resolve<ICoreUtilsRepository>(null, new SqlCoreStartupInfo()).GetNewGuid();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Casts both ways between the enum and the stored int, so null stays null and any int is
		/// accepted, whether the enum names it or not.
		/// </summary>
		public PropertyValueSource? PropertyValueSource { get => (PropertyValueSource?)ValueSource; set => ValueSource = (int?)value; }
		/// <summary>
		/// The type checks compare with single-letter codes using ordinal equality; a null or
		/// unknown VariableDataType makes all of them false, and IsNumericType is true only for "I"
		/// or "R".
		/// </summary>
		public bool IsIntegerType => VariableDataType == "I";
		public bool IsRealType => VariableDataType == "R";
		public bool IsNumericType => IsIntegerType || IsRealType;
		public bool IsStringType => VariableDataType == "S";
		/// <summary>
		/// These aliases read and write through the Creator and Modifier setters, so they are
		/// tracked the same way.
		/// </summary>
		public Guid? CreatorID { get => Creator; set=>Creator = value; }
		public Guid? ModifierID { get => Modifier; set => Modifier = value; }
		#endregion
		/// <summary>
		/// Used by LocalAttributes.Fill when no new ID is wanted; the key then stays Guid.Empty
		/// until it is set.
		/// </summary>
		public LocalAttribute()
		{
		}

		public LocalAttribute(ILocalAttributesRepository localAttributesRepository)
			: this()
		{
			this.localAttributesRepository = localAttributesRepository;
		}

		/// <summary>
		/// Not a data member, so the repository handle is not serialized; it is only exposed
		/// through LocalAttributesRepository.
		/// </summary>
		ILocalAttributesRepository localAttributesRepository;

		public ILocalAttributesRepository LocalAttributesRepository { get => localAttributesRepository; set => localAttributesRepository = value; }
		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "KONFIG_DATALOCAL_ID", IsPrimaryKey = true)]
		public Guid LocalConfigurationAttributeID
		{
			get { return _LocalConfigurationAttributeID; }
			set
			{
				// Assigning the current value does nothing: no events fire and the state is not
				// set to Modified.
				if (_LocalConfigurationAttributeID != value)
				{
					SendPropertyChanging("LocalConfigurationAttributeID");
					// Key changes are allowed only while tracking is off or the entity is Added; a
					// tracked entity in any other state throws before the field changes, though
					// the changing event has already fired.
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (ChangeTracker.State != ObjectState.Added)
						{
							throw new InvalidOperationException("The property 'LocalConfigurationAttributeID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
						}
					}

					_LocalConfigurationAttributeID = value;
					SendPropertyChanged("LocalConfigurationAttributeID");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "KONFIG_BASE_ID")]
		public Guid? ComponentID
		{
			get { return _ComponentID; }
			set
			{
				if (_ComponentID != value)
				{
					SendPropertyChanging("ComponentID");
					// The old value is recorded before the write so the tracker keeps the value
					// from before the change.
					ChangeTracker.RecordOriginalValue("ComponentID", _ComponentID);
					// The consistency check is skipped while IsDeserializing, so incoming keys
					// never detach a navigation object that is being restored alongside them.
					if (!IsDeserializing)
					{
						if (ConfigurationItem != null)
						{
							// A different ID detaches the item. Trace: with an item whose
							// ComponentID is A, setting B nulls ConfigurationItem, whose setter
							// runs ComponentID = null as a nested change with its own events;
							// control then returns here and the assignment below stores B.
							if (value != ConfigurationItem.ComponentID)
							{
								ConfigurationItem = null;
							}
						}
					}

					_ComponentID = value;
					SendPropertyChanged("ComponentID");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "KONFIG_BELEG_ID")]
		public Guid? InternalProposalID
		{
			get { return _InternalProposalID; }
			set
			{
				if (_InternalProposalID != value)
				{
					SendPropertyChanging("InternalProposalID");
					ChangeTracker.RecordOriginalValue("InternalProposalID", _InternalProposalID);
					if (!IsDeserializing)
					{
						if (Proposal != null)
						{
							// Same detach rule as for ComponentID, applied to Proposal.
							if (value != Proposal.InternalProposalID)
							{
								Proposal = null;
							}
						}
					}

					_InternalProposalID = value;
					SendPropertyChanged("InternalProposalID");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRDEF_ID")]
		public Guid? LocalAttributeID
		{
			get { return _LocalAttributeID; }
			set
			{
				if (_LocalAttributeID != value)
				{
					SendPropertyChanging("LocalAttributeID");
					ChangeTracker.RecordOriginalValue("LocalAttributeID", _LocalAttributeID);
					if (!IsDeserializing)
					{
						if (AttributeDefinitionItem != null)
						{
							// Same detach rule, applied to AttributeDefinitionItem.
							if (value != AttributeDefinitionItem.LocalAttributeID)
							{
								AttributeDefinitionItem = null;
							}
						}
					}

					_LocalAttributeID = value;
					SendPropertyChanged("LocalAttributeID");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "TDATA")]
		[DatabaseFieldSizeAttribute(120)]
		public string AttributeValue
		{
			get { return _AttributeValue; }
			set
			{
				// Strings are compared by value, so a different instance with equal text counts as
				// unchanged.
				if (_AttributeValue != value)
				{
					SendPropertyChanging("AttributeValue");
					ChangeTracker.RecordOriginalValue("AttributeValue", _AttributeValue);
					_AttributeValue = value;
					SendPropertyChanged("AttributeValue");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "SYSEINH")]
		public int? Unit
		{
			get { return _Unit; }
			set
			{
				if (_Unit != value)
				{
					SendPropertyChanging("Unit");
					ChangeTracker.RecordOriginalValue("Unit", _Unit);
					_Unit = value;
					SendPropertyChanged("Unit");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "DATTYP")]
		[DatabaseFieldSizeAttribute(1)]
		public string VariableDataType
		{
			get { return _VariableDataType; }
			set
			{
				if (_VariableDataType != value)
				{
					SendPropertyChanging("VariableDataType");
					ChangeTracker.RecordOriginalValue("VariableDataType", _VariableDataType);
					_VariableDataType = value;
					SendPropertyChanged("VariableDataType");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRVAL_ID")]
		public Guid? LocalAttributeValueID
		{
			get { return _LocalAttributeValueID; }
			set
			{
				if (_LocalAttributeValueID != value)
				{
					SendPropertyChanging("LocalAttributeValueID");
					ChangeTracker.RecordOriginalValue("LocalAttributeValueID", _LocalAttributeValueID);
					if (!IsDeserializing)
					{
						if (AttributeDefinitionValueItem != null)
						{
							// Same detach rule, applied to AttributeDefinitionValueItem.
							if (value != AttributeDefinitionValueItem.LocalAttributeValueID)
							{
								AttributeDefinitionValueItem = null;
							}
						}
					}

					_LocalAttributeValueID = value;
					SendPropertyChanged("LocalAttributeValueID");
				}
			}
		}

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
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

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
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

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "REC_USER")]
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

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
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

		[DataMemberAttribute()]
		[DatabaseFieldMappingAttribute(DbField = "SCSOURCE")]
		public int? ValueSource
		{
			get { return _ValueSource; }
			set
			{
				if (_ValueSource != value)
				{
					SendPropertyChanging("ValueSource");
					ChangeTracker.RecordOriginalValue("ValueSource", _ValueSource);
					_ValueSource = value;
					SendPropertyChanged("ValueSource");
				}
			}
		}

		/// <summary>
		/// Serialized but not mapped to a column; still tracked like the mapped properties.
		/// </summary>
		[DataMemberAttribute]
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

		[DataMemberAttribute]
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

		/// <summary>
		/// Navigation setters compare by reference, so a different instance with equal content
		/// counts as a change.
		/// </summary>
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem ConfigurationItem
		{
			get { return _ConfigurationItem; }
			set
			{
				if (!object.ReferenceEquals(_ConfigurationItem, value))
				{
					SendPropertyChanging("ConfigurationItem");
					var oldValue = _ConfigurationItem;
					// The field is set before the ID is synced so that the ComponentID setter sees
					// the new item, finds matching IDs and does not null it again.
					_ConfigurationItem = value;
					if (!IsDeserializing)
					{
						// Assigning an item copies its ComponentID; assigning null clears
						// ComponentID.
						if (ConfigurationItem != null)
						{
							ComponentID = _ConfigurationItem.ComponentID;
						}
						else
						{
							ComponentID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the value being assigned is the recorded original, the entry is
							// dropped, so switching away and back leaves no pending navigation
							// change; otherwise the previous object is passed to
							// RecordOriginalValue.
							if (ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem")
								&& (ChangeTracker.OriginalValues["ConfigurationItem"] == ConfigurationItem))
							{
								ChangeTracker.OriginalValues.Remove("ConfigurationItem");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("ConfigurationItem", oldValue);
							}
							// A newly attached item that is not being tracked is started, so edits
							// made on it are recorded too.
							if (ConfigurationItem != null)
							{
								if (!ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
								{
									ConfigurationItem.StartTracking();
								}
							}
						}
					}
					// The navigation variant raises PropertyChanged without touching the state;
					// the Modified state comes from the ID setter, and only when the key actually
					// differs.
					SendNavigationPropertyChanged(nameof(ConfigurationItem));
				}
			}
		}

		/// <summary>
		/// Same sequence as ConfigurationItem, syncing InternalProposalID.
		/// </summary>
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal Proposal
		{
			get { return _Proposal; }
			set
			{
				if (!object.ReferenceEquals(_Proposal, value))
				{
					SendPropertyChanging("Proposal");
					var oldValue = _Proposal;
					_Proposal = value;
					if (!IsDeserializing)
					{
						if (Proposal != null)
						{
							InternalProposalID = _Proposal.InternalProposalID;
						}
						else
						{
							InternalProposalID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("Proposal")
								&& (ChangeTracker.OriginalValues["Proposal"] == Proposal))
							{
								ChangeTracker.OriginalValues.Remove("Proposal");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("Proposal", oldValue);
							}
							if (Proposal != null)
							{
								if (!Proposal.ChangeTracker.ChangeTrackingEnabled)
								{
									Proposal.StartTracking();
								}
							}
						}
					}
					SendNavigationPropertyChanged(nameof(Proposal));
				}
			}
		}

		/// <summary>
		/// Same sequence as ConfigurationItem, syncing LocalAttributeID.
		/// </summary>
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitionItem AttributeDefinitionItem
		{
			get { return _AttributeDefinitionItem; }
			set
			{
				if (!object.ReferenceEquals(_AttributeDefinitionItem, value))
				{
					SendPropertyChanging("AttributeDefinitionItem");
					var oldValue = _AttributeDefinitionItem;
					_AttributeDefinitionItem = value;
					if (!IsDeserializing)
					{
						if (AttributeDefinitionItem != null)
						{
							LocalAttributeID = _AttributeDefinitionItem.LocalAttributeID;
						}
						else
						{
							LocalAttributeID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("AttributeDefinitionItem")
								&& (ChangeTracker.OriginalValues["AttributeDefinitionItem"] == AttributeDefinitionItem))
							{
								ChangeTracker.OriginalValues.Remove("AttributeDefinitionItem");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("AttributeDefinitionItem", oldValue);
							}
							if (AttributeDefinitionItem != null)
							{
								if (!AttributeDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
								{
									AttributeDefinitionItem.StartTracking();
								}
							}
						}
					}
					SendNavigationPropertyChanged(nameof(AttributeDefinitionItem));
				}
			}
		}

		/// <summary>
		/// Same sequence as ConfigurationItem, syncing LocalAttributeValueID.
		/// </summary>
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitionValueItem AttributeDefinitionValueItem
		{
			get { return _AttributeDefinitionValueItem; }
			set
			{
				if (!object.ReferenceEquals(_AttributeDefinitionValueItem, value))
				{
					SendPropertyChanging("AttributeDefinitionValueItem");
					var oldValue = _AttributeDefinitionValueItem;
					_AttributeDefinitionValueItem = value;
					if (!IsDeserializing)
					{
						if (AttributeDefinitionValueItem != null)
						{
							LocalAttributeValueID = _AttributeDefinitionValueItem.LocalAttributeValueID;
						}
						else
						{
							LocalAttributeValueID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("AttributeDefinitionValueItem")
								&& (ChangeTracker.OriginalValues["AttributeDefinitionValueItem"] == AttributeDefinitionValueItem))
							{
								ChangeTracker.OriginalValues.Remove("AttributeDefinitionValueItem");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("AttributeDefinitionValueItem", oldValue);
							}
							if (AttributeDefinitionValueItem != null)
							{
								if (!AttributeDefinitionValueItem.ChangeTracker.ChangeTrackingEnabled)
								{
									AttributeDefinitionValueItem.StartTracking();
								}
							}
						}
					}
					SendNavigationPropertyChanged(nameof(AttributeDefinitionValueItem));
				}
			}
		}

		#region ChangeTracking

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		/// <summary>
		/// Every scalar change moves the state to Modified unless it is Added or Deleted, so new
		/// rows stay inserts and deleted rows stay deletes; this method does not check
		/// ChangeTrackingEnabled itself.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raises the event only and leaves the entity state unchanged.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region INotifyPropertyChanging Members

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((_propertyChanging != null))
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		#endregion

		/// <summary>
		/// Order 1000 places the tracker after the other data members in the serialized form. The
		/// getter creates a tracker on first use, which matters because data-contract
		/// deserialization does not run constructors; scalar setters that run during
		/// deserialization may create one here before the serialized tracker replaces it through
		/// the setter.
		/// </summary>
		[DataMemberAttribute(Order = 1000)]
		public ObjectChangeTracker ChangeTracker { get { 
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			} 
			// Moves the state-changing subscription from the old tracker to the new one; null is
			// accepted and leaves no subscription.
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
		/// Subscribed to every tracker this entity holds, but takes no action.
		/// </summary>
		void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}

		/// <summary>
		/// Set only by the serialization callbacks below.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		#region Serialization Opt

		/// <summary>
		/// Removes original values that are themselves tracked entities, so the serialized tracker
		/// does not carry related objects while scalar originals remain. Keys are collected first
		/// and removed afterward, so the collection is not changed while its keys are being
		/// enumerated.
		/// </summary>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			if (_changeTracker != null)
			{
				var graphItemsToRemove = new List<string>();
				foreach (var key in ChangeTracker.OriginalValues.Keys)
				{
					if (ChangeTracker.OriginalValues[key] is IObjectWithChangeTracker)
					{
						graphItemsToRemove.Add(key);
					}
				}
				graphItemsToRemove.ForEach(x =>
				{
					ChangeTracker.OriginalValues.Remove(x);
				});
			}
		}

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// Set before any member is assigned, so the setters skip navigation/ID syncing.
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Points the deserialized tracker back at this instance, clears the flag and turns
			// tracking on, so edits made after deserialization are recorded.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}
		#endregion
		#endregion

		#region Lock updates
		/// <summary>
		/// Nesting counter: only the outermost BeginUpdate saves the current tracking flag and
		/// stops tracking, and only the matching outermost EndUpdate restores it. Example: Begin,
		/// Begin, End leaves the count at 1 with tracking off; the next End brings it to 0 and
		/// restores the saved flag.
		/// </summary>
		public virtual void BeginUpdate()
		{
			if (lockUpdate++==0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking(); 
			}
		}
		public virtual void EndUpdate()
		{
			if (--lockUpdate ==0)
            {
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}
		/// <summary>
		/// Number of open BeginUpdate calls; calls must be paired.
		/// </summary>
		int lockUpdate = 0;
		/// <summary>
		/// Tracking flag saved by the outermost BeginUpdate.
		/// </summary>
		bool oldChangeTrackingEnabled = false;
		public bool IsLockUpdate => lockUpdate != 0;
		#endregion

		/// <summary>
		/// Created lazily by the ChangeTracker getter.
		/// </summary>
		private ObjectChangeTracker _changeTracker;
		/// <summary>
		/// Private backing events for the public PropertyChanging and PropertyChanged accessors.
		/// </summary>
		event PropertyChangingEventHandler _propertyChanging;
        event PropertyChangedEventHandler _propertyChanged;
    }

}
