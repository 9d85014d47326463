/*
 * Represents one SYS_GROUPRIGHTS row, granting a user group an action on a resource, as a
 * self-tracking entity, plus a container type for lists of these rows. The mapped values live in
 * public fields wrapped by properties. Except for the key's, each setter raises PropertyChanging,
 * hands the old value to the lazily created ObjectChangeTracker, stores the new value and raises
 * PropertyChanged, which also marks the tracker Modified. The UsergroupID key and the LbuserGroup
 * navigation property keep each other in step unless deserialization is under way. Serialization
 * callbacks strip entity-valued originals and re-enable tracking after loading. Nested
 * BeginUpdate/EndUpdate pairs suspend tracking for batches of edits.
 */
#region Using Directives

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

using System;
using System.ComponentModel;
using System.Runtime.Serialization;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract()]
    [DatabaseTableMappingAttribute("SYS_GROUPRIGHTS")]
    public class GroupRightItem : IChecksumProtected, IGroupRightItem, ICreatorModifier, IObjectWithChangeTracker,  INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields

    {
        #region Fields

        private IGroupRightsRepository groupRightsRepository;

        /// <summary>
        /// Writing these public fields directly bypasses change tracking and both property events;
        /// only the properties below record changes.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_GROUPRIGHTS_ID", IsPrimaryKey = true)]
        public Guid _GroupRightID;

        [DatabaseFieldMapping(DbField = "SYS_USERGROUP_ID")]
        public Guid? _UsergroupID;

        [DatabaseFieldMapping(DbField = "RESOURCE")]
        [DatabaseFieldSize(30)]
        public string? _Resource;

        [DatabaseFieldMapping(DbField = "ACTION")]
        [DatabaseFieldSize(50)]
        public string? _Action;

        [DatabaseFieldMapping(DbField = "CHECKSUM")]
        [DatabaseFieldSize(32)]
        public string? _Checksum;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        /// <summary>
        /// The two name fields carry no column mapping, unlike the fields above.
        /// </summary>
        public string? _CreatorName;

        public string? _ModifierName;

        #endregion

        /// <summary>
        /// Each read returns a new empty list, so items added to it are not kept.
        /// </summary>
        public global::System.Collections.Generic.List<string> AdditionalChecksums => new global::System.Collections.Generic.List<string>();

        /// <summary>
        /// The key, group, resource and action values, in that order; Checksum and the audit fields
        /// are not included.
        /// </summary>
        public object[] GetProtectedFields()
        {
            return new object[]
            {
                GroupRightID, UsergroupID, Resource, Action
            };
        }

        /// <summary>
        /// Aliases that go through the Creator and Modifier setters, so tracking and events still
        /// apply.
        /// </summary>
        public Guid? CreatorID
        {
            get => Creator;
            set => Creator = value;
        }

        public Guid? ModifierID
        {
            get => Modifier;
            set => Modifier = value;
        }

        #region Constructors
        
        public GroupRightItem()
        {
        }

        public GroupRightItem(IGroupRightsRepository groupRightsRepository) : this()
        {
            this.groupRightsRepository = groupRightsRepository;
        }

        public IGroupRightsRepository GroupRightsRepository
        {
            get => groupRightsRepository;
            set => groupRightsRepository = value;
        }

        #endregion

        #region IGrouprightItem

        /// <summary>
        /// The key can be changed only while tracking is off or the object is in the Added state;
        /// otherwise the setter throws. Unlike the other setters, it records no original value.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "SYS_GROUPRIGHTS_ID", IsPrimaryKey = true)]
        public Guid GroupRightID
        {
            get => _GroupRightID;
            set
            {
                if (_GroupRightID != value)
                {
                    SendPropertyChanging("GroupRightID");
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'GroupRightID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }

                    _GroupRightID = value;
                    SendPropertyChanged("GroupRightID");
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "SYS_USERGROUP_ID")]
        public Guid? UsergroupID
        {
            get => _UsergroupID;
            set
            {
                if (_UsergroupID != value)
                {
                    SendPropertyChanging("UsergroupID");
                    ChangeTracker.RecordOriginalValue("UsergroupID", _UsergroupID);
                    if (!IsDeserializing)
                    {
                        // A loaded group whose GroupID differs from the new key is dropped so the
                        // key and the navigation property cannot disagree. The check is skipped
                        // while deserializing, so an incoming key cannot clear a group restored in
                        // the same pass.
                        if (LbuserGroup != null && LbuserGroup.GroupID != value)
                        {
                            LbuserGroup = null;
                        }
                    }

                    _UsergroupID = value;
                    SendPropertyChanged("UsergroupID");
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "RESOURCE")]
        [DatabaseFieldSize(30)]
        public string? Resource
        {
            get => _Resource;
            set
            {
                // String inequality compares text, so assigning equal text raises no events and
                // records nothing.
                if (_Resource != value)
                {
                    SendPropertyChanging("Resource");
                    ChangeTracker.RecordOriginalValue("Resource", _Resource);
                    _Resource = value;
                    SendPropertyChanged("Resource");
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "ACTION")]
        [DatabaseFieldSize(50)]
        public string? Action
        {
            get => _Action;
            set
            {
                if (_Action != value)
                {
                    SendPropertyChanging("Action");
                    ChangeTracker.RecordOriginalValue("Action", _Action);
                    _Action = value;
                    SendPropertyChanged("Action");
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHECKSUM")]
        [DatabaseFieldSize(32)]
        public string? Checksum
        {
            get => _Checksum;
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

        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get => _Creator;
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
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get => _CreateDate;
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
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get => _Modifier;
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
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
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
        /// Serialized and tracked like the mapped properties, but backed by an unmapped field.
        /// </summary>
        [DataMember()]
        public string? CreatorName
        {
            get => _CreatorName;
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
        public string? ModifierName
        {
            get => _ModifierName;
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

        private LBUsergroup? _LbuserGroup;

        /// <summary>
        /// Compares references, so assigning another group instance with the same GroupID still
        /// counts as a change. The field is set before UsergroupID is written. Because of that
        /// order, the UsergroupID setter compares against the new group and keeps it; assigning a
        /// group with GroupID G leaves UsergroupID = G and LbuserGroup in place.
        /// </summary>
        public virtual LBUsergroup? LbuserGroup
        {
            get => _LbuserGroup;
            set
            {
                if (!ReferenceEquals(_LbuserGroup, value))
                {
                    SendPropertyChanging("LbuserGroup");
                    var previousValue = _LbuserGroup;
                    _LbuserGroup = value;
                    if (!IsDeserializing)
                    {
                        if (LbuserGroup != null)
                        {
                            UsergroupID = LbuserGroup.GroupID;
                        }
                        else
                        {
                            UsergroupID = null;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Setting the group back to the recorded original removes the entry,
                            // since there is no net change; any other value records the previous
                            // group.
                            if (ChangeTracker.OriginalValues.ContainsKey("LbuserGroup")
                                 && ChangeTracker.OriginalValues["LbuserGroup"] == LbuserGroup)
                            {
                                ChangeTracker.OriginalValues.Remove("LbuserGroup");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("LbuserGroup", previousValue);
                            }

                            // Starts tracking on a newly attached group that is not yet tracked,
                            // so its edits are recorded too.
                            if (LbuserGroup != null && !LbuserGroup.ChangeTracker.ChangeTrackingEnabled)
                            {
                                LbuserGroup.StartTracking();
                            }
                        }
                    }

                    // Raises PropertyChanged without touching the tracker state; any Modified mark
                    // comes from the UsergroupID write above.
                    SendNavigationPropertyChanged("LbuserGroup");
                }
            }
        }

        #endregion

        #region IGrouRightlItem

        #region INotifyPropertyChanged Members
        
        public event PropertyChangedEventHandler? PropertyChanged
        {
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }

        private event PropertyChangedEventHandler? _propertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // An edit never turns Added or Deleted into Modified; any other state becomes
            // Modified.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }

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

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler? PropertyChanging
        {
            add => _propertyChanging += value;
            remove => _propertyChanging -= value;
        }

        private event PropertyChangingEventHandler? _propertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #endregion

        #region IObjectWithChangeTracker Members
        /// <summary>
        /// Reading this property creates a tracker on first use. The setter moves the
        /// state-changing subscription from the old tracker to the new one. Order 1000 places it
        /// after the other data members.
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

        private void HandleObjectStateChanging(object? sender, ObjectStateChangingEventArgs e)
        {
        }

        private ObjectChangeTracker? _changeTracker;
        
        /// <summary>
        /// Entity-valued originals, such as a previous LbuserGroup, are removed so that related
        /// objects are not serialized with the tracker. Their keys are collected first because
        /// removing entries while enumerating the dictionary would throw. The removal also applies
        /// to the live object.
        /// </summary>
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;
            }

            var originalValues = new global::System.Collections.Generic.List<string>();
            foreach (var nextOriginalValue in ChangeTracker.OriginalValues)
            {
                if (nextOriginalValue.Value is IObjectWithChangeTracker)
                {
                    originalValues.Add(nextOriginalValue.Key);
                }
            }

            originalValues.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// While true, the UsergroupID and LbuserGroup setters skip their mutual syncing and
        /// tracking.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Expects the tracker to have come in with the serialized data, since _changeTracker
            // is used without a null check.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region IUpdatable

        /// <summary>
        /// lockUpdate is a nesting counter. After Begin, Begin, End, End, tracking stops at the
        /// first Begin and comes back at the last End with the state saved in
        /// oldChangeTrackingEnabled.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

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

        public bool IsLockUpdate => (lockUpdate != 0);
        #endregion
    }

    /// <summary>
    /// Typed container of GroupRightItem rows; each constructor passes its list or sequence to the
    /// base container.
    /// </summary>
    public class GroupRights : LeegooBuilderContainer<GroupRightItem>
    {
        public GroupRights()
        {
        }

        public GroupRights(global::System.Collections.Generic.List<GroupRightItem> list) : base(list)
        {
        }

        public GroupRights(global::System.Collections.Generic.IEnumerable<GroupRightItem> collection) : base(collection)
        {
        }
    }
}
