/*
 * Shows poll results from the parent popup's view model as pages in a ViewPager, with a row of
 * circle indicators that marks the selected page. The fragment shares the parent's view model and
 * builds its adapter only once that model reports it is loaded, either immediately when the view
 * is created or later through the Loaded event. Page positions are reduced modulo the adapter's
 * real count, so many pager positions map onto one indicator. The selected position is saved in
 * the state bundle and read back in OnCreate, so a recreated fragment reopens on the same page.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.UI.Droid.Adapters.Evidence;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Fragments
{
    public class EvidencePollResultFragment : BaseFragment
    {
        private const string EvidencePollResultFragmentCurentItem = "EvidencePollResultFragmentCurentItem";

        private Core.Presentation.Poll.PollViewModel ViewModel { get; set; }
        private ViewGroup content;
        private ViewPager viewPager;
        private LinearLayout circleIndicator;
        private View activeIndicator;
        private EvidencePollResutlAdapter adapter;
        private int currentItem;

        public override void OnSaveInstanceState(Bundle outState)
        {
            // Saves the raw pager position, not the reduced index, so the restored page is exactly
            // the same.
            outState.PutInt(EvidencePollResultFragmentCurentItem, viewPager.CurrentItem);

            base.OnSaveInstanceState(outState);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // Read before the view exists; UpdateUI later uses this value instead of computing
                // a starting page.
                currentItem = savedInstanceState.GetInt(EvidencePollResultFragmentCurentItem);
            }

            base.OnCreate(savedInstanceState);

            // The cast requires this fragment to be hosted inside an EvidencePollPopupFragment.
            ViewModel = ((EvidencePollPopupFragment)ParentFragment).ViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.evidence_polls_result, container, false);

            content = view.FindViewById<ViewGroup>(Resource.Id.polls_result_content);
            viewPager = view.FindViewById<ViewPager>(Resource.Id.polls_result_container);
            circleIndicator = view.FindViewById<LinearLayout>(Resource.Id.polls_result_details_circle_indicator);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // These subscriptions are paired with the removals in OnDestroyView, so a rebuilt view
            // never has stale handlers.
            ViewModel.Loaded += ViewModel_Loaded;
            viewPager.PageSelected += ViewPager_PageSelected;

            // Covers a model that finished loading before this view was created, since the Loaded
            // event would not fire again.
            UpdateUI();
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(SetLoadingState));
        }

        public override void OnDestroyView()
        {
            ViewModel.Loaded -= ViewModel_Loaded;
            viewPager.PageSelected -= ViewPager_PageSelected;

            base.OnDestroyView();
        }

        private void SetLoadingState()
        {
            content.ShowStateOf(ViewModel.Load);
        }

        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            SetIndicator(e.Position);
        }

        private void CreateIndicators()
        {
            // Rebuilds the circles only when their count differs from PollsCount; with an equal
            // count the existing views and the current highlight are kept.
            if (circleIndicator.ChildCount > ViewModel.PollsCount)
            {
                circleIndicator.RemoveAllViews();
            }

            if (circleIndicator.ChildCount < ViewModel.PollsCount)
            {
                if (circleIndicator.ChildCount != 0)
                {
                    circleIndicator.RemoveAllViews();
                }

                // One layout params instance is shared by every circle, each with a 5 dp margin on
                // all sides.
                var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

                var margin = SizeConverter.DpToPx(5);
                layoutParams.SetMargins(margin, margin, margin, margin);

                for (var i = 0; i < ViewModel.PollsCount; i++)
                {
                    var indicator = new LinearLayout(Activity) { LayoutParameters = layoutParams };
                    indicator.SetBackgroundResource(Resource.Drawable.circle_inactive);
                    circleIndicator.AddView(indicator);
                }
            }
        }

        private void SetIndicator(int position)
        {
            // Maps a pager position onto a circle, e.g. with RealCount 3, position 503 becomes
            // circle 2.
            position %= adapter.RealCount;

            activeIndicator?.SetBackgroundResource(Resource.Drawable.circle_inactive);

            // A position beyond the created circles gives null here, which is why both calls are
            // null-conditional.
            activeIndicator = circleIndicator.GetChildAt(position);

            activeIndicator?.SetBackgroundResource(Resource.Drawable.circle_active);
        }

        private void ViewModel_Loaded()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            content.SetVisible(ViewModel.IsLoaded);

            if (!ViewModel.IsLoaded)
            {
                return;
            }

            CreateIndicators();

            adapter = new EvidencePollResutlAdapter(ChildFragmentManager, ViewModel);

            // A stored value of zero or less counts as unset and is replaced by a start near the
            // middle.
            if (currentItem <= 0)
            {
                currentItem = adapter.Count / 2;
                // Moves forward to the nearest position whose remainder is RealCount - 1, e.g.
                // Count 1001 and RealCount 3 give 500, remainder 2, so 500 stays; Count 1002 gives
                // 501, remainder 0, so it moves to 503.
                currentItem += (adapter.RealCount - 1) - (currentItem % adapter.RealCount);
            }

            viewPager.Adapter = adapter;
            viewPager.SetCurrentItem(currentItem, false);
        }
    }
}
