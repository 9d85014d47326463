/*
 * Holds one custom value of a project: a text stored in CUSTOM_VALUE, linked by key to a project
 * and to the custom definition that names and types it. Typed views (boolean, integer, double,
 * date) read and write that same text, and read-only properties pass through the definition's
 * name, type and sizes. Setting a foreign key drops a navigation object that no longer matches,
 * setting a navigation object copies its key across, and most scalar setters record the old value
 * with the lazily created ObjectChangeTracker and mark the object Modified. Serialization hooks
 * suspend this syncing while data is loaded, and BeginUpdate/EndUpdate suspend tracking for a
 * batch of edits.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
    #region POCO
    [IsScriptRelevant]
	[DataContract()]  
	[DatabaseTableMapping("KONFIG_PROJEKT_CUSTOMVALUE")]
	public class ProjectCustomDefinitionValueItem: ICustomDefinitionValueInfo, IBaseCustomDefinitionValueInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	
		
	
	{	
		/// <summary>
		/// Public backing fields carry the same column mappings as their properties; writing them
		/// directly skips notifications, the key check and change tracking.
		/// </summary>
		[DatabaseFieldMapping(DbField="KONFIG_PROJEKT_CUSTOMVALUE_ID", IsPrimaryKey=true)]
		public Guid _ProjectCustomValuesItemID;
		[DatabaseFieldMapping(DbField="KONFIG_PROJEKT_CUSTOMDEFINITION_ID")]
		public Guid _ProjectCustomDefinitionID;
		[DatabaseFieldMapping(DbField="KONFIG_PROJEKT_ID")]
		public Guid _ProjectID;
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
		[DatabaseFieldSize(-1)]
		public string _StringValue;
        double? _valueAsDouble;
		[DatabaseFieldMapping(DbField="REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField="CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField="REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField="CHG_USER")]
		public Guid? _Modifier;
		/// <summary>
		/// The names are not mapped to columns, only serialized through their properties.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
		#region Navigation Properties
		private Project _Project;
		private ProjectCustomDefinitionItem _ProjectCustomDefinitionItem;
		#endregion

		private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Shows "Name = value", e.g. "Color = red" for a definition with CustomPropertyName Color
        /// and StringValue red; without a definition it falls back to the type name.
        /// </summary>
        public override string ToString()
        {
            if (ProjectCustomDefinitionItem != null)
                return ProjectCustomDefinitionItem.CustomPropertyName + " = " + StringValue;
            return base.ToString();
        }

        public DateTime? ValueAsDateTime 
        { 
            // Conversion in both directions is left to CommonUtils, so the date format kept in
            // StringValue is decided there.
            get { return CommonUtils.ConvertCustomValueStringToDateTime(StringValue); }
            set { StringValue = CommonUtils.ConvertCustomValueDateTimeToString(value); } 
        }

        public string ValueAsBooleanString
        {
            get
            {
                // Reading treats "1" and any casing of "true" as true, and everything else,
                // including null or empty, as "False".
                if (!string.IsNullOrEmpty(StringValue)
                    && (string.Equals(StringValue, "1" ,StringComparison.InvariantCulture) 
                    || string.Equals(StringValue, "True", StringComparison.InvariantCultureIgnoreCase)))
                {
                    return "True";
                }
                else
                {
                    return "False";
                }
            }
            set
            {
                if (value != null)
                {
                    // Writing compares with the exact text "True": "True" stores "1", any other
                    // non-null text such as "true" or "yes" stores "0", and null clears the value.
                    StringValue = (value == "True") ? "1" : "0";
                }
                else
                {
                    StringValue = null;
                }
            }
        }

        public bool? ValueAsBoolean 
        {
            get 
            {
                // Only "1" counts as true here, so a stored "True" reads as false; null or empty
                // text gives null rather than false.
                if(!string.IsNullOrEmpty(StringValue))
                    return StringValue == "1"; 
                return null;
            }
            set 
            {
                if (value.HasValue)
                {
                    StringValue = (value.Value) ? "1" : "0";
                }
                else 
                {
                    StringValue = null;
                }
                

            } 
        }

        public int? ValueAsInteger 
        {
            get
            {
                if (!string.IsNullOrEmpty(StringValue))
                {
                    // Parsing uses the invariant culture and any conversion error maps to null:
                    // "42" gives 42, while "4.5" (format error) and "3000000000" (overflow) both
                    // give null.
                    try
                    {
                        return Convert.ToInt32(StringValue, CultureInfo.InvariantCulture);
                    }
                    catch 
                    {
                        return null;
                    }
                    
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    StringValue = value.ToString();
                }
                else
                    StringValue = null;
            }
        }

        public double? ValueAsDouble
        {
            get
            {
                if (!string.IsNullOrEmpty(StringValue))
                {
                    try
                    {
                        // Same pattern as ValueAsInteger: invariant parsing, so "2.5" reads as 2.5
                        // and unparsable text such as "abc" gives null instead of throwing.
                        return Convert.ToDouble(StringValue, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        return null;
                    }

                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    // Writing also uses the invariant culture, so 2.5 is stored as "2.5" on any
                    // machine and reads back unchanged.
                    StringValue = value.Value.ToString(CultureInfo.InvariantCulture);
                    _valueAsDouble = value;
                }
                else
                {
                    _valueAsDouble = value;
                    StringValue = null;
                }
            }
        }

        /// <summary>
        /// StringValue's setter raises only StringValue and ValueInfo, so this refreshes bindings
        /// on the typed views; since it goes through SendPropertyChanged, each call also marks the
        /// object Modified unless it is Added or Deleted.
        /// </summary>
        public void SendPropertyChangedForDataTypes()
        {
            SendPropertyChanged("ValueAsBooleanString");
            SendPropertyChanged("ValueAsBoolean");
            SendPropertyChanged("ValueAsInteger");
            SendPropertyChanged("ValueAsDateTime");
            SendPropertyChanged("ValueAsDouble");
            SendPropertyChanged("PricingRequirement");
        }

        /// <summary>
        /// Alias of ProjectCustomValuesItemID, so the same key rule applies, and setting it raises
        /// notifications for both names.
        /// </summary>
        public Guid ID
        {
            get
            {
                return ProjectCustomValuesItemID;
            }
            set
            {
                ProjectCustomValuesItemID = value;
                SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// These pass-through properties read the linked definition and fall back to an empty
        /// string, or to 0 for the two size properties, when no definition is attached.
        /// </summary>
        public string Description
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.Description;
                return string.Empty;
            }
        }

        public string CustomFieldName
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.CustomFieldName;
                return string.Empty;
            }
        }

        public string CustomDataType
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.CustomDataType;
                return string.Empty;
            }
        }

        public string DataGroup 
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.DataGroup;
                return string.Empty;
            }
        }
        public int? CustomFieldLength
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.CustomFieldLength;
                return 0;
            }
        }
        public int? CustomFieldScale
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.CustomFieldScale;
                return 0;
            }
        }

        public string CustomPropertyName
        {
            get
            {
                if (ProjectCustomDefinitionItem != null)
                    return ProjectCustomDefinitionItem.CustomPropertyName;
                return string.Empty;
            }
        }
        #region ICustomDefinitionValueInfo Members
        /// <summary>
        /// Plain auto-property: not serialized, not mapped to a column and raising no notification
        /// when set.
        /// </summary>
        public string PricingRequirement { get; set; }

        BaseCustomDefinitionValueInfo _ValueInfo;
        /// <summary>
        /// Created on first read and kept; until then OnStringValueChanged raises nothing for
        /// ValueInfo.
        /// </summary>
        public BaseCustomDefinitionValueInfo ValueInfo
        {
            get
            {
                if (_ValueInfo == null)
                {
                    _ValueInfo = new BaseCustomDefinitionValueInfo(this);
                }
                return _ValueInfo;
            }
        }

        #endregion REgion ICustomDefinitionValueInfo Members
        
        public ProjectCustomDefinitionValueItem()
        {
            
        } 

		#region Repository

		IProjectCustomDefinitionValuesRepository projectCustomDefinitionValuesRepository;

		/// <summary>
		/// Chains to the parameterless constructor, then stores the given repository, which the
		/// property below can also replace.
		/// </summary>
		public ProjectCustomDefinitionValueItem(IProjectCustomDefinitionValuesRepository projectCustomDefinitionValuesRepository) : this()
		{
			this.projectCustomDefinitionValuesRepository = projectCustomDefinitionValuesRepository;
		}

		public IProjectCustomDefinitionValuesRepository ProjectCustomDefinitionValuesRepository
		{
			get { return projectCustomDefinitionValuesRepository; }
			set { projectCustomDefinitionValuesRepository = value; }
		}

		#endregion
		#region Primitive Properties
		
		
		[DataMember()]
		[DatabaseFieldMapping(DbField="KONFIG_PROJEKT_CUSTOMVALUE_ID", IsPrimaryKey=true)]
		public Guid ProjectCustomValuesItemID
		{
		    get {return _ProjectCustomValuesItemID; }
			set
    		{	
				
				
				// The key may change only while tracking is off or the object is still Added;
				// otherwise the exception is thrown after PropertyChanging has already been
				// raised. Unlike the other setters, no original value is recorded.
				if (_ProjectCustomValuesItemID != value)
				{
				    SendPropertyChanging("ProjectCustomValuesItemID");
					
					
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (ChangeTracker.State != ObjectState.Added)
						{
							throw new InvalidOperationException("The property '" + "ProjectCustomValuesItemID" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
						}
					}
					
					_ProjectCustomValuesItemID = value;
				   SendPropertyChanged("ProjectCustomValuesItemID");
				}
			}
		}
		
		[DataMember()]
		[DatabaseFieldMapping(DbField="KONFIG_PROJEKT_CUSTOMDEFINITION_ID")]
		public Guid ProjectCustomDefinitionID
		{
		    get {return _ProjectCustomDefinitionID; }
			set
    		{	
				if (_ProjectCustomDefinitionID != value)
				{
				    SendPropertyChanging("ProjectCustomDefinitionID");
					
					ChangeTracker.RecordOriginalValue("ProjectCustomDefinitionID", _ProjectCustomDefinitionID);
					if (!IsDeserializing)
					{
						// Keeps key and navigation consistent: switching from definition A to B
						// drops a loaded item whose ID is A. Skipped during deserialization, when
						// members arrive one by one and a half-filled object must keep its
						// navigation.
						if (ProjectCustomDefinitionItem != null && ProjectCustomDefinitionItem.ProjectCustomDefinitionID != value)
						{
							ProjectCustomDefinitionItem = null;
						}
					}
					_ProjectCustomDefinitionID = value;
				   SendPropertyChanged("ProjectCustomDefinitionID");
				}
			}
		}
		
		[DataMember()]
		[DatabaseFieldMapping(DbField="KONFIG_PROJEKT_ID")]
		public Guid ProjectID
		{
		    get {return _ProjectID; }
			set
    		{	
				if (_ProjectID != value)
				{
				    SendPropertyChanging("ProjectID");
					
					ChangeTracker.RecordOriginalValue("ProjectID", _ProjectID);
					if (!IsDeserializing)
					{
						// Same rule for the project: a loaded Project whose InternalProjectID
						// differs from the new key is detached.
						if (Project != null && Project.InternalProjectID != value)
						{
							Project = null;
						}
					}
					_ProjectID = value;
				   SendPropertyChanged("ProjectID");
				}
			}
		}
		
		[DataMember()]
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
		public string StringValue
		{
		    get {return _StringValue; }
			set
    		{	
				if (_StringValue != value)
				{
				    SendPropertyChanging("StringValue");
					
					ChangeTracker.RecordOriginalValue("StringValue", _StringValue);
					_StringValue = value;
				   SendPropertyChanged("StringValue");
				   // Runs after the change notification, so ValueInfo listeners see the new text.
				   OnStringValueChanged();
				}
			}
		}
		void OnStringValueChanged()
		{
			if (_ValueInfo != null)
			{
				SendNavigationPropertyChanged("ValueInfo");
			}
		}
		
		[DataMember()]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate
		{
		    get {return _CreateDate; }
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
		
		[DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{
		    get {return _ModifyDate; }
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
		
		[DataMember()]
        [DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{
		    get {return _Creator; }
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
		
		[DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{
		    get {return _Modifier; }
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
		
		[DataMember()]
		public string CreatorName
		{
		    get {return _CreatorName; }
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
		
		[DataMember()]
		public string ModifierName
		{
		    get {return _ModifierName; }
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
		#endregion Primitive Properties
	
		#region Navigation Properties

		public virtual Project Project
		{
			get
			{
				return _Project;
			}
			set
			{
				if (!object.ReferenceEquals(_Project, value))
				{
				    SendPropertyChanging("Project");
					// The old project is kept so it can be recorded as the original value below.
					var previousValue = _Project;
					_Project = value;
					if (!IsDeserializing)
					{
                        if (Project != null)
						{
							// Copies the project's key into ProjectID; that setter compares the
							// key with this same project, so the navigation just set is not
							// cleared again.
							ProjectID = _Project.InternalProjectID;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the new value equals the recorded original the change is undone
							// and the entry removed; otherwise the previous project is recorded.
							// E.g. A to B records A, then B back to A removes the entry.
							if (ChangeTracker.OriginalValues.ContainsKey("Project")
								&& (ChangeTracker.OriginalValues["Project"] == Project))
							{
								ChangeTracker.OriginalValues.Remove("Project");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("Project", previousValue);
							}
						   
						   // A newly attached project that is not yet tracked is switched to
						   // tracking as well.
						   if (Project != null && !Project.ChangeTracker.ChangeTrackingEnabled)
						   {
						      Project.StartTracking();
						   }
						}
					}
				   SendNavigationPropertyChanged("Project");
				}
			}
		}
		
		[DataMember()]
		public virtual ProjectCustomDefinitionItem ProjectCustomDefinitionItem
		{
			get
			{
				return _ProjectCustomDefinitionItem;
			}
			set
			{
				if (!object.ReferenceEquals(_ProjectCustomDefinitionItem, value))
				{
				    SendPropertyChanging("ProjectCustomDefinitionItem");
					var previousValue = _ProjectCustomDefinitionItem;
					_ProjectCustomDefinitionItem = value;
					if (!IsDeserializing)
					{
                        if (ProjectCustomDefinitionItem != null)
						{
							// Same flow as Project: the definition's key is copied, and the ID
							// setter leaves this item in place because the IDs now match.
							ProjectCustomDefinitionID = _ProjectCustomDefinitionItem.ProjectCustomDefinitionID;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("ProjectCustomDefinitionItem")
								&& (ChangeTracker.OriginalValues["ProjectCustomDefinitionItem"] == ProjectCustomDefinitionItem))
							{
								ChangeTracker.OriginalValues.Remove("ProjectCustomDefinitionItem");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("ProjectCustomDefinitionItem", previousValue);
							}
						   
						   if (ProjectCustomDefinitionItem != null && !ProjectCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
						   {
						      ProjectCustomDefinitionItem.StartTracking();
						   }
						}
					}
				   SendNavigationPropertyChanged("ProjectCustomDefinitionItem");
				}
			}
		}
		#endregion Navigation Properties
	
	

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// Every scalar change marks the object Modified, except that Added and Deleted states
			// are left as they are. This happens before handlers run and regardless of
			// ChangeTrackingEnabled.
			if (ChangeTracker.State  != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		
		/// <summary>
		/// Navigation changes only notify; they leave ChangeTracker.State untouched.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion Property Changed Methods
		#region INotifyPropertyChanging Members

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;
		/// <summary>
		/// Raised before each field is written, so handlers still see the old value.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((_propertyChanging != null))
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		#endregion Property Changed Methods

        
		#region ChangeTracking

	    /// <summary>
	    /// Order 1000 places the tracker after the other data members when serialized.
	    /// </summary>
	    [DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created on first access, which is why OnSerializingMethod checks the field
				// rather than the property.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				// The state-change handler is moved from the old tracker to the new one, so a
				// replaced tracker no longer calls into this object.
				if (_changeTracker!= null)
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

		void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		    var newState = e.NewState; 
		}
        /// <summary>
        /// Method is called during serialization.
        /// </summary>
        /// <param name="context"></param>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Without a tracker nothing was recorded; checking the field avoids creating one just
			// to serialize.
			if (_changeTracker == null)
			{
			  return;
			}
			var nullRelationships = new List<string>();
			// Original values that are tracked entities, such as a previously recorded Project,
			// are dropped so only scalar originals go out; their keys are collected first and
			// removed after the loop.
			foreach (KeyValuePair<string, object> pair in ChangeTracker.OriginalValues)
			{
				if (pair.Value is IObjectWithChangeTracker)
				{
					nullRelationships.Add(pair.Key);	
				}
			}
			nullRelationships.ForEach(x => ChangeTracker.OriginalValues.Remove(x));			
		}

		protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Method is called before deserialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// Set before members are read, so the key and navigation setters skip their
			// cross-syncing until OnDeserializedMethod clears it.
			IsDeserializing = true;
		}        

		/// <summary>
		/// Method is called on deserialization.
		/// </summary>
		/// <param name="context"></param>
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Points the deserialized tracker back at this object, then clears the flag and turns
			// tracking on, so only edits made after loading are recorded.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}
		#endregion
	    #region "Lock Update"

		/// <summary>
		/// Nesting depth of BeginUpdate calls; tracking is saved and stopped on the first call and
		/// restored on the matching last EndUpdate. E.g. Begin, Begin, End leaves depth 1 and
		/// tracking off; the second End restores the saved setting.
		/// </summary>
		int lockUpdate = 0;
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
	    /// Tracking setting captured by the outermost BeginUpdate; inner calls do not overwrite it.
	    /// </summary>
	    private bool oldChangeTrackingEnabled;

	    public bool IsLockUpdate
	    {
	       // True while at least one BeginUpdate is still unmatched.
	       get { return lockUpdate != 0; }
	    }
	    #endregion
	}
    #endregion
}
