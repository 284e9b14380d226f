using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Poll;
using Nornetix.UI.Droid.Adapters.Evidence;
using Nornetix.UI.Droid.Controls;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Fragments
{
    /// <summary>
    /// The polls of an evidence article. While some poll waits for a choice its pages are swiped
    /// through, one choice each, and the vote sends them all; once nothing is left to answer, or
    /// voting is closed, the results (EvidencePollResultFragment, which shares this view model)
    /// show instead.
    /// </summary>
    public class EvidencePollPopupFragment : NotPayloadedViewModelFragment<PollViewModel>
    {
        private ViewGroup content;
        private LinearLayout voting;
        private LoopViewPager viewPager;
        private LinearLayout circleIndicator;
        private Button voteButton;
        private FrameLayout results;
        private EvidencePollAdapter adapter;

        public EvidencePollPopupFragment()
        {
        }

        public EvidencePollPopupFragment(PollViewModel viewModel) : base(viewModel)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            content = new FrameLayout(Context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };

            voting = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            viewPager = new LoopViewPager(Context) { Id = Resource.Id.evidence_poll_pager };
            voting.AddView(viewPager, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, 1));
            circleIndicator = new LinearLayout(Context) { Orientation = Orientation.Horizontal };
            circleIndicator.SetGravity(GravityFlags.Center);
            voting.AddView(circleIndicator, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            voteButton = new Button(Context) { Text = GetString(Resource.String.evidence_poll_vote) };
            voting.AddView(voteButton, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
            content.AddView(voting, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            results = new FrameLayout(Context) { Id = Resource.Id.evidence_poll_results };
            content.AddView(results, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            return content;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ViewModel.Loaded += ViewModel_Loaded;
            ViewModel.UserReplied += ViewModel_UserReplied;
            voteButton.Click += VoteButton_Click;

            Bindings.Add(this.SetBinding(() => ViewModel.Load.State).WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            Bindings.Add(this.SetBinding(() => ViewModel.IsBeingVoted).WhenSourceChanges(UpdateVoteButton));

            UpdateUI();
        }

        public override void OnStart()
        {
            base.OnStart();

            // The polls are fetched once; a loaded model keeps its polls.
            ViewModel.Load.ExecuteIfNotRunning();
        }

        public override void OnDestroyView()
        {
            ViewModel.Loaded -= ViewModel_Loaded;
            ViewModel.UserReplied -= ViewModel_UserReplied;
            voteButton.Click -= VoteButton_Click;

            base.OnDestroyView();
        }

        private void ViewModel_Loaded()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            if (!ViewModel.IsLoaded)
            {
                voting.Visibility = ViewStates.Gone;
                results.Visibility = ViewStates.Gone;
                return;
            }

            // The summary page exists once every poll is answered or voting is closed: then the
            // results show.
            if (ViewModel.HasSummaryPage)
            {
                voting.Visibility = ViewStates.Gone;
                results.Visibility = ViewStates.Visible;

                if (ChildFragmentManager.FindFragmentById(Resource.Id.evidence_poll_results) == null)
                {
                    ChildFragmentManager.BeginTransaction().Replace(Resource.Id.evidence_poll_results, new EvidencePollResultFragment()).Commit();
                }

                return;
            }

            results.Visibility = ViewStates.Gone;
            voting.Visibility = ViewModel.PollsCount > 0 ? ViewStates.Visible : ViewStates.Gone;

            if (ViewModel.PollsCount > 0)
            {
                adapter = new EvidencePollAdapter(ChildFragmentManager, ViewModel);
                viewPager.Adapter = adapter;
                viewPager.InitLoopIndicators(circleIndicator);
            }

            UpdateVoteButton();
        }

        private void ViewModel_UserReplied()
        {
            UpdateVoteButton();

            if (adapter == null)
            {
                return;
            }

            // Moves on to the next poll still waiting for a choice, after this one or else from the
            // first.
            var page = viewPager.CurrentItem % adapter.RealCount;
            var next = ViewModel.GetNextNotReplied(page);
            if (next < 0 || next >= adapter.RealCount)
            {
                next = ViewModel.GetNextNotReplied();
            }

            if (next >= 0 && next < adapter.RealCount && next != page)
            {
                viewPager.SetCurrentItem(viewPager.CurrentItem + (next - page + adapter.RealCount) % adapter.RealCount, true);
            }
        }

        private void UpdateVoteButton()
        {
            voteButton.Enabled = ViewModel.IsLoaded && ViewModel.AllPollsReplied && !ViewModel.IsBeingVoted;
        }

        private void VoteButton_Click(object sender, EventArgs e)
        {
            // Vote throws while a poll lacks a choice, so the button is only enabled once all have one.
            if (ViewModel.AllPollsReplied)
            {
                ViewModel.Vote();
            }
        }

        /// <summary>
        /// Left empty: the model comes from the article screen's model, not from saved state.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState) { }
    }
}
