using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    /// <summary>
    /// Comparison helpers the configurator services call on strings, characters and string lists.
    /// </summary>
    public static class StringMatchExtensions
    {
        /// <summary>True when the character is one of the given characters.</summary>
        public static bool EqualsAny(this char value, params char[] chars)
        {
            return chars != null && Array.IndexOf(chars, value) >= 0;
        }

        /// <summary>True when the text equals one of the two values under the given comparison.</summary>
        public static bool EqualsAny(this string value, string first, string second, StringComparison comparisonType)
        {
            return string.Equals(value, first, comparisonType) || string.Equals(value, second, comparisonType);
        }

        /// <summary>True when the text equals one of the three values under the given comparison.</summary>
        public static bool EqualsAny(this string value, string first, string second, string third, StringComparison comparisonType)
        {
            return value.EqualsAny(first, second, comparisonType) || string.Equals(value, third, comparisonType);
        }

        /// <summary>True when the text contains every one of the given characters.</summary>
        public static bool ContainsAll(this string value, params char[] chars)
        {
            if (value == null)
            {
                return false;
            }
            return chars == null || chars.All(value.Contains);
        }

        /// <summary>True when every item is contained in the source (order and duplicates are ignored).</summary>
        public static bool ContainsAll<T>(this IEnumerable<T> source, IEnumerable<T> items)
        {
            if (items == null)
            {
                return true;
            }
            var set = new HashSet<T>(source ?? Enumerable.Empty<T>());
            return items.All(set.Contains);
        }

        /// <summary>
        /// Replaces oldWord where it stands as a whole word (after the optional prefix), ignoring case;
        /// the same match as LogicExpressionSearcher.FindWholeWordInText. The prefix is kept.
        /// </summary>
        public static string ReplaceWholeWord(this string text, string oldWord, string newWord, string prefix = "")
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(oldWord))
            {
                return text;
            }
            prefix ??= string.Empty;
            if (oldWord.Contains(' '))
            {
                return text.Equals(prefix + oldWord, StringComparison.OrdinalIgnoreCase) ? prefix + newWord : text;
            }
            return Regex.Replace(text, "(" + prefix + @")\b" + Regex.Escape(oldWord) + @"\b",
                match => match.Groups[1].Value + newWord, RegexOptions.IgnoreCase);
        }
    }
}
