/*
 * Inflates the evaluation layout, localizes the three buttons and sets the toolbar title. It then
 * binds the load state, the loaded flag, the busy flag and the three commands. When IsLoaded
 * changes, ShowEvaluation rebuilds the criteria: a title and a radio group of every score for each
 * criterion, with checked states read from ViewModel.Results.Scoring. Clicks write back into that
 * dictionary, which is where the selections are kept. While busy, all three buttons are disabled
 * together.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using GalaSoft.MvvmLight.Helpers;
using Nornetix.Core.BusinessLogic.Account;
using Nornetix.Core.BusinessLogic.Evalmaster;
using Nornetix.Core.Infrastructure.Localization;
using Nornetix.Core.Presentation.Evalmaster;
using Nornetix.Shared.Helpers;
using Nornetix.UI.Droid.Activities.Base;
using Nornetix.UI.Droid.Extensions;

namespace Nornetix.UI.Droid.Features.PASS.Activities.Evalmaster
{
    /// <summary>
    /// One monthly evaluation: who asked for it and its month, each criterion with its scores (a
    /// tap scores the criterion in the results), then submit, save as a draft or decline.
    /// </summary>
    [NavigatableActivity(typeof(EvaluationViewModel))]
    [Activity(Label = "EvaluationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EvaluationActivity : BaseViewModelActivity<EvaluationViewModel>
    {
        LinearLayout content;
        LinearLayout criteria;
        Button submit;
        Button save;
        Button decline;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.evalmaster_evaluation);

            this.content = this.FindViewById<LinearLayout>(Resource.Id.content);
            this.criteria = this.FindViewById<LinearLayout>(Resource.Id.evalmaster_criteria);
            this.submit = this.FindViewById<Button>(Resource.Id.evalmaster_submit);
            this.submit.Text = Localizer.Localize("Submit");
            this.save = this.FindViewById<Button>(Resource.Id.evalmaster_save);
            this.save.Text = Localizer.Localize("Save");
            this.decline = this.FindViewById<Button>(Resource.Id.evalmaster_decline);
            this.decline.Text = Localizer.Localize("Decline");

            this.CreateToolbar();
            this.CustomToolbar.SetMenuVisible(false);
            this.CustomToolbar.Title = this.ViewModel.Title;

            this.Bindings.Add(this.SetBinding(() => ViewModel.Load.State)
                                 .WhenSourceChanges(() => content.ShowStateOf(ViewModel.Load)));
            this.Bindings.Add(this.SetBinding(() => ViewModel.IsLoaded)
                                 .WhenSourceChanges(ShowEvaluation));
            this.Bindings.Add(this.SetBinding(() => ViewModel.Busy)
                                 .WhenSourceChanges(() => submit.Enabled = save.Enabled = decline.Enabled = !ViewModel.Busy));
            this.Bindings.Add(this.submit.SetCommandEx(ViewModel.Submit),
                              this.save.SetCommandEx(ViewModel.Save),
                              this.decline.SetCommandEx(ViewModel.Decline));
        }

        protected override void OnDestroy()
        {
            this.Bindings.Clear();

            base.OnDestroy();
        }

        void ShowEvaluation()
        {
            var evaluation = ViewModel.Evaluation;
            // With no evaluation yet, the screen is left as it is until the next IsLoaded change.
            if (evaluation == null)
            {
                return;
            }

            this.FindViewById<TextView>(Resource.Id.evalmaster_period).Text = ViewModel.Period;
            this.FindViewById<TextView>(Resource.Id.evalmaster_sender).Text = evaluation.Sender?.User?.GetQualifiedName();

            // Cleared first, so that calling this again does not duplicate the criteria.
            this.criteria.RemoveAllViews();
            // Missing metadata becomes empty arrays: no criteria are shown, or criteria are shown
            // with empty groups.
            var scores = evaluation.Metadata?.Scores ?? new Score[0];
            foreach (var criterion in evaluation.Metadata?.Criteria ?? new Criterion[0])
            {
                this.criteria.AddView(new TextView(this) { Text = criterion.Title });

                // Each criterion has its own group, so choosing a score under one does not clear
                // another.
                var group = new RadioGroup(this);
                foreach (var score in scores)
                {
                    var button = new RadioButton(this)
                    {
                        Text = score.Title,
                        Checked = ViewModel.Results.Scoring.TryGetValue(criterion.Id, out var scored) && scored == score.Id
                    };
                    // The indexer adds or replaces the entry, so picking another score overwrites
                    // the earlier one. Each lambda captures its own iteration's criterion and
                    // score.
                    button.Click += (sender, e) => ViewModel.Results.Scoring[criterion.Id] = score.Id;
                    group.AddView(button);
                }

                this.criteria.AddView(group);
            }
        }
    }
}
