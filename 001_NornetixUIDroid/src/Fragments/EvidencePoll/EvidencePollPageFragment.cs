/*
 * One page in a pager of polls. It is identified by its index into a PollViewModel shared by all
 * pages. The index comes from the constructor and is saved to and read back from the bundle, so a
 * recreated page still knows its poll. The view model is not rebuilt here. UpdateUI builds a radio
 * button per option, checks the one that matches the stored choice, and writes each tap back by
 * index.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Poll;

namespace Nornetix.UI.Droid.Fragments.EvidencePoll
{
    /// <summary>
    /// One evidence poll waiting for a choice: its question and its options; checking an option
    /// keeps it as the poll's choice in the view model until the vote.
    /// </summary>
    public class EvidencePollPageFragment : NotPayloadedViewModelFragment<PollViewModel>
    {
        private const string IndexKey = "index";

        private int index;
        private TextView question;
        private TextView positionView;
        private RadioGroup options;

        /// <summary>
        /// Android recreates fragments through this parameterless constructor; index then comes
        /// only from the saved bundle.
        /// </summary>
        public EvidencePollPageFragment()
        {
        }

        public EvidencePollPageFragment(PollViewModel viewModel, int index) : base(viewModel)
        {
            this.index = index;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Null on first creation, when the constructor's index is kept.
            if (savedInstanceState != null)
            {
                index = savedInstanceState.GetInt(IndexKey);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.evidence_poll_page, container, false);

            question = view.FindViewById<TextView>(Resource.Id.question);
            positionView = view.FindViewById<TextView>(Resource.Id.position);
            options = view.FindViewById<RadioGroup>(Resource.Id.evidence_poll_options);

            UpdateUI();

            return view;
        }

        private void UpdateUI()
        {
            var poll = ViewModel[index];
            // An index with no poll leaves the question and options empty.
            if (poll == null)
            {
                return;
            }

            question.Text = poll.Question;
            // The shown position is 1-based: index 0 shows "1".
            positionView.Text = (index + 1).ToString();

            // Clearing first means a repeated call never duplicates the buttons.
            options.RemoveAllViews();
            var choice = ViewModel.GetUserChose(index);
            foreach (var option in poll.Options ?? Array.Empty<Core.BusinessLogic.Poll.PollOption>())
            {
                // Each button needs a unique id, because RadioGroup tracks the single checked
                // button by id.
                var button = new RadioButton(Context) { Id = View.GenerateViewId(), Text = option.Caption };
                options.AddView(button);
                // Checked is set after the button joins the group, so the group knows which button
                // is checked.
                button.Checked = choice == option.Id;

                var optionId = option.Id;
                // Click fires only on a user tap, so setting Checked above never writes the choice
                // back; optionId is the value the lambda stores.
                button.Click += (sender, e) => ViewModel.SetUserChoise(index, optionId);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // Saved so OnCreate can restore which poll this page shows.
            outState.PutInt(IndexKey, index);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Left empty: the model is the evidence poll popup's, handed on through the adapter.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState) { }
    }
}
