using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Helper-Methoden
    /// </summary>
    [IsScriptRelevant]
    public static class CommonUtils
    {
        /// <summary>
        /// Initializes a new instance of the System.IO.StreamReader class for the specified
        /// stream, by detecting the encoding by looking at the Byte Order Mark, and with
        /// a buffer size of 1024.
        /// </summary>
        /// <param name="stream">The stream to be read.</param>
        /// <returns>The new StreamReader.</returns>
        /// <exception cref="System.ArgumentException">stream is not readable or is null.-or-
        /// stream's position in not on the beginning.</exception>
        /// <exception cref="System.ArgumentNullException">stream is null.</exception>
        /// <exception cref="System.ArgumentException">stream does not support reading.</exception>
        public static StreamReader OpenStream(Stream stream, Encoding defaultEncoding)
        {
            // The stream must be seekable, because Length and Position are read and Position is
            // reset later.
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Detection reads the first bytes from the current position and later rewinds to 0, so
            // a stream already read into would have its start skipped or read twice.
            if (stream.Position != 0)
            {
                throw new ArgumentException("stream is not positioned at beginning.", nameof(stream));
            }

            if (defaultEncoding == null)
            {
                throw new ArgumentNullException(nameof(defaultEncoding));
            }

            // The two bytes are joined with the first in the high byte, so EF BB gives 0xEFBB.
            if (stream.Length >= 2)
            {
                // Read the BOM
                var first2Bytes = stream.ReadByte() << 8 | stream.ReadByte();

                // Analyze the BOM
                switch (first2Bytes)
                {
                    // These prefixes rewind the stream and leave the choice to StreamReader's own
                    // byte-order-mark detection, which falls back to UTF-8.
                    case 0x0000: // UTF-32LE
                    case 0xEFBB: // UTF-8
                    case 0xFFFE: // UTF-16LE
                    case 0xFEFF: // UTF-16BE
                        stream.Position = 0;
                        return new StreamReader(stream);

                    default:
                        // The stream now stands at position 2, so the two bytes already consumed
                        // are passed on rather than read again.
                        return AutoDetect(stream, (byte)(first2Bytes >> 8), (byte)first2Bytes, defaultEncoding);
                }
            }
            else if (defaultEncoding != null)
                return new StreamReader(stream, defaultEncoding);

            return new StreamReader(stream);
        }

        /// <summary>
        /// Scans up to 500000 bytes as UTF-8 and picks UTF-8 or the default encoding. The stream
        /// must be positioned just after the first two bytes.
        /// </summary>
        private static StreamReader AutoDetect(Stream fs, byte firstByte, byte secondByte, Encoding defaultEncoding)
        {
            // Read all data (limit it to a reasonable number first, in case the file is very large)
            var readLimit = (int)Math.Min(fs.Length, 500000);

            // Scan state: 0 means only ASCII so far, 1 means not valid UTF-8, 2 means at least one
            // complete multibyte sequence, 3 means inside a sequence.
            var utf8 = 0;
            // Continuation bytes still expected while utf8 is 3.
            var utf8bytes = 0;

            for (var i = 0; i < readLimit; i++)
            {
                byte data;

                // For the first 2 loops we replace the values read from the stream
                switch (i)
                {
                    // Index 0 and 1 take the bytes read by the caller, so readLimit counts them
                    // and only readLimit - 2 further bytes are read.
                    case 0:
                        data = firstByte;
                        break;

                    case 1:
                        data = secondByte;
                        break;

                    default:
                        data = (byte)fs.ReadByte();
                        break;
                }

                // An ASCII byte while a sequence is still open means the sequence was cut short,
                // so the data is not UTF-8.
                if (data < 0x80)
                {
                    // 0xxxxxxx is plain ASCII
                    if (utf8 == 3)
                    {
                        utf8 = 1;
                        break;
                    }

                    continue;
                }

                // Bytes 0x80 to 0xBF are only valid as continuation bytes inside an open sequence.
                if (data < 0xc0)
                {
                    // 10xxxxxx never 1st byte
                    if (utf8 == 3)
                    {
                        utf8bytes--;
                        if (utf8bytes < 0)
                        {
                            utf8 = 1;
                            break;
                        }
                        else if (utf8bytes == 0)
                            utf8 = 2;
                    }
                    else
                    {
                        utf8 = 1;
                        break;
                    }

                    continue;
                }

                // Together these ranges accept lead bytes C2 to F4. C0, C1 and F5 to FF fall
                // through to the rejection below.
                if ((data >= 0xc2 && data < 0xe0) || (data >= 0xe0 && data < 0xf0) || (data >= 0xf0 && data < 0xf5))
                {
                    // 110xxxxx		 	C2-DF, 2byte
                    // 1110xxxx		 	E0-EF, 3byte
                    // 11110xxx		 	F0-F4, 4byte
                    if (utf8 == 0 || utf8 == 2)
                    {
                        utf8 = 3;

                        // The lead byte fixes how many continuation bytes follow, e.g. E2 expects
                        // 2 and F0 expects 3.
                        if (data < 0xe0)
                            utf8bytes = 1;
                        else if (data < 0xf0)
                            utf8bytes = 2;
                        else
                            utf8bytes = 3;

                        continue;
                    }
                    else
                    {
                        utf8 = 1;
                        break;
                    }
                }

                // Bytes C0, C1 and F5 to FF never occur in UTF-8.
                utf8 = 1;
                break;
            }

            // Return the reader back to original state
            fs.Position = 0;

            // Pure ASCII or invalid UTF-8 is read with the default encoding. A Unicode default is
            // swapped for Encoding.Default, whose value depends on the runtime.
            if (utf8 == 0 || utf8 == 1)
            {
                if (IsUnicode(defaultEncoding))
                    defaultEncoding = Encoding.Default;

                return new StreamReader(fs, defaultEncoding);
            }
            else if (utf8 == 3)
            {
                return new StreamReader(fs);
            }

            // State 2: at least one well-formed multibyte sequence and no error, so StreamReader
            // reads the data as UTF-8.
            return new StreamReader(fs);
        }

        /// <summary>
        /// True only for the six code pages listed. Every other encoding, including single-byte
        /// code pages, returns false.
        /// </summary>
        public static bool IsUnicode(Encoding encoding)
        {
            if (encoding == null)
            {
                throw new ArgumentNullException(nameof(encoding));
            }

            switch (encoding.CodePage)
            {
                case 1200:  // UTF-16LE
                case 1201:  // UTF-16BE
                case 12000: // UTF-32LE
                case 12001: // UTF-32BE
                case 65000: // UTF-7
                case 65001: // UTF-8
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Erstellt eine Kopie einer Auflistung von Items
        /// </summary>
        /// <typeparam name="T">Der Type eines Item der zu klonenden Listte</typeparam>
        /// <param name="listToClone">Liste der zu klonenden Items</param>
        /// <returns></returns>
        public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            // Each item's Clone() result is put into a new List. A null item throws, and the new
            // list is independent of the input list.
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        /// <summary>
        /// Führt eine Aktion für jedes Item einer Liste aus
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">Zu durchlaufende Liste</param>
        /// <param name="action">Anzuwendende Action auf jedes Item der Liste</param>
        /// <returns>Die Collection</returns>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // A null collection yields an empty sequence, never null, so calls can be chained.
            if (collection == null)
            {
                return Enumerable.Empty<T>();
            }

            if (action == null)
            {                                                         
                return collection;
            }
            else
            {
                // Runs at once, unlike LINQ. The same instance is returned, so a lazy sequence is
                // enumerated again by whoever reads the result.
                foreach (T item in collection)
                {
                    action.Invoke(item);
                }
            }
            return collection;
        }

        /// <summary>
        /// If the predicate evaluation for the list results in TRUE the action will be applied once to that list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">Liste bei der Predicate geprüft wird</param>
        /// <param name="predicate">Bedingung</param>
        /// <param name="action">Anzuwendende action</param>
        /// <returns></returns>
        public static IEnumerable<T> Once<T>(this IEnumerable<T> collection, Func<IEnumerable<T>, bool> predicate, Action<IEnumerable<T>> action)
        {
            // The predicate sees the whole collection, and the action runs at most once. Nothing
            // here checks for null.
            if (predicate(collection))
            {
                action(collection);
            }
            return collection;
        }

        /// <summary>
        /// Wendet die Action auf alle Items der Liste an bei denen Predicate TRUE ergibt
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection">Liste deren Items geprüft werden</param>
        /// <param name="predicate">Bedingung</param>
        /// <param name="action">Anzuwendende Action</param>
        /// <returns></returns>
        public static IEnumerable<T> ForEvery<T>(this IEnumerable<T> collection, Func<T, bool> predicate, Action<T> action)
        {
            // Runs at once. The returned collection is the input instance, not a filtered one.
            foreach (T item in collection)
            {
                if (predicate(item))
                {
                    action(item);
                }
            }

            return collection;
        }

        /// <summary>
        /// Liefert den Wert zu einem Dictionary-Key oder den Defaultwert des Wert-Types falls der Key nicht gefunden wurde
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dictionary">Das Dictionary mit den Schlüssel-Wert-Paaren.</param>
        /// <param name="key">Der Schlüssel des zu holenden Wertes.</param>
        /// <returns>Der Wert des Schlüssels  oder der value-Typ Standardt-Wert falls der Schlüssel nicht gefunden wurde.</returns>
        public static TValue ValueOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value = default;
            // A missing key leaves value at default, e.g. 0 for int and null for reference types.
            // A null key still throws in TryGetValue.
            dictionary.TryGetValue(key, out value);

            return value;
        }

        /// <summary>
        /// Hiermit wird die Description eines Enums abgefragt
        /// </summary>
        /// <param name="value">Enum</param>
        /// <returns>Description eines Enumerators</returns>
        public static string EnumToString(this Enum value)
        {
            // GetField only finds a single named member. An undefined or combined flags value
            // gives a name that matches no field, and this line then throws.
            var attribute = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attribute.Length > 0 ? attribute[0].Description : value.ToString();
        }

        /// <summary>
        /// The reverse of EnumToString: the member whose Description (or, without one, whose name) equals the text,
        /// ignoring case; else the member of that name; else the default value.
        /// </summary>
        public static T StringToEnum<T>(string value) where T : struct, Enum
        {
            foreach (var field in typeof(T).GetFields(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Static))
            {
                var attribute = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (string.Equals(attribute.Length > 0 ? attribute[0].Description : field.Name, value, StringComparison.OrdinalIgnoreCase))
                    return (T)field.GetValue(null);
            }

            return Enum.TryParse(value, true, out T result) ? result : default;
        }

        /// <summary>
        /// Expects a string to be in ssyyyymmdd format (no time information) and converts this to a date
        /// </summary>
        /// <param name="sDate">Datum-String</param>
        /// <returns></returns>
        public static DateTime? STOD(string sDate)
        {
            if (string.IsNullOrEmpty(sDate))
            {
                return null;
            }

            DateTime? result = null;

            try
            {
                // Only the first 8 characters are parsed, so a 14-character yyyyMMddHHmmss string
                // gives its date at midnight. Every parse failure becomes null.
                result = DateTime.ParseExact(sDate.Left(8), "yyyyMMdd", CultureInfo.InvariantCulture);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Expects a date and returns a string in DTOSs format (Date to String)
        /// </summary>
        /// <param name="date">Datum</param>
        /// <returns></returns>
        public static string DTOS(DateTime? date)
        {
            if (!date.HasValue)
            {
                return null;
            }

            // The invariant culture keeps Gregorian digits whatever the server culture is.
            return date.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Hiermit wird aus einem DateTime? Objekt ein string im Format yyyyMMddHHmmss
        /// </summary>
        /// <param name="date">Nullable DateTime</param>
        /// <returns>Wandelt DateTime? in string yyyyMMddHHmmss um</returns>
        public static string DTOSH(DateTime? date)
        {
            if (!date.HasValue)
            {
                return null;
            }

            // HH is 24-hour. Milliseconds are dropped, so a round trip through SHTOD loses
            // anything below a second.
            return date.Value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Expects a string to be in yyyyMMddHHmmss format (mit time information) and converts this to a date
        /// </summary>
        /// <param name="sDate">Datum-String</param>
        /// <returns></returns>
        public static DateTime? SHTOD(string sDate)
        {
            if (string.IsNullOrEmpty(sDate))
            {
                return null;
            }

            DateTime? result = null;

            try
            {
                // The whole string must match, so an 8-character date-only value returns null
                // here, unlike STOD.
                result = DateTime.ParseExact(sDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Tries to cast an int value to an enum
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryConvert<T>(this int value, out T result)
        {
            result = default(T);

            // T must be an enum type or Enum.IsDefined throws. Undefined values, including flag
            // combinations, return false with result left at default.
            bool isEnumerator = Enum.IsDefined(typeof(T), value);

            if (isEnumerator)
            {
                result = (T)Enum.ToObject(typeof(T), value);
            }

            return isEnumerator;
        }

        public static DateTime? ConvertCustomValueStringToDateTime(string customValue)
        {
            // Anything shorter than the 8-character date form cannot match either compact format.
            if (string.IsNullOrEmpty(customValue) || customValue.Length < 8)
            {
                return null;
            }

            if (customValue.Length == 8 && DateTime.TryParseExact(customValue, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateValue))
            {
                return dateValue;
            }

            // Any length over 8 is tried as the 14-character form and only an exact match
            // succeeds.
            if (customValue.Length > 8 && DateTime.TryParseExact(customValue, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
            {
                return dateValue;
            }

            // Values that fail both compact forms get one try with the en-GB short date pattern.
            // Separators come from the invariant culture.
            var trial = CultureInfo.GetCultureInfo("en-GB") as CultureInfo;
            if (DateTime.TryParseExact(customValue, trial.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
            {
                return dateValue;
            }
            return null;
        }

        public static string ConvertCustomValueDateTimeToString(DateTime? customDate)
        {
            if (!customDate.HasValue)
            {
                return null;
            }

            // Midnight is written as the 8-character date. Any time at all, even 0.5 seconds,
            // gives the 14-character form ending in 000000.
            if (customDate.Value.TimeOfDay.TotalSeconds <= 0)
                return customDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return customDate.Value.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        public static string ReplaceAt(this string input, int index, char newChar)
        {
            if (input == null) { throw new ArgumentNullException(nameof(input)); }
            char[] chars = input.ToCharArray();
            // An index outside the string throws IndexOutOfRangeException. The input string is
            // left unchanged.
            chars[index] = newChar;
            return new string(chars);
        }
        #region Script Relevant
        /// <summary>
        /// Method will perform a stack-walk and look in the stackframes 2 to 6 above the current in the callers
        /// for the method they declared-type being 'derived-from' the type ScriptEngineBase or ExternalScriptBase
        /// (given current ZENSANIAResource is designed to handle only one Parameter Subsystem (EXCENTRIC),
        /// the test could be simplified to testing whether the method is declared in that type,
        /// but for potential future requirements with various Parameter Subsystem instances one for each
        /// implementing type the condition being true in the first frame will indicate such dynamic)
        /// setting the scope in which the BusinessFunction is executed to Kundenprogramm-only for DataAccess - vs. Businessfunction-Layerhandling
        /// </summary>
        /// <returns></returns>
        public static bool IsCalledByScriptEngine()
        {
            bool retVal = false;
            // Frame 0 is this method and frame 1 its direct caller, so frames 2 to 6 are the
            // caller's callers. Adding a wrapper method or inlining shifts which methods are
            // checked.
            for (int i = 2; i <= 6; i++)
            {
                var method = new StackFrame(i).GetMethod();
                // There is no frame beyond the top of the stack, so the search stops.
                if (method == null)
                    break;

                var type = method.DeclaringType;
                // Only the direct base type is compared, and only by simple name without
                // namespace. Deeper inheritance is not recognised.
                if (type?.BaseType?.Name == "ScriptEngineBase" || type?.BaseType?.Name == "ExternalScriptBase")
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

         #endregion Script Relevant
    }
}
