/*
 * Holds one user group row as a self-tracking entity: database-mapped public fields are wrapped by
 * properties whose setters raise PropertyChanging, record the old value in the lazily created
 * ObjectChangeTracker, assign, and then raise PropertyChanged. Raising PropertyChanged also moves
 * the tracker to Modified unless the object is Added or Deleted. Navigation properties hold rights
 * and assignment collections, and GroupRights also feeds the extra checksums. Serialization
 * callbacks strip tracked object values from the recorded originals and re-enable tracking after
 * deserialization. BeginUpdate and EndUpdate bracket bulk edits so that nested calls suspend
 * tracking once and restore it once.
 */
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Diagnostics;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// The DataContract attribute means only members marked DataMember travel over WCF-style
    /// serialization. The backing fields and the repository reference are left out.
    /// </summary>
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevantAttribute(), DataContract(), DatabaseTableMapping("SYS_USERGROUP")]
    public class LBUsergroup : ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.IChecksumProtected, INotifyDataErrorInfo, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces.ILBUsergroup, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Member Variables
		
		/// <summary>
		/// Optional repository supplied through the second constructor or the
		/// LBUsergroupsRepository property; nothing in this class calls it, so it stays null when
		/// the parameterless constructor is used.
		/// </summary>
		private ILBUsergroupsRepository lBUsergroupsRepository;

        #region Field properties
        
        /// <summary>
        /// Backing fields are public and carry their own column mappings, so code that writes them
        /// directly bypasses change notification, original-value recording and the key guard in
        /// GroupID.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_USERGROUP_ID", IsPrimaryKey = true)]
        public Guid _GroupID;

        [DatabaseFieldMapping(DbField = "GROUPNAME")]
        [DatabaseFieldSize(50)]
        public string _Name;

        [DatabaseFieldMapping(DbField = "CHECKSUM")]
        [DatabaseFieldSize(32)]
        public string _Checksum;

        [DatabaseFieldMapping(DbField = "LegacyGroupID")]
        [DatabaseFieldSize(11)]
        public string _LegacyGroupID;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        [DatabaseFieldMapping(DbField = "GROUPTYPE")]
        public int? _GroupType;

        /// <summary>
        /// The creator and modifier names have no column mapping, yet their properties still go
        /// through SendPropertyChanged and therefore mark a tracked entity as Modified.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        #endregion Field properties
		#endregion Member Variables

        #region Extended properties

        /// <summary>
        /// Builds a new list on every read rather than caching, so later changes to GroupRights are
        /// always reflected.
        /// </summary>
        public List<string> AdditionalChecksums
        {
            get
            {
                List<string> additionalChecksumsList = new List<string>();

                // A null GroupRights yields an empty list instead of throwing; otherwise each
                // right's Checksum is appended in enumeration order, so three rights give a
                // three-element list.
                if(GroupRights != null) {
                    foreach(var rightItem in GroupRights) {
                        var rightChecksum = rightItem.Checksum;

                        additionalChecksumsList.Add(rightChecksum);
                    }
                }

                return additionalChecksumsList;
            }
        }

        /// <summary>
        /// Returns the key and the name in that order; consumers that read the array by position
        /// depend on this order.
        /// </summary>
        public object[] GetProtectedFields()
        {
            return new object[]{GroupID, Name };
        }

        /// <summary>
        /// A null GroupType maps to enum value 0; otherwise the integer is cast directly, so a
        /// stored 2 becomes the enum member with value 2, or an unnamed value if none is defined.
        /// </summary>
        public Common.DataTransferObjects.Enums.LBUserGroupType LBUserGroupType {
            get {
                    return GroupType.HasValue ? (Common.DataTransferObjects.Enums.LBUserGroupType)GroupType.Value : 0; 
            }
        }

#region INotifyDataErrorInfo
        /// <summary>
        /// The class never raises this event. GetErrors always returns null and HasErrors is always
        /// false, so bound views see the entity as error-free.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public global::System.Collections.IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        public bool HasErrors
        {
            get { return false; }
        }
