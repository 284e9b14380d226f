/*
 * Inflates the submit layout, localizes the button and sets the toolbar title, period and prompt
 * once. It binds the load state to the content area and fills the member radio group from
 * RecipientSelection when IsLoaded changes. The submit button is hidden while busy and runs the
 * Submit command.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster
{
    /// <summary>
    /// A resident picks whom to evaluate for a month (faculty, resident or anyone, as the
    /// dashboard's item says) and submits; the dashboard then shows the new evaluation.
    /// </summary>
    [NavigatableActivity(typeof(SubmitEvaluationViewModel))]
    [Activity(Label = "SubmitEvaluationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SubmitEvaluationActivity : BaseViewModelActivity<SubmitEvaluationViewModel>
    {
        LinearLayout content;
        RadioGroup members;
        Button submit;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.evalmaster_submit);

            this.content = this.FindViewById<LinearLayout>(Resource.Id.content);
            this.members = this.FindViewById<RadioGroup>(Resource.Id.evalmaster_members);
            this.submit = this.FindViewById<Button>(Resource.Id.evalmaster_submit);
            this.submit.Text = Localizer.Localize("Submit");

            this.CreateToolbar();
            this.CustomToolbar.SetMenuVisible(false);
            this.CustomToolbar.Title = this.ViewModel.Title;

            // Period and prompt are read once at creation and are not bound, so later changes to
            // them are not shown.
            this.FindViewById<TextView>(Resource.Id.evalmaster_period).Text = this.ViewModel.Period;
            this.FindViewById<TextView>(Resource.Id.evalmaster_prompt).Text = this.ViewModel.RecipientSelection.Name;

            this.Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                                 .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            this.Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                                 .WhenSourceChanges(() => EvalmasterMemberChoice.Fill(members, ViewModel.RecipientSelection)));
            this.Bindings.Add(this.SetBinding(() => ViewModel.Busy)
                                 .WhenSourceChanges(() => submit.Visibility = ViewModel.Busy ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible));
            this.Bindings.Add(this.submit.SetCommandEx(ViewModel.Submit));
        }

        protected override void OnDestroy()
        {
            // Clearing the bindings stops them from updating the views of a destroyed activity.
            this.Bindings.Clear();

            base.OnDestroy();
        }
    }
}
