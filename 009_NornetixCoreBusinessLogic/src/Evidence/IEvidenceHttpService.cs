/*
 * Declares tenant-scoped HTTP calls for evidence. They cover posted and related evidence lists, a
 * related bubble chart, a post by its own ID or by PubMed ID, importing a post, and a user's
 * publications.
 */
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Evidence
{
    public interface IEvidenceHttpService
	{
        Task<TakeResult<EvidenceItem>> GetPostedEvidence(Tenant tenant, TakeOptions options, EvidenceSearchParam searchParam, CancellationToken ct);

		/// <summary>
		/// The CancellationToken precedes display and sort because optional parameters must come
		/// last; both default to null.
		/// </summary>
		Task<TakeResult<EvidenceItem>> GetRelatedEvidences(
			Tenant tenant, TakeOptions options, EvidenceTarget target, CancellationToken ct,
			EvidenceDisplayMode? display = null, SortMode? sort = null);

		Task<BubbleChart> GetRelatedChart(
            Tenant tenant, EvidenceTarget target, CancellationToken ct, EvidenceDisplayMode? display = null);

        Task<PostDetails> GetPostById(Tenant tenant, int postId, CancellationToken ct);

        Task<PostDetails> GetPostByPmid(Tenant tenant, int pubmedId, CancellationToken ct);

        Task<PostDetails> ImportPost(Tenant tenant, int pubmedId, CancellationToken ct);    // Add to my library

        Task<TakeResult<EvidenceItem>> GetUserPublications(Tenant tenant, TakeOptions options, string userId, CancellationToken ct);
	}
}
