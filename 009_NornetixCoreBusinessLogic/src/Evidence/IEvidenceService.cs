/*
 * Declares the evidence operations of IEvidenceHttpService without a Tenant. Each one comes as a
 * pair of overloads, with and without a CancellationToken.
 */
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Evidence;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Evidence
{
	public interface IEvidenceService
    {
        Task<TakeResult<EvidenceItem>> GetPostedEvidence(TakeOptions options, EvidenceSearchParam searchParam);

        Task<TakeResult<EvidenceItem>> GetPostedEvidence(TakeOptions options, EvidenceSearchParam searchParam, CancellationToken ct);

        Task<TakeResult<EvidenceItem>> GetUserPublications(TakeOptions options, string userId);

        Task<TakeResult<EvidenceItem>> GetUserPublications(TakeOptions options, string userId, CancellationToken ct);

		/// <summary>
		/// Without a token, display and sort remain the trailing optional parameters; a call that
		/// passes only options and target uses null for both.
		/// </summary>
		Task<TakeResult<EvidenceItem>> GetRelatedEvidences(TakeOptions options, EvidenceTarget target,
			EvidenceDisplayMode? display = null, SortMode? sort = null);

        /// <summary>
        /// With a token, ct sits between target and the optional display and sort, matching
        /// IEvidenceHttpService.GetRelatedEvidences.
        /// </summary>
        Task<TakeResult<EvidenceItem>> GetRelatedEvidences(TakeOptions options, EvidenceTarget target,
            CancellationToken ct, EvidenceDisplayMode? display = null, SortMode? sort = null);

        Task<BubbleChart> GetRelatedChart(EvidenceTarget target, EvidenceDisplayMode? display = null);

        Task<BubbleChart> GetRelatedChart(EvidenceTarget target, CancellationToken ct, EvidenceDisplayMode? display = null);

        /// <summary>
        /// Looks a post up by postId, while GetPostByPmid looks it up by its PubMed ID.
        /// </summary>
        Task<PostDetails> GetPostById(int postId);

        Task<PostDetails> GetPostById(int postId, CancellationToken ct);

        Task<PostDetails> GetPostByPmid(int pubmedId);

        Task<PostDetails> GetPostByPmid(int pubmedId, CancellationToken ct);

        Task<PostDetails> ImportPost(int pubmedId);                     // Add to my library

        Task<PostDetails> ImportPost(int pubmedId, CancellationToken ct);    // Add to my library
    }
}
