namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>Provides caching functionality </summary>
public interface ICache
{
    /// <summary>Evicts object from cache</summary>
    public void Clear(string key, string? region = null);

    /// <summary>Clears this cache region</summary>
    public void ClearRegion(string region);

    /// <summary>Checks for item within cache</summary>
    public bool Exists(string key, string? region = null);

    /// <summary>Check whether a key is stored in the cache and get content of corresponding cache item.<br/>Returns null if object is not cached</summary>
    public T Get<T>(string key, string? region = null);

    /// <summary>
    /// Returns an item from the cache, loading it if necessary using <paramref name="onCacheMiss" />
    /// </summary>
    /// <typeparam name="T">Type of object.</typeparam>
    /// <param name="key">Cache key of item.</param>
    /// <param name="onCacheMiss">Function to load the data if missing from cache.</param>
    /// <param name="region">Optional region.</param>
    /// <returns>Cached object</returns>
    public Task<T> Get<T>(string key, Func<Task<T>> onCacheMiss, string? region = null);

    /// <summary>
    /// Returns a snapshot with counts and sizes of this cache.
    /// </summary>
    public CacheInfo GetCacheInfo();

    /// <summary>Store data in cache</summary>
    public void Store<T>(string key, T data);

    /// <summary>Store data in cache</summary>
    public void Store<T>(string key, T data, string region);

    /// <summary>
    /// Stores data in the cache with an explicit <see cref="CacheItemPolicy"/> for fine-grained
    /// control over expiration and eviction priority.
    /// </summary>
    public void Store<T>(string key, T data, string? region, CacheItemPolicy cacheItemPolicy);

    /// <summary>
    /// Stores data using sliding expiration — the item is removed if not accessed
    /// within the configured sliding window.
    /// </summary>
    public void StoreSliding<T>(string key, T data, string? region = null);
}
