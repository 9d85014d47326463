/*
 * Holds one FO_MERKMALDEF row as a serializable object that reports and tracks its own edits. Each
 * mapped column has a public backing field and a property carrying the same DatabaseFieldMapping.
 * On a real change, the setter raises PropertyChanging, hands the old value to ChangeTracker,
 * stores the new one and raises PropertyChanged, which also marks the tracker Modified unless it
 * is Added or Deleted. The tracker is created lazily and rebound after deserialization.
 * BeginUpdate and EndUpdate switch its tracking off and back on around bulk edits, nesting by a
 * counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The ConfiguratorAttribute record (table FO_MERKMALDEF) with change tracking; columns are mapped by the DatabaseFieldMapping attributes.
	/// </summary>
	[DataContract]
	[DatabaseTableMapping("FO_MERKMALDEF")]
	public partial class ConfiguratorAttribute : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// The creator name has no DatabaseFieldMapping, so it is not a column. Its property writes
		/// the field directly, with no events and no ChangeTracker call.
		/// </summary>
		public string _CreatorName;
		[DataMember]
		public string CreatorName { get => _CreatorName; set => _CreatorName = value; }

		/// <summary>
		/// Counterpart of _CreatorName for the modifier, with the same untracked pass-through.
		/// </summary>
		public string _ModifierName;
		[DataMember]
		public string ModifierName { get => _ModifierName; set => _ModifierName = value; }

		/// <summary>
		/// Backing fields are public and carry the same column mapping as their property. Writing a
		/// field directly skips the setter's events and its RecordOriginalValue call.
		/// </summary>
		[DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID", IsPrimaryKey = true)]
		public Guid _ConfiguratorAttributeID;
		[DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID", IsPrimaryKey = true)]
		[DataMember]
		public Guid ConfiguratorAttributeID
		{
			get => _ConfiguratorAttributeID;
			// Every tracked setter in this class follows this pattern. The inequality test means
			// that reassigning the current value raises no events and records nothing. Changing
			// fires before the old value is recorded and overwritten, and Changed fires after.
			set
			{
				if (_ConfiguratorAttributeID != value)
				{
					SendPropertyChanging(nameof(ConfiguratorAttributeID));
					// The old value must be recorded before the assignment below; moving this call
					// after it would store the new value as the original.
					ChangeTracker.RecordOriginalValue(nameof(ConfiguratorAttributeID), _ConfiguratorAttributeID);
					_ConfiguratorAttributeID = value;
					SendPropertyChanged(nameof(ConfiguratorAttributeID));
				}
			}
		}

		/// <summary>
		/// Nullable Guid column compared with lifted operators: null equals null, so setting null
		/// over null is no change. Null against any Guid, Guid.Empty included, counts as a change.
		/// </summary>
		[DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
		public Guid? _ConfiguratorID;
		[DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
		[DataMember]
		public Guid? ConfiguratorID
		{
			get => _ConfiguratorID;
			set
			{
				if (_ConfiguratorID != value)
				{
					SendPropertyChanging(nameof(ConfiguratorID));
					ChangeTracker.RecordOriginalValue(nameof(ConfiguratorID), _ConfiguratorID);
					_ConfiguratorID = value;
					SendPropertyChanged(nameof(ConfiguratorID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FO_MERKMALGRP_ID")]
		public Guid? _AttributeGroupID;
		[DatabaseFieldMapping(DbField = "FO_MERKMALGRP_ID")]
		[DataMember]
		public Guid? AttributeGroupID
		{
			get => _AttributeGroupID;
			set
			{
				if (_AttributeGroupID != value)
				{
					SendPropertyChanging(nameof(AttributeGroupID));
					ChangeTracker.RecordOriginalValue(nameof(AttributeGroupID), _AttributeGroupID);
					_AttributeGroupID = value;
					SendPropertyChanged(nameof(AttributeGroupID));
				}
			}
		}

		/// <summary>
		/// This is the attribute's own position. AttributeGroupSequentialNumber in the other
		/// partial reads the group's number instead, so the two are independent.
		/// </summary>
		[DatabaseFieldMapping(DbField = "LFDM")]
		public int? _SequentialNumber;
		[DatabaseFieldMapping(DbField = "LFDM")]
		[DataMember]
		public int? SequentialNumber
		{
			get => _SequentialNumber;
			set
			{
				if (_SequentialNumber != value)
				{
					SendPropertyChanging(nameof(SequentialNumber));
					ChangeTracker.RecordOriginalValue(nameof(SequentialNumber), _SequentialNumber);
					_SequentialNumber = value;
					SendPropertyChanged(nameof(SequentialNumber));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "NAME")]
		public string _Name;
		[DatabaseFieldMapping(DbField = "NAME")]
		[DataMember]
		public string Name
		{
			get => _Name;
			set
			{
				if (_Name != value)
				{
					SendPropertyChanging(nameof(Name));
					ChangeTracker.RecordOriginalValue(nameof(Name), _Name);
					_Name = value;
					SendPropertyChanged(nameof(Name));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "SYSEINH")]
		public int? _Unit;
		[DatabaseFieldMapping(DbField = "SYSEINH")]
		[DataMember]
		public int? Unit
		{
			get => _Unit;
			set
			{
				if (_Unit != value)
				{
					SendPropertyChanging(nameof(Unit));
					ChangeTracker.RecordOriginalValue(nameof(Unit), _Unit);
					_Unit = value;
					SendPropertyChanged(nameof(Unit));
				}
			}
		}

		/// <summary>
		/// IsStringAttribute and its siblings compare this code exactly, so a lowercase or
		/// space-padded value such as "s" or "S " matches none of them.
		/// </summary>
		[DatabaseFieldMapping(DbField = "DATTYP")]
		public string _AttributeType;
		[DatabaseFieldMapping(DbField = "DATTYP")]
		[DataMember]
		public string AttributeType
		{
			get => _AttributeType;
			set
			{
				if (_AttributeType != value)
				{
					SendPropertyChanging(nameof(AttributeType));
					ChangeTracker.RecordOriginalValue(nameof(AttributeType), _AttributeType);
					_AttributeType = value;
					SendPropertyChanged(nameof(AttributeType));
				}
			}
		}

		/// <summary>
		/// For nullable doubles, the setter's != treats NaN as unequal to itself, so assigning NaN
		/// counts as a change every time. Nothing in this class ties RangeNumberFrom to
		/// RangeNumberTo.
		/// </summary>
		[DatabaseFieldMapping(DbField = "RANGEVON")]
		public double? _RangeNumberFrom;
		[DatabaseFieldMapping(DbField = "RANGEVON")]
		[DataMember]
		public double? RangeNumberFrom
		{
			get => _RangeNumberFrom;
			set
			{
				if (_RangeNumberFrom != value)
				{
					SendPropertyChanging(nameof(RangeNumberFrom));
					ChangeTracker.RecordOriginalValue(nameof(RangeNumberFrom), _RangeNumberFrom);
					_RangeNumberFrom = value;
					SendPropertyChanged(nameof(RangeNumberFrom));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "RANGEBIS")]
		public double? _RangeNumberTo;
		[DatabaseFieldMapping(DbField = "RANGEBIS")]
		[DataMember]
		public double? RangeNumberTo
		{
			get => _RangeNumberTo;
			set
			{
				if (_RangeNumberTo != value)
				{
					SendPropertyChanging(nameof(RangeNumberTo));
					ChangeTracker.RecordOriginalValue(nameof(RangeNumberTo), _RangeNumberTo);
					_RangeNumberTo = value;
					SendPropertyChanged(nameof(RangeNumberTo));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FORMAT")]
		public string _Format;
		[DatabaseFieldMapping(DbField = "FORMAT")]
		[DataMember]
		public string Format
		{
			get => _Format;
			set
			{
				if (_Format != value)
				{
					SendPropertyChanging(nameof(Format));
					ChangeTracker.RecordOriginalValue(nameof(Format), _Format);
					_Format = value;
					SendPropertyChanged(nameof(Format));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "DEFAUNUM")]
		public double? _DefaultNumber;
		[DatabaseFieldMapping(DbField = "DEFAUNUM")]
		[DataMember]
		public double? DefaultNumber
		{
			get => _DefaultNumber;
			set
			{
				if (_DefaultNumber != value)
				{
					SendPropertyChanging(nameof(DefaultNumber));
					ChangeTracker.RecordOriginalValue(nameof(DefaultNumber), _DefaultNumber);
					_DefaultNumber = value;
					SendPropertyChanged(nameof(DefaultNumber));
				}
			}
		}

		/// <summary>
		/// The validity bounds are plain strings here; this class does no parsing or ordering check
		/// on them.
		/// </summary>
		[DatabaseFieldMapping(DbField = "GUEVON")]
		public string _ValidFrom;
		[DatabaseFieldMapping(DbField = "GUEVON")]
		[DataMember]
		public string ValidFrom
		{
			get => _ValidFrom;
			set
			{
				if (_ValidFrom != value)
				{
					SendPropertyChanging(nameof(ValidFrom));
					ChangeTracker.RecordOriginalValue(nameof(ValidFrom), _ValidFrom);
					_ValidFrom = value;
					SendPropertyChanged(nameof(ValidFrom));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "GUEBIS")]
		public string _ValidTo;
		[DatabaseFieldMapping(DbField = "GUEBIS")]
		[DataMember]
		public string ValidTo
		{
			get => _ValidTo;
			set
			{
				if (_ValidTo != value)
				{
					SendPropertyChanging(nameof(ValidTo));
					ChangeTracker.RecordOriginalValue(nameof(ValidTo), _ValidTo);
					_ValidTo = value;
					SendPropertyChanged(nameof(ValidTo));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "COMMENT_")]
		public string _Comment;
		[DatabaseFieldMapping(DbField = "COMMENT_")]
		[DataMember]
		public string Comment
		{
			get => _Comment;
			set
			{
				if (_Comment != value)
				{
					SendPropertyChanging(nameof(Comment));
					ChangeTracker.RecordOriginalValue(nameof(Comment), _Comment);
					_Comment = value;
					SendPropertyChanged(nameof(Comment));
				}
			}
		}

		/// <summary>
		/// IsMultiselect reads this as MultiSelect == 1, so null, 0 or 2 all read as false. Setting
		/// IsMultiselect writes back only 0 or 1; the same holds for NoGUI, MustFill, Fixed and
		/// Leading.
		/// </summary>
		[DatabaseFieldMapping(DbField = "MULSEL")]
		public int? _MultiSelect;
		[DatabaseFieldMapping(DbField = "MULSEL")]
		[DataMember]
		public int? MultiSelect
		{
			get => _MultiSelect;
			set
			{
				if (_MultiSelect != value)
				{
					SendPropertyChanging(nameof(MultiSelect));
					ChangeTracker.RecordOriginalValue(nameof(MultiSelect), _MultiSelect);
					_MultiSelect = value;
					SendPropertyChanged(nameof(MultiSelect));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "REQCLASS")]
		public int? _RequestClass;
		[DatabaseFieldMapping(DbField = "REQCLASS")]
		[DataMember]
		public int? RequestClass
		{
			get => _RequestClass;
			set
			{
				if (_RequestClass != value)
				{
					SendPropertyChanging(nameof(RequestClass));
					ChangeTracker.RecordOriginalValue(nameof(RequestClass), _RequestClass);
					_RequestClass = value;
					SendPropertyChanged(nameof(RequestClass));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "REQSTATUS")]
		public int? _RequestStatus;
		[DatabaseFieldMapping(DbField = "REQSTATUS")]
		[DataMember]
		public int? RequestStatus
		{
			get => _RequestStatus;
			set
			{
				if (_RequestStatus != value)
				{
					SendPropertyChanging(nameof(RequestStatus));
					ChangeTracker.RecordOriginalValue(nameof(RequestStatus), _RequestStatus);
					_RequestStatus = value;
					SendPropertyChanged(nameof(RequestStatus));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "SUPERP")]
		public int? _Inheritance;
		[DatabaseFieldMapping(DbField = "SUPERP")]
		[DataMember]
		public int? Inheritance
		{
			get => _Inheritance;
			set
			{
				if (_Inheritance != value)
				{
					SendPropertyChanging(nameof(Inheritance));
					ChangeTracker.RecordOriginalValue(nameof(Inheritance), _Inheritance);
					_Inheritance = value;
					SendPropertyChanged(nameof(Inheritance));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "AUSGLEV")]
		public int? _OutputLevel;
		[DatabaseFieldMapping(DbField = "AUSGLEV")]
		[DataMember]
		public int? OutputLevel
		{
			get => _OutputLevel;
			set
			{
				if (_OutputLevel != value)
				{
					SendPropertyChanging(nameof(OutputLevel));
					ChangeTracker.RecordOriginalValue(nameof(OutputLevel), _OutputLevel);
					_OutputLevel = value;
					SendPropertyChanged(nameof(OutputLevel));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
		public Guid? _ImageID;
		[DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
		[DataMember]
		public Guid? ImageID
		{
			get => _ImageID;
			set
			{
				if (_ImageID != value)
				{
					SendPropertyChanging(nameof(ImageID));
					ChangeTracker.RecordOriginalValue(nameof(ImageID), _ImageID);
					_ImageID = value;
					SendPropertyChanged(nameof(ImageID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FUEHREND")]
		public int? _Leading;
		[DatabaseFieldMapping(DbField = "FUEHREND")]
		[DataMember]
		public int? Leading
		{
			get => _Leading;
			set
			{
				if (_Leading != value)
				{
					SendPropertyChanging(nameof(Leading));
					ChangeTracker.RecordOriginalValue(nameof(Leading), _Leading);
					_Leading = value;
					SendPropertyChanged(nameof(Leading));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "MUSTFILL")]
		public int? _MustFill;
		[DatabaseFieldMapping(DbField = "MUSTFILL")]
		[DataMember]
		public int? MustFill
		{
			get => _MustFill;
			set
			{
				if (_MustFill != value)
				{
					SendPropertyChanging(nameof(MustFill));
					ChangeTracker.RecordOriginalValue(nameof(MustFill), _MustFill);
					_MustFill = value;
					SendPropertyChanged(nameof(MustFill));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FREMDTOPFID")]
		public Guid? _SourceConfiguratorID;
		[DatabaseFieldMapping(DbField = "FREMDTOPFID")]
		[DataMember]
		public Guid? SourceConfiguratorID
		{
			get => _SourceConfiguratorID;
			set
			{
				if (_SourceConfiguratorID != value)
				{
					SendPropertyChanging(nameof(SourceConfiguratorID));
					ChangeTracker.RecordOriginalValue(nameof(SourceConfiguratorID), _SourceConfiguratorID);
					_SourceConfiguratorID = value;
					SendPropertyChanged(nameof(SourceConfiguratorID));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FILEDATA")]
		public byte[] _FileData;
		[DatabaseFieldMapping(DbField = "FILEDATA")]
		[DataMember]
		public byte[] FileData
		{
			get => _FileData;
			set
			{
				// Equals on arrays compares references. Assigning a new array with the same bytes
				// therefore counts as a change, while editing bytes inside the stored array raises
				// nothing and records nothing.
				if (!Equals(_FileData, value))
				{
					SendPropertyChanging(nameof(FileData));
					ChangeTracker.RecordOriginalValue(nameof(FileData), _FileData);
					_FileData = value;
					SendPropertyChanged(nameof(FileData));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FILEDATAKZ")]
		public int? _FileDataStatus;
		[DatabaseFieldMapping(DbField = "FILEDATAKZ")]
		[DataMember]
		public int? FileDataStatus
		{
			get => _FileDataStatus;
			set
			{
				if (_FileDataStatus != value)
				{
					SendPropertyChanging(nameof(FileDataStatus));
					ChangeTracker.RecordOriginalValue(nameof(FileDataStatus), _FileDataStatus);
					_FileDataStatus = value;
					SendPropertyChanged(nameof(FileDataStatus));
				}
			}
		}

		/// <summary>
		/// The audit columns (creation and change date and user) go through the same tracked
		/// setters. Stamping them therefore also marks the record Modified unless it is Added or
		/// Deleted.
		/// </summary>
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		[DataMember]
		public DateTime? CreateDate
		{
			get => _CreateDate;
			set
			{
				if (_CreateDate != value)
				{
					SendPropertyChanging(nameof(CreateDate));
					ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
					_CreateDate = value;
					SendPropertyChanged(nameof(CreateDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		[DataMember]
		public DateTime? ModifyDate
		{
			get => _ModifyDate;
			set
			{
				if (_ModifyDate != value)
				{
					SendPropertyChanging(nameof(ModifyDate));
					ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged(nameof(ModifyDate));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		[DataMember]
		public Guid? Creator
		{
			get => _Creator;
			set
			{
				if (_Creator != value)
				{
					SendPropertyChanging(nameof(Creator));
					ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
					_Creator = value;
					SendPropertyChanged(nameof(Creator));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		[DataMember]
		public Guid? Modifier
		{
			get => _Modifier;
			set
			{
				if (_Modifier != value)
				{
					SendPropertyChanging(nameof(Modifier));
					ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
					_Modifier = value;
					SendPropertyChanged(nameof(Modifier));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "NOGUI")]
		public int? _NoGUI;
		[DatabaseFieldMapping(DbField = "NOGUI")]
		[DataMember]
		public int? NoGUI
		{
			get => _NoGUI;
			set
			{
				if (_NoGUI != value)
				{
					SendPropertyChanging(nameof(NoGUI));
					ChangeTracker.RecordOriginalValue(nameof(NoGUI), _NoGUI);
					_NoGUI = value;
					SendPropertyChanged(nameof(NoGUI));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "DEFAULTTEXT")]
		public string _DefaultText;
		[DatabaseFieldMapping(DbField = "DEFAULTTEXT")]
		[DataMember]
		public string DefaultText
		{
			get => _DefaultText;
			set
			{
				if (_DefaultText != value)
				{
					SendPropertyChanging(nameof(DefaultText));
					ChangeTracker.RecordOriginalValue(nameof(DefaultText), _DefaultText);
					_DefaultText = value;
					SendPropertyChanged(nameof(DefaultText));
				}
			}
		}

		[DatabaseFieldMapping(DbField = "FIXED")]
		public int? _Fixed;
		[DatabaseFieldMapping(DbField = "FIXED")]
		[DataMember]
		public int? Fixed
		{
			get => _Fixed;
			set
			{
				if (_Fixed != value)
				{
					SendPropertyChanging(nameof(Fixed));
					ChangeTracker.RecordOriginalValue(nameof(Fixed), _Fixed);
					_Fixed = value;
					SendPropertyChanged(nameof(Fixed));
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Virtual, so a subclass may override it. It only raises the event and changes no state.
		/// </summary>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}

		/// <summary>
		/// Runs after every tracked assignment. Added and Deleted are kept, so a new row stays an
		/// insert and a removed row stays a delete; any other state becomes Modified.
		/// ChangeTrackingEnabled is not checked here, so even between BeginUpdate and EndUpdate a
		/// setter still moves the state to Modified.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
				ChangeTracker.State = ObjectState.Modified;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Filled on first read by the ChangeTracker getter, with this object as owner.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// With data-contract serialization, Order 1000 places the tracker after the unordered
		/// members. During deserialization, the other members' setters run first and may lazily
		/// create a tracker, which the serialized tracker then replaces.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			// ??= creates the tracker once. A null assigned through the setter is replaced by a
			// fresh tracker on the next read.
			get => _changeTracker ??= new ObjectChangeTracker(this);
			set => _changeTracker = value;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Owner is reassigned to this instance after deserialization, and tracking is switched
			// on whatever flag came with the data.
			ChangeTracker.Owner = this;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		/// <summary>
		/// Counts open BeginUpdate calls, while _oldChangeTrackingEnabled keeps the flag seen at
		/// the outermost BeginUpdate.
		/// </summary>
		private int _lockUpdate;
		private bool _oldChangeTrackingEnabled;

		/// <summary>
		/// Stops the change tracking until the matching EndUpdate; calls nest.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Only the outermost call saves and disables the flag. Begin, Begin, End, End moves
			// the counter 1, 2, 1, 0, and the saved flag is restored when it reaches 0.
			if (_lockUpdate++ == 0)
			{
				_oldChangeTrackingEnabled = ChangeTracker.ChangeTrackingEnabled;
				ChangeTracker.ChangeTrackingEnabled = false;
			}
		}

		public virtual void EndUpdate()
		{
			// The > 0 guard turns an unmatched EndUpdate into a no-op instead of driving the
			// counter negative; the prefix decrement runs only when the guard passes.
			if (_lockUpdate > 0 && --_lockUpdate == 0)
				ChangeTracker.ChangeTrackingEnabled = _oldChangeTrackingEnabled;
		}

		/// <summary>
		/// True from the outermost BeginUpdate until its matching EndUpdate.
		/// </summary>
		public bool IsLockUpdate => _lockUpdate != 0;
	}
}
