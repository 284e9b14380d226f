/*
 * Serves a test that has already been taken: GetAnswers returns the array given at construction,
 * and Start, Submit and Answer each throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.QBank;

namespace Nornetix.Core.BusinessLogic
{
    public class TakenTestExecutionEngine : ITestExecutionEngine
    {
        private readonly QuestionAnswer[] _answers;

        public TakenTestExecutionEngine(QuestionAnswer[] answers) { _answers = answers; }

        public Task<UserTest> Start()
        {
            throw new InvalidOperationException();
        }

        public Task<UserTest> Submit()
        {
            throw new InvalidOperationException();
        }

        public Task Answer(Question question, int answer)
        {
            throw new InvalidOperationException();
        }

        public Task<IEnumerable<QuestionAnswer>> GetAnswers()
        {
            // Returns the stored array itself, so callers share it with this engine.
            return Task.FromResult<IEnumerable<QuestionAnswer>>(_answers);
        }
    }
}
