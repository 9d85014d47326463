/*
 * Holds one row of the STAMM_MATERIALDATA table as a self-tracking, serializable object. Each
 * mapped property setter compares the new value, raises PropertyChanging, records the old value in
 * the ObjectChangeTracker, stores the value and raises PropertyChanged, which also marks the
 * tracker Modified. The InternalElementID field and the Element navigation property are kept in
 * step with each other. Serialization hooks strip tracked objects from the original values before
 * writing, then reattach owners and re-enable tracking after reading. BeginUpdate and EndUpdate
 * pause tracking around batches of changes and can be nested.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region Datenklasse für die Tabelle "STAMM_MATERIALDATA"

	[DataContract]
	[DatabaseTableMappingAttribute("STAMM_MATERIALDATA")]
	public class StammMaterialDataItem : ICustomizableObjectWithChangeTracker, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		/// <summary>
		/// Serialized so calculation state travels with the item; OnDeserialized points its Owner
		/// back at the new instance.
		/// </summary>
		[DataMember]
		private CalculationFields _CalculationFields;
		/// <summary>
		/// This is not a data member, so a deserialized item has no repository until
		/// StammMaterialDataRepository is set.
		/// </summary>
		private IStammMaterialDataRepository stammMaterialDataRepository;

		#region Default Constructor

		public StammMaterialDataItem()
		{
		}

		#endregion

		#region Alternative Constructor

		public StammMaterialDataItem(IStammMaterialDataRepository stammMaterialDataRepository)
			: this()
		{
			this.stammMaterialDataRepository = stammMaterialDataRepository;
		}

		#endregion

		#region Properties

		public IList<CustomParam> CustomSqlInsertParams { get; set; }

		public IList<CustomParam> CustomSqlUpdateParams { get; set; }

		/// <summary>
		/// Created on first read with this item as owner, so reading it never yields null; a
		/// deserialized instance keeps the serialized object instead.
		/// </summary>
		public CalculationFields CalculationFields
		{
			get
			{
				if (_CalculationFields == null)
				{
					_CalculationFields = new CalculationFields(this);
				}
				return _CalculationFields;
			}
		}

		public IStammMaterialDataRepository StammMaterialDataRepository
		{
			get { return stammMaterialDataRepository; }
			set { stammMaterialDataRepository = value; }
		}

		#endregion

		#region Datenfelder

		#region _StammMaterialDataID

		/// <summary>
		/// This public backing field carries the same column mapping as the property, but writing
		/// it directly bypasses change notification and tracking.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "STAMM_MATERIALDATA_ID", IsPrimaryKey = true)]
		public Guid _StammMaterialDataID;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_MATERIALDATA_ID", IsPrimaryKey = true)]
		public Guid StammMaterialDataID
		{
			get { return _StammMaterialDataID; }
			set
			{
				// Only a real change goes further, so assigning the same key again never throws.
				if (_StammMaterialDataID != value)
				{
					SendPropertyChanging("StammMaterialDataID");
					// Once tracking is on, the key may change only in the Added state, and a
					// tracked Unchanged or Modified item throws here. PropertyChanging has already
					// fired at that point, so listeners can see a changing event for a change that
					// then fails.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Added)
						throw new InvalidOperationException("The property 'StammMaterialDataID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					_StammMaterialDataID = value;
					SendPropertyChanged("StammMaterialDataID");
				}
			}
		}

		#endregion

		#region _InternalElementID

		[DatabaseFieldMappingAttribute(DbField = "STAMM_BASE_ID")]
		public Guid? _InternalElementID;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "STAMM_BASE_ID")]
		public Guid? InternalElementID
		{
			get { return _InternalElementID; }
			set
			{
				if (_InternalElementID != value)
				{
					SendPropertyChanging("InternalElementID");
					// The prior ID is recorded before the Element reference is touched.
					ChangeTracker.RecordOriginalValue("InternalElementID", _InternalElementID);
					// This is skipped while deserializing, so an Element and ID read from the
					// stream are not cleared against each other.
					if (!IsDeserializing)
					{
						// Pointing the ID at another element drops the stale Element reference.
						// When the Element setter calls in here, the IDs already match, so the
						// reference survives.
						if ((Element != null) && (Element.InternalElementID != value))
							Element = null;
					}
					_InternalElementID = value;
					SendPropertyChanged("InternalElementID");
				}
			}
		}

		#endregion

		#region _SequentialNumber

		[DatabaseFieldMappingAttribute(DbField = "LFD")]
		public int? _SequentialNumber;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "LFD")]
		public int? SequentialNumber
		{
			get { return _SequentialNumber; }
			set
			{
				// As with the other scalar columns, an equal value does nothing, so no original
				// value is recorded and the state stays as it is.
				if (_SequentialNumber != value)
				{
					SendPropertyChanging("SequentialNumber");
					ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
					_SequentialNumber = value;
					SendPropertyChanged("SequentialNumber");
				}
			}
		}
		#endregion

		#region _MaterialDataID

		/// <summary>
		/// The column width of 25 is only declared by the attribute; the setter does not check the
		/// length.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "ID")]
		[DatabaseFieldSizeAttribute(25)]
		public string _MaterialDataID;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "ID")]
		[DatabaseFieldSizeAttribute(25)]
		public string MaterialDataID
		{
			get { return _MaterialDataID; }
			set
			{
				if (_MaterialDataID != value)
				{
					SendPropertyChanging("MaterialDataID");
					ChangeTracker.RecordOriginalValue("MaterialDataID", _MaterialDataID);
					_MaterialDataID = value;
					SendPropertyChanged("MaterialDataID");
				}
			}
		}
		#endregion

		#region _Description

		[DatabaseFieldMappingAttribute(DbField = "BENENNUNG")]
		[DatabaseFieldSizeAttribute(255)]
		public string _Description;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "BENENNUNG")]
		[DatabaseFieldSizeAttribute(255)]
		public string Description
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
		#endregion

		#region _Remark

		[DatabaseFieldMappingAttribute(DbField = "BEMERKUNG")]
		[DatabaseFieldSizeAttribute(255)]
		public string _Remark;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "BEMERKUNG")]
		[DatabaseFieldSizeAttribute(255)]
		public string Remark
		{
			get { return _Remark; }
			set
			{
				if (_Remark != value)
				{
					SendPropertyChanging("Remark");
					ChangeTracker.RecordOriginalValue("Remark", _Remark);
					_Remark = value;
					SendPropertyChanged("Remark");
				}
			}
		}
		#endregion

		#region _Quantity

		[DatabaseFieldMappingAttribute(DbField = "MENGE")]
		public double? _Quantity;

		[DataMember]
		[DatabaseFieldMappingAttribute(DbField = "MENGE")]
		public double? Quantity
		{
			get { return _Quantity; }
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
		#endregion

		#region _CreateDate

		[DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
		public DateTime? _CreateDate;

		[DataMember]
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
		#endregion

		#region _ModifyDate

		[DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;

		[DataMember]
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
		#endregion

		#region _Creator

		[DatabaseFieldMappingAttribute(DbField = "REC_USER")]
		public Guid? _Creator;

		[DataMember]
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
		#endregion

		#region _Modifier

		[DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
		public Guid? _Modifier;

		[DataMember]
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
		#endregion

		#region _CreatorName

		/// <summary>
		/// Unlike Creator, this has no column mapping and is a data member only, yet a change still
		/// records an original value and marks the item Modified.
		/// </summary>
		public string _CreatorName;

		[DataMember]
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
		#endregion

		#region _ModifierName

		public string _ModifierName;

		[DataMember]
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
		#endregion

		#region _Element

		/// <summary>
		/// This is not a data member, so the navigation object is not serialized and only
		/// InternalElementID travels.
		/// </summary>
		private Element _Element;

		public virtual Element Element
		{
			get { return _Element; }
			set
			{
				if (_Element != value)
				{
					SendPropertyChanging("Element");
					var oldValue = _Element;
					// The reference is stored before the ID is synced, so the nested
					// InternalElementID setter sees matching IDs and leaves Element in place.
					_Element = value;
					if (!IsDeserializing)
					{
						if (Element != null)
						{
							InternalElementID = _Element.InternalElementID;
						}
						else
						{
							// Clearing the reference also clears the foreign key: Element = null
							// sets InternalElementID to null, and that setter records the old ID.
							InternalElementID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// Setting Element back to its recorded original removes the entry
							// instead of recording again, so going from A to B and back to A
							// leaves no pending Element change.
							if (ChangeTracker.OriginalValues.ContainsKey("Element") &&
								(ChangeTracker.OriginalValues["Element"] == Element))
							{
								ChangeTracker.OriginalValues.Remove("Element");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("Element", oldValue);
							}
							// A newly attached element starts tracking, so its own edits are
							// recorded too.
							if ((Element != null) && !Element.ChangeTracker.ChangeTrackingEnabled)
								Element.StartTracking();
						}
					}
					// Navigation changes raise PropertyChanged without touching the state; outside
					// deserialization the state change comes through the InternalElementID setter.
					SendNavigationPropertyChanged("Element");
				}
			}
		}
		#endregion

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		private event PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Any scalar change turns an Unchanged item into Modified. Added and Deleted are kept, so
		/// a later edit never downgrades them to Modified.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((ChangeTracker.State != ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Added) &&
				(ChangeTracker.State != ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Deleted))
			{
				ChangeTracker.State = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Modified;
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

		#endregion

		#region INotifyPropertyChanging implementaiton

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}

		private event PropertyChangingEventHandler _propertyChanging;

		protected virtual void SendPropertyChanging(String propertyName)
		{
			if (_propertyChanging != null)
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region ObjectChangeTracker

		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Order 1000 places the tracker after the other data members in the serialized order.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			// Created lazily and subscribed to state changes; the setter moves that subscription
			// when another tracker, such as a deserialized one, replaces it.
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

		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}

		#endregion

		#region Serializer

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Returning when no tracker exists avoids creating one just to serialize.
			if (_changeTracker == null) return;
			var itemsToRemove = new List<string>();
			// Tracked objects among the original values, such as a previous Element, are removed
			// before writing, and the removal also applies to this in-memory tracker.
			foreach (var item in ChangeTracker.OriginalValues)
				if (item.Value is IObjectWithChangeTracker)
					itemsToRemove.Add(item.Key);
			itemsToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}

		#endregion
		#region Deserializer function

		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// This runs before members are read, so setters called by the serializer skip the
			// Element and ID syncing.
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Owners are reattached first, then the flag is cleared, and only then is tracking
			// switched on, leaving the item ready for later edits to be tracked.
			_changeTracker.Owner = this;
			OnDeserialized(context);
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		void OnDeserialized(StreamingContext context)
		{
			if (_CalculationFields != null)
				_CalculationFields.Owner = this;
		}

		#endregion

		#region Update Operations

		/// <summary>
		/// Nesting depth of BeginUpdate calls; tracking stays paused while it is above zero.
		/// </summary>
		private int lockUpdate = 0;
		private bool oldChangeTrackingEnabled;

		public virtual void BeginUpdate()
		{
			// Only the outermost call saves and stops tracking. For example, with Begin, Begin,
			// End, End the saved flag is restored only on the second End.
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
				// Restores the flag saved by the outermost BeginUpdate, so an item that was
				// untracked before stays untracked.
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}

		public bool IsLockUpdate
		{
			get
			{
				return lockUpdate != 0;
			}
		}

		#endregion
	}
	#endregion
}
