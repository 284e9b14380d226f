/*
 * Serves per-site topic maps and per-tenant topic data. The three map reads share one pattern. A
 * null siteId falls back to App.Session.Site, and a still-empty id gives an empty result. A
 * CachedMap under an hour old for the same site is reused; otherwise the map is read through
 * IApplicationCacheManager and kept in memory only for the session's current site. The Set methods
 * clear and rewrite the stored entry, then reset the in-memory copy. The remaining methods forward
 * to the API and question services for Tenant.Current.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.BusinessLogic.Mapping;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.Cases;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Topics;
using Nornetix.Core.Http;

namespace Nornetix.Core.BusinessLogic.Topics;

public class TopicsService : ITopicsService
{
    private readonly IQuestionsHttpService _questionsHttpService;
    private readonly IApiService _api;
    private readonly IApplicationCacheManager _cache;
    /// <summary>
    /// GetTopicMap (Map) and GetOfflineTopicMap (OfflineMap) share this field, and each stores a
    /// new CachedMap that fills only its own property. A call to one therefore leaves the other's
    /// property null, and that one reloads on its next call.
    /// </summary>
    private CachedMap _cached;
    /// <summary>
    /// Used only by GetOfflineTopicFullMap; SetOfflineTopicFullMap resets it.
    /// </summary>
    private CachedMap _cachedOffline;

    public TopicsService(IQuestionsHttpService questionsHttpService, IApiService api,
        IApplicationCacheManager cache)
    {
        _questionsHttpService = questionsHttpService;
        _api = api;
        _cache = cache;
    }

    public async Task<TopicMap> GetOfflineTopicFullMap(string siteId)
    {
        // An explicit siteId wins. Only null falls back to the session site, and an empty string
        // or a missing site gives an empty TopicMap without touching the cache.
        siteId ??= App.Session.Site?.SiteId;
        if (string.IsNullOrEmpty(siteId))
            return new TopicMap(new());

        TopicMap map = null;

        if (_cachedOffline != null)
            if (_cachedOffline.SiteId == siteId && DateTime.UtcNow - _cachedOffline.CreatedAt < TimeSpan.FromHours(1))
                map = _cachedOffline.Map;

        if (map is null)
        {
            // CancellationToken.None is passed, so this read cannot be cancelled; an empty
            // TopicMap is passed as the second argument.
            map = await _cache.Get<TopicMap>(ApplicationCaches.Keys.GetOfflineTopicFullMapFile(siteId),
                new(new()), CancellationToken.None).ConfigureAwait(false);

            // Only the session's current site is kept in memory, so lookups for another site
            // always read the store and leave the current site's copy in place.
            if (App.Session.Site?.SiteId == siteId)
                _cachedOffline = new CachedMap
                {
                    SiteId = siteId, Map = map, CreatedAt = DateTime.UtcNow
                };
        }

        return map;
    }

    public System.Collections.Generic.List<ObjectLink> GetOfflineTopicMap(string siteId)
    {
        siteId ??= App.Session.Site?.SiteId;
        if (string.IsNullOrEmpty(siteId))
            return new System.Collections.Generic.List<ObjectLink>();

        System.Collections.Generic.List<ObjectLink> map = null;

        if (_cached != null)
            if (_cached.SiteId == siteId && DateTime.UtcNow - _cached.CreatedAt < TimeSpan.FromHours(1))
                map = _cached.OfflineMap;

        if (map is null)
        {
            // Unlike the full map, this read is synchronous and passes an empty list as its second
            // argument.
            map = _cache.Get<System.Collections.Generic.List<ObjectLink>>(
                ApplicationCaches.Keys.GetOfflineTopicMapFile(siteId),
                new());

            if (App.Session.Site?.SiteId == siteId)
                _cached = new CachedMap
                {
                    SiteId = siteId,
                    OfflineMap = map,
                    CreatedAt = DateTime.UtcNow
                };
        }

        return map;
    }

    /// <summary>
    /// The entry is cleared before it is written again, with -1 passed as the lifetime. The
    /// in-memory copy is reset, so the next read loads the stored map.
    /// </summary>
    public void SetOfflineTopicFullMap(TopicMap map, string siteId)
    {
        siteId ??= App.Session.Site?.SiteId;
        _cache.ClearCache(ApplicationCaches.Keys.GetOfflineTopicFullMapFile(siteId));
        _cache.Set(ApplicationCaches.Keys.GetOfflineTopicFullMapFile(siteId), map, -1);
        _cachedOffline = null;
    }

    /// <summary>
    /// Clears and rewrites the entry like SetOfflineTopicFullMap; resetting _cached also discards
    /// any Map stored by GetTopicMap.
    /// </summary>
    public void SetOfflineTopicMap(System.Collections.Generic.List<ObjectLink> map, string siteId)
    {
        siteId ??= App.Session.Site?.SiteId;
        _cache.ClearCache(ApplicationCaches.Keys.GetOfflineTopicMapFile(siteId));
        _cache.Set(ApplicationCaches.Keys.GetOfflineTopicMapFile(siteId), map, -1);
        _cached = null;
    }

    /// <summary>
    /// Only the stored entry is cleared; _cachedOffline is left as is, so GetOfflineTopicFullMap
    /// can still return the in-memory map until it is an hour old.
    /// </summary>
    public void ClearOfflineTopicFullMap(string siteId)
    {
        siteId ??= App.Session.Site?.SiteId;
        _cache.ClearCache(ApplicationCaches.Keys.GetOfflineTopicFullMapFile(siteId));
    }

    /// <summary>
    /// As with the full map, the stored entry is cleared but _cached is kept, so a recent in-memory
    /// list is still returned.
    /// </summary>
    public void ClearOfflineTopicMap(string siteId)
    {
        siteId ??= App.Session.Site?.SiteId;
        _cache.ClearCache(ApplicationCaches.Keys.GetOfflineTopicMapFile(siteId));
    }

    public async Task<TopicMap> GetTopicMap(string siteId)
    {
        siteId ??= App.Session.Site?.SiteId;
        if (string.IsNullOrEmpty(siteId))
            return new TopicMap(new());

        TopicMap map = null;

        if (_cached != null)
            if (_cached.SiteId == siteId && DateTime.UtcNow - _cached.CreatedAt < TimeSpan.FromHours(1))
                map = _cached.Map;

        if (map is null)
        {
            // When the store has no entry, GetOrCall invokes the API call wrapped by AsCachedData.
            // Each time the map is not in memory, the result is rebuilt with FromData.
            Data.Topics.TopicMap data = await _cache.GetOrCall(ApplicationCaches.Keys.GetTopicMapFile(siteId),
                () => _api.TopicMap.Get(siteId, CancellationToken.None).AsCachedData(60 * 24)
            ).ConfigureAwait(false);

            map = TopicMap.FromData(data);

            if (App.Session.Site?.SiteId == siteId)
                _cached = new CachedMap
                {
                    SiteId = siteId, Map = map, CreatedAt = DateTime.UtcNow
                };
        }

        return map;
    }

    /// <summary>
    /// Token-less overloads here and below forward with CancellationToken.None.
    /// </summary>
    public Task<Topic> LoadTopic(string id)
    {
        return LoadTopic(id, CancellationToken.None);
    }

    public async Task<Topic> LoadTopic(string id, CancellationToken ct)
    {
        return (await _api.Topics.Get(Tenant.Current.Id, id, ct).ConfigureAwait(false)).AsTopic();
    }

    public async Task<System.Collections.Generic.IList<LinkedQuestion>> GetQuestions(string id)
    {
        return await GetQuestions(id, CancellationToken.None);
    }

    public async Task<System.Collections.Generic.IList<LinkedQuestion>> GetQuestions(string id, CancellationToken ct)
    {
        // Uses fixed TakeOptions.All and QuestionScope.All, and returns only the Items of the
        // result.
        return (await _questionsHttpService.GetTopicQuestions(Tenant.Current, id, TakeOptions.All,
            QuestionScope.All, ct)).Items;
    }

    public async Task<TakeResult<CaseBrief>> GetCases(string id, TakeOptions options, CancellationToken ct)
    {
        // For example, tenant id "t1" and topic id "42" give the path /t1/api/topics/42/cases.
        string path = $"/{Tenant.Current.Id}/api/topics/{id}/cases";
        return await _api.Cases.List(path, options, ct).ConfigureAwait(false);
    }

    public async Task<TakeResult<TopicListItem>> GetHighYieldTopics(string specialtyId, TakeOptions options,
        CancellationToken ct)
    {
        return await _api.Topics.GetHighYieldTopics(Tenant.Current.Id, specialtyId, options, ct).ConfigureAwait(false);
    }

    public async Task TrackOfflineTopicsLoad(int loadingComplete, CancellationToken ct)
    {
        await _api.Topics.TrackOfflineTopicsLoad(Tenant.Current.Id, loadingComplete, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Each instance carries either Map or OfflineMap, whichever the method that created it filled;
    /// CreatedAt drives the one-hour reuse check.
    /// </summary>
    private class CachedMap
    {
        public string SiteId { get; set; }
        public TopicMap Map { get; set; }

        public System.Collections.Generic.List<ObjectLink> OfflineMap
        {
            get; set;
        }

        public DateTime CreatedAt { get; set; }
    }
}
