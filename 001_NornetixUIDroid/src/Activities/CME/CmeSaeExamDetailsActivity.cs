/*
 * Shows one exam's tracker row and a run button for CmeSaeExamDetailsModel. The row and the button
 * label are filled only when the view model is already loaded; otherwise the button stays disabled
 * with its layout text. A click hands the work to the view model's RunOrView and keeps the button
 * disabled until that call returns.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Groups;
using Nornetix.Core.Presentation.Groups.Steps;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Adapters.CME;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// One exam of a CME program, as its tracker row shows it, and the button that starts (or
    /// resumes, or retakes) its run, or opens a passed exam for review.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "CmeSaeExamDetailsActivity")]
    [NavigatableActivity(typeof(CmeSaeExamDetailsModel))]
    public class CmeSaeExamDetailsActivity : BaseViewModelActivity<CmeSaeExamDetailsModel>
    {
        /// <summary>
        /// Kept as a field so OnDestroy can detach the same handler that OnCreate attached.
        /// </summary>
        private Button run;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cme_exam_details);

            CreateToolbar();
            CustomToolbar.SetMenuVisible(false);
            CustomToolbar.Title = ViewModel.Test?.Title;

            var row = new CmeExamItemView(this);
            FindViewById<FrameLayout>(Resource.Id.cme_exam_row).AddView(row);
            run = FindViewById<Button>(Resource.Id.cme_exam_run);

            if (ViewModel.IsLoaded)
            {
                row.Set(TrackerItemViewModel.Exam(ViewModel.Test));
                // Only a test that is both completed and succeeded gets Review. A test that is not
                // completed, or completed but not succeeded, gets Start_Test.
                run.Text = Localizer.Localize(ViewModel.Test.Completed && ViewModel.Test.Succeed ? "Review" : "Start_Test");
            }

            run.Enabled = ViewModel.IsLoaded;
            run.Click += Run_Click;
        }

        protected override void OnDestroy()
        {
            // Detaching the handler stops the button from holding a reference to the destroyed
            // activity.
            run.Click -= Run_Click;
            base.OnDestroy();
        }

        private async void Run_Click(object sender, EventArgs e)
        {
            // Disabling during the await means taps are not delivered while RunOrView is still
            // running.
            run.Enabled = false;
            await ViewModel.RunOrView();
            run.Enabled = true;
        }
    }
}
