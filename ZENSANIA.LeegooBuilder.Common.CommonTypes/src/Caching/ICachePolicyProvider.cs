namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>
/// Determines the <see cref="CacheItemPolicy"/> for a given cache key/region pair.
/// </summary>
public interface ICachePolicyProvider
{
    /// <summary>
    /// Returns the cache item policy for the given key and optional region.
    /// </summary>
    CacheItemPolicy GetItemPolicy(string key, string? region = null);
}
