/*
 * Declares a portrait-only screen bound to QuickLayoutViewModel whose window resizes for the soft
 * keyboard.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Nornetix.Core.Presentation.Cases.PostNewCase;

namespace Nornetix.UI.Droid.Activities.Cases.PostNewCase.IntegrationTests
{
    [Activity(Label = "QuickLayoutActivity", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    [NavigatableFragment(typeof(QuickLayoutViewModel), HostInActivity = true)]
    public class QuickLayoutActivity : ReactiveFragment<QuickLayoutViewModel>
    {
        public override View CreateView()
        {
            // The screen's content is a single blank View, so nothing visible is laid out.
            return new View(Context);
        }
    }
}
