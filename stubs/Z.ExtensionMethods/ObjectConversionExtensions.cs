// Stand-in for the conversion extension methods of Z.ExtensionMethods that the server calls (global namespace).
using System;

public static partial class Extensions
{
    /// <summary>The value converted with Convert.ToInt32 (throws when it is no number).</summary>
    public static int ToInt32(this object value)
    {
        return Convert.ToInt32(value);
    }

    /// <summary>The value read as a Guid, or null when it is none.</summary>
    public static Guid? ToGuidOrDefault(this object value)
    {
        if (value is Guid guid) return guid;
        return Guid.TryParse(value?.ToString(), out var parsed) ? parsed : null;
    }

    /// <summary>The value converted with Convert.ToInt32, or 0 when it cannot be converted.</summary>
    public static int ToInt32OrDefault(this object value)
    {
        try
        {
            return Convert.ToInt32(value);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException or OverflowException)
        {
            return 0;
        }
    }

    /// <summary>The value converted with Convert.ToBoolean, or false when it cannot be converted.</summary>
    public static bool ToBooleanOrDefault(this object value)
    {
        try
        {
            return Convert.ToBoolean(value);
        }
        catch (Exception e) when (e is FormatException or InvalidCastException)
        {
            return false;
        }
    }
}
