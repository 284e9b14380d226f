namespace Nornetix.Core.BusinessLogic.Cache;

/// <summary>
/// Represents a cache manager.
/// </summary>
public interface IApplicationCacheManager
{
    /// <summary>
    /// Gets data related to a key synchronously.
    /// </summary>
    /// <typeparam name="T">A type of cache related to the key.</typeparam>
    /// <param name="key">A key for cached value.</param>
    /// <param name="defaultValue">A value to return if there is no value cached for the key.</param>
    /// <returns>A cache value.</returns>
    T Get<T>(CacheKey key, T defaultValue = default);

    /// <summary>
    /// Gets data related to a key asynchronously.
    /// </summary>
    /// <typeparam name="T">A type of cache related to the key.</typeparam>
    /// <param name="key">A key for cached value.</param>
    /// <param name="defaultValue">A value to return if there is no value cached for the key.</param>
    /// <param name="ct">A cancellation token.</param>
    /// <returns>A cache value.</returns>
    Task<T> Get<T>(CacheKey key, T defaultValue = default, CancellationToken? ct = default);

    /// <summary>
    /// Gets data from cache related to a key if it exists, or calls a routine to get the value and cache
    /// it for the key specified.
    /// </summary>
    /// <typeparam name="T">A type of data value for a specified key.</typeparam>
    /// <param name="key">A key for cached value.</param>
    /// <param name="getValue">A getter routine if there is no value in the cache.</param>
    /// <param name="ct">A cancellation token.</param>
    /// <returns>A cache value.</returns>
    Task<T> GetOrCall<T>(CacheKey key, Func<CacheData<T>> getValue, CancellationToken? ct = default);

    /// <summary>
    /// Gets data from cache related to a key if it exists, or calls a routine to get the value and cache
    /// it for the key specified.
    /// </summary>
    /// <typeparam name="T">A type of data value for a specified key.</typeparam>
    /// <param name="key">A key for cached value.</param>
    /// <param name="getValue">A getter routine if there is no value in the cache.</param>
    /// <returns>A cache value.</returns>
    T GetOrCall<T>(CacheKey key, Func<CacheData<T>> getValue);

    /// <summary>
    /// Gets data from cache related to a key if it exists, or calls a routine to get the value and cache
    /// it for the key specified.
    /// </summary>
    /// <typeparam name="T">A type of data value for a specified key.</typeparam>
    /// <param name="key">A key for cached value.</param>
    /// <param name="getValue">A getter routine if there is no value in the cache.</param>
    /// <param name="ct">A cancellation token.</param>
    /// <returns>A cache value.</returns>
    Task<T> GetOrCall<T>(CacheKey key, Func<Task<CacheData<T>>> getValue, CancellationToken? ct = default);

    /// <summary>
    /// Sets a value for specified key.
    /// </summary>
    /// <typeparam name="T">A type of content.</typeparam>
    /// <param name="key">A key.</param>
    /// <param name="content">A new value for the key.</param>
    /// <param name="timeout">Period in seconds. After the period elapses the value expires and can be removed from cache.</param>
    /// <param name="ct">A cancellation token.</param>
    Task SetAsync<T>(CacheKey key, T content, int timeout = -1, CancellationToken? ct = default);

    /// <summary>
    /// Sets a value for specified key.
    /// </summary>
    /// <typeparam name="T">A type of content.</typeparam>
    /// <param name="key">A key.</param>
    /// <param name="content">A new value for the key.</param>
    /// <param name="timeout">Period in seconds. After the period elapses the value expires and can be removed from cache.</param>
    void Set<T>(CacheKey key, T content, int timeout = -1);

    /// <summary>
    /// Clears data cached previously for the key specified.
    /// </summary>
    /// <param name="key">A key.</param>
    /// <param name="ct">A cancellation token.</param>
    Task ClearCacheAsync(CacheKey key, CancellationToken? ct = default);

    /// <summary>
    /// Clears data cached previously for the key specified.
    /// </summary>
    /// <param name="key">A key.</param>
    void ClearCache(CacheKey key);

    /// <summary>
    /// Clears every cached entry, regardless of usage or site.
    /// </summary>
    Task ClearAllCache(CancellationToken? ct = default);
}
