/*
 * Shows the poll slider by placing a PollSliderFragment in an empty container and handing it the
 * view model's Slides. The container id set in OnCreateView has to match the one used in OnCreate.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Fragments;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Helpers;

using AndroidColor = Android.Graphics.Color;
using Nornetix.UI.Droid.Features.Polls.Slider;

namespace Nornetix.UI.Droid.Features.Polls;

/// <summary>
/// Fragment to show the slider.
/// </summary>
[NavigatableFragment(typeof(PollSliderViewModel))]
public class PollSliderViewFragment : BaseViewModelFragment2<PollSliderViewModel>, INavigationItemHost
{
    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // SetSlides is chained on the child fragment that SetFragment returns, so the slides are
        // passed to the same instance that is attached.
        ChildFragmentManager.SetFragment<PollSliderFragment>(Resource.Id.fragment)
            .SetSlides(this.ViewModel.Slides);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        // No layout parameters are set here, unlike the list host, so the container keeps whatever
        // size its parent gives it.
        return new RelativeLayout(Context) { Id = Resource.Id.fragment };
    }

    public NavigationItem NavigationItem { get; } = new NavigationItem();
}
