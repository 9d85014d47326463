/*
 * Maps one row of FO_TEXTMERKMALDICTIONARY to a change-tracked entity. Each mapped column has a
 * public backing field and a property whose setter acts only on a real change: it raises
 * PropertyChanging, records the old value in the ChangeTracker, stores the new value and raises
 * PropertyChanged. Raising PropertyChanged also marks the entity Modified. Two foreign-key IDs are
 * kept in step with their navigation objects in both directions. Serialization hooks suspend that
 * syncing during deserialization and remove navigation originals before serializing. BeginUpdate
 * and EndUpdate suspend tracking across nested batches.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using ZENSANIA.DataTransfer;
using System.Dynamic;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System.Runtime.Serialization.Json;
using System.Text.Json.Serialization;
using System.Text.Json;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    #region Entities

    /// <summary>
    /// Under DataContract only members marked DataMember are serialized, so the properties travel
    /// and the underscore fields do not.
    /// </summary>
    [DataContract()]
    [DatabaseTableMapping("FO_TEXTMERKMALDICTIONARY")]
    public class ConfiguratorTextAttributeDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Without a DataMember the repository reference is left out of contract serialization, and
        /// NonSerialized excludes it from field-based serialization; a deserialized entry has no
        /// repository until one is assigned.
        /// </summary>
        [NonSerialized]
        private IConfiguratorTextAttributeDictionaryRepository configuratorTextAttributeDictionaryRepository;

        #region Primitive Properties

        /// <summary>
        /// The backing fields are public and bypass the setters, so writing them directly raises no
        /// events, records no original value and leaves the object state as it is.
        /// </summary>
        [DatabaseFieldMapping(IsPrimaryKey = true, DbField = "FO_TEXTMERKMALDICTIONARY_ID")]
        public global::System.Guid _TextAttributeDictionaryID;
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public global::System.Nullable<global::System.Guid> _ConfiguratorAttributeID;
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGAT_ID")]
        public global::System.Nullable<global::System.Guid> _LogicAttributeAssignmentsID;
        [DatabaseFieldMapping(DbField = "RULENR")]
        public global::System.Nullable<int> _RuleNumber;
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string _Language;
        [DatabaseFieldMapping(DbField = "OBJTEXT")]
        [DatabaseFieldSize(255)]
        public string _Description;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> _Modifier;
        [DatabaseFieldMapping(DbField = "SOURCEATTRIBUTEVALUE")]
        [DatabaseFieldSize(120)]
        public string _SourceAttributeValue;
        /// <summary>
        /// These two names have no column mapping, unlike the user IDs they sit beside.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        [DataMember()]
        [DatabaseFieldMapping(IsPrimaryKey = true, DbField = "FO_TEXTMERKMALDICTIONARY_ID")]
        public global::System.Guid TextAttributeDictionaryID
        {
            get { return _TextAttributeDictionaryID; }
            set
            {
                if (_TextAttributeDictionaryID != value)
                {
                    // PropertyChanging fires before the tracking check, so listeners are notified
                    // even when the assignment then throws. The key may change only while tracking
                    // is off or the entity is still Added, and no original value is recorded for
                    // it.
                    SendPropertyChanging(nameof(TextAttributeDictionaryID));
                    if ((ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added))
                        throw new InvalidOperationException("The property 'TextAttributeDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    this._TextAttributeDictionaryID = value;
                    SendPropertyChanged(nameof(TextAttributeDictionaryID));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public global::System.Nullable<global::System.Guid> ConfiguratorAttributeID
        {
            get { return _ConfiguratorAttributeID; }
            set
            {
                if (_ConfiguratorAttributeID != value)
                {
                    SendPropertyChanging(nameof(ConfiguratorAttributeID));
                    // The original is recorded before the field is overwritten, so the tracker
                    // holds the pre-change ID.
                    ChangeTracker.RecordOriginalValue(nameof(ConfiguratorAttributeID), _ConfiguratorAttributeID);
                    if (!IsDeserializing)
                    {
                        // Outside deserialization, an ID that no longer matches the loaded
                        // attribute drops that object. Clearing the navigation runs its setter,
                        // which itself sets this ID to null before the requested value is stored.
                        // Example: with attribute A loaded, assigning ID B moves the ID from A to
                        // null to B and raises PropertyChanged for it twice.
                        if (ConfiguratorAttribute != null && ConfiguratorAttribute.ConfiguratorAttributeID != value)
                        {
                            ConfiguratorAttribute = null;
                        }
                    }
                    this._ConfiguratorAttributeID = value;
                    SendPropertyChanged(nameof(ConfiguratorAttributeID));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGAT_ID")]
        public global::System.Nullable<global::System.Guid> LogicAttributeAssignmentsID
        {
            get { return _LogicAttributeAssignmentsID; }
            set
            {
                if (_LogicAttributeAssignmentsID != value)
                {
                    SendPropertyChanging(nameof(LogicAttributeAssignmentsID));
                    ChangeTracker.RecordOriginalValue(nameof(LogicAttributeAssignmentsID), _LogicAttributeAssignmentsID);
                    if (!IsDeserializing)
                    {
                        // This is the same pairing as ConfiguratorAttributeID, with
                        // AttributeRuleAssignment as the navigation object that is dropped on a
                        // mismatch.
                        if (AttributeRuleAssignment != null && AttributeRuleAssignment.LogicAttributeAssignmentsID != value)
                        {
                            AttributeRuleAssignment = null;
                        }
                    }
                    this._LogicAttributeAssignmentsID = value;
                    SendPropertyChanged(nameof(LogicAttributeAssignmentsID));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "RULENR")]
        public global::System.Nullable<int> RuleNumber
        {
            get { return _RuleNumber; }
            set
            {
                if (_RuleNumber != value)
                {
                    SendPropertyChanging(nameof(RuleNumber));
                    // Each plain scalar setter records the original value, assigns it and
                    // notifies; no related object is involved.
                    ChangeTracker.RecordOriginalValue(nameof(RuleNumber), _RuleNumber);
                    this._RuleNumber = value;
                    SendPropertyChanged(nameof(RuleNumber));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string Language
        {
            get { return _Language; }
            set
            {
                if (_Language != value)
                {
                    SendPropertyChanging(nameof(Language));
                    ChangeTracker.RecordOriginalValue(nameof(Language), _Language);
                    this._Language = value;
                    SendPropertyChanged(nameof(Language));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "OBJTEXT")]
        [DatabaseFieldSize(255)]
        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    SendPropertyChanging(nameof(Description));
                    ChangeTracker.RecordOriginalValue(nameof(Description), _Description);
                    this._Description = value;
                    SendPropertyChanged(nameof(Description));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging(nameof(CreateDate));
                    ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                    this._CreateDate = value;
                    SendPropertyChanged(nameof(CreateDate));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging(nameof(ModifyDate));
                    ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                    this._ModifyDate = value;
                    SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> Creator
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging(nameof(Creator));
                    ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                    this._Creator = value;
                    SendPropertyChanged(nameof(Creator));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> Modifier
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging(nameof(Modifier));
                    ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                    this._Modifier = value;
                    SendPropertyChanged(nameof(Modifier));
                }
            }
        }

        [DataMember()]
        [DatabaseFieldMapping(DbField = "SOURCEATTRIBUTEVALUE")]
        [DatabaseFieldSize(120)]
        public string SourceAttributeValue
        {
            get { return _SourceAttributeValue; }
            set
            {
                if (_SourceAttributeValue != value)
                {
                    SendPropertyChanging(nameof(SourceAttributeValue));
                    ChangeTracker.RecordOriginalValue(nameof(SourceAttributeValue), _SourceAttributeValue);
                    this._SourceAttributeValue = value;
                    SendPropertyChanged(nameof(SourceAttributeValue));
                }
            }
        }

        /// <summary>
        /// This is not database-mapped, yet it is still serialized and tracked like the mapped
        /// columns.
        /// </summary>
        [DataMember()]
        public string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging(nameof(CreatorName));
                    ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged(nameof(CreatorName));
                }
            }
        }

        [DataMember()]
        public string ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging(nameof(ModifierName));
                    ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged(nameof(ModifierName));
                }
            }
        }

        #endregion

        #region Initialize dto

        /// <summary>
        /// The repository can be supplied here or through the constructor; nothing in this class
        /// calls it.
        /// </summary>
        public IConfiguratorTextAttributeDictionaryRepository ConfiguratorTextAttributeDictionaryRepository { get => configuratorTextAttributeDictionaryRepository; set => configuratorTextAttributeDictionaryRepository = value; }
        #endregion


        #region Navigation Properties

        private ConfiguratorAttribute _ConfiguratorAttribute;
        private AttributeRuleAssignment _AttributeRuleAssignment;

        public ConfiguratorTextAttributeDictionaryEntry()
        {
        }

        /// <summary>
        /// This chains to the parameterless constructor, which the serializer and callers without a
        /// repository use.
        /// </summary>
        public ConfiguratorTextAttributeDictionaryEntry(IConfiguratorTextAttributeDictionaryRepository configuratorTextAttributeDictionaryRepository) : this()
        {
            this.configuratorTextAttributeDictionaryRepository = configuratorTextAttributeDictionaryRepository;
        }

        public virtual ConfiguratorAttribute ConfiguratorAttribute
        {
            get
            {
                return this._ConfiguratorAttribute;
            }
            set
            {
                if (!object.ReferenceEquals(this._ConfiguratorAttribute, value))
                {
                    SendPropertyChanging(nameof(ConfiguratorAttribute));
                    var previousValue = this._ConfiguratorAttribute;
                    // The field is assigned before the ID is synced. When the ID setter then
                    // compares, it sees the new object with the matching ID and does not clear it
                    // again.
                    this._ConfiguratorAttribute = value;
                    if (!IsDeserializing)
                    {
                        // Setting the ID from the object goes through the ID setter, so the ID
                        // change is recorded and its PropertyChanged marks the entity Modified.
                        if (this.ConfiguratorAttribute != null)
                        {
                            this.ConfiguratorAttributeID = _ConfiguratorAttribute.ConfiguratorAttributeID;
                        }
                        else
                        {
                            this.ConfiguratorAttributeID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // The == here compares references. If the recorded original is the
                            // object just assigned, the change is reverted and its entry is
                            // removed; otherwise the previous object is recorded as original.
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(ConfiguratorAttribute)) && (ChangeTracker.OriginalValues[nameof(ConfiguratorAttribute)] == (object)this.ConfiguratorAttribute))
                                ChangeTracker.OriginalValues.Remove(nameof(ConfiguratorAttribute));
                            else
                                ChangeTracker.RecordOriginalValue(nameof(ConfiguratorAttribute), previousValue);
                            // A newly attached attribute that is not yet tracking is started, so
                            // its own later edits are tracked as well.
                            if (this.ConfiguratorAttribute != null && !this.ConfiguratorAttribute.ChangeTracker.ChangeTrackingEnabled)
                                this.ConfiguratorAttribute.StartTracking();
                        }
                    }
                    // The navigation notification does not change the object state itself; any
                    // state change comes from the ID setter.
                    SendNavigationPropertyChanged(nameof(ConfiguratorAttribute));
                }
            }
        }

        /// <summary>
        /// This mirrors ConfiguratorAttribute: assigning an assignment object syncs
        /// LogicAttributeAssignmentsID, records the original and starts tracking on the new object.
        /// </summary>
        public virtual AttributeRuleAssignment AttributeRuleAssignment
        {
            get
            {
                return this._AttributeRuleAssignment;
            }
            set
            {
                if (!object.ReferenceEquals(this._AttributeRuleAssignment, value))
                {
                    SendPropertyChanging(nameof(AttributeRuleAssignment));
                    var previousValue = this._AttributeRuleAssignment;
                    this._AttributeRuleAssignment = value;
                    if (!IsDeserializing)
                    {
                        if (AttributeRuleAssignment != null)
                        {
                            this.LogicAttributeAssignmentsID = _AttributeRuleAssignment.LogicAttributeAssignmentsID;
                        }
                        else
                        {
                            this.LogicAttributeAssignmentsID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(AttributeRuleAssignment)) && (ChangeTracker.OriginalValues[nameof(AttributeRuleAssignment)] == (object)AttributeRuleAssignment))
                                ChangeTracker.OriginalValues.Remove(nameof(AttributeRuleAssignment));
                            else
                                ChangeTracker.RecordOriginalValue(nameof(AttributeRuleAssignment), previousValue);
                            if (AttributeRuleAssignment != null && !AttributeRuleAssignment.ChangeTracker.ChangeTrackingEnabled)
                                this.AttributeRuleAssignment.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged(nameof(AttributeRuleAssignment));
                }
            }
        }

        #endregion

        /// <summary>
        /// Explicit accessors wrap a private event so the Send methods can invoke it directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, and any other state becomes Modified.
            // ChangeTrackingEnabled is not consulted here.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// This only notifies and leaves the object state untouched, unlike SendPropertyChanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #region ChangeTracking

        #region ObjectState

        ObjectChangeTracker _changeTracker = null;

        /// <summary>
        /// Members without an Order are serialized first, so Order 1000 puts the tracker last.
        /// During deserialization, earlier setters therefore touch a lazily created tracker that
        /// the deserialized one then replaces.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first access, so the first property change
                // creates one and subscribes to its state changes.
                if (_changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The subscription moves from the old tracker to the new one, so a replaced
                // tracker no longer calls back into this entity.
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
        }
        /// <summary>
        /// Before serializing, originals that are themselves change-tracked entities are removed,
        /// which leaves only scalar originals.
        /// </summary>
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Without a tracker nothing has been recorded; returning early also avoids the getter
            // creating one.
            if ((_changeTracker == null))
            {
                return;
            }
            // The keys are collected first because removing entries while enumerating
            // OriginalValues would throw.
            var list = new List<string>();
            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    list.Add(item.Key);
                }
            }
            list.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        protected bool IsDeserializing { get; private set; }
        /// <summary>
        /// The flag is set before members are populated, so the property setters record values but
        /// skip the ID and navigation syncing.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The deserialized tracker is re-linked to this entity before the syncing flag is
            // cleared and tracking is turned on.
            this._changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        /// <summary>
        /// lockUpdate counts nesting depth, and oldChangeTrackingEnabled holds the state from
        /// before the outermost BeginUpdate.
        /// </summary>
        int lockUpdate = 0;
        bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the enabled flag and stops tracking. Example: Begin,
            // Begin and End leave the count at 1 with tracking still stopped.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            // Only the call that brings the count back to 0 restores the saved flag, so every
            // BeginUpdate must be paired with one EndUpdate.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// This is true while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;

        #endregion

    }

    #endregion

}
