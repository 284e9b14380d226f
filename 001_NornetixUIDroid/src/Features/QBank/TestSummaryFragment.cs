using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager2.Widget;
using Nornetix.Core.Presentation.QBank.TestExecution;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// The page after the last question while the test runs: how many questions are answered, and
    /// the submit button. Its model is the run of the parent fragment, which owns its lifecycle.
    /// </summary>
    public class TestSummaryFragment : BaseFragment
    {
        private TextView answeredLabel;
        private TextView unansweredLabel;
        private Button submitButton;

        public TestRunViewModel ViewModel => (ParentFragment as IViewModelHost<TestRunViewModel>)?.ViewModel;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_test_summary, container, false);

            answeredLabel = view.FindViewById<TextView>(Resource.Id.summary_answered);
            unansweredLabel = view.FindViewById<TextView>(Resource.Id.summary_unanswered);
            submitButton = view.FindViewById<Button>(Resource.Id.button_submit);
            submitButton.Click += SubmitButton_Click;

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Answers change on the question pages, so the counts are read each time the page
            // shows.
            var questions = ViewModel.Test.Questions;
            var answered = questions.Count(q => q.Answer != null);

            answeredLabel.Text = $"Answered: {answered} of {questions.Count}";
            unansweredLabel.Text = $"Unanswered: {questions.Count - answered}";
            submitButton.Enabled = !ViewModel.Test.IsCompleted;
        }

        private async void SubmitButton_Click(object sender, EventArgs e)
        {
            submitButton.Enabled = false;
            await ViewModel.Submit();

            if (ViewModel.Test.IsCompleted)
            {
                // Completion gives every page a new id, so the pager drops this page and builds the
                // result page in its place.
                ParentFragment?.View?.FindViewById<ViewPager2>(Resource.Id.pager)?.Adapter?.NotifyDataSetChanged();
            }
            else
            {
                submitButton.Enabled = true;
            }
        }
    }
}
