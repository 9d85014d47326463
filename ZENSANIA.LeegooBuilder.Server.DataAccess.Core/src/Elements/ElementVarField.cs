/*
 * Holds one STAMM_BASEVARFIELD row, an integer field type and a string value tied to an element,
 * as a data-contract object with change tracking. Each mapped property setter raises
 * PropertyChanging, records the old value in the ObjectChangeTracker, stores the value and raises
 * PropertyChanged, which also marks the object Modified. InternalElementID and the Element
 * navigation keep each other in step, but only outside deserialization, which the OnDeserializing
 * and OnDeserialized callbacks bracket. BeginUpdate and EndUpdate suspend tracking for batched
 * edits and must be called in pairs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	#region gen_clazz Klasse
	[IsScriptRelevant]
	[DataContract]
	[DatabaseTableMapping("STAMM_BASEVARFIELD")]
	public class ElementVarField : INotifyPropertyChanging, INotifyPropertyChanged, IObjectWithChangeTracker, IControlFields
	{
	/// <summary>
	/// Only stored here and exposed through ElementVarFieldsRepository; no other member of the
	/// class reads it.
	/// </summary>
	IElementVarFieldsRepository elementVarFieldsRepository;

		#region gen_members file:\Templates\gentool\templates\CodeGenerationEngine\ClassMembers.t4 
		/// <summary>
		/// These public fields carry the database mappings and back the properties below; writing
		/// them directly skips notifications, original-value recording and the Element/ID syncing.
		/// </summary>
		[DatabaseFieldMappingAttribute(DbField = "STAMM_BASEVARFIELD_ID", IsPrimaryKey = true)]
		public Guid _ElementVarfieldID ;  
		[DatabaseFieldMappingAttribute(DbField = "STAMM_BASE_ID")]
		public Guid? _InternalElementID ;  
		[DatabaseFieldMappingAttribute(DbField = "VARFIELD")]
		public int? _VarFieldType ;  
		[DatabaseFieldMappingAttribute(DbField = "VARDATA")]
		[DatabaseFieldSize(4000)]
		public string _VarFieldData ;  
		[DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
		public DateTime? _CreateDate ;  
		[DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate ;  
		[DatabaseFieldMappingAttribute(DbField = "REC_USER")]
		public Guid? _Creator ;  
		[DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
		public Guid? _Modifier ;  
		/// <summary>
		/// CreatorName and ModifierName have no column mapping and reach the wire only through
		/// their DataMember properties.
		/// </summary>
		public string _CreatorName ;  
		public string _ModifierName ;  
		#endregion
		#region gen_navigation_members file:\Templates\gentool\templates\CodeGenerationEngine\ClassMembers.t4
		private Element _Element;  
		#endregion

		/// <summary>
		/// Created lazily by the ChangeTracker getter, so the first setter call that touches the
		/// tracker creates it.
		/// </summary>
		private ObjectChangeTracker _changeTracker;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled holds the tracking state
		/// saved by the outermost call.
		/// </summary>
		private int lockUpdate;
		private bool oldChangeTrackingEnabled;

		public ElementVarField(){ }
		public ElementVarField(IElementVarFieldsRepository elementVarFieldsRepository)
			:this()
		{
			this.elementVarFieldsRepository = elementVarFieldsRepository;
		}

        public IElementVarFieldsRepository ElementVarFieldsRepository
        {
            get { return elementVarFieldsRepository; }
            set { elementVarFieldsRepository = value; }
        }
		#region gen_props file:\Templates\gentool\templates\CodeGenerationEngine\ClassProperties.t4

		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_BASEVARFIELD_ID", IsPrimaryKey = true)]
		public Guid ElementVarfieldID
		{
			get
			{
				return _ElementVarfieldID;
			}
			set
			{
				if(_ElementVarfieldID!=value)
				{
					SendPropertyChanging("ElementVarfieldID");
						// The key may change only while tracking is off or the object is Added;
						// PropertyChanging has already been raised when this throws, and no
						// original value is recorded for the key.
						if(ChangeTracker.ChangeTrackingEnabled && 
ChangeTracker.State != ObjectState.Added)
							throw new InvalidOperationException("The property 'ElementVarfieldID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
						_ElementVarfieldID = value;
					SendPropertyChanged("ElementVarfieldID");
				}
			}
		}
		
		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
		public Guid? InternalElementID
		{
			get
			{
				return _InternalElementID;
			}
			set
			{
				if(_InternalElementID!=value)
				{
					SendPropertyChanging("InternalElementID");
					ChangeTracker.RecordOriginalValue("InternalElementID", _InternalElementID);
					// While deserializing, members arrive in serializer order, so the ID must not
					// clear an Element restored earlier.
					if(!IsDeserializing)
					{
						// Example: with Element.InternalElementID A, setting B clears Element; the
						// Element setter then sets this property to null in a nested call, which
						// also records A, and the outer call finally stores B, leaving B, no
						// Element and two PropertyChanged events.
						if (this.Element != null && (!value.HasValue || this.Element.InternalElementID != value))
							this.Element = null;
					}
					_InternalElementID = value;
					SendPropertyChanged("InternalElementID");
				}
			}
		}
		
		[DataMember]
		[DatabaseFieldMapping(DbField = "VARFIELD")]
		public int? VarFieldType
		{
			get
			{
				return _VarFieldType;
			}
			set
			{
				if(_VarFieldType!=value)
				{
					SendPropertyChanging("VarFieldType");
					ChangeTracker.RecordOriginalValue("VarFieldType", _VarFieldType);
					_VarFieldType = value;
					SendPropertyChanged("VarFieldType");
				}
			}
		}
		
		[DataMember]
		[DatabaseFieldMapping(DbField = "VARDATA")]
		[DatabaseFieldSize(4000)]
		public string VarFieldData
		{
			get
			{
				return _VarFieldData;
			}
			set
			{
				if(_VarFieldData!=value)
				{
					SendPropertyChanging("VarFieldData");
					ChangeTracker.RecordOriginalValue("VarFieldData", _VarFieldData);
					_VarFieldData = value;
					SendPropertyChanged("VarFieldData");
				}
			}
		}
		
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
				if(_CreateDate!=value)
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
			get
			{
				return _ModifyDate;
			}
			set
			{
				if(_ModifyDate!=value)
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
			get
			{
				return _Creator;
			}
			set
			{
				if(_Creator!=value)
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
			get
			{
				return _Modifier;
			}
			set
			{
				if(_Modifier!=value)
				{
					SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
				
		[DataMember]
		public string CreatorName
		{
			get
			{
				return _CreatorName;
			}
			set
			{
				if(_CreatorName!=value)
				{
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					SendPropertyChanged("CreatorName");
				}
			}
		}
				
		[DataMember]
		public string ModifierName
		{
			get
			{
				return _ModifierName;
			}
			set
			{
				if(_ModifierName!=value)
				{
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
		}
				#endregion
		#region gen_navigation_props file:\Templates\gentool\templates\CodeGenerationEngine\ClassProperties.t4

		
		public virtual Element Element
		{
			get
			{
				return _Element;
			}
			set
			{
				if(_Element != value)
				{
					SendPropertyChanging("Element");
					var oldValue = _Element;
					// The field is set before syncing so the nested InternalElementID setter sees
					// the new Element, whose ID matches, and does not clear it again.
					_Element = value;

					if(!IsDeserializing)
					{
						if(this.Element != null)
							this.InternalElementID = _Element.InternalElementID;
						else
							this.InternalElementID = null;

						if(this.ChangeTracker.ChangeTrackingEnabled)
						{
							// Setting Element back to its recorded original drops the entry, so a
							// revert leaves no pending Element change; otherwise the previous
							// Element is recorded.
							if(this.ChangeTracker.OriginalValues.ContainsKey("Element") && 
								this.ChangeTracker.OriginalValues["Element"] == this.Element)
								this.ChangeTracker.OriginalValues.Remove("Element");
							else
								this.ChangeTracker.RecordOriginalValue("Element", oldValue);
							// A newly attached Element is put under tracking too when this object
							// is tracked.
							if(this.Element != null && !this.Element.ChangeTracker.ChangeTrackingEnabled)
								this.Element.StartTracking();
						}
					}
                    
        // Unlike SendPropertyChanged this does not mark the object Modified, though the
        // InternalElementID change made above does.
        SendNavigationPropertyChanged("Element");
        }
        }
				}
				#endregion
		#region gen_parent

		#endregion
		#region gen_child

		#endregion

		#region gen_event

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Sets Modified whether or not tracking is enabled, but Added and Deleted keep their
		/// state; listeners run after the state change.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
				ChangeTracker.State = ObjectState.Modified;
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises the event without touching the tracker state.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if (_propertyChanging != null)
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}

		#endregion

		#region ChangeTracking

		/// <summary>
		/// Order 1000 places the tracker after the data members, so on deserialization any tracker
		/// the setters created lazily is replaced by the one sent.
		/// </summary>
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
				// Moves the state-change subscription to the new tracker so only the current
				// tracker stays subscribed.
				if (_changeTracker != null)
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				_changeTracker = value;
				if (_changeTracker != null)
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			}
		}

		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			_ = e.NewState;
		}

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Returns without creating a tracker when none exists.
			if (_changeTracker == null)
				return;

			// Original values that are tracked objects, such as a previous Element, are removed
			// from the live tracker, so they stay gone after serializing; keys are collected first
			// because the dictionary cannot change while it is enumerated.
			var keysToRemove = new List<string>();
			foreach (var pair in ChangeTracker.OriginalValues)
			{
				if (pair.Value is IObjectWithChangeTracker)
					keysToRemove.Add(pair.Key);
			}
			keysToRemove.ForEach(key => ChangeTracker.OriginalValues.Remove(key));
		}

		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// While set, the InternalElementID and Element setters skip syncing each other, so
			// members restored in any order keep their sent values.
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// When no tracker was sent with the object, the property creates one here. Tracking
			// is turned on only after IsDeserializing is cleared.
			ChangeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}

		public virtual void BeginUpdate()
		{
			// Only the outermost call saves the tracking state and stops tracking; Begin, Begin,
			// End leaves tracking off, and the second End restores it.
			if (lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}

		public virtual void EndUpdate()
		{
			// Each call must pair with an earlier BeginUpdate; the saved state comes back only
			// when the count returns to zero.
			if (--lockUpdate == 0)
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
		}

		public bool IsLockUpdate
		{
			get { return lockUpdate != 0; }
		}

		#endregion

		#region gen_clone
		
		#endregion
	}
	#endregion

}
