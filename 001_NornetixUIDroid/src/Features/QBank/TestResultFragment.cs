using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nornetix.Core.Presentation.QBank.TestExecution;

namespace Nornetix.UI.Droid.Features.QBank
{
    /// <summary>
    /// The page after the last question once the test is completed: the score and the counts, and
    /// for the user's own tests restart and delete. Its model is the run of the parent fragment.
    /// </summary>
    public class TestResultFragment : BaseFragment
    {
        public TestRunViewModel ViewModel => (ParentFragment as IViewModelHost<TestRunViewModel>)?.ViewModel;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_test_result, container, false);

            // The summary comes with the completed test; without one the counts stay empty.
            var summary = ViewModel.Test.Test.Summary;
            if (summary != null)
            {
                view.FindViewById<TextView>(Resource.Id.result_score).Text = $"{summary.PercentCorrect}%";
                view.FindViewById<TextView>(Resource.Id.result_correct).Text = $"Correct: {summary.Correct} of {summary.Total}";
                view.FindViewById<TextView>(Resource.Id.result_incorrect).Text = $"Incorrect: {summary.Incorrect}";
                view.FindViewById<TextView>(Resource.Id.result_unanswered).Text = $"Unanswered: {summary.Unanswered}";
            }

            var restartButton = view.FindViewById<Button>(Resource.Id.button_restart);
            var deleteButton = view.FindViewById<Button>(Resource.Id.button_delete);
            if (ViewModel.IsTestmodificationEnabled())
            {
                restartButton.Visibility = ViewStates.Visible;
                deleteButton.Visibility = ViewStates.Visible;
                restartButton.Click += async (sender, e) => await ViewModel.Restart();
                deleteButton.Click += async (sender, e) => await ViewModel.Delete();
            }

            return view;
        }
    }
}
