/*
 * Lists an event's cases through the case listing base and adds a top banner header whose content
 * follows the view model's Event property.
 */
using System;
using Android.OS;
using Android.Views;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Features.Cases;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Features.Events;

[NavigatableFragment(typeof(EventCasesViewModel))]
public class CasesViewFragment : CaseListingFragment<EventCasesViewModel>, INavigationItemHost
{
    public NavigationItem NavigationItem { get; } = new();

    private TopBannerView banner;

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // Runs after base setup; the banner is kept in a field so each Event value can be pushed
        // into it.
        SetHeader(banner = new TopBannerView(Context));

        // The subscription is registered in ViewScope, so it lives with that scope, not the
        // fragment.
        ViewModel.ObserveProperty(m => m.Event, true).Subscribe(banner.SetEvent).InScopeOf(ViewScope);
    }
}
