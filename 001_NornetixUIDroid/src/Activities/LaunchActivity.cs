using System;
using Android.App;
using Android.Content;
using Android.OS;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.AppLinks;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Activities.Base;

namespace Nornetix.UI.Droid.Activities
{
    /// <summary>
    /// The launcher: shows LaunchViewModel, which routes to sign-in or the start page. It also takes
    /// the sites' links (and the web2app redirect's) that the device hands to the app: a link goes to
    /// IWebLinksHandler, which opens its page, in place of the start page.
    /// </summary>
    [Activity(Label = "Nornetix", MainLauncher = true, NoHistory = true)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, AutoVerify = true,
        DataSchemes = new[] { "https", "http" }, DataHosts = new[] { "step1.qbank.example", "step2.qbank.example", "www.surgery.example" })]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, AutoVerify = true,
        DataSchemes = new[] { "https", "http" }, DataHost = "api.app-portal.example", DataPathPrefix = "/web2app")]
    public class LaunchActivity : BaseViewModelActivity<LaunchViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A link opening the app anew (a new task) opens its page as the root.
            if (Intent.Action == Intent.ActionView && Intent.Data != null
                && ObjectFactory.Instance.Get<IWebLinksHandler>().Handle(new WebLink { Url = new Uri(Intent.DataString), AppLaunch = Intent.Flags.HasFlag(ActivityFlags.NewTask) }))
            {
                Finish();
            }
        }
    }
}
