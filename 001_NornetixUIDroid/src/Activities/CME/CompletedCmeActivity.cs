/*
 * Portrait, single-top activity that reuses the CME dashboard base and supplies the
 * completed-exams view model and a localized title.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Groups;

namespace Nornetix.UI.Droid.Activities.CME
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, Label = "CompletedCmeActivity")]
    public class CompletedCmeActivity : BaseCmeDashboardActivity
    {
        public CompletedCmeActivity()
        {
        }

        /// <summary>
        /// The Xamarin runtime uses this constructor to wrap an existing Java instance, and it
        /// passes the handle straight to the base.
        /// </summary>
        public CompletedCmeActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Ignores the saved state and asks the shared factory for the completed exams view model.
        /// </summary>
        protected override CmeMyExamsViewModel InitializeViewmodel(Bundle savedInstanceState)
        {
            return ViewModelFactory.Instance.CompletedSaeExams();
        }

        protected override string CmeTitle => Localizer.Localize("MenuCompletedSae");
    }
}
