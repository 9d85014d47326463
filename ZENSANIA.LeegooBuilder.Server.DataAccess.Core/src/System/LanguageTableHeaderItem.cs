/*
 * Holds one row of the localisation header table as a change-tracked data contract, with its entry
 * collection attached as a navigation property. Most property setters raise PropertyChanging,
 * record the old value in the ObjectChangeTracker, store the new value and raise PropertyChanged,
 * which marks the object Modified. The tracker is created lazily and rewired whenever it is
 * replaced. Serialization hooks drop tracked child objects from the original values and switch
 * tracking on after deserialization. BeginUpdate and EndUpdate nest to suspend tracking during
 * bulk changes, and LanguageTableHeaders wraps lists of these items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

[DataContract]
[DatabaseTableMapping("SYS_LOCALISATIONKP")]
public class LanguageTableHeaderItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
{
	#region Private Members

	/// <summary>
	/// Has no DataMember attribute, so it is not carried through data contract serialization and
	/// must be set again through the constructor or property.
	/// </summary>
	private ILanguageTableHeadersRepository? languageTableHeadersRepository;

	/// <summary>
	/// These public fields carry the same column mappings as their properties; writing a field
	/// directly skips change notifications and original-value recording.
	/// </summary>
	[DatabaseFieldMapping(DbField = "SYS_LOCALISATIONKP_ID", IsPrimaryKey = true)]
	public Guid _LocalisationHeaderID;

	[DatabaseFieldMapping(DbField = "TERM_ID")]
	[DatabaseFieldSize(500)]
	public string? _Description;

	[DatabaseFieldMapping(DbField = "OBJ_TYP")]
	[DatabaseFieldSize(20)]
	public string? _ObjectType;

	[DatabaseFieldMapping(DbField = "PROPERTY")]
	[DatabaseFieldSize(10)]
	public string? _Property;

	[DatabaseFieldMapping(DbField = "TRANSLATE_NOT")]
	public int? _DoNotTranslate;

	[DatabaseFieldMapping(DbField = "REC_DATE")]
	public DateTime? _CreateDate;

	[DatabaseFieldMapping(DbField = "CHG_DATE")]
	public DateTime? _ModifyDate;

	[DatabaseFieldMapping(DbField = "REC_USER")]
	public Guid? _Creator;

	[DatabaseFieldMapping(DbField = "CHG_USER")]
	public Guid? _Modifier;

	[DatabaseFieldMapping(DbField = "FUNCTION_NO")]
	public int? _FunctionNumber;
	/// <summary>
	/// CreatorName and ModifierName have no column mapping, but their setters are still tracked and
	/// they are serialized as data members.
	/// </summary>
	public string? _CreatorName;
	public string? _ModifierName;
	private LanguageTableEntries _LanguageTableEntries;
	/// <summary>
	/// Stays null until ChangeTracker is first read or assigned.
	/// </summary>
	private ObjectChangeTracker _changeTracker;

	#endregion Private Members

	#region Constructors

	public LanguageTableHeaderItem()
	{
	}

	/// <summary>
	/// Chains to the parameterless constructor before storing the repository.
	/// </summary>
	public LanguageTableHeaderItem(ILanguageTableHeadersRepository languageTableHeadersRepository) : this()
	{
		this.languageTableHeadersRepository = languageTableHeadersRepository;
	}

	#endregion Constructors

	#region Public Properties

	public ILanguageTableHeadersRepository? LanguageTableHeadersRepository
	{
		get => languageTableHeadersRepository;
		set => languageTableHeadersRepository = value;
	}

	[DataMember]
	[DatabaseFieldMapping(DbField = "SYS_LOCALISATIONKP_ID", IsPrimaryKey = true)]
	public Guid LocalisationHeaderID
	{
		get => _LocalisationHeaderID;
		set
		{
			if (_LocalisationHeaderID != value)
			{
				// PropertyChanging is raised before the key check, so listeners see it even when
				// the assignment then throws.
				SendPropertyChanging("LocalisationHeaderID");
				// The key may only change while tracking is off or the object is still Added; no
				// original value is recorded for it.
				if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					throw new InvalidOperationException("The property 'LocalisationHeaderID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
				_LocalisationHeaderID = value;
				SendPropertyChanged("LocalisationHeaderID");
			}
		}
	}

	[DataMember]
	[DatabaseFieldMapping(DbField = "TERM_ID")]
	[DatabaseFieldSize(500)]
	public string? Description
	{
		get => _Description;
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

	[DataMember]
	[DatabaseFieldMapping(DbField = "OBJ_TYP")]
	[DatabaseFieldSize(20)]
	public string? ObjectType
	{
		get => _ObjectType;
		set
		{
			if (_ObjectType != value)
			{
				SendPropertyChanging("ObjectType");
				ChangeTracker.RecordOriginalValue("ObjectType", _ObjectType);
				_ObjectType = value;
				SendPropertyChanged("ObjectType");
			}
		}
	}

	[DataMember]
	[DatabaseFieldMapping(DbField = "PROPERTY")]
	[DatabaseFieldSize(10)]
	public string? Property
	{
		get => _Property;
		set
		{
			if (_Property != value)
			{
				SendPropertyChanging("Property");
				ChangeTracker.RecordOriginalValue("Property", _Property);
				_Property = value;
				SendPropertyChanged("Property");
			}
		}
	}

	[DataMember]
	[DatabaseFieldMapping(DbField = "TRANSLATE_NOT")]
	public int? DoNotTranslate
	{
		get => _DoNotTranslate;
		set
		{
			if (_DoNotTranslate != value)
			{
				SendPropertyChanging("DoNotTranslate");
				ChangeTracker.RecordOriginalValue("DoNotTranslate", _DoNotTranslate);
				_DoNotTranslate = value;
				SendPropertyChanged("DoNotTranslate");
			}
		}
	}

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

	[DataMember]
	[DatabaseFieldMapping(DbField = "FUNCTION_NO")]
	public int? FunctionNumber
	{
		get => _FunctionNumber;
		set
		{
			if (_FunctionNumber != value)
			{
				SendPropertyChanging("FunctionNumber");
				ChangeTracker.RecordOriginalValue("FunctionNumber", _FunctionNumber);
				_FunctionNumber = value;
				SendPropertyChanged("FunctionNumber");
			}
		}
	}

	[DataMember]
	public string? CreatorName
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

	[DataMember]
	public string? ModifierName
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

	[DataMember]
	public virtual LanguageTableEntries? LanguageTableEntries
	{
		get => _LanguageTableEntries;
		set
		{
			// Compares references only; the navigation change records no original value and goes
			// through SendNavigationPropertyChanged, so it does not mark the object Modified.
			if (_LanguageTableEntries != value)
			{
				SendPropertyChanging("LanguageTableEntries");
				_LanguageTableEntries = value;
				SendNavigationPropertyChanged("LanguageTableEntries");
			}
		}
	}

	#endregion Public Properties

	#region Property Changed support

	public event PropertyChangedEventHandler? PropertyChanged;
	protected virtual void SendPropertyChanged(string propertyName)
	{
		// Unchanged or Modified objects become Modified, while Added and Deleted are kept so a
		// pending insert or delete is not turned into an update.
		if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			ChangeTracker.State = ObjectState.Modified;
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	protected virtual void SendNavigationPropertyChanged(string propertyName)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	public event PropertyChangingEventHandler? PropertyChanging;
	protected virtual void SendPropertyChanging(string propertyName)
	{
		PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
	}

	#endregion Property Changed support

	#region ChangeTracking

	/// <summary>
	/// Order 1000 places the tracker after the other data members when serialized.
	/// </summary>
	[DataMember(Order = 1000)]
	public ObjectChangeTracker ChangeTracker
	{
		get
		{
			// Creating the tracker here also subscribes to its state-changing event, so every
			// tracker this object uses is wired the same way.
			if (_changeTracker is null)
			{
				_changeTracker = new ObjectChangeTracker(this);
				_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			}
			return _changeTracker;
		}
		set
		{
			// The old tracker is unsubscribed first so it stops calling back into this object;
			// assigning null is allowed and the next read creates a fresh tracker.
			if (_changeTracker is not null)
			{
				_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
			}

			_changeTracker = value;

			if (_changeTracker is not null)
			{
				_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			}
		}
	}

	private void HandleObjectStateChanging(object? sender, ObjectStateChangingEventArgs e)
	{
	}

	[OnSerializing]
	public void OnSerializingMethod(StreamingContext context)
	{
		// Without a tracker there are no original values to clean.
		if (_changeTracker is null) return;
		// Keys are collected first and removed after the loop so the original-value collection is
		// not changed while it is being enumerated.
		List<string> propertiesToRemove = [];
		foreach (var originalValue in ChangeTracker.OriginalValues)
		{
			// Only entries whose old value is itself a change-tracked object are dropped, so the
			// serialized tracker keeps plain values only.
			if (originalValue.Value is IObjectWithChangeTracker) propertiesToRemove.Add(originalValue.Key);
		}
		propertiesToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
	}

	protected bool IsDeserializing { get; private set; }

	[OnDeserializing]
	public void OnDeserializingMethod(StreamingContext context)
	{
		IsDeserializing = true;
	}

	[OnDeserialized]
	public void OnDeserializedMethod(StreamingContext context)
	{
		// Points the deserialized tracker back at this instance, then turns tracking on whatever
		// its earlier setting was.
		_changeTracker.Owner = this;
		IsDeserializing = false;
		ChangeTracker.ChangeTrackingEnabled = true;
	}

	#endregion ChangeTracking

	#region Update/Lock methods

	private int lockUpdate = 0;
	private bool oldChangeTrackingEnabled;

	/// <summary>
	/// Calls nest through a counter: two BeginUpdate calls take it from 0 to 1 to 2, and only the
	/// first saves the current tracking flag and stops tracking.
	/// </summary>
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
		// With the counter at 2, the first EndUpdate brings it to 1 and does nothing; the second
		// brings it to 0 and restores the flag saved by the outermost BeginUpdate.
		if (--lockUpdate == 0)
		{
			this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
		}
	}

	/// <summary>
	/// True while at least one BeginUpdate has not yet been matched by EndUpdate.
	/// </summary>
	public bool IsLockUpdate
	{
		get { return lockUpdate != 0; }
	}

	#endregion Update/Lock methods
}
/// <summary>
/// Typed container for header items; each constructor passes its arguments straight to the base
/// container.
/// </summary>
public class LanguageTableHeaders : LeegooBuilderContainer<LanguageTableHeaderItem>
{
	#region Constructors

	public LanguageTableHeaders() : base()
	{
	}

	public LanguageTableHeaders(List<LanguageTableHeaderItem> list) : base(list)
	{
	}

	public LanguageTableHeaders(IEnumerable<LanguageTableHeaderItem> collection) : base(collection)
	{
	}

	#endregion Constructors
}
