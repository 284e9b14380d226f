/*
 * Wraps the evidence HTTP service for Tenant.Current. It covers posted evidence, a user's
 * publications, related evidence and its chart, and single posts looked up by id, by pubmedId or
 * by import. Each operation has an overload without a token that forwards CancellationToken.None
 * to the token-taking one. The three single-post operations turn NotFoundException into null, so
 * callers check for null. Every other exception, and every error from the list and chart calls,
 * propagates unchanged.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Articles;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Data.Evidence;
using Nornetix.Core.Infrastructure.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Evidence
{
    public class EvidenceService : IEvidenceService
    {
        private readonly IEvidenceHttpService _service;

        public EvidenceService(IEvidenceHttpService service)
        {
            _service = service;
        }

        public Task<TakeResult<EvidenceItem>> GetPostedEvidence(TakeOptions options, EvidenceSearchParam searchParam)
        {
            return GetPostedEvidence(options, searchParam, CancellationToken.None);
        }

        public async Task<TakeResult<EvidenceItem>> GetPostedEvidence(TakeOptions options, EvidenceSearchParam searchParam, CancellationToken ct)
        {
            return await _service.GetPostedEvidence(Tenant.Current, options, searchParam, ct);
        }

        public Task<TakeResult<EvidenceItem>> GetUserPublications(TakeOptions options, string userId)
        {
            return GetUserPublications(options, userId, CancellationToken.None);
        }

        public async Task<TakeResult<EvidenceItem>> GetUserPublications(TakeOptions options, string userId, CancellationToken ct)
        {
            return await _service.GetUserPublications(Tenant.Current, options, userId, ct);
        }

        /// <summary>
        /// The token sits before the optional display and sort parameters in the full overload
        /// because optional parameters must come last.
        /// </summary>
        public Task<TakeResult<EvidenceItem>> GetRelatedEvidences(TakeOptions options, EvidenceTarget target, EvidenceDisplayMode? display = null, SortMode? sort = null)
        {
            return GetRelatedEvidences(options, target, CancellationToken.None, display, sort);
        }

        public async Task<TakeResult<EvidenceItem>> GetRelatedEvidences(TakeOptions options, EvidenceTarget target, CancellationToken ct, EvidenceDisplayMode? display = null, SortMode? sort = null)
        {
            return await _service.GetRelatedEvidences(Tenant.Current, options, target, ct, display, sort);
        }

        public Task<BubbleChart> GetRelatedChart(EvidenceTarget target, EvidenceDisplayMode? display = null)
        {
            return GetRelatedChart(target, CancellationToken.None, display);
        }

        /// <summary>
        /// The task is returned without awaiting, so any failure surfaces only where the caller
        /// awaits it.
        /// </summary>
        public Task<BubbleChart> GetRelatedChart(EvidenceTarget target, CancellationToken ct, EvidenceDisplayMode? display = null)
        {
            return _service.GetRelatedChart(Tenant.Current, target, ct, display);
        }

        public Task<PostDetails> GetPostById(int postId)
        {
            return GetPostById(postId, CancellationToken.None);
        }

        public async Task<PostDetails> GetPostById(int postId, CancellationToken ct)
        {
            // The await must stay inside the try; if the task were returned directly, the
            // NotFoundException would escape this catch.
            try
            {
                return await _service.GetPostById(Tenant.Current, postId, ct);
            }
            catch (NotFoundException)
            {
                return null;
            }
        }

        public Task<PostDetails> GetPostByPmid(int pubmedId)
        {
            return GetPostByPmid(pubmedId, CancellationToken.None);
        }

        public async Task<PostDetails> GetPostByPmid(int pubmedId, CancellationToken ct)
        {
            // A missing post yields null here, just as it does for lookup by id.
            try
            {
                return await _service.GetPostByPmid(Tenant.Current, pubmedId, ct);
            }
            catch (NotFoundException)
            {
                return null;
            }
        }

        public Task<PostDetails> ImportPost(int pubmedId)
        {
            return ImportPost(pubmedId, CancellationToken.None);
        }

        public async Task<PostDetails> ImportPost(int pubmedId, CancellationToken ct)
        {
            // Import failures other than NotFoundException propagate; not-found yields null.
            try
            {
                return await _service.ImportPost(Tenant.Current, pubmedId, ct);
            }
            catch (NotFoundException)
            {
                return null;
            }
        }
    }
}
