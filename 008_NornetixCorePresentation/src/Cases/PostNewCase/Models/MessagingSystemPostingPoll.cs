using Nornetix.Core.Data.Cases.PostNewCase;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    public class MessagingSystemPostingPoll
    {
        /// <summary>
        /// Only the poll itself goes through the given API. Evidence, videos, related questions and
        /// activation are backed by the no-op NotSupported types.
        /// </summary>
        public static PostingPoll Create(IApiPoll api) =>
            new(
                api: api,
                options: new PostingOptionCollection(
                    factory: () =>
                        new PostingOption(
                            evidences: new PostingEvidenceCollection(
                                factory: tuple => new PostingEvidence(
                                    new NotSupportedApiPostingEvidence(),
                                    tuple.optionFid,
                                    tuple.option)),
                            videos: new AttacheableVideoCollection(
                                localVideoFactory: _ => new NotSupportedEvidenceVideo(),
                                youtubeVideoFactory: _ => new NotSupportedEvidenceVideo(),
                                vimeoVideoFactory: _ => new NotSupportedEvidenceVideo(),
                                tusVideoFactory: _ => new NotSupportedEvidenceVideo())
                        )
                ),
                relatedQuestions: new PostingCaseRelatedQuestionCollection(
                    factory: () => new PostingCaseRelatedQuestion(
                        api: new NotSupportedApiRelatedQuestion()
                    )
                ),
                activationStatus: new NotSupportedActivationStatus()
            );
    }
}
