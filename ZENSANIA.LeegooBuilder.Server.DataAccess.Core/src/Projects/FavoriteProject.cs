/*
 * Holds one favorite-project row linking a user to a project, with audit dates and users, mapped
 * to a database table column by column through DatabaseFieldMapping attributes. Most property
 * setters follow the same order: skip if unchanged, raise PropertyChanging, record the old value
 * in the lazily created ChangeTracker, assign, then raise PropertyChanged, which also moves the
 * tracker state to Modified unless the object is Added or Deleted; the key setter instead refuses
 * changes while tracked. The Project navigation and InternalProjectID keep each other in step,
 * except while a DataContract deserialization is running. Serialization callbacks prune tracked
 * entities from the recorded original values and turn tracking on afterwards, and
 * BeginUpdate/EndUpdate suspend tracking for a nested block of edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Z.ExtensionMethods;
using System.Text.Json;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// Two IFavoriteProject members are implemented explicitly below and forward to the public key
    /// and Project properties, so writes through the interface pass through the same guards,
    /// tracking and events.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("KONFIG_FAVORITEPROJEKT")]
    public class FavoriteProject : IFavoriteProject, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Set by the second constructor or through the FavoriteProjectsRepository property; this
        /// class only stores and returns it.
        /// </summary>
        private IFavoriteProjectsRepository favoriteProjectsRepository;
        #region Helper Classes

        #region [Constructor]

        public FavoriteProject()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor before storing the repository.
        /// </summary>
        public FavoriteProject(IFavoriteProjectsRepository favoriteProjectsRepository) : this()
        {
            this.favoriteProjectsRepository = favoriteProjectsRepository;
        }

        #endregion [Constructor]

        [IgnoreDataMember]
        [NotMapped]
        Guid IFavoriteProject.InternalFavoriteProjectID { get =>ProjectFavoriteID; set=>ProjectFavoriteID = value; }

        /// <summary>
        /// The as cast turns an IProject that is not a Project into null, so assigning such an
        /// object through the interface clears Project and, through its setter, sets
        /// InternalProjectID to null.
        /// </summary>
        [IgnoreDataMember]
        [NotMapped]
        IProject IFavoriteProject.Project { get => this.Project; set => this.Project = value as Project; }

        public IFavoriteProjectsRepository FavoriteProjectsRepository
        {
            get { return favoriteProjectsRepository; }
            set { favoriteProjectsRepository = value; }
        }

        #region [DataBase-Field]

        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_FAVORITEPROJEKT_ID", IsPrimaryKey = true)]
        public Guid ProjectFavoriteID
        {
            get { return _ProjectFavoriteID; }
            set
            {
                if (_ProjectFavoriteID != value)
                {
                    SendPropertyChanging("ProjectFavoriteID");
                    // Key guard: with tracking on, only an Added object may change its key; an
                    // entity tracked as Unchanged throws here and keeps its old key, because the
                    // assignment comes after the check. PropertyChanging has already been raised
                    // by then.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ProjectFavoriteID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _ProjectFavoriteID = value;
                    SendPropertyChanged("ProjectFavoriteID");
                }
            }
        }
        /// <summary>
        /// Public backing field with the same column mapping as the property; assigning it directly
        /// skips the events, the key guard and state tracking.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_FAVORITEPROJEKT_ID", IsPrimaryKey = true)]
        public Guid _ProjectFavoriteID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
        public Guid? UserID
        {
            get { return _UserID; }
            set
            {
                if (_UserID != value)
                {
                    SendPropertyChanging("UserID");
                    // The old value is recorded before the assignment so the tracker sees the
                    // value being replaced.
                    ChangeTracker.RecordOriginalValue("UserID", _UserID);
                    _UserID = value;
                    SendPropertyChanged("UserID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
        public Guid? _UserID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_PROJEKT_ID")]
        public Guid? InternalProjectID
        {
            get { return _InternalProjectID; }
            set
            {
                if (_InternalProjectID != value)
                {
                    SendPropertyChanging("InternalProjectID");
                    ChangeTracker.RecordOriginalValue("InternalProjectID", _InternalProjectID);
                    // Drops the Project navigation when the new ID no longer matches it. Worked
                    // case: Project has ID A and InternalProjectID is set to B; clearing Project
                    // runs its setter, which writes null to InternalProjectID, then this setter
                    // resumes and writes B, so the final value is B and PropertyChanged for
                    // InternalProjectID is raised twice.
                    if (!IsDeserializing && this.Project != null && this.Project.InternalProjectID != value)
                        this.Project = null;
                    _InternalProjectID = value;
                    SendPropertyChanged("InternalProjectID");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "KONFIG_PROJEKT_ID")]
        public Guid? _InternalProjectID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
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
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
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
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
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
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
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
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// CreatorName and ModifierName are DataMembers without DatabaseFieldMapping, so they
        /// travel with serialization but have no column mapping here; changing them still marks the
        /// object Modified.
        /// </summary>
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

        public string _CreatorName;

        public string _ModifierName;

        #endregion [DataBase-Field]

        #region [DB-Navigations]

        /// <summary>
        /// Navigation to the referenced project. Change is detected by reference, not by ID, so
        /// assigning a different Project instance with the same ID still runs the whole setter.
        /// </summary>
        public virtual Project Project
        {
            get { return _Project; }
            set
            {
                if (!object.ReferenceEquals(_Project, value))
                {
                    SendPropertyChanging("Project");

                    Project previousValue = _Project;
                    _Project = value;
                    if (!IsDeserializing)
                    {
                        // Keeps the foreign key in step: a non-null Project copies its
                        // InternalProjectID, null clears it. This nested set goes through the
                        // InternalProjectID setter, which raises its own events and records its
                        // own original value.
                        if (this.Project != null)
                            InternalProjectID = _Project.InternalProjectID;
                        else
                            InternalProjectID = default(Guid?);
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the new value is the one recorded as original, the entry is
                            // removed, so setting Project away and back again leaves no recorded
                            // change; otherwise the replaced project is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("Project") && ChangeTracker.OriginalValues["Project"] == this.Project)
                                ChangeTracker.OriginalValues.Remove("Project");
                            else
                                ChangeTracker.RecordOriginalValue("Project", previousValue);
                            // A newly attached project that is not tracking yet is started, so
                            // edits made to it are tracked as well.
                            if (this.Project != null && !this.Project.ChangeTracker.ChangeTrackingEnabled)
                                this.Project.StartTracking();
                        }
                    }
                    // Uses the navigation variant, which leaves the tracker state alone; any state
                    // change comes from the InternalProjectID set above.
                    SendNavigationPropertyChanged("Project");
                }
            }
        }
        private Project _Project;

        #endregion [DB-Navigations]

        #endregion [Helper Classes]

        #region [INotifyPropertyChanged-Implementation]

        /// <summary>
        /// Handlers are kept in a private delegate field so the Send methods can invoke it
        /// directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// State moves to Modified on each raised change unless the object is Added or Deleted: an
        /// Unchanged object becomes Modified, while an Added one stays Added. This method does not
        /// consult ChangeTrackingEnabled before setting State.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
                ChangeTracker.State = ObjectState.Modified;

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

        #endregion INotifyPropertyChanged-Implementation

        #region [INotifyPropertyChanging-Implementation]

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        /// <summary>
        /// Raised before the value changes; unlike SendPropertyChanged it leaves the tracker state
        /// untouched.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion [INotifyPropertyChanging-Implementation]

        #region [ObjectChangeTracker]

        /// <summary>
        /// ObjectChangeTracker Property
        /// </summary>

        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Created on first access, which for most objects is the first property write; the new
            // tracker receives this object and gets the state-changing handler attached.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Detaches the handler from the old tracker before attaching it to the new one, so a
            // replaced tracker no longer calls into this object.
            set
            {
                if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region [OnSerializing / OnDeserializedn]

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Reads the field rather than the property so that serializing an object without a
            // tracker does not create one.
            if (_changeTracker == null) return;

            // Keys are collected first and removed afterwards, because removing from
            // OriginalValues inside the foreach would alter the collection being enumerated.
            // Values that are themselves tracked entities, such as a replaced Project, are dropped
            // so they are not written out with this object.
            List<string> keys = new List<string>();
            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                    keys.Add(item.Key);
            }
            keys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks; while set, the Project
        /// and InternalProjectID setters do not update each other.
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
            // The tracker read from the stream gets its owner reset to this instance before
            // tracking is switched on, so changes made after deserialization are recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true; // enable entity ChangeTracker here
        }

        #endregion OnSerializing / OnDeserialized

        #region [Update-Handling UpdateLock]

        public virtual void BeginUpdate()
        {
            // Only the outermost BeginUpdate saves the current tracking setting and stops
            // tracking; nested calls only raise the counter. Example: Begin, Begin, End leaves the
            // counter at 1 with tracking still off, and the second End restores the saved setting.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Restores tracking only when the counter returns to zero, so each EndUpdate must
            // match a BeginUpdate.
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }
        public bool IsLockUpdate
        {
            get { return (lockUpdate != 0); }
        }
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;

        #endregion [Update-Handling UpdateLock]

        #region [Private Fields]

        /// <summary>
        /// Backing fields for the lazily created tracker and for the two event handler lists.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        private PropertyChangedEventHandler _propertyChanged;
        private PropertyChangingEventHandler _propertyChanging;


        #endregion Private Fields
    }

    /// <summary>
    /// FavoriteProjects
    /// </summary>

    public class FavoriteProjects : LeegooBuilderContainer<FavoriteProject>
    {
        /// <summary>
        /// Each constructor only forwards to the LeegooBuilderContainer base, starting empty, from
        /// a list or from any sequence.
        /// </summary>
        public FavoriteProjects() : base()
        {

        }
        public FavoriteProjects(List<FavoriteProject> list) : base(list)
        {

        }
        public FavoriteProjects(IEnumerable<FavoriteProject> collection) : base(collection)
        {

        }
    }
}
