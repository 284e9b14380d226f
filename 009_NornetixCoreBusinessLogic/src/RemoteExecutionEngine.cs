/*
 * Runs a test against the question bank service: each call forwards to the service with the test
 * code given at construction. No answers or results are kept here, so state and scoring live with
 * the service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.QBank;

namespace Nornetix.Core.BusinessLogic
{
    public class RemoteExecutionEngine : ITestExecutionEngine
    {
        private readonly IQBankService _service;
        private readonly string _testcode;

        public RemoteExecutionEngine(IQBankService service, string testcode)
        {
            _service = service;
            _testcode = testcode;
        }

        public async Task<UserTest> Start()
        {
            return await _service.StartTest(_testcode);
        }

        public async Task<UserTest> Submit()
        {
            return await _service.SubmitTest(_testcode);
        }

        public async Task Answer(Question question, int answer)
        {
            await _service.MakeAnswer(_testcode, question.QuestionReference, answer);
        }

        public async Task<IEnumerable<QuestionAnswer>> GetAnswers()
        {
            return await _service.GetAnswers(_testcode);
        }
    }
}
