/*
 * Finds where an expression, attribute name or attribute value is used in one configurator item's
 * rule headers, formulas and lookups, and turns each hit into a usage info record. Optional search
 * settings first narrow each source through the Restricted properties and MatchesControlFields
 * (logic type, version, release status, creator, modifier, dates), and only then is any text
 * matched. Matching relies on the static whole-word helpers, which use case-insensitive regex word
 * boundaries and split pipe-separated lists, so a hit that is just one of an attribute's own
 * values is not counted. AddConfiguratorObjectUsages runs one search and merges it into the shared
 * ConfiguratorObjectUsageInfos list. FoundExpressionUsages records matched texts only while it is
 * non-null, and FindConfiguratorObjectUsages creates it at the start of each search.
 */
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;

/// <summary>
/// Holds one configurator item and optional search settings; results build up in
/// ConfiguratorObjectUsageInfos across calls on the same instance.
/// </summary>
internal class LogicExpressionSearcher
{
    #region Private Members

    private readonly ConfiguratorItem _configuratorItem;
    private readonly ConfiguratorObjectSearchSettings _searchSettings;
    /// <summary>
    /// Created on first access through the property; across calls to AddConfiguratorObjectUsages it
    /// holds what the searches so far have in common.
    /// </summary>
    private ConfiguratorObjectUsageInfos _configuratorObjectUsageInfos;

    #endregion

    #region Public Properties

    public ConfiguratorObjectUsageInfos ConfiguratorObjectUsageInfos
    {
        get
        {
            // Creating the list on first read means callers never get null, and the same list is
            // then kept for the life of the searcher.
            return _configuratorObjectUsageInfos ??= new ConfiguratorObjectUsageInfos();
        }
    }

    private IEnumerable<RuleHeader> RestrictedRuleHeaders
    {
        get
        {
            // Each read builds a new deferred LINQ chain, so every enumeration runs all filters
            // again; a filter applies only when its setting is present.
            IEnumerable<RuleHeader> ruleHeaders = _configuratorItem.RuleHeaders;
            if(_searchSettings?.LogicType is not null)
            {
                ruleHeaders = ruleHeaders.Where(item => item.RuleHeaderLogicType == _searchSettings.LogicType);
            }

            if (!string.IsNullOrEmpty(_searchSettings?.ConfiguratorVersion))
            {
                // Keeps headers whose ValidFrom/ValidTo bounds accept the requested version, as
                // decided by ConfiguratorHelper.MatchToLimits.
                ruleHeaders = ruleHeaders.Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, _searchSettings.ConfiguratorVersion));
            }

            if (_searchSettings?.ConfiguratorReleaseStatus is not null)
            {
                ruleHeaders = ruleHeaders.Where(item => item.ConfiguratorReleaseStatus == _searchSettings.ConfiguratorReleaseStatus);
            }

            // The control field filter always runs last, even without settings; with null settings
            // it lets every header through.
            ruleHeaders = ruleHeaders.Where(MatchesControlFields);

