/*
 * Holds the runtime state of one configurator attribute on top of its master data: the current
 * value, the value before the last change, an optional snapshot, the value source, and the
 * validity and relevance flags. Each assignment to AttributeValue first records the previous
 * value, unless BeginUpdate is active. It then normalizes the value by attribute type and ends in
 * CheckValidity, which also recomputes relevance. Range attributes keep their value in sync with
 * the selection flags in RangeItems, so the stored string holds only values the range list
 * accepted. Defaults come from GetDefaultValue, with a fallback to the only selectable range item.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using LogicAttributeValueSource = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LogicAttributeValueSource;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class LogicAttribute
	{
        /// <summary>
        /// Backing value; IsValueEmpty and HasEqualAttributeValues read it directly instead of
        /// going through the property.
        /// </summary>
        private string attributeValue;
        /// <summary>
        /// Value before the last assignment, or before BeginUpdate; IsValueChanged and HasNewValue
        /// compare against it, and ResetToOldValue restores it.
        /// </summary>
        private string _attributeValueOld;
        /// <summary>
        /// Null means no snapshot is held; see IsSnapshotAttributeValueChanged.
        /// </summary>
        private string _attributeValueSnapshot;
        /// <summary>
        /// Explicit range expression; when it is null or empty the getter builds one from the
        /// configured bounds.
        /// </summary>
        private string numericRange;
        /// <summary>
        /// While true, the AttributeValue setter leaves _attributeValueOld untouched.
        /// </summary>
        private bool _isUpdating;
		public MasterDataLogicAttribute MasterDataLogicAttribute { get; set; }
		public DataAccess.Core.Configurator.SimpleConfiguratorAttribute ConfiguratorAttribute => MasterDataLogicAttribute.ConfiguratorAttribute;
		public string Name => ConfiguratorAttribute.Name;
		public LogicAttributeRangeItems RangeItems { get; set; } 
        public string NumericRange
        {
            get
            {
                // An explicitly set expression takes precedence over the configured bounds;
                // assigning null or "" brings back the derived form.
                if (!string.IsNullOrEmpty(numericRange))
                {
                    return numericRange;
                }
                // Example: From 1 and To 10 give ">=1 <=10"; only To 10 gives " <=10", trimmed to
                // "<=10"; no bounds give "", which CheckValidity treats as having no range.
                string result = "";
                if (ConfiguratorAttribute != null)
                {
                    if (ConfiguratorAttribute.RangeNumberFrom.HasValue)
                    {
                        result = string.Format(">={0}", ConfiguratorAttribute.RangeNumberFrom);
                    }

                    if (ConfiguratorAttribute.RangeNumberTo.HasValue)
                    {
                        result = string.Format("{0} <={1}", result, ConfiguratorAttribute.RangeNumberTo).Trim();
                    }
                }

                return result;
            }
            set
            {
                numericRange = value;
            }
        }
		public string SpecialRequirement {get; set; }
		public bool IsBidirectBuild { get; set; }
		public LogicAttributeValueSource ValueSource { get; set; }
		public int? RequirementStatus { get; set; }
		public string InformationText { get; set; }
		/// <summary>
		/// True for values the logic picked itself, either the configured default or the one
		/// remaining valid item.
		/// </summary>
		public bool IsSetByDefault => ValueSource == LogicAttributeValueSource.Default || ValueSource == LogicAttributeValueSource.OnlyOneValueValid;
		public bool HasSpecialValues
		{
			get
			{
				// Only range attributes can carry special values; every other type reports false.
				if (LogicAttributeType == LogicAttributeType.Range && RangeItems != null)
				{
					return RangeItems.Any(item => item.MasterDataLogicAttributeRangeItem?.IsSpecialValue ?? false);
				}
				return false;
			}
		}
		public bool IsProcessed { get; set; }
		/// <summary>
		/// Same comparison as HasNewValue.
		/// </summary>
		public bool IsValueChanged => AttributeValue != _attributeValueOld;
		public bool IsVisible { get; set; }
		public bool IsRelevant { get; set; }
		public bool IsMultiselect { get; set; }
		public bool IsViewOnly { get; set; }

		public bool IsValid { get; set; }
		
		public bool IsValueManually => ValueSource == LogicAttributeValueSource.ManuallyInput;
		public bool IsValueInherited => ValueSource == LogicAttributeValueSource.Inheritance;
		public bool IsValueSetByScript => ValueSource == LogicAttributeValueSource.Script;
		
		public bool IsNumericType => LogicAttributeType.EqualsAny(LogicAttributeType.NUMERIC_ONLY_ROUND_CHECK, LogicAttributeType.Numeric);

		public RuleHeader RuleHeader
		{
			get
			{
				return MasterDataLogicAttribute.RuleHeader;
			}
			set
			{
				MasterDataLogicAttribute.RuleHeader = value;
			}
		}
		public LogicRules AttributeLogicRules
		{
			get
			{
				return MasterDataLogicAttribute.AttributeLogicRules;
			}
			set
			{
				MasterDataLogicAttribute.AttributeLogicRules = value;
			}
		}

		public bool MustInheritValue
		{
			get
			{
				var logicAttributeData = ConfiguratorAttribute;
				if (logicAttributeData == null)
				{
					return false;
				}
				// Inheritance is stored as a number, and only 1 switches it on.
				return logicAttributeData.Inheritance == 1;
			}
		}

		public int? RuleNumberResult { get; set; }
		

		public bool IsMustFill => ConfiguratorAttribute != null && ConfiguratorAttribute.IsMustFill;

		public string LocalizedAttributeValue
		{
			get {
				string localizedValue = null;
				// The lookup uses the whole value string, so a multiselect value such as "A|B"
				// finds no item and falls back to the raw value.
				if (LogicAttributeType == LogicAttributeType.Range)
				{
					localizedValue = RangeItems?.GetLocalizedValueForAttributeValue(AttributeValue);
				}

				if (!string.IsNullOrEmpty(localizedValue))
				{
					return localizedValue;
				}
				return AttributeValue;
			}
		}

		public string AttributeGroupName
		{
			get
			{
				if (ConfiguratorAttribute.ConfiguratorAttributeGroup != null)
				{
					return ConfiguratorAttribute.ConfiguratorAttributeGroup.Name;
				}
				return "";
			}
		}

		/// <summary>
		/// Casts the first character of the stored type code to the enum; an empty type code throws
		/// here, and most members below branch on this value.
		/// </summary>
		public LogicAttributeType LogicAttributeType => (LogicAttributeType)ConfiguratorAttribute.AttributeType[0];

		public Guid? ModifierID { get; set; }
		public DateTime? ModifyDate { get; set; }

		public LogicAttribute(DataAccess.Core.Configurator.SimpleConfiguratorAttribute configuratorAttribute) {
            // Wraps the raw configurator attribute in new master data before the shared
            // initialization.
            this.MasterDataLogicAttribute = new MasterDataLogicAttribute(configuratorAttribute);
            Initialize();
		}


        public LogicAttribute(MasterDataLogicAttribute masterDataLogicAttribute)
        {
            this.MasterDataLogicAttribute = masterDataLogicAttribute;
            Initialize();
        }

        private void Initialize()
        {
            // Builds fresh runtime wrappers for the master range items, each selectable and
            // unselected; HasSpecialValuesAllowed starts false, so the next SetSelectable call
            // marks special values unselectable.
            RangeItems = new LogicAttributeRangeItems();
            if (MasterDataLogicAttribute.RangeItems != null)
            {
                foreach (var attributeValue in MasterDataLogicAttribute.RangeItems)
                {
                    RangeItems.Add(new LogicAttributeRangeItem(attributeValue));
                }
            }

            ValueSource = LogicAttributeValueSource.None;
            IsProcessed = false;
            IsVisible = true;
            IsRelevant = true;
            // MultiSelect is numeric and only 1 enables it; CheckValidity uses this flag to choose
            // how range values are tested.
            IsMultiselect = ConfiguratorAttribute.MultiSelect == 1;
            IsViewOnly = false;
        }

        public string AttributeValue
        {
            get
            {
                return attributeValue;
            }
            set
            {
                // Outside an update, each assignment first moves the current value into
                // _attributeValueOld, so change checks compare against the value just replaced.
                // Between BeginUpdate and EndUpdate, the value from before the update is kept
                // instead.
                if (!_isUpdating)
                {
                    SetAttributeValueUnchanged();
                }

                attributeValue = value;

                // Range values are pushed into the selection and read back, so unknown items drop
                // out and the order follows the range list: "X|A" with only A known becomes "A". A
                // null assignment leaves the previous selection, which is then read back as the
                // value.
                if (LogicAttributeType == LogicAttributeType.Range)
                {
                    RangeItems.SelectedValuesAsString = attributeValue;
                    attributeValue = RangeItems.SelectedValuesAsString;
                }
                else if (LogicAttributeType == LogicAttributeType.Text && attributeValue != null && attributeValue.Length > 120)
                {
                    // Keeps only the first 120 characters.
                    attributeValue = AttributeValue.Remove(120);
                }
                else if( LogicAttributeType == LogicAttributeType.NUMERIC_ONLY_ROUND_CHECK)
                {
                    // Values that don't parse are stored unchanged; parsed ones are replaced by
                    // the integer form from ConvertDoubleToInt.
                    double? numberUSFormat = AttributeValueConverter.ConvertTextToNumberUSFormat(attributeValue);
                    if(numberUSFormat != null)
                    {
                        int intValue = AttributeValueConverter.ConvertDoubleToInt((double)numberUSFormat);
                        attributeValue = intValue.ToString();
                    }
                }
                // Every assignment re-evaluates IsValid and IsRelevant.
                CheckValidity();
            }
        }

        public void CheckValidity(bool skipCheckRelevance = false)
        {
            // Starts valid; each branch below can only clear the flag.
            IsValid = true;

            // Null is accepted only for text attributes, whose own rule below decides.
            if (AttributeValue == null && LogicAttributeType != LogicAttributeType.Text)
            {
                IsValid = false;
            }
            else
            {
                switch (LogicAttributeType)
                {
                    case LogicAttributeType.Range:

                        if (IsMultiselect)
                        {
                            // Every '|'-separated part must name a range item that is currently
                            // selectable.
                            IsValid = RangeItems.AreAllValuesSelectable(AttributeValue.Split('|'));
                        }
                        else
                        {
                            IsValid = RangeItems.IsValueSelectable(AttributeValue);
                        }

                        break;

                    case LogicAttributeType.Numeric:
                    case LogicAttributeType.NUMERIC_ONLY_ROUND_CHECK:

                        // When either bound is configured, NumericRange is not empty, so bounded
                        // attributes are checked here through ExpressionComparer.
                        if (!string.IsNullOrEmpty(NumericRange))
                        {
                            IsValid = ExpressionComparer.IsNumericExpressionInRange(AttributeValue, NumericRange);
                        }
                        else
                        {
                            // Without any range, the empty string is rejected.
                            if (AttributeValue == "")
                            {
                                IsValid = false;
                                break;
                            }

                            double v;
                            if (!double.TryParse(ExpressionSubstituter.ConvertToLocalFormat(AttributeValue), out v))
                            {
                                break;
                            }

                            if (ConfiguratorAttribute.RangeNumberFrom != null && v < ConfiguratorAttribute.RangeNumberFrom)
                            {
                                IsValid = false;
                            }

                            if (ConfiguratorAttribute.RangeNumberTo != null && v > ConfiguratorAttribute.RangeNumberTo)
                            {
                                IsValid = false;
                            }
                        }

                        break;


                    case LogicAttributeType.Text:

                        // Optional text is valid whatever its content, including null or empty.
                        if (IsMustFill)
                        {
                            IsValid = !string.IsNullOrEmpty(AttributeValue);
                        }

                        break;
                }
            }

            // Callers pass true to keep IsRelevant as it is.
            if(!skipCheckRelevance)
            {
                SetRelevance();
            }
        }

        private void SetRelevance()
        {
            // A range attribute with no selectable item left is marked irrelevant, which excludes
            // it from LogicAttributes.CountInvalid; other types are always relevant.
            IsRelevant = true;
            if (LogicAttributeType == LogicAttributeType.Range)
            {
                if (RangeItems.CountSelectableItems == 0)
                {
                    IsRelevant = false;
                }
            }
        }


		public string Description => ConfiguratorAttribute.Description;

		public bool IsSpecialRequirementDisabled {get;set;}
		
        public bool IsFixed => ConfiguratorAttribute.IsFixed;


        public void SetAttributeValueUnchanged()
        {
            // After this call IsValueChanged and HasNewValue return false until the next
            // assignment of a different value.
            _attributeValueOld = AttributeValue;
        }

        public void ResetToOldValue()
        {
            // Goes through the setter, so outside an update the discarded value becomes the new
            // old value; for example, old "A" and current "B" end as current "A" and old "B".
            AttributeValue = _attributeValueOld;
        }

        public object GetDefaultValue()
        {
            if (LogicAttributeType == LogicAttributeType.Range)
            {
                // Range defaults are all values flagged IsDefault == 1, joined with '|' in
                // configured order; if there are none the result is null, and SetValueFromDefault
                // falls back.
                var defaultValues = ConfiguratorAttribute.ConfiguratorAttributeValues
                    .Where(attr => attr.IsDefault == 1)
                    .ToList();

                if (!defaultValues.Any())
                {
                    return null;
                }

                return string.Join("|", defaultValues.Select(defaultValue => defaultValue.AttributeValue));
            }

            // Text returns DefaultText and every other type returns the numeric default as is.
            if (LogicAttributeType == LogicAttributeType.Text)
            {
                return ConfiguratorAttribute.DefaultText;
            }

            return ConfiguratorAttribute.DefaultNumber;
        }

        public bool HasRules()
        {
            return AttributeLogicRules.Count > 0;
        }


        public Result SetValueFromDefault()
        {
            var defaultValue = GetDefaultValue();

            if (defaultValue != null)
            {
                // Only plain Numeric goes through the converter; a failed conversion returns the
                // error and leaves value and source unchanged, while NUMERIC_ONLY_ROUND_CHECK uses
                // ToString and relies on the setter's rounding.
                if (LogicAttributeType == LogicAttributeType.Numeric)
                {
                    var result = AttributeValueConverter.ConvertAttributeValueToString(defaultValue, LogicAttributeType);
                    if (!result.Successful)
                    {
                        return new Error(result);
                    }
                    AttributeValue = result.Value;
                }
                else
                {
                    AttributeValue = defaultValue.ToString();
                }

                // Set after the assignment because the setter doesn't touch ValueSource.
                ValueSource = LogicAttributeValueSource.Default;
            }
            else
            {
                // Without a default, the single remaining selectable item is used, if there is
                // one.
                SetValueFromRangeIfSingleItem();
            }

            // Runs even when nothing was assigned, so the flags match the current selectable
            // state.
            CheckValidity();
            return new Ok();
        }

        public void SetValueFromRangeIfSingleItem()
        {
            // Only exactly one selectable item counts; zero or several leave value and source as
            // they are.
            if (RangeItems.CountSelectableItems == 1)
            {
                AttributeValue = RangeItems.GetSingleRangeItem();
                ValueSource = LogicAttributeValueSource.OnlyOneValueValid;
            }
        }

        public bool HasRange()
        {
            return this.LogicAttributeType == LogicAttributeType.Range;
        }

        public void ResetValue()
        {
            // The empty string is assigned first and then marked unchanged, so the reset itself
            // doesn't count as a new value.
            AttributeValue = "";
            SetAttributeValueUnchanged();
            ValueSource = LogicAttributeValueSource.None;
            RangeItems.SetSelectableForAllItems(true);
            // Null brings back the range derived from the configured bounds.
            NumericRange = null;
        }

        public bool HasNewValue()
        {
            return AttributeValue != _attributeValueOld;
        }

        public bool HasNewLeadingAttributeValue()
        {
            // Setting a first value on an empty leading attribute doesn't count; only replacing an
            // existing value does.
            return ConfiguratorAttribute.IsLeading && HasNewValue() && !string.IsNullOrEmpty(_attributeValueOld);
        }

        public bool IsValueEmpty()
        {
            return string.IsNullOrEmpty(attributeValue);
        }

        public bool HasEqualAttributeValues(string[] checkValues)
        {
            // A null value compares as one empty entry; ContainsAll runs in both directions.
            var values = attributeValue == null ? new [] { String.Empty } : attributeValue.Split('|');
            return values.ContainsAll(checkValues) && checkValues.ContainsAll(values);
        }

        public override string ToString()
        {
            return string.Format("{0} [{1}]", Description, Name);
        }

        /// <summary>
        /// Snapshot des Attributwertes.
        /// </summary>
        public void SnapshotAttributeValue()
        {
            _attributeValueSnapshot = AttributeValue;
        }

        /// <summary>
        /// Überprüft, ob sich der Attributwert durch die Laufzeit geändert hat.
        /// </summary>
        public bool IsSnapshotAttributeValueChanged()
        {
            // Without a snapshot, or with a snapshot of a null value, this reports no change.
            return _attributeValueSnapshot != null && _attributeValueSnapshot != AttributeValue;
        }

        /// <summary>
        /// Entferne den Snapshot des Attributwertes.
        /// </summary>
        public void ClearSnapshotAttributeValue()
        {
            _attributeValueSnapshot = null;
        }

        /// <summary>
        /// Markiert den Wert als im Update befindlich.
        /// Als Folge wird der alte Wert für die Überprüfung nicht mit dem Setter des
        /// Attributwertes zurückgesetzt.
        /// </summary>
        public void BeginUpdate()
        {
            _isUpdating = true;
        }

        /// <summary>
        /// Kennzeichnet das Ende des Verfahren der Aktualisierung.
        /// </summary>
        public void EndUpdate()
        {
            // Later assignments overwrite the old value again; EndUpdate itself doesn't change it.
            _isUpdating = false;
        }
    }
}
