/*
 * Shows a case-vote activity item in a PoCL tracker list: the case title, specialty colour and
 * header icon, the first evidence article if there is one, and the poll question with its first
 * vote tally. Initialize must run before UpdateData, because it finds the subviews, creates the
 * nested evidence holder and attaches the click handlers. UpdateData stores the cast model in
 * typedModel, which Case_Click later reads. Both clicks go through a navigation service resolved
 * from the object factory at construction: a tap on the evidence opens that article, and a tap on
 * the row opens the case.
 */
using System;
using System.Linq;

using Android.Views;
using Android.Widget;

using Nornetix.Core.BusinessLogic.Groups;
using Nornetix.Core.Data.Common;
using Nornetix.Core.Presentation;
using Nornetix.Core.Presentation.Common;
using Nornetix.Core.Presentation.Extensions;
using Nornetix.CrossCutting;
using Nornetix.UI.Droid.Adapters.Evidence;
using Nornetix.UI.Droid.Framework;
using Nornetix.UI.Droid.Helpers;

namespace Nornetix.UI.Droid.Adapters.CME.PoCL
{
    public class PoCLTrackerCaseViewHolder : PoclActivityItemViewHolder
    {
        private EvidenceViewHolder evidenceViewHolder;

        private ProgressBar percentageBar;
        private TextView question;
        private TextView answerLabel;
        private TextView answerPercentage;
        private Core.Presentation.INavigationService navigationService;
        private Core.BusinessLogic.Groups.CaseVoteWithEvidenceActivityItem typedModel;

        public PoCLTrackerCaseViewHolder()
        {
            // Resolved once per holder, so every later click uses the same service instance.
            navigationService = ObjectFactory.Instance.Get<Core.Presentation.INavigationService>();
        }

        public override void Initialize(View view)
        {
            base.Initialize(view);
            percentageBar = view.FindViewById<ProgressBar>(Resource.Id.Percentage);
            question = view.FindViewById<TextView>(Resource.Id.Question);
            answerLabel = view.FindViewById<TextView>(Resource.Id.AnswerLabel);
            answerPercentage = view.FindViewById<TextView>(Resource.Id.AnswerPercentage);
            evidenceViewHolder = new EvidenceViewHolder();
            evidenceViewHolder.Initialize(view.FindViewById(Resource.Id.Evidence));
            // The evidence handler is attached to the nested view and the case handler to the
            // whole row.
            evidenceViewHolder.mainView.Click += Evidence_Click;
            view.Click += Case_Click;
        }

        public override void UpdateData(PoclActivityItem model)
        {
            base.UpdateData(model);
            // The model must be a CaseVoteWithEvidenceActivityItem; with any other type the `as`
            // cast yields null and the next line throws.
            this.typedModel = model as CaseVoteWithEvidenceActivityItem;
            headerTitle.Text = typedModel.CaseTitle;
            SetSpecialtyColor(this.typedModel.CaseSpecialty?.Id);
            SetHeaderIcon(ItemType.Case);

            // When there is no evidence, the evidence view is hidden.
            if (typedModel.Evidences != null && typedModel.Evidences.Any())
            {
                evidenceViewHolder.mainView.Visibility = ViewStates.Visible;
                // Only the first evidence item is shown, however many the list holds.
                evidenceViewHolder.UpdateData(this.typedModel.Evidences.FirstOrDefault());
            }
            else
            {
                evidenceViewHolder.mainView.Visibility = ViewStates.Gone;
            }

            // Only the first vote is used, and its label is paired with the first option's text.
            // For example, Count 3, Total 12 and PrecisePercentage 66.7 give the label "Text
            // (3/12)", a bar at 66, because the int cast truncates, and the text "67%", because
            // the "0" format rounds.
            var voting = typedModel.Poll?.Voting?.Votes?.FirstOrDefault();   
            question.Text = typedModel.Poll?.Definition?.Question;
            if (voting != null)
            {
                answerLabel.Text = $"{typedModel.Poll?.Definition?.Options?.FirstOrDefault()?.Text} ({voting.Count}/{voting.Total})";
                percentageBar.Progress = (int)voting.PrecisePercentage;
                answerPercentage.Text = $"{voting.PrecisePercentage:0}%";
            }
            else
            {
                // Holders are rebound to other items, so every field is reset here; otherwise the
                // bar and percentage from an earlier item with votes would stay visible.
                percentageBar.Progress = 0;
                answerPercentage.Text = string.Empty;
                answerLabel.Text = typedModel.Poll?.Definition?.Options?.FirstOrDefault()?.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            this.evidenceViewHolder.mainView.Click -= Evidence_Click;
            base.Dispose(disposing);
        }

        private void Evidence_Click(object sender, EventArgs e)
        {
            // Opens whatever article the evidence holder received at its last UpdateData.
            this.navigationService.ShowArticle(this.evidenceViewHolder.Model);
        }

        private void Case_Click(object sender, EventArgs e)
        {
            // The link is built from the case GUID and title captured at the last bind.
            this.navigationService.ShowCase(new ObjectLink(this.typedModel.CaseGuid, this.typedModel.CaseTitle));
        }
    }
}
