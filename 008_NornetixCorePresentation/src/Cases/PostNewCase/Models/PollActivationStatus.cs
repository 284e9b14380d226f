/*
 * Tracks and changes the active flag of one poll. Set returns early when the flag already matches.
 * Otherwise it changes the flag on the held Poll object, notifies Changed, and then sends the
 * activation request. ReadDataFrom swaps the poll without notifying.
 */
using System.Reactive.Subjects;

using Nornetix.CrossCutting;
using Nornetix.Core.Http;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Cases.PostNewCase;
using Nornetix.Core.Presentation.Common.Methods;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using Poll = Nornetix.Core.Data.Cases.PostNewCase.Poll;
    public class PollActivationStatus : IActivationStatus 
    {
        /// <summary>
        /// Subscribers receive this instance itself, not the flag.
        /// </summary>
        private readonly Subject<PollActivationStatus> changed = new();
        private readonly Func<int?> caseId;
        private Poll value;
        private readonly IApiService api;
        private readonly ITenantProvider tenantProvider;

        public PollActivationStatus(Func<int?> caseId, Poll value, IApiService api, ITenantProvider tenantProvider) {
            this.tenantProvider = tenantProvider;
            this.value = value;
            this.caseId = caseId;
            this.api = api;
        }

        public IObservable<PollActivationStatus> Changed => changed;

        public IAsyncMethod Set(bool active) => IAsyncMethod
            .Create(async ct =>
            {
                if (active == value.IsActive)
                {
                    // already processed;
                    return;
                }

                // The held Poll object is changed in place, so any other holder of the same object
                // sees the new flag.
                value.IsActive = active;
                // Changed fires before the request, so listeners update without waiting for the
                // server.
                changed.OnNext(this); // optimistic update.
                // Requires a non-null case id and poll Id.
                await api.Cases.PutPollActivation(tenantProvider.Current.Id, caseId().Value, value.Id.Value, new PollActivationRequest() { MakeActive = active }, ct);
            });

        public bool TrueIfActive() => value.IsActive;
        /// <summary>
        /// Replaces the poll without raising Changed.
        /// </summary>
        public void ReadDataFrom(Poll poll)
        {
            value = poll;
        }
    }
}
