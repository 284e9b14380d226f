/*
 * Loads events and records lead and sponsor clicks through the API.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Users;
using Nornetix.Core.Http;
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Nornetix.Core.BusinessLogic.Events
{
    public class EventsService : IEventsService
    {
        private readonly IApiService api;

        public EventsService(IApiService api)
        {
            this.api = api;
        }

        public IObservable<Nornetix.Core.Data.Events.Event> GetOrLoad(string id)
        {
            // The request starts on the first subscription, concurrent subscribers share one
            // request, and ct is cancelled when the last one unsubscribes. Each call builds a new
            // observable, so nothing is cached across calls.
            return Observable.FromAsync(ct => api.Events.Get(id, ct)).Publish().RefCount();
        }

        public async Task TrackLead(string id, string link)
        {
            // Convert.ToInt32 throws FormatException for a non-numeric id before any request is
            // sent. CancellationToken.None means the call cannot be cancelled.
            await api.Events.TrackLead(new TrackLeadRequest { EventId = Convert.ToInt32(id), Link = link }, CancellationToken.None);
        }

        public async Task TrackSponsorClick(string id)
        {
            await api.Events.TrackSponsorClick(Convert.ToInt32(id), CancellationToken.None);
        }
    }
}
