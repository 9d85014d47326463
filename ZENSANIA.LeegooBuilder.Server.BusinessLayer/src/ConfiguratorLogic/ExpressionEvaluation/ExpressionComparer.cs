/*
 * Compares two expression strings under operators such as "=", "<>", ">=", "<=", "<" and ">", and
 * parses and evaluates range strings like ">=10 <20". An instance holds a left and a right
 * operand. CompareAsString tests the texts for equality and switches to CompareAsDouble for
 * relational operators when both operands parse as numbers after
 * ExpressionSubstituter.ConvertToLocalFormat. The static helpers split a range into operator/value
 * pairs with SplitExpressionByOperators. IsNumericExpressionInRange checks a value against each
 * pair, and ComputeValuesInRangeExpressions evaluates arithmetic inside the values before joining
 * them back together.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation
{
    /// <summary>
    /// The pair of operands is fixed at construction, and both comparison methods return false when
    /// either operand is null.
    /// </summary>
    public class ExpressionComparer
    {
        private readonly string _firstExpression;
        private readonly string _secondExpression;

        public ExpressionComparer(string firstExpression, string secondExpression)
        {
            _firstExpression = firstExpression;
            _secondExpression = secondExpression;
        }

        /// <summary>
        /// Equality and inequality are ordinal string tests, so "1.0" = "1" is false here.
        /// Relational operators fall back to string inequality when either side is non-numeric, so
        /// "abc" &gt; "abd" is true because the texts differ. "I+" and "I-" give false, and an
        /// unknown operator behaves like "&lt;&gt;".
        /// </summary>
        public bool CompareAsString(string operatorComparison)
        {
            if (_firstExpression == null || _secondExpression == null)
            {
                return false;
            }

            switch (operatorComparison)
            {
                case "=":
                    return _firstExpression == _secondExpression;
                case "<>":
                    return _firstExpression != _secondExpression;
                case ">=":
                case "<=":
                case "<":
                case ">":
                    // Empty strings are not mapped to "0" in this check, so an empty operand fails
                    // it and the text-inequality fallback applies instead.
                    if (AreExpressionsInDoubleFormat())
                    {
                        return CompareAsDouble(operatorComparison);
                    }
                    return _firstExpression != _secondExpression;
                case "I+":
                case "I-":
                    return false;
                default:
                    return _firstExpression != _secondExpression;
            }
        }

        /// <summary>
        /// Empty operands count as 0, so "" &lt; "5" is true. If either side fails to parse, only
        /// "&lt;&gt;" can succeed, and only when the raw texts differ. An unknown operator gives
        /// false even for two numbers.
        /// </summary>
        public bool CompareAsDouble(string operatorComparison)
        {
            if (_firstExpression == null || _secondExpression == null)
            {
                return false;
            }

            var leftSideExpression = _firstExpression == "" ? "0" : _firstExpression;
            var rightSideExpression = _secondExpression == "" ? "0" : _secondExpression;

            // double.TryParse without a format provider reads the current culture's number format,
            // and both sides pass through ConvertToLocalFormat before it.
            if (double.TryParse(ExpressionSubstituter.ConvertToLocalFormat(leftSideExpression), out var leftSide)
               && double.TryParse(ExpressionSubstituter.ConvertToLocalFormat(rightSideExpression), out var rightSide))
            {
                switch (operatorComparison)
                {
                    case "=":
                        return (leftSide == rightSide);
                    case "<>":
                        return (leftSide != rightSide);
                    case ">":
                        return (leftSide > rightSide);
                    case "<":
                        return (leftSide < rightSide);
                    case ">=":
                        return (leftSide >= rightSide);
                    case "<=":
                        return (leftSide <= rightSide);
                    default:
                        return false;
                }
            }

            return operatorComparison == "<>" && _firstExpression != _secondExpression;
        }

        private bool AreExpressionsInDoubleFormat()
        {
           return double.TryParse( ExpressionSubstituter.ConvertToLocalFormat(_firstExpression), out _) &&
                  double.TryParse( ExpressionSubstituter.ConvertToLocalFormat(_secondExpression), out _);
        }

        /// <summary>
        /// Splits the expression by '|'
        /// </summary>
        /// <param name="expression">expression to split</param>
        /// <returns>array of strings</returns>
        public static string[] SplitExpressionByPipe(string expression)
        {
            return expression.Split('|');
        }

        /// <summary>
        /// Joins the expression by '|'
        /// </summary>
        /// <param name="expressions">array of strings to join</param>
        /// <returns>joined expression</returns>
        public static string JoinExpressionByPipe(string[] expressions)
        {
            return string.Join("|", expressions);
        }

        /// <summary>
        /// Splits the expression by operators like: >=; <>; >; <; = 
        /// each expression is put into a dictionary like: [@Ngh0104, >=], [@Ngh0104, <], [1|2|3, =]
        /// </summary>
        /// <param name="expression">expression to split</param>
        /// <returns>dictionary with operators</returns>
        public static Dictionary<string, string> SplitExpressionByOperators(string expression)
        {
            char[] symbols = { '<', '>', '=' };
            Dictionary<string, string> returnDict = new Dictionary<string, string>();
            // Text with no '<', '>' or '=' is stored untrimmed as a single "=" entry, so "1|2|3"
            // becomes {"=": "1|2|3"}.
            if (expression.IndexOfAny(symbols) == -1)
            {
                returnDict.Add("=", expression);
                return returnDict;
            }
            expression = expression.Trim();
            
            // Each maximal run of '<', '>' and '=' becomes a key, and the run of other characters
            // after it, trimmed, becomes its value. For example, ">=10 <20" gives {">=": "10",
            // "<": "20"}. Only the first value per operator is kept, so ">1 >5" yields {">": "1"}.
            for (int i = 0; i < expression.Length;)
            {
                string attribute = "";
                string op = "";
                
                while (i < expression.Length && symbols.Contains(expression[i]))
                {
                    attribute += expression[i];
                    i++;
                }

                while (i < expression.Length && !symbols.Contains(expression[i]))
                {
                    op += expression[i];
                    i++;
                }

                // Leading text with no operator, or a trailing operator with no value, is skipped;
                // the loop then continues from the current position.
                if (attribute != "" && op != "")
                {
                    if (!returnDict.ContainsKey(attribute))
                    {
                        returnDict.Add(attribute, op.Trim());
                    }
                }
                else if (attribute == "" && op == "")
                {
                    i++;
                }
            }
            return returnDict;
        }

        /// <summary>
        /// Checks if the given expression is in the given range.
        /// </summary>
        /// <param name="expression">expression that will get checked if it is in the range</param>
        /// <param name="numericRange">the range expression</param>
        /// <returns>true if expression is in range</returns>
        public static bool IsNumericExpressionInRange(string expression, string numericRange)
        {

            // An empty range accepts any value, while an empty value is rejected by any non-empty
            // range.
            if (string.IsNullOrEmpty(numericRange))
            {
                return true;
            }

            if (string.IsNullOrEmpty(expression))
            {
                return false;
            }

            Dictionary<string, string> operatorExpressions = SplitExpressionByOperators(numericRange);

            bool resultIsInRange = true;

            // Every pair must hold, with the value on the left side. For example, "15" against
            // ">=10 <20" checks 15 >= 10 and 15 < 20; both are true, so the result is true.
            foreach (KeyValuePair<string, string> expressionPair in operatorExpressions)
            {
                var compereTest = new ExpressionComparer(expression, expressionPair.Value);
                if (!compereTest.CompareAsDouble(expressionPair.Key))
                {
                    resultIsInRange = false;
                }
            }

            return resultIsInRange;
        }

        public static string ComputeValuesInRangeExpressions(string numericRange)
        {
            // The check includes '-', so a range with a negative number such as ">-5" also goes
            // through evaluation.
            if (numericRange.IndexOfAny(new char[]{'+', '-', '*', '/'}) == -1)
            {
                // kein Rechenausdruck
                return numericRange;
            }

            // auftrennen in die einzelnen Ausdrücke
            Dictionary<string, string> operatorExpressions = SplitExpressionByOperators(numericRange);

            // jeden einzelnen Abschnitt durchlaufen und berechnen, wenn mathematischer Ausdruck
            for (var i = 0; i < operatorExpressions.Count; i++)
            {
                var item = operatorExpressions.ElementAt(i);

                // A null return is treated as success, and the value is replaced by d formatted
                // with "G"; otherwise the original text stays. Replacing the value of an existing
                // key adds no entry, so Count and the loop bound stay the same.
                var result = ExpressionSubstituter.ComputeMathExpression(item.Value, out decimal d);
                if (result == null)
                {
                    operatorExpressions[item.Key] = d.ToString("G");
                }
            }

            // und unmarshallen
            numericRange = string.Join(" ", operatorExpressions.Select(item => item.Key + item.Value));

            // Pairs are rejoined as key plus value separated by spaces, so ">=2*5 <20" comes back
            // as ">=10 <20" if the computations give 10 and 20. Text the splitter dropped is lost,
            // and a range without comparison symbols comes back prefixed with "=".
            return numericRange;
        }
    }
}
