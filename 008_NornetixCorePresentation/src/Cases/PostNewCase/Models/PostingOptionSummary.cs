/*
 * Keeps the evidence summary from the latest posted evidence and pushes its average scores for and
 * against into an option view model.
 */
namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using System;
    using System.Reactive.Subjects;
    using Data.Cases.PostNewCase;

    public class PostingOptionSummary
    {
        private EFootprintEvidenceSummary summary;
        private readonly Subject<PostingOptionSummary> changed = new Subject<PostingOptionSummary>();

        public IObservable<PostingOptionSummary> Changed => this.changed;

        public void ReadDataFrom(Evidence postedEvidenceReference)
        {
            this.summary = postedEvidenceReference.Summary;
            // Changed fires on every read, even when the summary is null or unchanged.
            this.changed.OnNext(this);
        }

        public void WriteDataInto(OptionDetailsViewModel viewModel)
        {
            // With no summary, only HasSummary is set to false, and the score subjects keep their
            // earlier values.
            if (this.summary == null)
            {
                viewModel.HasSummary.OnNext(false);
                return;
            }

            viewModel.HasSummary.OnNext(true);
            viewModel.ScoreFor.OnNext(new(this.summary.AverageEvidenceValueFor));
            viewModel.ScoreAgainst.OnNext(new(this.summary.AverageEvidenceValueAgainst));
        }
    }
}
