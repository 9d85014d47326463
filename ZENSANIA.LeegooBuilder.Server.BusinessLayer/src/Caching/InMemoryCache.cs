/*
 * Wraps a named System.Runtime.Caching.MemoryCache. Each operation first combines key and region
 * through KeyBuilder. Stores take their policy from the provider unless one is passed in. That
 * policy is turned into a runtime policy by copying its expirations and converting its priority by
 * enum name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Caching;

public class InMemoryCache : ICache
{
	private readonly MemoryCache _cache;

	private readonly ICachePolicyProvider _cachePolicyProvider;

	public string Name { get; }

	public void Clear(string key, string region = null)
	{
		key = KeyBuilder.Build(key, region);
		if (_cache.Contains(key))
		{
			_cache.Remove(key);
		}
	}

	public void ClearRegion(string region)
	{
		List<string> list = new List<string>();
		// Matches keys that begin with the region followed by a colon. Keys are gathered first and
		// removed afterwards, so the cache is not changed while it is being enumerated.
		foreach (KeyValuePair<string, object> item in _cache)
		{
			if (item.Key.StartsWith(region + ":"))
			{
				list.Add(item.Key);
			}
		}
		foreach (string cacheKey in list)
		{
			_cache.Remove(cacheKey);
		}
	}

	public bool Exists(string key, string region = null)
	{
		key = KeyBuilder.Build(key, region);
		return _cache.Contains(key);
	}

	public T Get<T>(string key, string region = null)
	{
		key = KeyBuilder.Build(key, region);
		if (!_cache.Contains(key))
		{
			return default(T);
		}
		// The cast throws InvalidCastException if the stored value is of another type.
		return (T)_cache.Get(key);
	}

	public async Task<T> Get<T>(string key, Func<Task<T>> onCacheMiss, string region = null)
	{
		if (Exists(key, region))
		{
			return Get<T>(key, region);
		}
		// With no callback the default value is passed to Store. For reference types that clears
		// the key instead of caching anything.
		T result = ((onCacheMiss != null) ? (await onCacheMiss()) : default(T));
		Store(key, result, region);
		return result;
	}

	public CacheInfo GetCacheInfo()
	{
		CacheInfo cacheInfo = new CacheInfo
		{
			Name = Name
		};
		long approximateSize = _cache.GetApproximateSize();
		cacheInfo.RawUsage = approximateSize;
		cacheInfo.Usage = approximateSize.FormatBytes();
		long count = _cache.GetCount();
		cacheInfo.Count = count.ToInt32();
		return cacheInfo;
	}

	public void Store<T>(string key, T data)
	{
		Store(key, data, null);
	}

	public void Store<T>(string key, T data, string region)
	{
		Store(key, data, region, _cachePolicyProvider.GetItemPolicy(key, region));
	}

	public void Store<T>(string key, T data, string region, ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching.CacheItemPolicy policy)
	{
		System.Runtime.Caching.CacheItemPolicy runtimePolicy = new System.Runtime.Caching.CacheItemPolicy
		{
			SlidingExpiration = policy.SlidingExpiration,
			AbsoluteExpiration = policy.AbsoluteExpiration,
			Priority = (System.Runtime.Caching.CacheItemPriority)Enum.Parse(typeof(System.Runtime.Caching.CacheItemPriority), policy.Priority.ToString())
		};
		// MemoryCache does not accept null values, so null data removes any existing entry. The
		// check runs before the key is built because Clear builds it itself.
		if (data == null)
		{
			Clear(key, region);
			return;
		}
		key = KeyBuilder.Build(key, region);
		if (_cache.Contains(key))
		{
			// Set replaces the entry and its policy. Add is used only when the key is missing.
			_cache.Set(key, data, runtimePolicy);
		}
		else
		{
			_cache.Add(key, data, runtimePolicy);
		}
	}

	public void StoreSliding<T>(string key, T data, string region = null)
	{
		// Uses the provider's policy like Store does, so no sliding expiration is applied here.
		Store(key, data, region);
	}

	public InMemoryCache(string name, ICachePolicyProvider cachePolicyProvider)
	{
		Name = name;
		_cachePolicyProvider = cachePolicyProvider;
		// Each instance gets its own MemoryCache named after the cache, so GlobalData and
		// SessionData never share entries.
		_cache = new MemoryCache(name);
	}
}
