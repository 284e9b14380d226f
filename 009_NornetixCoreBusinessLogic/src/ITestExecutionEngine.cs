/*
 * Declares running a user test: start it, answer questions with an integer choice, read back the
 * answers and submit.
 */
using Nornetix.Core.BusinessLogic.QBank;

namespace Nornetix.Core.BusinessLogic;

public interface ITestExecutionEngine
{
    Task<UserTest> Start();

    Task<UserTest> Submit();

    Task Answer(Question question, int answer);

    Task<IEnumerable<QuestionAnswer>> GetAnswers();
}
