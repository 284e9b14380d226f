/*
 * Uses the same index scheme as the voting page, saved and restored through the bundle, but shows
 * one line per option: its caption and a whole-number percentage. Nothing is drawn when the poll
 * or its results are absent, and the question stays blank too. An option with no matching result,
 * or whose total is zero, shows 0%.
 */
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.Poll;

namespace Nornetix.UI.Droid.Fragments.EvidencePoll
{
    /// <summary>
    /// One answered evidence poll: its question and, per option, the share of the votes it got.
    /// </summary>
    public class EvidencePollResultPageFragment : NotPayloadedViewModelFragment<PollViewModel>
    {
        private const string IndexKey = "index";

        private int index;
        private TextView question;
        private LinearLayout resultsList;

        public EvidencePollResultPageFragment()
        {
        }

        public EvidencePollResultPageFragment(PollViewModel viewModel, int index) : base(viewModel)
        {
            this.index = index;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // Restores the index after recreation, when the parameterless constructor was
                // used.
                index = savedInstanceState.GetInt(IndexKey);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.evidence_poll_result_page, container, false);

            question = view.FindViewById<TextView>(Resource.Id.question);
            resultsList = view.FindViewById<LinearLayout>(Resource.Id.evidence_poll_results_list);

            UpdateUI();

            return view;
        }

        private void UpdateUI()
        {
            var poll = ViewModel[index];
            // Both a missing poll and a poll without results leave the page blank.
            if (poll?.Results == null)
            {
                return;
            }

            question.Text = poll.Question;

            resultsList.RemoveAllViews();
            // Null options become an empty array, so no lines are added.
            foreach (var option in poll.Options ?? new Core.BusinessLogic.Poll.PollOption[0])
            {
                // Count / Total is the option's share of the poll's votes, e.g. 3 of 12 gives 25%.
                var result = poll.Results.FirstOrDefault(x => x.OptionId == option.Id);
                // Integer division truncates, e.g. 1 of 3 gives 33, not 33.3. A zero total is
                // guarded so it gives 0 instead of dividing by zero.
                var percent = result != null && result.Total > 0 ? result.Count * 100 / result.Total : 0;

                // One plain TextView per option, in the options' order, not the results' order.
                resultsList.AddView(new TextView(Context) { Text = $"{option.Caption} {percent}%" });
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // Saved so a recreated page finds the same poll.
            outState.PutInt(IndexKey, index);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Left empty: the model is the evidence poll popup's, handed on through the adapter.
        /// </summary>
        protected override void RecreateViewModelFromState(Bundle savedInstanceState) { }
    }
}
