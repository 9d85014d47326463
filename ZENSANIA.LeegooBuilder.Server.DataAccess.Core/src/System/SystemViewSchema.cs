/*
 * Holds one row of the SYS_CUSTOMIZEKP table as a data-contract entity that tracks its own changes
 * and raises change notifications. Each public field is paired with a property whose setter runs
 * the same steps in order: skip if the value is unchanged, raise PropertyChanging, record the old
 * value in the change tracker (or, for the key, check that it may change), assign, then raise
 * PropertyChanged, which also moves the tracker to Modified. Navigation properties raise both
 * notifications but leave the tracker and the object state alone. The change tracker is created on
 * first use and shared by every setter. Serialization callbacks and a nested BeginUpdate/EndUpdate
 * counter manage when tracking is on.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{

    #region Using Directives
    using ZENSANIA.DataTransfer;
    // using ZENSANIA.Data.Access;
    // using ZENSANIA.Data.Model;
    // using ZENSANIA.ExtensionMethods;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using ZENSANIA.BasicHelpers;

    #endregion

    /// <summary>
    /// There are no comments for SystemViewSchema in the schema.
    /// </summary>
    [global::System.Runtime.Serialization.DataContract()]
    [DatabaseTableMappingAttribute("SYS_CUSTOMIZEKP")]
    public  partial class SystemViewSchema : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
      /// <summary>
    /// Repository
    /// </summary>
    private ISystemViewSchemasRepository systemViewSchemasRepository;
        
        #region Private Properties

    /// <summary>
    /// This Id is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "SYS_CUSTOMIZEKP_ID", IsPrimaryKey = true)]
    public global::System.Guid _SystemViewHeaderID;
    
        /// <summary>
    /// This Name is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "NAME")]
            [DatabaseFieldSize(30)]
    public global::System.String _Name;
    
        /// <summary>
    /// This CreateDate is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
    public global::System.DateTime? _CreateDate;
    
        /// <summary>
    /// This ModifyDate is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
    public global::System.DateTime? _ModifyDate;
    
        /// <summary>
    /// This Creator is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
    public global::System.Guid? _Creator;
    
        /// <summary>
    /// This Modifier is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
    public global::System.Guid? _Modifier;
    
        /// <summary>
    /// This Type is defined with the database table - SYS_CUSTOMIZEKP structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "TYP")]
            [DatabaseFieldSize(50)]
    public global::System.String _Type;
    
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public SystemViewSchema()
        {
        }

        /// <summary>
        /// Constructor with repository
        /// </summary>
        /// <param name="systemViewSchemasRepository">Repository</param>
        public SystemViewSchema(ISystemViewSchemasRepository systemViewSchemasRepository) : this()
        {
            this.systemViewSchemasRepository = systemViewSchemasRepository;
        }

        /// <summary>
        /// Repository
        /// </summary>
        public ISystemViewSchemasRepository SystemViewSchemasRepository
        {
            get
            {
                return systemViewSchemasRepository;
            }
            set
            {
                // Plain assignment with no notification, so swapping the repository never changes
                // the tracked object state.
                systemViewSchemasRepository = value;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Backing field for CreatorName; unlike the fields above it has no DatabaseFieldMapping
        /// attribute, so it has no column in this table mapping.
        /// </summary>
        public global::System.String _CreatorName;

        #region ChangeTracker
	/// <summary>
	/// With the data contract serializer, members without an Order come first, so Order=1000 puts
	/// the tracker after every property. Setters that run while deserializing may therefore build a
	/// fresh tracker through the lazy getter, which the serialized tracker then replaces through
	/// the setter below.
	/// </summary>
	[global::System.Runtime.Serialization.DataMember(Order=1000)]
            public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectChangeTracker ChangeTracker
        {
            get {
		// Created lazily so that no constructor has to run, which matters because the data
		// contract serializer skips constructors. Subscribing here means a move to Deleted always
		// reaches HandleObjectStateChanging.
		if(_changeTracker == null) {
		    _changeTracker = new ObjectChangeTracker(this);
		    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
		}
                return _changeTracker;
            }
            set {
		// The handler is detached from the old tracker first, so a replaced tracker can no longer
		// call back into this object. Attaching it again to the new one keeps exactly one
		// subscription.
		if(_changeTracker != null) {
		    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
		}
                _changeTracker = value;
		if(_changeTracker != null) {
		    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
		}
            }
        }
	private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectChangeTracker _changeTracker;

	private void HandleObjectStateChanging(object sender, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectStateChangingEventArgs e)
	{
	    // Only the move into Deleted matters here. Every other state change passes through without
	    // any effect on this object.
	    if(e.NewState == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Deleted) {
		ClearNavigationProperties();
	    }
	}

	partial void ClearNavigationProperties();
	#endregion

        /// <summary>
        /// There are no comments for SystemViewHeaderID in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "SYS_CUSTOMIZEKP_ID", IsPrimaryKey = true)]
        public  global::System.Guid SystemViewHeaderID
        {
            get
            {
                                return _SystemViewHeaderID;
            }
            set
            {
                // Values are compared before anything else happens, so assigning the current key
                // again raises no events and leaves the state as it was.
                if (_SystemViewHeaderID != value)
                {
                    SendPropertyChanging("SystemViewHeaderID");
	            // The key may change only while tracking is off or the object is Added. Otherwise
	            // the throw leaves the field unchanged, although PropertyChanging has already been
	            // raised. No original value is recorded for the key.
	            if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
	            {
                      throw new InvalidOperationException("The property '"+ "SystemViewHeaderID" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
	            }
                    _SystemViewHeaderID = value;
                    SendPropertyChanged("SystemViewHeaderID");
                }
            }
        }

        /// <summary>
        /// There are no comments for Name in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "NAME")]
            [DatabaseFieldSize(30)]
        public  global::System.String Name
        {
            get
            {
                                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    SendPropertyChanging("Name");
                    // The old value is recorded before the assignment, so the tracker keeps the
                    // pre-edit value. For example, changing Name from "A" to "B" records "A",
                    // stores "B", and SendPropertyChanged moves an Unchanged object to Modified.
                    ChangeTracker.RecordOriginalValue("Name", _Name);
                    _Name = value;
                    SendPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// There are no comments for CreateDate in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public  global::System.DateTime? CreateDate
        {
            get
            {
                                return _CreateDate;
            }
            set
            {
                // Comparing nullable values treats null as different from any date, so null to a
                // date raises events, while null to null does nothing.
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        /// <summary>
        /// There are no comments for ModifyDate in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public  global::System.DateTime? ModifyDate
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

        /// <summary>
        /// There are no comments for Creator in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public  global::System.Guid? Creator
        {
            get
            {
                                return _Creator;
            }
            set
            {
                // For nullable Guid values the comparison is lifted in the same way: an empty Guid
                // and null count as different, so either change records the old value.
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>
        /// There are no comments for Modifier in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public  global::System.Guid? Modifier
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

        /// <summary>
        /// There are no comments for Type in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "TYP")]
            [DatabaseFieldSize(50)]
        public  global::System.String Type
        {
            get
            {
                                return _Type;
            }
            set
            {
                // String inequality compares contents, not references, so assigning an equal
                // string held in a different instance records nothing.
                if (_Type != value)
                {
                    SendPropertyChanging("Type");
                    ChangeTracker.RecordOriginalValue("Type", _Type);
                    _Type = value;
                    SendPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// There are no comments for CreatorName in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
        public  global::System.String CreatorName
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
                    // Although CreatorName has no column mapping, changing it still records an
                    // original value and marks the object Modified through SendPropertyChanged.
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
        /// <summary>
        /// Backing field for ModifierName. Like _CreatorName, it has no column mapping.
        /// </summary>
        public global::System.String _ModifierName;

        /// <summary>
        /// There are no comments for ModifierName in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
        public  global::System.String ModifierName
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

	#region Navigation Properties
	/// <summary>
	/// Lbusers and LbUsers, further down, are two independent references with their own backing
	/// fields. Setting one never affects the other.
	/// </summary>
	private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers _Lbusers;

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers Lbusers
        {
            get
            {
                return _Lbusers;
            }
	    set
            {
                // Navigation setters compare references, not values. They record no original value
                // and, through SendNavigationPropertyChanged, never change the object state.
                if (!ReferenceEquals(_Lbusers, value))
                {
                    SendPropertyChanging("Lbusers");
                    _Lbusers = value;
	            SendNavigationPropertyChanged("Lbusers");
                }
            }
	}
	private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews _SystemViews;

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews SystemViews
        {
            get
            {
                return _SystemViews;
            }
	    set
            {
                if (!ReferenceEquals(_SystemViews, value))
                {
                    SendPropertyChanging("SystemViews");
                    _SystemViews = value;
	            SendNavigationPropertyChanged("SystemViews");
                }
            }
	}
	private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers _LbUsers;

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers LbUsers
        {
            get
            {
                return _LbUsers;
            }
	    set
            {
                if (!ReferenceEquals(_LbUsers, value))
                {
                    SendPropertyChanging("LbUsers");
                    _LbUsers = value;
	            SendNavigationPropertyChanged("LbUsers");
                }
            }
	}
	private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolsSchemas _CustomToolsSchemas;

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomToolsSchemas CustomToolsSchemas
        {
            get
            {
                return _CustomToolsSchemas;
            }
	    set
            {
                if (!ReferenceEquals(_CustomToolsSchemas, value))
                {
                    SendPropertyChanging("CustomToolsSchemas");
                    _CustomToolsSchemas = value;
	            SendNavigationPropertyChanged("CustomToolsSchemas");
                }
            }
	}
	#endregion
        #endregion

#region INotifyPropertyChanged
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        /// <summary>
        /// The public PropertyChanged event only forwards add and remove to this private event,
        /// which the Send methods invoke directly.
        /// </summary>
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Raises PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted take priority over Modified. Editing a new object keeps it Added,
            // so it is still inserted, and editing a deleted one keeps it Deleted. Unchanged or
            // Modified objects become Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // With no subscribers the delegate is null, so the state update above still happens
            // but no event is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged event for Navigation Properties
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            // Unlike SendPropertyChanged, this leaves the tracker state alone, so relinking
            // navigation objects alone never makes the row Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
#endregion

#region INotifyPropertyChanging
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                _propertyChanging += value;
            }
            remove
            {
                _propertyChanging -= value;
            }
        }
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Raises PropertyChanging event
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            // PropertyChanging is raised only when a setter has already found a real difference,
            // and before anything is stored.
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
#endregion
	  #region ObjectState Management

          #region Serializer/Deserializer
	[global::System.Runtime.Serialization.OnSerializing]
	public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
	{
	 // If the tracker was never touched there are no original values to strip. Returning early
	 // also avoids creating a tracker through the lazy getter.
	 if (_changeTracker == null) return;

	    // Remove original values that reference other graphs so they aren't serialized
	    var properties = new List<string>();
            // Only values that are themselves change-tracked objects are dropped; plain values
            // such as strings, dates and Guids stay in the serialized tracker. The keys are
            // collected first so the collection isn't changed while it is being enumerated.
            foreach (var origVal in ChangeTracker.OriginalValues)
            {
                if (origVal.Value is IObjectWithChangeTracker)
                    properties.Add(origVal.Key);
            }
            properties.ForEach(x=>ChangeTracker.OriginalValues.Remove(x));
        }
        /// <summary>
        /// Check to see if the object is in the process of being deserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

	/// <summary>
	/// This method is called before an object is deserialized.
	/// </summary>
	/// <param name="context">The streaming context.</param>
	[global::System.Runtime.Serialization.OnDeserializing]
	public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
	{

	    // Set before the serializer fills any member and cleared again in OnDeserializedMethod, so
	    // derived code can tell restored values apart from user edits.
	    IsDeserializing = true;
	}

	/// <summary>
	/// This method is called after an object is deserialized.
	/// </summary>
	/// <param name="context">The streaming context.</param>
	[global::System.Runtime.Serialization.OnDeserialized]
	public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
	{
	    // Renew link to owner
	    _changeTracker.Owner = this;
	    // Restore object state tracking
	    IsDeserializing = false;
	    // Restore change-tracking of this object
	    ChangeTracker.ChangeTrackingEnabled = true;
	}

          #endregion

    #region Begin/End Update Properties
      /// <summary>
      /// Nesting depth of BeginUpdate calls. Only the outermost Begin and the matching final End
      /// act. For example, Begin, Begin, End, End moves it 0→1 (save and stop tracking), 1→2, 2→1
      /// (nothing), 1→0 (restore).
      /// </summary>
      int lockUpdate = 0;
      /// <summary>
      /// Tracking flag captured by the outermost BeginUpdate and written back by the EndUpdate that
      /// brings the counter to zero.
      /// </summary>
      bool oldChangeTrackingEnabled;
      
    /// <summary>
        /// Start smart notifications on this object by disabling change tracking
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                // The flag is read before tracking is stopped, so an object that was not being
                // tracked stays untracked after EndUpdate.
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Ends smart notifications on this object by restoring the previous change tracking state.
        /// </summary>
        public virtual void EndUpdate()
        {
            // The restore happens only when the count lands exactly on zero. An EndUpdate without
            // a matching BeginUpdate moves it to -1, restores nothing, and leaves IsLockUpdate
            // reporting true.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            // True for any non-zero count, including a negative one left by unmatched EndUpdate
            // calls.
            get { return lockUpdate != 0; }
}


        #endregion
	#endregion
    }
}
