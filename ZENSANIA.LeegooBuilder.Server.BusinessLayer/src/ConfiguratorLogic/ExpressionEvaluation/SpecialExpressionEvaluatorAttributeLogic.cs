/*
 * Evaluates configurator expressions that read attributes of configuration items. It can count the
 * attributes that pass filters, sum a numeric attribute over a subtree weighted by effective
 * quantity, or return an attribute of the first item found with a given element or catalogue ID.
 * Static helpers change a LogicAttribute's value source, validity or special requirement. Instance
 * evaluations start from the item given to the constructor, optionally moved to the root or up a
 * number of parent levels. The AO include and exclude filters are kept in fields: BuildAoFilter
 * sets them and IsAoSelectFilterMatch reads them, so each evaluation rebuilds them before walking
 * the tree. Local attribute values take precedence over element attribute definition values, which
 * are loaded on first use.
 */
using System;
using System.Globalization;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;

#nullable disable

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation
{
    /// <summary>
    /// Keeps the start item for the whole lifetime of the instance, while the AO filter fields are
    /// overwritten by every count or total evaluation.
    /// </summary>
    internal class SpecialExpressionEvaluatorAttributeLogic : SpecialExpressionEvaluatorBase
    {

        private readonly IIdentityService _identityService;
        private readonly ConfigurationItem _startConfigurationItem;
        /// <summary>
        /// Include filter taken from the last "AO=" parameter. An item passes only if its inherited
        /// AO value occurs as a substring of this text.
        /// </summary>
        private string _aoSelectFilter;
        /// <summary>
        /// Exclude filter taken from the last "AO&lt;&gt;" parameter. An item is rejected if its
        /// inherited AO value occurs as a substring of this text.
        /// </summary>
        private string _aoExcludeAOSelectFilter;

        public SpecialExpressionEvaluatorAttributeLogic(IIdentityService identityService, ConfigurationItem startConfigurationItem) : base(identityService)
        {
            _startConfigurationItem = startConfigurationItem;
            _identityService = identityService;
        }

        /// <summary>
        /// Get top configuration item, with or without considering level up option.
        /// </summary>
        /// <param name="parameters">
        /// Supported values are: <br/>
        /// G: The root item <br/>
        /// 0 or less: No level up <br/>
        /// 1...n: Level up to the corresponding level up level.<br/>
        /// </param>
        private ConfigurationItem GetStartConfigurationItem(System.Collections.Generic.List<string> parameters)
        {
            // "G" wins over any numeric parameter, wherever it appears in the list, and yields
            // null when there is no start item.
            if (parameters.Contains("G"))
            {
                return _startConfigurationItem?.Proposal.Configuration.ROOT;
            }

            // Only the first parameter that parses as an integer is used. For example
            // ["Width","2"] moves two parents up, and a value of 0 or less keeps the start item.
            foreach (var p in parameters)
            {
                if (int.TryParse(p, out var searchLevelUp))
                {
                    return GetStartComponentByLevelUp(_startConfigurationItem, searchLevelUp);
                }
            }
            return _startConfigurationItem;
        }

        private void BuildAoFilter(System.Collections.Generic.List<string> parameters)
        {
            // Both filters are reset first so that values from an earlier evaluation on the same
            // instance cannot carry over. With several matching parameters, the last one wins.
            _aoSelectFilter = null;
            foreach (var p in parameters)
            {
                if (p.StartsWith("AO="))
                {
                    _aoSelectFilter = p.Substring(3);
                }
            }

            _aoExcludeAOSelectFilter = null;
            foreach (var p in parameters)
            {
                if (p.StartsWith("AO<>"))
                {
                    _aoExcludeAOSelectFilter = p.Substring(4);
                }
            }
        }

        private bool IsAoSelectFilterMatch(ConfigurationItem configurationItem)
        {
            if (!string.IsNullOrEmpty(_aoSelectFilter))
            {
                // With an include filter set, items without an inherited AO value are rejected.
                // The test is containment, so filter "A1,B2" accepts items whose AO value is "A1"
                // and also those whose value is just "1".
                if (string.IsNullOrEmpty(configurationItem.AoSelectInherited) || !_aoSelectFilter.Contains(configurationItem.AoSelectInherited))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(_aoExcludeAOSelectFilter))
            {
                // Items with no inherited AO value are never removed by the exclude filter.
                if (!string.IsNullOrEmpty(configurationItem.AoSelectInherited) && _aoExcludeAOSelectFilter.Contains(configurationItem.AoSelectInherited))
                {
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// Counts attributes, not items. Each attribute of an item in the start item's branch that
        /// passes the filters adds that item's effective quantity. Parameters carry the start
        /// option, the AO filters and "name;value;operator" filters.
        /// </summary>
        public double EvaluateAttributeCount(string expression)
        {
            var parameters = GetParameters(expression);
            var startConfigurationItem = GetStartConfigurationItem(parameters);

            if (startConfigurationItem == null)
            {
                return 0;
            }
            // Has to run before the branch loop, because IsAoSelectFilterMatch reads the fields it
            // sets.
            BuildAoFilter(parameters);

            var filters = new System.Collections.Generic.List<(string AttributeName, string ExpressionPart, string Operator)>();
            foreach (var parameter in parameters)
            {
                // Only parameters with exactly three ';'-separated parts become filters. For
                // example "Color;Red;=" gives ("Color","Red","="), while "G", "2" or "AO=X" are
                // skipped here.
                var parts = parameter.Split(";");

                if (parts.Length == 3)
                {
                    filters.Add((parts[0], parts[1], parts[2]));
                }
            }

            var count = 0d;
            // An item without a tree node contributes no items, so the result stays 0.
            var configurationItems = startConfigurationItem.TreeItem?.Branch().ToList() ?? [];
            foreach (var configurationItem in configurationItems)
            {
                if(IsAoSelectFilterMatch(configurationItem))
                {
                    FillLocalAttributes(configurationItem);

                    var localAttributes = new System.Collections.Generic.Dictionary<string, (AttributeDefinitionItem, string)>();
                    if (configurationItem.LocalAttributes != null)
                    {
                        foreach (var localAttribute in configurationItem.LocalAttributes.Where(item => item.AttributeDefinitionItem != null))
                        {
                            // Dictionary.Add throws if two local attributes share an attribute
                            // name.
                            localAttributes.Add(localAttribute.AttributeDefinitionItem.AttributeName, (localAttribute.AttributeDefinitionItem, localAttribute.AttributeValue));
                        }
                    }

                    if (configurationItem.Element.AttributeDefinitionValues == null)
                    {
                        configurationItem.Element.LoadAttributeDefinitionValues(_identityService.ToCoreStartupInfo());
                    }
                    if (configurationItem.Element.AttributeDefinitionValues != null)
                    {
                        foreach (var attributeDefinitionValueItem in configurationItem.Element.AttributeDefinitionValues)
                        {
                            // Definition values only fill names not already present locally and
                            // only when non-empty, so a local value always overrides the element's
                            // default.
                            if (!localAttributes.ContainsKey(attributeDefinitionValueItem.AttributeDefinitionItem.AttributeName) && !string.IsNullOrEmpty(attributeDefinitionValueItem.Value))
                            {
                                localAttributes.Add(attributeDefinitionValueItem.AttributeDefinitionItem.AttributeName, (attributeDefinitionValueItem.AttributeDefinitionItem, attributeDefinitionValueItem.Value));
                            }

                        }
                    }

                    if (localAttributes.Count != 0)
                    {
                        // Every attribute is tested separately. An item with two attributes that
                        // both satisfy the filters adds its quantity twice.
                        foreach (var localAttribute in localAttributes)
                        {
                            var hasMatch = false;
                            var expressionAttributeName = localAttribute.Key;
                            // Integer and real attributes are compared numerically after
                            // conversion to local number format. All other types are compared as
                            // strings.
                            var convertAttributeValueFromLocal = localAttribute.Value.Item1.IsInteger || localAttribute.Value.Item1.IsReal;
                            var expressionAttributeValue = localAttribute.Value.Item2;
                            foreach (var filter in filters)
                            {
                                var expressionPartAttributeName = filter.AttributeName;
                                var expressionPartAttributeValue = filter.ExpressionPart;
                                var operatorValue = filter.Operator;

                                // Filters whose name does not match this attribute leave hasMatch
                                // unchanged. With no filters at all, or none matching the name,
                                // hasMatch stays false and nothing is counted.
                                if (MatchesWithWildCard(expressionAttributeName, expressionPartAttributeName) && !string.IsNullOrEmpty(expressionAttributeValue))
                                {
                                    if (convertAttributeValueFromLocal)
                                    {
                                        expressionAttributeValue = ExpressionSubstituter.ConvertToLocalFormat(expressionAttributeValue);
                                        var comparer = new ExpressionComparer(expressionAttributeValue, operatorValue);
                                        hasMatch = comparer.CompareAsDouble(expressionPartAttributeValue);
                                    }
                                    else
                                    {
                                        var comparer = new ExpressionComparer(expressionAttributeValue, operatorValue);
                                        hasMatch = comparer.CompareAsString(expressionPartAttributeValue);

                                    }
                                    if (!hasMatch)
                                    {
                                        // The first failing filter ends the check for this
                                        // attribute, so all filters that apply to the name must
                                        // pass.
                                        break;
                                    }
                                }
                            }

                            if (hasMatch)
                            {
                                // An unknown effective quantity counts as 1. For example, an item
                                // with quantity 3 and one matching attribute adds 3.
                                count += configurationItem.QuantityTotalEffective ?? 1;
                            }
                        }
                    }
                }
            }
            return count;
        }


        /// <summary>
        /// Returns all global attribute values with the given name joined by "|", such as "A|B". It
        /// returns an empty string when global attributes exist but none has that name, and null
        /// when the item is null, has no configurator, or still has no global attributes after
        /// loading.
        /// </summary>
        public static string GetGlobalAttributeValueByName(Common.CommonTypes.Interfaces.IIdentityService identityService, ConfigurationItem configurationItem, string attributeName)
        {
            if (configurationItem == null || !configurationItem.HasConfigurator)
            {
                return null;
            }

            if (configurationItem.GlobalAttributes == null)
            {
                // Loads global attributes into the item only when none are present yet.
                identityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributesToConfigurationitem(configurationItem, null);
            }

            if (configurationItem.GlobalAttributes != null)
            {
                var attributes = configurationItem.GlobalAttributes.Where(attr => attr.AttributeName == attributeName);
                return string.Join("|", attributes.Select(attr => attr.AttributeValue));
            }
            return null;
        }

        internal static void EvaluateClearManual(LogicAttribute attribute, string attributeNameForSingleLogicRun)
        {
            // The attribute named for a single logic run keeps its manual value source.
            if(attribute.Name == attributeNameForSingleLogicRun)
            {
                return;
            }
            if (attribute.IsValueManually)
            {
                // Only a manual value source is reset; other sources stay as they are.
                attribute.ValueSource = LogicAttributeValueSource.None;
            }
        }

        internal static void EvaluateClearScriptValueSource(LogicAttribute attribute)
        {
            // Only a value source set by script is reset.
            if (attribute.IsValueSetByScript)
            {
                attribute.ValueSource = LogicAttributeValueSource.None;
            }
        }

        internal static void EvaluateDisableSpecialRequirement(LogicAttribute attribute, string expression)
        {
            // Clears the special requirement and marks it disabled, whatever the expression
            // contains.
            attribute.SpecialRequirement = null;
            attribute.IsSpecialRequirementDisabled = true;
        }

        internal static void EvaluateSetInvalid(LogicAttribute attribute, string expression)
        {
            var includeManually = false;
            var clearValue = false;
            // Recognised parameters are "IncludeManually=true" and "ClearValue=true", matched
            // case-insensitively. Any other value or a parameter without exactly one '=' leaves
            // the option false.
            var parameters = GetParameters(expression);
            foreach (var parameter in parameters)
            {
                var parts = parameter.Split('=');
                if (parts.Length == 2)
                {
                    var value = parts[1].Trim().Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
                    if (parts[0].Trim().Equals("IncludeManually", StringComparison.OrdinalIgnoreCase) & value)
                    {
                        includeManually = true;
                    }
                    if (parts[0].Trim().Equals("ClearValue", StringComparison.OrdinalIgnoreCase) & value)
                    {
                        clearValue = true;
                    }
                }
            }
            // Manually entered values are left valid and unchanged unless IncludeManually is
            // given.
            if (attribute.IsValueManually && !includeManually)
            {
                return;
            }
            if (clearValue)
            {
                attribute.AttributeValue = "";
            }
            attribute.IsValid = false;
        }

        internal static void EvaluateSetManual(LogicAttribute attribute, string expression, ExpressionSubstituter expressionSubstituter)
        {
            var valueSourceManual = true;
            var parameters = GetParameters(expression);
            // The first parameter is substituted and then parsed as a bool. If it is missing or
            // not a bool, the source becomes manual; "false" leaves the current value source
            // untouched rather than resetting it.
            if (parameters.Any() && bool.TryParse(expressionSubstituter.Substitute(parameters[0], null), out var result))
            {
                valueSourceManual = result;
            }
            if (valueSourceManual)
            {
                attribute.ValueSource = LogicAttributeValueSource.ManuallyInput;
            }
        }

        private string GetLocalAttributeValue(ConfigurationItem configurationItem, string attributeName)
        {
            var localAttribute = GetLocalAttribute(configurationItem, attributeName);
            if (localAttribute?.AttributeValue != null)
            {
                // Only the "R" data type is converted to local number format; other values are
                // returned as stored.
                if (localAttribute.VariableDataType == "R")
                {
                    return ExpressionSubstituter.ConvertToLocalFormat(localAttribute.AttributeValue);
                }
                return localAttribute.AttributeValue;
            }
            return null;
        }

        private string GetAttributeDefinitionValue(ConfigurationItem configurationItem, string attributeName)
        {
            // Returns null for a missing item, element or name. Otherwise it loads the element's
            // definition values on first use and takes the first definition with that name.
            if (configurationItem?.Element == null || string.IsNullOrEmpty(attributeName))
            {
                return null;
            }

            if (configurationItem.Element.AttributeDefinitionValues == null)
            {
                configurationItem.Element.LoadAttributeDefinitionValues(_identityService.ToCoreStartupInfo());
            }

            if (configurationItem.Element.AttributeDefinitionValues != null)
            {
                var attributeDefinitionValue = configurationItem.Element.AttributeDefinitionValues
                    .FirstOrDefault(item => item.AttributeDefinitionItem?.AttributeName == attributeName);
                if (!string.IsNullOrEmpty(attributeDefinitionValue?.Value))
                {
                    // Only real definitions are converted to local format, unlike the count logic,
                    // which also converts integers.
                    if (attributeDefinitionValue.AttributeDefinitionItem?.IsReal == true)
                    {
                        return ExpressionSubstituter.ConvertToLocalFormat(attributeDefinitionValue.Value);
                    }
                    return attributeDefinitionValue.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds this item's own value times its effective quantity to the totals of all children,
        /// recursively. The AO filter only hides an item's own value: its children are still
        /// visited. Example: parent value 2 with quantity 3 and child value 1.5 with quantity 2
        /// gives 6 + 3 = 9.
        /// </summary>
        private double ComputeAttributeTotal(ConfigurationItem configurationItem, string attributeName)
        {
            var result = 0d;
            string attributeValue = null;

            if (configurationItem != null && IsAoSelectFilterMatch(configurationItem))
            {
                attributeValue = GetLocalAttributeValue(configurationItem, attributeName)
                    ?? GetAttributeDefinitionValue(configurationItem, attributeName);
            }

            if (!string.IsNullOrEmpty(attributeValue))
            {
                // If parsing fails, TryParse leaves result at 0, so the item adds nothing of its
                // own.
                TryParseAttributeTotalValue(attributeValue, out result);

                if (configurationItem != null)
                {
                    if (configurationItem.QuantityTotalEffective != null)
                    {
                        // An unknown effective quantity leaves the value unscaled, which acts as a
                        // quantity of 1.
                        result *= configurationItem.QuantityTotalEffective.Value;
                    }
                }
            }

            if (configurationItem != null)
            {
                foreach (var child in configurationItem.Children ?? [])
                {
                    result += ComputeAttributeTotal(child, attributeName);
                }
            }

            return result;
        }

        private static bool TryParseAttributeTotalValue(string attributeValue, out double result)
        {
            // Tries invariant culture first and current culture second. For example "1.5" parses
            // invariantly, while "1,5" fails there because NumberStyles.Float allows no group
            // separator, and then succeeds under a culture that uses a decimal comma. This covers
            // values already converted to local format.
            if (double.TryParse(attributeValue, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return true;
            }

            return double.TryParse(attributeValue, NumberStyles.Float, CultureInfo.CurrentCulture, out result);
        }

        public double EvaluateAttributeTotal(string expression)
        {
            var parameters = GetParameters(expression);
            var startConfigurationItem = GetStartConfigurationItem(parameters);
            if (startConfigurationItem == null)
            {
                return 0;
            }

            BuildAoFilter(parameters);
            // The attribute name is always the first parameter, and the start and AO options
            // follow it.
            var attributeName = parameters[0];

            return ComputeAttributeTotal(startConfigurationItem, attributeName);
        }

        /// <summary>
        /// Searches for the configurationItem with the given attribute name and the given element or catalogue Id, 
        /// and returns the attribute value of this configurationItem, if found. Otherwise it returns null. 
        /// </summary>
        /// <param name="configurationItem">The configurationItem to start the search from.</param>
        /// <param name="elementID">The element ID to search for.</param>
        /// <param name="catalogueID">The catalogue ID to search for.</param>
        /// <param name="attributeName">The attribute name to search for.</param>
        /// <returns>The value of the local or global attribute of the found configurationItem. If no appropriate configurationItem is found, the return value is null.</returns>
        private string GetFirstAttributeValue(ConfigurationItem configurationItem, string elementID, string catalogueID, string attributeName)
        {
            // Only the kind of ID that was passed non-null is compared. A matching item ends the
            // search below it, even when its own value is null.
            if ((elementID != null && configurationItem.ElementID == elementID) || (catalogueID != null && configurationItem.CatalogueID == catalogueID))
            {
                //Value from local attribute
                var attributeValue = GetLocalAttributeValue(configurationItem, attributeName);

                //Value from global attribute
                if (string.IsNullOrEmpty(attributeValue))
                {
                    attributeValue = GetGlobalAttributeValueByName(_identityService, configurationItem, attributeName);
                }
                return attributeValue;
            }

            // Depth-first search in child order. Only a null result lets the search continue with
            // the next sibling.
            foreach (var childCI in configurationItem.Children ?? [])
            {
                var attributeValue = GetFirstAttributeValue(childCI, elementID, catalogueID, attributeName);
                if (attributeValue != null)
                {
                    return attributeValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Parses a GETFIRSTATTR expression and extracts all parameters.
        /// </summary>
        /// <param name="expression">The expression that starts with GETFIRSTATTR.</param>
        /// <param name="attributeName">Returns the attribute name parameter of the expression.</param>
        /// <param name="elementOrCatalogueID">Returns the element ID or the catalogue ID of the expression.</param>
        /// <param name="elseValue">Returns the else value of the expression.</param>
        /// <param name="isCatalogueID">Returns a bool that indicates whether the expression contains an element ID or a catalogue ID.</param>
        /// <param name="searchLevelUp">Returns the search level value of the expression.</param>
        /// <returns>Returns true, if the expression is a valid GETFIRSTATTR expression and false if not.</returns>
        public static bool ParseGetAttrExpression(string expression, out string attributeName, out string elementOrCatalogueID, out string elseValue, out bool isCatalogueID, out int? searchLevelUp)
        {
            // Expected shape: "KEY=ID", then the attribute name, then an optional else value. For
            // example ("FG=C1","Width|2","0") gives catalogue ID C1, attribute Width, else value
            // "0" and level 2. Any key other than "FG" means an element ID.
            var parameters = GetParameters(expression);

            attributeName = null;
            elementOrCatalogueID = null;
            elseValue = null;
            isCatalogueID = false;
            searchLevelUp = null;
            if (parameters.Count < 2)
            {
                // Fewer than two parameters, or a first parameter without exactly one '=', makes
                // the expression invalid.
                return false;
            }

            var parameterIDParts = parameters[0].Split('=');
            if (parameterIDParts.Length != 2)
            {
                return false;
            }

            attributeName = parameters[1];
            elementOrCatalogueID = parameterIDParts[1];
            elseValue = (parameters.Count > 2) ? parameters[2] : null;
            isCatalogueID = parameterIDParts[0] == "FG";
            var result = ExtractSearchUpLevel(attributeName, out var computedSearchLevelUp);
            if (result.Successful)
            {
                attributeName = result.Value;
                searchLevelUp = computedSearchLevelUp;
            }
            if (!string.IsNullOrEmpty(elseValue))
            {
                // A level given on the else value overrides one given on the attribute name.
                result = ExtractSearchUpLevel(elseValue, out computedSearchLevelUp);
                if (result.Successful)
                {
                    elseValue = result.Value;
                    searchLevelUp = computedSearchLevelUp;

                }
            }
            return true;
        }

        /// <summary>
        /// Parses the searchLevelUp value from the given text.
        /// </summary>
        /// <param name="text">Expected to have pattern {text|searchUpLevel}.</param>
        /// <param name="searchLevelUp">The value of searchUpLevel. Set to zero if the text is invalid.</param>
        /// <returns>If successful ok, else error.</returns>
        private static Result<string> ExtractSearchUpLevel(string text, out int searchLevelUp)
        {
            // Example: "Width|2" gives Ok("Width") and level 2. "Width", "Width|x" and "a|b|1"
            // give Error, and the level stays 0 or is reset to 0 by the failed parse.
            searchLevelUp = 0;
            var parts = text.Split('|');
            if (parts.Length == 2 &&  int.TryParse(parts[1], out searchLevelUp))
            {
                {
                    return new Ok<string>(parts[0]);
                }
            }
            return new Error();
        }

        private ConfigurationItem GetStartComponentByLevelUp(ConfigurationItem startConfigurationItem, int searchLevelUp)
        {
            // Levels of 0 or less return the item unchanged. A level higher than the number of
            // ancestors stops at the top-most item: level 5 with two parents returns the
            // grandparent.
            if (searchLevelUp > 0)
            {
                for (var i = 0; i < searchLevelUp; i++)
                {
                    if (startConfigurationItem?.Parent == null)
                    {
                        break;
                    }
                    startConfigurationItem = startConfigurationItem.Parent;
                }
            }
           return startConfigurationItem;
        }

        public string EvaluateFirstAttributeValue(string expression, ExpressionSubstituter expressionSubstituter)
        {
            // The default search start is the value of the first child of the tree's root tree
            // item. If any step is missing, null is returned before the expression is parsed.
            var parentConfigurationItem = _startConfigurationItem?.TreeItem?.Root?.RootTreeItem?.Children?.FirstOrDefault()?.Value;

            if (parentConfigurationItem == null || !ParseGetAttrExpression(expression, out var attributeName, out var elementOrCatalogueID, out var elseValue, out var isCatalogueID, out var searchLevelUp))
            {
                return null;
            }

            // Only the ID goes through substitution; the attribute name and else value are used
            // literally.
            elementOrCatalogueID = expressionSubstituter.Substitute(elementOrCatalogueID, null);

            //Check search level up
            var startComponent = parentConfigurationItem;
            if(searchLevelUp != null)
            {
                // Level-up counts from the constructor's start item, not from the default search
                // start.
                startComponent = GetStartComponentByLevelUp(_startConfigurationItem, searchLevelUp.Value);
            }

            string attributeValue = null;
            if (startComponent != null)
            {
                if (isCatalogueID)
                {
                    attributeValue = GetFirstAttributeValue(startComponent, null, elementOrCatalogueID, attributeName);
                }
                else
                {
                    attributeValue = GetFirstAttributeValue(startComponent, elementOrCatalogueID, null, attributeName);
                }
            }

            if (string.IsNullOrEmpty(attributeValue))
            {
                // The else value, which may itself be null, replaces both a null and an empty
                // result.
                attributeValue = elseValue;

            }
            return attributeValue;
        }
    }
}
