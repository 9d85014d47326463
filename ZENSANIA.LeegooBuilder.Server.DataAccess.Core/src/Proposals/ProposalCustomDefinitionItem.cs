/*
 * Holds one custom field definition row (field name, description, alias, data type, length, scale,
 * data group, sort number and audit data) and records every edit to it in an ObjectChangeTracker.
 * Each tracked setter ignores equal values, raises PropertyChanging, records the old value, stores
 * the new one and raises PropertyChanged, which also moves an object that is neither Added nor
 * Deleted to Modified. Setting the field name or the data type calls further setters that fill
 * defaults, so one assignment can produce several tracked changes. Serialization hooks prune the
 * tracker before writing and re-enable tracking after reading. BeginUpdate and EndUpdate suspend
 * tracking across nested batches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    /// <summary>
    /// Every mapped column has both a public backing field and a tracked property with the same
    /// column mapping. Writing the public fields directly skips events, original-value recording
    /// and state changes.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("KONFIG_BELEG_CUSTOMDEFINITION")]
    public class ProposalCustomDefinitionItem : ICustomDefinitionInfo, IBaseCustomDefinitionInfo, INotifyPropertyChanged, IObjectWithChangeTracker, INotifyPropertyChanging, IControlFields, IBaseControlFields
    {

        /// <summary>
        /// Stays null after the parameterless constructor unless the
        /// ProposalCustomDefinitionsRepository property assigns it.
        /// </summary>
        private IProposalCustomDefinitionsRepository proposalCustomDefinitionsRepository;

        /// <summary>
        /// Assigning the key field directly bypasses the key-change guard in the
        /// ProposalCustomDefinitionID setter.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid _ProposalCustomDefinitionID;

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

        /// <summary>
        /// Holds a value only for the NVarChar type once OnCustomDataTypeChanged has run, and null
        /// for every other type.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public int? _CustomFieldLength;

        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string _DataGroup;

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
        /// _CreatorName and _ModifierName declare no column mapping, unlike the other backing
        /// fields, yet their properties are still change-tracked.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        /// <summary>
        /// Backs the navigation property, which compares by reference and records no original
        /// value.
        /// </summary>
        private ProposalCustomDefinitionValues _ProposalCustomDefinitionValues;

        /// <summary>
        /// A plain auto-property, so assigning it raises no events, records no original value and
        /// leaves the tracker state as it is.
        /// </summary>
        [DataMember]
        public string Description { get; set; }      //DynaScript cant resolve interface property, using this instead

        /// <summary>
        /// An alias for ProposalCustomDefinitionID that obeys the same key guard. The setter raises
        /// "ID" after the key setter's own notifications, and does so even when the value is
        /// unchanged, which also turns an Unchanged object into Modified.
        /// </summary>
        public Guid ID
        {
            get
            {
                return ProposalCustomDefinitionID;
            }
            set
            {
                ProposalCustomDefinitionID = value;
                SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// The getter always returns null and the setter discards its value, so this member
        /// serializes as null whatever a caller assigns.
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

        public ProposalCustomDefinitionItem()
        {            
        }

        /// <summary>
        /// Chains to the parameterless constructor, then keeps the given repository reference.
        /// </summary>
        public ProposalCustomDefinitionItem(IProposalCustomDefinitionsRepository proposalCustomDefinitionsRepository) : this()
        {
            this.proposalCustomDefinitionsRepository = proposalCustomDefinitionsRepository;
        }

        /// <summary>
        /// A plain get/set with no events and no change tracking.
        /// </summary>
        public IProposalCustomDefinitionsRepository ProposalCustomDefinitionsRepository
        {
            get
            {
                return proposalCustomDefinitionsRepository;
            }
            set
            {
                proposalCustomDefinitionsRepository = value;
            }
        }

        #region CommonFieldProperties
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_CUSTOMDEFINITION_ID", IsPrimaryKey = true)]
        public Guid ProposalCustomDefinitionID
        {
            get
            {
                return _ProposalCustomDefinitionID;
            }
            set
            {
                if(_ProposalCustomDefinitionID != value)
                {

                    this.SendPropertyChanging("ProposalCustomDefinitionID");
                    // The key may change only while tracking is off or the object is Added.
                    // Otherwise the setter throws, after PropertyChanging has already been raised.
                    // Example: a tracked Unchanged object rejects a new Guid, while an Added
                    // object accepts it.
                    if(ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'ProposalCustomDefinitionID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ProposalCustomDefinitionID = value;
                    this.SendPropertyChanged("ProposalCustomDefinitionID");

                }
            }
        }

        /// <summary>
        /// Technische Bezeichnung des Feldes (FIELDNAME)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(50)]
        public string CustomFieldName
        {
            get
            {
                return _CustomFieldName;
            }
            set
            {
                // The equality check stops a repeated assignment of the same name from raising
                // events, recording an original value or touching the tracker state. Every scalar
                // setter below uses the same pattern.
                if(_CustomFieldName != value)
                {

                    this.SendPropertyChanging("CustomFieldName");
                    // The original value is recorded before the field is overwritten, so the
                    // tracker receives the value from before the edit.
                    ChangeTracker.RecordOriginalValue("CustomFieldName", _CustomFieldName);
                    _CustomFieldName = value;
                    this.SendPropertyChanged("CustomFieldName");

                    // Runs after PropertyChanged, so the description default it may set becomes a
                    // separate tracked change.
                    this.OnCustomFieldNameChanged();

                }
            }
        }

        /// <summary>
        /// Copies the name into a null or empty description only while the object is Added.
        /// Example: on a new item with an empty description, setting the name to "Width" gives a
        /// description of "Width"; a later rename leaves it alone because it is no longer empty.
        /// </summary>
        private void OnCustomFieldNameChanged()
        {
            if (this.State() == ObjectState.Added && String.IsNullOrEmpty(CustomFieldDescription)){
                CustomFieldDescription = CustomFieldName;      //setting a standard description 
            }
        }

        /// <summary>
        /// Bezeichnung des Feldes (TERM_ID)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "TERM_ID")]
        [DatabaseFieldSize(500)]
        public string CustomFieldDescription
        {
            get
            {
                return _CustomFieldDescription;
            }
            set
            {
                if(_CustomFieldDescription != value)
                {

                    this.SendPropertyChanging("CustomFieldDescription");
                    ChangeTracker.RecordOriginalValue("CustomFieldDescription", _CustomFieldDescription);
                    _CustomFieldDescription = value;
                    this.SendPropertyChanged("CustomFieldDescription");

                }
            }
        }

        /// <summary>
        /// Aliasname für grafische Oberfläche (PROPERTYNAME)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "PROPERTYNAME")]
        [DatabaseFieldSize(100)]
        public string CustomPropertyName
        {
            get
            {
                return _CustomPropertyName;
            }
            set
            {
                if(_CustomPropertyName != value)
                {

                    this.SendPropertyChanging("CustomPropertyName");
                    ChangeTracker.RecordOriginalValue("CustomPropertyName", _CustomPropertyName);
                    _CustomPropertyName = value;
                    this.SendPropertyChanged("CustomPropertyName");

                }
            }
        }

        /// <summary>
        /// Datentyp (DATATYPE)
        /// //0-NVARCHAR, 1-INT, 2-DOUBLE
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "DATATYPE")]
        [DatabaseFieldSize(20)]
        public string CustomDataType
        {
            get
            {
                return _CustomDataType;
            }
            set
            {
                if(_CustomDataType != value)
                {

                    this.SendPropertyChanging("CustomDataType");
                    ChangeTracker.RecordOriginalValue("CustomDataType", _CustomDataType);
                    _CustomDataType = value;
                    this.SendPropertyChanged("CustomDataType");

                    // Runs after the new type is stored, so the default rules below read the
                    // updated CustomDataType.
                    this.OnCustomDataTypeChanged();

                }
            }
        }

        
        /// <summary>
        /// Resets the dependent settings through their tracked setters, so each reset records an
        /// original value and raises its own events. NVarChar gets the default length and a null
        /// scale and data group. Integer gets a null length and scale and keeps its data group.
        /// Float gets a null length and data group and the default scale. Any other string clears
        /// all three. The comparison uses ordinal string inequality against EnumToString output, so
        /// a type string spelled differently counts as "other".
        /// </summary>
        private void OnCustomDataTypeChanged()
        {
            //setting defaults depending on datatype
            if (CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar)) {
                CustomFieldLength = null;
            }
            else {
                CustomFieldLength = CoreConstants.defaultCustomFieldLength;
            }
            if(CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.Integer)) { 
                DataGroup = null; 
            }
            if (CustomDataType != CommonUtils.EnumToString(CustomDefinitionFieldDataType.Float)) { 
                CustomFieldScale = null;
            }
            else { 
                CustomFieldScale = CoreConstants.defaultCustomFieldScale; 
            }
        }
        

        /// <summary>
        /// Feldlänge für Datentyp NVARCHAR - D.h. wird der Datentyp geändert wird der Fieldlength NULL gesetzt. (FIELDLENGTH)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDLENGTH")]
        public int? CustomFieldLength
        {
            get
            {
                return _CustomFieldLength;
            }
            set
            {
                if(_CustomFieldLength != value)
                {

                    this.SendPropertyChanging("CustomFieldLength");
                    ChangeTracker.RecordOriginalValue("CustomFieldLength", _CustomFieldLength);
                    _CustomFieldLength = value;
                    this.SendPropertyChanged("CustomFieldLength");

                }
            }
        }

        /// <summary>
        /// Datengruppe - D.h. wird der Datentyp geändert wird die Datengruppe immer NULL gesetzt. (DATAGRP)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "DATAGRP")]
        [DatabaseFieldSize(30)]
        public string DataGroup
        {
            get
            {
                return _DataGroup;
            }
            // OnCustomDataTypeChanged is the only code here that clears this value, and it keeps
            // the value when the type is Integer.
            set
            {
                if(_DataGroup != value)
                {

                    this.SendPropertyChanging("DataGroup");
                    ChangeTracker.RecordOriginalValue("DataGroup", _DataGroup);
                    _DataGroup = value;
                    this.SendPropertyChanged("DataGroup");

                }
            }
        }

        /// <summary>
        /// The audit dates and user ids below are ordinary tracked properties, and nothing in this
        /// class assigns them.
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
                if(_CreateDate != value)
                {

                    this.SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    this.SendPropertyChanged("CreateDate");

                }
            }
        }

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
                if(_ModifyDate != value)
                {

                    this.SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");

                }
            }
        }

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
                if(_Creator != value)
                {

                    this.SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    this.SendPropertyChanged("Creator");

                }
            }
        }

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
                if(_Modifier != value)
                {

                    this.SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    this.SendPropertyChanged("Modifier");

                }
            }
        }

        /// <summary>
        /// Lfd. Nummer für die Sortierung z.B für die Oberfläche (LFD)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            // A plain tracked setter; changing the sort number marks a non-Added, non-Deleted
            // object as Modified like any other column.
            set
            {
                if(_SequentialNumber != value)
                {

                    this.SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");

                }
            }
        }

        /// <summary>
        /// D.h. wenn der Datentyp geändert wird die Nachkommastelle (CustomFieldScale) immer NULL gesetzt. (FIELDSCALE)
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FIELDSCALE")]
        public int? CustomFieldScale
        {
            get
            {
                return _CustomFieldScale;
            }
            set
            {
                if(_CustomFieldScale != value)
                {

                    this.SendPropertyChanging("CustomFieldScale");
                    ChangeTracker.RecordOriginalValue("CustomFieldScale", _CustomFieldScale);
                    _CustomFieldScale = value;
                    this.SendPropertyChanged("CustomFieldScale");

                }
            }
        }

        #endregion CommonFieldProperties

        #region NavigationProperties
        /// <summary>
        /// Tracked like the mapped columns even though it has no column mapping, so changing the
        /// name marks the object Modified.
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
                if(_CreatorName != value)
                {

                    this.SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    this.SendPropertyChanged("CreatorName");

                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get
            {
                return _ModifierName;
            }
            set
            {
                if(_ModifierName != value)
                {

                    this.SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    this.SendPropertyChanged("ModifierName");

                }
            }
        }

        /// <summary>
        /// Compared by reference and announced through SendNavigationPropertyChanged, so replacing
        /// the values object records no original value and leaves the tracker state unchanged.
        /// </summary>
        public virtual ProposalCustomDefinitionValues ProposalCustomDefinitionValues
        {
            get
            {
                return _ProposalCustomDefinitionValues;
            }
            set
            {
                if ((object)_ProposalCustomDefinitionValues != (object)value)
                {

                    this.SendPropertyChanging("ProposalCustomDefinitionValues");
                    _ProposalCustomDefinitionValues = value;
                    this.SendNavigationPropertyChanged("ProposalCustomDefinitionValues");

                }
            }
        }
        #endregion NavigationProperties

        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Explicit accessors forward subscriptions to the private event, which the Send methods
        /// invoke.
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
        /// The state update happens before notification and regardless of subscribers. Added and
        /// Deleted keep their state, and every other state becomes Modified. Reading ChangeTracker
        /// here creates a tracker if none exists yet.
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
        /// Notifies only, without touching the tracker state, so navigation changes do not mark the
        /// object Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged implementation

        #region INotifyPropertyChanging implementation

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
        /// Only notifies; the original-value recording and state changes happen in the callers and
        /// in SendPropertyChanged.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanging implementation

        #region ChangeTracking
        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Order 1000 puts the tracker after the other data members, which have no explicit order
        /// and come first in DataContractSerializer. Setters run earlier in deserialization can
        /// lazily create a tracker through the getter, and the deserialized tracker then replaces
        /// it through the setter.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker { 
            get { 
                // Lazy creation makes the getter never return null, and the new tracker is hooked
                // to the state-change handler at once.
                if (_changeTracker == null) {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unhooks the handler from the replaced tracker before hooking the new one.
                // Assigning null leaves no tracker until the getter next creates one.
                if (_changeTracker != null) {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null) {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;      //assume that the class is abandoned and gets serialized by binary serializer which doenst support the OnDeserialized method
            }

            // ChangeTracker must not contain OriginalValues that are ObjectChangeTrackers due to problems with JSON serialization
            // this is why we remove them here.
            List<string> remove = new List<string>();
            // Keys are collected first and removed afterwards, so OriginalValues is not modified
            // while it is being enumerated.
            foreach(var value in this.ChangeTracker.OriginalValues)
            {
                if(value.Value is IObjectWithChangeTracker)
                {
                    remove.Add(value.Key);
                }
            }
            remove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        /// <summary>
        /// Makes this instance the tracker's owner and switches tracking on, so edits after
        /// deserialization are tracked. IsDeserializing is cleared between the two steps.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            ChangeTracker.Owner = this;
            this.IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion ChangeTracking

        #region BeginUpdateEndUpdate
        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled holds the tracking flag
        /// saved by the outermost call.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Only the outermost call saves the current tracking flag and stops tracking, and nested
        /// calls only raise the count. Example: Begin, Begin, End, End moves the count 0→1→2→1→0,
        /// stopping tracking at the first Begin and restoring the flag at the last End.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Restores the saved flag only when the count reaches zero, so tracking that was already
        /// off before the batch stays off afterwards.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while inside any BeginUpdate/EndUpdate pair.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }
        #endregion BeginUpdateEndUpdate

    }

}
