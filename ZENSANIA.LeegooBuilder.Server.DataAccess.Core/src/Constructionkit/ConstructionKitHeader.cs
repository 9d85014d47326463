/*
 * Holds one construction kit header row as a change-tracked entity that can travel through
 * serialization together with its tracker. Each mapped column has a public backing field and a
 * property whose setter raises PropertyChanging, records the old value in ChangeTracker, assigns,
 * and then raises PropertyChanged. That last step moves the record to Modified unless it is Added
 * or Deleted. Navigation properties only notify listeners. The serialization hooks remove
 * object-valued originals before writing and switch tracking on after reading. BeginUpdate and
 * EndUpdate open a nestable window with tracking stopped, which the It setter uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Repositories.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    /// <summary>
    /// Kit header record mapped to the table STAMM_BAUKASTENKP. Each mapped property's setter
    /// raises the changing event, records the original value and then raises the changed event.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_BAUKASTENKP")]
    public class ConstructionKitHeader : IConstructionKitHeader, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// This field is private and static, so every header without its own It value returns this
        /// same object from the getter. Outside code cannot reach it by name.
        /// </summary>
        private static readonly object itPlaceholder = new object();
        /// <summary>
        /// This field stays null until It is set. Because the getter replaces null with the
        /// placeholder, setting It to null makes it read as the placeholder again.
        /// </summary>
        private object _It;
        /// <summary>
        /// This is a plain auto-property. It is part of the data contract but has no column mapping
        /// and no change tracking, so setting it records no original and does not change the state.
        /// </summary>
        [DataMember]
        public string ConfiguratorName { get; set; }

        [DataMember]
        public string ConfiguratorVersion { get; set; }

        /// <summary>
        /// It is neither a DataMember nor mapped to a column, so it is never serialized or stored.
        /// It exists only on the in-memory object.
        /// </summary>
        public object It
        {
            get
            {
                // Never returns null. When nothing has been set, a shared static placeholder
                // object is returned.
                return this._It ?? itPlaceholder;
            }
            set
            {
                // Tracking is suspended while the value is set, so this change does not mark the
                // record as modified.
                BeginUpdate();
                // If the header is already inside an update when It is set, this nested
                // BeginUpdate leaves the outer saved tracking flag untouched, and tracking stays
                // off until that outer EndUpdate.
                this._It = value;
                this.SendPropertyChanged(nameof(It));
                EndUpdate();
            }
        }

        /// <summary>
        /// A null type reads as MaxVariantStructure.
        /// </summary>
        public MasterStructureType MasterStructureType => this.TypeOfMasterStructure != null ? (MasterStructureType)this.TypeOfMasterStructure.Value : MasterStructureType.MaxVariantStructure;

        /// <summary>
        /// Like ConfiguratorName, this is untracked and unmapped and only travels in the data
        /// contract.
        /// </summary>
        [DataMember]
        public string RootKitElementDescription { get; set; }

        [DataMember]
        public string RootKitElementID { get; set; }

        [DataMember]
        public Guid? RootKitElementProductGroupID { get; set; }

        /// <summary>
        /// Alias for Creator, so setting this property is tracked in the same way.
        /// </summary>
        public Guid? CreatorID
        {
            // Reads and writes go through Creator, so a set raises both events and records the
            // original under the name Creator, not CreatorID.
            get => this.Creator;
            set => this.Creator = value;
        }

        /// <summary>
        /// This follows the same alias pattern for Modifier: changes are recorded and announced
        /// under the key Modifier.
        /// </summary>
        public Guid? ModifierID
        {
            get => this.Modifier;
            set => this.Modifier = value;
        }

        #region Constructor and Repository

        /// <summary>
        /// This constructor leaves the repository null. It is used by serializers and by callers
        /// that need no repository.
        /// </summary>
        public ConstructionKitHeader()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and keeps the repository. Nothing in this class
        /// calls into it.
        /// </summary>
        public ConstructionKitHeader(IConstructionKitHeadersRepository constructionKitHeadersRepository) : this()
        {
            this.constructionKitHeadersRepository = constructionKitHeadersRepository;
        }

        IConstructionKitHeadersRepository constructionKitHeadersRepository;

        /// <summary>
        /// The repository can be set after construction, for example on a deserialized header whose
        /// field is still null.
        /// </summary>
        public IConstructionKitHeadersRepository ConstructionKitHeadersRepository
        {
            get
            {
                return constructionKitHeadersRepository;
            }
            set
            {
                constructionKitHeadersRepository = value;
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Unlike the other mapped setters, the key setter records no original value, so
        /// OriginalValues never holds an old key.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID", IsPrimaryKey = true)]
        public Guid MasterStructureID
        {
            get
            {
                return _MasterStructureID;
            }
            set
            {
                // Equal GUIDs skip the whole block, so assigning the same key is allowed even on a
                // tracked record that is not Added.
                if (_MasterStructureID != value)
                {
                    this.SendPropertyChanging(nameof(MasterStructureID));
                    // The key may only change while tracking is off or the record is still Added.
                    // This check runs after the changing event has already been raised.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException(
                            "The property 'MasterStructureID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    // This line is reached only after the key check passes. A rejected change
                    // leaves _MasterStructureID at its old value.
                    _MasterStructureID = value;
                    this.SendPropertyChanged(nameof(MasterStructureID));
                }
            }
        }
        /// <summary>
        /// This field is public and carries the same key mapping as the property. Writing it
        /// directly skips the key check and all events.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID", IsPrimaryKey = true)]
        public Guid _MasterStructureID;

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME")]
        [DatabaseFieldSize(100)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // Strings are compared by value, so assigning an equal string does nothing: no
                // events, no recorded original and no state change.
                if (_Name != value)
                {
                    this.SendPropertyChanging(nameof(Name));
                    // The original is recorded before assignment because the field is the only
                    // copy of the old name.
                    this.ChangeTracker.RecordOriginalValue(nameof(Name), _Name);
                    _Name = value;
                    this.SendPropertyChanged(nameof(Name));
                }
            }
        }
        /// <summary>
        /// The public backing field carries the same column mapping, and writing to it directly
        /// bypasses change tracking.
        /// </summary>
        [DatabaseFieldMapping(DbField = "NAME")]
        [DatabaseFieldSize(100)]
        public string _Name;

        /// <summary>
        /// Nullable ints are compared with lifted !=, so null to 0 or 0 to null counts as a change,
        /// while null to null does not.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FREIG")]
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
                    this.SendPropertyChanging(nameof(ReleaseStatus));
                    this.ChangeTracker.RecordOriginalValue(nameof(ReleaseStatus), _ReleaseStatus);
                    _ReleaseStatus = value;
                    this.SendPropertyChanged(nameof(ReleaseStatus));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "FREIG")]
        public int? _ReleaseStatus;

        /// <summary>
        /// This is the raw column value behind MasterStructureType. Any non-null number is cast
        /// straight to the enum there, so a number with no named member passes through as it is.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "TYP")]
        public int? TypeOfMasterStructure
        {
            get
            {
                return _TypeOfMasterStructure;
            }
            set
            {
                if (_TypeOfMasterStructure != value)
                {
                    this.SendPropertyChanging(nameof(TypeOfMasterStructure));
                    this.ChangeTracker.RecordOriginalValue(nameof(TypeOfMasterStructure), _TypeOfMasterStructure);
                    _TypeOfMasterStructure = value;
                    this.SendPropertyChanged(nameof(TypeOfMasterStructure));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "TYP")]
        public int? _TypeOfMasterStructure;

        /// <summary>
        /// The value is kept as the raw nullable int from the column. No bool wrapper is offered
        /// here, unlike the 0/1 flags on ConfiguratorAttribute.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOMERCONFIGURATOR")]
        public int? IsUsedForCustomerConfigurator
        {
            get
            {
                return _IsUsedForCustomerConfigurator;
            }
            set
            {
                if (_IsUsedForCustomerConfigurator != value)
                {
                    this.SendPropertyChanging(nameof(IsUsedForCustomerConfigurator));
                    this.ChangeTracker.RecordOriginalValue(nameof(IsUsedForCustomerConfigurator), _IsUsedForCustomerConfigurator);
                    _IsUsedForCustomerConfigurator = value;
                    this.SendPropertyChanged(nameof(IsUsedForCustomerConfigurator));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CUSTOMERCONFIGURATOR")]
        public int? _IsUsedForCustomerConfigurator;

        /// <summary>
        /// The size attribute describes the column width. The setter itself accepts a string of any
        /// length.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "STRID")]
        [DatabaseFieldSize(10)]
        public string STRID
        {
            get
            {
                return _STRID;
            }
            set
            {
                if (_STRID != value)
                {
                    this.SendPropertyChanging(nameof(STRID));
                    this.ChangeTracker.RecordOriginalValue(nameof(STRID), _STRID);
                    _STRID = value;
                    this.SendPropertyChanged(nameof(STRID));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "STRID")]
        [DatabaseFieldSize(10)]
        public string _STRID;

        /// <summary>
        /// The stamp fields go through the same tracked setter, so filling them before a save also
        /// marks the header Modified unless it is Added or Deleted.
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
                    this.SendPropertyChanging(nameof(CreateDate));
                    this.ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                    _CreateDate = value;
                    this.SendPropertyChanged(nameof(CreateDate));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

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
                    this.SendPropertyChanging(nameof(ModifyDate));
                    this.ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                    _ModifyDate = value;
                    this.SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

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
                    this.SendPropertyChanging(nameof(Creator));
                    this.ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                    _Creator = value;
                    this.SendPropertyChanged(nameof(Creator));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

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
                    this.SendPropertyChanging(nameof(Modifier));
                    this.ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                    _Modifier = value;
                    this.SendPropertyChanged(nameof(Modifier));
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// CreatorName is carried in the data contract and tracked like the mapped fields. Without
        /// a column mapping, though, it is not part of the table row.
        /// </summary>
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
                    this.SendPropertyChanging(nameof(CreatorName));
                    this.ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                    _CreatorName = value;
                    this.SendPropertyChanged(nameof(CreatorName));
                }
            }
        }
        public string _CreatorName;

        /// <summary>
        /// ModifierName is tracked and serialized like CreatorName and likewise has no column.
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
                    this.SendPropertyChanging(nameof(ModifierName));
                    this.ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                    _ModifierName = value;
                    this.SendPropertyChanged(nameof(ModifierName));
                }
            }
        }
        public string _ModifierName;
        #endregion
        #region Navigation Properties
        /// <summary>
        /// Not a DataMember, so this reference is lost when the record is serialized.
        /// </summary>
        public virtual Configurator.Configurator ConfiguratorItem
        {
            get
            {
                return _ConfiguratorItem;
            }
            set
            {
                // The check compares by reference, so a different instance for the same
                // configurator still raises both events. No original is recorded, so
                // OriginalValues never holds a configurator under this name.
                if (!ReferenceEquals(_ConfiguratorItem, value))
                {
                    this.SendPropertyChanging(nameof(ConfiguratorItem));
                    _ConfiguratorItem = value;
                    // A navigation change notifies listeners but does not mark the record as
                    // Modified.
                    this.SendNavigationPropertyChanged(nameof(ConfiguratorItem));
                }
            }
        }
        private Configurator.Configurator _ConfiguratorItem;

        /// <summary>
        /// Unlike ConfiguratorItem and Element, this navigation is a DataMember, so the linked kit
        /// is serialized together with the header.
        /// </summary>
        [DataMember]
        public virtual ConstructionKit ConstructionKit
        {
            get
            {
                return _ConstructionKit;
            }
            set
            {
                if (!ReferenceEquals(_ConstructionKit, value))
                {
                    this.SendPropertyChanging(nameof(ConstructionKit));
                    _ConstructionKit = value;
                    this.SendNavigationPropertyChanged(nameof(ConstructionKit));
                }
            }
        }
        private ConstructionKit _ConstructionKit;

        /// <summary>
        /// Element is not a DataMember, so a deserialized header arrives without its element.
        /// </summary>
        public virtual Elements.Elements Element
        {
            get
            {
                return _Element;
            }
            set
            {
                if (!ReferenceEquals(_Element, value))
                {
                    this.SendPropertyChanging(nameof(Element));
                    _Element = value;
                    this.SendNavigationPropertyChanged(nameof(Element));
                }
            }
        }
        private Elements.Elements _Element;
        #endregion
        #region ChangeTracking
        #region INotifyPropertyChanged Section

        /// <summary>
        /// The explicit add and remove accessors route subscribers to the private _propertyChanged
        /// event, which both Send methods raise.
        /// </summary>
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
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted records keep their state. Any other state becomes Modified on each
            // property change.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This raises the same event without touching ChangeTracker.State, which is why navigation
        /// setters leave the record's state as it is.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region INotifyPropertyChanging Section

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
        /// <summary>
        /// This method only notifies listeners. The callers handle the state and the originals
        /// after it returns.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (this._propertyChanging != null)
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// The field stays null until the getter first runs or deserialization supplies a tracker.
        /// </summary>
        ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 makes the tracker the last member written, after the data members that have
        /// no order set.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access, so reading ChangeTracker never returns
                // null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one, so the old tracker no
                // longer calls back into this object.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= this.HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(Object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
            }
        }

        /// <summary>
        /// The hook edits the live tracker, so after the header is written, the removed
        /// object-valued originals are gone from this instance too. It checks the field, not the
        /// property, so it does nothing when no tracker was ever created.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker != null)
            {
                var objectsInOriginalValues = new List<String>();
                // Original values that are themselves tracked objects are dropped before
                // serialization. Only plain values are sent.
                foreach (var originalValue in ChangeTracker.OriginalValues)
                {
                    if (originalValue.Value is IObjectWithChangeTracker)
                    {
                        objectsInOriginalValues.Add(originalValue.Key);
                    }
                }
                objectsInOriginalValues.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// This hook sets the flag before any member is read, so code that checks IsDeserializing
        /// sees true for the whole load.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // This assumes that deserialization restored a tracker, because the backing field is
            // used directly. The tracker is then re-linked to this record, and tracking is
            // switched on.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is switched on after IsDeserializing is cleared, so a received header
            // records the edits made from this point on.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Holds the tracking flag saved by the outermost BeginUpdate. Only the matching EndUpdate
        /// reads it.
        /// </summary>
        bool oldChangeTrackingEnabled;
        /// <summary>
        /// Counts the nesting depth of BeginUpdate calls; zero means no update is open.
        /// </summary>
        int lockUpdate = 0;
        public virtual void BeginUpdate()
        {
            // Updates can be nested. Only the outermost BeginUpdate saves the tracking state and
            // stops tracking, and only the matching last EndUpdate restores it. Calls must be
            // paired, or tracking stays off.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // The counter is decremented first. For example, Begin, Begin, End leaves the depth at
            // 1 with tracking off, and the second End brings it to 0 and restores the flag.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while any BeginUpdate is open, for example during the It setter.
        /// </summary>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }
        #endregion
    }
}
