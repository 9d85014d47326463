/*
 * Holds one value of a custom definition as a single change-tracked entity mapped to a database
 * table, with the value always stored in StringValue. The typed views (date, boolean, double,
 * integer) convert to and from that string on each access, so they never disagree with it. Each
 * mapped property setter follows the same steps: raise PropertyChanging, record the old value in
 * ObjectChangeTracker, assign, then SendPropertyChanged, which marks the object Modified.
 * Navigation setters copy the related key into the matching ID property, and ID setters detach a
 * navigation whose key no longer matches. Both kinds of syncing pause while IsDeserializing is
 * set.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Globalization;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("KONFIG_BELEG_CUSTOMVALUE")]
    public class ProposalCustomDefinitionValueItem : ICustomDefinitionValueInfo, IBaseCustomDefinitionValueInfo, IObjectWithChangeTracker, INotifyPropertyChanged, INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
        DateTime? valueAsDateTime;
        string valueAsBooleanString;
        bool? valueAsBoolean;
        double? valueAsDouble;
        int? valueAsInteger;
        private BaseCustomDefinitionValueInfo _ValueInfo;

        /// <summary>
        /// Gives "PropertyName = value" when a definition is attached, for example "Color = red";
        /// without one it falls back to object.ToString, which returns the type name.
        /// </summary>
        public override string ToString()
        {
            if (ProposalCustomDefinitionItem != null)
            {
                return ProposalCustomDefinitionItem.CustomPropertyName + " = " + StringValue;
            }
            return base.ToString();
        }

        /// <summary>
        /// The setter stores the CommonUtils string form, and the getter parses StringValue again
        /// on every read, so a date only survives in the form that format keeps. This property
        /// raises no notification of its own; only StringValue's notifications fire.
        /// </summary>
        public DateTime? ValueAsDateTime
        {
            set
            {
                valueAsDateTime = value;
                StringValue = CommonUtils.ConvertCustomValueDateTimeToString(value);
            }
            get
            {
                return CommonUtils.ConvertCustomValueStringToDateTime(StringValue);
            }
        }

        /// <summary>
        /// Has no DataMember or mapping attribute, so data-contract serialization and the table
        /// mapping do not carry it.
        /// </summary>
        public string PricingRequirement
        {
            set;
            get;
        }

        /// <summary>
        /// Reads "True" only when StringValue is exactly "1" or "True"; null, empty, "0" and
        /// lowercase "true" all read "False". The setter is exact too: "True" stores "1", any other
        /// non-null text, including "true", stores "0", and null clears the value.
        /// </summary>
        public string ValueAsBooleanString
        {
            get
            {
                if (!string.IsNullOrEmpty(StringValue))
                {
                    if (StringValue == "1" || StringValue == "True")
                    {
                        return "True";
                    }
                }
                return "False";
            }
            set
            {
                if (value != null)
                {
                    valueAsBooleanString = value;
                    if (valueAsBooleanString == "True")
                        StringValue = "1";
                    else
                        StringValue = "0";
                }
                else
                {
                    valueAsBooleanString = value;
                    StringValue = null;
                }
                SendPropertyChanged("ValueAsBooleanString");
            }
        }

        /// <summary>
        /// Returns null for a null or empty string and true only for exactly "1". A stored "True"
        /// therefore reads as false here, while ValueAsBooleanString reports "True" for it. Setting
        /// null clears StringValue, so reading back gives null again.
        /// </summary>
        public bool? ValueAsBoolean
        {
            get
            {
                if (!string.IsNullOrEmpty(StringValue))
                    return StringValue == "1";
                else
                    return null;
            }
            set
            {
                if (value.HasValue)
                {
                    valueAsBoolean = value;
                    if (valueAsBoolean == true)
                        StringValue = "1";
                    else
                        StringValue = "0";
                }
                else
                {
                    valueAsBoolean = value;
                    StringValue = null;
                }
            }
        }

        public double? ValueAsDouble
        {
            get
            {
                if (!string.IsNullOrEmpty(StringValue))
                {
                    double result;
                    result = Convert.ToDouble(StringValue, CultureInfo.InvariantCulture);
                    return result;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    StringValue = value.Value.ToString(CultureInfo.InvariantCulture);
                    valueAsDouble = value;
                }
                else
                {
                    valueAsDouble = value;
                    StringValue = null;
                }
            }
        }

        /// <summary>
        /// The getter parses with Convert.ToInt32, so text such as "1.5" throws FormatException and
        /// digits beyond the int range throw OverflowException. Setting 42 stores "42". The setter
        /// raises "ValueAsInteger" even when the value is unchanged, and that call marks the object
        /// Modified.
        /// </summary>
        public int? ValueAsInteger
        {
            get
            {
                if (!string.IsNullOrEmpty(StringValue))
                {
                    int result;
                    result = Convert.ToInt32(StringValue);
                    return result;
                }
                return null;
            }
            set
            {
                if (value.HasValue)
                {
                    StringValue = value.ToString();
                    valueAsInteger = value;
                }
                else
                {
                    valueAsInteger = value;
                    StringValue = null;
                }
                SendPropertyChanged("ValueAsInteger");
            }
        }

        /// <summary>
        /// Call this after StringValue changes from outside, because all five typed views derive
        /// from it and would not raise notifications by themselves. Each notification goes through
        /// SendPropertyChanged, so this also marks the object Modified unless it is Added or
        /// Deleted.
        /// </summary>
        public void SendPropertyChangedForDataTypes()
        {
            SendPropertyChanged("ValueAsBooleanString");
            SendPropertyChanged("ValueAsBoolean");
            SendPropertyChanged("ValueAsInteger");
            SendPropertyChanged("ValueAsDateTime");
            SendPropertyChanged("ValueAsDouble");
        }

        /// <summary>
        /// Alias for the key property. The setter always raises "ID", so assigning the same Guid
        /// still marks the object Modified.
        /// </summary>
        public Guid ID
        {
            get { return ProposalCustomValuesItemID; }
            set
            {
                ProposalCustomValuesItemID = value;
                SendPropertyChanged("ID");
            }
        }

        /// <summary>
        /// This passthrough and the ones below read from the attached definition and return an
        /// empty string when no definition is attached.
        /// </summary>
        public string Description
        {
            get {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.Description;
                }
                return string.Empty;
            }
        }

        public string CustomFieldName
        {
            get
            {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.CustomFieldName;
                }
                return string.Empty;
            }
        }

        public string CustomDataType
        {
            get
            {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.CustomDataType;
                }
                return string.Empty;
            }
        }

        public string DataGroup
        {
            get
            {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.DataGroup;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns 0 rather than null when no definition is attached. CustomFieldScale does the
        /// same.
        /// </summary>
        public int? CustomFieldLength
        {
            get
            {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.CustomFieldLength;
                }
                return 0;
            }
        }

        public int? CustomFieldScale
        {
            get
            {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.CustomFieldScale;
                }
                return 0;
            }
        }

        public string CustomPropertyName
        {
            get
            {
                if (ProposalCustomDefinitionItem != null)
                {
                    return ProposalCustomDefinitionItem.CustomPropertyName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Creates the wrapper around this item on first read and returns the same instance after
        /// that. Once it exists, StringValue changes also raise "ValueInfo".
        /// </summary>
        public BaseCustomDefinitionValueInfo ValueInfo
        {
            get
            {
                if (_ValueInfo == null)
                {
                    _ValueInfo = new BaseCustomDefinitionValueInfo(this);
                }
                return _ValueInfo;
            }
        }

        /// <summary>
        /// Plain flag with no DataMember, so serialization does not carry it.
        /// </summary>
        public bool IsFake { get; set; }

        public ProposalCustomDefinitionValueItem()
        {
        }

        /// <summary>
        /// The repository is held in an unserialized field, so a deserialized item has none until
        /// the property is set.
        /// </summary>
        public ProposalCustomDefinitionValueItem(IProposalCustomDefinitionValuesRepository proposalCustomDefinitionValuesRepository)
            : this()
        {
            this.proposalCustomDefinitionValuesRepository = proposalCustomDefinitionValuesRepository;
        }

        IProposalCustomDefinitionValuesRepository proposalCustomDefinitionValuesRepository;
        public IProposalCustomDefinitionValuesRepository ProposalCustomDefinitionValuesRepository
        {
            get
            {
                return proposalCustomDefinitionValuesRepository;
            }
            set
            {
                proposalCustomDefinitionValuesRepository = value;
            }
        }
        #region Primitive Properties

        /// <summary>
        /// Public backing field: writing it directly skips notifications, key protection and change
        /// tracking.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid _ProposalCustomValuesItemID;
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_CUSTOMVALUE_ID", IsPrimaryKey = true)]
        public Guid ProposalCustomValuesItemID
        {
            get { return _ProposalCustomValuesItemID; }
            set
            {
                // The check comes after SendPropertyChanging, so listeners see a changing event
                // even when the InvalidOperationException follows. Unlike the other setters, this
                // one records no original value.
                if (_ProposalCustomValuesItemID != value)
                {
                    SendPropertyChanging("ProposalCustomValuesItemID");
                    // we don't allow key changed for tracked objects
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ProposalCustomValuesItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _ProposalCustomValuesItemID = value;
                    SendPropertyChanged("ProposalCustomValuesItemID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_CUSTOMDEFINITION_ID")]
        public Guid _ProposalCustomDefinitionID;
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_CUSTOMDEFINITION_ID")]
        public Guid ProposalCustomDefinitionID
        {
            get { return _ProposalCustomDefinitionID; }
            set
            {
                if (_ProposalCustomDefinitionID != value)
                {
                    SendPropertyChanging("ProposalCustomDefinitionID");
                    // The original value is recorded before the navigation check, because that
                    // check may itself record the old navigation.
                    ChangeTracker.RecordOriginalValue("ProposalCustomDefinitionID", _ProposalCustomDefinitionID);
                    // Outside deserialization, a new ID that differs from the attached
                    // definition's ID detaches that definition. The navigation setter then records
                    // the old navigation as an original value. While deserializing, each member is
                    // taken as it arrives, so the key and the navigation do not clear each other.
                    if (!IsDeserializing)
                    {
                        if (ProposalCustomDefinitionItem != null && ProposalCustomDefinitionItem.ProposalCustomDefinitionID != value)
                        {
                            ProposalCustomDefinitionItem = null;
                        }
                    }
                    _ProposalCustomDefinitionID = value;
                    SendPropertyChanged("ProposalCustomDefinitionID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
        public Guid _ProposalID;
        [DataMember]
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
        public Guid ProposalID
        {
            get { return _ProposalID; }
            set
            {
                if (_ProposalID != value)
                {
                    SendPropertyChanging("ProposalID");
                    ChangeTracker.RecordOriginalValue("ProposalID", _ProposalID);
                    if (!IsDeserializing)
                    {
                        // The match is made against the proposal's InternalProposalID, the same
                        // value the Proposal setter copies in.
                        if (Proposal != null && Proposal.InternalProposalID != value)
                        {
                            Proposal = null;
                        }
                    }
                    _ProposalID = value;
                    SendPropertyChanged("ProposalID");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string _StringValue;
        [DataMember]
        [DatabaseFieldMapping(DbField = "CUSTOM_VALUE")]
        [DatabaseFieldSize(-1)]
        public string StringValue
        {
            get { return _StringValue; }
            set
            {
                // Assigning an equal string is ignored, so no tracking or notification takes
                // place. The ValueInfo notification comes last, after the object has been marked
                // Modified.
                if (_StringValue != value)
                {
                    SendPropertyChanging("StringValue");
                    ChangeTracker.RecordOriginalValue("StringValue", _StringValue);
                    _StringValue = value;
                    SendPropertyChanged("StringValue");
                    OnStringValueChanged();
                }
            }
        }
        /// <summary>
        /// Only notifies when the ValueInfo wrapper already exists. It uses the navigation variant,
        /// so the object state is not touched a second time.
        /// </summary>
        private void OnStringValueChanged()
        {
            if (_ValueInfo != null)
            {
                SendNavigationPropertyChanged("ValueInfo");
            }
        }

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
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

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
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

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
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

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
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
        /// This name field and ModifierName are serialized but carry no column mapping.
        /// </summary>
        public string _CreatorName;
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

        public string _ModifierName;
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

        #endregion

        #region Navigation Properties

        private Proposal _Proposal;
        /// <summary>
        /// Has no DataMember, so serialization drops this reference and only ProposalID travels.
        /// Setting a proposal copies its InternalProposalID into ProposalID, which does not detach
        /// again because the IDs now match. Setting null leaves ProposalID unchanged.
        /// </summary>
        public virtual Proposal Proposal
        {
            get { return _Proposal; }
            set
            {
                if (!ReferenceEquals(_Proposal, value))
                {
                    SendPropertyChanging("Proposal");
                    var previousValue = _Proposal;
                    _Proposal = value;
                    if (!IsDeserializing)
                    {
                        if (Proposal != null)
                        {
                            ProposalID = _Proposal.InternalProposalID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Setting the navigation back to its recorded original removes that
                            // entry. For example: original A, set to B (A recorded), set back to A
                            // (entry removed).
                            if (ChangeTracker.OriginalValues.ContainsKey("Proposal") && ChangeTracker.OriginalValues["Proposal"] == Proposal)
                                ChangeTracker.OriginalValues.Remove("Proposal");
                            else
                                ChangeTracker.RecordOriginalValue("Proposal", previousValue);
                            // A newly attached proposal that is not tracked is made to start
                            // tracking, so related edits are recorded.
                            if (Proposal != null && !Proposal.ChangeTracker.ChangeTrackingEnabled)
                                Proposal.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged("Proposal");
                }
            }
        }

        /// <summary>
        /// Serialized, unlike Proposal. Its original-value entry is still removed before
        /// serialization by OnSerializingMethod.
        /// </summary>
        private ProposalCustomDefinitionItem _ProposalCustomDefinitionItem;
        [DataMember]
        public virtual ProposalCustomDefinitionItem ProposalCustomDefinitionItem
        {
            get { return _ProposalCustomDefinitionItem; }
            set
            {
                if (!ReferenceEquals(_ProposalCustomDefinitionItem, value))
                {
                    SendPropertyChanging("ProposalCustomDefinitionItem");
                    var previousValue = _ProposalCustomDefinitionItem;
                    _ProposalCustomDefinitionItem = value;
                    if (!IsDeserializing)
                    {
                        if (ProposalCustomDefinitionItem != null)
                        {
                            // Assigning through the ID property runs its detach check, which
                            // passes because the IDs are equal.
                            ProposalCustomDefinitionID = _ProposalCustomDefinitionItem.ProposalCustomDefinitionID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("ProposalCustomDefinitionItem") && ChangeTracker.OriginalValues["ProposalCustomDefinitionItem"] == ProposalCustomDefinitionItem)
                                ChangeTracker.OriginalValues.Remove("ProposalCustomDefinitionItem");
                            else
                                ChangeTracker.RecordOriginalValue("ProposalCustomDefinitionItem", previousValue);
                            if (ProposalCustomDefinitionItem != null && !ProposalCustomDefinitionItem.ChangeTracker.ChangeTrackingEnabled)
                                ProposalCustomDefinitionItem.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged("ProposalCustomDefinitionItem");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Added and Deleted states are kept, so an edit does not turn a new or removed object into
        /// Modified. Any other state becomes Modified before listeners are notified.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the event without changing the object state. The navigation setters rely on this,
        /// since their key setters already mark the change.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 serializes the tracker after the other members. On deserialization, the
        /// earlier setters write into a tracker created lazily by the getter, and this setter then
        /// replaces it with the one from the stream.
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
            // Moves the state-change subscription from the old tracker to the new one, so only the
            // current tracker stays wired to this item.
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
        /// Removes original values that are tracked entities, so only scalar originals are
        /// serialized. Keys are collected first because removing entries while enumerating the
        /// dictionary would throw. Returns early when no tracker has been created, so none is
        /// created just for this.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
            {
                return;
            }
            var removeList = new List<string>();
            foreach (var value in ChangeTracker.OriginalValues)
            {
                if ((value.Value is IObjectWithChangeTracker))
                {
                    removeList.Add(value.Key);
                }
            }
            removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Runs before any member is read, so the key and navigation setters skip their syncing
        /// while the stream is applied.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {

            IsDeserializing = true;
        }

        /// <summary>
        /// Points the tracker from the stream back at this item, clears the flag, and enables
        /// tracking, in that order. Syncing then resumes only after every member has been set.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // previous ChangeTracker property setter can be called during deserialization
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // otherwise, change tracking can be disabled in some cases
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region Update

        /// <summary>
        /// Nesting counter. Only the outermost BeginUpdate saves the tracking state and stops
        /// tracking, and only the matching outermost EndUpdate restores it. For example, Begin and
        /// Begin give 2, End gives 1 (still stopped), End gives 0 (restored). Calls must be paired.
        /// </summary>
        int lockUpdate;
        bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            lockUpdate++;
            if (lockUpdate == 1)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            lockUpdate--;
            if (lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while any BeginUpdate has no matching EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }
        #endregion
    }
}
