/*
 * Follows the same pattern as the submit screen, but with SubjectSelection and the
 * TriggerEvaluation command. The members group is filled once the view model is loaded, and the
 * trigger button is hidden while IsBusy is set.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster
{
    /// <summary>
    /// A faculty member picks the member to evaluate for a month; the button creates the
    /// evaluation, which then opens in place of this screen.
    /// </summary>
    [NavigatableActivity(typeof(TriggerEvaluationViewModel))]
    [Activity(Label = "TriggerEvaluationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TriggerEvaluationActivity : BaseViewModelActivity<TriggerEvaluationViewModel>
    {
        LinearLayout content;
        RadioGroup members;
        Button trigger;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.evalmaster_trigger);

            this.content = this.FindViewById<LinearLayout>(Resource.Id.content);
            this.members = this.FindViewById<RadioGroup>(Resource.Id.evalmaster_members);
            this.trigger = this.FindViewById<Button>(Resource.Id.evalmaster_trigger);
            // The button shows the same Title as the toolbar.
            this.trigger.Text = this.ViewModel.Title;

            this.CreateToolbar();
            this.CustomToolbar.SetMenuVisible(false);
            this.CustomToolbar.Title = this.ViewModel.Title;

            this.FindViewById<TextView>(Resource.Id.evalmaster_period).Text = this.ViewModel.Period;
            // The prompt is the subject selection's Name, read once and not bound.
            this.FindViewById<TextView>(Resource.Id.evalmaster_prompt).Text = this.ViewModel.SubjectSelection.Name;

            this.Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                                 .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            this.Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                                 .WhenSourceChanges(() => EvalmasterMemberChoice.Fill(members, ViewModel.SubjectSelection)));
            this.Bindings.Add(this.SetBinding(() => ViewModel.IsBusy)
                                 .WhenSourceChanges(() => trigger.Visibility = ViewModel.IsBusy ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible));
            this.Bindings.Add(this.trigger.SetCommandEx(ViewModel.TriggerEvaluation));
        }

        protected override void OnDestroy()
        {
            this.Bindings.Clear();

            base.OnDestroy();
        }
    }
}
