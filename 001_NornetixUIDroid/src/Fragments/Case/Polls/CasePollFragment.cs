using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;
using Nornetix.UI.Droid.Features.Comments;

namespace Nornetix.UI.Droid.Fragments.Case.Polls
{
    /// <summary>
    /// The polls of a poll set, one page each (CasePollPageFragment), swiping round with one dot
    /// per poll. The set loads while the fragment is started; a voted poll opens its answer's
    /// evidence, or the shown poll's comments popup, in the pop-up container over the pages.
    /// </summary>
    public class CasePollFragment : NotPayloadedViewModelFragment<PollCollectionViewModel>, ICommentsPopupHost
    {
        private FrameLayout content;
        private LoopViewPager pager;
        private LinearLayout indicators;
        private TextView status;
        private bool nested;

        public CasePollFragment()
        {
        }

        public CasePollFragment(PollCollectionViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// A nested fragment lies inside a parent screen's scrolling content, so its pager takes
        /// part in that nested scrolling. Set before the view is created.
        /// </summary>
        public void SetNested(bool nested)
        {
            this.nested = nested;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };

            pager = new LoopViewPager(Context) { Id = View.GenerateViewId(), NestedScrollingEnabled = nested };
            root.AddView(pager, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));

            // Whether a poll still waits for the user's vote, else the votes the set has taken.
            status = new TextView(Context) { Gravity = GravityFlags.Center };
            root.AddView(status, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            indicators = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            indicators.SetGravity(GravityFlags.Center);
            root.AddView(indicators, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));

            // The voted poll pages open their pop-ups in this container, in this fragment's child
            // manager.
            content = new FrameLayout(Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
            content.AddView(root, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            content.AddView(new FrameLayout(Context) { Id = Resource.Id.poll_vote_popup }, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            return content;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            if (ViewModel.Load != null)
            {
                Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            }

            // The pages are made once the set holds polls; an empty set has no page to show.
            Bindings.Add(this.SetBinding(() => ViewModel.Count).WhenSourceChanges(UpdatePager));

            // Looped positions map onto the real poll by modulo, as the adapter does.
            pager.PageSelected += Pager_PageSelected;

            ViewModel.WaitingForVote.Changed += Polls_WaitingChanged;
            ViewModel.ResponsesTotal.Changed += Polls_TotalChanged;
            ShowStatus();
        }

        public override void OnDestroyView()
        {
            pager.PageSelected -= Pager_PageSelected;
            ViewModel.WaitingForVote.Changed -= Polls_WaitingChanged;
            ViewModel.ResponsesTotal.Changed -= Polls_TotalChanged;

            base.OnDestroyView();
        }

        private void UpdatePager()
        {
            if (ViewModel.Count == 0)
            {
                return;
            }

            pager.ActiveItem = ViewModel.Current.Value < 0 ? 0 : ViewModel.Current.Value;
            pager.Adapter = new CasePollAdapter(ChildFragmentManager, ViewModel);
            pager.InitLoopIndicators(indicators);
        }

        private void Polls_WaitingChanged(object sender, bool e) => ShowStatus();

        private void Polls_TotalChanged(object sender, int e) => ShowStatus();

        private void ShowStatus()
        {
            status.Text = ViewModel.WaitingForVote.Value ? Localizer.Localize("VotePending") : $"{ViewModel.ResponsesTotal.Value} {Localizer.Localize("Votes")}";
        }

        private void Pager_PageSelected(object sender, AndroidX.ViewPager.Widget.ViewPager.PageSelectedEventArgs e)
        {
            ViewModel.Current.Value = e.Position % ViewModel.Count;
        }

        public Core.Presentation.Comments.Threads.CommentsPopupViewModel GetPopupModelFor(CommentsPopupFragment fragment) => ViewModel.GetCurrent()?.CommentsPopup;

        public void OnClose(CommentsPopupFragment fragment) => ChildFragmentManager.BeginTransaction().Remove(fragment).Commit();

        /// <summary>
        /// Left empty: the poll set comes from the parent screen's model, not from saved state.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState) { }
    }
}
