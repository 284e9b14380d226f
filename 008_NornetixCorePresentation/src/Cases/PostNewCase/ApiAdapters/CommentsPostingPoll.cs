/*
 * Builds a PostingPoll for polls attached to comments, where only the poll adapter passed in does
 * real work. Each option gets an evidence collection whose items copy an existing item's Id and
 * Summary but use the NotSupported evidence adapter. It also gets a video collection whose four
 * factories all yield NotSupportedEvidenceVideo. Related questions and activation status likewise
 * use NotSupported adapters.
 */
using Nornetix.CrossCutting;
using Nornetix.Core.Presentation.Cases.PostNewCase.Models;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.ApiAdapters
{
    public class CommentsPostingPoll
    {
        public static PostingPoll Create(IApiPoll api)
        {
            return new PostingPoll(
                api,
                new PostingOptionCollection(
                    () => new PostingOption(
                        new PostingEvidenceCollection(
                            x => new PostingEvidence(
                                new NotSupportedApiPostingEvidence(),
                                x.Id,
                                x.Summary
                            )
                        ),
                        new AttacheableVideoCollection(
                            _ => new NotSupportedEvidenceVideo(),
                            _ => new NotSupportedEvidenceVideo(),
                            _ => new NotSupportedEvidenceVideo(),
                            _ => new NotSupportedEvidenceVideo()
                        )
                    )
                ), new PostingCaseRelatedQuestionCollection(() => new PostingCaseRelatedQuestion(new NotSupportedApiRelatedQuestion())),
                new NotSupportedActivationStatus());
        }
    }
}
