namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>
/// Represents the eviction and expiration policy for a cached item.
/// </summary>
public class CacheItemPolicy
{
    /// <summary>
    /// Gets or sets the absolute expiration time.
    /// The item is removed from the cache after this point in time regardless of access frequency.
    /// Default is <see cref="DateTimeOffset.MaxValue"/> (no absolute expiration).
    /// </summary>
    public DateTimeOffset AbsoluteExpiration { get; set; } = DateTimeOffset.MaxValue;

    /// <summary>
    /// Gets or sets the sliding expiration window.
    /// The item is removed if it is not accessed within this duration.
    /// Set to <see cref="TimeSpan.Zero"/> to disable sliding expiration.
    /// Default is <see cref="TimeSpan.Zero"/>.
    /// </summary>
    public TimeSpan SlidingExpiration { get; set; } = TimeSpan.Zero;
    
    /// <summary>
    /// Gets or sets the eviction priority for this item.
    /// </summary>
    public CacheItemPriority Priority { get; set; } = CacheItemPriority.Default;
}
