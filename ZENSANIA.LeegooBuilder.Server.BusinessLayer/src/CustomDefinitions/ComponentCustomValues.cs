using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;

/// <summary>Class ComponentCustomValues.</summary>
/// <seealso cref="ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.IComponentCustomValues" />
[IsScriptRelevant]
public class ComponentCustomValues : IComponentCustomValues
{
    private readonly ConfigurationItem _configurationItem;
    private readonly CustomDefinitionsService _customDefinitionsService;

    /// <summary>Initializes a new instance of the <see cref="ComponentCustomValues" /> class.</summary>
    public ComponentCustomValues(ConfigurationItem configurationItem, CustomDefinitionsService customDefinitionsService)
    {
        _configurationItem = configurationItem;
        _customDefinitionsService = customDefinitionsService;
    }

    /// <summary>Indexer.</summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns>System.String.</returns>
    public CustomValueType this[string propertyName]
    {
        // Reading an unknown name does not return null: GetCustomDefinitionValue throws
        // NotSupportedException when neither a stored value nor a component definition matches.
        get => (CustomValueType)GetCustomDefinitionValue(propertyName)?.StringValue;
        set
        {
            // Looking up a name that has a definition but no stored value adds a new value item to
            // the configuration item, even before any type check runs.
            var customDefinitionValue = GetCustomDefinitionValue(propertyName);
            if (customDefinitionValue == null)
                return;

            // A null value skips the type check, so null is always accepted and leads to the
            // delete path below.
            if (value != null && !CheckDataType(customDefinitionValue, value.AssociatedType))
            {
                throw new NotSupportedException($"Wrong data type ({value.AssociatedType}) used to set value on property '{propertyName}' of configuration item!");
            }

            // The string is stored before the delete or resurrect step, so a deleted item still
            // carries the new StringValue.
            customDefinitionValue.StringValue = (string)value;
            // when component according builder scripts assign the value to emtpy string then component CustomDefinition.PropertyValueSource = 'NotOverwrittable' (48)
            if (value == null)
            {
                // Null marks the item deleted and pins its source to NotOverwrittable, so later
                // element-based initialisation sees it as fixed.
                customDefinitionValue.MarkAsDeleted();
                customDefinitionValue.PropertyValueSource = PropertyValueSource.None;
            }
            else
            {
                // A non-null value brings back an item deleted earlier in the same change set.
                ResurrectDeletedCustomDefinitionValue(customDefinitionValue);
            }
        }
    }

    /// <summary>Gets the property value sources.</summary>
    /// <value>The property value sources.</value>
    public Dictionary<string, PropertyValueSource> PropertyValueSources
    {
        get
        {
            // Returns null rather than an empty dictionary when the item has no value collection;
            // callers must handle both.
            if (_configurationItem.ComponentCustomDefinitionValues == null)
                return null;

            var dictionary = new Dictionary<string, PropertyValueSource>();
            foreach (var customDefinitionValueItem in _configurationItem.ComponentCustomDefinitionValues)
            {
                // Items with no source are left out, so the dictionary may hold fewer entries than
                // the collection.
                if (customDefinitionValueItem.PropertyValueSource != null)
                {
                    // Dictionary.Add throws on a duplicate key, so two value items with the same
                    // property name make this getter fail.
                    dictionary.Add(customDefinitionValueItem.CustomPropertyName, (PropertyValueSource)customDefinitionValueItem.PropertyValueSource);
                }
            }

            return dictionary;
        }
    }

    private ComponentCustomDefinitionValueItem GetCustomDefinitionValue(string propertyName)
    {
        bool found = false;

        // Names match without regard to case, so "Width" and "WIDTH" resolve to the same item.
        ComponentCustomDefinitionValueItem 
            customDefinitionValue = _configurationItem.ComponentCustomDefinitionValues?.FirstOrDefault(item => item.ComponentCustomDefinitionItem.CustomPropertyName.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase));
        if (customDefinitionValue != null)
            found = true;

