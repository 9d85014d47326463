namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>
/// Builds cache keys from a key and an optional region.
/// </summary>
public static class KeyBuilder
{
    public static string Build(string key)
    {
        // Without a region the key still gets the separator: "A" becomes ":A".
        return ":" + key;
    }

    public static string Build(string key, string region)
    {
        // "A" in region "R" becomes "R:A"; a null region gives the same result as the one-argument
        // overload.
        return region + ":" + key;
    }
}
