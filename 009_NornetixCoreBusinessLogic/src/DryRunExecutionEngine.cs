/*
 * Runs a practice test locally: questions come from the question bank service once at start, while
 * answers are kept in memory and scored here instead of being sent back. Start must run first
 * because it loads the questions and sets the start time that Submit and BuildSummary depend on.
 * Answer and GetAnswers can be called in between, and both work on the same answer map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Nornetix.Core.BusinessLogic.QBank;
using Nornetix.Core.Data.QBank;

namespace Nornetix.Core.BusinessLogic
{
    public class DryRunExecutionEngine : ITestExecutionEngine
    {
        private readonly IQBankService _service;
        private readonly string _testcode;
        private readonly TestDryRunOptions _options;

        private DateTime _started;
        /// <summary>
        /// Set by Start; Submit and BuildSummary read it with the null-forgiving operator, so they
        /// rely on Start having completed.
        /// </summary>
        private TestDryRun? _data;

        /// <summary>
        /// Keyed by question reference, so answering the same question again overwrites the earlier
        /// choice and each question counts once in the summary.
        /// </summary>
        private readonly IDictionary<string, int> _answers = new Dictionary<string, int>();

        public DryRunExecutionEngine(IQBankService service, string testcode, TestDryRunOptions options)
        {
            _service = service;
            _testcode = testcode;
            _options = options;
        }

        /// <summary>
        /// Fetches dry-run questions and synthesizes a minimal UserTest for the UI.
        /// </summary>
        public async Task<UserTest> Start()
        {
            _data = await _service.StartDryRun(_testcode, _options);
            _started = DateTime.UtcNow;

            var test = new Test(_data.TestCode, _data.TestName, null, _data.Questions.Count,
                                null, _started, null, null, null, null, TestExecutionMode.DryRun, null);

            return new UserTest
            {
                ClientServerTimeDifference = TimeSpan.Zero,
                Test = test,
                Questions = _data.Questions.ToArray(),
                Answers = GetAnswersArray()
            };
        }

        public Task<UserTest> Submit()
        {
            var summary = BuildSummary();

            // Reuses the start time recorded by Start and adds the current UTC time and the
            // summary in positions Start left null, so the returned test reads as finished.
            var test = new Test(_data!.TestCode, _data.TestName, null, _data.Questions.Count,
                                null, _started, DateTime.UtcNow, summary, null, null, TestExecutionMode.DryRun, null);

            return Task.FromResult(new UserTest
            {
                ClientServerTimeDifference = TimeSpan.Zero,
                Test = test,
                Questions = _data!.Questions.ToArray(),
                Answers = GetAnswersArray()
            });
        }

        public Task Answer(Question question, int answer)
        {
            _answers[question.QuestionReference] = answer;
            return Task.FromResult(0);
        }

        public Task<IEnumerable<QuestionAnswer>> GetAnswers()
        {
            return Task.FromResult(GetAnswersArray().AsEnumerable());
        }

        private TestSummary BuildSummary()
        {
            var lookup = _data!.Questions.ToDictionary(x => x.QuestionReference, x => x);
            var total = _data.Questions.Count;
            // Only answered questions are counted as correct or wrong. For 10 questions with 4
            // answers, 3 of them matching the stored correct answer, the summary is 3 correct, 1
            // wrong and 6 blank.
            var correct = _answers.Count(a => lookup[a.Key].Answer == a.Value);
            var wrong = _answers.Count - correct;
            var blank = total - correct - wrong;
            return new TestSummary(correct, wrong, total, blank);
        }

        private QuestionAnswer[] GetAnswersArray()
        {
            return _answers.Select(x => new QuestionAnswer { QuestionReference = x.Key, Answer = x.Value }).ToArray();
        }
    }
}
