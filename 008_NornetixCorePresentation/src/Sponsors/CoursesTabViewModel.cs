/*
 * Loads a sponsor's course groups into an infinite paged collection, and exposes commands that
 * open a group or an event. The page loader reads the current `link` on every request.
 * `SetListingUrl` swaps the link, clears loaded pages and reloads immediately only while active;
 * otherwise `OnStart` starts loading.
 */
using System;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Data.Groups;
using Nornetix.Core.Http;
using Nornetix.Core.Presentation.Common;

namespace Nornetix.Core.Presentation.Sponsors
{
    public class CoursesTabViewModel : ViewModel
    {
        private ResourceLink? link;
        
        public CoursesTabViewModel(IApiService api, INavigationService navigation)
        {
            Listing = InfiniteCollection
                .PagedEx(
                    async (TakeOptions options, CancellationToken ct) =>
                    {
                        // The stored link is turned back into a `Uri` for the groups API. A null
                        // link yields an empty page instead.
                        return link != null
                                   ? await api.Groups.List(new Uri(link.Url), options, ct)
                                   : TakeResult.Empty<GroupListingItem>();
                    });
            // The group name is passed as the link title, and the group home is shown with an
            // animated push. The `true` argument to MvvmLight's `RelayCommand` keeps the lambda's
            // target strongly referenced.
            ViewGroupCommand = new RelayCommand<GroupListItem>(item =>
            {
                navigation.ShowGroupHome(new ObjectLink(item.Id, item.GroupName), NavOptions.AnimatedPush());
            }, true);
            // Events are opened by id with their short name as the title, using default navigation
            // options.
            ViewEventCommand = new RelayCommand<EventListItem>(item =>
            {
                navigation.ShowEvent(new ObjectLink(item.Id, item.ShortName));
            }, true);
        }

        public InfiniteCollectionEx<GroupListingItem> Listing { get; }
        
        public System.Windows.Input.ICommand ViewGroupCommand { get; }
        
        public System.Windows.Input.ICommand ViewEventCommand { get; }

        internal void SetListingUrl(Uri? uri)
        {
            link = uri != null ? new ResourceLink(uri.ToString()) : null;

            Listing.Reset();

            if (IsActive)
            {
                Listing.TriggerLoadingIfNeeded();
            }
        }

        protected override void OnStart()
        {
            Listing.TriggerLoadingIfNeeded();
        }
    }
}
