/*
 * Resolves configurator expressions by replacing each word with the value it names, such as a
 * logic attribute, a system or proposal field, the result of an SQL lookup or a computed formula,
 * and then evaluates any remaining arithmetic. Substitute splits the text into words, resolves
 * each one through SubstituteSingleWord, and writes the results back into the text, longest word
 * first. Lookups build their SQL through SubstituteForSQL and run it in ExecuteLookup, which
 * caches the first column of the result rows under the substituted statement text until
 * ClearQueryCache is called. Owner, ActiveLogicAttribute and ActiveLogicStructureItem are shared
 * state that callers set before substituting, and most instance paths read Owner without a null
 * check. ComputeMathExpression makes the decimal separators match the current culture and hands
 * the text to MathExpressionParser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation
{
    public partial class ExpressionSubstituter
    {
        /// <summary>
        /// Supplies the field-path normalisation used in CheckSystemVariables, the validity check
        /// behind IsValidFieldSyntax, and the custom-definitions container used to find a
        /// property's data type.
        /// </summary>
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;
        private readonly string _defaultLanguage;
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Built once in the constructor. Its keys are the parser's operators plus "alle", "all",
        /// "true", "false", "0" and "1". Only the keys are used: IsConstantOrFunction looks a word
        /// up in lower case, and a hit leaves the word unsubstituted.
        /// </summary>
        private readonly Hashtable _knownOperatorsAndFunctions;
        /// <summary>
        /// Filled on first access through SysCodesDefaultLanguage.
        /// </summary>
        private SysCodes _sysCodesDefaultLanguage;
        /// <summary>
        /// Maps a fully substituted SQL statement to its raw first-column rows. It is created
        /// lazily by QueryCache and set back to null by ClearQueryCache.
        /// </summary>
        private Dictionary<string, string[]> _queryCache;

        /// <summary>
        /// Read by Self.Name, Self.Value and Self.ID, and passed as the current attribute by
        /// SubstituteNumericRange. Self.ID dereferences its ConfiguratorAttribute, so that also has
        /// to be set.
        /// </summary>
        public LogicAttribute ActiveLogicAttribute { get; set; }

        /// <summary>
        /// Read only when resolving Self.ElementID.
        /// </summary>
        public LogicStructureItem ActiveLogicStructureItem { get; set; }

        /// <summary>
        /// Provides the attributes, lookups, formulas, proposal, project and configurator item that
        /// every lookup step uses. It has to be set before Substitute or the calculation methods
        /// run, because most paths dereference it directly.
        /// </summary>
        public LogicExecuter Owner { get; set; }

        /// <summary>
        /// Loads the system codes for the default language on first use and reuses them for every
        /// SubstitutionFieldEvaluator built later.
        /// </summary>
        internal SysCodes SysCodesDefaultLanguage => _sysCodesDefaultLanguage ??= _identityService.Repository<ISysCodesRepository>().LoadSysCodes(_defaultLanguage);

        public ExpressionSubstituter(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, string defaultLanguage, IIdentityService identityService)
        {
            _knownOperatorsAndFunctions = GetKnownOperatorsAndFunctions();
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            _defaultLanguage = defaultLanguage;
            _identityService = identityService;
        }

        /// <summary>
        /// Returns true with the value when the text evaluates without error. A plain integer such
        /// as "42" skips substitution entirely, whereas "3.5" fails int.TryParse and goes through
        /// Substitute first. If substitution leaves empty text, ComputeMathExpression reports no
        /// error, so the result is true with 0.
        /// </summary>
        public bool CalculateFormula(string formula, out decimal resultValue)
        {
            resultValue = 0;

            // If formula is a number, then return fast
            if (int.TryParse(formula, out var intResult))
            {
                resultValue = intResult;
                return true;
            }

            // Words are replaced by their values first, so the parser only sees numbers and
            // operators.
            formula = Substitute(formula);
            return ComputeMathExpression(formula, out resultValue) == null;
        }

        /// <summary>
        /// Reports problems as a returned CoreErrorInfo instead of throwing. If substitution
        /// throws, the error is returned and substitutedFormulaText stays null. A null formula
        /// returns no error with result 0.
        /// </summary>
        public CoreErrorInfo CalculateFormulaInDebugMode(ConfiguratorFormula configuratorFormula, out double result, out string substitutedFormulaText)
        {
            result = 0;
            substitutedFormulaText = null;
            if (configuratorFormula == null)
            {
                return null;
            }

            try
            {
                substitutedFormulaText = Substitute(configuratorFormula.FormulaText);
            }
            catch (Exception ex)
            {
                return new CoreErrorInfo(ex);
            }

            var coreError = ComputeMathExpression(substitutedFormulaText, out var decimalResult);
            // The decimal result is converted to double for the caller, even when the computation
            // returned an error (the value is then 0).
            result = Convert.ToDouble(decimalResult);
            return coreError;
        }

        public bool CheckIfSubstitutedValueIsFalseString(string text)
        {
            // bool.ToString() gives "False", so "false", "FALSE" and "False" all match after
            // substitution.
            return Substitute(text).Equals(false.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public bool CheckIfSubstitutedValueIsTrueString(string text)
        {
            // Same comparison as the false check, against "True".
            return Substitute(text).Equals(true.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns null on success and an error object otherwise. Empty or whitespace input counts
        /// as success with 0. A plain decimal is parsed directly; anything else goes to
        /// MathExpressionParser.
        /// </summary>
        public static CoreErrorInfo ComputeMathExpression(string expression, out decimal resultValue)
        {
            resultValue = 0;
            expression = expression?.Trim();

            if (string.IsNullOrEmpty(expression))
            {
                return null;
            }

            // Cultures that use "." turn commas into dots, so "1,5" becomes "1.5". Cultures with
            // another separator turn dots into that separator, so "2.5*2" becomes "2,5*2" under a
            // comma culture. This matters because decimal.TryParse below uses the current culture.
            if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                expression = expression.Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            else
            {
                expression = ConvertToLocalFormat(expression);
            }

            if (decimal.TryParse(expression, out resultValue))
            {
                return null;
            }

            var mathExpressionParser = new MathExpressionParser();
            var pe = new Hashtable();

            try
            {
                var doubleResult = mathExpressionParser.Parse(expression, pe);

                // An infinite result such as "1/0" is reported as a DivideByZeroException. The
                // catch block below turns it into an error object, so callers never see the
                // exception itself.
                if (double.IsInfinity(doubleResult))
                {
                    throw new DivideByZeroException(@"DivideByZero at " + expression);
                }

                if (double.IsNaN(doubleResult))
                {
                    // NaN is treated as a successful result of 0, not as an error.
                    resultValue = 0;
                }
                else
                {
                    // Convert.ToDecimal throws OverflowException for doubles beyond the decimal
                    // range. That exception derives from ArithmeticException, so it too comes back
                    // as an error object.
                    resultValue = Convert.ToDecimal(doubleResult);
                }

                return null;
            }
            catch (ArithmeticException arithmeticException)
            {
                return new CoreErrorInfo(arithmeticException);
            }
            catch (Exception ex)
            {
                return new CoreErrorInfo(ex);
            }
        }

        /// <summary>
        /// Replaces every "." with the culture's decimal separator. Under a "." culture the text is
        /// unchanged.
        /// </summary>
        public static string ConvertToLocalFormat(string formula)
        {
            if (formula.Contains("."))
            {
                formula = formula.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }

            return formula;
        }

        public static string ConvertToUSFormat(string formula)
        {
            // Inverse of ConvertToLocalFormat: every occurrence of the culture separator becomes
            // ".".
            return formula.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
        }

        public LogicAttributeType DataTypeOfSubstitutedValue(string text, out bool isMultiselect)
        {
            isMultiselect = false;
            if (string.IsNullOrEmpty(text))
            {
                return LogicAttributeType.UnknownTypesContent;
            }

            // Needs Owner to be set. Only a found attribute reports whether it is multiselect.
            var logicAttribute = Owner.LogicAttributes.FindByName(text, true);
            if (logicAttribute != null)
            {
                isMultiselect = logicAttribute.IsMultiselect;
                return logicAttribute.LogicAttributeType;
            }

            if (text.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
            {
                return LogicAttributeType.Text;
            }

            if (text is "Self.ID" or "Self.Name" or "Self.Value" or "Self.ElementID" or "Self.MasterStructureItemID" or "LoginLanguage")
            {
                return LogicAttributeType.Text;
            }

            // Asks SubstitutionFieldEvaluator for the property type of the path. A null type means
            // the path is unknown, which falls through to UnknownTypesContent.
            var classType = SubstitutionFieldEvaluator.GetPropertyDataType(text, _checkSubstitutionFieldSyntax.CustomDefinitionsContainer);

            if (classType != null)
            {
                if (classType.EqualsAny(typeof(double), typeof(double?)))
                {
                    return LogicAttributeType.Number;
                }

                if (classType.EqualsAny(typeof(int), typeof(int?)))
                {
                    return LogicAttributeType.Integernumber;
                }

                return LogicAttributeType.Text;
            }

            return LogicAttributeType.UnknownTypesContent;
        }

        public static string DateTimeToDefaultStringFormat(DateTime dateTimeValue)
        {
            // Produces eight digits (year, month, day) with no separators, so the strings sort in
            // date order. Lookup results and Proposal.ReferenceDate use the same form.
            return dateTimeValue.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Splits "name(argument)rest" into its parts and returns the rest. Inner parentheses are
        /// balanced: the loop moves argEnd to the next ")" for each further "(" that comes before
        /// it. For "f(a(b))+c", argEnd moves from 5 to 6, giving function "f", argument "a(b)" and
        /// returning "+c". With no "(" or no matching ")", function is the whole text, argument is
        /// null and the whole text is returned.
        /// </summary>
        public static string ExtractFunctionAndArgumentFromExpression(string expression, out string function, out string argument)
        {
            function = expression;
            argument = null;

            var argStart = expression.IndexOf('(');

            if (argStart == -1)
            {
                return expression;
            }

            var argEnd = expression.IndexOf(')', argStart + 1);

            for (var i = expression.IndexOf('(', argStart + 1); i > 0 && i < argEnd; i = expression.IndexOf('(', i + 1), argEnd = expression.IndexOf(')', argEnd + 1))
            {
            }

            if (argEnd == -1)
            {
                return expression;
            }

            function = expression.Substring(0, argStart).Trim();
            argument = expression.Substring(argStart + 1, argEnd - argStart - 1).Trim();
            return expression.Substring(argEnd + 1);
        }

        public static Hashtable GetKnownOperatorsAndFunctions()
        {
            var mathExpressionParser = new MathExpressionParser();
            // The parser's operator table is copied and extended with keywords. All values are
            // null because only key membership is checked.
            return new Hashtable(mathExpressionParser.GetOperators()) { { "alle", null }, { "all", null }, { "true", null }, { "false", null }, { "0", null }, { "1", null } };
        }

        public static bool IsAnySpecialExpression(string text)
        {
            // Each name is checked as an exact function name. For "GetAttrCount(x)", the "GetAttr"
            // check passes the prefix test but fails because the function part is "GetAttrCount";
            // the later "GetAttrCount" check then matches.
            return IsSpecialExpression(text, "GetAttr") || IsSpecialExpression(text, "GetInheritAttr") || IsSpecialExpression(text, "GetSum") || IsSpecialExpression(text, "GetMax") || IsSpecialExpression(text, "GetAttrCount") || IsSpecialExpression(text, "GetAttrTotal");
        }

        public static bool IsConstantStringExpression(string expression)
        {
            // The text has to begin and end with a double quote.
            return !string.IsNullOrEmpty(expression) && expression.StartsWith("\"") && expression.EndsWith("\"");
        }

        public static bool IsSpecialExpression(string text, string nameOfSpecialExpression)
        {
            // The cheap case-insensitive prefix test runs before the parentheses are parsed.
            if (!text.StartsWith(nameOfSpecialExpression, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            ExtractFunctionAndArgumentFromExpression(text, out var function, out _);
            return IsSpecialExpressionFunctionName(function, nameOfSpecialExpression);
        }

        public static bool IsSpecialExpressionFunctionName(string function, string nameOfSpecialExpression)
        {
            return function.Equals(nameOfSpecialExpression, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsSystemVariable(string text)
        {
            // Matches TRUE, FALSE, LoginLanguage and anything under PROPOSAL. or PROJECT., all
            // case-insensitively. Self.* and ConfigurationItem. paths are not counted here.
            if (text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text.Equals("FALSE", StringComparison.OrdinalIgnoreCase) || text.Equals("LoginLanguage", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return text.StartsWith("PROPOSAL.", StringComparison.OrdinalIgnoreCase) || text.StartsWith("PROJECT.", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsValidFieldSyntax(string field)
        {
            return _checkSubstitutionFieldSyntax.IsValidFieldSyntax(field);
        }

        /// <summary>
        /// Null or empty text gives an empty array. Text that both starts and ends with a double
        /// quote is not split: it is returned as one element with the surrounding quotes trimmed,
        /// so "\"a+b\"" becomes ["a+b"]. Otherwise the text is split with empty pieces dropped.
        /// </summary>
        public static string[] SplitText(string text, params char[] separators)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Array.Empty<string>();
            }

            if (text.StartsWith("\"") && text.EndsWith("\""))
            {
                return new[] { text.Trim("\"".ToCharArray()) };
            }

            return text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Collects call-like pieces that end at a ")" in an expression. Text with no ")" is
        /// returned whole. For "1 + Sup(x='A')", the scan goes back from ")" at 13 to "(" at 7,
        /// then over "Sup" to the space at 3, and returns ["Sup(x='A')"]. When the backward walk
        /// reaches the previous ")" or the text start, the piece starts at that index, so "Sup(x)"
        /// returns itself.
        /// </summary>
        public static string[] SplitTextByFunctionCalls(string text)
        {
            text = text.Trim();
            if (!text.Contains(')'))
            {
                return new[] { text };
            }

            var result = new List<string>();
            var operators = new[] { '+', '-', '*', '/', ')', '(', ' ' };

            var start = 0;
            // Counts leading "(" and trailing ")" so that the matching number of enclosing
            // brackets can be removed. "(Sup(x))" has 1 and 2, so one pair is stripped, giving
            // "Sup(x)". This keeps an enclosing group from being read as a call.
            while (start < text.Length && text[start] == '(')
            {
                start++;
            }

            var end = 0;
            while (end < (text.Length - start) && text[text.Length - 1 - end] == ')')
            {
                end++;
            }

            if (start > 0 && end > 0)
            {
                var lowerLimit = Math.Min(start, end);
                text = text.Substring(lowerLimit, text.Length - (2 * lowerLimit)).Trim();
            }

            var closingBracketIndex = text.IndexOf(")", StringComparison.OrdinalIgnoreCase);
            var lastClosingBracketIndex = 0;
            while (closingBracketIndex >= 0)
            {
                var openingBracketIndex = closingBracketIndex;
                while (openingBracketIndex > lastClosingBracketIndex && text[openingBracketIndex] != '(')
                {
                    openingBracketIndex--;
                }

                if (text[openingBracketIndex] == '(')
                {
                    if (openingBracketIndex > lastClosingBracketIndex)
                    {
                        openingBracketIndex--;
                    }

                    // After stepping past the "(", the walk continues back over the function name
                    // until it reaches an operator, a bracket or a space.
                    while (openingBracketIndex > lastClosingBracketIndex && !operators.Contains(text[openingBracketIndex]))
                    {
                        openingBracketIndex--;
                    }

                    if (openingBracketIndex == lastClosingBracketIndex)
                    {
                        result.Add(text.Substring(openingBracketIndex, closingBracketIndex - openingBracketIndex + 1).Trim());
                    }
                    else
                    {
                        result.Add(text.Substring(openingBracketIndex + 1, closingBracketIndex - openingBracketIndex).Trim());
                    }
                }

                // The next search is bounded by this ")" so that pieces don't overlap.
                lastClosingBracketIndex = closingBracketIndex;
                closingBracketIndex = text.IndexOf(")", closingBracketIndex + 1, StringComparison.OrdinalIgnoreCase);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Splits on the separators only outside double quotes, keeps the quotes in the pieces, and
        /// keeps empty pieces. So `x="a,b",y=1` split on ',' gives [`x="a,b"`, `y=1`], and "a,,b"
        /// gives ["a","","b"]. Text with no separator at all is returned as one element.
        /// </summary>
        public static string[] SplitTextIgnoreQuotedParts(string text, params char[] separators)
        {
            if (!text.ContainsAny(separators))
            {
                return new[] { text };
            }

            var result = new List<string>();

            var item = new StringBuilder("");
            var insideQuotes = false;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    // Each double quote toggles the state, so an odd number of quotes leaves every
                    // later separator ignored.
                    insideQuotes = !insideQuotes;
                }

                if (separators.Contains(text[i]) && !insideQuotes)
                {
                    result.Add(item.ToString());
                    item.Clear();
                }
                else
                {
                    item.Append(text[i]);
                }
            }

            result.Add(item.ToString());
            return result.ToArray();
        }

        /// <summary>
        /// Pipeline, in this order: empty text is returned as is; a value that is already one of
        /// the current attribute's range items stays; special Get* expressions become "0";
        /// parameterized lookup calls are resolved; otherwise every word is resolved and replaced.
        /// For numeric attributes the result is then calculated.
        /// </summary>
        public string Substitute(string text, LogicAttribute currentAttribute = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // This keeps a selectable value from being read as a word that can be substituted,
            // such as an attribute name.
            if (currentAttribute != null && currentAttribute.RangeItems.ContainsValue(text))
            {
                return text;
            }

            if (CheckForSpecialExpressions(text, out _))
            {
                return "0";
            }

            // Lookup results can hold several values joined by '|'. Each value is substituted
            // again with the same attribute, and the values are joined back together. An empty
            // result splits into nothing and is returned unchanged.
            if (CheckForParameterizedLookupExpressions(text, out var resultExpressionForSubst))
            {
                var parameterizedExpressions = SplitText(resultExpressionForSubst, '|');

                if (parameterizedExpressions.Length < 1)
                {
                    return resultExpressionForSubst;
                }

                for (var i = 0; i < parameterizedExpressions.Length; i++)
                {
                    parameterizedExpressions[i] = Substitute(parameterizedExpressions[i], currentAttribute);
                }

                return string.Join('|', parameterizedExpressions);
            }

            // Hyphenated words that GetSpecialMinusSubstitutionExpressions picks out have their
            // "-" replaced by "#" before the split, so the minus does not cut them into separate
            // words. The original text is restored at the end.
            var minusTextParts = GetSpecialMinusSubstitutionExpressions(text);

            if (minusTextParts != null)
            {
                foreach (var minusTextPart in minusTextParts)
                {
                    text = text.Replace(minusTextPart, minusTextPart.Replace("-", "#"));
                }
            }

            var textParts = SplitText(text, ConfiguratorConstants.SubstitutionSeparators);
            var substitutionTable = new Dictionary<string, string>();

            foreach (var textPart in textParts)
            {
                if (textPart == "")
                {
                    continue;
                }

                // Localized attribute values are used only when the current attribute is of type
                // Text.
                var res = SubstituteSingleWord(textPart, currentAttribute != null ? currentAttribute.LogicAttributeType == LogicAttributeType.Text : false);

                // Only words whose value differs are recorded, and null results are recorded too.
                // String.Replace with a null new value removes the word. TryAdd records each
                // repeated word only once.
                if (res == null || !res.Equals(textPart))
                {
                    substitutionTable.TryAdd(textPart, res);
                }
            }

            // Longer words are replaced first, so that a word inside another word does not break
            // the longer one. With "Width" and "Width2", replacing "Width" first would turn
            // "Width2" into "<value>2".
            foreach (var item in substitutionTable.OrderByDescending(kv => kv.Key.Length).ToList())
            {
                text = text.Replace(item.Key, item.Value);
            }

            // For a numeric attribute holding a single value, the substituted text is calculated
            // (CalculateFormula substitutes once more, without the attribute) and stored in US
            // number format. Multi-value text containing '|' is left as text.
            if (currentAttribute != null && currentAttribute.IsNumericType && !text.Contains('|'))
            {
                if (CalculateFormula(text, out var result))
                {
                    text = AttributeValueConverter.ConvertNumberToTextUSFormat(result);
                }
            }

            if (minusTextParts != null)
            {
                foreach (var minusTextPart in minusTextParts)
                {
                    text = text.Replace(minusTextPart.Replace("-", "#"), minusTextPart);
                }
            }

            return text;
        }

        /// <summary>
        /// Exact, case-sensitive match on "Proposal.ReferenceDate" when it has a value, which comes
        /// out as yyyyMMdd. Everything else returns false with a null output. The proposal passed
        /// in must not be null.
        /// </summary>
        public static bool SubstituteNonStandard(string expression, Proposal proposal, out object substitutedText)
        {
            if (expression.Equals("Proposal.ReferenceDate") && proposal.ReferenceDate.HasValue)
            {
                substitutedText = DateTimeToDefaultStringFormat(proposal.ReferenceDate.Value);
                return true;
            }

            substitutedText = null;
            return false;
        }

        /// <summary>
        /// Substitutes the items of a numeric range and returns an empty string if the range is '+alle' or '+all'.
        /// </summary>
        public string SubstituteNumericRange(string numericRange)
        {
            var substitutionTable = new Dictionary<string, string>();
            var numericRangeItems =
                numericRange.Split(ConfiguratorConstants.SubstitutionSeparatorsForNumericRange,
                    StringSplitOptions.RemoveEmptyEntries);

            // Distinct keeps Dictionary.Add from throwing when the same item appears twice in the
            // range.
            foreach (var numericRangeItem in numericRangeItems.Distinct())
            {
                var res = Substitute(numericRangeItem, ActiveLogicAttribute);

                if (res == null || !res.Equals(numericRangeItem))
                {
                    if (numericRangeItem != null)
                    {
                        substitutionTable.Add(numericRangeItem, res);
                    }
                }
            }

            // Longest items are replaced first, for the same reason as in Substitute.
            foreach (var item in substitutionTable.OrderByDescending(item => item.Key.Length))
            {
                numericRange = numericRange.Replace(item.Key, item.Value);
            }

            // "+alle" and "+all" mean "no restriction" and give an empty string. Any other range
            // starting with "+" only loses the plus, so "+5" becomes "5".
            if (numericRange.StartsWith("+"))
            {
                numericRange = numericRange.Remove(0, 1);
                if (numericRange.EqualsAny("alle", "all"))
                {
                    return string.Empty;
                }
            }

            return numericRange;
        }

        /// <summary>
        /// The "0" placeholder matches what Substitute returns for these expressions.
        /// </summary>
        private bool CheckForSpecialExpressions(string text, out string result)
        {
            result = "";
            if (IsAnySpecialExpression(text))
            {
                result = "0";
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves TRUE/FALSE, Self.*, LoginLanguage and then field paths such as
        /// Proposal./Project./ConfigurationItem. It returns true when the word was resolved. With
        /// no ActiveLogicAttribute, Self.Name and Self.Value give "", but Self.ID gives null, and
        /// SubstituteSingleWord turns a null result into an exception.
        /// </summary>
        private bool CheckSystemVariables(string textToCheck, out object substitutedText)
        {
            if (textToCheck.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || textToCheck.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
            {
                substitutedText = textToCheck;
                return true;
            }

            if (textToCheck.Equals("Self.Name", StringComparison.OrdinalIgnoreCase))
            {
                substitutedText = ActiveLogicAttribute != null ? ActiveLogicAttribute.Name : "";
                return true;
            }

            if (textToCheck.Equals("Self.Value", StringComparison.OrdinalIgnoreCase))
            {
                substitutedText = ActiveLogicAttribute != null ? ActiveLogicAttribute.AttributeValue : "";
                return true;
            }

            if (textToCheck.Equals("Self.ID", StringComparison.OrdinalIgnoreCase))
            {
                substitutedText = ActiveLogicAttribute?.ConfiguratorAttribute.ConfiguratorAttributeID;
                return true;
            }

            if (textToCheck.Equals("Self.ElementID", StringComparison.OrdinalIgnoreCase))
            {
                substitutedText = ActiveLogicStructureItem != null ? ActiveLogicStructureItem.Element.ElementID : "";
                return true;
            }

            if (textToCheck.Equals("LoginLanguage", StringComparison.OrdinalIgnoreCase))
            {
                substitutedText = _identityService.LoginLanguage;
                return true;
            }

            // A missing proposal or start configuration item is replaced by an empty instance, so
            // the evaluator always gets objects. The project is loaded only for Project. paths.
            var proposal = Owner.CurrentProposal;
            var startConfigurationItem = Owner.StartConfigurationItem;
            Project project = null;

            proposal ??= new Proposal();
            startConfigurationItem ??= new ConfigurationItem();

            // The word is normalised by the syntax checker before the case-sensitive prefix checks
            // below, so those checks see the normalised form.
            textToCheck = _checkSubstitutionFieldSyntax.FieldSyntaxCheckMethode(textToCheck);

            if (SubstituteNonStandard(textToCheck, proposal, out substitutedText))
            {
                return true;
            }

            // ForTXTextControl is the default mode. For the three root prefixes, the helper can
            // rewrite the path parts and change the mode through the ref argument before the parts
            // are joined back together.
            var substituteModeEnum = (Enum)SysCodesSubstituteModeEnums.SubstituteMode.ForTXTextControl;

            if (textToCheck.StartsWith("Proposal.") || textToCheck.StartsWith("Project.") || textToCheck.StartsWith("ConfigurationItem."))
            {
                var parts = textToCheck.Split('.');
                parts = GetSysCodesSubstituteModeEnumClass.GetSysCodesSubstituteModeEnumFromProperty(parts, ref substituteModeEnum);
                textToCheck = string.Join(".", parts);
            }

            //Preload Company 
            if (textToCheck.StartsWith("Project."))
            {
                project = Owner.ProjectOfCurrentProposal;
                if (project != null)
                {
                    // Related companies are loaded only when the navigation is empty but its ID is
                    // set. That way a field such as a company name can be read without reloading
                    // what is already there.
                    if (project.Company1 == null && project.Company1ID != null)
                    {
                        _identityService.Repository<IProjectsRepository>().LoadCompanies(project, LoadCompaniesSet.Company1ID);
                    }

                    if (project.Company2 == null && project.Company2ID != null)
                    {
                        _identityService.Repository<IProjectsRepository>().LoadCompanies(project, LoadCompaniesSet.Company2ID);
                    }

                    if (project.Owner == null && project.OwnerID != null)
                    {
                        // The owner user is fetched only when the field path mentions Owner, which
                        // avoids a lookup for other project fields.
                        if (textToCheck.Contains("Owner", StringComparison.OrdinalIgnoreCase))
                        {
                            project.Owner = Owner.FindLBUser(project.OwnerID.Value);
                        }
                    }
                }
            }

            //Preload Company and Person 
            if (textToCheck.StartsWith("Proposal."))
            {
                if (proposal.RepresentativeCompany == null && proposal.RepresentativeCompanyID != null)
                {
                    _identityService.Repository<IProposalsRepository>().LoadCompanies(proposal, LoadCompaniesSet.RepresentativeCompanyID);
                }

                if (proposal.RepresentativePerson == null && proposal.RepresentativePersonID != null)
                {
                    _identityService.Repository<IProposalsRepository>().LoadPersons(proposal, LoadPersonsSet.RepresentativePerson);
                }
            }

            // A new evaluator is built on each call. It also gets a callback that loads custom
            // definition values for a configuration item when the evaluator needs them.
            var sfe = new SubstitutionFieldEvaluator(_identityService, proposal, project, startConfigurationItem, Owner.LogicConfiguratorItem, SysCodesDefaultLanguage);
            if (sfe.EvaluateField(textToCheck, out var evaluatedField, LoadConfigurationItemCustomDefinitionValues, (SysCodesSubstituteModeEnums.SubstituteMode)substituteModeEnum))
            {
                // A null field value yields a null output with true, which makes
                // SubstituteSingleWord throw.
                substitutedText = evaluatedField?.ToString();
                return true;
            }

            // When nothing matched, the output holds the normalised word, not the original one.
            substitutedText = textToCheck;
            return false;
        }

        private bool IsConstantOrFunction(string text)
        {
            // The lookup is done in lower case, so "TRUE" and "All" match the keys "true" and
            // "all".
            return _knownOperatorsAndFunctions.Contains(text.ToLower());
        }

        private void LoadConfigurationItemCustomDefinitionValues(ConfigurationItem configurationItem)
        {
            _identityService.Repository<IConfigurationRepository>().LoadCustomDefinitionValues(configurationItem);
        }

        /// <summary>
        /// Returns false only when the configurator has no formulas or none was given. If the
        /// calculation fails, the result is "0" and the method still returns true. Successful
        /// results use US number format.
        /// </summary>
        private bool ProcessFormula(ConfiguratorFormula configuratorFormula, out string result)
        {
            result = "";
            if (Owner.LogicConfiguratorItem.ConfiguratorFormulas.Count == 0 || configuratorFormula == null)
            {
                return false;
            }

            if (CalculateFormula(configuratorFormula.FormulaText, out var decResult))
            {
                result = AttributeValueConverter.ConvertNumberToTextUSFormat(decResult);
            }
            else
            {
                result = "0";
            }

            return true;
        }

        private string SubstituteSingleWord(string text, bool useLocalization = false)
        {
            return SubstituteSingleWord(text, out _, useLocalization);
        }

        /// <summary>
        /// Resolves one word in this order: known operator or keyword, system variable or field,
        /// numeric literal, logic attribute, lookup, formula. A word that matches none is returned
        /// unchanged. isResultOfTypeNumber tells SubstituteForSQL whether to leave the value
        /// unquoted. mustReplaceSingleQuote doubles single quotes in text values so they can sit
        /// inside SQL literals: "it's" becomes "it''s".
        /// </summary>
        private string SubstituteSingleWord(string text, out bool isResultOfTypeNumber, bool useLocalization = false, bool mustReplaceSingleQuote = false)
        {
            isResultOfTypeNumber = false;

            if (IsConstantOrFunction(text))
            {
                return text;
            }

            // Look for system variable
            if (CheckSystemVariables(text, out var resultObj))
            {
                if (resultObj == null)
                {
                    // A null value from a resolved field is treated as an error here, not replaced
                    // by an empty string.
                    throw new Exception("Result of CheckSystemVariables is null: " + text);
                }

                var dataType = DataTypeOfSubstitutedValue(text, out _);
                if (dataType == LogicAttributeType.Integernumber || dataType == LogicAttributeType.Number)
                {
                    isResultOfTypeNumber = true;
                }

                // These two currency fields are marked as numbers even though their type check
                // does not say so, so SQL substitution leaves them unquoted.
                if (text == "Proposal.TargetCurrency" || text == "Proposal.BasicCurrency")
                {
                    isResultOfTypeNumber = true;
                }

                var systemVariableText = resultObj.ToString();

                // The non-short-circuit & evaluates both bools; the result is the same as &&.
                if (!isResultOfTypeNumber & mustReplaceSingleQuote)
                {
                    systemVariableText = systemVariableText.Replace("'", "''");
                }

                return systemVariableText;
            }

            // A literal that reads as a number in US format is returned unchanged, but marked as
            // numeric.
            var doubleResult = AttributeValueConverter.ConvertTextToNumberUSFormat(text);
            if (doubleResult != null)
            {
                isResultOfTypeNumber = true;
                return text;
            }

            // Look for logic attribute
            var logicAttribute = Owner.LogicAttributes?.FindByName(text, true);
            if (logicAttribute != null)
            {
                if (logicAttribute.IsNumericType)
                {
                    isResultOfTypeNumber = true;
                }

                // An empty numeric attribute becomes "0", so arithmetic and SQL get a valid
                // number.
                if (string.IsNullOrEmpty(logicAttribute.AttributeValue) && logicAttribute.IsNumericType)
                {
                    return "0";
                }

                var resultText = useLocalization ? logicAttribute.LocalizedAttributeValue : logicAttribute.AttributeValue;

                if (!logicAttribute.IsNumericType & mustReplaceSingleQuote)
                {
                    resultText = resultText?.Replace("'", "''");
                }

                return resultText;
            }

            // Look for lookup
            var lookup = Owner.FindLookupByName(text);
            if (lookup != null)
            {
                // If the lookup fails, its ElseValue is used. An ElseValue starting with ":" is
                // resolved as a word.
                var lookupText = ProcessLookup(lookup, out var r) ? r.ResultValue : SubstituteElseValue(lookup.ElseValue);

                if (mustReplaceSingleQuote)
                {
                    lookupText = lookupText?.Replace("'", "''");
                }

                return lookupText;
            }

            // Look for formula
            var formula = Owner.FindFormulaByName(text);
            if (formula != null)
            {
                // A formula is always numeric, including the "0" fallback.
                isResultOfTypeNumber = true;

                if (!ProcessFormula(formula, out var formulaResult))
                {
                    return "0";
                }

                return formulaResult;
            }

            return text;
        }

        /// <summary>
        /// Returns null when there is no "-" at all, and otherwise a possibly empty list of
        /// hyphenated words to protect. A word qualifies when it has at least two parts, every part
        /// contains a letter, and at least one part but not all of them is a known attribute,
        /// formula or lookup. "Color-Grey" with only "Color" known qualifies (1 of 2). "A-B" with
        /// both known does not, so it stays a subtraction. "10-Width" does not qualify because "10"
        /// has no letter.
        /// </summary>
        private List<string> GetSpecialMinusSubstitutionExpressions(string text)
        {
            if (!text.Contains('-'))
            {
                return null;
            }

            var separatorsWithoutMinus = ConfiguratorConstants.SubstitutionSeparators.Where(c => c != '-').ToArray();
            // Splitting without '-' keeps each hyphenated word together as one token.
            var textParts = SplitText(text, separatorsWithoutMinus);
            var result = new List<string>();

            foreach (var item in textParts.Where(c => c.Contains('-')))
            {
                // Case word-word
                var minusTextParts = SplitTextIgnoreQuotedParts(item, '-');

                if (minusTextParts.Length >= 2)
                {
                    if (minusTextParts.All(item => item.Trim().Any(char.IsLetter)))
                    {
                        var matches = minusTextParts.Count(item => Owner.LogicAttributes?.FindByName(item.Trim(), true) != null || Owner.FindFormulaByName(item.Trim()) != null || Owner.FindLookupByName(item.Trim()) != null);
                        if (matches > 0 && matches < minusTextParts.Length)
                        {
                            result.Add(item);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Substitutes only tokens that start with ":", while the other tokens just track SQL
        /// position. A parameter right after FROM, one followed by FROM outside a WHERE clause, or
        /// one whose value starts with "@" is treated as a table or column and is not quoted.
        /// Numbers and static text are not quoted either. Every other value is wrapped in single
        /// quotes.
        /// </summary>
        public string SubstituteForSQL(string text, Dictionary<string, string> parameterReplacementDictionary)
        {
            static bool IsParameterWithStaticText(string textToCheck)
            {
                // Static text is a quoted literal, or a digit string with a leading zero such as
                // "0042". That value is kept as written and not computed, so the zeros survive;
                // "42" does not count as static.
                return textToCheck.StartsWith("'") || (textToCheck.StartsWith("0") && long.TryParse(textToCheck, out _));
            }

            var textParts = SplitText(text, ConfiguratorConstants.SubstitutionSeparatorsForSQL);
            var substitutionTable = new Dictionary<string, string>();
            var needsLookupReplacement = false;
            var inWhereClause = false;

            for (var i = 0; i < textParts.Length; i++)
            {
                var textPart = textParts[i];
                if (textPart == "")
                {
                    continue;
                }

                var trimmedItem = textPart.Trim();
                if (!trimmedItem.StartsWith(":"))
                {
                    // Set on every non-parameter token, so it is true only when FROM is the last
                    // keyword directly before a parameter. It is reset after each parameter.
                    needsLookupReplacement = trimmedItem.Equals("FROM", StringComparison.OrdinalIgnoreCase);

                    if (trimmedItem.Equals("WHERE", StringComparison.OrdinalIgnoreCase))
                    {
                        inWhereClause = true;
                    }
                    else if (trimmedItem.Equals("FROM", StringComparison.OrdinalIgnoreCase) || trimmedItem.Equals("SELECT", StringComparison.OrdinalIgnoreCase))
                    {
                        inWhereClause = false;
                    }

                    continue;
                }

                var nextToken = GetNextFilledExpression(textParts, i);
                var isNextTokenFROM = nextToken != null && nextToken.Equals("FROM", StringComparison.OrdinalIgnoreCase) && !inWhereClause;

                // Get rid of the starting ":"
                trimmedItem = trimmedItem.Remove(0, 1);
                // Strips separator and '%' characters from both ends: ":%Name%" is looked up as
                // "Name", and "%" is added back on each side afterwards, as used for LIKE
                // patterns.
                trimmedItem = RemovePrefixAndPostfix(trimmedItem, out var preFix, out var postFix);

                var isParameterWithStaticText = false;

                // The dictionary comes from a parameterized call and replaces the parameter name
                // with the expression assigned to it.
                if (parameterReplacementDictionary != null && parameterReplacementDictionary.TryGetValue(trimmedItem, out var replacement))
                {
                    trimmedItem = replacement;
                    isParameterWithStaticText = IsParameterWithStaticText(trimmedItem);

                    if (!isNextTokenFROM && trimmedItem.StartsWith('@'))
                    {
                        isNextTokenFROM = true;
                    }

                    if (isParameterWithStaticText || isNextTokenFROM || needsLookupReplacement)
                    {
                        // For static text and table positions, only a leading ":" is removed, so
                        // that the rest can be looked up as one word.
                        if (trimmedItem.StartsWith(":"))
                        {
                            trimmedItem = trimmedItem.Remove(0, 1);
                        }
                    }
                    else
                    {
                        // Any other assigned value may itself contain ":" references, so it is
                        // substituted without a dictionary. If arithmetic then succeeds, the value
                        // is computed, so a value text "3*2" becomes "6".
                        trimmedItem = SubstituteForSQL(trimmedItem, null);
                        isParameterWithStaticText = IsParameterWithStaticText(trimmedItem);

                        if (!isParameterWithStaticText && ComputeMathExpression(trimmedItem, out var resultValue) == null)
                        {
                            trimmedItem = AttributeValueConverter.ConvertNumberToTextUSFormat(resultValue);
                        }
                    }
                }

                var res = SubstituteSingleWord(trimmedItem, out var isResultOfTypeNumber, mustReplaceSingleQuote: true);

                if (preFix != null || postFix != null)
                {
                    if (isParameterWithStaticText)
                    {
                        // Static text is unquoted, wrapped in its prefix and postfix, and quoted
                        // again: "'abc'" with prefix "%" becomes "'%abc'".
                        res = $"'{preFix}{res.Trim('\'')}{postFix}'";
                    }
                    else
                    {
                        res = preFix + res + postFix;
                    }
                }

                if (!isResultOfTypeNumber && !needsLookupReplacement && !isNextTokenFROM && !isParameterWithStaticText)
                {
                    res = "'" + res + "'";
                }

                needsLookupReplacement = false;
                // Keys are the original tokens, including ":" and any prefix or postfix. The first
                // substitution of a repeated token wins.
                substitutionTable.TryAdd(textPart, res);
            }

            // Longest tokens are replaced first, so ":Name" does not break ":Name2".
            foreach (var item in substitutionTable.OrderByDescending(kv => kv.Key.Length).ToList())
            {
                text = text.Replace(item.Key, item.Value);
            }

            return text;
        }

        private string GetNextFilledExpression(string[] expressions, int startIndex)
        {
            // Returns the next token after startIndex that is not blank, or null at the end of the
            // array.
            var i = startIndex + 1;

            // Search next filled token
            while (i < expressions.Length && string.IsNullOrEmpty(expressions[i].Trim()))
            {
                i++;
            }

            if (i == expressions.Length)
            {
                return null;
            }

            return expressions[i];
        }

        /// <summary>
        /// Returns false when the configurator has no lookups or none was given. Otherwise it
        /// reports whether ExecuteLookup finished without error.
        /// </summary>
        private bool ProcessLookup(ConfiguratorLookup configuratorLookup, out ConfiguratorQueryResultInfo result, Dictionary<string, string> parameterReplacementDictionary = null)
        {
            result = null;
            if (Owner.LogicConfiguratorItem.ConfiguratorLookups.Count == 0 || configuratorLookup == null)
            {
                return false;
            }

            var coreErrorInfo = ExecuteLookup(configuratorLookup, out result, parameterReplacementDictionary);
            return coreErrorInfo == null;
        }

        /// <summary>
        /// Returns null when there are no rows. Rows are joined with "|", so ["A","B"] gives "A|B",
        /// unless the lookup is single-value, in which case only "A" is kept. An empty result,
        /// including no rows, falls back to the else value.
        /// </summary>
        private string GetFinalExecutionResult(ConfiguratorLookup configuratorLookup, string[] sqlResults)
        {
            if (sqlResults == null)
            {
                return null;
            }

            var result = string.Join("|", sqlResults);
            if (configuratorLookup.IsSingleValue)
            {
                result = sqlResults.FirstOrDefault();
            }

            if (string.IsNullOrEmpty(result))
            {
                result = SubstituteElseValue(configuratorLookup.ElseValue);
            }

            return result;
        }

        /// <summary>
        /// Substitutes the SQL, looks in the cache, rejects statements that modify data, runs the
        /// query and keeps only the first column of each row. The cache is keyed by the substituted
        /// text, so different parameter values are cached separately. Errors, including database
        /// exceptions, come back as CoreErrorInfo, with ResultValue set to null on a failed query.
        /// </summary>
        private CoreErrorInfo ExecuteLookup(ConfiguratorLookup configuratorLookup, out ConfiguratorQueryResultInfo queryResultInfo, Dictionary<string, string> parameterReplacementDictionary, bool useLocalFormat = false)
        {
            var substitutedStatement = configuratorLookup.Statement;
            substitutedStatement = SubstituteForSQL(substitutedStatement, parameterReplacementDictionary);
            queryResultInfo = new ConfiguratorQueryResultInfo()
            {
                SubstitutedStatement = substitutedStatement
            };

            // A cache hit skips both the statement check and the database.
            if (!configuratorLookup.IsCacheDeactivated && FindInQueryCache(queryResultInfo.SubstitutedStatement, out var sqlResults))
            {
                queryResultInfo.ResultValue = GetFinalExecutionResult(configuratorLookup, sqlResults);
                return null;
            }

            // Forbid SQL statements which modify data
            if (FindNotAllowedSqlSyntaxRegex().Count(substitutedStatement) > 0)
            {
                return new CoreErrorInfo(new BusinessLayerException("SQL statements which modify data are not allowed in configurator queries"));
            }

            try
            {
                using (var reader = DataRepository.Provider.ExecuteReader(CommandType.Text, substitutedStatement))
                {
                    var items = new List<string>();

                    while (reader.Read())
                    {
                        // With DateTime value use format yyyyMMdd
                        if (reader[0] is DateTime)
                        {
                            var dt = (DateTime)reader[0];
                            items.Add(DateTimeToDefaultStringFormat(dt));
                        }
                        else if (reader[0] is double)
                        {
                            var val = reader.GetDouble(0);
                            if (useLocalFormat)
                            {
                                // Debug mode shows floating-point values in the current culture's
                                // general format, while normal mode uses US format so that the
                                // values can be substituted again.
                                items.Add(val.ToString("G"));
                            }
                            else
                            {
                                items.Add(AttributeValueConverter.ConvertNumberToTextUSFormat(val));
                            }
                        }
                        else if (reader[0] is float)
                        {
                            double val = reader.GetFloat(0);
                            if (useLocalFormat)
                            {
                                items.Add(val.ToString("G"));
                            }
                            else
                            {
                                items.Add(AttributeValueConverter.ConvertNumberToTextUSFormat(val));
                            }
                        }
                        else
                        {
                            // Values of other types use ToString; DBNull gives an empty string,
                            // which GetFinalExecutionResult treats as empty.
                            items.Add(reader[0].ToString());
                        }
                    }

                    reader.Close();

                    // The cache stores the raw rows, not the final text, so IsSingleValue and
                    // ElseValue are applied again on every hit.
                    if (!configuratorLookup.IsCacheDeactivated)
                    {
                        AddToQueryCache(queryResultInfo.SubstitutedStatement, items.ToArray());
                    }

                    queryResultInfo.ResultValue = GetFinalExecutionResult(configuratorLookup, items.ToArray());
                }
            }
            catch (Exception e)
            {
                queryResultInfo.ResultValue = null;
                return new CoreErrorInfo(e);
            }

            return null;
        }

        /// <summary>
        /// Parses the parameter usage, returning an assignment syntax error before anything runs,
        /// and then executes the lookup with local number formatting. On failure the result carries
        /// the unsubstituted statement.
        /// </summary>
        public CoreErrorInfo ExecuteLookupInDebugMode(DebugQuerySettings debugQuerySettings, out ConfiguratorQueryResultInfo result)
        {
            Dictionary<string, string> replacementDictionary = null;
            if (!string.IsNullOrEmpty(debugQuerySettings.ParameterUsageOfQuery))
            {
                // "Lk(a=1)" splits into ["Lk","a=1"], and the second piece holds the assignments.
                var strParameterSplitted = SplitText(debugQuerySettings.ParameterUsageOfQuery, '(', ')');

                if (strParameterSplitted.Length >= 2)
                {
                    replacementDictionary = BuildParameterReplacementDictionary(strParameterSplitted[1], out var errorMessage);
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        result = new ConfiguratorQueryResultInfo()
                        {
                            SubstitutedStatement = debugQuerySettings.ConfiguratorLookup.Statement
                        };

                        return new CoreErrorInfo(new SyntaxErrorException(errorMessage));
                    }
                }
            }

            try
            {
                return ExecuteLookup(debugQuerySettings.ConfiguratorLookup, out result, replacementDictionary, true);
            }
            catch (Exception e)
            {
                result = new ConfiguratorQueryResultInfo()
                {
                    SubstitutedStatement = debugQuerySettings.ConfiguratorLookup.Statement
                };

                return new CoreErrorInfo(e);
            }
        }

        /// <summary>
        /// Returns false when there is no configurator item, no lookups, or no call-like piece that
        /// names a lookup with valid assignments. Otherwise each matched piece is replaced in the
        /// text by its lookup result.
        /// </summary>
        private bool CheckForParameterizedLookupExpressions(string text, out string resultSQL)
        {
            resultSQL = "";
            if (Owner?.LogicConfiguratorItem == null)
            {
                return false;
            }

            if (Owner.LogicConfiguratorItem.ConfiguratorLookups.Count == 0)
            {
                return false;
            }

            var parameterizedExpressions = SplitTextByFunctionCalls(text.Trim());
            var substitutionTable = new Dictionary<string, string>();
            foreach (var expression in parameterizedExpressions)
            {
                if (ProcessParameterizedLookupExpression(expression, out var substitutedText))
                {
                    substitutionTable.TryAdd(expression, substitutedText);
                }
            }

            if (!substitutionTable.Any())
            {
                return false;
            }

            resultSQL = text;
            foreach (var items in substitutionTable)
            {
                resultSQL = resultSQL.Replace(items.Key, items.Value);
            }

            return true;
        }

        private bool ProcessParameterizedLookupExpression(string text, out string resultSQL)
        {
            resultSQL = "";

            // Split like "Supplier1(sysCode = 'A')"
            var lookupAndParameter = SplitText(text, '(', ')');
            // Exactly two pieces are required, so nested or trailing parentheses make the call not
            // count.
            if (lookupAndParameter.Length != 2)
            {
                return false;
            }

            var lookupName = lookupAndParameter[0].Trim();
            var lookup = Owner.FindLookupByName(lookupName);
            if (lookup == null)
            {
                return false;
            }

            var dict = BuildParameterReplacementDictionary(lookupAndParameter[1], out _);
            // A call whose parameters produced no valid assignment is not treated as a lookup
            // call.
            if (!dict.Any())
            {
                return false;
            }

            // On failure the stored ElseValue is used as it is, without the ":" resolution that
            // SubstituteElseValue applies.
            resultSQL = ProcessLookup(lookup, out var r, dict) ? r.ResultValue : lookup.ElseValue;
            return true;
        }

        /// <summary>
        /// Parses "name = value" pairs separated by commas outside double quotes. Double quotes
        /// around a value become single quotes, so `sysCode = "A"` maps "sysCode" to "'A'". A pair
        /// without exactly one "=" or a repeated name sets syntaxError; the last error wins and
        /// valid pairs are still collected. The variable named key holds the value, and right holds
        /// the parameter name.
        /// </summary>
        private Dictionary<string, string> BuildParameterReplacementDictionary(string parameter, out string syntaxError)
        {
            var parameterAssignmentList = SplitTextIgnoreQuotedParts(parameter, ',');
            syntaxError = null;
            var required = new Dictionary<string, string>();

            foreach (var parameterAssignment in parameterAssignmentList)
            {
                var keyValuePair = parameterAssignment.Trim().Split('=');
                if (keyValuePair.Length != 2)
                {
                    syntaxError = "Wrong Assignment [" + parameterAssignment + "]";
                    continue;
                }

                var key = keyValuePair[1].Trim();

                //Replace double quote per singel quote
                if (key.StartsWith("\""))
                {
                    key = "'" + key.Substring(1);
                }

                if (key.EndsWith("\""))
                {
                    key = key.TrimEnd('"') + "'";
                }

                var right = keyValuePair[0].Trim();
                if (!required.TryAdd(right, key))
                {
                    syntaxError = "Parameter used more than once [" + right + "]";
                }
            }

            return required;
        }

        private string SubstituteElseValue(string elseValue)
        {
            // Only a leading ":" marks the else value as a word to resolve. Any other else value
            // is returned as literal text.
            if (!string.IsNullOrEmpty(elseValue) && elseValue.StartsWith(":"))
            {
                elseValue = elseValue.Remove(0, 1);
                return SubstituteSingleWord(elseValue);
            }

            return elseValue;
        }

        /// <summary>
        /// Removes runs of separator and '%' characters from both ends and returns what was
        /// removed, or null for a side that had nothing. "%Name%" gives "Name", prefix "%" and
        /// postfix "%". Text made only of these characters gives an empty word, with the whole text
        /// as prefix.
        /// </summary>
        private string RemovePrefixAndPostfix(string text, out string removedPrefix, out string removedPostfix)
        {
            var leftStopChars = new List<char>(ConfiguratorConstants.SubstitutionSeparators);
            leftStopChars.Add('%');

            var startCharIndex = 0;
            removedPrefix = null;
            removedPostfix = null;

            while (startCharIndex < text.Length && leftStopChars.Contains(text[startCharIndex]))
            {
                startCharIndex++;
            }

            var rightStopChars = leftStopChars;
            var lastCharIndex = text.Length - 1;

            var endCharIndex = lastCharIndex;
            // Stopping at startCharIndex keeps the end scan from crossing the prefix that was
            // already removed.
            while (endCharIndex > startCharIndex && rightStopChars.Contains(text[endCharIndex]))
            {
                endCharIndex--;
            }

            if (startCharIndex > 0)
            {
                removedPrefix = text.Substring(0, startCharIndex);
            }

            if (endCharIndex < lastCharIndex)
            {
                removedPostfix = text.Substring(endCharIndex + 1, lastCharIndex - endCharIndex);
            }

            if (startCharIndex > 0 || endCharIndex < lastCharIndex)
            {
                text = text.Substring(startCharIndex, endCharIndex + 1 - startCharIndex);
            }

            return text;
        }

        private Dictionary<string, string[]> QueryCache => _queryCache ??= new Dictionary<string, string[]>();

        private void AddToQueryCache(string statement, string[] result)
        {
            // TryAdd keeps the first rows stored for a statement.
            QueryCache.TryAdd(statement, result);
        }

        private bool FindInQueryCache(string statement, out string[] result)
        {
            result = null;

            if (!QueryCache.ContainsKey(statement))
            {
                return false;
            }

            result = QueryCache[statement];

            return true;
        }

        public void ClearQueryCache()
        {
            // The next lookups run against the database again and fill a new cache.
            _queryCache = null;
        }

        [GeneratedRegex("(?<!--.*)(?<!/\\*[\\s\\S]*?)(\\b(INSERT|UPDATE|DELETE|MERGE|EXEC|EXECUTE|DROP TABLE|TRUNCATE TABLE|DROP DATABASE|ALTER TABLE)\\b[\\s\\S]+?)(?=;|$)(?![\\s\\S]*?\\*/)",
            RegexOptions.IgnoreCase, "de-DE")]
        private static partial Regex FindNotAllowedSqlSyntaxRegex();
    }
}
