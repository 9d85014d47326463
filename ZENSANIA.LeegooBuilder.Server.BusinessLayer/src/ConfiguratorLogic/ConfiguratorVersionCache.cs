/*
 * Keeps loaded configurator versions in a named MemoryCache, keyed by LogicConfiguratorItem cache
 * keys that combine version id and load mode. The same version can therefore be cached separately
 * with and without logic. Each entry expires at an absolute time 30 minutes after it was added or
 * last found, because FindInCache re-sets a hit with a fresh expiry. ContainsAny and RemoveAll act
 * on both mode keys of one version. Building a cache item copies each attribute's range items onto
 * its master-data attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// Cached snapshot of one configurator version: its item, master-data attributes and structure
    /// items indexed by Guid.
    /// </summary>
    public class ConfiguratorVersionCacheItem
    {
        public LogicConfiguratorItem LogicConfiguratorItem { get; set; }
        public MasterDataLogicAttributes MasterDataLogicAttributes { get; set; }

        public Dictionary<Guid, LogicStructureItem> DictionaryLogicStructureItems { get; set; }

        public ConfiguratorVersionCacheItem(LogicConfiguratorItem logicConfiguratorItem, LogicAttributes logicAttributes, Dictionary<Guid, LogicStructureItem> dictionaryLogicStructureItems)
        {
            LogicConfiguratorItem = logicConfiguratorItem;
            MasterDataLogicAttributes = new MasterDataLogicAttributes();
            // Mutates each master-data attribute passed in by replacing its RangeItems with the
            // mapped list; a null RangeItems on the logic attribute leaves it null.
            foreach (var logicAttribute in logicAttributes)
            {
                var masterDataLogicAttribute = logicAttribute.MasterDataLogicAttribute;
                var logicAttributeRangeItems = logicAttribute.RangeItems;
                masterDataLogicAttribute.RangeItems =
                    logicAttributeRangeItems?.Select(item => item.MasterDataLogicAttributeRangeItem).ToList();
                MasterDataLogicAttributes.Add(logicAttribute.MasterDataLogicAttribute);
            }

            DictionaryLogicStructureItems = dictionaryLogicStructureItems;
        }

        public LoadConfiguratorMode LoadConfiguratorMode
        {
            get
            {
                // Without a configurator item the mode defaults to AlsoWithLogic.
                return LogicConfiguratorItem != null ? LogicConfiguratorItem.LoadConfiguratorMode : LoadConfiguratorMode.AlsoWithLogic;
            }
        }

        public override string ToString()
        {
            // Gives "Name Version", such as "Pump 3"; when both are null or empty the trimmed
            // result is empty and the type name is used.
            var name = (LogicConfiguratorItem?.Name + " " + LogicConfiguratorItem?.Version).Trim();
            if (string.IsNullOrEmpty(name))
            {
                name = base.ToString();
            }

            return name;
        }
    }

    public class ConfiguratorVersionCache
    {
        private readonly MemoryCache _versionMemoryCache;

        private DateTimeOffset DateTimeOffsetForExpiration
        {
            // Recomputed on every read, so each Add or Set gets its own 30-minute absolute
            // deadline.
            get { return DateTimeOffset.Now.AddMinutes(30.0); }
        }

        public ConfiguratorVersionCache(string name)
        {
            _versionMemoryCache = new MemoryCache(name);
        }

        /// <summary>
        /// Any existing entry is removed first because MemoryCache.Add leaves an existing key
        /// untouched and returns false; this way Add replaces the entry.
        /// </summary>
        public bool Add(LogicConfiguratorItem logicConfiguratorItem, LogicAttributes logicAttributes, Dictionary<Guid, LogicStructureItem> dictionaryLogicStructureItems)
        {
            if (Contains(logicConfiguratorItem.CacheKey))
            {
                Remove(logicConfiguratorItem.CacheKey);
            }

            var configuratorVersionCacheItem = new ConfiguratorVersionCacheItem(logicConfiguratorItem, logicAttributes, dictionaryLogicStructureItems);
            return _versionMemoryCache.Add(logicConfiguratorItem.CacheKey, configuratorVersionCacheItem, DateTimeOffsetForExpiration, null);
        }

        public ConfiguratorVersionCacheItem FindInCache(Guid? configuratorVersionID, LoadConfiguratorMode loadConfiguratorMode)
        {
            // A null version id is a cache miss rather than an error.
            if (!configuratorVersionID.HasValue)
            {
                return null;
            }

            var searchKey = LogicConfiguratorItem.BuildCacheKey((Guid)configuratorVersionID, loadConfiguratorMode);
            var preLoadableTable = _versionMemoryCache[searchKey] as ConfiguratorVersionCacheItem;
            if (preLoadableTable != null)
            {
                // Re-setting a hit pushes its expiry 30 minutes forward, so versions in use stay
                // cached.
                _versionMemoryCache.Set(searchKey, preLoadableTable, DateTimeOffsetForExpiration, null);
            }

            return preLoadableTable;
        }

        public bool Contains(string configuratorVersionCacheKey)
        {
            // Empty or null keys count as absent instead of reaching MemoryCache, which rejects a
            // null key.
            if (string.IsNullOrEmpty(configuratorVersionCacheKey))
            {
                return false;
            }

            return _versionMemoryCache.Contains(configuratorVersionCacheKey);
        }

        public void Remove(string configuratorVersionCacheKey)
        {
            if (string.IsNullOrEmpty(configuratorVersionCacheKey))
            {
                return;
            }

            _versionMemoryCache.Remove(configuratorVersionCacheKey);
        }

        public bool ContainsAny(Guid configuratorVersionID)
        {
            return Contains(LogicConfiguratorItem.BuildCacheKey(configuratorVersionID, LoadConfiguratorMode.AlsoWithLogic)) ||
                                             Contains(LogicConfiguratorItem.BuildCacheKey(configuratorVersionID, LoadConfiguratorMode.WithoutLogic));
        }

        public void RemoveAll(Guid configuratorVersionID)
        {
            _versionMemoryCache.Remove(LogicConfiguratorItem.BuildCacheKey(configuratorVersionID, LoadConfiguratorMode.AlsoWithLogic));
            _versionMemoryCache.Remove(LogicConfiguratorItem.BuildCacheKey(configuratorVersionID, LoadConfiguratorMode.WithoutLogic));
        }
    }
}
