/*
 * Holds one stored value of a user-defined field for a configuration component, mapped to the
 * KONFIG_BASE_CUSTOMVALUE table and marked as script relevant. Most scalar property setters raise
 * PropertyChanging, record the previous value in a lazily created ObjectChangeTracker, store the
 * new value and raise PropertyChanged. That last step also marks the object Modified unless it is
 * Added or Deleted. The two foreign-key IDs and their navigation objects keep each other in step:
 * attaching a navigation object copies its ID, and changing an ID to one the attached object does
 * not carry detaches that object. Serialization callbacks suspend this syncing while data is read
 * and re-enable tracking afterwards, and BeginUpdate/EndUpdate pairs switch tracking off around
 * bulk changes.
 */
#region Using_directives

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{

    #region ComponentCustomPropertyValueItem

    [DataContract]
    [DatabaseTableMapping("KONFIG_BASE_CUSTOMVALUE")]
    [IsScriptRelevant]
    public class ComponentCustomDefinitionValueItem : ICustomDefinitionValueInfo, IBaseCustomDefinitionValueInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields, Common.DataTransferObjects.Entity.Interfaces.IComponentCustomDefinitionValueItem, ICreatorModifier
    {
        /// <summary>
        /// Wrapper created on the first read of ValueInfo and kept afterwards; it stays null until
        /// then, which OnStringValueChanged uses to decide whether to announce a ValueInfo change.
        /// </summary>
        private BaseCustomDefinitionValueInfo _ValueInfo;

        #region Fields

        /// <summary>
        /// The public backing fields carry the same column mappings as their properties; writing
        /// them directly bypasses change notification and original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid _ComponentCustomValuesItemID;
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_CUSTOMDEFINITION_ID")]
        public Guid _ComponentCustomDefinitionID;
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public Guid _ComponentID;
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
        [DatabaseFieldMapping(DbField = "VALUESOURCE")]
        public int? _ValueSource;
        /// <summary>
        /// Display names of creator and modifier have no column mapping, unlike the IDs in Creator
        /// and Modifier, but they are still sent as data members.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        /// <summary>
        /// Navigation objects whose IDs are mirrored in _ComponentID and
        /// _ComponentCustomDefinitionID; the property setters keep both sides consistent.
        /// </summary>
        private ConfigurationItem _ConfigurationItem;
        private ComponentCustomDefinitionItem _ComponentCustomDefinitionItem;
        /// <summary>
        /// Created on demand by the ChangeTracker getter and cleared by Clone so that a copy never
        /// shares a tracker with its source.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        #endregion

        #region Extended Members

        /// <summary>
        /// Translates between the nullable integer stored in ValueSource and the enum: the enum's
        /// numeric value is the character code of a single decimal digit held in the column.
        /// </summary>
        public PropertyValueSource? PropertyValueSource
        {
            get
            {
                // A missing stored value reads as None rather than null, so this getter never
                // returns null.
                if (!ValueSource.HasValue)
                    return Server.DataAccess.Core.PropertyValueSource.None;

                // Only the first character of the decimal text is used and cast to the enum: a
                // stored 5 becomes the character '5', code 53, so the enum value 53 is returned; a
                // stored 12 yields '1'.
                return (PropertyValueSource)ValueSource.ToString().ElementAtOrDefault(0);
            }
            set
            {
                // None and null both clear the column, so reading the property back returns None
                // in either case.
                if (!value.HasValue || value == Server.DataAccess.Core.PropertyValueSource.None)
                {
                    ValueSource = null;
                    return;
                }

                // Reverse of the getter: enum value 53 becomes the character '5', which int.Parse
                // turns into the stored number 5; an enum value whose character is not a digit
                // makes int.Parse throw FormatException.
                var c = (char)(int)value;

                ValueSource = int.Parse(c.ToString());
            }
        }

        /// <summary>
        /// Shows the technical property name and the current text, such as "Color = red", once a
        /// definition is attached; otherwise it falls back to the type name.
        /// </summary>
        public override string ToString()
        {
            if (ComponentCustomDefinitionItem != null)
                return ComponentCustomDefinitionItem.CustomPropertyName + " = " + this.StringValue;

            return base.ToString();
        }

        public ComponentCustomDefinitionValueItem Clone()
        {
            // MemberwiseClone is shallow: the copy shares the navigation objects, the repository
            // and the handlers subscribed to the change events, because the event delegate fields
            // are copied as well.
            var item = (ComponentCustomDefinitionValueItem)this.MemberwiseClone();
            // Dropping the tracker makes the copy build a fresh one of its own on the next
            // ChangeTracker access.
            item._changeTracker = null;
            // The copy builds its own ValueInfo around itself on first access.
            item._ValueInfo = null;
            return item;
        }

        #endregion

        #region ICustomDefinitionValueInfo Members

        /// <summary>
        /// Alias for the primary key: setting it runs the key setter, including its tracking check,
        /// and then raises an extra PropertyChanged for ID, which again marks the object Modified
        /// unless it is Added or Deleted.
        /// </summary>
        public Guid ID { get => ComponentCustomValuesItemID; set { ComponentCustomValuesItemID = value; SendPropertyChanged(nameof(ID)); } }

        /// <summary>
        /// Beschreibung des Benutzerdefinierten Feldes. Diese Eigenschaft wird dem Startupscript bereitgestellt
        /// </summary>
        public string Description => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.Description : string.Empty;

        /// <summary>
        /// Anzeigename in den dialogen. Diese Eigenschaft wird dem Startupscript bereitgestellt.
        /// </summary>
        public string CustomFieldName => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.CustomFieldName : string.Empty;

        /// <summary>
        /// Datentyp des Benutzerdefinierten Feldes. Diese Eigenschaft wird dem Startupscript bereitgestellt.
        /// </summary>
        public string CustomDataType => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.CustomDataType : string.Empty;

        /// <summary>
        /// Datagroup für den gleichzeitigen Zugriff auf die Werte. Z.B. CO oder GE . Diese Eigenschaft wird dem Startupscript bereitgestellt.
        /// </summary>
        public string DataGroup => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.DataGroup : string.Empty;

        /// <summary>
        /// Länge des Benutzerdefinierten Feldes. Diese Eigenschaft wird dem Startupscript bereitgestellt.
        /// </summary>
        public int? CustomFieldLength => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.CustomFieldLength : 0;

        /// <summary>
        /// Anzahl der Kommastellen beim Stringtyp Numeric. Diese Eigenschaft wird dem Startupscript bereitgestellt.
        /// </summary>
        public int? CustomFieldScale => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.CustomFieldScale : 0;

        /// <summary>
        /// Technischer Eigenschaftsname. Diese Eigenschaft wird dem Startupscript bereitgestellt.
        /// </summary>
        public string CustomPropertyName => ComponentCustomDefinitionItem != null ? ComponentCustomDefinitionItem.CustomPropertyName : string.Empty;

        /// <summary>
        /// Überreicht die relevante Programminfo-Struktur
        /// </summary>
        public BaseCustomDefinitionValueInfo ValueInfo => _ValueInfo ?? (_ValueInfo = new BaseCustomDefinitionValueInfo(this));

        #endregion

        #region RepositoryInterface

        private IComponentCustomDefinitionValuesRepository componentCustomDefinitionValuesRepository;
        #endregion

        #region ICreatorModifier Members

        /// <summary>
        /// Interface aliases that route through Creator and Modifier, so the usual notifications
        /// and original-value recording still happen.
        /// </summary>
        public Guid? CreatorID { get => Creator; set => Creator = value; }
        public Guid? ModifierID { get => Modifier; set => Modifier = value; }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentCustomDefinitionValueItem"/> class.
        /// </summary>
        public ComponentCustomDefinitionValueItem()
        {
        }

        /// <summary>
        /// Stores the repository for later retrieval through
        /// ComponentCustomDefinitionValuesRepository; the parameterless constructor leaves it null.
        /// </summary>
        public ComponentCustomDefinitionValueItem(IComponentCustomDefinitionValuesRepository componentCustomDefinitionValuesRepository) : this()
        {
            this.componentCustomDefinitionValuesRepository = componentCustomDefinitionValuesRepository;
        }

        #endregion

        #region Properties

        public IComponentCustomDefinitionValuesRepository ComponentCustomDefinitionValuesRepository { get => this.componentCustomDefinitionValuesRepository; set => this.componentCustomDefinitionValuesRepository = value; }


        /// <summary>
        /// ID der Zuordnungstabelle
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid ComponentCustomValuesItemID
        {
            get
            { return _ComponentCustomValuesItemID; }
            set
            {
                // Unlike the other setters, this one records no original value, because the key
                // may only change before tracking starts or while the object is Added.
                if (_ComponentCustomValuesItemID != value)
                {
                    // PropertyChanging is raised before the guard below, so listeners can receive
                    // a changing notice for a change that the exception then rejects.
                    this.SendPropertyChanging(nameof(this.ComponentCustomValuesItemID));
                    // Reading ChangeTracker here creates a tracker if none exists yet.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ComponentCustomValuesItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    this._ComponentCustomValuesItemID = value;
                    this.SendPropertyChanged(nameof(this.ComponentCustomValuesItemID));
                }
            }
        }

        /// <summary>
        /// ID des benutzerdefinierten Feldes
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_CUSTOMDEFINITION_ID")]
        public Guid ComponentCustomDefinitionID
        {
            get
            { return _ComponentCustomDefinitionID; }
            set
            {
                if (_ComponentCustomDefinitionID != value)
                {
                    this.SendPropertyChanging(nameof(this.ComponentCustomDefinitionID));
                    // Recorded before the navigation check, so the tracker keeps the ID that was
                    // in place before any detaching.
                    this.ChangeTracker.RecordOriginalValue(nameof(this.ComponentCustomDefinitionID), this._ComponentCustomDefinitionID);
                    // Skipped while deserializing, so restoring the stored ID does not detach a
                    // navigation object read from the same data.
                    if (!IsDeserializing)
                    {
                        // Detaches an attached definition that carries a different ID; when the
                        // navigation setter itself sets the ID, the IDs match and nothing is
                        // detached.
                        if (ComponentCustomDefinitionItem != null && ComponentCustomDefinitionItem.ComponentCustomDefinitionID != value)
                        {
                            ComponentCustomDefinitionItem = null;
                        }
                    }
                    this._ComponentCustomDefinitionID = value;
                    this.SendPropertyChanged(nameof(this.ComponentCustomDefinitionID));
                }
            }
        }

        /// <summary>
        /// ID des Konfigurationsitems
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BASE_ID")]
        public Guid ComponentID
        {
            get
            { return _ComponentID; }
            set
            {
                if (_ComponentID != value)
                {
                    this.SendPropertyChanging(nameof(this.ComponentID));
                    this.ChangeTracker.RecordOriginalValue("ComponentID", this._ComponentID);
                    if (!IsDeserializing)
                    {
                        // Same rule as for the definition ID: a ConfigurationItem carrying another
                        // ComponentID is detached, so outside deserialization the foreign key and
                        // the navigation object never disagree.
                        if (ConfigurationItem != null && ConfigurationItem.ComponentID != value)
                        {
                            ConfigurationItem = null;
                        }
                    }
                    this._ComponentID = value;
                    this.SendPropertyChanged(nameof(this.ComponentID));
                }
            }
        }

        /// <summary>
        /// Wert für das benutzerdefinierte Feld
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string StringValue
        {
            get
            { return _StringValue; }
            set
            {
                if (_StringValue != value)
                {
                    this.SendPropertyChanging(nameof(this.StringValue));
                    this.ChangeTracker.RecordOriginalValue("StringValue", this._StringValue);
                    this._StringValue = value;
                    this.SendPropertyChanged(nameof(this.StringValue));
                    // Runs after PropertyChanged, so listeners have already seen the new text
                    // before ValueInfo and the value source are updated.
                    this.OnStringValueChanged();
                }
            }
        }
        /// <summary>
        /// Follows every actual change of StringValue; assigning an equal string never reaches it.
        /// </summary>
        private void OnStringValueChanged()
        {
            // A ValueInfo notice is raised only if the wrapper exists; if ValueInfo was never
            // read, there is nothing to refresh.
            if (_ValueInfo != null)
                this.SendNavigationPropertyChanged(nameof(this.ValueInfo));

            // Writes made by the script engine mark the value source as Script; this passes
            // through the PropertyValueSource and ValueSource setters and so records a second
            // tracked change. Values set outside the script engine leave the source unchanged.
            if (CommonUtils.IsCalledByScriptEngine())
                this.PropertyValueSource = Server.DataAccess.Core.PropertyValueSource.Script;
        }

        /// <summary>
        /// Datum des Zeilenanlegens
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get
            { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    this.SendPropertyChanging(nameof(this.CreateDate));
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged(nameof(this.CreateDate));
                }
            }
        }

        /// <summary>
        /// Datum der letzten Zeilenmodifizierung
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get
            { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    this.SendPropertyChanging(nameof(this.ModifyDate));
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged(nameof(this.ModifyDate));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get
            { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    this.SendPropertyChanging(nameof(this.Creator));
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged(nameof(this.Creator));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get
            { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    this.SendPropertyChanging(nameof(this.Modifier));
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged(nameof(this.Modifier));
                }
            }
        }

        /// <summary>
        /// Kennzeichnung, ob der Wert aus der Datenbank oder von einem Skript gesetzt wurde
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "VALUESOURCE")]
        public int? ValueSource
        {
            get
            { return _ValueSource; }
            set
            {
                if (_ValueSource != value)
                {
                    this.SendPropertyChanging(nameof(this.ValueSource));
                    this.ChangeTracker.RecordOriginalValue("ValueSource", this._ValueSource);
                    this._ValueSource = value;
                    this.SendPropertyChanged(nameof(this.ValueSource));
                }
            }
        }

        /// <summary>
        /// CreatorName and ModifierName are tracked like mapped columns even though they have no
        /// column mapping.
        /// </summary>
        [DataMember]
        public string CreatorName
        {
            get
            { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    this.SendPropertyChanging(nameof(this.CreatorName));
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged(nameof(this.CreatorName));
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get
            { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    this.SendPropertyChanging(nameof(this.ModifierName));
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged(nameof(this.ModifierName));
                }
            }
        }

        /// <summary>
        /// Gets or sets the configuration item.
        /// </summary>
        /// <value>
        /// The configuration item.
        /// </value>
        public virtual ConfigurationItem ConfigurationItem
        {
            get
            {
                return this._ConfigurationItem;
            }
            set
            {
                // Navigation setters compare by reference, so assigning a different instance with
                // equal content still counts as a change.
                if (!object.ReferenceEquals(this._ConfigurationItem, value))
                {
                    this.SendPropertyChanging(nameof(ConfigurationItem));
                    var oldValue = this._ConfigurationItem;
                    this._ConfigurationItem = value;
                    // During deserialization only the field is set and the navigation notice
                    // raised; ID syncing and tracking are skipped.
                    if (!IsDeserializing)
                    {
                        if (ConfigurationItem != null)
                        {
                            // Copies the item's ComponentID through the ComponentID setter, which
                            // records it as a tracked change; the item stays attached because the
                            // IDs now match.
                            this.ComponentID = this._ConfigurationItem.ComponentID;
                        }

                        // Original values for navigation objects are kept only while tracking is
                        // enabled.
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the new object is the one recorded as original, the earlier
                            // change is treated as undone and its entry is removed; for example,
                            // setting A to B records A, and setting it back to A removes the
                            // entry.
                            if (this.ChangeTracker.OriginalValues.ContainsKey(nameof(ConfigurationItem))
                            && this.ChangeTracker.OriginalValues[nameof(ConfigurationItem)] == ConfigurationItem)
                            {
                                // Setting back original object so no change really
                                this.ChangeTracker.OriginalValues.Remove(nameof(ConfigurationItem));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(ConfigurationItem), oldValue);
                            }
                            // Tracking is started on the newly attached object if it is not
                            // already enabled on it.
                            if (ConfigurationItem != null
                             && !ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ObjectChangeTrackerExtensions.StartTracking(ConfigurationItem);
                            }
                        }
                    }
                    // Uses the navigation notice, which leaves the object state alone; any state
                    // change comes from the ComponentID setter above.
                    this.SendNavigationPropertyChanged(nameof(this.ConfigurationItem));
                }
            }
        }

        /// <summary>
        /// Gets or sets the component custom definition item.
        /// </summary>
        /// <value>
        /// The component custom definition item.
        /// </value>
        [DataMember]
        public virtual ComponentCustomDefinitionItem ComponentCustomDefinitionItem
        {
            get
            {
                return this._ComponentCustomDefinitionItem;
            }
            set
            {
                // Same logic as ConfigurationItem, applied to the definition; unlike
                // ConfigurationItem, this navigation object is a data member and is serialized
                // with the value.
                if (!object.ReferenceEquals(this._ComponentCustomDefinitionItem, value))
                {
                    this.SendPropertyChanging(nameof(ComponentCustomDefinitionItem));
                    var oldValue = this._ComponentCustomDefinitionItem;
                    this._ComponentCustomDefinitionItem = value;
                    if (!IsDeserializing)
                    {
                        if (ComponentCustomDefinitionItem != null)
                        {
                            this.ComponentCustomDefinitionID = this._ComponentCustomDefinitionItem.ComponentCustomDefinitionID;
                        }

                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (this.ChangeTracker.OriginalValues.ContainsKey(nameof(ComponentCustomDefinitionItem))
                            && this.ChangeTracker.OriginalValues[nameof(ComponentCustomDefinitionItem)] == ComponentCustomDefinitionItem)
                            {
                                // Setting back original object so no change really
                                this.ChangeTracker.OriginalValues.Remove(nameof(ComponentCustomDefinitionItem));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(ComponentCustomDefinitionItem), oldValue);
                            }
                            if (ComponentCustomDefinitionItem != null
                             && !ComponentCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ObjectChangeTrackerExtensions.StartTracking(ComponentCustomDefinitionItem);
                            }
                        }
                    }
                    this.SendNavigationPropertyChanged(nameof(this.ComponentCustomDefinitionItem));
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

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
        /// <summary>
        /// Backing delegate for the custom event accessors; the Send methods invoke it directly.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Every scalar setter passes through here, so any real change moves the object to
            // Modified unless it is Added or Deleted; reading ChangeTracker creates the tracker if
            // needed.
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Used for navigation and ValueInfo notices: listeners are informed, but the object state
        /// is left untouched.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (this._propertyChanged != null)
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
        /// Raises the PropertyChanging event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (this._propertyChanging != null)
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Gets or sets the change tracker.
        /// </summary>
        /// <value>
        /// The change tracker.
        /// </value>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Lazily creates a tracker owned by this object and subscribes
            // HandleObjectStateChanging to its state-changing event.
            get
            {
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            // Replacing the tracker moves the subscription from the old tracker to the new one;
            // null is accepted, and the getter then creates a new tracker on the next read.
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

        /// <summary>
        /// Before serializing, original values that are themselves tracked entities, i.e. the
        /// navigation originals, are removed from the tracker; the removal is permanent for this
        /// instance.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
                return;

            var keysToRemove = new List<string>();
            // Keys are collected first and removed afterwards, because removing entries while
            // enumerating OriginalValues would invalidate the enumeration.
            foreach (var item in this.ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(item.Key);
                }
            }

            keysToRemove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between OnDeserializing and OnDeserialized; the ID and navigation setters check it
        /// to skip syncing while data is being restored.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Uses _changeTracker without a null check, so the tracker is expected to have been
            // read with the object; its owner is re-pointed at this instance.
            this._changeTracker.Owner = this;
            this.IsDeserializing = false;
            // Tracking is switched on after restoration, so edits made after deserialization are
            // recorded.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region ValueGenerator


        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking stays suspended while the depth is above
        /// zero.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Tracking flag saved by the outermost BeginUpdate and restored by the matching EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the flag and stops tracking: for Begin, Begin, End,
            // End, the flag is saved on the first Begin and restored on the second End, and the
            // inner pair has no effect on tracking.
            if (this.lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<ComponentCustomDefinitionValueItem>();
                this.StopTracking<ComponentCustomDefinitionValueItem>();
            }
        }
        public virtual void EndUpdate()
        {
            // Restores the saved flag instead of always enabling tracking, so an object that was
            // untracked before BeginUpdate stays untracked.
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled<ComponentCustomDefinitionValueItem>(this.oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Records the true/false update state. Just for those who cares only
        /// </summary>
        public bool IsLockUpdate => this.lockUpdate != 0;
        #endregion

    }

    #endregion
}
