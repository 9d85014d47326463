/*
 * Evaluates an infix formula by recursive descent over a character cursor: ParseAdditive calls
 * ParseMultiplicative, which calls ParseUnary, which calls ParsePrimary, so binding rises from +
 * and - to *, / and %, then to ^. Each Parse call resets the text, cursor and variable table held
 * in fields, so one instance cannot serve two parses at once. A name is resolved first as a
 * function from the static operator list, then as a constant, then from the caller's variables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation
{
    /// <summary>
    /// Evaluates the mathematical formulas of the configurator, e.g. "max(a;b) * 2 + roundf(x;2)".
    /// Arguments are separated by ';' and numbers use the decimal separator of the current culture
    /// (callers convert the formula to it first). A division by zero yields infinity, which callers report.
    /// </summary>
    public class MathExpressionParser
    {
        /// <summary>An operator or function the parser knows, with its number of arguments (-1: any number).</summary>
        public sealed class Operator
        {
            private readonly string _operator;
            private readonly int _arguments;
            /// <summary>
            /// Called only for entries whose name starts with a letter (see EvaluateName); symbol
            /// operators are computed directly in the parse methods, so ';' can carry null.
            /// </summary>
            internal readonly Func<double[], double> Evaluate;

            internal Operator(string op, int arguments, Func<double[], double> evaluate)
            {
                _operator = op;
                _arguments = arguments;
                Evaluate = evaluate;
            }

            public string getOperator() => _operator;

            /// <summary>
            /// -1 means any count of at least one, since a call always parses a first argument:
            /// "max()" fails at ')'.
            /// </summary>
            public int arguments() => _arguments;
        }

        /// <summary>The operators by name; <see cref="Values"/> gives them typed.</summary>
        public sealed class OperatorTable : Hashtable
        {
            /// <summary>
            /// Hides Hashtable.Values with a typed view; the cast throws during enumeration if a
            /// non-Operator value was stored.
            /// </summary>
            public new IEnumerable<Operator> Values => base.Values.Cast<Operator>();
        }

        /// <summary>
        /// round and roundf round halves away from zero, so round(2.5) is 3 and roundf(1.25;1) is
        /// 1.3; truncf(3.789;2) is truncate(378.9)/100 = 3.78, and the digit count is cast to int,
        /// so 2.9 digits means 2.
        /// </summary>
        private static readonly Operator[] KnownOperators =
        {
            new Operator("+", 2, a => a[0] + a[1]),
            new Operator("-", 2, a => a[0] - a[1]),
            new Operator("*", 2, a => a[0] * a[1]),
            new Operator("/", 2, a => a[0] / a[1]),
            new Operator("%", 2, a => a[0] % a[1]),
            new Operator("^", 2, a => Math.Pow(a[0], a[1])),
            new Operator(";", 2, null),
            new Operator("abs", 1, a => Math.Abs(a[0])),
            new Operator("sqrt", 1, a => Math.Sqrt(a[0])),
            new Operator("exp", 1, a => Math.Exp(a[0])),
            new Operator("ln", 1, a => Math.Log(a[0])),
            new Operator("log", 1, a => Math.Log10(a[0])),
            new Operator("sin", 1, a => Math.Sin(a[0])),
            new Operator("cos", 1, a => Math.Cos(a[0])),
            new Operator("tan", 1, a => Math.Tan(a[0])),
            new Operator("asin", 1, a => Math.Asin(a[0])),
            new Operator("acos", 1, a => Math.Acos(a[0])),
            new Operator("atan", 1, a => Math.Atan(a[0])),
            new Operator("sign", 1, a => Math.Sign(a[0])),
            new Operator("ceil", 1, a => Math.Ceiling(a[0])),
            new Operator("floor", 1, a => Math.Floor(a[0])),
            new Operator("round", 1, a => Math.Round(a[0], MidpointRounding.AwayFromZero)),
            new Operator("trunc", 1, a => Math.Truncate(a[0])),
            new Operator("max", -1, a => a.Max()),
            new Operator("min", -1, a => a.Min()),
            new Operator("roundf", 2, a => Math.Round(a[0], (int)a[1], MidpointRounding.AwayFromZero)),
            new Operator("truncf", 2, a => Math.Truncate(a[0] * Math.Pow(10, (int)a[1])) / Math.Pow(10, (int)a[1])),
        };

        /// <summary>
        /// Per-call state set by Parse: the formula, the read position in it, and the caller's
        /// variables.
        /// </summary>
        private string _text;
        private int _position;
        private Hashtable _variables;

        /// <summary>Operators and functions by their lower-case name.</summary>
        public OperatorTable GetOperators()
        {
            // A new table on each call, so callers may change it without affecting parsing, which
            // reads KnownOperators directly.
            var operators = new OperatorTable();
            foreach (var op in KnownOperators)
                operators[op.getOperator()] = op;
            return operators;
        }

        /// <summary>Named constants by their lower-case name.</summary>
        public Hashtable GetConstants()
        {
            return new Hashtable { { "pi", Math.PI }, { "e", Math.E } };
        }

        /// <summary>Evaluates the expression; names not known as constants are looked up in <paramref name="variables"/>.</summary>
        public double Parse(string expression, Hashtable variables)
        {
            // Null text parses as empty and fails at the first primary with "Unexpected end"; null
            // variables leave only functions and constants usable.
            _text = expression ?? string.Empty;
            _position = 0;
            _variables = variables ?? new Hashtable();
            double result = ParseAdditive();
            // Anything left after the top rule is an error: "2 3" stops after 2 and fails here at
            // position 3.
            SkipBlanks();
            if (_position < _text.Length)
                throw new FormatException($"Unexpected '{_text[_position]}' at position {_position + 1} in '{_text}'");
            return result;
        }

        /// <summary>
        /// Left-associative: 8-3-2 is (8-3)-2 = 3.
        /// </summary>
        private double ParseAdditive()
        {
            double value = ParseMultiplicative();
            while (TryTake('+', '-', out char op))
            {
                double right = ParseMultiplicative();
                value = op == '+' ? value + right : value - right;
            }
            return value;
        }

        private double ParseMultiplicative()
        {
            double value = ParseUnary();
            // % is the C# remainder with the sign of the left operand: -7%3 is -1.
            while (TryTake('*', '/', out char op) || TryTake('%', '%', out op))
            {
                double right = ParseUnary();
                value = op == '*' ? value * right : op == '/' ? value / right : value % right;
            }
            return value;
        }

        private double ParseUnary()
        {
            // A sign applies to the whole power after it: -2^2 recurses into ParseUnary, which
            // reads 2^2, giving -4; after ^ a sign is allowed too, so 2^-1 is 0.5.
            if (TryTake('-', '+', out char sign))
                return sign == '-' ? -ParseUnary() : ParseUnary();
            double value = ParsePrimary();
            // The power operator binds to the right: 2^3^2 is 2^9.
            if (TryTake('^', '^', out _))
                value = Math.Pow(value, ParseUnary());
            return value;
        }

        private double ParsePrimary()
        {
            SkipBlanks();
            if (_position >= _text.Length)
                throw new FormatException($"Unexpected end of '{_text}'");

            if (TryTake('(', '(', out _))
            {
                double inner = ParseAdditive();
                // A missing closing parenthesis fails here: "(1+2" reports ')' expected.
                Expect(')');
                return inner;
            }

            char c = _text[_position];
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Digits and separator characters are collected greedily and handed to double.Parse,
            // so "1.2.3" fails there; "1e3" stops the number at 'e' and then fails in Parse on the
            // leftover text.
            if (char.IsDigit(c) || decimalSeparator.Contains(c))
            {
                int start = _position;
                while (_position < _text.Length && (char.IsDigit(_text[_position]) || decimalSeparator.Contains(_text[_position])))
                    _position++;
                return double.Parse(_text.Substring(start, _position - start), NumberStyles.Float, CultureInfo.CurrentCulture);
            }

            // Names start with a letter or underscore and go on with letters, digits and
            // underscores.
            if (char.IsLetter(c) || c == '_')
            {
                int start = _position;
                while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_'))
                    _position++;
                string name = _text.Substring(start, _position - start);
                return EvaluateName(name);
            }

            throw new FormatException($"Unexpected '{c}' at position {_position + 1} in '{_text}'");
        }

        private double EvaluateName(string name)
        {
            // Functions and constants match case-insensitively; the letter test on the first
            // character keeps symbol entries like '+' out of the function lookup.
            string key = name.ToLowerInvariant();
            var function = KnownOperators.FirstOrDefault(op => op.getOperator() == key && char.IsLetter(key[0]));
            if (function != null)
            {
                // A function name needs parentheses: "sin 2" fails with '(' expected, and a
                // variable named like a function cannot be read.
                Expect('(');
                var arguments = new List<double> { ParseAdditive() };
                while (TryTake(';', ';', out _))
                    arguments.Add(ParseAdditive());
                Expect(')');
                // The count is checked only after all arguments are parsed: roundf(1;2;3) fails
                // here.
                if (function.arguments() >= 0 && arguments.Count != function.arguments())
                    throw new FormatException($"{name} takes {function.arguments()} argument(s), not {arguments.Count}");
                return function.Evaluate(arguments.ToArray());
            }

            // Constants are tried before variables, so a variable called pi or e is never read.
            var constants = GetConstants();
            if (constants.ContainsKey(key))
                return (double)constants[key];

            // The exact-case key is tried first, then the lower-case one: "Width" finds an entry
            // "width"; a missing key and a key mapped to null both give "Unknown name".
            object value = _variables.ContainsKey(name) ? _variables[name] : _variables[key];
            if (value == null)
                throw new FormatException($"Unknown name '{name}' in '{_text}'");
            // Strings are parsed with the current culture; a non-numeric value throws.
            return Convert.ToDouble(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Skips blanks, then consumes one character if it equals either given character; passing
        /// the same character twice tests for just that one.
        /// </summary>
        private bool TryTake(char first, char second, out char taken)
        {
            SkipBlanks();
            taken = default;
            if (_position < _text.Length && (_text[_position] == first || _text[_position] == second))
            {
                taken = _text[_position++];
                return true;
            }
            return false;
        }

        private void Expect(char expected)
        {
            if (!TryTake(expected, expected, out _))
                throw new FormatException($"'{expected}' expected at position {_position + 1} in '{_text}'");
        }

        private void SkipBlanks()
        {
            while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
                _position++;
        }
    }
}
