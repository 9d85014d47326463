/*
 * Creates two named in-memory caches, GlobalData and SessionData, that share one policy provider.
 * It also reports their usage.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Caching;

public class CachingService : ICachingService
{
	private readonly ILogger _logger;

	public ICache GlobalData { get; }

	public ICache SessionData { get; }

	public List<CacheInfo> GetCacheInfo()
	{
		try
		{
			// The session cache is read first, but the list always puts global before session.
			CacheInfo sessionInfo = SessionData.GetCacheInfo();
			CacheInfo globalInfo = GlobalData.GetCacheInfo();
			return new List<CacheInfo> { globalInfo, sessionInfo };
		}
		catch (Exception ex)
		{
			// Any failure in either cache is logged and gives an empty list instead of an
			// exception.
			_logger.Error(ex);
			return new List<CacheInfo>();
		}
	}

	public CachingService(ICachePolicyProvider cachePolicyProvider)
	{
		ICachePolicyProvider policyProvider = cachePolicyProvider;
		GlobalData = new InMemoryCache("GlobalData", policyProvider);
		SessionData = new InMemoryCache("SessionData", policyProvider);
		_logger = LogManager.GetCurrentClassLogger();
	}
}
