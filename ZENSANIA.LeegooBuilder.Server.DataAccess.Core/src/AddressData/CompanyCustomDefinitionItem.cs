/*
 * Holds one custom field definition for company records as a change-tracked entity whose public
 * underscore fields and properties carry the same database column mappings. Most property setters
 * follow one pattern: skip equal values, raise PropertyChanging, record the old value in the
 * ChangeTracker, store, then raise PropertyChanged, which moves an unchanged or modified item to
 * Modified. Setting CustomDataType resets length, data group and scale to match the new type, and
 * setting CustomFieldName on an Added item can fill an empty description. Serialization hooks drop
 * tracked-object original values before writing and turn tracking back on after reading.
 * BeginUpdate and EndUpdate nest to suspend tracking across a batch of edits.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    /// <summary>
    /// The public underscore fields below can be written directly, bypassing notifications and
    /// original-value recording; the properties further down add both and repeat the same column
    /// mappings.
    /// </summary>
    [IsScriptRelevant]
        [DataContract]
    [DatabaseTableMapping("STAMM_FIRMA_CUSTOMDEFINITION")]
    public class CompanyCustomDefinitionItem : ICustomDefinitionInfo, IBaseCustomDefinitionInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
    
    	/// <summary>
    	/// Exposed through the CompanyCustomDefinitionsRepository property; it has no DataMember
    	/// attribute, so it is not part of the data contract.
    	/// </summary>
    	private ICompanyCustomDefinitionsRepository companyCustomDefinitionsRepository;
    
    	#region Primitive Properties
    
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid _CompanyCustomDefinitionID;
        
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string _CustomFieldName;
        
        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string _CustomFieldDescription;
        
        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string _CustomPropertyName;
        
        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string _CustomDataType;
        
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public int? _CustomFieldLength;
        
        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string _DataGroup;
        
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? _SequentialNumber;
        
        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public int? _CustomFieldScale;
        
    
    	/// <summary>
    	/// Plain auto-property with no column mapping and no notifications, so setting it leaves
    	/// the tracker state unchanged.
    	/// </summary>
    	[DataMember]
        public string Description
        {
    		get;
        	set;
        }
        
        /// <summary>
        /// Alias for CompanyCustomDefinitionID, so the setter is bound by the same key rule and can
        /// throw.
        /// </summary>
        public Guid ID
        {
        	get
            {
            	return CompanyCustomDefinitionID;
            }
        	set
            {
            	CompanyCustomDefinitionID = value;
                // Raised even when the value did not change, so setting ID to its current value
                // still marks an unchanged item Modified.
                SendPropertyChanged("ID");
            }
        }
        
    	/// <summary>
    	/// Always reads as null and the setter discards its value, so this member always serializes
    	/// as null.
    	/// </summary>
    	[DataMember]
        public int? Unit
        {
    		get
            {
                return default(int?);
            }
        	set
            {
            }
        }
        
        /// <summary>
        /// These name fields have no column mapping, yet their properties record original values
        /// like the mapped ones.
        /// </summary>
        public String _CreatorName;
        public String _ModifierName;
        
    	#endregion Primitive Properties
    
    	#region Constructors
    
        public CompanyCustomDefinitionItem()        
        {
        }
        
        public CompanyCustomDefinitionItem(ICompanyCustomDefinitionsRepository companyCustomDefinitionsRepository): this()        
        {
        	this.companyCustomDefinitionsRepository = companyCustomDefinitionsRepository;
        }        
        
        public ICompanyCustomDefinitionsRepository CompanyCustomDefinitionsRepository
        {
        	get
            {
            	return companyCustomDefinitionsRepository;
            }
        	set 
            {
            	companyCustomDefinitionsRepository = value;
            }
        }  
    
    	#endregion Constructors
    
    	#region Primitive and Navigation Property Getters and Setters
    
        /// <summary>
        /// Primary key property; it raises notifications but does not record an original value.
        /// </summary>
        [DataMember]
    	[DatabaseFieldMapping(DbField = "STAMM_FIRMA_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid CompanyCustomDefinitionID
        {
    		get
            {
                return _CompanyCustomDefinitionID;
            }
        	set
            {
                if(_CompanyCustomDefinitionID != value)
                {                    
                    SendPropertyChanging("CompanyCustomDefinitionID");
                    // With tracking off, any key change is allowed; with tracking on, only an item
                    // in the Added state may change its key.
                    if(ChangeTracker.ChangeTrackingEnabled)
                    {
                        if(ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'CompanyCustomDefinitionID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    
                    _CompanyCustomDefinitionID = value;
                    SendPropertyChanged("CompanyCustomDefinitionID");                        
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string CustomFieldName
        {
        	get
            {
                return _CustomFieldName;
            }
        	set
            {
                if(_CustomFieldName != value)
                {
                    SendPropertyChanging("CustomFieldName");
                    // The old value is recorded before the field is overwritten, so the tracker
                    // sees the value as it was before this edit.
                    ChangeTracker.RecordOriginalValue("CustomFieldName", _CustomFieldName);
                    _CustomFieldName = value;
                    SendPropertyChanged("CustomFieldName");
                    // Runs after the new name is stored and announced, so the hook reads the
                    // updated CustomFieldName.
                    OnCustomFieldNameChanged();
                }
            }
        }
        
        /// <summary>
        /// Defaults the description to the field name only for Added items with an empty
        /// description; for example, setting the name to "Color" on a new item with a null
        /// description sets the description to "Color", but a later rename to "Colour" leaves it as
        /// "Color" because it is no longer empty.
        /// </summary>
        private void OnCustomFieldNameChanged()
        {
            if(ChangeTracker.State == ObjectState.Added && String.IsNullOrEmpty(this.CustomFieldDescription))
            {
            	this.CustomFieldDescription = this.CustomFieldName;
            }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string CustomFieldDescription
        {
        	get
            {
                return _CustomFieldDescription;
            }
        	set
            {
                if(_CustomFieldDescription != value)
                {
                    SendPropertyChanging("CustomFieldDescription");
                    ChangeTracker.RecordOriginalValue("CustomFieldDescription", _CustomFieldDescription);
                    _CustomFieldDescription = value;
                    SendPropertyChanged("CustomFieldDescription");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string CustomPropertyName
        {
        	get
            {
                return _CustomPropertyName;
            }
        	set
            {
                if(_CustomPropertyName != value)
                {
                    SendPropertyChanging("CustomPropertyName");
                    ChangeTracker.RecordOriginalValue("CustomPropertyName", _CustomPropertyName);
                    _CustomPropertyName = value;
                    SendPropertyChanged("CustomPropertyName");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string CustomDataType
        {
        	get
            {
                return _CustomDataType;
            }
        	set
            {
                if(_CustomDataType != value)
                {
                    SendPropertyChanging("CustomDataType");
                    ChangeTracker.RecordOriginalValue("CustomDataType", _CustomDataType);
                    _CustomDataType = value;
                    SendPropertyChanged("CustomDataType");
                    // Dependent fields are reset through their own setters, so each reset also
                    // records an original value and raises events.
                    OnCustomDataTypeChanged();
                }
            }
        }
        
        /// <summary>
        /// Keeps the type-dependent fields consistent with CustomDataType, which is compared
        /// against the string form of CustomDefinitionFieldDataType values: NVarChar gets the
        /// default length and no data group or scale; Float gets no length or data group and the
        /// default scale; Integer gets no length or scale and keeps its data group; any other type
        /// clears all three.
        /// </summary>
        private void OnCustomDataTypeChanged()
        {
            if(this.CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar))
            {
                this.CustomFieldLength = null;
            }
            else
            {
                this.CustomFieldLength = CoreConstants.defaultCustomFieldLength;
            }

            if (this.CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.Integer))
            {
                this.DataGroup = null;
            }

            // Scale applies only to Float; every other type ends with a null scale.
            this.CustomFieldScale = (this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Float))?CoreConstants.defaultCustomFieldScale:(int?)null;
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public int? CustomFieldLength
        {
        	get
            {
                return _CustomFieldLength;
            }
        	set
            {
                if(_CustomFieldLength != value)
                {
                    SendPropertyChanging("CustomFieldLength");
                    ChangeTracker.RecordOriginalValue("CustomFieldLength", _CustomFieldLength);
                    _CustomFieldLength = value;
                    SendPropertyChanged("CustomFieldLength");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string DataGroup
        {
        	get
            {
                return _DataGroup;
            }
        	set
            {
                if(_DataGroup != value)
                {
                    SendPropertyChanging("DataGroup");
                    ChangeTracker.RecordOriginalValue("DataGroup", _DataGroup);
                    _DataGroup = value;
                    SendPropertyChanged("DataGroup");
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
        public DateTime? ModifyDate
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
        public Guid? Creator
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
        public Guid? Modifier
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
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? SequentialNumber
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
        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public int? CustomFieldScale
        {
        	get
            {
                return _CustomFieldScale;
            }
        	set
            {
                if(_CustomFieldScale != value)
                {
                    SendPropertyChanging("CustomFieldScale");
                    ChangeTracker.RecordOriginalValue("CustomFieldScale", _CustomFieldScale);
                    _CustomFieldScale = value;
                    SendPropertyChanged("CustomFieldScale");
                }
            }
        }
        

        /// <summary>
        /// Has no column mapping but is tracked and raises notifications like the mapped
        /// properties.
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
        
    	/// <summary>
    	/// Navigation property: compared by reference, no original value is recorded, and
    	/// SendNavigationPropertyChanged does not change the tracker state.
    	/// </summary>
    	private CompanyCustomDefinitionValues _CompanyCustomDefinitionValues;
        public virtual CompanyCustomDefinitionValues CompanyCustomDefinitionValues
        {
        	get { return _CompanyCustomDefinitionValues; }
        	set
            {
                if(!ReferenceEquals(_CompanyCustomDefinitionValues, value))
                {
                    SendPropertyChanging("CompanyCustomDefinitionValues");
                    _CompanyCustomDefinitionValues = value;
                    SendNavigationPropertyChanged("CompanyCustomDefinitionValues"); 
                }
            }
        }
    
    	#endregion Primitive and Navigation Property Getters and Setters
        
        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Explicit accessors forward to the private event, so only this class can raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Sets the tracker state before raising the event: an unchanged or modified item becomes
        /// Modified, while Added and Deleted items keep their state so a pending insert or delete
        /// is not lost.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged without touching the tracker state, so setting a navigation
        /// property alone never marks the item Modified.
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
        private event PropertyChangingEventHandler _propertyChanging;
        /// <summary>
        /// Raised before each value changes so listeners can still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
        
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 places the tracker after the other data members when serializing.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily on first access and subscribed to state changes, so reading
                // ChangeTracker never returns null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the old tracker before replacing it, so only the current
                // tracker calls HandleObjectStateChanging.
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
        /// Subscribed to every tracker this item holds but performs no action.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
        
        /// <summary>
        /// Before serializing, removes original values that are themselves change-tracked objects,
        /// so only non-entity values travel with the tracker; the keys are gathered first so the
        /// collection is not changed while it is enumerated.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Uses the field so that serializing never creates a tracker that did not exist.
            if (_changeTracker != null)
            {
                List<String> originalValueKeys = new List<String>();
                foreach (KeyValuePair<String, Object> pair in ChangeTracker.OriginalValues)
                {
                    if (pair.Value is IObjectWithChangeTracker)
                    {
                        originalValueKeys.Add(pair.Key);
                    }
                }
                originalValueKeys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Expects the serialized data to include a change tracker, since _changeTracker is
        /// dereferenced without a null check.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The owner is set back to this item before tracking is enabled, so recorded changes
            // go to the right object.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is turned on after every deserialized value has been assigned, so loading
            // does not record changes.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
    
    	#endregion
		

		#region BeginEndUpdate
	    
		/// <summary>
		/// Nesting depth of BeginUpdate calls; for example, Begin, Begin, End, End moves the
		/// counter 1, 2, 1, 0, and only the first Begin and the last End act.
		/// </summary>
		private int lockUpdate;
		/// <summary>
		/// Tracking flag saved by the outermost BeginUpdate and restored by the matching EndUpdate.
		/// </summary>
		private bool oldChangeTrackingEnabled;
		
		public virtual void BeginUpdate()
		{
			// Only the outermost call saves the current flag and stops tracking, so inner calls
			// cannot overwrite the saved flag with the already-stopped state.
			if (lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}
		public virtual void EndUpdate()
		{
			// Restores the saved flag only when the last nested call ends, which returns tracking
			// to its state before the batch instead of always enabling it.
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}		
		
		/// <summary>
		/// True while at least one BeginUpdate has not been matched by an EndUpdate.
		/// </summary>
		public Boolean IsLockUpdate
		{
			get
			{
				return lockUpdate != 0;
			}
		}
		#endregion		
    }
}
