/*
 * Runtime wrappers for the allowed values of a range attribute. Each item carries IsSelectable,
 * meaning it may be chosen under the current rules, and IsSelected, meaning it is part of the
 * current value. The list matches items by exact AttributeValue string and uses '|' to separate
 * multiple values in both input and output. SetSelectableForValue turns selectability on and off
 * and keeps special values unselectable unless HasSpecialValuesAllowed is set. LogicAttribute's
 * value setter writes and reads SelectedValuesAsString.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class LogicAttributeRangeItem
    {
        public MasterDataLogicAttributeRangeItem MasterDataLogicAttributeRangeItem { get; set; }

        /// <summary>
        /// Null when no master item is set; ToString returns this, and SelectedValuesAsString
        /// builds its text from it.
        /// </summary>
        public string AttributeValue => MasterDataLogicAttributeRangeItem?.AttributeValue;
        public bool IsSelectable { get; set; }
        public bool IsSelected { get; set; }

        public override string ToString()
        {
            return AttributeValue;
        }

        public LogicAttributeRangeItem(SimpleConfiguratorAttributeValue configuratorAttributeValue)
        {
            this.MasterDataLogicAttributeRangeItem = new MasterDataLogicAttributeRangeItem(configuratorAttributeValue);
            IsSelectable = true;
            IsSelected = false;
        }

        public LogicAttributeRangeItem(MasterDataLogicAttributeRangeItem masterDataLogicAttributeRangeItem)
        {
            this.MasterDataLogicAttributeRangeItem = masterDataLogicAttributeRangeItem;
            IsSelectable = true;
            IsSelected = false;
        }
    }

    public class LogicAttributeRangeItems : List<LogicAttributeRangeItem>
    {
        public void SetSelectableForAllItems(bool selectable)
        {
            foreach (var attributeValue in this)
            {
                SetItemSelectable(attributeValue, selectable);
            }
        }

        private void SetItemSelectable(LogicAttributeRangeItem rangeItem, bool selectable)
        {
            // The special-value rule overrides the requested flag, so enabling all items still
            // leaves special values unselectable while HasSpecialValuesAllowed is false.
            if (!HasSpecialValuesAllowed && rangeItem.MasterDataLogicAttributeRangeItem.IsSpecialValue)
            {
                rangeItem.IsSelectable = false;
                return;
            }
            rangeItem.IsSelectable = selectable;
        }

        private LogicAttributeRangeItem FindByValue(string value)
        {
            // Exact, case-sensitive match; with duplicate values the first item in list order
            // wins.
            return Find(item => item.AttributeValue == value);
        }

        public bool SetSelectableForValue(string value, bool selectable)
        {
            // The keywords "alle" and "all" address every item.
            if (value == "alle" || value == "all")
            {
                SetSelectableForAllItems(selectable);
                return true;
            }

            // value must not be null; each part is matched on its own, and a part in US number
            // format that doesn't match directly is retried in local format.
            var values = value.Split('|');

            bool status = false;

            foreach (string singleValue in values)
            {
                LogicAttributeRangeItem rangeItem = FindByValue(singleValue);

                if (rangeItem == null)
                {
                    if (AttributeValueConverter.IsNumberUSFormat(singleValue))
                    {
                        rangeItem = FindByValue(ExpressionSubstituter.ConvertToLocalFormat(singleValue));
                    }
                }

                if (rangeItem != null)
                {
                    SetItemSelectable(rangeItem, selectable);
                    status = true;
                }
            }
            // True when at least one part matched an item; unknown parts are skipped silently.
            return status;
        }

        public int CountSelectableItems => this.Count(item => item.IsSelectable);

        public string GetSingleRangeItem()
        {
            // First selectable item in list order, or "" when none is selectable.
            LogicAttributeRangeItem rangeItem = Find(item => item.IsSelectable);
            if (rangeItem != null)
            {
                return rangeItem.AttributeValue;
            }
            return "";
        }

        private void ClearSelectionOfAllValues()
        {
            foreach (var attributeValue in this)
            {
                attributeValue.IsSelected = false;
            }
        }

        public bool SetSelectionForValue(string value)
        {
            LogicAttributeRangeItem rangeItem = FindByValue(value);
            bool status = true;
            if (rangeItem != null)
            {
                // An item that can't be combined with others clears every other selection and
                // returns false, which stops the setter's loop; "A|N|B" with N not multiselectable
                // selects only N.
                if (rangeItem.MasterDataLogicAttributeRangeItem.IsNotMultiselectable)
                {
                    ClearSelectionOfAllValues();
                    status = false;
                }

                rangeItem.IsSelected = true;
            }
            // Unknown values select nothing but still return true, so the loop goes on.
            return status;
        }

        public string SelectedValuesAsString
        {
            get
            {
                // Joined in list order, not in the order the values were given.
                return string.Join("|", this.Where(item => item.IsSelected));
            }
            set
            {
                // Null leaves the current selection unchanged.
                if (value == null)
                {
                    return;
                }
                string[] values = value.Split('|');
                // Earlier selections are cleared before the new set is applied.
                ClearSelectionOfAllValues();
                foreach (string singleValue in values)
                {
                    if (!SetSelectionForValue(singleValue))
                    {
                        break;
                    }
                }
            }
        }

        public bool IsValueSelectable(string attributeValue)
        {
            LogicAttributeRangeItem rangeItem = FindByValue(attributeValue);
            // Unknown values count as not selectable.
            return rangeItem != null && rangeItem.IsSelectable;
        }

        public bool AreAllValuesSelectable(string[] attributeValues)
        {
            foreach (string attributeValue in attributeValues)
            {
                if (!IsValueSelectable(attributeValue))
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsValueSelected(string attributeValue)
        {
            LogicAttributeRangeItem rangeItem = FindByValue(attributeValue);
            return rangeItem != null && rangeItem.IsSelected;
        }

        public Guid? GetIDForAttributeValue(string attributeValue)
        {
            LogicAttributeRangeItem rangeItem = FindByValue(attributeValue);
            return rangeItem?.MasterDataLogicAttributeRangeItem.AttributeValueID;
        }

        public bool ContainsValue(string attributeValue)
        {
            return FindByValue(attributeValue) != null;
        }

        public string GetLocalizedValueForAttributeValue(string attributeValue)
        {
            LogicAttributeRangeItem rangeItem = FindByValue(attributeValue);
            return rangeItem?.MasterDataLogicAttributeRangeItem.LocalizedAttributeValue;
        }

        /// <summary>
        /// Defaults to false; only SetItemSelectable reads it.
        /// </summary>
        public bool HasSpecialValuesAllowed { get; set; }
    }
}
