/*
 * Builds the results view from the poll view model and routes option taps to popups in the parent
 * fragment's manager, under the poll popup container. A ContentPopUps registry maps each
 * PollVotedPopUps key to a method that builds its fragment, and each built popup's close callback
 * opens None. The comments button text follows the comments title stream, and that subscription
 * and the click handler are released in OnDestroyView.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Nornetix.Core.Data.Polls;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Polls;
using Nornetix.UI.Droid.Adapters.Cases;
using Nornetix.UI.Droid.Controls.ContentPopUps;
using Nornetix.UI.Droid.Features.Comments;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.UI.Droid.Features.Polls.Slider.Details;
using System;

namespace Nornetix.UI.Droid.Fragments.Case.Polls
{
    /// <summary>
    /// Keys for the popup registry, where None is the key each popup's close callback opens.
    /// </summary>
    public enum PollVotedPopUps
    {
        None,
        AnswerEvidence,
        OptionDetails
    }

    /// <summary>
    /// Poll results screen shown after voting; tapping an answer opens its supporting evidence, or,
    /// where the poll takes no references, the option's details (its evidences and analytics); its
    /// comments button, with their count, opens the poll's comments popup.
    /// </summary>
    public class CasePollVotedFragment : NotPayloadedViewModelFragment<PollViewModel>
    {
        private TextView question;
        private TextView positionView;
        private RecyclerView answersList;
        private Button comments;
        private IDisposable commentsTitle;
        private ContentPopUps<PollVotedPopUps> popUps;
        /// <summary>
        /// Set when the answer evidence popup is built, and PollItemClick uses it right after
        /// opening that popup.
        /// </summary>
        private AnswerEvidenceFragment answerFragment;

        public CasePollVotedFragment()
        {
        }

        public CasePollVotedFragment(PollViewModel viewModel) : base(viewModel)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = inflater.Inflate(Resource.Layout.fragment_case_poll_result, null);

            question = view.FindViewById<TextView>(Resource.Id.question);
            positionView = view.FindViewById<TextView>(Resource.Id.position);

            answersList = view.FindViewById<RecyclerView>(Resource.Id.answersList);
            answersList.SetLayoutManager(new LinearLayoutManager(Context));

            comments = view.FindViewById<Button>(Resource.Id.poll_comments);
            // An empty title shows just the localized word, while a title of "4" shows that word
            // followed by " (4)".
            commentsTitle = ViewModel.Comments.Title.TextChanged.Subscribe(count => comments.Text = count.Length == 0 ? Localizer.Localize("Comments") : $"{Localizer.Localize("Comments")} ({count})");
            comments.Click += Comments_Click;

            popUps = new ContentPopUps<PollVotedPopUps>(ParentFragment.FragmentManager, Resource.Id.poll_vote_popup)
                .Register(PollVotedPopUps.AnswerEvidence, PrepareMediaAnswerEvidencePopup)
                .Register(PollVotedPopUps.OptionDetails, PrepareOptionDetailsPopup);

            UpdateUI();

            return view;
        }

        private Fragment PrepareMediaAnswerEvidencePopup()
        {
            // Built for the option that is active at build time, and later taps refresh it through
            // UpdateViewModel.
            answerFragment = new AnswerEvidenceFragment(ViewModel.ActiveOption, ParentFragment.FragmentManager);
            answerFragment.OnClose = () => popUps.Open(PollVotedPopUps.None);
            return answerFragment;
        }

        private Fragment PrepareOptionDetailsPopup()
        {
            var details = new OptionDetailsEvidencesPopupFragment();
            details.SetOption(ViewModel.ActiveOption);
            details.OnClose = () => popUps.Open(PollVotedPopUps.None);
            return details;
        }

        public override void OnDestroyView()
        {
            comments.Click -= Comments_Click;
            commentsTitle.Dispose();
            base.OnDestroyView();
        }

        private void Comments_Click(object sender, EventArgs e)
        {
            // The popup opens over the pages, in the poll set's container, which hosts it.
            ParentFragment.FragmentManager.SetFragment<CommentsPopupFragment>(Resource.Id.poll_vote_popup);
        }

        private void UpdateUI()
        {
            question.Text = ViewModel.Definition.Question;
            // Same 1-based position as on the vote screen, so a null Index shows 0.
            positionView.Text = (ViewModel.Index + 1).GetValueOrDefault().ToString();

            var adapter = new CasePollVotedAnswerAdapter(ViewModel.Poll, PollItemClick);
            answersList.SetAdapter(adapter);
            adapter.NotifyDataSetChanged();
        }

        private void PollItemClick(Option option)
        {
            // Either way the active option id is set before opening, because the popup builders
            // read ViewModel.ActiveOption.
            if (ViewModel.AllowsAddingReferences)
            {
                ViewModel.ActiveOptionId.Value = option.Id;
                popUps.Open(PollVotedPopUps.AnswerEvidence);
                // Called after Open so the evidence fragment gets the current active option
                // whether or not it was just built.
                answerFragment.UpdateViewModel(ViewModel.ActiveOption);
            }
            else
            {
                ViewModel.ActiveOptionId.Value = option.Id;
                popUps.Open(PollVotedPopUps.None);
                // None is opened first, then the details popup for the newly active option.
                popUps.Open(PollVotedPopUps.OptionDetails);
            }
        }

        /// <summary>
        /// Left empty because this class saves no state of its own, so there is nothing to read
        /// back.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState)
        {
        }
    }
}
