/*
 * Reads the lookup options for a test purpose and counts the matching content; every result is
 * nullable, so callers must handle null.
 */
using Nornetix.Core.Data.Common.Lookup;
using Nornetix.Core.Data.Qbank.Construction;
using Nornetix.Core.Data.Qbank.Lookup;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public interface IQuestionLookupService
    {
        Task<ContentLookupOptions?> GetAvailableOptions(TestPurpose purpose);

        Task<ContentCounting?> Count(QuestionsLookup lookup);

        Task<ContentCounting?> Count(QuestionsLookup lookup, CancellationToken ct);
    }
}