#endregion INotifyDataErrorInfo

        /// <summary>
        /// CreatorID and ModifierID forward to Creator and Modifier, so writes through them get the
        /// same notification and original-value recording.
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

        #region Navigation properties


        /// <summary>
        /// Backing fields for the navigation properties; they have no column mapping and no
        /// DataMember, so they are not part of the data contract.
        /// </summary>
        private LBUsergroupAssignments _UserGroupAssignments;
        private GroupRights _GroupRights;
        private CustomToolRights _CustomToolRights;

        #endregion Navigation properties
        #endregion Extended properties
        #region Constructors
		public LBUsergroup ()
        {
        }
        
		/// <summary>
		/// Chains to the parameterless constructor so any initialization added there also runs
		/// here.
		/// </summary>
		public LBUsergroup(ILBUsergroupsRepository lBUsergroupsRepository) : this()
        {
            this.lBUsergroupsRepository = lBUsergroupsRepository;
        }
        #endregion Constructors

        #region Properties
		
		public ILBUsergroupsRepository LBUsergroupsRepository
		{
			get {return lBUsergroupsRepository;}
			set {lBUsergroupsRepository = value;}
		}
        #region Database mapped properties

        [DataMember()]
        [DatabaseFieldMapping(DbField = "SYS_USERGROUP_ID", IsPrimaryKey = true)]
        public Guid GroupID
        {
            get
            {
                return _GroupID;
            }
            set
            {
                // Assigning an equal Guid is a no-op, so no events fire and the tracker state is
                // unchanged.
                if (_GroupID != value)
                {
                    SendPropertyChanging("GroupID");
                    #region Track Key Change
                    // The key may only change while tracking is off or the entity is still Added;
                    // for an Unchanged or Modified tracked entity the setter throws before any
                    // field is written, although PropertyChanging has already been raised.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'GroupID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    #endregion

                    // Unlike the other mapped setters, the key's previous value is not passed to
                    // RecordOriginalValue.
                    _GroupID = value;
                    SendPropertyChanged("GroupID");
                }
            }
        }
        /// <summary>
        /// Feld zum Speichern des Gruppennamens.
        /// </summary>

        [DataMember()]
        [DatabaseFieldMapping(DbField = "GROUPNAME")]
        [DatabaseFieldSize(50)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // String inequality here compares content, so assigning identical text does not
                // mark the entity Modified; null to null is also treated as unchanged.
                if (_Name != value)
                {
                    SendPropertyChanging("Name");
                    // The old value is recorded before assignment so the tracker keeps the
                    // pre-change value; the other mapped setters follow the same order.
                    ChangeTracker.RecordOriginalValue("Name", _Name);

                    _Name = value;
                    SendPropertyChanged("Name");
                }
            }
        }
        /// <summary>
        /// Durch den Benutzermanager ausgewertete Hashcodes.
        /// </summary>

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHECKSUM")]
        [DatabaseFieldSize(32)]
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
        /// ID aus der Legacy Tabelle
        /// </summary>

        [DataMember()]
        [DatabaseFieldMapping(DbField = "GROUPID")]
        [DatabaseFieldSize(11)]
        public string LegacyGroupID
        {
            get
            {
                return _LegacyGroupID;
            }
            set
            {
                if (_LegacyGroupID != value)
                {
                    SendPropertyChanging("LegacyGroupID");
                    ChangeTracker.RecordOriginalValue("LegacyGroupID", _LegacyGroupID);

                    _LegacyGroupID = value;
                    SendPropertyChanged("LegacyGroupID");
                }
            }
        }
        /// <summary>
        /// Ersteller Datum
        /// </summary>

        [DataMember()]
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
        /// Datum Aenderung
        /// </summary>

        [DataMember()]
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
        /// Ersteller
        /// </summary>

        [DataMember()]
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
        /// Modifizierer
        /// </summary>

        [DataMember()]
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
        /// Gruppentyp zur Unterscheidung der Einstellungen für Mapping-, NC-, System- und Benutzergruppen
        /// </summary>

        [DataMember()]
        [DatabaseFieldMapping(DbField = "GROUPTYPE")]
        public int? GroupType
        {
            get
            {
                return _GroupType;
            }
            set
            {
                if (_GroupType != value)
                {
                    SendPropertyChanging("GroupType");
                    ChangeTracker.RecordOriginalValue("GroupType", _GroupType);

                    _GroupType = value;
                    SendPropertyChanged("GroupType");
                }
            }
        }

        #endregion Database mapped properties
        #region Extended properties

        /// <summary>
        /// The name properties are serialized with the entity but, having no column mapping, they
        /// exist for display alongside the Creator and Modifier Guids.
        /// </summary>
        [DataMember()]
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

        [DataMember()]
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

        #endregion Extended properties

		#region Navigation properties

        public virtual LBUsergroupAssignments UserGroupAssignments
        {
            get
            {
				return _UserGroupAssignments;
            }
            set
            {
                // Navigation setters compare by reference, so a different instance with equal
                // content still counts as a change; they record no original value and call
                // SendNavigationPropertyChanged, which leaves the tracker state untouched.
                if (!ReferenceEquals(_UserGroupAssignments, value))
                {
                    SendPropertyChanging("UserGroupAssignments");           
                    _UserGroupAssignments = value;
                    SendNavigationPropertyChanged("UserGroupAssignments");
                }
            }
        }
        public virtual GroupRights GroupRights
        {
            get
            {
				return _GroupRights;
            }
            set
            {
                if (!ReferenceEquals(_GroupRights, value))
                {
                    SendPropertyChanging("GroupRights");           
                    _GroupRights = value;
                    SendNavigationPropertyChanged("GroupRights");
                }
            }
        }
        public virtual CustomToolRights CustomToolRights
        {
            get
            {
				return _CustomToolRights;
            }
            set
            {
                if (!ReferenceEquals(_CustomToolRights, value))
                {
                    SendPropertyChanging("CustomToolRights");           
                    _CustomToolRights = value;
                    SendNavigationPropertyChanged("CustomToolRights");
                }
            }
        }

	#endregion Navigation properties
        #endregion Properties

        #region INotifyPropertyChanged members


        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept because a scalar edit must not turn a new row into an
            // update or resurrect a deleted one; any other state becomes Modified, even with no
            // listeners attached.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Navigation changes only notify listeners and do not alter the tracker state, so swapping
        /// a related collection alone leaves an Unchanged entity Unchanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging members

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { this._propertyChanging += value; }
            remove { this._propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;
        protected virtual void SendPropertyChanging(String propertyName)
        {
            // The changing event fires before validation and before assignment, so a handler still
            // sees the old value through the property.
            if ((this._propertyChanging != null))
        {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region IObjectWithChangeTracker members

        private ObjectChangeTracker _changeTracker;

        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                #region Lazy initialization of the change tracker for objects that were created using the new operator

                // Entities created with new get a tracker on first access to ChangeTracker, which
                // happens in every mapped setter; the state-changing handler is attached
                // immediately.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
    
                #endregion

                return _changeTracker;
            }
            set
            {
                #region Detaching from the old change tracker in case one was set

                // The handler is detached from the previous tracker before replacing it, so a
                // discarded tracker no longer holds a subscription back to this entity.
                if (_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}

                #endregion

                _changeTracker = value;

                #region Attaching to the new change tracker in case one was set

                if (_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}

                #endregion
            }
        }

        /// <summary>
        /// Subscribed to every tracker this entity uses but has an empty body, so state changes
        /// cause no side effects here.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
        #endregion

        #region Serialization Handling

        /// <summary>
        /// With no tracker yet created there are no recorded originals, so nothing needs to be
        /// removed.
        /// </summary>
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;
            }

            // Keys are gathered first and removed afterwards so the originals collection is not
            // modified while it is being enumerated; only entries whose value is itself a
            // change-tracked object are dropped, while scalar originals stay.
            List<string> oc = new List<string>();
            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    oc.Add(item.Key);
                }
            }
            oc.ForEach(x => { ChangeTracker.OriginalValues.Remove(x); });
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // The flag is true only between the deserializing and deserialized callbacks; derived
            // code can check it to skip logic during that window.
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Re-points the deserialized tracker's owner at this instance, then turns tracking on
            // regardless of its state before serialization.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        /// <summary>
        /// Nesting depth of BeginUpdate calls; the tracking state saved by the outermost call is
        /// kept in oldChangeTrackingEnabled.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled;
        /// <summary>
        /// Unterbindet das Erzeugen von change tracking Einträgen. Kann beliebige male aufgerufen werden, muss aber für jeden Aufruf von BeginUpdate auch ein Aufruf von
        /// EndUpdate getätigt werden, um erneut change tracking zu ermöglichen.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Only the first call of a nest saves the current tracking state and stops tracking;
            // for Begin, Begin, End, End the counter goes 1, 2, 1, 0 and tracking is switched off
            // once.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Schaltet das change tracking wieder ein, wenn es von BeginUpdate unterbunden wurde. Muss so viele Aufrufe von EndUpdate tätigen, wie vorher BeginUpdate aufgerufen wurde,
        /// um erneut change tracking zu ermöglichen.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Only the call that brings the counter back to zero restores the saved state, so
            // calls must be balanced; extra EndUpdate calls move the counter below zero and no
            // restore happens at that point.
            if(--lockUpdate == 0)
            {
                    this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Gibt an, ob BeginUpdate eine update sperre eingerichtet hat.
        /// </summary>
        public bool IsLockUpdate
        {
            // True whenever the counter is not zero, including the case where unbalanced EndUpdate
            // calls have made it negative.
            get { return lockUpdate != 0;}
        }

    }
}
#pragma warning restore 1591