            return ruleHeaders;
        }
    }

    private IEnumerable<ConfiguratorFormula> RestrictedFormulas
    {
        get
        {
            // Setting a logic type removes formulas from every search and from
            // BuildConfiguratorObjectUsagesFromAllRuleHeaders.
            if (_searchSettings?.LogicType is not null)
            {
                return new List<ConfiguratorFormula>(); // theory there are no formulas if searching for rules
            }

            return _configuratorItem.ConfiguratorFormulas.Where(MatchesControlFields);
        }
    }

    private IEnumerable<ConfiguratorLookup> RestrictedLookups
    {
        get
        {
            // The same logic type rule leaves lookups out, so a rule-type search never reports
            // query statements.
            if (_searchSettings?.LogicType is not null)
            {
                return new List<ConfiguratorLookup>(); // theory there are no lookups if searching for rules
            }

            return _configuratorItem.ConfiguratorLookups.Where(MatchesControlFields);
        }
    }

    /// <summary>
    /// List for debug
    /// </summary>
    public List<string> FoundExpressionUsages {  get; set; }

    #endregion
    #region Constructor

    /// <summary>
    /// searchSettings may be null; every access to it uses ?. or is guarded, so null means no
    /// restriction at all.
    /// </summary>
    public LogicExpressionSearcher(ConfiguratorItem configuratorItem, ConfiguratorObjectSearchSettings searchSettings = null)
    {
        _configuratorItem = configuratorItem;
        _searchSettings = searchSettings;
    }

    #endregion

    #region Finders

    /// <summary>
    /// Case-insensitive whole word search. A search containing blanks must match the whole text (including the prefix).
    /// </summary>
    public static bool FindWholeWordInText(string text, string search, string prefix = "")
    {
        // An empty text or empty search is never a match.
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
        {
            return false;
        }

        // A search that contains a blank skips the regex and must equal the whole text, prefix
        // included, ignoring case: "a b" matches "A B" but not "x a b".
        if(search.Contains(" "))
        {
            return text.Equals(prefix + search, StringComparison.OrdinalIgnoreCase);
        }

        // Escaping makes regex metacharacters in the search literal; the prefix is put into the
        // pattern as it is.
        search = Regex.Escape(search);

        // With prefix ":" and search "Width" the pattern is ":\bWidth\b", which matches ":width"
        // in a statement but not "Width" alone; without a prefix "Width" matches "Width*2" but not
        // "MaxWidth".
        return Regex.IsMatch(text, prefix + @"\b" + search + @"\b", RegexOptions.IgnoreCase);
    }

    private bool CheckWholeWordInText(string text, string search, string prefix = "")
    {
        var result = FindWholeWordInText(text, search, prefix);

        // Each matching text is recorded once, and only while the recording list exists.
        if(result && FoundExpressionUsages != null && !FoundExpressionUsages.Contains(text))
        {
            FoundExpressionUsages.Add(text);
        }
        return result;
    }

    public static bool FindWordInText(bool wholeWordOnly, string text, string search)
    {
        // A whole-word search uses no prefix; otherwise this is an escaped, case-insensitive
        // substring match, so "Width" also matches "MaxWidth".
        if(wholeWordOnly)
        {
            return FindWholeWordInText(text, search);
        }

        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(search))
        {
            return false;
        }

        search = Regex.Escape(search);
        return Regex.IsMatch(text, search, RegexOptions.IgnoreCase);
    }

    public static string ReplaceWholeWordInText(string text, string oldWord, string newWord, string prefix = "")
    {
        // A null or empty text comes back unchanged; any other text is passed to the
        // ReplaceWholeWord extension with the prefix.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        return text.ReplaceWholeWord(oldWord, newWord, prefix);
    }

    #endregion

    #region By Expression

    public bool IsExpressionUsed(string expression, bool isAttributeExpression)
    {
        // Stops at the first kind of usage found: logic, then formulas, then lookups;
        // isAttributeExpression only adds the ":" prefix for lookup statements.
        return IsExpressionUsedByLogic(expression) || IsExpressionUsedByFormula(expression) || IsExpressionUsedByQuery(expression, isAttributeExpression);
    }

    public bool IsExpressionUsedByLogic(string expression)
    {
        return FindRuleHeadersWithExpressionUsedByLogic(expression).Any();
    }

    private List<RuleHeader> FindRuleHeadersWithExpressionUsedByLogic(string expression)
    {
        // Each branch adds the header and then continues, so a header appears at most once in this
        // list.
        var ruleHeadersFound = new List<RuleHeader>();

        // Search in rule condition attributes
        foreach (var ruleHeader in RestrictedRuleHeaders)
        {
            // Condition attribute names are compared by exact, case-sensitive equality, not by
            // word search.
            if (ruleHeader.RuleConditionAttributes.Any(item => item.AttributeName == expression))
            {
                ruleHeadersFound.Add(ruleHeader);
                continue;
            }

            // Search in rule condition values
            if (CheckRuleConditionValues(ruleHeader, expression))
            {
                ruleHeadersFound.Add(ruleHeader);
                continue;
            }

            // Search in attribute rules
            var foundAttributeRuleAssignment = false;

            // Every attribute and structure item assignment is checked without stopping early, so
            // all matching texts get recorded; one flag covers both lists.
            if (ruleHeader.AttributeRuleAssignments is not null)
            {
                foreach (var attributeRuleAssignment in ruleHeader.AttributeRuleAssignments)
                {
                    // The header's own attribute ID is passed so that range or value hits equal to
                    // one of that attribute's values are ignored.
                    if (IsExpressionUsedInAttributeRuleAssignment(expression, attributeRuleAssignment, ruleHeader.ConfiguratorAttributeID))
                    {
                        foundAttributeRuleAssignment = true;
                    }
                }
            }

            // Search in structure item given value rules
            if (ruleHeader.StructureItemRuleAssignments is not null)
            {
                foreach (var structureItemRuleAssignment in ruleHeader.StructureItemRuleAssignments)
                {
                    if (IsExpressionUsedInStructureItemRuleAssignment(expression, structureItemRuleAssignment))
                    {
                        foundAttributeRuleAssignment = true;
                    }
                }
            }

            if (foundAttributeRuleAssignment)
            {
                ruleHeadersFound.Add(ruleHeader);
                continue;
            }
        }
        return ruleHeadersFound;
    }

    public List<RuleHeader> FindRuleHeadersForAttributeValue(string attributeName, string attributeValue)
    {
        // Only condition values whose ConditionNumber matches a condition on the named attribute
        // are compared; a header is added once for each matching condition.
        var ruleHeadersFound = new List<RuleHeader>();

        // Search in rule condition values
        foreach (var ruleHeader in RestrictedRuleHeaders)
        {
            foreach (var ruleConditionAttribute in ruleHeader.RuleConditionAttributes.Where(item => item.AttributeName == attributeName))
            {
                if (CheckRuleConditionValuesForAttributeValue(ruleHeader.RuleConditionValues.Where(item => item.ConditionNumber == ruleConditionAttribute.ConditionNumber), attributeValue))
                {
                    ruleHeadersFound.Add(ruleHeader);
                }
            }
        }
        return ruleHeadersFound;
    }


    private IEnumerable<RuleHeader> FindOwnRuleHeaders(string attributeName, string attributeValue)
    {
        // Returns null, not an empty sequence, when the name is empty or unknown; the caller
        // checks for null.
        if (string.IsNullOrEmpty(attributeName))
        {
            return null;
        }
        var attribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.Name == attributeName);
        if (attribute == null)
        {
            return null;
        }
        // Own rules are the restricted headers tied to the attribute by ID, turned into a list
        // once so the value filter below does not run the restrictions again.
        var ruleHeaders = RestrictedRuleHeaders.Where(item => item.ConfiguratorAttributeID == attribute.ConfiguratorAttributeID).ToList();

        if (string.IsNullOrEmpty(attributeValue))
        {
            return ruleHeaders;
        }

        // When a value is given, only headers whose attribute rule assignments use it as a whole
        // word in any expression field are kept.
        return ruleHeaders.Where(item => item.AttributeRuleAssignments != null && item.AttributeRuleAssignments.Any(assignment => IsExpressionUsedInAttributeRuleAssignment(attributeValue, assignment, null)));
    }

    private bool CheckRuleConditionValues(RuleHeader ruleHeader, string expression)
    {
        // Returns true at the first pipe part that contains the expression as a whole word, unless
        // that part is exactly one of the condition attribute's values: for value "Red|Size*2",
        // searching "Red" skips "Red" when Color has the value "Red", while searching "Size"
        // returns true.
        foreach (var ruleConditionValue in ruleHeader.RuleConditionValues)
        {
            if (ruleConditionValue?.Value != null)
            {
                var conditionValueParts = ruleConditionValue.Value.Split('|');
                foreach (var conditionValuePart in conditionValueParts)
                {
                    if (FindWholeWordInText(conditionValuePart, expression, ""))
                    {
                        // is single value of one or several possible values, check if it is an attribute value, if this is the case it is not relevant
                        var conditionAttribute = ruleHeader.RuleConditionAttributes.FirstOrDefault(item => item.ConditionNumber == ruleConditionValue.ConditionNumber);
                        if (conditionAttribute != null)
                        {
                            var attribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.Name == conditionAttribute.AttributeName);
                            if (attribute != null)
                            {
                                // This comparison is exact and case-sensitive, while the word
                                // match above ignores case.
                                if(attribute.ConfiguratorAttributeValues.Any(item => item.AttributeValue == conditionValuePart))
                                {
                                    continue; // found expression is an attribute value, not the searched attribute.
                                }
                            }
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool CheckRuleConditionValuesForAttributeValue(IEnumerable<RuleConditionValue> ruleConditionValues, string attributeValue)
    {
        // Each pipe part must equal the whole value, ignoring case, with no word search, so "Red"
        // does not match "Red Dark".
        foreach (var ruleConditionValue in ruleConditionValues)
        {
            if (ruleConditionValue?.Value != null)
            {
                var conditionValueParts = ruleConditionValue.Value.Split('|');
                foreach (var conditionValuePart in conditionValueParts)
                {
                    if (conditionValuePart.Equals(attributeValue, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool IsExpressionUsedInAttributeRuleAssignment(string expression, AttributeRuleAssignment attributeRuleAssignment, Guid? configuratorAttributeID)
    {
        if (attributeRuleAssignment == null)
        {
            return false;
        }

        // A null or unknown attribute ID leaves the attribute null, and then no attribute value
        // rules out a hit.
        var configuratorAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == configuratorAttributeID);

        // Range and Value are read as +/- prefixed pipe lists, where items equal to the
        // attribute's values do not count.
        var testStrings = new[] { attributeRuleAssignment.Range, attributeRuleAssignment.Value };
        // Count is used instead of Any, so both strings are checked and each hit is recorded.
        var foundRangeOrValue = testStrings.Count(item => CheckWholeWordInTextIfNotAttributeValue(item, expression, configuratorAttribute?.ConfiguratorAttributeValues)) > 0; // attribute value found in possible range, is not relevant.

      
        var testStrings2 = new[] { attributeRuleAssignment.Relevant, attributeRuleAssignment.ViewOnly, attributeRuleAssignment.MultiSelect, attributeRuleAssignment.Visible, attributeRuleAssignment.Formula };
        // The other five fields are plain expressions matched whole-word; Count again makes all of
        // them run and get recorded.
        var foundOtherExpressions = testStrings2.Count(item => CheckWholeWordInText(item, expression)) > 0;

        return foundRangeOrValue || foundOtherExpressions;
    }

    public static string[] GetRangeExpressions(string range, out bool isMinusLogic)
    {
        // The out flag is set before any early return, so it is always defined.
        isMinusLogic = false;
        // A null or empty range gives null, which callers treat as no match.
        if (string.IsNullOrEmpty(range) || string.IsNullOrEmpty(range))
        {
            // not relevant if there is no range
            return null;
        }
        // One leading "+" or "-" is removed before splitting, so "-A|B" sets isMinusLogic and
        // splits "A|B".
        isMinusLogic = range.StartsWith("-");
        if (range.StartsWith("+") || isMinusLogic)
        {
            range = range.Remove(0, 1); // remove the + or -
        }

        return ExpressionComparer.SplitExpressionByPipe(range);
    }

    public static bool FindWholeWordInTextIfNotAttributeValue(string text, string search, ConfiguratorAttributeValues configuratorAttributeValues)
    {
        var splittedExpressions = GetRangeExpressions(text, out var isMinusLogic);
        if (splittedExpressions == null)
        {
            return false;
        }
        // Items are trimmed and matched whole-word; a hit counts unless it equals a given
        // attribute value, ignoring case. For range "+Small|Width*2" with values {Small},
        // searching "Small" gives false and searching "Width" gives true.
        foreach (var splittedExpression in splittedExpressions)
        {
            var expression = splittedExpression.Trim();
            if (FindWholeWordInText(expression, search, ""))
            {
                // is single value of one or several possible values, check if it is an attribute value, if this is the case it is not relevant
                if (configuratorAttributeValues == null || !configuratorAttributeValues.Any(item => item.AttributeValue != null && item.AttributeValue.Equals(expression, StringComparison.OrdinalIgnoreCase)))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool CheckWholeWordInTextIfNotAttributeValue(string text, string search, ConfiguratorAttributeValues configuratorAttributeValues)
    {
        // Same recording as CheckWholeWordInText, but the whole range text is stored, not the
        // single item that matched.
        var result = FindWholeWordInTextIfNotAttributeValue(text, search, configuratorAttributeValues);
   
        if (result && FoundExpressionUsages != null && !FoundExpressionUsages.Contains(text))
        {
            FoundExpressionUsages.Add(text);
        }
        return result;
    }

    private bool IsExpressionUsedInStructureItemRuleAssignment(string expression, StructureItemRuleAssignment structureItemRuleAssignment)
    {
        if (structureItemRuleAssignment == null)
        {
            return false;
        }

        // Any stops at the first field that matches, so later fields of this assignment are not
        // recorded.
        var testStrings = new[] { structureItemRuleAssignment.Quantity, structureItemRuleAssignment.PricePerPiece, structureItemRuleAssignment.CostPerPiece, structureItemRuleAssignment.Weight, structureItemRuleAssignment.ElementList, structureItemRuleAssignment.Formula };
        return testStrings.Any(item => CheckWholeWordInText(item, expression));
    }

    private bool IsExpressionUsedByFormula(string expression)
    {
        return FindFormulasUsingExpression(expression).Any();
    }

    private IEnumerable<ConfiguratorFormula> FindFormulasUsingExpression(string expression)
    {
        // Deferred query; formula text is matched without a prefix and is not added to
        // FoundExpressionUsages.
        return RestrictedFormulas.Where(formula => FindWholeWordInText(formula.FormulaText, expression));
    }

    private bool IsExpressionUsedByQuery(string expression, bool isAttributeExpression)
    {
        return FindQueriesUsingExpression(expression, isAttributeExpression).Any();
    }

    private IEnumerable<ConfiguratorLookup> FindQueriesUsingExpression(string expression, bool isAttributeExpression)
    {
        // With the attribute flag, "Width" only matches where the statement has ":Width".
        var prefix = "";
        if (isAttributeExpression)
        {
            prefix = ":";
        }
        return RestrictedLookups.Where(query => FindWholeWordInText(query.Statement, expression, prefix));
    }
    public bool IsAttributeValueUsed(Guid configuratorAttributeID, string attributeValue)
    {
        // Search settings are not applied here: every rule header of the attribute is checked,
        // with Range and Value as pipe lists compared item by item, ignoring case.
        foreach (var ruleHeader in _configuratorItem.RuleHeaders.Where(item => item.ConfiguratorAttributeID == configuratorAttributeID))
        {
            foreach(var assignment in ruleHeader.AttributeRuleAssignments)
            {
                if(IsContainedInSeparatedList(assignment.Range, attributeValue) || IsContainedInSeparatedList(assignment.Value, attributeValue))
                {
                    return true;
                }
            }
        }

        // Condition usage is looked up by the attribute's name, so the attribute must exist;
        // otherwise the value counts as unused.
        var attribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == configuratorAttributeID);
        if(attribute == null)
        {
            return false;
        }

        foreach(var ruleHeader in _configuratorItem.RuleHeaders)
        {
            foreach (var conditionAttribute in ruleHeader.RuleConditionAttributes.Where(item => item.AttributeName == attribute.Name))
            {
                if (ruleHeader.RuleConditionValues.Any(item => item.ConditionNumber == conditionAttribute.ConditionNumber && IsContainedInSeparatedList(item.Value, attributeValue)))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsContainedInSeparatedList(string list, string value) 
    {
        // A null or empty list contains nothing; items are compared whole, ignoring case, and not
        // trimmed.
        if (string.IsNullOrEmpty(list))
        {
            return false;
        }
        return list.Split('|').Any(item => item.Equals(value, StringComparison.OrdinalIgnoreCase));
    }

    #endregion

    #region ConfiguratorObjectUsage

    private ConfiguratorObjectUsageInfos FindConfiguratorObjectUsages(string expression, bool isAttributeExpression, bool isScriptExpression)
    {
        var resultConfiguratorObjectUsages = new ConfiguratorObjectUsageInfos();

        // An empty expression returns an empty result and leaves FoundExpressionUsages as it was.
        if (string.IsNullOrEmpty(expression))
        {
            return resultConfiguratorObjectUsages;
        }

        // A new list starts recording in the Check helpers; it stays set afterwards, so later
        // calls on this instance keep recording into it.
        FoundExpressionUsages = new List<string>();

        List<RuleHeader> foundRuleHeaders;

        // Three modes: an attribute with a value in settings finds conditions that test that
        // value; a script expression needs an assignment formula containing it as a case-sensitive
        // substring; otherwise the full logic search runs.
        if (isAttributeExpression && !string.IsNullOrEmpty(_searchSettings?.AttributeValue))
        {
            foundRuleHeaders = FindRuleHeadersForAttributeValue(expression, _searchSettings.AttributeValue);
        }
        else if(isScriptExpression)
        {
            foundRuleHeaders = RestrictedRuleHeaders.Where(item => item.AttributeRuleAssignments != null && item.AttributeRuleAssignments.Any(assignment => assignment.Formula?.Contains(expression) ?? false)).ToList();
        }
        else
        {
            foundRuleHeaders = FindRuleHeadersWithExpressionUsedByLogic(expression);
        }

        // own attribute rules, mandatory for B&B attributes. Ignore this, only need to be used when deleting an attribute (expression is equal to attribute name). Would be confusing to see links to the attributes own rules when checking for attribute value usage.
        if (_searchSettings != null && _searchSettings.MustIncludeOwnAttributeRules && isAttributeExpression)
        {
            // Own rule headers are appended as they are, so one already found shows up a second
            // time.
            var ownRuleHeaders = FindOwnRuleHeaders(_searchSettings?.AttributeName, _searchSettings?.AttributeValue);
            if (ownRuleHeaders != null)
            {
                foundRuleHeaders.AddRange(ownRuleHeaders);
            }
        }

        // Each rule is checked individually
        foreach (var foundRuleHeader in foundRuleHeaders)
        {
            // One usage info per header, in the order found.
            resultConfiguratorObjectUsages.Add(BuildUsageInfoFromRuleHeader(foundRuleHeader));
        }

        // The result shares this list object, not a copy.
        resultConfiguratorObjectUsages.FoundExpressionUsages = FoundExpressionUsages;

        // Formulas and lookups are searched only for attribute expressions, and lookups with the
        // ":" prefix; other expressions report rule usage only.
        if (isAttributeExpression)
        {
            // check formula usage
            foreach (var foundFormula in FindFormulasUsingExpression(expression))
            {
                resultConfiguratorObjectUsages.Add(BuildUsageInfoFromFormula(foundFormula));
            }

            // check query usage
            foreach (var foundLookup in FindQueriesUsingExpression(expression, true))
            {
                resultConfiguratorObjectUsages.Add(BuildUsageInfoFromLookup(foundLookup));
            }
        }

        return resultConfiguratorObjectUsages;
    }

    public bool AddConfiguratorObjectUsages(string expression, bool isAttributeExpression = false, bool isScriptExpression = false)
    {
        // An empty expression returns true without searching.
        if (string.IsNullOrEmpty(expression))
        {
            return true;
        }

        var foundConfiguratorObjectUsages = FindConfiguratorObjectUsages(expression, isAttributeExpression, isScriptExpression);
        // When the shared list already has entries, the new search only narrows it: entries whose
        // ReferenceID is missing from the new result are removed and nothing is added. If the
        // first search finds rules A and B and the second finds B and C, only B is left; an empty
        // result clears the list.
        if (ConfiguratorObjectUsageInfos.Any())
        {
            // Because the references were searched with a variety of search criteria we might have double entries with exact the same combined data, which we need to filter out. 
            var newReferenceIDs = foundConfiguratorObjectUsages.Select(item => item.ReferenceID);
            ConfiguratorObjectUsageInfos.RemoveAll(item => !newReferenceIDs.Contains(item.ReferenceID));
        }
        else
        {
            // If nothing is held yet, the whole result is taken, so a search after an empty one
            // starts the intersection again.
            ConfiguratorObjectUsageInfos.AddRange(foundConfiguratorObjectUsages);
        }
        // The recorded texts reflect only the latest search.
        ConfiguratorObjectUsageInfos.FoundExpressionUsages = foundConfiguratorObjectUsages.FoundExpressionUsages;
        // True when any usage is left after merging.
        return ConfiguratorObjectUsageInfos.Any();
    }

    public void BuildConfiguratorObjectUsagesFromAllRuleHeaders()
    {
        // Adds every restricted header, formula and lookup whatever the expression, appending to
        // existing entries without narrowing them.
        foreach (var ruleHeader in RestrictedRuleHeaders)
        {
            ConfiguratorObjectUsageInfos.Add(BuildUsageInfoFromRuleHeader(ruleHeader));
        }

        foreach (var formula in RestrictedFormulas)
        {
            ConfiguratorObjectUsageInfos.Add(BuildUsageInfoFromFormula(formula));
        }

        foreach (var lookup in RestrictedLookups)
        {
            ConfiguratorObjectUsageInfos.Add(BuildUsageInfoFromLookup(lookup));
        }
    }

    private ConfiguratorObjectUsageInfo BuildUsageInfoFromRuleHeader(RuleHeader ruleHeader)
    {
        // Any logic type other than AttributeRule is treated as an assignment; only rule headers
        // supply release status and version bounds.
        var result = new ConfiguratorObjectUsageInfo
        {
            UsageType = ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule ? ConfiguratorObjectUsageType.AttributeRule : ConfiguratorObjectUsageType.Assignment,
            ReferenceID = ruleHeader.LogicID,
            Creator = ruleHeader.Creator,
            Modifier = ruleHeader.Modifier,
            CreateDate = ruleHeader.CreateDate,
            ModifyDate = ruleHeader.ModifyDate,
            ReleaseStatus = ruleHeader.ConfiguratorReleaseStatus,
            VersionValidFrom = ruleHeader.ValidFrom,
            VersionValidTo = ruleHeader.ValidTo,
            Comment = ruleHeader.Comment
        };

        if (result.UsageType == ConfiguratorObjectUsageType.AttributeRule)
        {
            // An attribute rule is named after its attribute, looked up by ID; a placeholder name
            // is used when that attribute is missing.
            var configuratorAttribute = _configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
            if (configuratorAttribute != null)
            {
                result.Name = configuratorAttribute.Name;
                result.Description = configuratorAttribute.Description;
            }
            else
            {
                result.Name = "{Attribute not found}";
            }
        }
        else if (result.UsageType == ConfiguratorObjectUsageType.Assignment)
        {
            // Searches the whole construction kit tree for the item with the header's master
            // structure item ID and names the usage with its element ID.
            ConstructionKitItem constructionKitItem = _configuratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == ruleHeader.MasterStructureItemID);
            if (constructionKitItem != null)
            {
                result.Name = constructionKitItem.Element.ElementID;
                result.Description = constructionKitItem.Description;
            }
            else
            {
                result.Name = "{ConstructionKitItem not found}";
            }
        }
        return result;
    }

    private ConfiguratorObjectUsageInfo BuildUsageInfoFromFormula(ConfiguratorFormula formula)
    {
        // Formulas fill no release status or version bounds, so those fields keep their defaults.
        return new ConfiguratorObjectUsageInfo
        {
            UsageType = ConfiguratorObjectUsageType.Formula,
            ReferenceID = formula.FormulaID,
            Creator = formula.Creator,
            Modifier = formula.Modifier,
            CreateDate = formula.CreateDate,
            ModifyDate = formula.ModifyDate,
            Name = formula.Name,
            Description = formula.Description,
            Comment = formula.Comment
        };
    }

    private ConfiguratorObjectUsageInfo BuildUsageInfoFromLookup(ConfiguratorLookup lookup)
    {
        // Lookups are reported as query statements, keyed by LookupID.
        return new ConfiguratorObjectUsageInfo
        {
            UsageType = ConfiguratorObjectUsageType.QueryStatement,
            ReferenceID = lookup.LookupID,
            Creator = lookup.Creator,
            Modifier = lookup.Modifier,
            CreateDate = lookup.CreateDate,
            ModifyDate = lookup.ModifyDate,
            Name = lookup.Name,
            Description = lookup.Description,
            Comment = lookup.Comment
        };
    }

    #endregion

    #region Search Settings

    private bool MatchesControlFields(IControlFields controlFields)
    {
        // Every criterion that is set must hold; once one fails the later checks are skipped. With
        // null settings the result is true.
        var returnValue = true;

        if (_searchSettings?.CreatorID != null)
        {
            returnValue = controlFields.Creator != null && controlFields.Creator == _searchSettings.CreatorID;
        }

        if (returnValue && _searchSettings?.CreateDateFrom != null)
        {
            // An object with no create date fails any create date bound.
            returnValue = controlFields.CreateDate != null && controlFields.CreateDate >= _searchSettings.CreateDateFrom;
        }

        if (returnValue && _searchSettings?.CreateDateTo != null)
        {
            // The upper bound is pushed one day later, so a To value at midnight of a day admits
            // times up to midnight of the next day, inclusive.
            returnValue = controlFields.CreateDate != null && controlFields.CreateDate <= _searchSettings.CreateDateTo.Value.AddDays(1);
        }

        if (returnValue && _searchSettings?.ModifierID != null)
        {
            // A null modifier fails whenever a ModifierID is set.
            returnValue = controlFields.Modifier != null && controlFields.Modifier == _searchSettings.ModifierID;
        }

        if (returnValue && _searchSettings?.ModifyDateFrom != null)
        {
            returnValue = controlFields.ModifyDate != null && controlFields.ModifyDate >= _searchSettings.ModifyDateFrom;
        }

        if (returnValue && _searchSettings?.ModifyDateTo != null)
        {
            // The modify date upper bound gets the same one-day extension as the create date.
            returnValue = controlFields.ModifyDate != null && controlFields.ModifyDate <= _searchSettings.ModifyDateTo.Value.AddDays(1);
        }

        return returnValue;
    }
    #endregion
}
