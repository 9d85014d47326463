/*
 * Holds one stored custom-definition value of a construction kit as a self-tracking entity, mapped
 * to its table by attributes on both the public backing fields and the properties. Each scalar
 * setter skips unchanged values, raises PropertyChanging, records the old value in the
 * ObjectChangeTracker, stores the value, then raises PropertyChanged, which moves the tracker to
 * Modified unless it is Added or Deleted. The two navigation properties stay in step with their
 * key fields: assigning an item copies its key, and setting a key that no longer matches the
 * loaded item detaches that item. Definition metadata is read through the linked definition item,
 * with empty or zero results when none is loaded. Serialization callbacks switch that coupling off
 * while data is restored, and BeginUpdate/EndUpdate pause tracking in nested blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    [DataContract()]
    [DatabaseTableMapping("STAMM_BAUKASTEN_CUSTOMVALUE")]
    [IsScriptRelevant]
    public class ConstructionKitCustomDefinitionValueItem : ICustomDefinitionValueInfo, IBaseCustomDefinitionValueInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields, IConstructionKitCustomDefinitionValueItem, ICreatorModifier
    {
        /// <summary>
        /// Created lazily by ValueInfo; OnStringValueChanged raises "ValueInfo" only once this
        /// exists.
        /// </summary>
        private BaseCustomDefinitionValueInfo _ValueInfo;

        /// <summary>
        /// Supplied by the second constructor and exposed through the property of the same name.
        /// </summary>
        private IConstructionKitCustomDefinitionValuesRepository constructionKitCustomDefinitionValuesRepository;

        /// <summary>
        /// The public backing fields carry the same column mappings as their properties; writing
        /// them directly skips notification, original-value recording and the key guard.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid _ConstructionKitCustomValuesItemID;
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_CUSTOMDEFINITION_ID")]
        public Guid _ConstructionKitCustomDefinitionID;
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID")]
        public Guid _ConstructionKitID;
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
        /// The two name fields have no column mapping and are carried as data members only.
        /// </summary>
        public String _CreatorName;
        public String _ModifierName;
        /// <summary>
        /// These references are kept consistent with _ConstructionKitID and
        /// _ConstructionKitCustomDefinitionID by the setters of both the keys and the navigation
        /// properties.
        /// </summary>
        private ConstructionKitItem _ConstructionKitItem;
        private ConstructionKitCustomDefinitionItem _ConstructionKitCustomDefinitionItem;

        /// <summary>
        /// With a loaded definition the text is "name = value", e.g. CustomPropertyName "Color" and
        /// StringValue "Red" give "Color = Red"; otherwise object.ToString supplies the type name.
        /// </summary>
        public override string ToString()
        {
            if (ConstructionKitCustomDefinitionItem != null)
                return ConstructionKitCustomDefinitionItem.CustomPropertyName + " = " + StringValue;

            return base.ToString();
        }   

        /// <summary>
        /// Alias for ConstructionKitCustomValuesItemID, so it inherits that setter's key guard.
        /// PropertyChanged("ID") is raised even when the value is unchanged, and that call moves
        /// the tracker to Modified unless it is Added or Deleted.
        /// </summary>
        public Guid ID
        {
            get
            {
                return ConstructionKitCustomValuesItemID;
            }
            set
            {
                ConstructionKitCustomValuesItemID = value;
                SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// This and the following string properties read through the loaded definition and return
        /// an empty string rather than null when no definition is attached.
        /// </summary>
        public String Description
        {
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.Description;
                return String.Empty;
            }
        }

        public String CustomFieldName
        {
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.CustomFieldName;
                return String.Empty;
            }
        }

        public String CustomDataType
        {
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.CustomDataType;
                return String.Empty;
            }
        }

        public String DataGroup
        {
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.DataGroup;
                return String.Empty;
            }
        }

        /// <summary>
        /// Without a definition this returns 0, not null; null is possible only when the definition
        /// itself holds null.
        /// </summary>
        public Int32? CustomFieldLength
        {
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.CustomFieldLength;
                return 0;
            }
        }

        /// <summary>
        /// Decimales -> Anzahl der Kommastellen
        /// </summary>
        public Int32? CustomFieldScale
        {
            // Uses the same 0 fallback as CustomFieldLength.
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.CustomFieldScale;
                return 0;
            }
        }

        public String CustomPropertyName
        {
            get
            {
                if (ConstructionKitCustomDefinitionItem != null)
                    return ConstructionKitCustomDefinitionItem.CustomPropertyName;
                return String.Empty;
            }
        }

        /// <summary>
        /// Built on first read around this instance and then reused; later StringValue changes
        /// raise a "ValueInfo" notification so that bound views refresh.
        /// </summary>
        public BaseCustomDefinitionValueInfo ValueInfo
        {
            get
            {
                if (_ValueInfo == null)
                    _ValueInfo = new BaseCustomDefinitionValueInfo((ICustomDefinitionValueInfo)this);
                return _ValueInfo;
            }
        }

        /// <summary>
        /// CreatorID and ModifierID forward to Creator and Modifier, so they go through the same
        /// notification and original-value recording.
        /// </summary>
        public Guid? CreatorID
        {
            get
            {
                return Creator;
            }
            set
            {
                Creator = value;
            }
        }

        public Guid? ModifierID
        {
            get
            {
                return Modifier;
            }
            set
            {
                Modifier = value;
            }
        }

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public ConstructionKitCustomDefinitionValueItem()
        { }

        /// <summary>
        /// Chains to the default constructor and only stores the repository.
        /// </summary>
        public ConstructionKitCustomDefinitionValueItem(IConstructionKitCustomDefinitionValuesRepository constructionKitCustomDefinitionValuesRepository) : this()
        {
            this.constructionKitCustomDefinitionValuesRepository = constructionKitCustomDefinitionValuesRepository;
        }

        public IConstructionKitCustomDefinitionValuesRepository ConstructionKitCustomDefinitionValuesRepository
        {
            get { return constructionKitCustomDefinitionValuesRepository; }
            set { constructionKitCustomDefinitionValuesRepository = value; }
        }

        #region Primitive Properties

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid ConstructionKitCustomValuesItemID
        {
            get { return _ConstructionKitCustomValuesItemID; }
            set
            {
                // The equality check keeps no-op assignments from raising events or marking the
                // entity Modified.
                if (_ConstructionKitCustomValuesItemID != value)
                {
                    // PropertyChanging fires before the guard below, so listeners can see a
                    // changing event for an assignment that then throws.
                    SendPropertyChanging("ConstructionKitCustomValuesItemID");
                    // A tracked key may change only in the Added state; otherwise an
                    // InvalidOperationException is thrown and the field is left untouched. Unlike
                    // the other setters, no original value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ConstructionKitCustomValuesItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _ConstructionKitCustomValuesItemID = value;
                    SendPropertyChanged("ConstructionKitCustomValuesItemID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_CUSTOMDEFINITION_ID")]
        public Guid ConstructionKitCustomDefinitionID
        {
            get { return _ConstructionKitCustomDefinitionID; }
            set
            {
                if (_ConstructionKitCustomDefinitionID != value)
                {
                    SendPropertyChanging("ConstructionKitCustomDefinitionID");
                    // The old value is recorded before the field is overwritten, so the tracker
                    // keeps the value from before the change.
                    ChangeTracker.RecordOriginalValue("ConstructionKitCustomDefinitionID", _ConstructionKitCustomDefinitionID);
                    // During deserialization the navigation item may be restored before or after
                    // this key, so the mismatch check is skipped there.
                    if (!IsDeserializing)
                    {
                        // If definition A is loaded and the key is set to B, the item is detached
                        // through its own setter; because the value is null, that setter does not
                        // write the key back.
                        if (ConstructionKitCustomDefinitionItem != null && ConstructionKitCustomDefinitionItem.ConstructionKitCustomDefinitionID != value)
                        {
                            ConstructionKitCustomDefinitionItem = null;
                        }
                    }
                    _ConstructionKitCustomDefinitionID = value;
                    SendPropertyChanged("ConstructionKitCustomDefinitionID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID")]
        public Guid ConstructionKitID
        {
            get { return _ConstructionKitID; }
            set
            {
                if (_ConstructionKitID != value)
                {
                    SendPropertyChanging("ConstructionKitID");
                    ChangeTracker.RecordOriginalValue("ConstructionKitID", _ConstructionKitID);
                    if (!IsDeserializing)
                    {
                        // Compares against MasterStructureItemID, the same key that the
                        // ConstructionKitItem setter copies into ConstructionKitID.
                        if (ConstructionKitItem != null && ConstructionKitItem.MasterStructureItemID != value)
                        {
                            ConstructionKitItem = null;
                        }
                    }
                    _ConstructionKitID = value;
                    SendPropertyChanged("ConstructionKitID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string StringValue
        {
            get { return _StringValue; }
            set
            {
                if (_StringValue != value)
                {
                    SendPropertyChanging("StringValue");
                    ChangeTracker.RecordOriginalValue("StringValue", _StringValue);
                    _StringValue = value;
                    SendPropertyChanged("StringValue");

                    // Runs after PropertyChanged, so listeners see the new StringValue before the
                    // ValueInfo notification.
                    OnStringValueChanged();
                }
            }
        }

        private void OnStringValueChanged()
        {
            // Uses SendNavigationPropertyChanged, so the derived notification does not change the
            // tracker state a second time.
            if (_ValueInfo != null)
                SendNavigationPropertyChanged("ValueInfo");
        }

        /// <summary>
        /// Erfassungsdatum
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
        /// Änderungsdatum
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
        /// Erfasser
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
        /// Änderer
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
        /// Ersteller des Datensatzes (Name)
        /// </summary>
        [DataMember]
        public String CreatorName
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
        /// <summary>
        /// Änderer des Datensatzes (Name)
        /// </summary>
        [DataMember]
        public String ModifierName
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

        #endregion

        #region Navigation Properties

        public virtual ConstructionKitItem ConstructionKitItem
        {
            get { return _ConstructionKitItem; }
            set
            {
                // Uses reference comparison, so assigning an equal but distinct instance still
                // counts as a change.
                if (!ReferenceEquals(_ConstructionKitItem, value))
                {
                    SendPropertyChanging("ConstructionKitItem");
                    var previousValue = _ConstructionKitItem;
                    _ConstructionKitItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConstructionKitItem != null)
                        {
                            // Goes through the ConstructionKitID setter; since the key now equals
                            // the item's MasterStructureItemID, that setter's mismatch check does
                            // not clear the item again.
                            ConstructionKitID = _ConstructionKitItem.MasterStructureItemID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the reference goes back to its recorded original, the entry is
                            // removed and the property no longer counts as changed; otherwise the
                            // previous reference is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConstructionKitItem") && ChangeTracker.OriginalValues["ConstructionKitItem"] == ConstructionKitItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConstructionKitItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConstructionKitItem", previousValue);
                            }
                            // A newly attached item that is not yet tracked starts tracking, so
                            // its own changes are recorded too.
                            if (ConstructionKitItem != null && !ConstructionKitItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConstructionKitItem.StartTracking();
                            }
                        }
                    }
                    // Navigation notification does not alter the tracker state; the entity becomes
                    // Modified only if the key setter above changed the key.
                    SendNavigationPropertyChanged("ConstructionKitItem");
                }
            }
        }

        /// <summary>
        /// Mirrors ConstructionKitItem, keyed on the definition's ConstructionKitCustomDefinitionID
        /// instead.
        /// </summary>
        public virtual ConstructionKitCustomDefinitionItem ConstructionKitCustomDefinitionItem
        {
            get { return _ConstructionKitCustomDefinitionItem; }
            set
            {
                if (!ReferenceEquals(_ConstructionKitCustomDefinitionItem, value))
                {
                    SendPropertyChanging("ConstructionKitCustomDefinitionItem");
                    var previousValue = _ConstructionKitCustomDefinitionItem;
                    _ConstructionKitCustomDefinitionItem = value;
                    if (!IsDeserializing)
                    {
                        if (ConstructionKitCustomDefinitionItem != null)
                        {
                            // The key now matches the item, so the
                            // ConstructionKitCustomDefinitionID setter keeps the item attached.
                            ConstructionKitCustomDefinitionID = _ConstructionKitCustomDefinitionItem.ConstructionKitCustomDefinitionID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("ConstructionKitCustomDefinitionItem") && ChangeTracker.OriginalValues["ConstructionKitCustomDefinitionItem"] == ConstructionKitCustomDefinitionItem)
                            {
                                ChangeTracker.OriginalValues.Remove("ConstructionKitCustomDefinitionItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("ConstructionKitCustomDefinitionItem", previousValue);
                            }
                            if (ConstructionKitCustomDefinitionItem != null && !ConstructionKitCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ConstructionKitCustomDefinitionItem.StartTracking();
                            }
                        }
                    }
                    SendNavigationPropertyChanged("ConstructionKitCustomDefinitionItem");
                }
            }
        }

        #endregion

        #region Changed Tracking

        #region System.ComponentModel.INotifyPropertyChanged

        /// <summary>
        /// Explicit accessors forward to the private event, which the Send methods below invoke.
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

        /// <summary>
        /// Called by every scalar setter after the store. The state is set without checking
        /// ChangeTrackingEnabled, and Added or Deleted are kept so that pending inserts or deletes
        /// are not turned into updates.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notifies without touching the tracker state; used for navigation and derived properties.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region System.ComponentModel.INotifyPropertyChanging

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
        /// Raised before a value is stored; it does not change the tracker state.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 places the tracker after the other data members, which carry no order, when
        /// serialized. The getter creates the tracker on first use and subscribes the
        /// state-changing handler.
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

            // Moves the handler from the old tracker to the new one, so only one tracker holds a
            // subscription from this entity.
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
        }

        /// <summary>
        /// Before serializing, drops original values that are themselves tracked entities, such as
        /// previous navigation references, so they are not sent along with this item.
        /// </summary>
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Reads the field rather than the property, so serializing does not create a tracker
            // that was never used.
            if (this._changeTracker == null)
            {
                return;
            }
            // Keys are collected first and removed after the loop, so the collection is not
            // modified while it is being enumerated.
            List<string> keysToBeRemoved = new List<string>(); 
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if(originalValue.Value is IObjectWithChangeTracker)
                {
                    keysToBeRemoved.Add(originalValue.Key);
                }
            }
            keysToBeRemoved.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is restored, which makes the key and navigation setters skip
            // their coupling.
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Relies on a tracker having been restored with the data; its Owner is pointed at this
            // instance. Tracking is then switched on, whatever its state was before serializing.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #endregion

        #region Update Lock

        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled is captured only at the
        /// outermost call.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Begin, Begin, End, End: tracking stops at the first call (depth 0 to 1), the inner pair
        /// only moves the counter, and the last EndUpdate (depth 1 to 0) restores the saved
        /// setting.
        /// </summary>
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

        /// <summary>
        /// True while at least one BeginUpdate has no matching EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

        #endregion
    }
}
