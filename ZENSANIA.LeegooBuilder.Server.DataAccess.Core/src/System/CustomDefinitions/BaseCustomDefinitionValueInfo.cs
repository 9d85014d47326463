/*
 * Wraps a custom-definition value item so callers read and write its stored string as a typed
 * Value, see its metadata and audit fields through pass-through properties, get change
 * notifications, and can pause change tracking during batch updates with nested
 * BeginUpdate/EndUpdate calls. The wrapped Item is the single source of state: most properties
 * read or write it directly, and the change tracker is also taken from it. Serialization goes
 * through a private object-typed member, backed by the KnownType list. The file also holds a
 * component-specific definition wrapper, two collection types, and CustomValueType, which converts
 * implicitly between a string and nullable numbers, dates, booleans and strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.ComponentModel;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
// using ZENSANIA.LeegooBuilder.Common.Infrastructure;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
    /// <summary>
    /// The serialized member _item is typed object, so DataContractSerializer needs this list to
    /// write and read the concrete item classes it can hold.
    /// </summary>
    [KnownType(typeof(ProjectCustomDefinitionValueItem))]
    [KnownType(typeof(ProposalCustomDefinitionValueItem))]
    [KnownType(typeof(ComponentCustomDefinitionValueItem))]
    [KnownType(typeof(ElementCustomDefinitionValueItem))]
    [KnownType(typeof(ConstructionKitCustomDefinitionValueItem))]
    [KnownType(typeof(CompanyCustomDefinitionValueItem))]
    [DataContract]
    [IsScriptRelevant]
    public class BaseCustomDefinitionValueInfo : IObjectWithChangeTracker, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region private fields/members
        /// <summary>
        /// lockUpdate is the nesting depth of BeginUpdate calls; zero means no update is in
        /// progress.
        /// </summary>
        private bool _RefreshDataSignal = false; private int lockUpdate;
        /// <summary>
        /// Holds the tracking state seen by the outermost BeginUpdate so that the final EndUpdate
        /// can restore it.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Backing delegate for the PropertyChanged event; SendPropertyChanged raises it.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        #endregion //Private Fields

        #region Construction
        public BaseCustomDefinitionValueInfo()
        {
        }
        /// <summary>
        /// Most pass-through members dereference Item without a check, so a wrapper made with the
        /// parameterless constructor needs Item set, for example by deserialization, before use;
        /// only Value tolerates a null Item.
        /// </summary>
        public BaseCustomDefinitionValueInfo(ICustomDefinitionValueInfo item)
        {
            Item = item;
        }
        #endregion //Construction

        #region Serialization
        /// <summary>
        /// This private property is the only data member. The setter uses an "as" cast, so a
        /// deserialized object that does not implement ICustomDefinitionValueInfo leaves Item null.
        /// </summary>
        [DataMember]
        private object _item
        {
            get { return Item; }
            set
            {
                //only used when deserializing
                this.Item = value as ICustomDefinitionValueInfo;
            }
        }
        #endregion //Serialization

        #region Pass through Properties
        public virtual string Description
        {
            get { return Item.Description; }
        }

        public virtual string StringValue
        {
            get => Item.StringValue;
            set => Item.StringValue = value;
        }


        public virtual string CustomFieldName
        {
            get { return Item.CustomFieldName; }
        }
        public virtual string CustomDataType
        {
            get { return Item.CustomDataType; }
        }

        public string DataGroup
        {
            get { return Item.DataGroup; }
        }


        public int? CustomFieldLength
        {
            get { return Item.CustomFieldLength; }
        }
        public int? CustomFieldScale
        {
            get { return Item.CustomFieldScale; }
        }
        public string CustomPropertyName
        {
            get { return Item.CustomPropertyName; }
        }
        /// <summary>
        /// Each IsX flag compares CustomDataType with the enum name produced by
        /// CommonUtils.EnumToString; string == is ordinal, so the match is case-sensitive, and a
        /// null or unknown type sets none of the flags.
        /// </summary>
        public bool IsNVarChar
        {
            get { return this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar); }
        }

        public bool IsFloat
        {
            get { return this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Float); }
        }
        public bool IsInteger
        {
            get { return this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Integer); }
        }
        public bool IsDateTime
        {
            get { return this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.DateTime); }
        }
        public bool IsDate
        {
            get { return this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Date); }
        }
        public bool IsBoolean
        {
            get { return this.CustomDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Boolean); }
        }

        #endregion //Pass through Properties

        #region Properties

        [IgnoreDataMember]
        public ICustomDefinitionValueInfo Item { get; private set; }

        [IgnoreDataMember]
        public CustomDefinitionTableType TypeInfo
        {
            // Maps the concrete item class to its table type. A null Item fails every "is" test,
            // so it throws the ArgumentException just like an unknown class.
            get
            {
                if (Item is ProjectCustomDefinitionValueItem)
                    return CustomDefinitionTableType.Project;
                else if (Item is ProposalCustomDefinitionValueItem)
                    return CustomDefinitionTableType.Proposal;
                else if (Item is ComponentCustomDefinitionValueItem)
                    return CustomDefinitionTableType.Component;
                else if (Item is ElementCustomDefinitionValueItem)
                    return CustomDefinitionTableType.Element;
                else if (Item is ConstructionKitCustomDefinitionValueItem)
                    return CustomDefinitionTableType.ConstructionKit;
                else if (Item is CompanyCustomDefinitionValueItem)
                    return CustomDefinitionTableType.Company;
                else
                    throw new ArgumentException("Unsupported info type.");
            }
        }
        #endregion //Properties

        #region Value property
        /// <summary>
        /// The checks run in a fixed order, and anything not matched falls through to the
        /// single-precision branch: Float, but also a null or unrecognised CustomDataType.
        /// </summary>
        public Type GetDataType()
        {
            if (this.IsDateTime)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.DateTimeNullable);
            if (this.IsDate)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.DateNullable);
            if (this.IsNVarChar)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.String);
            if (this.IsInteger)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.Int32Nullable);
            if (this.IsBoolean)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.BooleanNullable);
            else
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.SingleNullable);
        }

        [IgnoreDataMember]
        public object Value
        {
            get
            {
                // With no item the value is null instead of an exception, unlike the other
                // pass-through properties.
                if (this.Item == null)
                    return null;

                Type dataType = GetDataType();

                // Value compares the returned type only with DateTime?, so date and date-time
                // fields both land here and IsDate picks the parser: STOD for date-only strings,
                // SHTOD for strings that include the time.
                if (dataType == typeof(DateTime?))
                    return this.IsDate ? CommonUtils.STOD(this.Item.StringValue) : CommonUtils.SHTOD(this.Item.StringValue);

                // Booleans are stored as integer text. The string is parsed to int? first and only
                // then converted to bool?; the setter writes 1 or 0, the form this branch reads
                // back.
                if (dataType == typeof(bool?))
                {
                    if (this.Item.StringValue == null)
                        return null;

                    // Trimming plus the empty-string substitution below mean that "" or "   " are
                    // read as 0 rather than null; only a null string gives a null result.
                    string value = this.Item.StringValue.Trim();
                    object intValue = FieldDataTypeHelper.ConvertFieldValue(typeof(int?), value == string.Empty ? "0" : value, CultureInfo.InvariantCulture);
                    return FieldDataTypeHelper.ConvertFieldValue(dataType, intValue, CultureInfo.InvariantCulture);
                }

                // Every other type is parsed with the invariant culture, the same culture the
                // setter writes with, so the stored text does not depend on the thread's culture.
                return FieldDataTypeHelper.ConvertFieldValue(dataType, this.Item.StringValue, CultureInfo.InvariantCulture);
            }
            set
            {
                // With a null Item the setter changes nothing, but it still raises the
                // notification below.
                if (this.Item != null)
                {
                    if (value == null)
                        this.Item.StringValue = null;
                    else
                    {
                        Type dataType = GetDataType();

                        // DTOS and DTOSH are the writing counterparts of STOD and SHTOD used by
                        // the getter. The cast requires a boxed DateTime; any other value type
                        // throws InvalidCastException.
                        if (dataType == typeof(DateTime?))
                            this.Item.StringValue = this.IsDate ? CommonUtils.DTOS((DateTime?)value) : CommonUtils.DTOSH((DateTime?)value);

                        //prevent 'true' / 'false' string memory exception
                        else if (dataType == typeof(bool?))
                        {
                            // Value is already known to be non-null here, so intValue is always 1
                            // or 0, e.g. true gives "1"; a value that is not a bool throws
                            // InvalidCastException on the cast.
                            int? intValue = (value != null) ? ((bool)value ? 1 : 0) : (int?)null;
                            this.Item.StringValue = FieldDataTypeHelper.ConvertFieldValue(typeof(string), intValue, CultureInfo.InvariantCulture) as string;
                        }
                        else
                            this.Item.StringValue = FieldDataTypeHelper.ConvertFieldValue(typeof(string), value, CultureInfo.InvariantCulture) as string;
                    }
                }

                // Raised on every set, even when the stored string did not change, because old and
                // new values are never compared.
                this.SendPropertyChanged("Value");
            }

        }
        #endregion //Value property

        #region Pass through Properties

        /// <summary>
        /// These audit properties forward straight to Item and write through to it, with no null
        /// check and no change notification.
        /// </summary>
        public virtual Guid ID
        {
            get { return this.Item.ID; }
            set
            {
                this.Item.ID = value;
            }
        }
        public virtual DateTime? CreateDate
        {
            get { return this.Item.CreateDate; }
            set
            {
                this.Item.CreateDate = value;
            }
        }

        public virtual DateTime? ModifyDate
        {
            get { return this.Item.ModifyDate; }
            set
            {
                this.Item.ModifyDate = value;
            }
        }

        public virtual Guid? Creator
        {
            get { return this.Item.Creator; }
            set
            {
                this.Item.Creator = value;
            }
        }

        public virtual Guid? Modifier
        {
            get { return this.Item.Modifier; }
            set
            {
                this.Item.Modifier = value;
            }
        }

        public virtual string CreatorName
        {
            get { return this.Item.CreatorName; }
            set
            {
                this.Item.CreatorName = value;
            }
        }

        public virtual string ModifierName
        {
            get { return this.Item.ModifierName; }
            set
            {
                this.Item.ModifierName = value;
            }
        }

        #endregion //Pass through Properties

        #region RefreshData

        /// <summary>
        /// Notifies only on a real change, so setting the current value again raises nothing.
        /// </summary>
        public bool RefreshDataSignal
        {
            get { return this._RefreshDataSignal; }
            set
            {
                if (this._RefreshDataSignal != value)
                {
                    this._RefreshDataSignal = value;
                    this.SendPropertyChanged("RefreshDataSignal");
                }
            }
        }

        /// <summary>
        /// Raise this event if you want to re-load the complete data.
        /// </summary>
        public void RefreshData(bool useChangeTracking)
        {
            // With useChangeTracking false, the signal is raised inside BeginUpdate/EndUpdate, so
            // whatever listeners reload synchronously in their handlers is not recorded as a
            // change.
            if (useChangeTracking == false)
                this.BeginUpdate();
            // Setting the property raises PropertyChanged("RefreshDataSignal") when the flag was
            // false; writing the field back to false skips notification, so each later call raises
            // the signal again.
            this.RefreshDataSignal = true;
            this._RefreshDataSignal = false;
            if (useChangeTracking == false)
                this.EndUpdate();
        }
        #endregion //RefreshData

        #region INotifyPropertyChanged Members
        /// <summary>
        /// The explicit accessors store handlers in _propertyChanged so that SendPropertyChanged
        /// can invoke them.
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
        /// <summary>
        /// Sends the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Without subscribers this does nothing.
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion //INotifyPropertyChanged Members

        #region ChangeTracker

        [IgnoreDataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The wrapper has no tracker of its own; it exposes the item's tracker, so both share
            // one change history.
            get { return this.Item.ChangeTracker; }
        }
        #endregion //ChangeTracker


        #region BeginUpdate, EndUpdate
        /// <summary>
        /// Only the outermost call saves and stops tracking. Example: Begin, Begin, End, End moves
        /// the counter 1 (save and stop), 2, 1, 0 (restore). Calls must be paired, or tracking
        /// stays off or is restored too early.
        /// </summary>
        public virtual void BeginUpdate()
        {
            ++this.lockUpdate;
            if (this.lockUpdate == 1)
            {
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while any BeginUpdate has not yet been matched by EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return this.lockUpdate != 0; }
        }
        #endregion //BeginUpdate, EndUpdate
    }

    /// <summary>
    /// Adds to the definition wrapper a link to an element-level custom definition; the assigned
    /// Item belongs to the base class.
    /// </summary>
    [IsScriptRelevant]
    public class ComponentBaseCustomDefinitionInfo : BaseCustomDefinitionInfo
    {
        #region Construction
        public ComponentBaseCustomDefinitionInfo()
        {
        }
        public ComponentBaseCustomDefinitionInfo(IComponentBaseCustomDefinitionInfo item)
        {
            Item = item;
        }
        #endregion //Construction

        #region Pass through Properties

        public virtual Guid? ElementCustomDefinitionID
        {
            // Item is cast on each access, so it must implement
            // IComponentBaseCustomDefinitionInfo; otherwise reading or writing throws
            // InvalidCastException.
            get { return ((IComponentBaseCustomDefinitionInfo)this.Item).ElementCustomDefinitionID; }
            set
            {
                ((IComponentBaseCustomDefinitionInfo)this.Item).ElementCustomDefinitionID = value;
            }
        }

        #endregion //Pass through Properties
    }

    #region CustomDefinitionInfos
    /// <summary>
    /// Collection of definition wrappers; the constructors pass their list or sequence to
    /// LeegooBuilderContainer.
    /// </summary>
    [IsScriptRelevant]
    public class CustomDefinitionInfos : LeegooBuilderContainer<BaseCustomDefinitionInfo>
    {
        #region Construction
        public CustomDefinitionInfos() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDefinitionInfos"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public CustomDefinitionInfos(List<BaseCustomDefinitionInfo> list)
            : base(list) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDefinitionInfos"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public CustomDefinitionInfos(IEnumerable<BaseCustomDefinitionInfo> collection)
            : base(collection) { }
        #endregion  //Construction
    }
    #endregion //CustomDefinitionInfos

    #region CustomDefinitionValueInfos
    /// <summary>
    /// Collection of value wrappers, built in the same way as CustomDefinitionInfos.
    /// </summary>
    [IsScriptRelevant]
    public class CustomDefinitionValueInfos : LeegooBuilderContainer<BaseCustomDefinitionValueInfo>
    {
        #region Construction
        public CustomDefinitionValueInfos() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDefinitionValueInfos"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        public CustomDefinitionValueInfos(List<BaseCustomDefinitionValueInfo> list)
            : base(list) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDefinitionValueInfos"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public CustomDefinitionValueInfos(IEnumerable<BaseCustomDefinitionValueInfo> collection)
            : base(collection) { }
        #endregion  //Construction
    }
    #endregion //CustomDefinitionValueInfos

    /// <summary>
    /// Holds a value as text plus the CLR type it was made from, and converts implicitly both ways
    /// for double, int, string, DateTime and bool, each nullable. For double, int and bool,
    /// converting from a null CustomValueType throws NullReferenceException; the string and
    /// DateTime operators return null instead.
    /// </summary>
    [IsScriptRelevant]
    public class CustomValueType
    {
        public string Value { get; set; }
        public Type AssociatedType { get; set; }

        public CustomValueType(string value, Type associatedType)
        {
            Value = value;
            AssociatedType = associatedType;
        }

        public static implicit operator double?(CustomValueType customValueType)
        {
            // Parses with the invariant culture, matching the operator below: 1.5 becomes "1.5"
            // and converts back to 1.5 on any thread culture.
            return customValueType.Value == null ? null : (double?)Convert.ToDouble(customValueType.Value, CultureInfo.InvariantCulture);
        }
        public static implicit operator CustomValueType(double? value)
        {
            // GetType on a nullable that holds a value reports the underlying type, so
            // AssociatedType is typeof(double), or null when value is null.
            return new CustomValueType(value?.ToString(CultureInfo.InvariantCulture), value?.GetType());
        }

        public static implicit operator int?(CustomValueType customValueType)
        {
            // Unlike the double operators, int parsing and formatting use the current culture, and
            // text such as "1.5" throws FormatException.
            return customValueType.Value == null ? null : (int?)Convert.ToInt32(customValueType.Value);
        }
        public static implicit operator CustomValueType(int? value)
        {
            return new CustomValueType(value?.ToString(), value?.GetType());
        }

        public static implicit operator string(CustomValueType customValueType)
        {
            return customValueType?.Value;
        }
        public static implicit operator CustomValueType(string value)
        {
            return new CustomValueType(value, value?.GetType());
        }

        public static implicit operator DateTime?(CustomValueType customValueType)
        {
            // Both date directions delegate the text format to CommonUtils, and a null instance or
            // null text is passed on to those helpers.
            return CommonUtils.ConvertCustomValueStringToDateTime(customValueType?.Value);
        }
        public static implicit operator CustomValueType(DateTime? value)
        {
            return new CustomValueType(CommonUtils.ConvertCustomValueDateTimeToString(value), value?.GetType());
        }

        public static implicit operator bool?(CustomValueType customValueType)
        {
            // Convert.ToBoolean accepts "True" or "False" in any case, which is what bool.ToString
            // writes below; "1" or "0", the form stored by the value wrapper's Value, throws
            // FormatException here.
            return customValueType.Value == null ? null : (bool?)Convert.ToBoolean(customValueType.Value);
        }
        public static implicit operator CustomValueType(bool? value)
        {
            return new CustomValueType(value?.ToString(), value?.GetType());
        }

        /// <summary>
        /// Returns the raw stored text, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Value;
        }
    }
}
