/*
 * Sets up the CME menu: three buttons, each given a localized title and a click action. Active SAE
 * and POCL open through the navigation service taken from the object factory, while completed SAE
 * starts CompletedCmeActivity directly.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation;
using Nornetix.CrossCutting;

namespace Nornetix.UI.Droid.Activities.CME
{
    /// <summary>
    /// The CME menu opened from the profile: active SAE exams, completed SAE exams and the POCL tracker.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Label = "CMEMenuActivity")]
    public class CMEMenuActivity : BaseActivity
    {
        public CMEMenuActivity()
        {
        }

        public CMEMenuActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_cme_menu);

            // The service is looked up once here and reused by the two lambdas below that need it.
            var navigation = ObjectFactory.Instance.Get<INavigationService>();
            Bind(Resource.Id.cme_menu_active_sae, "MenuActiveSae", title => navigation.ShowSae(title));
            Bind(Resource.Id.cme_menu_completed_sae, "MenuCompletedSae", title => StartActivity(new Intent(this, typeof(CompletedCmeActivity))));
            Bind(Resource.Id.cme_menu_pocl, "MenuPocl", title => navigation.ShowPocl());
        }

        private void Bind(int id, string titleId, Action<string> open)
        {
            var button = FindViewById<Button>(id);
            button.Text = Localizer.Localize(titleId);
            // The handler reads button.Text when the click happens, so ShowSae receives the
            // localized title, not the resource key.
            button.Click += (s, e) => open(button.Text);
        }
    }
}
