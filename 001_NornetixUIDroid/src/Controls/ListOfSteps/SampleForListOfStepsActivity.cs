/*
 * Shows a portrait screen for SampleForListOfStepsViewModel. It inflates its layout, finds the
 * sample steps view and initializes that view with the activity's view model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Nornetix.Core.Presentation.Common.ListOfSteps.Sample;
using Nornetix.UI.Droid.Activities.Base;
using System.Reactive.Disposables;

namespace Nornetix.UI.Droid.Controls.ListOfSteps
{
    [Activity(Label = "QuickLayoutActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    [NavigatableActivity(typeof(SampleForListOfStepsViewModel))]
    public class SampleForListOfStepsActivity : BaseViewModelActivity<SampleForListOfStepsViewModel>
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SampleForListOfStepsActivity_layout);

            var view = FindViewById<SampleForListOfStepsView>(Resource.Id.sample);
            var subscriptions = new CompositeDisposable();

            // It passes a null style and a cell width of 150, which is wider than the 87 default
            // in PostNewCaseListOfStepsView.
            view.Initialize(this, ViewModel, subscriptions, null, 150f);
        }
    }
}
