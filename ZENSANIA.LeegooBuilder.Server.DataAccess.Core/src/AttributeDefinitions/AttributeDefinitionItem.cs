/*
 * Represents one attribute definition row for the STAMM_ATTRDEF table: the DatabaseFieldMapping
 * attributes bind each scalar property to a column. Every tracked scalar setter follows one path:
 * PropertyChanging, then the old value is recorded in the ObjectChangeTracker, then the field is
 * written, then PropertyChanged, which also moves the state to Modified. The setters for the
 * classification ID and the element class keep those two values consistent with each other.
 * Serialization hooks remove tracked objects from the recorded originals and turn tracking back on
 * after loading. BeginUpdate and EndUpdate suspend tracking in nested pairs.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;

using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.ComponentModel.DataAnnotations;
using global::System.Linq;
using global::System.Runtime.Serialization;
using global::System.Threading;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

/// <summary>
/// INotifyDataErrorInfo is implemented only formally, so bound views never see validation errors
/// from this item.
/// </summary>
[DataContract]
[DatabaseTableMapping("STAMM_ATTRDEF")]
[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
public class AttributeDefinitionItem : INotifyDataErrorInfo, IObjectWithChangeTracker, INotifyPropertyChanging,
                                       INotifyPropertyChanged, IControlFields, IBaseControlFields
{
#pragma warning disable CS0067
    /// <summary>
    /// The event is never raised, which is why the unused-event warning is suppressed around it.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
#pragma warning restore CS0067

    /// <summary>
    /// This always returns null for any property name, and HasErrors below is always false.
    /// </summary>
    public IEnumerable GetErrors(string propertyName)
        => null;

    public bool HasErrors => false;

    /// <summary>
    /// This property is serialized but has no DatabaseFieldMapping, so it is not bound to a table
    /// column.
    /// </summary>
    [DataMember]
    public bool LocalAttributeExists { get; set; }

    [DataMember]
    public bool AttributeDefinitionValueExists { get; set; }

    /// <summary>
    /// Returns the description for the given language.
    /// </summary>
    /// <returns></returns>
    public string Description(string language)
    {
        // With no dictionary loaded there is nothing to look up, so the result is null.
        if (Dictionary == null)
            return null;

        // The language must match exactly. SingleOrDefault throws if two dictionary entries share
        // the same language, and returns null if none matches.
        var item = Dictionary.SingleOrDefault(x => x.Language == language);

        return item != null ? item.Description : null;
    }

    /// <summary>
    /// This returns null when no element class is assigned; otherwise the lookup is done by the
    /// class's own Description.
    /// </summary>
    public string ClassDescription(string language)
        => this.ElementClassItem == null ? null : this.ElementClassItem.Description(language);

    private string _ClassPosition;
    /// <summary>
    /// This property is not mapped and records no original value, yet SendPropertyChanged still
    /// marks the item Modified.
    /// </summary>
    public string ClassPosition
    {
        get => this._ClassPosition;
        set
        {
            this._ClassPosition = value;
            this.SendPropertyChanged("ClassPosition");
        }
    }

    /// <summary>
    /// GetAttributeType turns the stored type code into the enum, and each of these four flags
    /// compares against one member of it.
    /// </summary>
    public bool IsReal
        => CoreConstants.GetAttributeType(this.AttributeType) == Core.AttributeType.Real;

    public bool IsInteger
        => CoreConstants.GetAttributeType(this.AttributeType) == Core.AttributeType.Integer;

    public bool IsText
        => CoreConstants.GetAttributeType(this.AttributeType) == Core.AttributeType.Text;

    public bool IsString
        => CoreConstants.GetAttributeType(this.AttributeType) == Core.AttributeType.String;

    public string RangeValuesDescription(string language)
    {
        // The result starts empty, so an item without range values yields an empty string, not
        // null.
        var descr = string.Empty;

        if (this.AttributeRangeValues != null)
        {
            // A separator is added only once the text is non-empty. For descriptions "A", "B", "C"
            // the result is "A|B|C"; if the first description is empty and the second is "B", the
            // result is "B" with no leading bar.
            this.AttributeRangeValues.ForEach(x => descr += (string.IsNullOrEmpty(descr) ? string.Empty : "|") + x.DescriptionSmart(language));
        }

        return descr;
    }

    public override string ToString()
    {
        // The UI culture name, such as "de-DE", serves as the language key, so the dictionary
        // needs an entry with that exact text.
        var currentCulture = Thread.CurrentThread.CurrentUICulture.ToString();
        var descr = Description(currentCulture);

        // For name "LEN" and description "Length" this gives "LEN (Length)"; without a description
        // the result is just the name.
        descr = string.IsNullOrEmpty(descr) ? this.AttributeName : $"{this.AttributeName} ({descr})";

        // The base text is used only when both the name and the description are missing.
        return descr ?? base.ToString();
    }

    public AttributeDefinitionItem()
    {
    }

    /// <summary>
    /// The repository is kept only in this instance; it carries no DataMember, so it is not
    /// serialized.
    /// </summary>
    public AttributeDefinitionItem(IAttributeDefinitionsRepository attributeDefinitionsRepository) : this()
    {
        this.attributeDefinitionsRepository = attributeDefinitionsRepository;
    }

    private IAttributeDefinitionsRepository attributeDefinitionsRepository;

    public IAttributeDefinitionsRepository AttributeDefinitionsRepository
    {
        get { return this.attributeDefinitionsRepository; }
        set { this.attributeDefinitionsRepository = value; }
    }

    //
    // Primitive properties

    /// <summary>
    /// The _LocalAttributeID.
    /// </summary>
    [DatabaseFieldMapping(DbField = "STAMM_ATTRDEF_ID", IsPrimaryKey = true)]
    public Guid _LocalAttributeID;

    [DataMember]
    [DatabaseFieldMapping(DbField = "STAMM_ATTRDEF_ID", IsPrimaryKey = true)]
    public Guid LocalAttributeID
    {
        get
        {
            return this._LocalAttributeID;
        }
        set
        {
            if (this._LocalAttributeID != value)
            {
                // PropertyChanging is raised before the key check, so listeners can get a changing
                // notice for a change that then throws.
                SendPropertyChanging("LocalAttributeID");
                // The key can be changed only while tracking is off or the item is in the Added
                // state. Unlike the other setters, no original value is recorded here.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property 'LocalAttributeID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }
                this._LocalAttributeID = value;
                this.SendPropertyChanged("LocalAttributeID");
            }
        }
    }

    /// <summary>
    /// The _InternalClassificationID.
    /// </summary>
    [DatabaseFieldMapping(DbField = "STAMM_CLASSIFICATION_ID")]
    public Guid? _InternalClassificationID;

    [DataMember]
    [DatabaseFieldMapping(DbField = "STAMM_CLASSIFICATION_ID")]
    public Guid? InternalClassificationID
    {
        get
        {
            return this._InternalClassificationID;
        }
        set
        {
            if (this._InternalClassificationID != value)
            {
                this.SendPropertyChanging("InternalClassificationID");
                // The value recorded is the old value from before this assignment.
                this.ChangeTracker.RecordOriginalValue("InternalClassificationID", this._InternalClassificationID);

                // While deserializing, the class is left as it is, so the restored values are
                // taken unchanged.
                if (!this.IsDeserializing)
                {
                    // If the assigned class belongs to a different ID, the class is dropped so the
                    // two do not disagree. Setting it to null calls back into this setter with
                    // null, which raises extra notifications. The outer call then writes the
                    // requested value, so the field still ends with that value.
                    if (ElementClassItem != null && ElementClassItem.InternalClassificationID != value)
                    {
                        ElementClassItem = null;
                    }
                }
                this._InternalClassificationID = value;
                this.SendPropertyChanged("InternalClassificationID");
            }
        }
    }
    /// <summary>
    /// The _SequentialNumber.
    /// </summary>
    [DatabaseFieldMapping(DbField = "LFD")]
    public int? _SequentialNumber;

    [DataMember]
    [DatabaseFieldMapping(DbField = "LFD")]
    public int? SequentialNumber
    {
        get
        {
            return this._SequentialNumber;
        }
        set
        {
            // The same pattern repeats for every tracked scalar below. An equal value does
            // nothing. Otherwise the steps are changing notice, original recorded, field written,
            // and changed notice; that last step marks the item Modified unless it is Added or
            // Deleted.
            if (this._SequentialNumber != value)
            {
                this.SendPropertyChanging("SequentialNumber");
                this.ChangeTracker.RecordOriginalValue("SequentialNumber", this._SequentialNumber);
                this._SequentialNumber = value;
                this.SendPropertyChanged("SequentialNumber");
            }
        }
    }

    /// <summary>
    /// The _AttributeName.
    /// </summary>
    [DatabaseFieldMapping(DbField = "NAME")]
    [DatabaseFieldSize(20)]
    public string _AttributeName;

    [DataMember]
    [DatabaseFieldMapping(DbField = "NAME")]
    [DatabaseFieldSize(20)]
    public string AttributeName
    {
        get
        {
            return this._AttributeName;
        }
        set
        {
            if (this._AttributeName != value)
            {
                this.SendPropertyChanging("AttributeName");
                this.ChangeTracker.RecordOriginalValue("AttributeName", this._AttributeName);
                this._AttributeName = value;
                this.SendPropertyChanged("AttributeName");
            }
        }
    }

    /// <summary>
    /// The _Unit.
    /// </summary>
    [DatabaseFieldMapping(DbField = "SYSEINH")]
    public int? _Unit;

    [DataMember]
    [DatabaseFieldMapping(DbField = "SYSEINH")]
    public int? Unit
    {
        get
        {
            return this._Unit;
        }
        set
        {
            if (this._Unit != value)
            {
                this.SendPropertyChanging("Unit");
                this.ChangeTracker.RecordOriginalValue("Unit", this._Unit);
                this._Unit = value;
                this.SendPropertyChanged("Unit");
            }
        }
    }

    /// <summary>
    /// The _AttributeType.
    /// </summary>
    [DatabaseFieldMapping(DbField = "DATTYP")]
    [DatabaseFieldSize(1)]
    public string _AttributeType;

    [DataMember]
    [DatabaseFieldMapping(DbField = "DATTYP")]
    [DatabaseFieldSize(1)]
    public string AttributeType
    {
        get
        {
            return this._AttributeType;
        }
        set
        {
            if (this._AttributeType != value)
            {
                this.SendPropertyChanging("AttributeType");
                this.ChangeTracker.RecordOriginalValue("AttributeType", this._AttributeType);
                this._AttributeType = value;
                this.SendPropertyChanged("AttributeType");
                // This runs after PropertyChanged, so the type's original value has already been
                // recorded when the range cleanup reads it.
                this.OnAttributeTypeChanged();
            }
        }
    }

    private void OnAttributeTypeChanged()
    {
        // The recorded original type decides the cleanup. Only if it was String are the allowed
        // range values cleared, so changing a String attribute to Integer empties the list, while
        // changing Integer to String keeps any existing entries.
        if (this.GetOriginalValue("AttributeType", out var originalType) && CoreConstants.GetAttributeType((string)originalType) == Core.AttributeType.String)
        {
            if (this.AttributeRangeValues != null)
            {
                // The Clear is bracketed by the collection's deleted-item tracking calls.
                this.AttributeRangeValues.BeginTrackingDeletedItem();
                this.AttributeRangeValues.Clear();
                this.AttributeRangeValues.EndTrackingDeletedItem();
            }
        }

        // Reset value range.
        Format = null;
        // Every type change resets Format, RangeFrom and RangeTo through their setters, so their
        // originals are recorded and notifications fire. RangeForStringValues is not reset.
        RangeFrom = null;
        RangeTo = null;
    }

    /// <summary>
    /// The _RangeFrom.
    /// </summary>
    [DatabaseFieldMapping(DbField = "RANGEVON")]
    public double? _RangeFrom;

    [DataMember]
    [DatabaseFieldMapping(DbField = "RANGEVON")]
    public double? RangeFrom
    {
        get
        {
            return this._RangeFrom;
        }
        set
        {
            if (this._RangeFrom != value)
            {
                this.SendPropertyChanging("RangeFrom");
                this.ChangeTracker.RecordOriginalValue("RangeFrom", this._RangeFrom);
                this._RangeFrom = value;
                this.SendPropertyChanged("RangeFrom");
            }
        }
    }

    /// <summary>
    /// The _RangeTo.
    /// </summary>
    [DatabaseFieldMapping(DbField = "RANGEBIS")]
    public double? _RangeTo;

    [DataMember]
    [DatabaseFieldMapping(DbField = "RANGEBIS")]
    public double? RangeTo
    {
        get
        {
            return this._RangeTo;
        }
        set
        {
            if (this._RangeTo != value)
            {
                this.SendPropertyChanging("RangeTo");
                this.ChangeTracker.RecordOriginalValue("RangeTo", this._RangeTo);
                this._RangeTo = value;
                this.SendPropertyChanged("RangeTo");
            }
        }
    }

    /// <summary>
    /// The _Format.
    /// </summary>
    [DatabaseFieldMapping(DbField = "FORMAT")]
    [DatabaseFieldSize(10)]
    public string _Format;

    [DataMember]
    [DatabaseFieldMapping(DbField = "FORMAT")]
    [DatabaseFieldSize(10)]
    public string Format
    {
        get
        {
            return this._Format;
        }
        set
        {
            if (this._Format != value)
            {
                this.SendPropertyChanging("Format");
                this.ChangeTracker.RecordOriginalValue("Format", this._Format);
                this._Format = value;
                this.SendPropertyChanged("Format");
            }
        }
    }

    /// <summary>
    /// The range values for string values.
    /// </summary>
    [DatabaseFieldMapping(DbField = "RANGE")]
    [DatabaseFieldSize(2000)]
    public string _RangeForStringValues;

    [DataMember]
    [DatabaseFieldMapping(DbField = "RANGE")]
    [DatabaseFieldSize(2000)]
    public string RangeForStringValues
    {
        get
        {
            return this._RangeForStringValues;
        }
        set
        {
            if (this._RangeForStringValues != value)
            {
                this.SendPropertyChanging("RangeForStringValues");
                this.ChangeTracker.RecordOriginalValue("RangeForStringValues", this._RangeForStringValues);
                this._RangeForStringValues = value;
                this.SendPropertyChanged("RangeForStringValues");
            }
        }
    }

    /// <summary>
    /// The _OutputLevel.
    /// </summary>
    [DatabaseFieldMapping(DbField = "AUSGLEV")]
    public int? _OutputLevel;

    [DataMember]
    [DatabaseFieldMapping(DbField = "AUSGLEV")]
    public int? OutputLevel
    {
        get
        {
            return this._OutputLevel;
        }
        set
        {
            if (this._OutputLevel != value)
            {
                this.SendPropertyChanging("OutputLevel");
                this.ChangeTracker.RecordOriginalValue("OutputLevel", this._OutputLevel);
                this._OutputLevel = value;
                this.SendPropertyChanged("OutputLevel");
            }
        }
    }

    /// <summary>
    /// The _IsViewOnly.
    /// </summary>
    [DatabaseFieldMapping(DbField = "VIEWONLY")]
    public int? _IsViewOnly;

    [DataMember]
    [DatabaseFieldMapping(DbField = "VIEWONLY")]
    public int? IsViewOnly
    {
        get
        {
            return this._IsViewOnly;
        }
        set
        {
            if (this._IsViewOnly != value)
            {
                this.SendPropertyChanging("IsViewOnly");
                this.ChangeTracker.RecordOriginalValue("IsViewOnly", this._IsViewOnly);
                this._IsViewOnly = value;
                this.SendPropertyChanged("IsViewOnly");
            }
        }
    }

    /// <summary>
    /// The _LFDNR.
    /// </summary>
    [DatabaseFieldMapping(DbField = "LFDNR")]
    [DatabaseFieldSize(10)]
    public string _LFDNR;

    [DataMember]
    [DatabaseFieldMapping(DbField = "LFDNR")]
    [DatabaseFieldSize(10)]
    public string LFDNR
    {
        get
        {
            return this._LFDNR;
        }
        set
        {
            if (this._LFDNR != value)
            {
                this.SendPropertyChanging("LFDNR");
                this.ChangeTracker.RecordOriginalValue("LFDNR", this._LFDNR);
                this._LFDNR = value;
                this.SendPropertyChanged("LFDNR");
            }
        }
    }

    /// <summary>
    /// The _CreateDate.
    /// </summary>
    [DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? _CreateDate;

    [DataMember]
    [DatabaseFieldMapping(DbField = "REC_DATE")]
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

    /// <summary>
    /// The _ModifyDate.
    /// </summary>
    [DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? _ModifyDate;

    [DataMember]
    [DatabaseFieldMapping(DbField = "CHG_DATE")]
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

    /// <summary>
    /// The _Creator.
    /// </summary>
    [DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? _Creator;

    [DataMember]
    [DatabaseFieldMapping(DbField = "REC_USER")]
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

    /// <summary>
    /// The _Modifier.
    /// </summary>
    [DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? _Modifier;

    [DataMember]
    [DatabaseFieldMapping(DbField = "CHG_USER")]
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

    /// <summary>
    /// The _AlternativeFlag.
    /// </summary>
    [DatabaseFieldMapping(DbField = "ALTERNATIVEFLAG")]
    public int? _AlternativeFlag;

    [DataMember]
    [DatabaseFieldMapping(DbField = "ALTERNATIVEFLAG")]
    public int? AlternativeFlag
    {
        get
        {
            return this._AlternativeFlag;
        }
        set
        {
            if (this._AlternativeFlag != value)
            {
                this.SendPropertyChanging("AlternativeFlag");
                this.ChangeTracker.RecordOriginalValue("AlternativeFlag", this._AlternativeFlag);
                this._AlternativeFlag = value;
                this.SendPropertyChanged("AlternativeFlag");
            }
        }
    }

    /// <summary>
    /// The _CreatorName.
    /// </summary>
    public string _CreatorName;

    /// <summary>
    /// CreatorName has no column mapping but is still tracked and serialized like the mapped
    /// fields.
    /// </summary>
    [DataMember]
    public string CreatorName
    {
        get
        {
            return this._CreatorName;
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
    /// The _ModifierName.
    /// </summary>
    public string _ModifierName;

    [DataMember]
    public string ModifierName
    {
        get
        {
            return this._ModifierName;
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

    //
    // Navigation Properties

    private LocalAttributes _LocalAttributes;

    /// <summary>
    /// Navigation setters compare by reference and raise SendNavigationPropertyChanged, which does
    /// not change the tracking state. Assigning a related object alone therefore does not mark this
    /// item Modified.
    /// </summary>
    public virtual LocalAttributes LocalAttributes
    {
        get => this._LocalAttributes;
        set
        {
            if (!ReferenceEquals(this._LocalAttributes, value))
            {
                this.SendPropertyChanging("LocalAttributes");
                this._LocalAttributes = value;
                this.SendNavigationPropertyChanged("LocalAttributes");
            }
        }
    }

    private ElementClasses.ElementClassItem _ElementClassItem;

    public virtual ElementClasses.ElementClassItem ElementClassItem
    {
        get => this._ElementClassItem;
        set
        {
            if (!ReferenceEquals(this._ElementClassItem, value))
            {
                this.SendPropertyChanging("ElementClassItem");

                var oldValue = this._ElementClassItem;
                // The field is written before the ID sync, so the InternalClassificationID setter
                // sees the new class with a matching ID and does not clear it again.
                this._ElementClassItem = value;
                if (!IsDeserializing)
                {
                    // The class's ID is copied into the foreign key, or null when the class is
                    // cleared. This goes through that setter, so the key's original value is
                    // recorded too.
                    this.InternalClassificationID = ElementClassItem?.InternalClassificationID;

                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // If the new class equals the recorded original, the entry is removed,
                        // because the change has been undone. Otherwise the previous class is
                        // recorded. For example, going from A to B records A, and going back from
                        // B to A removes that record.
                        if (ChangeTracker.OriginalValues.ContainsKey("ElementClassItem") && ChangeTracker.OriginalValues["ElementClassItem"] == (object)ElementClassItem)
                        {
                            ChangeTracker.OriginalValues.Remove("ElementClassItem");
                        }
                        else
                        {
                            ChangeTracker.RecordOriginalValue("ElementClassItem", oldValue);
                        }
                        // A newly assigned class that is not yet tracked starts tracking, so later
                        // edits to it are recorded.
                        if (ElementClassItem != null && !ElementClassItem.ChangeTracker.ChangeTrackingEnabled)
                        {
                            ElementClassItem.StartTracking();
                        }
                    }
                }
                // Listeners are notified even while deserializing, when the sync steps above are
                // skipped.
                this.SendNavigationPropertyChanged("ElementClassItem");
            }
        }
    }

    private Dictionary.AttributeDictionary _Dictionary;

    /// <summary>
    /// Dictionary is the only navigation property marked DataMember, so it travels with the item
    /// while the other related collections do not.
    /// </summary>
    [DataMember]
    public virtual Dictionary.AttributeDictionary Dictionary
    {
        get => this._Dictionary;
        set
        {
            if (!ReferenceEquals(this._Dictionary, value))
            {
                this.SendPropertyChanging("Dictionary");
                this._Dictionary = value;
                this.SendNavigationPropertyChanged("Dictionary");
            }
        }
    }

    private AttributeRangeValues _AttributeRangeValues;

    public virtual AttributeRangeValues AttributeRangeValues
    {
        get => this._AttributeRangeValues;
        set
        {
            if (!ReferenceEquals(this._AttributeRangeValues, value))
            {
                SendPropertyChanging("AttributeRangeValues");
                this._AttributeRangeValues = value;
                SendNavigationPropertyChanged("AttributeRangeValues");
            }
        }
    }

    private AttributeDefinitionValues _AttributeDefinitionValues;

    public virtual AttributeDefinitionValues AttributeDefinitionValues
    {
        get => this._AttributeDefinitionValues;
        set
        {
            if (!ReferenceEquals(this._AttributeDefinitionValues, value))
            {
                SendPropertyChanging("AttributeDefinitionValues");
                this._AttributeDefinitionValues = value;
                SendNavigationPropertyChanged("AttributeDefinitionValues");
            }
        }
    }

    //
    // PropertyChanged
    public event PropertyChangedEventHandler PropertyChanged
    {
        add { this._propertyChanged += value; }
        remove { this._propertyChanged -= value; }
    }
    private event PropertyChangedEventHandler _propertyChanged;

    protected virtual void SendPropertyChanged(string propertyName)
    {
        // Unchanged and Modified items become Modified, while Added and Deleted keep their state.
        // ChangeTrackingEnabled is not checked here.
        if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            this.ChangeTracker.State = ObjectState.Modified;

        if (this._propertyChanged != null)
        {
            this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Unlike SendPropertyChanged, this only notifies and leaves the tracking state untouched.
    /// </summary>
    protected virtual void SendNavigationPropertyChanged(string propertyName)
    {
        if (this._propertyChanged != null)
        {
            this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    //
    // PropertyChanging
    public event PropertyChangingEventHandler PropertyChanging
    {
        add { this._propertyChanging += value; }
        remove { this._propertyChanging -= value; }
    }
    private event PropertyChangingEventHandler _propertyChanging;

    protected virtual void SendPropertyChanging(string propertyName)
    {
        if (this._propertyChanging != null)
        {
            this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
    }

    //
    // ObjectChangeTracker

#pragma warning disable 169
    private ObjectChangeTracker _changeTracker;

    /// <summary>
    /// Order = 1000 places the tracker after all other members. On deserialization it is therefore
    /// assigned after the property setters have run, and it replaces any tracker those setters
    /// created lazily.
    /// </summary>
    [DataMember(Order = 1000)]
    public ObjectChangeTracker ChangeTracker
    {
        get
        {
            // The tracker is created on first access with this item as owner, so the setters can
            // call it without a null check.
            if (_changeTracker == null)
            {
                this._changeTracker = new ObjectChangeTracker(this);
                this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return this._changeTracker;
        }
        set
        {
            // The handler is moved from the old tracker to the new one, so only the current
            // tracker stays subscribed.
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
        var newState = e.NewState;

    }

    [OnSerializing]
    public void OnSerializingMethod(StreamingContext context)
    {
        // This returns early if no tracker exists, so serializing does not create one.
        if (_changeTracker == null)
            return;
        // Keys are collected first because removing from OriginalValues while enumerating it would
        // throw.
        List<string> originalItemsToRemove = new List<string>();
        foreach (KeyValuePair<string, object> originalItem in this.ChangeTracker.OriginalValues)
        {
            // Originals that are themselves tracked objects, such as a previous ElementClassItem,
            // are removed so related entities are not serialized inside the tracker. They stay
            // removed after serialization.
            if (originalItem.Value is IObjectWithChangeTracker)
                originalItemsToRemove.Add(originalItem.Key);
        }
        originalItemsToRemove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
    }
#pragma warning restore 169

    //
    // DeserializationMethods
    protected bool IsDeserializing { get; private set; }

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
        // This flag makes the ID and class setters skip their syncing while members are being
        // restored.
        IsDeserializing = true;
    }

    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
        // The tracker is pointed back at this instance as its owner. Tracking is turned on only
        // after the flag is cleared, so edits made after loading are recorded.
        this._changeTracker.Owner = this;
        this.IsDeserializing = false;
        this.ChangeTracker.ChangeTrackingEnabled = true;
    }


    #region Simulate Property Readonly

    /// <summary>
    /// This counts nested BeginUpdate calls, and tracking is changed only at depth zero.
    /// </summary>
    private int lockUpdate = 0;

    private bool oldChangeTrackingEnabled;

    public virtual void BeginUpdate()
    {
        // Only the outermost call saves the current tracking flag and stops tracking. With Begin,
        // Begin, End, End, tracking stops once and is restored after the second End.
        if (this.lockUpdate++ == 0)
        {
            this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();

            this.StopTracking();
        }
    }

    public virtual void EndUpdate()
    {
        // The saved flag is restored only when the count returns to zero, so tracking that was off
        // before BeginUpdate stays off.
        if (--this.lockUpdate == 0)
        {
            this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
        }
    }

    public bool IsLockUpdate
    {
        get { return this.lockUpdate != 0; }
    }

    #endregion
}
