/*
 * Models one row of the KONFIG_MATERIALDATA table as a tracked entity. Most mapped property
 * setters follow one pattern: skip if the value is unchanged, raise PropertyChanging, record the
 * old value in the ChangeTracker, assign, then raise PropertyChanged, which also marks the object
 * Modified. ComponentID and the ConfigurationItem navigation property keep each other in step, but
 * only outside deserialization. The serialization callbacks set IsDeserializing while members are
 * read, and switch tracking on afterwards. BeginUpdate and EndUpdate suspend tracking for a batch
 * of edits and must be called in pairs.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

[IsScriptRelevant]
[DataContract]
[DatabaseTableMapping("KONFIG_MATERIALDATA")]
public class ConfigMaterialDataItem : ICustomizableObjectWithChangeTracker, IObjectWithChangeTracker,
	IConfigMaterialDataItem
{
	[DataMember] private CalculationFields _CalculationFields;
	/// <summary>
	/// Created on first read and bound to this item. After deserialization, OnDeserialized points
	/// its Owner back at this instance, because the serialized copy does not know its new owner.
	/// </summary>
	public CalculationFields CalculationFields
	{
		get
		{
			if (_CalculationFields == null)
				_CalculationFields = new CalculationFields(this);

			return _CalculationFields;
		}
	}

	#region ICustomizableObject<ConfigurationItem> Members

	public IList<CustomParam> CustomSqlInsertParams { get; set; }
	public IList<CustomParam> CustomSqlUpdateParams { get; set; }

	#endregion
	#region ICreatorModifier Members

	/// <summary>
	/// Forwards to Creator, so writing CreatorID goes through Creator's tracking and notifications.
	/// ModifierID below does the same with Modifier.
	/// </summary>
	public Guid? CreatorID
	{
		get => Creator;
		set => Creator = value;
	}

	public Guid? ModifierID
	{
		get => Modifier;
		set => Modifier = value;
	}

	#endregion

	#region Blös für den IoC-Container

	public ConfigMaterialDataItem()
	{
	}

	public ConfigMaterialDataItem(IConfigMaterialDataRepository configMaterialDataRepository) : this()
	{
		this.configMaterialDataRepository = configMaterialDataRepository;
	}

	#endregion

	#region Repository

	private IConfigMaterialDataRepository configMaterialDataRepository;

	public IConfigMaterialDataRepository ConfigMaterialDataRepository
	{
		get => configMaterialDataRepository;
		set => configMaterialDataRepository = value;
	}

	#endregion
	/// <summary>
	/// Writing this public field directly skips the key guard, the change tracking and the
	/// notifications in ComponentMaterialDataID's setter.
	/// </summary>
	[DatabaseFieldMapping(DbField = "KONFIG_MATERIALDATA_ID", IsPrimaryKey = true)]
	public Guid _ComponentMaterialDataID;
	[DataMember]
	[DatabaseFieldMapping(DbField = "KONFIG_MATERIALDATA_ID", IsPrimaryKey = true)]
	public Guid ComponentMaterialDataID
	{
		get => _ComponentMaterialDataID;
		set
		{
			if (_ComponentMaterialDataID != value)
			{
				SendPropertyChanging(nameof(ComponentMaterialDataID));
				// The key may change only while tracking is disabled or the object is in the Added
				// state; otherwise the setter throws and the stored key is left as it was.
				if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					throw new InvalidOperationException(
						"The property 'ComponentMaterialDataID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");

				_ComponentMaterialDataID = value;
				SendPropertyChanged(nameof(ComponentMaterialDataID));
			}
		}
	}

	[DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
	public Guid? _ComponentID;
	[DataMember]
	[DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
	public Guid? ComponentID
	{
		get => _ComponentID;
		set
		{
			if (_ComponentID != value)
			{
				SendPropertyChanging(nameof(ComponentID));
				ChangeTracker.RecordOriginalValue(nameof(ComponentID), _ComponentID);
				// If the attached ConfigurationItem carries a different ComponentID, the
				// navigation reference is dropped. Clearing it runs the ConfigurationItem setter,
				// which first sets ComponentID to null before this setter stores the new value, so
				// listeners see an extra change pair. During deserialization the check is skipped,
				// so reading members back cannot detach the reference.
				if (!IsDeserializing && ConfigurationItem != null)
				{
					if (ConfigurationItem.ComponentID != value)
						ConfigurationItem = null;
				}

				_ComponentID = value;
				SendPropertyChanged(nameof(ComponentID));
			}
		}
	}

	[DatabaseFieldMapping(DbField = "LFD")]
	public int? _SequentialNumber;
	[DataMember]
	[DatabaseFieldMapping(DbField = "LFD")]
	public int? SequentialNumber
	{
		get => _SequentialNumber;
		set
		{
			if (_SequentialNumber != value)
			{
				SendPropertyChanging("SequentialNumber");
				ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
				_SequentialNumber = value;
				SendPropertyChanged("SequentialNumber");
			}
		}
	}

	[DatabaseFieldMapping(DbField = "ID")]
	[DatabaseFieldSizeAttribute(25)]
	public string _MaterialDataID;
	[DataMember]
	[DatabaseFieldMapping(DbField = "ID")]
	[DatabaseFieldSizeAttribute(25)]
	public string MaterialDataID
	{
		get => _MaterialDataID;
		set
		{
			if (_MaterialDataID != value)
			{
				SendPropertyChanging(nameof(MaterialDataID));
				ChangeTracker.RecordOriginalValue(nameof(MaterialDataID), _MaterialDataID);
				_MaterialDataID = value;
				SendPropertyChanged(nameof(MaterialDataID));
			}
		}
	}

	[DatabaseFieldMapping(DbField = "BENENNUNG")]
	[DatabaseFieldSizeAttribute(255)]
	public string _Description;
	[DataMember]
	[DatabaseFieldMapping(DbField = "BENENNUNG")]
	[DatabaseFieldSizeAttribute(255)]
	public string Description
	{
		get => _Description;
		set
		{
			if (_Description != value)
			{
				SendPropertyChanging(nameof(Description));
				ChangeTracker.RecordOriginalValue("Description", _Description);
				_Description = value;
				SendPropertyChanged(nameof(Description));
			}
		}
	}
	
	[DatabaseFieldMapping(DbField = "BEMERKUNG")]
	[DatabaseFieldSizeAttribute(255)]
	public string _Remark;
	[DataMember]
	[DatabaseFieldMapping(DbField = "BEMERKUNG")]
	[DatabaseFieldSizeAttribute(255)]
	public string Remark
	{
		get => _Remark;
		set
		{
			if (_Remark != value)
			{
				SendPropertyChanging(nameof(Remark));
				ChangeTracker.RecordOriginalValue(nameof(Remark), _Remark);
				_Remark = value;
				SendPropertyChanged(nameof(Remark));
			}
		}
	}
	
	[DatabaseFieldMapping(DbField = "MENGE")]
	public double? _Quantity;
	[DataMember]
	[DatabaseFieldMapping(DbField = "MENGE")]
	public double? Quantity
	{
		get => _Quantity;
		set
		{
			if (_Quantity != value)
			{
				SendPropertyChanging("Quantity");
				ChangeTracker.RecordOriginalValue("Quantity", _Quantity);
				_Quantity = value;
				SendPropertyChanged("Quantity");
			}
		}
	}

	[DatabaseFieldMapping(DbField = "REC_DATE")]
	public DateTime? _CreateDate;
	[DataMember]
	[DatabaseFieldMapping(DbField = "REC_DATE")]
	public DateTime? CreateDate
	{
		get => _CreateDate;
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

	[DatabaseFieldMapping(DbField = "CHG_DATE")]
	public DateTime? _ModifyDate;
	[DataMember]
	[DatabaseFieldMapping(DbField = "CHG_DATE")]
	public DateTime? ModifyDate
	{
		get => _ModifyDate;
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

	[DatabaseFieldMapping(DbField = "REC_USER")]
	public Guid? _Creator;
	[DataMember]
	[DatabaseFieldMapping(DbField = "REC_USER")]
	public Guid? Creator
	{
		get => _Creator;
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

	[DatabaseFieldMapping(DbField = "CHG_USER")]
	public Guid? _Modifier;
	[DataMember]
	[DatabaseFieldMapping(DbField = "CHG_USER")]
	public Guid? Modifier
	{
		get => _Modifier;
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

	#region Auswertungsspalten

	/// <summary>
	/// Has no database mapping, unlike the fields above, but is still serialized and tracked. The
	/// same holds for ModifierName.
	/// </summary>
	public string _CreatorName;
	[DataMember]
	public string CreatorName
	{
		get => _CreatorName;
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
	[DataMember]
	public string ModifierName
	{
		get => _ModifierName;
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


	#endregion Auswertungsspalten

	#region Navigationseigenschaften

	private ConfigurationItem _ConfigurationItem;
	public virtual ConfigurationItem ConfigurationItem
	{
		get => _ConfigurationItem;
		set
		{
			// Uses reference inequality, so assigning the same instance again does nothing.
			if (_ConfigurationItem != value)
			{
				SendPropertyChanging(nameof(ConfigurationItem));
				var oldConfigurationItem = _ConfigurationItem;
				_ConfigurationItem = value;

				// Outside deserialization, ComponentID follows the new item: it takes that item's
				// ComponentID, or null when the reference is cleared.
				if (!IsDeserializing)
				{
					if (ConfigurationItem != null)
						ComponentID = ConfigurationItem.ComponentID;
					else
						ComponentID = null;

					if (ChangeTracker.ChangeTrackingEnabled)
					{
						// If the item is set back to the instance recorded as original, the entry
						// is removed, so tracking no longer reports a change. Otherwise the
						// previous item is recorded as the original value.
						if (ChangeTracker.OriginalValues.ContainsKey(nameof(ConfigurationItem)) && ChangeTracker.OriginalValues[nameof(ConfigurationItem)] == ConfigurationItem)
							ChangeTracker.OriginalValues.Remove(nameof(ConfigurationItem));
						else
							ChangeTracker.RecordOriginalValue(nameof(ConfigurationItem), oldConfigurationItem);

						// A newly attached item that is not yet tracked starts tracking, so edits
						// made through this link are recorded too.
						if (ConfigurationItem != null && ConfigurationItem.ChangeTracker.ChangeTrackingEnabled == false)
						{
							ConfigurationItem.StartTracking();
						}
					}
				}
				// Unlike SendPropertyChanged, this does not touch the object state. Any state
				// change comes from the ComponentID assignment above.
				SendNavigationPropertyChanged(nameof(ConfigurationItem));
			}

		}
	}

	#endregion Navigationseigenschaften

	#region INotifyPropertyChanged Members

	/// <summary> 
	/// Fires when a property of this entity changes
	/// </summary> 
	public event PropertyChangedEventHandler PropertyChanged
	{
		add => _propertyChanged += value;
		remove => _propertyChanged -= value;
	}

	private event PropertyChangedEventHandler _propertyChanged;

	/// <summary>
	/// Sets the state to Modified whenever it is neither Added nor Deleted, and does so before the
	/// event is raised. Reading ChangeTracker here creates the tracker if none exists yet.
	/// </summary>
	protected virtual void SendPropertyChanged(String propertyName)
	{
		if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			ChangeTracker.State = ObjectState.Modified;

		if (_propertyChanged != null)
			_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
	}

	protected virtual void SendNavigationPropertyChanged(String propertyName)
	{
		if (_propertyChanged != null)
			_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
	}

	#endregion
	#region INotifyPropertyChanging Members

	/// <summary> 
	/// Fires when a property of this entity will be changed
	/// </summary> 
	public event PropertyChangingEventHandler PropertyChanging
	{
		add => _propertyChanging += value;
		remove => _propertyChanging -= value;
	}

	private event PropertyChangingEventHandler _propertyChanging;

	protected virtual void SendPropertyChanging(String propertyName)
	{
		if (_propertyChanging != null)
			_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
	}

	#endregion
	#region IObjectWithChangeTracker
	/// <summary>
	/// Created lazily by the getter. The setter moves the state-changing handler from the old
	/// tracker to the new one, so only the current tracker stays subscribed.
	/// </summary>
	private ObjectChangeTracker _changeTracker = null;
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
				_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;

			_changeTracker = value;

			if (_changeTracker != null)
				_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
		}
	}
	private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
	{
		var notUsed = e.NewState;
	}

	[OnSerializing]
	public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
	{
		// An entity going out of scope can't be saved, so don't hang onto entities that can't be saved
		if (_changeTracker == null)
			return;

		// Gathers the matching keys first and removes them afterwards, because the dictionary
		// cannot be changed while it is being enumerated. The values removed are entities that are
		// themselves tracked, such as a previous ConfigurationItem.
		var trackableEntries = new List<string>();
		foreach (var entry in ChangeTracker.OriginalValues)
			if (entry.Value is IObjectWithChangeTracker)
				trackableEntries.Add(entry.Key);

		trackableEntries.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
	}

	protected bool IsDeserializing { get; private set; }

	/// <summary>
	/// Raising the flag before any member is read makes the ComponentID and ConfigurationItem
	/// setters skip their syncing while values arrive in serialization order.
	/// </summary>
	[OnDeserializing]
	public void OnDeserializingMethod(StreamingContext context)
	{
		IsDeserializing = true;
	}

	[OnDeserialized]
	public void OnDeserializedMethod(StreamingContext context)
	{
		// Depends on the tracker having been read back as a data member. Its Owner is set to this
		// new instance.
		_changeTracker.Owner = this;

		OnDeserialized(context);
		IsDeserializing = false;
		// Tracking is enabled only after the flag is cleared, so every deserialized item ends up
		// being tracked.
		ChangeTracker.ChangeTrackingEnabled = true;
	}

	private void OnDeserialized(StreamingContext context)
	{
		if (_CalculationFields != null)
			_CalculationFields.Owner = this;
	}
	#endregion

	#region Aktualisierung

	/// <summary>
	/// Nesting counter. For example, BeginUpdate twice saves the tracking state and stops tracking
	/// on the first call and only raises the count to 2 on the second. EndUpdate twice goes 2→1
	/// with no effect, then 1→0 and restores the saved state.
	/// </summary>
	int lockUpdate = 0;
	bool oldChangeTrackingEnabled = false;
	public virtual void BeginUpdate()
	{
		if (lockUpdate++ == 0)
		{
			oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
			this.StopTracking();
		}
	}

	public virtual void EndUpdate()
	{
		if (--lockUpdate == 0)
		{
			this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
		}
	}

	/// <summary>
	/// True while any BeginUpdate is still waiting for its matching EndUpdate.
	/// </summary>
	public bool IsLockUpdate => lockUpdate != 0;

	#endregion
}
