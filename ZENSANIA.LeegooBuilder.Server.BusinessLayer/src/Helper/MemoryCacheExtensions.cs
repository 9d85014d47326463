using System.Runtime.Caching;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    public static class MemoryCacheExtensions
    {
        /// <summary>
        /// The size in bytes of the cache as last measured by the cache itself.
        /// </summary>
        public static long GetApproximateSize(this MemoryCache cache)
        {
            return cache.GetLastSize();
        }
    }
}
