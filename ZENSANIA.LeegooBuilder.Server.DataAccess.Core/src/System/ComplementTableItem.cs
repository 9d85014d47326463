/*
 * Maps the SYS_COMPLEMENTTABLES table onto an entity whose mapped properties each pair with a
 * public backing field that carries the same column attributes. Every setter follows one order:
 * compare with the old value, raise PropertyChanging, record the old value in the lazily created
 * ChangeTracker, assign, then raise PropertyChanged, which also moves the tracker state to
 * Modified. The key property instead refuses changes while tracking is on, unless the entity is in
 * the Added state. Serialization hooks drop tracked original values that are themselves tracked
 * objects, and they re-enable tracking after deserialization. BeginUpdate and EndUpdate nest to
 * suspend tracking, and ComplementTables is the typed collection of these entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	#region Code for send notifications from the entity
	
	/// <summary>[Local representation of the table SYS_COMPLEMENTTABLES]
	/// No summary available to table</summary>
	[DataContract, DatabaseTableMapping("SYS_COMPLEMENTTABLES")]
	public class ComplementTableItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		private IComplementTablesRepository complementTablesRepository;
		public ComplementTableItem() : base() { }
		/// <summary>
		/// Chains to the parameterless constructor and then stores the repository through the
		/// property.
		/// </summary>
		public ComplementTableItem(IComplementTablesRepository complementTablesRepository) : this()
		{
			ComplementTablesRepository = complementTablesRepository;
		}
		public IComplementTablesRepository ComplementTablesRepository
		{
			get { return complementTablesRepository; }
			set { complementTablesRepository = value; }
		}
		#region Composite key fields[UK_SYS_COMPLEMENTTABLES_MAIN]-[SYS_COMPLEMENTTABLES_ID]


		// The field [SYS_COMPLEMENTTABLES_ID] that maps to the database is available referenced in the ColumnName.
			[DataMember]
		[DatabaseFieldMapping(DbField = "SYS_COMPLEMENTTABLES_ID", IsPrimaryKey = true)]
		public Guid ComplementTableItemID { get => _ComplementTableItemID; set { if (_ComplementTableItemID != value) { SendPropertyChanging("ComplementTableItemID"); if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) { throw new InvalidOperationException("The property 'ComplementTableItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); } _ComplementTableItemID = value; SendPropertyChanged("ComplementTableItemID"); } } } [DatabaseFieldMapping(DbField = "SYS_COMPLEMENTTABLES_ID", IsPrimaryKey = true)] public Guid _ComplementTableItemID;
		#endregion // Composite key fields[UK_SYS_COMPLEMENTTABLES_MAIN]

		#region Custom Fields
		// The field [RELATEDTABLENAME] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "RELATEDTABLENAME")]
		[DatabaseFieldSize(100)]
		public string RelatedTableName
		{
			get
			{
				return _RelatedTableName;
			}
			set
			{
				// String inequality compares by value, so assigning an equal string raises no
				// events and records no original value.
				if (_RelatedTableName != value)
				{
					SendPropertyChanging("RelatedTableName");
					// Runs before the assignment so the tracker captures the value being replaced.
					// Moving it after the assignment would record the new value as the original.
					ChangeTracker.RecordOriginalValue("RelatedTableName", _RelatedTableName);
					_RelatedTableName = value;
					// Besides notifying listeners, this call is where the entity gets marked
					// Modified, so a setter that skips it leaves the tracker state unchanged.
					SendPropertyChanged("RelatedTableName");
				}
			}
		}
		/// <summary>
		/// The field repeats the column mapping of its property, so the column is found whether the
		/// property or the field is read. Writing this public field directly skips both events and
		/// the recording of the original value.
		/// </summary>
		[DatabaseFieldMapping(DbField = "RELATEDTABLENAME")]
		[DatabaseFieldSize(100)]
		public string _RelatedTableName;
		// The field [RELATEDTABLELINKFIELDNAME] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "RELATEDTABLELINKFIELDNAME")]
		[DatabaseFieldSize(100)]
		public string RelatedTableLinkFieldName
		{
			get
			{
				return _RelatedTableLinkFieldName;
			}
			set
			{
				if (_RelatedTableLinkFieldName != value)
				{
					SendPropertyChanging("RelatedTableLinkFieldName");
					ChangeTracker.RecordOriginalValue("RelatedTableLinkFieldName", _RelatedTableLinkFieldName);
					_RelatedTableLinkFieldName = value;
					SendPropertyChanged("RelatedTableLinkFieldName");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "RELATEDTABLELINKFIELDNAME")]
		[DatabaseFieldSize(100)]
		public string _RelatedTableLinkFieldName;

		// The field [COMPLEMENTTABLENAME] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "COMPLEMENTTABLENAME")]
		[DatabaseFieldSize(100)]
		public string ComplementTableName
		{
			get
			{
				return _ComplementTableName;
			}
			set
			{
				if (_ComplementTableName != value)
				{
					SendPropertyChanging("ComplementTableName");
					ChangeTracker.RecordOriginalValue("ComplementTableName", _ComplementTableName);
					_ComplementTableName = value;
					SendPropertyChanged("ComplementTableName");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "COMPLEMENTTABLENAME")]
		[DatabaseFieldSize(100)]
		public string _ComplementTableName;
		// The field [COMPLEMENTTABLELINKFIELDNAME] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "COMPLEMENTTABLELINKFIELDNAME")]
		[DatabaseFieldSize(100)]
		public string ComplementTableLinkFieldName
		{
			get
			{
				return _ComplementTableLinkFieldName;
			}
			set
			{
				if (_ComplementTableLinkFieldName != value)
				{
					SendPropertyChanging("ComplementTableLinkFieldName");
					ChangeTracker.RecordOriginalValue("ComplementTableLinkFieldName", _ComplementTableLinkFieldName);
					_ComplementTableLinkFieldName = value;
					SendPropertyChanged("ComplementTableLinkFieldName");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "COMPLEMENTTABLELINKFIELDNAME")]
		[DatabaseFieldSize(100)]
		public string _ComplementTableLinkFieldName;
		// The field [COMPLEMENTTABLEKEYFIELDNAME] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "COMPLEMENTTABLEKEYFIELDNAME")]
		[DatabaseFieldSize(100)]
		public string ComplementTableKeyFieldName
		{
			get
			{
				return _ComplementTableKeyFieldName;
			}
			set
			{
				if (_ComplementTableKeyFieldName != value)
				{
					SendPropertyChanging("ComplementTableKeyFieldName");
					ChangeTracker.RecordOriginalValue("ComplementTableKeyFieldName", _ComplementTableKeyFieldName);
					_ComplementTableKeyFieldName = value;
					SendPropertyChanged("ComplementTableKeyFieldName");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "COMPLEMENTTABLEKEYFIELDNAME")]
		[DatabaseFieldSize(100)]
		public string _ComplementTableKeyFieldName;
		// The field [CONDUCTCOPYOFPROPOSAL] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "CONDUCTCOPYOFPROPOSAL")]
		public Int32? ConductCopy
		{
			get
			{
				return _ConductCopy;
			}
			set
			{
				// Comparison of nullable ints is lifted: null versus 0 counts as a change, while
				// null versus null does not.
				if (_ConductCopy != value)
				{
					SendPropertyChanging("ConductCopy");
					ChangeTracker.RecordOriginalValue("ConductCopy", _ConductCopy);
					_ConductCopy = value;
					SendPropertyChanged("ConductCopy");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CONDUCTCOPYOFPROPOSAL")]
		public Int32? _ConductCopy;
		// The field [CONDUCTAPPENDIXTOPROPOSAL] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "CONDUCTAPPENDIXTOPROPOSAL")]
		public Int32? ConductAppendix
		{
			get
			{
				return _ConductAppendix;
			}
			set
			{
				if (_ConductAppendix != value)
				{
					SendPropertyChanging("ConductAppendix");
					ChangeTracker.RecordOriginalValue("ConductAppendix", _ConductAppendix);
					_ConductAppendix = value;
					SendPropertyChanged("ConductAppendix");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CONDUCTAPPENDIXTOPROPOSAL")]
		public Int32? _ConductAppendix;
		// The field [CONDUCTDELETEPROPOSAL] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "CONDUCTDELETEPROPOSAL")]
		public Int32? ConductDelete
		{
			get
			{
				return _ConductDelete;
			}
			set
			{
				if (_ConductDelete != value)
				{
					SendPropertyChanging("ConductDelete");
					ChangeTracker.RecordOriginalValue("ConductDelete", _ConductDelete);
					_ConductDelete = value;
					SendPropertyChanged("ConductDelete");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CONDUCTDELETEPROPOSAL")]
		public Int32? _ConductDelete;
		// The field [CONDUCTEXPORTIMPORTPROPOSAL] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "CONDUCTEXPORTIMPORTPROPOSAL")]
		public Int32? ConductExportImport
		{
			get
			{
				return _ConductExportImport;
			}
			set
			{
				if (_ConductExportImport != value)
				{
					SendPropertyChanging("ConductExportImport");
					ChangeTracker.RecordOriginalValue("ConductExportImport", _ConductExportImport);
					_ConductExportImport = value;
					SendPropertyChanged("ConductExportImport");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CONDUCTEXPORTIMPORTPROPOSAL")]
		public Int32? _ConductExportImport;
		// The field [REC_DATE] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				// Nullable DateTime comparison also treats null and a value as different, so
				// clearing a set date is recorded and notified.
				if (_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		// The field [CHG_DATE] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{
			get
			{
				return _ModifyDate;
			}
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
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		// The field [REC_USER] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{
			get
			{
				return _Creator;
			}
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
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		// The field [CHG_USER] that maps to the database is available referenced in the ColumnName.
		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{
			get
			{
				return _Modifier;
			}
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
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		#endregion //CustomFields

		/// <summary>
		/// Unlike the fields above, this property carries no DatabaseFieldMapping, yet it is
		/// serialized and goes through the same change-tracking setter.
		/// </summary>
		[DataMember]
		public string CreatorName
		{
			get
			{
				return _CreatorName;
			}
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
		public string _CreatorName;
		[DataMember]
		public string ModifierName
		{
			get
			{
				return _ModifierName;
			}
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
		public string _ModifierName;
		/// <summary>
		/// Explicit accessors forward to the private event so the class can test it for null and
		/// invoke it in SendPropertyChanged and SendPropertyChanging.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;
		/// <summary>
		/// Marks the entity Modified on any property change unless it is Added or Deleted, so an
		/// Added entity stays an insert and a Deleted one stays a delete. Example: Unchanged then
		/// setting RelatedTableName gives Modified, but Added stays Added. Reading ChangeTracker
		/// here creates the tracker if none exists yet.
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

		/// <summary>
		/// Raises the same event but leaves the tracker state untouched, so a change to this kind
		/// of property does not mark the entity Modified.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;
		/// <summary>
		/// Fires before the backing field changes, so handlers still read the old value.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if (_propertyChanging != null)
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		#endregion //Code for send notifications from the entity
		#region Tracking methods
		/// <summary>
		/// Is the tracker helps keep track of possible modifications on the entity for future updating on the datasource
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created on first access and bound to this entity as owner. The state-changing
				// handler is attached once, at creation.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging +=
						new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
				}
				return _changeTracker;
			}
			set
			{
				// Detaches the handler from the outgoing tracker before replacing it. A delegate
				// built from the same target and method compares equal, so removal works. If null
				// is assigned, the next get builds a fresh tracker.
				if (_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging -=
						new EventHandler<ObjectStateChangingEventArgs
						>(HandleObjectStateChanging);
				}
				_changeTracker = value;
				if (_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging +=
						new EventHandler<ObjectStateChangingEventArgs>
						(HandleObjectStateChanging);
				}
			}
		}


		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			if (e.NewState == ObjectState.Deleted)
			{
			}
		}
		#endregion // Tracking methods
		#region Serialization
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Without a tracker there are no original values to prune. The check uses the field,
			// so serialization does not create a tracker.
			if (_changeTracker == null)
			{
				return;
			}

			// Keys are collected first and removed afterwards, because removing entries while the
			// foreach enumerates OriginalValues would invalidate the enumerator.
			List<string> existObjectsWithChangeTracker = new List<string>();
			foreach (var originalValue in ChangeTracker.OriginalValues)
			{
				if (originalValue.Value is IObjectWithChangeTracker)
				{
					existObjectsWithChangeTracker.Add(originalValue.Key);
				}
			}

			existObjectsWithChangeTracker.ForEach((x) => ChangeTracker.OriginalValues.Remove(x));
		}

		/// <summary>
		/// True only between OnDeserializingMethod and OnDeserializedMethod, letting derived code
		/// tell restore-time assignments from real edits.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Expects the tracker to have been restored from its DataMember, which has Order 1000
			// and so comes after the other members. Owner is set back to this entity, then
			// tracking is switched on.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}
		#endregion // Serialization
		#region Locking methods
		/// <summary>
		/// Only the outermost call, when the counter goes from 0 to 1, saves the current tracking
		/// flag and stops tracking. Nested calls just increment.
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
			// Only the call that brings the counter back to 0 restores the saved flag. Example:
			// Begin, Begin, End, End moves the counter 1, 2, 1, 0, and tracking returns on the
			// last End. Calls must be balanced for the flag to come back.
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}

		public bool IsLockUpdate { get => lockUpdate != 0; }

		private ObjectChangeTracker _changeTracker;
		private int lockUpdate = 0;
		/// <summary>
		/// Holds the tracking flag captured by the outermost BeginUpdate, so EndUpdate restores the
		/// earlier setting rather than forcing tracking on.
		/// </summary>
		private bool oldChangeTrackingEnabled;

		#endregion // Locking methods
		/// <summary>
		/// Joins table and link field with a dot; string concatenation treats null as empty.
		/// Example: "T" and "F" give "T.F", and both null give ".".
		/// </summary>
		public string ComplementColumnReadable
		{
			get => ComplementTableName + "." + ComplementTableLinkFieldName;
		}

		public string RelatedColumnReadable
		{
			get => RelatedTableName + "." + RelatedTableLinkFieldName;
		}
	}
	#region Collection Class
	/// <summary>
	/// Typed container of ComplementTableItem; each constructor only forwards its argument to the
	/// LeegooBuilderContainer base.
	/// </summary>
	public class ComplementTables : LeegooBuilderContainer<ComplementTableItem>
	{
		public ComplementTables() : base() { }
		public ComplementTables(List<ComplementTableItem> list) : base(list) { }
		public ComplementTables(IEnumerable<ComplementTableItem> collection) : base(collection) { }
	}
	#endregion // Collection Class
}
