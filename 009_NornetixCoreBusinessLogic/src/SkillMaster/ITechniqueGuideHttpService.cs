/*
 * Tenant-scoped technique guide calls: the whole map, single articles with or without a group id,
 * paged related guides for an item through TakeOptions, group-level maps, and setting an article's
 * read mark under a procedure skill. All calls take a CancellationToken.
 */
using System.Threading.Tasks;
using System.Threading;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.BusinessLogic.SkillMaster.Pass;
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
    public interface ITechniqueGuideHttpService
    {
        Task<TechniqueGuideMap> GetMap(Tenant tenant, CancellationToken ct);

        Task<TechniqueGuide> GetArticle(Tenant tenant, string id, CancellationToken ct);
        Task<TechniqueGuide> GetArticle(Tenant tenant, string id, int groupId, CancellationToken ct);

        Task<TakeResult<TechniqueGuideBrief>> GetRelatedTechniqueGuides(Tenant tenant, TakeOptions options,
            string id, ItemType type, CancellationToken ct);

		/// <summary>
		/// The three group-based map calls name Pass.TechniqueGuideMap explicitly, while GetMap
		/// uses the unqualified name.
		/// </summary>
		Task<Pass.TechniqueGuideMap> GetMilestoneMap(Tenant tenant, int groupId, CancellationToken ct);

		Task<Pass.TechniqueGuideMap> GetMilestoneMapInSection(Tenant tenant, int groupId, CancellationToken ct);

		Task<Pass.TechniqueGuideMap> GetAllProceduresMap(Tenant tenant, int groupId, CancellationToken ct);
		/// <summary>
		/// This overload also passes a specialty id, matching the specialty-aware short map calls
		/// of the service contract.
		/// </summary>
		Task<Pass.TechniqueGuideMap> GetAllProceduresMap(Tenant tenant, int groupId, string specialtyId, CancellationToken ct);

		/// <summary>
		/// marked is the requested read state for the article under the given procedure skill, and
		/// the call returns no value.
		/// </summary>
		Task MarkAsRead(Tenant tenant, string id, string procedureSkillId, bool marked, CancellationToken ct);
	}

}
