/*
 * Pages through a bundle's topics. The first non-null Bundle from the view model creates the pager
 * adapter once and opens it at the bundle's index. Page swipes write the index back, and the view
 * model's Title and load state are copied into the navigation item and the content view. The
 * bindings are set in OnViewCreated, which runs after OnCreateView has found the pager.
 */
using Android.OS;
using Android.Views;
using AndroidX.ViewPager.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Topics;
using Nornetix.UI.Droid.Adapters;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Fragments.Base;

namespace Nornetix.UI.Droid.Fragments.Topics
{
    /// <summary>
    /// The topics of a bundle, one TopicFragment a page (TopicViewPagerAdapter), opened at the
    /// bundle's current topic; swiping moves the bundle's index, whose topic titles the screen.
    /// </summary>
    [NavigatableFragment(typeof(TopicsBundleViewModel))]
    public class TopicsBundleFragment : BaseViewModelFragment2<TopicsBundleViewModel>, INavigationItemHost
    {
        private ViewGroup content;
        private ViewPager pager;

        public NavigationItem NavigationItem { get; } = new NavigationItem();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching (false) because the fragment host attaches the returned
            // view to the container itself.
            content = (ViewGroup)inflater.Inflate(Resource.Layout.fragment_topics_bundle, container, false);
            pager = content.FindViewById<ViewPager>(Resource.Id.topics_pager);
            return content;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            Bindings.Add(this.SetBinding(() => ViewModel.Title)
                .WhenSourceChanges(() => NavigationItem.Title = ViewModel.Title));
            Bindings.Add(this.SetBinding(() => ViewModel.Bundle)
                .WhenSourceChanges(ShowBundle));

            // Swipes are the only path from the pager back to the view model; before Bundle
            // arrives there is nothing to update.
            pager.PageSelected += (sender, e) =>
            {
                if (ViewModel.Bundle != null)
                    ViewModel.Bundle.Index.Value = e.Position;
            };
        }

        private void ShowBundle()
        {
            // The Bundle binding may fire again; keeping the first adapter avoids rebuilding every
            // topic page and losing the page being shown.
            if (ViewModel.Bundle == null || pager.Adapter != null)
                return;

            pager.Adapter = new TopicViewPagerAdapter(ChildFragmentManager, ViewModel);
            // false jumps to the stored index without a scroll animation.
            pager.SetCurrentItem(ViewModel.Bundle.Index.Value, false);
        }
    }
}
