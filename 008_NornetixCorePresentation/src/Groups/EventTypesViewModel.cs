/*
 * Builds a menu screen that lists the current tenant's group classes, fetched from the API, and
 * pushes a GroupClassListingViewModel for the chosen class. It also gives the screen a localized
 * title and an analytics screen name.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic;
using Nornetix.Core.Http;
using Nornetix.Core.Infrastructure.Analytics;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Menus;
using Nornetix.CrossCutting.Data;
using AnalyticsResources = Nornetix.Core.Infrastructure.Resources.Analytics;

namespace Nornetix.Core.Presentation.Groups;

public class EventTypesViewModel : MenuViewModel, IScreen, ITitleProvider, Analytics.ITrackable
{
    public string Title { get; } = Localizer.Localize("Events");
    
    private readonly IApiService api;
    private readonly INavigationService navigation;

    public EventTypesViewModel(IApiService api, INavigationService navigation)
    {
        this.api = api;
        this.navigation = navigation;
    }

    public Screen GetScreenInfo()
    {
        return new Screen { Name = AnalyticsResources.GroupTypes };
    }

    protected override async Task<Tree> LoadMenu(CancellationToken ct)
    {
        // The Select chain is deferred, so it runs when AddRange enumerates it. Each entry's
        // action captures its own class.
        var items = (await api.Groups.GetClasses(Tenant.Current.Id, null, ct).ConfigureAwait(false))
            .Select(c => new ListItem(c.Name, () => { navigation.Push<GroupClassListingViewModel>(c); }))
            .Select(item => item.AsNode());

        // The tree is flat: each class becomes a direct child of the root.
        var tree = new Tree();
        tree.Children.AddRange(items);
        return tree;
    }
}
