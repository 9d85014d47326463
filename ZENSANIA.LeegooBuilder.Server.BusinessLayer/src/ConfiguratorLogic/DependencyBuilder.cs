/*
 * Works out which configurator logic attributes read which others by scanning each attribute's
 * rules for names. BuildDependencies sets sourceAttribute to each attribute in turn and passes its
 * rule conditions and assignment texts to the Check* methods. Each referenced attribute they find
 * goes to AddDependency, which records the edge on both attributes. Formulas, lookups, SQL
 * parameters, GetAttr and GetInheritAttr arguments, and scripts started by Execute are followed
 * recursively to reach the names inside them. After that, transitive closures are computed, pairs
 * that reach each other both ways become bidirectional with their direct edges removed, and the
 * dependent closures are rebuilt from the trimmed edges.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class DependencyBuilder
    {
        /// <summary>
        /// Attribute logic nodes keyed by name. Every edge and closure is written onto these node
        /// objects, so the graph is kept on the attributes themselves and not in this class.
        /// </summary>
        private readonly MasterDataLogicAttributes masterDatalogicAttributes;

        /// <summary>
        /// The attribute whose rules are being scanned. BuildDependencies sets it before each
        /// attribute's rules, and AddDependency uses it as the depending side, so the Check*
        /// methods only make sense inside that loop.
        /// </summary>
        private MasterDataLogicAttribute sourceAttribute;

        private readonly LogicExecuter _logicExecuter;

        private readonly IScriptingService _scriptingService;

        /// <summary>
        /// Holds the formulas whose text is being expanded right now. A formula already in this set
        /// is skipped, which ends the recursion when formulas refer to each other in a cycle.
        /// </summary>
        private readonly HashSet<ConfiguratorFormula> _formulasInProgress = new HashSet<ConfiguratorFormula>();


        /// <summary>
        /// Substitution separators plus a comma, built on first use and cached. Because the comma
        /// is included, comma-separated arguments also split into separate names.
        /// </summary>
        char[] DependencySeparators
        {
            get
            {
                if (_dependencySeparators== null)
                {
                    List<char> sep = ConfiguratorConstants.SubstitutionSeparators.ToList();
                    sep.Add(',');
                    _dependencySeparators = sep.ToArray();
                }
                return _dependencySeparators;
            }
        }
        private char[] _dependencySeparators = null;


        /// <summary>
        /// Indexes the attributes by Name. ToDictionary throws on a duplicate key, so attribute
        /// names must be unique.
        /// </summary>
        public DependencyBuilder(LogicAttributes attributes, LogicExecuter logicExecuter, IScriptingService scriptingService)
        {
            masterDatalogicAttributes = new MasterDataLogicAttributes(attributes.ToDictionary(item => item.Name, item => item.MasterDataLogicAttribute));
            _logicExecuter = logicExecuter;
            _scriptingService = scriptingService;
        }

        /// <summary>
        /// Besides emptying the edge sets, nulls both closures. A null closure is what tells
        /// BuildBidirectionalDependencies that it still has to compute that closure.
        /// </summary>
        private void ClearDependencies()
        {
            foreach (var item in masterDatalogicAttributes.Values)
            {
                item.DependentAttributes.Clear();
                item.InfluencingAttributes.Clear();
                item.BidirectionalAttributes.Clear();
                item.CompleteDependentAttributes = null;
                item.CompleteInfluencingAttributes = null;
            }
        }

        /// <summary>
        /// Records that sourceAttribute reads the given attribute. The given attribute goes into
        /// the source's InfluencingAttributes, and the source goes into the given attribute's
        /// DependentAttributes. A null (unknown name) and a self-reference add nothing, and the
        /// ContainsKey checks stop a name that is referenced twice from being added twice.
        /// </summary>
        private void AddDependency(MasterDataLogicAttribute dependentAttribute)
        {
            if (dependentAttribute == null)
                return;

            if (dependentAttribute == sourceAttribute)
                return;

            if (!sourceAttribute.InfluencingAttributes.ContainsKey(dependentAttribute.Name))
                sourceAttribute.InfluencingAttributes.Add(dependentAttribute);

            if (!dependentAttribute.DependentAttributes.ContainsKey(sourceAttribute.Name))
                dependentAttribute.DependentAttributes.Add(sourceAttribute);
        }

        /// <summary>
        /// Returns the first failing Result from any check unchanged and stops at that point,
        /// without running the bidirectional pass. Any exception is caught and returned as an
        /// Error.
        /// </summary>
        public DataTransfer.DTO.Common.Result BuildDependencies()
        {
            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                //Clearing dependencies because this method could be called more than one time
                ClearDependencies();

                foreach (var item in masterDatalogicAttributes.Values)
                {
                    // Must be assigned before the checks below run, because AddDependency reads it
                    // as the depending attribute.
                    sourceAttribute = item;
                    foreach (var rule in item.AttributeLogicRules)
                    {
                        foreach (var condition in rule.Conditions)
                        {
                            Result res = CheckConditionDependencies(condition, item.Name);
                            if (!res.Successful)
                                return res;
                        }

                        // A null Assignment casts to null, and CheckAssignmentDependencies accepts
                        // that. An assignment of any other type throws, and the catch below turns
                        // the exception into an Error.
                        Result resultAssignment = CheckAssignmentDependencies((AttributeRuleAssignment)rule.Assignment);
                        if (!resultAssignment.Successful)
                            return resultAssignment;
                    }
                }

                //Handling bidirectional relations
                BuildBidirectionalDependencies();

                sw.Stop();

                return new DataTransfer.DTO.Common.Ok();
            }
            catch (Exception ex)
            {
                return new DataTransfer.DTO.Common.Error(ex);
            }
        }

        /// <summary>
        /// Adds the condition's attribute, and any value parts that name attributes, as influences
        /// on the current source. Example: the value "RED|Width|10" splits into three parts. "RED"
        /// is skipped if it is one of the condition attribute's own values, "10" parses as a number
        /// and is skipped, and "Width" is looked up by name and added if it is found.
        /// </summary>
        private Result CheckConditionDependencies(RuleCondition condition, string headerAttributeName)
        {
            // Without a condition attribute name the rule is incomplete, and the Error names the
            // header attribute.
            if (condition.RuleConditionAttribute?.AttributeName == null)
                return new Error(new IncompleteAttributeLogicException(headerAttributeName));

            // TRUE is a constant condition with no attribute to depend on, so its value is not
            // examined either.
            if (condition.RuleConditionAttribute.AttributeName.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
                return new Ok();

            // The result may be null. AddDependency ignores a null, and the value loop below
            // checks for it.
            var conditionAttribute = masterDatalogicAttributes.FindByName(condition.RuleConditionAttribute.AttributeName, false);

            AddDependency(conditionAttribute);

            if (condition.RuleConditionValue?.Value == null)
                return new Ok();

            string[] splitted = condition.RuleConditionValue.Value.Split('|');
            for (int i = 0; i < splitted.Length; i++)
            {
                string checkValue = splitted[i];

                // A part that matches one of the attribute's allowed values, ignoring case, is a
                // literal and not a reference.
                if (conditionAttribute != null && conditionAttribute.ConfiguratorAttribute.ConfiguratorAttributeValues.Any(item => item.AttributeValue.Equals(checkValue, StringComparison.OrdinalIgnoreCase)))
                    continue;

                double d = 0;
                if (!double.TryParse(checkValue, out d))
                {
                    var dependentValueAttribute = masterDatalogicAttributes.FindByName(checkValue, false);
                    AddDependency(dependentValueAttribute);
                }
            }

            return new Ok();
        }

        /// <summary>
        /// Checks each text property of the assignment in a fixed order and stops at the first
        /// failure. Formula goes through its own check because it may be a SetManual or Execute
        /// call.
        /// </summary>
        private Result CheckAssignmentDependencies(AttributeRuleAssignment ruleAssignment)
        {
            if (ruleAssignment == null)
                return new Ok();

            Result result = CheckTextForDependencies(ruleAssignment.Range);
            if (!result.Successful)
                return result;

            result = CheckTextForDependencies(ruleAssignment.Value);
            if (!result.Successful)
                return result;

            result = CheckTextForDependencies(ruleAssignment.Relevant);
            if (!result.Successful)
                return result;

            result = CheckTextForDependencies(ruleAssignment.MultiSelect);
            if (!result.Successful)
                return result;

            result = CheckTextForDependencies(ruleAssignment.ViewOnly);
            if (!result.Successful)
                return result;

            result = CheckTextForDependencies(ruleAssignment.Visible);
            if (!result.Successful)
                return result;

            result = CheckFormulaAssignmentForDependencies(ruleAssignment.Formula);
            if (!result.Successful)
                return result;

            return new Ok();
        }

        /// <summary>
        /// Splits an expression into tokens and sorts each one. Numbers, system variables and
        /// special expressions are skipped. Attribute names become dependencies, formula names are
        /// expanded through their FormulaText, and lookup names are scanned as SQL. Example: in
        /// "Width,Factor,2", where Factor is a formula with the text "Depth", the dependencies
        /// added are Width and Depth, and 2 is skipped.
        /// </summary>
        private Result CheckTextForDependencies(string text)
        {
            if(text == null) 
                return new Ok();

            if (text.Trim() == "")
                return new Ok();

            // When the text is a GetAttr or GetInheritAttr call, that method handles it by its own
            // rules and the token scan below does not run.
            Result result = CheckTextForSpecialExpressions(text, out bool isAnalyzed);
            if(!result.Successful) return result;
            if (isAnalyzed)
                return new Ok(); //Bei Kommatext oder GetAttr (welches schon behandlet wird) gleich weiter

            //Den Text in Leegoo Objekt-Namen zerlegen und die Merkmale extrahieren
            string[] splitted = ExpressionSubstituter.SplitText(text, DependencySeparators);
            for (int i = 0; i < splitted.Length; i++)
            {
                string checkValue = splitted[i].Trim();
                if (checkValue == "")
                    continue;

                if (decimal.TryParse(checkValue, out decimal value))
                    continue;

                if (ExpressionSubstituter.IsSystemVariable(checkValue))
                    continue;

                if (ExpressionSubstituter.IsAnySpecialExpression(checkValue))
                    continue;

                // The order of lookups matters. A token that is both an attribute name and a
                // formula or lookup name is treated only as an attribute.
                MasterDataLogicAttribute tmpMasterDataLogicAttribute = masterDatalogicAttributes.FindByName(splitted[i], true);
                if (tmpMasterDataLogicAttribute != null)
                {
                    AddDependency(tmpMasterDataLogicAttribute);
                }
                else
                {
                    ConfiguratorFormula tmpFormula = _logicExecuter.FindFormulaByName(splitted[i]);
                    if (tmpFormula != null)
                    {
                        // Add returns false when this formula is already being expanded higher up
                        // the call stack. With A using B and B using A, each formula is expanded
                        // once and then the recursion stops.
                        if (_formulasInProgress.Add(tmpFormula))
                        {
                            try
                            {
                                result = CheckTextForDependencies(tmpFormula.FormulaText);
                            }
                            finally
                            {
                                // Removed in finally, so that the same formula can be expanded
                                // again when it is reached from another place, even if the
                                // expansion throws.
                                _formulasInProgress.Remove(tmpFormula);
                            }
                            if (!result.Successful)
                                return result;
                        }
                    }
                    else
                    {
                        ConfiguratorLookup tmpQuery = _logicExecuter.FindLookupByName(splitted[i]);
                        if (tmpQuery != null)
                        {
                            // A lookup's SQL statement is scanned for its ":Name" parameters.
                            result = CheckSQLTextForDependencies(tmpQuery.Statement);
                            if (!result.Successful)
                                return result;
                        }
                    }
                }
            }

            //Examine SQL Query for parameters
            if (text.Contains(":"))
            {
                // This scan runs in addition to the token scan, so the same name can reach
                // AddDependency twice. AddDependency's ContainsKey checks make that harmless.
                result = CheckSQLTextForDependencies(text);
                if (!result.Successful)
                    return result;
            }

            return new Ok();
        }

        /// <summary>
        /// Finds parameters written as ":Name" and strips any leading or trailing '%', so
        /// ":%Color%" gives "Color". Each name either becomes a dependency or, if it names a
        /// lookup, has that lookup's statement scanned one level deeper.
        /// </summary>
        private Result CheckSQLTextForDependencies(string text, int depthLevel = 0)
        {
            // Nesting of lookups is capped at 200 levels. A chain that goes deeper, such as
            // lookups that refer to each other, ends in an Error and not in a stack overflow.
            if (depthLevel >= 200)
                return new Error(new DependencyBuilderException("Overflow error while checking query with text '" + text + "'"));

            string[] splitted = ExpressionSubstituter.SplitText(text, ConfiguratorConstants.SubstitutionSeparatorsForSQL);
            foreach (var s in splitted)
            {
                if (s.StartsWith(":"))
                {
                    string tmpS = s.Remove(0, 1).Trim('%');

                    MasterDataLogicAttribute tmpMasterDataLogicAttribute = masterDatalogicAttributes.FindByName(tmpS, true);
                    if (tmpMasterDataLogicAttribute != null)
                    {
                        AddDependency(tmpMasterDataLogicAttribute);
                    }
                    else
                    {
                        ConfiguratorLookup tmpQuery = _logicExecuter.FindLookupByName(tmpS);
                        if (tmpQuery != null)
                        {
                            Result result = CheckSQLTextForDependencies(tmpQuery.Statement, ++depthLevel);
                            if (!result.Successful)
                                return result;
                        }
                    }
                }
            }
            return new Ok();
        }

        /// <summary>
        /// Sets isAnalyzed only for GetAttr and GetInheritAttr, so other text falls through to the
        /// caller's token scan. The string that the extraction returns is checked again only when
        /// it is non-empty and differs from the input, which also keeps the method from recursing
        /// on the same text forever.
        /// </summary>
        private Result CheckTextForSpecialExpressions(string text, out bool isAnalyzed)
        {
            string newText = null;
            isAnalyzed = false;

            if (ExpressionSubstituter.IsSpecialExpression(text, "GetAttr"))
            {
                newText = ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(text, out _, out string arg);

                // Takes the first ';'-separated part and keeps what follows its last '='. For
                // example, "Color;5" and "x=Color;5" both give "Color".
                string attributeName = arg?.Split(';')?.FirstOrDefault()?.Split("=")?.LastOrDefault();

                if (!string.IsNullOrEmpty(attributeName))
                {
                    Result result = CheckTextForDependencies(attributeName);
                    if (!result.Successful)
                        return result;
                }

                isAnalyzed = true;
            }
            else if (ExpressionSubstituter.IsSpecialExpression(text, "GetInheritAttr"))
            {
                newText = ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(text, out _, out string arg);

                string[] splitted = arg?.Split(';');
                // The Count check makes sure a second part exists before it is read.
                if (splitted != null && splitted.Count() > 1)
                {
                    Result result = CheckTextForDependencies(splitted[1]);
                    if (!result.Successful)
                        return result;
                }

                isAnalyzed = true;
            }

            if (!string.IsNullOrEmpty(newText) && newText != text)
            {
                Result result = CheckTextForDependencies(newText);
                if (!result.Successful)
                    return result;
            }

            return new Ok();
        }

        /// <summary>
        /// Collects every direct and indirect dependent of the source into the given collection,
        /// depth-first. Example: if A has the dependent B and B has the dependent C, A's collection
        /// becomes {B, C}. An attribute already in the collection is not visited again, which ends
        /// cycles. An attribute whose closure is already computed has that closure merged in
        /// instead of being walked.
        /// </summary>
        private void BuildCompleteDependencyList(MasterDataLogicAttribute sourceLogicAttribute, MasterDataLogicAttributes completeDependentAttributes)
        {
            foreach (var item in sourceLogicAttribute.DependentAttributes.Values)
            {
                if (!completeDependentAttributes.ContainsKey(item.Name))
                {
                    completeDependentAttributes.Add(item);
                    if (item.CompleteDependentAttributes != null)
                    {
                        completeDependentAttributes.AddList(item.CompleteDependentAttributes);
                    }
                    else
                    {
                        BuildCompleteDependencyList(item, completeDependentAttributes);
                    }
                }
            }
        }

        /// <summary>
        /// The same walk as BuildCompleteDependencyList, but over InfluencingAttributes. It yields
        /// every attribute the source reads directly or through others.
        /// </summary>
        private void BuildCompleteInfluencingList(MasterDataLogicAttribute sourceLogicAttribute, MasterDataLogicAttributes completeInfluencingAttributes)
        {
            foreach (var item in sourceLogicAttribute.InfluencingAttributes.Values)
            {
                if (!completeInfluencingAttributes.ContainsKey(item.Name))
                {
                    completeInfluencingAttributes.Add(item);
                    if (item.CompleteInfluencingAttributes != null)
                    {
                        completeInfluencingAttributes.AddList(item.CompleteInfluencingAttributes);
                    }
                    else
                    {
                        BuildCompleteInfluencingList(item, completeInfluencingAttributes);
                    }
                }
            }
        }

        /// <summary>
        /// True when secondAttribute is both a dependent and an influencer of firstAttribute, that
        /// is, when the two lie on a common cycle. Both closures of firstAttribute must be
        /// non-null.
        /// </summary>
        private bool FindBidirectionalDependency(MasterDataLogicAttribute firstAttribute, MasterDataLogicAttribute secondAttribute)
        {
            return (firstAttribute.CompleteDependentAttributes.ContainsKey(secondAttribute.Name) && firstAttribute.CompleteInfluencingAttributes.ContainsKey(secondAttribute.Name));
        }

        /// <summary>
        /// Works in three phases. First it computes both closures for every attribute. Then it
        /// marks each cyclic pair as bidirectional and removes their direct edges to each other.
        /// Last it recomputes only the dependent closures from the trimmed edges, so the
        /// influencing closures keep the values from the first phase.
        /// </summary>
        private void BuildBidirectionalDependencies()
        {
            //Building complete dependency lists
            foreach (var item in masterDatalogicAttributes.Values)
            {
                // The flag marks attributes that have already been compared with all others.
                // Resetting it here makes every pair get examined in each build.
                item.IsBidirectionalBuild = false;
            }

            foreach (var item in masterDatalogicAttributes.Values)
            {
                // After ClearDependencies these closures are null, so both are computed here. A
                // closure computed earlier in this loop is merged into later walks that reach that
                // attribute.
                if (item.CompleteDependentAttributes == null)
                {
                    item.CompleteDependentAttributes = new MasterDataLogicAttributes();
                    BuildCompleteDependencyList(item, item.CompleteDependentAttributes);
                }

                if (item.CompleteInfluencingAttributes == null)
                {
                    item.CompleteInfluencingAttributes = new MasterDataLogicAttributes();
                    BuildCompleteInfluencingList(item, item.CompleteInfluencingAttributes);
                }

            }

            // Finding all bidirectional relations and corresponding removing of dependent or influencing in both attributes in the complete list.
            foreach (var item in masterDatalogicAttributes.Values)
            {
                foreach (var otherItem in masterDatalogicAttributes.Values)
                {
                    if (item != otherItem)
                    {
                        // Both sides of a pair are recorded in the block below, so an attribute
                        // already handled as item is skipped when it comes up as otherItem.
                        if (otherItem.IsBidirectionalBuild)
                            continue;

                        if (FindBidirectionalDependency(item, otherItem))
                        {
                            //Adding new bidirectionalattributes to both attributes
                            if (!item.BidirectionalAttributes.ContainsKey(otherItem.Name))
                            {
                                item.BidirectionalAttributes.Add(otherItem);
                                // The pair's direct edges are removed so the cycle is not followed
                                // as ordinary dependencies. The relation is kept in
                                // BidirectionalAttributes instead.
                                item.DependentAttributes.Remove(otherItem.Name);
                                item.InfluencingAttributes.Remove(otherItem.Name);
                            }

                            if (!otherItem.BidirectionalAttributes.ContainsKey(item.Name))
                            {
                                otherItem.BidirectionalAttributes.Add(item);
                                otherItem.DependentAttributes.Remove(item.Name);
                                otherItem.InfluencingAttributes.Remove(item.Name);
                            }
                        }
                    }
                }
                item.IsBidirectionalBuild = true;
            }

            // Rebuild complete dependency lists
            foreach (var item in masterDatalogicAttributes.Values)
            {
                // Nulled first so the rebuild cannot merge a closure left over from the first
                // phase. Closures rebuilt earlier in the next loop are merged instead.
                item.CompleteDependentAttributes = null;
            }

            foreach (var item in masterDatalogicAttributes.Values)
            {
                item.CompleteDependentAttributes = new MasterDataLogicAttributes();
                BuildCompleteDependencyList(item, item.CompleteDependentAttributes);
            }
        }

        /// <summary>
        /// SetManual passes its argument to the ordinary text check. Execute loads the
        /// business-form script it names, reads that script's InputAttributeNames setting, and does
        /// the same for each snippet pulled in by a #INCLUDE line. An empty or unknown script name
        /// adds nothing, and any other formula is not examined.
        /// </summary>
        private Result CheckFormulaAssignmentForDependencies(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                return new Ok();

            if (expression.StartsWith("SetManual", StringComparison.OrdinalIgnoreCase))
            {
                ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expression, out _, out string targetAssignment);
                return CheckTextForDependencies(targetAssignment);
            }
            
            if (expression.StartsWith("Execute", StringComparison.OrdinalIgnoreCase))
            {
                string scriptName = ConfiguratorScriptEvaluator.GetScriptNameFromExpression(expression, out string scriptArgument);
                if (string.IsNullOrEmpty(scriptName))
                    return new Ok();

                var script = _scriptingService.GetScriptByName(scriptName, CustomScriptType.BusinessForm);
                if (script == null)
                    return new Ok();

                Result result = CheckScriptDependencies(script);
                if (!result.Successful)
                    return result;

                StringReader sr = new StringReader(script.SourceCode);
                while (sr.Peek() != -1)
                {
                    string tmpLine = sr.ReadLine();
                    if(tmpLine != null) 
                    {
                        string trimmedLine = tmpLine.Trim();
                        // The match is case-insensitive and made on the trimmed line, so leading
                        // whitespace before #INCLUDE is allowed.
                        if (trimmedLine.Trim().ToUpper().StartsWith("#INCLUDE"))
                        {
                            // Cuts off the "#INCLUDE" prefix (8 characters). Each RemoveChars
                            // below drops everything from its pattern onward, so trailing comments
                            // and semicolons leave the snippet name.
                            string snippetName = trimmedLine.Substring(8).Trim();
                            // Example: "#include MySnippet; // note" becomes "MySnippet; // note"
                            // after the prefix is cut off, and then "MySnippet" after the ';' cut.
                            snippetName = RemoveChars(snippetName, ";");
                            snippetName = RemoveChars(snippetName, " ");
                            snippetName = RemoveChars(snippetName, "\u00A0");
                            snippetName = RemoveChars(snippetName, "\t");
                            snippetName = RemoveChars(snippetName, "//");
                            snippetName = RemoveChars(snippetName, "/*");

                            var snippet = _scriptingService.GetScriptByName(snippetName, CustomScriptType.Snippet);
                            // A snippet that is not found needs no special handling, because
                            // CheckScriptDependencies returns Ok for a null script.
                            result = CheckScriptDependencies(snippet);
                            if (!result.Successful)
                                return result;
                        }
                    }
                }
            }
            
            return new Ok();
        }

        /// <summary>
        /// Cuts the string at the first match of the pattern, ignoring case, and trims the rest.
        /// For example, ("Name // x", "//") gives "Name". Without a match the input comes back
        /// unchanged.
        /// </summary>
        private string RemoveChars(string snippetName, string searchPattern)
        {
            int chars = snippetName.IndexOf(searchPattern, StringComparison.OrdinalIgnoreCase);
            if (chars > -1)
            {
                return snippetName.Remove(chars, snippetName.Length - chars).Trim();
            }

            return snippetName;
        }

        private int FindPositionOfDependencyKeyWord(string sourceCode, int startingPosition)
        {
            int result = sourceCode.IndexOf("InputAttributeNames", startingPosition, StringComparison.OrdinalIgnoreCase);
            if (result < 0)
                return result;

            string firstReadChars = string.Empty;
            for (int i = result - 1; i >= 0; i--)
            {
                // Break at line end (LineFeed = \n, CarriageReturn = \r) or end of statement (SemiColon = ;)
                if (sourceCode[i].EqualsAny(chars: ['\r', '\n', ';']))
                    break;

                firstReadChars = sourceCode[i] + firstReadChars;
            }

            // Find the occurence 'InputAttributeNames', that is not in a line or block comment
            if (firstReadChars.Contains("//") || firstReadChars.Contains("/*"))
                return FindPositionOfDependencyKeyWord(sourceCode, result + 1);

            return result;
        }

        /// <summary>
        /// Reads the value after the keyword up to the next ';', drops spaces, '=', quotes, '+',
        /// tabs and line breaks, and checks what remains. Example: InputAttributeNames = "Width," +
        /// "Height"; becomes "Width,Height" and then "Width;Height".
        /// </summary>
        private Result CheckScriptDependencies(CustomScriptDto script)
        {
            if (string.IsNullOrEmpty(script?.SourceCode))
                return new Ok();

            // The keyword search and the read loop below both index into this trimmed copy, so
            // their positions agree.
            string sourceCode = script.SourceCode.Trim();
            string cleanedInputAttributeNameSetting = "";

            int indexOfKeyword = FindPositionOfDependencyKeyWord(sourceCode, 0);
            // No 'InputAttributeNames' setting found, seems as the script does not have inputattributes
            if (indexOfKeyword < 0)
                return new Ok();

            // Moves the index past the keyword so that reading starts at the setting's value.
            indexOfKeyword += "InputAttributeNames".Length;
            // Read the whole InputAttributeNames setting
            while (sourceCode[indexOfKeyword] != ';')
            {
                // Read all characters, that separate attributes AND other value parts
                if (sourceCode[indexOfKeyword].EqualsAny(chars: [' ', '=', '"', '+', '\t', '\r', '\n']))
                {
                    // Do nothing with the character and jump to the next one
                    indexOfKeyword++;
                    continue;
                }
                cleanedInputAttributeNameSetting += sourceCode[indexOfKeyword];
                indexOfKeyword++;
            }

            // Attribute Names are separated by semicolons in dependencies
            return CheckTextForDependencies(cleanedInputAttributeNameSetting.Replace(',', ';'));
        }
    }
}
