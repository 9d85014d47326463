namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// A helper class for the S/X property list strings
/// </summary>
public static class PropertyListHelper
{
    /// <summary>
    /// Gets the value belonging to the specified key.
    /// </summary>
    /// <param name="propertyList">The S/X property list</param>
    /// <param name="key">The key of the searched value</param>
    /// <returns>The value belonging to the key or null when not found</returns>
    public static string? GetValue(string propertyList, string key)
    {
        // Finds the first "key=" anywhere, so a key that ends another key, such as "Id" inside
        // "UserId=", can match the wrong entry.
        int keyIndex = propertyList.IndexOf($"{key}=");
        if (keyIndex < 0)
        {
            return null;
        }

        int valueStartIndex = keyIndex + key.Length + 1; // skip the "=" after the key
        // The value ends at the next carriage return, which fits the Environment.NewLine separator
        // used by AddValue on Windows.
        int valueEndIndex = propertyList.IndexOf('\r', valueStartIndex);
        if (valueEndIndex < 0)
        {
            return propertyList[valueStartIndex..];
        }

        int valueLength = valueEndIndex - valueStartIndex;

        return propertyList.Substring(valueStartIndex, valueLength);
    }

    public static void AddValue(ref string propertyList, string key, object? value)
    {
        // Always appends, so a repeated key is stored twice and GetValue returns the first one.
        propertyList += $"{Environment.NewLine}{key}={value}";
    }
}
