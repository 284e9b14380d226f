/*
 * Screen for one sponsor, opened with an ObjectLink, that loads the sponsor once from the API for
 * the current tenant. Initialize must run before Load, since Load reads the link id and Title
 * reads the link title. After loading, the sponsor goes to the overview tab and each listing tab
 * gets its own URL, so those tabs can fetch their lists. The view model also reports an analytics
 * screen name.
 */
using System.Windows.Input;
using Nornetix.Core.BusinessLogic.Cases;
using Nornetix.Core.BusinessLogic.Common;
using Nornetix.Core.BusinessLogic.Videos;
using Nornetix.Core.Data;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Presentation.Analytics;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Data.Sponsors;
using Microsoft.Toolkit.Mvvm.Input;

namespace Nornetix.Core.Presentation.Sponsors
{
    public class SponsorViewModel : ViewModel,
        IHasInitializer<ObjectLink>,
        ITitleProvider,
        ITrackable
    {
        public SponsorViewModel(
            IApiService api,
            INavigationService navigation,
            ICasesService casesService,
            IVideoService videoService)
        {
            // The tenant id is read once here, so later loads use the tenant that was current at
            // construction.
            tenant = BusinessLogic.Tenant.Current.Id;
            Load = new AsyncOperation(async (ct) =>
            {
                // Skips the request when a sponsor is already loaded, so repeated runs do not
                // fetch again.
                if (Sponsor == null)
                {
                    var sponsor = await api.Sponsors.Get(tenant, link.Id, ct);
                    
                    Sponsor = sponsor;
                    // Raised by hand because Sponsor is a plain auto-property.
                    OnPropertyChanged(nameof(Sponsor));
                    
                    OverviewTab.Sponsor = Sponsor;
                    // For the products and videos tabs, a missing link passes null, which leaves
                    // that list empty.
                    ProductsTab.SetListingUrl(Sponsor.ProductTopicsLink?.Href);
                    CoursesTab.SetListingUrl(Sponsor.CoursesLink?.Href);
                    EventsTab.SetListingUrl(Sponsor.EventsLink?.Href);
                    CasesTab.SetListingUrl(Sponsor.CasesLink?.Href);
                    VideosTab.SetListingUrl(Sponsor.VideosLink?.Href);
                }
            });
            OpenWebsite = new RelayCommand(() =>
            {
                // Does nothing when no sponsor is loaded or its website URL is null or empty.
                if (!string.IsNullOrEmpty(Sponsor?.WebsiteUrl))
                {
                    navigation.ShowUrl(Sponsor.WebsiteUrl!);
                }
            });
            
            ProductsTab = new ProductsTabViewModel(api, navigation);
            OverviewTab = new OverviewTabViewModel(navigation);
            CoursesTab = new CoursesTabViewModel(api, navigation);
            EventsTab = new EventsTabViewModel(api, navigation);
            CasesTab = new CasesTabViewModel(casesService);
            VideosTab = new VideosTabViewModel(videoService);
        }

        public string? Title => link?.Title;
        public IAsyncOperation Load { get; }

        public Sponsor? Sponsor { get; private set; }

        public ICommand OpenWebsite { get; private set; }

        public OverviewTabViewModel OverviewTab { get; }
        public EventsTabViewModel EventsTab { get; }
        public CasesTabViewModel CasesTab { get; }
        public ProductsTabViewModel ProductsTab { get; }
        public VideosTabViewModel VideosTab { get; }
        public CoursesTabViewModel CoursesTab { get; }

        public void Initialize(ObjectLink parameters)
        {
            link = parameters;
        }
        public void Initialize(object parameters)
        {
            // Any non-null argument that is not an ObjectLink makes the cast throw
            // InvalidCastException.
            Initialize((ObjectLink)parameters);
        }

        protected override void OnStart()
        {
            // Starts a load only while no sponsor is set.
            if (Sponsor is null)
            {
                Load.ExecuteIfNotRunning();
            }
        }

        public Screen GetScreenInfo() => new Screen()
        {
            Name = Infrastructure.Resources.Analytics.EventSponsor
        };

        private ObjectLink? link;
        private readonly string tenant;
    }
}
