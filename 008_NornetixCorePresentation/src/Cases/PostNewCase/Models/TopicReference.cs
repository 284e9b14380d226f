/*
 * Holds the topic the case is linked to and keeps the server link in step. Set, Remove and
 * EnsureSet all run through ShowLoader with isBusy, so IsBusy reflects their progress. Changed
 * reports local changes. Set unlinks any previous topic before linking the new one. Remove unlinks
 * first and clears locally afterwards. EnsureSet relinks the held topic. ReadDataFrom and ToDto
 * load and expose the value without a request or notification.
 */
using System.Reactive.Subjects;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Presentation.Cases.PostNewCase.Fields;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models.Files;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class TopicReference : ILoadable
    {
        private readonly Func<int?> caseId;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;
        private readonly PostingPollCollection polls;

        private readonly Subject<TopicReference> changed = new();
        /// <summary>
        /// Starts false, and new subscribers immediately receive the current busy state.
        /// </summary>
        private readonly BehaviorSubject<bool> isBusy = new(false);
        private Topic? value = null;

        public TopicReference(Func<int?> caseId, IApiService api, ITenantProvider tenantProvider, PostingPollCollection polls) {
            this.caseId = caseId;
            this.api = api;
            this.tenantProvider = tenantProvider;
            this.polls = polls;
        }

        public IObservable<TopicReference> Changed => changed;

        public IObservable<bool> IsBusy => isBusy;

        public IAsyncMethod Set(Topic? topic) => IAsyncMethod
            .Create(async ct =>
            {
                // A matching id or a null topic does nothing; for example, a held Id 5 and a new
                // Id 5 return at once. Clearing the topic is done by Remove, not by passing null.
                if (value?.Id == topic?.Id || topic == null)
                {
                    return;
                }

                // if it was somewhere else, unlink it from that first.
                if (value != null)
                {
                    // The old link is removed before the new one is made.
                    await api.Cases.UnlinkFromTopic(tenantProvider.Current.Id, caseId().Value, ct);
                }

                // then change the link.
                value = topic;
                // Changed fires before LinkToTopic, so listeners see the new topic before the
                // server answers.
                changed.OnNext(this); // optimistic update.
                await api.Cases.LinkToTopic(tenantProvider.Current.Id, caseId().Value, value, ct);
            })
            .ShowLoader(isBusy);

        public IAsyncMethod Remove() => IAsyncMethod
            .Create(async ct => 
            {
                // The value is cleared and Changed raised only after the unlink request completes.
                await api.Cases.UnlinkFromTopic(tenantProvider.Current.Id, caseId().Value, ct);
                value = null;
                changed.OnNext(this);
            })
            .ShowLoader(isBusy);

        public IAsyncMethod EnsureSet() => IAsyncMethod
            .Create(async ct =>
            {
                // With no topic, or a topic without an Id, nothing is sent and Changed is not
                // raised.
                if (value?.Id is null)
                {
                    return;
                }

                if (value != null)
                {
                    // The relink runs wrapped in FailSafe, and Changed is raised after it.
                    await IAsyncMethod.Create(ReLink).FailSafe().InvokeAsync(ct);
                }

                changed.OnNext(this);
            })
            .ShowLoader(isBusy);

        public void ReadDataFrom(Topic? topic)
        {
            value = topic;
        }

        public Topic? ToDto() => value;

        /// <summary>
        /// Sends only the tenant and case ids, not the held topic.
        /// </summary>
        private Task ReLink(CancellationToken ct) => api.Cases.ReLinkToTopic(tenantProvider.Current.Id, caseId().Value, ct);
    }
}
