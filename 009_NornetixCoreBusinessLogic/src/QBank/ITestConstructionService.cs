/*
 * Creates a personal test from a definition and returns a string, or picks a given count of
 * practice questions that match a filter.
 */
using Nornetix.Core.BusinessLogic.QBank.Lookup;
using Nornetix.Core.BusinessLogic.QBank.TestConstruction;

namespace Nornetix.Core.BusinessLogic.QBank
{
    public interface ITestConstructionService
    {
        Task<string> CreatePersonalTest(PersonalTestDefinition definition);

        Task<IEnumerable<Question>> GetQuestionsForPersonalPractice(QuestionsFilter filter, int count);
    }
}
