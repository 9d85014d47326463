/*
 * Defines a change-tracked entity for one custom field definition row, with columns mapped to
 * KONFIG_BASE_CUSTOMDEFINITION, and a list container for such rows. Most property setters follow
 * one chain: compare, raise PropertyChanging, record the old value in ChangeTracker, assign, then
 * raise PropertyChanged, which also moves the tracker state to Modified unless the item is Added
 * or Deleted. Setting CustomDataType resets the length, data group and scale that depend on it,
 * and setting CustomFieldName fills an empty description on new items. ElementCustomDefinitionID
 * and ElementCustomDefinitionItem keep the foreign key and the navigation reference in step, but
 * not while deserializing. Serialization callbacks trim relationship originals and re-enable
 * tracking afterwards, and BeginUpdate/EndUpdate pause tracking across nested calls.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Collections.Generic;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration {
    #region ComponentCustomDefinitionItem
	/// <summary>
	/// The public underscore fields repeat the column mappings of their properties; assigning a
	/// field directly skips notification, original-value recording and state changes.
	/// </summary>
	[DataContract]
	[IsScriptRelevant]
	[DatabaseTableMapping("KONFIG_BASE_CUSTOMDEFINITION")]
    public class ComponentCustomDefinitionItem: IComponentBaseCustomDefinitionInfo, INotifyPropertyChanging, INotifyPropertyChanged, IObjectWithChangeTracker, IComponentCustomDefinitionItem, ICreatorModifier 
    {

        #region Members

		[DatabaseFieldMapping(DbField = "UNIT")]
		public Int32? _Unit;

        /// <summary>
        /// Stays null after the parameterless constructor until the
        /// ComponentCustomDefinitionsRepository property or the other constructor sets it.
        /// </summary>
        private IComponentCustomDefinitionsRepository componentCustomDefinitionsRepository;
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
		public Guid _ComponentCustomDefinitionID;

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
		public Int32? _CustomFieldLength;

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
		public Int32? _SequentialNumber;

        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
		public Int32? _CustomFieldScale;

        [DatabaseFieldMapping(DbField = "STAMM_BASE_CUSTOMDEFINITION_ID")]
		public Guid? _ElementCustomDefinitionID;

        /// <summary>
        /// These two names carry no DatabaseFieldMapping, unlike the other fields, so they are not
        /// tied to a column by this class.
        /// </summary>
        public string _CreatorName;
		public string _ModifierName;

        #endregion Members

        #region Properties

		/// <summary>
		/// Plain auto-property: writing it raises no events and records nothing in the tracker.
		/// </summary>
		[DataMember()]
		public string Description { get; set; } // Description

        /// <summary>
        /// Alias for the key; the setter goes through ComponentCustomDefinitionID, so the key guard
        /// applies, and "ID" is announced in addition only when the value really differed.
        /// </summary>
        public Guid ID  // ID
        {
        	get {
        		return ComponentCustomDefinitionID;
        	}
        	set {
        		// Computed before the assignment, because afterwards both sides would be equal; if
        		// the key setter throws, no "ID" notification is sent.
        		bool changed = 
        			ComponentCustomDefinitionID != value;
        		ComponentCustomDefinitionID = value;
        		if (changed)
				{
            		SendPropertyChanged("ID");
        		}
        	}
        }

        [DataMember()]
		[DatabaseFieldMapping(DbField = "UNIT")]
        public Int32? Unit // UNIT
        {
        	get {
        		return _Unit;
        	}
        	set {
        		// Setting the same value does nothing, so no event fires and the item is not
        		// marked Modified.
        		if (_Unit != value)
        		{
        		    SendPropertyChanging("Unit");
            		// Must run before the assignment so the tracker captures the previous value
            		// rather than the new one.
            		ChangeTracker.RecordOriginalValue("Unit", _Unit);
            		_Unit = value;
            		SendPropertyChanged("Unit");
        		}
        	}
        }

        /// <summary>
        /// CreatorID and ModifierID only forward, so their changes are tracked and announced under
        /// the names "Creator" and "Modifier".
        /// </summary>
        public Guid? CreatorID
        {
            get { return Creator; }
            set { Creator = value; }
        }

        public Guid? ModifierID
        {
            get { return Modifier; }
            set { Modifier = value; }
        }

		#endregion Properties

        #region Constructor
        public ComponentCustomDefinitionItem()
        {
        }

        public ComponentCustomDefinitionItem(IComponentCustomDefinitionsRepository componentCustomDefinitionsRepository) : this()
        {
            this.componentCustomDefinitionsRepository = componentCustomDefinitionsRepository;
        }
        #endregion Constructor

        #region Repository
        public IComponentCustomDefinitionsRepository ComponentCustomDefinitionsRepository
        {
            get { return componentCustomDefinitionsRepository; }
            set { componentCustomDefinitionsRepository = value; }
        }
        #endregion Repository

        #region Properties
		[DataMember()]
		[DatabaseFieldMapping(DbField = "KONFIG_BASE_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid ComponentCustomDefinitionID // KONFIG_BASE_CUSTOMDEFINITION_ID (Primary key)
        {
        	get {
        		return _ComponentCustomDefinitionID;
        	}
        	// Unlike the other setters, no original value is recorded for the key; the change is
        	// refused when tracking is on and the item is not Added.
        	set {
        		if (_ComponentCustomDefinitionID != value)
        		{
        		    SendPropertyChanging("ComponentCustomDefinitionID");
            		// PropertyChanging has already been raised when this throws, so listeners may
            		// see a changing event with no matching changed event.
            		if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ComponentCustomDefinitionID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
            		_ComponentCustomDefinitionID = value;
            		SendPropertyChanged("ComponentCustomDefinitionID");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "FIELDNAME")]
		[DatabaseFieldSize(50)]
        public string CustomFieldName // FIELDNAME
        {
        	get {
        		return _CustomFieldName;
        	}
        	set {
        		if (_CustomFieldName != value)
        		{
        		    SendPropertyChanging("CustomFieldName");
            		ChangeTracker.RecordOriginalValue("CustomFieldName", _CustomFieldName);
            		_CustomFieldName = value;
            		SendPropertyChanged("CustomFieldName");
					// Runs after the change notification, so listeners see CustomFieldName first
					// and any description default as a second change.
					OnCustomFieldNameChanged();
        		}
        	}
        }

        /// <summary>
        /// Only new items with a null or empty description get the name copied, e.g. name "Width"
        /// on an Added item with no description makes the description "Width"; a later rename
        /// leaves it, since it is no longer empty.
        /// </summary>
        private void OnCustomFieldNameChanged()
        {
            if (this.State() == ObjectState.Added &&
                string.IsNullOrEmpty(CustomFieldDescription))
            {
                CustomFieldDescription = CustomFieldName;
            }
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "TERM_ID")]
		[DatabaseFieldSize(500)]
        public string CustomFieldDescription // TERM_ID
        {
        	get {
        		return _CustomFieldDescription;
        	}
        	set {
        		if (_CustomFieldDescription != value)
        		{
        		    SendPropertyChanging("CustomFieldDescription");
            		ChangeTracker.RecordOriginalValue("CustomFieldDescription", _CustomFieldDescription);
            		_CustomFieldDescription = value;
            		SendPropertyChanged("CustomFieldDescription");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "PROPERTYNAME")]
		[DatabaseFieldSize(100)]
        public string CustomPropertyName // PROPERTYNAME
        {
        	get {
        		return _CustomPropertyName;
        	}
        	set {
        		if (_CustomPropertyName != value)
        		{
        		    SendPropertyChanging("CustomPropertyName");
            		ChangeTracker.RecordOriginalValue("CustomPropertyName", _CustomPropertyName);
            		_CustomPropertyName = value;
            		SendPropertyChanged("CustomPropertyName");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "DATATYPE")]
		[DatabaseFieldSize(20)]
        public string CustomDataType // DATATYPE
        {
        	get {
        		return _CustomDataType;
        	}
        	set {
        		if (_CustomDataType != value)
        		{
        		    SendPropertyChanging("CustomDataType");
            		ChangeTracker.RecordOriginalValue("CustomDataType", _CustomDataType);
            		_CustomDataType = value;
            		SendPropertyChanged("CustomDataType");
					// Called only when the type string really changed, so reassigning the same
					// type keeps hand-set length, group and scale.
					OnCustomDataTypeChanged();
        		}
        	}
        }

        /// <summary>
        /// Each reset goes through the property setters, so it is tracked and announced like a user
        /// edit. NVarChar gets the default length and loses group and scale; Float gets the default
        /// scale and loses length and group; Integer keeps DataGroup and loses length and scale;
        /// any other string clears all three.
        /// </summary>
        private void OnCustomDataTypeChanged()
        {
            // Comparison is ordinal string inequality against the enum's string form, so a type
            // string differing only in case counts as another type.
            if (CustomDataType != CustomDefinitionFieldDataType.NVarChar.EnumToString())
            {
                CustomFieldLength = null;
            }
            else
            {
                CustomFieldLength = CoreConstants.defaultCustomFieldLength;
            }

            if(CustomDataType != CustomDefinitionFieldDataType.Integer.EnumToString())
            {
                DataGroup = null;
            }

            if(CustomDataType == CustomDefinitionFieldDataType.Float.EnumToString())
            {
                CustomFieldScale = CoreConstants.defaultCustomFieldScale;
            }
            else 
            {
                CustomFieldScale = null;
            }
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public Int32? CustomFieldLength // FIELDLENGTH
        {
        	get {
        		return _CustomFieldLength;
        	}
        	set {
        		if (_CustomFieldLength != value)
        		{
        		    SendPropertyChanging("CustomFieldLength");
            		ChangeTracker.RecordOriginalValue("CustomFieldLength", _CustomFieldLength);
            		_CustomFieldLength = value;
            		SendPropertyChanged("CustomFieldLength");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "DATAGRP")]
		[DatabaseFieldSize(30)]
        public string DataGroup // DATAGRP
        {
        	get {
        		return _DataGroup;
        	}
        	set {
        		if (_DataGroup != value)
        		{
        		    SendPropertyChanging("DataGroup");
            		ChangeTracker.RecordOriginalValue("DataGroup", _DataGroup);
            		_DataGroup = value;
            		SendPropertyChanged("DataGroup");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate // REC_DATE
        {
        	get {
        		return _CreateDate;
        	}
        	set {
        		if (_CreateDate != value)
        		{
        		    SendPropertyChanging("CreateDate");
            		ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
            		_CreateDate = value;
            		SendPropertyChanged("CreateDate");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate // CHG_DATE
        {
        	get {
        		return _ModifyDate;
        	}
        	set {
        		if (_ModifyDate != value)
        		{
        		    SendPropertyChanging("ModifyDate");
            		ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
            		_ModifyDate = value;
            		SendPropertyChanged("ModifyDate");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator // REC_USER
        {
        	get {
        		return _Creator;
        	}
        	set {
        		if (_Creator != value)
        		{
        		    SendPropertyChanging("Creator");
            		ChangeTracker.RecordOriginalValue("Creator", _Creator);
            		_Creator = value;
            		SendPropertyChanged("Creator");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier // CHG_USER
        {
        	get {
        		return _Modifier;
        	}
        	set {
        		if (_Modifier != value)
        		{
        		    SendPropertyChanging("Modifier");
            		ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
            		_Modifier = value;
            		SendPropertyChanged("Modifier");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "LFD")]
        public Int32? SequentialNumber // LFD
        {
        	get {
        		return _SequentialNumber;
        	}
        	set {
        		if (_SequentialNumber != value)
        		{
        		    SendPropertyChanging("SequentialNumber");
            		ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
            		_SequentialNumber = value;
            		SendPropertyChanged("SequentialNumber");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public Int32? CustomFieldScale // FIELDSCALE
        {
        	get {
        		return _CustomFieldScale;
        	}
        	set {
        		if (_CustomFieldScale != value)
        		{
        		    SendPropertyChanging("CustomFieldScale");
            		ChangeTracker.RecordOriginalValue("CustomFieldScale", _CustomFieldScale);
            		_CustomFieldScale = value;
            		SendPropertyChanged("CustomFieldScale");
        		}
        	}
        }

		[DataMember()]
		[DatabaseFieldMapping(DbField = "STAMM_BASE_CUSTOMDEFINITION_ID")]
        public Guid? ElementCustomDefinitionID // STAMM_BASE_CUSTOMDEFINITION_ID
        {
        	get {
        		return _ElementCustomDefinitionID;
        	}
        	set {
        		if (_ElementCustomDefinitionID != value)
        		{
        		    SendPropertyChanging("ElementCustomDefinitionID");
            		ChangeTracker.RecordOriginalValue("ElementCustomDefinitionID", _ElementCustomDefinitionID);
            		// When the key no longer matches the attached item, the item is dropped; that
            		// nested setter first writes null through this property, then this call
            		// overwrites it with the new value, so listeners see an intermediate null.
            		if(!IsDeserializing && ElementCustomDefinitionItem != null 
                        && ElementCustomDefinitionItem.ElementCustomDefinitionID != value)
            		{
            		    ElementCustomDefinitionItem = null;
            		}
            		// Assigned after the navigation check so the nested reset above cannot leave
            		// the field at null.
            		_ElementCustomDefinitionID = value;
            		SendPropertyChanged("ElementCustomDefinitionID");
        		}
        	}
        }

		[DataMember()]
		public string CreatorName
		{
            get
            {
				return _CreatorName;
            }
            set
            {
				// Tracked and announced like the mapped columns, even though no column mapping is
				// declared for it.
				if (_CreatorName != value) {
            		SendPropertyChanging("CreatorName");
            		ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
            		_CreatorName = value;
        			SendPropertyChanged("CreatorName");
        		}
            }
        }

		[DataMember()]
		public string ModifierName
		{
            get
            {
				return _ModifierName;
            }
            set
            {
				if (_ModifierName != value) {
            		SendPropertyChanging("ModifierName");
            		ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
            		_ModifierName = value;
        			SendPropertyChanged("ModifierName");
        		}
            }
        }
        #endregion Properties

        #region Associations

        private ComponentCustomDefinitionValues _ComponentCustomDefinitionValues;
        /// <summary>
        /// Reference comparison only; no original value is recorded and, through
        /// SendNavigationPropertyChanged, the tracker state is left unchanged.
        /// </summary>
        public virtual ComponentCustomDefinitionValues ComponentCustomDefinitionValues
        {
			get
			{
				return _ComponentCustomDefinitionValues;
			}
			set
			{
				if (!ReferenceEquals(_ComponentCustomDefinitionValues, value))
				{
            		SendPropertyChanging("ComponentCustomDefinitionValues");
					_ComponentCustomDefinitionValues = value;
            		SendNavigationPropertyChanged("ComponentCustomDefinitionValues");
				}
			}
        }
		
        private Elements.ElementCustomDefinitionItem _ElementCustomDefinitionItem;
        public virtual Elements.ElementCustomDefinitionItem ElementCustomDefinitionItem
        {
			get
			{
				return _ElementCustomDefinitionItem;
			}
			set
			{
				// Reference comparison, so assigning a different instance with the same key still
				// counts as a change.
				if (!ReferenceEquals(_ElementCustomDefinitionItem, value))
				{
            		SendPropertyChanging("ElementCustomDefinitionItem");
            		var previousValue = _ElementCustomDefinitionItem;
					_ElementCustomDefinitionItem = value;
					// Skipped while deserializing so the deserialized ElementCustomDefinitionID is
					// not overwritten by whatever order members arrive in.
					if(!IsDeserializing)
					{
						if (ElementCustomDefinitionItem != null)
						{
							// Copies the key from the new item so the foreign key column matches
							// the reference.
							ElementCustomDefinitionID = _ElementCustomDefinitionItem.ElementCustomDefinitionID;
						}
						else
						{
							ElementCustomDefinitionID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// The == here is reference equality on object: setting the item back
							// to its recorded original removes that entry, otherwise the previous
							// item is stored as the original.
							if (ChangeTracker.OriginalValues.ContainsKey("ElementCustomDefinitionItem") 
								&& (ChangeTracker.OriginalValues["ElementCustomDefinitionItem"] == ElementCustomDefinitionItem))
								ChangeTracker.OriginalValues.Remove("ElementCustomDefinitionItem");
							else
								ChangeTracker.RecordOriginalValue("ElementCustomDefinitionItem", previousValue);
                            // Calls StartTracking on a newly attached item whose tracker is off,
                            // so edits made to it afterwards are tracked as well.
                            if (ElementCustomDefinitionItem != null && !ElementCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                                ElementCustomDefinitionItem.StartTracking();
						}
					}
            		SendNavigationPropertyChanged("ElementCustomDefinitionItem");
				}
			}
		}
        #endregion Associations

        #region INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Reading ChangeTracker here creates a tracker on first use; the state assignment is made
        /// without checking ChangeTrackingEnabled.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
			if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
				ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Same event as SendPropertyChanged but leaves the tracker state alone, so swapping a
        /// reference alone does not mark the item Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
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
        /// Only raises the event; PropertyChanging has no effect on the tracker.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
			if ((_propertyChanging != null))
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
        }
        
        #endregion INotifyPropertyChanged members

        #region IObjectWithChangeTracker Members
        /// <summary>
        /// Created lazily with this item as owner; Order=1000 places the tracker after the other
        /// data members in serialized order.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember(Order=1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += new EventHandler<ObjectStateChangingEventArgs>(HandleObjectStateChanging);
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the replaced tracker so it no longer calls back into this
                // item; a null value leaves no tracker until the getter creates a new one.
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
        /// Subscribed on every tracker held by this item; its body is empty, so state changes need
        /// no action here.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Returns early so serializing an untouched item does not create a tracker.
			if (_changeTracker == null) return;
			// Keys are collected first because removing entries from OriginalValues while
			// enumerating it would throw.
			var relationships = new List<string>();

			foreach(var originalValue in ChangeTracker.OriginalValues)
			{
				if(originalValue.Value is IObjectWithChangeTracker)
				{
					relationships.Add(originalValue.Key);
				}
			}
			// Drops originals that are tracked objects, such as a previous
			// ElementCustomDefinitionItem, so only scalar originals are serialized; the removal
			// also affects this live instance.
			relationships.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}

		/// <summary>
		/// True from OnDeserializing until OnDeserialized, and used by the foreign key and
		/// navigation setters to skip their syncing.
		/// </summary>
		protected bool IsDeserializing {get; private set;}

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// _changeTracker is dereferenced directly, so a tracker must exist by now; Owner is
			// pointed back at this instance after deserialization.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			// Every deserialized item ends with tracking enabled, whatever state was serialized.
			this.ChangeTracker.ChangeTrackingEnabled = true;		
		}
        #endregion

		#region Unmapped Property Change Tracking

        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled keeps the tracking flag
        /// from before the outermost call.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;

        public virtual void BeginUpdate()
        {
          // Only the outermost call saves the flag and stops tracking, e.g. Begin, Begin, End, End
          // moves the counter 1, 2, 1, 0 and restores tracking only at the last End, so calls must
          // be paired.
          if (lockUpdate++ == 0)
          {
            oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
            this.StopTracking();
          }
        }

        public virtual void EndUpdate()
        {
          // Restores the saved flag rather than forcing tracking on, so an item that was not
          // tracked stays untracked.
          if (--lockUpdate == 0)
          {
            this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
          }
        }

        public bool IsLockUpdate
        {
          // True while any BeginUpdate is still open.
          get { return lockUpdate != 0; }
        }

        #endregion
	}
    #endregion ComponentCustomDefinitionItem

    #region ComponentCustomDefinitions
	/// <summary>
	/// Typed list of definition items; each constructor only forwards its list or sequence to
	/// LeegooBuilderContainer.
	/// </summary>
	public class ComponentCustomDefinitions: LeegooBuilderContainer<ComponentCustomDefinitionItem>
	{
		#region Constructor
		public ComponentCustomDefinitions()
		{}
		#endregion Constructor

		#region Constructor
		public ComponentCustomDefinitions(List<ComponentCustomDefinitionItem> list) : base (list)
		{}
		#endregion Constructor
		#region Constructor
		public ComponentCustomDefinitions(IEnumerable<ComponentCustomDefinitionItem> collection) : base (collection)
		{}
		#endregion Constructor
	}
    #endregion ComponentCustomDefinitions
}
