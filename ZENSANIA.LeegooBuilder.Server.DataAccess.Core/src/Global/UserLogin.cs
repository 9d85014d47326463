/*
 * Represents one SYS_BENUTZER_LOGIN row as a self-tracking entity. Most scalar setters skip
 * unchanged values, raise PropertyChanging, record the prior value in the ChangeTracker, store the
 * field, and then raise PropertyChanged, which also sets the state to Modified unless the object
 * is Added or Deleted. FixupLbuser keeps the Lbuser navigation and the LBUserID key consistent.
 * Serialization callbacks suspend that syncing while deserializing, switch tracking on afterwards,
 * and remove tracked objects from the original values before serializing, while BeginUpdate and
 * EndUpdate nest to suspend tracking over a batch of changes.
 */
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
	using global::System;
	using global::System.ComponentModel;
	using global::System.Data;
	using global::System.Diagnostics;
	using global::System.Linq;
	using global::System.Runtime.Serialization;
    using global::System.Collections.Generic;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;


    // UserLogin
    [DataContract]
    [DatabaseTableMapping("SYS_BENUTZER_LOGIN")]	
    public class UserLogin : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Constructors   
        /// <summary>
        /// Leaves the repository null. The tracker is created on the first read of ChangeTracker.
        /// </summary>
        public UserLogin() 
        {
        }

        /// <summary>
        /// Create Instance of UserLogin with given repository
        /// This constructor is used be the BOGenerator-based repository implementation
        /// in the Search() methods in order to provide lazy-loading for associated objects
        /// </summary>
        /// <param name="userLoginsRepository">Current repository</param>
        public UserLogin(IUserLoginsRepository userLoginsRepository) : this()
        {                                
            this.userLoginsRepository = userLoginsRepository;
        }
        #endregion
        #region Repository
        private IUserLoginsRepository userLoginsRepository;

        /// <summary>
        /// Repository associated with this UserLogin - only filled / used when fetched by search methods
        /// </summary>
        public IUserLoginsRepository UserLoginsRepository
        {
            get { return this.userLoginsRepository; }
            set { this.userLoginsRepository = value; }
        }
        #endregion
        
        #region Primitive Properties
    
        /// <summary>
        /// There are no comments for LoginUserID in the schema.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_BENUTZER_LOGIN_ID", IsPrimaryKey = true)]
        public Guid LoginUserID
        {
            get
            {
                return _LoginUserID;
            }
            set
            {
                // Assigning the current value does nothing: no events, no original value and no
                // state change.
                if (_LoginUserID != value)
                {
                    SendPropertyChanging("LoginUserID");
                    // The key may change only while tracking is off or the object is Added.
                    // Otherwise this throws after PropertyChanging has already been raised, and
                    // the value stays unchanged. Unlike the other setters, this one records no
                    // original value.
                    if (ChangeTracker.ChangeTrackingEnabled &&
                        ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LoginUserID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _LoginUserID = value;
                    SendPropertyChanged("LoginUserID");
                }
            }
        }

        /// <summary>
        /// There are no comments for LBUserID in the schema.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
        public Guid? LBUserID
        {
            get
            {
                return _LBUserID;
            }
            set
            {
                if (_LBUserID != value)
                {
                    SendPropertyChanging("LBUserID");
                    // The original is recorded before the field changes, so the tracker keeps the
                    // old key.
                    ChangeTracker.RecordOriginalValue("LBUserID", _LBUserID);
                    // Skipped while deserializing, so assigning the key does not drop a Lbuser
                    // that was read from the stream.
                    if (!IsDeserializing)
                    {
                        // Clearing Lbuser runs FixupLbuser, which sets LBUserID to null through
                        // this same setter and raises its events. The assignment below then
                        // overwrites that with value, so the key ends up as the new value and
                        // Lbuser ends up null.
                        if (this.Lbuser != null && this.Lbuser.UserID != value)
                        {
                            this.Lbuser = null;
                        }
                    }
                    _LBUserID = value;
                    SendPropertyChanged("LBUserID");
                }
            }
        }

        /// <summary>
        /// There are no comments for LoginDate in the schema.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "LOGIN_DATE")]
        public DateTime? LoginDate
        {
            get
            {
                return _LoginDate;
            }
            set
            {
                if (_LoginDate != value)
                {
                    SendPropertyChanging("LoginDate");
                    ChangeTracker.RecordOriginalValue("LoginDate", _LoginDate);
                    _LoginDate = value;
                    SendPropertyChanged("LoginDate");
                }
            }
        }

        /// <summary>
        /// There are no comments for Checksum in the schema.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHECKSUM")]
        [DatabaseFieldSize(100)]
        public string Checksum
        {
            get
            {
                return _Checksum;
            }
            set
            {
                if (_Checksum != value)
                {
                    SendPropertyChanging("Checksum");
                    ChangeTracker.RecordOriginalValue("Checksum", _Checksum);
                    _Checksum = value;
                    SendPropertyChanged("Checksum");
                }
            }
        }

        /// <summary>
        /// There are no comments for CreateDate in the schema.
        /// </summary>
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

        /// <summary>
        /// There are no comments for Creator in the schema.
        /// </summary>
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

        /// <summary>
        /// There are no comments for Modifier in the schema.
        /// </summary>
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

        /// <summary>
        /// 0 =&gt; Anmeldung, 1 =&gt; Abmeldung
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "TYPE")]
        public int? Type
        {
            get
            {
                return _Type;
            }
            set
            {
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
        [DataMember]		
        public string CreatorName
        {
            // CreatorName and ModifierName carry no DatabaseFieldMapping, unlike the properties
            // above, but they still go through the same change tracking and notifications.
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

        /// <summary>
        /// There are no comments for ModifierName in the schema.
        /// </summary>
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
        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// 1 =&gt; 1 User
        /// </summary>
        public virtual LBUser Lbuser
        {
            get
            {
                return _Lbuser;
            }
            // The new reference is stored before FixupLbuser runs, so the fixup reads the new user
            // from _Lbuser and receives the old one as previousValue.
            // SendNavigationPropertyChanged then notifies listeners without touching the state.
            set
            {
                if (_Lbuser != value)
                {
                    SendPropertyChanging("Lbuser");
                    var previousValue = _Lbuser;
                    _Lbuser = value;
                    FixupLbuser(previousValue);
                    SendNavigationPropertyChanged("Lbuser");
                }
            }
        }

        #endregion

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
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
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Every call outside Added and Deleted sets the state to Modified, whether or not tracking
        /// is enabled. Added and Deleted objects keep their state.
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
        /// Raises PropertyChanged only. Any key change that results from a navigation change marks
        /// the state through the LBUserID setter.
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
            add
            {
                _propertyChanging += value;
            }
            remove
            {
                _propertyChanging -= value;
            }
        }
        private event PropertyChangingEventHandler _propertyChanging;
        
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Null until ChangeTracker is first read or set; the DataMember property setter sets it
        /// during deserialization.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 places the tracker after the members that have no explicit order in the data
        /// contract.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get 
            {
                // Created on first access with this object as owner and subscribed to
                // ObjectStateChanging, so reading ChangeTracker never returns null.
                if (_changeTracker == null)
	            {
		            _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
	            }
                return _changeTracker;
            }
            set 
            {
                // Unsubscribes from the old tracker before replacing it and subscribes to the new
                // one. Setting null leaves no tracker until the next read creates a fresh one.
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
        /// Subscribed on every tracker, but it does nothing when the state changes.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #region ChangeTracking Methods
    
        /// <summary>
        /// This method is called after an object has been deserialized.  By default it sets
        /// IsDeserializing=false and ChangeTracking=true.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this; 
            
            // reset IsDeserializing flag since the deserialization process is complete.
            IsDeserializing = false;
            // Tracking is always switched on once deserialization finishes.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker != null)
            {
                // we need to remove all ObjectWithChangeTracker objects from OriginalValues and let
                // the original/changed relationships to be recalculated after the entity has been passed
                // back to the server.
                var originalsToRemove = new List<string>();
                foreach (var originalValue in this.ChangeTracker.OriginalValues)
                {
                    if (originalValue.Value is IObjectWithChangeTracker)
                    {
                        originalsToRemove.Add(originalValue.Key);
                    }
                }
                // The keys are collected first and removed afterwards, because removing from
                // OriginalValues inside the loop over it would change the collection while it is
                // being enumerated.
                originalsToRemove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
            }
        }
        
        /// <summary>
        /// Property so that after deserialization the object knows it was just deserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Method that is called by the deserializer before doing any work.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is assigned, so the LBUserID setter and FixupLbuser skip their
            // navigation syncing for the whole deserialization.
            this.IsDeserializing = true;
        }

        #endregion  
        #endregion

        #region non-PI
            #region LockUpdated
            /// <summary>
            /// to disable change tracking during update
            /// </summary>
            public virtual void BeginUpdate()
            {
                // The post-increment means only the outermost call saves the current setting and
                // stops tracking. Example: Begin, Begin, End, End moves lockUpdate 0→1 (saves the
                // setting), 1→2, 2→1, then 1→0 (restores it).
                if (lockUpdate++ == 0)
                {
                    oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                    this.StopTracking();
                }
            }

            // Decrement a counter showing how many method want to disable change tracking
            // change tracking will be reactivate to its earlier value when lockUpdate = 0
            
            /// <summary>
            /// to enable change tracking after it is disabled by BeginUpdate
            /// </summary>
            public virtual void EndUpdate()
            {
                // Only the call that brings the count back to 0 restores the saved setting, so
                // inner EndUpdate calls keep tracking off.
                if (--lockUpdate == 0)
                {
                    this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
                }
            }

            /// <summary>
            /// return true if BeginUpdate is called before
            /// </summary>
            public bool IsLockUpdate { get { return lockUpdate != 0; } }
            #endregion
        #endregion

        #region Private vars and procs

		/// <summary>
		/// These public backing fields repeat their properties' column mappings. Assigning them
		/// directly skips events, original-value recording and the key check.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SYS_BENUTZER_LOGIN_ID", IsPrimaryKey = true)]
		public Guid _LoginUserID;
		[DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
		public Guid? _LBUserID;
		[DatabaseFieldMapping(DbField = "LOGIN_DATE")]
		public DateTime? _LoginDate;
		[DatabaseFieldMapping(DbField = "CHECKSUM")]
		[DatabaseFieldSize(100)]
		public string _Checksum;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "TYPE")]
		public int? _Type;
		/// <summary>
		/// No column mapping, matching CreatorName and ModifierName.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
		private LBUser _Lbuser;

		/// <summary>
		/// Keeps the key and the tracker consistent after Lbuser changes. It does nothing while
		/// deserializing.
		/// </summary>
		private void FixupLbuser(LBUser previousValue)
        {
			if (IsDeserializing)
            {
                return;
            }
            
			// The key follows the navigation. Attaching a user copies its UserID into LBUserID
			// through the setter, which records the original and marks the object Modified.
			// Detaching sets LBUserID to null.
			if (_Lbuser != null)
            {
				this.LBUserID = _Lbuser.UserID;                
            }
            else
            {
                this.LBUserID = null;
            }

            if (this.ChangeTracker.ChangeTrackingEnabled)
            {
        
                // Setting Lbuser back to its recorded original removes that entry; otherwise the
                // previous user is recorded. Example: changing A to B records A; changing B back
                // to A finds A and removes it.
                if (this.ChangeTracker.OriginalValues.ContainsKey("Lbuser")
                    && (this.ChangeTracker.OriginalValues["Lbuser"] == this.Lbuser))
                {
                    this.ChangeTracker.OriginalValues.Remove("Lbuser");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("Lbuser", previousValue);
                }
				// A newly attached user that is not yet tracked starts tracking, so later changes
				// to it are recorded too.
				if (Lbuser !=null && !Lbuser.ChangeTracker.ChangeTrackingEnabled)
				{
					Lbuser.StartTracking();
				}
            }
        }

        /// <summary>
        /// number of pending BeginUpdate calls
        /// </summary>
        private int lockUpdate = 0;
        /// <summary>
        /// oldChangeTrackingEnabled value must match changeTracker.ChangeTrackingEnabled when object is not modified 
        /// if oldChangeTrackingEnabled is true so changeTracker.ChangeTrackingEnabled must be equal to true
        /// </summary>
        private bool oldChangeTrackingEnabled;
    
        #endregion
    }
}
#pragma warning restore 1591
