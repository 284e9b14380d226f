/*
 * Presents a list of polls loaded from a URL and opens a slider over those polls when one is
 * picked. The constructor builds the listing and hooks it to this view model's lifecycle, and
 * Initialize then supplies the title, subtitle and listing URL. Picking an item pushes the slider
 * with the ids of every poll currently in the listing, starting at the picked one.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Microsoft.Toolkit.Mvvm.Input;
using Resources = Nornetix.Core.Infrastructure.Resources;

namespace Nornetix.Core.Presentation.Polls;

public class PollListViewModel : ViewModel, IHasInitializer<PollListViewModel.Params>, IScreen, ICompositeTitleProvider
{
    public PollListViewModel(IApiService api, INavigationService navigation)
    {
        Listing = new(api, navigation)
        {
            ViewPoll = new RelayCommand<PollListItem>((item) => 
                navigation.Push<PollSliderViewModel>(new PollSliderViewModel.Params
                {
                    Title = Title,
                    Subtitle = Subtitle,
                    Polls = [
                        .. Listing.Polls.Select(e => e.Id)
                    ],
                    StartWithPollId = item.Id
                }))
        };

        Lifecyle.AddObserver(Listing);
    }

    public string Title { get; private set; }
    
    public string Subtitle { get; private set; }

    public PollListing Listing { get; }

    public void Initialize(Params parameters)
    {
        Title = parameters.Title;
        Subtitle = parameters.Subtitle;
        Listing.SetListingUrl(parameters.ListingUri);
    }

    public Screen GetScreenInfo() => new() { Name = Resources.Analytics.PollList };

    public class Params
    {
        public string Title { get; set; }
        
        public string Subtitle { get; set; }
        
        public required Uri ListingUri { get; set; }
    }
}
