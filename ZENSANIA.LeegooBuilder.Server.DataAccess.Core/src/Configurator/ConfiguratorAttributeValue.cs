/*
 * Holds one selectable value of a configurator attribute as a change-tracked entity whose fields
 * map to table columns through DatabaseFieldMapping. Each scalar setter follows the same order: it
 * raises PropertyChanging, records the old value in the ObjectChangeTracker, stores the new value,
 * then calls SendPropertyChanged, which also marks the object Modified unless it is Added or
 * Deleted. The ConfiguratorAttribute and StammImageItem navigation properties are kept in step
 * with the ConfiguratorAttributeID and ImageID keys in both directions. Serialization callbacks
 * strip entity references from the original values and re-enable tracking after deserialization.
 * BeginUpdate and EndUpdate suspend tracking under a nesting counter.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization; 
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;



using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{  
    [DataContract()]
    [DatabaseTableMapping("FO_MERKMALVAL")]
	public class ConfiguratorAttributeValue : IObjectWithChangeTracker , INotifyPropertyChanging,  INotifyPropertyChanged	, IControlFields	 , IBaseControlFields	 
	{
		/// <summary>
		/// Set by the second constructor or through the ConfiguratorAttributeValuesRepository
		/// property.
		/// </summary>
		private IConfiguratorAttributeValuesRepository configuratorAttributeValuesRepository; 

		/// <summary>
		/// These backing fields are public and carry the same column mappings as their properties,
		/// so writing one directly bypasses change notification and original-value recording.
		/// </summary>
		[DatabaseFieldMapping(DbField = "FO_MERKMALVAL_ID", IsPrimaryKey = true)]
		public global::System.Guid _AttributeValueID;
		[DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
		public global::System.Guid? _ConfiguratorAttributeID;
		[DatabaseFieldMapping(DbField = "LFDW")]
		public global::System.Int32? _SequentialNumber;
		[DatabaseFieldMapping(DbField = "MWERT")]
		[DatabaseFieldSize(120)]
		public global::System.String _AttributeValue;
		/// <summary>
		/// Stored as a number; IsDefaultValue treats exactly 1 as true.
		/// </summary>
		[DatabaseFieldMapping(DbField = "DEFAU")]
		public global::System.Int32? _IsDefault;
		[DatabaseFieldMapping(DbField = "COMMENT_")]
		[DatabaseFieldSize(500)]
		public global::System.String _Comment;
		[DatabaseFieldMapping(DbField = "NOTMULTISELECTABLE")]
		public global::System.Int32? _NotMultiSelectable;
		[DatabaseFieldMapping(DbField = "GUEVON")]
		[DatabaseFieldSize(5)]
		public global::System.String _ValidFrom;
		[DatabaseFieldMapping(DbField = "GUEBIS")]
		[DatabaseFieldSize(5)]
		public global::System.String _ValidTo;
		[DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
		public global::System.Guid? _ImageID;
		[DatabaseFieldMapping(DbField = "FILEDATA")]
		[DatabaseFieldSize(-1)]
		public global::System.Byte[] _FileData;
		[DatabaseFieldMapping(DbField = "FILEDATAKZ")]
		public global::System.Int32? _FileDataStatus;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public global::System.DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public global::System.DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public global::System.Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public global::System.Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "FLAGS")]
		public global::System.Int32? _flags;

		/// <summary>
		/// Navigation objects have no column mapping; the ConfiguratorAttribute and StammImageItem
		/// setters keep them consistent with the key fields.
		/// </summary>
		private ConfiguratorAttribute _ConfiguratorAttribute;
		private StammImageItem _StammImageItem;
		private ConfiguratorAttributeValueDictionary _Dictionary;
		private GlobalAttributes _GlobalAttributes;
		private ObjectChangeTracker _changeTracker;
		
	    /// <summary>
	    /// Only a stored 1 reads as true, so null or any other number reads as false. The setter
	    /// writes 1 or 0 through NotMultiSelectable, which means change tracking applies.
	    /// </summary>
	    public bool IsNotMultiselectable
		{
			get
			{ 
			   return (NotMultiSelectable ?? 0) == 1;
			}
			
			set 
		    {
			   NotMultiSelectable = (value==true?1:0);
		    }
		}

		 /// <summary>
		 /// Only a stored 1 reads as true, so null or any other number reads as false.
		 /// </summary>
		 public bool IsDefaultValue
		{
			get
			{ 
			   return (IsDefault ?? 0) == 1;
			}
			
			set 
		    {
			   IsDefault = (value == true ? 1 : 0);
				
				// only prohibit multiple default values if the attribute is not multiselectable!
				if (ConfiguratorAttribute != null && !ConfiguratorAttribute.IsMultiselect && value )
				{
					foreach (var attrVal in ConfiguratorAttribute.ConfiguratorAttributeValues)
					{
						if (attrVal != this)
						{
							attrVal.IsDefaultValue = false;
						}
					}
				}
				// Raised even when IsDefault did not change. It therefore also marks each cleared
				// sibling Modified unless that sibling is Added or Deleted.
				SendPropertyChanged("IsDefaultValue");
		    }
		}
		
		
		
		
		
		/// <summary>
		/// Plain auto-property with no notification; it is the only source for Description.
		/// </summary>
		public ConfiguratorAttributeValueDictionaryEntry CurrentDictionaryEntry { get; set; }     
		
	    
		public String Description
        {
            get 
            {
				// With no entry, reading Description gives an empty string and assigning to it is
				// ignored.
				if (CurrentDictionaryEntry != null)  
				{
					return CurrentDictionaryEntry.Description;
				}
				return "";  
			}
            set
            {
              if(CurrentDictionaryEntry != null)  
			  {
                  CurrentDictionaryEntry.Description = value;
			  }
            }
        }
		
		public bool IsNotDeleted
		{
			get
			{
				// True for every state other than Deleted, including Added.
				return !(this.State() == ObjectState.Deleted);
			}
		}
		
/// <summary>
/// returns the attribute value, or the default text if no value is set
/// </summary>
	public override string ToString() 
   	{
			// Only a null AttributeValue falls back to the type's default text; an empty string is
			// returned as is.
			return this.AttributeValue ?? base.ToString();
	}


/// <summary>
	/// returns the flags as the corresponding enum type
	/// </summary>
	public ConfiguratorAttributeValueFlag FlagsEnum
	{
		get
		{
			// A null Flags reads as None. The setter always stores a number, so Flags is non-null
			// after any assignment.
			return this.Flags.HasValue ? (ConfiguratorAttributeValueFlag) this.Flags.Value : ConfiguratorAttributeValueFlag.None;
		}
		set
		{
			this.Flags = (int) value;
		}
	}

	/// <summary>
	/// Indicates whether the special value flag is set
	/// </summary>
	public bool IsSpecialValue
	{
		get
		{
			return FlagsEnum.HasFlag(ConfiguratorAttributeValueFlag.SpecialValue);
		}
		set
		{
			if (value)
			{
				// The compound assignment reads FlagsEnum, sets or clears the bit and writes back
				// through Flags, which raises its own Flags notifications. Example: Flags null
				// reads as None, so setting true stores (int)SpecialValue.
				FlagsEnum |= ConfiguratorAttributeValueFlag.SpecialValue;
			}
			else
			{
				FlagsEnum &= ~ConfiguratorAttributeValueFlag.SpecialValue;
			}
			this.SendPropertyChanged("IsSpecialValue");
		}
	}


/// <summary>
/// initializes the flags such that no flag is set
/// </summary>
	public ConfiguratorAttributeValue()
	{
		// Goes through the Flags setter because the field starts null. That creates the change
		// tracker and hands the null original to RecordOriginalValue.
		Flags = 0;
		 
	}

	/// <summary>
	/// Chains to the parameterless constructor, so Flags is initialised here too.
	/// </summary>
	public ConfiguratorAttributeValue(IConfiguratorAttributeValuesRepository configuratorAttributeValuesRepository) : this()
	{
		this.configuratorAttributeValuesRepository = configuratorAttributeValuesRepository;
	}

	public IConfiguratorAttributeValuesRepository ConfiguratorAttributeValuesRepository
	{
		get
		{
			return configuratorAttributeValuesRepository;
		}

		set
		{
			configuratorAttributeValuesRepository = value;
		}
	}


		#region INotifyPropertyChanged support
		
		/// <summary>
		/// Handlers are kept in the NonSerialized delegate fields declared near the end of the
		/// class.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				propertyChangedHandlers += value;
			}
			remove
			{
				propertyChangedHandlers -= value;
			}
		}
		protected virtual void SendPropertyChanged (String propertyName)
		{
			// The state is only moved to Modified, so a new or deleted object keeps its state. The
			// event is raised after the state change.
			if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
				this.ChangeTracker.State = ObjectState.Modified;
			if ((propertyChangedHandlers != null))
				propertyChangedHandlers(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Unlike SendPropertyChanged, this does not change the object state. Swapping a navigation
		/// object alone marks it Modified only through the key setter it calls.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(string propertyName)
		{
			if ((propertyChangedHandlers != null))
				propertyChangedHandlers(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

		#region INotifyPropertyChanging support

		public event PropertyChangingEventHandler PropertyChanging
		{
			add
			{
				propertyChangingHandlers += value;
			}
			remove
			{
				propertyChangingHandlers -= value;
			}
		}
		protected virtual void SendPropertyChanging (string propertyName)
		{
			if ((propertyChangingHandlers != null))
				propertyChangingHandlers(this, new PropertyChangingEventArgs(propertyName));
		}
		#endregion
		
		#region Private change tracker

		/// <summary>
		/// Created on first access and subscribed to HandleObjectStateChanging. With Order 1000 it
		/// is serialized after the members that have no explicit order.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker {
			get
			{
				if (_changeTracker == null) {
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				// The handler moves from the old tracker to the new one, so only the current
				// tracker calls back.
				if (_changeTracker != null) {
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}
				_changeTracker = value;
				if (_changeTracker != null) {
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
			}
		}

		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Returning early avoids creating a tracker through the getter just to serialize it.
			if (_changeTracker == null)
				return;
			
			// Original values that are tracked entities are removed, such as those recorded by the
			// navigation setters, so related objects are not serialized through this map. Names
			// are collected first so the collection is not modified while it is being enumerated.
			List<string> originalValueNames = new List<string>();
			foreach (KeyValuePair<string, object> pair in ChangeTracker.OriginalValues) {
				if (pair.Value is IObjectWithChangeTracker) {
					originalValueNames.Add(pair.Key);
				}
			}
			
			originalValueNames.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}
		
		/// <summary>
		/// While true, the key and navigation setters skip their mutual synchronisation, because
		/// members arrive one by one during deserialization.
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
			// Binds the deserialized tracker to this instance, then re-enables tracking once
			// IsDeserializing is cleared.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}
		
		#endregion

		#region Extension methods
		/// <summary>
		/// Calls nest: only the outermost call saves the tracking flag and stops tracking. Example:
		/// Begin, Begin, End, End moves lockUpdate through 1, 2, 1, 0, and tracking is restored
		/// only at the last End.
		/// </summary>
		public virtual void BeginUpdate()
		{
      		if (lockUpdate++ != 0)
				return;
			
			oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
			this.StopTracking();
		}
		
		public virtual void EndUpdate()
		{
			if (--lockUpdate != 0)
				return;
			
			this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
		}
      public bool IsLockUpdate
      {
         get
         {
            return (lockUpdate != 0);
         }
      }
		#endregion
		// Primitive Properties
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "FO_MERKMALVAL_ID", IsPrimaryKey = true)]
		public global::System.Guid  AttributeValueID 
		{
			get
			{
				return _AttributeValueID;
			}
			set
			{
				if(_AttributeValueID != value)
				{
					SendPropertyChanging("AttributeValueID");
					// PropertyChanging has already been raised when this throws. No original value
					// is recorded for the key.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
					{
						throw new global::System.InvalidOperationException("The property 'AttributeValueID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
                    _AttributeValueID = value;
					SendPropertyChanged("AttributeValueID");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
		public global::System.Guid?  ConfiguratorAttributeID 
		{
			get
			{
				return _ConfiguratorAttributeID;
			}
			set
			{
				if(_ConfiguratorAttributeID != value)
				{
					SendPropertyChanging("ConfiguratorAttributeID");
					ChangeTracker.RecordOriginalValue("ConfiguratorAttributeID", _ConfiguratorAttributeID);
					if (!IsDeserializing)
					{
						// A key that no longer matches the loaded attribute clears it. The
						// navigation setter then writes a null key through this setter, and the
						// assignment below stores the requested value last. Example: setting X
						// while the attribute has Y records and notifies an intermediate null, and
						// the final value is X.
						if (this.ConfiguratorAttribute != null && this.ConfiguratorAttribute.ConfiguratorAttributeID != value)
						{
							this.ConfiguratorAttribute = null;
						}
					}
	                _ConfiguratorAttributeID = value;
					SendPropertyChanged("ConfiguratorAttributeID");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "LFDW")]
		public global::System.Int32?  SequentialNumber 
		{
			get
			{
				return _SequentialNumber;
			}
			set
			{
				if(_SequentialNumber != value)
				{
					SendPropertyChanging("SequentialNumber");
					ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
					SendPropertyChanged("SequentialNumber");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldSize(120)]
		[DatabaseFieldMapping(DbField = "MWERT")]
		public global::System.String  AttributeValue 
		{
			get
			{
				return _AttributeValue;
			}
			set
			{
				// Strings compare by value, so assigning an equal string is a no-op.
				if(_AttributeValue != value)
				{
					SendPropertyChanging("AttributeValue");
					ChangeTracker.RecordOriginalValue("AttributeValue", _AttributeValue);
                    _AttributeValue = value; 
					SendPropertyChanged("AttributeValue");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "DEFAU")]
		public global::System.Int32?  IsDefault 
		{
			get
			{
				return _IsDefault;
			}
			set
			{
				if(_IsDefault != value)
				{
					SendPropertyChanging("IsDefault");
					ChangeTracker.RecordOriginalValue("IsDefault", _IsDefault);
                    _IsDefault = value;
					SendPropertyChanged("IsDefault");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldSize(500)]
		[DatabaseFieldMapping(DbField = "COMMENT_")]
		public global::System.String  Comment 
		{
			get
			{
				return _Comment;
			}
			set
			{
				if(_Comment != value)
				{
					SendPropertyChanging("Comment");
					ChangeTracker.RecordOriginalValue("Comment", _Comment);
                    _Comment = value;
					SendPropertyChanged("Comment");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "NOTMULTISELECTABLE")]
		public global::System.Int32?  NotMultiSelectable 
		{
			get
			{
				return _NotMultiSelectable;
			}
			set
			{
				if(_NotMultiSelectable != value)
				{
					SendPropertyChanging("NotMultiSelectable");
					ChangeTracker.RecordOriginalValue("NotMultiSelectable", _NotMultiSelectable);
                    _NotMultiSelectable = value;
					SendPropertyChanged("NotMultiSelectable");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldSize(5)]
		[DatabaseFieldMapping(DbField = "GUEVON")]
		public global::System.String  ValidFrom 
		{
			get
			{
				return _ValidFrom;
			}
			set
			{
				if(_ValidFrom != value)
				{
					SendPropertyChanging("ValidFrom");
					ChangeTracker.RecordOriginalValue("ValidFrom", _ValidFrom);
                    _ValidFrom = value; 
					SendPropertyChanged("ValidFrom");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldSize(5)]
		[DatabaseFieldMapping(DbField = "GUEBIS")]
		public global::System.String  ValidTo 
		{
			get
			{
				return _ValidTo;
			}
			set
			{
				if(_ValidTo != value)
				{
					SendPropertyChanging("ValidTo");
					ChangeTracker.RecordOriginalValue("ValidTo", _ValidTo);
                    _ValidTo = value; 
					SendPropertyChanged("ValidTo");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
		public global::System.Guid?  ImageID 
		{
			get
			{
				return _ImageID;
			}
			set
			{
				if(_ImageID != value)
				{
					SendPropertyChanging("ImageID");
					ChangeTracker.RecordOriginalValue("ImageID", _ImageID);
					if (!IsDeserializing)
					{
						// Same clearing and intermediate-null sequence as ConfiguratorAttributeID.
						if (this.StammImageItem != null && this.StammImageItem.ImageID != value)
						{
							this.StammImageItem = null;
						}
					}
	                _ImageID = value;
					SendPropertyChanged("ImageID");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldSize(-1)]
		[DatabaseFieldMapping(DbField = "FILEDATA")]
		public global::System.Byte[]  FileData 
		{
			get
			{
				return _FileData;
			}
			set
			{
				// Arrays compare by reference. A new array with equal bytes counts as a change,
				// while editing the existing array in place raises nothing.
				if(_FileData != value)
				{
					SendPropertyChanging("FileData");
					ChangeTracker.RecordOriginalValue("FileData", _FileData);
                    _FileData = value; 
					SendPropertyChanged("FileData");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "FILEDATAKZ")]
		public global::System.Int32?  FileDataStatus 
		{
			get
			{
				return _FileDataStatus;
			}
			set
			{
				if(_FileDataStatus != value)
				{
					SendPropertyChanging("FileDataStatus");
					ChangeTracker.RecordOriginalValue("FileDataStatus", _FileDataStatus);
                    _FileDataStatus = value;
					SendPropertyChanged("FileDataStatus");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public global::System.DateTime?  CreateDate 
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				if(_CreateDate != value)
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
		public global::System.DateTime?  ModifyDate 
		{
			get
			{
				return _ModifyDate;
			}
			set
			{
				if(_ModifyDate != value)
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
		public global::System.Guid?  Creator 
		{
			get
			{
				return _Creator;
			}
			set
			{
				if(_Creator != value)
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
		public global::System.Guid?  Modifier 
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if(_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
				
		}
		
		[DataMember]  
		[DatabaseFieldMapping(DbField = "FLAGS")]
		public global::System.Int32?  Flags 
		{
			get
			{
				return _flags;
			}
			set
			{
				if(_flags != value)
				{
					SendPropertyChanging("Flags");
					ChangeTracker.RecordOriginalValue("Flags", _flags);
                    _flags = value;
					SendPropertyChanged("Flags");
				}
			}
				
		}
		
		/// <summary>
		/// Has no column mapping and is only a data member; it is otherwise tracked like the mapped
		/// properties.
		/// </summary>
		[DataMember]  
		
		public global::System.String  CreatorName 
		{
			get
			{
				return _CreatorName;
			}
			set
			{
				if(_CreatorName != value)
				{
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value; 
					SendPropertyChanged("CreatorName");
				}
			}
				
		}
		
		[DataMember]  
		
		public global::System.String  ModifierName 
		{
			get
			{
				return _ModifierName;
			}
			set
			{
				if(_ModifierName != value)
				{
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value; 
					SendPropertyChanged("ModifierName");
				}
			}
				
		}
		
		
		// Navigation Properties
		  
		public virtual ConfiguratorAttribute ConfiguratorAttribute
		{
			get
			{
				return _ConfiguratorAttribute;
			}
            set
			{
				if(_ConfiguratorAttribute != value)
				{
					SendPropertyChanging("ConfiguratorAttribute");
					var oldValue = _ConfiguratorAttribute;
                    // The field is assigned before the key is synced. That way the
                    // ConfiguratorAttributeID setter sees a matching attribute and does not clear
                    // it again.
                    _ConfiguratorAttribute = value;
					
					if (!IsDeserializing)
					{
						if (ConfiguratorAttribute != null)
						{
							ConfiguratorAttributeID = _ConfiguratorAttribute.ConfiguratorAttributeID;
						}
						else
						{
							ConfiguratorAttributeID = null;
						}
						
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// Assigning back the object recorded as original drops that record
							// instead of storing another one.
							if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttribute") 
								&& (ChangeTracker.OriginalValues["ConfiguratorAttribute"] == ConfiguratorAttribute))
							{
								// don't set the property as modified if current and original value are the same              
								ChangeTracker.OriginalValues.Remove("ConfiguratorAttribute");
							}
							else
							{
	                             ChangeTracker.RecordOriginalValue("ConfiguratorAttribute", oldValue);
							}
							// A newly attached attribute that is not being tracked starts
							// tracking, so its own changes are recorded.
							if (ConfiguratorAttribute != null && !ConfiguratorAttribute.ChangeTracker.ChangeTrackingEnabled)
							{
								ConfiguratorAttribute.StartTracking();
							}
						}
					}
					
					SendNavigationPropertyChanged("ConfiguratorAttribute");
				}
			}
		}
		
		public virtual StammImageItem StammImageItem
		{
			get
			{
				return _StammImageItem;
			}
            set
			{
				if(_StammImageItem != value)
				{
					SendPropertyChanging("StammImageItem");
					var oldValue = _StammImageItem;
                    _StammImageItem = value;
					
					if (!IsDeserializing)
					{
						// Same key sync and original-value handling as ConfiguratorAttribute,
						// applied to ImageID.
						if (StammImageItem != null)
						{
							ImageID = _StammImageItem.ImageID;
						}
						else
						{
							ImageID = null;
						}
						
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("StammImageItem") 
								&& (ChangeTracker.OriginalValues["StammImageItem"] == StammImageItem))
							{
								// don't set the property as modified if current and original value are the same              
								ChangeTracker.OriginalValues.Remove("StammImageItem");
							}
							else
							{
	                             ChangeTracker.RecordOriginalValue("StammImageItem", oldValue);
							}
							if (StammImageItem != null && !StammImageItem.ChangeTracker.ChangeTrackingEnabled)
							{
								StammImageItem.StartTracking();
							}
						}
					}
					
					SendNavigationPropertyChanged("StammImageItem");
				}
			}
		}
		
		public virtual ConfiguratorAttributeValueDictionary Dictionary
		{
			get
			{
				return _Dictionary;
			}
            set
			{
				// Dictionary and GlobalAttributes only raise notifications. They sync no key,
				// record no original value and leave the object state unchanged.
				if(_Dictionary != value)
				{
					SendPropertyChanging("Dictionary");
                    _Dictionary = value; 
					SendNavigationPropertyChanged("Dictionary");
				}
			}
		}
		
		public virtual GlobalAttributes GlobalAttributes
		{
			get
			{
				return _GlobalAttributes;
			}
            set
			{
				if(_GlobalAttributes != value)
				{
					SendPropertyChanging("GlobalAttributes");
                    _GlobalAttributes = value; 
					SendNavigationPropertyChanged("GlobalAttributes");
				}
			}
		}
		
		
		
		
		
		#region OldChangeTracking
		
		[NonSerialized]
		private PropertyChangingEventHandler propertyChangingHandlers;
		[NonSerialized]
		private PropertyChangedEventHandler propertyChangedHandlers;
		
		#endregion
		
		/// <summary>
		/// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled holds the tracking flag
		/// saved by the outermost call.
		/// </summary>
		private int  lockUpdate = 0;
		private bool oldChangeTrackingEnabled;
		/// <summary>
		/// Backing fields for CreatorName and ModifierName. They are public and have no column
		/// mapping.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
	}

	
}
