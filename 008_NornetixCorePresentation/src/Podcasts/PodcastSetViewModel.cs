/*
 * Lists the podcasts of one podcast set, 10 per page, using the set's listing URL, with per-item
 * playback state kept in PodcastPlaybacks. Initialize stores the URL in a field that the loader
 * lambda reads on each fetch, so it has to run before OnStart triggers the first load.
 */
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Podcasts;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Media;

namespace Nornetix.Core.Presentation.Podcasts
{
	public class PodcastSetViewModel : ViewModel, IHasInitializer<PodcastSet>, IPodcastListing
	{
		readonly PodcastPlaybacks playbacks;
		readonly INavigationService navigation;

		string listingUrl;

		public PodcastSetViewModel(IApiService api, IMediaPlayer mediaPlayer, INavigationService navigation, IPodcastPlaybackContext context)
		{
			this.navigation = navigation;

			// The lambda reads listingUrl at request time, not when the collection is built.
			Podcasts = InfiniteCollection.PagedEx<PodcastListItem>(
				(options, ct) => api.Podcasts.List(listingUrl, options, ct),
				chunkSize: 10);

			// Playbacks follow this view model's lifecycle and are dropped when the list reloads
			// or removes items.
			playbacks = new PodcastPlaybacks(Lifecyle, mediaPlayer, context);
			playbacks.WatchCollection(Podcasts.Items, p => p.Id);
		}

		public InfiniteCollectionEx<PodcastListItem> Podcasts { get; }

		public void Initialize(PodcastSet parameters)
		{
			listingUrl = parameters.ListingUrl.ToString();
		}

		/// <summary>
		/// Any argument that is not a PodcastSet makes the cast throw InvalidCastException.
		/// </summary>
		public void Initialize(object parameters) => Initialize((PodcastSet)parameters);

		public void ShowPodcast(PodcastListItem item)
		{
			navigation.ShowPodcast(item.AsObjectLink());
		}

		public PodcastPlayback GetPlaybackFor(PodcastListItem item) => playbacks.GetPlaybackFor(item);

        protected override void OnStart()
        {
			Podcasts.TriggerLoadingIfNeeded();
        }
    }
}
