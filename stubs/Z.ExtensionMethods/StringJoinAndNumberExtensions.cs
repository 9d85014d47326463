// Stand-in for more of Z.ExtensionMethods' global Extensions class: joining and number helpers the server calls, written from their callers.
using System.Collections.Generic;
using System.Globalization;

public static partial class Extensions
{
    public static string StringJoin<T>(this IEnumerable<T> @this, string separator)
    {
        return string.Join(separator, @this);
    }

    public static string StringJoin<T>(this IEnumerable<T> @this, char separator)
    {
        return string.Join(separator, @this);
    }

    public static long ToLong(this int @this)
    {
        return @this;
    }

    // A missing value gives 0.
    public static double ToDouble(this int? @this)
    {
        return @this ?? 0;
    }

    // Byte count for a log line in powers of 1000, e.g. 1534 -> "1.53 KB".
    public static string FormatBytesBase10(this long @this)
    {
        string[] units = { "B", "KB", "MB", "GB", "TB" };
        double value = @this;
        int unit = 0;
        while (Math.Abs(value) >= 1000 && unit < units.Length - 1)
        {
            value /= 1000;
            unit++;
        }
        return unit == 0 ? $"{@this} B" : value.ToString("0.##", CultureInfo.InvariantCulture) + " " + units[unit];
    }
}
