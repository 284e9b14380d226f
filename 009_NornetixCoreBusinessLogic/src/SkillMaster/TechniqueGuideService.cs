/*
 * Fronts the technique guide HTTP service; overloads without a token pass CancellationToken.None.
 * Every call uses the current tenant except GetMap, which builds a tenant from the given or
 * session site and goes through the application cache. MarkAsRead also syncs PassPeak after the
 * server call.
 */
using System.Threading;

using Nornetix.Core.BusinessLogic.Cache;
using Nornetix.Core.BusinessLogic.SkillMaster.Pass;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
	public class TechniqueGuideService : ITechniqueGuideService
	{
		public TechniqueGuideService(ITechniqueGuideHttpService service, IApplicationCacheManager cache)
		{
			_service = service;
			_cache = cache;
		}

		public async Task<TechniqueGuideMap> GetMap(string siteId)
			=> await GetMap(siteId, CancellationToken.None);
		
		public Task<TechniqueGuideMap> GetMap(string siteId, CancellationToken ct)
		{
			// A null siteId falls back to the session's site; if there is no site either, siteId
			// stays null for both the cache key and the tenant.
			siteId ??= App.Session.Site?.SiteId;
			// The key depends on siteId, so each site has its own cache entry; the factory given
			// to GetOrCall fetches that site's map and wraps it with AsCachedData.
			return _cache.GetOrCall<TechniqueGuideMap>(
				ApplicationCaches.Keys.GetTechniqueGuideMapFile(siteId),
				async () => await (_service.GetMap(new Tenant(siteId), ct)).AsCachedData(1440),
				ct
			);
		}

		public Task<TechniqueGuide> GetArticle(string id)
			=> GetArticle(id, CancellationToken.None);

		public async Task<TechniqueGuide> GetArticle(string id, CancellationToken ct)
			=> await _service.GetArticle(Tenant.Current, id, ct);
		
		public Task<TechniqueGuide> GetArticle(string id, int groupId)
			=> GetArticle(id, groupId, CancellationToken.None);

		public async Task<TechniqueGuide> GetArticle(string id, int groupId, CancellationToken ct)
			=> await _service.GetArticle(Tenant.Current, id, groupId, ct);

		public async Task<Pass.TechniqueGuideMap> GetMilestoneShortMap(int groupId)
			=> await GetMilestoneShortMap(groupId, CancellationToken.None);
		
		public async Task<Pass.TechniqueGuideMap> GetMilestoneShortMap(int groupId, CancellationToken ct)
			=> await _service.GetMilestoneMapInSection(Tenant.Current, groupId, ct);

		public async Task<Pass.TechniqueGuideMap> GetAllProceduresShortMap(int groupId)
			=> await _service.GetAllProceduresMap(Tenant.Current, groupId, CancellationToken.None);

		public async Task<Pass.TechniqueGuideMap> GetAllProceduresShortMap(int groupId, string specialtyId)
			=> await GetAllProceduresShortMap(groupId, specialtyId, CancellationToken.None);
		
		public async Task<Pass.TechniqueGuideMap> GetAllProceduresShortMap(int groupId, string specialtyId, CancellationToken ct)
			=> await _service.GetAllProceduresMap(Tenant.Current, groupId, specialtyId, ct);

		public async Task MarkAsRead(string id, string procedureSkillId, bool marked)
			=> await MarkAsRead(id, procedureSkillId, marked, CancellationToken.None);
		
		public async Task MarkAsRead(string id, string procedureSkillId, bool marked, CancellationToken ct)
		{
			// Sync runs only after the server call succeeds, so a failing call skips it; because
			// of ConfigureAwait(false), the sync may run off the caller's context.
			await _service.MarkAsRead(Tenant.Current, id, procedureSkillId, marked, ct).ConfigureAwait(false);
			App.Session.PassPeak.Sync();
		}

		public async Task<TakeResult<TechniqueGuideBrief>> GetRelatedTechniqueGuides(TakeOptions options, string id, ItemType type)
			=> await _service.GetRelatedTechniqueGuides(Tenant.Current, options, id, type, CancellationToken.None);
		
		public async Task<TakeResult<TechniqueGuideBrief>> GetRelatedTechniqueGuides(TakeOptions options, string id, ItemType type, CancellationToken ct)
			=> await _service.GetRelatedTechniqueGuides(Tenant.Current, options, id, type, ct);
		
		private readonly ITechniqueGuideHttpService _service;
		private readonly IApplicationCacheManager _cache;
	}
}
