/*
 * Converts text to a value type through the string's IConvertible.ToType, using the current
 * culture, and reports success instead of throwing. The three overloads differ only in how they
 * treat blank input: the first fails, the second succeeds with the given default, and the nullable
 * one succeeds with null. Any conversion exception is swallowed and reported as false.
 */
using System;
using ZENSANIA.BasicHelpers;
using ZENSANIA.DataTransfer;
using System.Globalization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.Text.Json;
using K4os.Compression.LZ4;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    [IsScriptRelevant]
    public static class TypeParser<T> where T : struct
    {
        public static bool TryParse(string s, out T result)
        {
            bool ret = false;
            result = default(T);
            if (!string.IsNullOrWhiteSpace(s))
            {
                var culture = CultureInfo.CurrentCulture;
                if (s is IConvertible conv)
                {
                    try
                    {
                        // Unconvertible text makes ToType throw, so the catch keeps ret false and
                        // result at default(T); for example, "300" as byte overflows and returns
                        // false with 0.
                        result = (T)conv.ToType(typeof(T), culture);
                        ret = true;
                    }
                    catch { }
                }
            }
            return ret;

        }

        /// <summary>
        /// Empty or whitespace text succeeds with defaultValue, but unparsable text still yields
        /// false with default(T) rather than defaultValue.
        /// </summary>
        public static bool TryParse(string s, out T result, T defaultValue)
        {
            bool ret = false;
            result = default(T);
            if (string.IsNullOrWhiteSpace(s))
            {
                result = defaultValue;
                ret = true;
            }
            else
            {
                var culture = CultureInfo.CurrentCulture;
                if (s is IConvertible conv)
                {
                    try
                    {
                        result = (T)conv.ToType(typeof(T), culture);
                        ret = true;
                    }
                    catch { }
                }

            }
            return ret;

        }

        /// <summary>
        /// Blank text returns true with a null result, so callers can tell "no value" (true, null)
        /// apart from unparsable text (false, null).
        /// </summary>
        public static bool TryParse(string s, out T? result)
        {
            bool ret = false;
            result = default(T?);
            if (string.IsNullOrWhiteSpace(s))
            {
                ret = true;
            }
            else
            {
                var culture = CultureInfo.CurrentCulture;
                if (s is IConvertible conv)
                {
                    try
                    {
                        result = (T)conv.ToType(typeof(T), culture);
                        ret = true;
                    }
                    catch { }
                }
            }
            return ret;
        }
    }
}
