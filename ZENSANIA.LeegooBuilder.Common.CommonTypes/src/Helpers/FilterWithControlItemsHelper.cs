/*
 * Classifies filter control items by checking whether each is a project or a proposal item and
 * passing it to the matching filter helper. It also moves filter values between a
 * FilterControlItemValues dictionary and a user setting string. GetFilterValuesFromUserSettings
 * reads prefixed entries back into typed values. SetUserSettingsFromFilterValues writes them under
 * the same prefix in the text forms the reader expects: dates through the custom date string,
 * integer lists joined with "|", and AttributesWhere as Base64.
 * GetSystemCodesDataGroupNameForProperty resolves which system code data group, if any, backs a
 * possibly dotted property name.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public static class FilterWithControlItemsHelper
{
    // Checks if the specified control item corresponds to a "Project.Boolean" property or a "Proposal.Boolean" property
    public static bool IsBoolProperty(ControlItemBase controlItemBase)
    {
        // Project items are tested first. A control item that is neither a project nor a proposal
        // item is never a bool property. Unlike the other checks, this one passes the whole item
        // rather than its ControlName.
        if (controlItemBase is ProjectControlItem projectControlItem)
        {
            return ProjectFilterHelper.IsBoolProperty(projectControlItem);
        }

        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsBoolProperty(proposalControlItem);
        }

        return false;
    }

    // Checks if the specified control item corresponds to a "Project.DateTime" property or a "Proposal.DateTime" property
    public static bool IsDateTimeProperty(ControlItemBase controlItemBase)
    {
        if (controlItemBase is ProjectControlItem projectControlItem)
        {
            return ProjectFilterHelper.IsDateTimeProperty(projectControlItem.ControlName);
        }

        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsDateTimeProperty(proposalControlItem.ControlName);
        }

        return false;
    }

    // Checks if the specified control item corresponds to a "Project.CustomerID" property
    public static bool IsCustomerSelectionProperty(ControlItemBase controlItemBase)
    {
        if (controlItemBase is ProjectControlItem projectControlItem)
        {
            return ProjectFilterHelper.IsCustomerSelectionProperty(projectControlItem.ControlName);
        }

        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsCustomerSelectionProperty(proposalControlItem.ControlName);
        }

        return false;
    }

    // Checks if the specified control item corresponds to a "Project.SelectedSupplierID" property
    public static bool IsSupplierSelectionProperty(ControlItemBase controlItemBase)
    {
        if (controlItemBase is ProjectControlItem projectControlItem)
        {
            return ProjectFilterHelper.IsSupplierSelectionProperty(projectControlItem.ControlName);
        }

        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsSupplierSelectionProperty(proposalControlItem.ControlName);
        }

        return false;
    }

    // Checks if the specified control item corresponds to a "Proposal.Company3" property
    public static bool IsCompany3SelectionProperty(ControlItemBase controlItemBase)
    {
        // Company and currency checks exist only for proposal items, so a project item always
        // yields false.
        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsCompanySelectionProperty(proposalControlItem.ControlName, 3);
        }

        return false;
    }

    // Checks if the specified control item corresponds to a "Proposal.Company4" property
    public static bool IsCompany4SelectionProperty(ControlItemBase controlItemBase)
    {
        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsCompanySelectionProperty(proposalControlItem.ControlName, 4);
        }

        return false;
    }

    // Checks if the specified control item corresponds to a "Proposal.Currency" property
    public static bool IsCurrencyProperty(ControlItemBase controlItemBase)
    {
        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsCurrencyProperty(proposalControlItem.ControlName);
        }

        return false;
    }

    /// <summary>
    /// Each setting whose name starts with prefixFilter becomes one entry, keyed by the rest of the
    /// name. The type test asks checkPropertyType for Boolean, then DateTime, then Guid. When
    /// checkPropertyType is null, every value falls through to the AttributesWhere or plain string
    /// handling.
    /// </summary>
    internal static FilterControlItemValues GetFilterValuesFromUserSettings(string userSettingValue, string prefixFilter, Func<string, string, bool>? checkPropertyType)
    {
        StringListUserSettingsHandler stringListUserSettingsHandler = new(userSettingValue);
        FilterControlItemValues filterValues = new();
        foreach (string item in stringListUserSettingsHandler.GetNames().Where(item => item.StartsWith(prefixFilter)))
        {
            // Replace removes every occurrence of the prefix in the name, so prefix "Filter."
            // turns "Filter.State" into "State".
            string propertyName = item.Replace(prefixFilter, string.Empty);
            if (checkPropertyType != null && checkPropertyType(propertyName, "Boolean"))
            {
                filterValues.Add(propertyName, stringListUserSettingsHandler.GetValueAsBool(item));
            }
            else if (checkPropertyType != null && checkPropertyType(propertyName, "DateTime"))
            {
                filterValues.Add(propertyName, CommonUtils.ConvertCustomValueStringToDateTime(stringListUserSettingsHandler.GetValue(item)));
            }
            else if (checkPropertyType != null && checkPropertyType(propertyName, "Guid"))
            {
                // A Guid that does not parse adds no entry at all, so the key is missing rather
                // than null.
                if (Guid.TryParse(stringListUserSettingsHandler.GetValue(item), out Guid guid))
                {
                    filterValues.Add(propertyName, guid);
                }
            }
            else if (propertyName == "AttributesWhere")
            {
                // SetUserSettingsFromFilterValues stores AttributesWhere Base64-encoded. It is
                // decoded here and skipped when it decodes to null or empty.
                string? base64 = stringListUserSettingsHandler.GetValue(item).Base64ToString();
                if (!string.IsNullOrEmpty(base64))
                {
                    filterValues.Add(propertyName, base64);
                }
            }
            else
            {
                string stringValue = stringListUserSettingsHandler.GetValue(item);
                // A value containing "|" becomes a list of integers, and parts that do not parse
                // are dropped, so "1|x|3" gives [1, 3]. A value without "|", even "5", stays a
                // string.
                if (stringValue.Contains('|'))
                {
                    List<int> intList = new();
                    foreach (string intString in stringValue.Split("|").ToList())
                    {
                        if (int.TryParse(intString, out int intValue))
                        {
                            intList.Add(intValue);
                        }
                    }

                    filterValues.Add(propertyName, intList);
                }
                else
                {
                    filterValues.Add(propertyName, stringValue);
                }
            }
        }

        return filterValues;
    }

    /// <summary>
    /// Writes each dictionary entry under prefixFilter plus its key, converting values into the
    /// text forms GetFilterValuesFromUserSettings parses. Only dictionary entries are written, so
    /// IncludeMasterProject is not stored here. A null dictionary writes nothing.
    /// </summary>
    internal static void SetUserSettingsFromFilterValues(FilterControlItemValues filterValues, StringListUserSettingsHandler stringListUserSettingsHandler, string prefixFilter, Func<string, bool>? isDateTimeProperty)
    {
        if (filterValues == null)
        {
            return;
        }

        foreach (KeyValuePair<string, object> keyValuePair in filterValues)
        {
            object value = keyValuePair.Value;

            if (isDateTimeProperty != null && isDateTimeProperty(keyValuePair.Key))
            {
                // Date detection uses isDateTimeProperty. When it is null, date values are passed
                // on unconverted.
                value = CommonUtils.ConvertCustomValueDateTimeToString(value as DateTime?);
            }

            if (value is List<int> intList)
            {
                // Integer lists are joined with "|", so [1, 3] gives "1|3", matching the split on
                // read.
                value = string.Join("|", intList);
            }

            if (keyValuePair.Key == "AttributesWhere")
            {
                //if set swap to base64 before saving because of special chars and new lines
                if (value is string s)
                {
                    value = s.StringToBase64();
                }
            }

            stringListUserSettingsHandler.Add(prefixFilter + keyValuePair.Key, value);
        }
    }

    /// <summary>
    /// A dotted name is re-scoped before the lookup. A first part equal to one of
    /// companyPropertyNames switches to the Company category, and "Project" switches to the Project
    /// category; in both cases the second part becomes the property name, so "Project.Status" looks
    /// up Status under Project. Parts after the second are ignored. Returns the data group name
    /// when the system code properties map that category and name to a system code, otherwise null.
    /// </summary>
    internal static string? GetSystemCodesDataGroupNameForProperty(string propertyName, SysCodeProperties sysCodeProperties, SysCodePropertyCategory category, params object[] companyPropertyNames)
    {
        if (propertyName.Contains("."))
        {
            string[] splitArray = propertyName.Split(".");
            if (splitArray.Length > 1 && splitArray[0].EqualsAny(companyPropertyNames))
            {
                category = SysCodePropertyCategory.Company;
                propertyName = splitArray[1];
            }

            if (splitArray.Length > 1 && splitArray[0].Equals("Project"))
            {
                category = SysCodePropertyCategory.Project;
                propertyName = splitArray[1];
            }
        }

        if (sysCodeProperties.RepresentsSysCode(category, propertyName, out string dataGroupName, out _))
        {
            return dataGroupName;
        }

        return null;
    }

    // Checks if the specified control item has "State" filter logic with radio buttons " ", "Ja" and "Nein"
    public static bool IsThreeStateFilterProperty(ControlItemBase controlItemBase)
    {
        // Only proposal items have three-state filter logic, so any other item yields false.
        if (controlItemBase is ProposalControlItem proposalControlItem)
        {
            return ProposalFilterHelper.IsThreeStateFilterProperty(proposalControlItem.ControlName);
        }

        return false;
    }
}

/// <summary>
/// Filter values keyed by property name, holding the bool, date, Guid, string or List&lt;int&gt;
/// values GetFilterValuesFromUserSettings produces, plus one flag kept outside the dictionary.
/// </summary>
public class FilterControlItemValues : Dictionary<string, object>
{
    public FilterControlItemValues()
    {
    }

    /// <summary>
    /// Copies the given entries only. IncludeMasterProject is not copied and starts null.
    /// </summary>
    public FilterControlItemValues(IEnumerable<KeyValuePair<string, object>> dictionary)
        : base(dictionary)
    {
    }

    /// <summary>Whether the project list also shows the master projects; null counts as no.</summary>
    public bool? IncludeMasterProject { get; set; }
}
