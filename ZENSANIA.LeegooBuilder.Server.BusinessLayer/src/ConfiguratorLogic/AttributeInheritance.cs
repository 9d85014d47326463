using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.AttributeConfiguration;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using GlobalAttribute = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.GlobalAttribute;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class AttributeInheritance
    {
        // Const parameter for property name
        internal const string PropertyNameValue               = "VALUE";
        internal const string PropertyNameSpecialRequirement  = "SPECIALREQUIREMENT";
        internal const string PropertyNameDescription         = "DESCRIPTION";
        internal const string PropertyNameGroup               = "GROUP";
        internal const string PropertyNameQuantity            = "QUANTITY";
        internal const string PropertyNameUnit                = "UNIT";
        internal const string PropertyNameValue2              = "VALUE2";
        internal const string PropertyNameUnit2              = "UNIT2";
        internal const string PropertyNameValueC              = "VALUEC";
        internal const string PropertyNameInformation         = "INFORMATION";
        /// <summary>
        /// Not a property name: a trailing ".DOWN" on an expression switches the search from the
        /// ancestors to the descendants of the start item.
        /// </summary>
        internal const string ExpressionFlagDown              = "DOWN";
        internal const string PropertyNameBaseValue           = "BASEVALUE";

        /// <summary>
        /// Every search starts from this item, and alias lookups read its AttributeInheritance
        /// expression.
        /// </summary>
        private readonly ConfigurationItem _startConfigurationItem;
        /// <summary>
        /// Supplies the repositories used to load attributes, values, dictionaries and configurator
        /// data on demand.
        /// </summary>
        private readonly IIdentityService _identityService;

        public AttributeInheritance(IIdentityService identityService, ConfigurationItem startConfigurationItem)
        {
            this._identityService = identityService;
            this._startConfigurationItem = startConfigurationItem;
        }

        /// <summary>
        /// Returns true when a matching attribute was found and the property was projected;
        /// foundValue holds the string result and globalAttributeOutParameter the detailed parts.
        /// conversionUnits is only consulted for VALUE2 and UNIT2. The out parameter is assigned
        /// first, so callers get an object with at least DataType set even when false is returned.
        /// </summary>
        public bool FindInheritedValue(
            string attributeExpression, out string foundValue,
            bool startAtParent, string language, out GlobalAttributeOutParameter globalAttributeOutParameter,
            List<UnitsItem>? conversionUnits = null)
        {
            foundValue = "";
            bool down = false;

            var globAttrOut = new GlobalAttributeOutParameter();
            globalAttributeOutParameter = globAttrOut;

            // downIndex is the position of the dot before a case-insensitive "DOWN" suffix, or -1.
            // For "Color.DOWN" (length 10) it is 10 - 5 = 5.
            int downIndex = attributeExpression.EndsWith("." + ExpressionFlagDown,
                                                         StringComparison.OrdinalIgnoreCase)
                          ? attributeExpression.Length
                            - ("." + ExpressionFlagDown).Length
                          : -1;
            if (downIndex > -1)
            {
                var attrName = attributeExpression.Substring(0, downIndex);
                // A bare name before ".DOWN" gets the default VALUE property, so "Color.DOWN"
                // becomes "Color.VALUE.DOWN" and still has the DOWN flag as its last part.
                if (!attrName.Contains("."))
                    attrName += ".VALUE";

                attrName     += "." + ExpressionFlagDown;
                attributeExpression = attrName;
            }

            // Without a property the expression defaults to VALUE, e.g. "Width" becomes
            // "Width.VALUE".
            if (!attributeExpression.Contains("."))
                attributeExpression += ".VALUE";

            var attributeExpressionparts = attributeExpression.Split('.').ToList();
            // Expressions whose dot-separated part count is not among 2, 3 or 4 are rejected, e.g.
            // "A.B.C.D.E" with five parts.
            if (!attributeExpressionparts.Count.EqualsAny(new object[] { 2, 3, 4 }))
                return false;

            // The DOWN flag is stripped again before parsing, so the parser only sees name,
            // property and optional configurator; "Color.VALUE.DOWN" turns into "Color.VALUE" with
            // down set.
            if (attributeExpressionparts.Last().Equals(
                    ExpressionFlagDown, StringComparison.CurrentCultureIgnoreCase))
            {
                down = true;
                attributeExpressionparts.Remove(attributeExpressionparts.Last());
                attributeExpression = string.Join(".", attributeExpressionparts);
            }

            var parseResult = AttributeExpressionParser.Parse(attributeExpression);
            if (!parseResult.Successful)
                return false;

            var attributeExpr = parseResult.Value;

            var datatyp = string.Empty;
            // datatyp receives the VariableDataType of the first matching attribute, or stays
            // empty when nothing matched.
            var foundGlobalAttributes = FindInheritedGlobalAttributes(
                _startConfigurationItem, attributeExpr.Attribute, attributeExpr.Configurator,
                startAtParent, out datatyp, down);
            globalAttributeOutParameter.DataType = datatyp;

            // Null means no item on the searched path had a matching attribute.
            if (foundGlobalAttributes == null)
                return false;

            globAttrOut.ValueFormat = string.Empty;

            // For real and integer attributes in the imperial system, VALUE and UNIT are
            // redirected to the VALUE2 and UNIT2 branches, which use the conversion units. The
            // exact upper-case names are compared here, while the switch below upper-cases the
            // property first.
            if (globalAttributeOutParameter.DataType == "R"
             || globalAttributeOutParameter.DataType == "I")
            {
                if (DocumentHelperClass.SystemOfUnitsImperialOrMetric?.ToString()
                    == DocumentGeneratorSystemOfUnitsEnums.SystemOfUnit.Imperial.ToString())
                {
                    if (attributeExpr.Property.Equals(PropertyNameValue))
                        attributeExpr.Property = PropertyNameValue2;

                    if (attributeExpr.Property.Equals(PropertyNameUnit))
                        attributeExpr.Property = PropertyNameUnit2;
                }
            }

            if (foundGlobalAttributes.Count > 0)
            {
                var firstGlobalAttribute = foundGlobalAttributes.First();

                // A property that matches no case leaves foundValue empty but still returns true,
                // and ResultValue is then filled by the helper call after the switch.
                switch (attributeExpr.Property.ToUpper())
                {
                    case PropertyNameValue:
                    case PropertyNameBaseValue:
                        // SpecialRequirement for Value or BaseValue
                        if (!firstGlobalAttribute.SpecialRequirement.IsNullOrEmpty())
                        {
                            // Only the first attribute decides whether special requirements are
                            // reported; all of them are then joined, empty ones included, so three
                            // attributes with "A", "" and "B" give "A||B".
                            globalAttributeOutParameter.SpecialRequirement = string.Join(
                                "|",
                                foundGlobalAttributes.Select(
                                    attr => attr.SpecialRequirement));
                        }

                        // Multi-value attributes produce one string, e.g. matches with values
                        // "Red" and "Blue" give "Red|Blue"; the descriptions are joined in the
                        // same order.
                        foundValue = string.Join(
                            "|",
                            foundGlobalAttributes.Select(
                                attr => attr.AttributeValue));
                        globAttrOut.Value = foundValue;
                        globAttrOut.ValueDescription = string.Join(
                            "|",
                            foundGlobalAttributes.Select(
                                attr => attr.AttributeValueDescription));

                        // Format
                        if (firstGlobalAttribute?.VariableDataType == "I" ||
                            firstGlobalAttribute?.VariableDataType == "R")
                        {
                            // The configurator attribute is loaded by its ID, which must be set,
                            // so that the number format defined there becomes ValueFormat.
                            firstGlobalAttribute.ConfiguratorAttribute =
                                _identityService.Repository<IConfiguratorAttributesRepository>()
                                    .LoadByPrimaryKey(firstGlobalAttribute.ConfiguratorAttributeID.Value);
                            globAttrOut.ValueFormat = firstGlobalAttribute?.ConfiguratorAttribute?.Format ?? string.Empty;
                        }
                        else
                        {
                            globAttrOut.ValueFormat = string.Empty;
                        }

                        // Value description for selection fields
                        globAttrOut.AttributeValueDescriptionsByLanguage = new Dictionary<string, Dictionary<string, string>>();
                        // Selection ("S") values are reordered to the configured sequence, and the
                        // joined value and description are rebuilt from that order.
                        if (firstGlobalAttribute.VariableDataType == "S" &&
                            foundGlobalAttributes.Count() > 1)
                        {
                            // Sorting keeps only values that appear in the configured value list,
                            // so unknown values drop out of the rebuilt string.
                            foundGlobalAttributes =
                                AttributeInheritance.SortMultiSelectValue(
                                    _identityService,
                                    foundGlobalAttributes,
                                    firstGlobalAttribute);

                            foundValue = string.Join(
                                "|",
                                foundGlobalAttributes.Select(
                                    attr => attr.AttributeValue));
                            globAttrOut.Value =
                                foundValue;
                            globAttrOut.ValueDescription = string.Join(
                                "|",
                                foundGlobalAttributes.Select(
                                    attr => attr.AttributeValueDescription));
                        }

                        // Per-language descriptions are only built for string attributes and not
                        // for BASEVALUE. Attributes that already carry a description dictionary
                        // are skipped, which makes repeated lookups reuse earlier results.
                        if ((attributeExpr.Property.ToUpper() != PropertyNameBaseValue)
                            && firstGlobalAttribute.IsStringDataType)
                        {
                            foreach (var globalAttribute in
                                foundGlobalAttributes.Where(
                                    item => item.AttributeValueDescriptionsByLanguage == null))
                            {
                                // Read attribute_value_id in some cases when inheritance works happens without configurator dialog. (the format-compare-variants)
                                if (!globalAttribute.AttributeValueID.HasValue && globalAttribute.IsStringDataType)
                                {
                                    // The value ID is recovered by matching the attribute's value
                                    // text against the configured values of its attribute; without
                                    // a match the ID stays unset and no dictionary is loaded.
                                    var attributeValues = _identityService.Repository<IConfiguratorAttributeValuesRepository>()
                                                                          .LoadByAttributeID(globalAttribute.ConfiguratorAttributeID.Value);
                                    ConfiguratorAttributeValue attributeValue = null;
                                    if (globalAttribute?.AttributeValue != null)
                                    {
                                        attributeValue = attributeValues.FirstOrDefault(x => x.AttributeValue == globalAttribute.AttributeValue);
                                    }

                                    if (attributeValue != null)
                                    {
                                        globalAttribute.AttributeValueID = attributeValue.AttributeValueID;
                                    }
                                }

                                ConfiguratorAttributeValueDictionary attributeValueDictionary = null;
                                if (globalAttribute?.AttributeValueID != null)
                                {
                                    attributeValueDictionary =
                                        _identityService
                                            .Repository<IConfiguratorAttributeValueDictionaryRepository>()
                                            .Load(globalAttribute.AttributeValueID.Value);
                                }

                                // An empty dictionary is assigned even when no dictionary entries
                                // exist, so the attribute counts as processed and is skipped on
                                // later calls.
                                globalAttribute.AttributeValueDescriptionsByLanguage = new Dictionary<string, string>();
                                if (attributeValueDictionary != null)
                                {
                                    // Entries without a description fall back to the raw attribute
                                    // value. A language that appeared twice in the dictionary
                                    // would make Add throw.
                                    foreach (ConfiguratorAttributeValueDictionaryEntry dictionaryEntry in attributeValueDictionary)
                                    {
                                        if (!string.IsNullOrEmpty(dictionaryEntry.Description))
                                        {
                                            globalAttribute.AttributeValueDescriptionsByLanguage.Add(dictionaryEntry.Language, dictionaryEntry.Description);
                                        }
                                        else
                                        {
                                            globalAttribute.AttributeValueDescriptionsByLanguage.Add(dictionaryEntry.Language, globalAttribute.AttributeValue);
                                        }
                                    }
                                }
                            }
                        }

                        // The per-attribute descriptions are regrouped by language into
                        // value-to-description maps. For example, "Red" and "Blue" with English
                        // texts give one "en" entry that maps "Red" and "Blue" to their texts.
                        foreach (var globalAttribute in foundGlobalAttributes)
                        {
                            if (globalAttribute?.AttributeValueDescriptionsByLanguage != null)
                            {
                                foreach (KeyValuePair<string, string> kv in globalAttribute?.AttributeValueDescriptionsByLanguage)
                                {
                                    Dictionary<string, string> values;

                                    if (globAttrOut.AttributeValueDescriptionsByLanguage.TryGetValue(kv.Key, out values))
                                    {
                                        // Add throws if two found attributes share the same value
                                        // within one language.
                                        values.Add(globalAttribute.AttributeValue, kv.Value);
                                    }
                                    else
                                    {
                                        // The first value of a language creates its map; an empty
                                        // description is replaced by the value itself.
                                        if (!string.IsNullOrEmpty(kv.Value))
                                            values = new Dictionary<string, string> { { globalAttribute.AttributeValue, kv.Value } };
                                        else
                                            values = new Dictionary<string, string> { { globalAttribute.AttributeValue, globalAttribute.AttributeValue } };

                                        globAttrOut.AttributeValueDescriptionsByLanguage.Add(kv.Key, values);
                                    }
                                }
                            }
                        }

                        break;

                    case PropertyNameSpecialRequirement:
                        // Unlike the VALUE case, empty special requirements are filtered out here,
                        // so "", "X" and "Y" give "X|Y".
                        foundValue = string.Join(
                            "|",
                            foundGlobalAttributes
                               .Where(
                                    item => !string.IsNullOrEmpty(
                                        item.SpecialRequirement))
                               .Select(attr => attr.SpecialRequirement));
                        globAttrOut.SpecialRequirement = foundValue;
                        break;

                    case PropertyNameDescription:
                        // Description comes from the first matching attribute only.
                        foundValue = firstGlobalAttribute.Description;
                        globAttrOut.Description = foundValue;

                        // The new dictionary is replaced at once, so the output ends up holding
                        // the first attribute's own dictionary object, which may be null.
                        globAttrOut.DescriptionsByLanguage = new Dictionary<string, string>();
                        globAttrOut.DescriptionsByLanguage = firstGlobalAttribute.DescriptionsByLanguage;
                        break;

                    case PropertyNameGroup:
                        // This relies on ConfiguratorAttribute and its group already being set on
                        // the first attribute, because this branch loads neither.
                        foundValue = firstGlobalAttribute.ConfiguratorAttribute.ConfiguratorAttributeGroup.Name;
                        globAttrOut.Group = foundValue;
                        break;

                    case PropertyNameUnit:
                        foundValue = string.Empty;
                        // A missing unit leaves both foundValue and Unit empty.
                        if (firstGlobalAttribute.Unit != null)
                        {
                            foundValue = firstGlobalAttribute.Unit.ToString();
                            globAttrOut.Unit = foundValue;
                        }

                        break;

                    // VALUE2 converts the first attribute's numeric value with the conversion
                    // entry whose SysUnit equals its unit. The value is parsed invariantly,
                    // multiplied by ConvertFrom and formatted: "2.5" with ConvertFrom 2 and Format
                    // "0.00" gives "5.00". A non-numeric type, an unparsable text or no matching
                    // unit leaves Value2 empty, and foundValue stays empty in every case.
                    case PropertyNameValue2:
                        var foundConvertValueToString  = string.Empty;
                        var foundConvertValueToString2 = string.Empty;

                        if (firstGlobalAttribute.IsNumericDataType)
                            foundConvertValueToString = firstGlobalAttribute.AttributeValue;

                        var foundValConv = conversionUnits?.FirstOrDefault(
                            x => x.SysUnit == firstGlobalAttribute.Unit);
                        if (foundValConv != null)
                        {
                            if (double.TryParse(foundConvertValueToString, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var val))
                            {
                                val *= foundValConv.ConvertFrom;
                                foundConvertValueToString2 = val.ToString(foundValConv.Format);
                            }
                        }

                        if (foundValConv != null)
                        {
                            globAttrOut.Value2Format = foundValConv.Format;
                        }

                        globAttrOut.Value2 =
                            foundConvertValueToString2;
                        break;

                    case PropertyNameUnit2:
                        // UNIT2 is taken from the same conversion entry as VALUE2, looked up by
                        // the first attribute's unit; without a match Unit2 is left unset.
                        var unitItem = conversionUnits?.FirstOrDefault(
                            x => x.SysUnit == firstGlobalAttribute.Unit);

                        if (unitItem != null)
                            globalAttributeOutParameter.Unit2 = unitItem.SysUnit2.ToString();

                        break;

                    case PropertyNameInformation:
                        // The information text, like the description, comes from the first
                        // matching attribute only.
                        foundValue = firstGlobalAttribute.InformationText;
                        globAttrOut.InformationText = foundValue;
                        break;

                    case PropertyNameValueC:
                        // Nothing is collected here; the result comes only from the helper call
                        // below.
                        break;
                }

                // Set value for output-param "Value" for complex expressions (attributename.VALUE.UNIT)
                // output-param "Value" must be contain native value that is for example used into graphic-zone template configurator
                if (attributeExpr.Property.ToUpper() == PropertyNameValue)
                {
                    // String and text values are turned into a language-specific result, which
                    // also replaces foundValue; other types keep the joined raw value as
                    // ResultValue.
                    if (firstGlobalAttribute.IsStringDataType || firstGlobalAttribute.IsTextDataType)
                    {
                        globAttrOut.ResultValue = SetValueFromGlobalAttributeOutParameterClass.SetValueFromGlobalAttributeOutParameter(
                            attributeExpr.Property, globAttrOut, language);
                        foundValue = globAttrOut.ResultValue;
                    }
                    else
                        globAttrOut.ResultValue = globAttrOut.Value;
                }
                else if (attributeExpr.Property.ToUpper() != PropertyNameValue)
                {
                    // Every property other than VALUE gets ResultValue from the helper, based on
                    // the fields filled in the switch and the requested language.
                    globAttrOut.ResultValue = SetValueFromGlobalAttributeOutParameterClass.SetValueFromGlobalAttributeOutParameter(
                        attributeExpr.Property, globAttrOut, language);
                }

                globalAttributeOutParameter = globAttrOut;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sort MultiSelect values with user configuration sequence order
        /// </summary>
        private static List<GlobalAttribute>? SortMultiSelectValue(
            IIdentityService identityService,
            List<GlobalAttribute>? foundGlobalAttributes, GlobalAttribute firstGlobalAttribute)
        {
            // With one value or none there is nothing to order, and the list is returned
            // unchanged.
            if (foundGlobalAttributes != null && foundGlobalAttributes.Count() > 1)
            {
                // The configurator attribute is always reloaded here, overwriting any object
                // already set on the first attribute.
                firstGlobalAttribute.ConfiguratorAttribute =
                    identityService.Repository<IConfiguratorAttributesRepository>()
                                   .LoadByPrimaryKey(firstGlobalAttribute.ConfiguratorAttributeID.Value);

                // When the loaded attribute has no values attached, they are fetched separately by
                // attribute ID.
                if (firstGlobalAttribute?.ConfiguratorAttribute?.ConfiguratorAttributeValues == null || firstGlobalAttribute?.ConfiguratorAttribute?.ConfiguratorAttributeValues?.Count == 0)
                {
                    firstGlobalAttribute.ConfiguratorAttribute.ConfiguratorAttributeValues = DataAccess.Persistence.Data.DataRepository
                        .Repository<IConfiguratorAttributeValuesRepository>(identityService.ToCoreStartupInfo()).LoadByAttributeID(firstGlobalAttribute.ConfiguratorAttributeID.Value);
                }

                var sortedConfiguratorAttributes = firstGlobalAttribute?.ConfiguratorAttribute?.ConfiguratorAttributeValues
                    ?.OrderBy(x => x.SequentialNumber);

                List<GlobalAttribute> sortedMultiAttributeValue = new List<GlobalAttribute>();

                if (sortedConfiguratorAttributes != null)
                {
                    // The result follows the configured SequentialNumber order. For each
                    // configured value, the first found attribute with that value is taken: found
                    // "C","A" with the sequence A, B, C gives "A","C". Found values missing from
                    // the configuration, and repeats of one value, are dropped.
                    foreach (var value in sortedConfiguratorAttributes)
                    {
                        var attributeValue = foundGlobalAttributes?.FirstOrDefault(item => item.AttributeValue == value.AttributeValue);
                        if (attributeValue != null)
                        {
                            sortedMultiAttributeValue.Add(attributeValue);
                        }
                    }
                }

                // When no configured values are available, the result is an empty list rather than
                // the input.
                foundGlobalAttributes = sortedMultiAttributeValue;
            }

            return foundGlobalAttributes;
        }

        /// <summary>
        /// Returns the attributes from the first matching item, or null when none matched. datatyp
        /// is the VariableDataType of the first match and is empty otherwise.
        /// </summary>
        private List<GlobalAttribute>? FindInheritedGlobalAttributes(
            ConfigurationItem searchConfigurationItem, string attributeName,
            string configuratorName,
            bool startAtParent, out string datatyp, bool isDownAlgorithm = false)
        {
            ConfigurationItem? searchItem = null;
            datatyp = string.Empty;

            if (isDownAlgorithm == false)
            {
                // startAtParent only matters for the upward search; it is passed unchanged into
                // the downward recursion, where it has no effect.
                if (startAtParent)
                {
                    searchItem = searchConfigurationItem.Parent;
                }
                else
                {
                    // Implemented whole tree for search because in blinds we use that the search must start at the current component
                    searchItem = searchConfigurationItem;
                }

                // Only items with a configurator are examined, and the walk goes from the nearest
                // ancestor outward to the root, so the closest definition wins.
                while (searchItem != null)
                {
                    // If configuratorname is not null, then find component has configurator
                    if (searchItem.HasConfigurator)
                    {
                        ReloadGlobalAttributes(_identityService, searchItem);
                        if (FoundGlobalAttributesInComponent(_identityService, attributeName, configuratorName,
                                                             searchItem, out var globalAttributes, out datatyp))
                        {
                            return globalAttributes;
                        }
                    }

                    searchItem = searchItem.Parent;
                }
            }
            else
            {
                if (searchConfigurationItem != null)
                {
                    // The downward search never examines the start item itself. Children are
                    // visited in list order, and each child is checked before its own descendants
                    // and before its next sibling (depth-first pre-order), so the first hit in
                    // that order wins.
                    foreach (var childConfigurationItem in searchConfigurationItem.Children)
                    {
                        // Find current child for global attribute
                        if (childConfigurationItem.HasConfigurator)
                        {
                            ReloadGlobalAttributes(_identityService, childConfigurationItem);
                            if (FoundGlobalAttributesInComponent(
                                    _identityService, attributeName,
                                    configuratorName,
                                    childConfigurationItem, out var globalAttributes, out datatyp))
                            {
                                return globalAttributes;
                            }
                        }

                        // Go deeper in the tree recursive, if current item has children
                        if (childConfigurationItem.Children.Count > 0)
                        {
                            // The recursion keeps the down flag, so deeper levels also search only
                            // descendants.
                            var subSearchResult = this.FindInheritedGlobalAttributes(
                                childConfigurationItem, attributeName,
                                configuratorName,
                                startAtParent, out datatyp, isDownAlgorithm);

                            // If result is not null, then a result was found inside child item
                            if (subSearchResult != null)
                            {
                                return subSearchResult;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true with a non-empty list of same-named attributes, so callers never get an
        /// empty match.
        /// </summary>
        private static bool FoundGlobalAttributesInComponent(IIdentityService identityService, string attributeName,
                                                             string configuratorName,
            ConfigurationItem searchConfigurationItem, out List<GlobalAttribute>? globalAttributes, out string dataType)
        {
            globalAttributes = null;
            dataType = string.Empty;

            // If the attributed that is expected to being found, hasn't a OF like XXX.yyyy.configuratorx than found attribute by attribute name
            if (searchConfigurationItem.GlobalAttributes != null)
            {
                // A configurator name only restricts the match when the item also has a
                // configurator version. Otherwise the else branch matches by attribute name alone,
                // whatever configurator the item uses.
                if (!string.IsNullOrEmpty(configuratorName) &&
                    searchConfigurationItem.ConfiguratorVersionID.HasValue)
                {
                    // The configurator version and the configurator are loaded only when missing
                    // and then cached on the item for later lookups.
                    if (searchConfigurationItem.ConfiguratorVersionItem == null)
                        searchConfigurationItem.ConfiguratorVersionItem = identityService.Repository<IConfiguratorVersionsRepository>()
                            .LoadByPrimaryKeyWithConfigurator(searchConfigurationItem.ConfiguratorVersionID);

                    if (searchConfigurationItem.ConfiguratorVersionItem.ConfiguratorItem == null)
                        searchConfigurationItem.ConfiguratorVersionItem.ConfiguratorItem = DataAccess.Persistence.Data.DataRepository.Repository<IConfiguratorRepository>(identityService.ToCoreStartupInfo())
                                .LoadByPrimaryKey(searchConfigurationItem.ConfiguratorVersionItem.ConfiguratorID.Value);

                    // Configurator and attribute names are compared case-insensitively here. An
                    // item whose configurator has a different name yields no match, even if it has
                    // the attribute.
                    if (searchConfigurationItem.ConfiguratorVersionItem.ConfiguratorItem.Name.Equals(configuratorName,
                                                                                                     StringComparison
                                                                                                        .CurrentCultureIgnoreCase))
                    {
                        var resultG =
                            searchConfigurationItem.GlobalAttributes.Where(
                                                       attr => attr.AttributeName != null && attr.AttributeName.Equals(
                                                           attributeName,
                                                           StringComparison.CurrentCultureIgnoreCase))
                                                   .ToList();
                        if (resultG.Count > 0)
                        {
                            dataType = resultG.First().VariableDataType;
                            globalAttributes = resultG;
                            return true;
                        }
                    }
                }
                else
                {
                    // Without a configurator restriction the attribute name must match exactly,
                    // including case.
                    var result = searchConfigurationItem.GlobalAttributes.Where(attr => attr.AttributeName == attributeName)
                                                        .ToList();
                    if (result.Count > 0)
                    {
                        dataType = result.First().VariableDataType;
                        globalAttributes = result;
                        return true;
                    }
                }
            }

            return false;
        }

        // this will update the component global attributes if needed for some reason,
        // otherwise this will be a no operation
        private static void ReloadGlobalAttributes(IIdentityService identityService, ConfigurationItem configurationItem)
        {
            // An empty list counts as loaded; only a null list triggers loading from the
            // repository.
            if (configurationItem.GlobalAttributes == null)
            {
                var globalAttributesRepository =
                    identityService.Repository<IGlobalAttributesRepository>();
                globalAttributesRepository.LoadGlobalAttributesToConfigurationitem(configurationItem, null);
            }
        }

        /// <summary>
        /// Returns false only when no argument can be extracted. Otherwise the assignment holds the
        /// inherited value, the else value or a request to fall back to the default.
        /// </summary>
        public bool FindInheritedValueByAlias(string expression, string language, out ExpressionValueAssignment? foundExpressionValueAssignment)
        {
            foundExpressionValueAssignment = null;

            ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expression, out var _, out var argument);

            if (argument == null)
                return false;

            // The argument has the form "alias;elseValue", e.g. "W;100" gives alias "W" and else
            // value "100". Text after a second ';' is ignored.
            var parts = argument.Split(';');

            var alias = parts[0];
            var elseValue = parts.Length > 1 ? parts[1] : (string?)null;

            foundExpressionValueAssignment = GetInheritedValueByAlias(alias, elseValue, language);

            // GetInheritedValueByAlias returns null before looking at the else value when the
            // start item has no inheritance expression, so the else value is applied here for that
            // case.
            if (foundExpressionValueAssignment == null && !string.IsNullOrEmpty(elseValue))
            {
                foundExpressionValueAssignment = new ExpressionValueAssignment { Value = elseValue, IsElseValueUsed = true };
            }

            if (foundExpressionValueAssignment == null)
            {
                foundExpressionValueAssignment = new ExpressionValueAssignment { MustSetFromDefault = true };
            }
            else
            {
                // ValueSource is also set to Inheritance when the else value was used; only the
                // default fallback leaves it unset.
                foundExpressionValueAssignment.ValueSource = DataAccess.Core.LogicAttributeValueSource.Inheritance;
            }

            return true;
        }

        private ExpressionValueAssignment? GetInheritedValueByAlias(string alias, string? elseValue, string language)
        {
            // The alias definitions belong to the start item, not to its ancestors.
            var expression = _startConfigurationItem.AttributeInheritance;

            if (string.IsNullOrEmpty(expression))
                return null;

            ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expression, out var _, out var argument);

            if (argument == null)
                return null;

            ExpressionValueAssignment? foundExpressionValueAssignment = new ExpressionValueAssignment();
            double numberValue = default;
            // The terms have the form alias=value separated by "|", e.g. W=Width|C="red"|N=2.5.
            // Every term with the requested alias is processed, and a later one overwrites the
            // Value of an earlier one.
            var attrDefTerms = argument.Split('|');
            foreach (var attrDefTerm in attrDefTerms)
            {
                var parts = attrDefTerm.Split('=');
                if (parts[0] != alias)
                    continue;

                var value = parts[1];
                // A value recognized as a constant string loses its surrounding double quotes, so
                // "red" in quotes becomes red.
                if (ExpressionSubstituter.IsConstantStringExpression(value))
                {
                    foundExpressionValueAssignment.Value = value.Trim('"');
                }
                else if (AttributeValueConverter.TryConvertTextToNumberUSFormat(value, out numberValue))
                {
                    foundExpressionValueAssignment.Value = AttributeValueConverter.ConvertNumberToTextUSFormat(numberValue);
                }
                else
                {
                    // Any other value is taken as an attribute name, and its BASEVALUE is searched
                    // from the parent upward, e.g. Width becomes "Width.BASEVALUE".
                    if (FindInheritedValue($"{value}.{PropertyNameBaseValue}", out string foundValue, true, language, out GlobalAttributeOutParameter globalAttributeOutParameter1))
                    {
                        foundExpressionValueAssignment.Value = foundValue;
                    }
                    else if (string.IsNullOrEmpty(elseValue))
                    {
                        foundExpressionValueAssignment.Value = value;
                    }

                    // The special requirement is looked up separately and is attached even when
                    // the base value lookup failed.
                    if (FindInheritedValue($"{value}.{PropertyNameSpecialRequirement}", out string foundSpecialRequirement, true, language,
                                           out GlobalAttributeOutParameter globalAttributeOutParameter2))
                    {
                        foundExpressionValueAssignment.SpecialRequirement = foundSpecialRequirement;
                    }
                }
            }

            // No matching alias, or a failed lookup, yields the else value. Without an else value,
            // null is returned so the caller falls back to the default value.
            if (foundExpressionValueAssignment.Value == null)
            {
                if (string.IsNullOrEmpty(elseValue))
                    return null;

                foundExpressionValueAssignment.Value = elseValue;
                foundExpressionValueAssignment.IsElseValueUsed = true;
            }

            return foundExpressionValueAssignment;
        }
    }
}
