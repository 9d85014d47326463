/*
 * Holds one user-defined field definition as a change-tracked object whose properties mirror table
 * columns, plus a list type for such definitions. Most mapped setters follow the same sequence:
 * skip equal values, raise PropertyChanging, record the old value in the change tracker, store the
 * new value, then raise PropertyChanged, which also moves the tracker state to Modified unless the
 * object is Added or Deleted. Setting the field name or the data type triggers follow-up setters
 * that fill in the description or reset length, data group and scale, and each of these goes
 * through the same tracked path. The tracker is created lazily, is serialized with the object, and
 * is given this object as owner and re-enabled after deserialization. BeginUpdate and EndUpdate
 * must be paired to suspend tracking and later restore it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.Helpers.Attributes;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    /// <summary>
    /// Definition of a user-defined field, mapped to table STAMM_BASE_CUSTOMDEFINITION. Each mapped
    /// property and its backing field carry the same column mapping.
    /// </summary>
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
    [DataContract()]
    [DatabaseTableMapping("STAMM_BASE_CUSTOMDEFINITION")]
    public class ElementCustomDefinitionItem : ICustomDefinitionInfo, IBaseCustomDefinitionInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields, IElementCustomDefinitionItem, ICreatorModifier
    {
        /// <summary>
        /// Chains to the parameterless constructor first, then keeps the repository; no tracker is
        /// made here, because the first read of ChangeTracker creates it.
        /// </summary>
        public ElementCustomDefinitionItem(IElementCustomDefinitionsRepository elementCustomDefinitionsRepository): this()
        {
            this.elementCustomDefinitionsRepository = elementCustomDefinitionsRepository;
        }

        /// <summary>
        /// Leaves every field at its default, including a null tracker and a null repository.
        /// </summary>
        public ElementCustomDefinitionItem()
        {
        }

        /// <summary>
        /// An auto-property: it raises no change events, records no original value and has no
        /// column mapping, so it is serialized but not tracked.
        /// </summary>
        [DataMember()]
        public string Description {get; set;}

        /// <summary>
        /// ID is an alias for ElementCustomDefinitionID, so setting it is bound by the same key
        /// rules.
        /// </summary>
        public Guid ID
        {
            get
            {
                return this.ElementCustomDefinitionID;
            }
            set
            {
                // Goes through the key setter, so the Added-state rule applies there, and that
                // setter raises its own ElementCustomDefinitionID events or throws before the next
                // line runs.
                this.ElementCustomDefinitionID = value;
                // Runs on every set, even when the key did not change, so assigning the current
                // key still raises PropertyChanged for ID and moves an Unchanged object to
                // Modified.
                this.SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// Shows the pattern most mapped setters follow: changing Unit from 3 to 5 records 3 as the
        /// original value, stores 5 and marks an Unchanged object Modified, while setting 5 again
        /// compares equal and does nothing. Two nulls also compare equal.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "UNIT")]
        public Nullable<int> Unit
        {
            get { return _Unit; }
            set
            {
                if (_Unit != value)
                {
                    this.SendPropertyChanging("Unit");
                    // The old value has to be read here, before the next line overwrites it.
                    this.ChangeTracker.RecordOriginalValue("Unit", _Unit);
                    this._Unit = value;
                    this.SendPropertyChanged("Unit");
                }
            }
        }
        /// <summary>
        /// Public and carrying the same column mapping as the property; writing it directly
        /// bypasses the events, the original-value recording and the state change.
        /// </summary>
        [DatabaseFieldMapping(DbField = "UNIT")]
        public Nullable<int> _Unit;

        /// <summary>
        /// CreatorID and ModifierID go through Creator and Modifier, so changes through them are
        /// tracked the same way.
        /// </summary>
        public Nullable<Guid> CreatorID
        {
            // Events and original values from this path are reported under the name Creator, never
            // CreatorID.
            get
            {
                return this.Creator;
            }
            set
            {
                this.Creator = value;
            }
        }
        public Nullable<Guid> ModifierID
        {
            get
            {
                return this.Modifier;
            }
            set
            {
                this.Modifier = value;
            }
        }
        #region Navigation Relationships
        /// <summary>
        /// Has no DataMember attribute, so data contract serialization does not send it and it is
        /// null after deserialization unless set again.
        /// </summary>
        private IElementCustomDefinitionsRepository elementCustomDefinitionsRepository;
        /// <summary>
        /// A plain accessor pair: changing the repository raises no events and leaves the tracker
        /// state alone.
        /// </summary>
        public IElementCustomDefinitionsRepository ElementCustomDefinitionsRepository
        {
            get
            {
                return this.elementCustomDefinitionsRepository;
            }
            set
            {
                this.elementCustomDefinitionsRepository = value;
            }

        }

        #endregion
        #region Primitive Properties
        /// <summary>
        /// Unlike the other mapped setters, this one records no original value, so a key change
        /// made in the Added state leaves nothing in OriginalValues.
        /// </summary>
        [DatabaseFieldMapping(IsPrimaryKey = true, DbField = "STAMM_BASE_CUSTOMDEFINITION_ID")]
        [DataMember()]
        public Guid ElementCustomDefinitionID
        {
            get { return _ElementCustomDefinitionID; }
            set
            {
                // Equal keys skip everything, including the tracking check, so assigning the
                // current key never throws.
                if (_ElementCustomDefinitionID != value)
                {
                    // PropertyChanging is raised before the check below, so listeners can see
                    // Changing for a set that then throws and never reaches Changed.
                    this.SendPropertyChanging("ElementCustomDefinitionID");
                    // Once tracking is enabled the primary key may change only while the object is
                    // in the Added state; otherwise setting a different key throws.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ElementCustomDefinitionID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ElementCustomDefinitionID = value;
                    this.SendPropertyChanged("ElementCustomDefinitionID");
                }
            }
        }
        /// <summary>
        /// The key column is mapped on both the property and its public backing field.
        /// </summary>
        [DatabaseFieldMapping(IsPrimaryKey = true, DbField = "STAMM_BASE_CUSTOMDEFINITION_ID")]
        public Guid _ElementCustomDefinitionID;

        /// <summary>
        /// Only a real change runs the description fill-in below; setting the same name again does
        /// nothing.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string CustomFieldName // FIELDNAME
        {
            get { return _CustomFieldName; }
            set
            {
                if (_CustomFieldName != value)
                {
                    this.SendPropertyChanging("CustomFieldName");
                    this.ChangeTracker.RecordOriginalValue("CustomFieldName", _CustomFieldName);
                    _CustomFieldName = value;
                    this.SendPropertyChanged("CustomFieldName");
                    // Runs after PropertyChanged, so listeners see the new field name before the
                    // description may be filled in.
                    this.OnCustomFieldNameChanged();
                }
            }
        }
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string _CustomFieldName;
        /// <summary>
        /// Called only from the CustomFieldName setter, after the new name is stored.
        /// </summary>
        private void OnCustomFieldNameChanged()
        {
            // Only a newly added item without a description takes the field name as its
            // description; existing items keep theirs.
            if (this.State() == ObjectState.Added && string.IsNullOrEmpty(this.CustomFieldDescription))
            {
                // Assigns through the property, so the description's own events fire and its
                // original value is recorded. For example, a new item with no description that is
                // named Width also gets the description Width, while renaming it to Height later
                // leaves Width in place because the description is no longer empty.
                this.CustomFieldDescription = this.CustomFieldName;
            }
        }

        /// <summary>
        /// Apart from the fill-in handled by OnCustomFieldNameChanged, sets go through the usual
        /// tracked path.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string CustomFieldDescription // Term_ID
        {
            get { return _CustomFieldDescription; }
            set
            {
                if (_CustomFieldDescription != value)
                {
                    this.SendPropertyChanging("CustomFieldDescription");
                    this.ChangeTracker.RecordOriginalValue("CustomFieldDescription", _CustomFieldDescription);
                    _CustomFieldDescription = value;
                    this.SendPropertyChanged("CustomFieldDescription");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string _CustomFieldDescription;

        [DataMember()]
        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string CustomPropertyName // PROPERTYNAME
        {
            get { return _CustomPropertyName; }
            set
            {
                if (_CustomPropertyName != value)
                {
                    this.SendPropertyChanging("CustomPropertyName");
                    this.ChangeTracker.RecordOriginalValue("CustomPropertyName", _CustomPropertyName);
                    _CustomPropertyName = value;
                    this.SendPropertyChanged("CustomPropertyName");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string _CustomPropertyName;

        /// <summary>
        /// Setting a type equal to the current one skips OnCustomDataTypeChanged, so the existing
        /// length, scale and data group survive.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string CustomDataType // Datatype
        {
            get { return _CustomDataType; }
            set
            {
                if (_CustomDataType != value)
                {
                    this.SendPropertyChanging("CustomDataType");
                    this.ChangeTracker.RecordOriginalValue("CustomDataType", _CustomDataType);
                    _CustomDataType = value;
                    this.SendPropertyChanged("CustomDataType");
                    // Changing the data type resets dependent settings, overwriting any length,
                    // scale or data group set earlier.
                    this.OnCustomDataTypeChanged();
                }
            }
        }
        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string _CustomDataType;
        /// <summary>
        /// Uses string equality against the enum names from CommonUtils.EnumToString, so a type
        /// spelled any other way matches no branch and ends with length, scale and data group all
        /// cleared. Each reset uses the property setters, so only values that actually differ raise
        /// events.
        /// </summary>
        private void OnCustomDataTypeChanged()
        {
            // NVarChar gets the default field length; every other type clears the length to null.
            this.CustomFieldLength = CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar) ? (int?)CoreConstants.defaultCustomFieldLength : null;
            // A data group is kept only for Integer fields; any other type clears it.
            if (CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.Integer))
            {
                // For example, moving a field from Integer to NVarChar drops its group, gets the
                // default length and has its scale cleared; switching to Integer clears length and
                // scale but keeps the group.
                this.DataGroup = null;
            }
            // Float gets the default scale; every other type clears the scale to null.
            this.CustomFieldScale = CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Float) ? CoreConstants.defaultCustomFieldScale : null;
        }

        /// <summary>
        /// OnCustomDataTypeChanged overwrites this value, so it has to be set after the data type;
        /// a length set earlier is replaced by the default or by null.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public Nullable<int> CustomFieldLength  // FieldLength
        {
            get { return _CustomFieldLength; }
            set
            {
                if (_CustomFieldLength != value)
                {
                    this.SendPropertyChanging("CustomFieldLength");
                    this.ChangeTracker.RecordOriginalValue("CustomFieldLength", _CustomFieldLength);
                    _CustomFieldLength = value;
                    this.SendPropertyChanged("CustomFieldLength");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public Nullable<int> _CustomFieldLength;

        /// <summary>
        /// Cleared whenever the data type is set to anything other than Integer, so it has to be
        /// assigned after the data type.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string DataGroup
        {
            get { return _DataGroup; }
            set
            {
                if (_DataGroup != value)
                {
                    this.SendPropertyChanging("DataGroup");
                    this.ChangeTracker.RecordOriginalValue("DataGroup", _DataGroup);
                    _DataGroup = value;
                    this.SendPropertyChanged("DataGroup");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string _DataGroup;

        /// <summary>
        /// Audit values like this are plain tracked properties; nothing in this type fills them in,
        /// so callers set them.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<DateTime> CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<DateTime> _CreateDate;

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public Nullable<DateTime> ModifyDate   // CHG_DATE
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public Nullable<DateTime> _ModifyDate;

        /// <summary>
        /// Also reached through CreatorID, which reports under this property's name.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<Guid> Creator //REC_USER
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<Guid> _Creator;

        [DataMember()]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<Guid> Modifier //CHG_USER
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<Guid> _Modifier;

        /// <summary>
        /// A tracked nullable number that nothing in this type assigns or checks.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "LFD")]
        public Nullable<int> SequentialNumber  // LFD
        {
            get { return _SequentialNumber; }
            set
            {
                if (_SequentialNumber != value)
                {
                    this.SendPropertyChanging("SequentialNumber");
                    this.ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "LFD")]
        public Nullable<int> _SequentialNumber;

        /// <summary>
        /// Set to the default for Float and cleared for every other type whenever the data type
        /// changes, so it has to be set after the data type.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public Nullable<int> CustomFieldScale   // Fieldscale
        {
            get { return _CustomFieldScale; }
            set
            {
                if (_CustomFieldScale != value)
                {
                    this.SendPropertyChanging("CustomFieldScale");
                    this.ChangeTracker.RecordOriginalValue("CustomFieldScale", _CustomFieldScale);
                    _CustomFieldScale = value;
                    this.SendPropertyChanged("CustomFieldScale");
                }
            }
        }
        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public Nullable<int> _CustomFieldScale;

        /// <summary>
        /// CreatorName and ModifierName carry no column mapping, so they are not stored in this
        /// table.
        /// </summary>
        [DataMember()]
        public string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }
        /// <summary>
        /// A public field with no mapping, matching its unmapped property.
        /// </summary>
        public string _CreatorName;

        [DataMember()]
        public string ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }
        public string _ModifierName;

        #endregion
        #region Navigation Properties
        /// <summary>
        /// Navigation setters compare by reference and do not record original values or mark the
        /// object Modified.
        /// </summary>
        public virtual ElementCustomDefinitionValues ElementCustomDefinitionValues
        {
            get { return _ElementCustomDefinitionValues; }
            set
            {
                // Because the comparison is by reference, assigning an equal but different
                // instance still counts as a change and raises both events.
                if (!object.ReferenceEquals(_ElementCustomDefinitionValues, value))
                {
                    this.SendPropertyChanging("ElementCustomDefinitionValues");
                    _ElementCustomDefinitionValues = value;
                    this.SendNavigationPropertyChanged("ElementCustomDefinitionValues");
                }
            }
        }
        /// <summary>
        /// Navigation backing fields are private and unmapped, unlike the public mapped fields.
        /// </summary>
        private ElementCustomDefinitionValues _ElementCustomDefinitionValues;

        /// <summary>
        /// Follows the same reference-compared, untracked pattern as ElementCustomDefinitionValues.
        /// </summary>
        public virtual ComponentCustomDefinitions ConfiguratorCustomDefinitions
        {
            get { return _ConfiguratorCustomDefinitions; }
            set
            {
                if (!object.ReferenceEquals(_ConfiguratorCustomDefinitions, value))
                {
                    this.SendPropertyChanging("ConfiguratorCustomDefinitions");
                    _ConfiguratorCustomDefinitions = value;
                    this.SendNavigationPropertyChanged("ConfiguratorCustomDefinitions");
                }
            }
        }
        private ComponentCustomDefinitions _ConfiguratorCustomDefinitions;

        #endregion
        #region Change Tracking 
        /// <summary>
        /// Subscribers are kept in a private delegate so that the Send methods can invoke it; the
        /// public event only forwards add and remove.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        /// <summary>
        /// Any tracked property change moves an Unchanged or Modified object to Modified; Added and
        /// Deleted objects keep their state.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // The state is set before listeners run, so a PropertyChanged handler already sees
            // Modified.
            if ((this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            // With no subscribers the delegate is null, and only the state update above takes
            // place.
            if (_propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Raises the event only, leaving the tracker state unchanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if ((_propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private event PropertyChangingEventHandler _propertyChanging;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add { this._propertyChanging += value; }
            remove { this._propertyChanging -= value; }
        }
        /// <summary>
        /// Runs before the assignment in each setter, so listeners still read the old value, and
        /// unlike SendPropertyChanged it never touches the tracker state.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Null until ChangeTracker is first read, assigned or deserialized.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Every tracked setter reads ChangeTracker, so the first property change on a new
                // object creates the tracker here.
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // The handler is removed from the outgoing tracker before it is replaced, so the
                // old tracker keeps no subscription to this object; assigning null is allowed, and
                // the next read creates a fresh tracker.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Runs before data contract serialization writes the object. The removal below changes the
        /// tracker's OriginalValues in place, so the object keeps the trimmed values after
        /// serializing too.
        /// </summary>
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Without a tracker there are no original values to clean up.
            if (this._changeTracker == null)
                return;
            // Keys are collected first and removed afterwards, since the dictionary cannot be
            // changed while it is enumerated.
            List<string> toProcess = new List<string>();
            foreach (var original in this.ChangeTracker.OriginalValues)
            {
                // Original values that are themselves tracked objects are dropped before
                // serializing, so only plain values are sent along.
                if (original.Value is IObjectWithChangeTracker)
                {
                    toProcess.Add(original.Key);
                }
            }
            toProcess.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; it is protected so
        /// that derived types can test it.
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
            // Assumes the tracker was deserialized with the object; the tracker gets this object
            // back as its owner, and tracking is always switched on afterwards.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// The nesting depth of BeginUpdate calls; zero means no update is open.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// The tracking flag captured by the outermost BeginUpdate and restored by the matching
        /// outermost EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;
        /// <summary>
        /// Calls nest: only the outermost BeginUpdate saves the tracking flag and stops tracking,
        /// e.g. two Begin calls followed by one End still leave tracking off.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // The post-increment compares the depth as it was before this call, so only the call
            // that moves it from 0 to 1 enters the block.
            if (lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        /// <summary>
        /// An EndUpdate with no open BeginUpdate drops the depth below zero. IsLockUpdate then
        /// reports true, and the next BeginUpdate only brings the depth back to zero without saving
        /// the flag or stopping tracking.
        /// </summary>
        public virtual void EndUpdate()
        {
            // The outermost EndUpdate restores the flag saved by the first BeginUpdate; each
            // BeginUpdate needs exactly one matching EndUpdate.
            if (--this.lockUpdate == 0)
            {
                // The saved flag is restored rather than forced on, so tracking that was off
                // before the first BeginUpdate stays off.
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// True while any BeginUpdate is open, that is whenever the depth is not zero.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return this.lockUpdate != 0;
            }
        }
        #endregion
    }

    /// <summary>
    /// A typed list of definitions; each constructor passes its argument on to the base container.
    /// </summary>
    public class ElementCustomDefinitions : LeegooBuilderContainer<ElementCustomDefinitionItem>
    {
        public ElementCustomDefinitions()
        {
        }

        public ElementCustomDefinitions(List<ElementCustomDefinitionItem> list) : base(list)
        {
        }

        public ElementCustomDefinitions(IEnumerable<ElementCustomDefinitionItem> collection) : base(collection)
        {
        }
    }
}
