/*
 * Picks the cache item policy for a key. A policy registered for the key wins, then one for the
 * region, then the shared default-priority policy.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Caching;

public class CachePolicyProvider : ICachePolicyProvider
{
	private readonly CacheItemPolicy _defaultPolicy;
	private readonly Dictionary<string, CacheItemPolicy> _regionPolicies = new Dictionary<string, CacheItemPolicy>();
	private readonly Dictionary<string, CacheItemPolicy> _keyPolicies = new Dictionary<string, CacheItemPolicy>();

	public CachePolicyProvider()
	{
		_defaultPolicy = new CacheItemPolicy
		{
			Priority = CacheItemPriority.Default
		};
	}

	public CacheItemPolicy GetItemPolicy(string key, string region = null)
	{
		CacheItemPolicy keyPolicy;
		if (_keyPolicies.TryGetValue(key, out keyPolicy))
		{
			return keyPolicy;
		}
		CacheItemPolicy regionPolicy;
		// A null region skips the region lookup. A null key makes TryGetValue throw
		// ArgumentNullException.
		if (region != null && _regionPolicies.TryGetValue(region, out regionPolicy))
		{
			return regionPolicy;
		}
		return _defaultPolicy;
	}
}
