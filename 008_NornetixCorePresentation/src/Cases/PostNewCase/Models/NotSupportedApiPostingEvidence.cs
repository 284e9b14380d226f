/*
 * Posting-evidence API that does nothing: Save completes at once and FetchEvidence completes
 * without fetching.
 */
using Nornetix.Core.Presentation.Common.Methods;
using Nornetix.Core.BusinessLogic.Evidence;

namespace Nornetix.Core.Presentation.Cases.PostNewCase.Models
{
    using Evidence = Nornetix.Core.Data.Cases.PostNewCase.Evidence;

    public class NotSupportedApiPostingEvidence : IApiPostingEvidence
    {
        /// <summary>
        /// Unlike the related-question version, Data starts as an empty Evidence rather than null.
        /// </summary>
        public Evidence Data { get; set; } = new();

        public IAsyncMethod Save() => IAsyncMethod.Create();

        public IAsyncMethod<EvidenceItem> FetchEvidence() => IAsyncMethod.Create<EvidenceItem>();
    }
}
