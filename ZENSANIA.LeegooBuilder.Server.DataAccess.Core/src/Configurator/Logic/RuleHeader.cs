/*
 * Holds one rule header row of the FO_MERKMALLOGKP table as an entity that reports every edit.
 * Each mapped column is a public field wrapped by a property whose setter raises PropertyChanging,
 * passes the old value to the shared ObjectChangeTracker, assigns the field, then raises
 * PropertyChanged and marks the entity Modified. The ConfiguratorItem and ConstructionKitItem
 * navigation setters copy their item's ID into the matching foreign key, and the key setters drop
 * an item whose ID no longer matches. Serialization callbacks strip entity references from the
 * original values and re-enable tracking after load. BeginUpdate and EndUpdate suspend tracking
 * around batches, and a change to ReleaseStatus alone undoes a later Modifier or ModifyDate stamp.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    using global::System;
    using Constructionkit;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;
    using DataAccess;
    using global::System.Linq;
    using global::System.Collections.Generic;

    /// <summary>
    /// The public underscore fields carry the same column mappings as their properties, so code
    /// that writes a field directly skips the events, the original-value recording and the Modified
    /// state.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("FO_MERKMALLOGKP")]
    public class RuleHeader : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Fields

        /// <summary>
        /// Re-entry guard: ResetModifyProperties assigns Modifier and ModifyDate, and both setters
        /// call ResetModifyProperties again.
        /// </summary>
        private bool _isResettingModifyProperties;
        /// <summary>
        /// Set only through the constructor or the RuleHeadersRepository property; no member of
        /// this class reads it.
        /// </summary>
        private IRuleHeadersRepository ruleHeadersRepository;

        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID", IsPrimaryKey = true)]
        public Guid _LogicID;
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid? _ConfiguratorID;
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public Guid? _ConfiguratorAttributeID;
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID")]
        public Guid? _MasterStructureItemID;
        /// <summary>
        /// One-character code that RuleHeaderLogicType reads and writes as an enum.
        /// </summary>
        [DatabaseFieldMapping(DbField = "TKZ")]
        [DatabaseFieldSize(1)]
        public string _LogicType;
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;
        /// <summary>
        /// Stored as an int; IsMultipleRule treats only the value 1 as true.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MEHRTREF")]
        public int? _IsMultipleRuleAllowed;
        [DatabaseFieldMapping(DbField = "COMMENT_")]
        [DatabaseFieldSize(500)]
        public string _Comment;
        [DatabaseFieldMapping(DbField = "GUEVON")]
        [DatabaseFieldSize(5)]
        public string _ValidFrom;
        [DatabaseFieldMapping(DbField = "GUEBIS")]
        [DatabaseFieldSize(5)]
        public string _ValidTo;
        /// <summary>
        /// Raw integer behind the ConfiguratorReleaseStatus enum view; a change here together with
        /// only Modifier or ModifyDate lets ResetModifyProperties restore those two.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STATUS")]
        public int? _ReleaseStatus;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        /// <summary>
        /// These names have no column mapping, yet their properties are data members and go through
        /// the same tracking as mapped columns.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        /// <summary>
        /// Only ConfiguratorItem and ConstructionKitItem keep a foreign key in step; the three
        /// collection references are stored without any tracking.
        /// </summary>
        private StructureItemRuleAssignments _StructureItemRuleAssignments;
        private ConfiguratorItem _ConfiguratorItem;
        private AttributeRuleAssignments _AttributeRuleAssignments;
        private RuleConditionAttributes _RuleConditionAttributes;
        private RuleConditionValues _RuleConditionValues;
        private ConstructionKitItem _ConstructionKitItem;
        /// <summary>
        /// Created on first read of ChangeTracker, or supplied by its setter or by deserialization.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking is touched only when the depth moves
        /// between 0 and 1.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Tracking state seen at the outermost BeginUpdate, put back by the matching outermost
        /// EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Backing delegates for the explicit event accessors; the Send methods invoke them
        /// directly.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        private PropertyChangingEventHandler _propertyChanging;

        #endregion

        #region Constructors and destructors

        public RuleHeader()
        {
        }

        public RuleHeader(IRuleHeadersRepository ruleHeadersRepository) :this()
        {
            this.ruleHeadersRepository = ruleHeadersRepository;
        }

        #endregion

        #region Events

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

        #endregion

        #region Public properties

        public IRuleHeadersRepository RuleHeadersRepository
        {
            get
            {
                return ruleHeadersRepository;
            }
            set
            {
                ruleHeadersRepository = value;
            }
        }

        /// <summary>
        /// Reads false for null and for any value other than 1, so a stored 2 reads false; writing
        /// always stores 1 or 0, never null.
        /// </summary>
        public bool IsMultipleRule
        {
            get
            {
                return IsMultipleRuleAllowed.GetValueOrDefault() == 1;
            }

            set
            {
                IsMultipleRuleAllowed = value ? 1 : 0;
            }
        }

        /// <summary>
        /// The getter casts the first character of LogicType to the enum, so "XY" is read from 'X'
        /// only and an empty string yields character 0; the setter stores the enum value as a
        /// one-character string.
        /// </summary>
        public RuleHeaderLogicType RuleHeaderLogicType
        {
            get
            {
                return (RuleHeaderLogicType)LogicType.FirstOrDefault();
            }

            set
            {
                LogicType = ((char)value).ToString();
            }
        }

        /// <summary>
        /// Null status stays null; any other integer is cast to the enum whether or not a member
        /// defines it.
        /// </summary>
        public ConfiguratorReleaseStatus? ConfiguratorReleaseStatus
        {
            get
            {
                var status = ReleaseStatus;
                return status != null ? (ConfiguratorReleaseStatus?)status : null;
            }

            set
            {
                ReleaseStatus = (int?)value;
            }
        }

        /// <summary>
        /// The key may change only while tracking is off or the entity is in the Added state;
        /// otherwise the setter throws, after PropertyChanging has already been raised. Unlike the
        /// other columns, no original value is recorded for the key.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID", IsPrimaryKey = true)]
        public Guid LogicID
        {
            get
            {
                return _LogicID;
            }
            set
            {
                if (_LogicID != value)
                {
                    SendPropertyChanging("LogicID");
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LogicID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _LogicID = value;
                    SendPropertyChanged("LogicID");
                }
            }
        }

        /// <summary>
        /// Trace with ID G1 and an item whose ID is G1, then setting G2: the mismatch clears
        /// ConfiguratorItem. That setter runs this setter again with null, which records G1 and
        /// raises its events. The outer call then assigns G2, so the final value is right but the
        /// events for ConfiguratorID fire twice.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATORKP_ID")]
        public Guid? ConfiguratorID
        {
            get
            {
                return _ConfiguratorID;
            }
            set
            {
                if (_ConfiguratorID != value)
                {
                    SendPropertyChanging("ConfiguratorID");
                    ChangeTracker.RecordOriginalValue("ConfiguratorID", _ConfiguratorID);
                    // While deserializing, the reference and the ID arrive separately, so the
                    // reference is left alone.
                    if (!IsDeserializing && ConfiguratorItem != null && ConfiguratorItem.ConfiguratorID != value)
                    {
                        ConfiguratorItem = null;
                    }

                    _ConfiguratorID = value;
                    SendPropertyChanged("ConfiguratorID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public Guid? ConfiguratorAttributeID
        {
            get
            {
                return _ConfiguratorAttributeID;
            }
            // The order followed by every column setter is: skip equal values, raise
            // PropertyChanging, record the old value, assign, then raise PropertyChanged (which
            // also sets Modified).
            set
            {
                if (_ConfiguratorAttributeID != value)
                {
                    SendPropertyChanging("ConfiguratorAttributeID");
                    ChangeTracker.RecordOriginalValue("ConfiguratorAttributeID", _ConfiguratorAttributeID);
                    _ConfiguratorAttributeID = value;
                    SendPropertyChanged("ConfiguratorAttributeID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID")]
        public Guid? MasterStructureItemID
        {
            get
            {
                return _MasterStructureItemID;
            }
            set
            {
                if (_MasterStructureItemID != value)
                {
                    SendPropertyChanging("MasterStructureItemID");
                    ChangeTracker.RecordOriginalValue("MasterStructureItemID", _MasterStructureItemID);
                    // Mirrors ConfiguratorID: a ConstructionKitItem whose MasterStructureItemID
                    // differs is cleared, which re-enters this setter with null before the new
                    // value is assigned.
                    if (!IsDeserializing && ConstructionKitItem != null && ConstructionKitItem.MasterStructureItemID != value)
                    {
                        ConstructionKitItem = null;
                    }

                    _MasterStructureItemID = value;
                    SendPropertyChanged("MasterStructureItemID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TKZ")]
        [DatabaseFieldSize(1)]
        public string LogicType
        {
            get
            {
                return _LogicType;
            }
            set
            {
                // String inequality is ordinal, so a change in case alone counts as an edit.
                if (_LogicType != value)
                {
                    SendPropertyChanging("LogicType");
                    ChangeTracker.RecordOriginalValue("LogicType", _LogicType);
                    _LogicType = value;
                    SendPropertyChanged("LogicType");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MEHRTREF")]
        public int? IsMultipleRuleAllowed
        {
            get
            {
                return _IsMultipleRuleAllowed;
            }
            set
            {
                if (_IsMultipleRuleAllowed != value)
                {
                    SendPropertyChanging("IsMultipleRuleAllowed");
                    ChangeTracker.RecordOriginalValue("IsMultipleRuleAllowed", _IsMultipleRuleAllowed);
                    _IsMultipleRuleAllowed = value;
                    SendPropertyChanged("IsMultipleRuleAllowed");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "COMMENT_")]
        [DatabaseFieldSize(500)]
        public string Comment
        {
            get
            {
                return _Comment;
            }
            set
            {
                if (_Comment != value)
                {
                    SendPropertyChanging("Comment");
                    ChangeTracker.RecordOriginalValue("Comment", _Comment);
                    _Comment = value;
                    SendPropertyChanged("Comment");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GUEVON")]
        [DatabaseFieldSize(5)]
        public string ValidFrom
        {
            get
            {
                return _ValidFrom;
            }
            set
            {
                if (_ValidFrom != value)
                {
                    SendPropertyChanging("ValidFrom");
                    ChangeTracker.RecordOriginalValue("ValidFrom", _ValidFrom);
                    _ValidFrom = value;
                    SendPropertyChanged("ValidFrom");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GUEBIS")]
        [DatabaseFieldSize(5)]
        public string ValidTo
        {
            get
            {
                return _ValidTo;
            }
            set
            {
                if (_ValidTo != value)
                {
                    SendPropertyChanging("ValidTo");
                    ChangeTracker.RecordOriginalValue("ValidTo", _ValidTo);
                    _ValidTo = value;
                    SendPropertyChanged("ValidTo");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STATUS")]
        public int? ReleaseStatus
        {
            get
            {
                return _ReleaseStatus;
            }
            set
            {
                if (_ReleaseStatus != value)
                {
                    SendPropertyChanging("ReleaseStatus");
                    ChangeTracker.RecordOriginalValue("ReleaseStatus", _ReleaseStatus);
                    _ReleaseStatus = value;
                    SendPropertyChanged("ReleaseStatus");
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
                    // Runs after PropertyChanged so the original value and the Modified state are
                    // already in place when ResetModifyProperties inspects them.
                    OnModifyDateChanged();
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
                    // Same ordering as ModifyDate: the new Modifier is recorded first, then
                    // possibly reverted.
                    OnModifierChanged();
                }
            }
        }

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
        /// Collection references compare by reference and use SendNavigationPropertyChanged, so
        /// replacing one leaves the state and the original values untouched.
        /// </summary>
        public virtual StructureItemRuleAssignments StructureItemRuleAssignments
        {
            get
            {
                return _StructureItemRuleAssignments;
            }
            set
            {
                if (!ReferenceEquals(_StructureItemRuleAssignments, value))
                {
                    SendPropertyChanging("StructureItemRuleAssignments");
                    _StructureItemRuleAssignments = value;
                    SendNavigationPropertyChanged("StructureItemRuleAssignments");
                }
            }
        }

        /// <summary>
        /// When not deserializing, the setter copies the item's ConfiguratorID into the foreign
        /// key, or null when the item is cleared. With tracking on, it records the previous
        /// reference, or drops the recorded entry when the new reference equals it, so switching
        /// back leaves no pending change. It also starts tracking on a newly attached item that is
        /// not yet tracked.
        /// </summary>
        public virtual ConfiguratorItem ConfiguratorItem
        {
            get
            {
                return _ConfiguratorItem;
            }
            set
            {
                if (!ReferenceEquals(_ConfiguratorItem, value))
                {
                    SendPropertyChanging("ConfiguratorItem");
                    var previousValue = _ConfiguratorItem;
                    _ConfiguratorItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConfiguratorItem != null)
                        {
                            ConfiguratorID = _ConfiguratorItem.ConfiguratorID;
                        }
                        else
                        {
                            ConfiguratorID = null;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // The cast to object makes this a reference comparison, not a value
                            // comparison.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorItem") && ChangeTracker.OriginalValues["ConfiguratorItem"] == (object)ConfiguratorItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConfiguratorItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConfiguratorItem", previousValue);
                            }

                            if (ConfiguratorItem != null && !ConfiguratorItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConfiguratorItem.StartTracking();
                            }
                        }
                    }

                    SendNavigationPropertyChanged("ConfiguratorItem");
                }
            }
        }

        public virtual AttributeRuleAssignments AttributeRuleAssignments
        {
            get
            {
                return _AttributeRuleAssignments;
            }
            set
            {
                if (!ReferenceEquals(_AttributeRuleAssignments, value))
                {
                    SendPropertyChanging("AttributeRuleAssignments");
                    _AttributeRuleAssignments = value;
                    SendNavigationPropertyChanged("AttributeRuleAssignments");
                }
            }
        }

        public virtual RuleConditionAttributes RuleConditionAttributes
        {
            get
            {
                return _RuleConditionAttributes;
            }
            set
            {
                if (!ReferenceEquals(_RuleConditionAttributes, value))
                {
                    SendPropertyChanging("RuleConditionAttributes");
                    _RuleConditionAttributes = value;
                    SendNavigationPropertyChanged("RuleConditionAttributes");
                }
            }
        }

        public virtual RuleConditionValues RuleConditionValues
        {
            get
            {
                return _RuleConditionValues;
            }
            set
            {
                if (!ReferenceEquals(_RuleConditionValues, value))
                {
                    SendPropertyChanging("RuleConditionValues");
                    _RuleConditionValues = value;
                    SendNavigationPropertyChanged("RuleConditionValues");
                }
            }
        }

        /// <summary>
        /// Same protocol as ConfiguratorItem, keeping MasterStructureItemID in step with the
        /// attached ConstructionKitItem.
        /// </summary>
        public virtual ConstructionKitItem ConstructionKitItem
        {
            get
            {
                return _ConstructionKitItem;
            }
            set
            {
                if (!ReferenceEquals(_ConstructionKitItem, value))
                {
                    SendPropertyChanging("ConstructionKitItem");
                    var previousValue = _ConstructionKitItem;
                    _ConstructionKitItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConstructionKitItem != null)
                        {
                            MasterStructureItemID = _ConstructionKitItem.MasterStructureItemID;
                        }
                        else
                        {
                            MasterStructureItemID = null;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("ConstructionKitItem") && ChangeTracker.OriginalValues["ConstructionKitItem"] == (object)ConstructionKitItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConstructionKitItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConstructionKitItem", previousValue);
                            }

                            if (ConstructionKitItem != null && !ConstructionKitItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConstructionKitItem.StartTracking();
                            }
                        }
                    }

                    SendNavigationPropertyChanged("ConstructionKitItem");
                }
            }
        }

        /// <summary>
        /// Order 1000 places the tracker after the data members that have default or lower order,
        /// so the column values are read before it. The setter moves the state-changing
        /// subscription from the old tracker to the new one.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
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

        /// <summary>
        /// True between a BeginUpdate and its matching EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// True from OnDeserializing until OnDeserialized; the navigation and foreign-key setters
        /// skip their syncing while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Removes every original value that is itself a tracked entity, so only scalar originals
        /// are serialized. The removal changes the live tracker, not a copy. Keys are collected
        /// first because removing entries from a dictionary while enumerating it throws.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Checks the field rather than the property so that serializing does not create an
            // empty tracker.
            if (_changeTracker == null)
            {
                return;
            }

            var keysToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(originalValue.Key);
                }
            }

            keysToRemove.ForEach(key => ChangeTracker.OriginalValues.Remove(key));
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Requires the stream to have carried a ChangeTracker. Owner is pointed at this new
        /// instance, and tracking is switched on whatever state it was in before serialization.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Nested calls only deepen the count. For Begin, Begin, End, End, tracking is stopped at
        /// the first Begin and restored only at the last End.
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
        /// An EndUpdate without a matching BeginUpdate moves the count to -1 and does not restore
        /// anything.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The Added and Deleted states are kept; any other state becomes Modified. The state is
        /// set even while tracking is off.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Navigation changes only notify and leave the entity's state unchanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            _propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        #endregion

        #region Private properties
        /// <summary>
        /// Keeps a change to the release status alone from counting as an edit by the current user.
        /// The reset applies only when the recorded original values are ReleaseStatus plus at most
        /// Modifier and ModifyDate; in that case those two are put back to their originals. For
        /// example, Status 1→2 followed by Modifier U1→U2 leaves Modifier at U1. If Comment was
        /// also edited, or if Modifier was set before ReleaseStatus, nothing is reset.
        /// </summary>
        void ResetModifyProperties()
        {
            if (_isResettingModifyProperties)
            {
                return;
            }

            // Reached only from the Modifier and ModifyDate setters, which have just requested
            // Modified; in an Added or Deleted entity it does nothing.
            if (ChangeTracker.State != ObjectState.Modified)
            {
                return;
            }

            string propertyNameReleaseStatus    = "ReleaseStatus";
            string propertyNameModifier         = "Modifier";
            string propertyNameModifyDate       = "ModifyDate";

            if (!ChangeTracker.OriginalValues.ContainsKey(propertyNameReleaseStatus))
            {
                return;
            }

            // Any other recorded key means a real edit happened, so the new Modifier and
            // ModifyDate are kept.
            if (ChangeTracker.OriginalValues.Keys.All(item => item == propertyNameReleaseStatus ||
                                                                 item == propertyNameModifier ||
                                                                 item == propertyNameModifyDate))
            {
                // While set, the setters below re-enter ResetModifyProperties and return
                // immediately.
                _isResettingModifyProperties = true;

                if (ChangeTracker.OriginalValues.ContainsKey(propertyNameModifier))
                {
                    // The "as" cast yields null when the recorded original was null or is not a
                    // Guid.
                    Modifier = ChangeTracker.OriginalValues[propertyNameModifier] as Guid?;
                }

                if (ChangeTracker.OriginalValues.ContainsKey(propertyNameModifyDate))
                {
                    ModifyDate = ChangeTracker.OriginalValues[propertyNameModifyDate] as DateTime?;
                }

                _isResettingModifyProperties = false;
            }
        }

        private void OnModifyDateChanged()
        {
            ResetModifyProperties();
        }

        private void OnModifierChanged()
        {
            ResetModifyProperties();
        }

        /// <summary>
        /// Subscribed by the ChangeTracker property; it takes no action on state changes.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
        #endregion
    }
}
