/*
 * Drives a podcast dashboard screen: a paged podcast list fetched from the API, filtered and
 * ordered by one shared search criteria object, plus per-item playback state. The constructor
 * builds that criteria from the initial segment index and wires a loader lambda that reads the
 * same criteria object on every fetch, so later changes apply to the next request. Initialize sets
 * the specialty filter without reloading, so it has to run before OnStart triggers the first load.
 * Changing the selected segment rewrites the order and reloads the list. PodcastPlaybacks watches
 * the list so cached playbacks are dropped when items reload or are removed.
 */
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Infrastructure.Resources;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Media;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Nornetix.Core.Presentation.Podcasts
{
    public class PodcastDashboardViewModel : ViewModel, IHasInitializer<ObjectLink>, ITitleProvider, IScreen, ITrackable, IPodcastListing
    {
        ObjectLink specialty;
        readonly INavigationService navigation;
        readonly PodcastSearchCriteria criteria;
        readonly PodcastPlaybacks podcastPlaybacks;

        public string Title { get; } = Localizer.Localize("Podcasts");

        public string[] Segments { get; }  = new[] { "Recent", "Popular" };

        public PodcastDashboardViewModel(
            IApiService api,
            INavigationService navigation,
            IMediaPlayer mediaPlayer,
            IPodcastPlaybackContext context)
        {
            this.navigation = navigation;

            // Segment index is cast straight to ContentOrder, so the order of Segments has to
            // follow the numeric values of that enum; index 0 is "Recent".
            selectedSegmentIndex = 0;

            criteria = new PodcastSearchCriteria()
            {
                Order = (ContentOrder)selectedSegmentIndex
            };
            // The lambda captures the criteria object rather than a copy, so order and specialty
            // changes made later are seen by each subsequent page request of 20 items.
            Podcasts = InfiniteCollection.PagedEx(
                (options, ct) => api.Podcasts.List(Tenant.Current.Id, criteria, options, ct),
                chunkSize: 20);
            
            // Playbacks are registered with this view model's lifecycle so they subscribe to the
            // player while the screen runs.
            podcastPlaybacks = new PodcastPlaybacks(Lifecyle, mediaPlayer, context);
            podcastPlaybacks.WatchCollection(Podcasts.Items, podcast => podcast.Id);
        }
        int selectedSegmentIndex;

        public int SelectedSegmentIndex 
        {
            get { return selectedSegmentIndex; }
            set
            {
                // Out-of-range values are clamped to the last segment rather than rejected: both
                // -1 and 5 become 1 ("Popular").
                if (value < 0 || value >= Segments.Length)
                {
                    value = Segments.Length - 1;
                }

                // The order is rewritten and the list reloaded only when the index actually
                // changed; setting the current index again does nothing.
                if (SetAndRaiseIfChanged(ref selectedSegmentIndex, value))
                {
                    criteria.Order = (ContentOrder)selectedSegmentIndex;
                    Podcasts.Reload();
                }
            }
        }

        public InfiniteCollectionEx<PodcastListItem> Podcasts { get; }

        public void Initialize(ObjectLink parameters)
        {
            this.specialty = parameters;
            // No reload happens here; the specialty only reaches the server on the next fetch.
            criteria.Specialty = specialty.Id; 
        }

        /// <summary>
        /// Any argument that is not an ObjectLink makes the cast throw InvalidCastException.
        /// </summary>
        public void Initialize(object parameters) => Initialize((ObjectLink)parameters);

        protected override void OnStart()
        {
            Podcasts.TriggerLoadingIfNeeded();
        }

        protected override void OnStop()
        {
        }

        public void ShowPodcast(PodcastListItem podcast)
        {
            // Only Id and Title are passed on to the podcast screen.
            navigation.ShowPodcast(new ObjectLink { Id = podcast.Id, Title = podcast.Title });
        }

        public PodcastPlayback GetPlaybackFor(PodcastListItem podcast) => podcastPlaybacks.GetPlaybackFor(podcast);

        public Screen GetScreenInfo() => new Screen { Name = Nornetix.Core.Infrastructure.Resources.Analytics.PodcastsDashboard };
    }
}
