/*
 * The sponsor screen: a website button above a tab row and a pager of tab fragments. TabsAdapter
 * creates one child fragment per page, and a TabLayoutMediator keeps the tabs and pager in step,
 * labelling each tab from TabTitles. The mediator lives only as long as the view, being attached
 * in OnCreateView and detached in OnDestroyView. Tab fragments read their view models from this
 * fragment's ViewModel.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager2.Widget;
using GalaSoft.MvvmLight.Helpers;
using Google.Android.Material.Tabs;
using Nornetix.Core.Presentation.Sponsors;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;
using Nornetix.UI.Droid.Framework.Material;

namespace Nornetix.UI.Droid.Features.Sponsors;

/// <summary>
/// The sponsor screen: its website's button, a row of tabs over a pager of the tab fragments. Each tab fragment takes
/// its view model from this fragment's view model.
/// </summary>
[NavigatableFragment(typeof(SponsorViewModel), HostInActivity = true)]
public class SponsorViewFragment : BaseViewModelFragment2<SponsorViewModel>, INavigationItemHost
{
    /// <summary>
    /// These titles give both the tab labels and the page count, so their order must match the
    /// cases in CreateFragment.
    /// </summary>
    private static readonly string[] TabTitles = { "Overview", "Products", "Events", "Courses", "Cases", "Videos" };

    /// <summary>
    /// Exists only between OnCreateView and OnDestroyView, hence nullable.
    /// </summary>
    private TabLayoutMediator? mediator;

    public NavigationItem NavigationItem { get; } = new NavigationItem();

    public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

        // The sponsor's website opens outside the app.
        var website = new Button(Context) { Text = GetString(Resource.String.sponsor_website) };
        // The click runs the view model's OpenWebsite command.
        website.Click += (sender, e) => ViewModel.OpenWebsite.Execute(null);
        root.AddView(website, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));

        var tabs = new TabLayout(Context);
        root.AddView(tabs, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

        // Zero height with weight 1 below lets the pager fill the height left under the button and
        // tabs.
        var pager = new ViewPager2(Context) { Adapter = new TabsAdapter(this) };
        root.AddView(pager, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

        // The strategy labels each tab by its position, such as position 2 giving "Events".
        mediator = new TabLayoutMediator(tabs, pager, new TabConfigurationStrategy((tab, position) => tab.SetText(TabTitles[position])));
        mediator.Attach();

        return root;
    }

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        // Whenever the load command's state changes, the view is passed to ShowStateOf with that
        // command.
        Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => View.ShowStateOf(ViewModel.Load)));
    }

    public override void OnDestroyView()
    {
        // The mediator is released with the view and nulled, so the next OnCreateView builds and
        // attaches a fresh one.
        mediator?.Detach();
        mediator = null;
        base.OnDestroyView();
    }

    private class TabsAdapter : FragmentStateAdapter
    {
        /// <summary>
        /// Built from this fragment, so the pages become its child fragments, which is what lets a
        /// tab reach this fragment as ParentFragment.
        /// </summary>
        public TabsAdapter(Fragment fragment) : base(fragment)
        {
        }

        /// <summary>
        /// Six pages, one per title.
        /// </summary>
        public override int ItemCount => TabTitles.Length;

        public override Fragment CreateFragment(int position)
        {
            switch (position)
            {
                case 0:
                    return new OverviewTabFragment();
                case 1:
                    return new ProductsTabFragment();
                case 2:
                    return new EventsTabFragment();
                case 3:
                    return new CoursesTabFragment();
                case 4:
                    return new CasesTabFragment();
                // Position 5, and any position past it, gets the videos tab.
                default:
                    return new VideosTabFragment();
            }
        }
    }
}
