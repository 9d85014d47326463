/*
 * Holds the rows that give a configurator attribute a description text for one language code, plus
 * a typed list of such rows. Every scalar setter runs the same sequence: it returns early if the
 * value is unchanged, raises PropertyChanging, records the previous value in the ChangeTracker,
 * stores the new value and then raises PropertyChanged, which also marks the entry Modified. The
 * foreign key ConfiguratorAttributeID and the ConfiguratorAttribute navigation object keep each
 * other consistent, except while IsDeserializing is set between the OnDeserializing and
 * OnDeserialized callbacks. BeginUpdate and EndUpdate form a nestable pair that suspends tracking
 * and puts back the earlier tracking flag when the outermost pair closes.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Runtime.Serialization;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    /// <summary>
    /// Because the class is a DataContract, only members marked DataMember are serialized, so the
    /// navigation object and the repository reference stay local while the tracker travels with the
    /// entry.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("FO_MERKMALDEFDICTIONARY")]
    public class ConfiguratorAttributeDictionaryEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Optional repository reference: the parameterless constructor leaves it null, and the
        /// property lets it be assigned later.
        /// </summary>
        private IConfiguratorAttributeDictionaryRepository configuratorAttributeDictionaryRepository;

        public ConfiguratorAttributeDictionaryEntry()
        {
        }

        public ConfiguratorAttributeDictionaryEntry(IConfiguratorAttributeDictionaryRepository configuratorAttributeDictionaryRepository) : this()
        {
             this.configuratorAttributeDictionaryRepository = configuratorAttributeDictionaryRepository;
        }

        public IConfiguratorAttributeDictionaryRepository ConfiguratorAttributeDictionaryRepository
        {
            get => configuratorAttributeDictionaryRepository;
            set => configuratorAttributeDictionaryRepository = value;
        }

        [DatabaseFieldMapping(DbField = "FO_MERKMALDEFDICTIONARY_ID", IsPrimaryKey = true)]
        public Guid _AttributeDefinitionDictionaryID = default;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEFDICTIONARY_ID", IsPrimaryKey = true)]
        public Guid AttributeDefinitionDictionaryID
        {
            get => _AttributeDefinitionDictionaryID;
            // Unlike the other setters, the key records no original value; it throws once tracking
            // is on and the state is anything other than Added. PropertyChanging is raised before
            // that check, so listeners see a changing event even when the change is then refused.
            // For example, a tracked entry in state Unchanged throws here, while a new entry in
            // state Added accepts the key.
            set
            {
                if (_AttributeDefinitionDictionaryID != value)
                {
                    SendPropertyChanging("AttributeDefinitionDictionaryID");
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'AttributeDefinitionDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _AttributeDefinitionDictionaryID = value;
                    SendPropertyChanged("AttributeDefinitionDictionaryID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public Guid? _ConfiguratorAttributeID = default;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALDEF_ID")]
        public Guid? ConfiguratorAttributeID
        {
            get => _ConfiguratorAttributeID;
            // If the linked navigation object has a different ID, it is dropped so the key and the
            // object never disagree. Example: the navigation has ID A and the new value is B.
            // Setting ConfiguratorAttribute to null re-enters this setter with null, which stores
            // null, and then this outer call stores B, leaving the navigation null and the ID B.
            // Assigning the ID the navigation already has keeps the object.
            set
            {
                if (_ConfiguratorAttributeID != value)
                {
                    SendPropertyChanging("ConfiguratorAttributeID");
                    ChangeTracker.RecordOriginalValue("ConfiguratorAttributeID", _ConfiguratorAttributeID);
                    // While the entry is being deserialized the cross-check is skipped, so
                    // restoring the key leaves the navigation object alone.
                    if (!IsDeserializing)
                    {
                        if (this.ConfiguratorAttribute != null && ConfiguratorAttribute.ConfiguratorAttributeID != value)
                        {
                            this.ConfiguratorAttribute = null;
                        }
                    }
                    _ConfiguratorAttributeID = value;
                    SendPropertyChanged("ConfiguratorAttributeID");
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
        /// CreatorName and ModifierName are serialized but carry no column mapping. Their setters
        /// still record originals and mark the entry Modified.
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

        private ConfiguratorAttribute _ConfiguratorAttribute = default;

        public virtual ConfiguratorAttribute ConfiguratorAttribute
        {
            get => _ConfiguratorAttribute;
            // The field is stored before the ID is synced. When the ConfiguratorAttributeID setter
            // then compares the navigation's ID with the new value they match, so it does not
            // clear the object just assigned. Assigning null sets the ID to null.
            set
            {
                if (_ConfiguratorAttribute != value)
                {
                    SendPropertyChanging("ConfiguratorAttribute");
                    var oldValue = _ConfiguratorAttribute;
                    _ConfiguratorAttribute = value;

                    if (!IsDeserializing)
                    {
                        if (this.ConfiguratorAttribute != null)
                        {
                            ConfiguratorAttributeID = _ConfiguratorAttribute.ConfiguratorAttributeID;
                        }
                        else
                        {
                            ConfiguratorAttributeID = default(Guid?);
                        }

                        // With tracking on, reassigning the object recorded as original removes
                        // that record, so switching from A to B and back to A leaves no recorded
                        // navigation change; otherwise the previous object is recorded. A newly
                        // linked object that is not yet tracking is started so its own edits are
                        // tracked as well.
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (this.ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttribute")
                                && (this.ChangeTracker.OriginalValues["ConfiguratorAttribute"] as ConfiguratorAttribute == this.ConfiguratorAttribute))
                            {
                                this.ChangeTracker.OriginalValues.Remove("ConfiguratorAttribute");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("ConfiguratorAttribute", oldValue);
                            }

                            if (this.ConfiguratorAttribute != null && !this.ConfiguratorAttribute.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.ConfiguratorAttribute.StartTracking();
                            }
                        }
                    }
                    // The navigation variant raises PropertyChanged without touching the state, so
                    // the entry becomes Modified only through the ID setter, when the key actually
                    // changes.
                    SendNavigationPropertyChanged("ConfiguratorAttribute");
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
        /// Every scalar setter ends here. Any state other than Added and Deleted, such as
        /// Unchanged, becomes Modified, while Added and Deleted are kept so that a new or removed
        /// entry is not turned into an update.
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
        /// Order 1000 places the tracker after the members with the default order, so it is read
        /// after the scalar values. Its setter then replaces any tracker created on demand during
        /// that reading and moves the state-changing handler onto the new one.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access, with this entry as owner, so setters can
                // use ChangeTracker at any time without a null check.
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
            // If no tracker was ever created there is nothing to strip.
            if (_changeTracker is null)
            {
                return;
            }
            // Removes original values that are themselves tracked entities, so only scalar
            // originals are written out. The keys are gathered first because removing entries
            // while enumerating the dictionary would break the loop. This edits the live tracker,
            // so those originals are also gone after serialization.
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
            // Suspends the key and navigation syncing in the setters until OnDeserializedMethod
            // runs.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Points the deserialized tracker back at this entry, clears IsDeserializing so the
            // syncing applies again, and turns tracking on whatever its serialized flag was.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Update Control

        /// <summary>
        /// lockUpdate counts nested BeginUpdate calls, and oldChangeTrackingEnabled holds the
        /// tracking flag from before the outermost call.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled = false;
        public virtual void BeginUpdate()
        {
            // Only the call that moves the count from 0 to 1 saves the flag and stops tracking. In
            // the sequence Begin, Begin, End, End the flag is saved once and restored by the last
            // End, so an inner pair cannot re-enable tracking early.
            if (this.lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // The saved flag comes back only when the count reaches zero, so tracking ends as it
            // was before the outermost BeginUpdate, which is not necessarily enabled.
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            // True while any BeginUpdate is still unmatched by an EndUpdate.
            get => this.lockUpdate != 0;
        }

        #endregion
    }

    /// <summary>
    /// Typed list of dictionary entries; each constructor passes its argument straight to the
    /// LeegooBuilderContainer base.
    /// </summary>
    public class ConfiguratorAttributeDictionary : LeegooBuilderContainer<ConfiguratorAttributeDictionaryEntry>
    {
        public ConfiguratorAttributeDictionary() : base()
        {
        }

        public ConfiguratorAttributeDictionary(List<ConfiguratorAttributeDictionaryEntry> list) : base(list)
        {
        }

        public ConfiguratorAttributeDictionary(IEnumerable<ConfiguratorAttributeDictionaryEntry> collection) : base(collection)
        {
        }
    }
}
