/*
 * Defines a change-tracked entity for one project custom-field definition, mapped column by column
 * to the KONFIG_PROJEKT_CUSTOMDEFINITION table through mapping attributes on both the public
 * backing fields and the properties. Each tracked setter runs when the value actually differs: it
 * raises PropertyChanging, records the old value in the ObjectChangeTracker, assigns the field,
 * then raises PropertyChanged, which also moves the tracker to Modified unless the object is Added
 * or Deleted. Setting the name or data type triggers follow-up assignments through the same
 * setters, so those cascaded changes are tracked too. Serialization hooks strip entity references
 * from the recorded original values and re-enable tracking after deserialization. BeginUpdate and
 * EndUpdate form a nestable pair that suspends tracking during bulk edits.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// Implements ICustomDefinitionInfo and IObjectWithChangeTracker; the change tracker it exposes
    /// is created lazily on first access, so reading ChangeTracker from any setter or notifier is
    /// enough to bring one into existence.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMappingAttribute("KONFIG_PROJEKT_CUSTOMDEFINITION")]
    public class ProjectCustomDefinitionItem : ICustomDefinitionInfo, IObjectWithChangeTracker
#region Extensibility Method Definitions
    {
        /// <summary>
        /// Plain auto-property: unlike the mapped properties it raises no change events, records no
        /// original value and never changes the tracker state.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Alias for ProjectCustomDefinitionID, so the key-protection rule in that setter applies
        /// here too. The extra "ID" notification is sent even when the value is unchanged, and
        /// because SendPropertyChanged sets the state, assigning the same ID to an Unchanged object
        /// still marks it Modified.
        /// </summary>
        public Guid ID
        {
            get
            {
                return ProjectCustomDefinitionID;
            }

            set
            {
                ProjectCustomDefinitionID = value;
                this.SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// The getter returns null whatever was assigned, and the setter discards its value, so
        /// this member never holds data on this type.
        /// </summary>
        [DataMember]
        public int? Unit
        {
            get
            {
                return null;
            }

            set
            {

            }
        }


        public ProjectCustomDefinitionItem()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and then keeps the repository, which is
        /// reachable afterwards through ProjectCustomDefinitionsRepository.
        /// </summary>
        public ProjectCustomDefinitionItem(IProjectCustomDefinitionsRepository projectCustomDefinitionsRepository) : this()
        {
            this.projectCustomDefinitionsRepository = projectCustomDefinitionsRepository;
        }

        public IProjectCustomDefinitionsRepository ProjectCustomDefinitionsRepository
        {
            get
            {
                return projectCustomDefinitionsRepository;
            }
            set
            {
                projectCustomDefinitionsRepository = value;
            }
        }

        private IProjectCustomDefinitionsRepository projectCustomDefinitionsRepository;

        /// <summary>
        /// Primary-key backing field; writing it directly bypasses the key guard, the notifications
        /// and the tracker.
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "KONFIG_PROJEKT_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid _ProjectCustomDefinitionID;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "KONFIG_PROJEKT_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid ProjectCustomDefinitionID
        {
            get
            {
                return this._ProjectCustomDefinitionID;
            }
            set
            {
                // The equality check means reassigning the current key is a no-op and never
                // throws.
                if (this._ProjectCustomDefinitionID != value)
                {
                    // PropertyChanging is raised before the guard below, so listeners can receive
                    // a changing notification for a change that then fails.
                    this.SendPropertyChanging("ProjectCustomDefinitionID");
                    // Key changes are allowed only while tracking is off or the object is still
                    // Added. Example: an entity loaded from the database with tracking enabled and
                    // state Unchanged throws here; the same entity after StopTracking, or a new
                    // Added one, accepts the new key. No original value is recorded for the key.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                        throw new InvalidOperationException("The property \'ProjectCustomDefinitionID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    this._ProjectCustomDefinitionID = value;
                    this.SendPropertyChanged("ProjectCustomDefinitionID");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "FIELDNAME")]
        [DatabaseFieldSizeAttribute(50)]
        public string _CustomFieldName;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "FIELDNAME")]
        [DatabaseFieldSizeAttribute(50)]
        public string CustomFieldName
        {
            get
            {
                return this._CustomFieldName;
            }
            set
            {
                if (this._CustomFieldName != value)
                {
                    this.SendPropertyChanging("CustomFieldName");
					// The old value is captured before assignment so the tracker keeps what the
					// field held before this change.
					this.ChangeTracker.RecordOriginalValue("CustomFieldName", this._CustomFieldName);
                    this._CustomFieldName = value;
                    this.SendPropertyChanged("CustomFieldName");
                    // Runs after PropertyChanged so the defaulting below sees the new name.
                    OnCustomFieldNameChanged();
                }
            }
        }

        /// <summary>
        /// For new objects only, copies the name into an empty description. Example: an Added item
        /// with no description gets name "Width", so the description also becomes "Width"; a later
        /// rename to "Height" leaves "Width" in place because the description is no longer empty.
        /// Loaded objects never get this default. The copy goes through the CustomFieldDescription
        /// setter, so it records an original value and raises its own events.
        /// </summary>
        private void OnCustomFieldNameChanged()
        {
            if (this.State() == ObjectState.Added && string.IsNullOrEmpty(CustomFieldDescription))
            {
                CustomFieldDescription = CustomFieldName;
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "TERM_ID")]
        [DatabaseFieldSizeAttribute(500)]
        public string _CustomFieldDescription;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "TERM_ID")]
        [DatabaseFieldSizeAttribute(500)]
        public string CustomFieldDescription
        {
            get
            {
                return this._CustomFieldDescription;
            }
            set
            {
                if (this._CustomFieldDescription != value)
                {
                    this.SendPropertyChanging("CustomFieldDescription");
					this.ChangeTracker.RecordOriginalValue("CustomFieldDescription", this._CustomFieldDescription);
                    this._CustomFieldDescription = value;
                    this.SendPropertyChanged("CustomFieldDescription");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "PROPERTYNAME")]
        [DatabaseFieldSizeAttribute(100)]
        public string _CustomPropertyName;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "PROPERTYNAME")]
        [DatabaseFieldSizeAttribute(100)]
        public string CustomPropertyName
        {
            get
            {
                return this._CustomPropertyName;
            }
            set
            {
                if (this._CustomPropertyName != value)
                {
                    this.SendPropertyChanging("CustomPropertyName");
					this.ChangeTracker.RecordOriginalValue("CustomPropertyName", this._CustomPropertyName);
                    this._CustomPropertyName = value;
                    this.SendPropertyChanged("CustomPropertyName");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "DATATYPE")]
        [DatabaseFieldSizeAttribute(20)]
        public string _CustomDataType;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "DATATYPE")]
        [DatabaseFieldSizeAttribute(20)]
        public string CustomDataType
        {
            get
            {
                return this._CustomDataType;
            }
            set
            {
                if (this._CustomDataType != value)
                {
                    this.SendPropertyChanging("CustomDataType");
					this.ChangeTracker.RecordOriginalValue("CustomDataType", this._CustomDataType);
                    this._CustomDataType = value;
                    this.SendPropertyChanged("CustomDataType");
                    // Called only when the type string actually changed, so setting the same type
                    // again keeps any custom length, scale or group.
                    OnCustomDataTypeChanged();
                }
            }
        }

        /// <summary>
        /// Resets the dependent size fields to match the type string, compared exactly against each
        /// enum's EnumToString text. NVarChar: length becomes
        /// CoreConstants.defaultCustomFieldLength, group and scale become null. Integer: length and
        /// scale null, group kept. Float: length and group null, scale becomes
        /// CoreConstants.defaultCustomFieldScale. Any other string: all three null. Every reset
        /// goes through the tracked setters, so each one records an original value.
        /// </summary>
        private void OnCustomDataTypeChanged()
        {
            if (CustomDataType != CustomDefinitionFieldDataType.NVarChar.EnumToString())
            {
                CustomFieldLength = null;
            }
            else
            {
                CustomFieldLength = CoreConstants.defaultCustomFieldLength;
            }
            // DataGroup survives only for Integer; every other type clears it.
            if (CustomDataType != CustomDefinitionFieldDataType.Integer.EnumToString())
            {
                DataGroup = null;
            }
            // Scale is set on every type change, unlike DataGroup, which is only ever cleared.
            CustomFieldScale = CustomDataType == CustomDefinitionFieldDataType.Float.EnumToString() ? CoreConstants.defaultCustomFieldScale : (int?)null;
        }

        [DatabaseFieldMappingAttribute(DbField = "FIELDLENGTH")]
        public int? _CustomFieldLength;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "FIELDLENGTH")]
        public int? CustomFieldLength
        {
            get
            {
                return this._CustomFieldLength;
            }
            set
            {
                if (this._CustomFieldLength != value)
                {
                    this.SendPropertyChanging("CustomFieldLength");
					this.ChangeTracker.RecordOriginalValue("CustomFieldLength", this._CustomFieldLength);
                    this._CustomFieldLength = value;
                    this.SendPropertyChanged("CustomFieldLength");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "DATAGRP")]
        [DatabaseFieldSizeAttribute(30)]
        public string _DataGroup;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "DATAGRP")]
        [DatabaseFieldSizeAttribute(30)]
        public string DataGroup
        {
            get
            {
                return this._DataGroup;
            }
            set
            {
                if (this._DataGroup != value)
                {
                    this.SendPropertyChanging("DataGroup");
					this.ChangeTracker.RecordOriginalValue("DataGroup", this._DataGroup);
                    this._DataGroup = value;
                    this.SendPropertyChanged("DataGroup");
                }
            }
        }

        /// <summary>
        /// Audit fields follow the same tracked-setter pattern; nothing in this class fills them,
        /// so callers set them.
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get
            {
                return this._CreateDate;
            }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
					this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
					this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public Guid? _Creator;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public Guid? Creator
        {
            get
            {
                return this._Creator;
            }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
					this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get
            {
                return this._Modifier;
            }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
					this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "LFD")]
        public int? _SequentialNumber;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "LFD")]
        public int? SequentialNumber
        {
            get
            {
                return this._SequentialNumber;
            }
            set
            {
                if (this._SequentialNumber != value)
                {
                    this.SendPropertyChanging("SequentialNumber");
					this.ChangeTracker.RecordOriginalValue("SequentialNumber", this._SequentialNumber);
                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "FIELDSCALE")]
        public int? _CustomFieldScale;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "FIELDSCALE")]
        public int? CustomFieldScale
        {
            get
            {
                return this._CustomFieldScale;
            }
            set
            {
                if (this._CustomFieldScale != value)
                {
                    this.SendPropertyChanging("CustomFieldScale");
					this.ChangeTracker.RecordOriginalValue("CustomFieldScale", this._CustomFieldScale);
                    this._CustomFieldScale = value;
                    this.SendPropertyChanged("CustomFieldScale");
                }
            }
        }

		/// <summary>
		/// No mapping attribute, so this value is carried as a data member but not mapped to a
		/// column; changing it still marks the object Modified.
		/// </summary>
		public string _CreatorName;
        [DataMember]
        public string CreatorName
        {
            get
            {
                return _CreatorName;
            }
            set
            {
                if (this._CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
					this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }

		/// <summary>
		/// Unmapped like CreatorName, but still tracked and still marks the object Modified when
		/// changed.
		/// </summary>
		public string _ModifierName;
        [DataMember]
        public string ModifierName
        {
            get
            {
                return _ModifierName;
            }
            set
            {
                if (this._ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
					this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }

		/// <summary>
		/// Navigation property: it records no original value and notifies through
		/// SendNavigationPropertyChanged, so attaching or replacing the values object does not
		/// change the tracker state.
		/// </summary>
		private ProjectCustomDefinitionValues _ProjectCustomDefinitionValues;
        public virtual ProjectCustomDefinitionValues ProjectCustomDefinitionValues
        {
            get
            {
                return this._ProjectCustomDefinitionValues;
            }
            set
            {
                if (this._ProjectCustomDefinitionValues != value)
                {
                    this.SendPropertyChanging("ProjectCustomDefinitionValues");
                       this._ProjectCustomDefinitionValues = value;
                       this.SendNavigationPropertyChanged("ProjectCustomDefinitionValues");
                }
            }
        }



        #region IBaseControlFields Members

        /// <summary>
        /// Explicit accessors forward subscriptions to the private event, which the Send methods
        /// invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// State rule: Unchanged or Modified becomes Modified, while Added and Deleted are kept so
        /// a new or deleted object is not downgraded to an update. This runs whether or not anyone
        /// subscribes to the event.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only notifies listeners; leaving the tracker state alone is what keeps navigation
        /// changes from marking the row Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                this._propertyChanging += value;
            }
            remove
            {
                this._propertyChanging -= value;
            }
        }
        private event PropertyChangingEventHandler _propertyChanging;
        /// <summary>
        /// Raises the event only; it does not touch tracker state, so a Changing call followed by a
        /// thrown exception leaves the state as it was.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Lazily created field; it stays null until something reads ChangeTracker, which the
        /// serialization hook relies on.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Order 1000 places the tracker after the other data members in the serialized output.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return this._changeTracker;
            }
            // The old tracker is unhooked before replacement so it stops calling back into this
            // object; assigning null leaves none until the getter next creates one.
            set
            {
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

        #region Serialization/Deserialization

        /// <summary>
        /// Returns without creating a tracker when none exists, so serializing an untouched object
        /// adds no tracker.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if(_changeTracker == null)
            {
                return;
            }

            var propNames = new List<string>();

            // Original values that are themselves tracked entities are dropped from the serialized
            // snapshot; scalar originals such as strings, dates and GUIDs are kept.
            foreach (var val in this.ChangeTracker.OriginalValues)
            {
                var isEntityRef = val.Value is IObjectWithChangeTracker;
                if (isEntityRef)
                {
                    propNames.Add(val.Key);
                }
            }

            // Keys are gathered first and removed after the loop so the collection is not modified
            // while it is being enumerated.
            propNames.ForEach(x =>
            {
                ChangeTracker.OriginalValues.Remove(x);
            });
        }

        /// <summary>
        /// True only between the deserializing and deserialized callbacks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Expects the tracker to have come back with the data: it sets the tracker's owner to this
        /// instance through the field, then enables tracking so later setter calls record originals
        /// and the key guard applies.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion Serialization/Deserialization

        #region Update

        /// <summary>
        /// Nesting depth of BeginUpdate calls. Example: Begin, Begin, End, End saves and stops
        /// tracking only on the first Begin and restores it only on the last End. Calls must be
        /// paired; an extra EndUpdate makes the count negative and later restores happen out of
        /// step.
        /// </summary>
        int lockUpdate = 0;

        public virtual void BeginUpdate()
        {
            // Post-increment tests the old depth, so only the outermost call saves the setting,
            // before StopTracking can change it.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Pre-decrement means the saved setting is restored only when the depth returns to zero.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by an EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion Update
    }

    #endregion Extensibility Method Definitions
}
