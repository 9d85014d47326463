namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>Provides access to global and session caching for the application</summary>
public interface ICachingService
{
    /// <summary>Provides access to the global cache</summary>
    public ICache GlobalData { get; }

    /// <summary>Provides access to the session cache</summary>
    public ICache SessionData { get; }

    /// <summary>Returns a list of entries containing information about each cache region</summary>
    public List<CacheInfo> GetCacheInfo();
}
