using Android.OS;
using Android.Views;
using Nornetix.Core.Data.Events;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Events;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.UI.Droid.Menus;
using System;
using System.Reactive.Linq;

namespace Nornetix.UI.Droid.Features.Events
{
    [NavigatableFragment(typeof(DaysListViewModel))]
    public class DaysListViewFragment : MenuViewFragment<DaysListViewModel>
    {
        private TopBannerView banner;

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The field is assigned here because the subscription below passes banner.SetEvent.
            this.SetHeader(this.banner = new TopBannerView(Context));

            // observeInitialValue pushes the current event at once, so the banner is filled on
            // first show and not only after the event next changes; the subscription ends with
            // ViewScope.
            ViewModel
                .ObserveProperty(m => m.Event, observeInitialValue: true)
                .Subscribe(banner.SetEvent)
                .InScopeOf(ViewScope);
        }
    }
}
