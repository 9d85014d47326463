/*
 * Serializable report records for cache usage. CacheInfo carries a name, an item count, raw and
 * formatted usage and a list of CacheItemInfo entries, and each entry holds a key with a raw and a
 * formatted size.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

[Serializable]
public class CacheInfo
{
    [DataMember] public int Count { get; set; } = 0;

    [DataMember] public string Name { get; set; } = "";

    [DataMember] public long RawUsage { get; set; } = 0;

    [DataMember] public string Usage { get; set; } = "";

    [DataMember] public List<CacheItemInfo> Items { get; set; } = [];
}

[Serializable]
public class CacheItemInfo
{
    [DataMember] public string Key { get; set; } = "";

    [DataMember] public long RawSize { get; set; } = 0;

    [DataMember] public string Size { get; set; } = "";
}