        if (!found)
        {
            // look up definition custom
            // recreate custom value that was deleted before from the component but setting in designer

            // retrieve BaseCustomDefinitionInfo
            ComponentCustomDefinitionItem
                componentDefinitionItem = _customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component).SingleOrDefault(item => item.CustomPropertyName.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase))?.Item as ComponentCustomDefinitionItem;
            if (componentDefinitionItem != null)
            {
                // create set new "artificial" custom value 
                customDefinitionValue = new ComponentCustomDefinitionValueItem
                                        {
                                            ConfigurationItem = _configurationItem,
                                            ComponentCustomDefinitionID = Guid.Empty,
                                            ComponentCustomDefinitionItem = componentDefinitionItem,
                                            ComponentCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                                        };
                found = true;

                // The collection is created lazily so that a configuration item without values can
                // still take a new one.
                if (_configurationItem.ComponentCustomDefinitionValues == null)
                    _configurationItem.ComponentCustomDefinitionValues = new ComponentCustomDefinitionValues();
                _configurationItem.ComponentCustomDefinitionValues.Add(customDefinitionValue);
            }
        }

        if (found)
        {
            return customDefinitionValue;
        }

        // Reached only when no stored value and no component definition exist for the name.
        throw new NotSupportedException("Unable to set value on property " + propertyName + " of configuration item!");
    }

    /// <summary>
    /// Compares the definition's data type string with the runtime type of the value being
    /// assigned.
    /// </summary>
    private bool CheckDataType(ComponentCustomDefinitionValueItem customDefinitionValueItem, Type associatedType)
    {
        var customDataType = customDefinitionValueItem.ComponentCustomDefinitionItem.CustomDataType;
        if (customDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.String))
        {
            return associatedType == typeof(string);
        }
        if (customDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Numeric))
        {
            // Numeric also accepts int, while Integer accepts only int; a double on an Integer
            // field is rejected.
            return associatedType == typeof(double) || associatedType == typeof(int);
        }
        if (customDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Integer))
        {
            return associatedType == typeof(int);
        }
        if (customDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Date) || customDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.DateTime))
        {
            return associatedType == typeof(DateTime);
        }
        if (customDataType == CommonUtils.EnumToString(CustomDefinitionFieldDataType.Bool))
        {
            return associatedType == typeof(bool);
        }
        // Data types not listed here accept any runtime type.
        return true;
    }

    /// <summary>
    /// Assigns the value but only if customValue is assigned or (only if pxExecutionOrderManagementOptions is not null and pxExecutionOrderManagementOptions.InitializeEmptyCustomValues is true ),
    /// will first propertyName will be compare the with element custom values and (only if pxExecutionOrderManagementOptions is not null and pxExecutionOrderManagementOptions.UseElementCustomValueForInitializationIfHasTheSameName is true)
    /// it will initialized with data from element custom value.
    /// </summary>
    /// <param name="propertyName">Name of the property.</param>
    /// <param name="value">The value.</param>
    /// <param name="propertyValueSource">The parameter is designed to indicate if the value for property was directly assigned during the specification execution or not necessary, if not is null.</param>
    /// <returns>System.String.</returns>
    public string AssignValue(string propertyName, string value, PropertyValueSource? propertyValueSource)
    {
        var customDefinitionValue = GetCustomDefinitionValue(propertyName);
        if (customDefinitionValue == null)
            return null;
        // A null value first tries to copy the element's value; this returns null only when such a
        // copy was made. Otherwise null goes on and deletes the value.
        if (value == null && InitializeFromElementCustomDefinitionValue(_configurationItem.Element, propertyName))
        {
            return null;
        }
        SetCustomDefinitionValue(customDefinitionValue, value, propertyValueSource);
        return customDefinitionValue.StringValue;
    }

    private void SetCustomDefinitionValue(ComponentCustomDefinitionValueItem customDefinitionValue, string value, PropertyValueSource? propertyValueSource)
    {
        customDefinitionValue.StringValue = value;

        if (value == null)
        {
            customDefinitionValue.MarkAsDeleted();
            customDefinitionValue.PropertyValueSource = PropertyValueSource.None;
        }
        else
        {
            ResurrectDeletedCustomDefinitionValue(customDefinitionValue);

            // A null source keeps whatever source the item already had.
            if (propertyValueSource != null)
            {
                customDefinitionValue.PropertyValueSource = propertyValueSource;
            }
        }
    }

    private static void ResurrectDeletedCustomDefinitionValue(ComponentCustomDefinitionValueItem customDefinitionValue)
    {
        if (customDefinitionValue.ChangeTracker.State != ObjectState.Deleted)
            return;

        // Items with original values existed in storage and become Modified; items without them
        // were never stored and become Added again.
        if (customDefinitionValue.ChangeTracker.OriginalValues.Count > 0)
            customDefinitionValue.MarkAsModified();
        else
            customDefinitionValue.MarkAsAdded();
    }

    /// <summary>
    /// <para>if propertyName is null then it will copy to elementCustomDefinitionValueItem.StringValue all elements component custom definition values from element Element custom definition values with the same propertyName
    /// </para>
    /// <para>    only if element custom value has not empty string
    /// </para>
    /// <para>    and element custom value is the instance of ElementCustomDefinitionValueItem type
    /// </para>
    /// <para>    and the component custom value is of numeric type
    /// </para>
    /// <para>    and element custom value data type is not numeric type and has number format
    /// </para>
    /// <para>or if both types are of the same type (for instance a string)
    /// </para>
    /// <para>if propertyName is not null then it will get all element component custom definition values which has propertyName equal as the param assign from nearest parent the apropriate value (the apropriate means that the numeric type of custom component type can based on number formatted custom element item type)
    /// </para>
    /// <para>only if element custom value has not empty string
    /// </para>
    /// <para>    and element custom value is the instance of ElementCustomDefinitionValueItem type
    /// </para>
    /// <para>    and the component custom value is of numeric type
    /// </para>
    /// <para>    and element custom value data type is not numeric type and has number format
    /// </para>
    /// <para>or if both types are of the same type (for instance a string)
    /// </para>
    /// </summary>
    /// <param name="element"></param>
    /// <param name="propertyName"></param>
    /// <returns>if elementCustomDefinitionValueItem.StringValue is not empty | null then the values will be nonempty</returns>
    public bool InitializeFromElementCustomDefinitionValue(Element element, string propertyName)
    {
        // Only component definitions linked to an element definition take part.
        var definitions = _customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component)
            .Where(item => item is ComponentBaseCustomDefinitionInfo { ElementCustomDefinitionID: { } })
            .Select(item => item as ComponentBaseCustomDefinitionInfo)
            .ToList();

        if (!definitions.Any())
            return false;

        var elementCustomDefinitionValues = element?.ElementCustomDefinitionValues;
        if (elementCustomDefinitionValues == null || !elementCustomDefinitionValues.Any())
            return false;

        var ret = false;
        foreach (var componentBaseCustomDefinitionInfo in definitions)
        {
            // A null or empty propertyName processes every linked definition; otherwise only an
            // exact, case-sensitive name match, unlike the case-insensitive lookup above.
            if (!string.IsNullOrEmpty(propertyName))
            {
                if (componentBaseCustomDefinitionInfo.CustomPropertyName != propertyName)
                    continue;
            }

            var elementCustomDefinitionValueItem = elementCustomDefinitionValues.FirstOrDefault(item => item.ElementCustomDefinitionID == componentBaseCustomDefinitionInfo.ElementCustomDefinitionID);

            // Empty or missing element values never overwrite the component value.
            if (!string.IsNullOrEmpty(elementCustomDefinitionValueItem?.StringValue))
            {
                if (CanSetCustomValueFromElementCustomValue(componentBaseCustomDefinitionInfo, elementCustomDefinitionValueItem, elementCustomDefinitionValueItem.StringValue))
                {
                    // Values copied from the element are marked NotOverwrittable.
                    SetCustomDefinitionValue(GetCustomDefinitionValue(componentBaseCustomDefinitionInfo.CustomPropertyName), elementCustomDefinitionValueItem.StringValue, PropertyValueSource.None);
                    ret = true;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Matching data types always pass. A text component accepts any element value; a numeric one
    /// needs a US-formatted number, for example "1234.5".
    /// </summary>
    private bool CanSetCustomValueFromElementCustomValue(BaseCustomDefinitionInfo baseCustomDefinitionInfo, ElementCustomDefinitionValueItem elementCustomDefinitionValueItem, string stringValue)
        => baseCustomDefinitionInfo.CustomDataType == elementCustomDefinitionValueItem.CustomDataType ||
        (baseCustomDefinitionInfo.IsText?true: baseCustomDefinitionInfo.IsNumericType && AttributeValueConverter.IsNumberUSFormat(stringValue));
}
