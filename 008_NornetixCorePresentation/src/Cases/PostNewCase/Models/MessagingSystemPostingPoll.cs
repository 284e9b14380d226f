/*
 * Builds a PostingPoll in which only the given IApiPoll does real work. Every nested part gets a
 * NotSupported implementation: evidence, videos, related questions and activation status. These
 * complete their saves at once and report no data.
 */
using Nornetix.Core.Data.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class MessagingSystemPostingPoll
    {
        public static PostingPoll Create(IApiPoll api) =>
            new(
                api,
                new PostingOptionCollection(
                    () =>
                        new PostingOption(
                            new PostingEvidenceCollection(
                                tuple => new PostingEvidence(
                                    new NotSupportedApiPostingEvidence(),
                                    tuple.Id,
                                    tuple.Summary)),
                            new AttacheableVideoCollection(
                                _ => new NotSupportedEvidenceVideo(),
                                _ => new NotSupportedEvidenceVideo(),
                                _ => new NotSupportedEvidenceVideo(),
                                _ => new NotSupportedEvidenceVideo())
                        )
                ),
                new PostingCaseRelatedQuestionCollection(
                    () => new PostingCaseRelatedQuestion(
                        new NotSupportedApiRelatedQuestion()
                    )
                ),
                new NotSupportedActivationStatus()
            );
    }
}
