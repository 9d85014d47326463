namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>
/// Defines the eviction priority of a cached item.
/// </summary>
public enum CacheItemPriority
{
    /// <summary>Standard behavior — item is normal candidate for LRU eviction.</summary>
    Default = 0,

    /// <summary>Item will never be removed by LRU eviction.</summary>
    NotRemovable = 1
}
