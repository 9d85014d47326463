// Stand-in for the conversion extension methods of Z.ExtensionMethods that the server calls (global namespace).
using System;

public static class ObjectConversionExtensions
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
}
