/*
 * Represents one custom value stored for a company, mapped to the STAMM_FIRMA_CUSTOMVALUE table,
 * plus a collection type that finds such values by custom property name. Each mapped property
 * setter follows the same sequence: compare with the old value, raise PropertyChanging, record the
 * original in the change tracker, store the value, then raise PropertyChanged, which also marks
 * the entity Modified. The Company and CompanyCustomDefinitionItem navigation properties are kept
 * in step with their foreign-key GUIDs in both directions. Serialization callbacks pause this
 * syncing while data is read back in, and BeginUpdate/EndUpdate let callers suspend change
 * tracking for a batch of edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Exceptions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.BudgetCenterData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
// using ZENSANIA.Data;
// using ZENSANIA.Data.Access;
// using ZENSANIA.Data.ChangeTracking;
// using ZENSANIA.Data.CodeGeneration;
// using ZENSANIA.Data.Mapping;
// using ZENSANIA.Data.NestedTransactions;
// using ZENSANIA.Data.ObjectStateManagement;
// using ZENSANIA.Data.ORMapper;
// using ZENSANIA.Data.PropertyExpressions;
// using LeegooBuilderServerInterfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.Collections;
// using ZENSANIA.Collections.ObjectStateManagement;
// using ZENSANIA.Data.Json;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    /// <summary>
    /// Entity for one company custom value, combining change tracking, property-change
    /// notifications and a read-only view of its definition's metadata.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_FIRMA_CUSTOMVALUE")]

    public class CompanyCustomDefinitionValueItem : ICustomDefinitionValueInfo, IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields
    {
        /// <summary>
        /// Created on first access to ValueInfo and then kept, so StringValue changes only notify
        /// ValueInfo listeners once this exists.
        /// </summary>
        private BaseCustomDefinitionValueInfo _ValueInfo;
        /// <summary>
        /// Set only by the repository-taking constructor or by the
        /// CompanyCustomDefinitionValuesRepository property; the parameterless constructor leaves
        /// it null.
        /// </summary>
        private ICompanyCustomDefinitionValuesRepository companyCustomDefinitionValuesRepository;

        /// <summary>
        /// The backing fields are public and carry the same column mappings as their properties.
        /// Writing a field directly skips the setter, so no change events are raised, no original
        /// value is recorded, and the linked navigation objects are not checked against the new
        /// key.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid _CompanyCustomValuesItemID;
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_CUSTOMDEFINITION_ID")]
        public Guid _CompanyCustomDefinitionID;
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID")]
        public Guid _InternalCompanyID;
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string _StringValue;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        /// <summary>
        /// The creator and modifier names have no column mapping, unlike the GUIDs they belong
        /// with.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        private CompanyItem _Company;
        private CompanyCustomDefinitionItem _CompanyCustomDefinitionItem;

        /// <summary>
        /// With a definition attached this yields text such as "Color = red", built from the
        /// definition's CustomPropertyName and the stored string; without one it falls back to the
        /// default type name.
        /// </summary>
        public override string ToString()
        {
            if (CompanyCustomDefinitionItem != null)
                return CompanyCustomDefinitionItem.CustomPropertyName + " = " + StringValue;
            return base.ToString();
        }
        
        /// <summary>
        /// Writes through CompanyCustomValuesItemID, so the key-change rule applies there, then
        /// raises an extra "ID" change. That extra raise runs even when the value is unchanged, and
        /// it also marks the entity Modified unless its state is Added or Deleted.
        /// </summary>
        public Guid ID { get => CompanyCustomValuesItemID; set { this.CompanyCustomValuesItemID = value; SendPropertyChanged("ID"); } }
        /// <summary>
        /// The definition metadata below is read live from CompanyCustomDefinitionItem. With no
        /// definition attached, text members return an empty string and the length and scale return
        /// 0 rather than null.
        /// </summary>
        public string Description { get => CompanyCustomDefinitionItem == null ? string.Empty : CompanyCustomDefinitionItem.Description; }
        public string CustomFieldName { get => CompanyCustomDefinitionItem == null ? string.Empty : CompanyCustomDefinitionItem.CustomFieldName; }
        public string CustomDataType { get => CompanyCustomDefinitionItem == null ? string.Empty : CompanyCustomDefinitionItem.CustomDataType; }
        public string DataGroup { get => CompanyCustomDefinitionItem == null ? string.Empty : CompanyCustomDefinitionItem.DataGroup; }
        public int? CustomFieldLength { get => CompanyCustomDefinitionItem == null ? 0 : CompanyCustomDefinitionItem.CustomFieldLength; }
        public int? CustomFieldScale { get => CompanyCustomDefinitionItem == null ? 0 : CompanyCustomDefinitionItem.CustomFieldScale; }
        public string CustomPropertyName { get => CompanyCustomDefinitionItem == null ? string.Empty : CompanyCustomDefinitionItem.CustomPropertyName; }
        /// <summary>
        /// Lazily creates the wrapper around this item on first read and returns the same instance
        /// afterwards.
        /// </summary>
        public BaseCustomDefinitionValueInfo ValueInfo { get { _ValueInfo ??= new BaseCustomDefinitionValueInfo(this); return _ValueInfo; } }
        public CompanyCustomDefinitionValueItem() { }

        /// <summary>
        /// Chains to the parameterless constructor, then stores the repository.
        /// </summary>
        public CompanyCustomDefinitionValueItem(ICompanyCustomDefinitionValuesRepository companyCustomDefinitionValuesRepository) : this()
        {
            this.companyCustomDefinitionValuesRepository = companyCustomDefinitionValuesRepository;
        }

        /// <summary>
        /// Gets or sets the object repository.
        /// </summary>
        public ICompanyCustomDefinitionValuesRepository CompanyCustomDefinitionValuesRepository
        {
            get { return companyCustomDefinitionValuesRepository; }
            set { this.companyCustomDefinitionValuesRepository = value; }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid CompanyCustomValuesItemID
        {
            get { return _CompanyCustomValuesItemID; }
            set
            {
                // Assigning the current value again does nothing: no events fire and no tracker
                // entry is made.
                if (_CompanyCustomValuesItemID != value)
                {
                    SendPropertyChanging("CompanyCustomValuesItemID");
                    // The primary key may change only when tracking is off or the entity is still
                    // Added; otherwise the setter throws. PropertyChanging has already been raised
                    // at that point, and the field is left unchanged.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'CompanyCustomValuesItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _CompanyCustomValuesItemID = value;
                    SendPropertyChanged("CompanyCustomValuesItemID");
                }
            }
        }
        /// <summary>
        /// Database Field GUID
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_CUSTOMDEFINITION_ID")]
        public Guid CompanyCustomDefinitionID
        {
            get { return _CompanyCustomDefinitionID; }
            set
            {
                if (_CompanyCustomDefinitionID != value)
                {
                    SendPropertyChanging("CompanyCustomDefinitionID");
                    // The old value is recorded before it is overwritten so the tracker keeps the
                    // pre-change key.
                    ChangeTracker.RecordOriginalValue("CompanyCustomDefinitionID", _CompanyCustomDefinitionID);
                    // Clears a loaded definition whose ID no longer matches, so the navigation
                    // object and the foreign key never disagree. This is skipped while
                    // deserializing because members are assigned one by one and a temporary
                    // mismatch is expected.
                    if (!IsDeserializing && CompanyCustomDefinitionItem != null && CompanyCustomDefinitionItem.CompanyCustomDefinitionID != value)
                        CompanyCustomDefinitionItem = null;
                    _CompanyCustomDefinitionID = value;
                    SendPropertyChanged("CompanyCustomDefinitionID");
                }
            }
        }
        /// <summary>
        /// Database Field GUID
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID")]
        public Guid InternalCompanyID
        {
            get { return _InternalCompanyID; }
            set
            {
                if (_InternalCompanyID != value)
                {
                    SendPropertyChanging("InternalCompanyID");
                    // Same pattern as the definition key: record the old ID, then drop a loaded
                    // Company whose InternalCompanyID differs from the new value.
                    ChangeTracker.RecordOriginalValue("InternalCompanyID", _InternalCompanyID);
                    if (!IsDeserializing && Company != null && Company.InternalCompanyID != value)
                        Company = null;
                    _InternalCompanyID = value;
                    SendPropertyChanged("InternalCompanyID");
                }
            }
        }
        /// <summary>
        /// Database Field CUSTOM_VALUE
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string StringValue
        {
            get { return _StringValue; }
            set
            {
                // String inequality here compares content, so assigning an equal string does not
                // count as a change.
                if (_StringValue != value)
                {
                    SendPropertyChanging("StringValue");
                    ChangeTracker.RecordOriginalValue("StringValue", _StringValue);
                    _StringValue = value;
                    SendPropertyChanged("StringValue");
                    // Runs after PropertyChanged so ValueInfo listeners see the new StringValue.
                    OnStringValueChanged();
                }
            }
        }

        private void OnStringValueChanged()
        {
            // Uses the navigation variant, so this second notification does not change the tracker
            // state again.
            if (_ValueInfo != null) SendNavigationPropertyChanged("ValueInfo");
        }
        /// <summary>
        /// Database Field DATETIME
        /// </summary>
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
        /// <summary>
        /// Database Field DATETIME
        /// </summary>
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
        /// <summary>
        /// Database Field GUID
        /// </summary>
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
        /// <summary>
        /// Database Field GUID
        /// </summary>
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
        /// <summary>
        /// The name is tracked and serialized like the mapped properties, though it has no column
        /// mapping.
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
        public virtual CompanyItem Company
        {
            get { return _Company; }
            set
            {
                // Only a different object instance counts as a change; assigning the same instance
                // is ignored.
                if (!object.ReferenceEquals(_Company, value))
                {
                    var previousValue = _Company;
                    SendPropertyChanging("Company");
                    _Company = value;
                    if (!IsDeserializing)
                    {
                        // Copies the company's key into InternalCompanyID. That setter then finds
                        // Company.InternalCompanyID equal to the new value and keeps the
                        // reference. Example: assigning a company with ID X sets InternalCompanyID
                        // to X and leaves Company set.
                        if (Company != null) InternalCompanyID = _Company.InternalCompanyID;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Reverting to the originally recorded object removes its
                            // original-value entry instead of recording it again. Example: A→B
                            // records A; B→A finds A stored and removes the entry, so the
                            // association no longer counts as changed.
                            if (ChangeTracker.OriginalValues.ContainsKey("Company") && ReferenceEquals(ChangeTracker.OriginalValues["Company"], Company))
                                ChangeTracker.OriginalValues.Remove("Company");
                            else
                                ChangeTracker.RecordOriginalValue("Company", previousValue);
                            // A newly assigned company that is not yet tracked is switched to
                            // tracking, so its own changes are captured too.
                            if (Company != null && !Company.ChangeTracker.ChangeTrackingEnabled)
                                Company.StartTracking();
                        }
                    }
                    // The navigation notification does not set the Modified state itself; any
                    // state change comes from the InternalCompanyID setter above.
                    SendNavigationPropertyChanged("Company");
                }
            }
        }

        /// <summary>
        /// Gets the target of the association as instance of CompanyCustomDefinitionItem.
        /// </summary>
        /// <value>The target of the association, as instance of CompanyCustomDefinitionItem.</value>
        /// <remarks>
        /// Do not use for setter in serialized bound objects.
        /// </remarks>
        public virtual CompanyCustomDefinitionItem CompanyCustomDefinitionItem
        {
            get { return _CompanyCustomDefinitionItem; }
            set
            {
                if (!object.ReferenceEquals(_CompanyCustomDefinitionItem, value))
                {
                    var previousValue = _CompanyCustomDefinitionItem;
                    SendPropertyChanging("CompanyCustomDefinitionItem");
                    _CompanyCustomDefinitionItem = value;
                    if (!IsDeserializing)
                    {
                        // Same two-way sync as Company: assigning a definition copies its
                        // CompanyCustomDefinitionID, and the ID setter then keeps this reference
                        // because the IDs match.
                        if (CompanyCustomDefinitionItem != null) CompanyCustomDefinitionID = _CompanyCustomDefinitionItem.CompanyCustomDefinitionID;
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // An entry for the original definition is removed when that instance
                            // is assigned back, otherwise the previous instance is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("CompanyCustomDefinitionItem") && ReferenceEquals(ChangeTracker.OriginalValues["CompanyCustomDefinitionItem"], CompanyCustomDefinitionItem))
                                ChangeTracker.OriginalValues.Remove("CompanyCustomDefinitionItem");
                            else
                                ChangeTracker.RecordOriginalValue("CompanyCustomDefinitionItem", previousValue);
                            if (CompanyCustomDefinitionItem != null && !CompanyCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                                CompanyCustomDefinitionItem.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged("CompanyCustomDefinitionItem");
                }
            }
        }

        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Any ordinary property change moves the entity to Modified, except when it is Added or
        /// Deleted, which take priority. The ChangeTrackingEnabled flag is not checked here.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        } // the protected method for sending events

        /// <summary>
        /// Raises the event without touching the tracker state. Navigation references and ValueInfo
        /// use this variant.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        } // the protected method for sending events

        event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        /// <summary>
        /// Raised before a value is stored, and before the key check that may throw.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        } // the protected method for sending events

        /// <summary>
        /// Gets or sets the change tracker related to the current entity.
        /// </summary>
        /// <value>The change tracker related to the current entity.</value>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Creates the tracker on first access and subscribes to its state-change event, so
            // reading ChangeTracker never returns null.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }

            // Moves the state-change subscription from the old tracker to the new one, so only one
            // tracker is ever wired to this entity.
            set
            {
                if (_changeTracker != null)
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;

                _changeTracker = value;

                if (_changeTracker != null)
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
        }

        // IObjectWithChangeTracker Members

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Before serialization, removes original values that are tracked entities, such as a
        /// previous Company or definition, so those object graphs are not serialized with this
        /// item. It returns early without a tracker to avoid creating one through the getter.
        /// </summary>
        [global::System.Runtime.Serialization.OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
                return;

            var originalValuesToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                    originalValuesToRemove.Add(originalValue.Key);
            }
            originalValuesToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between the deserializing and deserialized callbacks; while it is true, the key and
        /// navigation setters skip their cross-checks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Points the deserialized tracker back at this entity, ends the deserializing phase, and
        /// then enables tracking, so a deserialized item records later edits.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Increments a counter and stops tracking changes on the current element.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Calls nest through a counter, and only the outermost BeginUpdate saves the tracking
            // flag and stops tracking. Example: Begin, Begin, End, End moves the counter 1, 2, 1,
            // 0, and tracking is restored only at 0.
            if (lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<CompanyCustomDefinitionValueItem>();
                this.StopTracking<CompanyCustomDefinitionValueItem>();
            }
        }

        /// <summary>
        /// Decrements a counter and starts tracking changes on the current element, if the counter reaches the value of zero.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Restores the flag saved by the outermost BeginUpdate rather than forcing tracking
            // on, so an entity that was not tracked stays untracked.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled<CompanyCustomDefinitionValueItem>(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Checks if the current element is switched in a EndUpdate Lock. This helps to prevent some events on changplaning, when the
        /// values have to see only in binding intern
        /// </summary>
        /// <value>if lock is active or not</value>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }
        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means no update block is open.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
    }

    /// <summary>
    /// Collection of company custom values with case-insensitive lookup by custom property name.
    /// </summary>
    [IsScriptRelevant]
    public class CompanyCustomDefinitionValues : LeegooBuilderContainer<CompanyCustomDefinitionValueItem>
    {
        public CompanyCustomDefinitionValueItem this[string propertyName]
        {
            get
            {
                // Returns the first item whose definition's CustomPropertyName matches, ignoring
                // case under the current culture, or null if none does. Items without a definition
                // are skipped. Example: looking up "COLOR" finds an item defined as "Color".
                return this.FirstOrDefault(item => item.CompanyCustomDefinitionItem != null && item.CompanyCustomDefinitionItem.CustomPropertyName.Equals(propertyName, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        /// <summary>
        /// The constructors pass straight to the base container, either empty or filled from an
        /// existing list or sequence.
        /// </summary>
        public CompanyCustomDefinitionValues() : base() { }
        public CompanyCustomDefinitionValues(List<CompanyCustomDefinitionValueItem> list) : base(list) { }
        public CompanyCustomDefinitionValues(IEnumerable<CompanyCustomDefinitionValueItem> collection) : base(collection) { }

    }
}
