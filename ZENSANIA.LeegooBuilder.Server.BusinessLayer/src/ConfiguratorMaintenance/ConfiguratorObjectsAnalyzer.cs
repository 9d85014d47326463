/*
 * Checks one configurator for consistency problems and collects each finding as a
 * ConfiguratorObjectUsageInfo. Run clears the shared result collection and then calls eight checks
 * in a fixed order, so findings appear grouped by check. Each check covers attribute rules,
 * element rules, attribute values, GUI definitions or construction-kit formulas, and appends
 * findings through one of three AddUsageInfo overloads; these copy audit and validity data from
 * the reported object. Most checks share IsValidAttributeValueExpression, which accepts literals,
 * numbers, object names, parser operators, field references and compositions of these. Most rule
 * checks consider only rule headers whose validity range matches the current version, as decided
 * by ConfiguratorHelper.MatchToLimits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;

/// <summary>
/// Bound to one configurator and an optional version for its whole lifetime. Run can be called
/// again, but it clears and refills the same collection object, so a caller holding an earlier
/// result sees it change.
/// </summary>
internal class ConfiguratorObjectsAnalyzer
{
    /// <summary>
    /// Created once in the constructor and filled only through the AddUsageInfo overloads.
    /// </summary>
    private ConfiguratorObjectUsageInfos ConfiguratorObjectUsageInfos { get; }

    private readonly ConfiguratorItem _configuratorItem;
    /// <summary>
    /// May be null. MatchToLimits then receives a null version, and the GUI tab-index check returns
    /// without reporting anything.
    /// </summary>
    private readonly ConfiguratorVersionItem? _currentConfiguratorVersion;
    /// <summary>
    /// Cache for MathParserOperators. It stays null until the first lookup and is then built once
    /// per analyzer.
    /// </summary>
    private HashSet<string> _mathParserOperators;
    /// <summary>
    /// Operator names of the expression parser, stored upper-cased. Callers upper-case the
    /// expression before Contains, so the match ignores case.
    /// </summary>
    private HashSet<string> MathParserOperators
    {
        get
        {
            if (_mathParserOperators == null)
            {
                // A parser instance is created only to read its operator table. Keys that are not
                // strings are skipped below.
                Hashtable operators = new MathExpressionParser().GetOperators();
                _mathParserOperators = new HashSet<string>();

                foreach (DictionaryEntry entry in operators)
                {
                    if (entry.Key is string key)
                    {
                        _mathParserOperators.Add(key.ToUpper());
                    }
                }
            }
            return _mathParserOperators;
        }
    }

    /// <summary>
    /// Optional callback. When it is null, IsValidFieldSyntax returns false, so no expression is
    /// accepted as a field reference.
    /// </summary>
    private readonly Func<string, bool>? _isValidFieldSyntax;
    private readonly IIdentityService _identityService;

    public ConfiguratorObjectsAnalyzer(ConfiguratorItem configuratorItem,
        ConfiguratorVersionItem? currentConfiguratorVersion,
        Func<string, bool>? isValidFieldSyntax,
        IIdentityService identityService)
    {
        _configuratorItem = configuratorItem;
        _currentConfiguratorVersion = currentConfiguratorVersion;
        _isValidFieldSyntax = isValidFieldSyntax;
        _identityService = identityService;
        ConfiguratorObjectUsageInfos = new ConfiguratorObjectUsageInfos();
    }

    /// <summary>
    /// Clearing first keeps repeated runs from adding their findings to earlier ones. The order of
    /// the calls below is the order of the findings in the returned collection.
    /// </summary>
    public ConfiguratorObjectUsageInfos Run()
    {
        ConfiguratorObjectUsageInfos.Clear();
        CheckAttributeRulesAssignments();
        CheckGuiDefinitionTabIndexes();
        CheckValidityRangesForMismatch();
        CheckAttributeValueSurroundingBlanks();
        CheckAttributeRuleAssignmentQueryWithBlanks();
        CheckConditionOperators();
        CheckElementRuleFormulaExpressions();
        CheckNumericAttributesWithStringValues();
        return ConfiguratorObjectUsageInfos;
    }

    /// <summary>
    /// Looks at attribute rules valid in the current version. Each assignment value is split on '|'
    /// and every part is validated on its own. Invalid parts are reported as
    /// InvalidAttributeValueAssignment. Parts that are literal values of a string attribute are
    /// then checked against the assignment's range. For example, "A|B" yields two checks, one for
    /// "A" and one for "B".
    /// </summary>
    private void CheckAttributeRulesAssignments()
    {
        foreach (RuleHeader ruleHeader in _configuratorItem.RuleHeaders
                     .Where(item => item.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
                     .Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, _currentConfiguratorVersion?.Version)))
        {
            var configuratorAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
            // A rule whose attribute ID matches no attribute is skipped without a finding.
            if (configuratorAttribute == null)
            {
                continue;
            }

            foreach (AttributeRuleAssignment attributeRuleAssignment in ruleHeader.AttributeRuleAssignments)
            {
                if (string.IsNullOrEmpty(attributeRuleAssignment.Value))
                {
                    continue;
                }

                // A special expression that contains both parentheses is accepted as a whole and
                // never split, so its '|' characters are not treated as value separators.
                if (ExpressionSubstituter.IsAnySpecialExpression(attributeRuleAssignment.Value))
                {
                    if (attributeRuleAssignment.Value.ContainsAll(['(', ')']))
                    {
                        continue;
                    }
                }

                // Split keeps empty parts, and IsValidAttributeValueExpression accepts them, so
                // the middle of "A||B" produces no finding.
                string[] unsubstitutedExpressionArray = attributeRuleAssignment.Value.Split('|');
                foreach (string expression in unsubstitutedExpressionArray)
                {
                    if (!IsValidAttributeValueExpression(expression, configuratorAttribute))
                    {
                        AddUsageInfo(ruleHeader, configuratorAttribute.Name + $" [{configuratorAttribute.AttributeType}]", expression, ConfiguratorObjectErrorType.InvalidAttributeValueAssignment);
                    }
                    // Check if the expression is a string attrbiute value and if this value is in the range
                    else if (IsValueOfStringAttribute(expression, configuratorAttribute))
                    {
                        // Only literal string values get a range check. Numbers, formulas and
                        // other valid parts are not compared with the range.
                        if (!IsAttributeValueInRange(expression, attributeRuleAssignment.Range, configuratorAttribute))
                        {
                            AddUsageInfo(
                                ruleHeader,
                                configuratorAttribute.Name + $" [{configuratorAttribute.AttributeType}]",
                                expression + $" [{attributeRuleAssignment.Range}]",
                                ConfiguratorObjectErrorType.AssignedAttributeValueNotInRange);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares with string.Equals, so the match is exact and case-sensitive. A null value list
    /// makes the result false.
    /// </summary>
    private bool IsValueOfStringAttribute(string expression, ConfiguratorAttribute configuratorAttribute)
    {
        return configuratorAttribute.IsStringAttribute
               && configuratorAttribute.ConfiguratorAttributeValues?.Any(item => item.AttributeValue.Equals(expression)) == true;
    }

    /// <summary>
    /// Returns false when no callback was supplied or when the callback rejects the text.
    /// </summary>
    private bool IsValidFieldSyntax(string expression)
    {
        return _isValidFieldSyntax?.Invoke(expression) == true;
    }

    /// <summary>
    /// Runs acceptance tests in order and returns true at the first one that matches. Empty text,
    /// any text attribute and literal string values pass first. Numbers pass only for real or
    /// integer attributes and only in US format. Formula, lookup and attribute names match ignoring
    /// case, followed by parser operators and field references. Anything else is split into parts
    /// as a last step.
    /// </summary>
    private bool IsValidAttributeValueExpression(string expression, ConfiguratorAttribute configuratorAttribute)
    {
        if (string.IsNullOrEmpty(expression))
        {
            return true;
        }

        if (configuratorAttribute.IsTextAttribute)
        {
            return true;
        }

        if (IsValueOfStringAttribute(expression, configuratorAttribute))
        {
            return true;
        }

        if (configuratorAttribute.IsRealAttribute || configuratorAttribute.IsIntegerAttribute)
        {
            if (AttributeValueConverter.ConvertTextToNumberUSFormat(expression) != null)
            {
                return true;
            }
        }

        if (_configuratorItem.ConfiguratorFormulas.Any(item => string.Equals(item?.Name, expression, StringComparison.OrdinalIgnoreCase)))
        {
            return true;
        }

        if (_configuratorItem.ConfiguratorLookups.Any(item => string.Equals(item?.Name, expression, StringComparison.OrdinalIgnoreCase)))
        {
            return true;
        }

        if (_configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => string.Equals(item?.Name, expression, StringComparison.OrdinalIgnoreCase)) != null)
        {
            return true;
        }

        if (MathParserOperators.Contains(expression.ToUpper()))
        {
            return true;
        }

        if (IsValidFieldSyntax(expression))
        {
            return true;
        }

        // Parts produced by Split hold no separators, so the recursive call for a part ends with a
        // single-part result. Recursion therefore goes one level deep.
        string[] parts = expression.Split(ConfiguratorConstants.SubstitutionSeparators);
        if (parts.Length > 1)
        {
            string firstExpressionPart = parts[0];
            // When the first part names a lookup, or is a special expression, and the whole text
            // has both parentheses, the call is accepted without checking its arguments. Without
            // parentheses it falls through to the check of each part.
            if (_configuratorItem.ConfiguratorLookups.Any(item => string.Equals(item?.Name, firstExpressionPart, StringComparison.OrdinalIgnoreCase)))
            {
                if (expression.ContainsAll(['(', ')']))
                {
                    return true;
                }
            }
            else if (ExpressionSubstituter.IsAnySpecialExpression(firstExpressionPart))
            {
                if (expression.ContainsAll(['(', ')']))
                {
                    return true;
                }
            }

            // Every part must be valid on its own; one failing part rejects the whole expression.
            return parts.All(item => IsValidAttributeValueExpression(item, configuratorAttribute));
        }

        return false;
    }

    /// <summary>
    /// GetRangeExpressions also reports negation. A null result means there is no range to check,
    /// and the value passes. If any range entry is not a literal value of this string attribute,
    /// the range cannot be compared and the value also passes. Otherwise the value must be in the
    /// list, or out of it when the range is negated. For example, with a negated range [A, B],
    /// value "A" fails and value "C" passes.
    /// </summary>
    private bool IsAttributeValueInRange(string attributeValue, string range, ConfiguratorAttribute configuratorAttribute)
    {
        string[]? rangeExpressions = LogicExpressionSearcher.GetRangeExpressions(range, out var isNegate);

        if (rangeExpressions == null)
        {
            return true;
        }

        if (rangeExpressions.Any(item => !IsValueOfStringAttribute(item, configuratorAttribute)))
        {
            return true;
        }

        if (isNegate)
        {
            return !rangeExpressions.Contains(attributeValue);
        }

        return rangeExpressions.Contains(attributeValue);
    }

    /// <summary>
    /// Flattens all GUI definitions through InDepth and keeps those whose property text contains
    /// "TabIndex". A missing or non-integer value is skipped. Every definition that shares an index
    /// with another is reported. For example, three definitions with TabIndex 5 give three
    /// findings.
    /// </summary>
    private void CheckGuiDefinitionTabIndexes()
    {
        if (_currentConfiguratorVersion?.GuiDefinitions == null)
        {
            return;
        }

        // Get all Guidefinitions with Tabindex 
        var guiDefinitions = _currentConfiguratorVersion.GuiDefinitions.InDepth
            .Where(item => item.GUIProperties.Contains("TabIndex"));

        // First definition seen for each tab index.
        var tabIndexes = new Dictionary<int, GUIDefinition>();
        // Every definition whose index is shared, including the first holder, which is added once
        // when its index is seen again.
        var duplicatedTabIndexes = new Dictionary<GUIDefinition, int>();
        foreach (GUIDefinition guiDefinition in guiDefinitions)
        {
            string tabIndexText = PropertyListHelper.GetValue(guiDefinition.GUIProperties, "TabIndex");
            if (string.IsNullOrEmpty(tabIndexText))
            {
                continue;
            }

            if (!int.TryParse(tabIndexText, out var tabIndex))
            {
                continue;
            }

            if (tabIndexes.ContainsKey(tabIndex))
            {
                duplicatedTabIndexes.Add(guiDefinition, tabIndex);
                var previousGuidefinition = tabIndexes[tabIndex];
                if (!duplicatedTabIndexes.ContainsKey(previousGuidefinition))
                {
                    duplicatedTabIndexes.Add(previousGuidefinition, tabIndex);
                }
            }
            else
            {
                tabIndexes.Add(tabIndex, guiDefinition);
            }
        }

        // Sorting by index puts the findings for one index next to each other.
        foreach (KeyValuePair<GUIDefinition, int> assignment in duplicatedTabIndexes.OrderBy(item => item.Value))
        {
            AddUsageInfo(assignment.Key, $"Tabindex={assignment.Value}", ConfiguratorObjectErrorType.DuplicateTabIndexes);
        }
    }

    /// <summary>
    /// Reports four groups: attributes with a blank bound, attributes whose ValidTo sorts before
    /// ValidFrom, the same two tests for each attribute value, and rule headers of any validity.
    /// Bounds are compared as text with an ordinal, case-insensitive comparison. For example,
    /// ValidFrom "2.0" with ValidTo "1.5" is reported as "2.0 &gt; 1.5".
    /// </summary>
    private void CheckValidityRangesForMismatch()
    {
        foreach (ConfiguratorAttribute attribute in _configuratorItem.ConfiguratorAttributes
                     .Where(item => string.IsNullOrWhiteSpace(item.ValidFrom) || string.IsNullOrWhiteSpace(item.ValidTo))
                     .OrderBy(item => item.Name))
        {
            AddUsageInfo(attribute, GetEmptyValidityRangeDetail(attribute.ValidFrom, attribute.ValidTo), ConfiguratorObjectErrorType.ValidityRangeMismatch);
        }

        foreach (ConfiguratorAttribute attribute in _configuratorItem.ConfiguratorAttributes
                     .Where(item => !string.IsNullOrWhiteSpace(item.ValidFrom) && !string.IsNullOrWhiteSpace(item.ValidTo) &&
                                    string.Compare(item.ValidTo, item.ValidFrom, StringComparison.OrdinalIgnoreCase) < 0)
                     .OrderBy(item => item.Name))
        {
            AddUsageInfo(attribute, attribute.ValidFrom + " > " + attribute.ValidTo, ConfiguratorObjectErrorType.ValidityRangeMismatch);
        }

        // Attribute values are reported against their attribute. The reference ID stays the
        // attribute's, and the returned info's UsageType is switched to AttributeValue.
        foreach (ConfiguratorAttribute attribute in _configuratorItem.ConfiguratorAttributes)
        {
            // Attribute values
            foreach (var attributeValue in attribute.ConfiguratorAttributeValues
                         .Where(item => string.IsNullOrWhiteSpace(item.ValidFrom) || string.IsNullOrWhiteSpace(item.ValidTo))
                         .Select(item => new { item.AttributeValue, item.ValidFrom, item.ValidTo }))
            {
                AddUsageInfo(attribute, $"[{attributeValue.AttributeValue}] {GetEmptyValidityRangeDetail(attributeValue.ValidFrom, attributeValue.ValidTo)}", ConfiguratorObjectErrorType.ValidityRangeMismatch).UsageType =
                    ConfiguratorObjectUsageType.AttributeValue;
            }

            foreach (var attributeValue in attribute.ConfiguratorAttributeValues
                         .Where(item => !string.IsNullOrWhiteSpace(item.ValidFrom) && !string.IsNullOrWhiteSpace(item.ValidTo) &&
                                        string.Compare(item.ValidTo, item.ValidFrom, StringComparison.OrdinalIgnoreCase) < 0))
            {
                AddUsageInfo(attribute, $"[{attributeValue.AttributeValue}] {attributeValue.ValidFrom} > {attributeValue.ValidTo}", ConfiguratorObjectErrorType.ValidityRangeMismatch).UsageType =
                    ConfiguratorObjectUsageType.AttributeValue;
            }
        }

        // The two filters exclude each other, so a rule header lands in at most one of the lists.
        // Only the first list is materialized with ToList.
        var ruleHeadersWithoutValidDateRange = _configuratorItem.RuleHeaders.Where(item => string.IsNullOrWhiteSpace(item.ValidFrom) || string.IsNullOrWhiteSpace(item.ValidTo)).ToList();
        var ruleHeadersWithWrongOrderValidDatesRange = _configuratorItem.RuleHeaders
            .Where(item => !string.IsNullOrWhiteSpace(item.ValidFrom) && !string.IsNullOrWhiteSpace(item.ValidTo) && string.Compare(item.ValidTo, item.ValidFrom, StringComparison.OrdinalIgnoreCase) < 0);
        // Only attribute rules and CkMaster rules whose target name can be resolved get an entry.
        // Headers of other types, or with an unresolved name, are not reported.
        var ruleHeaderRuleNames = new Dictionary<RuleHeader, string?>();
        foreach (RuleHeader ruleHeader in ruleHeadersWithoutValidDateRange.Concat(ruleHeadersWithWrongOrderValidDatesRange))
        {
            string? logicName = null;
            if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
            {
                logicName = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID)?.Name;
            }
            else if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.CkMaster)
            {
                // For element rules the reported name is the element ID of the construction-kit
                // item with the matching master structure item ID.
                logicName = _configuratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == ruleHeader.MasterStructureItemID)?.Element?.ElementID;
            }

            if (logicName != null)
            {
                ruleHeaderRuleNames[ruleHeader] = logicName;
            }
        }

        // Sorted descending by the numeric value of RuleHeaderLogicType, then by resolved name.
        foreach (var assignment in ruleHeaderRuleNames.OrderByDescending(item => item.Key.RuleHeaderLogicType).ThenBy(item => item.Value))
        {
            RuleHeader logic = assignment.Key;
            // Recomputes which of the two cases selected the header, so the detail text matches
            // the reason.
            string detail = string.IsNullOrWhiteSpace(logic.ValidFrom) || string.IsNullOrWhiteSpace(logic.ValidTo)
                ? GetEmptyValidityRangeDetail(logic.ValidFrom, logic.ValidTo)
                : logic.ValidFrom + " > " + logic.ValidTo;
            AddUsageInfo(logic, $"{assignment.Value}", detail, ConfiguratorObjectErrorType.ValidityRangeMismatch);
        }
    }

    /// <summary>
    /// For example, validFrom "1.0" with validTo null gives "empty: '1.0' - ''".
    /// </summary>
    private static string GetEmptyValidityRangeDetail(string? validFrom, string? validTo)
    {
        return $"empty: '{validFrom ?? string.Empty}' - '{validTo ?? string.Empty}'";
    }

    /// <summary>
    /// Scans all attributes regardless of version. A value is flagged only when it starts or ends
    /// with a space character; tabs and other whitespace are not matched. The value is quoted in
    /// the report so the blanks can be seen.
    /// </summary>
    private void CheckAttributeValueSurroundingBlanks()
    {
        foreach (ConfiguratorAttribute attribute in _configuratorItem.ConfiguratorAttributes)
        {
            foreach (var attributeValue in attribute.ConfiguratorAttributeValues.Where(item => item.AttributeValue.StartsWith(@" ") || item.AttributeValue.EndsWith(@" ")))
            {
                AddUsageInfo(attribute, $"'{attributeValue.AttributeValue}'", ConfiguratorObjectErrorType.AttributeValueWithSurroundingBlanks)
                    .UsageType = ConfiguratorObjectUsageType.AttributeValue;
            }
        }
    }

    /// <summary>
    /// For attribute rules valid in the current version, reports the whole assignment value when a
    /// lookup name in it is followed by blanks and then an opening parenthesis.
    /// </summary>
    private void CheckAttributeRuleAssignmentQueryWithBlanks()
    {
        var attributeRules = _configuratorItem.RuleHeaders
            .Where(item => item.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
            .Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, _currentConfiguratorVersion?.Version));

        // Lookup names are read once and reused for every assignment.
        var queryNames = _configuratorItem.ConfiguratorLookups.Select(item => item.Name).ToList();

        foreach (RuleHeader ruleHeader in attributeRules)
        {
            ConfiguratorAttribute? configuratorAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
            if (configuratorAttribute == null)
            {
                continue;
            }

            foreach (AttributeRuleAssignment attributeRuleAssignment in ruleHeader.AttributeRuleAssignments)
            {
                if (HasExpressionQueryWithBlanks(attributeRuleAssignment.Value, queryNames))
                {
                    AddUsageInfo(ruleHeader, configuratorAttribute.Name + $" [{configuratorAttribute.AttributeType}]", attributeRuleAssignment.Value, ConfiguratorObjectErrorType.AttributeRuleAssignmentQueryWithBlanks);
                }
            }
        }
    }

    /// <summary>
    /// For each lookup name that FindWholeWordInText finds, takes the first case-insensitive
    /// occurrence of the name followed by a space. It then skips spaces after the name and returns
    /// true if the next character is '('. For example, "Prices (Size)" with lookup "Prices" returns
    /// true, while "Prices(Size)" returns false because "Prices " is not found.
    /// </summary>
    private bool HasExpressionQueryWithBlanks(string expression, IEnumerable<string> queryNames)
    {
        if (string.IsNullOrEmpty(expression))
        {
            return false;
        }

        foreach (string queryName in queryNames.Where(item => LogicExpressionSearcher.FindWholeWordInText(expression, item, "")))
        {
            var index = expression.IndexOf(queryName + @" ", StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
            {
                for (var i = index + queryName.Length; i < expression.Length; i++)
                {
                    if (expression[i] == ' ')
                    {
                        continue;
                    }

                    if (expression[i] == '(')
                    {
                        return true;
                    }

                    // Any other character ends the scan for this name only; later names are still
                    // tried.
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks every rule type valid in the current version. AttributeRuleBuilder turns each header
    /// into condition rows. A row naming an unknown attribute, field or system variable is
    /// reported. A multiselect string attribute may not use the comparison operators &gt;, &gt;=,
    /// &lt; or &lt;=, and a single-select string attribute may not use I+ or I-. Non-string
    /// attributes are not checked here.
    /// </summary>
    private void CheckConditionOperators()
    {
        var attributeRuleHeaders = _configuratorItem.RuleHeaders.Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, _currentConfiguratorVersion?.Version));
        foreach (RuleHeader ruleHeader in attributeRuleHeaders)
        {
            var rulebuilder = new AttributeRuleBuilder(ruleHeader, _identityService, null);
            IEnumerable<ConfiguratorConditionRow> conditionRows = rulebuilder.BuildConditionRows();

            // Rule types other than attribute and CkMaster rules leave the name null in their
            // findings.
            string? logicName = null;
            if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
            {
                ConfiguratorAttribute? logicObject = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
                logicName = $"{logicObject?.Name} [{logicObject?.AttributeType}]";
            }
            else if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.CkMaster)
            {
                ConstructionKitItem? logicObject = _configuratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == ruleHeader.MasterStructureItemID);
                logicName = $"{logicObject?.TreeItem.PathAsString} {logicObject}";
            }

            foreach (ConfiguratorConditionRow conditionRow in conditionRows)
            {
                // Attribute names match exactly and case-sensitively here, unlike the name tests
                // in IsValidAttributeValueExpression.
                ConfiguratorAttribute? conditionRowAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.Name == conditionRow.AttributeName);

                if (conditionRowAttribute == null)
                {
                    // A missing name, or one that is neither an attribute, a valid field reference
                    // nor a system variable, is reported as unknown.
                    if (!IsValidFieldSyntax(conditionRow.AttributeName) && !ExpressionSubstituter.IsSystemVariable(conditionRow.AttributeName ?? string.Empty))
                    {
                        AddUsageInfo(ruleHeader, logicName, conditionRow.AttributeName, ConfiguratorObjectErrorType.InvalidExpressionForConditionAttribute);
                    }
                }
                else if (conditionRowAttribute.IsStringAttribute)
                {
                    if (conditionRowAttribute.IsMultiselect)
                    {
                        foreach (KeyValuePair<int, RuleConditionValue> operatorAndValue in conditionRow.OperatorAndValueInfos.Where(item => !string.IsNullOrEmpty(item.Value.Operator) && item.Value.Operator.EqualsAny([">", ">=", "<", "<="])))
                        {
                            AddUsageInfo(ruleHeader, logicName, $"{conditionRowAttribute.Name} {operatorAndValue.Value}", 
                                ConfiguratorObjectErrorType.InvalidConditionOperatorForMultiselect);
                        }

                        // Skips the I+/I- test, which applies only to attributes that are not
                        // multiselect.
                        continue;
                    }

                    foreach (KeyValuePair<int, RuleConditionValue> operatorAndValue in conditionRow.OperatorAndValueInfos.Where(item => !string.IsNullOrEmpty(item.Value.Operator) && item.Value.Operator.EqualsAny(["I+", "I-"])))
                    {
                        AddUsageInfo(ruleHeader, logicName, $"{conditionRowAttribute.Name} {operatorAndValue.Value}", 
                            ConfiguratorObjectErrorType.InvalidConditionOperatorForNotMultiselect);
                    }
                }
            }
        }
    }

    /// <summary>
    /// For CkMaster rules valid in the current version, splits each formula on ';' and validates
    /// every statement on its own. The construction-kit item is looked up again for each invalid
    /// statement, only to build the reported name.
    /// </summary>
    private void CheckElementRuleFormulaExpressions()
    {
        var elementRuleHeaders = _configuratorItem.RuleHeaders
            .Where(item => item.RuleHeaderLogicType == RuleHeaderLogicType.CkMaster)
            .Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, _currentConfiguratorVersion?.Version));

        foreach (RuleHeader ruleHeader in elementRuleHeaders)
        {
            foreach (StructureItemRuleAssignment formulaAssignment in ruleHeader.StructureItemRuleAssignments)
            {
                if (string.IsNullOrEmpty(formulaAssignment.Formula))
                {
                    continue;
                }

                string[] expressions = formulaAssignment.Formula.Split(';');
                foreach (string expression in expressions)
                {
                    if (!IsValidFormulaExpression(expression))
                    {
                        ConstructionKitItem? constructionKitItem = _configuratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == ruleHeader.MasterStructureItemID);
                        AddUsageInfo(ruleHeader, $"{constructionKitItem?.TreeItem.PathAsString} {constructionKitItem}", expression, ConfiguratorObjectErrorType.InvalidFormulaExpression);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only SetAO statements are checked. Their argument must be an attribute name (matched
    /// ignoring case) or a valid AO expression. Any other function, or an empty argument, counts as
    /// valid.
    /// </summary>
    private bool IsValidFormulaExpression(string formula)
    {
        ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(formula, out var function, out var argument);
        if (function.Equals("SetAO", StringComparison.OrdinalIgnoreCase))
        {
            if (!string.IsNullOrEmpty(argument))
            {
                ConfiguratorAttribute? ao = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => string.Equals(item?.Name, argument, StringComparison.OrdinalIgnoreCase));
                if (ao == null && !SpecialExpressionEvaluatorStructureItemLogic.IsValidAOExpression(argument))
                {
                    return false;
                }
            }
        }

        return true;
    }

    private void CheckNumericAttributesWithStringValues()
    {
        // Only attributes holding at least one value that is not deleted are considered, sorted by
        // name. The non-blank, non-deleted values that do not validate are joined with '|' into a
        // single report per attribute.
        var numericAttributesList = _configuratorItem.ConfiguratorAttributes.Where(item => item.IsNumericAttribute && item.ConfiguratorAttributeValues?.Any(value => value.IsNotDeleted) == true).OrderBy(item => item.Name).ToList();
        foreach (ConfiguratorAttribute numericAttribute in numericAttributesList)
        {
            // Deleted values are left out again here, because the filter above only requires the
            // attribute to have one value that is not deleted.
            var attributeValues = numericAttribute.ConfiguratorAttributeValues.Where(item => item.IsNotDeleted).Select(item => item.AttributeValue)
                .Where(item => !string.IsNullOrWhiteSpace(item) && !IsValidAttributeValueExpression(item, numericAttribute)).ToList();
            if (attributeValues.Count > 0)
            {
                AddUsageInfo(numericAttribute, string.Join("|", attributeValues), ConfiguratorObjectErrorType.NumericAttributeHasStringValues).UsageType = ConfiguratorObjectUsageType.AttributeValue;
            }
        }

        // Second pass: over every rule type valid in the version, condition values on numeric
        // attributes are split and their invalid parts reported. Attribute rules targeting a
        // numeric attribute then get their assignment values and ranges checked the same way.
        var attributeRules = _configuratorItem.RuleHeaders
            .Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, _currentConfiguratorVersion?.Version));

        foreach (RuleHeader ruleHeader in attributeRules)
        {
            string? logicName = null;
            if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
            {
                ConfiguratorAttribute? logicObject = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
                logicName = $"{logicObject?.Name} [{logicObject?.AttributeType}]";
            }
            else if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.CkMaster)
            {
                ConstructionKitItem? logicObject = _configuratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == ruleHeader.MasterStructureItemID);
                logicName = $"{logicObject?.TreeItem.PathAsString} {logicObject}";
            }

            var rulebuilder = new AttributeRuleBuilder(ruleHeader, _identityService, null);

            foreach (ConfiguratorConditionRow conditionRow in rulebuilder.BuildConditionRows())
            {
                ConfiguratorAttribute? conditionRowAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.Name == conditionRow.AttributeName);
                // Rows naming an unknown or non-numeric attribute are skipped.
                if (conditionRowAttribute?.IsNumericAttribute != true)
                {
                    continue;
                }

                foreach (var operatorAndValue in conditionRow.OperatorAndValueInfos)
                {
                    var expression = operatorAndValue.Value.Value;
                    if (string.IsNullOrWhiteSpace(expression))
                    {
                        continue;
                    }

                    foreach (var filteredExpression in GetInvalidStringValuePartsForNumericAttribute(expression, conditionRowAttribute))
                    {
                        AddUsageInfo(ruleHeader, logicName, $"{conditionRowAttribute.Name} {operatorAndValue.Value.Operator} {filteredExpression}", 
                            ConfiguratorObjectErrorType.NumericAttributeUsesStringValueInRule);
                    }
                }
            }

            if (ruleHeader.RuleHeaderLogicType != RuleHeaderLogicType.AttributeRule)
            {
                continue;
            }

            var ruleHeaderAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
            if (!ruleHeaderAttribute.IsNumericAttribute)
            {
                continue;
            }

            foreach (AttributeRuleAssignment assignment in ruleHeader.AttributeRuleAssignments)
            {
                if (!string.IsNullOrWhiteSpace(assignment.Value))
                {
                    foreach (string filteredExpression in GetInvalidStringValuePartsForNumericAttribute(assignment.Value, ruleHeaderAttribute))
                    {
                        AddUsageInfo(ruleHeader, logicName, $"{ruleHeaderAttribute.Name} = {filteredExpression}", ConfiguratorObjectErrorType.NumericAttributeUsesStringValueInRule);
                    }
                }

                if (!string.IsNullOrWhiteSpace(assignment.Range))
                {
                    string rangeText = assignment.Range;
                    // A leading '+' or '-' is removed before the range is split into values. For
                    // example, "+5|7" is checked as "5|7", while the finding still shows the
                    // original range.
                    if (rangeText.Length > 0 && (rangeText[0] == '+' || rangeText[0] == '-'))
                    {
                        rangeText = rangeText.Substring(1);
                    }

                    foreach (string filteredExpression in GetInvalidStringValuePartsForNumericAttributeRange(rangeText, ruleHeaderAttribute))
                    {
                        AddUsageInfo(ruleHeader, logicName, $"{ruleHeaderAttribute.Name} [{assignment.Range}] {filteredExpression}", ConfiguratorObjectErrorType.NumericAttributeUsesStringValueInRule);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lazy iterator: validation runs while the caller enumerates. It returns the non-blank '|'
    /// parts that fail IsValidAttributeValueExpression. For example, "5|abc" on an integer
    /// attribute yields "abc" unless "abc" passes one of the acceptance tests.
    /// </summary>
    private IEnumerable<string> GetInvalidStringValuePartsForNumericAttribute(string expression, ConfiguratorAttribute? numericAttribute)
    {
        if (string.IsNullOrWhiteSpace(expression))
        {
            yield break;
        }

        // Skip error occurrence, if there's a math expression which no evaluation is needed
        if (ExpressionSubstituter.IsAnySpecialExpression(expression) && expression.ContainsAll(['(', ')']))
        {
            yield break;
        }

        // ExpressionSubstituter.SplitText does the splitting here, not string.Split as in
        // CheckAttributeRulesAssignments.
        string[] filteredExpressions = ExpressionSubstituter.SplitText(expression, ['|']);
        foreach (string expressionPart in filteredExpressions.Where(expressionPart => !string.IsNullOrWhiteSpace(expressionPart) && !IsValidAttributeValueExpression(expressionPart, numericAttribute)))
        {
            yield return expressionPart;
        }
    }

    /// <summary>
    /// Divides a numeric attribute range into its value parts
    /// and ignores empties and the value tokens "alle"/"all",
    /// then forwards each remaining part to single-value numeric validation.
    /// </summary>
    private IEnumerable<string> GetInvalidStringValuePartsForNumericAttributeRange(string range, ConfiguratorAttribute? numericAttribute)
    {
        if (string.IsNullOrWhiteSpace(range))
        {
            yield break;
        }

        // Skip error occurrence, if there's a math expression which no evaluation is needed
        if (ExpressionSubstituter.IsAnySpecialExpression(range) && range.ContainsAll(['(', ')']))
        {
            yield break;
        }

        // Range parts are validated the same way as single values, once blanks and the all-values
        // token are removed.
        foreach (string expressionPart in GetNumericRangeValueParts(range)
                                                       .Where(valuePart => !string.IsNullOrWhiteSpace(valuePart) && !IsAllAttributeValuesSelectableToken(valuePart)))
        {
            if (!IsValidAttributeValueExpression(expressionPart, numericAttribute))
            {
                yield return expressionPart;
            }
        }
    }

    /// <summary>
    /// Ranges containing '&lt;' or '&gt;' are split on the numeric-range separators, and the parts
    /// are trimmed with empties removed. All other ranges are split on '|' with SplitText, and
    /// blank parts are dropped.
    /// </summary>
    internal static IEnumerable<string> GetNumericRangeValueParts(string range)
    {
        if (string.IsNullOrWhiteSpace(range))
        {
            yield break;
        }

        if (range.IndexOfAny(['<', '>']) >= 0)
        {
            foreach (string valuePart in range
                         .Split(ConfiguratorConstants.SubstitutionSeparatorsForNumericRange, StringSplitOptions.RemoveEmptyEntries)
                         .Select(part => part.Trim()))
            {
                if (!string.IsNullOrWhiteSpace(valuePart))
                {
                    yield return valuePart;
                }
            }

            yield break;
        }

        foreach (string valuePart in ExpressionSubstituter.SplitText(range, ['|'])
                     .Where(expressionPart => !string.IsNullOrWhiteSpace(expressionPart)))
        {
            yield return valuePart;
        }
    }

    /// <summary>
    /// Exact, case-sensitive comparison, so "All" or "ALL" do not match.
    /// </summary>
    internal static bool IsAllAttributeValuesSelectableToken(string valuePart)
    {
        return valuePart.Equals("alle") || valuePart.Equals("all");
    }

    /// <summary>
    /// Attribute rules are reported as AttributeRule usages, and every other rule type as
    /// ElementRule. Audit data, release status, validity and comment come from the header.
    /// </summary>
    private void AddUsageInfo(RuleHeader ruleHeader, string name, string errorExpression, ConfiguratorObjectErrorType errorType)
    {
        var usageInfo = new ConfiguratorObjectUsageInfo
        {
            UsageType = ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule ? ConfiguratorObjectUsageType.AttributeRule : ConfiguratorObjectUsageType.ElementRule,
            ReferenceID = ruleHeader.LogicID,
            Name = name,
            Description = errorExpression,
            CreateDate = ruleHeader.CreateDate,
            Creator = ruleHeader.Creator,
            Modifier = ruleHeader.Modifier,
            ModifyDate = ruleHeader.ModifyDate,
            ReleaseStatus = ruleHeader.ConfiguratorReleaseStatus,
            VersionValidFrom = ruleHeader.ValidFrom,
            VersionValidTo = ruleHeader.ValidTo,
            ErrorType = errorType,
            Comment = ruleHeader.Comment
        };

        ConfiguratorObjectUsageInfos.Add(usageInfo);
    }

    /// <summary>
    /// Called only from CheckGuiDefinitionTabIndexes after it has confirmed that the current
    /// version has GUI definitions. The version is therefore present when its Version is copied
    /// below.
    /// </summary>
    private void AddUsageInfo(GUIDefinition guiDefinition, string errorExpression, ConfiguratorObjectErrorType errorType)
    {
        var usageInfo = new ConfiguratorObjectUsageInfo
        {
            UsageType = ConfiguratorObjectUsageType.GuiDefinition,
            ReferenceID = guiDefinition.ConfiguratorGUIDefinitionID,
            Name = guiDefinition.ObjectName,
            Description = errorExpression,
            CreateDate = guiDefinition.CreateDate,
            Creator = guiDefinition.Creator,
            Modifier = guiDefinition.Modifier,
            ModifyDate = guiDefinition.ModifyDate,
            // Guidefinitions have no valid dates
            VersionValidFrom = _currentConfiguratorVersion?.Version,
            VersionValidTo = _currentConfiguratorVersion?.Version,
            ErrorType = errorType
        };

        ConfiguratorObjectUsageInfos.Add(usageInfo);
    }

    /// <summary>
    /// Returns the added info so callers can change UsageType afterwards. The object is already in
    /// the collection, so the change shows in the result.
    /// </summary>
    private ConfiguratorObjectUsageInfo AddUsageInfo(ConfiguratorAttribute configuratorAttribute, string errorExpression, ConfiguratorObjectErrorType errorType)
    {
        var usageInfo = new ConfiguratorObjectUsageInfo
        {
            UsageType = ConfiguratorObjectUsageType.ConfiguratorAttribute,
            ReferenceID = configuratorAttribute.ConfiguratorAttributeID,
            Name = configuratorAttribute.Name,
            Description = errorExpression,
            CreateDate = configuratorAttribute.CreateDate,
            Creator = configuratorAttribute.Creator,
            Modifier = configuratorAttribute.Modifier,
            ModifyDate = configuratorAttribute.ModifyDate,
            VersionValidFrom = configuratorAttribute.ValidFrom,
            VersionValidTo = configuratorAttribute.ValidTo,
            ErrorType = errorType,
            Comment = configuratorAttribute.Comment
        };

        ConfiguratorObjectUsageInfos.Add(usageInfo);
        return usageInfo;
    }
}
