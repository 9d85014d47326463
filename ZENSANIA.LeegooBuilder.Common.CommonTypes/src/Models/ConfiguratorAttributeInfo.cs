/*
 * Wraps one configurator attribute definition together with its current value and state flags, for
 * data-contract serialization and for UI binding. The Range entries report selection changes to
 * this object, which rebuilds AttributeValue from them and raises AttributeValueChanged with the
 * previous value. Most computed properties read the wrapped ConfiguratorAttribute and the Range.
 * The typed accessors (boolean, integer, date, object) all read and write the single string
 * AttributeValue. Status setters raise AttributePropertyChanged, while PropertyChanged fires only
 * through SendPropertyChanged.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LogicAttributeValueSource = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LogicAttributeValueSource;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// As a data contract, only members marked DataMember are serialized, so ConfiguratorAttribute
    /// and every computed property below travel only through the fields they are derived from.
    /// </summary>
    [DataContract]
    public class ConfiguratorAttributeInfo : IConfiguratorAttributeInfo, System.ComponentModel.INotifyPropertyChanged
    {
        [DataMember]
        public Guid ID { get; set; }

        public SimpleConfiguratorAttribute ConfiguratorAttribute { get; set; }

        /// <summary>
        /// Null when no ConfiguratorAttribute is set; the members that read it without a null check
        /// expect it to be assigned.
        /// </summary>
        public List<SimpleConfiguratorAttributeValue> ConfiguratorAttributeValues => ConfiguratorAttribute?.ConfiguratorAttributeValues;

        public string Name => ConfiguratorAttribute.Name ?? string.Empty;

        public string Description => ConfiguratorAttribute.Description ?? string.Empty;

        public string Type => ConfiguratorAttribute.AttributeType;

        /// <summary>
        /// The attribute type is the first character of the stored type string, cast to the enum; a
        /// missing ConfiguratorAttribute yields None.
        /// </summary>
        public LogicAttributeType AttributeType => ConfiguratorAttribute == null ? LogicAttributeType.None : (LogicAttributeType)ConfiguratorAttribute.AttributeType[0];

        public string Group => ConfiguratorAttribute.ConfiguratorAttributeGroup == null ? string.Empty : ConfiguratorAttribute.ConfiguratorAttributeGroup.Name;

        public string GroupDescription => ConfiguratorAttribute.ConfiguratorAttributeGroup == null ? string.Empty : ConfiguratorAttribute.ConfiguratorAttributeGroup.Description;

        [DataMember]
        public int? SequentialNumber { get; set; }

        public int? Unit => ConfiguratorAttribute.Unit;

        [DataMember]
        public bool IsVisible { get; set; }

        [DataMember]
        public bool IsRelevant { get; set; }

        [DataMember]
        public bool IsMultiselect { get; set; }

        [DataMember]
        public bool IsViewOnly { get; set; }

        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public bool IsValueChanged { get; set; }

        /// <summary>
        /// Editable only when no view-only flag (own or component) is set and the definition is
        /// neither fixed nor without a GUI.
        /// </summary>
        public bool IsEnabled => !IsViewOnly && !IsComponentViewOnly && !IsFixed && !IsNoGUI;

        public bool IsInvalidAndRelevant => !IsValid && IsRelevant;


        /// <summary>
        /// An invalid attribute counts as visible even when IsVisible is false.
        /// </summary>
        public bool IsVisibleEffective => IsVisible || !IsValid;

        public bool IsDisplayable => IsRelevant && IsVisibleEffective;

        public bool IsInvalidAndEnabled => !IsValid && IsEnabled;

        public bool IsInvalidAndDisabled => !IsValid && !IsEnabled;

        public bool IsValueManually => ValueSource == LogicAttributeValueSource.ManuallyInput;


        /// <summary>
        /// The setter notifies through AttributePropertyChanged, not PropertyChanged.
        /// </summary>
        [DataMember]
        public LogicAttributeValueSource ValueSource
        {
            get => _valueSource;
            set
            {
                _valueSource = value;
                AttributePropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool HasValueStatus => RowColor.HasValue;

        /// <summary>
        /// The first matching rule wins: invalid gives red, then manual input green, then disabled
        /// dark gray, then a changed value blue. For example, an invalid, manually entered value is
        /// red, and a valid, enabled, unchanged value gets no colour.
        /// </summary>
        public Color? RowColor
        {
            get
            {
                Color? wantedColorForValueStatus = null;

                if (!IsValid)
                {
                    wantedColorForValueStatus = Color.Red;
                }
                else if (IsValueManually)
                {
                    wantedColorForValueStatus = Color.Green;
                }
                else if (!IsEnabled)
                {
                    wantedColorForValueStatus = Color.DarkGray;
                }
                else if (IsValueChanged)
                {
                    wantedColorForValueStatus = Color.Blue;
                }

                return wantedColorForValueStatus;
            }
        }

        /// <summary>
        /// Image indices 6 to 9 are used when a special requirement text is present and 1 to 5
        /// otherwise. Within each group the choice depends on manual input and validity, plus, for
        /// non-manual valid values, whether the value changed. For example, no requirement, not
        /// manual, valid and changed gives 4.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                if (!string.IsNullOrEmpty(SpecialRequirement))
                {
                    if (IsValueManually)
                    {
                        if (IsValid)
                        {
                            return 8;
                        }
                        return 9;
                    }
                    if (IsValid)
                    {
                        return 6;
                    }
                    return 7;
                }
                if (IsValueManually)
                {
                    if (IsValid)
                    {
                        return 1;
                    }
                    return 2;
                }
                else 
                {
                    if (IsValid)
                    {
                        if (IsValueChanged)
                        {
                            return 4;
                        }
                        return 3;
                    }
                    return 5;
                }
            }
        }

        [DataMember]
        public IEnumerable<ConfiguratorAttributeValueInfo> Range { get; set; }

        /// <summary>
        /// Selectable entries come before non-selectable ones, and each group is ordered by
        /// sequential number.
        /// </summary>
        public IEnumerable<ConfiguratorAttributeValueInfo> RangeSortedByValidity => Range?.OrderByDescending(item => item.IsSelectable).ThenBy(item => item.SequentialNumber);

        [IgnoreDataMember]
        public IEnumerable<IConfiguratorAttributeValueInfo> IRange => Range;

        /// <summary>
        /// Each added handler also attaches IsSelectedChanged to every entry currently in Range,
        /// and removing one detaches it again. Range must be non-null at that point, because Any is
        /// called on it.
        /// </summary>
        public event EventHandler<string> AttributeValueChangedEvent
        {
            add
            {
                AttributeValueChanged += value;
                if (Range.Any())
                {
                    foreach (ConfiguratorAttributeValueInfo configuratorAttributeValueInfo in Range)
                    {
                        configuratorAttributeValueInfo.IsSelectedChanged += IsSelectedChanged;
                    }
                }
            }

            remove
            {
                AttributeValueChanged -= value;
                if (Range.Any())
                {
                    foreach (ConfiguratorAttributeValueInfo configuratorAttributeValueInfo in Range)
                    {
                        configuratorAttributeValueInfo.IsSelectedChanged -= IsSelectedChanged;
                    }
                }
            }
        }

        /// <summary>
        /// The setter raises AttributeValueChanged with the old value as the argument.
        /// </summary>
        [DataMember]
        public string AttributeValue
        {
            get
            {
                return _attributeValue;
            }
            set
            {
                // No event is raised when both the old and the new value are null or empty, for
                // example when null becomes "". Any other assignment raises one, including setting
                // "A" over "A".
                bool wantRaiseEvent = !string.IsNullOrEmpty(_attributeValue) || !string.IsNullOrEmpty(value);
                string lastWantedValue = _attributeValue;
                _attributeValue = value;

                if (wantRaiseEvent)
                {
                    AttributeValueChanged?.Invoke(this, lastWantedValue);
                }
            }
        }

        /// <summary>
        /// The first Range entry is taken as the true value and the second as the false value. The
        /// getter returns false for a null value or a non-String type, and the setter ignores
        /// non-String types.
        /// </summary>
        public bool AttributeValueAsBoolean
        {
            get
            {
                if (AttributeValue == null)
                {
                    return false;
                }
                if (AttributeType != LogicAttributeType.String)
                {
                    return false;
                }
                // Copying Range into a list allows index access; an empty Range would make ls[0]
                // throw.
                List<ConfiguratorAttributeValueInfo> ls = new(Range);
                return ls[0].AttributeValue == _attributeValue;
            }
            set
            {
                if (AttributeType == LogicAttributeType.String)
                {
                    List<ConfiguratorAttributeValueInfo> ls = new(Range);
                    AttributeValue = value ? ls[0].AttributeValue : ls[1].AttributeValue;
                }
            }
        }

        /// <summary>
        /// A null value gives null. Otherwise the string is converted according to AttributeType
        /// and IsMultiselect.
        /// </summary>
        public object AttributeValueAsObject
        {
            get
            {
                if (AttributeValue == null)
                {
                    return null;
                }

                // For Text attributes filled by a script or by attribute copy, the localized text
                // is returned in place of the raw value when it is not empty.
                if ((IsTextType && ValueSource.EqualsAny(LogicAttributeValueSource.Script, LogicAttributeValueSource.ATTRIBUTE_COPY)) && !string.IsNullOrEmpty(LocalizedTextAttributeValue))
                {
                    return LocalizedTextAttributeValue;
                }

                return AttributeValueConverter.ConvertStringToAttributeValue(AttributeValue, AttributeType, IsMultiselect);
            }
            set
            {
                // A failed conversion throws InvalidOperationException with the converter's short
                // message and leaves AttributeValue unchanged.
                DataTransfer.DTO.Common.Result<string> result = AttributeValueConverter.ConvertAttributeValueToString(value, AttributeType, IsMultiselect);
                if (!result.Successful)
                {
                    throw new InvalidOperationException(result.ShortMessage);
                }

                AttributeValue = result.Value;
            }
        }

        /// <summary>
        /// Dates are stored in Text attributes as an eight-digit year-month-day string. Other types
        /// read as null and ignore writes.
        /// </summary>
        public DateTime? AttributeValueAsDate
        {
            get
            {
                if (AttributeValue == null)
                {
                    return null;
                }
                // The exact format with the invariant culture rejects any other layout, so such a
                // value reads as null.
                if (AttributeType == LogicAttributeType.Text && DateTime.TryParseExact(AttributeValue, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime t))
                {
                    return t;
                }
                return null;
            }
            set
            {
                if (AttributeType == LogicAttributeType.Text)
                {
                    AttributeValue = value.HasValue ? value.Value.ToString("yyyyMMdd") : null;
                }
            }
        }

        [DataMember]
        public IEnumerable<string> InfluencingAttributes { get; set; }

        [DataMember]
        public IEnumerable<string> DependendAttributes { get; set; }

        [DataMember]
        public IEnumerable<string> BidirectionalAttributes { get; set; }

        public List<ConfiguratorAttributeInfo> InfluencingConfiguratorAttributeInfos { get; set; }

        public List<ConfiguratorAttributeInfo> DependentConfiguratorAttributeInfos { get; set; }

        public List<ConfiguratorAttribute> BidirectionalConfiguratorAttributes { get; set; }

        [DataMember]
        public string NumericRange { get; set; }

        [DataMember]
        public string SpecialRequirement
        {
            get => _specialRequirement;
            set
            {
                _specialRequirement = value;
                AttributePropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [DataMember]
        public int? RequirementClass { get; set; }

        public event EventHandler AttributePropertyChanged;

        [DataMember]
        public int? RequirementStatus
        {
            get => _requirementStatus;
            set
            {
                _requirementStatus = value;
                AttributePropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [DataMember]
        public bool IsSpecialRequirementDisabled { get; set; }

        [DataMember]
        public string InformationText
        {
            get => _informationText;
            set
            {
                _informationText = value;
                AttributePropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool HasSpecialValuesAllowed
        {
            get => _hasSpecialValuesAllowed;
            set
            {
                _hasSpecialValuesAllowed = value;
                AttributePropertyChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True only for String attributes with at least one Range entry flagged as a special
        /// value.
        /// </summary>
        public bool HasDefinedSpecialValues
        {
            get
            {
                if (IsStringType)
                {
                    return Range.Any(item => item.IsSpecialValue);
                }

                return false;
            }
        }

        /// <summary>
        /// Rebuilds AttributeValue whenever a Range entry's selection changes. Assigning through
        /// the property raises AttributeValueChanged.
        /// </summary>
        private void IsSelectedChanged(object sender, EventArgs e)
        {
            List<ConfiguratorAttributeValueInfo> ls = new(Range);
            ConfiguratorAttributeValueInfo configuratorAttributeValue = (ConfiguratorAttributeValueInfo)sender;

            if (IsMultiselect)
            {
                // In multiselect mode, selecting an exclusive (non multi-selectable) entry
                // replaces the value with that entry alone.
                if (configuratorAttributeValue.IsSelected && configuratorAttributeValue.IsNotMultiSelectable)
                {
                    AttributeValue = configuratorAttributeValue.AttributeValue;
                }
                else
                {
                    // Otherwise the value becomes the pipe-joined selected entries that share the
                    // sender's exclusivity flag. For example, deselecting one of three selected
                    // multi-selectable entries leaves the other two joined by "|".
                    AttributeValue = string.Join("|", ls.FindAll(item => item.IsSelected && item.IsNotMultiSelectable == configuratorAttributeValue.IsNotMultiSelectable));
                }
            }
            else
            {
                AttributeValue = configuratorAttributeValue.AttributeValue;
            }
        }

        /// <summary>
        /// Status 1 or higher counts as having an information text, and
        /// HasAttributeImportantInformationText further below requires exactly 2.
        /// </summary>
        public bool HasAttributeInformationText => ConfiguratorAttribute.FileDataStatus >= 1;

        public bool HasAttributeValueInformationText
        {
            get
            {
                if (AttributeType != LogicAttributeType.String)
                {
                    return false;
                }
                else
                {
                    // Range entries are matched to the definition's value records by their value
                    // string, so only records for currently selected values are checked.
                    IEnumerable<string> selectedValues = Range.Where(item => item.IsSelected).Select(item => item.AttributeValue);

                    return ConfiguratorAttributeValues.Any(item => selectedValues.Contains(item.AttributeValue) && item.FileDataStatus >= 1);
                }
            }
        }

        public bool HasInfoText => HasAttributeInformationText || HasAttributeValueInformationText;

        public bool HasAttributeImportantInformationText => ConfiguratorAttribute.FileDataStatus == 2;
                
        public bool HasAttributeValueImportantInformationText
        {
            get
            {
                if (AttributeType != LogicAttributeType.String)
                {
                    return false;
                }
                else
                {
                    IEnumerable<string> selectedValues = Range.Where(item => item.IsSelected).Select(item => item.AttributeValue);

                    return ConfiguratorAttributeValues.Any(item => selectedValues.Contains(item.AttributeValue) && item.FileDataStatus == 2);
                }
            }
        }

        /// <summary>
        /// Text that does not parse reads as -2147483647, one above int.MinValue. Writes are stored
        /// in general numeric format.
        /// </summary>
        public int AttributeValueAsInteger
        {
            get
            {
                if (!int.TryParse(AttributeValue, out int i))
                {
                    i = -2147483647;
                }

                return i;
            }
            set
            {
                AttributeValue = value.ToString("G");
            }
        }

        public byte[] InformationTextForAttribute => ConfiguratorAttribute.FileData;

        /// <summary>
        /// Walks the selected Range entries in order and returns the record ID of the first one
        /// whose definition value has an information text (status 1 or higher). Returns null if
        /// none has one or the type is not String.
        /// </summary>
        public Guid? HelpTextAttributeValueID
        {
            get
            {
                if (AttributeType != LogicAttributeType.String)
                {
                    return null;
                }

                foreach (ConfiguratorAttributeValueInfo attributeValueInfo in Range.Where(item => item.IsSelected))
                {
                    SimpleConfiguratorAttributeValue simpleConfiguratorAttributeValue = ConfiguratorAttributeValues.FirstOrDefault(item => item.AttributeValue == attributeValueInfo.AttributeValue && item.FileDataStatus >= 1);
                    if (simpleConfiguratorAttributeValue != null)
                    {
                        return simpleConfiguratorAttributeValue.AttributeValueID;
                    }
                }

                return null;
            }
        }

        public override string ToString()
        {
            return Description + " [" + Name + "]";
        }

        /// <summary>
        /// Integer and Real types return the definition's default number as text, with a missing
        /// default giving "0". String types return the value flagged as default, else the first
        /// value. Other types, or a String type with no values, return null.
        /// </summary>
        public string StaticDefaultAttributeValue
        {
            get
            {
                switch (AttributeType)
                {
                    case LogicAttributeType.Integer:
                    case LogicAttributeType.Real:
                        return $"{ConfiguratorAttribute.DefaultNumber.GetValueOrDefault()}";
                    case LogicAttributeType.String:
                        SimpleConfiguratorAttributeValue simpleConfiguratorAttributeValue = ConfiguratorAttributeValues.FirstOrDefault(item => item.IsDefault == 1) ?? ConfiguratorAttributeValues.FirstOrDefault();
                        if (simpleConfiguratorAttributeValue != null)
                        {
                            return simpleConfiguratorAttributeValue.AttributeValue;
                        }
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// StaticDefaultAttributeValue is computed and raises no notification itself, so bindings
        /// refresh only through this call.
        /// </summary>
        public void RefreshStaticDefaultAttributeValue()
        {
            SendPropertyChanged("StaticDefaultAttributeValue");
        }

        public string ValueAssignmentAsString => Name + " = " + AttributeValue;

        public string UnitAsText { get; set; }

        public string FullDescription => !string.IsNullOrEmpty(UnitAsText) ? Description + " [" + UnitAsText + "]" : Description;

        public string FullAttributeValue => AttributeValue + " " + UnitAsText;

        public string NumberDisplayFormat => ConfiguratorAttribute.Format;

        public bool HasDisplayFormat => !string.IsNullOrEmpty(ConfiguratorAttribute.Format);

        public bool IsRealType => AttributeType == LogicAttributeType.Real;

        public bool IsIntegerType => AttributeType == LogicAttributeType.Integer;
                
        public bool IsTextType => AttributeType == LogicAttributeType.Text;

        public bool IsStringType => AttributeType == LogicAttributeType.String;

        /// <summary>
        /// Only entries whose IsVisible flag is set are kept.
        /// </summary>
        public IEnumerable<ConfiguratorAttributeValueInfo> RangeWithoutInvalids => Range.Where(item => item.IsVisible);

        [DataMember]
        public bool IsComponentViewOnly { get; set; }

        /// <summary>
        /// Delegates to the helper with the String-type range's value strings; other types are
        /// never boolean.
        /// </summary>
        public bool IsBooleanType
        {
            get
            {
                if (AttributeType == LogicAttributeType.String)
                {
                    return ConfiguratorHelper.IsBooleanAttributeValueRange(Range.Select(item => item.AttributeValue));
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsFixed => ConfiguratorAttribute is not null && ConfiguratorAttribute.IsFixed;

        public bool IsNoGUI => ConfiguratorAttribute is not null && ConfiguratorAttribute.IsNoGUI;

        [DataMember]
        public int? RuleNumberResult { get; set; }

        /// <summary>
        /// Numeric types return the stored NumericRange text. Other types list the visible range
        /// values, one per line.
        /// </summary>
        public string CurrentValidRange
        {
            get
            {
                if (IsRealType || IsIntegerType)
                {
                    return NumericRange;
                }
                return string.Join(Environment.NewLine, RangeWithoutInvalids.Select(item => item.AttributeValue));
            }
        }

        [DataMember]
        public bool IsHiddenByScript { get; set; }

        [DataMember]
        public string LocalizedTextAttributeValue { get; set; }

        [DataMember]
        public Dictionary<string, string> TextAttributeValuesByLanguage { get; set; }

        private string _attributeValue;

        private int? _requirementStatus;

        private LogicAttributeValueSource _valueSource;

        private string _specialRequirement;

        private string _informationText;

        private bool _hasSpecialValuesAllowed;

        [DataMember]
        public Guid? ModifierID { get; set; }

        [DataMember]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// Forwards subscriptions to a private event, so PropertyChanged is raised only through
        /// SendPropertyChanged.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEvent += value;
            }
            remove
            {
                PropertyChangedEvent -= value;
            }
        }

        protected virtual void SendPropertyChanged(string propertyName = null)
        {
            PropertyChangedEvent?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private event System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;


        private event EventHandler<string> AttributeValueChanged;

        /// <summary>
        /// Counts direct dependents plus each one's own total recursively. For example, if A has
        /// dependents B and C, and B has dependent D, A's total is 2 + 1 + 0 = 3. An attribute
        /// reachable through two paths is counted once per path.
        /// </summary>
        public int TotalCountDependentAttributes => DependentConfiguratorAttributeInfos.Count + DependentConfiguratorAttributeInfos.Sum(item => item.TotalCountDependentAttributes);

        public int TotalCountInfluencingAttributes => InfluencingConfiguratorAttributeInfos.Count + InfluencingConfiguratorAttributeInfos.Sum(item => item.TotalCountInfluencingAttributes);

        /// <summary>
        /// Sum of the two recursive totals, so an attribute that appears in both trees is counted
        /// in each.
        /// </summary>
        public int TotalCountDependentAndInfluencingAttributes => TotalCountDependentAttributes + TotalCountInfluencingAttributes;
    }
}
