/*
 * Holds the rows that give a configurator attribute group a description text for one language
 * code, plus a typed list of such rows. The scalar setters share one sequence: return if the value
 * is unchanged, raise PropertyChanging, record the old value in the ChangeTracker, assign, then
 * raise PropertyChanged, which promotes the entry to Modified. AttributeGroupID and the
 * ConfiguratorAttributeGroup navigation object are kept in step in both directions, except between
 * the OnDeserializing and OnDeserialized callbacks, which bracket deserialization with
 * IsDeserializing. BeginUpdate and EndUpdate nest and restore the tracking flag that was in effect
 * before the outermost call.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.Serialization;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    /// <summary>
    /// As a DataContract, only DataMember members are serialized: the scalar values and the tracker
    /// go out, while the group object and the repository reference do not.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("FO_MERKMALGRPDICTIONARY")]
    public class ConfiguratorAttributeGroupDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Repository reference supplied by the second constructor or the property, and left null
        /// by the parameterless constructor.
        /// </summary>
        private IConfiguratorAttributeGroupDictionaryRepository configuratorAttributeGroupDictionaryRepository;

        public ConfiguratorAttributeGroupDictionaryEntry()
        {
        }

        public ConfiguratorAttributeGroupDictionaryEntry(IConfiguratorAttributeGroupDictionaryRepository configuratorAttributeGroupDictionaryRepository) : this()
        {
             this.configuratorAttributeGroupDictionaryRepository = configuratorAttributeGroupDictionaryRepository;
        }

        public IConfiguratorAttributeGroupDictionaryRepository ConfiguratorAttributeGroupDictionaryRepository
        {
            get => configuratorAttributeGroupDictionaryRepository;
            set => configuratorAttributeGroupDictionaryRepository = value;
        }

        [DatabaseFieldMapping(DbField = "FO_MERKMALGRPDICTIONARY_ID", IsPrimaryKey = true)]
        public Guid _AttributeGroupDictionaryID = default;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALGRPDICTIONARY_ID", IsPrimaryKey = true)]
        public Guid AttributeGroupDictionaryID
        {
            get => _AttributeGroupDictionaryID;
            // The key setter throws instead of recording an original value once tracking is
            // enabled and the state is not Added. PropertyChanging has already been raised when
            // the exception is thrown. A freshly created entry in state Added can take a key; one
            // loaded and tracked as Unchanged cannot.
            set
            {
                if (_AttributeGroupDictionaryID != value)
                {
                    SendPropertyChanging("AttributeGroupDictionaryID");
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'AttributeGroupDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _AttributeGroupDictionaryID = value;
                    SendPropertyChanged("AttributeGroupDictionaryID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "FO_MERKMALGRP_ID")]
        public Guid? _AttributeGroupID = default;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALGRP_ID")]
        public Guid? AttributeGroupID
        {
            get => _AttributeGroupID;
            // A linked group whose ID differs from the new value is detached. Trace: the group has
            // ID G1 and the new value is G2. Assigning null to ConfiguratorAttributeGroup
            // re-enters this setter with null, which stores null, and then the outer call stores
            // G2, so the result is ID G2 with no group object. A value equal to the group's own ID
            // keeps the group.
            set
            {
                if (_AttributeGroupID != value)
                {
                    SendPropertyChanging("AttributeGroupID");
                    ChangeTracker.RecordOriginalValue("AttributeGroupID", _AttributeGroupID);
                    // Skipped during deserialization, so restoring the key does not detach the
                    // group.
                    if (!IsDeserializing)
                    {
                        if (this.ConfiguratorAttributeGroup != null && ConfiguratorAttributeGroup.AttributeGroupID != value)
                        {
                            this.ConfiguratorAttributeGroup = null;
                        }
                    }
                    _AttributeGroupID = value;
                    SendPropertyChanged("AttributeGroupID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string _Language = default;

        [DataMember]
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string Language
        {
            get => _Language;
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

        [DatabaseFieldMapping(DbField = "OBJTEXT")]
        [DatabaseFieldSize(255)]
        public string _Description = default;

        [DataMember]
        [DatabaseFieldMapping(DbField = "OBJTEXT")]
        [DatabaseFieldSize(255)]
        public string Description
        {
            get => _Description;
            set
            {
                if (_Description != value)
                {
                    SendPropertyChanging("Description");
                    ChangeTracker.RecordOriginalValue("Description", _Description);
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate = default;

        [DataMember]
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

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate = default;

        [DataMember]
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

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator = default;

        [DataMember]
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

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier = default;

        [DataMember]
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

        /// <summary>
        /// CreatorName and ModifierName are serialized without a column mapping, yet their setters
        /// still record originals and set the state to Modified.
        /// </summary>
        public string _CreatorName = default;

        [DataMember]
        public string CreatorName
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

        public string _ModifierName = default;

        [DataMember]
        public string ModifierName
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

        private ConfiguratorAttributeGroup _ConfiguratorAttributeGroup = default;

        public virtual ConfiguratorAttributeGroup ConfiguratorAttributeGroup
        {
            get => _ConfiguratorAttributeGroup;
            // The group is stored before AttributeGroupID is assigned, so the ID setter finds
            // matching IDs and does not undo this assignment. Clearing the group clears the ID.
            set
            {
                if (_ConfiguratorAttributeGroup != value)
                {
                    SendPropertyChanging("ConfiguratorAttributeGroup");
                    var oldValue = _ConfiguratorAttributeGroup;
                    _ConfiguratorAttributeGroup = value;

                    if (!IsDeserializing)
                    {
                        if (this.ConfiguratorAttributeGroup != null)
                        {
                            AttributeGroupID = _ConfiguratorAttributeGroup.AttributeGroupID;
                        }
                        else
                        {
                            AttributeGroupID = default(Guid?);
                        }

                        // When tracking is on, returning to the originally recorded group deletes
                        // that record, so G1 to G2 back to G1 shows no navigation change; any
                        // other switch records the previous group. A linked group that is not yet
                        // tracking is started.
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (this.ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttributeGroup")
                                && (this.ChangeTracker.OriginalValues["ConfiguratorAttributeGroup"] as ConfiguratorAttributeGroup == this.ConfiguratorAttributeGroup))
                            {
                                this.ChangeTracker.OriginalValues.Remove("ConfiguratorAttributeGroup");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("ConfiguratorAttributeGroup", oldValue);
                            }

                            if (this.ConfiguratorAttributeGroup != null && !this.ConfiguratorAttributeGroup.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.ConfiguratorAttributeGroup.StartTracking();
                            }
                        }
                    }
                    // Raises PropertyChanged without changing the state; Modified comes only from
                    // the ID setter, when the ID value actually differs.
                    SendNavigationPropertyChanged("ConfiguratorAttributeGroup");
                }
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;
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

        /// <summary>
        /// Every scalar change ends here. A state other than Added or Deleted becomes Modified, and
        /// an Added or Deleted entry keeps its state, so it is not reclassified as an update.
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

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanging members

        private event PropertyChangingEventHandler _propertyChanging;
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

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        private ObjectChangeTracker _changeTracker = default;

        /// <summary>
        /// With Order 1000 the tracker is serialized after the default-ordered members. On reading,
        /// its setter replaces any tracker that the scalar setters created on demand and moves the
        /// state-changing handler to the new one.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access with this entry as owner, so the setters never see a
                // null tracker.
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

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Returns at once when no tracker has been created.
            if (_changeTracker is null)
            {
                return;
            }
            // Strips original values that are themselves tracked entities, such as a previous
            // group object, so only scalar originals are serialized. Keys are collected before
            // removal to avoid changing the dictionary during enumeration. The removal is
            // permanent on the live tracker.
            var keysToRemove = new List<string>();
            foreach (KeyValuePair<string, object> kvp in ChangeTracker.OriginalValues)
            {
                if (kvp.Value is IObjectWithChangeTracker)
                    keysToRemove.Add(kvp.Key);
            };
            keysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // From here until OnDeserializedMethod, the setters do not sync the key and the group
            // object.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Reattaches the deserialized tracker to this entry, ends the deserializing phase and
            // enables tracking regardless of the serialized flag.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Update Control

        /// <summary>
        /// lockUpdate is the nesting depth of BeginUpdate calls, and oldChangeTrackingEnabled is
        /// the tracking flag captured at depth zero.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
        public virtual void BeginUpdate()
        {
            // Only the outermost call, when the depth goes from 0 to 1, captures the flag and
            // stops tracking; nested calls just deepen the count.
            if (this.lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // When the depth returns to zero, the captured flag is reapplied. Example: tracking
            // off, then Begin and End leaves tracking off.
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            // True while the depth is not zero.
            get => this.lockUpdate != 0;
        }

        #endregion
    }

    /// <summary>
    /// Typed list of group dictionary entries; each constructor forwards its argument to the
    /// LeegooBuilderContainer base.
    /// </summary>
    public class ConfiguratorAttributeGroupDictionary : LeegooBuilderContainer<ConfiguratorAttributeGroupDictionaryEntry>
    {
        public ConfiguratorAttributeGroupDictionary() : base()
        {
        }

        public ConfiguratorAttributeGroupDictionary(List<ConfiguratorAttributeGroupDictionaryEntry> list) : base(list)
        {
        }

        public ConfiguratorAttributeGroupDictionary(IEnumerable<ConfiguratorAttributeGroupDictionaryEntry> collection) : base(collection)
        {
        }
    }
}
