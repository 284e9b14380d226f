/*
 * Loads a sponsor's sponsored events into an infinite paged collection and opens a chosen event.
 * The listing address is kept as a string. `SetListingUrl` replaces it, resets loaded pages and
 * reloads at once only while active, leaving the first load to `OnStart` otherwise.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Data.Sponsors;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Sponsors
{
    public class EventsTabViewModel : ViewModel
    {
        private string? listingUri;

        public EventsTabViewModel(IApiService api, INavigationService navigation)
        {
            Events = InfiniteCollection
                .PagedEx(
                    async (TakeOptions options, CancellationToken ct) =>
                    {
                        // Both a null and an empty address produce an empty page without calling
                        // the API.
                        return !string.IsNullOrEmpty(listingUri)
                                   ? await api.Sponsors.ListSponsoredEvents(listingUri, options, ct).ConfigureAwait(false)
                                   : TakeResult.Empty<SponsoredEvent>();
                    });
            // The event to open comes from the nested `Event` of the sponsored item, not from the
            // item itself.
            OpenEvent = new RelayCommand<SponsoredEvent>(item =>
            {
                navigation.ShowEvent(new ObjectLink(item.Event.Id, item.Event.ShortName));
            });
        }

        public InfiniteCollectionEx<SponsoredEvent> Events { get; }
        
        public ICommand OpenEvent { get; set; }

        internal void SetListingUrl(Uri? uri)
        {
            listingUri = uri?.ToString();

            Events.Reset();

            if (IsActive)
            {
                Events.TriggerLoadingIfNeeded();
            }
        }

        protected override void OnStart()
        {
            Events.TriggerLoadingIfNeeded();
        }
    }
}
