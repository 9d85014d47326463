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

    // True when the value equals one of the given values.
    public static bool EqualsAny<T>(this T @this, params T[] values)
    {
        return values.Contains(@this);
    }
}
