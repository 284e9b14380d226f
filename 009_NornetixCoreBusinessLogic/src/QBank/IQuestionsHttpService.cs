/*
 * Pages through the questions linked to a topic, with an optional QuestionScope.
 */
using Nornetix.Core.Data.Common;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public interface IQuestionsHttpService
    {
        Task<TakeResult<LinkedQuestion>> GetTopicQuestions(Tenant tenant, string topicId, TakeOptions options, QuestionScope? scope, CancellationToken ct);
    }
}
