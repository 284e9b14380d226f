/*
 * Checks whether a poll template exists for the tenant and, if so, links it to the case.
 * IsEligible must run first. It fetches the template, fills a new collection item from it marked
 * IsImported, and keeps that item. Import refuses to run until then. It asks the API to link the
 * template, fills a second new collection item with the returned poll, and attaches it.
 */
using Nornetix.CrossCutting.Exceptions;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class PollTemplate
    {
        private readonly int pollTemplateId;
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private readonly PostingPollCollection collection;

        /// <summary>
        /// Set only when IsEligible finds the template; null means it was not checked or not found.
        /// </summary>
        private PostingPoll? poll;

        public PollTemplate(int pollTemplateId, Func<int?> caseId, IApiService api, ITenantProvider tenantProvider, PostingPollCollection collection) {
            this.pollTemplateId = pollTemplateId;
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
            this.collection = collection;
        }

        public IAsyncMethod<PostingPoll?> IsEligible() => IAsyncMethod.Create<PostingPoll?>(async ct =>
        {
            var pollTemplate = await api.Cases.TryGetPollTemplate(tenantProvider.Current.Id, pollTemplateId, ct);
            if (pollTemplate == null)
            {
                return null;
            }

            poll = collection.New();
            // The with expression makes a copy with IsImported true and leaves the fetched
            // template unchanged.
            poll.ReadDataFrom(pollTemplate with {IsImported = true});
            return poll;
        });

        public IAsyncMethod Import() => IAsyncMethod.Create(async ct =>
        {
            if (poll == null)
            {
                throw new RalvatiaException($"[{pollTemplateId}] is not checked or it is not alligible.");
            }

            var addedPoll = await api.Cases.LinkPoll(tenantProvider.Current.Id, caseId().Value, pollTemplateId, ct);
            // The preview item is not reused; the linked poll goes into a fresh item, which is
            // then attached.
            var wrap = collection.New();
            wrap.ReadDataFrom(addedPoll);
            wrap.Attach();
        });
    }

}
