// Stand-in for more of Z.ExtensionMethods' global Extensions class: collection, Guid and string helpers the server calls, written from their callers.
using System.Collections.Generic;
using System.Linq;

public static partial class Extensions
{
    // Removes every item that matches; callers use it on lists they keep in memory.
    public static void RemoveWhere<T>(this ICollection<T> @this, Func<T, bool> predicate)
    {
        foreach (T item in @this.Where(predicate).ToList())
            @this.Remove(item);
    }

    /// <summary>Adds the given values to the collection, in order.</summary>
    public static void AddRange<T>(this ICollection<T> @this, params T[] values)
    {
        foreach (var value in values)
            @this.Add(value);
    }

    /// <summary>True when the sequence has no element.</summary>
    public static bool IsEmpty<T>(this IEnumerable<T> @this)
    {
        return !@this.Any();
    }

    public static bool IsEmpty(this Guid @this)
    {
        return @this == Guid.Empty;
    }

    public static bool IsNotNullOrEmpty(this string @this)
    {
        return !string.IsNullOrEmpty(@this);
    }

    // Keeps the first maxLength characters, e.g. to fit a column; a shorter text stays as it is.
    public static string Truncate(this string @this, int maxLength)
    {
        if (@this == null || @this.Length <= maxLength)
            return @this;
        return @this.Substring(0, maxLength);
    }

    // Same, but a cut text ends in the suffix and stays within maxLength, e.g. for log lines.
    public static string Truncate(this string @this, int maxLength, string suffix)
    {
        if (@this == null || @this.Length <= maxLength)
            return @this;
        return @this.Substring(0, maxLength - suffix.Length) + suffix;
    }

    // True when the value equals one of the given values.
    public static bool EqualsAny<T>(this T @this, params T[] values)
    {
        return values.Contains(@this);
    }

    // Sets the value of the key, adding the key when it is not there yet.
    public static TValue AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> @this, TKey key, TValue value)
    {
        @this[key] = value;
        return value;
    }

    // Runs the action on each item in order; as the library, on a copy taken first, so the action may change the source.
    public static void ForEach<T>(this IEnumerable<T> @this, Action<T> action)
    {
        foreach (T item in @this.ToArray())
            action(item);
    }

    // The same for untyped sequences (DataRowCollection and the like): each item as object.
    public static void ForEach(this System.Collections.IEnumerable @this, Action<object> action)
    {
        foreach (object item in @this)
            action(item);
    }

    public static System.IO.MemoryStream ToMemoryStream(this byte[] @this)
    {
        return new System.IO.MemoryStream(@this);
    }

    // True when the sequence holds at least one of the values.
    public static bool ContainsAny<T>(this IEnumerable<T> @this, params T[] values)
    {
        return values.Any(@this.Contains);
    }

    // Runs the action; an exception it throws is swallowed and reported as false.
    public static bool Try<T>(this T @this, Action<T> tryAction)
    {
        try
        {
            tryAction(@this);
            return true;
        }
        catch
        {
            return false;
        }
    }

    public static bool IsDigit(this char @this)
    {
        return char.IsDigit(@this);
    }

    public static bool IsNumber(this char @this)
    {
        return char.IsNumber(@this);
    }

    // Runs the action on each item with its index.
    public static void ForEach<T>(this IEnumerable<T> @this, Action<T, int> action)
    {
        int i = 0;
        foreach (T item in @this)
            action(item, i++);
    }

    // The short date pattern of the named culture, e.g. "en-GB" -> "31/12/2024".
    public static string ToShortDateString(this DateTime @this, string culture)
    {
        return @this.ToString("d", new System.Globalization.CultureInfo(culture));
    }

    public static string ToShortDateString(this DateTime @this, System.Globalization.CultureInfo culture)
    {
        return @this.ToString("d", culture);
    }

    // Copies the entries into a Hashtable keyed like the dictionary.
    public static System.Collections.Hashtable ToHashtable<TKey, TValue>(this IDictionary<TKey, TValue> @this)
    {
        var hashtable = new System.Collections.Hashtable();
        foreach (var entry in @this)
            hashtable.Add(entry.Key, entry.Value);
        return hashtable;
    }
}
