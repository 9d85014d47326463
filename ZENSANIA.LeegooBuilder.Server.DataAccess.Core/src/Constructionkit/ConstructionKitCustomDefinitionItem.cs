/*
 * Represents one custom-definition record mapped to a database table as a serializable entity with
 * change tracking. Each mapped property setter checks whether the value differs, raises
 * PropertyChanging, records the old value in the ChangeTracker, stores the new value, then raises
 * PropertyChanged, which sets the tracker state to Modified unless the object is Added or Deleted.
 * Setting CustomDataType or CustomFieldName triggers follow-up assignments to dependent properties
 * through those same setters. Serialization hooks remove tracked objects from the original values
 * and turn tracking back on afterwards. BeginUpdate and EndUpdate suspend tracking for nested
 * batch edits.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_BAUKASTEN_CUSTOMDEFINITION")]
    public class ConstructionKitCustomDefinitionItem : ICustomDefinitionInfo, IBaseCustomDefinitionInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields, IConstructionKitCustomDefinitionItem, ICreatorModifier

    {
        /// <summary>
        /// Repository reference supplied through the second constructor or the
        /// ConstructionKitCustomDefinitionsRepository property. It has no DataMember attribute, so
        /// data-contract serialization does not carry it.
        /// </summary>
        private IConstructionKitCustomDefinitionsRepository constructionKitCustomDefinitionsRepository;

        /// <summary>
        /// The public backing fields carry the same column mappings as their properties. Writing
        /// them directly skips the notifications, original-value recording and state change that
        /// the property setters perform.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public global::System.Guid _ConstructionKitCustomDefinitionID;

        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string _CustomFieldName;

        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string _CustomFieldDescription;

        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string _CustomPropertyName;

        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string _CustomDataType;

        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public int? _CustomFieldLength;

        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string _DataGroup;

        /// <summary>
        /// Audit columns hold creation and change timestamps and user GUIDs. They are exposed
        /// through tracked properties below, and CreatorID and ModifierID are aliases for the user
        /// GUIDs.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        [DatabaseFieldMapping(DbField = "LFD")]
        public int? _SequentialNumber;

        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public int? _CustomFieldScale;

        /// <summary>
        /// ID forwards to the key property, so the same key rule applies. It then raises an "ID"
        /// notification even when the value did not differ, and that call also runs the
        /// Modified-state step in SendPropertyChanged.
        /// </summary>
        public Guid ID
        {
            get => ConstructionKitCustomDefinitionID;
            set {
                ConstructionKitCustomDefinitionID = value;
                SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Description is a plain serialized auto-property with no column mapping and no change
        /// notification.
        /// </summary>
        [DataMember] public string Description { get; set; }

        /// <summary>
        /// Unit always reads as null and discards any value assigned to it, so it never holds data
        /// for this entity.
        /// </summary>
        [DataMember]
        public int? Unit
        {
            get => null;
            set { }
        }

        /// <summary>
        /// Display names for creator and modifier. Unlike the user GUIDs, they have no column
        /// mapping attribute.
        /// </summary>
        public string _CreatorName, _ModifierName;


        /// <summary>
        /// CreatorID and ModifierID read and write Creator and Modifier, so assignments still go
        /// through the tracked setters.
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

        private ConstructionKitCustomDefinitionValues _ConstructionKitCustomDefinitionValues;

        /// <summary>
        /// The parameterless constructor leaves the repository null. The second constructor chains
        /// to it and then stores the repository.
        /// </summary>
        public ConstructionKitCustomDefinitionItem()
        {
        }

        public ConstructionKitCustomDefinitionItem(IConstructionKitCustomDefinitionsRepository constructionKitCustomDefinitionsRepository)
            : this()
        {
            this.constructionKitCustomDefinitionsRepository = constructionKitCustomDefinitionsRepository;
        }

        public IConstructionKitCustomDefinitionsRepository ConstructionKitCustomDefinitionsRepository
        {
            get => constructionKitCustomDefinitionsRepository;
            set => constructionKitCustomDefinitionsRepository = value;
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public global::System.Guid ConstructionKitCustomDefinitionID
        {
            get => _ConstructionKitCustomDefinitionID;
            set
            {
                // Assigning an equal value does nothing, so no events fire and the tracker state
                // is untouched.
                if (_ConstructionKitCustomDefinitionID != value)
                {
                    SendPropertyChanging(nameof(ConstructionKitCustomDefinitionID));
                    // Once tracking is on, a key change is rejected unless the object is still
                    // Added. For example, a tracked row in any other state throws here, while a
                    // new Added row or a row with tracking disabled accepts the new key. Unlike
                    // the other setters, this one records no original value.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property '" + "ConstructionKitCustomDefinitionID" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ConstructionKitCustomDefinitionID = value;
                    SendPropertyChanged(nameof(ConstructionKitCustomDefinitionID));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string CustomFieldName
        {
            get => _CustomFieldName;
            set
            {
                if (_CustomFieldName != value)
                {
                    SendPropertyChanging(nameof(CustomFieldName));
                    // Records the value being replaced before the assignment, so the tracker holds
                    // what the field was before this edit.
                    ChangeTracker.RecordOriginalValue(nameof(CustomFieldName), _CustomFieldName);
                    _CustomFieldName = value;
                    SendPropertyChanged(nameof(CustomFieldName));
                    // Runs after PropertyChanged so that the dependent description is derived from
                    // the new name.
                    OnCustomFieldNameChanged();
                }
            }
        }

        /// <summary>
        /// For a new (Added) item with a null or empty description, copies the field name into the
        /// description. For example, setting CustomFieldName to "Width" on a fresh item also sets
        /// CustomFieldDescription to "Width". Later renames leave it alone because the description
        /// is no longer empty.
        /// </summary>
        private void OnCustomFieldNameChanged()
        {
            if (this.State() == ObjectState.Added && string.IsNullOrEmpty(CustomFieldDescription))
            {
                CustomFieldDescription = CustomFieldName;
            }
        }


        [DataMember]
        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string CustomFieldDescription
        {
            get => _CustomFieldDescription;
            set {
                if (_CustomFieldDescription != value)
                {
                    SendPropertyChanging(nameof(CustomFieldDescription));
                    ChangeTracker.RecordOriginalValue(nameof(CustomFieldDescription), _CustomFieldDescription);
                    _CustomFieldDescription = value;
                    SendPropertyChanged(nameof(CustomFieldDescription));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string CustomPropertyName
        {
            get => _CustomPropertyName;
            set {
                if (_CustomPropertyName != value)
                {
                    SendPropertyChanging(nameof(CustomPropertyName));
                    ChangeTracker.RecordOriginalValue(nameof(CustomPropertyName), _CustomPropertyName);
                    _CustomPropertyName = value;
                    SendPropertyChanged(nameof(CustomPropertyName));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string CustomDataType
        {
            get => _CustomDataType;
            set
            {
                if (_CustomDataType != value)
                {
                    SendPropertyChanging(nameof(CustomDataType));
                    ChangeTracker.RecordOriginalValue(nameof(CustomDataType), _CustomDataType);
                    _CustomDataType = value;
                    SendPropertyChanged(nameof(CustomDataType));
                    // Runs after the new type is stored, so the dependent settings are reset to
                    // match it.
                    OnCustomDataTypeChanged();
                }
            }
        }

        /// <summary>
        /// Resets type-dependent settings through their setters, so each reset is recorded and
        /// notified. Only NVarChar keeps a length (the default), only Integer keeps DataGroup, and
        /// only Float gets a scale (the default). For example, changing from NVarChar to Float sets
        /// the length to null, DataGroup to null and the scale to the default, while changing to
        /// Integer clears length and scale but keeps DataGroup.
        /// </summary>
        private void OnCustomDataTypeChanged()
        {
            if (CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar))
            {
                CustomFieldLength = null;
            }
            else
            {
                CustomFieldLength = CoreConstants.defaultCustomFieldLength;
            }

            if (CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.Integer))
            {
                DataGroup = null;
            }

            CustomFieldScale = CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.Float) ? null : CoreConstants.defaultCustomFieldScale;
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public int? CustomFieldLength
        {
            get => _CustomFieldLength;
            set {
                if (_CustomFieldLength != value)
                {
                    SendPropertyChanging(nameof(CustomFieldLength));
                    ChangeTracker.RecordOriginalValue(nameof(CustomFieldLength), _CustomFieldLength);
                    _CustomFieldLength = value;
                    SendPropertyChanged(nameof(CustomFieldLength));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string DataGroup
        {
            get => _DataGroup;
            set {
                if (_DataGroup != value)
                {
                    SendPropertyChanging(nameof(DataGroup));
                    ChangeTracker.RecordOriginalValue(nameof(DataGroup), _DataGroup);
                    _DataGroup = value;
                    SendPropertyChanged(nameof(DataGroup));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get => _CreateDate;
            set {
                if (_CreateDate != value)
                {
                    SendPropertyChanging(nameof(CreateDate));
                    ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged(nameof(CreateDate));
                }
            }
        }


        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging(nameof(ModifyDate));
                    ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }


        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]

        public Guid? Creator
        {
            get => _Creator;
            set {
                if (_Creator != value)
                {
                    SendPropertyChanging(nameof(Creator));
                    ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                    _Creator = value;
                    SendPropertyChanged(nameof(Creator));
                }
            }
        }


        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]

        public Guid? Modifier
        {
            get => _Modifier;
            set {
                if (_Modifier != value)
                {
                    SendPropertyChanging(nameof(Modifier));
                    ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                    _Modifier = value;
                    SendPropertyChanged(nameof(Modifier));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LFD")]

        public int? SequentialNumber
        {
            get => _SequentialNumber;
            set {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging(nameof(SequentialNumber));
                    ChangeTracker.RecordOriginalValue(nameof(SequentialNumber), _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged(nameof(SequentialNumber));
                }
            }
        }


        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDSCALE")]

        public int? CustomFieldScale
        {
            get => _CustomFieldScale;
            set {
                if (_CustomFieldScale != value)
                {
                    SendPropertyChanging(nameof(CustomFieldScale));
                    ChangeTracker.RecordOriginalValue(nameof(CustomFieldScale), _CustomFieldScale);
                    _CustomFieldScale = value;
                    SendPropertyChanged(nameof(CustomFieldScale));
                }
            }
        }

        [DataMember]
        public string CreatorName
        {
            get => _CreatorName;
            set {
                if (_CreatorName != value)
                {
                    SendPropertyChanging(nameof(CreatorName));
                    ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged(nameof(CreatorName));
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get => _ModifierName;
            set {
                if (_ModifierName != value)
                {
                    SendPropertyChanging(nameof(ModifierName));
                    ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged(nameof(ModifierName));
                }
            }
        }

        #region Navigation Properties

        /// <summary>
        /// The navigation reference is compared by reference identity and records no original
        /// value. It uses SendNavigationPropertyChanged, so replacing it does not mark this object
        /// Modified.
        /// </summary>
        public virtual ConstructionKitCustomDefinitionValues ConstructionKitCustomDefinitionValues
        {
            get => _ConstructionKitCustomDefinitionValues;
            set {
                if (!ReferenceEquals(_ConstructionKitCustomDefinitionValues, value))
                {
                    SendPropertyChanging(nameof(ConstructionKitCustomDefinitionValues));
                    _ConstructionKitCustomDefinitionValues = value;
                    SendNavigationPropertyChanged(nameof(ConstructionKitCustomDefinitionValues));
                }
            }
        }

        #endregion

        #region Change Tracking

        /// <summary>
        /// The explicit add and remove accessors forward to the private event, so the raise helpers
        /// can check for subscribers and invoke it directly.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Every tracked scalar setter ends here. Any state other than Added or Deleted becomes
        /// Modified, so a pending insert or delete keeps its state.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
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
        /// Raises only the notification and, unlike SendPropertyChanged, leaves the tracker state
        /// as it is.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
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

        /// <summary>
        /// Raised before each tracked change, ahead of the original-value recording.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The tracker is created lazily on first access, so the first setter call creates one.
        /// Order = 1000 places it after the other data members when serializing. The setter unhooks
        /// the state-changing handler from the old tracker and hooks it to the new one, so a
        /// replaced tracker no longer calls into this object.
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
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
        }

        /// <summary>
        /// Before serialization, drops original values that are themselves change-tracked objects
        /// and keeps the other originals. It returns early without creating a tracker when none
        /// exists. Keys are gathered first and removed afterwards so that the collection is not
        /// modified while it is being enumerated.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;
            }

            List<string> _removeKeys = new List<string>();

            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    _removeKeys.Add(item.Key);
                }
            }
            _removeKeys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between OnDeserializing and OnDeserialized.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// After deserialization, points the tracker's Owner back at this instance and switches
        /// tracking on, so later edits are recorded.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// lockUpdate counts the open BeginUpdate calls, and oldChangeTrackingEnabled keeps the
        /// tracking flag from the outermost call.
        /// </summary>
        private int lockUpdate = 0;
        private Boolean oldChangeTrackingEnabled;

        /// <summary>
        /// Only the outermost call saves the flag and stops tracking. For example, Begin, Begin,
        /// End, End stops tracking at the first Begin and restores the saved flag at the second
        /// End. Calls must be paired, because EndUpdate restores the flag only when the count
        /// returns to zero.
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
        /// True while at least one BeginUpdate call has not yet been matched by EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get => lockUpdate != 0;
        }

        #endregion

        private ObjectChangeTracker _changeTracker;

    }
}
