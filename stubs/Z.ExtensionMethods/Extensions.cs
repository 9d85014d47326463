// Stand-in for Z.ExtensionMethods' global Extensions class: the members the server calls, written from their callers.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public static partial class Extensions
{
    // Callers keep the first characters, e.g. Left("String", 1) is "S"; a shorter text stays as it is.
    public static string Left(this string @this, int length)
    {
        if (@this == null || @this.Length <= length)
            return @this;
        return @this.Substring(0, length);
    }

    // Callers keep the last characters, e.g. ":Name".End(4) is "Name"; a shorter text stays as it is.
    public static string End(this string @this, int length)
    {
        if (@this == null || @this.Length <= length)
            return @this;
        return @this.Substring(@this.Length - length);
    }

    public static bool IsNullOrEmpty(this string @this)
    {
        return string.IsNullOrEmpty(@this);
    }

    public static bool IsNullOrWhiteSpace(this string @this)
    {
        return string.IsNullOrWhiteSpace(@this);
    }

    // True when the text contains at least one of the values.
    public static bool ContainsAny(this string @this, params string[] values)
    {
        return values.Any(value => @this.Contains(value));
    }

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> @this)
    {
        return @this == null || !@this.Any();
    }

    // Reads the public instance property of that name by reflection.
    public static object GetPropertyValue<T>(this T @this, string propertyName)
    {
        PropertyInfo property = @this.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        return property.GetValue(@this, null);
    }

    // Sets the public instance property of that name by reflection.
    public static void SetPropertyValue<T>(this T @this, string propertyName, object value)
    {
        PropertyInfo property = @this.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        property.SetValue(@this, value, null);
    }
}
