using Android.App;
using Nornetix.Core.Presentation;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Activities
{
    /// <summary>
    /// The launcher: shows LaunchViewModel, which routes to sign-in or the start page.
    /// </summary>
    [Activity(Label = "Nornetix", MainLauncher = true, NoHistory = true)]
    public class LaunchActivity : BaseViewModelActivity<LaunchViewModel>
    {
    }
}
