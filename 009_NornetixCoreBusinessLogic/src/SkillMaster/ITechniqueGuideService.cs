/*
 * Tenant-free technique guide contract with the same maps, articles, related guides, group maps
 * and read marks as the HTTP contract. Most calls come in pairs, with and without a
 * CancellationToken. A site id takes the tenant's place for the whole map, and the group-level
 * maps are named short maps.
 */
using System.Threading.Tasks;
using System.Threading;
using Nornetix.Core.Data.Common;
using ItemType = Nornetix.Core.Data.Common.ItemType;
using Nornetix.Core.BusinessLogic.SkillMaster.Pass;

namespace Nornetix.Core.BusinessLogic.SkillMaster
{
    public interface ITechniqueGuideService
    {
        /// <summary>
        /// GetMap() with no arguments binds here with siteId null, so passing a token also means
        /// passing siteId, even when it is null.
        /// </summary>
        Task<TechniqueGuideMap> GetMap(string siteId = null);
        Task<TechniqueGuideMap> GetMap(string siteId, CancellationToken ct);
        Task<TechniqueGuide> GetArticle(string id);
        Task<TechniqueGuide> GetArticle(string id, CancellationToken ct);
        Task<TechniqueGuide> GetArticle(string id, int groupId);
        Task<TechniqueGuide> GetArticle(string id, int groupId, CancellationToken ct);
        Task<TakeResult<TechniqueGuideBrief>> GetRelatedTechniqueGuides(TakeOptions options, string id, ItemType type);
        Task<TakeResult<TechniqueGuideBrief>> GetRelatedTechniqueGuides(TakeOptions options, string id, ItemType type, CancellationToken ct);
		Task<Pass.TechniqueGuideMap> GetMilestoneShortMap(int groupId);
		Task<Pass.TechniqueGuideMap> GetMilestoneShortMap(int groupId, CancellationToken ct);
		/// <summary>
		/// Without a specialty id the map covers every specialty of the group.
		/// </summary>
		Task<Pass.TechniqueGuideMap> GetAllProceduresShortMap(int groupId);
		/// <summary>
		/// Only the specialty-aware form has a CancellationToken variant, and the single-argument
		/// form above has none.
		/// </summary>
		Task<Pass.TechniqueGuideMap> GetAllProceduresShortMap(int groupId, string specialtyId);
		Task<Pass.TechniqueGuideMap> GetAllProceduresShortMap(int groupId, string specialtyId, CancellationToken ct);
		Task MarkAsRead(string id, string procedureSkillId, bool marked);
		Task MarkAsRead(string id, string procedureSkillId, bool marked, CancellationToken ct);
    }
}
