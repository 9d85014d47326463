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
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

    #endregion

    /// <summary>
    /// User settings
    /// </summary>
    [global::System.Runtime.Serialization.DataContract()]
    [DatabaseTableMappingAttribute("SYS_USERSETTINGS")]
    public  partial class UserSettingItem : IUserSettingItem, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier,  IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
/// <summary>
/// Alias for Creator; the setter goes through Creator, so it records the original value and raises
/// the same events.
/// </summary>
public Guid? CreatorID
{
    get { return Creator; }
    set { Creator = value; }
}
/// <summary>
/// Alias for Modifier, with the same tracking and events as the Modifier setter.
/// </summary>
public Guid? ModifierID
{
    get { return Modifier; }
    set { Modifier = value; }
}
      /// <summary>
    /// Repository
    /// </summary>
    private IUserSettingsRepository userSettingsRepository;
        
        #region Private Properties

    /// <summary>
    /// This id is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "SYS_USERSETTINGS_ID", IsPrimaryKey = true)]
    public global::System.Guid _UserSettingID;
    
        /// <summary>
    /// This User ID is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "SYS_BENUTZER_ID")]
    public global::System.Guid _UserID;
    
        /// <summary>
    /// This Parameter is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "PARAMETER")]
            [DatabaseFieldSize(1000)]
    public global::System.String _UserSettingParameter;
    
        /// <summary>
    /// This  Value is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "VALUE")]
            [DatabaseFieldSize(-1)]
    public global::System.String _UserSettingValue;
    
        /// <summary>
    /// This CreateDate is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
    public global::System.DateTime? _CreateDate;
    
        /// <summary>
    /// This ModifyDate is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
    public global::System.DateTime? _ModifyDate;
    
        /// <summary>
    /// This Creator is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
    public global::System.Guid? _Creator;
    
        /// <summary>
    /// This Modifier is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
    public global::System.Guid? _Modifier;
    
        /// <summary>
    /// This Context is defined with the database User settings structure.
    /// </summary>
    [DatabaseFieldMappingAttribute(DbField = "KONTEXT")]
            [DatabaseFieldSize(100)]
    public global::System.String _Context;
    
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public UserSettingItem()
        {
        }

        /// <summary>
        /// Constructor with repository
        /// </summary>
        /// <param name="userSettingsRepository">Repository</param>
        public UserSettingItem(IUserSettingsRepository userSettingsRepository) : this()
        {
            this.userSettingsRepository = userSettingsRepository;
        }

        /// <summary>
        /// Repository
        /// </summary>
        public IUserSettingsRepository UserSettingsRepository
        {
            get
            {
                return userSettingsRepository;
            }
            set
            {
                userSettingsRepository = value;
            }
        }
        #endregion

        #region Public Properties
        public global::System.String _CreatorName;

        #region ChangeTracker
	[global::System.Runtime.Serialization.DataMember(Order=1000)]
            public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectChangeTracker ChangeTracker
        {
            get {
		if(_changeTracker == null) {
		    _changeTracker = new ObjectChangeTracker(this);
		    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
		}
                return _changeTracker;
            }
            set {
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
	    if(e.NewState == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ObjectState.Deleted) {
		ClearNavigationProperties();
	    }
	}

	partial void ClearNavigationProperties();
	#endregion

        /// <summary>
        /// There are no comments for UserSettingID in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "SYS_USERSETTINGS_ID", IsPrimaryKey = true)]
        public  global::System.Guid UserSettingID
        {
            get
            {
                                return _UserSettingID;
            }
            set
            {
                if (_UserSettingID != value)
                {
                    SendPropertyChanging("UserSettingID");
	            // The key may only change while tracking is off or the record is still Added;
	            // otherwise the save would address a different row.
	            if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
	            {
                      throw new InvalidOperationException("The property '"+ "UserSettingID" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
	            }
                    _UserSettingID = value;
                    SendPropertyChanged("UserSettingID");
                }
            }
        }

        /// <summary>
        /// There are no comments for UserID in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "SYS_BENUTZER_ID")]
        public  global::System.Guid UserID
        {
            get
            {
                                return _UserID;
            }
            set
            {
                if (_UserID != value)
                {
                    SendPropertyChanging("UserID");
                    // The old value is recorded before the navigation check below, so it is kept
                    // even if Lbuser gets cleared.
                    ChangeTracker.RecordOriginalValue("UserID", _UserID);
		    // While deserializing, the key and the navigation object arrive separately in any
		    // order; clearing Lbuser then could drop a reference that is consistent once both are
		    // set.
		    if(!IsDeserializing)
		    {
                        // A loaded user whose id no longer matches the new foreign key is dropped,
                        // so UserID and Lbuser never point at different users.
                        if (Lbuser != null && Lbuser.UserID != value)
                        {
                            Lbuser = null;
                        }
                    }
                    _UserID = value;
                    SendPropertyChanged("UserID");
                }
            }
        }

        /// <summary>
        /// There are no comments for UserSettingParameter in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "PARAMETER")]
            [DatabaseFieldSize(1000)]
        public  global::System.String UserSettingParameter
        {
            get
            {
                                return _UserSettingParameter;
            }
            set
            {
                if (_UserSettingParameter != value)
                {
                    SendPropertyChanging("UserSettingParameter");
                    ChangeTracker.RecordOriginalValue("UserSettingParameter", _UserSettingParameter);
                    _UserSettingParameter = value;
                    SendPropertyChanged("UserSettingParameter");
                }
            }
        }

        /// <summary>
        /// There are no comments for UserSettingValue in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "VALUE")]
            [DatabaseFieldSize(-1)]
        public  global::System.String UserSettingValue
        {
            get
            {
                                return _UserSettingValue;
            }
            set
            {
                if (_UserSettingValue != value)
                {
                    SendPropertyChanging("UserSettingValue");
                    ChangeTracker.RecordOriginalValue("UserSettingValue", _UserSettingValue);
                    _UserSettingValue = value;
                    SendPropertyChanged("UserSettingValue");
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
        /// There are no comments for Context in the schema.
        /// </summary>
	[global::System.Runtime.Serialization.DataMember()]
                [DatabaseFieldMappingAttribute(DbField = "KONTEXT")]
            [DatabaseFieldSize(100)]
        public  global::System.String Context
        {
            get
            {
                                return _Context;
            }
            set
            {
                if (_Context != value)
                {
                    SendPropertyChanging("Context");
                    ChangeTracker.RecordOriginalValue("Context", _Context);
                    _Context = value;
                    SendPropertyChanged("Context");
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
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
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
	private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser _Lbuser;

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser Lbuser
        {
            get
            {
                return _Lbuser;
            }
	    set
            {
                if (!ReferenceEquals(_Lbuser, value))
                {
                    SendPropertyChanging("Lbuser");
                    // Kept so the tracker can record what was replaced once _Lbuser is
                    // overwritten.
                    var previousValue = _Lbuser;
                    _Lbuser = value;
		    if(!IsDeserializing)
		    {
			// Copying the user's id keeps the foreign key in step with the navigation object;
			// setting null leaves UserID unchanged.
			if (Lbuser != null )
		        {
                            // This goes through the UserID setter, which finds Lbuser already
                            // matching and so does not clear it again.
                            UserID = _Lbuser.UserID;
                        }
			if(ChangeTracker.ChangeTrackingEnabled) 
			{
			    // Setting the navigation back to its recorded original cancels the pending change
			    // instead of recording the current value as an original.
			    if(ChangeTracker.OriginalValues.ContainsKey("Lbuser") 
				&& ChangeTracker.OriginalValues["Lbuser"] == Lbuser )
			    {
				ChangeTracker.OriginalValues.Remove("Lbuser");
			    }
			    else 
			    {
				ChangeTracker.RecordOriginalValue("Lbuser", previousValue);
			    }
			    // A newly attached user starts being tracked too, so changes to it are not missed
			    // when the graph is saved.
			    if(Lbuser != null && !Lbuser.ChangeTracker.ChangeTrackingEnabled) 
			    {
				Lbuser.StartTracking();
			    }
			}
                    }
	            SendNavigationPropertyChanged("Lbuser");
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
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Raises PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept, so a new record stays an insert and a deleted one a
            // delete, whatever is edited afterwards.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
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
	 // No tracker means no original values to prune; reading ChangeTracker here would create one.
	 if (_changeTracker == null) return;

	    // Remove original values that reference other graphs so they aren't serialized
	    var properties = new List<string>();
            // Keys are collected first and removed after the loop, since changing the dictionary
            // while enumerating it throws.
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

	    // Read by the UserID and Lbuser setters to skip keeping the two in sync while the
	    // serializer fills fields.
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
      int lockUpdate = 0;
      bool oldChangeTrackingEnabled;
      
    /// <summary>
        /// Start smart notifications on this object by disabling change tracking
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Only the outermost BeginUpdate (count 0 → 1) saves the tracking flag and stops
            // tracking; nested calls just count.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Ends smart notifications on this object by restoring the previous change tracking state.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Tracking is restored only when the count returns to 0, so with nested pairs the
            // inner EndUpdate changes nothing.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
}


        #endregion
	#endregion
    }
}
