/*
 * Application cache backed by a repository of stored content, with keys of the form user-site-key.
 * Reads go through GetOrCall: a stored entry is returned if it is not expired or is marked without
 * expiration. Otherwise the supplied factory runs, and its result is stored only when it has data
 * and a positive lifetime. Get goes through the same path with a zero lifetime, so its default
 * value is never stored. Set and SetAsync write directly, with -1 meaning no expiration, and
 * clearing resets every stored key matching a pattern.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Cache
{
    public class RepositoryCacheManager : IApplicationCacheManager
    {
        private readonly IRepository _repository;

        public RepositoryCacheManager(IRepository repository)
        {
            _repository = repository;
        }

        public Task ClearAllCache(CancellationToken? ct = null)
        {
            return Task.Run(() =>
            {
                // The "*-*-*" pattern is passed to cover every user, site and key part.
                foreach (var c in _repository.EnumerateContent("*-*-*"))
                {
                    _repository.ResetContent(c.Key);
                }
            }, ct ?? CancellationToken.None);
        }

        public void ClearCache(CacheKey key)
        {
            foreach (var c in _repository.EnumerateContent(GetKeyPattern(key)))
            {
                _repository.ResetContent(c.Key);
            }
        }

        public Task ClearCacheAsync(CacheKey key, CancellationToken? ct = null)
        {
            return Task.Run(() =>
            {
                foreach (var c in _repository.EnumerateContent(GetKeyPattern(key)))
                {
                    _repository.ResetContent(c.Key);
                }
            }, ct ?? CancellationToken.None);
        }

        public Task<T> Get<T>(CacheKey key, T defaultValue = default(T), CancellationToken? ct = null)
        {
            // A lifetime of 0 keeps the fallback value out of the repository, so a later read
            // still sees a miss.
            return this.GetOrCall(key, () => new CacheData<T>() { ExpirationMinutes = 0, Data = defaultValue }, ct);
        }

        public T Get<T>(CacheKey key, T defaultValue = default(T))
        {
            return this.GetOrCall(key, () => new CacheData<T>() { ExpirationMinutes = 0, Data = defaultValue });
        }

        public T GetOrCall<T>(CacheKey key, Func<CacheData<T>> getValue)
        {
            // An entry is served when IfExpired is false or WithoutExpiration is set. Entries
            // written by Set with -1 are served only through the flag, since any age exceeds -1
            // minutes.
            if (_repository.GetContent<CacheData<T>>(GetKeyPattern(key), out var c, out var m) )
            {
                if (!c.IfExpired(m) || c.WithoutExpiration)
                    return c.Data;
            }

            c = getValue.Invoke();

            // A null result, null data or a non-positive lifetime is returned but not stored, so
            // the factory runs again on the next call.
            if (c != null && c.Data != null && c.ExpirationMinutes > 0)
            {
                // build it
                _repository.SetContent(GetKeyPattern(key), c);
            }

            return c != null ? c.Data : default(T);
        }

        public Task<T> GetOrCall<T>(CacheKey key, Func<CacheData<T>> getValue, CancellationToken? ct = null)
        {
            // Both the repository access and the factory run on a thread-pool thread; the token
            // only stops the work from starting if it is already cancelled.
            return Task.Run(() =>
            {
                if (_repository.GetContent(GetKeyPattern(key), out CacheData<T> c, out DateTime m))
                {
                    if (!c.IfExpired(m) || c.WithoutExpiration)
                        return c.Data;
                }

                c = getValue.Invoke();

                if (c != null && c.Data != null && c.ExpirationMinutes > 0)
                {
                    // build it
                    _repository.SetContent(GetKeyPattern(key), c);
                }

                return c != null ? c.Data : default(T);

            }, ct ?? CancellationToken.None);
        }

        public async Task<T> GetOrCall<T>(CacheKey key, Func<Task<CacheData<T>>> getValue, CancellationToken? ct = null)
        {
            CacheData<T> result;

            if (_repository.GetContent(GetKeyPattern(key), out CacheData<T> c, out DateTime m))
            {
                if (!c.IfExpired(m) || c.WithoutExpiration)
                    return c.Data;
            }

            // Here the repository read runs on the caller's thread, and only the asynchronous
            // factory is awaited.
            result = await getValue.Invoke();

            if (result != null && result.Data != null && result.ExpirationMinutes > 0)
            {
                // build it
                _repository.SetContent(GetKeyPattern(key), result);

            }

            return result != null ? result.Data : default(T);
        }

        /// <summary>
        /// A timeout of -1 sets WithoutExpiration. Any other value, including 0, is stored as the
        /// lifetime, and 0 counts as expired as soon as any time has passed.
        /// </summary>
        public Task SetAsync<T>(CacheKey key, T content, int timeout = -1, CancellationToken? ct = null)
        {
            return Task.Run(() =>
            {
                var data = new CacheData<T>
                {
                    Data = content,
                    ExpirationMinutes = timeout,
                    WithoutExpiration = timeout == -1
                };

                _repository.SetContent(GetKeyPattern(key), data);
            }, ct ?? CancellationToken.None);
        }

        public void Set<T>(CacheKey key, T content, int timeout = -1)
        {
            var data = new CacheData<T>
            {
                Data = content,
                ExpirationMinutes = timeout,
                WithoutExpiration = timeout == -1
            };

            _repository.SetContent(GetKeyPattern(key), data);
        }

        // User id + site id + key
        private static string GetKeyPattern(CacheKey key)
        {
            // Any nonzero Usage is scoped to the signed-in user's id, or "guest" when there is
            // none; zero Usage uses "g". User 42, site 7 and key "Bullets.passgroups" give
            // "42-7-Bullets.passgroups", while a null site or key becomes "g" or "*".
            var u = key.Usage != 0 ? (App.Session.GetCurrentUser(false)?.Id ?? "guest") : "g";
            var s = key.SiteId ?? "g";
            var k = key.Key ?? "*";

            return $"{u}-{s}-{k}";
        }
    }
}
