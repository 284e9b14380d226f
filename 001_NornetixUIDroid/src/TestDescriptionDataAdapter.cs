// Written from its callers (TestCodeConfirmationFragment, AvailableTestVersionsAdapter), which no
// file held: fills the qbank_initial_test_options view with one test version and its start
// button.
using System;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;

namespace Nornetix.UI.Droid
{
    public class TestDescriptionDataAdapter : Java.Lang.Object
    {
        private readonly TextView name;
        private readonly TextView details;
        private readonly Button start;
        private Func<Task> startTest;

        public TestDescriptionDataAdapter(View view)
        {
            name = view.FindViewById<TextView>(Resource.Id.qbank_test_name);
            details = view.FindViewById<TextView>(Resource.Id.qbank_test_details);
            start = view.FindViewById<Button>(Resource.Id.qbank_test_start);
            start.Click += Start_Click;
        }

        /// <summary>
        /// Shows the version's test name, its question count and time limit, and makes the start
        /// button run startTest.
        /// </summary>
        public void UpdateData(TestStartupVersion version, Func<Task> startTest)
        {
            this.startTest = startTest;

            var test = version.Test;
            name.Text = test.DisplayName;
            details.Text = test.HasTimeLimit
                ? $"{test.QuestionsCount} {Localizer.Localize("Questions")}, {test.TimeLimit}"
                : $"{test.QuestionsCount} {Localizer.Localize("Questions")}";
            start.Text = Localizer.Localize("Start_Test");
        }

        /// <summary>
        /// The button stays disabled while the test starts, so one tap starts one run; a failure
        /// goes to the shared exception handler.
        /// </summary>
        private async void Start_Click(object sender, EventArgs e)
        {
            if (startTest == null)
                return;

            start.Enabled = false;
            try
            {
                await startTest();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, true);
            }
            finally
            {
                start.Enabled = true;
            }
        }
    }
}
