/*
 * Types that the cache manager stores and looks up. CacheKey names an entry by usage, site and
 * key, and CacheData wraps a value with its lifetime in minutes or a no-expiry flag. The
 * AsCachedData extensions wrap a value, or the awaited result of a task, with a given lifetime.
 */
using System;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Cache
{
    public static class ApplicationCacheManagerExtension
    {
        public static CacheData<T> AsCachedData<T>(this T value, int timeout)
        {
            return new CacheData<T> {Data = value, ExpirationMinutes = timeout};
        }

        public static async Task<CacheData<T>> AsCachedData<T>(this Task<T> value, int timeout)
        {
            return new CacheData<T> { Data = await value, ExpirationMinutes = timeout };
        }
    }

    public sealed class CacheKey
    {
        public Usage Usage { get; set; }

        public string SiteId { get; set; }

        public string Key { get; set; }

        public CacheKey()
        {
        }

        public CacheKey(Usage usage, string key)
        {
            Usage = usage;
            Key = key;
        }

        public CacheKey(Usage usage, string siteId, string key)
        {
            Usage = usage;
            SiteId = siteId;
            Key = key;
        }
    }

    public sealed class CacheData<T>
    {
        public int ExpirationMinutes { get; set; }
        public bool WithoutExpiration { get; set; }

        public T Data { get; set; }

        public CacheData()
        {
        }

        public bool IfExpired(DateTime modified)
        {
            // The entry is expired once more than ExpirationMinutes have passed since modified;
            // with 15 minutes, an entry written 15.5 minutes ago is expired. Because modified is
            // compared with UtcNow, it must be a UTC time.
            return DateTime.UtcNow.Subtract(modified).TotalMinutes > ExpirationMinutes;
        }
    }
}
