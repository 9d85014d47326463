/*
 * Maps one row of SYS_CUSTOMLOCALISATION, which holds a term and tooltip for one language under a
 * LanguageCustomTableHeaderItem, and tracks edits to it. Each mapped setter ignores an equal
 * value. Otherwise it raises PropertyChanging, records the old value in the ObjectChangeTracker,
 * stores the new one and raises PropertyChanged. PropertyChanged also marks the object Modified
 * unless it is Added or Deleted. Outside deserialization, the header ID and the header navigation
 * property keep each other consistent. Serialization callbacks strip related-object originals
 * before writing and turn tracking on after reading. BeginUpdate and EndUpdate suspend tracking
 * for nested batches of edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
// using ZENSANIA.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Core.DefinitionDatabase;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.KnowledgeBase;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Shared;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Technology;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TenantFilter;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Translation;
// using ZENSANIA.Shared.DataTransfer;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    [DatabaseTableMapping("SYS_CUSTOMLOCALISATION")]
    public class LanguageCustomTableEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Private fields

        /// <summary>
        /// Stored by the repository constructor and exposed through the
        /// LanguageCustomTableEntriesRepository property.
        /// </summary>
        private ILanguageCustomTableEntriesRepository languageCustomTableEntriesRepository;

        /// <summary>
        /// These public backing fields carry the same column mappings as their properties. Writing
        /// them directly bypasses change tracking, original-value recording and notifications.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMLOCALISATION_ID", IsPrimaryKey = true)]
        public Guid _LocalisationID;

        [DatabaseFieldMapping(DbField = "SYS_CUSTOMLOCALISATIONKP_ID")]
        public Guid _LocalisationHeaderID;

        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string _Language;

        [DatabaseFieldMapping(DbField = "TERM")]
        [DatabaseFieldSize(2000)]
        public string _Term;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        [DatabaseFieldMapping(DbField = "STATUS")]
        public int? _Status;

        [DatabaseFieldMapping(DbField = "TOOLTIP")]
        [DatabaseFieldSize(-1)]
        public string _Tooltip;
        /// <summary>
        /// Display names with no column mapping; they still travel as data members through their
        /// properties.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        /// <summary>
        /// Backing store for the header navigation property; it has no data member, so it is not
        /// serialized.
        /// </summary>
        private LanguageCustomTableHeaderItem _LanguageCustomTableHeaderItem;

        /// <summary>
        /// Created lazily by the ChangeTracker getter and null until first access.
        /// OnSerializingMethod checks this field so that serializing alone does not create a
        /// tracker.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        #endregion Private fields


        #region Constructor, Destructor

        public LanguageCustomTableEntry()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and only stores the repository.
        /// </summary>
        public LanguageCustomTableEntry(ILanguageCustomTableEntriesRepository languageCustomTableEntriesRepository) : this()
        {
            this.languageCustomTableEntriesRepository = languageCustomTableEntriesRepository;
        }

        #endregion Constructor, Destructor


        #region Public properties

        public ILanguageCustomTableEntriesRepository LanguageCustomTableEntriesRepository
        {
            get { return languageCustomTableEntriesRepository; }
            set { languageCustomTableEntriesRepository = value; }
        }

        /// <summary>
        /// Primary key. Once tracking is on, it may change only while the object is Added;
        /// otherwise the setter throws, and PropertyChanging has already been raised by then.
        /// Unlike the other mapped properties, it records no original value.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMLOCALISATION_ID", IsPrimaryKey = true)]
        public Guid LocalisationID
        {
            get { return _LocalisationID; }
            set
            {
                if (_LocalisationID != value)
                {
                    SendPropertyChanging("LocalisationID");
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LocalisationID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _LocalisationID = value;
                    SendPropertyChanged("LocalisationID");
                }
            }
        }

        /// <summary>
        /// Foreign key to the header. Outside deserialization, an attached header whose ID differs
        /// is detached before the new key is stored. For example, with header A attached, setting
        /// the key to B runs the navigation setter with null, which leaves the key alone, and then
        /// stores B. The result is no header and key B.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMLOCALISATIONKP_ID")]
        public Guid LocalisationHeaderID
        {
            get { return _LocalisationHeaderID; }
            set
            {
                if (_LocalisationHeaderID != value)
                {
                    SendPropertyChanging("LocalisationHeaderID");
                    ChangeTracker.RecordOriginalValue("LocalisationHeaderID", _LocalisationHeaderID);

                    // While the serializer is assigning members, the value is stored as given and
                    // the attached header is left untouched.
                    if (!IsDeserializing)
                    {
                        if (LanguageCustomTableHeaderItem != null && LanguageCustomTableHeaderItem.LocalisationHeaderID != value)
                        {
                            LanguageCustomTableHeaderItem = null;
                        }
                    }

                    _LocalisationHeaderID = value;
                    SendPropertyChanged("LocalisationHeaderID");
                }
            }
        }

        /// <summary>
        /// Stored in a 15-character column. As with every plain property here, assigning an equal
        /// value is ignored: no events fire and the object state does not change.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string Language
        {
            get { return _Language; }
            set
            {
                if (_Language != value)
                {
                    SendPropertyChanging("Language");
                    ChangeTracker.RecordOriginalValue("Language", _Language);

                    _Language = value;
                    SendPropertyChanged("Language");
                }
            }
        }

        /// <summary>
        /// Limited to 2000 characters by its column; the Tooltip column below is declared with size
        /// -1 instead.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "TERM")]
        [DatabaseFieldSize(2000)]
        public string Term
        {
            get { return _Term; }
            set
            {
                if (_Term != value)
                {
                    SendPropertyChanging("Term");
                    ChangeTracker.RecordOriginalValue("Term", _Term);

                    _Term = value;
                    SendPropertyChanged("Term");
                }
            }
        }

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

        [DataMember]
        [DatabaseFieldMapping(DbField = "STATUS")]
        public int? Status
        {
            get { return _Status; }
            set
            {
                if (_Status != value)
                {
                    SendPropertyChanging("Status");
                    ChangeTracker.RecordOriginalValue("Status", _Status);

                    _Status = value;
                    SendPropertyChanged("Status");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TOOLTIP")]
        [DatabaseFieldSize(-1)]
        public string Tooltip
        {
            get { return _Tooltip; }
            set
            {
                if (_Tooltip != value)
                {
                    SendPropertyChanging("Tooltip");
                    ChangeTracker.RecordOriginalValue("Tooltip", _Tooltip);

                    _Tooltip = value;
                    SendPropertyChanged("Tooltip");
                }
            }
        }

        /// <summary>
        /// Has no column mapping, yet setting it still records an original value and marks the
        /// object Modified through SendPropertyChanged.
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

        #endregion Public properties


        #region Navigation Properties

        /// <summary>
        /// Navigation to the owning header; it is not serialized. The new instance is stored before
        /// the key is synced, so the nested LocalisationHeaderID setter sees a header with a
        /// matching ID and does not detach it again. Assigning null keeps the current key, because
        /// the Guid key cannot be null.
        /// </summary>
        public virtual LanguageCustomTableHeaderItem LanguageCustomTableHeaderItem
        {
            get { return _LanguageCustomTableHeaderItem; }
            set
            {
                if (!ReferenceEquals(_LanguageCustomTableHeaderItem, value))
                {
                    SendPropertyChanging("LanguageCustomTableHeaderItem");
                    LanguageCustomTableHeaderItem oldValueInstance = _LanguageCustomTableHeaderItem;
                    _LanguageCustomTableHeaderItem = value;
                    if (!IsDeserializing)
                    {
                        if (LanguageCustomTableHeaderItem != null)
                        {
                            LocalisationHeaderID = _LanguageCustomTableHeaderItem.LocalisationHeaderID;
                        }

                        // Records the replaced header as an original value. If the header is set
                        // back to the recorded original, the record is removed instead, so a
                        // sequence A to B to A leaves no pending navigation change.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("LanguageCustomTableHeaderItem")
                                && (ChangeTracker.OriginalValues["LanguageCustomTableHeaderItem"]
                                    == LanguageCustomTableHeaderItem))
                            {
                                // Revert the FK update
                                ChangeTracker.OriginalValues.Remove("LanguageCustomTableHeaderItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("LanguageCustomTableHeaderItem", oldValueInstance);
                            }

                            // A newly attached header whose own tracking is off gets
                            // StartTracking, so edits made through it are recorded as well.
                            if (LanguageCustomTableHeaderItem != null && !LanguageCustomTableHeaderItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                LanguageCustomTableHeaderItem.StartTracking();
                            }
                        }
                    }
                    // Uses the navigation notifier, which does not touch the object state; any
                    // state change has already come from the key setter.
                    SendNavigationPropertyChanged("LanguageCustomTableHeaderItem");
                }
            }
        }

        #endregion Navigation Properties


        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any state other than Added or Deleted becomes Modified before listeners are notified.
        /// Keeping Added and Deleted stops an insert or delete from being turned into an update.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged implementation


        #region INotifyPropertyChanging implementation
        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanging implementation


        #region ChangeTracking

        /// <summary>
        /// Order 1000 puts the tracker after every data member that has no explicit order, so it is
        /// written after the values it describes.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // On first access, creates a tracker owned by this object and subscribes the state
            // handler.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            // Moves the handler subscription from the old tracker to the new one, so a replaced
            // tracker no longer calls back into this object.
            set
            {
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
        }

        /// <summary>
        /// Before writing, removes every original value that is itself a change-tracked object, so
        /// related entities are not sent as original values. Keys are gathered in one pass and
        /// removed in a second, rather than inside the foreach.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker != null)
            {
                var objCollProperties = new List<string>();
                foreach (var origVal in ChangeTracker.OriginalValues)
                {
                    if (origVal.Value is IObjectWithChangeTracker)
                        objCollProperties.Add(origVal.Key);
                }

                objCollProperties.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. The key and navigation
        /// setters read it to skip syncing while members are filled in.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Reattaches the tracker to this instance, clears the flag and then enables tracking, so
        /// any later edit is recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion //ChangeTracking

        #region UpdateScope

        /// <summary>
        /// Opens a nested update scope; only the outermost call saves whether tracking was on and
        /// then stops it. For example, Begin, Begin, End, End moves lockUpdate through 1, 2, 1, 0,
        /// and only the last End restores the saved setting.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Closes one scope. The call that brings the counter back to zero restores the setting
        /// saved by the outermost BeginUpdate.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by an EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

        /// <summary>
        /// Nesting depth, plus the tracking setting saved when the depth left zero; all scopes on
        /// this instance share them.
        /// </summary>
        int lockUpdate = 0;
        bool oldChangeTrackingEnabled;
        #endregion //UpdateScope
    }
}
