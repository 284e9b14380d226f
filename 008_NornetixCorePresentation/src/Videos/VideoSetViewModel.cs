/*
 * Shows a paged set of videos, which a content breakdown can narrow. Initialize must run first: it
 * stores the URLs and, when there is a breakdown URL, creates the BreakdownFilter. Load then
 * fetches the breakdown, fills Filter, subscribes to selection changes and builds the request
 * filter. Until IsLoaded is true, the collection returns empty pages. After that, every selection
 * change rebuilds the request filter and reloads the list.
 */
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Videos;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Articles;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Mastery;
using Nornetix.Core.Presentation.Topics;

namespace Nornetix.Core.Presentation.Videos
{
    public class VideoSetViewModel : ViewModel, IHasInitializer<VideoSet>
    {
        private string listingUrl;
        private string breakdownUrl;

        /// <summary>
        /// Request filter sent with every page. It is refilled in place from Filter, not replaced.
        /// </summary>
        private ContentBreakdownFilter filter = new();


        public VideoSetViewModel(IApiService api)
        {
            Load = new AsyncOperation(async ct =>
            {
                if (IsLoaded)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(breakdownUrl))
                {
                    var b = await api.Misc.GetContentBreakdown(breakdownUrl, ct);
                    
                    Filter.Set(b);

                    // When every level is Undefined, all content starts selected.
                    if (b.Levels.All(l => l.Id == Level.Undefined))
                    {
                        Filter.SelectAllContent();
                    }

                    Filter.BreakdownSelection.Changed += OnSelectionChange;

                    UpdateFilter();

                    // Pages requested before loading finished came back empty, so the collection
                    // is reset before IsLoaded turns true.
                    Collection.Reset();
                }

                IsLoaded = true;
                OnPropertyChanged(nameof(IsLoaded));
                
                Collection.TriggerLoadingIfNeeded();
            });

            // Pages hold ten items, and nothing is fetched until Load has set IsLoaded.
            Collection = InfiniteCollection.PagedEx<VideoBrief>((options, ct) =>
            {
                return IsLoaded
                    ? api.Videos.List(listingUrl, filter, options, ct)
                    : Task.FromResult(TakeResult.Empty<VideoBrief>());
            }, 10, false);
        }


        public bool IsLoaded { get; private set; }

        public IAsyncOperation Load { get; }

        public BreakdownFilter? Filter { get; private set; }

        public InfiniteCollectionEx<VideoBrief> Collection { get; }


        public bool WithBreakdown => Filter != null;


        public void Initialize(object parameters) => Initialize((VideoSet)parameters);

        public void Initialize(VideoSet set)
        {
            listingUrl = set.ListingUrl.ToString();
            breakdownUrl = set.BreakdownUrl?.ToString();

            if (!string.IsNullOrEmpty(breakdownUrl))
            {
                Filter = new BreakdownFilter(ProgressColors.Video);
            }
        }

        protected override void OnStart()
        {
            if (!IsLoaded)
            {
                Load.ExecuteIfNotRunning();
            }
            else
            {
                Collection.TriggerLoadingIfNeeded();
            }
        }


        private void OnSelectionChange(object sender, EventArgs args)
        {
            UpdateFilter();
            Collection.Reload();
        }

        private void UpdateFilter()
        {
            // Filter is non-null here because this runs only on the breakdown path, where
            // Initialize created it.
            filter = filter ?? new ContentBreakdownFilter();
            filter.FillFrom(Filter!);
        }
    }
}
