/*
 * Shows one poll question before the user votes: the question text, its 1-based position, and an
 * expandable list of the definition's answer options. A binding on the selected option keeps the
 * vote button at 0.6 alpha while nothing is selected and raises it to full opacity once something
 * is. Tapping with a selection attaches start and end handlers and runs the vote command. The
 * start handler shows the loading overlay, and the end handler swaps this fragment for the
 * voted-results fragment. The poll id is saved so the view model can be rebuilt from the factory
 * after recreation.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.Polls;
using Nornetix.Core.Infrastructure;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Adapters.Cases;
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;
using GalaSoft.MvvmLight.Helpers;

namespace Nornetix.UI.Droid.Fragments.Case.Polls
{
    public class CasePollUnVotedFragment : NotPayloadedViewModelFragment<PollViewModel>
    {
        private TextView question;
        private TextView positionView;
        private Controls.ExpandableRecyclerView.ExpandableRecyclerView answerList;
        private LinearLayout voteButtonLayout;
        private RelativeLayout loadingIndicator;
        private Adapters.Cases.CasePollAnswerAdapter adapter;
        private View mainView;

        private const int Rotation = 180;
        private const int RotationDuration = 200;
        /// <summary>
        /// Vote button opacity with an option selected, while DisabledAlpha applies when none is.
        /// </summary>
        private const float EnabledAlpha = 1.0f;
        private const float DisabledAlpha = 0.6f;

        public CasePollUnVotedFragment()
        {
        }

        public CasePollUnVotedFragment(PollViewModel viewModel) : base(viewModel)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.fragment_case_poll_vote, null);
            mainView = view.FindViewById(Resource.Id.fragment_root);
            voteButtonLayout = view.FindViewById<LinearLayout>(Resource.Id.voteButtonLayout);

            loadingIndicator = view.FindViewById<RelativeLayout>(Resource.Id.loading_indicator);

            question = view.FindViewById<TextView>(Resource.Id.question);
            positionView = view.FindViewById<TextView>(Resource.Id.position);

            InitAnswerList(view);
            // UpdateUI sets the adapter on the list that InitAnswerList has just configured, so
            // this order matters.
            UpdateUI();

            BindEvents();

            // Re-evaluates the button opacity every time the selected option changes, and the
            // binding is kept in Bindings.
            Bindings.Add(this.SetBinding(() => ViewModel.SelectedOptionId.Value, BindingMode.Default)
                     .WhenSourceChanges(UpdateButton));

            // Sets the opacity for the selection present at creation, without waiting for the
            // binding to fire.
            UpdateButton();

            return view;
        }

        private void UpdateButton()
        {
            if (ViewModel.SelectedOptionId.Value.HasValue)
                voteButtonLayout.Alpha = EnabledAlpha;
            else
                voteButtonLayout.Alpha = DisabledAlpha;
        }

        public override void OnDestroy()
        {
            UnbindEvents();
            base.OnDestroy();
        }

        private void InitAnswerList(View view)
        {
            // A one-column vertical grid lays out like a plain vertical list.
            var layoutManager = new GridLayoutManager(Activity, 1, GridLayoutManager.Vertical, false);
            answerList = view.FindViewById<Controls.ExpandableRecyclerView.ExpandableRecyclerView>(Resource.Id.answersList);
            answerList.SetLayoutManager(layoutManager);
            answerList.IsCasePolls = true;
        }

        private void BindEvents()
        {
            voteButtonLayout.Click += VoteButtonLayout_Click;
        }

        private void UnbindEvents()
        {
            voteButtonLayout.Click -= VoteButtonLayout_Click;
            // Removing a handler that was never added is a no-op for C# events, so these two
            // removals run whether or not a vote started.
            ViewModel.Vote.Start -= Vote_Start;
            ViewModel.Vote.End -= Vote_End;
        }

        private void UpdateUI()
        {
            question.Text = ViewModel.Definition.Question;
            // Index is nullable, so a null Index gives null + 1 = null, which GetValueOrDefault
            // shows as 0, while an Index of 2 shows 3.
            positionView.Text = (ViewModel.Index + 1).GetValueOrDefault().ToString();

            // Each option in the definition becomes one parent row of the expandable list, in
            // definition order.
            var list = new List<XamDroid.ExpandableRecyclerView.IParentObject>();
            list.AddRange(ViewModel.Definition.Options.Select((option) =>
            {
                return new CasePollAnswerParent(option);
            }));

            adapter = new CasePollAnswerAdapter(Activity, list, ViewModel);
            answerList.SetAdapter(adapter, -1);
        }

        private void VoteButtonLayout_Click(object sender, EventArgs e)
        {
            // A tap with nothing selected does nothing, and the dimmed alpha is the only signal of
            // that.
            if (ViewModel.SelectedOptionId.Value.HasValue)
            {
                // Handlers are attached per vote and removed in Vote_End, or when the fragment is
                // destroyed first, so repeated taps before the end add duplicate handlers.
                ViewModel.Vote.Start += Vote_Start;
                ViewModel.Vote.End += Vote_End;
                ViewModel.Vote.Execute(true);
            }
        }

        private void Vote_Start(object sender, EventArgs e)
        {
            loadingIndicator.Visibility = ViewStates.Visible;
        }

        private void Vote_End(object sender, Core.Presentation.Common.AsyncOperationArgs e)
        {
            // Detaching here stops this fragment, which is about to be replaced, from reacting to
            // any later run of the same command.
            ViewModel.Vote.Start -= Vote_Start;
            ViewModel.Vote.End -= Vote_End;

            var fragment = new CasePollVotedFragment(ViewModel);
            // The swap goes through the parent fragment's child manager into main_container, so
            // this fragment must be hosted as a child of such a parent.
            ParentFragment.ChildFragmentManager.BeginTransaction()
                .SetCustomAnimations(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right)
                .Replace(Resource.Id.main_container, fragment)
                .Commit();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // RecreateViewModelFromState reads this id back to get the same poll from the factory.
            outState.PutString("id", ViewModel.Id);
            base.OnSaveInstanceState(outState);
        }

        protected override void RecreateViewModelFromState(Bundle savedInstanceState)
        {
            // Expects the bundle to hold the id written in OnSaveInstanceState.
            ViewModel = ViewModelFactory.Instance.Poll(savedInstanceState.GetString("id"));
        }
    }
}
